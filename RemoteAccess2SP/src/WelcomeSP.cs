/*
 * First-run form that asks the user to choose a password, with localized text shown as an HTML
 * page. OK accepts the password only if it has at least four characters, sets it and returns Yes;
 * Exit returns Cancel.
 */
using System;
using System.Windows.Forms;
using RemoteAccess2;
using httpserv;

namespace RemoteAccess2SP
{
    public partial class WelcomeSP : Form
    {
        public WelcomeSP()
        {
            InitializeComponent();
        }

        private void mnuOK_Click(object sender, EventArgs e)
        {
            // For example, a 3-character entry shows the too-short message and keeps the form
            // open, while a 4-character entry is accepted.
            if (tbPassword.Text.Length >= 4)
            {
                SettingsWindow.changePassword(tbPassword.Text);
                this.DialogResult = DialogResult.Yes;
            }
            else
            {
                MessageBox.Show(Languages.getText("passwordtooshortmsg"), Languages.getText("passwordtooshort"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void WelcomeSP_Load(object sender, EventArgs e)
        {
            this.mnuExit.Text = Languages.getText("exit");
            this.mnuOK.Text = Languages.getText("ok");

            // Replaces the two-character sequence backslash-n in the translation with an HTML line
            // break.
            String welcomeInfo = Languages.getText("welcomeinfo").Replace("\\n", "<br/>");
            String welcomeMsg1 = Languages.getText("welcomemsg1");
            String welcomeMsg2 = Languages.getText("welcomemsg2");
            String welcomeTitle = Languages.getText("welcometitle").Replace("\\n", "<br/>");

            lbTypePassword.Text = welcomeMsg2;
            
            // The localized strings are inserted without escaping, so any markup they contain is
            // rendered.
            wbInfo.DocumentText = "<html><head><style type=\"text/css\">body{font-family:Arial;} h1{color:#3197C8;font-size:13pt;margin: 0 0 0 0; padding: 0 0 0 0;} p{text-align:justify;}</style></head><body><h1>" + welcomeTitle + "</h1><hr style=\"color:#3197C8;\"/>" + welcomeMsg1 + "<br/><br/><span style=\"color:black;\">" + welcomeInfo + "</span></body></html>";
        }
        
        private void wbInfo_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {

        }
    }
}
