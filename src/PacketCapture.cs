using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SharpPcap;
using SharpPcap.LibPcap;
using PacketDotNet;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;
using System.Data;
using System.IO;

namespace FIXCap
{
    class PacketCapture
    {
        /// <summary>
        /// Refilled from CaptureDeviceList.Instance by each method that needs the list.
        /// </summary>
        CaptureDeviceList devices;
        ICaptureDevice device;
        RawCapture e;
        /// <summary>
        /// Set by StartCapture and StopCapture and read by the background loop on each pass.
        /// </summary>
        bool BackgroundThreadStop;
        System.Threading.Thread backgroundThread;
        /// <summary>
        /// Ports kept as strings and compared with the packet's port numbers turned to text.
        /// </summary>
        string[] MonitorPorts;
        MainForm MainForm;
        GlobalFunctions gf = new GlobalFunctions();

        string Delimiter = System.Convert.ToChar(1).ToString();
        /// <summary>
        /// Keeps the unfinished end of the last payload of each connection, by source and
        /// destination address and port, so a message split over several TCP segments can be
        /// joined back together.
        /// </summary>
        Dictionary<string, string> PrevFIXMessage = new Dictionary<string, string>();
        /// <summary>
        /// Filled by StartCapture. A packet whose source address equals it is logged as Outbound.
        /// </summary>
        string MyIPAddress = "";
        /// <summary>
        /// Static, so these are shared by all instances. The capture callback adds to PacketQueue
        /// and the background thread swaps it out, both only while holding QueueLock.
        /// </summary>
        private static Object QueueLock = new Object();
        private static List<RawCapture> PacketQueue = new List<RawCapture>();

        public PacketCapture()
        {

        }

