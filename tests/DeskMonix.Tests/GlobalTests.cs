using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LabStocks;
using MarkProess;
using Syvelia.Utility;
using Xunit;

namespace DeskMonix.Tests
{
    public class GlobalTests
    {
        [Fact]
        public void ModbusAndStateLabels()
        {
            Assert.Equal("Read Holding Registers", Global.GetModbusCommandText(3));
            Assert.Equal("Preset Multiple Registers", Global.GetModbusCommandText(16));
            Assert.Null(Global.GetModbusCommandText(7));
            Assert.True(Global.IsWriteCommand(15));
            Assert.False(Global.IsWriteCommand(4));
            Assert.False(Global.IsWriteCommand(99));
            Assert.Equal(1, Global.InputInitState(Global.OutInitState(1)));
            Assert.Equal(0, Global.InputInitState("?"));
            Assert.Equal("", Global.OutInitState(2));
            Assert.Equal(3, Global.InputTriggerType(Global.OutTriggerType(3)));
            Assert.Equal("", Global.OutTriggerType(Global.InputTriggerType("?")));
        }

        [Fact]
        public void ImportDataGridFromFileFillsCellsByColumnName()
        {
            FileXml file = new FileXml();
            file.Create(null, "", "Row", 2, 2, out string error);
            file.SetColumnName(1, "Speed");
            file.Reorganize();
            file.SetFieldText(1, "Speed", "30");
            DataGridView grid = new DataGridView();
            grid.Columns.Add("Speed", "Speed");
            grid.Columns.Add("name0", "name0");
            grid.Rows.Add("old", "old");
            Global.ImportDataGridFromFile(file, 0, grid);
            Assert.Equal(2, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Assert.Equal("30", grid.Rows[1].Cells[0].Value);
            Assert.Equal("", grid.Rows[1].Cells[1].Value);
        }

        /// <summary>Shows a warning under the culture and gives the box's text and caption.</summary>
        private static string[] ShowWarning(string strCulture)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(strCulture);
            string[] shown = null;
            try
            {
                TestSupport.AnswerDialog(() => Global.ShowLocalizedMessageBox(Global.MSS_WARNING, "中文", "English"), f => true, box =>
                {
                    // Mono's message box keeps its text in a field and draws it itself.
                    shown = new[] { TestSupport.Field<string>(box, "msgbox_text"), box.Text };
                    box.Close();
                });
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            return shown;
        }

        [Fact]
        public void LocalizedMessageBoxFollowsTheLanguage()
        {
            Assert.Equal(new[] { "English", "Warning" }, ShowWarning("en-US"));
            Assert.Equal(new[] { "中文", "警告" }, ShowWarning("zh-CN"));
        }

        [Fact]
        public void DrawRoundRectLeavesThePanelARegionItCanUse()
        {
            using (Form form = new Form())
            {
                Panel pan = new Panel { Width = 100, Height = 50 };
                form.Controls.Add(pan);
                Global.DrawRoundRect(pan, Pens.Black, 0, 0, 100, 50, 10);
                Assert.True(pan.Region.IsVisible(50, 25));
                Assert.False(pan.Region.IsVisible(1, 1));
                form.Show();
                pan.Refresh();
            }
        }

        [Fact]
        public void WebComIsRefusedByTheStandIn()
        {
            WebCom web = new WebCom();
            Assert.Null(web.GetLastError());
            Assert.False(web.LoginAdcomCloud("user", "pw"));
            Assert.Contains("登录", web.GetLastError());
            int main = 1, sub = 2, mini = 3;
            Assert.False(web.GetLatestVersion(1, "code", ref main, ref sub, ref mini));
            web.Destroy();
            Assert.False(web.LoginAdcomCloud("user", "pw"));
            Assert.Null(web.GetLastError());
        }

        [Fact]
        public void AutoCloseMessageBoxReturnsNoneAfterItsCountdown()
        {
            DateTime start = DateTime.Now;
            Assert.Equal(DialogResult.None, AutoCloseMessageBox.Show("text", "caption", 1));
            Assert.InRange((DateTime.Now - start).TotalSeconds, 0.9, 5);
        }
    }
}
