/*
 * Runs a task by raising methodExecute, so any handler can serve as a ToolTaskExecutor task.
 */
using System;
using DbViewer.Forms;

namespace DbViewer.Javascript
{
    class DelegateTaskExecutor : DbViewer.ToolForms.ToolTaskExecutor
    {
        private Object _args = null;
        public Object Args
        {
            set { _args = value; }
        }
        public event EventHandler methodExecute;
       
        public DelegateTaskExecutor(Form1 mainForm)
            : base(mainForm)
        {
        }
        public override void Execute()
        {
            // The object set through Args is passed as the sender; it is null if Args was never
            // set.
            methodExecute(_args, new EventArgs());
        }
    }
}
