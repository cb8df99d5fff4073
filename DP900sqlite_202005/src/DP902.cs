using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows;
using System.Windows.Forms;
using DP900Library;

namespace DP900sqlite_202005
{
    /// <summary>
    /// Commands to modules "00", "02" and "03" never go to the port directly. They pass through the
    /// qAddress/qData queues, which the send timer drains.
    /// </summary>
    class DP902: IHardware
    {
        /// <summary>
        /// A buffer that grows past this length without a newline is thrown away, so a lost end
        /// marker cannot grow comString without bound.
        /// </summary>
        private const int packetMaxLength = 100;
        protected SerialPort serialPort;
        /// <summary>
        /// Static, so the partial packet being assembled is shared by every instance.
        /// </summary>
        protected static string comString;
        protected bool PelrazoFound = false;
        protected char packetType;
        /// <summary>
        /// These are intervals in milliseconds. PollStageSensors and pollSensors have the same
        /// value, so they name one enum value.
        /// </summary>
        protected enum eTimer
        {
             PollStageSensors = 50
            ,pollSensors = 50
            ,sendData = 170
            ,TurnLightsOff = 6000
            ,SyncResult = 9500  
        }
        protected System.Timers.Timer pollSensorsTimer = new System.Timers.Timer();
        protected System.Timers.Timer pollStageSensorsTimer = new System.Timers.Timer();
        private System.Timers.Timer sendComDataTimer = new System.Timers.Timer();
        private System.Timers.Timer TurnLightsOffTimer = new System.Timers.Timer();
        private System.Timers.Timer SendDataTimer = new System.Timers.Timer();
        protected char packetEndChar = '\n'; 
        protected List<string> dataList = new List<string>();
        protected Queue<string[,]> strQueueComData = new Queue<string[,]>();
        /// <summary>
        /// This queue runs parallel to qData: entry n of each forms one command. Both are enqueued
        /// and dequeued together under a lock on qAddress, since the timers, the UI and the port's
        /// thread all queue; otherwise addresses shift onto the wrong data.
        /// </summary>
        protected Queue<string> qAddress = new Queue<string>();
        protected Queue<string> qData = new Queue<string>();
        protected RaceCompletedEventArgs raceArgs;
        protected StageSensorsstatusEventArgs StageSensorsArgs;
        private volatile bool isReceivingData;
        /// <summary>
        /// These are the sensor numbers that follow "S" in race packets. The left lane uses odd
        /// numbers 3-13 and the right lane even numbers 4-14, so one number identifies both lane
        /// and sensor.
        /// </summary>
        private enum sensorL
        {
            RT = 3,
            IT1 = 5,
            IT2 = 7,
            IT3 = 9,
            ITspeed = 11,
            TT = 13
        };
        private enum sensorR
        {
            RT = 4,
            IT1 = 6,
            IT2 = 8,
            IT3 = 10,
            ITspeed = 12,
            TT = 14
        };
        private structStageStatus stageStatus = new structStageStatus();
        private structSyncResult SyncResult = new structSyncResult();
        private struct structStageStatus
        {
            public Byte leftPrestage;
            public Byte leftStage;
            public Byte rightPrestage;
            public Byte rightStage;
        }
     
    
        public event EventHandler<FirmwareVersionEventArgs> FirmwareVersionEvent;
        public event EventHandler<RaceCompletedEventArgs> RaceCompletedEvent;
        public event EventHandler<RaceCompletedEventArgs> RaceDataEvent;
        public event EventHandler<StageSensorsstatusEventArgs> StageStatusEvent;
        public event Action SensorStatusEvent;
        public event Action RaceStartedEvent;
        

        public event EventHandler<EventArgs> TickEvent;
        public bool isRaceOn { get; set; }
        public int PollStageSensorsMilliseconds { get; set; } = 50;
        public long MasterTimeOnLeftGreen { get; set; }
        public long MasterTimeOnRightGreen { get; set; }
        public string Version { get; set; }

        public DP902()
        {
            pollStageSensorsTimer.Elapsed -= OnPollStageSensorsTimerEvent;
            pollStageSensorsTimer.Elapsed += OnPollStageSensorsTimerEvent;
            pollStageSensorsTimer.Interval = (int)eTimer.PollStageSensors;

            // This timer runs from construction onward, even before a port is opened.
            sendComDataTimer.Elapsed += OnSendComDataTimer;
            sendComDataTimer.Interval = (int)eTimer.sendData;
            sendComDataTimer.AutoReset = true;
            sendComDataTimer.Enabled = true;
        }

