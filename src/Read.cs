/*
 * Sends one Modbus RTU request with function 0x04 to read a block of registers and returns the
 * data from the reply. The frame holds the address, function, start register, register count and
 * two CRC bytes from CRC_Calculation. The request is re-sent up to five times until exactly the
 * expected number of bytes is waiting; if that never happens, the main form reports an error and a
 * one-element array is returned. Replies to 64-register requests come back as raw bytes, and all
 * other replies as 16-bit register values.
 */
#region
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics.Eventing.Reader;
using System.Reflection.Emit;
#endregion

namespace RSGD45MM_Monitor_Software
{
    class Read
    {
        public int[] ReadRegister(SerialPort port, byte Address, byte Register_MSB, byte Register_LSB, byte NumberOfRegisters_MSB, byte NumberOfRegisters_LSB)
        {
            // Stale bytes are dropped first, because success is judged by BytesToRead matching the
            // expected length exactly.
            port.DiscardOutBuffer();
            port.DiscardInBuffer();

            byte Function = 0x04; // Read Register : 0x04

            CRC_Calculation CRC = new CRC_Calculation();

            byte[] CRCarray = CRC.CRCcalculation(Address, Function, Register_MSB, Register_LSB, NumberOfRegisters_MSB, NumberOfRegisters_LSB);

            byte[] RegisterRead_byte = { Address, Function, Register_MSB, Register_LSB, NumberOfRegisters_MSB, NumberOfRegisters_LSB, CRCarray[0], CRCarray[1] };

            // Reply length is address, function and byte count, then two bytes per register, then
            // two CRC bytes; for example, 64 registers give 133. Only the low count byte is used.
            int Response = 5 + 2 * NumberOfRegisters_LSB;

            int timeswait = 0;

            // The wait after each send grows with the reply size: 233 ms for 64 registers, 57 ms
            // for one register.
            if (Response == 5+2*64)
            {
                timeswait = 100+Response;
            }
            else{
                timeswait = 50+Response;
            }


            int Retries = 0;
            // Sends at most five requests; more bytes than expected also fails the check and
            // causes another send.
            while ((port.BytesToRead != Response) & (Retries < 5))
            {
                port.Write(RegisterRead_byte, 0, 8);
                System.Threading.Thread.Sleep(timeswait);
                Retries++;
            }
            if ((Retries == 5) & (port.BytesToRead != Response))
            {
                Form1 myForm = (Form1)Application.OpenForms["Form1"];
                myForm.Error();
                // A one-element array marks failure, and callers test its length, not its value.
                return new int[] { 9999 };
            }

            int[] RegisterRead_int = new int[Response];

            for (int i = 0; i < Response; i++)
            {
                RegisterRead_int[i] = port.ReadByte();
            }

            // The branch is chosen by size alone: any 64-register read returns bytes 3 to 130, the
            // 128 data bytes without the header or CRC.
            if (Response == 5 + 2 * 64)
            {
                int[] RegisterRead_HistoryType = new int[Response - 5];
                int j = 0;
                int NumberOfResponseToRead = 5 + 2 * (NumberOfRegisters_LSB - 1) ;
                for (int i = 3; i < NumberOfResponseToRead; i += 1)
                {
                    RegisterRead_HistoryType[j] = RegisterRead_int[i];
                    j++;
                }
                return RegisterRead_HistoryType;
            }
            else
            {
                int NumberOfResponseToRead = 5 + 2 * (NumberOfRegisters_LSB - 1);
                int[] RegisterRead_OtherType = new int[NumberOfRegisters_LSB];
                int j = 0;
                // With n registers, i runs from 3 to 2n+1, giving exactly n values; each pair is
                // big-endian, so 0x01 then 0x2C gives 300.
                for (int i = 3; i < NumberOfResponseToRead; i += 2)
                {
                    int rMSB = RegisterRead_int[i];
                    int rLSB = RegisterRead_int[i + 1];

                    RegisterRead_OtherType[j] = (rMSB << 8) | rLSB;
                    j++;
                }
                return RegisterRead_OtherType;
            }
        }
    }
}
