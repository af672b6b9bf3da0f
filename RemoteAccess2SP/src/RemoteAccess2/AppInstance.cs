using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using httpserv;
using Util;

namespace RemoteAccess2
{
    /// <summary>
    /// State of the running program, shared by its windows
    /// </summary>
    public class AppInstance
    {
        public static HttpServer httpServer;
        public static ftpserv.FtpServer ftpServer;
        public static int port;
        public static Boolean isRunning;
        // time of the last logged request, for the sleep timeout
        public static DateTime LastAccess;
        public static String serviceStatus;

        /// <summary>
        /// Deletes the installer .cab files left in the program's folder
        /// </summary>
        public static void cleanupCab()
        {
            foreach (String file in Directory.GetFiles(AppPath.getAppPath(), "*.cab"))
            {
                File.Delete(file);
            }
        }

        public static Boolean isPasswordNotEmpty()
        {
            User admin = Users.getUser("admin");
            return admin != null && admin.PasswordHash != "";
        }

        /// <summary>
        /// Fills IpUtils from the network interfaces: a WiFi adapter gives WIFI_IP and its signal,
        /// another one (the USB link) USB_IP
        /// </summary>
        public static void refreshIP()
        {
            IpUtils.WIFI_IP = null;
            IpUtils.USB_IP = null;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Down || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                foreach (UnicastIPAddressInformation address in ni.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && IpUtils.WIFI_IP == null)
                    {
                        IpUtils.WIFI_IP = address.Address.ToString();
                        IpUtils.wifiSignal = getWifiSignal(ni.Name);
                    }
                    else if (ni.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 && IpUtils.USB_IP == null)
                    {
                        IpUtils.USB_IP = address.Address.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Link quality of a WiFi adapter (0..70 in /proc/net/wireless) scaled to 0..255
        /// </summary>
        private static int getWifiSignal(String name)
        {
            if (File.Exists("/proc/net/wireless"))
            {
                foreach (String line in File.ReadAllLines("/proc/net/wireless"))
                {
                    String[] fields = line.Split(new char[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length > 2 && fields[0] == name)
                        return Math.Min(255, (int)(float.Parse(fields[2].TrimEnd('.'), CultureInfo.InvariantCulture) * 255 / 70));
                }
            }
            return 0;
        }

        /// <summary>
        /// Decides whether a client address may use the servers, asking the user when no setting decides
        /// </summary>
        public static Boolean server_IpAuth(String ip)
        {
            if (ip == "127.0.0.1" || Settings.autoAcceptAll)
                return true;
            if (Settings.autoAcceptWifi && IpUtils.WIFI_IP != null
                && ip.Substring(0, ip.LastIndexOf('.')) == IpUtils.WIFI_IP.Substring(0, IpUtils.WIFI_IP.LastIndexOf('.')))
                return true;
            if (Settings.autoRejectOthers)
                return false;
            return MessageBox.Show(Languages.getText("acceptconnectionmsg").Replace("XX", ip), Languages.getText("acceptconnection"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        public static void BtnOpenIE_Click(object sender, EventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo("iexplore.exe", "http://127.0.0.1:" + port + "/");
            Process.Start(psi);
        }

        public static void btnConfigWifi_Click(object sender, EventArgs e)
        {
            // the device's WiFi settings panel
            ProcessStartInfo psi = new ProcessStartInfo("ctlpnl.exe", "cplmain.cpl,17");
            Process.Start(psi);
        }
    }
}
