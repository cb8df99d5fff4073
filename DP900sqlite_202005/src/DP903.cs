using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;  //used for hardware timer - not a race timer
using System.IO.Ports;
using System.Collections;
using System.Threading;
using DP900Library;

namespace DP900sqlite_202005
{
    /// <summary>
    /// Driver for the start box "s" and the finish box "f" on one serial link. Commands are never
    /// written directly: sendToPortLn queues them and OnSendComDataTimer writes one every 280 ms.
    /// Replies are read in responseHandler and handled by decodePacket. Times on the wire are whole
    /// units of 100 µs, so each one is divided by 10000 to get seconds.
    /// </summary>
    class DP903 : IHardware
    {
        public event EventHandler<FirmwareVersionEventArgs> FirmwareVersionEvent;
        public event EventHandler<RaceCompletedEventArgs> RaceCompletedEvent;
        public event EventHandler<RaceCompletedEventArgs> RaceDataEvent;
        public event EventHandler<StageSensorsstatusEventArgs> StageStatusEvent;
        public event Action RaceStartedEvent;
        public event Action SensorStatusEvent;
        public event Action RaceTimeoutEvent;
        public event EventHandler<EventArgs> TickEvent;

        public bool isRaceOn { get; set; }
        public long MasterTimeOnLeftGreen { get; set; }
        public long MasterTimeOnRightGreen { get; set; }
        public string Version { get; set; }
        public int PollStageSensorsMilliseconds { get; set; } = 1400;

        protected FirmwareVersionEventArgs FirmwareVersionArgs;
        /// <summary>
        /// Static, so one packet number sequence is shared by every DP903 instance.
        /// </summary>
        private static int pPacketNum = 0;
        private MySystem mySystem;
        protected struct MySystem
        {
            public int startBoxWorking;
            public int finishBoxWorking;
        }
        protected enum eMySystemStatus
        {
            Sent = 1, Received = 2,
            Timeout = -1
        }
        /// <summary>
        /// The values match the character offsets decodePacket reads: sender letter at 2, command
        /// letter at 4, data from 5.
        /// </summary>
        private enum ePacket
        {
            to = 1,
            from = 2,
            num = 3,
            command = 4,
            data = 5
        }

