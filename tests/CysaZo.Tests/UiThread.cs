using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share one WinForms thread, the process environment (XDG_CONFIG_HOME,
// CYSAZO_STUB_LOG) and the serial event pump: they run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CysaZo.Tests
{
    /// <summary>
    /// One WinForms thread for all tests: the program's forms are created and driven there, as
    /// in the program, where everything runs on the thread of Application.Run.
    /// </summary>
    public static class UiThread
    {
        private static readonly Control marshal;

        static UiThread()
        {
            Control c = null;
            var ready = new ManualResetEvent(false);
            var t = new Thread(() =>
            {
                c = new Control();
                c.CreateControl();
                Dialogs.Start();
                ready.Set();
                Application.Run();
            }) { IsBackground = true, Name = "UI" };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            ready.WaitOne();
            marshal = c;
        }

        public static T Run<T>(Func<T> f)
        {
            return (T)marshal.Invoke(f);
        }

        public static void Run(Action a)
        {
            marshal.Invoke(a);
        }

        /// <summary>Pumps the UI thread's messages until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                if (Run(condition))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return Run(condition);
        }
    }

    /// <summary>
    /// Answers the program's modal dialogs from the UI thread (a timer runs in their message
    /// loops too). A message box gets the answer of the first rule whose text matches, else OK
    /// (or Yes); every message box text is kept in Seen.
    /// </summary>
    public static class Dialogs
    {
        public static readonly List<string> Seen = new List<string>();
        private static readonly List<KeyValuePair<string, DialogResult>> rules = new List<KeyValuePair<string, DialogResult>>();
        /// <summary>Other forms: a handler that returns true when it dealt with the form.</summary>
        public static Func<Form, bool> OnForm;

        internal static void Start()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) => Tick();
            timer.Start();
        }

        public static void Answer(string textPart, DialogResult result)
        {
            lock (rules)
            {
                rules.Insert(0, new KeyValuePair<string, DialogResult>(textPart, result));
            }
        }

        public static bool SawText(string part)
        {
            lock (Seen)
            {
                return Seen.Exists(t => t.Contains(part));
            }
        }

        private static void Tick()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (fi != null)
                {
                    string text = f.Text + ": " + fi.GetValue(f);
                    lock (Seen)
                    {
                        Seen.Add(text);
                    }
                    DialogResult answer = DialogResult.OK;
                    lock (rules)
                    {
                        foreach (var r in rules)
                        {
                            if (text.Contains(r.Key))
                            {
                                answer = r.Value;
                                break;
                            }
                        }
                    }
                    f.DialogResult = answer;
                    f.Close();
                    return;
                }
                if (f.Modal && OnForm != null && OnForm(f))
                {
                    return;
                }
            }
        }
    }

    /// <summary>Reads and writes the program's private members.</summary>
    public static class Priv
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            FieldInfo f = t.GetField(name, All);
            if (f != null)
            {
                return (T)f.GetValue(o);
            }
            return (T)t.GetProperty(name, All).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            Type t = o.GetType();
            FieldInfo f = t.GetField(name, All);
            if (f != null)
            {
                f.SetValue(o, value);
                return;
            }
            t.GetProperty(name, All).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, All).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }

    /// <summary>
    /// SerialHost's pump, started once for the test process, raises DataReceived for the serial
    /// ports of the open forms, as the launcher does for the program (a second pump would raise
    /// every event twice).
    /// </summary>
    public static class SerialPump
    {
        private static readonly Lazy<bool> started = new Lazy<bool>(() =>
        {
            new SerialHost.SerialEventPump().Start();
            return true;
        });

        public static void Start()
        {
            _ = started.Value;
        }
    }
}
