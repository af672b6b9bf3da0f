using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Util
{
    /// <summary>
    /// Program settings, kept in res/settings.xml: one element per public static field
    /// </summary>
    public class Settings
    {
        public const String VERSION = "1.7r2";

        public delegate void noParamHandler();
        public static event noParamHandler settingsChanged;

        public static Boolean autoAcceptAll = false;
        public static Boolean autoAcceptWifi = true;
        public static Boolean autoRejectOthers = false;
        public static Boolean autoStart = false;
        public static Boolean enableRegistry = false;
        public static Boolean preventSleep = true;
        public static Boolean enableSleepTimeout = true;
        // minutes without a request before the server disables itself
        public static int sleepTimeout = 10;
        public static DateTime lastUpdateDate = DateTime.MinValue;
        // document with the number of the latest version
        public static String updateUrl = "http://www.author-site.example/WifiRemoteAccess/version.txt";

        private static String getFile()
        {
            return AppPath.getAppPath() + "/res/settings.xml";
        }

        private static FieldInfo[] getFields()
        {
            return Array.FindAll(typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Static), f => !f.IsLiteral);
        }

        /// <summary>
        /// Reads the saved settings; a missing file leaves the current values
        /// </summary>
        public static void loadSettings()
        {
            if (!File.Exists(getFile()))
                return;

            XmlDocument doc = new XmlDocument();
            doc.Load(getFile());
            foreach (FieldInfo f in getFields())
            {
                XmlNode node = doc.DocumentElement[f.Name];
                if (node != null)
                {
                    f.SetValue(null, Convert.ChangeType(node.InnerText, f.FieldType, CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Writes all settings and tells the listeners of settingsChanged
        /// </summary>
        public static void saveSettings()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("settings"));
            foreach (FieldInfo f in getFields())
            {
                XmlElement element = doc.CreateElement(f.Name);
                element.InnerText = Convert.ToString(f.GetValue(null), CultureInfo.InvariantCulture);
                doc.DocumentElement.AppendChild(element);
            }
            doc.Save(getFile());

            if (settingsChanged != null)
                settingsChanged();
        }

        /// <summary>
        /// Evaluation (licence) check of the product. No activation exists in this build, so it
        /// answers false.
        /// </summary>
        public static Boolean isEvalActivated()
        {
            return false;
        }
    }
}
