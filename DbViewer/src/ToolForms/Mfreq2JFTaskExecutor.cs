/*
 * Runs the dbf_mfreq2jf tool, passing the context's DBF file as -i and job file as -j, both
 * quoted.
 */
namespace DbViewer.ToolForms
{
	public class Mfreq2JFTaskExecutor : ToolTaskExecutor
	{
		public Mfreq2JFTaskExecutor(DbViewer.Forms.Form1  mainForm) : base("dbf_mfreq2jf", mainForm)
		{
		}
		public override void Execute()
		{
			string par="-i \""+Context.DbfFileName+"\" -j \""+Context.JobFileName+"\"";
			doProcess(par);
		}
	}
}
