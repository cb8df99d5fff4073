using System;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dapper;
using DP900Library;
using DP900sqlite_202005.Properties;

namespace DP900sqlite_202005
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Start();
            Application.Run(Globals.FrmMain);
        }

        /// <summary>
        /// Creates the program's parts and joins them, in the order each needs the ones before.
        /// </summary>
        public static void Start()
        {
            // The data folder; its getter creates it when missing.
            _ = MyFiles.myDataPath;
            // The database: created from the shipped schema when it has no tables, then upgraded.
            using (SQLiteConnection cnn = new SQLiteConnection(ConfigurationManager.ConnectionStrings["default"].ConnectionString))
            {
                if (cnn.ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master WHERE type='table'") == 0)
                    cnn.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            }
            DataAccess.UpgradeDataBase();
            DataAccess.TournamentID = DataAccess.GetActiveAndCompletedTournaments().Max(t => t.ID);

            Globals.mySensorModel = new SensorModel();
            Globals.Controller = new RaceContoller();
            Globals.FrmSettings = new frmSettings();
            // Its Load handler fills the lists and loads the saved settings, which everything
            // below reads.
            Globals.FrmSettings.Show();
            Globals.FrmSettings.Hide();
            Globals.FrmSound = new frmSound();
            Globals.FrmMain = new frmMain();

            Globals.Controller.SpeedTrapInInches = Globals.FrmSettings.txtSpeedTrap.Text.StrToDecimal(3);
            Globals.Controller.MPH = Globals.FrmSettings.optMPH.Checked;
            Globals.Controller.TrueStart = Globals.FrmSettings.chkTrueStart.Checked;

            Globals.Hardware = CreateHardware();
            Globals.Hardware.OpenComPort(Globals.FrmSettings.cmbPorts.Text);
            Globals.Hardware.SendAllConfigSettingsToHardware();

            // The main window logs the runs, so its handler comes before the web pages'.
            Globals.Hardware.RaceCompletedEvent += Globals.FrmMain.OnRaceCompleted;
            Globals.Hardware.StageStatusEvent += Globals.FrmMain.OnStageStatus;
            new web();
            new sound();
            if (Globals.FrmSettings.chkSign5x.Checked)
                new LED5x();

            Ftp2 ftp = new Ftp2();
            ftp.CreateFtpDirectory(Settings.Default.CloudDirectory);
            ftp.AppendDataToFtpFile(Globals.FrmSettings.txtTrackName.Text + " " + Settings.Default.CloudDirectory + " " + DateTime.Now.ToString("yyMMdd HH:mm") + "\r\n");
        }

        /// <summary>
        /// The timing hardware the settings name: the demo in Demo Mode, else by system type.
        /// </summary>
        public static IHardware CreateHardware()
        {
            if (Globals.FrmSettings.chkDemo.Checked)
                return new Demo();
            switch (Globals.FrmSettings.cmbSystemType.Text)
            {
                case nameof(eSystemType.DP903_Wireless):
                    return new DP903();
                case nameof(eSystemType.DP900_Wireless):
                    return new Code.DP902b();
                case nameof(eSystemType.DPspeed_finish_Wireless):
                    return new DPspeed();
                default:
                    return new DP902();
            }
        }
    }
}
