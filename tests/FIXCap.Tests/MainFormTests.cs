/*
 * Runs MainForm end to end with xUnit. Each test first calls Create(). One test captures real
 * loopback TCP traffic on a monitored port, checking order, addresses, times, delay and
 * descriptions. Another checks that a selected row is split into fields. A third points the
 * default web proxy at a local HttpListener to check that failed fetches give up and that a good
 * reply shows as a link. Controls are found by their designer names, and WaitFor polls until rows
 * or text appear.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Xunit;
using static FIXCap.Tests.TestDatabase;

namespace FIXCap.Tests
{
    public class MainFormTests
    {
        static ListView Rows(MainForm form, string name)
        {
            // Find with true also searches nested controls such as pnlTop, and [0] takes the
            // single control with that designer name.
            return (ListView)form.Controls.Find(name, true)[0];
        }

        static string[] Cells(ListViewItem row)
        {
            // The item's own text comes first among the subitems, so each index here matches the
            // column order of the list.
            return row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray();
        }

        [Fact]
        public void CapturesFIXMessagesOnLoopbackWithDelayAndDescription()
        {
            Create();
            // Port 0 lets the system choose free ports. Only the first port is handed to the form,
            // so traffic to the second is never monitored.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            TcpListener otherServer = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            otherServer.Start();
            string port = ((IPEndPoint)server.LocalEndpoint).Port.ToString();
            string otherPort = ((IPEndPoint)otherServer.LocalEndpoint).Port.ToString();

            // As Program starts it with --DeviceName and --Port: capture starts when it opens.
            using (MainForm form = new MainForm("Pseudo-device that captures on all interfaces", port))
            using (TcpClient client = new TcpClient())
            using (TcpClient otherClient = new TcpClient())
            using (TcpClient secondClient = new TcpClient())
            {
                form.Show();
                // Capture stopped and started again lists each message once.
                ((Button)form.Controls.Find("btnStop", true)[0]).PerformClick();
                Thread.Sleep(500);
                ((Button)form.Controls.Find("btnStart", true)[0]).PerformClick();
                client.NoDelay = true;
                client.Connect(IPAddress.Loopback, int.Parse(port));
                // The accepted sockets stay open until the end, so the connections remain up while
                // rows are checked.
                Socket accepted = server.AcceptSocket();
                NetworkStream stream = client.GetStream();
                secondClient.Connect(IPAddress.Loopback, int.Parse(port));
                Socket secondAccepted = server.AcceptSocket();

                // The SendingTime is set 1500 ms in the past, so the listed delay should be at
                // least 1500.
                string sendingTime = DateTime.UtcNow.AddMilliseconds(-1500).ToString("yyyyMMdd-HH:mm:ss.fff");
                byte[] order = Encoding.ASCII.GetBytes(Fix("8=FIX.4.4", "35=D", "49=CLIENT", "56=BROKER", "52=" + sendingTime, "11=ORD1", "55=IBM", "54=1", "38=1500000", "40=2", "44=101.25", "10=000"));
                byte[] cancel = Encoding.ASCII.GetBytes(Fix("8=FIX.4.4", "35=F", "49=CLIENT", "56=BROKER", "52=" + sendingTime, "41=ORD1", "55=IBM", "54=1", "38=1500000", "10=000"));
                // A port that is not monitored is sent to first, and never listed.
                otherClient.Connect(IPAddress.Loopback, int.Parse(otherPort));
                otherClient.GetStream().Write(order, 0, order.Length);
                stream.Write(order, 0, order.Length);
                // The cancel goes over two TCP segments, with a payload of another connection
                // between them. That payload holds two heartbeats, the first with a SendingTime
                // in whole seconds.
                stream.Write(cancel, 0, 30);
                Thread.Sleep(500);
                // Substring(0, 17) keeps "yyyyMMdd-HH:mm:ss" (8 + 1 + 8 characters) and drops
                // ".fff".
                string[] heartbeats = { Fix("8=FIX.4.4", "35=0", "49=BROKER", "52=" + sendingTime.Substring(0, 17), "10=000"), Fix("8=FIX.4.4", "35=0", "49=BROKER", "52=" + sendingTime, "10=000") };
                secondClient.GetStream().Write(Encoding.ASCII.GetBytes(heartbeats[0] + heartbeats[1]), 0, heartbeats[0].Length + heartbeats[1].Length);
                Thread.Sleep(500);
                stream.Write(cancel, 30, cancel.Length - 30);

                ListView messages = Rows(form, "lvMessages");
                // Only rows sent toward the monitored port are kept. Destination Port is cell 5.
                Func<ListViewItem[]> captured = () => messages.Items.Cast<ListViewItem>().Where(row => row.SubItems[5].Text == port).ToArray();
                Assert.True(WaitFor(() => captured().Length >= 4));
                // The cancel is listed only once its second segment arrives, after the heartbeats.
                // The two heartbeats in one payload become two rows.
                Assert.Equal(new[] { Encoding.ASCII.GetString(order), heartbeats[0], heartbeats[1], Encoding.ASCII.GetString(cancel) }, captured().Select(row => row.SubItems[11].Text));
                // A whole-second SendingTime is shown with ".000" added.
                Assert.Equal(sendingTime.Substring(0, 17) + ".000", Cells(captured()[1])[8]);
                Assert.DoesNotContain(messages.Items.Cast<ListViewItem>(), row => row.SubItems[5].Text == otherPort);

                string[] first = Cells(captured()[0]);
                // Cells 1, 2, 4 and 5 hold the source IP, the client's own port, the destination
                // IP and the monitored port.
                Assert.Equal(new[] { "127.0.0.1", ((IPEndPoint)client.Client.LocalEndPoint).Port.ToString(), "127.0.0.1", port }, new[] { first[1], first[2], first[4], first[5] });
                Assert.Equal(sendingTime, first[8]);
                double delay = double.Parse(first[9]);
                // The upper bound leaves room for slow runs.
                Assert.True(delay >= 1500 && delay < 10000, "delay " + delay);
                Assert.EndsWith("NewOrderSingle: BUY 1,500,000 IBM at 101.25, LIMIT order ORD1", first[10]);
                Assert.EndsWith("OrderCancelRequest: cancel order ORD1, BUY 1,500,000 IBM", Cells(captured()[3])[10]);
                accepted.Close();
                secondAccepted.Close();
                form.Close();
            }
            server.Stop();
            otherServer.Stop();
        }

        [Fact]
        public void SelectingARowListsItsFieldsWithNamesAndValueDescriptions()
        {
            Create();
            // With an empty device name no capture starts, so the only row is the one Log adds.
            using (MainForm form = new MainForm("", ""))
            {
                form.Show();
                // The test runs on the form's own thread, so Invoke inside Log runs the delegate
                // directly.
                form.Log(new FIXMessageInfo() { direction = "Inbound", fixMessage = Fix("8=FIX.4.4", "35=D", "54=1", "10=000") });
                Rows(form, "lvMessages").Items[0].Selected = true;
                // This handles the selection's window messages, so SelectedIndexChanged has filled
                // lvFields before it is read.
                Application.DoEvents();

                ListViewItem[] fields = Rows(form, "lvFields").Items.Cast<ListViewItem>().ToArray();
                Assert.Equal(4, fields.Length);
                Assert.Equal(new[] { "35", "MsgType", "D", "NewOrderSingle" }, Cells(fields[1]));
                Assert.Equal(new[] { "54", "Side", "1", "BUY" }, Cells(fields[2]));
                // CheckSum has no value description, so the last cell is empty.
                Assert.Equal(new[] { "10", "CheckSum", "000", "" }, Cells(fields[3]));
            }
        }

        [Fact]
        public void ShowsTheMakersMessageFromItsServerAsALink()
        {
            Create();
            EnvironmentParameters ep = new EnvironmentParameters();
            ep.setParameter("ApplicationName", "FIXCap");
            ep.setParameter("ExecutableVersion", "1000");
            ep.setParameter("CydeliaCallbacksActive", "Y");
            // With CallbacksInitiated at N, the form's Load will start its own fetch thread.
            ep.setParameter("CallbacksInitiated", "N");

            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            // The listener is stopped only to free the port, which HttpListener then takes.
            free.Stop();

            // A proxied request names the maker's host, so only a wildcard prefix takes it.
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // Web requests now go through this listener as a proxy, so a post to the usual server
            // arrives here.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            int requests = 0;
            Thread server = new Thread(() =>
            {
                // Three replies without a url and flag, then the message.
                for (int i = 0; i < 4; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    requests++;
                    NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                    // The first three replies have no "|" parts. The fourth reply holds text, url
                    // and the Y flag.
                    byte[] reply = Encoding.UTF8.GetBytes(i < 3 ? "Closed" : "News for " + form["Application"] + " " + form["Version"] + "|http://messages.example/news|Y");
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
            server.IsBackground = true;
            server.Start();

            // Three failed tries give up with no message.
            CydeliaMessage.CydeliaMessageDetails details = null;
            // The first fetch runs on its own thread with a 30-second limit, because
            // getCydeliaMessage waits between tries.
            Thread caller = new Thread(() => details = new CydeliaMessage().getCydeliaMessage());
            caller.Start();
            Assert.True(caller.Join(30000));
            Assert.Null(details.active);
            // Exactly three requests were used up, which leaves the fourth reply for the form's
            // own fetch.
            Assert.Equal(3, requests);

            using (MainForm form = new MainForm("", ""))
            {
                form.Show();
                ToolStripItem message = ((StatusStrip)form.Controls.Find("statusStrip", true)[0]).Items["lblCydeliaMessage"];
                // The text comes from the ApplicationName and ExecutableVersion parameters, which
                // the server echoes back.
                Assert.True(WaitFor(() => message.Text == "News for FIXCap 1000"));
                Assert.Equal("http://messages.example/news", message.Tag);
                Assert.True(((ToolStripStatusLabel)message).IsLink);
            }
            listener.Stop();
        }
    }
}
