/*
 * Reads 32 packed 32-byte records over the serial port, unpacks each into a row of text fields and
 * saves them as a CSV file. ReadHistory first fills the code-to-text lookup tables and then makes
 * eight 64-register reads. Each read returns 128 bytes holding four records, which DecodeSet
 * unpacks into four consecutive rows of HistoryMatrix, so the eight reads fill rows 0 to 31. The
 * user picks a file only after all eight reads succeed, and WriteInExcel then sorts the rows by
 * start number and writes them. DecodeSet uses the lookup tables, so they must be filled before it
 * runs.
 */
using System;
using System.Text;

#region
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Diagnostics.Eventing.Reader;
using System.Reflection.Emit;
#endregion

namespace RSGD45MM_Monitor_Software
{
    class History
    {
        /// <summary>
        /// Byte offset of the current record inside the 128-byte block; DecodeSet sets it to 0, 32,
        /// 64 and 96 in turn, so its value between calls is not used.
        /// </summary>
        private int offset = 0;

        /// <summary>
        /// DecodeSet fills rows 0 to 31 and columns 0 to 32; the column order must match the
        /// entries of Headings.
        /// </summary>
        private string[,] HistoryMatrix = new string[33, 34];
        /// <summary>
        /// One heading per matrix column, 33 in all; WriteInExcel writes them as the CSV header
        /// row, each followed by a comma.
        /// </summary>
        private string[] Headings = {"Start Number","Frequency","System Voltage","Phase Sequence","Time since last start","Time since last stop","D_A_O_P","Up type","Up position","Ysp(NO)","FLC setting","Ysp(EOR)","Max_ILM_rms_RUP","Max_ILS_rms_RUP","Max_IL3_rms_RUP","HP","tFSR","tFCC","Min_VLx_rms_RUP","Max_ILM_rms_BYP","Max_ILS_rms_BYP","Max_IL3_rms_BYP","Down position","tRDN","DN_type","Max_ILM_rms_RDN","Max_ILS_rms_RDN","Max_IL3_rms_RDN","Tntc(max)","Tvj(max)","Tcu(max)","State","Detail" };
        /// <summary>
        /// Each call refills the lookup tables and reads all eight blocks before it shows the file
        /// dialog; cancelling the dialog leaves the decoded rows in HistoryMatrix unsaved.
        /// </summary>
        public void ReadHistory(SerialPort port, byte Address)
        {
            //"220 V", "400 V", "480 V", "600 V"
            CodeC[0] = "220V";
            CodeC[1] = "400V";
            CodeC[2] = "480V";
            CodeC[3] = "600V";
            //"Positive Phase Sequence", "Negative Phase Sequence"
            CodeD[0] = "Positive Phase Sequence";
            CodeD[1] = "Negative Phase Sequence";
            //"> 0000", "> 0001", "> 0010", "> 0011", "> 0100", "> 0101", "> 0110", "> 0111", "> 1000", "> 1001", "> 1010", "> 1011", "> 1100", "> 1101", "> 1110", "> 1111"
            CodeG[0] = ">0000";
            CodeG[1] = ">0001";
            CodeG[2] = ">0010";
            CodeG[3] = ">0011";
            CodeG[4] = ">0100";
            CodeG[5] = ">0101";
            CodeG[6] = ">0110";
            CodeG[7] = ">0111";
            CodeG[8] = ">1000";
            CodeG[9] = ">1001";
            CodeG[10] = ">1010";
            CodeG[11] = ">1011";
            CodeG[12] = ">1100";
            CodeG[13] = ">1101";
            CodeG[14] = ">1110";
            CodeG[15] = ">1111";
            //"CCRUP", "LCRUP", "LTRUP", "LARUP"
            CodeH[0] = "CCRUP";
            CodeH[1] = "LCRUP";
            CodeH[2] = "LTRUP";
            CodeH[3] = "LARUP";
            //"Position 1", "Position 2", "Position 3", "Position 4", "Position 5", "Position 6", "Position 7"
            CodeI[0] = "Position 1";
            CodeI[1] = "Position 2";
            CodeI[2] = "Position 3";
            CodeI[3] = "Position 4";
            CodeI[4] = "Position 5";
            CodeI[5] = "Position 6";
            CodeI[6] = "Position 7";
            //"Position 1", "Position 2", "Position 3", "Position 4", "Position 5", "Position 6", "Position 7"
            CodeK[1] = "Position 1";
            CodeK[2] = "Position 2";
            CodeK[3] = "Position 3";
            CodeK[4] = "Position 4";
            CodeK[5] = "Position 5";
            CodeK[6] = "Position 6";
            CodeK[7] = "Position 7";
            //"0", "1", "2", "3"
            CodeP[0] = "0";
            CodeP[1] = "1";
            CodeP[2] = "2";
            CodeP[3] = "3";
            //"Position 1", "Position 2", "Position 3", "Position 4", "Position 5", "Position 6", "Position 7"
            CodeW[0] = "Position 1";
            CodeW[1] = "Position 2";
            CodeW[2] = "Position 3";
            CodeW[3] = "Position 4";
            CodeW[4] = "Position 5";
            CodeW[5] = "Position 6";
            CodeW[6] = "Position 7";
            //"CCRUP", "LCRUP", "LTRUP", "LARUP"
            CodeV[0] = "CCRUP";
            CodeV[1] = "LCRUP";
            CodeV[2] = "LTRUP";
            CodeV[3] = "LARUP";
            //"Idle", "Internal Fault", "Short circuit", "Phase sequence", "Synchronisation Loss", "Current unbalance", "Locked rotor", "Dry run", "Over temperature", "Motor overload", "Voltage unbalance", "Spare", "Spare", "Spare", "Spare", "Vcc lost"
            CodeAF[0] = "Idle";
            CodeAF[1] = "Internal Fault";
            CodeAF[2] = "Short circuit";
            CodeAF[3] = "Phase sequence";
            CodeAF[4] = "Synchronisation Loss";
            CodeAF[5] = "Current unbalance";
            CodeAF[6] = "Locked rotor";
            CodeAF[7] = "Dry run";
            CodeAF[8] = "Over temperature";
            CodeAF[9] = "Motor overload";
            CodeAF[10] = "Voltage unbalance";
            CodeAF[11] = "Spare";
            CodeAF[12] = "Spare";
            CodeAF[13] = "Spare";
            CodeAF[14] = "Spare";
            CodeAF[15] = "Vcc lost";

            // Register_LSB i selects the block, so the reads start at registers 0xC000 to 0xC007,
            // 64 registers each; block i fills rows 4i to 4i+3.
            for (byte i = 0; i < 8; i++)
            {
                Read read = new Read();

                // Asking for exactly 64 registers makes ReadRegister return the 128 raw data bytes
                // instead of 16-bit register values.
                int[] RegisterRead = read.ReadRegister(port, Address, 0xC0, i, 0x00, 0x40);
                // A failed read has already been reported by Form1.Error(); nothing is decoded or saved.
                if (RegisterRead.Length == 1)
                {
                    return;
                }

                DecodeSet(4 * i, RegisterRead);
            }
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "CSV(*.csv)|*.csv";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // The file is overwritten, not appended to, and is written in Windows-1252.
                using (StreamWriter sw = new StreamWriter(saveDialog.FileName, false, Encoding.GetEncoding("Windows-1252")))
                {
                    WriteInExcel(sw);
                }
            }
        }

