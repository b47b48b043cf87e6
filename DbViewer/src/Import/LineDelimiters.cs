namespace DbViewer.Import
{
	// An Enumeration of the expected line delimiters.
	public enum LineDelimiters
	{
		/// <summary>
		/// Zero means no line ending chosen; the others equal their character codes, 10 and 13.
		/// </summary>
		Undefined = 0,
		NewLine = (int)'\x0A',
		CarriageReturn = (int)'\x0D'
	}
}
