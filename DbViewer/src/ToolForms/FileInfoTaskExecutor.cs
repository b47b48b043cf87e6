using System.Collections;

namespace DbViewer.ToolForms
{
    public class FileInfoTaskExecutor : ToolTaskExecutor
    {
        public FileInfoTaskExecutor(DbViewer.Forms.Form1 mainForm)
            : base("dbf_fileinfo", mainForm)
        {
        }

        public override void Execute()
        {
            // The chosen fields follow -f, joined with commas; the report goes to the context's
            // output file.
            string cmdLine = "-i \"" + Context.DbfFileName + "\"";

            Hashtable optionMap = new Hashtable();
            optionMap["fields"] = "-f";

            cmdLine += optionsToCmdLine(optionMap);
            doProcess(cmdLine);
        }
    }
}
