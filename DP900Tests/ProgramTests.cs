/*
 * End-to-end tests of the race-timing program, driven through the same shared statics the program
 * uses: the Globals forms and hardware, the controller, DataAccess and the HTML and log files in
 * MyFiles.myDataPath. Each test swaps any shared value it must change (settings form, hardware,
 * PATH, tournament id, speed trap) and puts it back in a finally block, so later tests see the
 * program as it was. Private members such as decodePacket, raceArgs and the command queues are
 * reached through reflection, because hardware packets and printing cannot be produced otherwise
 * here. Names carry a fresh Guid so a query finds this test's rows and not rows left by earlier
 * runs in the same database.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dapper;
using DP900Library;
using DP900sqlite_202005;
using DP900sqlite_202005.Code;
using Xunit;

namespace DP900Tests
{
    /// <summary>
    /// All these tests share one set of statics and one database, so they sit in a single xUnit
    /// collection, whose tests never run in parallel with each other.
    /// </summary>
    [Collection("program")]
    public class ProgramTests
    {
        [Fact]
        public void DemoRaceFromStartLogsBothRunsWithOneWinnerAndWritesTheLivePage()
        {
            // The Guid suffix makes the name unique, so GetRacerByName below returns this race's
            // racer.
            string left = "Left" + Guid.NewGuid().ToString("N");
            Globals.FrmMain.txtLeftRacer.Text = left;
            Globals.FrmMain.txtLeftCar.Text = "Nova";
            Globals.FrmMain.txtLeftDialin.Text = "7.25";
            Globals.FrmMain.txtRightRacer.Text = "Right" + Guid.NewGuid().ToString("N");
            Globals.FrmMain.txtRightCar.Text = "Vega";
            Globals.FrmMain.txtRightDialin.Text = "7.5";

            // The asserts read the database straight after this call, so the race has to be logged
            // by the time it returns.
            Globals.FrmMain.RemoteStartButton();

            // The last two logged runs are this race's two lanes; the left one is picked by racer
            // id, not by position in the list.
            List<RunModel> runs = DataAccess.GetLastRaces(2);
            RacerModel racer = DataAccess.GetRacerByName(left);
            RunModel runL = runs.Single(r => r.RacerId == racer.id);
            // LaneNum widens to decimal here, so lane and dial-in can be compared in one array:
            // lane 1 with dial-in 7.25.
            Assert.Equal(new[] { 1, 7.25M }, new[] { runL.LaneNum, runL.Dialin });
            // The dial-in typed in the box is also stored on the car record.
            Assert.Equal(7.25M, DataAccess.GetCarById(runL.CarId).Dialin);
            // Sorted positions must be exactly 1 and 2, which rules out a tie where both lanes are
            // 1.
            Assert.Equal(new[] { 1, 2 }, runs.Select(r => r.Position).OrderBy(p => p));
            Assert.Contains(left, File.ReadAllText(MyFiles.myDataPath + "aLiveRaceData.html"));
        }

        [Fact]
        public void ResultsAreSpokenInOrderPerTheSoundChoices()
        {
            // An espeak-ng of the test's own that writes down what it is given to say.
            string folder = Path.Combine(Path.GetTempPath(), "DP900Tests-speech-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string spoken = Path.Combine(folder, "spoken.txt");
            // A shell script that appends whatever it reads on stdin to spoken.txt, so every
            // phrase handed to espeak-ng becomes a line in that file.
            File.WriteAllText(Path.Combine(folder, "espeak-ng"), "#!/bin/sh\ncat >> '" + spoken + "'\n");
            // Waited on so the script is executable before any speech starts.
            Process.Start("chmod", "+x " + Path.Combine(folder, "espeak-ng")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepended with the Unix ':' separator, so this script is found before any installed
            // espeak-ng.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                Globals.FrmSound.chkET.Checked = true;
                Globals.FrmSound.chkWinner.Checked = true;
                Globals.FrmMain.txtLeftRacer.Text = "Speaker" + Guid.NewGuid().ToString("N");
                Globals.FrmMain.txtRightRacer.Text = "Speaker" + Guid.NewGuid().ToString("N");
                Globals.FrmMain.RemoteStartButton();
                // Speech runs apart from the race, so this polls every 100 ms for up to 10 s until
                // all five lines have been written.
                for (int i = 0; i < 100 && (!File.Exists(spoken) || File.ReadAllLines(spoken).Length < 5); i++)
                    System.Threading.Thread.Sleep(100);
            }
            finally
            {
                // Reset even when the race throws, so later tests run silently and with the normal
                // PATH.
                Globals.FrmSound.chkET.Checked = false;
                Globals.FrmSound.chkWinner.Checked = false;
                Environment.SetEnvironmentVariable("PATH", path);
            }

            string[] lines = File.ReadAllLines(spoken);
            List<RunModel> runs = DataAccess.GetLastRaces(2);
            RunModel runL = runs.Single(r => r.LaneNum == 1);
            // The expected order is left label, left ET, right label, right ET, winner; the even
            // lines hold the phrases and the odd lines the numbers.
            Assert.Equal(new[] { "left lane ET", "right lane ET", runL.Position == 1 ? "left lane won" : "right lane won" },
                new[] { lines[0], lines[2], lines[4] });
            // The spoken ET is the left run's ET rounded down to the decimal places chosen in the
            // settings; it is parsed with the invariant culture, so the test does not depend on
            // the machine's decimal separator.
            Assert.Equal(RunModel.RoundDown(runL.ET, Helpers.StrToInt(Globals.FrmSettings.cmbDecimalPlaces.Text)), decimal.Parse(lines[1], CultureInfo.InvariantCulture));
            // Only the user's close is turned into a hide; the application's exit goes on.
            Assert.False(cancelsExit(Globals.FrmSound));
        }

        /// <summary>
        /// Whether the form's FormClosing handler cancels the application's exit.
        /// </summary>
        static bool cancelsExit(Form form)
        {
            // Cancel starts false, so any true value afterwards was set by one of the form's
            // handlers.
            FormClosingEventArgs exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
            // OnFormClosing is protected; invoking it runs the FormClosing handlers without
            // actually closing the form.
            typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { exit });
            return exit.Cancel;
        }

        [Fact]
        public void HardwareIsChosenFromTheSettings()
        {
            // CreateHardware reads Globals.FrmSettings, so a fresh form is swapped in and the
            // program's own form is restored afterwards.
            frmSettings saved = Globals.FrmSettings;
            try
            {
                Globals.FrmSettings = new frmSettings();
                // A new settings form has Demo checked, and Demo takes precedence over the system
                // type.
                Assert.IsType<Demo>(Program.CreateHardware());
                // With Demo off, the system type combo alone picks the hardware class.
                Globals.FrmSettings.chkDemo.Checked = false;
                Globals.FrmSettings.cmbSystemType.Text = "DP903_Wireless";
                Assert.IsType<DP903>(Program.CreateHardware());
                Globals.FrmSettings.cmbSystemType.Text = "DP900_Wireless";
                Assert.IsType<DP900sqlite_202005.Code.DP902b>(Program.CreateHardware());

                // DPspeed sends through the port that DP902's OpenComPort keeps.
                Globals.FrmSettings.cmbSystemType.Text = "DPspeed_finish_Wireless";
                IHardware speed = Program.CreateHardware();
                // The field is looked up on DP902 and set on this object, which works only if the
                // DPspeed hardware is a DP902 or derives from it; the port is created but never
                // opened.
                typeof(DP902).GetField("serialPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(speed, new SerialPort("COM9"));
                // The assert only requires that GetVersion's reply differs from that exact text.
                Assert.NotEqual("Serial Port Not Open", speed.GetVersion());
            }
            finally
            {
                Globals.FrmSettings = saved;
            }
        }

        [Fact]
        public void SettingsSavedOnCloseAreValidAndComeBackInANewWindow()
        {
            frmSettings saved = Globals.FrmSettings;
            try
            {
                string track = "Track" + Guid.NewGuid().ToString("N");
                Globals.FrmSettings = new frmSettings();
                // Shown so the form's load code fills its controls before they are edited.
                Globals.FrmSettings.Show();
                Globals.FrmSettings.txtTrackName.Text = track;
                // Seven decimal places is not what comes back; the reopened window shows 4, so the
                // value kept on close is a valid one.
                Globals.FrmSettings.cmbDecimalPlaces.Text = "7";
                Globals.FrmSettings.txtSpeedTrap.Text = "66";
                // Closing saves the settings and also pushes the speed trap length, 66 inches,
                // into the controller.
                Globals.FrmSettings.Close();
                Assert.Equal(66M, Globals.Controller.SpeedTrapInInches);

                Globals.FrmSettings = new frmSettings();
                Globals.FrmSettings.Show();
                Assert.Equal(new[] { track, "4" }, new[] { Globals.FrmSettings.txtTrackName.Text, Globals.FrmSettings.cmbDecimalPlaces.Text });

                // Only the user's close is turned into a hide; the application's exit goes on.
                Assert.False(cancelsExit(Globals.FrmSettings));
                Globals.FrmSettings.Hide();
            }
            finally
            {
                Globals.FrmSettings = saved;
                // The controller's value was changed by this test's close, so it is reset from the
                // restored form's text.
                Globals.Controller.SpeedTrapInInches = saved.txtSpeedTrap.Text.StrToDecimal(3);
            }
        }

        [Fact]
        public void ResultsGridKeepsItsColumnLayoutAndHidesMissingTimes()
        {
            CarModel car = ProgramFixture.NewCar("Grid");
            // An RT equal to defaultTime stands for a missing time, which the grid must show as an
            // empty cell.
            DataAccess.SaveRun(new RunModel { RacerId = car.Racerid, CarId = car.id, RT = frmRaceResultsGrid.defaultTime, ET = 7.5M });
            // The default layout, whatever an earlier run kept; Reload reads the kept layout back as
            // a restarted program would.
            gfDataGridViewSetting.Default.ColumnOrder = null;
            // Clearing ColumnOrder and saving gives the grid its default layout whatever an
            // earlier run kept.
            gfDataGridViewSetting.Default.Save();
            gfDataGridViewSetting.Default.Reload();
            frmRaceResultsGrid grid = new frmRaceResultsGrid();
            grid.Show();
            // The run saved above is the grid's last row.
            Assert.Equal("", grid.dgvRuns.Rows[grid.dgvRuns.RowCount - 1].Cells["RT"].FormattedValue);
            grid.dgvRuns.Columns["ET"].DisplayIndex = 3;
            grid.dgvRuns.Columns["ET"].Width = 123;
            grid.dgvRuns.Columns["WinNotes"].Visible = false;
            // Closing the grid stores its column order, widths and visibility; Reload then reads
            // them back from storage.
            grid.Close();
            gfDataGridViewSetting.Default.Reload();

            grid = new frmRaceResultsGrid();
            grid.Show();
            // Mono's grid places a moved column one off its display index, so the test asks for
            // the order, not the index: ET now stands before RT.
            Assert.True(grid.dgvRuns.Columns["ET"].DisplayIndex < grid.dgvRuns.Columns["RT"].DisplayIndex);
            Assert.Equal(123, grid.dgvRuns.Columns["ET"].Width);
            Assert.False(grid.dgvRuns.Columns["WinNotes"].Visible);
            grid.Close();
        }

        [Fact]
        public void WebPagesShowTheLoggedRunsAndTheCurrentRound()
        {
            CarModel car = ProgramFixture.NewCar("Webcar");
            string racer = DataAccess.GetRacerById(car.Racerid).Name;
            // A lane 2 win with all times set, so every column of the logged-races page has a
            // value.
            DataAccess.SaveRun(new RunModel { RacerId = car.Racerid, CarId = car.id, LaneNum = 2, RT = 0.012M, ET = 7.5M, Speed = 95.5M, Position = 1 });
            // Creating a tournament changes the current TournamentID, so the old one is put back
            // afterwards.
            int previous = DataAccess.TournamentID;
            try
            {
                DataAccess.CreateNewBracketTournamentRecord("Web", "Pro Tree", "Street");
                // One round 1 row and two round 2 rows, added with race 2 first, so the page must
                // choose the latest round and sort it by race number.
                DataAccess.SaveBrackets(new List<BracketModel>
                {
                    new BracketModel { TournementId = DataAccess.TournamentID, Round = 1, RaceNum = 1, Lane = 1, RacerId = car.Racerid, Name = "first", Win = 1 },
                    new BracketModel { TournementId = DataAccess.TournamentID, Round = 2, RaceNum = 2, Lane = 2, RacerId = car.Racerid, Name = "lost", Win = 2 },
                    new BracketModel { TournementId = DataAccess.TournamentID, Round = 2, RaceNum = 1, Lane = 1, RacerId = car.Racerid, Name = "won", Win = 1 }
                });
                web page = newWeb();
                // Writes aLoggedRaces.html from the stored runs.
                page.UpdateLoggedRaces();
                // Writes aBracket.html from the current tournament's brackets.
                page.UpdateHTMLfileByRacenumAndLane(new RaceCompletedEventArgs());
                // The right lane's racer and car are not stored.
                typeof(web).GetMethod("updateLiveRaceData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page,
                    new object[] { new RaceCompletedEventArgs { runL = new RunModel { RacerId = car.Racerid, CarId = car.id } } });
            }
            finally
            {
                DataAccess.TournamentID = previous;
            }

            // Each line of the logged-races page ends in <br>, so splitting on it gives one string
            // per line.
            string[] logged = File.ReadAllText(MyFiles.myDataPath + "aLoggedRaces.html").Split(new[] { "<br>" }, StringSplitOptions.None);
            string header = logged.Single(l => l.EndsWith("WIN"));
            // Only the first 16 characters of the racer's name are looked for, so a name cut to
            // its column width still matches.
            string row = logged.Single(l => l.Contains(racer.Substring(0, 16)));
            // The page is fixed-width text: each value must start in the same column as its
            // header.
            Assert.Equal(header.IndexOf("RACER"), row.IndexOf(racer.Substring(0, 16)));
            Assert.Equal(header.IndexOf("CAR"), row.IndexOf("Webcar"));
            Assert.Equal(header.IndexOf("WIN"), row.LastIndexOf("W"));
            // The row's lane column shows 2, after its first six characters.
            Assert.StartsWith("2 ", row.Substring(6));

            string bracket = File.ReadAllText(MyFiles.myDataPath + "aBracket.html");
            // Round 1 rows are left out; only the latest round is shown.
            Assert.DoesNotContain("first", bracket);
            Assert.True(bracket.IndexOf("won") < bracket.IndexOf("lost"));
            // Each name fills a 16-character column, then the row's 1 or 2 and W for Win 1 or L
            // for Win 2.
            Assert.Contains("won".PadRight(16) + "1 W", bracket);
            Assert.Contains("lost".PadRight(16) + "2 L", bracket);
            Assert.Contains(racer, File.ReadAllText(MyFiles.myDataPath + "aLiveRaceData.html"));
        }

        /// <summary>
        /// A web whose race handler goes to a hardware of its own, so it answers no other test's
        /// race.
        /// </summary>
        static web newWeb()
        {
            // web hooks its race handler to Globals.Hardware while it is built, so a Demo of its
            // own is put there just for the constructor.
            IHardware hardware = Globals.Hardware;
            Globals.Hardware = new Demo();
            web page = new web();
            Globals.Hardware = hardware;
            return page;
        }

        [Fact]
        public void Dp903TurnsStartAndFinishPacketsIntoACompletedRace()
        {
            DP903 dp903 = new DP903();
            // With no race on, a cancel must not raise a completed race.
            Assert.False(completesOnCancel(dp903));
            // Times are in ten-thousandths of a second: left RT 4523 gives 0.4523, the finish at
            // 105000 gives 10.5, so ET is 10.5 − 0.4523 = 10.0477, and the interval at 100000
            // gives 10.
            RaceCompletedEventArgs completed = race(dp903, "@ps1S4523,-120,12000,12100,", "@pf2F100000,-999999,105000,110000");

            Assert.Equal(new[] { 0.4523M, 10.0477M, 10M, Globals.Controller.CalculateSpeed(10M, 10.5M) },
                new[] { completed.runL.RT, completed.runL.ET, completed.runL.ITspeed, completed.runL.Speed });
            // Right RT −120 gives −0.012 and the finish at 110000 gives 11.0, so ET is 11.0 +
            // 0.012 = 11.012; its −999999 interval leaves the speed notValid.
            Assert.Equal(new[] { -0.012M, 11.012M, RunModel.notValid }, new[] { completed.runR.RT, completed.runR.ET, completed.runR.Speed });
            // The right lane red-lit.
            Assert.Equal(new[] { 1, 2 }, new[] { completed.runL.Position, completed.runR.Position });
            // The finish packet ends the race.
            Assert.False(dp903.isRaceOn);
        }

        [Fact]
        public void Dp902TurnsStagePacketsAndSensorPacketsIntoEvents()
        {
            DP902 dp902 = new DP902();
            Assert.False(completesOnCancel(dp902));
            StageSensorsstatusEventArgs stage = null;
            dp902.StageStatusEvent += (sender, e) => stage = e;
            decode(dp902, "@0102123Mp-ps\r");
            // Left is prestaged only; right is both prestaged and staged.
            Assert.Equal(new[] { true, false, true, true }, new[] { stage.LeftPrestage, stage.LeftStage, stage.RightPrestage, stage.RightStage });

            RaceCompletedEventArgs completed = race(dp902, "@0102123x10000,20000\r",
                "@0103123S3=14523\r", "@0103123S4=20500\r", "@0103123S13=98765\r", "@0103123S14=99000\r");

            // The x packet's start times are 10000 and 20000: the left reaction at 14523 gives RT
            // 0.4523, the left finish at 98765 gives TT 8.8765, and ET = 8.8765 − 0.4523 = 8.4242.
            Assert.Equal(new[] { 0.4523M, 8.8765M, 8.4242M }, new[] { completed.runL.RT, completed.runL.TT, completed.runL.ET });
            // Right: RT is (20500 − 20000) / 10000 = 0.05, TT is (99000 − 20000) / 10000 = 7.9,
            // and ET = 7.9 − 0.05 = 7.85.
            Assert.Equal(new[] { 0.05M, 7.9M, 7.85M }, new[] { completed.runR.RT, completed.runR.TT, completed.runR.ET });
            // Right finished first in total time, 7.9 against 8.8765, so it is position 1.
            Assert.Equal(new[] { 2, 1 }, new[] { completed.runL.Position, completed.runR.Position });
            // A race that has ended is not completed a second time.
            Assert.False(completesOnCancel(dp902));
        }

        /// <summary>
        /// Whether a CancelRace raises RaceCompletedEvent.
        /// </summary>
        static bool completesOnCancel(IHardware hardware)
        {
            bool raised = false;
            EventHandler<RaceCompletedEventArgs> handler = (sender, e) => raised = true;
            hardware.RaceCompletedEvent += handler;
            hardware.CancelRace();
            // Removed so this probe's handler does not stay on the hardware.
            hardware.RaceCompletedEvent -= handler;
            return raised;
        }

        [Fact]
        public void CommandsQueuedFromSeveralThreadsKeepAddressAndDataPaired()
        {
            foreach (IHardware hardware in new IHardware[] { new DP902(), new DP903() })
            {
                Queue<string> addresses = queue(hardware, "qAddress");
                Queue<string> data = queue(hardware, "qData");
                // Four long-running tasks each queue 20000 light shows at once, so the two queues
                // are written concurrently.
                Task.WaitAll(Enumerable.Range(0, 4).Select(i => Task.Factory.StartNew(() =>
                {
                    for (int n = 0; n < 20000; n++)
                        hardware.RunLightShow();
                }, TaskCreationOptions.LongRunning)).ToArray());
                // Taken on the address queue before both counts are read; the counts must match,
                // one data string for every address.
                lock (addresses)
                {
                    Assert.Equal(addresses.Count, data.Count);
                    // Cleared so the commands queued here are never sent.
                    addresses.Clear();
                    data.Clear();
                }
            }
        }

        static Queue<string> queue(IHardware hardware, string name)
        {
            return (Queue<string>)hardware.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hardware);
        }

        [Fact]
        public void PrintGoesOnToAnotherPageWhenTheLinesFillOne()
        {
            DGPrint print = new DGPrint();
            // One hundred short lines, far more than one page holds.
            typeof(DGPrint).GetField("streamToPrint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(print,
                new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", Enumerable.Range(1, 100))))));
            typeof(DGPrint).GetField("printFont", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(print, new Font("Arial", 10));
            MethodInfo printPage = typeof(DGPrint).GetMethod("pd_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance);
            int pages = 0;
            using (Bitmap bitmap = new Bitmap(100, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                PrintPageEventArgs page;
                do
                {
                    // A fresh event for each page; the margin area is 200 high, too small for 100
                    // lines at 10 points.
                    page = new PrintPageEventArgs(graphics, new Rectangle(0, 0, 100, 200), new Rectangle(0, 0, 100, 250), null);
                    printPage.Invoke(print, new object[] { print, page });
                    pages++;
                } while (page.HasMorePages && pages < 100);
            }
            // At least two pages, and fewer than the 100-page cap, so the printout did end.
            Assert.InRange(pages, 2, 99);
        }

        /// <summary>
        /// A race on hardware as its Start leaves it, with two saved cars, and the packets decoded
        /// while it is the program's hardware; returns what its RaceCompletedEvent handed on.
        /// </summary>
        static RaceCompletedEventArgs race(IHardware hardware, params string[] packets)
        {
            RaceCompletedEventArgs completed = null;
            hardware.RaceCompletedEvent += (sender, e) => completed = e;
            // raceArgs is filled as Start would leave it, with two newly saved cars, so the
            // completed runs have cars to point to.
            hardware.GetType().GetField("raceArgs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hardware, new RaceCompletedEventArgs
            {
                runL = new RunModel { CarId = ProgramFixture.NewCar("Left").id },
                runR = new RunModel { CarId = ProgramFixture.NewCar("Right").id }
            });
            hardware.isRaceOn = true;
            IHardware saved = Globals.Hardware;
            // The hardware is made the program's hardware while the packets are decoded, since
            // code reached from decoding can go through Globals.Hardware.
            Globals.Hardware = hardware;
            try
            {
                foreach (string packet in packets)
                    decode(hardware, packet);
            }
            finally
            {
                Globals.Hardware = saved;
            }
            return completed;
        }

        /// <summary>
        /// Mono never raises the serial port's DataReceived, so packets go to the decoder directly.
        /// </summary>
        static void decode(object hardware, string packet)
        {
            // decodePacket is private and takes one packet string.
            hardware.GetType().GetMethod("decodePacket", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hardware, new object[] { packet });
        }

        [Fact]
        public void UpdateDatabaseCopiesRacersAndCarsFromTheOldDatabase()
        {
            string name = "Old" + Guid.NewGuid().ToString("N");
            using (SQLiteConnection old = new SQLiteConnection("Data Source=DP900.db"))
            {
                // Builds racer and car tables in DP900.db in the working folder, which Update
                // reads as the old database.
                old.Execute("CREATE TABLE Racer (id INTEGER PRIMARY KEY, Bib TEXT, Name TEXT); CREATE TABLE Car (id INTEGER PRIMARY KEY, Racerid INTEGER, Name TEXT)");
                // A fixed high id, used to check that the id is carried over unchanged.
                old.Execute("INSERT INTO Racer (id, Bib, Name) VALUES (900001, @name, @name)", new { name });
                old.Execute("INSERT INTO Car (id, Racerid, Name) VALUES (900001, 900001, 'Old car')");
            }

            // Copies racers and cars from the old database into the current one.
            new UpdateDatabase().Update();

            Assert.Equal(900001, DataAccess.GetRacerByName(name).id);
            Assert.Equal("Old car", DataAccess.GetCarByCarNameAndRacerId("Old car", 900001).Name);
        }

        [Fact]
        public void ErrorsAreAppendedToTheLogInTheDataFolder()
        {
            string message = "Error " + Guid.NewGuid().ToString("N");
            ErrorLogger.LogError(message);
            ErrorLogger.LogError(message);
            // Both calls must add a line, so the log is appended to, never overwritten; each line
            // ends with ": " and the message.
            Assert.Equal(2, File.ReadAllLines(MyFiles.myDataPath + "errorLog.txt").Count(l => l.EndsWith(": " + message)));
        }
    }
}
