/*
 * Test bodies go through Run, which runs them on their own STA thread because WinForms controls
 * and modal dialogs need one. Inside that thread, Show hosts a control in a form and Pump lets
 * queued messages run. WhenShown arms a timer before the code that opens a modal form, and the
 * timer then fires inside that form's message loop. The reflection helpers walk from the runtime
 * type down through its base types to reach non-public members. Parallel test runs are turned off,
 * so forms from different tests never meet in Application.OpenForms.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LControl.Tests
{
    /// <summary>
    /// Runs test bodies on an STA thread with a form, and reaches the controls' private parts.
    /// </summary>
    static class Ui
    {
        public static void Run(Action body)
        {
            // The lambda writes the exception here. Reading it only after Join ensures the thread
            // has finished.
            Exception error = null;
            Thread t = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
            });
            // This must be set before Start; it cannot be changed once the thread runs.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            // Wrapping keeps the original exception, with its stack trace, as InnerException.
            if (error != null)
                throw new Exception(error.Message, error);
        }

        public static Form Show(Control c)
        {
            Form f = new Form();
            f.Size = new System.Drawing.Size(700, 450);
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.Show();
            Pump();
            return f;
        }

        public static void Pump()
        {
            // Five passes with 10 ms sleeps, about 50 ms in all, give posted layout and paint
            // messages time to be handled.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Answers the next modal form of type T (a dialog or a message box) once it is shown.
        /// </summary>
        public static void WhenShown<T>(Action<T> answer) where T : Form
        {
            // A WinForms Timer ticks through the creating thread's message loop, so it still fires
            // while ShowDialog blocks. Call this before showing the dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible && f.Modal)
                    {
                        // Stopping first keeps further ticks from re-entering while answer runs or
                        // closes the form.
                        timer.Stop();
                        answer((T)f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Calls a protected or private method, such as a control's OnKeyUp, as the control itself would.
        /// </summary>
        public static object Call(object o, string name, params object[] args)
        {
            // DeclaredOnly on each type in the chain also finds private methods of base classes.
            // Matching uses name and argument count only, so the first overload found, starting
            // from the most derived type, wins.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                        return m.Invoke(o, args);
                }
            }
            throw new MissingMethodException(name);
        }

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                // Without DeclaredOnly, GetField still skips private fields of base classes, which
                // is why the loop walks up the chain.
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        public static string TempDir()
        {
            // The first 8 hex digits of a GUID give a short name that is unlikely to clash.
            // Nothing here deletes the directory.
            string d = Path.Combine(Path.GetTempPath(), "lct" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(d);
            return d;
        }
    }
}