        protected void OnPollStageSensorsTimerEvent(Object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stage sensors are polled only between races, and only when nothing is waiting to be
            // sent, so the poll never queues ahead of a race command.
            if (this.isRaceOn == false && qData.Count == 0)
            {
                sendToPortLn("02", "M"); // master stage sensors
            }
        }
        /// <summary>
        /// Everything is queued, so settings reach the hardware in this order, one per send tick.
        /// The final call sends a zero dial-in.
        /// </summary>
        public void SendAllConfigSettingsToHardware()
        {
            SetTreeSignal(1);
            if (Globals.FrmSettings.optPlaceCarInStageBeam.Checked == true)
                this.SetRealStage();
            else
                this.SetFakeStage();
            if (Globals.FrmSettings.chkInvertSensorSignal.Checked == true)
                this.sendToPortLn("00", "Y");
            else
                this.sendToPortLn("00", "X");

            // The text is scaled by 10000 and truncated: "0.4" is sent as "B4000".
            int iProTreeTime = (int)(Helpers.StrToDecimal(Globals.FrmSettings.txtProTreeOnTime.Text, 3) * 10000);  //ms to 100us
            this.SetProTreeTime(iProTreeTime);
            int iFullTreeTime = (int)(Helpers.StrToDecimal(Globals.FrmSettings.txtFullTreeOnTimeSeconds.Text, 3) * 10000); //ms to 100us;
            this.SetFullTreeTime(iFullTreeTime);

            int iSensorFilter = Helpers.StrToInt(Globals.FrmSettings.cmbSensorFilter.Text);//ticks
            this.SetSensorFilter(iSensorFilter);
            sendToPortLn("00", "I");
            TurnTreeOff();
            SendDialin();
        }
        /// <summary>
        /// This is the signed difference, left minus right, in 100 µs units: 8.900 and 9.250 give
        /// -3500. decimal.ToInt32 truncates and throws OverflowException outside the int range.
        /// </summary>
        private string getDialinDiffAsStringIn100us(decimal dialin1, decimal dialin2)
        {
            decimal d10 = dialin1 * 10000;
            decimal d20 = dialin2 * 10000;
            int iDiff = decimal.ToInt32(d10 - d20);
            return iDiff.ToString();
        }
        /// <summary>
        /// Only the gap is sent, placed in the first field when the left dial-in is smaller and in
        /// the second otherwise. For 8.900 and 9.250 the packet is "A3500,0"; equal dial-ins send
        /// "A0,0".
        /// </summary>
        public void SendDialin(string strDialin1 = "0",string strDialin2 = "0")
        {
            int dialin1 = (int)(Helpers.StrToDecimal(strDialin1, 3) * 10000);  //100us
            int dialin2 = (int)(Helpers.StrToDecimal(strDialin2, 3) * 10000);
            int diff = Math.Abs(dialin1 - dialin2);
            if (dialin1 < dialin2)
            {
                this.sendToPortLn("00", "A" + diff.ToString() + ",0");
                this.sendToPortLn("00", "A" + diff.ToString() + ",0");  //2nd packet due to dp900 protocol
            }
            else
            {
                this.sendToPortLn("00", "A0," + diff.ToString());
                this.sendToPortLn("00", "A0," + diff.ToString());    //2nd packet due to dp900 protocol
            }
        }
        public void Start(RunModel runL, RunModel runR)
        {
            this.isRaceOn = true;
            this.raceArgs = new RaceCompletedEventArgs();
            // -1 means no green timestamp yet. While either is negative, the poll handler keeps
            // queueing "x".
            MasterTimeOnLeftGreen = -1;
            MasterTimeOnRightGreen = -1;
            raceArgs.runL.RT = -9999m;//signals a new race was started so this can be written to logfile
            raceArgs.runL.ET = 0;  //race just started. A previous race could have had a value in here.
            raceArgs.runR.ET = 0;
            raceArgs.runR.TT = 0;  //race just started. A previous race could have had a value in here.
            raceArgs.runL.TT = 0;

            raceArgs.runL = runL;
            raceArgs.runR = runR;
            packetType = 'N';// tells packet decoder a race is started. to differentiate between sensor test and race packets
            this.RaceStartedEvent?.Invoke(); //Tell winLightsForm to switch back to the start page and show start button...see FormMain line 47

            try
            {
                //switch from Test to start packet format.Feb 2018 23:59 hrs later I added the comstring clear here as well. 
                //I don't think it is useful any longer but left as is because it doesn't hurt anything.
                packetEndChar = '!';       //! is the endchar for started race packet
                comString = "";
                this.dataList.Clear();
                
                string msg = "";
                // Unlike SendDialin, the difference here keeps its sign. Tree type indexes 3, 4
                // and 5 get "P", and all others "N".
                string dialinDiff = getDialinDiffAsStringIn100us(runL.Dialin, runR.Dialin);
                if(Globals.FrmMain.cmbTreeType.SelectedIndex == 4 || Globals.FrmMain.cmbTreeType.SelectedIndex == 3 || Globals.FrmMain.cmbTreeType.SelectedIndex == 5)
                    msg = "P" + dialinDiff;    //p==ProTreeDiff+Dialin+ start sensor conditioning
                else
                    msg = "N" + dialinDiff;
                this.sendToPortLn("00", msg);  //master start motherboard
               
            }
            catch
            {
                // shouldn't get here. FlashLights() will throw an error first
                MessageBox.Show("Error in start race");
            }
            
            // Start runs every race; detaching first keeps a single handler attached.
            pollSensorsTimer.Elapsed -= OnPollSensorsTimerEvent;
            pollSensorsTimer.Elapsed += OnPollSensorsTimerEvent;
            pollSensorsTimer.Interval = (int)eTimer.pollSensors; 
            
            // This timer keeps running after the race. The isRaceOn test in the handler is what
            // stops further sends.
            pollSensorsTimer.Enabled = true; // starts elapsed event
   
        }
        protected void OnPollSensorsTimerEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            if (this.isRaceOn == true)
            {
                // Queueing "x" makes qData non-empty, so the sensor requests below are skipped on
                // that tick and sent on a later one.
                if(MasterTimeOnLeftGreen < 0 || MasterTimeOnRightGreen < 0)
                {
                    if(qData.Count==0)
                        GetMasterLeftGreenTime();
                }
                if (qData.Count == 0)
                {
                    sendToPortLn("02", "s"); // race sensor times
                    sendToPortLn("03", "s"); // race sensor times
                }
               
            }
        }
        public void  TurnTreeOff()
        {
            sendToPortLn("02", "O"); // turn tree off
        }
        /// <summary>
        /// Blocks for one send tick and returns whatever Version holds then. A reply that arrives
        /// later updates Version but is not returned here.
        /// </summary>
        public string GetVersion()
        {
            if(serialPort == null)
                return "Serial Port Not Open";
            this.sendToPortLn("02", "V"); // version - Must use master module address
            Helpers.wait((int)eTimer.sendData);//blocking
            return this.Version;


        }
        //8-22-21
        public void SetRealStage()  //eeprom
        {
            this.sendToPortLn("02", "R");
        }
        public  void SetFakeStage()  //eeprom
        {
            this.sendToPortLn("02", "S");
        }
        public void TurnOnWinLightsLeft()
        {
            this.sendToPortLn("00", "1"); // test winner
        }
        public void TurnOnWinLightsRight()
        {
            this.sendToPortLn("00", "2"); // test winner
        }
        public void TurnOnLeftTopYellow()
        {
            //not for dpv/3dsl
        }
        public void TurnOnRightTopYellow()
        {
            //not for dpv/3dsl
        }
        public void FlashGreenLight(string lane)
        {
            this.sendToPortLn("02", lane);
        }
        public void RunLightShow()
        {
            this.sendToPortLn("02", "J");
        }
        public void SetTimout(int timeOut)
        {
            sendToPortLn("00", "C" + timeOut.ToString()); // set Timout
        }
        public void SetSensorFilter(int ticks)
        {
            sendToPortLn("00", "D" + ticks.ToString()); // set sensor filter
        }
       
