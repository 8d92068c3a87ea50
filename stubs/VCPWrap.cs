// Stand-in for the outside virtual serial port wrapper Pelrevan.Communication.VCP, on
// System.IO.Ports: only the members that ConexIOD calls. 0 is success.
using System;
using System.IO.Ports;
using System.Text;

namespace Pelrevan.Communication.VCP
{
    public class VCPWrap
    {
        private SerialPort m_port = new SerialPort();

        public static string[] GetInstruments()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Opens the port at 8 data bits, no parity and one stop bit. A port that cannot be opened
        /// throws, as ConexIOD catches it.
        /// </summary>
        public int Open(string key, int baudRate)
        {
            m_port = new SerialPort(key, baudRate, Parity.None, 8, StopBits.One);
            m_port.NewLine = "\r\n";
            m_port.ReadTimeout = 1000;
            m_port.Open();
            return 0;
        }

        public int Close()
        {
            m_port.Close();
            return 0;
        }

        /// <summary>
        /// Sends the command and CR LF. A port that is not open gives 1.
        /// </summary>
        public int Write(string command)
        {
            try
            {
                m_port.WriteLine(command);
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Sends the command and appends the one reply line to response. A port that is not open,
        /// or no reply line within the read timeout, gives 1.
        /// </summary>
        public int Query(string command, ref StringBuilder response)
        {
            try
            {
                m_port.WriteLine(command);
                response.Append(m_port.ReadLine());
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }
    }
}
