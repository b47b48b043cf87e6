/*
 * Runs the data_manager tool with -i and the quoted DBF file name, adding the quoted job file name
 * only when the context has a non-empty one.
 */
using System.Collections;
using DbViewer.Forms;

namespace DbViewer.ToolForms
{
    public class DataManagerTaskExecutor : ToolTaskExecutor
    {
        public DataManagerTaskExecutor(Form1 mainForm) :
            base("data_manager",mainForm) 
        {
        }
        public override void Execute()
        {
            string cmd = "-i \""+Context.DbfFileName+"\"";
            if (!string.IsNullOrEmpty(Context.JobFileName))
                cmd += " \"" + Context.JobFileName + "\" ";

             this.doProcess(cmd);
        }
    }
}
