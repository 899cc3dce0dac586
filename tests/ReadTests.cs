using System.Linq;
using System.Windows.Forms;
using RSGD45MM_Monitor_Software;
using Xunit;

public class ReadTests : DeviceTest
{
    [Fact]
    public void HistoryBlocksComeAsBytesAndOtherReadsAsBigEndianValues()
    {
        Connect(Link, 1);
        Read read = new Read();

        Assert.Equal(Memory.Skip(3 * 128).Take(128).Select(b => (int)b), read.ReadRegister(Variables.port, 1, 0xC0, 3, 0x00, 0x40));
        // Two registers of block 1 are expected as big-endian words: bytes 131 and 138 give 33674.
        int[] Values = { Memory[128] << 8 | Memory[129], Memory[130] << 8 | Memory[131] };
        Assert.Equal(Values, read.ReadRegister(Variables.port, 1, 0xC0, 1, 0x00, 0x02));
    }

    [Fact]
    public void AnUnansweredDeviceEndsTheReadWithTheMessage()
    {
        Connect(Link, 9);
        Find<Button>("buttonReadHistory").PerformClick();
        Assert.Equal("The device did not answer.", Find<Label>("labelStatus").Text);

        Find<Label>("labelStatus").Text = "";
        // A direct read at address 9 is expected to return only 9999 and set the message.
        Assert.Equal(new[] { 9999 }, new Read().ReadRegister(Variables.port, 9, 0xC0, 0, 0x00, 0x40));
        Assert.Equal("The device did not answer.", Find<Label>("labelStatus").Text);
    }
}
