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
                int factor = 32 * record;
                Set[1 + factor] = 40 - (4 * block + record); // start numbers 40 down to 9
                Set[2 + factor] = 77 >> 3;                    // frequency field 77
                Set[3 + factor] = (77 & 7) << 5 | 0b01 << 3;  // voltage bits 01
                Set[6 + factor] = 7 << 1;                     // up position 7
                Set[31 + factor] = 7 << 4;                    // state nibble 7
            }
            history.DecodeSet(4 * block, Set);
        }
        MemoryStream stream = new MemoryStream();
        using (StreamWriter sw = new StreamWriter(stream))
        {
            history.WriteInExcel(sw);
        }

        string[] lines = Encoding.UTF8.GetString(stream.ToArray()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');
        Assert.Equal(34, header.Length);
        Assert.Equal("Start Number", header[0]);
        Assert.Equal("Detail", header[32]);
        Assert.Equal(33, lines.Length);
        string[] first = lines[1].Split(',');
        Assert.Equal(new[] { "9", "50", "400V" }, first.Take(3));
        Assert.Equal("", first[8]);
        Assert.Equal("Dry run", first[31]);
        Assert.Equal(Enumerable.Range(9, 32).Select(n => n.ToString()), lines.Skip(1).Select(line => line.Split(',')[0]));
    }
}
