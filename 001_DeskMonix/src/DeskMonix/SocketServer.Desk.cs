using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// Screen sharing: the desk announcement ("DESK|address|name", UDP), its listener, and the
    /// desk server (TCP) that sends this machine's screen to each viewer as frames: a 4-byte
    /// length, then a JPEG image.
    /// </summary>
    public partial class SocketServer
    {
        public const int DESK_BROADCAST_PORT = 9051;
        public const int DESK_PORT = 9065;
        // Pause between two frames sent to a viewer, in milliseconds.
        private const int DESK_FRAME_INTERVAL = 200;

        private TcpListener m_deskListener;
        private readonly List<TcpClient> m_lstDeskViewer = new List<TcpClient>();

        /// <summary>
        /// Takes the desk announcements of peers and raises ServerdDeskEvent with the sharer's
        /// address; this user's own announcement is skipped.
        /// </summary>
        public void ListenBroadcastsDesk()
        {
            UdpClient listener = OpenListener(() => OpenUdpListener(DESK_BROADCAST_PORT), l => l.Close, "屏幕共享");
            if (listener == null)
                return;
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            while (!m_bStopped)
            {
                string[] parts;
                try
                {
                    parts = Encoding.UTF8.GetString(listener.Receive(ref remote)).Split(new[] { '|' }, 3);
                }
                catch (Exception)
                {
                    // Closed by StopListener, or a bad datagram.
                    continue;
                }
                if (parts.Length < 3 || parts[0] != "DESK" || parts[1] == m_strAddress)
                    continue;
                WriteLog($"{parts[2]}({parts[1]}) 开启了屏幕共享");
                ServerdDeskEvent?.Invoke(this, new ServerdSendEventArgs(parts[1], parts[2]));
            }
        }

        /// <summary>
        /// Starts the desk server, marks this user as sharing and announces it to the peers.
        /// </summary>
        public void StartDesk()
        {
            TcpListener listener = OpenTcpListener(DESK_PORT);
            lock (m_lstDeskViewer)
                m_deskListener = listener;
            if (!AddListener(CloseDesk))
                return;
            new Thread(() => AcceptDesk(listener)) { IsBackground = true }.Start();
            m_bDesk = true;
            Broadcast(true);
            byte[] data = Encoding.UTF8.GetBytes("DESK|" + m_strAddress + "|" + m_Name);
            m_udpSend.Send(data, data.Length, new IPEndPoint(IPAddress.Parse(m_strBroadcast), DESK_BROADCAST_PORT));
        }

        /// <summary>
        /// Stops the desk server, which ends every viewer's connection, and announces "not sharing".
        /// </summary>
        public void StopDesk()
        {
            CloseDesk();
            m_bDesk = false;
            Broadcast(true);
        }

        private void CloseDesk()
        {
            lock (m_lstDeskViewer)
            {
                m_deskListener?.Stop();
                m_deskListener = null;
                foreach (TcpClient client in m_lstDeskViewer)
                    client.Close();
                m_lstDeskViewer.Clear();
            }
        }

        private void AcceptDesk(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // Sharing stopped.
                    return;
                }
                lock (m_lstDeskViewer)
                {
                    if (m_deskListener != listener)
                    {
                        client.Close();
                        return;
                    }
                    m_lstDeskViewer.Add(client);
                }
                new Thread(() => SendDeskFrames(client)) { IsBackground = true }.Start();
            }
        }

        private void SendDeskFrames(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    byte[] frame = CaptureDesk();
                    stream.Write(BitConverter.GetBytes(frame.Length), 0, 4);
                    stream.Write(frame, 0, frame.Length);
                    Thread.Sleep(DESK_FRAME_INTERVAL);
                }
            }
            catch (Exception)
            {
                // The viewer left, or sharing stopped and closed the connection.
            }
            lock (m_lstDeskViewer)
                m_lstDeskViewer.Remove(client);
            client.Close();
        }

        private static byte[] CaptureDesk()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
