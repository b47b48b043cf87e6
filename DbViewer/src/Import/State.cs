namespace DbViewer.Import
{
	/// <summary>
	/// A member of the state enumeration
	/// </summary>
	public enum State
	{
		/// <summary>
		/// Import outcome: Complete when the conversion finished, Cancel when it stopped early.
		/// </summary>
		Complete,
		Cancel
	};
}
