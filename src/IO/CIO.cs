using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using LANNOTRA;

namespace IO
{
    /// <summary>
    /// The line to one module: sends DCON ASCII commands and returns their answers.
    /// </summary>
    public class CIO
    {
        public IOModule module = new IOModule();
        public int useProtocol = 0;
        /// <summary>
        /// -1 when the module does not report its protocols.
        /// </summary>
        public int supportedProtocol = -1;
        public bool isRemote = false;
        /// <summary>
        /// -1 when the module is not in a slot.
        /// </summary>
        public int slotLocate = -1;
        public int ifDebug = 0;
        public bool isOffline = false;

        /// <summary>
        /// Whether the line carries checksums; the module's address is module.address.
        /// </summary>
        public bool checksum = false;
        private Stream line;
        private List<string> serviceCmd = new List<string>();

        /// <summary>
        /// Opens "host:port" over TCP (a serial device server) or a serial port name at baud.
        /// </summary>
        public void Open(string port, int baud)
        {
            int colon = port.LastIndexOf(':');
            if (colon > 0)
            {
                line = new TcpClient(port.Substring(0, colon), int.Parse(port.Substring(colon + 1))).GetStream();
            }
            else
            {
                SerialPort serial = new SerialPort(port, baud);
                serial.Open();
                line = serial.BaseStream;
            }
            line.ReadTimeout = 500;
        }

        /// <summary>
        /// The module address as two hex digits.
        /// </summary>
        public string AA
        {
            get { return module.address.ToString("X2"); }
        }

        private static string Sum(string text)
        {
            int sum = 0;
            foreach (char c in text)
                sum += c;
            return (sum & 0xFF).ToString("X2");
        }

        /// <summary>
        /// Sends one command and returns its answer without checksum, "" for "~**" which has none,
        /// or null when there is no valid answer or it starts with '?'. A failure is raised as
        /// grade 4 for a poll and grade 3 for a user's request.
        /// </summary>
        public string Send(string command, bool poll)
        {
            string answer = null;
            try
            {
                byte[] bytes = Encoding.ASCII.GetBytes(command + (checksum ? Sum(command) : "") + "\r");
                line.Write(bytes, 0, bytes.Length);
                if (command == "~**")
                    return "";
                StringBuilder text = new StringBuilder();
                int c;
                while ((c = line.ReadByte()) != '\r')
                {
                    if (c < 0)
                        throw new IOException("Line closed");
                    text.Append((char)c);
                }
                answer = text.ToString();
                if (checksum)
                {
                    string body = answer.Length < 2 ? "" : answer.Substring(0, answer.Length - 2);
                    answer = answer.Length >= 2 && Sum(body) == answer.Substring(body.Length) ? body : null;
                }
                if (answer != null && answer.StartsWith("?"))
                    answer = null;
            }
            catch (Exception)
            {
                answer = null;
            }
            EventCenter.Config(0, command, answer ?? "no valid answer");
            if (Utility.LogProtocol)
                serviceCmd.Add(DateTime.Now.ToString("HH:mm:ss.fff") + "," + command + "," + answer);
            if (answer == null)
                EventCenter.Config(poll ? 4 : 3, command, "Module " + AA + " gave no valid answer");
            return answer;
        }

        /// <summary>
        /// Writes the recorded commands and answers of module ID as CSV to path\fileName.
        /// </summary>
        public void SaveServiceCmd(string path, string fileName, string ID)
        {
            Directory.CreateDirectory(path);
            List<string> rows = new List<string>();
            rows.Add("Module,Time,Command,Answer");
            foreach (string cmd in serviceCmd)
                rows.Add(ID + "," + cmd);
            File.WriteAllLines(Path.Combine(path, fileName), rows);
        }
    }
}
