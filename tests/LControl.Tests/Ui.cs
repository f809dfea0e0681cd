using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace LControl.Tests
{
    /// <summary>
    /// Runs test bodies on an STA thread with a form, and reaches the controls' private parts.
    /// </summary>
    static class Ui
    {
        public static void Run(Action body)
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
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
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        public static string TempDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "lct" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(d);
            return d;
        }
    }
}
