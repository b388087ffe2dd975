using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeskMonix
{
    // Not written yet: its job has an issue of its own.
    public class FormDeskShare : Form
    {
        public SocketServer m_socket;
        public event Action<string> ServerStartClicked;

        public FormDeskShare()
        {
            throw new NotImplementedException();
        }
    }
}
