using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System;

namespace LabStocks
{
    public class UphGraph : UserControl
    {
        private Chart m_chart;

        private const int MAX_DATA_LEN = 60;
        //Counters
        private DateTime m_startTime;
        private DateTime m_prevTime;

        private Timer m_timer = new Timer();
        /// <summary>
        /// Holds MAX_DATA_LEN + 1 slots, one rate per elapsed second, so the full window covers 61
        /// samples.
        /// </summary>
        private int[] m_arrData = new int[MAX_DATA_LEN + 1];//每小时产能
        private int  m_nCurSeconds = 0;

        //accumulated pieces since the start
        private uint m_nAccumPieces = 0;

        //Parameters
        private int m_nMaxSeconds = MAX_DATA_LEN;
        private double m_nMaxPieces = 3000;
        public string m_strUPHName = "UPH DataX";
        public Color m_cBackColor = Color.Gray;
        public Color m_cFillColor = Color.Green;

        private bool m_bStarted = false;

        private double m_nFirstValue = 0.0;

        public UphGraph()
        {
            InitializeComponent();
            InitializeComponents();
            InitializeTimer();
            UpdateChart();
        }

        private void InitializeComponents()
        {
            // Initialize m_chart control
            m_chart = new Chart();
            m_chart.Dock = DockStyle.Fill;

            ChartArea chartArea = new ChartArea();
            chartArea.BackColor = this.BackColor;
            m_chart.ChartAreas.Add(chartArea);

            // Initialize data series
            Series dataSeries = new Series(m_strUPHName);
            dataSeries.ChartType = SeriesChartType.Area; // Use Area chart type
            dataSeries.Color = m_cFillColor; // Set fill color
            dataSeries.BorderColor = Color.Black; // Set border color
            dataSeries.BorderWidth = 2; // Set border width
            dataSeries.BackSecondaryColor = m_cFillColor; // Set back secondary color
            dataSeries.BackGradientStyle = GradientStyle.None; // Disable gradient

            //No Data Point displayed
            dataSeries.MarkerStyle = MarkerStyle.Circle;
            dataSeries.MarkerColor = Color.Black;
            dataSeries.MarkerSize = 0;

            // Set X and Y titles
            chartArea.AxisX.Title = "最近时间(秒)";
            chartArea.AxisY.Title = "每小时生产数";

            chartArea.AxisX.MajorGrid.LineColor = Color.Black;
            chartArea.AxisY.MajorGrid.LineColor = Color.Black;

            chartArea.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Solid;
            chartArea.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Solid;

            m_chart.Series.Add(dataSeries);

            // Set chart area properties
            m_chart.ChartAreas[0].AxisY.Maximum = m_nMaxPieces;
            m_chart.ChartAreas[0].AxisY.Minimum = 0;
            m_chart.ChartAreas[0].AxisX.Minimum = 0;
            m_chart.ChartAreas[0].AxisX.Maximum = MAX_DATA_LEN;
            m_chart.ChartAreas[0].AxisX.IsReversed = false;

            //Clear Array
            for (int i = 0; i < m_arrData.Length; i++) m_arrData[i] = 0;

            UpdateChart();
            Controls.Add(m_chart);
        }

        //* Public properties */
        public string XAxisTitle
        {
            get { return m_chart.ChartAreas[0].AxisX.Title; }
            set
            {
                if (m_chart.ChartAreas[0].AxisX.Title != value)
                {
                    m_chart.ChartAreas[0].AxisX.Title = value;
                }
            }
        }
        public string YAxisTitle
        {
            get { return m_chart.ChartAreas[0].AxisY.Title; }
            set
            {
                if (m_chart.ChartAreas[0].AxisY.Title != value)
                {
                    m_chart.ChartAreas[0].AxisY.Title = value;
                }
            }
        }
        public double MaxYValue
        {
            get { return m_nMaxPieces; }
            set
            {
                m_nMaxPieces = value;
                if (m_chart.ChartAreas[0].AxisY.Maximum != value)
                {
                    m_chart.ChartAreas[0].AxisY.Maximum = value;
                }
            }
        }
        public int MaxXValue
        {
            get { return m_nMaxSeconds; }
            set
            {
            }
        }

        //* Public Functions */

        // Initializes timer 