        /// <summary>
        /// Lookup tables from a bit field's value to its text. With 256 slots, any masked byte can
        /// index them, and a slot left unset holds null, which is written as an empty cell.
        /// </summary>
        string[] CodeC = new string[0x100];
        string[] CodeD = new string[0x100];
        string[] CodeG = new string[0x100];
        string[] CodeH = new string[0x100];
        string[] CodeI = new string[0x100];
        string[] CodeK = new string[0x100];
        string[] CodeP = new string[0x100];
        string[] CodeW = new string[0x100];
        string[] CodeV = new string[0x100];
        string[] CodeAF = new string[0x100];
        /// <summary>
        /// Unpacks the four 32-byte records in Set into rows History_Start_Row to
        /// History_Start_Row+3, so Set needs at least 128 byte values. Fields are packed big-endian
        /// across byte boundaries, so most columns join the low bits of one byte to the high bits
        /// of the next.
        /// </summary>
        public void DecodeSet(int History_Start_Row, int[] Set)
        {
            for (int i = 0; i < 4; i++)
            {
                offset = 32 * i;
           
            // 19-bit count from all of byte 0, all of byte 1 and the top 3 bits of byte 2; for
            // example, bytes 0x00, 0x01, 0x40 give 8 + 2 = 10.
            HistoryMatrix[History_Start_Row, 0] = Convert.ToString((Set[2 + offset] >> 5) + (Set[1 + offset] << 3) + (Set[offset] << 11));
            // 8-bit raw value from the low 5 bits of byte 2 and the top 3 bits of byte 3, offset
            // by 423 and integer-divided by 10; for example, raw 77 gives (77 + 423) / 10 = 50.
            HistoryMatrix[History_Start_Row, 1] = Convert.ToString((((Set[2 + offset] & 0b00011111) << 3) + (Set[3 + offset] >> 5) + 423) / 10);
            // Bits 4-3 of byte 3 pick one of four texts, and bit 2 drives the next column.
            HistoryMatrix[History_Start_Row, 2] = CodeC[(Set[3 + offset] & 0b00011000) >> 3];
            HistoryMatrix[History_Start_Row, 3] = CodeD[(Set[3 + offset] & 0b00000100) >> 2];
            // Columns 4 and 5 are 8-bit values that straddle two bytes: the low 2 bits of one byte
            // form the top of the value, and the top 6 bits of the next byte form the bottom.
            HistoryMatrix[History_Start_Row, 4] = Convert.ToString((Set[4 + offset] >> 2) + ((Set[3 + offset] & 0b00000011) << 6));
            HistoryMatrix[History_Start_Row, 5] = Convert.ToString((Set[5 + offset] >> 2) + ((Set[4 + offset] & 0b00000011) << 6));
            // The low 2 bits of byte 5 sit above the top 2 bits of byte 6, giving an index of 0 to
            // 15.
            HistoryMatrix[History_Start_Row, 6] = CodeG[((Set[5 + offset] & 0b00000011) << 2) + (Set[6 + offset] >> 6)];


            // Byte 6 is shared: bits 7-6 end the previous field, and bits 5-4, 3-1 and 0 feed
            // columns 7, 8 and 9.
            HistoryMatrix[History_Start_Row, 7] = CodeH[(Set[6+offset] & 0b00110000) >> 4];
            HistoryMatrix[History_Start_Row, 8] = CodeI[(Set[6 + offset] & 0b00001110) >> 1];
            // 9-bit value made of bit 0 of byte 6 above all of byte 7, range 0 to 511.
            HistoryMatrix[History_Start_Row, 9] = Convert.ToString(((Set[6 + offset] & 0b00000001) << 8) + Set[7 + offset]);

            // Top 3 bits of byte 8; its low 5 bits start the 13-bit value of column 11.
            HistoryMatrix[History_Start_Row, 10] = Convert.ToString(Set[8 + offset] >> 5);
            HistoryMatrix[History_Start_Row, 11] = Convert.ToString(((Set[8 + offset] & 0b00011111) << 8) + Set[9 + offset]);
            HistoryMatrix[History_Start_Row, 12] = Convert.ToString((Set[11 + offset] >> 6) + (Set[10 + offset] << 2));
            // Bytes 10 to 13 hold three 10-bit values and a 2-bit one: this is the low six bits of
            // byte 11 above the top four of byte 12.
            HistoryMatrix[History_Start_Row, 13] = Convert.ToString(((Set[11 + offset] & 0b00111111) << 4) + (Set[12 + offset] >> 4));
            HistoryMatrix[History_Start_Row, 14] = Convert.ToString(((Set[12 + offset] & 0b00001111) << 6) + (Set[13 + offset] >> 2));
            HistoryMatrix[History_Start_Row, 15] = CodeP[Set[13 + offset] & 0b00000011];
            // Bytes 14-15 and 16-17 are 16-bit big-endian values, and bytes 18 to 21 are single
            // bytes.
            HistoryMatrix[History_Start_Row, 16] = Convert.ToString((Set[14 + offset] << 8) + Set[15 + offset]);
            HistoryMatrix[History_Start_Row, 17] = Convert.ToString((Set[16 + offset] << 8) + Set[17 + offset]);
            HistoryMatrix[History_Start_Row, 18] = Convert.ToString(Set[18 + offset]);
            HistoryMatrix[History_Start_Row, 19] = Convert.ToString(Set[19 + offset]);
            HistoryMatrix[History_Start_Row, 20] = Convert.ToString(Set[20 + offset]);
            HistoryMatrix[History_Start_Row, 21] = Convert.ToString(Set[21 + offset]);

            // In byte 22, the top 3 bits pick a text and the low 5 bits head a 13-bit value that
            // continues in byte 23.
            HistoryMatrix[History_Start_Row, 22] = CodeW[(Set[22 + offset] & 0b11100000) >> 5];
            HistoryMatrix[History_Start_Row, 23] = Convert.ToString(((Set[22 + offset] & 0b00011111) << 8) + Set[23 + offset]);

            // Bytes 24 to 27 pack a 2-bit code and three 10-bit values, the same 32 bits as bytes
            // 10 to 13 but with the code first.
            HistoryMatrix[History_Start_Row, 24] = CodeV[(Set[24 + offset] & 0b11000000) >> 6];
            HistoryMatrix[History_Start_Row, 25] = Convert.ToString(((Set[24 + offset] & 0b00111111) << 4) + (Set[25 + offset] >> 4));
            HistoryMatrix[History_Start_Row, 26] = Convert.ToString(((Set[25 + offset] & 0b00001111) << 6) + (Set[26 + offset] >> 2));
            HistoryMatrix[History_Start_Row, 27] = Convert.ToString(((Set[26 + offset] & 0b00000011) << 8) + Set[27 + offset]);
            HistoryMatrix[History_Start_Row, 28] = Convert.ToString(Set[28 + offset]);
            HistoryMatrix[History_Start_Row, 29] = Convert.ToString(Set[29 + offset]);
            HistoryMatrix[History_Start_Row, 30] = Convert.ToString(Set[30 + offset]);

            // Byte 31 splits into nibbles: the high one picks the state text, and the low one is
            // written as a number from 0 to 15.
            HistoryMatrix[History_Start_Row, 31] = CodeAF[(Set[31 + offset] & 0b11110000) >> 4];
            HistoryMatrix[History_Start_Row, 32] = Convert.ToString(Set[31 + offset] & 0b00001111);

            // Moves to the next row for the next record; the parameter is a local copy, so the
            // caller's value does not change.
            History_Start_Row++;
            }
        }

