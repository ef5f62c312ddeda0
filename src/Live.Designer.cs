namespace DvTelPlayer
{
    partial class Live
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.TextBox txtCamera;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.ToolTip tt;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.CheckBox btnView1;
        private System.Windows.Forms.CheckBox btnView4;
        private System.Windows.Forms.CheckBox btnView9;
        private System.Windows.Forms.CheckBox btnView16;
        private System.Windows.Forms.StatusStrip ss;
        private System.Windows.Forms.GroupBox g;
        private System.Windows.Forms.ComboBox comPreset;
        private System.Windows.Forms.Button btnPTZRight;
        private System.Windows.Forms.Button btnPTZDown;
        private System.Windows.Forms.Button btnPTZLeft;
        private System.Windows.Forms.Button btnPTZUp;
        private System.Windows.Forms.Button btnFocusNear;
        private System.Windows.Forms.Button btnFocusFar;
        private System.Windows.Forms.Button btnZoomout;
        private System.Windows.Forms.Button btnZoomin;
        private System.Windows.Forms.ToolStripStatusLabel lbStatus;
        private System.Windows.Forms.Panel picLive;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Live));
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.txtCamera = new System.Windows.Forms.TextBox();
            this.btnPrev = new System.Windows.Forms.Button();
            this.tt = new System.Windows.Forms.ToolTip(this.components);
            this.btnNext = new System.Windows.Forms.Button();
            this.btnView1 = new System.Windows.Forms.CheckBox();
            this.btnView4 = new System.Windows.Forms.CheckBox();
            this.btnView9 = new System.Windows.Forms.CheckBox();
            this.btnView16 = new System.Windows.Forms.CheckBox();
            this.ss = new System.Windows.Forms.StatusStrip();
            this.lbStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.g = new System.Windows.Forms.GroupBox();
            this.comPreset = new System.Windows.Forms.ComboBox();
            this.btnPTZRight = new System.Windows.Forms.Button();
            this.btnPTZDown = new System.Windows.Forms.Button();
            this.btnPTZLeft = new System.Windows.Forms.Button();
            this.btnPTZUp = new System.Windows.Forms.Button();
            this.btnFocusNear = new System.Windows.Forms.Button();
            this.btnFocusFar = new System.Windows.Forms.Button();
            this.btnZoomout = new System.Windows.Forms.Button();
            this.btnZoomin = new System.Windows.Forms.Button();
            this.picLive = new System.Windows.Forms.Panel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.ss.SuspendLayout();
            this.g.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // picLogo
            //
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(7, 8);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(32, 32);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            //
            // txtCamera
            //
            this.txtCamera.Location = new System.Drawing.Point(45, 13);
            this.txtCamera.Name = "txtCamera";
            this.txtCamera.Size = new System.Drawing.Size(173, 21);
            this.txtCamera.TabIndex = 1;
            this.txtCamera.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCamera.TextChanged += new System.EventHandler(this.txtCamera_TextChanged);
            //
            // btnPrev
            //
            this.btnPrev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnPrev.Image")));
            this.btnPrev.Location = new System.Drawing.Point(224, 13);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(16, 23);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Visible = false;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            //
            // btnNext
            //
            this.btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.Location = new System.Drawing.Point(246, 13);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(16, 23);
            this.btnNext.TabIndex = 3;
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Visible = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            //
            // btnView1
            //
            this.btnView1.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnView1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnView1.BackgroundImage")));
            this.btnView1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnView1.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView1.Checked = true;
            this.btnView1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnView1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnView1.Location = new System.Drawing.Point(273, 13);
            this.btnView1.Margin = new System.Windows.Forms.Padding(0);
            this.btnView1.Name = "btnView1";
            this.btnView1.Size = new System.Drawing.Size(25, 23);
            this.btnView1.TabIndex = 4;
            this.btnView1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView1.UseVisualStyleBackColor = true;
            this.btnView1.CheckedChanged += new System.EventHandler(this.btnView1_CheckedChanged);
            //
            // btnView4
            //
            this.btnView4.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnView4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnView4.BackgroundImage")));
            this.btnView4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnView4.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnView4.Location = new System.Drawing.Point(301, 13);
            this.btnView4.Margin = new System.Windows.Forms.Padding(0);
            this.btnView4.Name = "btnView4";
            this.btnView4.Size = new System.Drawing.Size(25, 23);
            this.btnView4.TabIndex = 5;
            this.btnView4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView4.UseVisualStyleBackColor = true;
            this.btnView4.CheckedChanged += new System.EventHandler(this.btnView4_CheckedChanged);
            //
            // btnView9
            //
            this.btnView9.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnView9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnView9.BackgroundImage")));
            this.btnView9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnView9.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnView9.Location = new System.Drawing.Point(329, 13);
            this.btnView9.Margin = new System.Windows.Forms.Padding(0);
            this.btnView9.Name = "btnView9";
            this.btnView9.Size = new System.Drawing.Size(25, 23);
            this.btnView9.TabIndex = 6;
            this.btnView9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView9.UseVisualStyleBackColor = true;
            this.btnView9.CheckedChanged += new System.EventHandler(this.btnView9_CheckedChanged);
            //
            // btnView16
            //
            this.btnView16.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnView16.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnView16.BackgroundImage")));
            this.btnView16.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnView16.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView16.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnView16.Location = new System.Drawing.Point(357, 13);
            this.btnView16.Margin = new System.Windows.Forms.Padding(0);
            this.btnView16.Name = "btnView16";
            this.btnView16.Size = new System.Drawing.Size(25, 23);
            this.btnView16.TabIndex = 7;
            this.btnView16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnView16.UseVisualStyleBackColor = true;
            this.btnView16.CheckedChanged += new System.EventHandler(this.btnView16_CheckedChanged);
            //
            // ss
            //
            this.ss.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ss.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbStatus});
            this.ss.Location = new System.Drawing.Point(0, 389);
            this.ss.Name = "ss";
            this.ss.Size = new System.Drawing.Size(582, 22);
            this.ss.TabIndex = 13;
            //
            // lbStatus
            //
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(0, 17);
            //
            // g
            //
            this.g.Controls.Add(this.comPreset);
            this.g.Controls.Add(this.btnPTZRight);
            this.g.Controls.Add(this.btnPTZDown);
            this.g.Controls.Add(this.btnPTZLeft);
            this.g.Controls.Add(this.btnPTZUp);
            this.g.Controls.Add(this.btnFocusNear);
            this.g.Controls.Add(this.btnFocusFar);
            this.g.Controls.Add(this.btnZoomout);
            this.g.Controls.Add(this.btnZoomin);
            this.g.Dock = System.Windows.Forms.DockStyle.Right;
            this.g.Enabled = false;
            this.g.Location = new System.Drawing.Point(392, 0);
            this.g.Margin = new System.Windows.Forms.Padding(0);
            this.g.Name = "g";
            this.g.Padding = new System.Windows.Forms.Padding(0);
            this.g.Size = new System.Drawing.Size(190, 389);
            this.g.TabIndex = 19;
            this.g.TabStop = false;
            //
            // comPreset
            //
            this.comPreset.FormattingEnabled = true;
            this.comPreset.Location = new System.Drawing.Point(46, 203);
            this.comPreset.Name = "comPreset";
            this.comPreset.Size = new System.Drawing.Size(121, 23);
            this.comPreset.TabIndex = 27;
            this.comPreset.SelectedIndexChanged += new System.EventHandler(this.comPreset_SelectedIndexChanged);
            //
            // btnPTZRight
            //
            this.btnPTZRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPTZRight.BackgroundImage")));
            this.btnPTZRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPTZRight.FlatAppearance.BorderSize = 0;
            this.btnPTZRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPTZRight.Location = new System.Drawing.Point(126, 106);
            this.btnPTZRight.Name = "btnPTZRight";
            this.btnPTZRight.Size = new System.Drawing.Size(32, 32);
            this.btnPTZRight.TabIndex = 26;
            this.btnPTZRight.UseVisualStyleBackColor = true;
            this.btnPTZRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPTZRight_MouseDown);
            this.btnPTZRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnPTZRight_MouseUp);
            //
            // btnPTZDown
            //
            this.btnPTZDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPTZDown.BackgroundImage")));
            this.btnPTZDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPTZDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPTZDown.FlatAppearance.BorderSize = 0;
            this.btnPTZDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPTZDown.Location = new System.Drawing.Point(83, 148);
            this.btnPTZDown.Name = "btnPTZDown";
            this.btnPTZDown.Size = new System.Drawing.Size(32, 32);
            this.btnPTZDown.TabIndex = 25;
            this.btnPTZDown.UseVisualStyleBackColor = true;
            this.btnPTZDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPTZDown_MouseDown);
            this.btnPTZDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnPTZDown_MouseUp);
            //
            // btnPTZLeft
            //
            this.btnPTZLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPTZLeft.BackgroundImage")));
            this.btnPTZLeft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPTZLeft.FlatAppearance.BorderSize = 0;
            this.btnPTZLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPTZLeft.Location = new System.Drawing.Point(43, 106);
            this.btnPTZLeft.Name = "btnPTZLeft";
            this.btnPTZLeft.Size = new System.Drawing.Size(32, 32);
            this.btnPTZLeft.TabIndex = 24;
            this.btnPTZLeft.UseVisualStyleBackColor = true;
            this.btnPTZLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPTZLeft_MouseDown);
            this.btnPTZLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnPTZLeft_MouseUp);
            //
            // btnPTZUp
            //
            this.btnPTZUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPTZUp.BackgroundImage")));
            this.btnPTZUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPTZUp.FlatAppearance.BorderSize = 0;
            this.btnPTZUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPTZUp.Location = new System.Drawing.Point(83, 65);
            this.btnPTZUp.Name = "btnPTZUp";
            this.btnPTZUp.Size = new System.Drawing.Size(32, 32);
            this.btnPTZUp.TabIndex = 23;
            this.btnPTZUp.UseVisualStyleBackColor = true;
            this.btnPTZUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPTZUp_MouseDown);
            this.btnPTZUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnPTZUp_MouseUp);
            //
            // btnFocusNear
            //
            this.btnFocusNear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFocusNear.BackgroundImage")));
            this.btnFocusNear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFocusNear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFocusNear.Location = new System.Drawing.Point(135, 12);
            this.btnFocusNear.Name = "btnFocusNear";
            this.btnFocusNear.Size = new System.Drawing.Size(32, 32);
            this.btnFocusNear.TabIndex = 22;
            this.btnFocusNear.UseVisualStyleBackColor = true;
            this.btnFocusNear.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnFocusNear_MouseDown);
            this.btnFocusNear.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnFocusNear_MouseUp);
            //
            // btnFocusFar
            //
            this.btnFocusFar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFocusFar.BackgroundImage")));
            this.btnFocusFar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnFocusFar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFocusFar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFocusFar.Location = new System.Drawing.Point(97, 12);
            this.btnFocusFar.Name = "btnFocusFar";
            this.btnFocusFar.Size = new System.Drawing.Size(32, 32);
            this.btnFocusFar.TabIndex = 21;
            this.btnFocusFar.UseVisualStyleBackColor = true;
            this.btnFocusFar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnFocusFar_MouseDown);
            this.btnFocusFar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnFocusFar_MouseUp);
            //
            // btnZoomout
            //
            this.btnZoomout.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnZoomout.BackgroundImage")));
            this.btnZoomout.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnZoomout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZoomout.Location = new System.Drawing.Point(59, 12);
            this.btnZoomout.Name = "btnZoomout";
            this.btnZoomout.Size = new System.Drawing.Size(32, 32);
            this.btnZoomout.TabIndex = 20;
            this.btnZoomout.UseVisualStyleBackColor = true;
            this.btnZoomout.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnZoomout_MouseDown);
            this.btnZoomout.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnZoomout_MouseUp);
            //
            // btnZoomin
            //
            this.btnZoomin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnZoomin.BackgroundImage")));
            this.btnZoomin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnZoomin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZoomin.Location = new System.Drawing.Point(21, 12);
            this.btnZoomin.Name = "btnZoomin";
            this.btnZoomin.Size = new System.Drawing.Size(32, 32);
            this.btnZoomin.TabIndex = 19;
            this.btnZoomin.UseVisualStyleBackColor = true;
            this.btnZoomin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnZoomin_MouseDown);
            this.btnZoomin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnZoomin_MouseUp);
            //
            // picLive
            //
            this.picLive.BackColor = System.Drawing.SystemColors.Desktop;
            this.picLive.Location = new System.Drawing.Point(7, 46);
            this.picLive.Name = "picLive";
            this.picLive.Size = new System.Drawing.Size(379, 330);
            this.picLive.TabIndex = 20;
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
            this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem1.Text = "Open";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            //
            // closeToolStripMenuItem
            //
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            //
            // Live
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 411);
            this.Controls.Add(this.g);
            this.Controls.Add(this.ss);
            this.Controls.Add(this.btnView16);
            this.Controls.Add(this.btnView9);
            this.Controls.Add(this.btnView4);
            this.Controls.Add(this.btnView1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.txtCamera);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.picLive);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Live";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.MinimumSizeChanged += new System.EventHandler(this.Live_MinimumSizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Live_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Live_FormClosed);
            this.Load += new System.EventHandler(this.Live_Load);
            this.Resize += new System.EventHandler(this.Live_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ss.ResumeLayout(false);
            this.ss.PerformLayout();
            this.g.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
