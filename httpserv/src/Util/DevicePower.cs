using System;
using System.Runtime.InteropServices;

namespace Util
{
    public class DevicePower
    {
        /// <summary>
        /// Resets the device's idle timer, so it does not suspend or switch the screen off
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern void SystemIdleTimerReset();
    }
}
