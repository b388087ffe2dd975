using System;
using System.Drawing;
using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// A single message: what m_strName sent, with a box to answer m_strAddress.
    /// </summary>
    public class FormSingleMessage : Form
    {
        public SocketServer m_socket;
        public string m_strName;
        public string m_strAddress;

        private readonly TextBox txtContent = new TextBox { Location = new Point(10, 10), Size = new Size(400, 200), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly TextBox txtAnswer = new TextBox { Location = new Point(10, 220), Size = new Size(310, 60), Multiline = true };
        private readonly Button btnAnswer = new Button { Location = new Point(330, 220), Size = new Size(80, 60), Text = "回复" };

        public FormSingleMessage()
        {
            ClientSize = new Size(420, 290);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Controls.AddRange(new Control[] { txtContent, txtAnswer, btnAnswer });
            btnAnswer.Click += btnAnswer_Click;
        }

        public void UpdateContent()
        {
            Text = "来自 " + m_strName + " 的消息";
            txtContent.Text = m_socket.GetConversation(new[] { m_strAddress }, true);
            txtContent.SelectionStart = txtContent.TextLength;
            txtContent.ScrollToCaret();
        }

        private void btnAnswer_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtAnswer.Text))
                return;
            try
            {
                m_socket.SendTcpMessage(m_strAddress, txtAnswer.Text, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show("发送给 " + m_strName + " 失败: " + ex.Message);
                return;
            }
            txtAnswer.Clear();
            UpdateContent();
        }
    }
}
