using System.Windows.Forms;
using RSGD45MM_Monitor_Software;
using Xunit;

public class Form1Tests : DeviceTest
{
    [Fact]
    public void ConnectOpensThePortAndDisconnectClosesIt()
    {
        Connect(Link, 1);
        Assert.True(Variables.Connection);
        Assert.True(Variables.port.IsOpen);
        Assert.Equal(Link, Variables.Comport);
        Assert.Equal("Disconnect", Find<Button>("buttonConnect").Text);
        Assert.True(Find<Button>("buttonReadHistory").Enabled);

        // Clicking again while connected closes the port and disables Read history.
        Find<Button>("buttonConnect").PerformClick();
        Assert.False(Variables.Connection);
        Assert.False(Variables.port.IsOpen);
        Assert.False(Find<Button>("buttonReadHistory").Enabled);

        // Reconnecting with address 2 shows that each connect reads the address from the window
        // anew.
        Connect(Link, 2);
        Assert.True(Variables.port.IsOpen);
        Assert.Equal(2, Variables.Address);
    }

    [Fact]
    public void AnUnknownPortLeavesTheProgramDisconnectedWithTheMessage()
    {
        // No port of that name exists, so Open throws and the form stays disconnected.
        Connect(Link + ".missing", 1);
        Assert.False(Variables.Connection);
        Assert.StartsWith("Cannot open port", Find<Label>("labelStatus").Text);
        Assert.Equal("Connect", Find<Button>("buttonConnect").Text);
    }
}
