/*
 * Runs a Windows Mobile form that starts and stops an embedded HTTP server and its companion FTP
 * server, and shows network status and a request log. On load it reads settings, sets localized
 * menu text, subscribes to a system-state change and to settings changes, and may enable the
 * service at once. Connection changes refresh the IP and rebuild the status HTML shown in the
 * embedded browser. enable, disable, settingsChanged and the power-management thread all lock on
 * the form, and that thread disables the service after the configured idle time. Server log lines
 * are marshalled to the UI thread, and each one resets the shared LastAccess time that the idle
 * check reads.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace RemoteAccess2SP
{
    public class MainWindowSP : Form
    {
        /// <summary>
        /// Used by server_logChanged to marshal one log line to addItemToLog on the UI thread.
        /// </summary>
        private delegate void txtDelegate(String s);
        /// <summary>
        /// Used to marshal disable and refreshUI onto the UI thread.
        /// </summary>
        private delegate void noParamDlg();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.MenuItem mnuEnableDisable;
        private System.Windows.Forms.MenuItem mnuMenu;
        private System.Windows.Forms.MenuItem mnuSettings;
        private System.Windows.Forms.MenuItem mnuViewLogs;
        private System.Windows.Forms.MenuItem mnuConfigWIFI;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.WebBrowser wbInfo;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.MenuItem mnuPreviewIE;
        private System.Windows.Forms.MenuItem mnuSep;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Its Changed event drives the IP refresh and the rebuild of the status page.
        /// </summary>
        private Microsoft.WindowsMobile.Status.SystemState connectionsCountState;
        /// <summary>
        /// Snapshot of Util.Settings.preventSleep taken at enable; settingsChanged compares against
        /// it, and disable stops the power thread only when it was set.
        /// </summary>
        private Boolean mustPreventSleep;
        /// <summary>
        /// Background thread and also its stop signal: runPowerMgmt loops while this is non-null,
        /// so clearing it ends the loop at the next check, up to about 5 seconds later.
        /// </summary>
        private System.Threading.Thread powerMgmt;
        /// <summary>
        /// Troubleshooting HTML built once on load and appended below the status block.
        /// </summary>
        private String tMsg;
        private RemoteAccess2.LogWindow logWnd;
        /// <summary>
        /// Stays false when users.xml is missing; while false, Activated shows the welcome dialog.
        /// </summary>
        private Boolean isConfigured;
        private WelcomeSP frmWelcome;
        private RemoteAccess2.UpdateWindow frmUpdate;

        /// <summary>
        /// Status HTML from the last refreshInfo; empty until the first build.
        /// </summary>
        private String htmlStatus = "";
        /// <summary>
        /// True only while updateHelpText assigns DocumentText; wbInfo_Navigating cancels
        /// navigation otherwise, so the page changes only through updateHelpText.
        /// </summary>
        private Boolean canNavigate = true;

        public MainWindowSP()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuEnableDisable = new System.Windows.Forms.MenuItem();
            this.mnuMenu = new System.Windows.Forms.MenuItem();
            this.mnuSettings = new System.Windows.Forms.MenuItem();
            this.mnuViewLogs = new System.Windows.Forms.MenuItem();
            this.mnuConfigWIFI = new System.Windows.Forms.MenuItem();
            this.mnuPreviewIE = new System.Windows.Forms.MenuItem();
            this.mnuSep = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.lbStatus = new System.Windows.Forms.Label();
            this.wbInfo = new System.Windows.Forms.WebBrowser();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuEnableDisable);
            this.mainMenu1.MenuItems.Add(this.mnuMenu);
            // 
            // mnuEnableDisable
            // 
            this.mnuEnableDisable.Text = "Enable";
            this.mnuEnableDisable.Click += new System.EventHandler(this.mnuEnableDisable_Click);
            // 
            // mnuMenu
            // 
            this.mnuMenu.MenuItems.Add(this.mnuSettings);
            this.mnuMenu.MenuItems.Add(this.mnuViewLogs);
            this.mnuMenu.MenuItems.Add(this.mnuConfigWIFI);
            this.mnuMenu.MenuItems.Add(this.mnuPreviewIE);
            this.mnuMenu.MenuItems.Add(this.mnuSep);
            this.mnuMenu.MenuItems.Add(this.mnuExit);
            this.mnuMenu.Text = "Menu";
            // 
            // mnuSettings
            // 
            this.mnuSettings.Text = "Settings";
            this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // mnuViewLogs
            // 
            this.mnuViewLogs.Text = "View logs";
            this.mnuViewLogs.Click += new System.EventHandler(this.mnuViewLogs_Click);
            // 
            // mnuConfigWIFI
            // 
            this.mnuConfigWIFI.Text = "Configure WIFI";
            this.mnuConfigWIFI.Click += new System.EventHandler(this.mnuConfigWIFI_Click);
            // 
            // mnuPreviewIE
            // 
            this.mnuPreviewIE.Text = "Preview in Internet Explorer";
            this.mnuPreviewIE.Click += new System.EventHandler(this.mnuPreviewIE_Click);
            // 
            // mnuSep
            // 
            this.mnuSep.Text = "-";
            // 
            // mnuExit
            // 
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbStatus.ForeColor = System.Drawing.Color.FromArgb(49, 151, 200);
            this.lbStatus.Location = new System.Drawing.Point(66, 5);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(171, 48);
            this.lbStatus.Text = "WIFI Remote Access status";
            // 
            // wbInfo
            // 
            this.wbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.wbInfo.Location = new System.Drawing.Point(0, 61);
            this.wbInfo.Name = "wbInfo";
            this.wbInfo.Size = new System.Drawing.Size(240, 205);
            this.wbInfo.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbInfo_DocumentCompleted);
            // 
            // pbIcon
            // 
            this.pbIcon.Location = new System.Drawing.Point(5, 5);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(48, 48);
            this.pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(49, 151, 200);
            this.panel1.Location = new System.Drawing.Point(0, 58);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 2);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(49, 151, 200);
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(52, 52);
            // 
            // MainWindowSP
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(227, 240, 251);
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.wbInfo);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.panel2);
            this.Menu = this.mainMenu1;
            this.Name = "MainWindowSP";
            this.Text = "WIFI Remote Access";
            this.Load += new System.EventHandler(this.MainWindowSP_Load);
            this.Activated += new System.EventHandler(this.MainWindowSP_Activated);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Order matters: settings load before autoStart is read, and logWnd exists before enable
        /// so server log lines have a target. helpLoaded is set before refreshInfo so the first
        /// page is written at once.
        /// </summary>
        private void MainWindowSP_Load(object sender, EventArgs e)
        {
            RemoteAccess2.AppInstance.cleanupCab();

            if(File.Exists(Util.AppPath.getAppPath()+"/res/users.xml")) {
                isConfigured = RemoteAccess2.AppInstance.isPasswordNotEmpty();
            }

            IsRunning = false;
            logWnd = new RemoteAccess2.LogWindow();                
            RemoteAccess2.AppInstance.refreshIP();
            this.Refresh();

            mnuConfigWIFI.Text = httpserv.Languages.getText("configwifi");
            mnuViewLogs.Text = httpserv.Languages.getText("viewlog");
            mnuSettings.Text = httpserv.Languages.getText("settings");
            mnuPreviewIE.Text = httpserv.Languages.getText("previewie");
            mnuMenu.Text = httpserv.Languages.getText("menu");
            mnuExit.Text = httpserv.Languages.getText("exit");

            Util.Settings.loadSettings();

            // Each change runs connectionsCountState_Changed, which swallows any exception.
            connectionsCountState = new Microsoft.WindowsMobile.Status.SystemState((Microsoft.WindowsMobile.Status.SystemProperty)115);
            connectionsCountState.Changed += new Microsoft.WindowsMobile.Status.ChangeEventHandler(connectionsCountState_Changed);

            Util.Settings.settingsChanged += new Util.Settings.noParamHandler(settingsChanged);

            if (Util.Settings.autoStart)
            {
                enable();
            }
            // Literal backslash-n sequences in the localized text become CRLF, which
            // updateHelpText later turns into <br/>.
            tMsg = "<hr style=\"color:#3197C8;\"/><br/><h1>" + httpserv.Languages.getText("troubleshoot")
                + "</h1><p>" + httpserv.Languages.getText("troubleshootingmsg").Replace("\\n","\r\n") + "</p>";
            helpLoaded = true;
            wbInfo.Navigating += new WebBrowserNavigatingEventHandler(wbInfo_Navigating);
            refreshInfo();
        }

        /// <summary>
        /// Prefers the WIFI address, then USB; if neither is set, help text is shown instead of an
        /// IP. Any exception is swallowed, leaving the previous page in place.
        /// </summary>
        public void refreshInfo()
        {
            try
            {

                StringBuilder allText = new StringBuilder(1024);

                String usefulIp = null;

                if (Util.IpUtils.WIFI_IP != null)
                {
                    allText.Append("<div style=\"background-color:green;color:white;\">" + httpserv.Languages.getText("connectedwifi") + "</div>");
                    usefulIp = Util.IpUtils.WIFI_IP;
                    // Dividing by 2.55 maps 255 to 100, and the cast truncates: 153 gives 60,
                    // shown green; 76 gives 29.8, truncated to 29, shown orange. Exactly 30 is
                    // also orange, because the test is strictly greater.
                    int percent = (int)(Util.IpUtils.wifiSignal / 2.55);
                    if (percent > 30)
                    {
                        allText.Append("<div style=\"background-color:green;color:white;\">"+httpserv.Languages.getText("signalstrength")+" " + percent + "%</div>");
                    }
                    else
                    {
                        // The localized text carries an XX placeholder that is replaced by the
                        // percent.
                        allText.Append("<div style=\"background-color:orange;color:white;\">" + httpserv.Languages.getText("signalstrengthlow").Replace("XX", percent.ToString()) + "</div>");
                    }
                }
                else if (Util.IpUtils.USB_IP != null)
                {
                    allText.Append("<div style=\"background-color:green;color:white;\">" + httpserv.Languages.getText("connectedusb") + "</div>");
                    usefulIp = Util.IpUtils.USB_IP;
                }
                else
                {
                    allText.Append("<div style=\"background-color:red;color:white;\">" + httpserv.Languages.getText("notconnectednetwork") + "</div>");
                    allText.Append("<div>" + httpserv.Languages.getText("networkhelp") + "</div>");
                }

                if (usefulIp != null)
                {
                    allText.Append("<br/><div>" + httpserv.Languages.getText("ipbrowserhelp") + "</div>");
                    allText.Append("<div style=\"text-align:center; color:#3197C8;font-size:14pt;\">" + usefulIp + "</div>");
                    allText.Append("<div style=\"text-align:center; font-size:11pt;\">" + httpserv.Languages.getText("troubleshootmsg") + "</div>");
                }

                htmlStatus = allText.ToString();
                // May only flag the update if the browser is still loading the previous page.
                updateHelpText();

            }
            catch (Exception) { }           
        }

        /// <summary>
        /// Gestione del cambio della variabile di stato relativa al numero di connessioni
        /// </summary>
        private void connectionsCountState_Changed(Object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            try
            {                
                RemoteAccess2.AppInstance.refreshIP();
                // ftpServer is null while the service is disabled.
                if(RemoteAccess2.AppInstance.ftpServer!=null) {
                    RemoteAccess2.AppInstance.ftpServer.refreshListeningIP();
                }
                refreshInfo();
            }
            catch (Exception) { }                
        }

        /// <summary>
        /// Avvia il ws
        /// </summary>
        private void enable()
        {
          
            // Returns early when already running, so auto-start followed by a click cannot create
            // a second pair of servers.
            lock (this)
            {
                if (RemoteAccess2.AppInstance.isRunning == true) return;
                GC.Collect();
                
                RemoteAccess2.AppInstance.httpServer = new httpserv.HttpServer();
                // The FTP server is built around the HTTP server instance, and the shared port is
                // read from the HTTP server after creation.
                RemoteAccess2.AppInstance.ftpServer = new ftpserv.FtpServer(RemoteAccess2.AppInstance.httpServer);
                RemoteAccess2.AppInstance.port = RemoteAccess2.AppInstance.httpServer.Port;

                // Subscribed before Start so the first requests already reach the log window.
                RemoteAccess2.AppInstance.httpServer.logChanged += new httpserv.HttpServer.dlgLogChanged(server_logChanged);
                RemoteAccess2.AppInstance.httpServer.IpAuth += new httpserv.HttpServer.dlgIpAuth(RemoteAccess2.AppInstance.server_IpAuth);
                RemoteAccess2.AppInstance.httpServer.Start();
                // The FTP server is started only when isEvalActivated returns true.
                if (Util.Settings.isEvalActivated())
                {
                    RemoteAccess2.AppInstance.ftpServer.Start();
                }
                    
                IsRunning = true;

                // The idle timeout counts from the moment of enabling, not from an older access
                // time.
                RemoteAccess2.AppInstance.LastAccess = DateTime.Now;
               
                mustPreventSleep = Util.Settings.preventSleep;

                if (mustPreventSleep)
                {
                    SetPowerMgmt(true);
                }
            }

        }

        /// <summary>
        /// Rilevazione del tempo di inattività per la gestione del power management
        /// </summary>
        private void runPowerMgmt()
        {

            // Polls every 5 seconds. With sleepTimeout 10 and a last access at minute 0, the first
            // check after minute 10 posts disable; before that, each pass resets the system idle
            // timer so the device stays awake. Until the UI thread runs disable, later passes may
            // post it again, and disable then returns early because the service is no longer
            // running.
            while (powerMgmt!=null)
            {
                lock (this)
                {
                    if (IsRunning)
                    {
                        if (RemoteAccess2.AppInstance.LastAccess.AddMinutes(Util.Settings.sleepTimeout) < DateTime.Now)
                        {
                            // disattiva il ws
                            // It runs on the UI thread without being waited for: this thread holds the
                            // lock, which the UI thread may be waiting for.
                            this.BeginInvoke((noParamDlg)disable);
                        }
                        else
                        {
                            // resetta il counter per lo spegnimento dello schermo
                            Util.DevicePower.SystemIdleTimerReset();
                        }
                    }
                    else
                    {
                        // esce dal loop ed elimina il thread, da ricreare al prossimo lancio
                        powerMgmt = null;
                        break;
                    }
                }

                // aspetta 5 secondi
                System.Threading.Thread.Sleep(5000);

            }
        }

        /// <summary>
        /// Avvia o ferma il thread per la gestione del power management
        /// </summary>
        /// <param name="state"></param>
        private void SetPowerMgmt(Boolean state)
        {
            // Starting only happens when no thread exists. Stopping only clears the field, and the
            // running thread notices at its next loop check.
            if (state)
            {
                // avvia il thread
                if (powerMgmt == null)
                {
                    powerMgmt = new System.Threading.Thread(runPowerMgmt);
                    powerMgmt.IsBackground = true;
                    powerMgmt.Start();
                }
            }
            else
            {
                // ferma il thread
                if (powerMgmt != null)
                {
                    powerMgmt = null;
                }
            }
        }

        /// <summary>
        /// Stoppa il ws
        /// </summary>
        private void disable()
        {
            // Returns early when not running. The log handler is removed before the server
            // references are cleared.
            lock (this)
            {
                if (RemoteAccess2.AppInstance.isRunning == false) return;
                RemoteAccess2.AppInstance.httpServer.Stop();
                RemoteAccess2.AppInstance.ftpServer.Stop();
                RemoteAccess2.AppInstance.httpServer.logChanged -= new httpserv.HttpServer.dlgLogChanged(server_logChanged);
                RemoteAccess2.AppInstance.httpServer = null;
                RemoteAccess2.AppInstance.ftpServer = null;

                IsRunning = false;

                // The power thread was started only when this flag was set at enable.
                if (mustPreventSleep)
                {
                    SetPowerMgmt(false);
                }

            }
        }

        /// <summary>
        /// Rilevazione cambio impostazioni
        /// </summary>
        private void settingsChanged()
        {

            // Reacts only while running and only when the preference flipped; when stopped, the
            // new value is read at the next enable.
            lock (this)
            {
                if (RemoteAccess2.AppInstance.isRunning == true && Util.Settings.preventSleep != mustPreventSleep)
                {
                    mustPreventSleep = Util.Settings.preventSleep;

                    if (mustPreventSleep)
                    {
                        SetPowerMgmt(true);
                    }
                    else
                    {
                        SetPowerMgmt(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// The flag lives in shared AppInstance state. The setter also updates the menu text, the
        /// status text and, through Invoke, the icon and label.
        /// </summary>
        public Boolean IsRunning
        {
            get { return RemoteAccess2.AppInstance.isRunning; }
            set
            {
                RemoteAccess2.AppInstance.isRunning = value;

                if (!value)
                {
                    mnuEnableDisable.Text = httpserv.Languages.getText("enable");
                }
                else
                {
                    mnuEnableDisable.Text = httpserv.Languages.getText("disable");
                }

                if(value)
                {
                    RemoteAccess2.AppInstance.serviceStatus = httpserv.Languages.getText("isenabled");
                }
                else
                {
                    RemoteAccess2.AppInstance.serviceStatus = httpserv.Languages.getText("isdisabled");
                }

                // UI updates are marshalled to the thread that owns the controls.
                this.Invoke((noParamDlg)delegate()
                {
                    refreshUI();
                });
            }
        }

        /// <summary>
        /// The new bitmap is assigned before the old one is disposed, so the PictureBox never holds
        /// a disposed image. Icon files are read from the application path on each call.
        /// </summary>
        private void refreshUI()
        {
            string p=Util.AppPath.getAppPath();
            Image oldImage = pbIcon.Image;

            if (IsRunning)
            {
                pbIcon.Image = new Bitmap(p + "/icon.png");
            }
            else
            {
                pbIcon.Image = new Bitmap(p + "/icondisabled.png");
            }
            if (oldImage != null) oldImage.Dispose();
            lbStatus.Text = RemoteAccess2.AppInstance.serviceStatus;
        }

        /// <summary>
        /// True when the browser has finished its last document and can take new DocumentText.
        /// </summary>
        Boolean helpLoaded = false;
        /// <summary>
        /// Records that a refresh was requested while a document was still loading.
        /// </summary>
        Boolean mustUpdate = false;        

        /// <summary>
        /// When a load is in progress, the request is only flagged and replayed from
        /// wbInfo_DocumentCompleted. Several requests made during one load collapse into one, which
        /// shows the latest htmlStatus.
        /// </summary>
        private void updateHelpText()
        {
            if (helpLoaded)
            {
                helpLoaded = false;
                mustUpdate = false;
                canNavigate = true;
                wbInfo.DocumentText = "<html><head><style type=\"text/css\">" +
                                      "body{font-family:Arial;}" +
                                      " h1{color:#3197C8;font-size:13pt;margin: 0 0 0 0; padding: 0 0 0 0;}" +
                                      " p{text-align:justify;}</style></head><body>" + htmlStatus.Replace("\r\n", "<br/>")
                                        + "<br/><br/><span>" + tMsg.Replace("\r\n", "<br/>") + "</span>" + "</body></html>";
                canNavigate = false;
            }
            else
            {
                mustUpdate = true;
            }
        }

        private void wbInfo_Navigating(Object sender, WebBrowserNavigatingEventArgs e)
        {
            e.Cancel = !canNavigate;
        }

        /// <summary>
        /// Marks the browser idle and runs a deferred update, if any.
        /// </summary>
        private void wbInfo_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            helpLoaded = true;
            if (mustUpdate)
            {
                updateHelpText();
            }
        }

        private void mnuEnableDisable_Click(object sender, EventArgs e)
        {
            if (IsRunning)
            {
                disable();
            }
            else
            {
                enable();
            }
        }

        private void mnuSettings_Click(object sender, EventArgs e)
        {
            SettingsWindowSP frmSW = new SettingsWindowSP();
            frmSW.ShowDialog();
        }

        /// <summary>
        /// Raised from server code; Invoke blocks the calling thread until the UI thread has added
        /// the item.
        /// </summary>
        private void server_logChanged(String s)
        {
            this.Invoke(new txtDelegate(addItemToLog), s);
        }

        /// <summary>
        /// Each line resets LastAccess, so ongoing requests keep the power thread from disabling
        /// the service.
        /// </summary>
        private void addItemToLog(String s)
        {
            RemoteAccess2.AppInstance.LastAccess = DateTime.Now;
            // The oldest entry is removed only when the count exceeds 100 before adding, so the
            // list holds at most 101 items.
            if (logWnd.lbLog.Items.Count > 100) logWnd.lbLog.Items.RemoveAt(0);
            // Tab-separated fields become subitems; the first field is compared as a status code,
            // so "404" and "500" rows are painted red and all others get image 0.
            System.Windows.Forms.ListViewItem itm = new System.Windows.Forms.ListViewItem(s.Split('\t'));
            if (itm.SubItems[0].Text == "500" || itm.SubItems[0].Text == "404")
            {
                itm.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                itm.ImageIndex = 0;
            }
            logWnd.lbLog.Items.Add(itm);
            logWnd.lbLog.Items[logWnd.lbLog.Items.Count - 1].Selected = true;

        }

        private void mnuViewLogs_Click(object sender, EventArgs e)
        {
            // The same LogWindow instance is reused, so entries persist between views.
            logWnd.ShowDialog();
        }

        private void mnuConfigWIFI_Click(object sender, EventArgs e)
        {
            RemoteAccess2.AppInstance.btnConfigWifi_Click(sender, e);
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void mnuPreviewIE_Click(object sender, EventArgs e)
        {
            RemoteAccess2.AppInstance.BtnOpenIE_Click(sender, e);
        }

        private void MainWindowSP_Activated(object sender, EventArgs e)
        {
            // Activated fires again when dialogs close; the frmWelcome and frmUpdate checks keep a
            // second dialog from opening while one is shown.
            if (!isConfigured && frmWelcome == null)
            {
                frmWelcome = new WelcomeSP();
                if (frmWelcome.ShowDialog() != DialogResult.Yes)
                {
                    Application.Exit();
                }

                isConfigured = true;
                frmWelcome = null;
            }
            else
            {
                if (frmUpdate == null)
                {
                    // Checks for updates when more than 6 days have passed, or when the stored
                    // date lies in the future. The date is saved before the dialog opens, so the
                    // next activation does not repeat the check.
                    if (Util.Settings.lastUpdateDate.AddDays(6) < DateTime.Now || Util.Settings.lastUpdateDate > DateTime.Now)
                    {
                        Util.Settings.lastUpdateDate = DateTime.Now;
                        Util.Settings.saveSettings();
                        frmUpdate = new RemoteAccess2.UpdateWindow();
                        frmUpdate.ShowDialog();
                        frmUpdate = null;
                    }
                }
            }
        }

    }
}
