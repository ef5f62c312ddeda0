/*
 * A bordered panel that hosts one stream at a time. A video controller's own control is shown,
 * with clicks forwarded and the mouse wheel driving digital zoom. Any other stream gets an
 * AudioPanel. ShowVideo moves itself onto the UI thread, tears down the previous stream with
 * RemoveVideo, then attaches the new one. Replaced controllers are disposed through an async
 * delegate so Dispose does not run on the UI thread. Clicks on hosted controls are re-raised as
 * this panel's Click.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using DVTel.API.Entities.Physical;
using DVTel.API.Entities.SystemObjects;


namespace DvTelPlayer
{
    public delegate void DisposeControllerDelegate(IStreamController controller);

    public class TilePanel: Panel
    {
        private WaitingPanel m_waitPanel;
        private IVideoController m_controller;
        private IStreamController m_nonVideoController;
        /// <summary>
        /// Called with BeginInvoke, so the controller's Dispose runs on a thread-pool thread.
        /// </summary>
        private DisposeControllerDelegate m_disposeController;

        /// <summary>
        /// Only stored and returned here.
        /// </summary>
        private IDisplayableEntity m_entity;

        private System.ComponentModel.Container components = null;

        public TilePanel():base()
        {
            InitializeComponent();
            m_waitPanel = new WaitingPanel();
            m_waitPanel.Dock = DockStyle.Fill;
            m_disposeController = new DisposeControllerDelegate(AsyncRemoveVideo);
            BorderStyle = BorderStyle.FixedSingle;

            m_entity = null;
        }

        private void PrepareForVideo()
        {
            Controls.Clear();
            Controls.Add(m_waitPanel);
        }

        public void ShowVideo(IStreamController controller)
        {
            if (InvokeRequired)
            {
                // Posts the call to the UI thread and returns at once; the tile changes later.
                BeginInvoke(new System.Threading.ThreadStart(() => { this.ShowVideo(controller); }));
                return;
            }

            // Clearing first keeps at most one of the two controller fields set.
            RemoveVideo();
            if (controller is IVideoController)
            {
                m_controller = (IVideoController)controller;
                SetControllerControl();
            }
            else
            {
                m_nonVideoController = controller;
                SetNonVideoControllerControl();
            }
        }

        public void RemoveVideo()
        {
            if (m_controller != null)
            {
                Controls.Clear();
                // Must run while m_controller is still set, because it reads the controller's
                // Control to detach the handlers.
                UnRegisterFromControlEvents();
                m_disposeController.BeginInvoke(m_controller, null, null);    
                m_controller = null;
            }
            else if (m_nonVideoController != null)
            {
                // Relies on the AudioPanel added by SetNonVideoControllerControl still being the
                // first child. Its click handler is detached before the panel is removed.
                AudioPanel panel = (AudioPanel)(Controls[0]);
                panel.Click -= TilePanel_Click;

                Controls.Clear();
                m_disposeController.BeginInvoke(m_nonVideoController, null, null);    
                m_nonVideoController = null;
            }
        }

        private void AsyncRemoveVideo(IStreamController controller)
        {
            controller.Dispose();
        }

        /// <summary>
        /// Detaches itself so it runs once per subscription, then shows the video control.
        /// </summary>
        private void controller_NewKeyFrame(IController controller, Guid id)
        {
            ((IStreamController)controller).FirstFrameReady -= new FirstFrameDelegate(controller_NewKeyFrame);
            SetControllerControl();            
        }

        private void SetControllerControl()
        {
            // May be reached from a non-UI thread, so it reposts itself to the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new System.Threading.ThreadStart(() => { this.SetControllerControl(); }));
                return;
            }        
            
            Controls.Clear();
            Controls.Add(m_controller.Control);
            RegisterOnControlEvents();            
        }

        private void SetNonVideoControllerControl()
        {
            AudioPanel panel = new AudioPanel();
            panel.Click += TilePanel_Click;
            panel.Dock = DockStyle.Fill;
            // Tag keeps the stream controller reachable from the panel, for example through a
            // click handler's sender.
            panel.Tag = m_nonVideoController;
            Controls.Clear();
            Controls.Add(panel);
        }

        private void RegisterOnControlEvents()
        {
            m_controller.Control.Click += TilePanel_Click;
            m_controller.Control.MouseWheel += Control_MouseWheel;
        }

        private void UnRegisterFromControlEvents()
        {
            m_controller.Control.Click -= TilePanel_Click;
            m_controller.Control.MouseWheel -= Control_MouseWheel;
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "TilePanel";
            this.Size = new System.Drawing.Size(288, 256);
        }
        #endregion


        private void TilePanel_Click(object sender, EventArgs e)
        {
            // Raises this tile's Click with the original arguments, so subscribers to the tile see
            // clicks on the hosted control.
            OnClick(e);
        }


        private void Control_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Each wheel notch up zooms in one digital step. A notch down, or a zero Delta,
                // zooms out one step. Errors from the performer are printed to the console.
                if (e.Delta > 0)
                {
                    m_controller.DigitalPTZPerformer.ZoomBySteps(1);
                }
                else
                {
                    m_controller.DigitalPTZPerformer.ZoomBySteps(-1);
                }
            }
            catch (Exception exce)
            {
                Console.WriteLine(exce.ToString());
            }
        }

        public IDisplayableEntity Entity
        {
            get { return m_entity; }
            set { m_entity = value; }
        }

        public IVideoController VideoController
        {
            // After ShowVideo, at most one of this and NonVideoController is non-null.
            get { return m_controller; }
        }

        public IStreamController NonVideoController
        {
            get { return m_nonVideoController; }
        }
    }
}
