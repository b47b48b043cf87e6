/*
 * Mirrors a Scintilla notification block so that native notification data can be marshalled into
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace ScintillaTest
{

	/// <summary>
	/// Sequential layout means the field order and sizes must match the native struct; inserting or
	/// reordering a field shifts every later value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NMHDR
	{
		// window handle
		public IntPtr hwndFrom;

		// ID of control sending message
		public uint idFrom;

		// Notification code (SCN_*)
		public uint code;

		public uint position;
		public int ch;
		public int modifiers;
		public int modificationType;

		[MarshalAs(UnmanagedType.LPStr)]
		public string s;
		public int length;
		public int linesAdded;
		public int message;
		public uint wParam;
		public uint lParam;
		public int line;
		public int foldLevelNow;
		public int foldLevelPrev;
		public int margin;
		public int listType;
		public int x;
		public int y;
	}
}
