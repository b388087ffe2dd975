/*
 * Main tray window of a LAN desk tool. It shows the peers SocketServer knows about, logs transfers
 * and events in an owner-drawn list, records the primary screen to AVI, and opens the message,
 * screen-share and AI child windows. The parameterless constructor creates the shared SocketServer
 * and subscribes to its events. Form1_Load then starts the listener threads and announces this
 * machine. Socket events arrive on worker threads, so handlers pass them to the UI thread through
 * Invoke or BeginInvoke before touching controls. Recording hands a second, control-less FormMain
 * to Recorder as a bundle of file and codec settings. StopListeners must run before exit so the
 * foreground listener threads end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SharpAvi;
using SharpAvi.Codecs;
using static SharpAvi.KnownFourCCs;
using Image = System.Drawing.Image;
using Screen = System.Windows.Forms.Screen;
using Task = System.Threading.Tasks.Task;


namespace DeskMonix
{
    public partial class FormMain : Form
    {
        #region 设备内容分享

        /// <summary>
        /// One quick-message window is shared by chat, the selection menu and incoming messages
        /// when m_bMessage is set. Its FormClosed handler resets this field, so the next caller
        /// builds a fresh window instead of touching a disposed one.
        /// </summary>
        private  FormQuickMessage _messageForm = null;
        /// <summary>
        /// Single-message window used when the socket's m_bMessage flag is false. It is reused and
        /// reset the same way as _messageForm.
        /// </summary>
        private FormSingleMessage _sendMessageForm=null;
        #endregion
        public event EventHandler<ServerdEventArgs> ServerdEvent;

        /// <summary>
        /// Static, so every FormMain shares it. Only the parameterless constructor assigns it; the
        /// recording constructor leaves it unchanged.
        /// </summary>
        public static SocketServer m_socket;
        private Thread m_ListenerClient;
        private Thread m_ListenerDeskClient;
        private Thread m_ListenerReceive;
        private Thread m_ListenerMessageReceive;
        private Thread m_ListenerTCPMessage;
        /// <summary>
        /// Frame rate that Start passes to the recording settings object. Its counterpart
        /// m_FramesPerSecond is read by CreateAviWriter.
        /// </summary>
        public int m_fps=30;
        /// <summary>
        /// Start caps this at 100 before passing it on as the Motion JPEG quality.
        /// </summary>
        public int m_quality=70;
        public string m_strReceivePath="";
        /// <summary>
        /// Counter behind the "Record{n}" tags that AddLogItem uses to pair each recording's start
        /// row with its finish message.
        /// </summary>
        public int m_iRecord = 0;
        /// <summary>
        /// On the recording instance this is the full .avi path read by CreateAviWriter. On the
        /// main form Start stores only the time stamp here, for the log text.
        /// </summary>
        string m_strFileName;
        public string m_strSaveVideoPath="";
        public string m_strSaveFilePath = "";
        /// <summary>
        /// Holds the Recorder. It is typed dynamic, so screenThread and Dispose in Stop are
        /// resolved at run time.
        /// </summary>
        private dynamic m_dRecorder;
        /// <summary>
        /// Form1_Load overwrites this default with the configured duration, clamped to
        /// 1..MAX_VIDEO_DURATION. timer1_Tick compares elapsed minutes against it.
        /// </summary>
        public int m_nRecordPeriod = 7;// 录制时间7分钟
        /// <summary>
        /// Counts timer1 ticks modulo 150. At 200 ms per tick that is 30 seconds between banner
        /// switches.
        /// </summary>
        int m_nAdCounter = 0;
        int m_nAdIndex = 1;// 1: the designer's text and m_strAdUrl (青桐工作室) show first
        // Define the desired duration limit in minutes
        public const int MAX_VIDEO_DURATION = 40;
        private const int MAX_RECORD_PERIOD = 2400;

        /// <summary>
        /// Loading animation. It is drawn for rows whose image index equals SENDLOADING, and its
        /// frames are advanced by ImageAnimator.
        /// </summary>
        private System.Drawing.Image animatedGif;
        /// <summary>
        /// Created in Form1_Load. It repaints lvwMeg every 100 ms so the loading animation keeps
        /// moving without other repaint triggers.
        /// </summary>
        private System.Windows.Forms.Timer gifTimer;
        /// <summary>
        /// Built on lvwUser in Form1_Load. The field keeps a reference to it for the form's
        /// lifetime.
        /// </summary>
        public FileDropHandler FileDropper;
        /// <summary>
        /// Screen-share window. btnDesk_Click and DeskToolStripMenuItem_Click keep at most one open
        /// through the FormClosed reset.
        /// </summary>
        private FormDeskShare _formDesk;

        /// <summary>
        /// Interactive constructor. The socket is built before InitializeComponent and receives
        /// this form. All eight subscriptions follow, so no socket event can reach a handler whose
        /// controls do not exist yet.
        /// </summary>
        public FormMain()
        {
            m_socket = new SocketServer(this);
            InitializeComponent();
            m_socket.ServerdEvent += SocketServer_ServerEvent;
            m_socket.ServerdBoolEvent += SocketServer_ServerdBoolEvent;
            m_socket.ServerdPathEvent += SocketServer_ServerPathEvent;
            m_socket.ServerdUserUpdateEvent += SocketServer_ServerdUserUpdateEvent;
            m_socket.ServerdSelectPathEvent += SocketServer_ServerdSelectPathEvent;
            // Both events go to handlers named SocketServer_ServerdSelectPathEvent. The compiler
            // picks the overload by each event's argument type: the ServerdSendEventArgs overload
            // starts a send, and the ServerdEventArgs one opens the folder picker.
            m_socket.ServerdSendEvent += SocketServer_ServerdSelectPathEvent;
            m_socket.MessageServerdSendEvent += SocketServer_MessageServerdSendEvent;
            m_socket.ServerdDeskEvent += SocketServer_ServerdDeskEvent;
        }

        // 桌面共享事件
        public void SocketServer_ServerdDeskEvent(object sender, ServerdSendEventArgs e)
        {
            // Invoke blocks the raising socket thread until the viewer is created on the UI
            // thread. A window created on a worker thread would have no message loop.
            if (lvwMeg.InvokeRequired)
            {
             
                lvwMeg.Invoke(new Action(() =>
                {
                    // 创建并显示桌面视图
                    FormDeskView deskView = new FormDeskView();
                    // Every request opens a new FormDeskView. Unlike the other child windows, no
                    // instance is kept or reused, so repeated requests stack viewers.
                    deskView.m_socket = m_socket;
                    deskView.m_Address = e.Address;

                    deskView.Show();

                }));
            }
            else
            {
                FormDeskView deskView = new FormDeskView();
                deskView.m_socket = m_socket;
                deskView.m_Address = e.Address;
                deskView.Show();

            }
        }
        /// <summary>
        /// Runs on a socket thread when a peer messages this machine. Invoke moves the work to the
        /// UI thread, and the socket thread waits until the window has been shown and updated.
        /// </summary>
        public void SocketServer_MessageServerdSendEvent(object sender, MessageServerdSendEventArgs e)
        {
            if (lvwMeg.InvokeRequired)
            {
                lvwMeg.Invoke(new Action(() => ShowSendMessage(e.Name, e.Address)));
            }
            else
            {
                ShowSendMessage(e.Name, e.Address);
            }
        }
        /// <summary>
        /// Picks the window by m_socket.m_bMessage. When it is true the shared quick-message window
        /// opens; otherwise the single-message window is created once, retargeted to name and
        /// address, refreshed and brought forward.
        /// </summary>
        public void ShowSendMessage(string name, string address)
        {
            if (m_socket.m_bMessage)
            {
                ShowMessageForm(name, address);
            }
            else
            {
                if (
                    _sendMessageForm == null ||
                    _sendMessageForm.IsDisposed)
                {
                    _sendMessageForm = new FormSingleMessage();
                    _sendMessageForm.m_socket = m_socket;
                    // Resetting the field on close makes the IsDisposed check above a fallback.
                    // Normally the field is already null after the window closes.
                    _sendMessageForm.FormClosed +=  (s, args) => _sendMessageForm = null;
                    _sendMessageForm.Show();
                }
                // Name and address are set before UpdateContent so the refresh shows the current
                // sender. Reordering these lines would show the previous one.
                _sendMessageForm.m_strName = name;
                _sendMessageForm.m_strAddress = address;
                _sendMessageForm.UpdateContent();
                _sendMessageForm.Activate();
            }
        }
        /// <summary>
        /// Same create-or-reuse pattern as the single-message window, but for FormQuickMessage and
        /// its m_name field.
        /// </summary>
        private void ShowMessageForm(string name, string address)
        {
            // 判断子窗体是否存在
            if (
                _messageForm == null ||
                _messageForm.IsDisposed)
            {
                _messageForm = new FormQuickMessage();
                _messageForm.m_socket = m_socket;
                _messageForm.FormClosed += (s, args) => _messageForm = null;
                _messageForm.Show();
            }
            _messageForm.m_name = name;
            _messageForm.m_strAddress = address;
            _messageForm.UpdateContent();
            _messageForm.Activate();
        }
        /// <summary>
        /// Called when a peer asks this machine for a file. Send receives a non-empty address, so
        /// it skips the selection check and sends to that peer alone.
        /// </summary>
        public void SocketServer_ServerdSelectPathEvent(object sender, ServerdSendEventArgs e)
        {
            if (lvwMeg.InvokeRequired)
            {
                lvwMeg.Invoke(new Action(() =>
                {
                    Send(false, e.Address, e.Name);
                }));
            }
            else
            {
                Send(false, e.Address, e.Name);
            }
        }

        /// <summary>
        /// Matches log rows by PathTag.Index, comparing the two indexes as strings. Every matching
        /// row gets the new state icon. If nothing matches, a new time-stamped row is inserted at
        /// the top. A state outside the three known codes leaves the image index at its default, so
        /// no icon is drawn, and the Path stays null, so a double-click does nothing.
        /// </summary>
        private void ProcessItemsWithTag(ServerdBoolEventArgs e)
        {
            int nGetTag = 0;
            foreach (ListViewItem item in lvwMeg.Items)
            {
                if (item.Tag is PathTag pathTag && pathTag.Index.ToString() == e.iIndex.ToString())
                {
                    if (e.iState == SocketServer.SENDSUCCESS)
                    {
                        // The state codes double as image indexes: SENDSUCCESS, SENDLOADING and
                        // SENDERR must stay valid positions in imageList1 (SendOK, loding.gif,
                        // Err). The Tag is rebuilt with m_socket.m_path as it is when the status
                        // arrives. lvwMeg_MouseDoubleClick opens that path.
                        item.ImageIndex = SocketServer.SENDSUCCESS;
                        item.Tag=new PathTag() { Index= e.iIndex , Path=m_socket.m_path };
                    }
                    else if (e.iState == SocketServer.SENDLOADING)
                    {
                        item.ImageIndex = SocketServer.SENDLOADING;
                        item.Tag = new PathTag() { Index = e.iIndex, Path = m_socket.m_path };
                    }
                    else if (e.iState == SocketServer.SENDERR)
                    {
                        item.ImageIndex = SocketServer.SENDERR;
                        item.Tag = new PathTag() { Index = e.iIndex, Path = m_socket.m_path };
                    }
                    // Counts matches so the insert below happens only for an index not yet shown.
                    // A transfer therefore keeps one row across its loading, success and error
                    // updates.
                    nGetTag++;
                }
            }
            if (nGetTag == 0)
            {
                // Example: a first status at 14:03:07 with message "a.txt" inserts a row reading
                // "14:03:07 => a.txt", placed above older rows.
                string currentTime = DateTime.Now.ToString("HH:mm:ss");
                string message = $"{currentTime} => {e.Message}";
                ListViewItem item1 = new ListViewItem(message);
                // This Tag has no Path. One of the branches below replaces it whenever the state
                // is known.
                item1.Tag = new PathTag() { Index = e.iIndex };
                if (e.iState == SocketServer.SENDSUCCESS)
                {
                    item1.ImageIndex = SocketServer.SENDSUCCESS;
                    item1.Tag = new PathTag() { Index = e.iIndex,Path=m_socket.m_path };
                }
                else if (e.iState == SocketServer.SENDLOADING)
                {
                    item1.ImageIndex = SocketServer.SENDLOADING;
                    item1.Tag = new PathTag() { Index = e.iIndex, Path = m_socket.m_path };
                }
                else if (e.iState == SocketServer.SENDERR)
                {
                    item1.ImageIndex = SocketServer.SENDERR;
                    item1.Tag = new PathTag() { Index = e.iIndex, Path = m_socket.m_path };
                }
                lvwMeg.Items.Insert(0, item1);
            }
        }
        /// <summary>
        /// Raised by the socket for transfer status. The Invoke waits on the UI thread, so the log
        /// row is up to date before the socket thread continues.
        /// </summary>
        public void SocketServer_ServerdBoolEvent(object sender, ServerdBoolEventArgs e)
        {
            if (lvwMeg.InvokeRequired)
            {
                lvwMeg.Invoke(new Action(() =>
                {
                    ProcessItemsWithTag(e);
                }));
            }
            else
            {
                ProcessItemsWithTag(e);
            }
        }

        /// <summary>
        /// With b false every message becomes a new top row. With b true it edits or inserts a row
        /// tagged "Record{m_iRecord}". Example: Start finds no "Record0" and inserts it. Stop finds
        /// "Record0", overwrites its text and moves the counter to 1. The next Start then inserts
        /// "Record1". Must run on the UI thread.
        /// </summary>
        private void AddLogItem(string message, bool b = false)
        {
            string currentTime = DateTime.Now.ToString("HH:mm:ss");
            string fullMessage = $"{currentTime} => {message}";
            if (!b)
            {
                ListViewItem item = new ListViewItem(fullMessage);
                lvwMeg.Items.Insert(0, item);
            }
            else
            {
                int nGetTag = 0;
                foreach (ListViewItem lvItem in lvwMeg.Items)
                {
                    // Tags set by ProcessItemsWithTag are PathTag objects. Their ToString is
                    // compared here too, so they match only if it happens to produce the "Record"
                    // text.
                    if (lvItem.Tag != null && lvItem.Tag.ToString() == $"Record{m_iRecord}")
                    {
                        lvItem.Text = fullMessage;
                        m_iRecord++;
                        nGetTag++;
                    }
                }
                if (nGetTag == 0)
                {
                    ListViewItem item = new ListViewItem(fullMessage);
                    item.Tag = $"Record{m_iRecord}";
                    lvwMeg.Items.Insert(0, item);
                }
            }
        }

        // 方法：写入日志（确保线程安全）
        public void WriteLog(string message)
        {
            // Callable from any thread. Invoke is synchronous, so the caller returns only after
            // the row has been inserted.
            if (lvwMeg.InvokeRequired)
            {
                lvwMeg.Invoke(new Action(() =>
                {
                    AddLogItem(message, false);
                }));
            }
            else
            {
                AddLogItem(message, false);
            }
        }
        public void WriteFilePath(string message, string filePath)
        {
        }
        /// <summary>
        /// Plain text events from the socket become log rows, stamped with the current time.
        /// </summary>
        private void SocketServer_ServerEvent(object sender, ServerdEventArgs e)
        {
            WriteLog(e.Message);
        }
        /// <summary>
        /// Forwards the message with the receive folder last chosen in SelectPath.
        /// </summary>
        private void SocketServer_ServerPathEvent(object sender, ServerdEventArgs e)
        {
            WriteFilePath(e.Message, m_strReceivePath);
        }

        /// <summary>
        /// Meant for the recording instance built by the four-argument constructor, which sets
        /// m_strFileName to the full .avi path and m_FramesPerSecond. EmitIndex1 also writes the
        /// AVI 1.0 idx1 index.
        /// </summary>
        public SharpAvi.Output.AviWriter CreateAviWriter()
        {
            return new SharpAvi.Output.AviWriter(m_strFileName)
            {
                FramesPerSecond = m_FramesPerSecond,
                EmitIndex1 = true,
            };
        }
        /// <summary>
        /// The chosen folder is the receive folder. m_bSelect tells the socket whether
        /// the user picked one or cancelled.
        /// </summary>
        public void SelectPath()
        {
            // 打开 FolderBrowserDialog
            DialogResult result = folderBrowserDialog1.ShowDialog(this);

            // 检查用户是否点击了 OK 按钮
            if (result == DialogResult.OK)
            {
                // 获取用户选择的路径
                m_strReceivePath = folderBrowserDialog1.SelectedPath;

                // The path is set before m_bSelect, so a receive that sees true reads this folder.
                m_socket.m_path = folderBrowserDialog1.SelectedPath;
                // The socket reads m_bSelect to learn whether a folder was chosen. On cancel only
                // the flag changes, and m_path keeps its previous value.
                m_socket.m_bSelect = true;
            }
            else
            {
                m_socket.m_bSelect = false;
            }
        }
        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so the socket thread blocks until the dialog is
        /// closed and SelectPath has set m_bSelect.
        /// </summary>
        public void SocketServer_ServerdSelectPathEvent(object sender, ServerdEventArgs e)
        {
            if (lvwUser.InvokeRequired)
            {
                lvwUser.Invoke((MethodInvoker)(() => SelectPath()));
            }
            else
            {
                SelectPath();
            }
        }

        /// <summary>
        /// BeginInvoke queues the rebuild and returns at once, so the socket thread does not wait
        /// for the list redraw.
        /// </summary>
        public void SocketServer_ServerdUserUpdateEvent(object sender, ServerdEventArgs e)
        {
            // 必须通过 Invoke 或 BeginInvoke 在 UI 线程操作控件
            if (lvwUser.InvokeRequired)
            {
                // 异步调用（推荐）
                lvwUser.BeginInvoke(new Action(() => UpdateUserListView()));
            }
            else
            {
                UpdateUserListView();
            }
        }


        // 更新用户列表视图
        public void UpdateUserListView()
        {
            // The list is rebuilt from scratch each time, so rows that were selected before an
            // update are no longer selected.
            lvwUser.Items.Clear();
            // Locks the shared client list while reading it, so threads that lock the same list
            // cannot change it during the loop.
            lock (SocketServer.m_lstClient)
            {
                foreach (var user in SocketServer.m_lstClient)
                {
                    // 创建 ListViewItem 项
                    ListViewItem item = new ListViewItem(user.Name);
                    // The IP stored in Tag is what Send, RequestToolStripMenuItem_Click and the
                    // other peer actions read as the target address.
                    item.Tag = user.Ip;

                    // 添加其他属性
                    item.SubItems.Add(user.Position); // 职位列
                    // toolStripMenuItem3_Click compares this third column with the literal "是" to
                    // decide whether the peer can be viewed.
                    item.SubItems.Add(user.Desk?"是":"否"); // 共享屏幕

                    lvwUser.Items.Add(item);
                }
            }
        }


        // 动画帧切换事件处理器
        private void OnFrameChanged(object sender, EventArgs e)
        {
            // 动态更新当前帧
            ImageAnimator.UpdateFrames(animatedGif);
        }
        /// <summary>
        /// Reads the options file on each call. Both the button's enabled state and its icon follow
        /// the "USER"/"DeskCarema" flag, which defaults to false when absent.
        /// </summary>
        public void UpdateAIDialogue()
        {
            LabStocks.FileOption calc = SocketServer.ReadOption();
            btnDialougue.Enabled = calc.GetBool("USER", "DeskCarema", false);
            if (calc.GetBool("USER", "DeskCarema", false))
            {
                btnDialougue.BackgroundImage = global::DeskMonix.Properties.Resources.Robot;
            }
            else
            {
                btnDialougue.BackgroundImage = global::DeskMonix.Properties.Resources.AIClose;
            }
        }

        /// <summary>
        /// Stores the local IPv4 address on the socket. Form1_Load calls this first so the value is
        /// ready before listeners start and before the first broadcast.
        /// </summary>
        public void GetIP()
        {
            m_socket.m_strAddress = m_socket.GetLocalIPv4();
        }
       
        
        /// <summary>
        /// Startup order matters. The address, send folder and column come first. The computer name
        /// is read before the three listener threads start. SetBroadCastOption runs before the
        /// announce is queued after a 200 ms pause on the UI thread. The two receive threads and
        /// timer1 start last.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            GetIP();
            FileDropper = new FileDropHandler(lvwUser);

            // Empties the outgoing copy folder so copies from an earlier run do not pile up.
            ClearFile();
            animatedGif = Properties.Resources.loding;
            ImageAnimator.Animate(animatedGif, OnFrameChanged);

            // ▼▼▼ 必须设置 View 为 Details ▼▼▼
            lvwMeg.View = View.Details;

            // 初始化动画定时器（约 10 FPS）
            gifTimer = new System.Windows.Forms.Timer();
            gifTimer.Interval = 100;
            gifTimer.Tick += (s, ev) => lvwMeg.Invalidate();
            gifTimer.Start();
            lvwMeg.Columns.Add("事件", 300);
            // Stretches the single column to the control's client width, replacing the 300 given
            // just above.
            lvwMeg.Columns[0].Width = lvwMeg.ClientSize.Width;
            m_socket.GetComputerName();
            m_ListenerClient = new Thread(m_socket.ListenBroadcasts);
            m_ListenerClient.Start();

            m_ListenerDeskClient = new Thread(m_socket.ListenBroadcastsDesk);
            m_ListenerDeskClient.Start();

            m_ListenerTCPMessage = new Thread(m_socket.ReceiveTcpMessage);
            m_ListenerTCPMessage.Start();
            m_socket.SetBroadCastOption();
            UpdateAIDialogue();
            // 确保监听器准备就绪后发送广播
            System.Threading.Thread.Sleep(200);
            // The announce runs on the thread pool so a slow network call cannot freeze startup. A
            // failure is only written to the console.
            Task.Run(() =>
            {
                try
                {
                    m_socket.Broadcast(true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error occurred: {ex.Message}");
                }
            });

            // Reads the record folder and duration. An empty or missing folder falls back to the
            // user's Videos folder.
            LabStocks.FileOption calc = SocketServer.ReadOption();
            var strSavePath=calc.GetText("RECORD", "location", null);
            if (String.IsNullOrEmpty(strSavePath)) {
                m_strSaveVideoPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            }
            else
            {
                m_strSaveVideoPath = strSavePath;
            }
            // Clamps the duration in minutes. A missing value gives 0 and becomes 1, and 55
            // becomes 40.
            m_nRecordPeriod = calc.GetInt("RECORD", "duration", 0);
            if (m_nRecordPeriod > MAX_VIDEO_DURATION)
                m_nRecordPeriod = MAX_VIDEO_DURATION;
            else if (m_nRecordPeriod<1)
                m_nRecordPeriod = 1;
            #region 判断保存目录是否有效
            // A configured folder that no longer exists also falls back to the Videos folder.
            if (string.IsNullOrWhiteSpace(m_strSaveVideoPath) || !System.IO.Directory.Exists(m_strSaveVideoPath))
            {
                m_strSaveVideoPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            }
            #endregion
            m_ListenerReceive = new Thread(m_socket.ListenMessage);
            m_ListenerReceive.Start();

            m_ListenerMessageReceive = new Thread(m_socket.ReceiveSendMessage);
            m_ListenerMessageReceive.Start();
            // Start the timer
            timer1.Enabled = true;
        }
        #region 屏幕录制
        public bool m_bRecordStarted = false;
        /// <summary>
        /// Builds a settings carrier for Recorder, not a window. InitializeComponent is not called,
        /// so it has no controls, and the static socket is left untouched. Width and Height take
        /// the primary screen's full bounds, for example 1920 by 1080.
        /// </summary>
        public FormMain(string filename, int frameRate, FourCC encoder, int quality)
        {
            m_strFileName = filename;
            m_FramesPerSecond = frameRate;
            Codec = encoder;
            m_Quality = quality;
            var screenBounds = Screen.PrimaryScreen;
            Width = screenBounds.Bounds.Width;
            Height = screenBounds.Bounds.Height;
        }

        /// <summary>
        /// These hide Form.Width and Form.Height with plain properties, so setting them records the
        /// screen size without resizing any window.
        /// </summary>
        public new int Height { get; private set; }
        public new int Width { get; private set; }
        public int m_FramesPerSecond;
        public int m_Quality;
        /// <summary>
        /// Start always passes Codecs.MotionJpeg here, so CreateVideoStream takes its Motion JPEG
        /// branch for recordings started from this form.
        /// </summary>
        FourCC Codec;
      

        /// <summary>
        /// Chooses the stream type from Codec. Uncompressed ignores quality, Motion JPEG uses
        /// m_Quality, and any other FourCC goes to SharpAvi's MPEG-4 stream with the writer's frame
        /// rate.
        /// </summary>
        public SharpAvi.Output.IAviVideoStream CreateVideoStream(SharpAvi.Output.AviWriter writer)
        {
            if (Codec == Codecs.Uncompressed)
                return writer.AddUncompressedVideoStream(Width, Height);
            else if (Codec == Codecs.MotionJpeg)
                return writer.AddMotionJpegVideoStream(Width, Height, m_Quality);
            else
            {
                return writer.AddMpeg4VideoStream(Width, Height, (double)writer.FramesPerSecond,
                    0,
                    m_Quality,
                    Codec,true);
            }
        }
        #endregion
        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        private void button3_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.ShowDialog();
        

        }
        #region 发送文件功能

        private void btnFile_Click(object sender, EventArgs e)
        {

        }
        #region 方法
        // 清理文件筐旧文件
        public void ClearFile()
        {
            // The folder is the application path joined to SEND_FILE. Only files directly inside
            // it are deleted; subfolders are left as they are.
            string strFileName = SocketServer.strAppPath + "//" + SocketServer.SEND_FILE;
            if (!Directory.Exists(strFileName))
            {
                Directory.CreateDirectory(strFileName);
            }else
            {
                // 删除目录下所有文件
                Directory.GetFiles(strFileName).ToList().ForEach(File.Delete);
            }
        }

        // 拷贝文件到文件筐
        public List<string> CopyFile(string strNameFile, int iNumber)
        {
            // Makes numbered copies so each recipient's send reads its own file. Example:
            // report.pdf with iNumber 3 gives report_1.pdf, report_2.pdf and report_3.pdf.
            // Existing copies with those names are overwritten, and an iNumber of 0 returns an
            // empty list.
            string strFileName = SocketServer.strAppPath + "//" + SocketServer.SEND_FILE;
            // 确保目标目录存在
            if (!System.IO.Directory.Exists(strFileName))
            {
                System.IO.Directory.CreateDirectory(strFileName);
            }
            // 获取不带扩展名的文件名和扩展名
            string fileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(strNameFile);
            string fileExt = System.IO.Path.GetExtension(strNameFile);
            List<string> arrPathFile = new List<string>();
            // 循环复制文件
            for (int i = 0; i < iNumber; i++)
            {
                // 生成目标文件名，序号递增
                string newFileName = $"{fileNameWithoutExt}_{i + 1}{fileExt}";
                // 生成完整的目标路径
                string destFilePath = System.IO.Path.Combine(strFileName, newFileName);
                // 复制文件，overwrite: true 表示如果文件已存在则覆盖
                System.IO.File.Copy(strNameFile, destFilePath, overwrite: true);
                // The list order follows the copy numbers, and callers pair entry i with the i-th
                // selected user.
                arrPathFile.Add(destFilePath); // 记录目标文件路径
            }
            return arrPathFile;
        }

        /// <summary>
        /// On the UI thread Invoke runs the delegate directly; from a worker it waits for the UI
        /// thread. Either way the checks below see the current selection. Empty strAddress and name
        /// arguments are replaced by the first selected row's Tag and first column; a peer's
        /// request gives them, and the file goes to that peer alone.
        /// </summary>
        public void Send(bool b, string strAddress = "", string name = "")
        {
            // bRequest is true when a peer asked for the file. That path ignores the list
            // selection and never shows the "select a member" warning.
            bool bRun = false;
            bool bRequest = !string.IsNullOrEmpty(strAddress);
            lvwUser.Invoke((MethodInvoker)(() =>
            {
                if (bRequest)
                    bRun = true;
                else if (lvwUser.SelectedItems.Count == 0)
                {
                    MessageBox.Show("请选择想发送的成员");
                }
                else
                {
                    bRun = true;
                    // 提前取出第一个选中项的地址和名称
                    ListViewItem selectedItem = lvwUser.SelectedItems[0];
                    strAddress = selectedItem.Tag as string;
                    name = selectedItem.SubItems[0].Text;
                }
            }));
            // Nothing was selected and no address was given, so the warning has already been
            // shown.
            if (bRun == false)
                return;
            // 根据用户选择的数量构造确认文本
            string strMsg = "";
            lvwUser.Invoke((MethodInvoker)(() =>
            {
                // Example: three rows selected with no request gives a prompt naming 3 members. A
                // request, or a single selected row, names the one target instead.
                if (lvwUser.SelectedItems.Count > 1 && !bRequest)
                {
                    strMsg = $"是否发送文件给选中的 {lvwUser.SelectedItems.Count} 位成员？";
                }
                else
                {
                    strMsg = $"是否发送文件给{name}？"; // name由之前赋值，此时已获得完整信息
                }
            }));
            DialogResult result = MessageBox.Show(strMsg, "发送文件", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                // b false asks for a file now. b true resends m_strSaveFilePath, the file chosen
                // on an earlier false call.
                if (!b)
                {
                    OpenFileDialog openFileDialog1 = new OpenFileDialog();
                    if (openFileDialog1.ShowDialog() != DialogResult.OK)
                        return; // 用户取消
                    string selectedFile = openFileDialog1.FileName;
                    // Kept so a later call with b true can resend the same file.
                    m_strSaveFilePath = selectedFile;

                    // 如果只选中了一个，直接发送
                    if (lvwUser.SelectedItems.Count <= 1 || bRequest)
                    {

                        // The send runs on the thread pool. GetTagIndex is called there, giving
                        // each transfer the index that its status events later match in
                        // ProcessItemsWithTag.
                        Task.Run(() =>
                        {
                            try
                            {
                                m_socket.Send(strAddress, name, selectedFile, m_socket.GetTagIndex());

                            }
                            catch (Exception ex)
                            {

                                this.Invoke((MethodInvoker)(() =>
                                {
                                    MessageBox.Show("发生错误: " + ex.Message);
                                }));
                            }
                        });

                    }
                    else
                    {
                        // 多选状态：获取当前选中数量
                        int selectedCount = lvwUser.SelectedItems.Count;
                        // 复制文件，生成与选中数量一致的副本
                        List<string> copiedFiles = CopyFile(selectedFile, selectedCount);
                        // i walks the copies in the same order as SelectedItems, so each user
                        // receives the copy made for them.
                        int i = 0;
                        foreach (ListViewItem item in lvwUser.SelectedItems)
                        {
                            // Each value is copied into its own local before Task.Run, so every
                            // task captures its own target rather than the loop's last one.
                            string targetCopy = item.Tag.ToString();
                            string nameCopy = item.SubItems[0].Text;
                            string filePathCopy = copiedFiles[i];
                            i++;
                            Task.Run(() =>
                            {
                                try
                                {
                                    m_socket.Send(targetCopy, nameCopy, filePathCopy, m_socket.GetTagIndex());
                                }
                                catch (Exception ex)
                                {
                                    this.Invoke((MethodInvoker)(() =>
                                    {
                                        MessageBox.Show("发送给 " + item.Text + " 失败: " + ex.Message);
                                    }));
                                }
                            });
                        }
                    }
                }
                else
                {
                    // 当 b 为 true 时，使用之前记录的保存路径重新发送
                    lvwUser.Invoke((MethodInvoker)(() =>
                    {

                        // This branch runs inside Invoke, so the selection count and the copying
                        // happen on the UI thread. The sends themselves still go to the thread
                        // pool.
                        if (lvwUser.SelectedItems.Count <= 1)
                        {
                            Task.Run(() =>
                            {
                                try
                                {
                                    m_socket.Send(strAddress, name, m_strSaveFilePath, m_socket.GetTagIndex());
                                }
                                catch (Exception ex)
                                {
                                    this.Invoke((MethodInvoker)(() =>
                                    {
                                        MessageBox.Show("发生错误: " + ex.Message);
                                    }));
                                }
                            });
                        }
                        else
                        {
                            int selectedCount = lvwUser.SelectedItems.Count;
                            List<string> copiedFiles = CopyFile(m_strSaveFilePath, selectedCount);
                            int i = 0;
                                foreach (ListViewItem item in lvwUser.SelectedItems)
                            {
                                string targetCopy = item.Tag.ToString();
                                string nameCopy = item.SubItems[0].Text;
                                string filePathCopy = copiedFiles[i];
                                i++;
                                Task.Run(() =>
                                {
                                    try
                                    {
                                        m_socket.Send(targetCopy, nameCopy, filePathCopy, m_socket.GetTagIndex());
                                    }
                                    catch (Exception ex)
                                    {
                                        this.Invoke((MethodInvoker)(() =>
                                        {
                                            MessageBox.Show("发送给 " + item.Text + " 失败: " + ex.Message);
                                        }));
                                    }
                                });
                            }
                        }
                    }));
                }
            }
            else
            {
                // 用户选择不发送，直接退出
                return;
            }
        }
      
        /// <summary>
        /// Multi-file send, reached from drag-and-drop with b true and the dropped paths. With b
        /// false it opens a multi-select file dialog and sends those files instead. The selection
        /// is snapshotted once, so later clicks cannot change the targets.
        /// </summary>
        public void Send(bool b, string[] lstPath, string strAddress = "", string name = "")
        {
            // 获取所有被选中的项
            List<ListViewItem> selectedUsers = new List<ListViewItem>();
            // Invoke lets this run from the drag-and-drop worker thread while the selection is
            // read on the UI thread.
            lvwUser.Invoke((MethodInvoker)(() =>
            {
                if (lvwUser.SelectedItems.Count == 0)
                {
                    MessageBox.Show("请选择想发送的成员");
                    // 不添加任何项，后续执行将直接退出
                }
                else
                {
                    foreach (ListViewItem item in lvwUser.SelectedItems)
                    {
                        selectedUsers.Add(item);
                    }
                }
            }));
            if (selectedUsers.Count == 0)
                return; // 没有选中成员，直接退出

            // 根据选中数量构造确认信息
            string promptText = "";
            lvwUser.Invoke((MethodInvoker)(() =>
            {
                if (selectedUsers.Count > 1)
                    promptText = $"是否发送 {lstPath.Length} 个文件给选中的 {selectedUsers.Count} 位成员？";
                else
                    promptText = $"是否发送 {lstPath.Length} 个文件给 {selectedUsers[0].SubItems[0].Text}？";
            }));
            DialogResult result = MessageBox.Show(promptText, "发送文件", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result != DialogResult.Yes)
                return;

            if (!b)
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Multiselect = true; // 支持多选
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                    return; // 用户取消选择
                // Replaces the passed paths with the files the user picked.
                lstPath = openFileDialog1.FileNames;
            }
            // 遍历所有待发送文件
            foreach (string filePath in lstPath)
            {
                // Each file goes to every selected user. Example: two files and three users call
                // CopyFile twice, making three copies each, and start six sends.
                if (selectedUsers.Count == 1)
                {
                    // 单个选中，直接发送
                    ListViewItem user = selectedUsers[0];
                    string addr = user.Tag.ToString();
                    string userName = user.SubItems[0].Text;
                    Task.Run(() =>
                    {
                        try
                        {
                            m_socket.Send(addr, userName, filePath, m_socket.GetTagIndex());

                        }
                        catch (Exception ex)
                        {
                            this.Invoke((MethodInvoker)(() =>
                            {
                                MessageBox.Show("发送文件失败: " + ex.Message);
                            }));
                        }
                    });
                }
                else
                {
                    // 多选：按选中数量复制文件
                    List<string> copiedFiles = CopyFile(filePath, selectedUsers.Count);
                    for (int index = 0; index < selectedUsers.Count; index++)
                    {
                        ListViewItem user = selectedUsers[index];
                        string addr = user.Tag.ToString();
                        string userName = user.SubItems[0].Text;
                        string copiedFile = copiedFiles[index];
                        Task.Run(() =>
                        {
                            try
                            {
                                m_socket.Send(addr, userName, copiedFile,m_socket.GetTagIndex());
                            }
                            catch (Exception ex)
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    MessageBox.Show("发送给 " + userName + " 的文件失败: " + ex.Message);
                                }));
                            }
                        });
                    }
                }
            }
        }

        #endregion
        #endregion

        private void btnLister_Click(object sender, EventArgs e)
        {

        }

        private void btnReceive_Click(object sender, EventArgs e)
        {

        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// A user close hides the window to the tray and the process keeps running. Other close
        /// reasons, such as shutdown, proceed and end the listeners.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 判断是否是用户关闭（而不是程序代码关闭）
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling keeps the form and its listeners alive. The tray icon's double-click
                // handler shows it again.
                e.Cancel = true; // 取消关闭
                this.Hide();    // 隐藏窗体
                
            }
            else
            {
                // The close goes on, so the listener threads stop as on the exit menu; these
                // foreground threads would otherwise keep the process running.
                StopListeners();
            }
        }

        /// <summary>
        /// Restores the hidden window from the tray and brings it forward.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.Visible)
            {
                this.Visible = true;
            }
            this.Activate(); // 将窗口置顶
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            
            
        }

        /// <summary>
        /// Listeners stop first, while the socket is still open. Only then is the form torn down.
        /// </summary>
        private void ExitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            StopListeners();
            Dispose();
            Close();
           
        }

        /// <summary>
        /// Runs on the UI thread and blocks it until each thread has returned. StopListener signals
        /// the loops first. The two broadcast listeners and the message receiver are joined before
        /// the closing broadcast, and the remaining two threads after it. The socket is closed
        /// last.
        /// </summary>
        private void StopListeners()
        {
            m_socket.StopListener();
          
            m_ListenerClient.Join();
            m_ListenerDeskClient.Join();
            m_ListenerMessageReceive.Join();
            m_socket.Broadcast(false);
            m_ListenerReceive.Join();
            m_ListenerTCPMessage.Join();
            m_socket.Close();
            // Mono's NotifyIcon does not join the components container, so the form's Dispose
            // would leave the tray icon to a finalizer that blocks the process at exit.
            notifyIcon1.Dispose();
        }
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
         

        }
        /// <summary>
        /// Despite the "X" caption, this only hides the window; the process and listeners keep
        /// running.
        /// </summary>
        private void btnMin_Click(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Same as the tray menu's stop item while a recording is running.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            Stop();
        }
        /// <summary>
        /// Shared by every drag handler. The pressed control's own MouseDown sets it in the form
        /// its MouseMove expects.
        /// </summary>
        private System.Drawing.Point mouseLocation;
        private bool isDragging;

        /// <summary>
        /// Stores the negated press point. Example: pressing at (10,5) stores (-10,-5). Then a
        /// cursor at screen (500,300) places the form at (490,295), keeping the grab point under
        /// the cursor.
        /// </summary>
        private void FormMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseLocation = new System.Drawing.Point(-e.X, -e.Y);
                isDragging = true;
            }
        }

        private void FormMain_MouseUp(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                isDragging = false;
            }
        }

        private void FormMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                System.Drawing.Point currentLocation = Control.MousePosition;
                currentLocation.Offset(mouseLocation.X, mouseLocation.Y);
                this.Location = currentLocation;
            }
        }
        #region 动态平滑移动

        /// <summary>
        /// panel3 is docked at the form's top-left, so its coordinates equal the form's and the
        /// same negated-offset method works.
        /// </summary>
        private void panel3_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseLocation = new System.Drawing.Point(-e.X, -e.Y);
                isDragging = true;
            }
        }

        private void panel3_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                System.Drawing.Point currentLocation = Control.MousePosition;
                currentLocation.Offset(mouseLocation.X, mouseLocation.Y);
                this.Location = currentLocation;
            }
        }

        private void panel3_MouseUp(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                isDragging = false;
            }
        }

        private void panel1_MouseEnter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This panel uses a delta method instead and stores the press point unnegated. It must not
        /// be mixed with the screen-position handlers above.
        /// </summary>
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseLocation = new System.Drawing.Point(e.X, e.Y);
                isDragging = true;
            }
        }

        /// <summary>
        /// Example: pressed at (20,10), a move reported at (25,12) shifts the form by (5,2). The
        /// panel moves with the form, so later events are again measured from the grab point.
        /// </summary>
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Location = new System.Drawing.Point(
                        Location.X + e.X - mouseLocation.X,
                        Location.Y + e.Y - mouseLocation.Y);
                }
            }
        }

        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                isDragging = false;
            }
        }
        #endregion
        private void label2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Applies the dialog's values whatever the dialog result. It then re-announces this
        /// machine so peers see the new name and position, and refreshes the AI button from the
        /// options file.
        /// </summary>
        private void btnSetting_Click(object sender, EventArgs e)
        {
            FormSet Set = new FormSet();
            Set.m_strRecordPath = m_strSaveVideoPath;
            Set.m_strName = m_socket.m_Name;
            Set.m_Position = m_socket.m_Position;
            Set.m_nRecordPeriod = m_nRecordPeriod;
            Set.ShowDialog();

            m_strSaveVideoPath = Set.m_strRecordPath;
            m_socket.m_Name = Set.m_strName;
            m_socket.m_Position = Set.m_Position;
            m_nRecordPeriod = Set.m_nRecordPeriod;
            m_socket.Broadcast(true);
            UpdateAIDialogue();
        }

        /// <summary>
        /// Unlike the button, this applies values only when the dialog returns OK, and it does not
        /// refresh the AI button.
        /// </summary>
        private void SettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            FormSet Set = new FormSet();
            Set.m_strRecordPath = m_strSaveVideoPath;
            Set.m_strName = m_socket.m_Name;
            Set.m_Position = m_socket.m_Position;
            Set.m_nRecordPeriod = m_nRecordPeriod;
            DialogResult result = Set.ShowDialog();
            if (result==DialogResult.OK)
            {
               

                m_strSaveVideoPath = Set.m_strRecordPath;
                m_socket.m_Name = Set.m_strName;
                m_socket.m_Position = Set.m_Position;
                m_nRecordPeriod = Set.m_nRecordPeriod;
                m_socket.Broadcast(true);
            }
        }

        /// <summary>
        /// Double-clicking a user sends a chosen file to the selected rows.
        /// </summary>
        private void lvwUser_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Send(false, "", "");
        }

        private void lvwUser_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void picLoding_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Runs every 200 ms. It ends a recording once elapsed minutes reach m_nRecordPeriod, so a
        /// 7-minute limit stops within one tick after 7:00. It also rotates the banner every 150
        /// ticks.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (m_bRecordStarted)
            {
                // Calculate the elapsed time in minutes
                TimeSpan elapsedTime = DateTime.Now - m_startTime;
                if (elapsedTime.TotalMinutes >= m_nRecordPeriod)
                {
                    Stop();
                }
            }
            m_nAdCounter++;
            m_nAdCounter %= 150;
            if (m_nAdCounter == 0)
            {
                // The index alternates between 0 and 1. Each switch swaps the banner text and the
                // address llbAd_LinkClicked opens together, so they always match.
                if (m_nAdIndex == 0)
                {
                    m_nAdIndex = 1;
                    llbAd.Text = "本软件最新版在青桐工作室网站下载";
                    m_strAdUrl = "http://www.qingtong-studio.example";
                }
                else
                {
                    m_nAdIndex = 0;
                    llbAd.Text = "本软件部分功能由UNITAKE库提供支持";
                    m_strAdUrl = "http://www.unitake-support.example";
                }
            }
        }

        /// <summary>
        /// The title label uses the same delta method as panel1, with coordinates relative to the
        /// label.
        /// </summary>
        private void label7_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseLocation = new System.Drawing.Point(e.X, e.Y);
                isDragging = true;
            }
        }

        private void label7_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Location = new System.Drawing.Point(Location.X + e.X - mouseLocation.X, Location.Y + e.Y - mouseLocation.Y);
                }
            }
        }

        private void label7_MouseUp(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                isDragging = false;
            }
        }

        private void lvwMeg_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void label7_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// OwnerDraw is on. In Details view nothing is drawn here, leaving each cell to
        /// lvwMeg_DrawSubItem.
        /// </summary>
        private void lvwMeg_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            if (lvwMeg.View != View.Details)
                e.DrawDefault = true;
        }

        /// <summary>
        /// Draws each cell as text with a 16x16 status icon on the right. Rows whose image index is
        /// SENDLOADING get the animated image, advanced to its current frame, instead of the list's
        /// static image.
        /// </summary>
        private void lvwMeg_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ListViewItem item = e.Item;
            Graphics g = e.Graphics;
            Rectangle bounds = e.Bounds;

            // 绘制默认背景
            e.DrawBackground();

            // 获取图像代理
            Image GetImageProxy()
            {
                // The same range check decides hasImage below. A row with no image keeps the full
                // width for its text.
                if (item.ImageIndex >= 0 && item.ImageIndex < lvwMeg.SmallImageList.Images.Count)
                {
                    if(item.ImageIndex== SocketServer.SENDLOADING)
                    {
                        return animatedGif;
                    }
                    else
                    {
                        return lvwMeg.SmallImageList.Images[item.ImageIndex];
                    }
                    
                }
                return null;
            }

            // 检查是否有有效图像
            bool hasImage = item.ImageIndex >= 0 && item.ImageIndex < lvwMeg.SmallImageList.Images.Count;
            var image = GetImageProxy();
            // 计算文本区域（如果有图像则留出空间）
            int imageWidth = hasImage ? 20 : 0;
            Rectangle textBounds = new Rectangle(
                bounds.Left,
                bounds.Top,
                bounds.Width - imageWidth,
                bounds.Height);

            // 绘制文本
            TextRenderer.DrawText(
                g,
                e.SubItem.Text,
                lvwMeg.Font,
                textBounds,
                lvwMeg.ForeColor,
                TextFormatFlags.NoPrefix |
                TextFormatFlags.EndEllipsis |        // 自动显示...
                TextFormatFlags.VerticalCenter);

            // 绘制图像（如果有）
            if (image != null)
            {
                // 每次重绘时强制更新动画帧
                ImageAnimator.UpdateFrames(animatedGif);

                // 计算绘制位置（文本右侧）
                int imgLeft = bounds.Right - 16 - 4;
                // Example: a 20 px high cell with Top 40 gives imgTop 42, centring the 16 px icon
                // vertically.
                int imgTop = bounds.Top + (bounds.Height - 16) / 2;

                // 重绘图像
                g.DrawImage(image, new Rectangle(imgLeft, imgTop, 16, 16));
            }
        }

        private void lvwMeg_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // 保持列头默认绘制
            e.DrawDefault = true;
        }

        /// <summary>
        /// Opens the file-transfer window modally from the tray menu.
        /// </summary>
        private void SendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormSend Send = new FormSend();
            Send.ShowDialog();
        }
        #region 关于
        /// <summary>
        /// The logo opens the about window modally.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            FormAbout About = new FormAbout();
            About.ShowDialog();
        }
        #endregion

        private void btnStart_Click_1(object sender, EventArgs e)
        {
            Start();
        }

        // ********录屏控制函数**********
        public void Start()
        {
            // A second start is refused while m_bRecordStarted is set.
            if (m_bRecordStarted)
            {
                
                MessageBox.Show("请停止录制");
                return; // Prevent starting while already started
            }
            // 在录制开始时执行路径检查
            if (m_strSaveVideoPath != null)
            {
                // 如果未选择路径或路径不存在，则使用默认路径
                if (string.IsNullOrWhiteSpace(m_strSaveVideoPath) || !System.IO.Directory.Exists(m_strSaveVideoPath))
                {
                    m_strSaveVideoPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                }
                // Builds a second FormMain through the four-argument constructor and hands it to
                // Recorder. The full path is folder + "\" + stamp + ".avi". The stamp has the form
                // year-month-day-hour-minute-second. m_strFileName on this form keeps only the
                // stamp, which the log line below uses. Frame rate is m_fps, 30, and codec
                // Motion JPEG. Quality is capped at 100, so the default 70 passes as 70 and 120
                // would pass as 100.
                m_dRecorder = new Recorder(new FormMain(m_strSaveVideoPath + "\\" + (m_strFileName = string.Format("{0:yyyy-MM-dd-HH-mm-ss}", DateTime.Now)) + ".avi", m_fps, Codecs.MotionJpeg, m_quality > 100 ? 100 : m_quality));
                // The flag, button states, icons and menu text switch together so the stop button,
                // tray item and timer1_Tick all see a running recording.
                m_bRecordStarted = true;
            btnStop.Enabled = true;
            btnStart.Enabled = false;
                m_startTime = DateTime.Now;
                btnStart.BackgroundImage = global::DeskMonix.Properties.Resources.StartClose;
                btnStop.BackgroundImage = global::DeskMonix.Properties.Resources.StopOpen;
                StartToolStripMenuItem.Text = "停止录制";
                // Passing true tags this row so Stop's message overwrites it instead of adding
                // another.
                AddLogItem(m_strFileName + "录制中", true);
                // Hides the main window so it does not appear in the recording.
                this.Hide();
            }
            else
            {
                MessageBox.Show("请选择保存路径");
            }
            
        }
        DateTime m_startTime;
        /// <summary>
        /// Acts only while the recorder's thread is alive. Disposing the recorder ends the
        /// recording, then the buttons, menu text and record log row are switched back. If the
        /// thread has already ended, none of this runs and m_bRecordStarted stays true.
        /// </summary>
        public void Stop()
        {
            if (m_bRecordStarted)
            {
             
                // dynamic dispatch: screenThread and Dispose are looked up on the Recorder object
                // at run time.
                if (m_dRecorder.screenThread.IsAlive)
                {
                    m_dRecorder.Dispose();
                btnStop.Enabled = false;
                btnStart.Enabled = true;
                    m_bRecordStarted = false;
                    btnStart.BackgroundImage = global::DeskMonix.Properties.Resources.StartOpen;
                    btnStop.BackgroundImage = global::DeskMonix.Properties.Resources.StopClose;
                    StartToolStripMenuItem.Text = "录制桌面";
                   AddLogItem("录制完成, 文件保存在" + m_strSaveVideoPath, true);
            }
            }
            else
            {
                MessageBox.Show("请开始录制");
            }
        }

        /// <summary>
        /// The tray item toggles between starting and stopping based on m_bRecordStarted.
        /// </summary>
        private void StartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_bRecordStarted)
            {
                Stop();
            }
            else
            {
                Start();
            }
        }

        /// <summary>
        /// Dropped files arrive as a string array. The send runs on the thread pool so its Invoke
        /// calls and prompts do not block the drop. Passing a string[] selects the multi-file Send
        /// overload with b true, so no file dialog opens.
        /// </summary>
        private void lvwUser_DragDrop(object sender, DragEventArgs e)
        {
            // 启动新线程处理文件操作，避免阻塞UI线程
            var result = e.Data.GetData(DataFormats.FileDrop);
            Task.Run(() =>
            {
                Send(true, (string[])result);
            });
        }

        private void lvwUser_DragEnter(object sender, DragEventArgs e)
        {
         
        }

        /// <summary>
        /// Asks the first selected peer for a file by its IP from Tag. The peer's reply reaches
        /// SocketServer_ServerdSelectPathEvent.
        /// </summary>
        private void RequestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvwUser.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择想发送的成员");
                return; // 没有选中项，直接退出方法
            }

            // 获取第一个选中的ListViewItem
            var selectedItem = lvwUser.SelectedItems[0];

            // 获取Tag属性（转换为string类型）
            string selectedTag = selectedItem.Tag as string;
            m_socket.SendRequestMessage(selectedTag);

        }

        /// <summary>
        /// Same as double-clicking a user: picks one file and sends it to the selected rows.
        /// </summary>
        private void SendFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Send(false, "", "");
        }

        #region AI对话框
        /// <summary>
        /// The button is enabled only when UpdateAIDialogue finds the option set. The tray item
        /// that follows has no such check.
        /// </summary>
        private void btnDialougue_Click(object sender, EventArgs e)
        {
            FormDialogAI AI = new FormDialogAI();
            AI.ShowDialog();
        }

        private void AIDialogueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormDialogAI AI = new FormDialogAI();
            AI.ShowDialog();
        }
        #endregion
        #region 双击打开路径
        /// <summary>
        /// Opens the folder or file stored in the row's PathTag. Rows without a path are ignored.
        /// The path is quoted so spaces in it stay in one argument to explorer.
        /// </summary>
        private void lvwMeg_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvwMeg.SelectedItems.Count > 0)
            {
                // 获取选中的ListViewItem
                ListViewItem item = lvwMeg.SelectedItems[0];

                // 获取节点保存的路径（Tag）
                if (item.Tag is PathTag pathTag && !string.IsNullOrEmpty(pathTag.Path))
                {
                    try
                    {
                        // 检查路径是否存在
                        if (Directory.Exists(pathTag.Path) || File.Exists(pathTag.Path))
                        {
                            // 直接用explorer.exe打开路径
                            Process.Start("explorer.exe", "\"" + pathTag.Path + "\"");
                        }
                        else
                        {
                            MessageBox.Show("路径不存在：" + pathTag.Path);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("无法打开路径：" + ex.Message);
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Builds a User per selected row from its Tag IP and first column. It then shows or reuses
        /// the quick-message window, refreshes it and sets these users as the targets.
        /// </summary>
        private void SendMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvwUser.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择想发送的成员");
                return;
            }

            // 1. 获取所有选中的用户信息
            List<User> selectedUsers = new List<User>();
            foreach (ListViewItem item in lvwUser.SelectedItems)
            {
                User user = new User
                {
                    Ip = item.Tag.ToString(),
                    Name = item.SubItems[0].Text
                };
                selectedUsers.Add(user);
            }
            if (
                               _messageForm == null ||
                               _messageForm.IsDisposed)
            {
                _messageForm = new FormQuickMessage();
                _messageForm.m_socket = m_socket;
                _messageForm.FormClosed += (s2, e2) => _messageForm = null;
                _messageForm.Show();
            }
            else
            {
                _messageForm.Activate(); // 激活已存在的窗体
            }
            // 统一更新窗口信息
            _messageForm.UpdateContent();
            _messageForm.SetTargetUsers(selectedUsers);
        }
        #region 设备共享
        /// <summary>
        /// Toggles the share window. When none is open it creates one and hides this form when the
        /// share server starts. When one is open it asks before closing it.
        /// </summary>
        private void btnDesk_Click(object sender, EventArgs e)
        {

            // 判断子窗体是否存在
            if (
                _formDesk == null ||
                _formDesk.IsDisposed)
            {
                _formDesk = new FormDeskShare();
                _formDesk.m_socket = m_socket;
                _formDesk.ServerStartClicked += (string message) =>
                {
                    this.Visible = false;
                };
                _formDesk.FormClosed += (s, args) => _formDesk = null;
               
                _formDesk.Show();
            }
            else
            {
                // 显示关闭确认对话框
                DialogResult result = MessageBox.Show(
                    "确定要关闭桌面窗体吗？",
                    "确认",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                );

                if (result == DialogResult.Yes)
                {
                    _formDesk.Close();
                }
            }
        }

        /// <summary>
        /// Opens a viewer on the first selected peer only when the list shows "是" for screen
        /// sharing. Other peers get a refusal message.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            // 检查是否有选中的项
            if (lvwUser.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择想发送的成员");
                return; // 没有选中项，直接退出方法
            }

            // 获取第一个选中的ListViewItem
            var selectedItem = lvwUser.SelectedItems[0];

            // 获取Tag属性（转换为string类型）
            string strTag = selectedItem.Tag as string;
            string name= selectedItem.SubItems[0].Text;
            string strDesk = selectedItem.SubItems[2].Text;

            if (strDesk == "是")
            {
                FormDeskView desk = new FormDeskView();
                desk.m_Address = strTag;
                desk.m_socket = m_socket;
                desk.Show();
            }
            else
            {
                MessageBox.Show("对方未开启屏幕共享或没有权限进入");
            }
        }
        #endregion

        #region 快聊功能
        /// <summary>
        /// Opens or activates the shared quick-message window, then refreshes it. No targets are
        /// set here.
        /// </summary>
        private void btnChat_Click(object sender, EventArgs e)
        {
            #region 初始化判断和发送消息页面
            if (
               _messageForm == null ||
               _messageForm.IsDisposed)
            {
                _messageForm = new FormQuickMessage();
                _messageForm.m_socket = m_socket;
                _messageForm.FormClosed += (s2, e2) => _messageForm = null;
                _messageForm.Show();
            }
            else
            {
                _messageForm.Activate(); // 激活已存在的窗体
            }
            #endregion
            // 统一更新窗口信息
            _messageForm.UpdateContent();
        }

        #endregion

        #region  桌面共享
        /// <summary>
        /// Unlike btnDesk_Click, an open window is restored and activated rather than closed. No
        /// ServerStartClicked handler is attached, so starting the server from here leaves the main
        /// form visible.
        /// </summary>
        private void DeskToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // 判断子窗体是否存在
            if (
                _formDesk == null ||
                _formDesk.IsDisposed)
            {
                _formDesk = new FormDeskShare();
                _formDesk.m_socket = m_socket;
                _formDesk.FormClosed += (s, args) => _formDesk = null;

                _formDesk.Show();
            }
            else
            {
                _formDesk.Activate();
                _formDesk.WindowState = FormWindowState.Normal;  // 恢复窗口（如果最小化）
            }
        }
        #endregion
        #region 添加发送聊天消息方法
        /// <summary>
        /// Tray counterpart of btnChat_Click, with identical behaviour.
        /// </summary>
        private void ChatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            #region 初始化判断和发送消息页面
            if (
               _messageForm == null ||
               _messageForm.IsDisposed)
            {
                _messageForm = new FormQuickMessage();
                _messageForm.m_socket = m_socket;
                _messageForm.FormClosed += (s2, e2) => _messageForm = null;
                _messageForm.Show();
            }
            else
            {
                _messageForm.Activate(); // 激活已存在的窗体
            }
            #endregion
            // 统一更新窗口信息
            _messageForm.UpdateContent();
        }
        #endregion

        #region 上报bug页面

        /// <summary>
        /// The menu item stays disabled while the modal dialog is open and is re-enabled after it
        /// closes.
        /// </summary>
        private void popMainReportBug_Click(object sender, EventArgs e)
        {
            popMainReportBug.Enabled = false;
            PageReportBugs f = new PageReportBugs();
            f.ShowDialog();
            popMainReportBug.Enabled = true;
        }

        #endregion

        #region 打赏页面

        private void popMainTipping_Click(object sender, EventArgs e)
        {
            popMainTipping.Enabled = false;
            PageTipping page = new PageTipping();
            page.ShowDialog();
            popMainTipping.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Set together with the banner text in timer1_Tick. This first value matches the text set
        /// in the designer.
        /// </summary>
        string m_strAdUrl = "http://www.qingtong-studio.example";
        /// <summary>
        /// Passes the current banner address to Process.Start.
        /// </summary>
        private void llbAd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(m_strAdUrl);
        }
    }


    // 自定义事件参数类
    public class ServerdEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only text that the socket attaches to log, path and user-update events.
        /// </summary>
        public string Message { get; }
        public ServerdEventArgs(string msg) => Message = msg;
    }
}
