/*
 * Settings dialog that shows localized labels, fills its checkboxes from Util.Settings and writes
 * them back only when closed with OK. Load sets the texts, calls Util.Settings.loadSettings,
 * copies each setting into a control and only then sets loaded. Apply and Cancel just set
 * DialogResult, and the Closing handler does the saving. If the password box was edited, Closing
 * also asks for confirmation before changing the password. While the accept-all checkbox is
 * checked, it locks the Wi-Fi and reject-unknown boxes.
 */
using System;
using System.Windows.Forms;
using Util;
using RemoteAccess2;
using httpserv;
using System.Diagnostics;

namespace RemoteAccess2SP
{
    public partial class SettingsWindowSP : Form
    {
        /// <summary>
        /// Stays false until Load has copied every setting, so the accept-all warning does not
        /// appear when Load itself checks that box.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// Set by any edit of the password box and read in the Closing handler to decide whether to
        /// offer a password change.
        /// </summary>
        bool passwordChanged = false;
        /// <summary>
        /// Minutes shown in the timeout label; -1 until Load copies Util.Settings.sleepTimeout.
        /// </summary>
        int nbMinutes = -1;

        public SettingsWindowSP()
        {
            InitializeComponent();
        }

        private void SettingsWindowSP_Load(object sender, EventArgs e)
        {
            this.mnuApply.Text = Languages.getText("ok");
            this.mnuCancel.Text = Languages.getText("cancel");
            this.mnuMenu.Text = Languages.getText("menu");

            this.lbVersion.Text = "Version " + Util.Settings.VERSION;
            this.lbAbout.Text = Languages.getText("createdby") + " Alex Sample";

            this.lbChangePassword.Text = Languages.getText("changepassword") + " :";
            this.Text = Languages.getText("settings");
            this.cbEnableStartup.Text = Languages.getText("enableatstartup");
            this.cbRegedit.Text = Languages.getText("enableregistry");
            this.mnuCheckUpdate.Text = Languages.getText("updatetitle");
            this.cbPreventSleeping.Text = Languages.getText("preventsleep");
            
            this.lbGeneral.Text = Languages.getText("general");
            this.lbSecurity.Text = Languages.getText("security");
            this.lbPower.Text = Languages.getText("powermanagement");
            this.cbDisableAfterTimeout.Text = Languages.getText("disableaftertimeout");
            this.cbAcceptAll.Text = Languages.getText("acceptall");
            this.cbAcceptWifi.Text = Languages.getText("acceptwifi");
            this.cbRejectUnknown.Text = Languages.getText("rejectunknown");

            // The translator name label stays hidden unless the lookup returns something other
            // than the TRANSLATORNAME placeholder.
            if (Languages.getText("translatorname") != "TRANSLATORNAME")
            {
                lbTranslatorName.Visible = true;
                lbTranslatorName.Text = Languages.getText("translatorname");
            }

            if (Languages.getText("translatorwebsite") != "TRANSLATORWEBSITE")
            {
                lnkTranslatorWebsite.Visible = true;
                String link = Languages.getText("translatorwebsite");
                if (link.StartsWith("http://"))
                {
                    link = link.Substring(7);
                }
                lnkTranslatorWebsite.Text = link;
            }

            // Called before any setting is read below, so the controls show the values
            // loadSettings provides.
            Util.Settings.loadSettings();

            cbRejectUnknown.Checked = Util.Settings.autoRejectOthers;
            cbAcceptWifi.Checked = Util.Settings.autoAcceptWifi;
            // Set after the Wi-Fi and reject boxes on purpose: if accept-all is true, its change
            // handler overrides those two (Wi-Fi checked, reject cleared) and disables them.
            cbAcceptAll.Checked = Util.Settings.autoAcceptAll;
            cbEnableStartup.Checked = Util.Settings.autoStart;
            cbRegedit.Checked = Util.Settings.enableRegistry;
            cbPreventSleeping.Checked = Util.Settings.preventSleep;
            cbDisableAfterTimeout.Checked = Util.Settings.enableSleepTimeout;
            nbMinutes = Util.Settings.sleepTimeout;
            lbTimeDisable.Text = nbMinutes + " " + Languages.getText("minutes");
            // Set last so that handlers fired by the assignments above still see false.
            loaded = true;
        }

        private void lbTranslatorWebsite_Click(object sender, EventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo("iexplore.exe", "http://" + lnkTranslatorWebsite.Text);
            Process.Start(psi);
        }

        private void lbWebSite_Click(object sender, EventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo("iexplore.exe", "http://www.author-site.example/?src=WifiRemoteAccess");
            Process.Start(psi);
        }

        private void mnuApply_Click(object sender, EventArgs e)
        {
            // Only records the result; the settings are written in SettingsWindowSP_Closing. On a
            // form shown with ShowDialog, setting DialogResult closes it.
            this.DialogResult = DialogResult.OK;
        }

        private void SettingsWindowSP_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any close without OK, including Cancel, leaves Util.Settings unchanged.
            if (this.DialogResult == DialogResult.OK)
            {
                Util.Settings.autoAcceptAll = cbAcceptAll.Checked;
                Util.Settings.autoAcceptWifi = cbAcceptWifi.Checked;
                Util.Settings.autoRejectOthers = cbRejectUnknown.Checked;
                Util.Settings.autoStart = cbEnableStartup.Checked;
                Util.Settings.enableRegistry = cbRegedit.Checked;
                Util.Settings.preventSleep = cbPreventSleeping.Checked;
                Util.Settings.enableSleepTimeout = cbDisableAfterTimeout.Checked;
                // Saved before the password question, so the checkbox changes persist even if the
                // user answers No.
                Util.Settings.saveSettings();

                if (passwordChanged)
                {
                    if (MessageBox.Show(Languages.getText("applypasswordconfirmation"), Languages.getText("passwordchange"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        // The new password is applied only after the user answers Yes.
                        SettingsWindow.changePassword(this.tbPassword.Text);
                    }
                }
            }
        }

        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            passwordChanged = true;
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void mnuUpdates_Click(object sender, EventArgs e)
        {
            UpdateWindow uw = new UpdateWindow();
            // The check date is recorded and saved before the update window opens, so it is stored
            // however that window ends.
            Util.Settings.lastUpdateDate = DateTime.Now;
            Util.Settings.saveSettings();
            uw.ShowDialog();
        }

        private void cbAcceptAll_CheckStateChanged(object sender, EventArgs e)
        {
            if(cbAcceptAll.Checked)
            {
                // While accept-all is checked, the two narrower options are forced (Wi-Fi
                // accepted, unknown not rejected) and locked.
                cbAcceptWifi.Enabled = false;
                cbRejectUnknown.Enabled = false;

                cbAcceptWifi.Checked = true;
                cbRejectUnknown.Checked = false;

                // Only a change made after Load shows the warning; the check made during Load does
                // not.
                if(loaded)
                {
                    MessageBox.Show(Languages.getText("warningacceptall"), Languages.getText("warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                cbAcceptWifi.Enabled = true;
                cbRejectUnknown.Enabled = true;
                // Unchecking restores the saved values from Util.Settings, not what the boxes
                // showed before accept-all was checked.
                cbAcceptWifi.Checked = Util.Settings.autoAcceptWifi;
                cbRejectUnknown.Checked = Util.Settings.autoRejectOthers;
            }
        }
    }
}
