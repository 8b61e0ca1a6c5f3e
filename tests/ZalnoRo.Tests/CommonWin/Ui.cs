/*
 * Lets tests act on forms through reflection and the control tree, without a user. Click and Type
 * rely on All, which walks every nested control, and WaitFor pumps the message loop while a
 * condition is polled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ZalnoRo.Tests.CommonWin
{
    /// <summary>Drives the project's forms as a user would: clicks buttons, types keys, waits.</summary>
    static class Ui
    {
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Depth-first: each control is yielded before its children, so Click takes the first
        /// matching visible button in that order.
        /// </summary>
        static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public static void Click(Control parent, string textStart) =>
            All(parent).OfType<Button>().First(b => b.Visible && b.Text.StartsWith(textStart)).PerformClick();

        public static void Type(Control control, string keys)
        {
            // Invoking the protected OnKeyPress raises the control's KeyPress event directly,
            // without focus or the Windows message queue.
            var onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var key in keys)
                onKeyPress.Invoke(control, new object[] { new KeyPressEventArgs(key) });
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more after the loop, so a change during the last sleep
            // still counts.
            return condition();
        }
    }
}
