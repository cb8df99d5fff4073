namespace DP900sqlite_202005
{
    partial class frmSound
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkET = new System.Windows.Forms.CheckBox();
            this.chkRT = new System.Windows.Forms.CheckBox();
            this.chkSpeed = new System.Windows.Forms.CheckBox();
            this.chkWinner = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkET
            // 
            this.chkET.AutoSize = true;
            this.chkET.Location = new System.Drawing.Point(20, 15);
            this.chkET.Name = "chkET";
            this.chkET.TabIndex = 0;
            this.chkET.Text = "Announce ET";
            // 
            // chkRT
            // 
            this.chkRT.AutoSize = true;
            this.chkRT.Location = new System.Drawing.Point(20, 40);
            this.chkRT.Name = "chkRT";
            this.chkRT.TabIndex = 1;
            this.chkRT.Text = "Announce RT";
            // 
            // chkSpeed
            // 
            this.chkSpeed.AutoSize = true;
            this.chkSpeed.Location = new System.Drawing.Point(20, 65);
            this.chkSpeed.Name = "chkSpeed";
            this.chkSpeed.TabIndex = 2;
            this.chkSpeed.Text = "Announce Speed";
            // 
            // chkWinner
            // 
            this.chkWinner.AutoSize = true;
            this.chkWinner.Location = new System.Drawing.Point(20, 90);
            this.chkWinner.Name = "chkWinner";
            this.chkWinner.TabIndex = 3;
            this.chkWinner.Text = "Announce Winner";
            // 
            // frmSound
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 125);
            this.Controls.Add(this.chkET);
            this.Controls.Add(this.chkRT);
            this.Controls.Add(this.chkSpeed);
            this.Controls.Add(this.chkWinner);
            this.Name = "frmSound";
            this.Text = "Sound";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSound_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public System.Windows.Forms.CheckBox chkET;
        public System.Windows.Forms.CheckBox chkRT;
        public System.Windows.Forms.CheckBox chkSpeed;
        public System.Windows.Forms.CheckBox chkWinner;
    }
}
