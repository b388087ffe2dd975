using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LabStocks;
using Xunit;

namespace DeskMonix.Tests
{
    public class LabStocksTests
    {
        [Fact]
        public void FileXmlWritesAndReadsATable()
        {
            string path = Path.Combine(Path.GetTempPath(), "labstocks-test.xml");
            FileXml file = new FileXml();
            Assert.False(file.Create(path, "tag", "", 2, 2, out string error));
            Assert.True(file.Create(path, "tag", "Part", 2, 2, out error));
            file.SetColumnName(0, "Code");
            file.Reorganize();
            Assert.True(file.SetFieldText(1, "Code", "A7"));
            Assert.True(file.SetFieldText(1, 1, "2.5"));
            Assert.False(file.SetFieldText(2, "Code", "x"));
            file.SetRowText(1, "Missing", "x");
            Assert.True(file.Flush(out error));
            file.Close();

            Assert.True(file.Open(path, true));
            Assert.Equal("A7", file.GetFieldText(1, "Code"));
            Assert.Equal("A7,2.5,", file.GetRowText(1));
            Assert.Equal(2.5, file.GetFieldDouble(1, "name1"));
            Assert.Null(file.GetFieldText(5, 0));
            Assert.False(file.SetFieldText(1, "Code", "B"));
            Assert.False(file.Flush(out error));
            file.Close();

            File.WriteAllText(path, "<Syvelia><Header/><Params/></Syvelia>");
            Assert.False(file.Open(path));
        }

        [Fact]
        public void PartSlotPlacesEverySlot()
        {
            string image = Path.Combine(Path.GetTempPath(), "labstocks-slot.png");
            new System.Drawing.Bitmap(4, 4).Save(image);
            PartSlot slot = new PartSlot { Width = 400, Height = 300 };
            slot.Initialize(image, image, 3, 10);
            // Ten distinct places in a 4 by 3 grid; the tenth is on the last row.
            Assert.Equal(10, slot.m_lstPicture.Select(p => p.Location).Distinct().Count());
            Assert.Equal(new System.Drawing.Point(100, 200), slot.m_lstPicture[9].Location);
        }

        [Fact]
        public void RoundButtonIsRoundBeforeItsFirstPaint()
        {
            RoundButton button = new RoundButton { Width = 200, Height = 60, RoundRadius = 30 };
            Assert.False(button.Region.IsVisible(1, 1));
            Assert.True(button.Region.IsVisible(100, 30));
        }

        [Fact]
        public void UphGraphStoresRatesAfterTheBufferFills()
        {
            UphGraph graph = new UphGraph();
            graph.Start();
            graph.AddData(5);
            int[] data = TestSupport.Field<int[]>(graph, "m_arrData");
            Assert.True(TestSupport.WaitFor(() => data[0] != 0));
            // 5 pieces in about one second is 18000 an hour.
            Assert.InRange(data[0], 9000, 18000);
            // The newest rate is drawn at the end of the X axis, inside it.
            var chart = TestSupport.Field<System.Windows.Forms.DataVisualization.Charting.Chart>(graph, "m_chart");
            var newest = chart.Series[graph.m_strUPHName].Points.Last();
            Assert.Equal(chart.ChartAreas[0].AxisX.Maximum, newest.XValue);
            Assert.Equal(data[0], newest.YValue);

            // With the buffer full, the last slot holds a rate, not the 5 pieces.
            typeof(UphGraph).GetField("m_nCurSeconds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(graph, 60);
            Assert.True(TestSupport.WaitFor(() => data[59] != 0));
            Assert.Equal(data[59], data[60]);
            Assert.True(data[60] > 5);
            // Disposed with its form, the graph stops its timer.
            Form form = new Form();
            form.Controls.Add(graph);
            form.Dispose();
            Assert.False(TestSupport.Field<Timer>(graph, "m_timer").Enabled);
        }
    }
}
