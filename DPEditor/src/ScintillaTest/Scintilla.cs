/*
 * Wraps a native Scintilla editor window in a WinForms Control and drives it by sending numbered
 * messages to its window handle through the Win32 API. The static constructor loads SciLexer.dll
 * before any instance exists. The instance constructor creates the child window, and the public
 * methods wrap single messages or short message sequences for text, caret, scrolling, search,
 * undo, clipboard and file load and save. The host passes its window messages to Message, which
 * decodes notifications from this window, raises the custom events and keeps the Dirty flag in
 * step with Scintilla's save point. ReadFile leaves an undo group open, and Message closes and
 * reopens that group after each insert or delete.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;


namespace ScintillaTest
{
	/// <summary>
	/// Classe que criara uma instancia Scintilla e seus comandos.
	/// </summary>
	public class Scintilla : Control
	{
		/// <summary>
		/// P/Invoke overload that marshals a .NET string as a null-terminated ANSI buffer in
		/// lParam. It is used for messages that read text from the caller, such as the font name,
		/// search text and replacement text.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SendMessage(nint hWnd, uint Msg, uint wParam, [MarshalAs(UnmanagedType.LPStr)] string s);
		
		/// <summary>
		/// StringBuilder overload: the marshaler passes a writable buffer sized by the builder's
		/// capacity. SCI_GETTEXT and SCI_GETLINE fill it, and SetText uses it as input to
		/// SCI_ADDTEXT. Callers size the builder before sending.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SendMessage(nint hWnd, uint Msg, uint wParam, StringBuilder s);

		/// <summary>
		/// Overload that passes a char array as lParam; ReadFile uses it to append each block it
		/// reads.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SendMessage(nint hWnd, uint Msg, uint wParam, [MarshalAs(UnmanagedType.LPArray)] char[] s);

		/// <summary>
		/// Overload that passes a TextRange structure by reference, so the native side can read its
		/// fields and write into it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SendMessage(nint hWnd, uint Msg, uint wParam, [MarshalAs(UnmanagedType.Struct)] ref TextRange tr);

		/// <summary>
		/// Win32 SetCursorPos: moves the mouse pointer to screen coordinates and returns nonzero on
		/// success.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SetCursorPos(int X, int Y) ;

		/// <summary>
		/// Win32 ClipCursor: confines the mouse pointer to a rectangle given in screen coordinates.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int ClipCursor([MarshalAs(UnmanagedType.Struct)] ref Win32.RECT lpRect);


		/// <summary>
		/// Handle of the native Scintilla window created in the constructor. Every Scintilla
		/// message in this class is sent to it, and the Dirty setter treats a value of zero or less
		/// as "no window yet".
		/// </summary>
		nint SciHandle;

		/***********************************************
		 *   Define se houve modificação no texto      *
		 ***********************************************/

		bool _Dirty = false;



		/// <summary>
		/// The getter reports the local flag, which Message updates from save-point notifications.
		/// Setting true changes only the flag. Setting false also marks Scintilla's save point and
		/// empties the undo history, so the current text becomes the clean baseline.
		/// </summary>
		public bool Dirty 
		{ 
			get
			{
				return _Dirty;
			}
			set
			{
				_Dirty = value;
				// The handle test skips both messages when no window has been created, so only the
				// field changes.
				if(_Dirty == false && (int)SciHandle > 0)
				{
					Win32.User.SendMessage(SciHandle, SCI_SETSAVEPOINT, 0, 0);
					// After the save point is set, emptying the undo buffer means undo cannot step
					// back past the state just marked clean.
					EmptyUndoBuffer();
				}
			}
		}


		#region Cancel delegates
		/// <summary>
		/// Every event delegate carries only the sender, so handlers query the control itself for
		/// caret, text or scroll state.
		/// </summary>
		public delegate void ScintillaTextChangedEvent (Scintilla sender);
		public delegate void ScintillaPosChangedEvent (Scintilla sender);
		public delegate void ScintillaGotFocusEvent (Scintilla sender);
		public delegate void ScintillaScrollEvent (Scintilla sender);
		#endregion
		#region Cancel events

		/// <summary>
		/// Backing fields for the custom events. They stay null until a handler is added, and
		/// Message tests each one for null before invoking it.
		/// </summary>
		ScintillaTextChangedEvent ScintillaTextChangedDelegate = null;
		ScintillaPosChangedEvent ScintillaPosChangedDelegate = null;
		ScintillaGotFocusEvent ScintillaGotFocusDelegate = null;
		ScintillaScrollEvent ScintillaHScrollDelegate = null;
		ScintillaScrollEvent ScintillaVScrollDelegate = null;


		/// <summary>
		/// Explicit add and remove accessors combine handlers into the private field, which lets
		/// Message invoke the field directly.
		/// </summary>
		public event ScintillaTextChangedEvent ScintillaTextChanged
		{
			add 
			{ 
				ScintillaTextChangedDelegate += value; 
			}
			remove 
			{ 
				ScintillaTextChangedDelegate -= value; 
			}
		}


		public event ScintillaPosChangedEvent ScintillaPosChanged
		{
			add 
			{ 
				ScintillaPosChangedDelegate += value;
			}
			remove 
			{ 
				ScintillaPosChangedDelegate -= value;
			}
		}


		public event ScintillaGotFocusEvent ScintillaGotFocus
		{
			add 
			{ 
				ScintillaGotFocusDelegate += value;
			}
			remove 
			{ 
				ScintillaGotFocusDelegate -= value;
			}
		}


		/// <summary>
		/// The horizontal and vertical scroll events share one delegate type but use separate
		/// backing fields, so each is raised only for its own notification.
		/// </summary>
		public event ScintillaScrollEvent ScintillaHScroll
		{
			add 
			{
				ScintillaHScrollDelegate += value; 
			}
			remove 
			{ 
				ScintillaHScrollDelegate -= value;
			}
		}


		public event ScintillaScrollEvent ScintillaVScroll
		{
			add 
			{ 
				ScintillaVScrollDelegate += value;
			}
			remove 
			{ 
				ScintillaVScrollDelegate -= value;
			}
		}

		#endregion
		#region Scintilla Functions

		/// <summary>
		/// Set by ReadFile from the file's timestamp at load time. FileLastWriteDate returns the
		/// file's current timestamp in the same form, so the two values can be compared.
		/// </summary>
		private DateTime _LastWriteDate;

		public DateTime LastWriteDate
		{
			get {return _LastWriteDate;}
			set {_LastWriteDate = value;}
		}

		/// <summary>
		/// Pass-through to SetCursorPos; it returns the Win32 result unchanged.
		/// </summary>
		public int SetMouseCursorPos(int x, int y)
		{
			return SetCursorPos(x, y);
		}

		/// <summary>
		/// Builds a Win32 RECT from the two corners (x1, y1) and (x2, y2) and confines the mouse to
		/// it.
		/// </summary>
		public int SetMouseClip(int x1, int y1, int x2, int y2)
		{
			Win32.RECT r;
			r.Left = x1;
			r.Top = y1;
			r.Right = x2;
			r.Bottom = y2;
			return ClipCursor(ref r);
		}

		/// <summary>
		/// Returns the pointer of the document currently shown, as given by SCI_GETDOCPOINTER, in
		/// the int range of the SendMessage return.
		/// </summary>
		public int GetDocHandler()
		{
			return Win32.User.SendMessage(SciHandle, SCI_GETDOCPOINTER, 0, 0);
		}

		/// <summary>
		/// SCI_SETDOCPOINTER switches this view to the given document. In Scintilla a value of 0
		/// makes a new empty document.
		/// </summary>
		public void SetDocHandler(int Handle)
		{
			Win32.User.SendMessage(SciHandle, SCI_SETDOCPOINTER, 0, Handle);
		}
			
		/// <summary>
		/// Reads the file's last-write time from disk at the moment of the call.
		/// </summary>
		public DateTime FileLastWriteDate(string FileName)
		{
			return File.GetLastWriteTime(FileName);
		}
		#endregion

		/// <summary>
		/// WM_COMMAND is the message Message inspects for Scintilla's focus notification.
		/// </summary>
		const int WM_COMMAND = 0x0111;
		const int WM_VSCROLL = 0x0115;
		const int WM_HSCROLL = 0x0114;

		#region Scintilla imports

		/// <summary>
		/// Scintilla message numbers, notification codes and flag values. They are sent raw, so
		/// they must match the values the loaded SciLexer library expects.
		/// </summary>
		const int INVALID_POSITION = -1;
		const int SCI_START = 2000;
		const int SCI_OPTIONAL_START = 3000;
		const int SCI_LEXER_START = 4000;
		const int SCI_ADDTEXT = 2001;
		const int SCI_ADDSTYLEDTEXT = 2002;
		const int SCI_INSERTTEXT = 2003;
		const int SCI_CLEARALL = 2004;
		const int SCI_CLEARDOCUMENTSTYLE = 2005;
		const int SCI_GETLENGTH = 2006;
		const int SCI_GETCHARAT = 2007;
		const int SCI_GETCURRENTPOS = 2008;
		const int SCI_GETANCHOR = 2009;
		const int SCI_GETSTYLEAT = 2010;
		const int SCI_REDO = 2011;
		const int SCI_SETUNDOCOLLECTION = 2012;
		const int SCI_SELECTALL = 2013;
		const int SCI_SETSAVEPOINT = 2014;
		const int SCI_GETSTYLEDTEXT = 2015;
		const int SCI_CANREDO = 2016;
		const int SCI_MARKERLINEFROMHANDLE = 2017;
		const int SCI_MARKERDELETEHANDLE = 2018;
		const int SCI_GETUNDOCOLLECTION = 2019;
		const int SCWS_INVISIBLE = 0;
		const int SCWS_VISIBLEALWAYS = 1;
		const int SCWS_VISIBLEAFTERINDENT = 2;

		const int SCI_GETVIEWWS = 2020;
		const int SCI_SETVIEWWS = 2021;
		const int SCI_POSITIONFROMPOINT = 2022;
		const int SCI_POSITIONFROMPOINTCLOSE = 2023;
		const int SCI_GOTOLINE = 2024;
		const int SCI_GOTOPOS = 2025;
		const int SCI_SETANCHOR = 2026;
		const int SCI_GETCURLINE = 2027;
		const int SCI_GETENDSTYLED = 2028;
		const int SC_EOL_CRLF = 0;
		const int SC_EOL_CR = 1;
		const int SC_EOL_LF = 2;
		const int SCI_CONVERTEOLS = 2029;
		const int SCI_GETEOLMODE = 2030;
		const int SCI_SETEOLMODE = 2031;
		const int SCI_STARTSTYLING = 2032;
		const int SCI_SETSTYLING = 2033;
		const int SCI_GETBUFFEREDDRAW = 2034;
		const int SCI_SETBUFFEREDDRAW = 2035;
		const int SCI_SETTABWIDTH = 2036;
		const int SCI_GETTABWIDTH = 2121;

        	const int SC_CP_UTF8 = 65001;
        	const int SC_CP_DBCS = 1;

		const int SCI_SETCODEPAGE = 2037;

		const int SCI_SETUSEPALETTE = 2039;


		// Markers

		const int MARKER_MAX = 31;
		const int SC_MARK_CIRCLE = 0;
		const int SC_MARK_ROUNDRECT = 1;
		const int SC_MARK_ARROW = 2;
		const int SC_MARK_SMALLRECT = 3;
		const int SC_MARK_SHORTARROW = 4;
		const int SC_MARK_EMPTY = 5;
		const int SC_MARK_ARROWDOWN = 6;
		const int SC_MARK_MINUS = 7;
		const int SC_MARK_PLUS = 8;
        	const int SC_MARK_VLINE = 9;
        	const int SC_MARK_LCORNER = 10;
        	const int SC_MARK_TCORNER = 11;
        	const int SC_MARK_BOXPLUS = 12;
        	const int SC_MARK_BOXPLUSCONNECTED = 13;
        	const int SC_MARK_BOXMINUS = 14;
        	const int SC_MARK_BOXMINUSCONNECTED = 15;
        	const int SC_MARK_LCORNERCURVE = 16;
        	const int SC_MARK_TCORNERCURVE = 17;
        	const int SC_MARK_CIRCLEPLUS = 18;
        	const int SC_MARK_CIRCLEPLUSCONNECTED = 19;
        	const int SC_MARK_CIRCLEMINUS = 20;
        	const int SC_MARK_CIRCLEMINUSCONNECTED = 21;
		const int SC_MARK_BACKGROUND = 22;
        	const int SC_MARK_DOTDOTDOT = 23;
		const int SC_MARK_ARROWS = 24;
		const int SC_MARK_PIXMAP = 25;
		const int SC_MARK_FULLRECT = 26;
		const int SC_MARK_CHARACTER = 10000;
		const int SC_MARKNUM_FOLDEREND = 25;
		const int SC_MARKNUM_FOLDEROPENMID = 26;
		const int SC_MARKNUM_FOLDERMIDTAIL = 27;
        	const int SC_MARKNUM_FOLDERTAIL = 28;
        	const int SC_MARKNUM_FOLDERSUB = 29;
        	const int SC_MARKNUM_FOLDER = 30;
        	const int SC_MARKNUM_FOLDEROPEN = 31;
		/// <summary>
		/// Bits 25 to 31 set, one bit for each of the seven folder marker numbers 25 to 31 declared
		/// above.
		/// </summary>
		const uint SC_MASK_FOLDERS = 0xFE000000;
		const int SCI_MARKERDEFINE = 2040;
		const int SCI_MARKERSETFORE = 2041;
		const int SCI_MARKERSETBACK = 2042;
		const int SCI_MARKERADD = 2043;
		const int SCI_MARKERDELETE = 2044;
		const int SCI_MARKERDELETEALL = 2045;
		const int SCI_MARKERGET = 2046;
		const int SCI_MARKERNEXT = 2047;
		const int SCI_MARKERPREVIOUS = 2048;
		const int SCI_MARKERDEFINEPIXMAP = 2049;



		//margens----------------------
		const int SC_MARGIN_SYMBOL = 0;
		const int SC_MARGIN_NUMBER = 1;
		const int SCI_SETMARGINTYPEN = 2240;
		const int SCI_GETMARGINTYPEN = 2241;
		const int SCI_SETMARGINWIDTHN = 2242;
		const int SCI_GETMARGINWIDTHN = 2243;
		const int SCI_SETMARGINMASKN = 2244;
		const int SCI_GETMARGINMASKN = 2245;
		const int SCI_SETMARGINSENSITIVEN = 2246;
		const int SCI_GETMARGINSENSITIVEN = 2247;
		

		// Styles

        	const int STYLE_DEFAULT = 32;
        	const int STYLE_LINENUMBER = 33;
        	const int STYLE_BRACELIGHT = 34;
        	const int STYLE_BRACEBAD = 35;
        	const int STYLE_CONTROLCHAR = 36;
        	const int STYLE_INDENTGUIDE = 37;
        	const int STYLE_LASTPREDEFINED = 39;
        	const int STYLE_MAX = 127;

		// Character sets
		const int SC_CHARSET_ANSI = 0;
		const int SC_CHARSET_DEFAULT = 1;
		const int SC_CHARSET_BALTIC = 186;
		const int SC_CHARSET_CHINESEBIG5 = 136;
		const int SC_CHARSET_EASTEUROPE = 238;
		const int SC_CHARSET_GB2312 = 134;
		const int SC_CHARSET_GREEK = 161;
		const int SC_CHARSET_HANGUL = 129;
		const int SC_CHARSET_MAC = 77;
		const int SC_CHARSET_OEM = 255;
		const int SC_CHARSET_RUSSIAN = 204;
		const int SC_CHARSET_CYRILLIC = 1251;
		const int SC_CHARSET_SHIFTJIS = 128;
		const int SC_CHARSET_SYMBOL = 2;
		const int SC_CHARSET_TURKISH = 162;
		const int SC_CHARSET_JOHAB = 130;
		const int SC_CHARSET_HEBREW = 177;
		const int SC_CHARSET_ARABIC = 178;
		const int SC_CHARSET_VIETNAMESE = 163;
		const int SC_CHARSET_THAI = 222;
		const int SC_CHARSET_8859_15 = 1000;


		const int SCI_STYLECLEARALL = 2050;
		const int SCI_STYLESETFORE = 2051;
		const int SCI_STYLESETBACK = 2052;
		const int SCI_STYLESETBOLD = 2053;
		const int SCI_STYLESETITALIC = 2054;
		const int SCI_STYLESETSIZE = 2055;
		const int SCI_STYLESETFONT = 2056;
		const int SCI_STYLESETEOLFILLED = 2057;
		const int SCI_STYLERESETDEFAULT = 2058;
		const int SCI_STYLESETUNDERLINE = 2059;
		const int SC_CASE_MIXED = 0;
		const int SC_CASE_UPPER = 1;
		const int SC_CASE_LOWER = 2;
		const int SCI_STYLESETCASE = 2060;
		const int SCI_STYLESETCHARACTERSET = 2066;
        	const int SCI_STYLESETHOTSPOT = 2409;
		const int SCI_SETSELFORE = 2067;
		const int SCI_SETSELBACK = 2068;
		const int SCI_SETCARETFORE = 2069;
		const int SCI_ASSIGNCMDKEY = 2070;
		const int SCI_CLEARCMDKEY = 2071;
		const int SCI_CLEARALLCMDKEYS = 2072;
		const int SCI_SETSTYLINGEX = 2073;
		const int SCI_STYLESETVISIBLE = 2074;
		const int SCI_GETCARETPERIOD = 2075;
		const int SCI_SETCARETPERIOD = 2076;
		const int SCI_SETWORDCHARS = 2077;
		const int SCI_BEGINUNDOACTION = 2078;
		const int SCI_ENDUNDOACTION = 2079;
		const int INDIC_MAX = 7;
		const int INDIC_PLAIN = 0;
		const int INDIC_SQUIGGLE = 1;
		const int INDIC_TT = 2;
		const int INDIC_DIAGONAL = 3;
		const int INDIC_STRIKE = 4;
		const int INDIC_HIDDEN = 5;
		const int INDIC_BOX = 6;
		const int INDIC0_MASK = 0x20;
		const int INDIC1_MASK = 0x40;
		const int INDIC2_MASK = 0x80;
		const int INDICS_MASK = 0xE0;
		const int SCI_INDICSETSTYLE = 2080;
		const int SCI_INDICGETSTYLE = 2081;
		const int SCI_INDICSETFORE = 2082;
		const int SCI_INDICGETFORE = 2083;
		const int SCI_SETWHITESPACEFORE = 2084;
		const int SCI_SETWHITESPACEBACK = 2085;
		const int SCI_SETSTYLEBITS = 2090;
		const int SCI_GETSTYLEBITS = 2091;
		const int SCI_SETLINESTATE = 2092;
		const int SCI_GETLINESTATE = 2093;
		const int SCI_GETMAXLINESTATE = 2094;
		const int SCI_GETCARETLINEVISIBLE = 2095;
		const int SCI_SETCARETLINEVISIBLE = 2096;
		const int SCI_GETCARETLINEBACK = 2097;
		const int SCI_SETCARETLINEBACK = 2098;
		const int SCI_STYLESETCHANGEABLE = 2099;

		//AUTOCOMPLETAS_START
		const int SCI_AUTOCSHOW = 2100;
		const int SCI_AUTOCCANCEL = 2101;
		const int SCI_AUTOCACTIVE = 2102;
		const int SCI_AUTOCPOSSTART = 2103;
		const int SCI_AUTOCCOMPLETE = 2104;
		const int SCI_AUTOCSTOPS = 2105;
		const int SCI_AUTOCSETSEPARATOR = 2106;
		const int SCI_AUTOCGETSEPARATOR = 2107;
		const int SCI_AUTOCSELECT = 2108;
		const int SCI_AUTOCSETCANCELATSTART = 2110;
		const int SCI_AUTOCGETCANCELATSTART = 2111;
		const int SCI_AUTOCSETFILLUPS = 2112;
		const int SCI_AUTOCSETCHOOSESINGLE = 2113;
		const int SCI_AUTOCGETCHOOSESINGLE = 2114;
		const int SCI_AUTOCSETIGNORECASE = 2115;
		const int SCI_AUTOCGETIGNORECASE = 2116;
		const int SCI_USERLISTSHOW = 2117;
		const int SCI_AUTOCSETAUTOHIDE = 2118;
		const int SCI_AUTOCGETAUTOHIDE = 2119;
        	const int SCI_AUTOCSETDROPRESTOFWORD = 2270;
        	const int SCI_AUTOCGETDROPRESTOFWORD = 2271;
        	const int SCI_REGISTERIMAGE = 2405;
        	const int SCI_CLEARREGISTEREDIMAGES = 2408;
        	const int SCI_AUTOCGETTYPESEPARATOR = 2285;
        	const int SCI_AUTOCSETTYPESEPARATOR = 2286;
        	const int SCI_AUTOCSETMAXWIDTH = 2208;
        	const int SCI_AUTOCGETMAXWIDTH = 2209;
        	const int SCI_AUTOCSETMAXHEIGHT = 2210;
        	const int SCI_AUTOCGETMAXHEIGHT = 2211;
		//AUTOCOMPLETAS_END

		const int SCI_SETINDENT = 2122;
		const int SCI_GETINDENT = 2123;
		const int SCI_SETUSETABS = 2124;
		const int SCI_GETUSETABS = 2125;
		const int SCI_SETLINEINDENTATION = 2126;
		const int SCI_GETLINEINDENTATION = 2127;
		const int SCI_GETLINEINDENTPOSITION = 2128;
		const int SCI_GETCOLUMN = 2129;
		const int SCI_SETHSCROLLBAR = 2130;
		const int SCI_GETHSCROLLBAR = 2131;
		const int SCI_SETINDENTATIONGUIDES = 2132;
		const int SCI_GETINDENTATIONGUIDES = 2133;
		const int SCI_SETHIGHLIGHTGUIDE = 2134;
		const int SCI_GETHIGHLIGHTGUIDE = 2135;
		const int SCI_GETLINEENDPOSITION = 2136;
		const int SCI_GETCODEPAGE = 2137;
		const int SCI_GETCARETFORE = 2138;
		const int SCI_GETUSEPALETTE = 2139;
		const int SCI_GETREADONLY = 2140;
		const int SCI_SETCURRENTPOS = 2141;
		const int SCI_SETSELECTIONSTART = 2142;
		const int SCI_GETSELECTIONSTART = 2143;
		const int SCI_SETSELECTIONEND = 2144;
		const int SCI_GETSELECTIONEND = 2145;
		const int SCI_SETPRINTMAGNIFICATION = 2146;
		const int SCI_GETPRINTMAGNIFICATION = 2147;
		const int SC_PRINT_NORMAL = 0;
		const int SC_PRINT_INVERTLIGHT = 1;
		const int SC_PRINT_BLACKONWHITE = 2;
		const int SC_PRINT_COLOURONWHITE = 3;
		const int SC_PRINT_COLOURONWHITEDEFAULTBG = 4;
		const int SCI_SETPRINTCOLOURMODE = 2148;
		const int SCI_GETPRINTCOLOURMODE = 2149;
		const int SCFIND_WHOLEWORD = 2;
		const int SCFIND_MATCHCASE = 4;
		const int SCFIND_WORDSTART = 0x00100000;
		const int SCFIND_REGEXP = 0x00200000;
		const int SCFIND_POSIX = 0x00400000;
		const int SCI_FINDTEXT = 2150;
		const int SCI_FORMATRANGE = 2151;
		const int SCI_GETFIRSTVISIBLELINE = 2152;
		const int SCI_GETLINE = 2153;
		const int SCI_GETLINECOUNT = 2154;
		const int SCI_SETMARGINLEFT = 2155;
		const int SCI_GETMARGINLEFT = 2156;
		const int SCI_SETMARGINRIGHT = 2157;
		const int SCI_GETMARGINRIGHT = 2158;
		const int SCI_GETMODIFY = 2159;
		const int SCI_SETSEL = 2160;
		const int SCI_GETSELTEXT = 2161;
		const int SCI_GETTEXTRANGE = 2162;
		const int SCI_HIDESELECTION = 2163;
		const int SCI_POINTXFROMPOSITION = 2164;
		const int SCI_POINTYFROMPOSITION = 2165;
		const int SCI_LINEFROMPOSITION = 2166;
		const int SCI_POSITIONFROMLINE = 2167;
		const int SCI_LINESCROLL = 2168;
		const int SCI_SCROLLCARET = 2169;
		const int SCI_REPLACESEL = 2170;
		const int SCI_SETREADONLY = 2171;
		const int SCI_NULL = 2172;
		const int SCI_CANPASTE = 2173;
		const int SCI_CANUNDO = 2174;
		const int SCI_EMPTYUNDOBUFFER = 2175;
		const int SCI_UNDO = 2176;
		const int SCI_CUT = 2177;
		const int SCI_COPY = 2178;
		const int SCI_PASTE = 2179;
		const int SCI_CLEAR = 2180;
		const int SCI_SETTEXT = 2181;
		const int SCI_GETTEXT = 2182;
		const int SCI_GETTEXTLENGTH = 2183;
		const int SCI_GETDIRECTFUNCTION = 2184;
		const int SCI_GETDIRECTPOINTER = 2185;
		const int SCI_SETOVERTYPE = 2186;
		const int SCI_GETOVERTYPE = 2187;
		const int SCI_SETCARETWIDTH = 2188;
		const int SCI_GETCARETWIDTH = 2189;
		const int SCI_SETTARGETSTART = 2190;
		const int SCI_GETTARGETSTART = 2191;
		const int SCI_SETTARGETEND = 2192;
		const int SCI_GETTARGETEND = 2193;
		const int SCI_REPLACETARGET = 2194;
		const int SCI_REPLACETARGETRE = 2195;
		const int SCI_SEARCHINTARGET = 2197;
		const int SCI_SETSEARCHFLAGS = 2198;
		const int SCI_GETSEARCHFLAGS = 2199;
		const int SCI_CALLTIPSHOW = 2200;
		const int SCI_CALLTIPCANCEL = 2201;
		const int SCI_CALLTIPACTIVE = 2202;
		const int SCI_CALLTIPPOSSTART = 2203;
		const int SCI_CALLTIPSETHLT = 2204;
		const int SCI_CALLTIPSETBACK = 2205;
		const int SCI_CALLTIPSETFORE = 2206;
		const int SCI_CALLTIPSETFOREHLT = 2207;
		const int SCI_VISIBLEFROMDOCLINE = 2220;
		const int SCI_DOCLINEFROMVISIBLE = 2221;


		//DOBRADURA-----------------------------
		const int SCI_WRAPCOUNT = 2235;
        	/// <summary>
        	/// Fold-level values. SC_FOLDLEVELCONTRACTED is 65536, or 0x10000, and Message also
        	/// uses it as the divisor that shifts a wParam's high word down.
        	/// </summary>
        	const int SC_FOLDLEVELBASE = 1024;
		const int SC_FOLDLEVELWHITEFLAG = 4096;
        	const int SC_FOLDLEVELHEADERFLAG = 8192;
        	const int SC_FOLDLEVELBOXHEADERFLAG = 16384;
        	const int SC_FOLDLEVELBOXFOOTERFLAG = 32768;
        	const int SC_FOLDLEVELCONTRACTED = 65536;
        	const int SC_FOLDLEVELUNINDENT = 131072;
        	const int SC_FOLDLEVELNUMBERMASK = 4095;
		const int SCI_SETFOLDLEVEL = 2222;
		const int SCI_GETFOLDLEVEL = 2223;
		const int SCI_GETLASTCHILD = 2224;
		const int SCI_GETFOLDPARENT = 2225;
		const int SCI_SHOWLINES = 2226;
		const int SCI_HIDELINES = 2227;
		const int SCI_GETLINEVISIBLE = 2228;
		const int SCI_SETFOLDEXPANDED = 2229;
		const int SCI_GETFOLDEXPANDED = 2230;
		const int SCI_TOGGLEFOLD = 2231;
		const int SCI_ENSUREVISIBLE = 2232;
		const int SC_FOLDFLAG_LINEBEFORE_EXPANDED = 0x0002;
		const int SC_FOLDFLAG_LINEBEFORE_CONTRACTED = 0x0004;
		const int SC_FOLDFLAG_LINEAFTER_EXPANDED = 0x0008;
		const int SC_FOLDFLAG_LINEAFTER_CONTRACTED = 0x0010;
		const int SC_FOLDFLAG_LEVELNUMBERS = 0x0040;
        	const int SC_FOLDFLAG_BOX = 0x0001;
		const int SCI_SETFOLDFLAGS = 2233;
		const int SCI_ENSUREVISIBLEENFORCEPOLICY = 2234;


		const int SCI_SETTABINDENTS = 2260;
		const int SCI_GETTABINDENTS = 2261;
		const int SCI_SETBACKSPACEUNINDENTS = 2262;
		const int SCI_GETBACKSPACEUNINDENTS = 2263;
		const int SC_TIME_FOREVER = 10000000;
        	const int SCI_SETMOUSEDWELLTIME = 2264;
        	const int SCI_GETMOUSEDWELLTIME = 2265;
        	const int SCI_WORDSTARTPOSITION = 2266;
        	const int SCI_WORDENDPOSITION = 2267;
        	const int SC_WRAP_NONE = 0;
        	const int SC_WRAP_WORD = 1;
        	const int SC_WRAP_CHAR = 2;
        	const int SCI_SETWRAPMODE = 2268;
        	const int SCI_GETWRAPMODE = 2269;
        	const int SC_WRAPVISUALFLAG_NONE = 0x0000;
        	const int SC_WRAPVISUALFLAG_END = 0x0001;
        	const int SC_WRAPVISUALFLAG_START = 0x0002;
        	const int SCI_SETWRAPVISUALFLAGS = 2460;
        	const int SCI_GETWRAPVISUALFLAGS = 2461;
        	const int SC_WRAPVISUALFLAGLOC_DEFAULT = 0x0000;
        	const int SC_WRAPVISUALFLAGLOC_END_BY_TEXT = 0x0001;
        	const int SC_WRAPVISUALFLAGLOC_START_BY_TEXT = 0x0002;
        	const int SCI_SETWRAPVISUALFLAGSLOCATION = 2462;
        	const int SCI_GETWRAPVISUALFLAGSLOCATION = 2463;
        	const int SCI_SETWRAPSTARTINDENT = 2464;
        	const int SCI_GETWRAPSTARTINDENT = 2465;
        	const int SC_CACHE_NONE = 0;
			const int SC_CACHE_CARET = 1;
			const int SC_CACHE_PAGE = 2;
			const int SC_CACHE_DOCUMENT = 3;
			const int SCI_SETLAYOUTCACHE = 2272;
			const int SCI_GETLAYOUTCACHE = 2273;
			const int SCI_SETSCROLLWIDTH = 2274;
			const int SCI_GETSCROLLWIDTH = 2275;
			const int SCI_TEXTWIDTH = 2276;
        	const int SCI_SETENDATLASTLINE = 2277;
        	const int SCI_GETENDATLASTLINE = 2278;
        	const int SCI_TEXTHEIGHT = 2279;
        	const int SCI_SETVSCROLLBAR = 2280;
        	const int SCI_GETVSCROLLBAR = 2281;
        	const int SCI_APPENDTEXT = 2282;
        	const int SCI_GETTWOPHASEDRAW = 2283;
        	const int SCI_SETTWOPHASEDRAW = 2284;
        	const int SCI_TARGETFROMSELECTION = 2287;
        	const int SCI_LINESJOIN = 2288;
        	const int SCI_LINESSPLIT = 2289;
        	const int SCI_SETFOLDMARGINCOLOUR = 2290;
        	const int SCI_SETFOLDMARGINHICOLOUR = 2291;
		const int SCI_LINEDOWN = 2300;
		const int SCI_LINEDOWNEXTEND = 2301;
		const int SCI_LINEUP = 2302;
		const int SCI_LINEUPEXTEND = 2303;
		const int SCI_CHARLEFT = 2304;
		const int SCI_CHARLEFTEXTEND = 2305;
		const int SCI_CHARRIGHT = 2306;
		const int SCI_CHARRIGHTEXTEND = 2307;
		const int SCI_WORDLEFT = 2308;
		const int SCI_WORDLEFTEXTEND = 2309;
		const int SCI_WORDRIGHT = 2310;
		const int SCI_WORDRIGHTEXTEND = 2311;
		const int SCI_HOME = 2312;
		const int SCI_HOMEEXTEND = 2313;
		const int SCI_LINEEND = 2314;
		const int SCI_LINEENDEXTEND = 2315;
		const int SCI_DOCUMENTSTART = 2316;
		const int SCI_DOCUMENTSTARTEXTEND = 2317;
		const int SCI_DOCUMENTEND = 2318;
		const int SCI_DOCUMENTENDEXTEND = 2319;
		const int SCI_PAGEUP = 2320;
		const int SCI_PAGEUPEXTEND = 2321;
		const int SCI_PAGEDOWN = 2322;
		const int SCI_PAGEDOWNEXTEND = 2323;
		const int SCI_EDITTOGGLEOVERTYPE = 2324;
		const int SCI_CANCEL = 2325;
		const int SCI_DELETEBACK = 2326;
		const int SCI_TAB = 2327;
		const int SCI_BACKTAB = 2328;
		const int SCI_NEWLINE = 2329;
		const int SCI_FORMFEED = 2330;
		const int SCI_VCHOME = 2331;
		const int SCI_VCHOMEEXTEND = 2332;
		const int SCI_ZOOMIN = 2333;
		const int SCI_ZOOMOUT = 2334;
		const int SCI_DELWORDLEFT = 2335;
		const int SCI_DELWORDRIGHT = 2336;
		const int SCI_LINECUT = 2337;
		const int SCI_LINEDELETE = 2338;
		const int SCI_LINETRANSPOSE = 2339;
        	const int SCI_LINEDUPLICATE = 2404;
		const int SCI_LOWERCASE = 2340;
		const int SCI_UPPERCASE = 2341;
		const int SCI_LINESCROLLDOWN = 2342;
		const int SCI_LINESCROLLUP = 2343;
		const int SCI_DELETEBACKNOTLINE = 2344;
		const int SCI_HOMEDISPLAY = 2345;
		const int SCI_HOMEDISPLAYEXTEND = 2346;
		const int SCI_LINEENDDISPLAY = 2347;
		const int SCI_LINEENDDISPLAYEXTEND = 2348;
        	const int SCI_HOMEWRAP = 2349;
        	const int SCI_HOMEWRAPEXTEND = 2450;
        	const int SCI_LINEENDWRAP = 2451;
        	const int SCI_LINEENDWRAPEXTEND = 2452;
        	const int SCI_VCHOMEWRAP = 2453;
        	const int SCI_VCHOMEWRAPEXTEND = 2454;
        	const int SCI_LINECOPY = 2455;
        	const int SCI_MOVECARETINSIDEVIEW = 2401;
		const int SCI_LINELENGTH = 2350;
		const int SCI_BRACEHIGHLIGHT = 2351;
		const int SCI_BRACEBADLIGHT = 2352;
		const int SCI_BRACEMATCH = 2353;
		const int SCI_GETVIEWEOL = 2355;
		const int SCI_SETVIEWEOL = 2356;
		const int SCI_GETDOCPOINTER = 2357;
		const int SCI_SETDOCPOINTER = 2358;
		const int SCI_SETMODEVENTMASK = 2359;
		const int EDGE_NONE = 0;
		const int EDGE_LINE = 1;
		const int EDGE_BACKGROUND = 2;
		const int SCI_GETEDGECOLUMN = 2360;
		const int SCI_SETEDGECOLUMN = 2361;
		const int SCI_GETEDGEMODE = 2362;
		const int SCI_SETEDGEMODE = 2363;
		const int SCI_GETEDGECOLOUR = 2364;
		const int SCI_SETEDGECOLOUR = 2365;
		const int SCI_SEARCHANCHOR = 2366;
		const int SCI_SEARCHNEXT = 2367;
		const int SCI_SEARCHPREV = 2368;
		const int SCI_LINESONSCREEN = 2370;
		const int SCI_USEPOPUP = 2371;
		const int SCI_SELECTIONISRECTANGLE = 2372;
		const int SCI_SETZOOM = 2373;
		const int SCI_GETZOOM = 2374;
		const int SCI_CREATEDOCUMENT = 2375;
		const int SCI_ADDREFDOCUMENT = 2376;
		const int SCI_RELEASEDOCUMENT = 2377;
		const int SCI_GETMODEVENTMASK = 2378;
		const int SCI_SETFOCUS = 2380;
		const int SCI_GETFOCUS = 2381;
		const int SCI_SETSTATUS = 2382;
		const int SCI_GETSTATUS = 2383;
		const int SCI_SETMOUSEDOWNCAPTURES = 2384;
		const int SCI_GETMOUSEDOWNCAPTURES = 2385;
		const int SC_CURSORNORMAL = -1;
		const int SC_CURSORWAIT = 4;
		const int SCI_SETCURSOR = 2386;
		const int SCI_GETCURSOR = 2387;
		const int SCI_SETCONTROLCHARSYMBOL = 2388;
		const int SCI_GETCONTROLCHARSYMBOL = 2389;
		const int SCI_WORDPARTLEFT = 2390;
		const int SCI_WORDPARTLEFTEXTEND = 2391;
		const int SCI_WORDPARTRIGHT = 2392;
		const int SCI_WORDPARTRIGHTEXTEND = 2393;
		const int VISIBLE_SLOP = 0x01;
		const int VISIBLE_STRICT = 0x04;
		const int SCI_SETVISIBLEPOLICY = 2394;
		const int SCI_DELLINELEFT = 2395;
		const int SCI_DELLINERIGHT = 2396;
		const int SCI_SETXOFFSET = 2397;
		const int SCI_GETXOFFSET = 2398;
		const int SCI_CHOOSECARETX = 2399;
		const int SCI_GRABFOCUS = 2400;
		const int CARET_SLOP = 0x01;
		const int CARET_STRICT = 0x04;
		const int CARET_JUMPS = 0x10;
		const int CARET_EVEN = 0x08;
		const int SCI_SETXCARETPOLICY = 2402;
		const int SCI_SETYCARETPOLICY = 2403;
        	const int SCI_SETPRINTWRAPMODE = 2406;
        	const int SCI_GETPRINTWRAPMODE = 2407;
        	const int SCI_SETHOTSPOTACTIVEFORE = 2410;
        	const int SCI_SETHOTSPOTACTIVEBACK = 2411;
        	const int SCI_SETHOTSPOTACTIVEUNDERLINE = 2412;
        	const int SCI_SETHOTSPOTSINGLELINE = 2421;
			const int SCI_PARADOWN = 2413;
			const int SCI_PARADOWNEXTEND = 2414;
			const int SCI_PARAUP = 2415;
			const int SCI_PARAUPEXTEND = 2416;
			const int SCI_POSITIONBEFORE = 2417;
			const int SCI_POSITIONAFTER = 2418;
			const int SCI_COPYRANGE = 2419;
			const int SCI_COPYTEXT = 2420;
			const int SC_SEL_STREAM = 0;
			const int SC_SEL_RECTANGLE = 1;
			const int SC_SEL_LINES = 2;
			const int SCI_SETSELECTIONMODE = 2422;
			const int SCI_GETSELECTIONMODE = 2423;
			const int SCI_GETLINESELSTARTPOSITION = 2424;
			const int SCI_GETLINESELENDPOSITION = 2425;
			const int SCI_LINEDOWNRECTEXTEND = 2426;
			const int SCI_LINEUPRECTEXTEND = 2427;
			const int SCI_CHARLEFTRECTEXTEND = 2428;
			const int SCI_CHARRIGHTRECTEXTEND = 2429;
			const int SCI_HOMERECTEXTEND = 2430;
			const int SCI_VCHOMERECTEXTEND = 2431;
			const int SCI_LINEENDRECTEXTEND = 2432;
			const int SCI_PAGEUPRECTEXTEND = 2433;
			const int SCI_PAGEDOWNRECTEXTEND = 2434;
			const int SCI_STUTTEREDPAGEUP = 2435;
			const int SCI_STUTTEREDPAGEUPEXTEND = 2436;
			const int SCI_STUTTEREDPAGEDOWN = 2437;
			const int SCI_STUTTEREDPAGEDOWNEXTEND = 2438;
			const int SCI_WORDLEFTEND = 2439;
			const int SCI_WORDLEFTENDEXTEND = 2440;
			const int SCI_WORDRIGHTEND = 2441;
			const int SCI_WORDRIGHTENDEXTEND = 2442;
			const int SCI_SETWHITESPACECHARS = 2443;
			const int SCI_SETCHARSDEFAULT = 2444;
			const int SCI_AUTOCGETCURRENT = 2445;
			const int SCI_ALLOCATE = 2446;
			const int SCI_TARGETASUTF8 = 2447;
			const int SCI_SETLENGTHFORENCODE = 2448;
			const int SCI_ENCODEDFROMUTF8 = 2449;
        	const int SCI_FINDCOLUMN = 2456;
			const int SCI_GETCARETSTICKY = 2457;
			const int SCI_SETCARETSTICKY = 2458;
			const int SCI_TOGGLECARETSTICKY = 2459;
        	const int SCI_STARTRECORD = 3001;
        	const int SCI_STOPRECORD = 3002;
			const int SCI_SETLEXER = 4001;
			const int SCI_GETLEXER = 4002;
			const int SCI_COLOURISE = 4003;
			const int SCI_SETPROPERTY = 4004;
			const int KEYWORDSET_MAX = 8;
			const int SCI_SETKEYWORDS = 4005;
			const int SCI_SETLEXERLANGUAGE = 4006;
			const int SCI_LOADLEXERLIBRARY = 4007;
			const int SCI_GETPROPERTY = 4008;
			const int SCI_GETPROPERTYEXPANDED = 4009;
			const int SCI_GETPROPERTYINT = 4010;
			const int SC_MOD_INSERTTEXT = 0x1;
			const int SC_MOD_DELETETEXT = 0x2;
			const int SC_MOD_CHANGESTYLE = 0x4;
			const int SC_MOD_CHANGEFOLD = 0x8;
			const int SC_PERFORMED_USER = 0x10;
			const int SC_PERFORMED_UNDO = 0x20;
			const int SC_PERFORMED_REDO = 0x40;
			const int SC_MULTISTEPUNDOREDO = 0x80;
			const int SC_LASTSTEPINUNDOREDO = 0x100;
			const int SC_MOD_CHANGEMARKER = 0x200 ;
			const int SC_MOD_BEFOREINSERT = 0x400;
			const int SC_MOD_BEFOREDELETE = 0x800;
			const int SC_MULTILINEUNDOREDO = 0x1000;
			/// <summary>
			/// OR of every SC_MOD and SC_PERFORMED flag above, from 0x1 through 0x1000, which gives
			/// 0x1FFF.
			/// </summary>
			const int SC_MODEVENTMASKALL = 0x1FFF;
			/// <summary>
			/// Notification codes that Scintilla sends in the high word of a WM_COMMAND wParam.
			/// Message checks for SCEN_SETFOCUS.
			/// </summary>
			const int SCEN_CHANGE = 768;
			const int SCEN_SETFOCUS = 512;
			const int SCEN_KILLFOCUS = 256;
			const int SCK_DOWN = 300;
			const int SCK_UP = 301;
			const int SCK_LEFT = 302;
			const int SCK_RIGHT = 303;
			const int SCK_HOME = 304;
			const int SCK_END = 305;
			const int SCK_PRIOR = 306;
			const int SCK_NEXT = 307;
			const int SCK_DELETE = 308;
			const int SCK_INSERT = 309;
			const int SCK_ESCAPE = 7;
			const int SCK_BACK = 8;
			const int SCK_TAB = 9;
			const int SCK_RETURN = 13;
			const int SCK_ADD = 310;
			const int SCK_SUBTRACT = 311;
			const int SCK_DIVIDE = 312;
			const int SCMOD_SHIFT = 1;
			const int SCMOD_CTRL = 2;
			const int SCMOD_ALT = 4;
			const int SCN_STYLENEEDED = 2000;
			const int SCN_CHARADDED = 2001;
			const int SCN_SAVEPOINTREACHED = 2002;
			const int SCN_SAVEPOINTLEFT = 2003;
			const int SCN_MODIFYATTEMPTRO = 2004;
			const int SCN_KEY = 2005;
			const int SCN_DOUBLECLICK = 2006;
			const int SCN_UPDATEUI = 2007;
			const int SCN_MODIFIED = 2008;
			const int SCN_MACRORECORD = 2009;
			const int SCN_MARGINCLICK = 2010;
			const int SCN_NEEDSHOWN = 2011;
			const int SCN_PAINTED = 2013;
			const int SCN_USERLISTSELECTION = 2014;
			const int SCN_URIDROPPED = 2015;
			const int SCN_DWELLSTART = 2016;
			const int SCN_DWELLEND = 2017;
			const int SCN_ZOOM = 2018;
			const int SCN_HOTSPOTCLICK = 2019;
			const int SCN_HOTSPOTDOUBLECLICK = 2020;
			const int SCN_CALLTIPCLICK = 2021;
			const int SCN_AUTOCSELECTION = 2022;
			/// <summary>
			/// Sent by ReadFile before loading, and a return of 0 there raises
			/// OutOfMemoryException.
			/// </summary>
			const int SCI_RESERVERBUFFER = 4011;
			const int SCN_ERROR = 2023;
			const int SCN_OUTOFMEMORY = 1;
			const int SCN_VSCROLL = 2024;
			const int SCN_HSCROLL = 2025;
			/// <summary>
			/// WM_NOTIFY is 0x4E. Scintilla sends its SCN notifications to the parent window with
			/// it.
			/// </summary>
			const int WM_NOTIFY = 78; // = $004E


		/// <summary>
		/// Number of characters ReadFile reads and appends per block. A block shorter than this
		/// ends the read loop.
		/// </summary>
		const int BLOCKSIZE = 128000;
		const int BLOCKSIZE1 = 1000;

		#endregion









		#region "Class Methods"

		/// <summary>
		/// Runs once per process before the first instance is made. Loading SciLexer.dll registers
		/// the "Scintilla" window class that the constructor's CreateWindowEx call names.
		/// </summary>
		static Scintilla()
		{
			Win32.Kernel.LoadLibrary("SciLexer.dll");
		}

		/// <summary>
		/// Tests only the message id. It does not check which window sent the notification; Message
		/// does that with the hwndFrom comparison.
		/// </summary>
		public static bool IsScintillaMessage(ref System.Windows.Forms.Message m)
		{
			return m.Msg == WM_NOTIFY;
		}

		/// <summary>
		/// Creates the child window with extended style 512 (WS_EX_CLIENTEDGE) and style WS_CHILD,
		/// WS_VISIBLE, WS_VSCROLL and WS_HSCROLL. Each dimension is 50 pixels smaller than
		/// requested, so 800 by 600 becomes 750 by 550. Next it applies the Courier font. Then it
		/// removes the Ctrl+W key binding: the key goes in the low word and the modifiers in the
		/// high word, so 'W' (87) plus 2 shifted 16 gives 131159.
		/// </summary>
		public Scintilla(int ParentHwnd, int Instance, int X, int Y, int Width, int Height)
		{
		   ScintillaTextChangedDelegate = null;
		   SciHandle = Win32.User.CreateWindowEx(512, "Scintilla", "TEST", 0x50000000+0x00200000+0x00100000, X, Y, Width-50, Height-50, ParentHwnd, 0, Instance, 0);
		   SetFont("Courier");
		   Win32.User.SendMessage(SciHandle, SCI_CLEARCMDKEY, 'W' | (SCMOD_CTRL << 16), 0);

		}


		/// <summary>
		/// SCI_ADDTEXT inserts the builder's content at the current position, with sb.Length as the
		/// count. It does not clear the existing text.
		/// </summary>
		public void SetText(StringBuilder sb)
		{
			SendMessage(SciHandle, SCI_ADDTEXT, (uint)sb.Length, sb);
		}

		/// <summary>
		/// SCI_SETFOCUS with 1 sets Scintilla's internal focus state. SCI_GRABFOCUS asks Windows to
		/// move keyboard focus to the editor window. The two together bring both into agreement.
		/// </summary>
		public void SetFocus()
		{
			Win32.User.SendMessage(SciHandle, SCI_SETFOCUS, 1, 0);
			Win32.User.SendMessage(SciHandle, SCI_GRABFOCUS, 0, 0);
		}

		/// <summary>
		/// SCI_GOTOPOS moves the caret to Pos, clears the selection and scrolls the caret into
		/// view. The position is read from wParam.
		/// </summary>
		public void GotoPosition(int Pos)
		{
			Win32.User.SendMessage(SciHandle, SCI_GOTOPOS, Pos, Pos);
		}

		/// <summary>
		/// SCI_LINESCROLL scrolls by XSize columns and YSize lines; negative values scroll left or
		/// up.
		/// </summary>
		public void Scroll(int XSize, int YSize)
		{
			Win32.User.SendMessage(SciHandle, SCI_LINESCROLL, XSize, YSize);
		}

		public void ScrollTo(int Pos, int Gap)
		{
			int length = Win32.User.SendMessage(SciHandle, SCI_GETLENGTH, 0, 0);
			if (Pos < length)
			{
				int line = Win32.User.SendMessage(SciHandle, SCI_LINEFROMPOSITION, Pos, 0);
				int lastVisiblePos, visiblePos;
				int firstLine = Win32.User.SendMessage(SciHandle, SCI_GETFIRSTVISIBLELINE, 0, 0);
				Scroll(0, line-firstLine);
				if (GetVisiblePosition(Gap) > Pos)
				{
					visiblePos = GetVisiblePosition(Gap);
					while (visiblePos > Pos)
					{
						Scroll(-1, 0);
						lastVisiblePos = visiblePos;
						visiblePos = GetVisiblePosition(Gap);
						// Stops when a one-column scroll leaves the sampled position unchanged,
						// meaning the view cannot move further. Without this test the loop would
						// not end at the scroll limit.
						if (visiblePos == lastVisiblePos)
							break;
					}
				}
				else
				{
					visiblePos = GetVisiblePosition(Gap);
					while (GetVisiblePosition(Gap) < Pos)
					{
						Scroll(1, 0);
						lastVisiblePos = visiblePos;
						visiblePos = GetVisiblePosition(Gap);
						// Same stop test for rightward scrolling, so the loop ends at the right
						// edge of the scrollable area.
						if (visiblePos == lastVisiblePos)
							break;
					}
				}
			}
		}



		/// <summary>
		/// Row is 1-based, because SCI_LINEFROMPOSITION counts from 0. Column comes unadjusted from
		/// SCI_GETCOLUMN, which counts from 0 and expands tabs. Position 4 on the first line gives
		/// Row 1, Column 4.
		/// </summary>
		public void GetRowColumn(int Pos, out int Row, out int Column)
		{
			Row = 1+Win32.User.SendMessage(SciHandle, SCI_LINEFROMPOSITION, Pos, 0);
			Column = Win32.User.SendMessage(SciHandle, SCI_GETCOLUMN, Pos, 0);
		}

		/// <summary>
		/// Returns Scintilla's 0-based caret position plus 1. GetCursorPos subtracts the 1 again
		/// before sending position messages.
		/// </summary>
		public int GetPosition()
		{
			return 1+Win32.User.SendMessage(SciHandle, SCI_GETCURRENTPOS, 0, 0);
		}

		public int GetXOffset()
		{
			return Win32.User.SendMessage(SciHandle, SCI_GETXOFFSET, 0, 0);
		}

		public void SetXOffset(int offset)
		{
			Win32.User.SendMessage(SciHandle, SCI_SETXOFFSET, offset, offset);
		}

		/// <summary>
		/// SCI_POSITIONFROMPOINT returns the document position nearest to the client point (2 +
		/// Gap, 2), so Gap moves the sample point right. One is added, as in GetPosition.
		/// </summary>
		public int GetVisiblePosition(int Gap)
		{
			return 1+Win32.User.SendMessage(SciHandle, SCI_POSITIONFROMPOINT, 2+Gap, 2);
		}

		/// <summary>
		/// Both values are 1-based. A caret at position 10 on the first line, with no tabs before
		/// it, gives Row 1, Column 11.
		/// </summary>
		public void GetCursorPos(out int Row, out int Column)
		{
			int pos = GetPosition()-1;
			Row = 1+Win32.User.SendMessage(SciHandle, SCI_LINEFROMPOSITION, pos, 0);
			Column = 1+Win32.User.SendMessage(SciHandle, SCI_GETCOLUMN, pos, 0);
		}

		/// <summary>
		/// One switch controls both end-of-line markers and whitespace. True sends 1, which is
		/// SCWS_VISIBLEALWAYS for SCI_SETVIEWWS.
		/// </summary>
		public void ShowWhiteSpace(bool Show)
		{
			Win32.User.SendMessage(SciHandle, SCI_SETVIEWEOL, Show ? 1 : 0 , 0);
			Win32.User.SendMessage(SciHandle, SCI_SETVIEWWS, Show ? 1 : 0 , 0);
		}

		public void ScintillaResize(int X, int Y, int Width, int Height)
		{
         Win32.User.SetWindowPos(SciHandle, 0, X, Y, Width-50, Height-50, 0);
         Win32.User.SendMessage(SciHandle, SCI_GOTOLINE, 0, 0);
         int ll = GetLineLength(0);
			Win32.User.SendMessage(SciHandle, SCI_GOTOPOS, ll-1, 0);
			Win32.User.SendMessage(SciHandle, SCI_GOTOPOS, 0, 0);
		}

		/// <summary>
		/// The new font is applied to style 0 only. The whole text is then restyled as style 0:
		/// styling starts at 0 with mask 31, the five low style bits, and covers GetTextLength
		/// characters.
		/// </summary>
		public void SetFont(string FontName)
		{
			SendMessage(SciHandle, SCI_STYLESETFONT, 0, FontName);
			Win32.User.SendMessage(SciHandle, SCI_STARTSTYLING, 0, 31);
			Win32.User.SendMessage(SciHandle, SCI_SETSTYLING, GetTextLength(), 0);
		}

		/// <summary>
		/// Sets the pixel width of margin MarginNumber. In Scintilla a width of 0 hides that
		/// margin.
		/// </summary>
		public void SetMarginWidthN(int MarginNumber, int Width)
		{
			Win32.User.SendMessage(SciHandle, SCI_SETMARGINWIDTHN, MarginNumber, Width);
		}

		/// <summary>
		/// SCI_GETLENGTH gives the document length in bytes. GetText, SetFont and ScrollTo depend
		/// on it.
		/// </summary>
		public int GetTextLength()
		{
			return Win32.User.SendMessage(SciHandle, SCI_GETLENGTH, 0, 0);
		}

		/// <summary>
		/// Scintilla reports at least one line, even for an empty document, so SaveFile's loop runs
		/// at least once.
		/// </summary>
		public int GetLineCount()
		{
			return Win32.User.SendMessage(SciHandle, SCI_GETLINECOUNT, 0, 0);
		}


		/// <summary>
		/// Passes length plus 1 so Scintilla has room for the terminating NUL. The caller's builder
		/// must already have at least that capacity, because this method neither replaces nor
		/// resizes it.
		/// </summary>
		public void GetText(ref StringBuilder sb)
		{
			SendMessage(SciHandle, SCI_GETTEXT, (uint)(GetTextLength()+1), sb);
		}


		/// <summary>
		/// Loads a file in this order: reserve space, record the timestamp, clear the text, append
		/// blocks, reset the caret, mark clean, then open an undo group. The char buffer holds one
		/// extra slot beyond BLOCKSIZE.
		/// </summary>
		public void ReadFile(string Pathname)
		{
			char[] chars = new char[BLOCKSIZE+1];
			using (StreamReader f = new StreamReader(Pathname))
			{
				// Reserves 2.1 times the file's byte length, truncated to a whole number: a
				// 10,000-byte file asks for 21,000.
				long bytes = (long)(f.BaseStream.Length*2.1);
				// An empty file reserves nothing and loads as an empty text.
				if (bytes != 0L && Win32.User.SendMessage(SciHandle, SCI_RESERVERBUFFER, 0, (nint)bytes) == 0)
					throw(new OutOfMemoryException());

				// The timestamp is taken before the text is loaded, from the same path.
				_LastWriteDate = File.GetLastWriteTime(Pathname);
				// Removes any previous text, so the loaded file replaces the document rather than
				// being added to it.
				Win32.User.SendMessage(SciHandle, SCI_CLEARALL, 0, 0);

				// Starting block at BLOCKSIZE makes the loop run at least once. 300,000 characters
				// load as 128,000, 128,000 and 44,000. Exactly 256,000 characters load as 128,000,
				// 128,000 and then a final append of 0.
				int block = BLOCKSIZE;
				while (block == BLOCKSIZE)
				{
					block = f.ReadBlock(chars, 0, BLOCKSIZE);
					SendMessage(SciHandle, SCI_APPENDTEXT, (uint)block, chars);
				}
				f.Close();

				Win32.User.SendMessage(SciHandle, SCI_GOTOLINE, 0, 0);
				int ll = GetLineLength(0);
				Win32.User.SendMessage(SciHandle, SCI_GOTOPOS, ll-10, 0);
				Win32.User.SendMessage(SciHandle, SCI_GOTOPOS, 0, 0);
				// Through the Dirty setter this marks the save point and empties the undo history,
				// so the load itself cannot be undone.
				Dirty = false;
				// This group is left open on purpose. It is the one that Message's SCN_MODIFIED
				// handling closes and reopens after each edit.
				Win32.User.SendMessage(SciHandle, SCI_BEGINUNDOACTION, 0, 0);
			}
		}


		/// <summary>
		/// Only a result of exactly 1 counts as true.
		/// </summary>
		public bool CanUndo()
		{
			return Win32.User.SendMessage(SciHandle, SCI_CANUNDO, 0, 0) == 1;
		}

		public bool CanRedo()
		{
			return Win32.User.SendMessage(SciHandle, SCI_CANREDO, 0, 0) == 1;
		}

		public void Undo()
		{
			Win32.User.SendMessage(SciHandle, SCI_UNDO, 0, 0);
		}

		public void Redo()
		{
			Win32.User.SendMessage(SciHandle, SCI_REDO, 0, 0);
		}

		public void EmptyUndoBuffer()
		{
			Win32.User.SendMessage(SciHandle, SCI_EMPTYUNDOBUFFER, 0, 0);
		}

		public void OverType(bool Enabled)
		{
			Win32.User.SendMessage(SciHandle, SCI_SETOVERTYPE, (Enabled ? 1 : 0), 0);
		}

		/// <summary>
		/// SCI_SETSELECTIONSTART sets the anchor and SCI_SETSELECTIONEND sets the caret, so the
		/// selection runs from StartPos to EndPos.
		/// </summary>
		public void SetSelectedText(int StartPos, int EndPos)
		{
			Win32.User.SendMessage(SciHandle, SCI_SETSELECTIONSTART, StartPos, 0);
			Win32.User.SendMessage(SciHandle, SCI_SETSELECTIONEND, EndPos, 0);
		}

		/// <summary>
		/// Sets the target range, then replaces it. The string length goes as the count in wParam,
		/// and the string itself is marshaled as ANSI text.
		/// </summary>
		public void Replace(int StartPos, int EndPos, string ReplaceString)
		{
			Win32.User.SendMessage(SciHandle, SCI_SETTARGETSTART, StartPos, 0);
			Win32.User.SendMessage(SciHandle, SCI_SETTARGETEND, EndPos, 0);
			SendMessage(SciHandle, SCI_REPLACETARGET, (uint)ReplaceString.Length, ReplaceString);
		}

		/// <summary>
		/// Builds the search flags: MatchCase and WholeWord together give 4 | 2 = 6. The caret is
		/// moved to StartPosition and the search anchor is set there. SCI_SEARCHNEXT searches
		/// forward from the anchor, selects any match and returns its start, or -1 when there is
		/// none.
		/// </summary>
		public int SearchNext(bool MatchCase, bool WholeWord, string Text, int StartPosition)
		{
			uint p = 0;
			if (MatchCase)
				p = p | SCFIND_MATCHCASE;
			if (WholeWord)
				p = p | SCFIND_WHOLEWORD;
			Win32.User.SendMessage(SciHandle, SCI_GOTOPOS, StartPosition, 0);
			Win32.User.SendMessage(SciHandle, SCI_SEARCHANCHOR, 0, 0);
			return SendMessage(SciHandle, SCI_SEARCHNEXT, p, Text);
		}

		/// <summary>
		/// Uses the same flag building as SearchNext. The anchor is set at the present caret, and
		/// SCI_SEARCHPREV searches backward from it, returning the match start or -1.
		/// </summary>
		public int SearchPrev(bool MatchCase, bool WholeWord, string Text, int StartPosition)
		{
			uint p = 0;
			if (MatchCase)
				p = p | SCFIND_MATCHCASE;
			if (WholeWord)
				p = p | SCFIND_WHOLEWORD;
			Win32.User.SendMessage(SciHandle, SCI_SEARCHANCHOR, 0, 0);
			return SendMessage(SciHandle, SCI_SEARCHPREV, p, Text);
		}

		/// <summary>
		/// SCI_LINELENGTH counts the line's end-of-line characters too.
		/// </summary>
		public int GetLineLength(int LineNum)
		{
			return Win32.User.SendMessage(SciHandle, SCI_LINELENGTH, LineNum, 0);
		}

		/// <summary>
		/// The builder gets capacity length plus 1. SCI_GETLINE copies the line without a
		/// terminating NUL and returns the count copied. Remove trims the builder to that count.
		/// For "abc\r\n" the capacity is 6, l is 5, and all five characters are kept.
		/// </summary>
		public StringBuilder GetLine(int LineNum)
		{
			int l = GetLineLength(LineNum);
			StringBuilder sb = new StringBuilder(l+1);
			l = SendMessage(SciHandle, SCI_GETLINE, (uint)LineNum, sb);
			sb.Remove(l, sb.Length-l);
			return sb;
		}

		public void SelectAll()
		{
			Win32.User.SendMessage(SciHandle, SCI_SELECTALL, 0, 0);
		}

		public void Cut()
		{
			Win32.User.SendMessage(SciHandle, SCI_CUT, 0, 0);
		}

		public void Copy()
		{
			Win32.User.SendMessage(SciHandle, SCI_COPY, 0, 0);
		}

		public void Paste()
		{
			Win32.User.SendMessage(SciHandle, SCI_PASTE, 0, 0);
		}

		/// <summary>
		/// Writes the document line by line, each with its own end-of-line characters, so line
		/// endings are kept as they are. The buffer is replaced only when a longer line appears:
		/// lengths 10, 40 and 25 give a capacity of 11, then 41, and the 41 buffer is reused for
		/// the third line.
		/// </summary>
		public void SaveFile(string Pathname)
		{
			int linhas = GetLineCount(); 
			int tam = GetLineLength(0);
			StringBuilder lin = new StringBuilder(tam+1);
			// StreamWriter with only a path writes UTF-8 without a byte-order mark and overwrites
			// any existing file.
			StreamWriter f = new StreamWriter(Pathname);
			for (int i=0; i<linhas; i++)
			{
				if (GetLineLength(i) > tam)
				{
					tam = GetLineLength(i);
					lin = new StringBuilder(tam+1);
				}

				int l = SendMessage(SciHandle, SCI_GETLINE, (uint)i, lin);
				lin.Remove(l, lin.Length-l);
				f.Write(lin.ToString());
			}
			// Close flushes the writer's buffered text to disk before the document is marked
			// clean.
			f.Close();
			// Through the setter this marks Scintilla's save point and empties the undo history.
			Dirty = false;
		}

		#endregion



		/// <summary>
		/// The host passes its window messages here. For WM_COMMAND, the notification code is
		/// wParam divided by 65536, its high word; SCEN_SETFOCUS (512) there raises
		/// ScintillaGotFocus. WM_NOTIFY messages from this window are handled in the switch below.
		/// </summary>
		public bool Message(ref System.Windows.Forms.Message m)
		{
			// Processa o evento de mudança de foco
			if (m.Msg == WM_COMMAND && (int)m.WParam/SC_FOLDLEVELCONTRACTED == SCEN_SETFOCUS && ScintillaGotFocusDelegate != null)
				ScintillaGotFocusDelegate(this);

			// Processa as mensagens do Scintilla
			if (m.Msg == WM_NOTIFY && m.LParam != IntPtr.Zero)
			{
				// The LParam zero test above keeps a null pointer away from PtrToStructure. The
				// hwndFrom comparison drops notifications sent by other child windows.
				NMHDR nm = (NMHDR)Marshal.PtrToStructure(m.LParam, typeof(NMHDR));
				if (nm.hwndFrom == SciHandle)
				{
						// Dispatches on the notification code. Codes not listed fall through with
						// no action.
						switch(nm.code)
						{
			
							// Scintilla sends SCN_UPDATEUI after the caret, selection or content
							// changes, and it is raised here as ScintillaPosChanged.
							case SCN_UPDATEUI:

								if (ScintillaPosChangedDelegate != null)
									ScintillaPosChangedDelegate(this);

								break;

							// ScintillaTextChanged is raised for every SCN_MODIFIED, including
							// ones that are not inserts or deletes. Only the undo regrouping below
							// is limited to insert and delete changes.
							case SCN_MODIFIED:

								if (ScintillaTextChangedDelegate != null)
									ScintillaTextChangedDelegate(this);
								// Each insertion or deletion closes the open undo group and starts
								// a new one, so every edit undoes as its own step. This relies on a
								// group already being open, as ReadFile leaves it.
								if ((nm.modificationType & (SC_MOD_INSERTTEXT | SC_MOD_DELETETEXT)) > 0)
								{
									Win32.User.SendMessage(SciHandle, SCI_ENDUNDOACTION, 0, 0);
									Win32.User.SendMessage(SciHandle, SCI_BEGINUNDOACTION, 0, 0);
								}
								break;


							// These two cases write the field directly instead of going through
							// the Dirty setter. That keeps the flag in step with Scintilla's save
							// point without setting a new save point or emptying the undo history.
							case SCN_SAVEPOINTREACHED:
								_Dirty = false;
								break;


							case SCN_SAVEPOINTLEFT:
								_Dirty = true;
								break;

							case SCN_ERROR:
								// A modifiers value of SCN_OUTOFMEMORY throws from inside the
								// host's message handling.
								if (nm.modifiers == SCN_OUTOFMEMORY)
									throw(new OutOfMemoryException());
								break;

						// Scroll notifications raise the matching event, each only when a handler
						// is attached.
						case SCN_VSCROLL:
							if (ScintillaVScrollDelegate != null)
								ScintillaVScrollDelegate(this);
							break;

						case SCN_HSCROLL:
							if (ScintillaHScrollDelegate != null)
								ScintillaHScrollDelegate(this);
							break;

						// These codes are matched and ignored.
						case SCN_MODIFYATTEMPTRO:
							break;

						case SCN_KEY:
							break;

						case SCN_DOUBLECLICK:
							break;
						}
				}
			}
			// The result is true on every path, whether or not the message was handled.
			return true;
		}

	}
}
