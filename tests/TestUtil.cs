using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DbViewer.Tests
{
    /// <summary>
    /// Shared helpers for the UI tests: everything runs on the test's own thread, with a WinForms
    /// synchronization context so background task completions come back to it while it pumps.
    /// </summary>
    public static class TestUtil
    {
        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dbviewer-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void EnsureUiContext()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public static void Pump(int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Pumps until the condition holds or the time runs out; returns the condition.</summary>
        public static bool PumpUntil(Func<bool> condition, int ms = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        public static DbViewer.Forms.Form1 NewMainForm()
        {
            EnsureUiContext();
            DbViewer.Forms.Form1 form = new DbViewer.Forms.Form1();
            form.Show();
            Pump(100);
            return form;
        }

        /// <summary>
        /// Runs the action while a timer answers every modal dialog or message box that opens with
        /// the given result. Returns the caption and text of each dialog it closed.
        /// </summary>
        public static List<string> AutoAnswer(DialogResult answer, Action action)
        {
            EnsureUiContext();
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in new List<Form>(EnumerateOpenForms()))
                {
                    if (!f.Modal || !f.Visible) continue;
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    seen.Add(f.Text + ": " + (text != null ? text.GetValue(f) : ""));
                    f.DialogResult = answer;
                    f.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        private static IEnumerable<Form> EnumerateOpenForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        /// <summary>A private instance field of a form or control, read by name.</summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Calls a private instance method (an event handler) by name.</summary>
        public static void Call(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>The folder DbViewer.exe and the stand-ins built beside it are in.</summary>
        public static string ProgramDir
        {
            get { return Path.GetDirectoryName(typeof(DbViewer.Forms.Form1).Assembly.Location); }
        }
    }
}
