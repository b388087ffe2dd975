using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DeskMonix.Tests
{
    public class MessageTests
    {
        // An empty connection, which the listener drops, tells when it listens.
        private static bool Listening()
        {
            try
            {
                new TcpClient("127.0.0.1", SocketServer.MESSAGE_PORT).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void MessageToOwnListenerIsKeptAndRaisesTheEvent()
        {
            SocketServer server = new SocketServer(null) { m_strAddress = "127.0.0.1", m_Name = "Tester" };
            MessageServerdSendEventArgs raised = null;
            server.MessageServerdSendEvent += (s, e) => raised = e;
            Thread listener = new Thread(server.ReceiveTcpMessage);
            listener.Start();
            try
            {
                Assert.True(TestSupport.WaitFor(Listening));
                server.SendTcpMessage("127.0.0.1", "你好\n第二行", true);
                Assert.True(TestSupport.WaitFor(() => raised != null));
                Assert.Equal("Tester", raised.Name);
                Assert.Equal("127.0.0.1", raised.Address);
                Assert.True(server.m_bMessage);
                // Sent to itself, it is kept once: when it arrives.
                ChatMessage kept = server.m_lstMessage.Single();
                Assert.Equal(("Tester", "127.0.0.1", "你好\n第二行", true), (kept.Name, kept.Address, kept.Text, kept.Quick));
            }
            finally
            {
                server.StopListener();
            }
            Assert.True(listener.Join(5000));
        }

        [Fact]
        public void SeveralTargetsEachGetASingleMessageAndEmptyTextIsNotSent()
        {
            SocketServer server = new SocketServer(null) { m_strAddress = "127.0.0.2", m_Name = "Tester" };
            int raised = 0;
            server.MessageServerdSendEvent += (s, e) => raised++;
            Thread listener = new Thread(server.ReceiveTcpMessage);
            listener.Start();
            FormQuickMessage form = new FormQuickMessage { m_socket = server };
            try
            {
                Assert.True(TestSupport.WaitFor(Listening));
                form.Show();
                form.SetTargetUsers(new List<User> { new User { Name = "A", Ip = "127.0.0.1" }, new User { Name = "B", Ip = "127.0.0.3" } });
                Button send = TestSupport.Field<Button>(form, "btnSend");
                send.PerformClick();
                Assert.Empty(server.m_lstMessage);
                TestSupport.Field<TextBox>(form, "txtInput").Text = "通知";
                send.PerformClick();
                Assert.True(TestSupport.WaitFor(() => raised == 2));
                Assert.False(server.m_bMessage);
                // Kept when sent (to each target) and when it arrived (from this user).
                Assert.Equal(new[] { "127.0.0.1", "127.0.0.2", "127.0.0.2", "127.0.0.3" }, server.m_lstMessage.Select(m => m.Address).OrderBy(a => a));
                Assert.All(server.m_lstMessage, m => Assert.False(m.Quick));
                Assert.Contains("通知", TestSupport.Field<TextBox>(form, "txtContent").Text);
            }
            finally
            {
                server.StopListener();
                form.Dispose();
            }
            Assert.True(listener.Join(5000));
        }
    }
}
