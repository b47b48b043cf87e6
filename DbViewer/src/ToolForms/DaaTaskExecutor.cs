namespace DbViewer.ToolForms
{
    public class DaaTaskExecutor : ToolTaskExecutor
    {
        public DaaTaskExecutor(DbViewer.Forms.Form1 mainForm)
            : base("dbf_daa", mainForm)
        {
        }

        public override void Execute()
        {
            // Both paths are quoted so spaces in them survive as single arguments.
            string cmdLine = "-i \"" + Context.DbfFileName + "\" -j \"" + Context.JobFileName + "\"";
            doProcess(cmdLine);
        }
    }
}
