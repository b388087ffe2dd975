using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeskMonix
{
    // Not written yet: its job has an issue of its own.
    public class FormQuickMessage : Form
    {
        public SocketServer m_socket;
        public string m_name;
        public string m_strAddress;

        public void UpdateContent() { throw new NotImplementedException(); }

        public void SetTargetUsers(List<User> users) { throw new NotImplementedException(); }

        public FormQuickMessage()
        {
            throw new NotImplementedException();
        }
    }
}
