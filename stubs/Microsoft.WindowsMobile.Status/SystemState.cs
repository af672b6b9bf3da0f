// Stand-in for the device SDK's Microsoft.WindowsMobile.Status, with only the members MainWindowSP
// uses. Whatever property it is given, it watches this machine's network connections (interfaces
// that are not loopback and not reported down, with an IPv4 address) on a Windows Forms timer, and
// raises Changed on the UI thread when they change.
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
    }

    public class ChangeEventArgs : EventArgs
    {
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class SystemState
    {
        private Timer timer = new Timer();
        private String connections = getConnections();

        public event ChangeEventHandler Changed;

        public SystemState(SystemProperty property)
        {
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            String now = getConnections();
            if (now != connections)
            {
                connections = now;
                if (Changed != null)
                    Changed(this, new ChangeEventArgs());
            }
        }

        private static String getConnections()
        {
            StringBuilder list = new StringBuilder();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Down || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                foreach (UnicastIPAddressInformation address in ni.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                        list.Append(ni.Name + "=" + address.Address + ";");
                }
            }
            return list.ToString();
        }
    }
}
