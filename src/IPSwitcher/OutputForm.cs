using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPSwitcher
{
    /// <summary>
    /// The window for SetIP's verbose output. It runs on a thread of its own, while AppendData and
    /// ClearData are called from the main thread, also before its handle exists: the text is kept
    /// in sOutput and the text box shows it once the window is there.
    /// </summary>
    public class OutputForm : Form
    {
        public string sOutput = "";
        private TextBox txtOutput = new TextBox();

        public OutputForm()
        {
            Button btnClose = new Button();
            btnClose.Dock = DockStyle.Bottom;
            btnClose.Text = "&Close";
            btnClose.Click += delegate { Close(); };
            txtOutput.Dock = DockStyle.Fill;
            txtOutput.Multiline = true;
            txtOutput.ReadOnly = true;
            txtOutput.ScrollBars = ScrollBars.Both;
            txtOutput.WordWrap = false;
            txtOutput.Font = new Font(FontFamily.GenericMonospace, 9F);
            Controls.Add(txtOutput);
            Controls.Add(btnClose);
            CancelButton = btnClose;
            ClientSize = new Size(640, 400);
            StartPosition = FormStartPosition.Manual;
            Text = "IPSwitcher output";
            Load += delegate { ShowData(); };
        }

        /// <summary>
        /// The window opens without taking the focus: Mono won't close another window of the
        /// program, such as SetIP's progress window, while a dialog is the active window.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void AppendData(string text)
        {
            lock (this)
                sOutput += text;
            if (IsHandleCreated)
                BeginInvoke((MethodInvoker)ShowData);
        }

        public void ClearData()
        {
            lock (this)
                sOutput = "";
            if (IsHandleCreated)
                BeginInvoke((MethodInvoker)ShowData);
        }

        /// <summary>
        /// Sets the text only. Moving the caret to the end scrolls the box, and Mono's X11 driver
        /// then waits on this thread for an expose event that the main thread can take first: the
        /// window hung or the program crashed.
        /// </summary>
        private void ShowData()
        {
            lock (this)
                txtOutput.Text = sOutput;
        }
    }
}
