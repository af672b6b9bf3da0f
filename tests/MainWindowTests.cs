/*
 * Starts MainWindowSP for real and checks its menus, status, log window, IP rules, idle shutdown
 * and network tracking through sockets and looked-up controls. The constructor saves a set
 * password, a check made today and autostart off, so neither the welcome nor the update dialog
 * opens. start shows a window and pumps until it has filled its status HTML. Dispose disables a
 * running server, closes the window and saves autostart off, so the next test starts disabled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using httpserv;
using RemoteAccess2;
using RemoteAccess2SP;
using Util;
using Xunit;
using static FormHelper;

public partial class MainWindowTests : IDisposable
{
    private MainWindowSP window;

    public MainWindowTests()
    {
        // configured, and checked for updates today: neither dialog opens
        Users.setPassword("admin", "secret");
        Settings.autoStart = false;
        Settings.preventSleep = true;
        Settings.autoAcceptAll = false;
        Settings.autoAcceptWifi = true;
        Settings.autoRejectOthers = false;
        Settings.lastUpdateDate = DateTime.Now;
        // A local version file, given as a file URI, is found relative to the application folder.
        Settings.updateUrl = new Uri(Path.GetFullPath(AppPath.getAppPath() + "/../../../../stubs/update/version.txt")).AbsoluteUri;
        Settings.saveSettings();
    }

    private void start()
    {
        window = new MainWindowSP();
        window.Show();
        // The status HTML is filled after the window shows, so tests wait for it before acting.
        pumpUntil(() => get<String>(window, "htmlStatus") != "");
    }

    public void Dispose()
    {
        // Disabling through the menu stops the servers, which frees ports 80 and 21.
        if (AppInstance.isRunning)
            click(window, "mnuEnableDisable");
        if (window != null)
            window.Close();
        Settings.autoStart = false;
        Settings.saveSettings();
    }

    /// <summary>
    /// True when anything accepts a TCP connection on that loopback port.
    /// </summary>
    private static Boolean answers(int port)
    {
        try
        {
            new TcpClient("127.0.0.1", port).Close();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    private Color iconColor()
    {
        // The pixel at (1,1) tells the disabled grey from the enabled blue.
        return ((Bitmap)get<PictureBox>(window, "pbIcon").Image).GetPixel(1, 1);
    }

    [Fact]
    public void StartsDisabledWithTextsAndStatus()
    {
        start();
        Assert.Equal("Enable", get<MenuItem>(window, "mnuEnableDisable").Text);
        Assert.Equal("View logs", get<MenuItem>(window, "mnuViewLogs").Text);
        Assert.Equal("WIFI Remote Access is disabled", get<Label>(window, "lbStatus").Text);
        Assert.Equal(Color.FromArgb(160, 160, 160), iconColor());
        // the namespace has no network but loopback
        Assert.Contains("Not connected to a network", get<String>(window, "htmlStatus"));
    }

    [Fact]
    public void EnableServesAndDisableStops()
    {
        start();
        click(window, "mnuEnableDisable");
        Assert.Contains("action=\"/login\"", HttpServerTests.request("GET", "/", null, null));
        Assert.Equal("Disable", get<MenuItem>(window, "mnuEnableDisable").Text);
        Assert.Equal("WIFI Remote Access is enabled", get<Label>(window, "lbStatus").Text);
        Assert.Equal(Color.FromArgb(49, 151, 200), iconColor());
        // created, but not started past the licence check
        Assert.NotNull(AppInstance.ftpServer);
        Assert.False(answers(21));

        click(window, "mnuEnableDisable");
        // Each toggle closes or reopens port 80.
        Assert.False(answers(80));
        Assert.Equal("Enable", get<MenuItem>(window, "mnuEnableDisable").Text);
        click(window, "mnuEnableDisable");
        Assert.True(answers(80));
        click(window, "mnuEnableDisable");
        window.Close();

        Settings.autoStart = true;
        Settings.saveSettings();
        // With autostart saved, a new window enables the server by itself.
        start();
        Assert.True(AppInstance.isRunning);
        Assert.True(answers(80));
    }

    [Fact]
    public void LogShowsEachRequestWithErrorsInRed()
    {
        start();
        click(window, "mnuEnableDisable");
        String page = HttpServerTests.request("POST", "/login", null, "user=admin&password=secret");
        String sid = page.Substring(page.IndexOf("SID=") + 4, 32);
        ListView log = get<LogWindow>(window, "logWnd").lbLog;
        pumpUntil(() => log.Items.Count == 1);
        HttpServerTests.request("GET", "/missing.html", sid, null);
        pumpUntil(() => log.Items.Count == 2);
        // The login POST is the first row: a 302 from admin.
        Assert.Equal("302", log.Items[0].SubItems[0].Text);
        Assert.Equal("admin", log.Items[0].SubItems[3].Text);
        Assert.NotEqual(Color.Red, log.Items[0].BackColor);
        Assert.Equal(Color.Red, log.Items[1].BackColor);
        // The error row is red and is selected.
        Assert.True(log.Items[1].Selected);

        for (int i = 0; i < 100; i++)
            HttpServerTests.request("GET", "/", null, null);
        // After 100 more requests all 101 rows are kept.
        pumpUntil(() => log.Items[log.Items.Count - 1].SubItems[0].Text == "200" && log.Items.Count == 101);

        int shown = 0;
        whenOpen<LogWindow>(w => { shown = w.lbLog.Items.Count; click(w, "mnuOK"); });
        click(window, "mnuViewLogs");
        Assert.Equal(101, shown);
    }

    [Fact]
    public void IpAuthorisationFollowsTheSettings()
    {
        IpUtils.WIFI_IP = "192.168.5.20";
        Settings.autoRejectOthers = true;
        // Loopback is accepted even while others are rejected.
        Assert.True(AppInstance.server_IpAuth("127.0.0.1"));
        Assert.True(AppInstance.server_IpAuth("192.168.5.77"));
        Assert.False(AppInstance.server_IpAuth("192.168.6.77"));
        Settings.autoAcceptWifi = false;
        Assert.False(AppInstance.server_IpAuth("192.168.5.77"));
        Settings.autoAcceptAll = true;
        // Accept-all overrides the other rules.
        Assert.True(AppInstance.server_IpAuth("10.1.2.3"));
        // Cleared so later tests see no WiFi address.
        IpUtils.WIFI_IP = null;
    }

    [Fact]
    public void IdleServerDisablesItself()
    {
        start();
        click(window, "mnuEnableDisable");
        // the power thread keeps the device awake first (coredll stand-in), then sees the old last access
        pumpUntil(() => get<System.Threading.Thread>(window, "powerMgmt") != null);
        System.Threading.Thread.Sleep(500);
        // sleepTimeout is in minutes here. One minute past it makes the next idle check disable
        // the server.
        AppInstance.LastAccess = DateTime.Now.AddMinutes(-Settings.sleepTimeout - 1);
        // this thread is busy past the next check, then takes the window's lock as a click's disable() does:
        // the timeout must not hold that lock while it waits for this thread
        System.Threading.Thread.Sleep(5500);
        Boolean lockFree = System.Threading.Monitor.TryEnter(window, 1000);
        if (lockFree)
            System.Threading.Monitor.Exit(window);
        // Allows 8000 ms for the idle check to finish disabling.
        pumpUntil(() => get<Label>(window, "lbStatus").Text == "WIFI Remote Access is disabled", 8000);
        Assert.True(lockFree);
        Assert.Equal("Enable", get<MenuItem>(window, "mnuEnableDisable").Text);
        Assert.False(answers(80));
    }

    [Fact]
    public void NetworkChangeRefreshesTheStatus()
    {
        start();
        // A veth pair whose end v0 has 10.9.8.1. The window reports it as a USB connection.
        Process.Start("sh", "-c \"ip link add v0 type veth peer name v1 && ip addr add 10.9.8.1/24 dev v0 && ip link set v0 up && ip link set v1 up\"").WaitForExit();
        try
        {
            pumpUntil(() => get<String>(window, "htmlStatus").Contains("10.9.8.1"));
            Assert.Contains("Connected by USB", get<String>(window, "htmlStatus"));
            Assert.Equal("10.9.8.1", IpUtils.USB_IP);
        }
        finally
        {
            // Deleting v0 removes its peer too, so the status returns to not connected.
            Process.Start("ip", "link del v0").WaitForExit();
        }
        pumpUntil(() => get<String>(window, "htmlStatus").Contains("Not connected"));
    }

    [Fact]
    public void MenusOpenBrowserAndWifiSettingsAndExit()
    {
        start();
        click(window, "mnuEnableDisable");
        // Records the two launches: the preview opens the local server URL, and the WiFi item
        // opens a control-panel applet.
        String[] opened = recordLaunches(() => { click(window, "mnuPreviewIE"); click(window, "mnuConfigWIFI"); }, 2);
        Assert.Contains("http://127.0.0.1:80/", opened);
        Assert.Contains("cplmain.cpl,17", opened);
        click(window, "mnuEnableDisable");
        click(window, "mnuExit");
        // Exit hides the window.
        pumpUntil(() => !window.Visible);
    }
}
