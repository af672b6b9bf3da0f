/*
 * Checks for a newer release when the dialog loads. It downloads the text at Settings.updateUrl,
 * trims it and compares it with the built-in VERSION constant, then shows one of three localized
 * messages in a label that fills the window.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using httpserv;

namespace RemoteAccess2
{
    /// <summary>
    /// Update check: compares the version published at Settings.updateUrl with this one
    /// </summary>
    public class UpdateWindow : Form
    {
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem mnuOK;
        private System.Windows.Forms.Label lbInfo;

        public UpdateWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.lbInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.mnuOK);
            // 
            // mnuOK
            // 
            this.mnuOK.Text = "OK";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
            // 
            // lbInfo
            // 
            this.lbInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbInfo.ForeColor = System.Drawing.Color.Black;
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Text = "*";
            // 
            // UpdateWindow
            // 
            this.BackColor = System.Drawing.Color.FromArgb(241, 247, 250);
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.lbInfo);
            this.Menu = this.mainMenu;
            this.Name = "UpdateWindow";
            this.Text = "Check for updates";
            this.Load += new System.EventHandler(this.UpdateWindow_Load);
            this.ResumeLayout(false);
        }

        private void UpdateWindow_Load(object sender, EventArgs e)
        {
            this.Text = Languages.getText("updatetitle");
            this.mnuOK.Text = Languages.getText("ok");

            try
            {
                // The published document holds the number of the latest version
                WebRequest request = WebRequest.Create(Util.Settings.updateUrl);
                // The request gives up after 10000 ms (ten seconds); a timeout lands in the catch
                // below like any other failure.
                request.Timeout = 10000;
                String latest;
                using (StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    latest = reader.ReadToEnd().Trim();
                }

                // Only exact equality counts as up to date; any other published text is reported
                // as an available version.
                if (latest == Util.Settings.VERSION)
                {
                    lbInfo.Text = Languages.getText("updatenotavailable");
                }
                else
                {
                    // The XX placeholder of the message is replaced by the published text, e.g.
                    // "1.8".
                    lbInfo.Text = Languages.getText("updateavailable").Replace("XX", latest);
                }
            }
            catch (Exception)
            {
                // Any failure, from creating the request to reading the stream, shows the error
                // text instead.
                lbInfo.Text = Languages.getText("updateerror");
            }
        }

        private void mnuOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
