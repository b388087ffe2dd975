using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// Shows the screen shared at m_Address, scaled to the window, until the window closes or
    /// the sharing ends; the line above the picture says how the connection stands.
    /// </summary>
    public class FormDeskView : Form
    {
        public SocketServer m_socket;
        public string m_Address;

        private readonly Label lblState;
        private readonly PictureBox picDesk;
        private readonly TcpClient m_client = new TcpClient();

        public FormDeskView()
        {
            Text = "查看屏幕";
            ClientSize = new Size(800, 524);
            lblState = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            picDesk = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };
            Controls.Add(picDesk);
            Controls.Add(lblState);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Text = "查看屏幕 - " + m_Address;
            lblState.Text = "正在连接 " + m_Address + " ...";
            new Thread(ReceiveDesk) { IsBackground = true }.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_client.Close();
            base.OnFormClosed(e);
        }

        private void ReceiveDesk()
        {
            try
            {
                m_client.Connect(m_Address, SocketServer.DESK_PORT);
            }
            catch (Exception ex)
            {
                ShowOnForm(() => lblState.Text = "无法连接对方的屏幕共享: " + ex.Message);
                return;
            }
            ShowOnForm(() => lblState.Text = "正在查看 " + m_Address + " 的屏幕");
            try
            {
                BinaryReader reader = new BinaryReader(m_client.GetStream());
                while (true)
                {
                    Image image = Image.FromStream(new MemoryStream(reader.ReadBytes(reader.ReadInt32())));
                    ShowOnForm(() =>
                    {
                        Image old = picDesk.Image;
                        picDesk.Image = image;
                        old?.Dispose();
                    });
                }
            }
            catch (Exception)
            {
                // The sharer stopped (end of the stream), or this window closed the connection.
            }
            ShowOnForm(() => lblState.Text = "对方已停止屏幕共享");
        }

        private void ShowOnForm(Action action)
        {
            try
            {
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // The window is closed.
            }
        }
    }
}