        /// <summary>
        /// Sorts HistoryMatrix in place, so its row order after this call is by start number rather
        /// than by read order. Every cell, the last one included, is followed by a comma.
        /// </summary>
        public void WriteInExcel(StreamWriter sw)
        {

            for (int i = 0; i < Headings.Length; i++)
            {
                sw.Write(Headings[i] + ",");
            }
            sw.WriteLine();

            int j = 0;
            int k = 0;
            int rows = 32;
            int b = 0;
            int width = 33;
            string[] temp = new string[width];

            // Bubble sort on column 0 read as an integer. Each pass walks from row 31 up to row
            // j+1 and swaps neighbours that are out of order, so the smallest remaining start
            // number rises to row j. The strict < keeps equal numbers in read order, and a null
            // cell parses as 0.
            for (j = 0; j < rows-1; j++)
            {
                for (k = rows-1; k > j; k--)
                {
                    if (Convert.ToInt32(HistoryMatrix[k,0]) < Convert.ToInt32(HistoryMatrix[k-1,0]))
                    {
                        // Swaps whole rows, all 33 columns, so each record's fields stay together.
                        for (b = 0; b < width; b++)
                        {
                            temp[b] = HistoryMatrix[k,b];
                            HistoryMatrix[k,b] = HistoryMatrix[k-1,b];
                            HistoryMatrix[k-1,b] = temp[b];
                        }
                    }

                }
            }

            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    sw.Write(HistoryMatrix[row, column] + ",");
                }
                sw.WriteLine();
            }
        }


    }
}
