using System;
using System.Drawing;
using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// Starts and stops sharing this machine's screen; closing the window stops it too.
    /// </summary>
    public class FormDeskShare : Form
    {
        public SocketServer m_socket;
        public event Action<string> ServerStartClicked;

        private readonly Label lblState;
        private readonly Button btnStart;
        private readonly Button btnStop;

        public FormDeskShare()
        {
            Text = "屏幕共享";
            ClientSize = new Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            lblState = new Label { Text = "未开启屏幕共享", Location = new Point(20, 18), AutoSize = true };
            btnStart = new Button { Text = "开始共享", Location = new Point(20, 55), Size = new Size(110, 32) };
            btnStop = new Button { Text = "停止共享", Location = new Point(165, 55), Size = new Size(110, 32), Enabled = false };
            btnStart.Click += btnStart_Click;
            btnStop.Click += btnStop_Click;
            Controls.AddRange(new Control[] { lblState, btnStart, btnStop });
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                m_socket.StartDesk();
            }
            catch (Exception ex)
            {
                MessageBox.Show("屏幕共享启动失败: " + ex.Message);
                return;
            }
            lblState.Text = "正在共享屏幕";
            btnStart.Enabled = false;
            btnStop.Enabled = true;
            ServerStartClicked?.Invoke(m_socket.m_strAddress);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            m_socket.StopDesk();
            lblState.Text = "未开启屏幕共享";
            btnStart.Enabled = true;
            btnStop.Enabled = false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (btnStop.Enabled)
                m_socket.StopDesk();
            base.OnFormClosed(e);
        }
    }
}
