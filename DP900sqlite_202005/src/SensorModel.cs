using System;

namespace DP900sqlite_202005
{
    /// <summary>
    /// The last sensor readings the hardware reported, with the times the start and finish boxes
    /// were last asked and last answered.
    /// </summary>
    public class SensorModel
    {
        public int LeftStage { get; set; }
        public int RightStage { get; set; }
        public int LeftIt1 { get; set; }
        public int RightIt1 { get; set; }
        public int LeftSpeed { get; set; }
        public int RightSpeed { get; set; }
        public int LeftFinish { get; set; }
        public int RightFinish { get; set; }
        public DateTime StartBoxSentTime { get; set; }
        public DateTime StartBoxRecTime { get; set; }
        public DateTime FinishBoxSentTime { get; set; }
        public DateTime FinishBoxRecTime { get; set; }
    }
}
