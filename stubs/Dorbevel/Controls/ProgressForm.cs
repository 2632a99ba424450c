// Stand-in for the maker's library (Dorbevel): a modal progress dialog.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbevel.Control
{
    /// <summary>
    /// Shows a progress bar with an info line and a cancel button (which closes it with DialogResult.Cancel).
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly Label _lblInfo = new Label();
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Button _btnCancel = new Button();

        public ProgressForm()
        {
            SuspendLayout();
            _lblInfo.AutoEllipsis = true;
            _lblInfo.SetBounds(12, 12, 376, 20);
            _lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _progressBar.SetBounds(12, 38, 376, 23);
            _progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _btnCancel.SetBounds(303, 72, 85, 27);
            _btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnCancel.Text = "Cancel";
            _btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(_lblInfo);
            Controls.Add(_progressBar);
            Controls.Add(_btnCancel);
            CancelButton = _btnCancel;
            ClientSize = new Size(400, 111);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        public string CancelButtonText
        {
            set { _btnCancel.Text = value; }
        }

        /// <summary>
        /// Shows the progress value within min..max and the info line; may be called from any thread.
        /// </summary>
        public void Progress(int min, int max, int value, string info)
        {
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)delegate { Progress(min, max, value, info); });
                return;
            }
            max = Math.Max(min, max);
            _progressBar.Minimum = min;
            _progressBar.Maximum = max;
            _progressBar.Value = Math.Max(min, Math.Min(max, value));
            _lblInfo.Text = info ?? string.Empty;
        }
    }
}
