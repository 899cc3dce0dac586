using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace RSGD45MM_Monitor_Software
{
    /// <summary>
    /// The main window: picks the port and the device's address, connects, and starts the
    /// history read.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            numericUpDownAddress.Value = Variables.Address;
        }

        /// <summary>
        /// Called by Read when the device has not answered after five tries.
        /// </summary>
        public void Error()
        {
            labelStatus.Text = "The device did not answer.";
        }

        /// <summary>
        /// Opens the port with the fixed Modbus RTU settings, or closes it while connected.
        /// </summary>
        private void buttonConnect_Click(object sender, EventArgs e)
        {
            if (Variables.Connection)
            {
                Variables.port.Close();
                Variables.Connection = false;
                labelStatus.Text = "Disconnected.";
            }
            else
            {
                Variables.Comport = comboBoxPort.Text;
                Variables.Address = (byte)numericUpDownAddress.Value;
                try
                {
                    Variables.port = new SerialPort(Variables.Comport, 19200, Parity.Even, 8, StopBits.One);
                    Variables.port.Open();
                    Variables.Connection = true;
                    labelStatus.Text = "Connected to " + Variables.Comport + ".";
                }
                catch (Exception ex)
                {
                    labelStatus.Text = "Cannot open port \"" + Variables.Comport + "\": " + ex.Message;
                }
            }
            buttonConnect.Text = Variables.Connection ? "Disconnect" : "Connect";
            buttonReadHistory.Enabled = Variables.Connection;
        }

        private void buttonReadHistory_Click(object sender, EventArgs e)
        {
            new History().ReadHistory(Variables.port, Variables.Address);
        }
    }
}
