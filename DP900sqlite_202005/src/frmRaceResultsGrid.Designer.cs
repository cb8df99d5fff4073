namespace DP900sqlite_202005
{
    partial class frmRaceResultsGrid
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
            this.dgvRuns = new DP900sqlite_202005.Code.gfDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRuns)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvRuns
            // 
            this.dgvRuns.AllowUserToAddRows = false;
            this.dgvRuns.AllowUserToDeleteRows = false;
            this.dgvRuns.AllowUserToOrderColumns = true;
            this.dgvRuns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvRuns.Name = "dgvRuns";
            this.dgvRuns.ReadOnly = true;
            this.dgvRuns.TabIndex = 0;
            this.dgvRuns.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvRuns_CellFormatting);
            // 
            // frmRaceResultsGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 450);
            this.Controls.Add(this.dgvRuns);
            this.Name = "frmRaceResultsGrid";
            this.Text = "Race Results";
            ((System.ComponentModel.ISupportInitialize)(this.dgvRuns)).EndInit();
            this.ResumeLayout(false);

        }

        internal DP900sqlite_202005.Code.gfDataGridView dgvRuns;
    }
}
