using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DeskMonix;
using LabStocks;

namespace LabStocksExample
{
    /// <summary>
    /// Hosts PartSlot, RoundButton and UphGraph, and shows AutoCloseMessageBox, printing its result.
    /// </summary>
    static class Program
    {
        private static int m_nNext = 0;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Blank placeholder images: an empty slot and a slot holding a part.
            string strEmpty = Path.Combine(Path.GetTempPath(), "labstocks-empty.png");
            string strPart = Path.Combine(Path.GetTempPath(), "labstocks-part.png");
            SavePlaceholder(strEmpty, Color.WhiteSmoke);
            SavePlaceholder(strPart, Color.SteelBlue);

            Form form = new Form { Text = "LabStocks 示例", ClientSize = new Size(900, 520) };

            PartSlot slot = new PartSlot { Left = 10, Top = 10, Width = 420, Height = 300 };
            slot.Initialize(strEmpty, strPart, 3, 10);
            Button btnRemove = new Button { Text = "取出", Left = 10, Top = 320, Width = 100 };
            Button btnAdd = new Button { Text = "放入", Left = 120, Top = 320, Width = 100 };
            btnRemove.Click += (s, e) => { slot.Remove(m_nNext); m_nNext = Math.Min(m_nNext + 1, slot.m_nSlotCount - 1); };
            btnAdd.Click += (s, e) => { m_nNext = Math.Max(m_nNext - 1, 0); slot.Add(m_nNext); };

            RoundButton btnRound = new RoundButton
            {
                Text = "圆角按钮", Left = 10, Top = 370, Width = 200, Height = 60, RoundRadius = 30,
                BackgroundImage = Image.FromFile(strPart), BackgroundImageLayout = ImageLayout.Stretch,
                BackColor = Color.SeaGreen, ForeColor = Color.White
            };
            btnRound.Click += (s, e) => Console.WriteLine("圆角按钮被点击");

            UphGraph graph = new UphGraph { Left = 450, Top = 10, Width = 440, Height = 420 };
            // One more piece arrives each second than the second before, so the rate rises.
            graph.MaxYValue = 100000;
            Timer feed = new Timer { Interval = 1000 };
            uint nPieces = 0;
            feed.Tick += (s, e) => graph.AddData(++nPieces);

            Button btnAsk = new Button { Text = "自动关闭提示", Left = 230, Top = 320, Width = 140 };
            btnAsk.Click += (s, e) => Console.WriteLine(AutoCloseMessageBox.Show("3 秒后自动关闭", "提示", 3));

            form.Controls.AddRange(new Control[] { slot, btnRemove, btnAdd, btnRound, graph, btnAsk });
            form.Shown += (s, e) => { graph.Start(); feed.Start(); };
            Application.Run(form);
        }

        private static void SavePlaceholder(string strPath, Color color)
        {
            using (Bitmap bmp = new Bitmap(64, 64))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(color);
                g.DrawRectangle(Pens.Gray, 0, 0, 63, 63);
                bmp.Save(strPath);
            }
        }
    }
}
