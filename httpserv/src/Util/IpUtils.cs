using System;

namespace Util
{
    /// <summary>
    /// Addresses of the device, filled by AppInstance.refreshIP; null when the link is absent
    /// </summary>
    public class IpUtils
    {
        public static String WIFI_IP;
        public static String USB_IP;
        // WiFi signal quality from 0 to 255
        public static int wifiSignal;
    }
}
