using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Drives the program's forms in the tests: pumps their messages, reads their controls and clicks their menus
/// </summary>
public static class FormHelper
{
    /// <summary>
    /// Pumps window messages until the condition holds, at most the given time; fails if it never does
    /// </summary>
    public static void pumpUntil(Func<Boolean> condition, int milliseconds = 5000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        Assert.True(condition());
    }

    public static T get<T>(Object form, String name)
    {
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
    }

    public static void click(Object form, String menu)
    {
        get<MenuItem>(form, menu).PerformClick();
    }

    /// <summary>
    /// Runs the action once the next dialog of that type (and that title, when given) has opened
    /// </summary>
    public static void whenOpen<T>(Action<T> action, String title = null) where T : Form
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T && form.Visible && (title == null || form.Text == title))
                {
                    timer.Stop();
                    action((T)form);
                    return;
                }
            }
        };
        timer.Start();
    }

    /// <summary>
    /// Clicks a control of a form as the user does
    /// </summary>
    public static void clickControl(Form form, String control)
    {
        typeof(Control).GetMethod("InvokeOnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new Object[] { get<Control>(form, control), EventArgs.Empty });
    }

    public static void pressButton(Form box, String text)
    {
        foreach (Control control in box.Controls)
        {
            if (control is Button && control.Text.Replace("&", "") == text)
                ((Button)control).PerformClick();
        }
    }

    /// <summary>
    /// Runs the action with programs on PATH that record what they are asked to open; returns those lines
    /// </summary>
    public static String[] recordLaunches(Action action, int count)
    {
        String dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        foreach (String program in new String[] { "iexplore.exe", "ctlpnl.exe" })
        {
            File.WriteAllText(dir + "/" + program, "#!/bin/sh\necho \"$*\" >> " + dir + "/opened\n");
            Process.Start("chmod", "+x " + dir + "/" + program).WaitForExit();
        }
        String path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
        try
        {
            action();
            pumpUntil(() => File.Exists(dir + "/opened") && File.ReadAllLines(dir + "/opened").Length == count);
            return File.ReadAllLines(dir + "/opened");
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(dir, true);
        }
    }
}
