/*
 * Extends the DP902 hardware driver so that a race start also sends the tower the difference
 * between the two lanes' dial-ins. SendDialin stores that difference in a field and Start reads
 * it. SendDialin must therefore be called before Start for the current values to go out; otherwise
 * the last stored difference is sent, which starts at zero. Start resets the race state, raises
 * RaceStartedEvent, sends the start commands and then restarts sensor polling.
 */
using System;

namespace DP900sqlite_202005.Code
{
    class DP902b : DP902, IHardware
    {
        /// <summary>
        /// The class lists IHardware again, so calls and subscriptions made through IHardware bind
        /// to these hiding members, while code that holds a DP902 reference reaches the base
        /// members.
        /// </summary>
        public new event Action RaceStartedEvent;

        int dialinDifference = 0;

        public new void SendDialin(string strDialin1 = "0", string strDialin2 = "0")
        {
            // Each dial-in is converted to a decimal, multiplied by 10000 and truncated to an int.
            // For example, "7.500" and "7.250" give 75000 and 72500, so the stored difference is
            // 2500.
            int dialin1 = (int)(Helpers.StrToDecimal(strDialin1, 3) * 10000M);
            int dialin2 = (int)(Helpers.StrToDecimal(strDialin2, 3) * 10000M);
            dialinDifference = dialin1 - dialin2;
        }

        public new void Start(DP900Library.RunModel runL, DP900Library.RunModel runR)  // Start the race!
        {
            isRaceOn = true;
            raceArgs = new DP900Library.RaceCompletedEventArgs();
            MasterTimeOnLeftGreen = -1;
            MasterTimeOnRightGreen = -1;
            raceArgs.runL.RT = -9999M;
            raceArgs.runL.ET = 0;
            raceArgs.runR.ET = 0;
            raceArgs.runL.TT = 0;
            raceArgs.runR.TT = 0;

            raceArgs.runL = runL;
            raceArgs.runR = runR;
            packetType = 'N';

            // The event is raised only when it has subscribers, and it fires before any command
            // reaches the port.
            if (RaceStartedEvent != null)
            {
                RaceStartedEvent();
            }
            try
            {
                sendToPortLn("00", "O"); // Start a timer in the tower.  Set to 0
                packetEndChar = '!';
                comString = "";
                dataList.Clear();

                //IMPORTANT
                if (Globals.FrmMain.cmbTreeType.SelectedIndex == 4 || Globals.FrmMain.cmbTreeType.SelectedIndex == 3 || Globals.FrmMain.cmbTreeType.SelectedIndex == 5)
                {
                    // Tree type selections 3, 4 and 5 send the difference with a "P" prefix; every
                    // other selection sends it with "N".
                    sendToPortLn("00", "P" + dialinDifference.ToString());
                }
                else
                {
                    sendToPortLn("00", "N" + dialinDifference.ToString());
                }
                //END IMPORTANT
            }
            catch
            {
                // Any exception from the sends above ends up here, and execution still goes on to
                // restart polling.
                System.Windows.Forms.MessageBox.Show("Error in start race");
            }

            // after each race start, the sensor status was being polled rapidly, this stops that:
            pollSensorsTimer.Elapsed -= OnPollSensorsTimerEvent;
            // Removing the handler before adding it leaves exactly one subscription, however many
            // races are started.
            pollSensorsTimer.Elapsed += OnPollSensorsTimerEvent;
            pollSensorsTimer.Interval = (int)eTimer.pollSensors;
            pollSensorsTimer.Enabled = true;


        }

    }
}
