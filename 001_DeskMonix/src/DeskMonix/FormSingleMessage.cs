using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeskMonix
{
    // Not written yet: its job has an issue of its own.
    public class FormSingleMessage : Form
    {
        public SocketServer m_socket;
        public string m_strName;
        public string m_strAddress;

        public void UpdateContent() { throw new NotImplementedException(); }

        public FormSingleMessage()
        {
            throw new NotImplementedException();
        }
    }
}
