using System.Collections;

namespace DbViewer.ToolForms
{
    public class MfreqTaskExecutor : ToolTaskExecutor
    {
        public MfreqTaskExecutor(DbViewer.Forms.Form1 mainForm)
            : base("dbf_mfreq", mainForm)
        {
        }

        public override void Execute()
        {
            // The file name is quoted so that a path with spaces stays one argument.
            string cmdLine = "-i \"" + Context.DbfFileName + "\"";

            // Each chosen field slot becomes one -o, in slot order.
            Hashtable optionMap = new Hashtable();
            optionMap["filter"] = "-f";
            optionMap["sort"] = "-s";
            // There are five slots, offset1 to offset5, and all of them map to the same switch.
            for (int i = 1; i <= 5; i++)
            {
                optionMap["offset" + i] = "-o";
            }

            cmdLine += optionsToCmdLine(optionMap);
            doProcess(cmdLine);
        }
    }
}
