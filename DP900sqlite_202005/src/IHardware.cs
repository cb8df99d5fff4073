/*
 * Defines the contract that hardware drivers implement. It has events for race start, race data,
 * completion, firmware version and sensor status, and commands for lights, the COM port, dial-ins,
 * sensor tests, cancelling a race and master-time sync. ISign is a separate contract for a display
 * sign that shows each lane's ET, RT and speed, plus win lights, over its own COM port.
 * eSystemType lists the supported hardware kinds.
 */
using DP900Library;
using System;

namespace DP900sqlite_202005
{
    public enum eSystemType { DP2000, DP3000, DP500_Wired, DP500_Semiwireless, DP900_Wireless, DP903_Wireless, DPspeed_finish_Wireless };
    public interface IHardware
    {
        event EventHandler<RaceCompletedEventArgs> RaceCompletedEvent;
        event EventHandler<RaceCompletedEventArgs> RaceDataEvent;
        event EventHandler<FirmwareVersionEventArgs> FirmwareVersionEvent;
        event EventHandler<StageSensorsstatusEventArgs> StageStatusEvent;
        event Action RaceStartedEvent;
        event Action SensorStatusEvent;
        bool isRaceOn { get; set; }
        int PollStageSensorsMilliseconds { get; set; }


        /// <summary>
        /// For DP902b, Start sends the dial-in difference stored by the last SendDialin call.
        /// </summary>
        void Start(RunModel run1, RunModel run2);
        void FlashGreenLight(string lane);
        void TurnOnLeftTopYellow();
        void TurnOnRightTopYellow();
        void AutoSetComPort();
        void SendAllConfigSettingsToHardware();
        /// <summary>
        /// Calls made through this interface get these "0" defaults, whatever defaults the
        /// implementing class declares.
        /// </summary>
        void SendDialin(string dialin1 = "0", string dialin2 = "0");
        void OpenComPort(string portNum);
        void TurnTreeOff();
        string TestSensors();
        void CancelRace();
        void RunLightShow();
        void GetMasterLeftGreenTime();
        string GetVersion();
        structSyncResult SyncMasterTime();
        structSyncResult SyncMasterCheck();
        void GetMasterTimeHold(string address);
    }
    public interface ISign
    {
        string ComPort { get; set; }
        void Brightness(string brightness);
        void LeftET(decimal leftet);
        void LeftRT(decimal leftrt);
        void LeftSpeed(decimal leftspeed);
        void RightSpeed(decimal rightspeed);
        void RightET(decimal rightet);
        void RightRT(decimal rightrt);
        void LeftWin();
        void RightWin();
        void ClearWinLights();
        void OpenComPort(string portName);
    }
}
