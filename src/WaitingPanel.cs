using System.Drawing;
using System.Windows.Forms;

namespace DvTelPlayer
{
    /// <summary>
    /// Fills a tile while it waits for video.
    /// </summary>
    public class WaitingPanel : Panel
    {
        public WaitingPanel()
        {
            Label label = new Label();
            label.Text = "Waiting for video...";
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Fill;
            Controls.Add(label);
        }
    }
}
