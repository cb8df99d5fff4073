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
            Application.Run(g.FrmMain);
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

            g.mySensorModel = new SensorModel();
            g.Controller = new RaceContoller();
            g.FrmSettings = new frmSettings();
            // Its Load handler fills the lists and loads the saved settings, which everything
            // below reads.
            g.FrmSettings.Show();
            g.FrmSettings.Hide();
            g.FrmSound = new frmSound();
            g.FrmMain = new frmMain();

            g.Controller.SpeedTrapInInches = g.FrmSettings.txtSpeedTrap.Text.StrToDecimal(3);
            g.Controller.MPH = g.FrmSettings.optMPH.Checked;
            g.Controller.TrueStart = g.FrmSettings.chkTrueStart.Checked;

            g.Hardware = CreateHardware();
            g.Hardware.OpenComPort(g.FrmSettings.cmbPorts.Text);
            g.Hardware.SendAllConfigSettingsToHardware();

            // The main window logs the runs, so its handler comes before the web pages'.
            g.Hardware.RaceCompletedEvent += g.FrmMain.OnRaceCompleted;
            g.Hardware.StageStatusEvent += g.FrmMain.OnStageStatus;
            new web();
            new sound();
            if (g.FrmSettings.chkSign5x.Checked)
                new LED5x();

            Ftp2 ftp = new Ftp2();
            ftp.CreateFtpDirectory(Settings.Default.CloudDirectory);
            ftp.AppendDataToFtpFile(g.FrmSettings.txtTrackName.Text + " " + Settings.Default.CloudDirectory + " " + DateTime.Now.ToString("yyMMdd HH:mm") + "\r\n");
        }

        /// <summary>
        /// The timing hardware the settings name: the demo in Demo Mode, else by system type.
        /// </summary>
        public static IHardware CreateHardware()
        {
            if (g.FrmSettings.chkDemo.Checked)
                return new Demo();
            switch (g.FrmSettings.cmbSystemType.Text)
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
