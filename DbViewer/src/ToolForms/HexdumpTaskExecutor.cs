using System.Collections;

namespace DbViewer.ToolForms
{
    public class HexdumpTaskExecutor : ToolTaskExecutor
    {
        public HexdumpTaskExecutor(DbViewer.Forms.Form1 mainForm)
            : base("dbf_dump", mainForm)
        {
        }

        public override void Execute()
        {
            // The path is quoted so a path with spaces stays one argument.
            string cmdLine = "-i \"" + Context.DbfFileName + "\"";

            // --line only when Line mode is ticked; without it the tool gives a hex dump.
            Hashtable optionMap = new Hashtable();
            optionMap["filter"] = "-f";
            optionMap["mostRecords"] = "-m";
            optionMap["fieldLength"] = "-w";
            optionMap["fromRecord"] = "-r";
            optionMap["lineMode"] = "--line";

            cmdLine += optionsToCmdLine(optionMap);
            doProcess(cmdLine);
        }
    }
}
