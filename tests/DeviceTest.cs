using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using RSGD45MM_Monitor_Software;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the device stand-in of stubs/ on a temporary link, with a memory whose byte k is
/// (7 * k + 3) mod 256, and shows the main window; both are stopped after each test.
/// </summary>
public abstract class DeviceTest : IDisposable
{
    protected readonly byte[] Memory = new byte[1024];
    protected readonly string Link;
    protected readonly Form1 Form = new Form1();
    private readonly Process Device;

    protected DeviceTest()
    {
        for (int k = 0; k < Memory.Length; k++)
        {
            Memory[k] = (byte)(7 * k + 3);
        }
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "history.bin"), Memory);
        Link = Path.Combine(folder, "ttySoftStarter");
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "stubs", "softstarter.py")))
        {
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        }
        string arguments = "\"" + Path.Combine(root, "stubs", "softstarter.py") + "\" \"" + Link + "\" \"" + Path.Combine(folder, "history.bin") + "\"";
        Device = Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false });
        for (int wait = 0; wait < 100 && !File.Exists(Link); wait++)
        {
            Thread.Sleep(50);
        }
        Form.Show();
    }

    protected T Find<T>(string name) where T : Control
    {
        return (T)Form.Controls.Find(name, true)[0];
    }

    /// <summary>
    /// Types the port name and the address into the window and presses Connect.
    /// </summary>
    protected void Connect(string portName, byte address)
    {
        Find<ComboBox>("comboBoxPort").Text = portName;
        Find<NumericUpDown>("numericUpDownAddress").Value = address;
        Find<Button>("buttonConnect").PerformClick();
    }

    public void Dispose()
    {
        if (Variables.Connection)
        {
            Variables.port.Close();
            Variables.Connection = false;
        }
        Form.Dispose();
        Device.Kill();
        Device.WaitForExit();
    }
}
