/*
 * Checks CRCcalculation against two read requests with known CRCs; each expected pair holds the
 * low byte first.
 */
using RSGD45MM_Monitor_Software;
using Xunit;

public class CRC_CalculationTests
{
    [Fact]
    public void KnownModbusRequestsGiveTheirCRC()
    {
        CRC_Calculation CRC = new CRC_Calculation();
        Assert.Equal(new byte[] { 0x31, 0xCA }, CRC.CRCcalculation(0x01, 0x04, 0x00, 0x00, 0x00, 0x01));
        Assert.Equal(new byte[] { 0xCD, 0xFA }, CRC.CRCcalculation(0x01, 0x04, 0xC0, 0x00, 0x00, 0x40));
    }
}
