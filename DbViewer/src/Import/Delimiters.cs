namespace DbViewer.Import
{
	/// <summary>
	/// A member of the Delimiter enumeration
	/// </summary>
	public enum Delimiters : int
	{
		/// <summary>
		/// Each member's value is the character code itself, so casting to char yields the
		/// separator, e.g. (char)Delimiters.Pipe gives '|'.
		/// </summary>
		Comma = (int)',',
		Semicolon = (int)';',
		Pipe = (int)'|',
		Tab = (int)'\t'
	};
}
