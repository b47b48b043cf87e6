/*
 * Holds a column's name and type as two settable strings, both null until assigned.
 */
using System;

namespace DbViewer.DAL
{
	public class ColumnInfo
	{
		private string name;
		private string type;
		public string Name { get {return name;} set {name=value;} }
		public string Type { get {return type;} set {type=value;} }
		public ColumnInfo()
		{
		}
	}
}
