using System;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using FIXCap.Properties;

namespace FIXCap
{
    public partial class MainForm : Form
    {
        PacketCapture pc = new PacketCapture();
        DataDictionary dd = new DataDictionary();
        DataProvider dp = new DataProvider();
        EnvironmentParameters ep = new EnvironmentParameters();
        GlobalFunctions gf = new GlobalFunctions();
        DataTable FIXMessageDisplay;
        string cmdDeviceName;
        string cmdPort;
        /// <summary>
        /// Character code 1 is the FIX field separator (SOH) that divides the tag=value pairs of a
        /// message.
        /// </summary>
        char Delimiter = System.Convert.ToChar(1);

        /// <summary>
        /// A device name from the command line starts capture as soon as the window opens.
        /// </summary>
        public MainForm(string DeviceName, string Port)
        {
            InitializeComponent();
            cmdDeviceName = DeviceName;
            cmdPort = Port;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if (!pc.CheckWinPCap())
            {
                if (MessageBox.Show("The capture driver is not installed. Install it now?", "FIXCap", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    pc.InstallWinPCap();
                }
            }
            else
            {
                // Capture finds its device by description, so a device without one can't be
                // chosen (most devices on Linux).
                foreach (string device in pc.GetDeviceList())
                {
                    if (device != null)
                    {
                        cmbDevice.Items.Add(device);
                    }
                }
            }

            // Saved settings fill the fields first, and a device name from the command line
            // overrides them further down.
            cmbDevice.Text = Settings.Default.DeviceName;
            txtPorts.Text = Settings.Default.PortsToMonitor;

            dd.LoadDataDictionary(ep.getParameter("DataDictionary"));
            FIXMessageDisplay = dp.getFIXMessageDisplay();

            if (ep.getParameter("CydeliaCallbacksActive") == "Y" && ep.getParameter("CallbacksInitiated") == "N")
            {
                // The flag is set to Y before the thread starts, so a later load that reads the
                // same parameters starts no second fetch.
                ep.setParameter("CallbacksInitiated", "Y");
                // getCydeliaMessage waits on the server and tries again when it fails, so it gets a
                // thread of its own.
                Thread messageThread = new Thread(new ThreadStart(showCydeliaMessage));
                // As a background thread, a fetch that is still waiting doesn't keep the process
                // alive after the form closes.
                messageThread.IsBackground = true;
                messageThread.Start();
            }

            if (cmdDeviceName != "")
            {
                cmbDevice.Text = cmdDeviceName;
                txtPorts.Text = cmdPort;
                // This reuses the Start handler, so the command-line values are also saved as
                // settings.
                btnStart_Click(sender, e);
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            Settings.Default.DeviceName = cmbDevice.Text;
            Settings.Default.PortsToMonitor = txtPorts.Text;
            // The settings are saved at each start, so the next load refills the same device and
            // ports.
            Settings.Default.Save();

            pc.StartCapture(this, cmbDevice.Text, txtPorts.Text);
            // Only one of Start and Stop is enabled at a time, and Stop starts disabled in the
            // designer.
            btnStart.Enabled = false;
            btnStop.Enabled = true;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            pc.StopCapture();
            btnStart.Enabled = true;
            btnStop.Enabled = false;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Capture stops before the form goes away, so the worker doesn't call Log on a closed
            // form.
            pc.StopCapture();
        }

        /// <summary>
        /// Called on PacketCapture's worker thread, which reuses FIXMsgInfo for the next message,
        /// so the row is added before this returns.
        /// </summary>
        internal void Log(FIXMessageInfo FIXMsgInfo)
        {
            Invoke((MethodInvoker)delegate
            {
                // The description is built inside the delegate, on the UI thread, and stored back
                // into FIXMsgInfo before the row is made from it.
                FIXMsgInfo.fixMessageDescription = gf.getMessageDescription(FIXMsgInfo.fixMessage, FIXMsgInfo.direction, FIXMessageDisplay);

                // The twelve cells follow lvMessages' column order, so Destination Port is cell 5
                // and Message is cell 11.
                lvMessages.Items.Add(new ListViewItem(new string[] {
                    FIXMsgInfo.direction, FIXMsgInfo.srcIp, FIXMsgInfo.srcPort, FIXMsgInfo.srcHost,
                    FIXMsgInfo.dstIp, FIXMsgInfo.dstPort, FIXMsgInfo.dstHost,
                    FIXMsgInfo.networkSendingTime, FIXMsgInfo.fixSendingTime, FIXMsgInfo.delay,
                    FIXMsgInfo.fixMessageDescription, FIXMsgInfo.fixMessage }));
            });
        }

        private void lvMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            lvFields.Items.Clear();

            if (lvMessages.SelectedItems.Count > 0)
            {
                // For example, a message holding 35=D then 54=1, each followed by SOH, splits into
                // "35=D", "54=1" and a trailing "", which gives two rows.
                foreach (string field in lvMessages.SelectedItems[0].SubItems[colMessage.Index].Text.Split(Delimiter))
                {
                    // The text after the last delimiter is empty and is skipped here.
                    int separator = field.IndexOf("=");
                    // A field with no "=", or one that starts with "=" and so has no tag, gives no
                    // row.
                    if (separator > 0)
                    {
                        string tag = field.Substring(0, separator);
                        string value = field.Substring(separator + 1);
                        lvFields.Items.Add(new ListViewItem(new string[] { tag, dd.GetTagName(tag), value, dd.GetTagValueDescription(tag, value) }));
                    }
                }
            }
        }

        private void showCydeliaMessage()
        {
            CydeliaMessage cm = new CydeliaMessage();
            CydeliaMessage.CydeliaMessageDetails details = cm.getCydeliaMessage();

            // Any other flag, including null after failed tries, leaves the label hidden as the
            // designer set it.
            if (details.active == "Y")
            {
                // BeginInvoke posts the update to the UI thread without making this thread wait.
                BeginInvoke((MethodInvoker)delegate
                {
                    lblCydeliaMessage.Text = details.text;
                    lblCydeliaMessage.Tag = details.url;
                    lblCydeliaMessage.Visible = true;
                });
            }
        }

        private void lblCydeliaMessage_Click(object sender, EventArgs e)
        {
            // The label can only be clicked once showCydeliaMessage has made it visible, and that
            // step also put the url in Tag.
            Process.Start(lblCydeliaMessage.Tag.ToString());
        }
    }
}
