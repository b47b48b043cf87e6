namespace DbViewer.ToolForms
{
    public class Dbf2DelimTaskExecutor : ToolTaskExecutor
    {
        public Dbf2DelimTaskExecutor(DbViewer.Forms.Form1 mainForm)
            : base("dbf2delim", mainForm)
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
