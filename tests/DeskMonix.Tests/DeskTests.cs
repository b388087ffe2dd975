using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DeskMonix.Tests
{
    public class DeskTests
    {
        private static string StateOf(FormDeskView view) => TestSupport.Field<Label>(view, "lblState").Text;

        [Fact]
        public void ViewerOfOwnDeskServerShowsTheScreenUntilSharingStops()
        {
            TestSupport.WriteOption("[NETWORK]\nbroadcast=127.255.255.255\naddress=127.0.0.1\n[USER]\nname=Sharer\n");
            SocketServer server = new SocketServer(null) { m_strAddress = "127.0.0.1", m_Name = "Sharer" };
            server.SetBroadCastOption();
            FormDeskShare share = new FormDeskShare { m_socket = server };
            FormDeskView view = new FormDeskView { m_socket = server, m_Address = "127.0.0.1" };
            string started = null;
            share.ServerStartClicked += s => started = s;
            try
            {
                share.Show();
                TestSupport.Field<Button>(share, "btnStart").PerformClick();
                Assert.Equal("127.0.0.1", started);
                Assert.True(server.m_bDesk);
                view.Show();
                PictureBox picture = TestSupport.Field<PictureBox>(view, "picDesk");
                Assert.True(TestSupport.WaitFor(() => picture.Image != null));
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, picture.Image.Size);
                TestSupport.Field<Button>(share, "btnStop").PerformClick();
                Assert.False(server.m_bDesk);
                Assert.True(TestSupport.WaitFor(() => StateOf(view) == "对方已停止屏幕共享"));
            }
            finally
            {
                view.Close();
                share.Close();
                server.StopListener();
                server.Close();
            }
        }

        [Fact]
        public void ViewerSaysSoWhenNoDeskServerAnswers()
        {
            FormDeskView view = new FormDeskView { m_Address = "127.0.0.1" };
            try
            {
                view.Show();
                Assert.True(TestSupport.WaitFor(() => StateOf(view).StartsWith("无法连接对方的屏幕共享")));
            }
            finally
            {
                view.Close();
            }
        }

        [Fact]
        public void PeerDeskAnnouncementRaisesTheEventButOwnDoesNot()
        {
            SocketServer server = new SocketServer(null) { m_strAddress = "127.0.0.1" };
            string address = null;
            server.ServerdDeskEvent += (s, e) => address = address ?? e.Address;
            Thread listener = new Thread(server.ListenBroadcastsDesk);
            listener.Start();
            try
            {
                Thread.Sleep(200);
                using (UdpClient client = new UdpClient())
                {
                    foreach (string text in new[] { "DESK|127.0.0.1|Me", "DESK|127.0.0.7|Peer" })
                    {
                        byte[] data = Encoding.UTF8.GetBytes(text);
                        client.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, SocketServer.DESK_BROADCAST_PORT));
                    }
                }
                Assert.True(TestSupport.WaitFor(() => address != null));
                Assert.Equal("127.0.0.7", address);
            }
            finally
            {
                server.StopListener();
            }
            Assert.True(listener.Join(5000));
        }
    }
}
