// Stand-in for the DVTel SDK (see README.md): it renders no video; a controller's control shows
// as text what it plays, and the PTZ client writes its commands to standard output.
using System;
using System.Drawing;
using System.Windows.Forms;
using DVTel.API;
using DVTel.API.Entities.Physical.Enums;
using DVTel.API.Entities.SystemObjects;

namespace DVTel.API.Entities.Physical.Enums
{
    public enum StreamStatus
    {
        NotInitialized,
        StreamOK,
        Ok = StreamOK
    }

    public enum Speeds
    {
        Way1_X1,
        Way2_X1,
        Way2_X4
    }

    public enum PanAction { Stop, PanLeft, PanRight }
    public enum TiltAction { Stop, TiltUp, TiltDown }
    public enum ZoomAction { Stop, ZoomIn, ZoomOut }
    public enum FocusAction { Stop, FocusFar, FocusNear }
    public enum PresetAction { Goto }
}

namespace DVTel.API.Entities.Physical
{
    public delegate void FirstFrameDelegate(IController controller, Guid id);

    public interface IController : IDisposable
    {
        IDisplayableEntity Scene { get; }
    }

    public interface IStreamController : IController
    {
        event FirstFrameDelegate FirstFrameReady;
        void Initialize();
        StreamStatus StreamDetailsStatus { get; }
    }

    public interface IDigitalPTZPerformer
    {
        void ZoomBySteps(int steps);
    }

    public interface IVideoController : IStreamController
    {
        Control Control { get; }
        IDigitalPTZPerformer DigitalPTZPerformer { get; }
        bool ReceivedIFrame { get; }
        bool Deblocking { get; set; }
        bool Deinterlacing { get; set; }
    }

    public interface IArchiveController : IVideoController
    {
        Speeds Speed { get; set; }
        void Play();
        void Pause();
    }

    public interface IPTZClient : IDisposable
    {
        void Pan(PanAction action, int speed);
        void Tilt(TiltAction action, int speed);
        void Zoom(ZoomAction action, int speed);
        void Focus(FocusAction action, int speed);
        void Preset(PresetAction action, IPtzPresetEntity preset);
    }

    /// <summary>
    /// Plays a camera live. Its control is made on the thread that creates the controller.
    /// </summary>
    public class VideoController : IVideoController, IDigitalPTZPerformer
    {
        private readonly DvtelSystem m_system;
        private readonly VideoInSceneEntity m_camera;
        private readonly VideoLabel m_control;
        private int m_zoomSteps;

        public event FirstFrameDelegate FirstFrameReady;

        public VideoController(DvtelSystem system, VideoInSceneEntity camera)
        {
            m_system = system;
            m_camera = camera;
            m_control = new VideoLabel();
            m_control.Dock = DockStyle.Fill;
            m_control.TextAlign = ContentAlignment.MiddleCenter;
            m_control.BackColor = Color.Black;
            m_control.ForeColor = Color.White;
            UpdateText();
        }

        public IDisplayableEntity Scene { get { return m_camera; } }
        public StreamStatus StreamDetailsStatus { get; private set; }
        public Control Control { get { return m_control; } }
        public IDigitalPTZPerformer DigitalPTZPerformer { get { return this; } }
        public bool ReceivedIFrame { get; private set; }
        public bool Deblocking { get; set; }
        public bool Deinterlacing { get; set; }

        /// <summary>
        /// Starts the stream. Its first frame arrives during the call: it sets ReceivedIFrame and
        /// raises FirstFrameReady. An offline camera's stream does not start.
        /// </summary>
        public void Initialize()
        {
            if (m_camera.Offline)
                return;

            StreamDetailsStatus = StreamStatus.StreamOK;
            m_system.RaiseStreaming(m_camera);

            ReceivedIFrame = true;
            FirstFrameDelegate firstFrameReady = FirstFrameReady;
            if (firstFrameReady != null)
                firstFrameReady(this, Guid.NewGuid());
        }

        public void ZoomBySteps(int steps)
        {
            m_zoomSteps += steps;
            UpdateText();
        }

        protected virtual string State
        {
            get { return "live"; }
        }

        protected void UpdateText()
        {
            m_control.Text = m_camera.Name + "\n" + State + "\ndigital zoom " + m_zoomSteps;
        }

        public void Dispose()
        {
            StreamDetailsStatus = StreamStatus.NotInitialized;
            if (m_control.IsHandleCreated && m_control.InvokeRequired)
                m_control.BeginInvoke((MethodInvoker)m_control.Dispose);
            else
                m_control.Dispose();
        }
    }

    /// <summary>
    /// The video's control: like a video window, it takes the focus, and with it the mouse wheel,
    /// when it is clicked.
    /// </summary>
    public class VideoLabel : Label
    {
        public VideoLabel()
        {
            SetStyle(ControlStyles.Selectable, true);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }
    }

    /// <summary>
    /// Plays a clip of a camera's recording, forward at x1 until told otherwise.
    /// </summary>
    public class ArchiveController : VideoController, IArchiveController
    {
        private static readonly string[] ms_speedNames = { "rewind x1", "forward x1", "forward x4" };
        private readonly IArchivedClipEntity m_clip;
        private Speeds m_speed = Speeds.Way2_X1;
        private bool m_paused;

        public ArchiveController(DvtelSystem system, IArchivedClipEntity clip)
            : base(system, (VideoInSceneEntity)clip.ArchivingLoggerScene.Scene)
        {
            m_clip = clip;
            UpdateText();
        }

        public Speeds Speed
        {
            get { return m_speed; }
            set { m_speed = value; UpdateText(); }
        }

        public void Play()
        {
            m_paused = false;
            UpdateText();
        }

        public void Pause()
        {
            m_paused = true;
            UpdateText();
        }

        protected override string State
        {
            get
            {
                if (m_clip == null)
                    return "archive";
                return "archive " + m_clip.StartTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + " - " + m_clip.EndTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss")
                    + "\n" + (m_paused ? "paused" : ms_speedNames[(int)m_speed]);
            }
        }
    }

    public class PTZClient : IPTZClient
    {
        private readonly IVideoInSceneEntity m_camera;

        public PTZClient(IVideoInSceneEntity camera)
        {
            m_camera = camera;
        }

        private void Write(string command)
        {
            Console.WriteLine("PTZ " + m_camera.Name + ": " + command);
        }

        public void Pan(PanAction action, int speed) { Write("Pan " + action + " speed " + speed); }
        public void Tilt(TiltAction action, int speed) { Write("Tilt " + action + " speed " + speed); }
        public void Zoom(ZoomAction action, int speed) { Write("Zoom " + action + " speed " + speed); }
        public void Focus(FocusAction action, int speed) { Write("Focus " + action + " speed " + speed); }
        public void Preset(PresetAction action, IPtzPresetEntity preset) { Write("Preset " + action + " " + preset.PtzNumber); }
        public void Dispose() { Write("released"); }
    }
}
