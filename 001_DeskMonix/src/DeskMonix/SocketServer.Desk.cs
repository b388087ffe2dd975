using System;

namespace DeskMonix
{
    // Screen sharing: issue "Screen sharing and viewing".
    public partial class SocketServer
    {
        // Listening loop not written yet: it returns at once.
        public void ListenBroadcastsDesk()
        {
        }
    }
}
