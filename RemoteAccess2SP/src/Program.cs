/*
 * Entry point: runs MainWindowSP as the application's main form.
 */
using System;
using System.Windows.Forms;

namespace RemoteAccess2SP
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Application.Run(new MainWindowSP());
        }
    }
}
