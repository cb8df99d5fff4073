/*
 * Event data that carries a firmware version string in a public field.
 */
using System;

namespace DP900Library
{
    public class FirmwareVersionEventArgs : EventArgs
    {
        public string FirmwareVersion;
    }
}
