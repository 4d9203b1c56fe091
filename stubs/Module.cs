// STAND-IN for the hardware: not a real DCON digital-I/O module, but a small program that plays one
// on 127.0.0.1 (as through a serial device server). It answers the commands of shared/DESIGN.md from
// its own state. Lines on standard input change what the module senses: "di HHHH", "dip HH".
//   DIOModule <port> <name> <firmware> <address hex> [protocols SC]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn
{
    public class Module
    {
        public int Port;
        private string name;
        private string firmware;
        private string protocols;
        private int address;
        private int typeCode = 0x40;
        private int cc = 0x06;
        private int ff = 0;
        private int delay = 0;
        private int dout, din, latchHigh, latchLow, dip, status;
        private int[] counters = new int[16];
        private bool wdtOn = false;
        private int wdtTenths = 0;
        private DateTime fed = DateTime.Now;
        private TcpListener listener;

        /// <summary>
        /// protocols: "SC" (supported, in use), or null when the module does not report them.
        /// Port 0 takes a free port.
        /// </summary>
        public Module(string name, string firmware, int address, string protocols, int port)
        {
            this.name = name;
            this.firmware = firmware;
            this.address = address;
            this.protocols = protocols;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            Module module = new Module(args[1], args[2], Convert.ToInt32(args[3], 16), args.Length > 4 ? args[4] : null, int.Parse(args[0]));
            Console.WriteLine("Stand-in module " + args[1] + " listening on 127.0.0.1:" + module.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
                module.Input(line);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// "di HHHH" sets the inputs (a rising edge sets the high latch and counts, a falling one
        /// sets the low latch); "dip HH" sets the DIP switch.
        /// </summary>
        public void Input(string line)
        {
            string[] words = line.Trim().Split(' ');
            lock (this)
            {
                int value = Convert.ToInt32(words[1], 16);
                if (words[0] == "di")
                {
                    int rise = value & ~din;
                    latchHigh |= rise;
                    latchLow |= din & ~value;
                    for (int i = 0; i < 16; i++)
                        counters[i] += rise >> i & 1;
                    din = value;
                }
                else if (words[0] == "dip")
                {
                    dip = value;
                }
            }
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Talk(client)) { IsBackground = true }.Start();
            }
        }

        private void Talk(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StringBuilder command = new StringBuilder();
                int c;
                while ((c = stream.ReadByte()) >= 0)
                {
                    if (c != '\r')
                    {
                        command.Append((char)c);
                        continue;
                    }
                    string answer = Answer(command.ToString());
                    command.Clear();
                    if (answer != null)
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(answer + "\r");
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            catch (IOException)
            {
            }
            client.Close();
        }

        private static string Sum(string text)
        {
            int sum = 0;
            foreach (char c in text)
                sum += c;
            return (sum & 0xFF).ToString("X2");
        }

        /// <summary>
        /// The answer to one command (without CR), or null for none. With checksum on, a command
        /// whose checksum is wrong gets no answer.
        /// </summary>
        public string Answer(string command)
        {
            lock (this)
            {
                bool checksum = (ff & 0x40) != 0;
                if (checksum)
                {
                    if (command.Length < 2 || Sum(command.Substring(0, command.Length - 2)) != command.Substring(command.Length - 2))
                        return null;
                    command = command.Substring(0, command.Length - 2);
                }
                string reply = Reply(command);
                return reply == null || !checksum ? reply : reply + Sum(reply);
            }
        }

        private int Hex(string text, int start, int length)
        {
            return Convert.ToInt32(text.Substring(start, length), 16);
        }

        private string Reply(string command)
        {
            // The stub notices an expired watchdog only when the next command arrives, and then
            // clears the outputs; a real module's watchdog runs on its own timer.
            if (wdtOn && (status & 4) == 0 && (DateTime.Now - fed).TotalSeconds * 10 > wdtTenths)
            {
                status |= 4;
                dout = 0;
            }
            if (command == "~**")
            {
                fed = DateTime.Now;
                return null;
            }
            string aa = address.ToString("X2");
            string ok = "!" + aa;
            if (command.Length < 3 || command.Substring(1, 2) != aa)
                return null;
            string key = command[0] + command.Substring(3);
            switch (key)
            {
                case "$M": return ok + name;
                case "$F": return ok + firmware;
                case "$P": return protocols == null ? null : ok + protocols;
                case "$2": return ok + typeCode.ToString("X2") + cc.ToString("X2") + ff.ToString("X2");
                case "$W": return ok + dip.ToString("X2");
                case "$L1": return "!" + latchHigh.ToString("X4");
                case "$L0": return "!" + latchLow.ToString("X4");
                case "$C":
                    latchHigh = latchLow = 0;
                    return ok;
                case "~RD": return ok + delay.ToString("X2");
                case "~0": return ok + status.ToString("X2");
                case "~1":
                    status = 0;
                    fed = DateTime.Now;
                    return ok;
                case "~2": return ok + (wdtOn ? "1" : "0") + wdtTenths.ToString("X2");
                case "@": return ">" + dout.ToString("X4") + ((ff & 0x80) != 0 ? ~din & 0xFFFF : din).ToString("X4");
            }
            try
            {
                if (key.Length == 9 && key[0] == '%')
                {
                    address = Hex(key, 1, 2);
                    typeCode = Hex(key, 3, 2);
                    cc = Hex(key, 5, 2);
                    ff = Hex(key, 7, 2);
                    return "!" + key.Substring(1, 2);
                }
                if (key.Length == 5 && key.StartsWith("~RD"))
                {
                    delay = Hex(key, 3, 2);
                    return ok;
                }
                if (key.Length == 5 && key[0] == '@')
                {
                    if ((status & 4) != 0)
                        return "!";
                    dout = Hex(key, 1, 4);
                    return ">";
                }
                if (key.Length == 2 && key[0] == '#')
                    return ok + counters[Hex(key, 1, 1)].ToString("D5");
                if (key.Length == 3 && key.StartsWith("$C"))
                {
                    counters[Hex(key, 2, 1)] = 0;
                    return ok;
                }
                if (key.Length == 5 && key.StartsWith("~3"))
                {
                    wdtOn = key[2] == '1';
                    wdtTenths = Hex(key, 3, 2);
                    fed = DateTime.Now;
                    return ok;
                }
            }
            catch (FormatException)
            {
            }
            return "?" + aa;
        }
    }
}
