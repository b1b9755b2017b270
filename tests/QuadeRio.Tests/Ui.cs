using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuadeRio.Tests
{
    /// <summary>
    /// Drives the program's windows from a test: reaches their private members, pumps their messages,
    /// and answers every message box they raise, so that no box is left open.
    /// </summary>
    internal static class Ui
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>The texts of the boxes answered so far, oldest first.</summary>
        public static readonly List<string> Boxes = new List<string>();

        /// <summary>The button text that answers the next boxes (e.g. "Yes", "No", "OK").</summary>
        public static string Answer = "Yes";

        static readonly HashSet<Form> frmSeen = new HashSet<Form>();
        static readonly System.Windows.Forms.Timer tmrAnswer = MakeTimer();

        static System.Windows.Forms.Timer MakeTimer()
        {
            System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer { Interval = 100 };
            tmr.Tick += delegate
            {
                foreach (Form frm in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A folder dialog is taken with the path it was given, once it has had a tick
                    // to show that path.
                    Button btnOk = frm.GetType().Name == "DialogForm" ? Descendants(frm).OfType<Button>().FirstOrDefault(b => b.Text == "OK") : null;
                    if (btnOk != null && !frmSeen.Add(frm))
                        btnOk.PerformClick();
                    if (frm.GetType().Name != "MessageBoxForm")
                        continue;
                    lock (Boxes)
                        Boxes.Add((string)frm.GetType().GetField("msgbox_text", Any).GetValue(frm));
                    Button btn = frm.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Contains(Answer))
                        ?? frm.Controls.OfType<Button>().First();
                    btn.PerformClick();
                }
            };
            return tmr;
        }

        static IEnumerable<Control> Descendants(Control ctl)
        {
            foreach (Control child in ctl.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>Starts answering boxes on this thread, with the given button, and forgets older boxes.</summary>
        public static void Answering(string strAnswer)
        {
            Answer = strAnswer;
            lock (Boxes)
                Boxes.Clear();
            // A timer ticks on the thread that last started it, and tests may run on other threads.
            tmrAnswer.Stop();
            tmrAnswer.Start();
        }

        /// <summary>Pumps this thread's messages until the condition holds; fails after the time is out.</summary>
        public static void WaitFor(Func<bool> condition, int iSeconds = 60)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(iSeconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < dtEnd, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static object Call(object target, string strName, params object[] args)
        {
            try
            {
                return target.GetType().GetMethods(Any).Single(m => m.Name == strName && m.GetParameters().Length == args.Length).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public static T Get<T>(object target, string strName)
        {
            FieldInfo field = target.GetType().GetField(strName, Any);
            if (field != null)
                return (T)field.GetValue(target);
            return (T)target.GetType().GetProperty(strName, Any).GetValue(target);
        }

        public static void Set(object target, string strName, object value)
        {
            FieldInfo field = target.GetType().GetField(strName, Any);
            if (field != null)
                field.SetValue(target, value);
            else
                target.GetType().GetProperty(strName, Any).SetValue(target, value);
        }
    }
}
