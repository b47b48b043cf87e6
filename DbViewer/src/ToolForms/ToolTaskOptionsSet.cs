/*
 * Holds tool task options in insertion order, indexed by position; Add rejects an option whose
 * Name matches one already held and returns false.
 */
using System.Collections;

namespace DbViewer.ToolForms
{
	public class ToolTaskOptionsSet
	{
		public ToolTaskOption this[int ind]
		{
			get {return (ToolTaskOption)items[ind]; }
		}

		ArrayList items = new ArrayList();
		public bool Add(ToolTaskOption option)
		{
			foreach (ToolTaskOption o in items)
			{
				if (o.Name == option.Name)
				{
					return false;
				}
			}
			items.Add(option);
			return true;
		}
		public int Count { get{return items.Count;}}
		public ToolTaskOptionsSet()
		{
		
		}
	}
}
