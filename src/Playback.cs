/*
 * Plays back archived video from one camera in a resizable window, driven by parameters held in
 * Global.param and by custom window messages. Load posts TIME_TO_CONNECT to its own window;
 * DefWndProc then calls Connect, which logs in, caches the configuration trees, fills the camera
 * list in GetCameras and starts playback through btnGoto_Click. Each Goto builds an archived clip
 * for the chosen camera and time span, creates an archive controller, and initializes it on a
 * worker thread until the first key frame hands it to the TilePanel. The transport buttons and the
 * speed slider all act on the shared m_archive, and the changing flag stops them from triggering
 * each other.
 */
using System;
using System.Windows.Forms;
using DVTel.API;
using DVTel.API.Common;
using DVTel.API.Entities.SystemObjects;
using DVTel.API.Entities.Physical;
using DVTel.API.Entities.Physical.Enums;
using System.Runtime.InteropServices;
using System.Threading;
using Utility.ModifyRegistry;

namespace DvTelPlayer
{
    public partial class Playback : Form
    {
        /// <summary>
        /// Window message ids taken from Global; DefWndProc dispatches on them, so the sender and
        /// this form must agree on the same values.
        /// </summary>
        private const int TIME_TO_CONNECT = Global.WM_INIT;
        private const int NEW_INSTANCE_FROM_BACKUP = Global.WM_CAMERA;
        private const int RETURN_TO_NORMAL = Global.WM_RETURN;

        /// <summary>
        /// Re-entry guard for the speed slider: while true, sdSpeed_ValueChanged only updates the
        /// tooltip, and the button handlers leave the slider alone.
        /// </summary>
        private bool changing = false;
        /// <summary>
        /// Kept in a field so the delegate started by BeginInvoke in Connect stays referenced while
        /// it runs.
        /// </summary>
        private loginDelegate m_loginDelegate;
        private SingleNotificationCallbackHandler m_sceneStatusChanged = null;
        /// <summary>
        /// Cameras in the order shown in comCamera; btnGoto_Click indexes it by the combo's
        /// SelectedIndex.
        /// </summary>
        private IReadonlyEntitiesCollection<IConfigurationEntity> m_videoInScenes = null;
        /// <summary>
        /// Controller of the clip now playing; null until a Goto succeeds and again after a Goto
        /// fails, and every transport handler returns early while it is null.
        /// </summary>
        private IArchiveController m_archive = null;
        /// <summary>
        /// Set by Pause; the other transport handlers call Play first when it is true, so the
        /// archive resumes before its speed changes.
        /// </summary>
        private bool paused = false;
        /// <summary>
        /// Makes the first Goto after Load end the clip at the "until" parameter; later Gotos end
        /// it at the current time.
        /// </summary>
        private bool firsttime = true;

