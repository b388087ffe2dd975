using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace DeskMonix.Tests
{
    public class TransferTests
    {
        /// <summary>Sends a file to this machine's own listener and gives the sender's states.</summary>
        private static List<int> SendToSelf(bool bAccept, string folder, string file)
        {
            SocketServer server = new SocketServer(null) { m_Name = "Me" };
            List<int> states = new List<int>();
            int index = server.GetTagIndex();
            // Events may fire on the listener thread, so the list is locked; states for other
            // indexes are ignored.
            server.ServerdBoolEvent += (s, e) => { if (e.iIndex == index) lock (states) states.Add(e.iState); };
            // Runs when the receiving side asks where to save; the folder and bAccept decide
            // whether the file lands there.
            server.ServerdSelectPathEvent += (s, e) => { server.m_path = folder; server.m_bSelect = bAccept; };
            Thread listener = new Thread(server.ListenMessage);
            listener.Start();
            try
            {
                Thread.Sleep(200);
                // The listener is stopped as soon as Send returns, so all states must have been
                // reported by then.
                server.Send("127.0.0.1", "Me", file, index);
            }
            finally
            {
                server.StopListener();
            }
            Assert.True(listener.Join(5000));
            return states;
        }

        private static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "deskmonix-transfer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void FileSentToOwnListenerArrivesWhole()
        {
            string source = MakeFolder(), target = MakeFolder();
            string file = Path.Combine(source, "data.bin");
            // Seeded random bytes make the content repeatable, and the whole-array comparison
            // catches a lost or reordered part.
            byte[] data = new byte[300000];
            new Random(3).NextBytes(data);
            File.WriteAllBytes(file, data);
            List<int> states = SendToSelf(true, target, file);
            Assert.Equal(new[] { SocketServer.SENDLOADING, SocketServer.SENDSUCCESS }, states);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(target, "data.bin")));
        }

        [Fact]
        public void RefusedTransferEndsInError()
        {
            string source = MakeFolder(), target = MakeFolder();
            string file = Path.Combine(source, "refused.txt");
            File.WriteAllText(file, "no");
            List<int> states = SendToSelf(false, target, file);
            // Only the last state is pinned, so any states before it may vary.
            Assert.Equal(SocketServer.SENDERR, states.Last());
            Assert.Empty(Directory.GetFiles(target));
        }

        [Fact]
        public void ClosedPortEndsInError()
        {
            string file = Path.Combine(MakeFolder(), "closed.txt");
            File.WriteAllText(file, "x");
            SocketServer server = new SocketServer(null);
            List<int> states = new List<int>();
            server.ServerdBoolEvent += (s, e) => states.Add(e.iState);
            // No listener runs here, so Send is expected to report loading and then an error.
            server.Send("127.0.0.1", "Nobody", file, server.GetTagIndex());
            Assert.Equal(new[] { SocketServer.SENDLOADING, SocketServer.SENDERR }, states);
        }
    }
}
