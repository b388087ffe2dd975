using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// Quick chat: the conversation with its targets and a box to send to all of them. One target
    /// gets a quick chat; several get the same text as a single message each.
    /// </summary>
    public class FormQuickMessage : Form
    {
        public SocketServer m_socket;
        public string m_name;
        public string m_strAddress;

        private List<User> m_lstTarget = new List<User>();
        private readonly Label lblTarget = new Label { Location = new Point(10, 10), Size = new Size(460, 20) };
        private readonly TextBox txtContent = new TextBox { Location = new Point(10, 35), Size = new Size(460, 250), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly TextBox txtInput = new TextBox { Location = new Point(10, 295), Size = new Size(370, 60), Multiline = true };
        private readonly Button btnSend = new Button { Location = new Point(390, 295), Size = new Size(80, 60), Text = "发送" };

        public FormQuickMessage()
        {
            Text = "快聊";
            ClientSize = new Size(480, 365);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Controls.AddRange(new Control[] { lblTarget, txtContent, txtInput, btnSend });
            btnSend.Click += btnSend_Click;
        }

        /// <summary>
        /// A sender in m_strAddress that is not a target yet becomes the only target; then the
        /// conversation is shown again.
        /// </summary>
        public void UpdateContent()
        {
            if (!string.IsNullOrEmpty(m_strAddress) && !m_lstTarget.Any(u => u.Ip == m_strAddress))
                m_lstTarget = new List<User> { new User { Name = m_name, Ip = m_strAddress } };
            ShowConversation();
        }

        public void SetTargetUsers(List<User> users)
        {
            m_lstTarget = users;
            m_name = users[0].Name;
            m_strAddress = users[0].Ip;
            ShowConversation();
        }

        private void ShowConversation()
        {
            lblTarget.Text = "发送给: " + string.Join(", ", m_lstTarget.Select(u => u.Name));
            txtContent.Text = m_socket.GetConversation(m_lstTarget.Select(u => u.Ip).ToList(), false);
            txtContent.SelectionStart = txtContent.TextLength;
            txtContent.ScrollToCaret();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (m_lstTarget.Count == 0)
            {
                MessageBox.Show("请选择想发送的成员");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtInput.Text))
                return;
            foreach (User user in m_lstTarget)
            {
                try
                {
                    m_socket.SendTcpMessage(user.Ip, txtInput.Text, m_lstTarget.Count == 1);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("发送给 " + user.Name + " 失败: " + ex.Message);
                }
            }
            txtInput.Clear();
            ShowConversation();
        }
    }
}
