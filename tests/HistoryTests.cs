/*
 * Builds 32 synthetic history records, decodes them in eight blocks of four with
 * History.DecodeSet, then checks the CSV from WriteInExcel: a header and one row per record,
 * sorted ascending by start number although decoded in descending order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using RSGD45MM_Monitor_Software;
using Xunit;

public class HistoryTests : DeviceTest
{
    [Fact]
    public void DecodedRecordsAreWrittenSortedByStartNumberUnderTheHeader()
    {
        Connect(Link, 1);
        History history = new History();
        // The device does not answer at address 9: ReadHistory fills its tables and returns.
        history.ReadHistory(Variables.port, 9);

        for (int block = 0; block < 8; block++)
        {
            int[] Set = new int[128];
            for (int record = 0; record < 4; record++)
            {
                int offset = 32 * record;
                int start = 2319 - 9 * (4 * block + record);  // start numbers 2319 down to 2040
                /// <summary>
                /// Start number is split over three bytes: bits 11 and up in byte 0, bits 10 to 3
                /// in byte 1, low three bits atop byte 2; 2040 gives 0, 255 and 0.
                /// </summary>
                Set[offset] = start >> 11;
                Set[1 + offset] = (start >> 3) & 0xFF;
                Set[2 + offset] = (start & 7) << 5 | 77 >> 3;  // frequency field 77
                Set[3 + offset] = (77 & 7) << 5 | 0b01 << 3;   // voltage bits 01
                Set[6 + offset] = 7 << 1 | 1;                  // up position 7, Ysp(NO) 256 + byte 7
                int[] Fields = { 200, 0b010_00011, 200, 100, 0b01_000011, 0b1011_0101, 0b111111_10, 1, 44, 2, 3 };
                Array.Copy(Fields, 0, Set, 7 + offset, Fields.Length);
                Set[31 + offset] = 7 << 4;                     // state nibble 7
            }
            history.DecodeSet(4 * block, Set);
        }
        MemoryStream stream = new MemoryStream();
        // Disposing the writer flushes it into the stream, and ToArray still reads a closed
        // MemoryStream.
        using (StreamWriter sw = new StreamWriter(stream))
        {
            history.WriteInExcel(sw);
        }

        // RemoveEmptyEntries drops any empty piece, such as after a trailing newline.
        string[] lines = Encoding.UTF8.GetString(stream.ToArray()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');
        Assert.Equal(34, header.Length);
        Assert.Equal("Start Number", header[0]);
        Assert.Equal("Detail", header[32]);
        Assert.Equal(33, lines.Length);
        string[] first = lines[1].Split(',');
        // 2040 was decoded last (block 7, record 3: 2319 - 9 * 31), so this row shows sorting.
        Assert.Equal(new[] { "2040", "50", "400V" }, first.Take(3));
        Assert.Equal("", first[8]);
        // Ysp(NO), FLC setting, Ysp(EOR), the three RUP currents, HP, tFSR and tFCC.
        Assert.Equal(new[] { "456", "2", "968", "401", "59", "383", "2", "300", "515" }, first.Skip(9).Take(9));
        Assert.Equal("Dry run", first[31]);
        // Start numbers must step by 9 from 2040 to 2319, each record once.
        Assert.Equal(Enumerable.Range(0, 32).Select(n => (2040 + 9 * n).ToString()), lines.Skip(1).Select(line => line.Split(',')[0]));
    }
}
