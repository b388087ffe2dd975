/*
 * Checks the presence side of the program over loopback UDP and the option file. One test opens
 * the main form on a written option file, waits for its own announcement to list the user, then
 * raises a shutdown close and expects every listener thread to end. The other test drives a bare
 * SocketServer's ListenBroadcasts thread with hand-made ONLINE and OFFLINE datagrams and watches
 * the shared static client list. Both tests stop and close the socket in finally blocks because it
 * is static state that later tests reuse.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DeskMonix.Tests
{
    public class PresenceTests
    {
        private static void SendDatagram(string text)
        {
            using (UdpClient client = new UdpClient())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                // Sends to the loopback address on the broadcast port, so the listener in the same
                // process receives the datagram without real broadcasting.
                client.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, SocketServer.BROADCAST_PORT));
            }
        }

        [Fact]
        public void FormMainOpensWithTheOptionFileRead()
        {
            string folder = Path.Combine(Path.GetTempPath(), "deskmonix-record");
            Directory.CreateDirectory(folder);
            // The test expects the duration line of 60 to come back as MAX_VIDEO_DURATION, and the
            // name line to reach the socket's m_Name.
            TestSupport.WriteOption("[NETWORK]\nbroadcast=127.255.255.255\naddress=127.0.0.1\n" +
                "[USER]\nname=Tester\nposition=QA\nDeskCarema=true\n" +
                "[RECORD]\nlocation=" + folder + "\nduration=60\n");
            FormMain form = new FormMain();
            try
            {
                form.Show();
                Assert.True(TestSupport.Field<Button>(form, "btnDialougue").Enabled);
                Assert.Equal(folder, form.m_strSaveVideoPath);
                Assert.Equal(FormMain.MAX_VIDEO_DURATION, form.m_nRecordPeriod);
                Assert.Equal("Tester", FormMain.m_socket.m_Name);
                // Its own announcement comes back on loopback and lists this user.
                ListView users = TestSupport.Field<ListView>(form, "lvwUser");
                Assert.True(TestSupport.WaitFor(() => users.Items.Cast<ListViewItem>().Any(i => i.Text == "Tester" && i.SubItems[1].Text == "QA")));

                // A close that is not the user's, such as shutdown, goes on and ends the listeners.
                typeof(Form).GetMethod("OnFormClosing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form, new object[] { new FormClosingEventArgs(CloseReason.WindowsShutDown, false) });
                foreach (string name in new[] { "m_ListenerClient", "m_ListenerDeskClient", "m_ListenerTCPMessage", "m_ListenerReceive", "m_ListenerMessageReceive" })
                    Assert.False(TestSupport.Field<Thread>(form, name).IsAlive, name);
            }
            finally
            {
                // m_socket is static and outlives the form, so it is stopped and closed before the
                // next test builds its own.
                FormMain.m_socket.StopListener();
                FormMain.m_socket.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void PeerDatagramsAddAndDropThePeer()
        {
            SocketServer server = new SocketServer(null) { m_strAddress = "127.0.0.1" };
            Thread listener = new Thread(server.ListenBroadcasts);
            listener.Start();
            try
            {
                // Gives the listener thread time to bind before the first datagram is sent.
                Thread.Sleep(200);
                // The fields are status, IP, desk flag, position and name; the name keeps its own
                // bar, so "Peer|One" must come through whole, and the 1 must set Desk.
                SendDatagram("ONLINE|127.0.0.9|1|Lab|Peer|One");
                Assert.True(TestSupport.WaitFor(() =>
                {
                    // m_lstClient is static and filled on the listener thread, so reads take the
                    // same lock.
                    lock (SocketServer.m_lstClient)
                        return SocketServer.m_lstClient.Any(u => u.Ip == "127.0.0.9" && u.Name == "Peer|One" && u.Position == "Lab" && u.Desk);
                }));
                SendDatagram("OFFLINE|127.0.0.9|1|Lab|Peer|One");
                Assert.True(TestSupport.WaitFor(() =>
                {
                    lock (SocketServer.m_lstClient)
                        return !SocketServer.m_lstClient.Any(u => u.Ip == "127.0.0.9");
                }));
            }
            finally
            {
                server.StopListener();
                server.Close();
            }
            Assert.True(listener.Join(5000));
        }
    }
}
