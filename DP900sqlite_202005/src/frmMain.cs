/*
 * Starts races on real hardware from the two lanes' racer, car and dial-in boxes, and shows what
 * comes back. Before a start, each lane's racer and car are looked up in the database and saved if
 * missing, so every run carries stored ids. Hardware events for stage sensors and completed races
 * update the labels through CrossThread. The completed-race handler also keeps a text copy that
 * the Print menu passes to DGPrint. The menus open shared windows from Globals or call hardware
 * tests, sync and lights directly.
 */
using System;
using System.Windows.Forms;
using DP900Library;
using DP900sqlite_202005.Forms;

namespace DP900sqlite_202005
{
    /// <summary>
    /// The main window: the two lanes, Start, the results of the last race and the menus that
    /// reach the other windows and the hardware.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// Holds both lanes' result text from the latest completed race; each race overwrites it.
        /// </summary>
        string lastRaceResults = "";

        public frmMain()
        {
            InitializeComponent();
            lblTip.Text = TipOfTheDay.GetRandomTip();
            // The current tournament's tree type, the first one when it has none of this list.
            cmbTreeType.SelectedIndex = Math.Max(0, cmbTreeType.Items.IndexOf(DataAccess.GetTournament()?.TreeType ?? ""));
        }

        /// <summary>
        /// Finds or saves each lane's racer and car and starts the race. The hardware's remote
        /// start packet calls this from the serial thread, so it runs on the window's thread.
        /// </summary>
        public void RemoteStartButton()
        {
            // BeginInvoke queues the call and returns at once, so the serial thread does not wait
            // for the database and hardware work below.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(RemoteStartButton));
                return;
            }
            RunModel runL = laneRun(txtLeftRacer.Text, txtLeftCar.Text, txtLeftDialin.Text, 1);
            RunModel runR = laneRun(txtRightRacer.Text, txtRightCar.Text, txtRightDialin.Text, 2);
            // The dial-ins go to the hardware as typed text before Start, while the run models
            // carry the parsed decimals.
            Globals.Hardware.SendDialin(txtLeftDialin.Text, txtRightDialin.Text);
            Globals.Hardware.Start(runL, runR);
        }

        /// <summary>
        /// A racer is matched by name alone, but a car by name and racer id, so two racers with the
        /// same car name get separate cars. The typed dial-in is stored only when a new car is
        /// created, but the returned run always uses the typed value.
        /// </summary>
        private RunModel laneRun(string racerName, string carName, string dialin, int laneNum)
        {
            RacerModel racer = DataAccess.GetRacerByName(racerName);
            long racerId = racer != null ? racer.id : DataAccess.SaveRacer(new RacerModel { Name = racerName });
            decimal carDialin = Helpers.StrToDecimal(dialin, 3);
            CarModel car = DataAccess.GetCarByCarNameAndRacerId(carName, racerId);
            long carId = car != null ? car.id : DataAccess.MergeCar(new CarModel { Name = carName, Racerid = racerId, Dialin = carDialin });
            return new RunModel { RacerId = racerId, CarId = carId, Dialin = carDialin, LaneNum = laneNum };
        }

        /// <summary>
        /// Logs the race and shows each lane's result. Real hardware raises this off the window's
        /// thread.
        /// </summary>
        public void OnRaceCompleted(object sender, RaceCompletedEventArgs e)
        {
            // The race is logged before any text is built, so a failure in formatting cannot stop
            // it being recorded.
            Globals.Controller.LogRace(e.runL, e.runR);
            string left = runResult(e.runL);
            string right = runResult(e.runR);
            lastRaceResults = "Left lane\r\n" + left + "\r\n\r\nRight lane\r\n" + right;
            CrossThread.SetTextProperty(lblLeftResult, left);
            CrossThread.SetTextProperty(lblRightResult, right);
        }

        /// <summary>
        /// RT and ET use the decimal places chosen in the Settings window, while speed always uses
        /// one place. Any position other than winner, including an unset one, shows LOSS.
        /// </summary>
        private string runResult(RunModel run)
        {
            int decimalPlaces = Helpers.StrToInt(Globals.FrmSettings.cmbDecimalPlaces.Text);
            return "RT " + Helpers.RoundDown(run.RT, decimalPlaces) +
                "\r\nET " + Helpers.RoundDown(run.ET, decimalPlaces) +
                "\r\nSpeed " + Helpers.RoundDown(run.Speed, 1) +
                "\r\n" + (run.Position == (int)Enumerations.PositionRaceWinner.winner ? "WIN" : "LOSS");
        }

        public void OnStageStatus(object sender, StageSensorsstatusEventArgs e)
        {
            CrossThread.SetTextProperty(lblLeftStage, stageText(e.LeftPrestage, e.LeftStage));
            CrossThread.SetTextProperty(lblRightStage, stageText(e.RightPrestage, e.RightStage));
        }

        /// <summary>
        /// Prestage alone gives "PRESTAGE " with a trailing space, both give "PRESTAGE STAGE", and
        /// neither gives an empty string that clears the label.
        /// </summary>
        private static string stageText(bool prestage, bool stage)
        {
            return (prestage ? "PRESTAGE " : "") + (stage ? "STAGE" : "");
        }

        private void cmbTreeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every change is written straight to the tournament, so the constructor restores it
            // on the next start.
            DataAccess.UpdateTournamentTreeType(cmbTreeType.Text);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // The button takes the same path as the hardware's remote start, so both start a race
            // identically.
            RemoteStartButton();
        }

        private void mnuSettings_Click(object sender, EventArgs e)
        {
            // Settings and Sound are single shared windows, so reopening shows the same values
            // that runResult reads; the results grid is new each time.
            Globals.FrmSettings.Show();
        }

        private void mnuSound_Click(object sender, EventArgs e)
        {
            Globals.FrmSound.Show();
        }

        private void mnuResults_Click(object sender, EventArgs e)
        {
            new frmRaceResultsGrid().Show();
        }

        private void mnuPrint_Click(object sender, EventArgs e)
        {
            new DGPrint().print(lastRaceResults);
        }

        private void mnuUpdateDatabase_Click(object sender, EventArgs e)
        {
            new UpdateDatabase().Update();
            MessageBox.Show("Racers and cars copied from the old database");
        }

        private void mnuTestSensors_Click(object sender, EventArgs e)
        {
            // The sensor states are read from Globals.mySensorModel after the test returns, left
            // then right for each sensor.
            string result = Globals.Hardware.TestSensors();
            SensorModel s = Globals.mySensorModel;
            MessageBox.Show(result +
                "\r\nStage " + s.LeftStage + " " + s.RightStage +
                "\r\n60ft " + s.LeftIt1 + " " + s.RightIt1 +
                "\r\nSpeed " + s.LeftSpeed + " " + s.RightSpeed +
                "\r\nFinish " + s.LeftFinish + " " + s.RightFinish);
        }

        private void mnuFirmwareVersion_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Firmware version: " + Globals.Hardware.GetVersion());
        }

        private void mnuSync_Click(object sender, EventArgs e)
        {
            structSyncResult sync = Globals.Hardware.SyncMasterTime();
            MessageBox.Show("Difference: " + sync.SyncDiff +
                "\r\nStart module responded: " + sync.StartModuleResponded +
                "\r\nFinish module responded: " + sync.FinishModuleResponded);
        }

        private void mnuLightShow_Click(object sender, EventArgs e)
        {
            Globals.Hardware.RunLightShow();
        }

        private void mnuCancelRace_Click(object sender, EventArgs e)
        {
            Globals.Hardware.CancelRace();
        }
    }
}
