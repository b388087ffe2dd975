using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeskMonix
{
    // Not written yet: its job has an issue of its own.
    public class FormDeskView : Form
    {
        public SocketServer m_socket;
        public string m_Address;

        public FormDeskView()
        {
            throw new NotImplementedException();
        }
    }
}
