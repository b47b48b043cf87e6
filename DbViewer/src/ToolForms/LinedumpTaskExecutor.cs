using System.Windows.Forms;
using System.Collections;
using DbViewer.DAL;


namespace DbViewer.ToolForms
{
    public class LinedumpTaskExecutor : ToolTaskExecutor
    {
        public LinedumpTaskExecutor(DbViewer.Forms.Form1 mainForm)
            :base("dbf_dump", mainForm)
        {

        }

        public override void Execute()
        {
            // The path is quoted so a path with spaces stays one argument.
            string cmdLine = "-i \"" + Context.DbfFileName + "\"";

            Hashtable optionMap = new Hashtable();
            optionMap["filter"] = "-f";
            optionMap["mostRecords"] = "-m";
            optionMap["fieldLength"] = "-w";

            cmdLine += optionsToCmdLine(optionMap);
            // --line is always appended after the mapped -f, -m and -w options.
            cmdLine += " --line";

            doProcess(cmdLine);
        }
    }
}
