namespace DP900sqlite_202005
{
    partial class frmMain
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSound = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResults = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpdateDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHardware = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTestSensors = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFirmwareVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSync = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLightShow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCancelRace = new System.Windows.Forms.ToolStripMenuItem();
            this.lblTreeType = new System.Windows.Forms.Label();
            this.cmbTreeType = new System.Windows.Forms.ComboBox();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.lblLeftRacer = new System.Windows.Forms.Label();
            this.txtLeftRacer = new System.Windows.Forms.TextBox();
            this.lblLeftCar = new System.Windows.Forms.Label();
            this.txtLeftCar = new System.Windows.Forms.TextBox();
            this.lblLeftDialin = new System.Windows.Forms.Label();
            this.txtLeftDialin = new System.Windows.Forms.TextBox();
            this.lblLeftStage = new System.Windows.Forms.Label();
            this.lblLeftResult = new System.Windows.Forms.Label();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.lblRightRacer = new System.Windows.Forms.Label();
            this.txtRightRacer = new System.Windows.Forms.TextBox();
            this.lblRightCar = new System.Windows.Forms.Label();
            this.txtRightCar = new System.Windows.Forms.TextBox();
            this.lblRightDialin = new System.Windows.Forms.Label();
            this.txtRightDialin = new System.Windows.Forms.TextBox();
            this.lblRightStage = new System.Windows.Forms.Label();
            this.lblRightResult = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.lblMissedPackets = new System.Windows.Forms.Label();
            this.lblStartMissedPackets = new System.Windows.Forms.Label();
            this.lblFinishMissedPackets = new System.Windows.Forms.Label();
            this.lblTip = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSettings,
            this.mnuSound,
            this.mnuResults,
            this.mnuPrint,
            this.mnuUpdateDatabase,
            this.mnuHardware});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.TabIndex = 0;
            // 
            // mnuSettings
            // 
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Text = "Settings";
            this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // mnuSound
            // 
            this.mnuSound.Name = "mnuSound";
            this.mnuSound.Text = "Sound";
            this.mnuSound.Click += new System.EventHandler(this.mnuSound_Click);
            // 
            // mnuResults
            // 
            this.mnuResults.Name = "mnuResults";
            this.mnuResults.Text = "Results";
            this.mnuResults.Click += new System.EventHandler(this.mnuResults_Click);
            // 
            // mnuPrint
            // 
            this.mnuPrint.Name = "mnuPrint";
            this.mnuPrint.Text = "Print";
            this.mnuPrint.Click += new System.EventHandler(this.mnuPrint_Click);
            // 
            // mnuUpdateDatabase
            // 
            this.mnuUpdateDatabase.Name = "mnuUpdateDatabase";
            this.mnuUpdateDatabase.Text = "Update Database";
            this.mnuUpdateDatabase.Click += new System.EventHandler(this.mnuUpdateDatabase_Click);
            // 
            // mnuHardware
            // 
            this.mnuHardware.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTestSensors,
            this.mnuFirmwareVersion,
            this.mnuSync,
            this.mnuLightShow,
            this.mnuCancelRace});
            this.mnuHardware.Name = "mnuHardware";
            this.mnuHardware.Text = "Hardware";
            // 
            // mnuTestSensors
            // 
            this.mnuTestSensors.Name = "mnuTestSensors";
            this.mnuTestSensors.Text = "Test Sensors";
            this.mnuTestSensors.Click += new System.EventHandler(this.mnuTestSensors_Click);
            // 
            // mnuFirmwareVersion
            // 
            this.mnuFirmwareVersion.Name = "mnuFirmwareVersion";
            this.mnuFirmwareVersion.Text = "Firmware Version";
            this.mnuFirmwareVersion.Click += new System.EventHandler(this.mnuFirmwareVersion_Click);
            // 
            // mnuSync
            // 
            this.mnuSync.Name = "mnuSync";
            this.mnuSync.Text = "Sync";
            this.mnuSync.Click += new System.EventHandler(this.mnuSync_Click);
            // 
            // mnuLightShow
            // 
            this.mnuLightShow.Name = "mnuLightShow";
            this.mnuLightShow.Text = "Light Show";
            this.mnuLightShow.Click += new System.EventHandler(this.mnuLightShow_Click);
            // 
            // mnuCancelRace
            // 
            this.mnuCancelRace.Name = "mnuCancelRace";
            this.mnuCancelRace.Text = "Cancel Race";
            this.mnuCancelRace.Click += new System.EventHandler(this.mnuCancelRace_Click);
            // 
            // lblTreeType
            // 
            this.lblTreeType.AutoSize = true;
            this.lblTreeType.Location = new System.Drawing.Point(12, 35);
            this.lblTreeType.Name = "lblTreeType";
            this.lblTreeType.TabIndex = 1;
            this.lblTreeType.Text = "Tree Type:";
            // 
            // cmbTreeType
            // 
            this.cmbTreeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTreeType.Items.AddRange(new object[] {
            "Full Tree",
            "Full Tree Bracket",
            "Full Tree Heads Up",
            "Pro Tree",
            "Pro Tree Bracket",
            "Pro Tree Heads Up",
            "Astral .200 Tree"});
            this.cmbTreeType.Location = new System.Drawing.Point(80, 32);
            this.cmbTreeType.Name = "cmbTreeType";
            this.cmbTreeType.Size = new System.Drawing.Size(200, 21);
            this.cmbTreeType.TabIndex = 2;
            this.cmbTreeType.SelectedIndexChanged += new System.EventHandler(this.cmbTreeType_SelectedIndexChanged);
            // 
            // grpLeft
            // 
            this.grpLeft.Controls.Add(this.lblLeftRacer);
            this.grpLeft.Controls.Add(this.txtLeftRacer);
            this.grpLeft.Controls.Add(this.lblLeftCar);
            this.grpLeft.Controls.Add(this.txtLeftCar);
            this.grpLeft.Controls.Add(this.lblLeftDialin);
            this.grpLeft.Controls.Add(this.txtLeftDialin);
            this.grpLeft.Controls.Add(this.lblLeftStage);
            this.grpLeft.Controls.Add(this.lblLeftResult);
            this.grpLeft.Location = new System.Drawing.Point(12, 65);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(290, 230);
            this.grpLeft.TabIndex = 3;
            this.grpLeft.TabStop = false;
            this.grpLeft.Text = "Left Lane";
            // 
            // lblLeftRacer
            // 
            this.lblLeftRacer.AutoSize = true;
            this.lblLeftRacer.Location = new System.Drawing.Point(10, 28);
            this.lblLeftRacer.Name = "lblLeftRacer";
            this.lblLeftRacer.TabIndex = 4;
            this.lblLeftRacer.Text = "Racer";
            // 
            // txtLeftRacer
            // 
            this.txtLeftRacer.Location = new System.Drawing.Point(70, 25);
            this.txtLeftRacer.Name = "txtLeftRacer";
            this.txtLeftRacer.Size = new System.Drawing.Size(200, 20);
            this.txtLeftRacer.TabIndex = 5;
            // 
            // lblLeftCar
            // 
            this.lblLeftCar.AutoSize = true;
            this.lblLeftCar.Location = new System.Drawing.Point(10, 58);
            this.lblLeftCar.Name = "lblLeftCar";
            this.lblLeftCar.TabIndex = 6;
            this.lblLeftCar.Text = "Car";
            // 
            // txtLeftCar
            // 
            this.txtLeftCar.Location = new System.Drawing.Point(70, 55);
            this.txtLeftCar.Name = "txtLeftCar";
            this.txtLeftCar.Size = new System.Drawing.Size(200, 20);
            this.txtLeftCar.TabIndex = 7;
            // 
            // lblLeftDialin
            // 
            this.lblLeftDialin.AutoSize = true;
            this.lblLeftDialin.Location = new System.Drawing.Point(10, 88);
            this.lblLeftDialin.Name = "lblLeftDialin";
            this.lblLeftDialin.TabIndex = 8;
            this.lblLeftDialin.Text = "Dial-in";
            // 
            // txtLeftDialin
            // 
            this.txtLeftDialin.Location = new System.Drawing.Point(70, 85);
            this.txtLeftDialin.Name = "txtLeftDialin";
            this.txtLeftDialin.Size = new System.Drawing.Size(80, 20);
            this.txtLeftDialin.TabIndex = 9;
            // 
            // lblLeftStage
            // 
            this.lblLeftStage.AutoSize = true;
            this.lblLeftStage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblLeftStage.Location = new System.Drawing.Point(10, 115);
            this.lblLeftStage.Name = "lblLeftStage";
            this.lblLeftStage.TabIndex = 10;
            // 
            // lblLeftResult
            // 
            this.lblLeftResult.AutoSize = true;
            this.lblLeftResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblLeftResult.Location = new System.Drawing.Point(10, 140);
            this.lblLeftResult.Name = "lblLeftResult";
            this.lblLeftResult.TabIndex = 11;
            // 
            // grpRight
            // 
            this.grpRight.Controls.Add(this.lblRightRacer);
            this.grpRight.Controls.Add(this.txtRightRacer);
            this.grpRight.Controls.Add(this.lblRightCar);
            this.grpRight.Controls.Add(this.txtRightCar);
            this.grpRight.Controls.Add(this.lblRightDialin);
            this.grpRight.Controls.Add(this.txtRightDialin);
            this.grpRight.Controls.Add(this.lblRightStage);
            this.grpRight.Controls.Add(this.lblRightResult);
            this.grpRight.Location = new System.Drawing.Point(318, 65);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(290, 230);
            this.grpRight.TabIndex = 12;
            this.grpRight.TabStop = false;
            this.grpRight.Text = "Right Lane";
            // 
            // lblRightRacer
            // 
            this.lblRightRacer.AutoSize = true;
            this.lblRightRacer.Location = new System.Drawing.Point(10, 28);
            this.lblRightRacer.Name = "lblRightRacer";
            this.lblRightRacer.TabIndex = 13;
            this.lblRightRacer.Text = "Racer";
            // 
            // txtRightRacer
            // 
            this.txtRightRacer.Location = new System.Drawing.Point(70, 25);
            this.txtRightRacer.Name = "txtRightRacer";
            this.txtRightRacer.Size = new System.Drawing.Size(200, 20);
            this.txtRightRacer.TabIndex = 14;
            // 
            // lblRightCar
            // 
            this.lblRightCar.AutoSize = true;
            this.lblRightCar.Location = new System.Drawing.Point(10, 58);
            this.lblRightCar.Name = "lblRightCar";
            this.lblRightCar.TabIndex = 15;
            this.lblRightCar.Text = "Car";
            // 
            // txtRightCar
            // 
            this.txtRightCar.Location = new System.Drawing.Point(70, 55);
            this.txtRightCar.Name = "txtRightCar";
            this.txtRightCar.Size = new System.Drawing.Size(200, 20);
            this.txtRightCar.TabIndex = 16;
            // 
            // lblRightDialin
            // 
            this.lblRightDialin.AutoSize = true;
            this.lblRightDialin.Location = new System.Drawing.Point(10, 88);
            this.lblRightDialin.Name = "lblRightDialin";
            this.lblRightDialin.TabIndex = 17;
            this.lblRightDialin.Text = "Dial-in";
            // 
            // txtRightDialin
            // 
            this.txtRightDialin.Location = new System.Drawing.Point(70, 85);
            this.txtRightDialin.Name = "txtRightDialin";
            this.txtRightDialin.Size = new System.Drawing.Size(80, 20);
            this.txtRightDialin.TabIndex = 18;
            // 
            // lblRightStage
            // 
            this.lblRightStage.AutoSize = true;
            this.lblRightStage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblRightStage.Location = new System.Drawing.Point(10, 115);
            this.lblRightStage.Name = "lblRightStage";
            this.lblRightStage.TabIndex = 19;
            // 
            // lblRightResult
            // 
            this.lblRightResult.AutoSize = true;
            this.lblRightResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblRightResult.Location = new System.Drawing.Point(10, 140);
            this.lblRightResult.Name = "lblRightResult";
            this.lblRightResult.TabIndex = 20;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(12, 305);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(120, 40);
            this.btnStart.TabIndex = 21;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblMissedPackets
            // 
            this.lblMissedPackets.AutoSize = true;
            this.lblMissedPackets.Location = new System.Drawing.Point(150, 318);
            this.lblMissedPackets.Name = "lblMissedPackets";
            this.lblMissedPackets.TabIndex = 22;
            this.lblMissedPackets.Text = "Missed packets, start box / finish box:";
            // 
            // lblStartMissedPackets
            // 
            this.lblStartMissedPackets.AutoSize = true;
            this.lblStartMissedPackets.Location = new System.Drawing.Point(350, 318);
            this.lblStartMissedPackets.Name = "lblStartMissedPackets";
            this.lblStartMissedPackets.TabIndex = 23;
            this.lblStartMissedPackets.Text = "0";
            // 
            // lblFinishMissedPackets
            // 
            this.lblFinishMissedPackets.AutoSize = true;
            this.lblFinishMissedPackets.Location = new System.Drawing.Point(400, 318);
            this.lblFinishMissedPackets.Name = "lblFinishMissedPackets";
            this.lblFinishMissedPackets.TabIndex = 24;
            this.lblFinishMissedPackets.Text = "0";
            // 
            // lblTip
            // 
            this.lblTip.Location = new System.Drawing.Point(12, 360);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(596, 40);
            this.lblTip.TabIndex = 25;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 410);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.lblTreeType);
            this.Controls.Add(this.cmbTreeType);
            this.Controls.Add(this.grpLeft);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.lblMissedPackets);
            this.Controls.Add(this.lblStartMissedPackets);
            this.Controls.Add(this.lblFinishMissedPackets);
            this.Controls.Add(this.lblTip);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.Text = "DP900 Race Timing";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.grpLeft.ResumeLayout(false);
            this.grpLeft.PerformLayout();
            this.grpRight.ResumeLayout(false);
            this.grpRight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuSound;
        private System.Windows.Forms.ToolStripMenuItem mnuResults;
        private System.Windows.Forms.ToolStripMenuItem mnuPrint;
        private System.Windows.Forms.ToolStripMenuItem mnuUpdateDatabase;
        private System.Windows.Forms.ToolStripMenuItem mnuHardware;
        private System.Windows.Forms.ToolStripMenuItem mnuTestSensors;
        private System.Windows.Forms.ToolStripMenuItem mnuFirmwareVersion;
        private System.Windows.Forms.ToolStripMenuItem mnuSync;
        private System.Windows.Forms.ToolStripMenuItem mnuLightShow;
        private System.Windows.Forms.ToolStripMenuItem mnuCancelRace;
        private System.Windows.Forms.Label lblTreeType;
        public System.Windows.Forms.ComboBox cmbTreeType;
        private System.Windows.Forms.GroupBox grpLeft;
        private System.Windows.Forms.Label lblLeftRacer;
        internal System.Windows.Forms.TextBox txtLeftRacer;
        private System.Windows.Forms.Label lblLeftCar;
        internal System.Windows.Forms.TextBox txtLeftCar;
        private System.Windows.Forms.Label lblLeftDialin;
        internal System.Windows.Forms.TextBox txtLeftDialin;
        private System.Windows.Forms.Label lblLeftStage;
        private System.Windows.Forms.Label lblLeftResult;
        private System.Windows.Forms.GroupBox grpRight;
        private System.Windows.Forms.Label lblRightRacer;
        internal System.Windows.Forms.TextBox txtRightRacer;
        private System.Windows.Forms.Label lblRightCar;
        internal System.Windows.Forms.TextBox txtRightCar;
        private System.Windows.Forms.Label lblRightDialin;
        internal System.Windows.Forms.TextBox txtRightDialin;
        private System.Windows.Forms.Label lblRightStage;
        private System.Windows.Forms.Label lblRightResult;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label lblMissedPackets;
        public System.Windows.Forms.Label lblStartMissedPackets;
        public System.Windows.Forms.Label lblFinishMissedPackets;
        private System.Windows.Forms.Label lblTip;
    }
}
