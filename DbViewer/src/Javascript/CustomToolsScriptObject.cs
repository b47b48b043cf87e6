using System.Windows.Forms;
using DbViewer.Forms;
using Microsoft.JScript;

namespace DbViewer.Javascript
{
    /// <summary>
    /// Script globals: the InternalScriptObject functions plus the main window's members below.
    /// </summary>
    public class CustomToolsScriptObject : InternalScriptObject
    {
        /// <summary>
        /// Members read the main window on each call, so scripts see its current file and controls.
        /// </summary>
        private Form1 _mainForm = null;

        internal CustomToolsScriptObject(GlobalScope scope, Form1 mainForm, ConsoleInterpreter consoleInterpreter)
            : base(scope, consoleInterpreter)
        {
            _mainForm = mainForm;
        }

        /// <summary>
        /// Returns whatever file the main window has open at the time of the call.
        /// </summary>
        public string CurrentDBFFileName
        {
            get { return _mainForm.CurrentDBFFileName; }
        }

        public DataGridView DataGridView
        {
            get { return _mainForm.DataGridView; }
        }

        public RichTextBox RichTextBoxOutput
        {
            get { return _mainForm.RichTextBoxOutput; }
        }

        public RichTextBox RichTextBoxError
        {
            get { return _mainForm.RichTextBoxError; }
        }

        public ToolStripButton ToolStripBtnEditOutput
        {
            get { return _mainForm.ToolStripBtnEditOutput; }
        }

        public ToolStripButton ToolStripBtnEditError
        {
            get { return _mainForm.ToolStripBtnEditError; }
        }

        /// <summary>
        /// Write-only. It sets a static on Form1, so it is not tied to _mainForm alone.
        /// </summary>
        public bool ClearPreviousOutput
        {
            set { Form1.ClearPreviousOutput = value; }
        }
    }
}
