/*
 * Checks the screen recorder's output at the byte level and its start and stop cycle through the
 * main form. The first test records about 1.5 seconds of the primary screen as Motion JPEG. It
 * then walks the RIFF AVI file through the main header, the stream header and format, the movi
 * list and the idx1 index, and matches each frame chunk to its index entry. The second test writes
 * a one-second option and starts recording from the form. It then forces the period to zero, waits
 * for a timer tick to stop recording, and expects exactly one AVI in the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SharpAvi;
using Xunit;

namespace DeskMonix.Tests
{
    public class RecorderTests
    {
        /// <summary>
        /// Reads the four-character RIFF code at the given offset, such as "RIFF" at 0 or "movi" at
        /// 220.
        /// </summary>
        private static string Tag(byte[] file, int at) => Encoding.ASCII.GetString(file, at, 4);

        [Fact]
        public void RecordingGivesMotionJpegAviWithItsIndex()
        {
            string path = Path.Combine(Path.GetTempPath(), "deskmonix-recorder.avi");
            Stopwatch clock = Stopwatch.StartNew();
            // Recording runs from construction until Dispose; the 10 here is the frame rate that
            // the count check below relies on.
            Recorder recorder = new Recorder(new FormMain(path, 10, KnownFourCCs.Codecs.MotionJpeg, 70));
            Thread.Sleep(1500);
            recorder.Dispose();
            long elapsed = clock.ElapsedMilliseconds;

            byte[] file = File.ReadAllBytes(path);
            Assert.Equal("RIFF", Tag(file, 0));
            // The RIFF size excludes its own 8-byte tag and size, so it equals the file length
            // minus 8 only when nothing follows idx1.
            Assert.Equal(file.Length - 8, BitConverter.ToInt32(file, 4));
            Assert.Equal("AVI ", Tag(file, 8));
            Assert.Equal("avih", Tag(file, 24));
            // Offset 48 is the total-frames field of the main AVI header, whose body starts at 32;
            // width and height follow at 64 and 68.
            int frames = BitConverter.ToInt32(file, 48);
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width, BitConverter.ToInt32(file, 64));
            Assert.Equal(Screen.PrimaryScreen.Bounds.Height, BitConverter.ToInt32(file, 68));
            // 112 is the stream header's handler code and 140 its length in frames; 188 is the
            // compression code in the bitmap format that follows.
            Assert.Equal("MJPG", Tag(file, 112));
            Assert.Equal(frames, BitConverter.ToInt32(file, 140));
            Assert.Equal("MJPG", Tag(file, 188));
            // The frame count follows the clock at 10 frames a second.
            Assert.InRange(frames, 7, 1 + elapsed * 10 / 1000);

            // The movi list holds one JPEG chunk per frame; idx1 points at each of them.
            Assert.Equal("movi", Tag(file, 220));
            // The movi list size counts from the movi tag at 220, so adding it lands on the idx1
            // chunk that comes right after the frames.
            int moviEnd = 220 + BitConverter.ToInt32(file, 216);
            int at = 224, chunks = 0;
            Assert.Equal("idx1", Tag(file, moviEnd));
            // Each idx1 entry is 16 bytes: chunk id, flags, offset and size.
            Assert.Equal(frames * 16, BitConverter.ToInt32(file, moviEnd + 4));
            for (; at < moviEnd; chunks++)
            {
                int length = BitConverter.ToInt32(file, at + 4);
                int entry = moviEnd + 8 + chunks * 16;
                Assert.Equal("00dc", Tag(file, at));
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, file.Skip(at + 8).Take(2));
                Assert.Equal("00dc", Tag(file, entry));
                // Index offsets are measured from the movi tag, so the first chunk at 224 has
                // offset 4.
                Assert.Equal(at - 220, BitConverter.ToInt32(file, entry + 8));
                Assert.Equal(length, BitConverter.ToInt32(file, entry + 12));
                // Chunks are padded to an even length, so a 5001-byte frame at 224 moves the walk
                // to 224 + 8 + 5001 + 1 = 5234.
                at += 8 + length + length % 2;
            }
            Assert.Equal(frames, chunks);
            Assert.Equal(moviEnd + 8 + frames * 16, file.Length);
        }
        [Fact]
        public void StartRecordsUntilThePeriodRunsOut()
        {
            string folder = Path.Combine(Path.GetTempPath(), "deskmonix-recordings");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            TestSupport.WriteOption("[NETWORK]\nbroadcast=127.255.255.255\naddress=127.0.0.1\n[RECORD]\nlocation=" + folder + "\nduration=1\n");
            FormMain form = new FormMain();
            try
            {
                form.Show();
                ListView log = TestSupport.Field<ListView>(form, "lvwMeg");
                ToolStripMenuItem trayItem = TestSupport.Field<ToolStripMenuItem>(form, "StartToolStripMenuItem");
                Func<string> recordRow = () => log.Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "Record0").Text;
                // Start is expected to hide the window, switch the tray item's text and add a log
                // row tagged Record0 that later reports completion.
                form.Start();
                Assert.False(form.Visible);
                Assert.Equal("停止录制", trayItem.Text);
                Assert.EndsWith("录制中", recordRow());
                // The period runs out on a timer tick while the window is hidden.
                form.m_nRecordPeriod = 0;
                // Zeroing the period lets the next timer tick stop recording, and the pumping
                // inside WaitFor lets that tick run.
                Assert.True(TestSupport.WaitFor(() => !form.m_bRecordStarted));
                Assert.Equal("录制桌面", trayItem.Text);
                Assert.EndsWith(" => 录制完成, 文件保存在" + folder, recordRow());
                // Single fails if the stop left no file, or more than one, in the freshly emptied
                // folder.
                byte[] file = File.ReadAllBytes(Directory.GetFiles(folder, "*.avi").Single());
                Assert.Equal("MJPG", Tag(file, 112));
            }
            finally
            {
                FormMain.m_socket.StopListener();
                FormMain.m_socket.Close();
                form.Dispose();
            }
        }
    }
}
