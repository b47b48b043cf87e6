/*
 * Declares a COM interface for a native assembly cache, called through its IUnknown vtable. Each
 * method returns its HRESULT as the int result instead of throwing, so callers must check that
 * value.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace DbViewer.Javascript
{
	#region IAssemblyCache COM interface definition
	/// <summary>
	/// Calls bind to vtable slots by declaration order, so reordering or removing these methods
	/// would send every call to the wrong slot.
	/// </summary>
	[ComImport]
	[Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IAssemblyCache
	{
		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int UninstallAssembly(
			uint dwFlags,
			[MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName,
			IntPtr pvReserved,
			out uint pulDisposition
			);

		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int QueryAssemblyInfo(
			uint dwFlags,
			[MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName,
			IntPtr pAsmInfo
			);

		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int CreateAssemblyCacheItem(
			uint dwFlags,
			IntPtr pvReserved,
			out IntPtr ppAsmItem,
			[MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName
			);

		/// <summary>
		/// The scavenger comes back as an untyped COM object.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int CreateAssemblyScavenger(
			out Object ppAsmScavenger
			);

		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int InstallAssembly(
			uint dwFlags,
			[MarshalAs(UnmanagedType.LPWStr)] string pszManifestFilePath,
			IntPtr pvReserved
			);
	}
	#endregion
}
