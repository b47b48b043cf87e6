using System.Collections;

namespace DbViewer.ToolForms
{
    public class DBF2FixTaskExecutor : ToolTaskExecutor
    {
        public DBF2FixTaskExecutor(DbViewer.Forms.Form1 mainForm)
            : base("dbf2fix", mainForm)
        {
        }

        public override void Execute()
        {
            // The file name is quoted so that a path with spaces stays one argument.
            string cmdLine = "-i \"" + Context.DbfFileName + "\"";

            // Keys are option names; values are the switches they turn into on the command line.
            Hashtable optionMap = new Hashtable();
            optionMap["fieldLength"] = "-w";
            optionMap["noHeader"] = "--no-header";
            optionMap["noFormat"] = "--no-format";

            cmdLine += optionsToCmdLine(optionMap);
            doProcess(cmdLine);
        }
    }
}
