using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Util;

namespace httpserv
{
    /// <summary>
    /// Texts of the user interface, read from res/lang/&lt;language&gt;.txt (lines key=value)
    /// </summary>
    public class Languages
    {
        private static Dictionary<String, String> texts;
        private static object lockObj = new Object();

        /// <summary>
        /// Text of a key in the UI language, else in English; an unknown key gives the key itself
        /// </summary>
        public static String getText(String key)
        {
            lock (lockObj)
            {
                if (texts == null)
                {
                    texts = new Dictionary<String, String>();
                    String dir = AppPath.getAppPath() + "/res/lang/";
                    String file = dir + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".txt";
                    if (!File.Exists(file))
                        file = dir + "en.txt";

                    foreach (String line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0)
                            texts[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
                String text;
                return texts.TryGetValue(key, out text) ? text : key;
            }
        }
    }
}
