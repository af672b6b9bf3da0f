/*
 * Checks that saveSettings raises settingsChanged and that loadSettings restores an int, a bool
 * and a DateTime after the in-memory values are overwritten. The finally block detaches the
 * handler and saves 10, false and MinValue again, so other tests that share the stored settings
 * are not affected.
 */
using System;
using Util;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SavedSettingsLoadBackAndTellListeners()
    {
        int changed = 0;
        Settings.noParamHandler handler = () => changed++;
        Settings.settingsChanged += handler;
        try
        {
            Settings.sleepTimeout = 3;
            Settings.autoRejectOthers = true;
            Settings.lastUpdateDate = new DateTime(2026, 12, 1, 10, 30, 0);
            Settings.saveSettings();
            // One save gives exactly one notification.
            Assert.Equal(1, changed);

            // Every saved value is overwritten first, so the checks can pass only on what load
            // reads back.
            Settings.sleepTimeout = 10;
            Settings.autoRejectOthers = false;
            Settings.lastUpdateDate = DateTime.MinValue;
            Settings.loadSettings();
            Assert.Equal(3, Settings.sleepTimeout);
            Assert.True(Settings.autoRejectOthers);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 30, 0), Settings.lastUpdateDate);
        }
        finally
        {
            Settings.settingsChanged -= handler;
            Settings.sleepTimeout = 10;
            Settings.autoRejectOthers = false;
            Settings.lastUpdateDate = DateTime.MinValue;
            Settings.saveSettings();
        }
    }
}