        public void SetTrueStartOn()
        {
            sendToPortLn("02", "t1"); // True start on
        }
        public void SetTrueStartOff()
        {
            sendToPortLn("02", "t0"); // True start off
        }
        public void SetProTreeTime(int ticks)
        {
            sendToPortLn("02", "B" + ticks.ToString()); // set pro tree on time
        }
        public void SetFullTreeTime(int ticks)
        {
            sendToPortLn("02", "K" + ticks.ToString()); // set full tree on time
        }
        public void SetTreeSignal(int value)
        {
            if(Globals.FrmSettings.chkInvertTreeSignal.Checked == true)
                sendToPortLn("02", "U0");
            else
                sendToPortLn("02", "U1");
        }
        /// <summary>
        /// "g" goes first and the stage/IT requests follow after 300 ms. Replies are stored in
        /// Globals.mySensorModel by decodePacket; the return value is fixed text.
        /// </summary>
        public string TestSensors()
        {
            // turn off start mode
            this.sendToPortLn("00", "g"); // manual tree on so sensor test can take over module4
            Helpers.wait(300);//give time for time module to take start control away from intentional middle man
            //test Stage sensors
            this.sendToPortLn("02", "T"); // get stage sensors
            //test The others
            this.sendToPortLn("03", "T"); // get IT2


            Helpers.wait(1200);  //blocking
            return "testSensors-todo";
           
        }
      
