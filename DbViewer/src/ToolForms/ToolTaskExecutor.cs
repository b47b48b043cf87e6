using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using DbViewer.DAL;
using DbViewer.Forms;
using RenveZa.IO;

namespace DbViewer.ToolForms
{
    /// <summary>
    /// Runs one tool task on a table: Prepare marks the table busy, Execute (on a background
    /// thread) does the work, Close gives the table back.
    /// </summary>
    public abstract class ToolTaskExecutor
    {
        private string toolName;
        private ToolTaskContext context;
        private NotifyingStringWriter output = new NotifyingStringWriter();
        private NotifyingStringWriter error = new NotifyingStringWriter();
        private Process process;
        private bool stopped = false;
        private bool errorOccurs = false;
        private Exception taskError;

        #region Constructors

        public ToolTaskExecutor(string toolName, Form1 mainForm)
        {
            this.toolName = toolName;
        }

        public ToolTaskExecutor(Form1 mainForm)
            : this(null, mainForm)
        {
        }

        #endregion

        #region Properties

        public ToolTaskContext Context
        {
            get { return context; }
        }

        public NotifyingStringWriter Output
        {
            get { return output; }
        }

        public NotifyingStringWriter Error
        {
            get { return error; }
        }

        public bool ErrorOccurs
        {
            get { return errorOccurs; }
            set { errorOccurs = value; }
        }

        public Exception TaskError
        {
            get { return taskError; }
            set { taskError = value; }
        }

        #endregion

        #region Methods

        public void Prepare(ToolTaskContext context)
        {
            this.context = context;
            context.Table.TableStatus = TableStatus.Busy;
        }

        public abstract void Execute();

        /// <summary>
        /// Ends the running tool, or the one doProcess is about to start; doProcess then returns
        /// without reporting the exit code.
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                stopped = true;
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                }
            }
        }

        public void Close()
        {
            // The command window runs its executor without a context.
            if (context != null)
            {
                context.Table.TableStatus = TableStatus.Normal;
            }
        }

        /// <summary>
        /// Starts &lt;toolName&gt;.exe from the program's directory with the given arguments and
        /// waits for it. Standard output and error go to Output and Error, or to the context's
        /// files when they are named. A non-zero exit code throws, carrying the error text.
        /// </summary>
        protected void doProcess(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, toolName + ".exe"), arguments);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;

            TextWriter outWriter = output;
            TextWriter errWriter = error;
            if (!String.IsNullOrEmpty(context.OutputFileName))
                outWriter = new StreamWriter(context.OutputFileName, false);
            if (!String.IsNullOrEmpty(context.ErrorFileName))
                errWriter = new StreamWriter(context.ErrorFileName, false);
            StringBuilder errorText = new StringBuilder();

            // Stop sees the process only once it has started.
            Process process = new Process();
            process.StartInfo = info;
            process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e) {
                if (e.Data != null) outWriter.WriteLine(e.Data);
            };
            process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) {
                if (e.Data != null)
                {
                    errWriter.WriteLine(e.Data);
                    errorText.AppendLine(e.Data);
                }
            };
            try
            {
                lock (this)
                {
                    process.Start();
                    this.process = process;
                    if (stopped) process.Kill();
                }
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                process.WaitForExit();
            }
            finally
            {
                if (outWriter != output) outWriter.Close();
                if (errWriter != error) errWriter.Close();
            }
            if (!stopped && process.ExitCode != 0)
            {
                throw new ApplicationException(toolName + " failed with exit code " + process.ExitCode + "." + Environment.NewLine + errorText);
            }
        }

        /// <summary>
        /// Turns the context's options into command line text, in the options' order: " flag value"
        /// for an option with a value (a String value quoted, a field list joined with commas),
        /// " flag" for a checked Choice. Options missing from the map or without a value are left out.
        /// </summary>
        protected string optionsToCmdLine(Hashtable optionMap)
        {
            string cmdLine = "";
            for (int i = 0; i < context.Options.Count; i++)
            {
                ToolTaskOption option = context.Options[i];
                string flag = (string)optionMap[option.Name];
                if (flag == null || option.Value == null) continue;

                switch (option.Type)
                {
                    case ToolTaskOptionType.Choice:
                        if ((bool)option.Value) cmdLine += " " + flag;
                        break;
                    case ToolTaskOptionType.String:
                        if ((string)option.Value != "") cmdLine += " " + flag + " \"" + option.Value + "\"";
                        break;
                    case ToolTaskOptionType.FieldList:
                        ArrayList names = new ArrayList();
                        foreach (object name in (IEnumerable)option.Value) names.Add(name.ToString());
                        if (names.Count > 0) cmdLine += " " + flag + " " + String.Join(",", (string[])names.ToArray(typeof(string)));
                        break;
                    default:
                        cmdLine += " " + flag + " " + option.Value;
                        break;
                }
            }
            return cmdLine;
        }

        #endregion
    }
}
