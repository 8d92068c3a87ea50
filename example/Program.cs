// The library's example: dotnet run --project example -- <port> <analog output 1 value>
using System;
using System.Collections.Generic;
using System.Globalization;
using CommandInterfaceConexIOD;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Expects the port in args[0] and the value for analog output 1 in args[1]; if either is
        /// missing, the array index throws before anything is opened.
        /// </summary>
        public static int Main(string[] args)
        {
            ConexIOD conex = new ConexIOD();
            Console.WriteLine("Devices: " + string.Join(", ", conex.GetDevices()));
            // Nothing else is sent when the port cannot be opened, and the program exits with 1.
            if (conex.OpenInstrument(args[0]) != ConexIOD.SUCCESS)
            {
                Console.WriteLine("Cannot open " + args[0]);
                return 1;
            }
            string errstring;
            // The status codes of these commands are not checked; each call overwrites errstring,
            // so each printed line shows only that command's error text.
            conex.VE(1, out string version, out errstring);
            Console.WriteLine("Version: " + version + errstring);
            // With the invariant culture, "2.5" parses the same under any locale, and text that is
            // not a number throws.
            conex.CA_Set(1, double.Parse(args[1], CultureInfo.InvariantCulture), out errstring);
            conex.CA_Get(1, out double output1, out errstring);
            Console.WriteLine("Analog output 1: " + output1 + errstring);
            conex.RA(1, out double input1, out double input2, out errstring);
            Console.WriteLine("Analog inputs: " + input1 + ", " + input2 + errstring);
            conex.TS(1, out string errors, out string state, out errstring);
            Console.WriteLine("Errors: " + errors + " state: " + state + errstring);
            conex.ZT(1, out List<string> parameters, out errstring);
            Console.WriteLine("Settings: " + string.Join(" ", parameters) + errstring);
            // The result of closing becomes the exit code.
            return conex.CloseInstrument();
        }
    }
}
