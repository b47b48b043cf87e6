using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Win32
{
	public abstract class Kernel
	{
		/// <summary>
		/// Writes the short form of an existing path into lpszShortPath and returns its length. When
		/// the buffer is too small it returns the size needed instead, and 0 on failure.
		/// </summary>
		[DllImport("kernel32", CharSet=CharSet.Ansi)]
		public static extern int GetShortPathName( string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer );
		[DllImport("kernel32", CharSet=CharSet.Ansi)]
		public static extern IntPtr LoadLibrary( string lpFileName );
	}
}
