using System;
using System.Windows;
using System.Windows.Forms;
using System.Timers;  //used for hardware timer - not a race timer
using System.IO.Ports;
using System.Threading;
using DP900Library;

namespace DP900sqlite_202005
{
    /// <summary>
    /// Derives from DP902 but keeps its own sendToPortLn, which calls in this class use. It
    /// writes to the port that DP902's OpenComPort opened.
    /// </summary>
    class DPspeed : DP902, IHardware
    {
        private structSyncResult SyncResult;

        public DPspeed()
        {

        }
        void OnPollStageSensorsTimerEvent(Object sender, ElapsedEventArgs e)
        {
            //n/a
        }

        /// <summary>
        /// Asks device "03" for status on every poll tick.
        /// </summary>
        void OnPollSensorsTimerEvent(Object source, ElapsedEventArgs e)
        {
            sendToPortLn("03", "s");
        }

        public structSyncResult SyncMasterTime()
        {
            return this.SyncResult;
        }

        void sendToPortLn(string address, string data)
        {
            // Blocks the calling thread for 450 ms before every send, even when the port is
            // missing or closed.
            Thread.Sleep(450);  //important - gives the hardware time to respond
            if (serialPort == null)
            {
                return;
            }
            if (!serialPort.IsOpen)
            {
                return;
            }
            // For data "V" this writes "@0301123V\r" and then the port's NewLine.
            serialPort.WriteLine("@" + address + "01123" + data + "\r");
        }
        public string GetVersion()
        {
            if (this.serialPort == null)
            {
                return "Serial Port Not Open";
            }
            this.sendToPortLn("03", "V");  //get version
            return "TODO";
        }
    }
}
