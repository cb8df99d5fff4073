/*
 * Stands in for the timing hardware, satisfying IHardware without a device, so most commands do
 * nothing and the sensor test only returns a message. Start raises RaceStartedEvent and then, on
 * the same thread, DemoData fills both runs with random times. It lets Globals.Controller work out
 * speeds and the winner, marks the race as off and raises RaceCompletedEvent. Dial-ins sent to it
 * are parsed and kept, and the sync calls hand back the stored SyncResult.
 */
using DP900Library;
using System;

namespace DP900sqlite_202005
{
    public class Demo : IHardware
    {
        public event EventHandler<FirmwareVersionEventArgs> FirmwareVersionEvent;

        public event EventHandler<RaceCompletedEventArgs> RaceCompletedEvent;
        public event Action RaceStartedEvent;

        public event System.EventHandler<DP900Library.StageSensorsstatusEventArgs> StageStatusEvent;



        public event EventHandler<RaceCompletedEventArgs> RaceDataEvent;
        public event Action SensorStatusEvent;

        FirmwareVersionEventArgs FirmwareVersionArgs;
        public bool isRaceOn { get; set; }

        decimal dialin1, dialin2;
        RunModel Lane1;
        RunModel Lane2;
        public int PollStageSensorsMilliseconds { get; set; }




        /// <summary>
        /// Each time builds on the previous one, so the times rise from RT through IT1, IT2, IT3
        /// and ITspeed to TT. Random.Next excludes its upper bound, so dividing by 10000 gives a
        /// left RT from -0.0020 to 0.0099. IT1 adds 0.1000 to 0.3999 and ITspeed adds 6.0000 to
        /// 6.9999. ET is TT less RT, e.g. TT 8.0000 and RT 0.0050 give 7.9950.
        /// </summary>
        public void DemoData(RunModel run1, RunModel run2)
        {
            RaceCompletedEventArgs args = new RaceCompletedEventArgs();
            args.runL = run1;
            args.runR = run2;
            Random r = new Random();
            args.runL.RT = r.Next(-20, 100) / 10000.0m;
            args.runL.IT1 = args.runL.RT + r.Next(1000, 4000) / 10000.0m;
            args.runL.IT2 = args.runL.IT1 + r.Next(5000, 6000) / 10000.0m;
            args.runL.IT3 = args.runL.IT2 + r.Next(5000, 6000) / 10000.0m;
            args.runL.LaneNum = 1;
            args.runL.ITspeed = args.runL.IT3 + r.Next(60000, 70000) / 10000.0m;
            args.runL.TT = args.runL.ITspeed + r.Next(100, 420) / 10000.0m;
            args.runL.ET = args.runL.TT - args.runL.RT;

            args.runR.RT = r.Next(-22, 100) / 10000.0m;
            args.runR.IT1 = args.runR.RT + r.Next(1000, 4000) / 10000.0m;
            args.runR.IT2 = args.runR.IT1 + r.Next(5000, 6000) / 10000.0m;
            args.runR.IT3 = args.runR.IT2 + r.Next(5000, 6000) / 10000.0m;
            args.runR.LaneNum = 2;
            args.runR.ITspeed = args.runR.IT3 + r.Next(60000, 70000) / 10000.0m;
            // The right lane's last step spans 0.0100 to 0.1199, wider than the left's 0.0100 to
            // 0.0419, and its RT starts at -0.0022.
            args.runR.TT = args.runR.ITspeed + r.Next(100, 1200) / 10000.0m;
            args.runR.ET = args.runR.TT - args.runR.RT;

            args.runL.Speed = Globals.Controller.CalculateSpeed(args.runL.ITspeed, args.runL.TT);
            args.runR.Speed = Globals.Controller.CalculateSpeed(args.runR.ITspeed, args.runR.TT);
            Globals.Controller.ComputeRaceWinner(args.runL, args.runR);

            args.runL.Time = DateTime.Now;
            args.runR.Time = args.runL.Time;
            // This is cleared before the event fires, so handlers already see the race as over.
            isRaceOn = false;
            RaceCompletedEvent?.Invoke(this, args);
        }



