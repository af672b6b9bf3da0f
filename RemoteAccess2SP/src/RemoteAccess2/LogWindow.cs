/*
 * Shows the servers' request log as a details list whose five columns follow the order of the
 * tab-separated fields HttpServer.WriteLog produces; the OK menu item closes the dialog.
 */
using System;
using System.Windows.Forms;
using httpserv;

namespace RemoteAccess2
{
    /// <summary>
    /// Request log of the servers: a line per request, filled by MainWindowSP
    /// </summary>
    public class LogWindow : Form
    {
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem mnuOK;
        public System.Windows.Forms.ListView lbLog;

        public LogWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.lbLog = new System.Windows.Forms.ListView();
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
            // lbLog
            // 
            this.lbLog.Columns.Add("Status", 40);
            this.lbLog.Columns.Add("Method", 50);
            this.lbLog.Columns.Add("URL", 150);
            this.lbLog.Columns.Add("User", 60);
            this.lbLog.Columns.Add("IP", 100);
            this.lbLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbLog.FullRowSelect = true;
            this.lbLog.MultiSelect = false;
            this.lbLog.Name = "lbLog";
            this.lbLog.View = System.Windows.Forms.View.Details;
            // 
            // LogWindow
            // 
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.lbLog);
            this.Menu = this.mainMenu;
            this.Name = "LogWindow";
            this.Text = "View logs";
            this.Load += new System.EventHandler(this.LogWindow_Load);
            this.ResumeLayout(false);
        }

        private void LogWindow_Load(object sender, EventArgs e)
        {
            // On Load the designer's English texts are replaced by those of the UI language; an
            // unknown key shows the key itself.
            this.Text = Languages.getText("viewlog");
            this.mnuOK.Text = Languages.getText("ok");
        }

        private void mnuOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