        /// <summary>
        /// Win32 PostMessage, used to queue a message to this form's own window so it is handled
        /// after Load returns.
        /// </summary>
        [DllImport("user32.dll ", CharSet = CharSet.Unicode)]
        public static extern IntPtr PostMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        
        public Playback()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Fits the video area and the controls to the new window size, and shows the tray icon
        /// only while minimized.
        /// </summary>
        private void Playback_Resize(object sender, EventArgs e)
        {
            try
            {
                // Change main area
                this.picPlayBack.Width = this.Width - 5 - this.picPlayBack.Left;
                // The video area fills the space down to the control group, less 5 pixels; with
                // the designer layout g.Top is 341, so the height becomes 341 - 0 - 5 = 336.
                this.picPlayBack.Height = this.g.Top - this.picPlayBack.Top - 5;

                // Change Group Time
                this.gControl.Left = this.g.Width - this.gControl.Width;

                // Change slider bar
                this.sdSpeed.Width = this.gControl.Left - this.sdSpeed.Left;
                
                // Resize tile
                if (this.picPlayBack.Controls.Count > 0)
                {
                    // The TilePanel added in Load is the only child, so index 0 is the panel that
                    // shows the video.
                    TilePanel pn = (TilePanel)this.picPlayBack.Controls[0];
                    pn.Width = this.picPlayBack.Width;
                    pn.Height = this.picPlayBack.Height;
                } 

                // Change status bar
                if (FormWindowState.Minimized == this.WindowState)
                {
                    // Minimizing hides the window behind the tray icon;
                    // notifyIcon1_MouseDoubleClick and the Open menu item bring it back.
                    notifyIcon1.BalloonTipText = "DVTEL Viewer";
                    notifyIcon1.Text = "DVTEL Viewer";
                    notifyIcon1.Visible = true;
                }
                else
                {
                    notifyIcon1.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Sets the pickers from the parameters, loads tooltips, sets up the slider and video
        /// panel, then defers connecting until the message loop runs.
        /// </summary>
        private void Playback_Load(object sender, EventArgs e)
        {
            try
            {
                this.InitUIParameter();
                
                //define tooltip
                Global.LoadTooltips();
                this.tt.SetToolTip(this.btnBack, Global.GetToolTip(Global.IDC_btnBack));
                this.tt.SetToolTip(this.btnForward, Global.GetToolTip(Global.IDC_btnForward));
                this.tt.SetToolTip(this.btnPause, Global.GetToolTip(Global.IDC_btnPause));
                this.tt.SetToolTip(this.btnFF, Global.GetToolTip(Global.IDC_btnFastForward));
                this.tt.SetToolTip(this.btnGoto, Global.GetToolTip(Global.IDC_btnGoto));
                this.tt.SetToolTip(this.dtpDate, Global.GetToolTip(Global.IDC_DATA));
                this.tt.SetToolTip(this.dtpTime, Global.GetToolTip(Global.IDC_TIME));
                this.tt.SetToolTip(this.comCamera, Global.GetToolTip(Global.IDC_cbCamera));
                this.tt.SetToolTip(this.sdSpeed, Global.GetToolTip(Global.IDC_btnForward));

                this.Text = "DVTelViewer";
                // The slider is set up with changing raised so ValueChanged only refreshes the
                // tooltip and does not act on playback.
                changing = true;
                // Speed slider
                this.sdSpeed.Minimum = -1;
                // Range -1..2 maps to rewind, pause, forward and fast forward;
                // sdSpeed_ValueChanged and the button handlers rely on these four values.
                this.sdSpeed.Maximum =  2;
                this.sdSpeed.Value   =  1;
                changing = false;

                paused = false;
                // Controls stay disabled until GetCameras has filled the camera list.
                g.Enabled = false;

                firsttime = true;
                // This panel must stay as child 0 of picPlayBack; Resize, Goto, the key-frame
                // handler and FormClosing all cast Controls[0] to TilePanel.
                TilePanel pn = new TilePanel();
                this.picPlayBack.Controls.Add(pn);
                pn.Width = this.picPlayBack.Width;
                pn.Height = this.picPlayBack.Height;
                Application.DoEvents();
                this.Playback_Resize(null, null);
                Application.DoEvents();

                // Posting instead of calling Connect directly lets Load finish and the form show
                // first; DefWndProc picks the message up as TIME_TO_CONNECT.
                Playback.PostMessage(this.Handle, TIME_TO_CONNECT, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed load closes the form; FormClosing may turn that close into a minimize
                // when the registry switch is not 1.
                this.Close();
            }
        }

        /// <summary>
        /// Starts playback of the selected camera from the picked date and time; also called
        /// directly by GetCameras and by the new-instance message.
        /// </summary>
        private void btnGoto_Click(object sender, EventArgs e)
        {
            try
            {
                // Check camera
                int i = this.comCamera.SelectedIndex;
                // An index past the camera list clears the video and stops; channel numbers in the
                // message are shown 1-based.
                if (i >= this.m_videoInScenes.Count)
                {
                    MessageBox.Show("Channel " + (i + 1) + " is not available.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    TilePanel pn = (TilePanel)this.picPlayBack.Controls[0];
                    pn.RemoveVideo();
                    return;
                }

                IVideoInSceneEntity cam = (IVideoInSceneEntity)this.m_videoInScenes[i];
                var systemAdmin = LoginManager.Instance.DvtelSystem.AdministrationAPI;

                IArchivedClipEntity archiveClip = systemAdmin.CreateEntity(typeof(IArchivedClipEntity)) as IArchivedClipEntity;
                ILoggerScenePairEntity scenePair = systemAdmin.CreateEntity(typeof(ILoggerScenePairEntity)) as ILoggerScenePairEntity;
                scenePair.Logger = cam.Logger;
                scenePair.Scene = cam;
                archiveClip.ArchivingLoggerScene = scenePair;
                // Combines the date of dtpDate with the hour, minute and second of dtpTime,
                // dropping milliseconds, and converts that local time to UTC for the archive.
                archiveClip.StartTime = new DateTime(this.dtpDate.Value.Year,
                    this.dtpDate.Value.Month,
                    this.dtpDate.Value.Day,
                    this.dtpTime.Value.Hour,
                    this.dtpTime.Value.Minute,
                    this.dtpTime.Value.Second).ToUniversalTime();

                // The same moment kept in local time, only for the status message below.
                DateTime startTime = new DateTime(this.dtpDate.Value.Year,
                    this.dtpDate.Value.Month,
                    this.dtpDate.Value.Day,
                    this.dtpTime.Value.Hour,
                    this.dtpTime.Value.Minute,
                    this.dtpTime.Value.Second);
                if (this.firsttime)
                {
                    // The "until" parameter is read as a local DateTime and converted to UTC like
                    // the start time.
                    archiveClip.EndTime = ((DateTime)Global.param["until"]).ToUniversalTime();
                    this.firsttime = false;
                }
                else
                {
                    archiveClip.EndTime = DateTime.UtcNow;
                }

                IPlayerAPI playbackAPI = LoginManager.Instance.DvtelSystem.GetAPI<IPlayerAPI>();
                IArchiveController controller = playbackAPI.CreateController(archiveClip) as IArchiveController;
                // Stored before display so the transport buttons act on this clip at once, even
                // while its first frame is still pending.
                m_archive = controller;

                // Returns at once; the controller is initialized on another thread and shown by
                // controller_NewKeyFrame.
                this.DisplayController(controller);

                this.changing = true;
                // A new clip plays at normal forward speed, so the slider is moved to 1 without
                // re-entering the transport handlers.
                this.sdSpeed.Value = 1;
                this.changing = false;
                this.Log("Playing from " + startTime.ToString("yyyy-MM-dd HH:mm:ss") + " on channel " + (i + 1).ToString() + "...");
            }
            catch (Exception ex)
            {
                // Clearing the controller makes the transport buttons do nothing until a later
                // Goto succeeds.
                m_archive = null;
                this.Log(ex.Message);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handler for the status subscription made in RegisterToConfigurationEvents; only event
        /// entities are shown, by their caption.
        /// </summary>
        private void SceneStatusChanged(IDvtelSystemId sender, IConfigurationEntity entity, IEventsApiArgs args)
        {
            if (entity is IDvtelEventEntity)
            {
                IDvtelEventEntity dvtelEntity = (IDvtelEventEntity)entity;
                this.Log(dvtelEntity.Caption);
            }
        }

        /// <summary>
        /// Called when CacheAllTrees finishes; a null exception means success.
        /// </summary>
        private void AllEntitiesCached(IDvtelSystemId sender, Exception success, ref bool shouldRetry)
        {
            if (success == null)
            {
                this.ChangeCursorToArrow();
                // Invoke runs GetCameras on the UI thread and waits, since it fills controls and
                // starts playback.
                this.Invoke(new System.Threading.ThreadStart(GetCameras));
            }
            else
            {
                this.Invoke(new System.Threading.ThreadStart(() => this.Log(success.ToString())));
                // Asks the caller to run the caching again after a failure has been logged.
                shouldRetry = true;
            }
        }

        /// <summary>
        /// Plays the archive at the speed logged as "Rewind", resuming first if paused, and keeps
        /// the slider at -1 in step.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_archive == null)
                {
                    return;
                }
                if (this.paused)
                {
                    m_archive.Play();
                    this.paused = false;
                }

                // Unlike pause, a speed change needs the archive playing, hence the Play above
                // when paused.
                m_archive.Speed = Speeds.Way1_X1;
                this.Log("Rewind");

                // When reached from the slider, changing is already true and the slider already
                // shows the new value, so it is not set again.
                if (this.changing == false)
                {
                    this.changing = true;
                    this.sdSpeed.Value = -1;
                    this.changing = false;
                }
            }
            catch (Exception ex)
            {
                // Resets the guard so a failure does not leave the slider stuck in tooltip-only
                // mode.
                this.changing = false;
                Logger.Log(ex);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern as btnBack_Click with normal forward speed and slider position 1.
        /// </summary>
        private void btnForward_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_archive == null)
                {
                    return;
                }

                if (this.paused)
                {
                    m_archive.Play();
                    this.paused = false;
                }

                m_archive.Speed = Speeds.Way2_X1;
                this.Log("Forward");

                if (this.changing == false)
                {
                    this.changing = true;
                    this.sdSpeed.Value = 1;
                    this.changing = false;
                }
            }
            catch (Exception ex)
            {
                this.changing = false;
                Logger.Log(ex);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern as btnBack_Click with the speed logged as "Fast Forward." and slider
        /// position 2.
        /// </summary>
        private void btnFF_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_archive == null)
                {
                    return;
                }

                if (this.paused)
                {
                    m_archive.Play();
                    this.paused = false;
                }

                m_archive.Speed = Speeds.Way2_X4;
                this.Log("Fast Forward.");

                if (this.changing == false)
                {
                    this.changing = true;
                    this.sdSpeed.Value = 2;
                    this.changing = false;
                }
            }
            catch (Exception ex)
            {
                this.changing = false;
                Logger.Log(ex);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Pauses the archive and marks it so the next speed button resumes it first; slider
        /// position 0.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_archive == null)
                {
                    return;
                }
                m_archive.Pause();
                this.paused = true;
                this.Log("Paused.");

                if (this.changing == false)
                {
                    this.changing = true;
                    this.sdSpeed.Value = 0;
                    this.changing = false;
                }
            }
            catch (Exception ex)
            {
                this.changing = false;
                Logger.Log(ex);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns a user move of the slider into the matching button action; programmatic moves made
        /// under changing only refresh the tooltip.
        /// </summary>
        private void sdSpeed_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Set tool tip
                SetToolTipForSlide(this.sdSpeed.Value);

                if (true == this.changing)
                {
                    return;
                }

                if (m_archive == null)
                {
                    return;
                }

                // Raised before calling a button handler so that handler does not set the slider
                // again and fire this event once more.
                this.changing = true;
                if (this.sdSpeed.Value == -1) this.btnBack_Click(null, null);
                else if (this.sdSpeed.Value == 0) this.btnPause_Click(null, null);
                else if (this.sdSpeed.Value == 1) this.btnForward_Click(null, null);
                else if (this.sdSpeed.Value == 2) this.btnFF_Click(null, null);
                this.changing = false;
            }
            catch (Exception ex)
            {
                this.changing = false;
                Logger.Log(ex);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets both pickers from the "goto" parameter; the date picker uses its date and the time
        /// picker its time, as btnGoto_Click combines them.
        /// </summary>
        public void InitUIParameter()
        {
            this.dtpDate.Value = new DateTime(((DateTime)Global.param["goto"]).Ticks);
            this.dtpTime.Value = (DateTime)Global.param["goto"];
        }

        /// <summary>
        /// Shows the message in the status bar and the log; DoEvents lets the label repaint during
        /// long UI-thread work, and can also run other pending handlers.
        /// </summary>
        public void Log(string message)
        {
            this.lbStatus.Text = message;
            Logger.Log(message);
            Application.DoEvents();
        }

        public void Connect()
        {
            this.Log("Connecting to server...");
            this.m_loginDelegate = new loginDelegate(this.AsyncInitialize);
            // Connect returns at once. AsyncInitialize runs on a pool thread and immediately
            // re-posts itself to the UI thread, so Login is called there.
            this.m_loginDelegate.BeginInvoke((string)Global.param["ip"],
                (string)Global.param["user"],
                (string)Global.param["password"], null, null);
            Application.DoEvents();
        }


        /// <summary>
        /// Runs first on a pool thread from Connect; the InvokeRequired branch reruns it on the UI
        /// thread.
        /// </summary>
        private void AsyncInitialize(string hostname, string user, string password)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    ThreadStart ts = delegate() { AsyncInitialize(hostname, user, password); };
                    this.BeginInvoke(ts);
                    return;
                }

                // The busy cursor stays until AllEntitiesCached switches it back after caching
                // succeeds.
                this.Cursor = Cursors.AppStarting;
                // Subscribed before Login so the LoggedIn callback is not missed.
                LoginManager.Instance.LoggedIn += new LoggedInHandler(this.LoggedIn);
                LoginManager.Instance.Login(hostname, user, password);
            }
            catch (Exception ex)
            {
                this.Log(ex.Message);
                MessageBox.Show(ex.Message, "DvTelPlayer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LoggedIn(string stLoggedInDirectory, Exception exFailure)
        {
            // Unsubscribes first so a later Login does not call this handler twice; removal works
            // because the new delegate equals the one added, same target and method.
            LoginManager.Instance.LoggedIn -= new LoggedInHandler(this.LoggedIn);

            if (null == exFailure)
            {
                // Must be set here, before GetCameras calls RegisterToConfigurationEvents, which
                // passes this handler to the subscription.
                this.m_sceneStatusChanged = new SingleNotificationCallbackHandler(this.SceneStatusChanged);
                var systemAdmin = LoginManager.Instance.DvtelSystem.AdministrationAPI;
                systemAdmin.AddCachedEntityType(typeof(IConfigurationEntity), null);
                // Caching runs on its own; AllEntitiesCached continues the startup when it
                // completes, so "Connected." is logged before the cameras are known.
                systemAdmin.CacheAllTrees(this.AllEntitiesCached);
                this.Log("Connected.");
            }
            else
            {
                // Errors of the system's own exception type carry a user message that is shown as
                // is; others get a generic login-failed text.
                if (typeof(IDVTelException).IsAssignableFrom(exFailure.GetType()))
                {
                    MessageBox.Show(((IDVTelException)exFailure).UserMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(String.Format("Login to Directory has failed: {0}", exFailure.Message), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Restores the normal cursor, marshalling to the UI thread through the status strip when
        /// called from another thread.
        /// </summary>
        private void ChangeCursorToArrow()
        {
            if (this.InvokeRequired)
            {
                ThreadStart ts = delegate() { ChangeCursorToArrow(); };
                this.ss.BeginInvoke(ts);
                return;
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Loads the cached cameras into the combo, subscribes to their status events, picks the
        /// camera from the parameters, enables the controls and starts playback.
        /// </summary>
        private void GetCameras()
        {
            try
            {
                this.Log("Retrieving camera list...");
                var systemAdmin = LoginManager.Instance.DvtelSystem.AdministrationAPI;
                // btnGoto_Click looks up cameras by combo index in this collection, so combo items
                // are added in the order of its Values.
                this.m_videoInScenes = systemAdmin.GetCachedEntitiesOfType(typeof(IVideoInSceneEntity), null);                
                this.RegisterToConfigurationEvents();

                this.comCamera.Items.Clear();
                foreach (IConfigurationEntity ndChannel in this.m_videoInScenes.Values)
                {
                    this.comCamera.Items.Add(ndChannel.SafeName);
                }

                // Selects the first camera whose name contains the "camera" parameter. This is a
                // substring match, so "1" also matches "Cam 10" if that is listed first. If
                // nothing matches, the first camera is selected, as Live plays it.
                int i;
                for (i = 0; i < this.m_videoInScenes.Count; i++)
                {
                    if (this.comCamera.Items[i].ToString().Contains(Global.param["camera"].ToString()))
                    {
                        break;
                    }
                }

                // With no cameras, index 0 is out of range for the empty combo, so setting
                // SelectedIndex throws and the catch below shows the error.
                if (i == this.m_videoInScenes.Count)
                {
                    i = 0;
                }

                this.comCamera.SelectedIndex = i;

                this.Log("Camera retrieved.");

                // Enable control
                this.g.Enabled = true;

                // Go to
                this.btnGoto_Click(null, null);
            }
            catch (Exception ex)
            {
                this.Log(ex.Message);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Subscribes m_sceneStatusChanged to status events fired by camera scenes, reported only
        /// when they change, through a new filter with its own id.
        /// </summary>
        protected virtual void RegisterToConfigurationEvents()
        {
            var events = LoginManager.Instance.DvtelSystem.GetAPI<IEventsAPI>();
            NotificationSubscriptionFlags notifications =
                NotificationSubscriptionFlags.StatusEvent |
                NotificationSubscriptionFlags.OnlyOnChange;
            var filter = LoginManager.Instance.DvtelSystem.AdministrationAPI.CreateEntity<ICommonEventsFilterEntity>();
            filter.InitializeAsNew(Guid.NewGuid());
            filter.FiringType = typeof(IVideoInSceneEntity);
            filter.EntityType = typeof(IEntityStatusEventEntity);
            events.SubscribeEx(filter, notifications, this.m_sceneStatusChanged);
        }

        /// <summary>
        /// Initialization runs on a new thread so the UI thread is not blocked while the stream
        /// starts; each Goto starts its own thread.
        /// </summary>
        private void DisplayController(IStreamController controller)
        {
            ThreadStart ts = () => this.AsyncDisplayController(controller);
            Thread thread = new Thread(ts);
            thread.Start();
        }

        /// <summary>
        /// Worker-thread part of DisplayController; the panel is filled later by
        /// controller_NewKeyFrame on the UI thread.
        /// </summary>
        private void AsyncDisplayController(IStreamController controller)
        {
            // Subscribed before Initialize so the event is not missed. If an I-frame already
            // arrived during Initialize, the handler is detached and called directly; a second
            // notice of that frame is dropped there.
            controller.FirstFrameReady += new FirstFrameDelegate(this.controller_NewKeyFrame);
            controller.Initialize();

            if (controller is IVideoController)
            {
                IVideoController videoController = (IVideoController)controller;

                if (videoController.ReceivedIFrame == true)
                {
                    controller.FirstFrameReady -= new FirstFrameDelegate(this.controller_NewKeyFrame);

                    this.controller_NewKeyFrame(controller, Guid.Empty);
                }
            }
        }

        /// <summary>
        /// Shows a controller in the video panel once its first key frame is ready, on the UI
        /// thread.
        /// </summary>
        private void controller_NewKeyFrame(IController controller, Guid id)
        {
            // Switch to UI thread
            if (this.InvokeRequired)
            {
                ThreadStart ts = delegate() { controller_NewKeyFrame(controller, id); };
                this.ss.BeginInvoke(ts);
                return;
            }

            // The TilePanel added in Load, as child 0 of picPlayBack.
            TilePanel pn = (TilePanel)this.picPlayBack.Controls[0];

            // The event and ReceivedIFrame can both tell of the first frame. The second notice
            // finds the panel already showing this controller and stops here.
            if (pn.VideoController == controller)
            {
                return;
            }

            ((IStreamController)controller).FirstFrameReady -= this.controller_NewKeyFrame;

            // A stream that did not open cleanly clears the panel and logs the status name instead
            // of showing video.
            if (controller is IStreamController)
            {
                IStreamController strController = (IStreamController)controller;
                if (strController.StreamDetailsStatus != StreamStatus.Ok)
                {
                    pn.RemoveVideo();
                    this.Log(strController.StreamDetailsStatus.ToString());
                    return;
                }
            }

            if (null != pn)
            {
                if (controller is IVideoController)
                {
                    var videoController = controller as IVideoController;
                    // Both filters are turned on for every video controller before it is shown.
                    videoController.Deblocking = true;
                    videoController.Deinterlacing = true;
                }

                // A newly shown clip is playing, so the next speed button does not call Play
                // first.
                this.paused = false;
                pn.ShowVideo((IStreamController)controller);
            }
        }

        private void SetToolTipForSlide(int speed)
        {
            // Each slider position reuses the tooltip of its button.
            if (this.sdSpeed.Value == -1)
            {
                this.tt.SetToolTip(this.sdSpeed, Global.GetToolTip(Global.IDC_btnBack));
            }
            else if (this.sdSpeed.Value == 0)
            {
                this.tt.SetToolTip(this.sdSpeed, Global.GetToolTip(Global.IDC_btnPause));
            }
            else if (this.sdSpeed.Value == 1)
            {
                this.tt.SetToolTip(this.sdSpeed, Global.GetToolTip(Global.IDC_btnForward));
            }
            else if (this.sdSpeed.Value == 2)
            {
                this.tt.SetToolTip(this.sdSpeed, Global.GetToolTip(Global.IDC_btnFastForward));
            }
        }

        /// <summary>
        /// Handles the custom messages before default processing; exceptions are only logged so
        /// message handling continues.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            try
            {
                switch (m.Msg)
                {
                    case TIME_TO_CONNECT:
                        this.Connect();
                        break;
                        
                    case NEW_INSTANCE_FROM_BACKUP :
                        // Only a request in playback mode is taken: the parameters are parsed
                        // again, the pickers reset and playback restarted, and 1 is returned; any
                        // other mode ends the process with exit code 1.
                        if (m.LParam.ToInt32() == Global.VIEWER_MODE_PLAYBACK)
                        {
                            Global.ParseCommandLine("message");
                            this.InitUIParameter();
                            this.btnGoto_Click(null, null);
                            m.Result = new IntPtr(1);
                        }
                        else
                        {
                            m.Result = IntPtr.Zero;
                            Environment.Exit(1);
                        }
                        break;

                    case RETURN_TO_NORMAL :
                        this.ReturnToNormal();
                        break;

                    default:
                        base.DefWndProc(ref m);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Removes the video, then turns a close into a minimize unless the window is already
        /// minimized or the registry value "SWITCH" converts to 1.
        /// </summary>
        private void Playback_FormClosing(object sender, FormClosingEventArgs e)
        {
            TilePanel pn = (TilePanel)this.picPlayBack.Controls[0];
            // The video is removed before the decision below, so it is also cleared when the close
            // becomes a minimize.
            pn.RemoveVideo();
            string setting = new ModifyRegistry() { SubKey = "SOFTWARE\\DDS\\DVTelViewer" }.Read("SWITCH");

            bool switchRequested = Convert.ToInt16(setting) == 1;

            // Close from the tray menu arrives while minimized, so it is not cancelled and the
            // form really closes.
            if (this.WindowState != FormWindowState.Minimized && !switchRequested)
            {
                e.Cancel = true;
                this.WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Restores the window from the tray when it is minimized and brings it to the front either
        /// way.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(this.WindowState == FormWindowState.Minimized)
            {
                this.Show();
                this.WindowState = FormWindowState.Normal;
            }
            this.Activate();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.ReturnToNormal();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            TilePanel pn = (TilePanel)this.picPlayBack.Controls[0];
            pn.RemoveVideo();
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            TilePanel pn = (TilePanel)this.picPlayBack.Controls[0];
            pn.RemoveVideo();
        }

        /// <summary>
        /// Shared by the Open tray menu item and the RETURN_TO_NORMAL message: show, restore, then
        /// activate.
        /// </summary>
        private void ReturnToNormal()
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }
    }
}