        /// <summary>
        /// Handlers get RaceCompletedEvent only for a race that is on, while isRaceOn is still
        /// true; before any Start, or after the race has ended, there is nothing to complete.
        /// </summary>
        public void CancelRace()  //DPV
        {
            sendToPortLn("00", "Q"); // turn tree off on start module
            if (isRaceOn)
                this.RaceCompletedEvent?.Invoke(this, raceArgs);
            isRaceOn = false;
        }
      
        /// <summary>
        /// Blocks the caller for about 2 s after opening each port, plus up to 2 s waiting for a
        /// reply. PelrazoFound is set from the receive thread.
        /// </summary>
        public void AutoSetComPort()
        {
           this.PelrazoFound = false;
            serialPort?.Close();
            string[] SerialPorts = SerialPort.GetPortNames();


            if (SerialPorts.Length == 0)
            {
                MessageBox.Show("No ports...Pelrazo not found on system");
                return;
            }
            for (int i = 0; i < SerialPorts.Length; i++)
            {
                this.OpenComPort((SerialPorts[i]));  //open port
                System.Threading.Thread.Sleep(2000); // give it time to open. //pd
                if (serialPort.IsOpen == true)
                {
                    //test port. Get Firmware version
                    this.sendToPortLn("02", "V"); // get firmware versions  addrss 02 = tach 1
                                                  //receiver should raise event and populate PelrazoFound
                                                  //see responseHandler

                    //test a few times there is a lag with DP for some reason
                    for (int x = 0; x < 2; x++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        if (PelrazoFound == true)
                        {
                            // Reopening builds a new SerialPort for the matched port, with its
                            // buffers discarded and the handler attached.
                            serialPort.Close();
                            this.OpenComPort((SerialPorts[i]));  //re-open for testing
                            
                            return;
                        }
                    }
                }
            }
            if (PelrazoFound == false)
            {
                MessageBox.Show("Pelrazo Interface Not found");
            }
        }
        /// <summary>
        /// Each call closes serialPort and replaces it with a new 8N1, 38400 baud port. An empty
        /// name only shows a message and leaves serialPort as it was.
        /// </summary>
        public void OpenComPort(string portName)
        {
           
            if (portName == "")
            {
                MessageBox.Show("Port not Selected or no Ports Found");
                
                return;
            }

            serialPort?.Close();
            serialPort = new System.IO.Ports.SerialPort();
            if (serialPort != null)
            {
                serialPort.PortName = portName;
                serialPort.DataBits = 8;
                serialPort.Parity = System.IO.Ports.Parity.None;
                serialPort.StopBits = System.IO.Ports.StopBits.One;
                serialPort.BaudRate = 38400;  //Primary running speed for pelrazo interface. 
                                              //There are some special oem commands that go lower
                                              //consider implementation that goes back to full speed after command

                try
                {
                    if (serialPort.IsOpen == false)
                    {
                        serialPort.Open();                                 
                    }

                    // This drops bytes left from an earlier session, so the first decoded packet
                    // is new data.
                    serialPort.DiscardOutBuffer();
                    serialPort.DiscardInBuffer();
                    serialPort.DataReceived -= responseHandler;  //10-19-2018 was += may have caused double event issue
                    serialPort.DataReceived += responseHandler;
                    
                }
                catch (Exception)
                {
                    
                    MessageBox.Show("Hey! I don't think your Pelrazo interface is plugged in \r\n  or this computer has no internet access so you may need to manually install USB driver.\r\nYou can go to settings and put it in Demo mode if you want to try the software with no hardware");
                    
                }
            }
        }
        /// <summary>
        /// DataReceived fires on a SerialPort worker thread, not the UI thread. So
        /// StageStatusEvent, RaceDataEvent, RaceCompletedEvent and RemoteStartButton are all
        /// reached from that thread, and UI handlers must marshal back themselves.
        /// </summary>
        private void responseHandler(object sender, SerialDataReceivedEventArgs args)
        {
            if(serialPort.IsOpen == false)
                return;
            while(serialPort.BytesToRead > 0)
            {
                isReceivingData = true;
                char c = (char)(serialPort.ReadChar());
                // Any 'D' in the stream sets the flag, not only one inside a version reply.
                if (c == 'D')
                {
                    PelrazoFound = true;  //test for Pelrazo interface firmware. see autoset com port to see how this is used
                }
                if (c == (char)1 || c == '@')
                {
                    comString = "";  //begin monitoring 
                }

                if (c == '\n')
                {
                    decodePacket(comString);
                    comString = "";
                }

                // The character is appended after the checks above. An '@' therefore becomes the
                // first character of a fresh buffer, while a '\n' is left at the start of the next
                // buffer until an '@' or char 1 clears it. A line "@...M\r\n" reaches decodePacket
                // as "@...M\r".
                comString += c;
                if (comString.Length > packetMaxLength)
                    comString = "";// probable error in transmission
                                   //DragPro presently ignore anything before @ sign
            }
        }
        private void decodePacket(string packet)
        {
            if (packet.Length < 9)
                return;
            if (packet.Substring(0, 3) != "@01")//from time module or each lane or brainbox(RCR) module so must be 3 characters to differenetate
                return;
            if(packet.Substring(8,1) == "M")//stagesensors from master
            {
                this.StageSensorsArgs = new StageSensorsstatusEventArgs();  //reset event args
                // The flags come in the order left prestage, left stage, right prestage, right
                // stage. 'p' or 's' means on and anything else off, so "p-ps" sets all but left
                // stage. Fewer than four characters makes Substring throw.
                string sensors = packet.Substring(9, 4);
                if (sensors.Substring(0, 1) == "p")
                {
                    this.StageSensorsArgs.LeftPrestage = true;
                }
                else
                {
                     this.StageSensorsArgs.LeftPrestage = false;
                }
                if (sensors.Substring(1, 1) == "s")
                {
                     this.StageSensorsArgs.LeftStage = true;
                }
                else
                {
                    this.StageSensorsArgs.LeftStage = false;
                }
                if (sensors.Substring(2, 1) == "p")
                {
                    this.StageSensorsArgs.RightPrestage = true;
                }
                else
                {
                    this.StageSensorsArgs.RightPrestage = false;
                }
                if (sensors.Substring(3, 1) == "s")
                {
                    this.StageSensorsArgs.RightStage = true ;
                }
                else
                {
                    this.StageSensorsArgs.RightStage = false;
                    
                }
                this.StageStatusEvent?.Invoke(this, this.StageSensorsArgs);
            }
            if (packet.Substring(8, 1) == "V") // @01013 V 1.571 10-1001998A3F
            {
                this.Version = packet.Substring(9);
                this.PelrazoFound = true;  //used to find com port that works for Pelrazo DP
            }
            if (packet.Substring(8, 1) == "z")       //remote start button is pushed
            {
                Globals.FrmMain.RemoteStartButton();
            }
            if(packet.Substring(8, 1) == "w")  //masterTime Check
            {
                string hold = packet.Substring(9);
                // The sender address at 3-4 picks which hold is filled; the sync methods wait on
                // these values.
                if(packet.Substring(3,2) == "02")
                {
                    this.SyncResult.MasterTimeHold02 = Helpers.StrToLong(hold);
                }
                if (packet.Substring(3, 2) == "03")
                {
                    this.SyncResult.MasterTimeHold03 = Helpers.StrToLong(hold);
                }
            }
            if (packet.Substring(8, 1) == "x")       //left&right green timestamps
            {
               // The payload must be "left,right"; without a comma, greens[1] throws.
               string[] greens = packet.Substring(9).Split(',');
                MasterTimeOnLeftGreen = Helpers.StrToLong(greens[0]);
                MasterTimeOnRightGreen = Helpers.StrToLong(greens[1]);
            }

            if (packet.Substring(8, 1) == "T") // "T" sensor test packet
            {
                string[] sensorData;
                // The payload after the subtype letter holds two comma-separated values, left then
                // right.
                sensorData = packet.Substring(10).Split(',');  //seperate sensor vaules for TS,TX,TM,TF
                if (packet.Substring(9, 1) == "S")
                {
                   
                    Globals.mySensorModel.LeftStage = Helpers.StrToInt(sensorData[0]);
                    Globals.mySensorModel.RightStage = Helpers.StrToInt(sensorData[1]);
                }
                if (packet.Substring(9, 1) == "X")
                {
                    Globals.mySensorModel.LeftIt1 = Helpers.StrToInt(sensorData[0]);
                    Globals.mySensorModel.RightIt1 = Helpers.StrToInt(sensorData[1]);
                }
                if (packet.Substring(9, 1) == "M")
                {
                    Globals.mySensorModel.LeftSpeed = Helpers.StrToInt(sensorData[0]);
                    Globals.mySensorModel.RightSpeed = Helpers.StrToInt(sensorData[1]);
                }
                if (packet.Substring(9, 1) == "F")
                {
                    Globals.mySensorModel.LeftFinish = Helpers.StrToInt(sensorData[0]);
                    Globals.mySensorModel.RightFinish = Helpers.StrToInt(sensorData[1]);
                }
            }
            
            if (packet.Substring(8, 1) == "S")
            {
                // A packet ending "S13=98765" gives sensor 13 (left TT) at 9.8765 s.
                decimal t = (decimal)Helpers.StrToInt(packet.Split('=')[1]) / 10000; 
                int i = Helpers.StrToInt(Helpers.GetStringBetweenCharacters(packet, 'S', '='));
                this.saveSensorTimesToRaceModel(i, t);  //TT, IT, RT  run number from comm string
                // Each lane's ET is updated as soon as that lane has a TT, so RaceDataEvent can
                // show one finished lane while the other is still running.
                if (raceArgs.runL.TT != 0)
                {
                    raceArgs.runL.ET = raceArgs.runL.TT - raceArgs.runL.RT;
                    raceArgs.runL.Speed = Globals.Controller.CalculateSpeed(raceArgs.runL.ITspeed, raceArgs.runL.TT);
                } 
                if (raceArgs.runR.TT != 0)
                {
                    raceArgs.runR.ET = raceArgs.runR.TT - raceArgs.runR.RT;
                    raceArgs.runR.Speed = Globals.Controller.CalculateSpeed(raceArgs.runR.ITspeed, raceArgs.runR.TT);
                }
                this.RaceDataEvent?.Invoke(this, this.raceArgs);
                // Completion needs both TTs. The isRaceOn test stops a repeated TT packet from
                // rerunning the winner and the lights, since isRaceOn is cleared below.
                if (this.isRaceOver() && isRaceOn == true) // race complete
                {
                    comString = "";//clear string...better stablilty
                    raceArgs.runL.Speed = Globals.Controller.CalculateSpeed(raceArgs.runL.ITspeed, raceArgs.runL.TT);
                    raceArgs.runR.Speed = Globals.Controller.CalculateSpeed(raceArgs.runR.ITspeed, raceArgs.runR.TT);
                   
                    // Let the software determine winner.Modes will vary
                     raceArgs.runR.Time = DateTime.Now;
                     raceArgs.runL.Time = raceArgs.runR.Time;   
                    //subtract RT from times to get ET
                    subtractRTfromTimes(raceArgs);
                    Globals.Controller.ComputeRaceWinner(raceArgs.runL, raceArgs.runR);
                    // Any result other than left Position 1 flashes lane "2".
                    if (raceArgs.runL.Position == (int)Enumerations.PositionRaceWinner.winner)
                    {
                        Globals.Hardware.FlashGreenLight("1");
                    }
                    else
                    {
                        Globals.Hardware.FlashGreenLight("2");
                    }
                    

                    RaceCompletedEvent?.Invoke(this, raceArgs);
                    this.isRaceOn = false;
                    // The tree goes off 5 s after the finish unless a new race has already set
                    // isRaceOn.
                    TurnLightsOffTimer.Interval = 5000;
                    TurnLightsOffTimer.Enabled = true;
                    TurnLightsOffTimer.Elapsed -= OnTurnLightsOffTimer;
                    TurnLightsOffTimer.Elapsed += OnTurnLightsOffTimer;

                }
            }
        }
        private void OnTurnLightsOffTimer(Object source, System.Timers.ElapsedEventArgs e)
        {
            TurnLightsOffTimer.Enabled = false;
            if(this.isRaceOn == false)
                this.TurnTreeOff();
        }
        /// <summary>
        /// Times are made relative to each lane's green: raw 9.8765 s minus a left green of 12345
        /// ticks (1.2345 s) gives 8.6420. Sensor numbers outside 3-14 are ignored.
        /// </summary>
        private void saveSensorTimesToRaceModel(int sensorNumber, decimal time)
        {
                //DragPro measures time from when starter is pushed- Python. and D1000 Must have sync class
                decimal MTleftgreen = (decimal)this.MasterTimeOnLeftGreen / 10000;
                decimal MTrightgreen = (decimal)this.MasterTimeOnRightGreen / 10000;
           

            switch (sensorNumber)
            {
                case (int)sensorL.RT:
                    raceArgs.runL.RT = time - MTleftgreen;
                    break;
                case (int)sensorL.IT1:
                    raceArgs.runL.IT1 = time - MTleftgreen;
                    break;
                case (int)sensorL.IT2:
                    raceArgs.runL.IT2 = time - MTleftgreen;
                    break;
                case (int)sensorL.IT3:
                    raceArgs.runL.IT3 = time - MTleftgreen;
                    break;
                case (int)sensorL.ITspeed:
                    raceArgs.runL.ITspeed = time - MTleftgreen;
                    break;
                case (int)sensorL.TT:
                   
                    raceArgs.runL.TT = time - MTleftgreen;
                    break;
                case (int)sensorR.RT:
                    raceArgs.runR.RT = time - MTrightgreen;
                    break;
                case (int)sensorR.IT1:
                    raceArgs.runR.IT1 = time - MTrightgreen;
                    break;
                case (int)sensorR.IT2:
                    raceArgs.runR.IT2 = time - MTrightgreen;
                    break;
                case (int)sensorR.IT3:
                    raceArgs.runR.IT3 = time - MTrightgreen;
                    break;
                case (int)sensorR.ITspeed:
                    raceArgs.runR.ITspeed = time - MTrightgreen;
                    break;
                case (int)sensorR.TT:
                   
                    raceArgs.runR.TT = time - MTrightgreen;
                    break;
            }
        }
        /// <summary>
        /// TT and RT are both measured from green, so ET = TT - RT leaves the reaction time out.
        /// </summary>
        private void subtractRTfromTimes(RaceCompletedEventArgs race)
        {
            race.runL.ET = race.runL.TT - race.runL.RT;
            race.runR.ET = race.runR.TT - race.runR.RT;
        }
        
