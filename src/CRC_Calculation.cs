namespace RSGD45MM_Monitor_Software
{
    /// <summary>
    /// Computes the Modbus RTU CRC-16 of a request frame.
    /// </summary>
    class CRC_Calculation
    {
        /// <summary>
        /// CRC-16 over the six bytes of a read request: starts at 0xFFFF and uses the reflected
        /// polynomial 0xA001. The low byte is returned in [0] and sent first, the high byte in [1].
        /// </summary>
        public byte[] CRCcalculation(byte Address, byte Function, byte Register_MSB, byte Register_LSB, byte NumberOfRegisters_MSB, byte NumberOfRegisters_LSB)
        {
            byte[] Frame = { Address, Function, Register_MSB, Register_LSB, NumberOfRegisters_MSB, NumberOfRegisters_LSB };
            int CRC = 0xFFFF;

            foreach (byte Value in Frame)
            {
                CRC ^= Value;
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((CRC & 0x0001) != 0)
                    {
                        CRC = (CRC >> 1) ^ 0xA001;
                    }
                    else
                    {
                        CRC >>= 1;
                    }
                }
            }

            return new byte[] { (byte)(CRC & 0xFF), (byte)(CRC >> 8) };
        }
    }
}
