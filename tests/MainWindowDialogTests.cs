/*
 * Drives the dialogs opened by MainWindowSP through FormHelper: the first-run password prompt, the
 * settings window and the update report. Each whenOpen handler is registered before the click or
 * start that opens its form, so it runs while that modal form is shown. Lines after the click
 * therefore see its effects. The constructor and Dispose of MainWindowTests prepare and restore
 * the stored settings around each test.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using httpserv;
using RemoteAccess2;
using RemoteAccess2SP;
using Util;
using Xunit;
using static FormHelper;

public partial class MainWindowTests
{
    [Fact]
    public void FirstRunAsksForAPasswordThenChecksForUpdates()
    {
        File.Delete(AppPath.getAppPath() + "/res/users.xml");
        // A last check a week ago makes the update check come due on a later start.
        Settings.lastUpdateDate = DateTime.Now.AddDays(-7);
        Settings.saveSettings();
        Boolean keptOpen = false;
        String update = null;
        whenOpen<WelcomeSP>(w =>
        {
            get<TextBox>(w, "tbPassword").Text = "abc";
            // "abc" is refused with a box titled "Password too short", which is closed. The
            // welcome window stays up until "abcd" is accepted.
            whenOpen<Form>(box => box.Close(), "Password too short");
            click(w, "mnuOK");
            keptOpen = w.Visible;
            get<TextBox>(w, "tbPassword").Text = "abcd";
            click(w, "mnuOK");
        });
        whenOpen<UpdateWindow>(u => { update = get<Label>(u, "lbInfo").Text; click(u, "mnuOK"); });
        start();
        // users.xml reappears once the accepted password is stored.
        pumpUntil(() => File.Exists(AppPath.getAppPath() + "/res/users.xml"));
        // Mono activates a window again only when the user comes back to it, not when its dialog
        // closes: here the next activation is the next start
        window.Close();
        start();
        pumpUntil(() => update != null);
        Assert.True(keptOpen);
        Assert.Equal("Version 1.8 is available: download it from the web site.", update);
        // The password typed in the welcome dialog is the one stored.
        Assert.NotNull(new Sessions().login("admin", "abcd", "127.0.0.1"));
        Settings.loadSettings();
        // The check stored a fresh date, so the next start does not check again.
        Assert.True(Settings.lastUpdateDate > DateTime.Now.AddMinutes(-1));
        window.Close();

        // an empty password opens the dialog again; Exit ends the program
        SettingsWindow.changePassword("");
        whenOpen<WelcomeSP>(w => click(w, "mnuExit"));
        start();
        pumpUntil(() => !window.Visible);
    }

    [Fact]
    public void SettingsDialogSavesOnOkAndDiscardsOnCancel()
    {
        // Saved true, so the dialog can be seen loading it.
        Settings.autoRejectOthers = true;
        Settings.saveSettings();
        start();
        click(window, "mnuEnableDisable");
        Boolean loaded = false, locked = false, restored = false;
        int warnings = 0;
        String version = null;
        String[] opened = null;
        whenOpen<SettingsWindowSP>(w =>
        {
            CheckBox acceptAll = get<CheckBox>(w, "cbAcceptAll"), acceptWifi = get<CheckBox>(w, "cbAcceptWifi"), reject = get<CheckBox>(w, "cbRejectUnknown");
            // Reject and accept-WiFi come from the saved settings and start checked; accept-all
            // starts unchecked.
            loaded = reject.Checked && acceptWifi.Checked && !acceptAll.Checked;
            version = get<Label>(w, "lbVersion").Text;
            opened = recordLaunches(() => clickControl(w, "lbWebSite"), 1);
            whenOpen<Form>(box => { warnings++; box.Close(); }, "Warning");
            clickControl(w, "cbAcceptAll");
            // Checking accept-all forces accept-WiFi on and reject off and disables both. One
            // warning box is counted over the two clicks.
            locked = acceptWifi.Checked && !acceptWifi.Enabled && !reject.Checked && !reject.Enabled;
            acceptWifi.Checked = false;
            clickControl(w, "cbAcceptAll");
            // Unchecking restores reject and accept-WiFi, even though accept-WiFi was cleared
            // while disabled.
            restored = reject.Checked && acceptWifi.Checked && reject.Enabled;
            get<CheckBox>(w, "cbPreventSleeping").Checked = false;
            get<TextBox>(w, "tbPassword").Text = "newpass";
            // Apply asks to confirm the password change; Yes confirms it.
            whenOpen<Form>(box => pressButton(box, "Yes"), "Password change");
            click(w, "mnuApply");
        });
        click(window, "mnuSettings");
        Assert.True(loaded && locked && restored);
        Assert.Equal(1, warnings);
        Assert.Equal("Version 1.7r2", version);
        Assert.Equal(new String[] { "http://www.author-site.example/?src=WifiRemoteAccess" }, opened);
        // the running server stops keeping the device awake
        Assert.Null(get<Thread>(window, "powerMgmt"));
        Assert.NotNull(new Sessions().login("admin", "newpass", "127.0.0.1"));
        Settings.preventSleep = true;
        Settings.loadSettings();
        // The in-memory value is set true and then reloaded, so false shows that Apply saved it.
        Assert.False(Settings.preventSleep);

        whenOpen<SettingsWindowSP>(w => { get<CheckBox>(w, "cbRejectUnknown").Checked = false; click(w, "mnuCancel"); });
        click(window, "mnuSettings");
        Settings.loadSettings();
        // Cancel discarded the unchecked reject box.
        Assert.True(Settings.autoRejectOthers);
    }

    [Fact]
    public void UpdateCheckReportsWhatTheAddressAnswers()
    {
        // a date in the future (a clock set back) checks again on activation
        Settings.lastUpdateDate = DateTime.Now.AddDays(1);
        String url = Settings.updateUrl;
        // An address where the fetch fails yields the could-not-check text.
        Settings.updateUrl = "http://127.0.0.1:9/version.txt";
        Settings.saveSettings();
        String update = null;
        whenOpen<UpdateWindow>(u => { update = get<Label>(u, "lbInfo").Text; click(u, "mnuOK"); });
        start();
        pumpUntil(() => update != null);
        Assert.Equal("The update check could not be made. Check the connection and try again later.", update);

        update = null;
        Settings.updateUrl = url;
        Settings.saveSettings();
        whenOpen<SettingsWindowSP>(w =>
        {
            whenOpen<UpdateWindow>(u => { update = get<Label>(u, "lbInfo").Text; click(u, "mnuOK"); });
            click(w, "mnuCheckUpdate");
            click(w, "mnuCancel");
        });
        click(window, "mnuSettings");
        // With the address restored, the settings window's check button reports the available
        // version.
        Assert.Equal("Version 1.8 is available: download it from the web site.", update);
    }
}
