using System.Drawing;
using System.Windows.Forms;

namespace IPSwitcher
{
    /// <summary>
    /// The small window shown while SetIP runs its steps.
    /// </summary>
    public class ProgressForm : Form
    {
        public ProgressForm()
        {
            Label lblProgress = new Label();
            lblProgress.Dock = DockStyle.Fill;
            lblProgress.TextAlign = ContentAlignment.MiddleCenter;
            lblProgress.Text = "Setting IP, please wait...";
            Controls.Add(lblProgress);
            ClientSize = new Size(260, 70);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "IPSwitcher";
            TopMost = true;
        }

        /// <summary>
        /// Under Mono the output window's ShowDialog, on a thread of its own, disables every other
        /// window of the program, and Mono won't close a disabled window: this one stays enabled,
        /// so that SetIP can close it.
        /// </summary>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (Enabled == false)
                Enabled = true;
        }
    }
}
