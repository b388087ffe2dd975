using System;

namespace DeskMonix
{
    // Quick chat and single messages: issue "Quick chat and single messages".
    public partial class SocketServer
    {
        // Listening loop not written yet: it returns at once.
        public void ReviceTcpMessage()
        {
        }
    }
}
