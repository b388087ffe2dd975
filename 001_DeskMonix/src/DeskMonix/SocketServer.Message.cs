using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DeskMonix
{
    /// <summary>
    /// Quick chat and single messages. Each message is one TCP connection carrying the line
    /// "Q|address|name" (S for a single message) and then the text.
    /// </summary>
    public partial class SocketServer
    {
        public const int MESSAGE_PORT = 9070;

        /// <summary>
        /// Every message sent or received; Address is the peer's address.
        /// </summary>
        public List<ChatMessage> m_lstMessage = new List<ChatMessage>();

        private void KeepMessage(string name, string address, string text, bool bQuick)
        {
            lock (m_lstMessage)
                m_lstMessage.Add(new ChatMessage { Name = name, Address = address, Text = text, Quick = bQuick, Time = DateTime.Now });
        }

        /// <summary>
        /// The kept messages with these addresses (only the single messages when bSingleOnly),
        /// oldest first, as the message windows show them.
        /// </summary>
        public string GetConversation(ICollection<string> addresses, bool bSingleOnly)
        {
            StringBuilder text = new StringBuilder();
            lock (m_lstMessage)
            {
                foreach (ChatMessage msg in m_lstMessage.Where(m => addresses.Contains(m.Address) && !(bSingleOnly && m.Quick)))
                    text.Append($"{msg.Name} {msg.Time:HH:mm:ss}\r\n{msg.Text}\r\n\r\n");
            }
            return text.ToString();
        }

        /// <summary>
        /// Sends a quick chat (bQuick) or a single message to address and keeps it. A message to
        /// this user's own address is kept when it arrives.
        /// </summary>
        public void SendTcpMessage(string address, string text, bool bQuick)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Parse(address), MESSAGE_PORT);
                byte[] data = Encoding.UTF8.GetBytes((bQuick ? "Q" : "S") + "|" + m_strAddress + "|" + m_Name + "\n" + text);
                client.GetStream().Write(data, 0, data.Length);
            }
            if (address != m_strAddress)
                KeepMessage(m_Name, address, text, bQuick);
        }

        /// <summary>
        /// Receives the messages, keeps them, sets m_bMessage from their kind and raises
        /// MessageServerdSendEvent with the sender.
        /// </summary>
        public void ReceiveTcpMessage()
        {
            TcpListener listener = OpenListener(() => OpenTcpListener(MESSAGE_PORT), l => l.Stop, "消息");
            if (listener == null)
                return;
            while (!m_bStopped)
            {
                string text;
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                        text = reader.ReadToEnd();
                }
                catch (Exception)
                {
                    // Closed by StopListener, or a broken connection.
                    continue;
                }
                int end = text.IndexOf('\n');
                string[] head = end < 0 ? new string[0] : text.Substring(0, end).Split(new[] { '|' }, 3);
                if (head.Length < 3)
                    continue;
                KeepMessage(head[2], head[1], text.Substring(end + 1), head[0] == "Q");
                m_bMessage = head[0] == "Q";
                MessageServerdSendEvent?.Invoke(this, new MessageServerdSendEventArgs(head[2], head[1]));
            }
        }
    }

    public class ChatMessage
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Text { get; set; }
        public bool Quick { get; set; }
        public DateTime Time { get; set; }
    }
}
