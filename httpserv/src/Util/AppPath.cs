using System;
using System.IO;

namespace Util
{
    public class AppPath
    {
        /// <summary>
        /// Folder of the program's assemblies, which holds res/
        /// </summary>
        public static String getAppPath()
        {
            return Path.GetDirectoryName(new Uri(typeof(AppPath).Assembly.CodeBase).LocalPath);
        }
    }
}
