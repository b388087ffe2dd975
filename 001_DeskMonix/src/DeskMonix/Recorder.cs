using System;
using System.Threading;

namespace DeskMonix
{
    // Not written yet: its job has an issue of its own.
    public class Recorder : IDisposable
    {
        public Thread screenThread;

        public Recorder(FormMain settings)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
