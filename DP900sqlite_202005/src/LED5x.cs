/*
 * Drives two LED signs over a serial port, showing the left and right lane results of each
 * completed race. A race-completed event stores the result, resets the cycle count and page flags,
 * and shows the first page at once. A repeating page timer then shows one page per tick: ET, then
 * speed, then RT, skipping any page switched off in settings. When every page has been shown, the
 * flags reset and a cycle is counted, and after the configured number of cycles the timer stops
 * and the signs are blanked. In demo mode the same text is mirrored to two test windows.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Timers;
using DP900Library;

namespace DP900sqlite_202005
{
    public class LED5x
    {
        /// <summary>
        /// Latest race result; while it is null, page ticks do nothing.
        /// </summary>
        private RaceCompletedEventArgs raceData;
        private System.Timers.Timer pageTimer = new System.Timers.Timer();
        private System.Timers.Timer timeOutTimer = new System.Timers.Timer();

        private SerialPort serialPort;
        private static string comString;

        //Intervals
        private int cycles;
        /// <summary>
        /// Number of full page cycles shown before the signs are blanked, read as a whole number
        /// from the total-time setting.
        /// </summary>
        private int cyclesMax;
        /// <summary>
        /// Page flags: true means the page has been shown, or is disabled, in the current cycle.
        /// </summary>
        private bool isRTdone;
        private bool isETdone;
        private bool isSpeeddone;

        //RT
        private string leftRT;
        private string rightRT;

        //ET
        private string leftET;
        private string rightET;

        //Speed
        private string rightSpeed;
        private string leftSpeed;

        //Winner
        private bool leftWin;
        private bool rightWin;

        public string ComPort { get; set; }

        //Sign Tests
        DP900sqlite_202005.Forms.frmSignTest FrmLeftSignTest = new Forms.frmSignTest();
        DP900sqlite_202005.Forms.frmSignTest FrmRightSignTest = new Forms.frmSignTest();

        public LED5x()
        {
            // Hardware race results arrive through this handler, which restarts the display for
            // each race.
            Globals.Hardware.RaceCompletedEvent += new System.EventHandler<DP900Library.RaceCompletedEventArgs>(OnRaceCompleted);

            // clearSign reads serialPort, so the port object must be created before it runs.
            OpenComPort();
            clearSign();

            //Instatiate Timers
            pageTimer.Elapsed += new ElapsedEventHandler(OnPageTimerEvent);

            cyclesMax = Helpers.StrToInt(Globals.FrmSettings.txtSign5xTotalTime.Text);
            // Seconds to whole milliseconds: 2.5 gives 2500 ms.
            pageTimer.Interval = (int)(Helpers.StrToDecimal(Globals.FrmSettings.txtSign5xCyleTime.Text, 3) * 1000);
            pageTimer.Enabled = true;

            resetPages();

            //Show Test windows
            if (Globals.FrmSettings.chkDemo.Checked)
            {
                FrmLeftSignTest.Show();
                FrmRightSignTest.Show();
            }
        }

        private void OnPageTimerEvent(object source, ElapsedEventArgs e)
        {
            updateSign();
        }

        /// <summary>
        /// A disabled page counts as already done, so updateSign skips it.
        /// </summary>
        private void resetPages()
        {
            if (!Globals.FrmSettings.chkSign5xET.Checked) { isETdone = true; }
            else isETdone = false;
            if (!Globals.FrmSettings.chkSign5xRT.Checked) { isRTdone = true; }
            else isRTdone = false;
            if (!Globals.FrmSettings.chkSign5xSpeed.Checked) { isSpeeddone = true; }
            else isSpeeddone = false;
        }

        private void updateSign()
        {
            if (raceData == null) return;
            // With all three pages on, ticks show ET, then speed, then RT. The fourth tick finds
            // all flags set, resets them and counts a cycle, and unless the limit is reached it
            // shows ET again in that same tick.
            if (isETdone && isRTdone && isSpeeddone)
            {
                //Reset all to false to start loop over
                resetPages();
                cycles++;
                //After totalTime we stop
                if (cycles == cyclesMax)
                {
                    pageTimer.Enabled = false;
                    clearSign();
                    return;
                }
            }
            // An exception thrown before a flag is set leaves that page pending, so the next tick
            // tries it again.
            try
            {
                if (!isETdone)
                {
                    // Id "01" is the left sign and "02" the right; the "#.##" format rounds to two
                    // decimals and drops a leading zero, so 0.456 becomes ".46".
                    WriteToSign(raceData.runL.ET.ToString("#.##"), "01");
                    WriteToSign(raceData.runR.ET.ToString("#.##"), "02");
                    isETdone = true;
                    return;
                }
                if (!isSpeeddone)
                {
                    WriteToSign(raceData.runL.Speed.ToString("###.#"), "01");
                    WriteToSign(raceData.runR.Speed.ToString("###.#"), "02");
                    isSpeeddone = true;
                    return;
                }
                if (!isRTdone)
                {
                    WriteToSign(raceData.runL.RT.ToString("#.###"), "01");
                    WriteToSign(raceData.runR.RT.ToString("#.###"), "02");
                    isRTdone = true;
                    return;
                }
            }
            catch { }
        }

        private void OnRaceCompleted(object sender, DP900Library.RaceCompletedEventArgs args)
        {
            raceData = args;

            cycles = 0;
            resetPages();
            // Shows the first page immediately instead of waiting a full interval.
            updateSign();

            //restart the timer
            pageTimer.Enabled = true;

            //Time Out of the sign timer
            timeOutTimer.Enabled = false;
            // Seconds to milliseconds like the page interval; under 500 ms the clamp below gives
            // 1000 ms.
            timeOutTimer.Interval = (int)(Helpers.StrToDecimal(Globals.FrmSettings.txtSign5xTotalTime.Text, 3) * 1000);
            // Keeps the timeout at least half a second: an interval of 0.2 s (200 ms) is raised to
            // 1000 ms.
            if (timeOutTimer.Interval < 500) { timeOutTimer.Interval = 1000; }
            cyclesMax = Helpers.StrToInt(Globals.FrmSettings.txtSign5xTotalTime.Text);
            // Forces at least one full cycle before the signs blank, even when the setting is zero
            // or unparsable.
            if (cyclesMax == 0) { cyclesMax = 1; }

            timeOutTimer.Enabled = true;
        }

        /// <summary>//////////////////////////Serial Port stuff///////////////////// </summary> 
        
        public void clearSign()
        {
            string blank = "      ";
            if (serialPort.IsOpen)
            {
                    try
                    {
                        WriteToSign("      ", "01");
                        WriteToSign("      ", "02");
                    }
                    catch { }
            }
            if (Globals.FrmSettings.chkDemo.Checked)
            {
                CrossThread.SetTextProperty(FrmLeftSignTest.txtSign, blank.PadLeft(5));
                CrossThread.SetTextProperty(FrmRightSignTest.txtSign, blank.PadLeft(5));
            }
        }

        /// <summary>
        /// Sends one frame of "#", then the id, then the text, then CRLF, so ET 6.12 on the left
        /// lane goes out as "#016.12" followed by CRLF. Demo windows show the text right-aligned to
        /// five characters, so ".46" appears as "  .46".
        /// </summary>
        public void WriteToSign(string data, string id)
        {
            if (serialPort.IsOpen)
             {
                try
                {
                    serialPort.Write("#" + id + data + "\r\n");
                }
                catch { }
             }
            if (Globals.FrmSettings.chkDemo.Checked)
            {
                if (id == "01") {CrossThread.SetTextProperty(FrmLeftSignTest.txtSign, data.PadLeft(5));}
                if (id == "02") {CrossThread.SetTextProperty(FrmRightSignTest.txtSign, data.PadLeft(5));}
            }
        }

     

        /// <summary>
        /// Opens the port named in settings at 9600 baud, 8 data bits, no parity and one stop bit.
        /// If opening fails, a message is shown and the port stays closed, so later writes skip the
        /// serial output.
        /// </summary>
        public void OpenComPort()
        {
            serialPort = new SerialPort();
            //**************Arduino set up*********************
            if (serialPort != null)
            {
                serialPort.PortName = Globals.FrmSettings.cmbSign5xCom.Text;
                serialPort.DataBits = 8;
                serialPort.Parity = Parity.None;
                serialPort.StopBits = StopBits.One;
                serialPort.BaudRate = 9600;

                try
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open();
                    }
                    serialPort.DiscardOutBuffer();
                    serialPort.DiscardInBuffer();
                    // Removing before adding keeps the handler attached only once.
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(responseHandler);
                    serialPort.DataReceived += new SerialDataReceivedEventHandler(responseHandler);
                }
                catch (Exception)
                {
                    MessageBox.Show("Hey! I don't think your Pelrazo interface is plugged in \r\n  or this computer has no internet access so you may need to manually install USB driver.\r\nYou can go to settings and put it in Demo mode if you want to try the software with no hardware");
                }
            }
        }

        /// <summary>
        /// Appends each received character to comString and empties it once it grows past 20
        /// characters.
        /// </summary>
        private void responseHandler(object sender, SerialDataReceivedEventArgs args)
        {
            if (serialPort.IsOpen)
            {
                while (serialPort.BytesToRead > 0)
                {
                    char cha = (char)serialPort.ReadChar();
                    comString += cha.ToString();
                    if (comString.Length > 20) { comString = ""; }
                }
            }
        }
    }
}
