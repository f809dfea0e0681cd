/*
 * Starts a pyftpdlib FTP server as a child Python process for the FTP tests and stops it on
 * Dispose. The constructor fills the served folder first, then launches the server on the port
 * FreePort picked. It returns only once that port accepts a TCP connection, so callers can connect
 * straight away.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LControl.Tests
{
    /// <summary>
    /// Debian's pyftpdlib on a free port of 127.0.0.1, serving a folder made for the test.
    /// </summary>
    class FtpServer : IDisposable
    {
        public readonly int Port = FreePort();
        public readonly string Root = Ui.TempDir();
        readonly Process process;

        public FtpServer()
        {
            Directory.CreateDirectory(Path.Combine(Root, "pub", "inner"));
            File.WriteAllText(Path.Combine(Root, "a file.txt"), "hello");
            File.WriteAllBytes(Path.Combine(Root, "pub", "data.bin"), new byte[3000]);
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -d \"" + Root + "\" -u user -P secret")
                { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is redirected, so an empty handler drains it asynchronously; an
            // unread pipe can fill up and stall the child process.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Up to 100 tries, 100 ms apart, give the server about ten seconds to start listening.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", Port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("pyftpdlib did not start");
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused port. The port is read back and then
        /// released so the server can bind it.
        /// </summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
