using DP900Library;

namespace DP900sqlite_202005
{
    /// <summary>
    /// The program's parts, created and joined once by Program.Start, read by the drivers, the web
    /// pages, the sound, the sign and the forms.
    /// </summary>
    static class Globals
    {
        public static frmMain FrmMain;
        public static frmSettings FrmSettings;
        public static frmSound FrmSound;
        public static RaceContoller Controller;
        public static IHardware Hardware;
        public static SensorModel mySensorModel;
    }
}
