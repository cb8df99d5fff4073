/*
 * Event data with one flag per lane for each of the prestage and stage sensors.
 */
using System;

namespace DP900Library
{
    public class StageSensorsstatusEventArgs : EventArgs
    {
        public bool LeftPrestage;
        public bool RightPrestage;
        public bool LeftStage;
        public bool RightStage;
    }
}
