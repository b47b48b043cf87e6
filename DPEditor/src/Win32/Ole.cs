/*
 * Declares three ole32 functions: setting OLE up and shutting it down on the calling thread, and
 * freeing COM task memory.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32
{
	public abstract class Ole
	{
		[DllImport("ole32", EntryPoint="OleInitialize")]
		public static extern int OleInitialize( IntPtr pvReserved );
		[DllImport("ole32", EntryPoint="CoTaskMemFree")]
		public static extern void CoTaskMemFree( IntPtr hMem );
		[DllImport("ole32", EntryPoint="OleUninitialize")]
		public static extern void OleUninitialize();
	}
}
