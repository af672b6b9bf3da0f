using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Util;

namespace httpserv
{
    public class User
    {
        public String Username;
        public Boolean IsAdmin;
        // hash of the password, "" for an empty password that lets nobody in
        public String PasswordHash;
    }

    /// <summary>
    /// User store of the web and FTP servers, kept in res/users.xml
    /// </summary>
    public class Users
    {
        private static String getFile()
        {
            return AppPath.getAppPath() + "/res/users.xml";
        }

        public static String hash(String password)
        {
            byte[] digest = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(password));
            return BitConverter.ToString(digest).Replace("-", "").ToLower();
        }

        private static XmlElement findUser(XmlDocument doc, String username)
        {
            foreach (XmlElement user in doc.DocumentElement.GetElementsByTagName("user"))
            {
                if (user.GetAttribute("name") == username)
                    return user;
            }
            return null;
        }

        /// <summary>
        /// The stored user of that name, or null
        /// </summary>
        public static User getUser(String username)
        {
            if (!File.Exists(getFile()))
                return null;

            XmlDocument doc = new XmlDocument();
            doc.Load(getFile());
            XmlElement element = findUser(doc, username);
            if (element == null)
                return null;

            User user = new User();
            user.Username = username;
            user.IsAdmin = element.GetAttribute("admin") == "true";
            user.PasswordHash = element.GetAttribute("password");
            return user;
        }

        /// <summary>
        /// Stores the password of a user; the file is created with that user as admin when missing
        /// </summary>
        public static void setPassword(String username, String password)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(getFile()))
            {
                doc.Load(getFile());
            }
            else
            {
                doc.AppendChild(doc.CreateElement("users"));
            }

            XmlElement user = findUser(doc, username);
            if (user == null)
            {
                user = doc.CreateElement("user");
                user.SetAttribute("name", username);
                user.SetAttribute("admin", "true");
                doc.DocumentElement.AppendChild(user);
            }
            user.SetAttribute("password", password == "" ? "" : hash(password));
            doc.Save(getFile());
        }
    }
}
