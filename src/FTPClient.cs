namespace LControl
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// FTP client over a control connection, opening a data connection for each listing in PORT
    /// or PASV mode. Every command sent and every reply received is raised as ShowMsgEvent.
    /// </summary>
    public class FTPClient
    {
        public event ShowMsgDele ShowMsgEvent;

        private TcpClient control;
        private StreamReader reader;
        private FTPDataTransMode _DataTransMode = FTPDataTransMode.Pasv;

        // Unix-style listing line, e.g. "drwxr-xr-x   2 user  group   4096 Dec 14 07:42 a b":
        // group 1 is the type letter, 2 the size and 3 the name, which may hold spaces.
        private static Regex UnixLine = new Regex(@"^([-dl])\S*\s+\d+\s+\S+\s+\S+\s+(\d+)\s+\S+\s+\S+\s+\S+\s(.*)$");

        public FTPDataTransMode DataTransMode
        {
            get
            {
                return this._DataTransMode;
            }
            set
            {
                this._DataTransMode = value;
            }
        }

        /// <summary>
        /// Opens the control connection and logs in. A refused login throws with the server's
        /// reply; an unreachable host throws the socket's error.
        /// </summary>
        public void Connect(string host, int port, string user, string password)
        {
            this.control = new TcpClient(host, port);
            this.reader = new StreamReader(this.control.GetStream(), Encoding.UTF8);
            Expect(ReadReply(), '2');

            string reply = SendCommand("USER " + user);
            if (reply.StartsWith("331"))
            {
                reply = SendCommand("PASS " + password);
            }
            Expect(reply, '2');
        }

        public void CWD(string path)
        {
            Expect(SendCommand("CWD " + path), '2');
        }

        /// <summary>
        /// Lists path, or the working directory when path is "". Lines that are not Unix-style
        /// entries, such as "total 8", and the "." and ".." entries are skipped.
        /// </summary>
        public FTPFileInfoCollections LIST(string path)
        {
            TcpListener listener = null;
            TcpClient data = null;
            try
            {
                if (this._DataTransMode == FTPDataTransMode.Pasv)
                {
                    // "227 Entering Passive Mode (127,0,0,1,195,80)" names 127.0.0.1 port 195*256+80.
                    Match m = Regex.Match(Expect(SendCommand("PASV"), '2'), @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
                    string ip = m.Groups[1].Value + "." + m.Groups[2].Value + "." + m.Groups[3].Value + "." + m.Groups[4].Value;
                    data = new TcpClient(ip, int.Parse(m.Groups[5].Value) * 256 + int.Parse(m.Groups[6].Value));
                }
                else
                {
                    // The server connects back to the address this side of the control connection uses.
                    IPAddress local = ((IPEndPoint) this.control.Client.LocalEndPoint).Address;
                    listener = new TcpListener(local, 0);
                    listener.Start();
                    int dataport = ((IPEndPoint) listener.LocalEndpoint).Port;
                    Expect(SendCommand("PORT " + local.ToString().Replace('.', ',') + "," + (dataport / 256) + "," + (dataport % 256)), '2');
                }

                Expect(SendCommand(path == "" ? "LIST" : "LIST " + path), '1');
                if (listener != null)
                {
                    data = listener.AcceptTcpClient();
                }

                FTPFileInfoCollections list = new FTPFileInfoCollections();
                StreamReader dr = new StreamReader(data.GetStream(), Encoding.UTF8);
                string line;
                while ((line = dr.ReadLine()) != null)
                {
                    Match m = UnixLine.Match(line);
                    if (m.Success && m.Groups[3].Value != "." && m.Groups[3].Value != "..")
                    {
                        list.Add(new FTPFileInfo(m.Groups[3].Value, m.Groups[1].Value == "d", long.Parse(m.Groups[2].Value)));
                    }
                }
                data.Close();
                data = null;
                Expect(ReadReply(), '2');
                return list;
            }
            finally
            {
                if (data != null)
                {
                    data.Close();
                }
                if (listener != null)
                {
                    listener.Stop();
                }
            }
        }

        /// <summary>
        /// Ends the session with QUIT and closes the connection; does nothing when not connected.
        /// </summary>
        public void Close()
        {
            if (this.control != null)
            {
                try
                {
                    SendCommand("QUIT");
                }
                finally
                {
                    this.control.Close();
                    this.control = null;
                }
            }
        }

        private string SendCommand(string command)
        {
            ShowMsg(command);
            byte[] bytes = Encoding.UTF8.GetBytes(command + "\r\n");
            this.control.GetStream().Write(bytes, 0, bytes.Length);
            return ReadReply();
        }

        /// <summary>
        /// Reads one reply. A multi-line reply starts with "123-" and ends at a line starting
        /// with "123 "; all its lines are returned.
        /// </summary>
        private string ReadReply()
        {
            string line = ReadLine();
            string reply = line;
            if (line.Length > 3 && line[3] == '-')
            {
                string end = line.Substring(0, 3) + " ";
                do
                {
                    line = ReadLine();
                    reply += "\r\n" + line;
                }
                while (!line.StartsWith(end));
            }
            ShowMsg(reply);
            return reply;
        }

        private string ReadLine()
        {
            string line = this.reader.ReadLine();
            if (line == null)
            {
                throw new IOException(LControl_Language.strFTP_Closed);
            }
            return line;
        }

        /// <summary>
        /// Throws the reply as the reason unless its code starts with the expected digit.
        /// </summary>
        private static string Expect(string reply, char first)
        {
            if (reply[0] != first)
            {
                throw new Exception(reply);
            }
            return reply;
        }

        private void ShowMsg(string msg)
        {
            if (this.ShowMsgEvent != null)
            {
                this.ShowMsgEvent(this, new ShowMsgEventArgs(msg));
            }
        }
    }
}
