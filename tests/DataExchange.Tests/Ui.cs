using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Designer.Tests;

namespace DataExchange.Tests
{
    /// <summary>
    /// Acting on the windows the code opens, as a user would.
    /// </summary>
    internal static class Ui
    {
        /// <summary>Runs the message loop until the condition holds (at most 60 s).</summary>
        public static void WaitFor(System.Func<bool> condition)
        {
            for (DateTime end = DateTime.Now.AddSeconds(60); !condition() && DateTime.Now < end; )
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert(condition());
        }

        private static void Assert(bool value)
        {
            Xunit.Assert.True(value);
        }

        /// <summary>Each time a visible window of the type (by name) first opens, lets the user act on it.</summary>
        public static Timer OnWindow(string typeName, System.Action<Form> act)
        {
            HashSet<Form> seen = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == typeName && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    act(form);
                }
            };
            timer.Start();
            return timer;
        }

        public static T Find<T>(Control parent, System.Func<T, bool> match) where T : Control
        {
            return Host.All(parent).OfType<T>().First(match);
        }
    }
}
