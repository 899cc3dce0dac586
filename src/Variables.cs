/*
 * Holds static state shared across the application: a serial port, Form1 size and position values,
 * two connection flags, a port name, an address byte defaulting to 0x01, and openform.
 */
using System.IO.Ports;

namespace RSGD45MM_Monitor_Software
{
    class Variables
    {
        public static SerialPort port;
        public static int form1Width = 0;
        public static int form1Height = 0;
        public static int form1PosX = 0;
        public static int form1PosY = 0;
        public static bool Connection = false;
        public static bool Disconnect = false;
        public static string Comport = "";
        public static byte Address = 0x01;
        public static int openform = 0;
    }
}
