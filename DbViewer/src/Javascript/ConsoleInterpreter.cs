using System;
using DbViewer.Forms;

namespace DbViewer.Javascript
{
    /// <summary>
    /// Runs JavaScript for the Custom Tools menu and the command window with one Interpreter.
    /// </summary>
    public class ConsoleInterpreter
    {
        private Interpreter _interpreter = null;
        private DelegateTaskExecutor _jsBatchTaskExecutor = null;
        private string _outMessage = null;

        public ConsoleInterpreter(Form1 mainForm)
        {
            _jsBatchTaskExecutor = new DelegateTaskExecutor(mainForm);
            _jsBatchTaskExecutor.methodExecute += new EventHandler(jsBatchTaskExecutor_methodExecute);
            _interpreter = new Interpreter(mainForm, this);
        }

        /// <summary>
        /// Runs the script given to Execute; the command window's lines have already run, so a
        /// null script does nothing.
        /// </summary>
        internal DelegateTaskExecutor JSBatchTaskExecutor
        {
            get { return _jsBatchTaskExecutor; }
        }

        /// <summary>
        /// What write and writeln produced since the last run, one line each; null when nothing.
        /// </summary>
        public string OutMessage
        {
            get { return _outMessage; }
            set
            {
                if (_outMessage == null)
                    _outMessage = value;
                else
                    _outMessage += Environment.NewLine + value;
            }
        }

        /// <summary>
        /// The script runs later, when JSBatchTaskExecutor executes.
        /// </summary>
        public void Execute(string script)
        {
            _jsBatchTaskExecutor.Args = script;
        }

        /// <summary>
        /// Runs one command window line now. Its result, if any, follows what it wrote in
        /// OutMessage; an error is thrown.
        /// </summary>
        public void ExecuteInConsoleMode(string code)
        {
            _jsBatchTaskExecutor.Args = null;
            _outMessage = null;
            object result = _interpreter.Eval(code);
            if (result != null)
                OutMessage = Interpreter.ObjectToString(result);
        }

        private void jsBatchTaskExecutor_methodExecute(object sender, EventArgs e)
        {
            string script = sender as string;
            if (script == null)
                return;
            _outMessage = null;
            try
            {
                _interpreter.Eval(script);
            }
            catch (Exception exc)
            {
                _jsBatchTaskExecutor.Error.WriteLine(exc.Message);
            }
            if (_outMessage != null)
                _jsBatchTaskExecutor.Output.WriteLine(_outMessage);
        }
    }
}
