/*
 * Exposes one synchronized settings instance as Default, created once when the class is first
 * used.
 */
namespace DP900sqlite_202005.Code
{
    internal sealed partial class gfDataGridViewSetting
    {
        static gfDataGridViewSetting _defaultInstance =
            (gfDataGridViewSetting)
            Synchronized(new gfDataGridViewSetting());

        public static gfDataGridViewSetting Default
        {
            get { return _defaultInstance; }
        }
    }
}
