using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using SharpAvi.Output;

namespace DeskMonix
{
    /// <summary>
    /// Records the primary screen into an .avi from its construction until Dispose. settings is a
    /// FormMain made by the four-argument constructor: it gives the file, frame rate, codec and size.
    /// </summary>
    public class Recorder : IDisposable
    {
        public Thread screenThread;
        private readonly FormMain m_settings;
        private readonly AviWriter m_writer;
        private readonly IAviVideoStream m_stream;
        private readonly ManualResetEvent m_stop = new ManualResetEvent(false);

        public Recorder(FormMain settings)
        {
            m_settings = settings;
            m_writer = settings.CreateAviWriter();
            m_stream = settings.CreateVideoStream(m_writer);
            screenThread = new Thread(RecordScreen) { IsBackground = true, Name = "屏幕录制" };
            screenThread.Start();
        }

        /// <summary>
        /// Frame n belongs at n / fps seconds. A capture that takes longer than a frame is written
        /// once for each frame time that has passed, so the file keeps the clock's pace.
        /// </summary>
        private void RecordScreen()
        {
            int width = m_settings.Width, height = m_settings.Height, fps = m_settings.m_FramesPerSecond;
            byte[] frame = new byte[width * height * 4];
            Stopwatch clock = Stopwatch.StartNew();
            long written = 0;
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                do
                {
                    graphics.CopyFromScreen(0, 0, 0, 0, bitmap.Size);
                    BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
                    Marshal.Copy(data.Scan0, frame, 0, frame.Length);
                    bitmap.UnlockBits(data);
                    long due = clock.ElapsedMilliseconds * fps / 1000 + 1;
                    do
                        m_stream.WriteFrame(true, frame, 0, frame.Length);
                    while (++written < due);
                } while (!m_stop.WaitOne((int)Math.Max(0, written * 1000 / fps - clock.ElapsedMilliseconds)));
            }
        }

        public void Dispose()
        {
            m_stop.Set();
            screenThread.Join();
            m_writer.Close();
        }
    }
}
