// Test harness: every form lives on one UI thread, as in the program; message boxes that a path
// shows are closed by a timer and their texts kept, so no test waits on a dialog.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsApplication2.Tests
{
    static class Ui
    {
        /// <summary>
        /// Runs each queued action in turn on one background STA thread, the same thread every test
        /// form is created on, so control access from a Run body needs no Invoke.
        /// </summary>
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public static readonly List<string> Messages = new List<string>();

        static Ui()
        {
            // The thread starts once, on first use of Ui, and lives for the whole test process.
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    // OpenForms is copied into a list first because closing a form changes the
                    // collection while it is being enumerated.
                    foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
                    {
                        // Only forms whose type has a private instance field msgbox_text are
                        // closed and recorded; the tested window and other forms are left open.
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text == null) continue;
                        Messages.Add((string)text.GetValue(f));
                        f.Close();
                    }
                };
                closer.Start();
                // Timer ticks arrive only while this thread pumps messages, during Pump or a modal
                // dialog's own loop, so a box shown from a body is closed within about 100 ms;
                // while waiting for work the thread blocks and nothing is pumped.
                foreach (Action a in work.GetConsumingEnumerable()) a();
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form f in forms) yield return f;
        }

        /// <summary>Runs a test body on the UI thread with a new window, as Main creates it.</summary>
        public static void Run(Action<Window_LED_Programer> body)
        {
            // Captured so the test thread rethrows the body's exception with its original stack
            // trace.
            ExceptionDispatchInfo error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                Window_LED_Programer w = null;
                try
                {
                    // Messages are cleared here, so they hold only the texts of boxes this Run
                    // closed.
                    Messages.Clear();
                    w = new Window_LED_Programer();
                    w.Show();
                    // Pumping for 100 ms with a condition that never holds lets the window's
                    // startup events run before the body.
                    Pump(() => false, 100);
                    body(w);
                }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                finally
                {
                    if (w != null) w.Close();
                    // Lets the close finish before the next queued test starts.
                    Pump(() => false, 50);
                    done.Set();
                }
            });
            // There is no timeout: a body that never returns blocks the test forever.
            done.Wait();
            if (error != null) error.Throw();
        }

        /// <summary>Pumps messages until the condition holds or the time runs out; says which.</summary>
        public static bool Pump(Func<bool> until, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (until()) return true;
                Thread.Sleep(5);
            }
            // A last check means a condition that turned true at the deadline still counts; with
            // ms of 0, this is the only check.
            return until();
        }

        public static T Get<T>(object o, string name)
        {
            // An unknown name makes GetField return null, which ends in a NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>Clicks a control as a user would (its Click event, whatever its state).</summary>
        public static void Click(Window_LED_Programer w, string control)
        {
            // This raises Click directly on the calling thread, so it must run inside a Run body.
            Call(Get<Control>(w, control), "OnClick", EventArgs.Empty);
        }

        public static string Text(Window_LED_Programer w, string control)
        {
            return Get<Control>(w, control).Text;
        }
    }
}
