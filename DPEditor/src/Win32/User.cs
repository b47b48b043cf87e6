using System;
using System.Runtime.InteropServices;

namespace Win32
{
	/// <summary>
	/// Sequential layout keeps the fields in Win32 RECT order (left, top, right, bottom), so the
	/// struct matches what user32 reads and writes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	public abstract class User
	{
		/// <summary>
		/// Creates a child window of the registered class; "Scintilla" needs SciLexer.dll loaded first.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="CreateWindowEx", CharSet=CharSet.Ansi)]
		public static extern nint CreateWindowEx( int dwExStyle, string lpClassName, string lpWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, nint hWndParent, nint hMenu, nint hInstance, nint lpParam );
		[DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Ansi)]
		public static extern int SendMessage( nint hWnd, int Msg, int wParam, nint lParam );
		/// <summary>
		/// Returns nonzero on success and zero on failure.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="SetWindowPos")]
		public static extern int SetWindowPos( nint hWnd, nint hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags );
	}
}
