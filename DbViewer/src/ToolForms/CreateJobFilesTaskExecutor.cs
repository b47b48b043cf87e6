/*
 * Runs the dbf_make_job_files tool with -i and the quoted DBF file name from the context, followed
 * by the options.
 */
using DbViewer;
using DbViewer.Forms;
using System.Collections;

namespace DbViewer.ToolForms
{
    public class CreateJobFilesTaskExecutor : ToolTaskExecutor
    {
        public CreateJobFilesTaskExecutor(Form1 mainForm) :
            base("dbf_make_job_files", mainForm) 
        {
        }
        public override void Execute()
        {
            string cmd = "-i \""+Context.DbfFileName+"\"";

            // The Hashtable maps option keys to switch text and is handed to optionsToCmdLine to
            // extend the command line.
            Hashtable options = new Hashtable();
            options["nodaactl"] = "--no-daa";
            options["nofctl"] = "--no-freq-job";
            options["nodctl"] = "--no-dctl";
            options["lbcctl"] = "--no-lbc";
            cmd += optionsToCmdLine(options);
            this.doProcess(cmd);
        }
    }
}