        /// <summary>
        /// The "raw" address tells OnSendComDataTimer to write the string exactly as given, without
        /// the "@..01123" frame.
        /// </summary>
        private void sendStringToPort(string str)
        {
            lock (qAddress)
            {
                qAddress.Enqueue("raw");
                qData.Enqueue(str);
            }
        }
        /// <summary>
        /// This only queues the command; it is written later by the send timer, behind everything
        /// already queued.
        /// </summary>
        protected void sendToPortLn(string address, string data)
        {
            lock (qAddress)
            {
                qAddress.Enqueue(address);
                qData.Enqueue(data);
            }
        }
        /// <summary>
        /// Sends at most one queued command per tick. After an "s" request the next tick waits 850
        /// ms instead of 170 ms, so two "s" requests then "x" take 850 + 850 ms before "x" is
        /// written.
        /// </summary>
        private void OnSendComDataTimer(Object sender, System.Timers.ElapsedEventArgs e)
        {
            // Held through the write, so a second tick can't dequeue the same pair.
            lock (qAddress)
            if(qAddress.Count > 0)
            {
                string address = qAddress.Dequeue();
                string data = qData.Dequeue();
                if(data != null)
                {
                    if (data[0] == 's')//sensor times so give tach time to get packet ready
                        sendComDataTimer.Interval = 850;
                    else
                    sendComDataTimer.Interval = (int)eTimer.sendData;
                }
                // The command has already been dequeued, so with no open port it is dropped, not
                // retried.
                if (serialPort == null)
                    return;
                if (serialPort.IsOpen == false)
                    return;
                if (address == "raw")
                    this.serialPort.WriteLine(data);
                else
                    this.serialPort.WriteLine("@" + address + "01123" + data + "\r\n"); 
            }
        }
        /// <summary>
        /// A lane counts as finished once its TT is nonzero.
        /// </summary>
        private bool isRaceOver()
        {
            if ((this.raceArgs.runL.TT != 0) && (this.raceArgs.runR.TT != 0))
                return true;
            return false;
        }
        public void GetMasterTimeHold(string address)//From tach. It had its own 9600 baud @ timer w opposite trigger level must be set properly
        {//to ignore error in start module during sync
            sendToPortLn(address, "w");//uC timestamp
        }
        /// <summary>
        /// -1 and -10000 are the "no reply yet" markers for modules 02 and 03. The wait loop and
        /// the Responded flags compare against exactly these values.
        /// </summary>
        public void  ResetMasterTimeData()
        {
            SyncResult.MasterTimeHold02 = -1;
            SyncResult.MasterTimeHold03 = -10000;
        }
        /// <summary>
        /// Queues four commands (about 680 ms to drain at 170 ms each), then waits in 100 ms steps.
        /// </summary>
        public structSyncResult SyncMasterTime()
        {
            this.ResetMasterTimeData();
            this.sendStringToPort("@0001123r\n");//remote start
            this.sendStringToPort("@0001123h\n");//local start

            this.sendStringToPort("@0201123w\n");//uC timestamp
            this.GetMasterTimeHold("03");  //hold received data to an event


            int cnt = 0;
            while (SyncResult.MasterTimeHold02 == -1 || SyncResult.MasterTimeHold03 == -10000)
            {
               
                const int consecutiveSendDelay3 = 100;
                Helpers.wait(consecutiveSendDelay3);//give the serial port enough time to respond. Tuned for Intel i7
                cnt = cnt + consecutiveSendDelay3;

                // The loop exits after 11 waits (cnt 1100), about 1.1 s.
                if (cnt > 1020) //did not receive a package and timer did not detect an overrun
                    break;
            }
            // If a module did not answer, its marker value goes into SyncDiff; read the Responded
            // flags first.
            this.SyncResult.SyncDiff = SyncResult.MasterTimeHold02 - SyncResult.MasterTimeHold03;
            if (this.SyncResult.MasterTimeHold02 == -1)
                this.SyncResult.StartModuleResponded = false;
            else
                this.SyncResult.StartModuleResponded = true;
            if (this.SyncResult.MasterTimeHold03 == -10000)
                this.SyncResult.FinishModuleResponded = false;
            else
                this.SyncResult.FinishModuleResponded = true;
            // This is the only place in this class that enables stage-sensor polling.
            pollStageSensorsTimer.Enabled = true;
            return SyncResult;
        }
        public structSyncResult SyncMasterCheck()//uP version 5.08 and higher. uses uc stamps and momentary holds instead of slow sync
        {
            this.SyncResult.MasterTimeHold02 = -1;
            this.SyncResult.MasterTimeHold03 = -10000;

            HoldMasterTime();
            GetMasterTimeHold("02"); //send ask for result
            GetMasterTimeHold("03");        

            // This is a fixed 9.5 s block whether or not the replies arrive sooner.
            const int delay = (int)eTimer.SyncResult;
            Helpers.wait(delay);//give the serial port enough time to respond. Tuned for Intel i7
            this.SyncResult.SyncDiff = SyncResult.MasterTimeHold02 - SyncResult.MasterTimeHold03;
            if (this.SyncResult.MasterTimeHold02 == -1)
                this.SyncResult.StartModuleResponded = false;
            else
                this.SyncResult.StartModuleResponded = true;
            if (this.SyncResult.MasterTimeHold03 == -10000)
                this.SyncResult.FinishModuleResponded = false;
            else
                this.SyncResult.FinishModuleResponded = true;           
            return SyncResult;
        }
        public void HoldMasterTime()
        {
            sendToPortLn("00", "h");
        }
        public void GetMasterLeftGreenTime()
        {
            sendToPortLn("02", "x");
        }
    }
}
