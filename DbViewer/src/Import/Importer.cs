namespace DbViewer.Import
{
	/// <summary>
	/// Base of the importers: the source file read and the destination file written.
	/// </summary>
	public class Importer
	{
		protected string srcFileName;
		protected string dstFileName;
	}
}
