using System;
using System.Windows.Forms;

namespace LControlDemo
{
    static class Program
    {
        /// <summary>
        /// LControlDemo [FOLDER [HOST PORT USER PASSWORD [PASV|PORT]]]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args));
        }
    }
}
