// Stand-in for the I/O controller itself, which is not attached to these machines. It serves the
// controller's line protocol on a pseudo-terminal; OpenInstrument is given the slave's path.
// Run alone, it prints that path on its first line and serves until it is stopped.
// It answers only its own address (1 at start). A set of CA CB CI CO GA GB ID IX IY LF OA OB PX PY
// PW SB stores the text and SA<n> moves the address, both unanswered; <MN>? answers the stored
// value; RA and RC answer the analog outputs looped back, RB the digital outputs; TS the error bits
// and state (properties); TE and TB the last command error; VE its name; ZT every setting. RS puts
// the start values back and RS## changes nothing, both unanswered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace ControllerStandIn
{
    public class ControllerStandIn : IDisposable
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;

        [DllImport("libc")]
        private static extern int posix_openpt(int flags);
        [DllImport("libc")]
        private static extern int grantpt(int fd);
        [DllImport("libc")]
        private static extern int unlockpt(int fd);
        [DllImport("libc")]
        private static extern IntPtr ptsname(int fd);
        [DllImport("libc")]
        private static extern int open(string path, int flags);
        [DllImport("libc")]
        private static extern int close(int fd);
        [DllImport("libc")]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        // The stored settings in the order ZT lists them, with their start values.
        private static readonly string[,] StartValues =
        {
            { "CA", "0" }, { "CB", "0" }, { "CI", "0" }, { "CO", "0" }, { "GA", "1" }, { "GB", "1" },
            { "ID", "STANDIN.IO" }, { "IX", "0" }, { "IY", "0" }, { "LF", "0" }, { "OA", "0" },
            { "OB", "0" }, { "PX", "1" }, { "PY", "1" }, { "PW", "0" }, { "SB", "0" },
        };

        private readonly int m_master;
        private readonly int m_slave;
        private readonly Dictionary<string, string> m_settings = new Dictionary<string, string>();
        private int m_address = 1;
        private bool m_lastUnderstood = true;

        /// <summary>Path of the pseudo-terminal's slave side, such as /dev/pts/3.</summary>
        public string PortName { get; }
        /// <summary>Four hex digits of error bits in the TS reply.</summary>
        public string ErrorBits { get; set; } = "0000";
        /// <summary>Two hex digits of state in the TS reply.</summary>
        public string State { get; set; } = "32";

        public ControllerStandIn()
        {
            Reset();
            m_master = posix_openpt(O_RDWR | O_NOCTTY);
            if (m_master < 0 || grantpt(m_master) != 0 || unlockpt(m_master) != 0)
                throw new InvalidOperationException("No pseudo-terminal");
            PortName = Marshal.PtrToStringAnsi(ptsname(m_master));
            // Our own handle on the slave side keeps the master from reading EIO while no port is open.
            m_slave = open(PortName, O_RDWR | O_NOCTTY);
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main()
        {
            Console.WriteLine(new ControllerStandIn().PortName);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose()
        {
            // Once no slave handle is left, the master's read returns and the serving thread ends.
            close(m_slave);
        }

        private void Reset()
        {
            for (int i = 0; i < StartValues.GetLength(0); i++)
                m_settings[StartValues[i, 0]] = StartValues[i, 1];
        }

        private void Serve()
        {
            byte[] buffer = new byte[256];
            StringBuilder line = new StringBuilder();
            int count;
            while ((count = (int)read(m_master, buffer, buffer.Length)) > 0)
            {
                foreach (char c in Encoding.ASCII.GetString(buffer, 0, count))
                {
                    if (c != '\n')
                    {
                        line.Append(c);
                        continue;
                    }
                    string reply = Answer(line.ToString().Trim());
                    line.Clear();
                    if (reply != null)
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(reply + "\r\n");
                        write(m_master, bytes, bytes.Length);
                    }
                }
            }
            close(m_master);
        }

        /// <summary>
        /// Carries out one command line and gives its reply, or null for none.
        /// </summary>
        private string Answer(string command)
        {
            string digits = new string(command.TakeWhile(char.IsDigit).ToArray());
            if (digits.Length == 0 || int.Parse(digits) != m_address || command.Length < digits.Length + 2)
                return null;
            string mnemonic = command.Substring(digits.Length, 2);
            string value = command.Substring(digits.Length + 2);
            string prefix = m_address + mnemonic;
            if (mnemonic == "TE")
                return prefix + (m_lastUnderstood ? "@" : "A");
            string reply = null;
            m_lastUnderstood = true;
            if (m_settings.ContainsKey(mnemonic) && value == "?")
                reply = prefix + m_settings[mnemonic];
            else if (m_settings.ContainsKey(mnemonic) && value.Length > 0)
                m_settings[mnemonic] = value;
            else if (mnemonic == "SA" && value == "?")
                reply = prefix + m_address;
            else if (mnemonic == "SA" && int.TryParse(value, out int address))
                m_address = address;
            else if ((mnemonic == "RA" || mnemonic == "RC") && value.Length == 0)
                reply = prefix + m_settings["CA"] + "," + m_settings["CB"];
            else if (mnemonic == "RB" && value.Length == 0)
                reply = prefix + m_settings["SB"];
            else if (mnemonic == "TS" && value.Length == 0)
                reply = prefix + ErrorBits + State;
            else if (mnemonic == "TB" && value == "@")
                reply = prefix + value + " No error";
            else if (mnemonic == "TB" && value == "A")
                reply = prefix + value + " Unknown command";
            else if (mnemonic == "VE" && value.Length == 0)
                reply = prefix + "ControllerStandIn 1.0";
            else if (mnemonic == "ZT" && value.Length == 0)
                reply = string.Join(" ", m_settings.Select(s => m_address + s.Key + s.Value));
            else if (mnemonic == "RS" && value.Length == 0)
                Reset();
            else if (mnemonic != "RS" || value != "##")
                m_lastUnderstood = false;
            return reply;
        }
    }
}
