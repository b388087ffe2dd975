/*
 * Checks the settings dialog, the choice of a folder for received files, the AI question dialog
 * and the bug-report page. The OK test clicks the accept button and then builds a FormMain. That
 * form must read back the typed name, position, folder and period from the option file, and the
 * file's comment line must survive. Cancel must leave both the dialog fields and the option file
 * unchanged. The dialogue test runs a Python service on port 9181, checks that its answer appears,
 * kills it and expects a connection error text. The report test expects an empty report to raise a
 * message box and never connect to port 9182.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace DeskMonix.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The comment line under [USER] shows whether writing keeps lines it does not set;
        /// location is empty and duration is 7 so that changes are visible.
        /// </summary>
        private const string Option = "[NETWORK]\nbroadcast=127.255.255.255\naddress=127.0.0.1\n" +
            "[USER]\n; name shown to peers\nname=Old\nposition=\n[RECORD]\nlocation=\nduration=7\n";

        private static FormSet ShowSet(string folder)
        {
            // The fields hold the values the dialog starts from; the text boxes and the numeric
            // control are then changed, so OK and Cancel give different results.
            FormSet set = new FormSet { m_strName = "Old", m_Position = "", m_strRecordPath = folder, m_nRecordPeriod = 7 };
            set.Show();
            TestSupport.Field<TextBox>(set, "txtName").Text = "新名字";
            TestSupport.Field<TextBox>(set, "txtPosition").Text = "研发部";
            TestSupport.Field<NumericUpDown>(set, "numPeriod").Value = 2;
            return set;
        }

        [Fact]
        public void SettingsOkWritesWhatTheNextStartReads()
        {
            // FullName gives the absolute path that the form is later expected to report
            // unchanged.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "deskmonix-set")).FullName;
            TestSupport.WriteOption(Option);
            using (FormSet set = ShowSet(folder))
            {
                ((Button)set.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, set.DialogResult);
                Assert.Equal("新名字", set.m_strName);
                Assert.Equal(2, set.m_nRecordPeriod);
            }
            // The comment line must survive the write done by the accept click.
            Assert.Contains("; name shown to peers", File.ReadAllText(TestSupport.OptionPath));
            FormMain form = new FormMain();
            try
            {
                form.Show();
                Assert.Equal(folder, form.m_strSaveVideoPath);
                Assert.Equal(2, form.m_nRecordPeriod);
                Assert.Equal("新名字", FormMain.m_socket.m_Name);
                Assert.Equal("研发部", FormMain.m_socket.m_Position);

                // A folder chosen to receive a file is not the recording folder.
                string receive = Directory.CreateDirectory(Path.Combine(folder, "receive")).FullName;
                TestSupport.Field<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath = receive;
                // SelectPath shows the folder dialog modally; the answer picks any form other than
                // the main one and sets OK, with the path already set on the dialog component.
                TestSupport.AnswerDialog(form.SelectPath, f => f != form, dialog => dialog.DialogResult = DialogResult.OK);
                Assert.Equal(receive, FormMain.m_socket.m_path);
                Assert.Equal(folder, form.m_strSaveVideoPath);
            }
            finally
            {
                FormMain.m_socket.StopListener();
                FormMain.m_socket.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void SettingsCancelKeepsFieldsAndFile()
        {
            TestSupport.WriteOption(Option);
            using (FormSet set = ShowSet(Path.GetTempPath()))
            {
                ((Button)set.CancelButton).PerformClick();
                Assert.Equal("Old", set.m_strName);
                Assert.Equal(7, set.m_nRecordPeriod);
            }
            // Cancel must leave the option file byte for byte as WriteOption wrote it.
            Assert.Equal(Option, File.ReadAllText(TestSupport.OptionPath));
        }

        [Fact]
        public void DialogueShowsTheStandInsAnswerAndSaysWhenItIsGone()
        {
            // The script path is resolved five levels above the assembly folder.
            string service = Path.GetFullPath(Path.Combine(SocketServer.strAppPath, "../../../../../stubs/service/service.py"));
            TestSupport.WriteOption("[SERVICE]\nai=http://127.0.0.1:9181/ask\n");
            Process stand = Process.Start(new ProcessStartInfo("python3", $"\"{service}\" 9181") { UseShellExecute = false });
            using (FormDialogAI ai = new FormDialogAI())
            {
                try
                {
                    // Waits until a TCP connect to 9181 succeeds, because the Python process needs
                    // time to start listening before the first question.
                    Assert.True(TestSupport.WaitFor(() =>
                    {
                        try { using (new TcpClient("127.0.0.1", 9181)) return true; }
                        catch (SocketException) { return false; }
                    }));
                    ai.Show();
                    TestSupport.Field<TextBox>(ai, "txtQuestion").Text = "12*3 是多少";
                    TestSupport.Field<Button>(ai, "btnSend").PerformClick();
                    // The answer is expected in the content box by the time PerformClick returns.
                    Assert.Contains("AI: 12*3 = 36", TestSupport.Field<TextBox>(ai, "txtContent").Text);
                }
                finally
                {
                    stand.Kill();
                    stand.WaitForExit();
                }
                // The process is gone now, so the same send must put the cannot-connect text into
                // the content box.
                TestSupport.Field<TextBox>(ai, "txtQuestion").Text = "还在吗";
                TestSupport.Field<Button>(ai, "btnSend").PerformClick();
                Assert.Contains("AI服务无法连接", TestSupport.Field<TextBox>(ai, "txtContent").Text);
            }
        }

        [Fact]
        public void EmptyReportIsRefusedAndNotSent()
        {
            // A bare listener on the report port holds any connection attempt, which Pending would
            // then show.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 9182);
            listener.Start();
            TestSupport.WriteOption("[SERVICE]\nreport=http://127.0.0.1:9182/report\n");
            string caption = null;
            using (PageReportBugs page = new PageReportBugs())
            {
                page.Show();
                // The page has exactly one button; the box is picked as a visible form titled like
                // the page, and its caption is saved before it is closed.
                TestSupport.AnswerDialog(page.Controls.OfType<Button>().Single().PerformClick,
                    f => f != page && f.Visible && f.Text == page.Text, box => { caption = box.Text; box.Close(); });
            }
            Assert.Equal("建议和报错", caption);
            // No pending connection means the empty report was refused before any request.
            Assert.False(listener.Pending());
            listener.Stop();
        }
    }
}
