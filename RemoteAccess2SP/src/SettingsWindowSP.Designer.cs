namespace RemoteAccess2SP
{
    partial class SettingsWindowSP
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Mobile Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuApply = new System.Windows.Forms.MenuItem();
            this.mnuMenu = new System.Windows.Forms.MenuItem();
            this.mnuCheckUpdate = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.cbEnableStartup = new System.Windows.Forms.CheckBox();
            this.cbRegedit = new System.Windows.Forms.CheckBox();
            this.lbSecurity = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lbGeneral = new System.Windows.Forms.Label();
            this.cbAcceptAll = new System.Windows.Forms.CheckBox();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbChangePassword = new System.Windows.Forms.Label();
            this.lbAbout = new System.Windows.Forms.Label();
            this.lbTranslatorName = new System.Windows.Forms.Label();
            this.lnkTranslatorWebsite = new System.Windows.Forms.LinkLabel();
            this.lbWebSite = new System.Windows.Forms.LinkLabel();
            this.cbRejectUnknown = new System.Windows.Forms.CheckBox();
            this.cbAcceptWifi = new System.Windows.Forms.CheckBox();
            this.lbPower = new System.Windows.Forms.Label();
            this.cbDisableAfterTimeout = new System.Windows.Forms.CheckBox();
            this.cbPreventSleeping = new System.Windows.Forms.CheckBox();
            this.lbTimeDisable = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuApply);
            this.mainMenu1.MenuItems.Add(this.mnuMenu);
            // 
            // mnuApply
            // 
            this.mnuApply.Text = "Apply";
            this.mnuApply.Click += new System.EventHandler(this.mnuApply_Click);
            // 
            // mnuMenu
            // 
            this.mnuMenu.MenuItems.Add(this.mnuCheckUpdate);
            this.mnuMenu.MenuItems.Add(this.menuItem1);
            this.mnuMenu.MenuItems.Add(this.mnuCancel);
            this.mnuMenu.Text = "Menu";
            // 
            // mnuCheckUpdate
            // 
            this.mnuCheckUpdate.Text = "Check for updates";
            this.mnuCheckUpdate.Click += new System.EventHandler(this.mnuUpdates_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // cbEnableStartup
            // 
            this.cbEnableStartup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnableStartup.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.cbEnableStartup.ForeColor = System.Drawing.Color.Black;
            this.cbEnableStartup.Location = new System.Drawing.Point(3, 58);
            this.cbEnableStartup.Name = "cbEnableStartup";
            this.cbEnableStartup.Size = new System.Drawing.Size(227, 30);
            this.cbEnableStartup.TabIndex = 0;
            this.cbEnableStartup.Text = "*";
            // 
            // cbRegedit
            // 
            this.cbRegedit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRegedit.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.cbRegedit.ForeColor = System.Drawing.Color.Black;
            this.cbRegedit.Location = new System.Drawing.Point(3, 94);
            this.cbRegedit.Name = "cbRegedit";
            this.cbRegedit.Size = new System.Drawing.Size(227, 30);
            this.cbRegedit.TabIndex = 1;
            this.cbRegedit.Text = "*";
            // 
            // lbSecurity
            // 
            this.lbSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSecurity.ForeColor = System.Drawing.Color.Black;
            this.lbSecurity.Location = new System.Drawing.Point(3, 130);
            this.lbSecurity.Name = "lbSecurity";
            this.lbSecurity.Size = new System.Drawing.Size(208, 30);
            this.lbSecurity.Text = "Security";
            // 
            // tbPassword
            // 
            this.tbPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPassword.BackColor = System.Drawing.Color.White;
            this.tbPassword.ForeColor = System.Drawing.Color.Black;
            this.tbPassword.Location = new System.Drawing.Point(3, 190);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(218, 30);
            this.tbPassword.TabIndex = 2;
            this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            // 
            // lbGeneral
            // 
            this.lbGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbGeneral.ForeColor = System.Drawing.Color.Black;
            this.lbGeneral.Location = new System.Drawing.Point(3, 34);
            this.lbGeneral.Name = "lbGeneral";
            this.lbGeneral.Size = new System.Drawing.Size(208, 21);
            this.lbGeneral.Text = "General";
            // 
            // cbAcceptAll
            // 
            this.cbAcceptAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAcceptAll.ForeColor = System.Drawing.Color.Black;
            this.cbAcceptAll.Location = new System.Drawing.Point(4, 226);
            this.cbAcceptAll.Name = "cbAcceptAll";
            this.cbAcceptAll.Size = new System.Drawing.Size(218, 30);
            this.cbAcceptAll.TabIndex = 3;
            this.cbAcceptAll.Text = "*";
            this.cbAcceptAll.CheckStateChanged += new System.EventHandler(this.cbAcceptAll_CheckStateChanged);
            // 
            // lbVersion
            // 
            this.lbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbVersion.ForeColor = System.Drawing.Color.Black;
            this.lbVersion.Location = new System.Drawing.Point(3, 3);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(227, 31);
            this.lbVersion.Text = "Version";
            // 
            // lbChangePassword
            // 
            this.lbChangePassword.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.lbChangePassword.ForeColor = System.Drawing.Color.Black;
            this.lbChangePassword.Location = new System.Drawing.Point(3, 161);
            this.lbChangePassword.Name = "lbChangePassword";
            this.lbChangePassword.Size = new System.Drawing.Size(218, 23);
            this.lbChangePassword.Text = "Change password:";
            // 
            // lbAbout
            // 
            this.lbAbout.Location = new System.Drawing.Point(4, 460);
            this.lbAbout.Name = "lbAbout";
            this.lbAbout.Size = new System.Drawing.Size(217, 26);
            this.lbAbout.Text = "Created by Alex Sample";
            // 
            // lbTranslatorName
            // 
            this.lbTranslatorName.Location = new System.Drawing.Point(4, 516);
            this.lbTranslatorName.Name = "lbTranslatorName";
            this.lbTranslatorName.Size = new System.Drawing.Size(207, 28);
            this.lbTranslatorName.Text = "*";
            this.lbTranslatorName.Visible = false;
            // 
            // lnkTranslatorWebsite
            // 
            this.lnkTranslatorWebsite.Location = new System.Drawing.Point(4, 544);
            this.lnkTranslatorWebsite.Name = "lnkTranslatorWebsite";
            this.lnkTranslatorWebsite.Size = new System.Drawing.Size(207, 30);
            this.lnkTranslatorWebsite.TabIndex = 10;
            this.lnkTranslatorWebsite.Text = "*";
            this.lnkTranslatorWebsite.Visible = false;
            this.lnkTranslatorWebsite.Click += new System.EventHandler(this.lbTranslatorWebsite_Click);
            // 
            // lbWebSite
            // 
            this.lbWebSite.Location = new System.Drawing.Point(4, 486);
            this.lbWebSite.Name = "lbWebSite";
            this.lbWebSite.Size = new System.Drawing.Size(217, 30);
            this.lbWebSite.TabIndex = 11;
            this.lbWebSite.Text = "www.author-site.example";
            this.lbWebSite.Click += new System.EventHandler(this.lbWebSite_Click);
            // 
            // cbRejectUnknown
            // 
            this.cbRejectUnknown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRejectUnknown.ForeColor = System.Drawing.Color.Black;
            this.cbRejectUnknown.Location = new System.Drawing.Point(4, 292);
            this.cbRejectUnknown.Name = "cbRejectUnknown";
            this.cbRejectUnknown.Size = new System.Drawing.Size(218, 30);
            this.cbRejectUnknown.TabIndex = 5;
            this.cbRejectUnknown.Text = "*";
            // 
            // cbAcceptWifi
            // 
            this.cbAcceptWifi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAcceptWifi.ForeColor = System.Drawing.Color.Black;
            this.cbAcceptWifi.Location = new System.Drawing.Point(4, 259);
            this.cbAcceptWifi.Name = "cbAcceptWifi";
            this.cbAcceptWifi.Size = new System.Drawing.Size(218, 30);
            this.cbAcceptWifi.TabIndex = 4;
            this.cbAcceptWifi.Text = "*";
            // 
            // lbPower
            // 
            this.lbPower.Location = new System.Drawing.Point(4, 327);
            this.lbPower.Name = "lbPower";
            this.lbPower.Size = new System.Drawing.Size(207, 30);
            this.lbPower.Text = "Power management";
            // 
            // cbDisableAfterTimeout
            // 
            this.cbDisableAfterTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDisableAfterTimeout.ForeColor = System.Drawing.Color.Black;
            this.cbDisableAfterTimeout.Location = new System.Drawing.Point(3, 391);
            this.cbDisableAfterTimeout.Name = "cbDisableAfterTimeout";
            this.cbDisableAfterTimeout.Size = new System.Drawing.Size(218, 30);
            this.cbDisableAfterTimeout.TabIndex = 7;
            this.cbDisableAfterTimeout.Text = "*";
            // 
            // cbPreventSleeping
            // 
            this.cbPreventSleeping.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPreventSleeping.ForeColor = System.Drawing.Color.Black;
            this.cbPreventSleeping.Location = new System.Drawing.Point(3, 355);
            this.cbPreventSleeping.Name = "cbPreventSleeping";
            this.cbPreventSleeping.Size = new System.Drawing.Size(218, 30);
            this.cbPreventSleeping.TabIndex = 6;
            this.cbPreventSleeping.Text = "*";
            // 
            // lbTimeDisable
            // 
            this.lbTimeDisable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTimeDisable.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
            this.lbTimeDisable.ForeColor = System.Drawing.Color.Black;
            this.lbTimeDisable.Location = new System.Drawing.Point(27, 428);
            this.lbTimeDisable.Name = "lbTimeDisable";
            this.lbTimeDisable.Size = new System.Drawing.Size(194, 30);
            this.lbTimeDisable.Text = "*";
            // 
            // SettingsWindowSP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(247)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(230, 266);
            this.Controls.Add(this.lbTimeDisable);
            this.Controls.Add(this.cbPreventSleeping);
            this.Controls.Add(this.cbDisableAfterTimeout);
            this.Controls.Add(this.lbPower);
            this.Controls.Add(this.cbAcceptWifi);
            this.Controls.Add(this.cbRejectUnknown);
            this.Controls.Add(this.lbWebSite);
            this.Controls.Add(this.lnkTranslatorWebsite);
            this.Controls.Add(this.lbTranslatorName);
            this.Controls.Add(this.lbAbout);
            this.Controls.Add(this.lbChangePassword);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.cbAcceptAll);
            this.Controls.Add(this.lbGeneral);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.lbSecurity);
            this.Controls.Add(this.cbRegedit);
            this.Controls.Add(this.cbEnableStartup);
            this.ForeColor = System.Drawing.Color.Black;
            this.Menu = this.mainMenu1;
            this.Name = "SettingsWindowSP";
            this.Text = "SettingsWindowSP";
            this.Load += new System.EventHandler(this.SettingsWindowSP_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SettingsWindowSP_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.CheckBox cbEnableStartup;
        private System.Windows.Forms.CheckBox cbRegedit;
        private System.Windows.Forms.Label lbSecurity;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.MenuItem mnuApply;
        private System.Windows.Forms.MenuItem mnuMenu;
        private System.Windows.Forms.Label lbGeneral;
        private System.Windows.Forms.CheckBox cbAcceptAll;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbChangePassword;
        private System.Windows.Forms.Label lbAbout;
        private System.Windows.Forms.Label lbTranslatorName;
        private System.Windows.Forms.LinkLabel lnkTranslatorWebsite;
        private System.Windows.Forms.LinkLabel lbWebSite;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.MenuItem mnuCheckUpdate;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.CheckBox cbRejectUnknown;
        private System.Windows.Forms.CheckBox cbAcceptWifi;
        private System.Windows.Forms.Label lbPower;
        private System.Windows.Forms.CheckBox cbDisableAfterTimeout;
        private System.Windows.Forms.CheckBox cbPreventSleeping;
        private System.Windows.Forms.Label lbTimeDisable;
    }
}