        /// <summary>
        /// Works like DemoData but with fixed RT and TT, so only the intermediate times are random.
        /// Left ET is 0.6990 - (-0.0009) = 0.6999 and right ET is 0.701 - (-0.005) = 0.706. Each
        /// ITspeed ends as TT less 0.050, giving 0.6490 and 0.651.
        /// </summary>
        public void DemoDataDan(RunModel run1, RunModel run2)
        {
            RaceCompletedEventArgs args = new RaceCompletedEventArgs();
            args.runL = run1;
            args.runR = run2;
            Random r = new Random();
            args.runL.RT = (decimal)-0.0009;
            args.runL.IT1 = args.runL.RT + r.Next(1000, 4000) / 10000.0m;
            args.runL.IT2 = args.runL.IT1 + r.Next(5000, 6000) / 10000.0m;
            args.runL.IT3 = args.runL.IT2 + r.Next(5000, 6000) / 10000.0m;
            args.runL.LaneNum = 1;
            args.runL.TT = (decimal)0.6990;
            args.runL.ET = args.runL.TT - args.runL.RT;
            args.runL.ITspeed = args.runL.TT - (decimal)0.050;

            args.runR.RT = (decimal)-0.005;
            args.runR.IT1 = args.runR.RT + r.Next(1000, 4000) / 10000.0m;
            args.runR.IT2 = args.runR.IT1 + r.Next(5000, 6000) / 10000.0m;
            args.runR.IT3 = args.runR.IT2 + r.Next(5000, 6000) / 10000.0m;
            args.runR.LaneNum = 2;
            args.runR.ITspeed = (decimal)0.7000;
            args.runR.TT = (decimal)0.701;
            args.runR.ET = args.runR.TT - args.runR.RT;
            args.runR.ITspeed = args.runR.TT - (decimal)0.050;

            args.runL.Speed = Globals.Controller.CalculateSpeed(args.runL.ITspeed, args.runL.TT);
            args.runR.Speed = Globals.Controller.CalculateSpeed(args.runR.ITspeed, args.runR.TT);
            Globals.Controller.ComputeRaceWinner(args.runL, args.runR);

            args.runL.Time = DateTime.Now;
            args.runR.Time = DateTime.Now;
            isRaceOn = false;
            RaceCompletedEvent?.Invoke(this, args);
        }


        public string GetVersion()
        {
            return "0.1";
        }

        public void TurnOnLeftTopYellow() { }
        public void TurnOnRightTopYellow() { }

        public void FlashGreenLight(string lane) { }



        /// <summary>
        /// Reads a named connection string from the application configuration. An unknown name
        /// makes the indexer return null, so reading ConnectionString then throws.
        /// </summary>
        static string LoadConnectionString(string id = "Default")
        {

            return System.Configuration.ConfigurationManager.ConnectionStrings[id].ConnectionString;
        }





        #region IHardware
        public void AutoSetComPort()
        {
        }

        public void SendAllConfigSettingsToHardware() { }

        /// <summary>
        /// A value that does not parse stores 0, because TryParse sets its out argument to zero on
        /// failure.
        /// </summary>
        public void SendDialin(string adialin1 = "0", string adialin2 = "0")
        {
            decimal item;
            decimal.TryParse(adialin1, out item);
            dialin1 = item;
            decimal.TryParse(adialin2, out item);
            dialin2 = item;

        }


        public void OpenComPort(string portNum)
        {
        }

        /// <summary>
        /// Everything happens synchronously, so RaceCompletedEvent has already fired when Start
        /// returns.
        /// </summary>
        public void Start(RunModel run1, RunModel run2)
        {
            RaceStartedEvent?.Invoke();
            DemoData(run1, run2);
        }

        public string TestSensors()
        {
            return "can't test sensors in demo";
        }

        public void TurnTreeOff()
        {
        }

        public void CancelRace()
        {
        }

        public void RunLightShow()
        {
        }

        public void GetMasterLeftGreenTime()
        {
        }

        structSyncResult SyncResult;

        public structSyncResult SyncMasterTime()
        {
            return SyncResult;
        }

        public structSyncResult SyncMasterCheck()
        {
            return SyncResult;
        }
        public void GetMasterTimeHold(string address)
        {

        }

        #endregion
    }

}