        /// <summary>
        /// Any exception while getting the device list is taken as the capture driver being
        /// unavailable, and gives false.
        /// </summary>
        internal bool CheckWinPCap()
        {
            try
            {
                devices = CaptureDeviceList.Instance;
                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Writes the installer from an embedded resource into the current directory, replacing an
        /// older copy, then starts it without waiting for it to finish. Failures to delete, write
        /// or start it are ignored.
        /// </summary>
        internal void InstallWinPCap()
        {
            string WinpcapInstaller = "WinPcap_4_1_3.exe";

            if (File.Exists(WinpcapInstaller))
            {
                try
                {
                    // Delete WinPcap installer from current directory if it exists
                    File.Delete(WinpcapInstaller);
                }
                catch { }
            }

            try
            {
                // Get WinPcap installer from current application and write it to a file
                byte[] installer = FIXCap.Properties.Resources.WinPcap_4_1_3;
                File.WriteAllBytes(WinpcapInstaller, installer);

                // Invoke the WinPcap installer (shouldn't need any parameters)
                Process.Start(WinpcapInstaller);
            }
            catch { }
        }

        /// <summary>
        /// Returns device descriptions in list order. StartCapture picks its device by the same
        /// description, and the first match wins when two are equal.
        /// </summary>
        internal string[] GetDeviceList()
        {
            devices = CaptureDeviceList.Instance;
            string[] strDevices = new string[devices.Count];

            for (int i = 0; i < devices.Count; i++)
            {
                strDevices[i] = devices[i].Description;
            }

            return strDevices;
        }

        /// <summary>
        /// The background thread starts before the handler is attached and capture begins, so the
        /// consumer is already running when packets arrive.
        /// </summary>
        internal void StartCapture(MainForm MainForm, string DeviceName, string PortsToMonitor)
        {
            BackgroundThreadStop = false;
            MyIPAddress = gf.GetLocalIPAddress();

            this.MainForm = MainForm;
            devices = CaptureDeviceList.Instance;

            foreach (ICaptureDevice dev in devices)
            {
                if (DeviceName == dev.Description)
                {
                    device = dev;
                    break;
                }
            }

            // '9876, 9877' becomes ['9876','9877']; an empty setting becomes one empty string.
            MonitorPorts = PortsToMonitor.Replace(" ", "").Split(',');

            backgroundThread = new System.Threading.Thread(BackgroundThread);
            backgroundThread.Start();

            device.OnPacketArrival += new PacketArrivalEventHandler(Device_OnPacketArrival);
            device.Open();

            // The pcap filter keeps only IPv4 TCP packets, so other traffic is dropped before the
            // callback.
            string filter = "ip and tcp";

            device.Filter = filter;
            device.StartCapture();
        }

        /// <summary>
        /// Runs on the capture library's thread. It only queues the packet under the lock and
        /// leaves all parsing to the background thread.
        /// </summary>
        private void Device_OnPacketArrival(object sender, SharpPcap.PacketCapture e)
        {
            lock (QueueLock)
            {
                PacketQueue.Add(e.GetPacket());
            }
        }

        /// <summary>
        /// Polls every 250 ms while the queue is empty. Otherwise it swaps the list for a new one
        /// under the lock. The callback can then keep adding while the taken batch is processed
        /// without the lock.
        /// </summary>
        private void BackgroundThread()
        {
            while (!BackgroundThreadStop)
            {
                bool isEmpty = true;
                lock (QueueLock) { if (PacketQueue.Count != 0) { isEmpty = false; } }

                if (isEmpty)
                {
                    System.Threading.Thread.Sleep(250);
                }
                else
                {
                    List<RawCapture> tmpQueue;
                    lock (QueueLock)
                    {
                        tmpQueue = PacketQueue;
                        PacketQueue = new List<RawCapture>();
                    }

                    foreach (RawCapture e in tmpQueue)
                    {
                        // An exception anywhere in one packet's handling is caught below. Only the
                        // rest of that packet is skipped, and the loop goes on.
                        try
                        {
                            PacketDotNet.Packet p = PacketDotNet.Packet.ParsePacket(e.LinkLayerType, e.Data);
                            TcpPacket Tcppak = p.Extract<PacketDotNet.TcpPacket>();
                            IPPacket ippak = p.Extract<IPPacket>();

                            // Extract returns null when the packet lacks that layer, and such
                            // packets are passed over.
                            if (Tcppak != null && ippak != null)
                            {
                                string SourceAddress = ippak.SourceAddress.ToString();
                                string DestinationAddress = ippak.DestinationAddress.ToString();
                                string SrcPort = Tcppak.SourcePort.ToString();
                                string DestPort = Tcppak.DestinationPort.ToString();

                                // An empty setting gives a single empty entry, which matches every
                                // port.
                                if (MonitorPorts[0] == "" || MonitorPorts.Contains(SrcPort) || MonitorPorts.Contains(DestPort))
                                {
                                    // ASCII decoding gives one character per payload byte, so
                                    // string positions match byte positions.
                                    string Message = System.Text.Encoding.ASCII.GetString(Tcppak.PayloadData);
                                    // Leftover bytes from the connection's earlier payloads
                                    // come first, so a message begun in an earlier segment is
                                    // finished here.
                                    string Connection = SourceAddress + ":" + SrcPort + ">" + DestinationAddress + ":" + DestPort;
                                    string PrevMessage;
                                    // With no stored text PrevMessage is null, and concatenating
                                    // null yields just the new payload.
                                    PrevFIXMessage.TryGetValue(Connection, out PrevMessage);
                                    Message = PrevMessage + Message;

                                    // When the joined text fails this test, nothing is stored. The
                                    // connection keeps its old leftover, and this payload's text
                                    // is not kept.
                                    if (gf.IsFIXMessage(Message))
                                    {
                                        // One object is filled per payload. For each message found
                                        // in it, the message, times and delay are overwritten
                                        // before it is logged again.
                                        FIXMessageInfo FIXMsgInfo = new FIXMessageInfo();

                                        if (SourceAddress == MyIPAddress)
                                        {
                                            FIXMsgInfo.direction = "Outbound";
                                        }
                                        else
                                        {
                                            FIXMsgInfo.direction = "Inbound";
                                        }

                                        FIXMsgInfo.srcIp = SourceAddress;
                                        FIXMsgInfo.dstIp = DestinationAddress;
                                        FIXMsgInfo.srcPort = SrcPort;
                                        FIXMsgInfo.dstPort = DestPort;
                                        DateTime networkTime = e.Timeval.Date;
                                        FIXMsgInfo.networkSendingTime = networkTime.ToString("yyyyMMdd-HH:mm:ss.fff");

                                        while (gf.IsFullMessage(Message))
                                        {
                                            string FIXMessageIdentifier = "8=FIX";
                                            string Checksum = Delimiter + "10=";
                                            int FIXMsgStart = Message.IndexOf(FIXMessageIdentifier);
                                            // Moves past delimiter+'10=', then to the delimiter
                                            // after the checksum value, plus 1, so the closing
                                            // delimiter is part of the message.
                                            // '...<SOH>10=123<SOH>' is cut up to and including its
                                            // last SOH.
                                            int FIXMsgEnd = Message.IndexOf(Checksum, FIXMsgStart) + Checksum.Length;
                                            FIXMsgEnd = Message.IndexOf(Delimiter, FIXMsgEnd) + 1;
                                            string FIXMessage = Message.Substring(FIXMsgStart, FIXMsgEnd - FIXMsgStart);

                                            FIXMsgInfo.fixMessage = FIXMessage;

                                            // Replace removes every identical copy of the message
                                            // text, and any text before '8=FIX' stays in the
                                            // buffer. Storing the remainder now means a throw
                                            // below won't process this message a second time.
                                            Message = Message.Replace(FIXMessage, "");
                                            PrevFIXMessage[Connection] = Message;

                                            // Tag 52 is taken with or without milliseconds. Any
                                            // other form throws, and the rest of this payload waits
                                            // in the buffer for the next one.
                                            DateTime fixTime = DateTime.ParseExact(gf.GetTagValue("52", FIXMessage), new string[] { "yyyyMMdd-HH:mm:ss.fff", "yyyyMMdd-HH:mm:ss" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                                            FIXMsgInfo.fixSendingTime = fixTime.ToString("yyyyMMdd-HH:mm:ss.fff");

                                            // Calculate the delay
                                            TimeSpan ts = networkTime - fixTime;
                                            double dblDelay = ts.TotalMilliseconds;

                                            FIXMsgInfo.delay = dblDelay.ToString();

                                            // Log the message
                                            if (this.MainForm != null)
                                            {
                                                string srcHost = SourceAddress;
                                                string dstHost = DestinationAddress;

                                                // Reverse lookups run for each message on this
                                                // thread. When one fails, that host field is left
                                                // unchanged.
                                                try { srcHost = Dns.GetHostEntry(IPAddress.Parse(SourceAddress)).HostName; FIXMsgInfo.srcHost = srcHost; } catch { }
                                                try { dstHost = Dns.GetHostEntry(IPAddress.Parse(DestinationAddress)).HostName; FIXMsgInfo.dstHost = dstHost; } catch { }

                                                this.MainForm.Log(FIXMsgInfo);
                                            }
                                        }

                                        // Whatever follows the last whole message, such as a
                                        // message still missing its checksum field, is kept for
                                        // the connection's next payload.
                                        PrevFIXMessage[Connection] = Message;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The loop sees the flag at its next check, after the current batch or within one 250 ms
        /// sleep. The thread is not waited for, and errors from stopping or closing the device are
        /// ignored.
        /// </summary>
        internal void StopCapture()
        {
            BackgroundThreadStop = true;

            try
            {
                device.StopCapture();
                device.Close();
            }
            catch { }
        }
    }

    /// <summary>
    /// Holds one message with its FIX sending time, capture time and delay, set by the constructor
    /// and changeable through the properties.
    /// </summary>
    class PacketInformation
    {
        private string pvMessage;
        private DateTime pvFIXSendingTime;
        private DateTime pvNetworkTime;
        private double pvDelay;

        public PacketInformation(DateTime NetworkTime, string Message, DateTime SendingTime, double SendingDelay)
        {
            pvNetworkTime = NetworkTime;
            pvMessage = Message;
            pvFIXSendingTime = SendingTime;
            pvDelay = SendingDelay;
        }

        public string Message
        {
            get { return pvMessage; }
            set { pvMessage = value; }
        }

        public DateTime FIXSendingTime
        {
            get { return pvFIXSendingTime; }
            set { pvFIXSendingTime = value; }
        }

        public DateTime NetworkTime
        {
            get { return pvNetworkTime; }
            set { pvNetworkTime = value; }
        }

        public double SendingDelay
        {
            get { return pvDelay; }
            set { pvDelay = value; }
        }
    }
}
