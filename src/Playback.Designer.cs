namespace DvTelPlayer
{
    partial class Playback
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Playback));
            this.ss = new System.Windows.Forms.StatusStrip();
            this.lbStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.g = new System.Windows.Forms.GroupBox();
            this.gControl = new System.Windows.Forms.GroupBox();
            this.btnGoto = new System.Windows.Forms.Button();
            this.comCamera = new System.Windows.Forms.ComboBox();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.sdSpeed = new System.Windows.Forms.TrackBar();
            this.btnFF = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnForward = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.tt = new System.Windows.Forms.ToolTip(this.components);
            this.picPlayBack = new System.Windows.Forms.Panel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ss.SuspendLayout();
            this.g.SuspendLayout();
            this.gControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sdSpeed)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ss
            // 
            this.ss.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ss.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbStatus});
            this.ss.Location = new System.Drawing.Point(0, 423);
            this.ss.Name = "ss";
            this.ss.Size = new System.Drawing.Size(582, 22);
            this.ss.TabIndex = 14;
            this.ss.Text = "statusStrip1";
            // 
            // lbStatus
            // 
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // g
            // 
            this.g.Controls.Add(this.gControl);
            this.g.Controls.Add(this.sdSpeed);
            this.g.Controls.Add(this.btnFF);
            this.g.Controls.Add(this.btnPause);
            this.g.Controls.Add(this.btnForward);
            this.g.Controls.Add(this.btnBack);
            this.g.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.g.Location = new System.Drawing.Point(0, 341);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(582, 82);
            this.g.TabIndex = 15;
            this.g.TabStop = false;
            // 
            // gControl
            // 
            this.gControl.Controls.Add(this.btnGoto);
            this.gControl.Controls.Add(this.comCamera);
            this.gControl.Controls.Add(this.dtpTime);
            this.gControl.Controls.Add(this.dtpDate);
            this.gControl.Location = new System.Drawing.Point(293, 0);
            this.gControl.Name = "gControl";
            this.gControl.Size = new System.Drawing.Size(289, 82);
            this.gControl.TabIndex = 17;
            this.gControl.TabStop = false;
            // 
            // btnGoto
            // 
            this.btnGoto.Location = new System.Drawing.Point(222, 45);
            this.btnGoto.Name = "btnGoto";
            this.btnGoto.Size = new System.Drawing.Size(55, 25);
            this.btnGoto.TabIndex = 3;
            this.btnGoto.Text = "Goto";
            this.btnGoto.UseVisualStyleBackColor = true;
            this.btnGoto.Click += new System.EventHandler(this.btnGoto_Click);
            // 
            // comCamera
            // 
            this.comCamera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comCamera.FormattingEnabled = true;
            this.comCamera.Location = new System.Drawing.Point(7, 17);
            this.comCamera.Name = "comCamera";
            this.comCamera.Size = new System.Drawing.Size(270, 21);
            this.comCamera.TabIndex = 2;
            // 
            // dtpTime
            // 
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(116, 47);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.Size = new System.Drawing.Size(100, 20);
            this.dtpTime.TabIndex = 1;
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(7, 47);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(103, 20);
            this.dtpDate.TabIndex = 0;
            // 
            // sdSpeed
            // 
            this.sdSpeed.Location = new System.Drawing.Point(159, 11);
            this.sdSpeed.Name = "sdSpeed";
            this.sdSpeed.Size = new System.Drawing.Size(135, 53);
            this.sdSpeed.TabIndex = 16;
            this.sdSpeed.ValueChanged += new System.EventHandler(this.sdSpeed_ValueChanged);
            // 
            // btnFF
            // 
            this.btnFF.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFF.BackgroundImage")));
            this.btnFF.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFF.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFF.Location = new System.Drawing.Point(121, 11);
            this.btnFF.Name = "btnFF";
            this.btnFF.Size = new System.Drawing.Size(32, 35);
            this.btnFF.TabIndex = 15;
            this.btnFF.UseVisualStyleBackColor = true;
            this.btnFF.Click += new System.EventHandler(this.btnFF_Click);
            // 
            // btnPause
            // 
            this.btnPause.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPause.BackgroundImage")));
            this.btnPause.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPause.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPause.Location = new System.Drawing.Point(83, 11);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(32, 35);
            this.btnPause.TabIndex = 14;
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnForward
            // 
            this.btnForward.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnForward.BackgroundImage")));
            this.btnForward.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnForward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnForward.Location = new System.Drawing.Point(45, 11);
            this.btnForward.Name = "btnForward";
            this.btnForward.Size = new System.Drawing.Size(32, 35);
            this.btnForward.TabIndex = 13;
            this.btnForward.UseVisualStyleBackColor = true;
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // btnBack
            // 
            this.btnBack.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBack.BackgroundImage")));
            this.btnBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.Location = new System.Drawing.Point(7, 11);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(32, 35);
            this.btnBack.TabIndex = 12;
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // picPlayBack
            // 
            this.picPlayBack.BackColor = System.Drawing.SystemColors.Desktop;
            this.picPlayBack.Location = new System.Drawing.Point(0, 0);
            this.picPlayBack.Name = "picPlayBack";
            this.picPlayBack.Size = new System.Drawing.Size(576, 339);
            this.picPlayBack.TabIndex = 16;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipText = "DVTEL Viewer";
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.closeToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 48);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem1.Text = "Open";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // Playback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 445);
            this.Controls.Add(this.picPlayBack);
            this.Controls.Add(this.g);
            this.Controls.Add(this.ss);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Playback";
            this.Text = "Playback";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Playback_FormClosing);
            this.Load += new System.EventHandler(this.Playback_Load);
            this.Resize += new System.EventHandler(this.Playback_Resize);
            this.ss.ResumeLayout(false);
            this.ss.PerformLayout();
            this.g.ResumeLayout(false);
            this.g.PerformLayout();
            this.gControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sdSpeed)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip ss;
        private System.Windows.Forms.GroupBox g;
        private System.Windows.Forms.Button btnFF;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnForward;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.TrackBar sdSpeed;
        private System.Windows.Forms.GroupBox gControl;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.ComboBox comCamera;
        private System.Windows.Forms.Button btnGoto;
        private System.Windows.Forms.ToolTip tt;
        private System.Windows.Forms.ToolStripStatusLabel lbStatus;
        private System.Windows.Forms.Panel picPlayBack;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
    }
}