        /// <summary>
        /// Values are milliseconds. PollStageSensors and pollSensors share 40, so converting 40
        /// back to eTimer can give either name.
        /// </summary>
        protected enum eTimer
        {
            PollStageSensors = 40,
            pollSensors = 40,
            sendData = 280,
            TurnLightsOff = 9000
        }
        private enum sensorL
        {
            RT = 3,
            IT1 = 5,
            IT2 = 7,
            IT3 = 9,
            ITspeed = 11,
            TT = 13,
        }
        private enum sensorR
        {
            RT = 4,
            IT1 = 6,
            IT2 = 8,
            IT3 = 10,
            ITspeed = 12,
            TT = 14,
        }
        protected System.Timers.Timer timeoutTimer = new System.Timers.Timer();
        protected System.Timers.Timer pollSensorsTimer = new System.Timers.Timer();
        protected System.Timers.Timer pollStageSensorsTimer = new System.Timers.Timer();
        private const int packetMaxLength = 100;
        private SerialPort serialPort;
        protected static string comString;
        protected bool PelrazoFound = false;
        protected char packetType;
        protected char packetEndChar = '\n';
        protected RaceCompletedEventArgs raceArgs;
        protected StageSensorsstatusEventArgs StageSensorsArgs;
        protected DateTime raceStartTime;
        protected List<string> dataList = new List<string>();
        protected Queue<string[,]> strQueueComData = new Queue<string[,]>();
        protected Queue<string> qAddress = new Queue<string>();
        protected Queue<string> qData = new Queue<string>();
        System.Timers.Timer sendComDataTimer = new System.Timers.Timer();
        System.Timers.Timer TurnLightsOffTimer = new System.Timers.Timer();
        System.Timers.Timer SendDataTimer = new System.Timers.Timer();
        /// <summary>
        /// Static, so the nine-to-one start and finish poll count is shared across instances.
        /// </summary>
        static int CounterForOnPollStageSensors = 0;
        public DP903()
        {
            // decodePacket compares raw fields with the literal -999999, so these markers must
            // keep that same value.
            frmRaceResultsGrid.defaultTime = (-999999);  //needed for xtreme sensors only
            RunModel.notValid = (-999999);
            // Removing before adding keeps exactly one subscription even if this runs again. The
            // other timers use the same pattern.
            pollStageSensorsTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnPollStageSensorsTimerEvent);
            pollStageSensorsTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnPollStageSensorsTimerEvent);
            pollStageSensorsTimer.Interval = (int)eTimer.PollStageSensors;
            pollStageSensorsTimer.Enabled = true;
            timeoutTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnTimeoutTimerEvent);
            timeoutTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimeoutTimerEvent);
            sendComDataTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnSendComDataTimer);
            // One queued packet goes out per tick, so a batch of n commands takes about n × 280 ms
            // to reach the hardware.
            sendComDataTimer.Interval = (int)eTimer.sendData;
            sendComDataTimer.AutoReset = true;
            sendComDataTimer.Enabled = true;
            this.isRaceOn = false;
            ErrorLogger.LogError("DP903 started");
        }
        protected void OnTimeoutTimerEvent(Object sender, ElapsedEventArgs e)
        {
            // Disabled first because a System.Timers.Timer repeats by default. Without this, the
            // cancel and the message would come back every timeout interval.
            timeoutTimer.Enabled = false;
            Globals.Hardware.TurnTreeOff();
            Globals.Hardware.CancelRace();
            Helpers.MessageOnTop("Race Timed Out"+
               "\r\nYou can change timeout time in Settings", Globals.FrmMain, 16, 6);
        }
        protected void OnPollStageSensorsTimerEvent(Object sender, ElapsedEventArgs e)
        {
            // Polls only between races and only when nothing is waiting to send, so stage polls
            // never sit in front of race commands. Polling is therefore paced by the 280 ms send
            // timer rather than by the 40 ms tick.
            if (!isRaceOn && qAddress.Count==0)
            {
                // Nine start box polls are followed by one finish box poll, and then the count
                // starts over.
                if (CounterForOnPollStageSensors++ > 8)  //every 1000 ms
                {
                    Globals.mySensorModel.FinishBoxSentTime = DateTime.Now;
                    CounterForOnPollStageSensors = 0;
                    this.sendToPortLn("f", "T");  //poll finish box for sensor stats
                }
                else
                {
                    Globals.mySensorModel.StartBoxSentTime = DateTime.Now;
                    this.sendToPortLn("s", "M");  //poll start box for sensors stats
                }
                SensorStatusEvent?.Invoke();
            }
        }
        /// <summary>
        /// Queues ten commands, so the whole set takes about 2.8 s to go out. The two clear
        /// commands and the tree-off come last so that they follow every setting.
        /// </summary>
        public void SendAllConfigSettingsToHardware()
        {
            SetTreeSignal(1);
            if (Globals.FrmSettings.optPlaceCarInStageBeam.Checked)
            {
                SetRealStage();
            }
            else
            {
                SetFakeStage();
            }

            sendToPortLn("s", "V");  //get version
            if (Globals.FrmSettings.chkInvertSensorSignal.Checked)
            {
                sendToPortLn("a", "Y");   //set this to inverted
            }
            else
            {
                sendToPortLn("a", "X");   //set this to normal
            }
            // Seconds become 100 µs ticks: 0.400 becomes 4000 and 0.500 becomes 5000. The cast
            // drops any fraction of a tick.
            int ticks = (int)(Helpers.StrToDecimal(Globals.FrmSettings.txtProTreeOnTime.Text,3) * 10000);
            SetProTreeTime(ticks);
            int fullTreeTicks = (int)(Helpers.StrToDecimal(Globals.FrmSettings.txtFullTreeOnTimeSeconds.Text,3) * 10000);
            SetFullTreeTime(fullTreeTicks);

            int sensorTicks = Helpers.StrToInt(Globals.FrmSettings.cmbSensorFilter.Text);
            SetSensorFilter(sensorTicks);
            this.sendToPortLn("a", "p");  //Clear the send buffer
            this.sendToPortLn("a", "I"); //Clear global data on sensor
            TurnTreeOff();
        }
        /// <summary>
        /// Signed difference of the two dial-ins in 100 µs ticks: 10.50 and 10.25 give "2500", and
        /// swapped they give "-2500". Decimal.ToInt32 truncates toward zero and throws
        /// OverflowException outside the int range, which the try in Start catches.
        /// </summary>
        private string getDialinDiffAsStringIn100us(decimal dialin1, decimal dialin2)
        {
            decimal dialin1E4 = (dialin1 * 10000);  //convert to 100us
            decimal dialin2E4 = (dialin2 * 10000);  //convert to 100us
            int diffIn100us = Decimal.ToInt32(dialin1E4 - dialin2E4);
            return diffIn100us.ToString();
        }

        public void Start(RunModel runL, RunModel runR)
        {
            // Set before anything is queued so the stage sensor poll stops adding packets ahead of
            // the start command.
            this.isRaceOn = true;
            this.raceStartTime = DateTime.Now; //this.raceStartTime is used to see if we need to do packet missing polls in OnPollSensors
            raceArgs = new RaceCompletedEventArgs();
            MasterTimeOnLeftGreen = -1;
            MasterTimeOnRightGreen = -1;
            raceArgs.runL.RT = RunModel.notValid; raceArgs.runL.ET = RunModel.notValid; raceArgs.runR.ET = RunModel.notValid; raceArgs.runL.TT = RunModel.notValid; raceArgs.runR.TT = RunModel.notValid;
            raceArgs.runL.ET_DI = RunModel.notValid; raceArgs.runR.ET_DI = RunModel.notValid;
            raceArgs.runL = runL;  //these are only for getting the dialin - we'll put the data back in here later
            raceArgs.runR = runR;
            //counter stuff  
            timeoutTimer.Interval = Helpers.StrToInt(Globals.FrmSettings.cmbTimeOut.Text) * 1000; //seconds into mS;
            timeoutTimer.Enabled = true;
            //race variables
            this.packetType = 'N';  //M is missing packet, N is new
            this.RaceStartedEvent?.Invoke();
            try
            {
                packetEndChar = '!';
                comString = "";
                this.dataList.Clear();
                string dialin100us = getDialinDiffAsStringIn100us(runL.Dialin, runR.Dialin);
                // The command letter depends on the position in the tree type list. Index 6 sends
                // "j", indexes 3 to 5 send "P", and every other index sends "N", each followed by
                // the dial-in difference, for example "N2500". Reordering that list changes what
                // the hardware is told.
                if (Globals.FrmMain.cmbTreeType.SelectedIndex == 6)  //we call this an astral because the min on tree are all 0.200, - it's the only value that can be neg to tree
                {
                    this.sendToPortLn("a", "j" + dialin100us);
                }
                else if(Globals.FrmMain.cmbTreeType.SelectedIndex==4 || Globals.FrmMain.cmbTreeType.SelectedIndex == 3 || Globals.FrmMain.cmbTreeType.SelectedIndex == 5)  //any prostock tree
                {
                    this.sendToPortLn("a", "P" + dialin100us);
                }
                else
                {
                    this.sendToPortLn("a", "N" + dialin100us);
                }
            }
            catch
            {
                MessageBox.Show("Error in start race");
            }
            pollSensorsTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnPollSensorsTimerEvent);
            pollSensorsTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnPollSensorsTimerEvent);
            pollSensorsTimer.Interval = (int)eTimer.pollSensors;
            pollSensorsTimer.Enabled = true;
            // Checked after the start command is queued and polling has started. CancelRace then
            // stops both timers and clears isRaceOn, and the send timer discards the queued
            // packets because the port is closed.
            if (serialPort == null || !serialPort.IsOpen)
            {
                this.CancelRace();
                Helpers.MessageOnTop("ERROR: No wireless controller found on " + Globals.FrmSettings.cmbPorts.Text);
                return;
            }
        }
        /// <summary>
        /// A lane counts as not yet started while its RT is still the invalid marker. With the
        /// first midtrack sensor enabled, it also counts as not started while its IT1 is zero.
        /// </summary>
        private bool isStartAnd60ftTimesValid()
        {
            if(Globals.FrmSettings.chkMid1.Checked)
            {
                if(raceArgs.runL.IT1==decimal.Zero || raceArgs.runR.IT1 == decimal.Zero)
                {
                    return false;
                }
            }
            if (raceArgs.runL.RT == RunModel.notValid || raceArgs.runR.RT == RunModel.notValid)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs every 40 ms during a race but queues only when the queue is empty, so each new
        /// request waits until the previous ones have been written.
        /// </summary>
        protected void OnPollSensorsTimerEvent(Object source, ElapsedEventArgs e)
        {
            if (qAddress.Count == 0)  //don't want to ask while in the middle of getting something else
            {
                // Keeps asking the start box for its start packet until the reaction times, and
                // IT1 when used, have arrived.
                if (!isStartAnd60ftTimesValid())
                {
                    this.sendToPortLn("s", "s");
                }
                //if the time required is passed, ask if we've missed the race results in case the result and F packets get lost
                if (raceStartTime.AddMilliseconds(2000) < DateTime.Now)  //we need this - that F packet is keeping the tree lights on
                {
                    // After 2 s, both boxes are asked for finish data on every free pass until the
                    // race is over. decodePacket ignores repeated lane data once that lane's ET is
                    // set.
                    this.sendToPortLn("f", "F");  
                    this.sendToPortLn("s", "F");
                }
            }
        }
        public void TurnTreeOff()
        {
            this.sendToPortLn("s", "O");  //we won't turn green and yellows off on hardware until the next package is sent
        }
        /// <summary>
        /// Returns whatever the last V reply stored in Version, which is null until one arrives.
        /// The request reaches the port only after the packets queued ahead of it, each 280 ms
        /// apart.
        /// </summary>
        public string GetVersion()
        {
            if (this.serialPort == null)
            {
                return "Serial Port Not Open";
            }
            this.sendToPortLn("s", "V");  //get version
            Helpers.wait((int)eTimer.sendData);  //make sure we've given time for the version to come back
            return this.Version;
        }
        public void SetRealStage()
        {
            this.sendToPortLn("s", "R"); 
        }
        public void SetFakeStage()
        {
            this.sendToPortLn("s", "S");
        }
        public void TurnOnWinLightsLeft()
        {
            this.sendToPortLn("a", "1");
        }
        public void TurnOnWinLightsRight()
        {
            this.sendToPortLn("a", "2");
        }
        public void TurnOnLeftTopYellow()
        {
            //n/a
        }

        public void TurnOnRightTopYellow()
        {
            //n/a
        }
        /// <summary>
        /// The lane string is sent as the command itself. The race-end code passes "1" for left and
        /// "2" for right.
        /// </summary>
        public void FlashGreenLight(string lane)
        {
            this.sendToPortLn("s", lane); 
        }

        public void RunLightShow()
        {
            this.sendToPortLn("s", "J");
        }
        /// <summary>
        /// The value is sent as decimal text after the letter: 30 gives "C30". D, B and K below use
        /// the same form.
        /// </summary>
        public void SetTimout(int timeOut)
        {
            this.sendToPortLn("a", "C" + timeOut.ToString());
        }
        public void SetSensorFilter(int ticks)
        {
            this.sendToPortLn("a", "D" + ticks.ToString());

        }

        public void SetTrueStartOn()
        {
            this.sendToPortLn("s", "t1");
        }
        public void SetTrueStartOff()
        {
            this.sendToPortLn("s", "t0");
        }

        public void SetProTreeTime(int ticks)
        {
            this.sendToPortLn("s", "B" + ticks.ToString());
        }
        public void SetFullTreeTime(int ticks)
        {
            this.sendToPortLn("s", "K" + ticks.ToString());
        }

        public void SetTreeSignal(int value)  //1 normal, 0 inverted
        {
            if (Globals.FrmSettings.chkInvertTreeSignal.Checked)
            {
                this.sendToPortLn("s", "U0");
            }
            else
            {
                this.sendToPortLn("s", "U1");
            }
        }

        public string TestSensors()
        {
            // Stage polling is paused so its polls don't interleave with the test commands. The
            // three packets need about 840 ms to go out at 280 ms each.
            pollStageSensorsTimer.Enabled = false;
            this.sendToPortLn("a", "r");  //reset prev test on hardware
            this.sendToPortLn("s", "T");  //Start box
            this.sendToPortLn("f", "T"); //Finish box 
            Helpers.wait(1000);
            pollStageSensorsTimer.Enabled = true;
            return "testSensors-todo";
        }
        /// <summary>
        /// Also used for timeouts and for a missing port. RaceCompletedEvent is raised only for a
        /// race that is on, while isRaceOn is still true, with whatever raceArgs holds.
        /// </summary>
        public void CancelRace()
        {
            this.sendToPortLn("s", "Q");  //cancels race - but so does turning lights off
            this.timeoutTimer.Stop();
            this.pollSensorsTimer.Enabled = false;
            if (isRaceOn)
                this.RaceCompletedEvent?.Invoke(this, raceArgs);  //this triggers the race to bind to controls
            this.isRaceOn = false;
        }


        //the com stuff below is specific to connecting a drag pro serial port
        public void AutoSetComPort()
        {
            //Port selected at startup event, looks for Xtreme sensors on any port, will stop on first find
            PelrazoFound = false;
            this.serialPort?.Close();
            string[] allPorts = SerialPort.GetPortNames();
            if (allPorts.Length == 0)
            {
                MessageBox.Show("No ports...Pelrazo not found on system");
                return;
            }
            // Each port is opened, given 2 s, sent a version request, then watched for up to 2 s
            // more. Each port without the interface therefore costs about 4 s on the calling
            // thread.
            for (int i = 0; i < allPorts.Length; i++)
            {
                OpenComPort(allPorts[i]);
                Thread.Sleep(2000); //open port can take some time
                if (serialPort.IsOpen)
                {
                    // The request goes through the send queue, so it is written up to 280 ms
                    // later. Any 'D' byte or any V reply sets PelrazoFound.
                    sendToPortLn("s", "V"); //request version will return version string and there is firmware test on comreceived
                    for (int j = 0; j < 2; j++)  //2 seconds to find sensors - very conversative
                    {
                        Thread.Sleep(1000);
                        if (PelrazoFound)
                        {
                            MessageBox.Show("Pelrazo Found ");
                            serialPort.Close();
                            // Reopening creates a new SerialPort object on the found port, with
                            // its buffers cleared and the handler attached.
                            OpenComPort(allPorts[i]); //we'll keep the port open for the binding process since it takes a while to find and stop on the first interface board found
                            return;
                        }
                    }
                }
            }
            if (!PelrazoFound)
            {
                MessageBox.Show("Pelrazo Interface Not found");
            }
        }
        /// <summary>
        /// Opens with 8 data bits, no parity and one stop bit. Each call closes serialPort and
        /// replaces it with a new object. An empty name returns before anything changes.
        /// </summary>
        public void OpenComPort(String portName)
        {
            if (portName == "")
            {
                MessageBox.Show("Port not Selected or no Ports Found");
                return;
            }
            serialPort?.Close();
            serialPort = new SerialPort();
            if (serialPort != null)
            {
                serialPort.PortName = portName;
                serialPort.DataBits = 8;
                serialPort.Parity = Parity.None;
                serialPort.StopBits = StopBits.One;
                serialPort.BaudRate = 38400; //this hardware uses only one baud rate
                try
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open();
                    }
                    // Clearing both buffers keeps bytes from an earlier session out of the next
                    // decoded packet. DiscardOutBuffer throws if the port failed to open, which
                    // lands in the catch below.
                    serialPort.DiscardOutBuffer(); //it may not be open for startup search
                    serialPort.DiscardInBuffer();
                    // Detaching and then attaching leaves a single handler on this port object.
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(responseHandler);
                    serialPort.DataReceived += new SerialDataReceivedEventHandler(responseHandler);
                }
                catch (Exception)
                {
                    // Any failure to open or clear the port ends here. serialPort keeps the
                    // unopened object, so later queued packets are discarded.
                    MessageBox.Show("Hey! I don't think your Pelrazo interface is plugged in "+
                        "\r\n  or this computer has no internet access so you may need to manually install USB driver."+
                        "\r\nYou can go to settings and put it in Demo mode if you want to try the software with no hardware"
                        );
                }
            }
        }
        /// <summary>
        /// Runs on the port's own event thread, not the UI thread. Bytes collect in the static
        /// comString until a newline ends a packet.
        /// </summary>
        void responseHandler(object sender, SerialDataReceivedEventArgs args)
        {
            if (serialPort.IsOpen)
            {
                while (serialPort.BytesToRead > 0)
                {
                    char newChar = (char)serialPort.ReadChar();
                    // Any 'D' byte counts, in any packet.
                    if (newChar == 'D') //XtremeXp returns: DP900 Xtreme Start box or DP900 Xtreme Finish box
                    {
                        PelrazoFound = true;
                    }
                    // The buffer is cleared before the start character is appended, so a packet
                    // begins with '@'. One framed by 0x01 begins with 0x01 and fails the "@p"
                    // check in decodePacket.
                    if (newChar == 0x01 || newChar == '@')  //start of packet - check for 0x01 as well looking for a @ - there can be lost packets?
                    {
                        comString = "";
                    }
                    // The newline is checked before it is appended, so it is never part of the
                    // decoded packet. The next buffer starts with it and waits for an '@' to
                    // reset. A '\r' sent before the newline stays in the packet.
                    if (newChar == '\n')
                    {
                        decodePacket(comString);  //DP902 start and stop boxes sends data in packets with no delimiters for data
                        comString = "";
                    }
                    comString += newChar;
                    // More than 100 bytes without a newline are dropped, so a lost end character
                    // cannot grow the buffer without bound.
                    if (comString.Length > packetMaxLength)
                    {
                        comString = "";
                    }
                }
            }
        }
        private void decodePacket(string packet)
        {
            if(packet.Length < 5)
            {
                return;
            }
            if (packet.Substring(0, 2) != "@p")
            {
                return;
            }
            if (packet.Substring(4, 1) == "M") //m start and finish sensor state -  Response to M:  will be               @pmMb11111000        and it's 7 chars long from the MM to end char - the b is I realize just a delimiter
            {
                try  //to change old code for sensors, still running off global values, but they will eventually go away
                {
                    // A fresh args object is made per packet. If the data is shorter than 8
                    // characters the Substring throws, and StageStatusEvent below still fires with
                    // whichever flags were set before the throw.
                    StageSensorsArgs = new StageSensorsstatusEventArgs();
                    string statusData = packet.Substring(5, 8);
                    // Data characters 0 to 3 are left prestage, right prestage, left stage and
                    // right stage. "10100000" means the left lane is prestaged and staged and the
                    // right lane is empty.
                    if (statusData.Substring(0, 1) == "1")
                    {
                        StageSensorsArgs.LeftPrestage = true;
                    }
                    else
                    {
                        StageSensorsArgs.LeftPrestage = false;
                    }
                    if (statusData.Substring(2, 1) == "1")    //statusData will be 0 0 0 0 1 0 0 0    (prestageL, prestageR, stageL, stageR)
                    {
                        StageSensorsArgs.LeftStage = true;
                    }
                    else
                    {
                        StageSensorsArgs.LeftStage = false;
                    }
                    if (statusData.Substring(1, 1) == "1")
                    {
                        StageSensorsArgs.RightPrestage = true;
                    }
                    else
                    {
                        StageSensorsArgs.RightPrestage = false;
                    }
                    if (statusData.Substring(3, 1) == "1")
                    {
                        StageSensorsArgs.RightStage = true;
                    }
                    else
                    {
                        StageSensorsArgs.RightStage = false;
                    }
                }
                catch
                {

                }
                try
                {
                    string statusData = packet.Substring(5, 8);
                    // Characters 4 to 7 feed the sensor model's left stage, right stage, left IT1
                    // and right IT1.
                    Globals.mySensorModel.LeftStage = Helpers.StrToInt(statusData[4].ToString());
                    Globals.mySensorModel.RightStage = Helpers.StrToInt(statusData[5].ToString());
                    Globals.mySensorModel.LeftIt1 = Helpers.StrToInt(statusData[6].ToString());
                    Globals.mySensorModel.RightIt1 = Helpers.StrToInt(statusData[7].ToString());
                    Globals.mySensorModel.StartBoxRecTime = DateTime.Now; //record the time change

                    this.SensorStatusEvent?.Invoke();
                    // The model and SensorStatusEvent are updated before the split, so a packet
                    // without the comma-separated missed packet counts still updates the sensors.
                    // The missing fields throw and are swallowed.
                    string[] statusPackets = packet.Split(new Char[] { ',' });
                    //changed lblStartMissedPackets and textbox belongs to sensor winform to what we called it in the designer - Xtreme hasn't been reworked for SensorModel
                    CrossThread.SetTextProperty(Globals.FrmMain.lblStartMissedPackets, statusPackets[1]);
                    CrossThread.SetTextProperty(Globals.FrmMain.lblFinishMissedPackets, statusPackets[2]);
                }
                catch
                {

                }
                StageStatusEvent?.Invoke(this, StageSensorsArgs);
            }
            if (packet.Substring(4, 1) == "V") //version - Response to V will be  @pmMV V1 07-17
            {
                // Everything after the command letter, with CR and LF stripped.
                Version = packet.Substring(5);
                Version = Version.Replace("\r", "").Replace("\n", "");
                // A V reply is also taken as proof of the interface during the port search.
                this.PelrazoFound = true; //this is how we figure out if we are connected to a xtreme v2 interface board, if version comes back
                FirmwareVersionEventArgs e = new FirmwareVersionEventArgs();
                e.FirmwareVersion = this.Version;
                FirmwareVersionEvent?.Invoke(this, e);
            }
            if (packet.Substring(4, 1) == "z") //remote start packet - will not validate unless race could start - otherwise will just come through as noise
            {
                Globals.FrmMain.RemoteStartButton();
            }
            // The two T replies differ only by the sender letter at index 2.
            if (packet.Substring(4, 1) == "T" && packet.Substring(2, 1) == "s")  //sensor status on startbox
            {
                string statusData = packet.Substring(5);
                Globals.mySensorModel.LeftStage = Helpers.StrToInt(statusData[0].ToString());
                Globals.mySensorModel.RightStage = Helpers.StrToInt(statusData[1].ToString());
                Globals.mySensorModel.LeftIt1 = Helpers.StrToInt(statusData[2].ToString());
                Globals.mySensorModel.RightIt1 = Helpers.StrToInt(statusData[3].ToString());
            }
            if (packet.Substring(4, 1) == "T" && packet.Substring(2, 1) == "f")  //sensor status on finishbox
            {
                Globals.mySensorModel.FinishBoxRecTime = DateTime.Now; //record the time change
                string statusData = packet.Substring(5);
                Globals.mySensorModel.LeftSpeed = Helpers.StrToInt(statusData[0].ToString());
                Globals.mySensorModel.RightSpeed = Helpers.StrToInt(statusData[1].ToString());
                Globals.mySensorModel.LeftFinish = Helpers.StrToInt(statusData[2].ToString());
                Globals.mySensorModel.RightFinish = Helpers.StrToInt(statusData[3].ToString());
                this.SensorStatusEvent?.Invoke();
            } 

            if (packet.Substring(4, 1) == "S") //Start packet: @pmSS-15931,-11904,12,11,31482,31483,  <- negative is redlight, DialIN values are unsigned, and our driver times aren't seconds
            {
                // Fields 0 and 1 are the left and right reaction times, and 2 and 3 the left and
                // right IT1, all in 100 µs. Fields after 3 are not read.
                string[] startData = packet.Substring(5).Split(new Char[] { ',' });  //again with the huge packet that breaks the RS232 protocol
                decimal newTime;
                // A field of -999999 leaves the lane's current value untouched.
                long rawTime = Helpers.StrToLong(startData[0]);
                if (rawTime != -999999   ) //xtreme only: could be -999999 (1,0), 0 (0,1), or neg for red light
                { //ensure the order of the packet is in L1,L2,R1,R2-  Will not receive a start if timeout or breakout is less than driver timer - we check on Hardware Initialization
                    // For example, 4523 becomes 0.4523 s. A negative raw value is kept as a
                    // negative reaction time.
                    newTime = rawTime / 10000.0m;
                    raceArgs.runL.RT = newTime;
                }
                rawTime = Helpers.StrToLong(startData[1]);
                if (rawTime != -999999 ) //xtreme only: could be -999999 (1,0), 0 (0,1), or neg for red light
                {
                    newTime = rawTime / 10000.0m;
                    raceArgs.runR.RT = newTime;
                }
                //for start, we'll use the 60' times as start of raw timers for backup
                rawTime = Helpers.StrToLong(startData[2]);
                if (rawTime != -999999)  //we're sending the incorrect type of sensor into dp903 from xtreme_v2 naming
                {
                    newTime = rawTime / 10000.0m;
                    raceArgs.runL.IT1 = newTime;
                }
                rawTime = Helpers.StrToLong(startData[3]);
                if (rawTime != -999999)
                {
                    newTime = rawTime / 10000.0m;
                    raceArgs.runR.IT1 = newTime;
                }
            }
            //Finish response F:---5203Ch05923Da, finish clock will be checked because of matching counter.   Could be MM speed
            if (packet.Substring(4, 1) == "F")  //Finish response commands
            {
                //cmbSensorType list in Format1-DP903 let's us know whether to send IT1, IT2, or IT3 as their ET.
                string[] finishData = packet.Substring(5).Split(new Char[] { ',' });
                //modified for speed results - a sensor of 0 such as 0800, will return 4e24.  Field 1 of finishData is speed L, and field 2 is R.  
                //ETs are in field 3 (L) and 4 (R)
                long tempET;
                tempET = Helpers.StrToLong(finishData[2]);  //left finish - will be -999999 for invalid
                // Fields 0 and 1 are the left and right speed trap times, and 2 and 3 the left and
                // right total times. A lane is filled only while its ET is still 0, so repeated F
                // replies from polling can't overwrite it, and the run passed to Start must arrive
                // with ET 0. Values at or below -60000 (-6 s) are rejected.
                if (tempET > -60000 && raceArgs.runL.ET == 0)
                {
                    raceArgs.runL.TT = tempET / 10000.0m;  //convert to true decimal time
                    // TT runs from the same point as the reaction time, so ET subtracts it. TT
                    // 112345 gives 11.2345 s, and minus RT 0.4523 gives ET 10.7822.
                    raceArgs.runL.ET = raceArgs.runL.TT - raceArgs.runL.RT;
                    if (Helpers.StrToLong(finishData[0]) == -999999)
                    {
                        raceArgs.runL.Speed = -999999;
                        raceArgs.runL.ITspeed = -999999;
                    }
                    else
                    {
                        raceArgs.runL.ITspeed = Helpers.StrToLong(finishData[0]) / 10000.0m;
                        raceArgs.runL.Speed = Globals.Controller.CalculateSpeed(raceArgs.runL.ITspeed, raceArgs.runL.TT);
                    }
                }
                tempET = Helpers.StrToLong(finishData[3]);
                if (tempET > -60000 && raceArgs.runR.ET == 0)
                {
                    raceArgs.runR.TT = tempET / 10000.0m;  //convert to true decimal time
                    raceArgs.runR.ET = raceArgs.runR.TT - raceArgs.runR.RT;
                    if (Helpers.StrToLong(finishData[1]) == -999999)
                    {
                        // With no speed time, the right lane gets Speed 0 and ITspeed equal to TT.
                        // Once the race is over, both lanes are recomputed below.
                        raceArgs.runR.Speed = 0;
                        raceArgs.runR.ITspeed = raceArgs.runR.TT; //thunder beep makes this the 60' sensor state
                    }
                    else
                    {
                        raceArgs.runR.ITspeed = Helpers.StrToLong(finishData[1]) / 10000.0m;
                        raceArgs.runR.Speed = Globals.Controller.CalculateSpeed(raceArgs.runR.ITspeed, raceArgs.runR.TT);
                    }
                }
                // Raised on every F reply, including partial ones and ones that arrive after the
                // race has ended.
                RaceDataEvent?.Invoke(this, raceArgs); //this was for Xtreme 7-segment
                // isRaceOn limits the winner step to one pass per race, since polling keeps
                // bringing F replies after both lanes have finished.
                if (isRaceOver() && isRaceOn)
                {
                    // Stopped first so no further finish requests are queued.
                    this.pollSensorsTimer.Enabled = false;
                    comString = "";
                    long tempValue = Helpers.StrToLong(finishData[0]);
                    // Here a negative raw value also counts as missing, so each final speed is
                    // either computed or -999999.
                    if (tempValue == (-999999) || tempValue < 0)
                    {
                        raceArgs.runL.Speed = -999999;
                        raceArgs.runL.ITspeed = -999999;
                    }
                    else
                    {
                        raceArgs.runL.ITspeed = tempValue / 10000.0m;
                        raceArgs.runL.Speed = Globals.Controller.CalculateSpeed(raceArgs.runL.ITspeed, raceArgs.runL.TT);
                    }
                    tempValue = Helpers.StrToLong(finishData[1]);
                    if (tempValue == (-999999)|| tempValue < 0)
                    {
                        raceArgs.runR.Speed = -999999;
                        raceArgs.runR.ITspeed = -999999;
                    }
                    else
                    {
                        raceArgs.runR.ITspeed = tempValue / 10000.0m;
                        raceArgs.runR.Speed = Globals.Controller.CalculateSpeed(raceArgs.runR.ITspeed, raceArgs.runR.TT);
                    }

                    // Both lanes share one timestamp.
                    raceArgs.runR.Time = DateTime.Now;
                    raceArgs.runL.Time = raceArgs.runR.Time;
                    // Stopped before the winner step so the timeout can't cancel a race that has
                    // finished.
                    timeoutTimer.Stop();
                    Globals.Controller.ComputeRaceWinner(raceArgs.runL, raceArgs.runR);
                    // The left lane is lit only when it holds position 1. Any other value,
                    // including a tie, lights the right lane.
                    if (raceArgs.runL.Position == (int)Enumerations.PositionRaceWinner.winner)
                    {
                        Globals.Hardware.FlashGreenLight("1");
                    }
                    else
                    {
                        Globals.Hardware.FlashGreenLight("2");
                    }
                    // Listeners run while isRaceOn is still true.
                    this.RaceCompletedEvent?.Invoke(this, raceArgs);
                    this.isRaceOn = false;
                    // The lights go off 9 s after the result unless a new race has started by
                    // then.
                    this.TurnLightsOffTimer.Interval =(int)eTimer.TurnLightsOff;  //turn lights off after 9 seconds
                    this.TurnLightsOffTimer.Enabled = true;
                    this.TurnLightsOffTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnTurnLightsOffTimer);
                    this.TurnLightsOffTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTurnLightsOffTimer);
                }
            }
        }
        void OnTurnLightsOffTimer(Object source, ElapsedEventArgs e)
        {
            // Disabled so it fires once per race.
            this.TurnLightsOffTimer.Enabled = false;
            // A race started within the 9 s keeps its tree on.
            if (!isRaceOn)
            {
                this.sendToPortLn("s", "O");
            }
        }
        /// <summary>
        /// "raw" tells the send timer to write the string without framing.
        /// </summary>
        private void sendStringToPort(string str)
        {
            lock (qAddress)
            {
                this.qAddress.Enqueue("raw");
                this.qData.Enqueue(str);
            }
        }
        /// <summary>
        /// qAddress and qData are enqueued and dequeued together, under a lock on qAddress, since
        /// the UI, the poll timers and the port's thread all queue. They must stay the same length
        /// so each address meets its own data.
        /// </summary>
        protected void sendToPortLn(string address, string data)
        {
            lock (qAddress)
            {
                this.qAddress.Enqueue(address);
                this.qData.Enqueue(data);
            }
        }
        void OnSendComDataTimer(Object sender, ElapsedEventArgs e)
        {
            // Held through the write, so a second tick can't dequeue the same pair.
            lock (qAddress)
            if (qAddress.Count > 0)
            {
                // Both are dequeued before the port checks, so packets queued while the port is
                // missing or closed are discarded, not retried.
                string address = qAddress.Dequeue();
                string data = qData.Dequeue();
                if (serialPort == null)
                {
                    return;
                }
                if (!serialPort.IsOpen)
                {
                    return;
                }
                if (address == "raw")
                {
                    serialPort.WriteLine(data);
                    return;
                }
                // Packet numbers run 1 to 9, then 0, and repeat.
                if (++pPacketNum > 9)
                {
                    pPacketNum = 0;
                }
                // For address "s", number 3 and data "V", this writes "@sp3V\r\n" followed by the
                // port's NewLine.
                serialPort.WriteLine("@" + address + "p" + pPacketNum + data + "\r\n");  //here's where we build the actual RS232 packet
            }
        }
        /// <summary>
        /// The race is over when both lanes have a positive TT, or when one lane has a bye and the
        /// other has a positive TT. The -999999 marker never counts as a finish.
        /// </summary>
        private bool isRaceOver()
        {
            if((raceArgs.runL.TT > 0 && raceArgs.runR.TT > 0) || (raceArgs.runL.Bye && raceArgs.runR.TT>0) || (raceArgs.runR.Bye && raceArgs.runL.TT>0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dial-ins go out with the start command in Start, so nothing is sent here.
        /// </summary>
        public void SendDialin(string dialin1="0", string dialin2="0")
        {
            //n/a to dp900 swift
        }

        /// <summary>
        /// The start and finish boxes keep no master-time hold, so there is nothing to sync: the
        /// result stays empty.
        /// </summary>
        public structSyncResult SyncMasterTime()
        {
            return new structSyncResult();  //n/a to dp900 swift
        }

        public structSyncResult SyncMasterCheck()
        {
            return new structSyncResult();  //n/a to dp900 swift
        }

        public void GetMasterTimeHold(string address)
        {
            //n/a to dp900 swift
        }

        public void GetMasterLeftGreenTime()
        {
            //n/a to dp900 swift
        }
    }//end of Class Files
} //end of namespace
