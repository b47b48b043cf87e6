/*
 * Enumerates the kinds of tool task option and when each one is required.
 */
using System;
using System.Windows.Forms;

namespace DbViewer.ToolForms
{
	public enum ToolTaskOptionType
	{
		String,
		Number,
		Choice,
		FieldList,
		OffSetState
	}

	public enum ToolTaskOptionRequiredType
	{
		Never,
		Always,
		WithoutJobFile
	}
}
