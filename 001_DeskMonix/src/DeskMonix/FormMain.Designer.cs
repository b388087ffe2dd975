namespace DeskMonix
{
    partial class FormMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.StartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AIDialogueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.SettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.popMainTipping = new System.Windows.Forms.ToolStripMenuItem();
            this.popMainReportBug = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnChat = new System.Windows.Forms.Button();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.btnDesk = new System.Windows.Forms.Button();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.btnDialougue = new System.Windows.Forms.Button();
            this.btnSetting = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnMin = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label8 = new System.Windows.Forms.Label();
            this.lvwUser = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.listboxRequest = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RequestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SendFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SendMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.llbAd = new System.Windows.Forms.LinkLabel();
            this.lvwMeg = new global::DeskMonix.ListviewEx();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.listboxRequest.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "哈啰，我是小黄人Desk";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StartToolStripMenuItem,
            this.SendToolStripMenuItem,
            this.DeskToolStripMenuItem,
            this.ChatToolStripMenuItem,
            this.AIDialogueToolStripMenuItem,
            this.toolStripMenuItem2,
            this.SettingToolStripMenuItem,
            this.toolStripMenuItem1,
            this.popMainTipping,
            this.popMainReportBug,
            this.toolStripMenuItem4,
            this.ExitToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(137, 220);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // StartToolStripMenuItem
            // 
            this.StartToolStripMenuItem.Name = "StartToolStripMenuItem";
            this.StartToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.StartToolStripMenuItem.Text = "录制桌面";
            this.StartToolStripMenuItem.Click += new System.EventHandler(this.StartToolStripMenuItem_Click);
            // 
            // SendToolStripMenuItem
            // 
            this.SendToolStripMenuItem.Name = "SendToolStripMenuItem";
            this.SendToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.SendToolStripMenuItem.Text = "传送文件";
            this.SendToolStripMenuItem.Click += new System.EventHandler(this.SendToolStripMenuItem_Click);
            // 
            // DeskToolStripMenuItem
            // 
            this.DeskToolStripMenuItem.Name = "DeskToolStripMenuItem";
            this.DeskToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.DeskToolStripMenuItem.Text = "屏幕共享";
            this.DeskToolStripMenuItem.Click += new System.EventHandler(this.DeskToolStripMenuItem_Click);
            // 
            // ChatToolStripMenuItem
            // 
            this.ChatToolStripMenuItem.Name = "ChatToolStripMenuItem";
            this.ChatToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.ChatToolStripMenuItem.Text = "发起快聊";
            this.ChatToolStripMenuItem.Click += new System.EventHandler(this.ChatToolStripMenuItem_Click);
            // 
            // AIDialogueToolStripMenuItem
            // 
            this.AIDialogueToolStripMenuItem.Name = "AIDialogueToolStripMenuItem";
            this.AIDialogueToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.AIDialogueToolStripMenuItem.Text = "AI对话";
            this.AIDialogueToolStripMenuItem.Click += new System.EventHandler(this.AIDialogueToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(133, 6);
            // 
            // SettingToolStripMenuItem
            // 
            this.SettingToolStripMenuItem.Name = "SettingToolStripMenuItem";
            this.SettingToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.SettingToolStripMenuItem.Text = "设置";
            this.SettingToolStripMenuItem.Click += new System.EventHandler(this.SettingToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(133, 6);
            // 
            // popMainTipping
            // 
            this.popMainTipping.Name = "popMainTipping";
            this.popMainTipping.Size = new System.Drawing.Size(136, 22);
            this.popMainTipping.Text = "点赞和打赏";
            this.popMainTipping.Click += new System.EventHandler(this.popMainTipping_Click);
            // 
            // popMainReportBug
            // 
            this.popMainReportBug.Name = "popMainReportBug";
            this.popMainReportBug.Size = new System.Drawing.Size(136, 22);
            this.popMainReportBug.Text = "建议和报错";
            this.popMainReportBug.Click += new System.EventHandler(this.popMainReportBug_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(133, 6);
            // 
            // ExitToolStripMenuItem1
            // 
            this.ExitToolStripMenuItem1.Name = "ExitToolStripMenuItem1";
            this.ExitToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.ExitToolStripMenuItem1.Text = "退出";
            this.ExitToolStripMenuItem1.Click += new System.EventHandler(this.ExitToolStripMenuItem1_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.panel1.Controls.Add(this.btnChat);
            this.panel1.Controls.Add(this.pictureBox5);
            this.panel1.Controls.Add(this.pictureBox4);
            this.panel1.Controls.Add(this.btnDesk);
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.btnDialougue);
            this.panel1.Controls.Add(this.btnSetting);
            this.panel1.Controls.Add(this.btnStop);
            this.panel1.Controls.Add(this.btnStart);
            this.panel1.Location = new System.Drawing.Point(1, 475);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(321, 41);
            this.panel1.TabIndex = 20;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.panel1.MouseEnter += new System.EventHandler(this.panel1_MouseEnter);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseUp);
            // 
            // btnChat
            // 
            this.btnChat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.btnChat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChat.BackgroundImage")));
            this.btnChat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnChat.FlatAppearance.BorderSize = 0;
            this.btnChat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChat.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnChat.ForeColor = System.Drawing.Color.White;
            this.btnChat.Location = new System.Drawing.Point(169, 8);
            this.btnChat.Name = "btnChat";
            this.btnChat.Size = new System.Drawing.Size(29, 26);
            this.btnChat.TabIndex = 17;
            this.btnChat.UseVisualStyleBackColor = false;
            this.btnChat.Click += new System.EventHandler(this.btnChat_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.White;
            this.pictureBox5.Location = new System.Drawing.Point(165, 15);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(1, 15);
            this.pictureBox5.TabIndex = 16;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.White;
            this.pictureBox4.Location = new System.Drawing.Point(204, 15);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(1, 15);
            this.pictureBox4.TabIndex = 15;
            this.pictureBox4.TabStop = false;
            // 
            // btnDesk
            // 
            this.btnDesk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.btnDesk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDesk.BackgroundImage")));
            this.btnDesk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDesk.FlatAppearance.BorderSize = 0;
            this.btnDesk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDesk.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDesk.ForeColor = System.Drawing.Color.White;
            this.btnDesk.Location = new System.Drawing.Point(130, 8);
            this.btnDesk.Name = "btnDesk";
            this.btnDesk.Size = new System.Drawing.Size(29, 26);
            this.btnDesk.TabIndex = 14;
            this.btnDesk.UseVisualStyleBackColor = false;
            this.btnDesk.Click += new System.EventHandler(this.btnDesk_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.White;
            this.pictureBox3.Location = new System.Drawing.Point(124, 14);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(1, 15);
            this.pictureBox3.TabIndex = 13;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.White;
            this.pictureBox2.Location = new System.Drawing.Point(77, 14);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(1, 15);
            this.pictureBox2.TabIndex = 12;
            this.pictureBox2.TabStop = false;
            // 
            // btnDialougue
            // 
            this.btnDialougue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.btnDialougue.BackgroundImage = global::DeskMonix.Properties.Resources.AIClose;
            this.btnDialougue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDialougue.Enabled = false;
            this.btnDialougue.FlatAppearance.BorderSize = 0;
            this.btnDialougue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDialougue.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDialougue.ForeColor = System.Drawing.Color.White;
            this.btnDialougue.Location = new System.Drawing.Point(87, 7);
            this.btnDialougue.Name = "btnDialougue";
            this.btnDialougue.Size = new System.Drawing.Size(29, 26);
            this.btnDialougue.TabIndex = 11;
            this.btnDialougue.UseVisualStyleBackColor = false;
            this.btnDialougue.Click += new System.EventHandler(this.btnDialougue_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.btnSetting.BackgroundImage = global::DeskMonix.Properties.Resources.Set;
            this.btnSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnSetting.FlatAppearance.BorderSize = 0;
            this.btnSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetting.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSetting.ForeColor = System.Drawing.Color.White;
            this.btnSetting.Location = new System.Drawing.Point(279, 8);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(29, 26);
            this.btnSetting.TabIndex = 10;
            this.btnSetting.UseVisualStyleBackColor = false;
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.btnStop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnStop.BackgroundImage")));
            this.btnStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnStop.Enabled = false;
            this.btnStop.FlatAppearance.BorderSize = 0;
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStop.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStop.ForeColor = System.Drawing.Color.White;
            this.btnStop.Location = new System.Drawing.Point(40, 8);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(29, 26);
            this.btnStop.TabIndex = 9;
            this.btnStop.UseVisualStyleBackColor = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.btnStart.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnStart.BackgroundImage")));
            this.btnStart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnStart.FlatAppearance.BorderSize = 0;
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStart.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStart.ForeColor = System.Drawing.Color.White;
            this.btnStart.Location = new System.Drawing.Point(6, 8);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(29, 26);
            this.btnStart.TabIndex = 8;
            this.btnStart.UseVisualStyleBackColor = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click_1);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.pictureBox1);
            this.panel3.Controls.Add(this.btnMin);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(323, 39);
            this.panel3.TabIndex = 22;
            this.panel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseDown);
            this.panel3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseMove);
            this.panel3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseUp);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.SystemColors.Window;
            this.label7.Location = new System.Drawing.Point(36, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(95, 21);
            this.label7.TabIndex = 20;
            this.label7.Text = "小黄人Desk";
            this.label7.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.label7_MouseDoubleClick);
            this.label7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label7_MouseDown);
            this.label7.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label7_MouseMove);
            this.label7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label7_MouseUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::DeskMonix.Properties.Resources.deskmonix;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.Location = new System.Drawing.Point(8, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 24);
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // btnMin
            // 
            this.btnMin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(38)))), ((int)(((byte)(66)))));
            this.btnMin.FlatAppearance.BorderSize = 0;
            this.btnMin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btnMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMin.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnMin.ForeColor = System.Drawing.SystemColors.Window;
            this.btnMin.Location = new System.Drawing.Point(273, 1);
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new System.Drawing.Size(49, 32);
            this.btnMin.TabIndex = 18;
            this.btnMin.Text = "X";
            this.btnMin.UseVisualStyleBackColor = false;
            this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(3, 41);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 21);
            this.label8.TabIndex = 26;
            this.label8.Text = "用户列表";
            // 
            // lvwUser
            // 
            this.lvwUser.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(251)))), ((int)(((byte)(226)))));
            this.lvwUser.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvwUser.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvwUser.ContextMenuStrip = this.listboxRequest;
            this.lvwUser.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lvwUser.FullRowSelect = true;
            this.lvwUser.HideSelection = false;
            this.lvwUser.Location = new System.Drawing.Point(3, 68);
            this.lvwUser.Margin = new System.Windows.Forms.Padding(2);
            this.lvwUser.Name = "lvwUser";
            this.lvwUser.Size = new System.Drawing.Size(317, 308);
            this.lvwUser.TabIndex = 25;
            this.lvwUser.UseCompatibleStateImageBehavior = false;
            this.lvwUser.View = System.Windows.Forms.View.Details;
            this.lvwUser.SelectedIndexChanged += new System.EventHandler(this.lvwUser_SelectedIndexChanged);
            this.lvwUser.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvwUser_DragDrop);
            this.lvwUser.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvwUser_DragEnter);
            this.lvwUser.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwUser_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "用户名";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = " 部门";
            this.columnHeader2.Width = 120;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "屏幕共享";
            this.columnHeader3.Width = 100;
            // 
            // listboxRequest
            // 
            this.listboxRequest.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.listboxRequest.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RequestToolStripMenuItem,
            this.SendFileToolStripMenuItem,
            this.SendMessageToolStripMenuItem,
            this.toolStripMenuItem3});
            this.listboxRequest.Name = "listboxRequest";
            this.listboxRequest.Size = new System.Drawing.Size(125, 92);
            // 
            // RequestToolStripMenuItem
            // 
            this.RequestToolStripMenuItem.Name = "RequestToolStripMenuItem";
            this.RequestToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.RequestToolStripMenuItem.Text = "请求文件";
            this.RequestToolStripMenuItem.Click += new System.EventHandler(this.RequestToolStripMenuItem_Click);
            // 
            // SendFileToolStripMenuItem
            // 
            this.SendFileToolStripMenuItem.Name = "SendFileToolStripMenuItem";
            this.SendFileToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.SendFileToolStripMenuItem.Text = "发送文件";
            this.SendFileToolStripMenuItem.Click += new System.EventHandler(this.SendFileToolStripMenuItem_Click);
            // 
            // SendMessageToolStripMenuItem
            // 
            this.SendMessageToolStripMenuItem.Name = "SendMessageToolStripMenuItem";
            this.SendMessageToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.SendMessageToolStripMenuItem.Text = "发送消息";
            this.SendMessageToolStripMenuItem.Click += new System.EventHandler(this.SendMessageToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem3.Text = "查看屏幕";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "SendOK.png");
            this.imageList1.Images.SetKeyName(1, "loding.gif");
            this.imageList1.Images.SetKeyName(2, "Err.png");
            // 
            // llbAd
            // 
            this.llbAd.Location = new System.Drawing.Point(112, 45);
            this.llbAd.Name = "llbAd";
            this.llbAd.Size = new System.Drawing.Size(205, 18);
            this.llbAd.TabIndex = 29;
            this.llbAd.TabStop = true;
            this.llbAd.Text = "本软件最新版在青桐工作室网站下载";
            this.llbAd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.llbAd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llbAd_LinkClicked);
            // 
            // lvwMeg
            // 
            this.lvwMeg.BackColor = System.Drawing.Color.Black;
            this.lvwMeg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvwMeg.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lvwMeg.ForeColor = System.Drawing.Color.White;
            this.lvwMeg.HideSelection = false;
            this.lvwMeg.Location = new System.Drawing.Point(1, 378);
            this.lvwMeg.Name = "lvwMeg";
            this.lvwMeg.OwnerDraw = true;
            this.lvwMeg.ShowItemToolTips = true;
            this.lvwMeg.Size = new System.Drawing.Size(321, 97);
            this.lvwMeg.SmallImageList = this.imageList1;
            this.lvwMeg.TabIndex = 28;
            this.lvwMeg.UseCompatibleStateImageBehavior = false;
            this.lvwMeg.View = System.Windows.Forms.View.Details;
            this.lvwMeg.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvwMeg_DrawColumnHeader);
            this.lvwMeg.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvwMeg_DrawItem);
            this.lvwMeg.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvwMeg_DrawSubItem);
            this.lvwMeg.SelectedIndexChanged += new System.EventHandler(this.lvwMeg_SelectedIndexChanged);
            this.lvwMeg.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwMeg_MouseDoubleClick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(213)))), ((int)(((byte)(30)))));
            this.ClientSize = new System.Drawing.Size(323, 517);
            this.Controls.Add(this.llbAd);
            this.Controls.Add(this.lvwMeg);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lvwUser);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DeskMonix_Talnetro";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseUp);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.listboxRequest.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
 
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem StartToolStripMenuItem;
        private System.Windows.Forms.Button btnMin;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBox1;

        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ListView lvwUser;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.ToolStripMenuItem SettingToolStripMenuItem;
        private System.Windows.Forms.Timer timer1;
        private ListviewEx lvwMeg;
        private System.Windows.Forms.ToolStripMenuItem SendToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ContextMenuStrip listboxRequest;
        private System.Windows.Forms.ToolStripMenuItem RequestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SendFileToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnDialougue;
        private System.Windows.Forms.ToolStripMenuItem AIDialogueToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.ToolStripMenuItem SendMessageToolStripMenuItem;
        private System.Windows.Forms.Button btnDesk;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Button btnChat;
        private System.Windows.Forms.ToolStripMenuItem DeskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ChatToolStripMenuItem;
        private System.Windows.Forms.LinkLabel llbAd;
        private System.Windows.Forms.ToolStripMenuItem popMainTipping;
        private System.Windows.Forms.ToolStripMenuItem popMainReportBug;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    }
}
