/*
 * Live video viewer form that logs in to a DVTel system, lists its video scenes and plays them in
 * picLive as a grid of 1, 4, 9 or 16 TilePanel tiles, with pan, tilt, zoom, focus and preset
 * control in single view. Startup is a chain of posted messages and callbacks: Live_Load posts
 * WM_INIT, DefWndProc calls Connect, the login runs through AsyncInitialize and LoggedIn,
 * AllEntitiesCached hands GetCameras to the UI thread, and GetCameras calls SwitchView. Multi-tile
 * views start one cell at a time: PlayNextCell takes the next index from cells, writes that
 * scene's name to the registry and posts WM_PLAY, and controller_NewKeyFrame calls PlayNextCell
 * again once the previous stream shows its first frame or fails. Minimizing hides the form to a
 * tray icon, closing a visible form only minimizes it, and WM_CAMERA and WM_RETURN messages change
 * the camera or bring the window back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Utility.ModifyRegistry;

using DVTel.API;
using DVTel.API.Common;
using DVTel.API.Entities.SystemObjects;
using DVTel.API.Entities.Physical;

namespace DvTelPlayer
{
    public partial class Live : Form
    {
        /// <summary>
        /// Win32 message and system-command values; DefWndProc compares the wParam of WM_SYSCOMMAND
        /// with SC_MINIMIZE and SC_CLOSE to hold back minimize and close while allowMinimize is
        /// false.
        /// </summary>
        const int WM_SYSCOMMAND = 0x0112;
        const int SC_MINIMIZE = 0xF020;
        const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Re-entrancy guard for SwitchView: that method sets the view check boxes, whose
        /// CheckedChanged handlers call SwitchView again, and those nested calls must return at
        /// once instead of rebuilding the tiles.
        /// </summary>
        bool switching = false;
        /// <summary>
        /// Set by GetCameras once the scene list is loaded; until then edits to txtCamera do not
        /// switch views, since Play needs m_videoInScenes.
        /// </summary>
        bool initialized = false;

        /// <summary>
        /// Set while ReturnToNormal shows the form, so a Resize raised while it is still minimized
        /// does not hide it again.
        /// </summary>
        bool restoring = false;

        /// <summary>
        /// Delegate whose BeginInvoke in Connect starts AsyncInitialize on a thread-pool thread;
        /// replaced on every Connect.
        /// </summary>
        loginDelegate m_loginDelegate = null;

        /// <summary>
        /// Tile indexes still waiting to start in a multi-tile view. PlayNextCell removes from the
        /// front, so cells start in order 0, 1, 2 and so on; SwitchView clears the queue on every
        /// switch.
        /// </summary>
        List<int> cells = new List<int>();
        /// <summary>
        /// Callback passed to SubscribeEx in RegisterToConfigurationEvents; LoggedIn must create it
        /// before GetCameras subscribes.
        /// </summary>
        private SingleNotificationCallbackHandler m_sceneStatusChanged = null;

        /// <summary>
        /// Video scenes read from the cache by GetCameras. Play matches camera text against their
        /// names and PlayNextCell maps a cell index to a scene by position. Null until GetCameras
        /// runs.
        /// </summary>
        private IReadonlyEntitiesCollection<IConfigurationEntity> m_videoInScenes = null;
        /// <summary>
        /// Current PTZ session or null; the PTZ buttons and the preset list do nothing while it is
        /// null. Set only by InitPTZSession and cleared by EndPTZSession.
        /// </summary>
        private IPTZClient m_PTZClient = null;
        /// <summary>
        /// When set before a stream plays, Play minimizes the form once and clears it; Live_Load
        /// only logs it.
        /// </summary>
        public bool Minimized = false;
        /// <summary>
        /// While false, DefWndProc swallows system-menu minimize and close commands. LoggedIn
        /// clears it on a successful login and Play sets it after starting a stream.
        /// </summary>
        public bool allowMinimize = false;
        private NotifyIcon notifyIcon = null;

        /// <summary>
        /// Win32 PostMessage, used to queue WM_INIT and WM_PLAY to this form so that work runs
        /// later from the message loop instead of inside the current call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll ", EntryPoint = "PostMessage", SetLastError = false, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern IntPtr PostMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        public Live()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unchecking the pressed box by clicking it also lands here, and SwitchView checks it
        /// again, so clicking the current view rebuilds it.
        /// </summary>
        private void btnView1_CheckedChanged(object sender, EventArgs e)
        {
            SwitchView(1);
        }

        private void btnView4_CheckedChanged(object sender, EventArgs e)
        {
            SwitchView(4);
        }

        private void btnView9_CheckedChanged(object sender, EventArgs e)
        {
            SwitchView(9);
        }

        private void btnView16_CheckedChanged(object sender, EventArgs e)
        {
            SwitchView(16);
        }

        private void Live_Load(object sender, EventArgs e)
        {
            try
            {
                if (Minimized)
                {
                    Log("Minimized set to true ");
                }

                // The tooltip table must be loaded before any GetToolTip call below.
                Global.LoadTooltips();

                tt.SetToolTip(btnView1, Global.GetToolTip(Global.IDR_btnView1));
                tt.SetToolTip(btnView4, Global.GetToolTip(Global.IDR_btnView4));
                tt.SetToolTip(btnView9, Global.GetToolTip(Global.IDR_btnView9));
                tt.SetToolTip(btnView16, Global.GetToolTip(Global.IDR_btnView16));
                tt.SetToolTip(btnZoomin, Global.GetToolTip(Global.IDR_btnZOOMIN));
                tt.SetToolTip(btnZoomout, Global.GetToolTip(Global.IDR_btnZOOMOUT));
                tt.SetToolTip(btnFocusFar, Global.GetToolTip(Global.IDR_btnFOCUSFAR));
                tt.SetToolTip(btnFocusNear, Global.GetToolTip(Global.IDR_btnFOCUSNEAR));
                tt.SetToolTip(btnPTZUp, Global.GetToolTip(Global.IDR_btnUP));
                tt.SetToolTip(btnPTZLeft, Global.GetToolTip(Global.IDR_btnLEFT));
                tt.SetToolTip(btnPTZDown, Global.GetToolTip(Global.IDR_btnDOWN));
                tt.SetToolTip(btnPTZRight, Global.GetToolTip(Global.IDR_btnRIGHT));
                tt.SetToolTip(btnPrev, Global.GetToolTip(Global.IDR_btnPrev));
                tt.SetToolTip(btnNext, Global.GetToolTip(Global.IDR_btnNext));
                tt.SetToolTip(comPreset, Global.GetToolTip(Global.IDC_CBPRESET));

                //PTZ Presets
                comPreset.Items.Clear();
                // The preset list is optional: without a "preset" entry the combo box stays empty.
                if (Global.param["preset"] != null)
                {
                    // Each preset string must parse as an integer for
                    // comPreset_SelectedIndexChanged to match it to a PTZ preset number.
                    string[] presets = (string[])Global.param["preset"];
                    foreach (string preset in presets)
                        comPreset.Items.Add(preset);
                }

                //Cameras
                txtCamera.Text = Global.param["camera"].ToString();

                // txtCamera was just filled while initialized is still false, so its TextChanged
                // did not switch views; GetCameras later plays that camera through SwitchView(1).
                this.Text = "DVTelViewer";

                // WM_INIT is handled in DefWndProc after Load returns, so connecting starts only
                // once the form is up; DoEvents first runs messages already queued.
                Application.DoEvents();

                //Start up
                PostMessage(this.Handle, Global.WM_INIT, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        private void Live_Resize(object sender, EventArgs e)
        {
            // picLive fills the space left of the PTZ group and above the status strip with a
            // 5-pixel margin: with the designer layout, g.Left 392 less 5 less picLive.Left 7
            // gives width 380, and ss.Top 389 less picLive.Top 46 less 5 gives height 338.
            try
            {
                //Resize picLive
                picLive.Width = g.Left - 5 - picLive.Left;
                picLive.Height = ss.Top - picLive.Top - 5;

                // Re-lays tiles for the checked view; if picLive does not yet hold enough tiles,
                // the index in ArrangeTiles throws and the catch below logs it.
                if (btnView1.Checked)
                    ArrangeTiles(1);
                else if (btnView4.Checked)
                    ArrangeTiles(4);
                else if (btnView9.Checked)
                    ArrangeTiles(9);
                else if (btnView16.Checked)
                    ArrangeTiles(16);

                // Minimizing sends the form to the tray: the icon is shown and the window hidden.
                // Any other state hides the icon.
                if (FormWindowState.Minimized == this.WindowState && !restoring)
                {
                    notifyIcon1.BalloonTipText = "DVTEL Viewer";
                    notifyIcon1.Text = "DVTEL Viewer";
                    notifyIcon1.Visible = true;
                    this.Hide();
                }
                else
                    notifyIcon1.Visible = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        private void SceneStatusChanged(IDvtelSystemId sender, IConfigurationEntity entity, IEventsApiArgs args)
        {
        }

        /// <summary>
        /// Callback from CacheAllTrees; logging and GetCameras go through Invoke so they run on the
        /// UI thread.
        /// </summary>
        private void AllEntitiesCached(IDvtelSystemId sender, Exception success, ref bool shouldRetry)
        {
            // A non-null exception means caching failed: it is logged, shouldRetry is set to true
            // through the ref parameter, and no cameras are loaded.
            if (success != null)
            {
                Invoke((ThreadStart)(() => Log(success.ToString())));
                shouldRetry = true;
                return;
            }

            ChangeCursorToArrow();
            Invoke((ThreadStart)GetCameras);
        }

        /// <summary>
        /// Once initialized, any text change, typed, from the Next and Prev buttons or from
        /// WM_CAMERA, rebuilds single view on the new camera, even when another view was shown.
        /// </summary>
        private void txtCamera_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            SwitchView(1);
        }

        /// <summary>
        /// Steps the camera number up, wrapping 16 to 1; setting the text fires
        /// txtCamera_TextChanged, which switches to single view. Text that is not a number throws
        /// in Convert and the step is dropped.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                int camera = Convert.ToInt32(txtCamera.Text);
                camera++;
                if (camera > 16)
                {
                    camera = 1;
                }
                ;
                txtCamera.Text = camera.ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Steps down, wrapping only 1 to 16 (1 becomes 0, then 16); other values just decrease by
        /// one.
        /// </summary>
        private void btnPrev_Click(object sender, EventArgs e)
        {
            try
            {
                int camera = Convert.ToInt32(txtCamera.Text);
                camera--;
                if (camera == 0)
                {
                    camera = 16;
                }
                ;
                txtCamera.Text = camera.ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each PTZ button pair starts a motion at speed 30 on MouseDown and sends Stop with speed
        /// 0 on MouseUp, so the camera moves only while the button is held. Without a PTZ session
        /// each handler returns, and API exceptions are dropped.
        /// </summary>
        private void btnZoomin_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start Zoomin...");
                m_PTZClient.Zoom(DVTel.API.Entities.Physical.Enums.ZoomAction.ZoomIn, 30);
            }
            catch
            { }
        }

        private void btnZoomin_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End Zoomin.");
                m_PTZClient.Zoom(DVTel.API.Entities.Physical.Enums.ZoomAction.Stop, 0);
            }
            catch
            { }
        }

        private void btnZoomout_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start Zoomout...");
                m_PTZClient.Zoom(DVTel.API.Entities.Physical.Enums.ZoomAction.ZoomOut, 30);
            }
            catch
            { }
        }

        private void btnZoomout_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End Zoomout.");
                m_PTZClient.Zoom(DVTel.API.Entities.Physical.Enums.ZoomAction.Stop, 0);
            }
            catch
            { }
        }

        /// <summary>
        /// Focus ends its motion with FocusAction.Stop, zoom with ZoomAction.Stop; each axis has
        /// its own Stop value.
        /// </summary>
        private void btnFocusFar_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start Focus far...");
                m_PTZClient.Focus(DVTel.API.Entities.Physical.Enums.FocusAction.FocusFar, 30);
            }
            catch
            { }
        }

        private void btnFocusFar_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End Focus far.");
                m_PTZClient.Focus(DVTel.API.Entities.Physical.Enums.FocusAction.Stop, 0);
            }
            catch
            { }
        }

        private void btnFocusNear_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start Focus near...");
                m_PTZClient.Focus(DVTel.API.Entities.Physical.Enums.FocusAction.FocusNear, 30);
            }
            catch
            { }

        }

        private void btnFocusNear_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End Focus near.");
                m_PTZClient.Focus(DVTel.API.Entities.Physical.Enums.FocusAction.Stop, 0);
            }
            catch
            { }
        }

        /// <summary>
        /// Pan left and pan right share PanAction; each MouseUp sends PanAction.Stop.
        /// </summary>
        private void btnPTZLeft_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start pan left...");
                m_PTZClient.Pan(DVTel.API.Entities.Physical.Enums.PanAction.PanLeft, 30);
            }
            catch
            { }
        }

        private void btnPTZLeft_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End pan left.");
                m_PTZClient.Pan(DVTel.API.Entities.Physical.Enums.PanAction.Stop, 0);
            }
            catch
            { }
        }

        private void btnPTZRight_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start pan right...");
                m_PTZClient.Pan(DVTel.API.Entities.Physical.Enums.PanAction.PanRight, 30);
            }
            catch
            { }
        }

        private void btnPTZRight_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End pan right.");
                m_PTZClient.Pan(DVTel.API.Entities.Physical.Enums.PanAction.Stop, 0);
            }
            catch
            { }

        }

        /// <summary>
        /// Tilt up and down follow the same hold-to-move pattern with TiltAction.
        /// </summary>
        private void btnPTZUp_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start Tilt up...");
                m_PTZClient.Tilt(DVTel.API.Entities.Physical.Enums.TiltAction.TiltUp, 30);
            }
            catch
            { }
        }

        private void btnPTZUp_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End Tilt up.");
                m_PTZClient.Tilt(DVTel.API.Entities.Physical.Enums.TiltAction.Stop, 0);
            }
            catch
            { }
        }

        private void btnPTZDown_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("Start Tilt down...");
                m_PTZClient.Tilt(DVTel.API.Entities.Physical.Enums.TiltAction.TiltDown, 30);
            }
            catch
            { }
        }

        private void btnPTZDown_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_PTZClient == null)
                    return;

                Log("End Tilt down.");
                m_PTZClient.Tilt(DVTel.API.Entities.Physical.Enums.TiltAction.Stop, 0);
            }
            catch
            { }
        }

        private void comPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The combo text must be a whole number, otherwise Convert throws and the
                // selection is ignored; parsing happens before the session check.
                int iPreset = Convert.ToInt32(comPreset.Text);

                //Goto Preset
                if (m_PTZClient == null)
                    return;

                // Presets are looked up on the scene of the single tile, the same scene
                // InitPTZSession acquired.
                IVideoInSceneEntity scene = ((TilePanel)picLive.Controls[0]).Entity as IVideoInSceneEntity;
                // Goto is sent for each preset whose PtzNumber equals the chosen number; if none
                // matches, nothing is sent.
                foreach (IPtzPresetEntity preset in scene.PTZMotor.PtzPresets.Values)
                {
                    if (preset.PtzNumber == iPreset)
                    {
                        Log("Goto preset " + iPreset.ToString() + "...");
                        m_PTZClient.Preset(DVTel.API.Entities.Physical.Enums.PresetAction.Goto, preset);
                    }
                }        
            }
            catch
            { }
        }

        public void SwitchView(int view)
        {
            // Nested calls from the CheckedChanged handlers below stop here.
            if (switching)
                return;

            switching = true;
            try
            {
                Log("Switching to " + view.ToString() + " view mode...");

                // All four boxes are cleared, then the one for view is checked again. A view other
                // than 1, 4, 9 or 16 leaves every box unchecked and its tiles unarranged.
                btnView1.Checked = false;
                btnView4.Checked = false;
                btnView9.Checked = false;
                btnView16.Checked = false;
                switch (view)
                {
                    case 1: btnView1.Checked = true; break;
                    case 4: btnView4.Checked = true; break;
                    case 9: btnView9.Checked = true; break;
                    case 16: btnView16.Checked = true; break;
                }

                //Remove all videos (reset all cells)
                RemoveAllVideos();

                //create cells
                for (int i = 0; i < view; i++)
                {
                    // Tiles are appended in order, so picLive.Controls index n is cell n, which
                    // ArrangeTiles, Play and PlayNextCell rely on.
                    TilePanel tile = new TilePanel();
                    picLive.Controls.Add(tile);
                }

                ArrangeTiles(view);

                // Single view plays the text in txtCamera and opens PTZ on the scene it plays. Multi
                // views drop any PTZ session and queue every cell index for PlayNextCell.
                if (view == 1)
                {
                    // Clearing the queue keeps cells left from an earlier multi view from starting
                    // into the single tile.
                    cells.Clear();
                    string camera = this.txtCamera.Text;
                    // The camera text is matched against scene names in Play, not used as an
                    // index.
                    Play(camera, 0);

                    //Init PTZ Session
                    if (m_videoInScenes.Count > 0)
                        InitPTZSession(((TilePanel)picLive.Controls[0]).Entity);
                }
                else
                {
                    //end Session
                    EndPTZSession();
                    // For view 4 the queue becomes 0, 1, 2, 3; PlayNextCell posts cell 0, and each
                    // first frame or failure in controller_NewKeyFrame starts the next.
                    cells.Clear();
                    for (int i = 0; i < view; i++)
                        cells.Add(i);

                    PlayNextCell();
                }

                Log("done.");
            }
            finally
            {
                // Reset even when the switch throws, e.g. before login, so later switches run.
                switching = false;
            }
        }
        
        /// <summary>
        /// Stops video in every tile, then waits a second with messages pumped before the tiles are
        /// removed and disposed. Every child of picLive must be a TilePanel.
        /// </summary>
        public void RemoveAllVideos()
        {
            try
            {
                // A child that is not a TilePanel makes the cast throw, ending the stop loop early
                // and skipping the wait; the removal loop below still runs.
                foreach (TilePanel tile in picLive.Controls)
                {
                    tile.RemoveVideo();
                }

                Application.DoEvents();
                Thread.Sleep(1000);
            }
            catch
            { }

            // Disposing a tile also takes it out of picLive.
            while (picLive.Controls.Count > 0)
                picLive.Controls[0].Dispose();
        }

        public void ArrangeTiles(int view)
        {
            int w = picLive.Width;
            int h = picLive.Height;
            
            // picLive must already hold at least view tiles in cell order; fewer makes the index
            // throw. Tiles are placed row by row, n counting across each row.
            if (view == 1)
            {
                TilePanel tile = (TilePanel)picLive.Controls[0];
                tile.Left = 0;
                tile.Top = 0;
                tile.Width = w;
                tile.Height = h;
            }
            else if (view == 4)
            {
                // Each tile is half the panel less one pixel, and the second column and row sit
                // one pixel further out: for a 380 by 338 panel, tiles are 189 by 168 at lefts 0
                // and 190 and tops 0 and 169.
                w = picLive.Width / 2 - 1;
                h = picLive.Height / 2 - 1;
                int n = 0;
                for (int i = 0; i < 2; i++)
                    for (int j = 0; j < 2; j++)
                    {
                        TilePanel tile = (TilePanel)picLive.Controls[n];
                        tile.Left = j == 0 ? 0 : w * j + 1;
                        tile.Top = i == 0 ? 0 : h * i + 1;
                        tile.Width = w;
                        tile.Height = h;
                        n++;
                    }
            }
            else if (view == 9)
            {
                // For a 380 by 338 panel, tiles are 125 by 111 at lefts 0, 127, 252 and tops 0,
                // 113, 224.
                w = picLive.Width / 3 - 1;
                h = picLive.Height / 3 - 1;
                int n = 0;
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                    {
                        TilePanel tile = (TilePanel)picLive.Controls[n];
                        tile.Left = j == 0 ? 0 : w * j + 2;
                        tile.Top = i == 0 ? 0 : h * i + 2;
                        tile.Width = w;
                        tile.Height = h;
                        n++;
                    }
            }
            else if (view == 16)
            {
                // For a 380 by 338 panel, tiles are 94 by 83 at lefts 0, 97, 191, 285 and tops 0,
                // 86, 169, 252.
                w = picLive.Width / 4 - 1;
                h = picLive.Height / 4 - 1;
                int n = 0;
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                    {
                        TilePanel tile = (TilePanel)picLive.Controls[n];
                        tile.Left = j == 0 ? 0 : w * j + 3;
                        tile.Top = i == 0 ? 0 : h * i + 3;
                        tile.Width = w;
                        tile.Height = h;
                        n++;
                    }
            }
        }

        public void Log(string message)
        {
            // Must run on the UI thread since it sets lbStatus. DoEvents lets the label repaint
            // but also lets queued messages such as WM_PLAY run before the caller continues.
            lbStatus.Text = message;
            Logger.Log(message);
            Application.DoEvents();
        }

        /// <summary>
        /// Runs AsyncInitialize through the delegate's BeginInvoke. AsyncInitialize then moves itself
        /// back to the UI thread.
        /// </summary>
        public void Connect()
        {
            Log("Connecting to server...");

            m_loginDelegate = new loginDelegate(AsyncInitialize);
            m_loginDelegate.BeginInvoke((String)Global.param["ip"],
                (String)Global.param["user"],
                (String)Global.param["password"], null, null);

            Application.DoEvents();
        }

        private void AsyncInitialize(String hostname, string user, string password)
        {
            try
            {
                // The thread-pool call re-queues itself here and returns; the second call, with
                // InvokeRequired false, does the work.
                if (this.InvokeRequired)
                {
                    MethodInvoker del = delegate
                    {
                        AsyncInitialize(hostname, user, password);
                    };
                    this.BeginInvoke(del);
                    return;
                }

                Cursor = Cursors.AppStarting;

                //InitDVTelSDK
                if (LoginManager.Instance.DvtelSystem == null)
                    LoginManager.InitDVTelSDK();
                else
                {
                    // With a system object already present the SDK is not set up again; instead
                    // the UI thread waits five seconds, pumping messages before and after.
                    Application.DoEvents();
                    Thread.Sleep(5000);
                    Application.DoEvents();
                }

                // Subscribed on every attempt; LoggedIn unsubscribes first thing, so repeated
                // logins do not stack handlers. Subscribing before Login keeps a quick completion
                // from being missed.
                LoginManager.Instance.LoggedIn +=new LoggedInHandler(LoggedIn);

                LoginManager.Instance.Login(hostname, user, password);
            }
            catch (Exception ex)
            {
                // Failures in SDK setup or Login are logged and shown; no retry follows.
                Log(ex.Message);
                MessageBox.Show(ex.Message, "DvTelPlayer", MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
        }

        private void LoggedIn(String stLoggedInDirectory, Exception exFailure)
        {
            //unregister
            LoginManager.Instance.LoggedIn -= new LoggedInHandler(LoggedIn);

            // The handler was removed above using delegate equality on target and method, which
            // matches the instance added in AsyncInitialize.
            if (null == exFailure)
            {
                // Minimize and close stay blocked from here until Play starts a stream.
                allowMinimize = false;
                //Handle notification
                m_sceneStatusChanged = new SingleNotificationCallbackHandler(SceneStatusChanged);

                // IConfigurationEntity is registered for caching before CacheAllTrees starts;
                // AllEntitiesCached continues startup when caching finishes.
                IAdministrationAPI administrationAPI = LoginManager.Instance.DvtelSystem.AdministrationAPI;
                administrationAPI.AddCachedEntityType(typeof(IConfigurationEntity), null);
                administrationAPI.CacheAllTrees(AllEntitiesCached);

                Log("Connected.");
            }
            else
            {
                // Failures carrying an IDVTelException show its UserMessage; any other exception
                // gets a generic login message.
                if (exFailure is IDVTelException)
                    MessageBox.Show(((IDVTelException)exFailure).UserMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show(String.Format("Login to Directory has failed: {0}", exFailure.Message), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ChangeCursorToArrow()
        {
            // It is called from AllEntitiesCached, possibly off the UI thread, so it re-posts
            // itself through the status strip, which lives on the form's UI thread.
            if (this.InvokeRequired)
            {
                ss.BeginInvoke((ThreadStart)ChangeCursorToArrow);
                return;
            }

            this.Cursor = Cursors.Arrow;
        }

        private void GetCameras()
        {
            try
            {
                Log("Retrieving camera list...");
                IAdministrationAPI administrationAPI = LoginManager.Instance.DvtelSystem.AdministrationAPI;
                // Reads all video scenes from the cache filled by CacheAllTrees, with no filter.
                m_videoInScenes = administrationAPI.GetCachedEntitiesOfType(typeof(IVideoInSceneEntity), (IEntityFilterEntity)null);

                SaveCameraList();

                RegisterToConfigurationEvents();
                Log("Camera retrieved.");

                // initialized is set only after scenes, file and subscription succeed; an
                // exception before it leaves txtCamera edits inert.
                initialized = true;

                // Starts whichever view is checked, which is single view on first load from the
                // designer default.
                if (btnView1.Checked)
                    SwitchView(1);
                else if (btnView4.Checked)
                    SwitchView(4);
                else if (btnView9.Checked)
                    SwitchView(9);
                else if (btnView16.Checked)
                    SwitchView(16);
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SaveCameraList()
        {
            // The list goes next to the executable, and File.CreateText replaces any earlier file;
            // names are written one per line in the order of Values, the order PlayNextCell
            // indexes.
            string path = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\" + @"camerasList.txt";
            StreamWriter sw = File.CreateText(path);

            foreach (IConfigurationEntity entity in m_videoInScenes.Values)
            {
                sw.WriteLine(entity.Name);
            }
            sw.Close();
        }

        protected virtual void RegisterToConfigurationEvents()
        {
            IEventsAPI eventsAPI = LoginManager.Instance.DvtelSystem.GetAPI<IEventsAPI>();
            // A new filter entity with a fresh Guid is built on each call, limited to status
            // events fired by video scenes.
            NotificationSubscriptionFlags flags = NotificationSubscriptionFlags.CONNECT_OR_CREATE | NotificationSubscriptionFlags.CONCURRENT | NotificationSubscriptionFlags.FULL_SET_RESPONSE;
            ICommonEventsFilterEntity filter = LoginManager.Instance.DvtelSystem.AdministrationAPI.CreateEntity<ICommonEventsFilterEntity>();
            filter.InitializeAsNew(System.Guid.NewGuid());
            filter.FiringType = typeof(IVideoInSceneEntity);
            filter.EntityType = typeof(IEntityStatusEventEntity);
            // m_sceneStatusChanged must already exist here; LoggedIn creates it.
            eventsAPI.SubscribeEx(filter, flags, m_sceneStatusChanged);
        }

        /// <summary>
        /// Only PTZ-enabled scenes get a session. The old session is ended first, whatever the
        /// scene, and the PTZ group is enabled only while a client is held.
        /// </summary>
        private void InitPTZSession(IDisplayableEntity entity)
        {
            try
            {
                //end previous session
                EndPTZSession();

                // Entities that are not video scenes, and scenes without PTZ, leave no session and
                // the group disabled after EndPTZSession.
                IVideoInSceneEntity scene = entity as IVideoInSceneEntity;
                if (scene == null)
                    return;

                if (!scene.IsPtzEnabled)
                    return;

                Log("Starting PTZ Session...");

                IDeviceAPI deviceAPI = LoginManager.Instance.DvtelSystem.GetAPI<IDeviceAPI>();
                // AcquirePTZControl may return null; then m_PTZClient stays null and the group
                // stays disabled.
                IPTZClient ptzClient = deviceAPI.AcquirePTZControl(scene);
                if (ptzClient == null)
                {
                    Log("Could not initialize PTZ session.");
                    g.Enabled = false;
                }
                else
                {
                    m_PTZClient = ptzClient;
                    g.Enabled = true;
                    Log("PTZ session initialized.");
                }

            }
            catch
            { }
        }

        private void EndPTZSession()
        {
            try
            {
                if (m_PTZClient != null)
                    m_PTZClient.Dispose();

                g.Enabled = false;

            }
            catch
            { }

            // Cleared outside the try, so even if Dispose throws the form holds no client and the
            // PTZ handlers become no-ops.
            m_PTZClient = null;
        }

        private void Play(string camera, int cell)
        {
            try
            {
                // Blocks the UI thread for one second before each stream; in multi views this
                // spaces the cell starts.
                Thread.Sleep(1000);
                Log("playing channel: " + camera);

                // Picks the first scene whose name contains the camera text, by case-sensitive
                // ordinal match: with names "Cam 1" and "Cam 12" in that order, "1" picks "Cam 1"
                // and "2" picks "Cam 12". With no match, index 0 is used.
                int chosen = 0;
                for (int i = 0; i < m_videoInScenes.Count; i++)
                {
                    if(m_videoInScenes[i].Name.Contains(camera))
                    {
                        chosen = i;
                        break;
                    }
                }

                if (chosen == m_videoInScenes.Count)
                    chosen = 0;

                IDisplayableEntity entity = m_videoInScenes[chosen] as IDisplayableEntity;
                IPlayerAPI playerAPI = LoginManager.Instance.DvtelSystem.GetAPI<IPlayerAPI>();
                IStreamController controller = (IStreamController)playerAPI.CreateController(entity);

                // The entity is stored on the tile before the stream starts so
                // controller_NewKeyFrame can find this tile by scene Id.
                TilePanel tile = (TilePanel)picLive.Controls[cell];
                tile.Entity = entity;

                DisplayController(controller);
                // From the first started stream on, minimize and close are allowed through
                // DefWndProc.
                allowMinimize = true;
                if (Minimized)
                {
                    // Minimizing raises Resize, which hides the form to the tray.
                    this.WindowState = FormWindowState.Minimized;
                    Minimized = false;
                    Log("Minimized set to false ");
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an empty scene list or a missing tile, is shown and
                // logged, and no further cell is started from here.
                MessageBox.Show(ex.Message);
                Log(ex.Message);
            }
        }

        private void DisplayController(IStreamController controller)
        {
            // Each stream gets its own thread so Initialize runs off the UI thread.
            ThreadStart work = new ThreadStart(() => AsyncDisplayController(controller));
            Thread t = new Thread(work);
            t.Start();
        }

        private void AsyncDisplayController(IStreamController controller)
        {
            try
            {
                // Subscribed before Initialize so a first frame arriving during Initialize is not
                // missed.
                controller.FirstFrameReady += controller_NewKeyFrame;

                controller.Initialize();
                if (controller.StreamDetailsStatus != DVTel.API.Entities.Physical.Enums.StreamStatus.StreamOK)
                {
                    Console.WriteLine("Failed playing - " + controller.StreamDetailsStatus);
                    // No frame will follow, so the failure goes to the handler, which starts the
                    // next queued cell.
                    controller_NewKeyFrame(controller, Guid.Empty);
                    return;
               }

                // If an I-frame already arrived, the event may not fire again, so the handler is
                // detached and called directly; a second notice of that frame is dropped there.
                if (controller is IVideoController)
                {
                    IVideoController videoController = (IVideoController)controller;
                    if (videoController.ReceivedIFrame)
                    {
                        controller.FirstFrameReady -= controller_NewKeyFrame;
                        controller_NewKeyFrame(controller, Guid.Empty);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Runs when a stream's first key frame arrives, or directly once an I-frame is already in
        /// or the stream failed to start.
        /// It may come from a worker thread, so it re-posts itself to the UI thread through the
        /// status strip.
        /// </summary>
        private void controller_NewKeyFrame(IController controller, Guid id)
        {
            if (this.InvokeRequired)
            {
                ss.BeginInvoke((ThreadStart)(() => controller_NewKeyFrame(controller, id)));
                return;
            }

            ((IStreamController)controller).FirstFrameReady -= controller_NewKeyFrame;


            // Only a failed stream takes this path; it still lets the queue move on.
            if (controller is IStreamController)
            {
                IStreamController camController = (IStreamController)controller;
                if (camController.StreamDetailsStatus != DVTel.API.Entities.Physical.Enums.StreamStatus.StreamOK)
                { Log("Failed playing - " + camController.StreamDetailsStatus);
                 PlayNextCell();
                 return;
                }
            }

            TilePanel tile = null; //Find associated tile
            // The tile is found by its scene Id; the first tile showing that scene is used.
            foreach (TilePanel candidate in picLive.Controls)
            {
                if (candidate.Entity.Id == controller.Scene.Id)
                {
                    tile = candidate; break;
                }
            }

            // The event and ReceivedIFrame can both tell of the first frame. The second notice
            // finds the tile already showing this controller and stops here.
            if (tile != null && tile.VideoController == controller)
                return;

            if (tile != null)
            {
                // Video streams get deblocking and deinterlacing turned on before they are shown.
                if (controller is IVideoController)
                { IVideoController vc = controller as IVideoController;
                    vc.Deblocking = true;
                    vc.Deinterlacing = true;
                }
                tile.ShowVideo((IStreamController)controller);
            }
            // Starting the next queued cell only after this one shows keeps streams starting one
            // at a time.
            PlayNextCell();
        }

        private void PlayNextCell()
        {
            try
            {
                if (cells.Count == 0)
                    return;

                int cell = cells[0];
                cells.RemoveAt(0);

                ModifyRegistry myRegistry = new ModifyRegistry();
                myRegistry.SubKey = "SOFTWARE\\WELDAVIK\\DVTelViewer";
                // Cell n maps to scene n by position; when the view has more cells than scenes,
                // nothing is posted for that cell and no further cell is started from here.
                if (cell < m_videoInScenes.Count)
                {
                    // WM_PLAY carries only the cell index, so the scene name is handed over
                    // through the registry value Camera, which the WM_PLAY handler reads back.
                    myRegistry.Write("Camera", m_videoInScenes.Values[cell].Name);
                    // Both parameters carry the cell; the handler uses LParam.
                    PostMessage(this.Handle, Global.WM_PLAY, new IntPtr(cell), new IntPtr(cell));
                }

            }
            catch (Exception ex)
            {
                Log(ex.Message);
            }
        }

        protected override void DefWndProc(ref Message m)
        {
            try
            {
                switch (m.Msg)
                {
                    case WM_SYSCOMMAND:
                        // Before allowMinimize is set, minimize and close from the system menu or
                        // title bar are swallowed with a zero result; other system commands go on
                        // to the default handling.
                        if (m.WParam.ToInt32() == SC_MINIMIZE || m.WParam.ToInt32() == SC_CLOSE)
                        {
                            if (!allowMinimize)
                            {
                                m.Result = IntPtr.Zero;
                                return;
                            }
                        }
                            
                        base.DefWndProc(ref m);
                        break;

                    // Posted by Live_Load, so connecting starts from the message loop after the
                    // form has loaded.
                    case Global.WM_INIT:
                        Connect();
                        break;

                    case Global.WM_PLAY:
                        //Get Camera
                        ModifyRegistry myRegistry = new ModifyRegistry();
                        myRegistry.SubKey = "SOFTWARE\\WELDAVIK\\DVTelViewer";

                        string camera = myRegistry.Read("Camera");
                        // The cell comes from LParam and the camera name from the registry value
                        // PlayNextCell just wrote.
                        int cell = m.LParam.ToInt32();

                        Play(camera, cell);
                        break;

                    case Global.WM_CAMERA:
                        // In live mode the camera is read from a second registry key into
                        // txtCamera, which switches to single view once initialized, and the
                        // message returns 1.
                        if (m.LParam.ToInt32() == Global.VIEWER_MODE_LIVE)
                        {
                            ModifyRegistry ddsRegistry = new ModifyRegistry();
                            ddsRegistry.SubKey = "SOFTWARE\\DDS\\DVTelViewer";
                            txtCamera.Text = ddsRegistry.Read("Camera");
                            m.Result = new IntPtr(1);
                        }
                        else
                        {
                            m.Result = IntPtr.Zero;
                            // Any other mode returns 0 and ends the process at once with exit code
                            // 1, without the normal close path.
                            Environment.Exit(1);
                        }
                        break;

                    case Global.WM_RETURN:
                        ReturnToNormal();
                        break;

                    default:
                        base.DefWndProc(ref m);
                        break; 
                }
            }
            catch(Exception ex)
            {
                Logger.Log(ex);   
            }
        }

        private void Live_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing a visible form only minimizes it, which Live_Resize turns into hiding to the
            // tray; a close requested while minimized, such as from the tray menu, goes through.
            if (this.WindowState != FormWindowState.Minimized)
            {
                e.Cancel = true;
                this.WindowState = FormWindowState.Minimized;
            }
        }

        private void Live_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void Live_MinimumSizeChanged(object sender, EventArgs e)
        {
              
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Show comes first because Live_Resize hid the form; setting Normal then raises
            // Resize, which hides the tray icon.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Show();
                this.WindowState = FormWindowState.Normal;
            }

            this.Activate();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Same restore path as double-clicking the tray icon.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Show();
                this.WindowState = FormWindowState.Normal;
            }

            this.Activate();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close runs Live_FormClosing, so it ends the form only when the window is minimized.
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Recreates the status callback and loads cameras through a synchronous Invoke on the
            // form's own thread.
            m_sceneStatusChanged = new SingleNotificationCallbackHandler(SceneStatusChanged);
            Invoke((ThreadStart)GetCameras);

        }

        private void ReturnToNormal()
        {
            restoring = true;
            this.Show();
            // Only a minimized window is set back to Normal; a hidden window in any other state is
            // just shown.
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            restoring = false;
            
           

            // Activate brings the restored window to the front.
            this.Activate();
        }
    }
}
