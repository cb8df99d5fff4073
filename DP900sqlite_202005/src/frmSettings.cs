/*
 * A settings dialog that fills its option lists, has SettingsManager load and save values through
 * the form, and pushes the results to Globals.Controller and Globals.Hardware when closed. Load
 * fills every list first and then hands the form to SettingsManager.LoadAllSettings. The OK button
 * and a user close both go through closeForm, which corrects out-of-range values, saves, and then
 * either restarts the application or applies the settings and hides the form. Changing the demo
 * box, system type or main com port sets isRestartRequired, which decides which of those two paths
 * closeForm takes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.IO.Ports;


namespace DP900sqlite_202005
{
    public partial class frmSettings : Form
    {
        /// <summary>
        /// Raised by closeForm after a save that needs no restart, before the new values are copied
        /// to the controller and hardware.
        /// </summary>
        public event Action SettingsChangedEvent;
        /// <summary>
        /// Set by the demo, system type and com port handlers; when true, closeForm restarts the
        /// application instead of applying settings live.
        /// </summary>
        bool isRestartRequired = false;
        bool isJustLoaded = true;
        /// <summary>
        /// Set just before a restart so any later call to closeForm returns at once and does not
        /// validate, save or restart a second time.
        /// </summary>
        bool isClosingPending = false;

        bool demoChanged = false;

        public frmSettings()
        {
            InitializeComponent();
            
            
        }

        private void frmSettings_Load(object sender, System.EventArgs e)
        {
            TopMost = true;

            
            RefreshComPorts();

            demoChanged = chkDemo.Checked;
            
            loadTrackTab();
            loadTreeTab();
            loadPrinterTab();
            loadRandomTreeStartDelayTab();
            loadSign5xComPorts();
            loadSign4xComPorts();
            
            // Runs after all item lists are filled, so the lists exist before
            // SettingsManager.LoadAllSettings receives the form.
            SettingsManager.LoadAllSettings(Application.ProductName, this, false);
            
            isJustLoaded = false;
            // Setting cmbSystemType.DataSource or loading saved values can fire the
            // SelectedIndexChanged handlers that set this flag; clearing it here keeps the initial
            // load from forcing a restart.
            isRestartRequired = false;

        }
        

        /// <summary>
        /// Overwrites values that fail a range check with fixed defaults just before saving. For
        /// example, a time out of "1" gives 1 &lt; 2 and becomes "5", and a speed trap of "4"
        /// becomes "12".
        /// </summary>
        private void setValidValues()
        {
            // Only "3" and "4" are accepted; any other text, including an empty box, is replaced
            // by "4".
            if(cmbDecimalPlaces.Text != "3" && cmbDecimalPlaces.Text != "4")
            {
                cmbDecimalPlaces.Text = "4";
            }
            if(cmbTimeOut.Text.StrToDecimal(3) < 2)
            {
                cmbTimeOut.Text = "5";
            }
            if(txtSpeedTrap.Text.StrToDecimal(3) < 6)
            {
                txtSpeedTrap.Text = "12";
            }

            if(txtProTreeOnTime.Text.StrToDecimal(3) < 0)
            {
                txtProTreeOnTime.Text = "0";
            }
            // A zero yellow time for the full tree is replaced by ".5"; negative values pass this
            // check unchanged.
            if(txtFullTreeOnTimeSeconds.Text.StrToDecimal(3) == 0)
            {
                txtFullTreeOnTimeSeconds.Text = ".5";
            }
    }


        private void loadTrackTab()
        {
            // The system type list comes from the eSystemType enum, so its text is an enum name
            // such as those compared in SetupUserInterface.
            cmbSystemType.DataSource = Enum.GetValues(typeof(eSystemType));

            // Time out choices run from 2 to 29.
            for (int i = 2; i < 30; i++)
            {
                cmbTimeOut.Items.Add(i);
            }
            for (int i = 1; i < 5; i++)
            {
                cmbSensorFilter.Items.Add(i);
            }
            // Sensor filter choices are 1 to 4 followed by steps of five: 5, 10, … 215.
            for (int i = 5; i < 220; i = i + 5)
            {
                cmbSensorFilter.Items.Add(i);
            }

        }
        private void loadTreeTab()
        {
           
            // The pattern matches only strings made entirely of digits, so the designer default
            // ".5" does not match and becomes ".500", while "2" stays as it is.
            if (!Regex.IsMatch(txtFullTreeOnTimeSeconds.Text, @"^\d+$"))
            {
                txtFullTreeOnTimeSeconds.Text = ".500";
            }

        }

        private void loadPrinterTab()
        {
            // A new PrintDocument reports the system's default printer, which is then preselected
            // in both printer lists.
            PrintDocument doc = new PrintDocument();
            String defaultPrinter = doc.PrinterSettings.PrinterName;

            //Get All available printers and add it to both combo boxes
            foreach (String printer in PrinterSettings.InstalledPrinters)
            {
                cmbTimeSlipPrinter.Items.Add(printer);
                if (printer == defaultPrinter)
                {
                    cmbTimeSlipPrinter.SelectedIndex = cmbTimeSlipPrinter.Items.IndexOf(printer);
                }
            }

            foreach (String printer in PrinterSettings.InstalledPrinters)
            {
                cmbRegularPrinter.Items.Add(printer);
                if (printer == defaultPrinter)
                {
                    cmbRegularPrinter.SelectedIndex = cmbRegularPrinter.Items.IndexOf(printer);
                }
            }

            for (int i = 1; i <= 4; i++)
            {
                cmbNumberOfCopies.Items.Add(i);
            }
            for (int i = 1; i < 10; i++)
            {
                cmbNumberOfLineFeeds.Items.Add(i);
            }

            for(int i=3;i<=4;i++)
            {
                cmbDecimalPlaces.Items.Add(i);
            }

            // Font sizes are the even numbers 8 through 20.
            for (int i = 8; i <= 20; i = i+2)
            {
                cmbFontSize.Items.Add(i);
            }
            

        }


        private void loadRandomTreeStartDelayTab()
        {
            for (int i = 0; i <= 10; i++)
            {
                cmbStartDelayMin.Items.Add(i);
            }
            for (int i = 0; i <= 10; i++)
            {
                cmbStartDelayMax.Items.Add(i);
            }
            for (int i = 0; i <= 20; i++)
            {
                cmbAutoStartDelay.Items.Add(i);
            }
            // Ensures the minimum start delay is not blank; it falls back to "1".
            if (cmbStartDelayMin.Text == "")
                cmbStartDelayMin.Text = "1";
        }

        private void loadSign5xComPorts()
        {
            String[] ports = SerialPort.GetPortNames();

            // Clearing before AddRange keeps repeated calls from duplicating port names.
            cmbSign5xCom.Items.Clear();
            cmbSign5xCom.Items.AddRange(ports);
        }

        private void loadSign4xComPorts()
        {
            String[] ports = SerialPort.GetPortNames();

            cmbSign4xCom.Items.Clear();
            cmbSign4xCom.Items.AddRange(ports);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            closeForm();
        }

        private void btnAutoSetComPort_Click(object sender, EventArgs e)
        {

        }

        private void checkBox9_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void lblFilter_Click(object sender, EventArgs e)
        {

        }

        private void btnAutoSetComPort_Click_1(object sender, EventArgs e)
        {
            Globals.Hardware.AutoSetComPort();
        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {

        }

     
        public void RefreshComPorts()
        {
            String[] ports = SerialPort.GetPortNames();

            cmbPorts.Items.Clear();
            cmbPorts.Items.AddRange(ports);
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        private void comboBox5_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void tabPage5_Click(object sender, EventArgs e)
        {

        }

        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void lblFilter_Click_1(object sender, EventArgs e)
        {

        }

        private void chkInvertTreeSignal_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Demo mode changes take effect only after a restart, which closeForm performs.
        /// </summary>
        private void chkDemo_CheckedChanged(object sender, EventArgs e)
        {
            isRestartRequired = true;
            
        }

        private void frmSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the user's close keeps this instance alive: closeForm hides it, and the
            // form is reused on the next open. A restart or the application's exit closes it.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            closeForm();
            e.Cancel = true;
        }
        private void closeForm()
        {
            if (isClosingPending)
                return;

            // Validation runs before the save so that the corrected values are the ones stored.
            setValidValues();
            // Saving happens before any restart so that the new process starts with the updated
            // settings.
            SettingsManager.SaveAllSettings(Application.ProductName, this);
            
            if (isRestartRequired)
            {
                isClosingPending = true;

                MessageBox.Show("program needs to restart..... Will restart now");
                Application.Restart();
                // Application.Restart starts a new instance and Environment.Exit ends this one, so
                // nothing below this line runs when a restart is needed.
                Environment.Exit(0);
            }

            SettingsChangedEvent?.Invoke();
            // These values are read through Globals.FrmSettings rather than this instance, after
            // subscribers have been notified and the hardware configuration has been sent.
            Globals.Controller.TrueStart = Globals.FrmSettings.chkTrueStart.Checked;
            Globals.Hardware.SendAllConfigSettingsToHardware();

            Globals.Controller.SpeedTrapInInches = Globals.FrmSettings.txtSpeedTrap.Text.StrToDecimal(3);
            Globals.Controller.MPH = Globals.FrmSettings.optMPH.Checked;


            // The form is hidden, not disposed, so the same instance and its controls keep their
            // values for the next open.
            Hide();

        }
        private void chkTrueStart_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void frmSettings_FormClosed(object sender, FormClosedEventArgs e)
        {

        }
        /// <summary>
        /// Updates which controls are shown for the chosen system and marks a restart as required.
        /// </summary>
        private void cmbSystemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetupUserInterface();
            isRestartRequired = true;

        }

       

        private void cmbPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            isRestartRequired = true;
        }

        private void cmbSystemType_SelectionChangeCommitted(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Later blocks override earlier ones. For "DP2000", the else branch hides chkAuxSpeedTrap,
        /// and the last block shows it again along with the time out and Aux controls while hiding
        /// the sensor filter; chkUseMid2AsFinishLine stays hidden. The two wired and wireless types
        /// show the sensor filter and hide the time out and Aux controls.
        /// </summary>
        private void SetupUserInterface()
        {
            if (Globals.FrmSettings.cmbSystemType.Text == "DP500_Wired")
            {
                Globals.FrmSettings.cmbTimeOut.Visible = false;
                Globals.FrmSettings.lblTimeout.Visible = false;
                Globals.FrmSettings.chkAuxSpeedTrap.Visible = false;

                Globals.FrmSettings.chkAux.Visible = false;
                Globals.FrmSettings.txtAuxLabel.Visible = false;
                Globals.FrmSettings.lblFilter.Visible = true;
                Globals.FrmSettings.cmbSensorFilter.Visible = true;
            }
            if (Globals.FrmSettings.cmbSystemType.Text == "DP900_Wireless")
            {
                Globals.FrmSettings.cmbTimeOut.Visible = false;
                Globals.FrmSettings.lblTimeout.Visible = false;
                Globals.FrmSettings.chkAuxSpeedTrap.Visible = false;

                Globals.FrmSettings.chkAux.Visible = false;
                Globals.FrmSettings.txtAuxLabel.Visible = false;
                Globals.FrmSettings.lblFilter.Visible = true;
                Globals.FrmSettings.cmbSensorFilter.Visible = true;
            }
            if ((cmbSystemType.Text == "DP3000"))
            {
                chkAuxSpeedTrap.Visible = true;
                chkUseMid2AsFinishLine.Visible = true;
            }
            else
            {
                chkAuxSpeedTrap.Visible = false;
                chkUseMid2AsFinishLine.Visible = false;

            }

            if ((Globals.FrmSettings.cmbSystemType.Text == "DP3000") || (Globals.FrmSettings.cmbSystemType.Text == "DP2000"))
            {
                Globals.FrmSettings.cmbTimeOut.Visible = true;
                Globals.FrmSettings.lblTimeout.Visible = true;

                Globals.FrmSettings.chkAuxSpeedTrap.Visible = true;

                Globals.FrmSettings.chkAux.Visible = true;
                Globals.FrmSettings.txtAuxLabel.Visible = true;
                Globals.FrmSettings.lblFilter.Visible = false;
                Globals.FrmSettings.cmbSensorFilter.Visible = false;
            }
        }



        private void chkEnableRandomTreeStartDelay_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rereads the serial port names each time the list opens, so ports attached after Load are
        /// listed.
        /// </summary>
        private void cmbPorts_DropDown(object sender, EventArgs e)
        {
            RefreshComPorts();
        }
    }
}
