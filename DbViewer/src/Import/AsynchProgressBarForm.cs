using System;
using System.Windows.Forms;

namespace DbViewer.Import
{
    /// <summary>
    /// Modal progress dialog shown while a worker thread indexes or saves. The worker reports
    /// through UpdateState and ends the dialog with CloseForm; Cancel only asks the worker to stop,
    /// the dialog stays up until the worker closes it.
    /// </summary>
    public class AsynchProgressBarForm : Form
    {
        #region private members

        private Label label1;
        private ProgressBar progressBar1;
        private Button cancelBtn;

        /// <summary>
        /// Guards _shown, _finished and _state, which both the worker thread and the UI thread read
        /// and write.
        /// </summary>
        private readonly object _lock = new object();
        private bool _shown = false;
        private bool _finished = false;
        private State _state = State.Complete;
        private Exception _exception = null;

        #endregion

        #region ctors

        public AsynchProgressBarForm(string title, int maximum)
        {
            this.label1 = new Label();
            this.progressBar1 = new ProgressBar();
            this.cancelBtn = new Button();
            this.SuspendLayout();

            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Size = new System.Drawing.Size(300, 16);
            this.label1.Text = title;

            this.progressBar1.Location = new System.Drawing.Point(12, 34);
            this.progressBar1.Size = new System.Drawing.Size(300, 20);
            this.progressBar1.Maximum = maximum;

            this.cancelBtn.FlatStyle = FlatStyle.Flat;
            this.cancelBtn.Location = new System.Drawing.Point(237, 64);
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.DialogResult = DialogResult.Cancel;

            this.ClientSize = new System.Drawing.Size(324, 96);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.cancelBtn);
            this.CancelButton = this.cancelBtn;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // With no title-bar close, the dialog ends only through Cancel, Escape or CloseForm.
            this.ControlBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = title;
            this.Shown += new EventHandler(this.AsynchProgressBarForm_Shown);
            this.FormClosing += new FormClosingEventHandler(this.AsynchProgressBarForm_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        #region acsessors

        public State State
        {
            get { return _state; }
        }

        public Exception Exception
        {
            get { return _exception; }
            set { _exception = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Called from the worker. Returns true once the user asked to cancel.
        /// </summary>
        public bool UpdateState(string text, int value)
        {
            lock (_lock)
            {
                // Before Shown the handle may not exist for BeginInvoke, and after CloseForm the
                // form is closing, so updates are dropped in both cases.
                if (_shown && !_finished)
                {
                    this.BeginInvoke(new MethodInvoker(delegate
                    {
                        label1.Text = text;
                        // Clamped to 0..Maximum because ProgressBar rejects out-of-range values;
                        // e.g. 120 with a maximum of 100 shows 100.
                        progressBar1.Value = Math.Min(Math.Max(value, 0), progressBar1.Maximum);
                    }));
                }
                // Cancel reaches the worker only through this return value, so the worker has to
                // poll it.
                return _state == State.Cancel;
            }
        }

        /// <summary>
        /// Called from the worker when it is done. If the dialog is not shown yet, it closes as
        /// soon as it is.
        /// </summary>
        public void CloseForm()
        {
            lock (_lock)
            {
                _finished = true;
                // If Shown has not fired yet, the Shown handler sees _finished and closes the form
                // then.
                if (_shown)
                {
                    this.BeginInvoke(new MethodInvoker(this.Close));
                }
            }
        }

        #endregion

        #region private methods

        private void AsynchProgressBarForm_Shown(object sender, EventArgs e)
        {
            lock (_lock)
            {
                _shown = true;
                if (_finished)
                {
                    this.BeginInvoke(new MethodInvoker(this.Close));
                }
            }
        }

        private void AsynchProgressBarForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            lock (_lock)
            {
                // Once CloseForm has run, the close goes through; every other close is refused
                // below.
                if (_finished)
                {
                    return;
                }
                // The Cancel button and Escape set DialogResult to Cancel. The button is then
                // disabled so the request is made once.
                if (this.DialogResult == DialogResult.Cancel)
                {
                    _state = State.Cancel;
                    cancelBtn.Enabled = false;
                }
                // Keeps the dialog up until the worker stops and calls CloseForm.
                e.Cancel = true;
            }
        }

        #endregion
    }
}
