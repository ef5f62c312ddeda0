using System.Drawing;
using System.Windows.Forms;

namespace DvTelPlayer
{
    /// <summary>
    /// Stands in a tile for a stream without video.
    /// </summary>
    public class AudioPanel : Panel
    {
        public AudioPanel()
        {
            Label label = new Label();
            label.Text = "Audio stream (no video)";
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Fill;
            Controls.Add(label);
        }
    }
}
