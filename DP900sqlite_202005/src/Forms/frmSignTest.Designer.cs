namespace DP900sqlite_202005.Forms
{
    partial class frmSignTest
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
            this.txtSign = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtSign
            // 
            this.txtSign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSign.Font = new System.Drawing.Font("Courier New", 36F, System.Drawing.FontStyle.Bold);
            this.txtSign.Name = "txtSign";
            this.txtSign.ReadOnly = true;
            this.txtSign.TabIndex = 0;
            // 
            // frmSignTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 62);
            this.Controls.Add(this.txtSign);
            this.Name = "frmSignTest";
            this.Text = "Sign Test";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public System.Windows.Forms.TextBox txtSign;
    }
}
