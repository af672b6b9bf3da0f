using System;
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
    /// Runs the action once the next modal dialog of that type has opened
    /// </summary>
    public static void whenOpen<T>(Action<T> action) where T : Form
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T && form.Visible)
                {
                    timer.Stop();
                    action((T)form);
                    return;
                }
            }
        };
        timer.Start();
    }
}
