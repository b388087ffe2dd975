using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeskMonix
{
    /// <summary>
    /// File transfer over TCP. The sender writes its name, the file name and the length; the
    /// receiver answers 1 (accept) or 0 (refuse); on accept the bytes follow and the receiver
    /// answers 1 once it holds all of them. A request is the requester's address and name.
    /// </summary>
    public partial class SocketServer
    {
        public const int FILE_PORT = 9060;
        public const int REQUEST_PORT = 9061;

        private int m_nTagIndex = 0;

        /// <summary>
        /// A new transfer index for the status rows; safe from any thread.
        /// </summary>
        public int GetTagIndex()
        {
            return Interlocked.Increment(ref m_nTagIndex);
        }

        private void SetState(int index, int state, string message)
        {
            ServerdBoolEvent?.Invoke(this, new ServerdBoolEventArgs(index, state, message));
        }

        public void Send(string strAddress, string strName, string strFile, int index)
        {
            string fileName = Path.GetFileName(strFile);
            SetState(index, SENDLOADING, $"正在发送 {fileName} 给 {strName}");
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(strAddress, FILE_PORT);
                    using (NetworkStream stream = client.GetStream())
                    using (FileStream file = File.OpenRead(strFile))
                    {
                        BinaryWriter writer = new BinaryWriter(stream);
                        BinaryReader reader = new BinaryReader(stream);
                        writer.Write(m_Name);
                        writer.Write(fileName);
                        writer.Write(file.Length);
                        writer.Flush();
                        if (reader.ReadByte() != 1)
                        {
                            SetState(index, SENDERR, $"{strName} 拒绝接收 {fileName}");
                            WriteLog($"{strName} 拒绝接收 {fileName}");
                            return;
                        }
                        file.CopyTo(stream);
                        if (reader.ReadByte() != 1)
                            throw new IOException("对方未收全文件");
                    }
                }
                SetState(index, SENDSUCCESS, $"{fileName} 已发送给 {strName}");
                WriteLog($"{fileName} 已发送给 {strName}");
            }
            catch (Exception ex)
            {
                SetState(index, SENDERR, $"{fileName} 发送给 {strName} 失败");
                WriteLog($"{fileName} 发送给 {strName} 失败: {ex.Message}");
            }
        }

        /// <summary>
        /// Asks the peer at strAddress to send this user a file.
        /// </summary>
        public void SendRequestMessage(string strAddress)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(strAddress, REQUEST_PORT);
                    BinaryWriter writer = new BinaryWriter(client.GetStream());
                    writer.Write(m_strAddress);
                    writer.Write(m_Name);
                    writer.Flush();
                }
                WriteLog($"已向 {strAddress} 请求文件");
            }
            catch (Exception ex)
            {
                WriteLog($"请求文件失败: {ex.Message}");
            }
        }

        /// <summary>
        /// Takes incoming files one at a time: the user picks a folder (ServerdSelectPathEvent)
        /// or refuses.
        /// </summary>
        public void ListenMessage()
        {
            TcpListener listener = OpenListener(() => OpenTcpListener(FILE_PORT), l => l.Stop, "文件");
            if (listener == null)
                return;
            while (!m_bStopped)
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                        Receive(client);
                }
                catch (Exception ex)
                {
                    if (!m_bStopped)
                        WriteLog("接收文件失败: " + ex.Message);
                }
            }
        }

        private void Receive(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            BinaryReader reader = new BinaryReader(stream);
            BinaryWriter writer = new BinaryWriter(stream);
            string strName = reader.ReadString();
            string fileName = Path.GetFileName(reader.ReadString());
            long length = reader.ReadInt64();
            m_bSelect = false;
            ServerdSelectPathEvent?.Invoke(this, new ServerdEventArgs($"{strName} 发送文件 {fileName}"));
            if (!m_bSelect)
            {
                writer.Write((byte)0);
                WriteLog($"已拒绝接收 {strName} 的文件 {fileName}");
                return;
            }
            string strPath = m_path;
            writer.Write((byte)1);
            int index = GetTagIndex();
            SetState(index, SENDLOADING, $"正在接收 {strName} 的文件 {fileName}");
            long received = 0;
            using (FileStream file = File.Create(Path.Combine(strPath, fileName)))
            {
                byte[] buffer = new byte[81920];
                int count;
                while (received < length && (count = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, length - received))) > 0)
                {
                    file.Write(buffer, 0, count);
                    received += count;
                }
            }
            if (received < length)
            {
                SetState(index, SENDERR, $"接收 {strName} 的文件 {fileName} 失败");
                WriteLog($"接收 {strName} 的文件 {fileName} 失败: 只收到 {received}/{length} 字节");
                return;
            }
            writer.Write((byte)1);
            SetState(index, SENDSUCCESS, $"已接收 {strName} 的文件 {fileName}");
            WriteLog($"已接收 {strName} 的文件 {fileName}, 保存在 {strPath}");
        }

        /// <summary>
        /// Takes file requests: ServerdSendEvent asks this user to send the requester a file.
        /// </summary>
        public void ReceiveSendMessage()
        {
            TcpListener listener = OpenListener(() => OpenTcpListener(REQUEST_PORT), l => l.Stop, "请求");
            if (listener == null)
                return;
            while (!m_bStopped)
            {
                try
                {
                    string strAddress, strName;
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        BinaryReader reader = new BinaryReader(client.GetStream());
                        strAddress = reader.ReadString();
                        strName = reader.ReadString();
                    }
                    WriteLog($"{strName}({strAddress}) 请求文件");
                    ServerdSendEvent?.Invoke(this, new ServerdSendEventArgs(strAddress, strName));
                }
                catch (Exception ex)
                {
                    if (!m_bStopped)
                        WriteLog("接收请求失败: " + ex.Message);
                }
            }
        }
    }
}