        public void InitializeTimer()
        {
            // Ticks every 300 ms but a new sample is stored only once at least one second has
            // passed, so samples come about every 1.0 to 1.2 s and the chart still redraws every
            // tick.
            m_timer.Interval = 300; // Set the timer interval (300 ms)
            m_timer.Tick += OnTimerTick;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Update data
            if (!m_bStarted)
                return;

            DateTime timecur;
            TimeSpan ts;

            timecur = DateTime.Now;

            ts = timecur - m_prevTime;
            double SecondsPerInterval = ts.TotalSeconds;
            if (SecondsPerInterval >= 1.0)
            {
                //New Bar
                ts = timecur - m_startTime;
                int nElapsedSeconds = (int)ts.TotalSeconds;
                // This is the average since Start, not a per-second rate; e.g. 50 pieces after 60
                // s gives 50 / 60 * 3600 = 3000 per hour.
                double nPiecesPerHour = m_nAccumPieces / (double)nElapsedSeconds * 3600;
                // The rate is truncated to an int before it is stored.
                m_arrData[m_nCurSeconds] = (int)nPiecesPerHour;/////!!!!!! 保存数据在队列中

                m_nCurSeconds++;
                if (m_nCurSeconds >= m_arrData.Length)
                {
                    //Save temper first data
                    m_nFirstValue = m_arrData[0];

                    // 数组整体前移
                    Array.Copy(m_arrData, 1, m_arrData, 0, m_arrData.Length - 1);
                    // The last slot repeats the newest rate until the next sample overwrites it,
                    // because m_nCurSeconds stays at the last index.
                    m_arrData[m_arrData.Length - 1] = (int)nPiecesPerHour;
                    m_nCurSeconds = m_arrData.Length - 1;
                }

                //Reset Point Parameters
                m_prevTime = timecur;
            }

            // Redraw chart
            UpdateChart();
        }

        public bool Start()
        {
            //Clear Array
            for (int i = 0; i < m_arrData.Length; i++) m_arrData[i] = 0;

            // Everything is reset before m_bStarted is set, so the first tick after Start reads a
            // clean state.
            m_nAccumPieces = 0;
            m_startTime = DateTime.Now;
            m_prevTime = DateTime.Now;
            m_bStarted = true;

            m_nCurSeconds = 0;

            m_timer.Enabled = true;

            return true;
        }
        public void Stop()
        {
            m_bStarted = false;
            m_timer.Enabled = false;
        }
        /// <summary>
        /// Counts are added without any check, so they add up in uint and wrap past uint.MaxValue.
        /// </summary>
        public void AddData(uint count)
        {
            m_nAccumPieces += count;
        }

        private void UpdateChart()
        {
            // Update chart with new data            
            m_chart.Series[m_strUPHName].Points.Clear();//清空数据

            // While the buffer is filling, points are placed from the right edge, e.g. 10 samples
            // give nSpacing 51, which plots at x = 51..60, the newest at the axis end.
            if (m_nCurSeconds < MAX_DATA_LEN)
            {
                int nSpacing = 1 + (MAX_DATA_LEN - m_nCurSeconds);
                for (int k = 0; k < m_nCurSeconds; k++)
                {
                    m_chart.Series[m_strUPHName].Points.AddXY(k + nSpacing, m_arrData[k]);
                }
            }
            else
            {
                // Once full, the saved oldest value sits at x = 0 and the buffer fills x = 1..60;
                // the last slot, which only repeats the newest rate, is not drawn.
                m_chart.Series[m_strUPHName].Points.AddXY(0, m_nFirstValue);
                //shif temper first
                for (int j = 0; j < MAX_DATA_LEN; j++)
                {
                    m_chart.Series[m_strUPHName].Points.AddXY(j + 1, m_arrData[j]);
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer?.Stop();
                m_timer?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 视图
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UphGraph
            // 
            this.Name = "UphGraph";
            this.Load += new System.EventHandler(this.UphGraph_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UphGraph_Paint);
            this.ResumeLayout(false);
        }

        // 窗体第一次加载会出现面板为空白的情况，原因是m_chart的长宽值还没有加载需手动刷新
        private void UphGraph_Load(object sender, EventArgs e)
        {
            // The first redraw happens on load, because the chart has no size before that and
            // would stay blank.
            UpdateChart();
        }
        // 选项卡切换以后再切换回来又会页面白屏的情况，原因是没有触发重绘方法,在调整窗体大小时也会有类似问题
        private void UphGraph_Paint(object sender, PaintEventArgs e)
        {
            // Points are rebuilt on every paint so the chart is not blank after a tab switch or a
            // resize.
            UpdateChart();
        }
    }
}
