/*
 * Pairs a character span with a text buffer, laid out sequentially for native marshalling.
 */
using System.Runtime.InteropServices;

namespace ScintillaTest
{
	[StructLayout(LayoutKind.Sequential)]
	public struct CharacterRange
	{
		public int cpMin;
		public int cpMax;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct TextRange
	{
		public CharacterRange chrg;
		[MarshalAs(UnmanagedType.LPStr)]
		public string sb;
	}

}
