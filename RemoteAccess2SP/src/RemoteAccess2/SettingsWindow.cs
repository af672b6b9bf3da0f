using System;
using httpserv;

namespace RemoteAccess2
{
    public class SettingsWindow
    {
        /// <summary>
        /// Stores the admin password of the web and FTP servers; an empty text stores an empty password
        /// </summary>
        public static void changePassword(String password)
        {
            Users.setPassword("admin", password);
        }
    }
}
