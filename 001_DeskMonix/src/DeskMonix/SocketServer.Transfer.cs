using System;

namespace DeskMonix
{
    // File transfer: issue "File transfer: send, receive, request, drag and drop, open folder".
    public partial class SocketServer
    {
        public int GetTagIndex()
        {
            throw new NotImplementedException();
        }

        public void Send(string strAddress, string strName, string strFile, int index)
        {
            throw new NotImplementedException();
        }

        public void SendRequestMessage(string strAddress)
        {
            throw new NotImplementedException();
        }

        // Listening loops not written yet: they return at once.
        public void ListerMessage()
        {
        }

        public void ReviceSendMessage()
        {
        }
    }
}
