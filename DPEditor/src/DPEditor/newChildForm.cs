/*
 * An MDI child editor window that shows one document in up to three Scintilla views: the main view
 * SC, plus SCCLeft and SCCTop, which share SC's document and sit in panels opened by dragging the
 * left and top splitters. Load creates the views, and it must run before the resize, activation
 * and scroll handlers use them, which is why those handlers check ScintillaLoaded or null. Scroll
 * events from one view are copied to its partner: vertical between SC and SCCLeft, horizontal
 * between SC and SCCTop. Deactivate saves each view's position and offset so that Activated can
 * restore them. Form1 reads and writes the title, path, tab and flags through the accessors, and
 * editing commands are passed on to SC.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ScintillaTest;


namespace DPEditor
{
	public class newChildForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The main editing view; search, clipboard, undo, save and cursor calls all go to it.
		/// </summary>
		public  ScintillaTest.Scintilla SC; 
		/// <summary>
		/// A second view of SC's document, shown in the left panel and kept level with SC
		/// vertically.
		/// </summary>
		public  ScintillaTest.Scintilla SCCLeft;
		/// <summary>
		/// A second view of SC's document, shown in the top panel and kept level with SC
		/// horizontally.
		/// </summary>
		public  ScintillaTest.Scintilla SCCTop;

		/// <summary>
		/// Set at the end of Load once all three views exist; until then the resize and activation
		/// handlers skip their view work.
		/// </summary>
		public	bool ScintillaLoaded = false;
		System.Windows.Forms.StatusBarPanel statusPanel;
		System.Windows.Forms.StatusBarPanel linePanel;
		System.Windows.Forms.StatusBarPanel linesPanel;
		System.Windows.Forms.StatusBarPanel colPanel;

		/// <summary>
		/// When true, Activated compares the file's last write date with SC's and offers to reload
		/// the file.
		/// </summary>
		bool OpenType = true;
		/// <summary>
		/// Cleared on Deactivate, so the first position change after activation does not refresh
		/// the status bar, while later changes do.
		/// </summary>
		bool isCursorChange = false;
		bool scintillaResizing = false;

		System.Int32 ChildNumber = 0;
		System.String Title = "";
		System.String FilePath = "";
		bool spaces = true;
		System.Text.StringBuilder sbTemp = new System.Text.StringBuilder("temp");
		System.Windows.Forms.TabPage tab;
		Form1 MainForm;
		System.Windows.Forms.Splitter splitter1;
		System.Windows.Forms.Splitter splitter2;

		bool			NewFile         = false;
		bool			Changed			= false;
		bool			openError		= false;

		/// <summary>
		/// The first visible position of each view, saved on Deactivate and by the scroll and
		/// resize handlers, and restored with ScrollTo in Activated.
		/// </summary>
		int				SClastPos		= 0;
		int				SCCToplastPos	= 0;
		int				SCCLeftlastPos  = 0;

		/// <summary>
		/// Horizontal offsets saved on Deactivate and in the top-panel resize, then reapplied with
		/// SetXOffset.
		/// </summary>
		int				SCcol			= 0;
		int				SCTopcol		= 0;
		int				SCLeftcol		= 0;

		/// <summary>
		/// 0 when no split is open, 1 when the top split is open, 2 when the left split is open;
		/// the panel resize handlers set it.
		/// </summary>
		int				splitMode		= 0;
		
		Rectangle SCRect		= new Rectangle(50,50,100,100);
		Rectangle SCCRect		= new Rectangle(50,50,100,100);
	
		private System.Windows.Forms.Panel SCPanel;
		private System.Windows.Forms.Panel SCPanelLeft;

		private System.Windows.Forms.Panel SCPanelTop;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The four panel setters hand this form panels owned by the main window; DisplayStatus
		/// writes to them and swallows the exception if one is unset.
		/// </summary>
		public void SetStatusBar(StatusBarPanel SB)
		{
			statusPanel = SB;
		}

		public void SetLinesStatusBar(StatusBarPanel SB)
		{
			linesPanel = SB;
		}

		public void SetColStatusBar(StatusBarPanel SB)
		{
			colPanel = SB;
		}

		public void SetLineStatusBar(StatusBarPanel SB)
		{
			linePanel = SB;
		}

		
		public newChildForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(newChildForm));
			this.SCPanelLeft = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.SCPanel = new System.Windows.Forms.Panel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.SCPanelTop = new System.Windows.Forms.Panel();
			this.SCPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// SCPanelLeft
			// 
			this.SCPanelLeft.BackColor = System.Drawing.SystemColors.Control;
			this.SCPanelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.SCPanelLeft.Location = new System.Drawing.Point(0, 0);
			this.SCPanelLeft.Name = "SCPanelLeft";
			this.SCPanelLeft.Size = new System.Drawing.Size(0, 421);
			this.SCPanelLeft.TabIndex = 0;
			this.SCPanelLeft.Resize += new System.EventHandler(this.SCPanelLeft_Resize);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(0, 0);
			this.splitter1.MinExtra = 10;
			this.splitter1.MinSize = 0;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(4, 421);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// SCPanel
			// 
			this.SCPanel.BackColor = System.Drawing.SystemColors.Control;
			this.SCPanel.Controls.Add(this.splitter2);
			this.SCPanel.Controls.Add(this.SCPanelTop);
			this.SCPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SCPanel.Location = new System.Drawing.Point(4, 0);
			this.SCPanel.Name = "SCPanel";
			this.SCPanel.Size = new System.Drawing.Size(852, 421);
			this.SCPanel.TabIndex = 2;
			this.SCPanel.Resize += new System.EventHandler(this.SCPanel_Resize);
			this.SCPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.SCPanel_Paint);
			// 
			// splitter2
			// 
			this.splitter2.BackColor = System.Drawing.SystemColors.Control;
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.Location = new System.Drawing.Point(0, 0);
			this.splitter2.MinExtra = 10;
			this.splitter2.MinSize = 0;
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(852, 4);
			this.splitter2.TabIndex = 2;
			this.splitter2.TabStop = false;
			// 
			// SCPanelTop
			// 
			this.SCPanelTop.BackColor = System.Drawing.SystemColors.Control;
			this.SCPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.SCPanelTop.Location = new System.Drawing.Point(0, 0);
			this.SCPanelTop.Name = "SCPanelTop";
			this.SCPanelTop.Size = new System.Drawing.Size(852, 0);
			this.SCPanelTop.TabIndex = 1;
			this.SCPanelTop.Resize += new System.EventHandler(this.SCPanelTop_Resize);
			// 
			// newChildForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(856, 421);
			this.Controls.Add(this.SCPanel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.SCPanelLeft);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "newChildForm";
			this.ShowInTaskbar = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Resize += new System.EventHandler(this.newChildForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.newChildForm_Closing);
			this.Load += new System.EventHandler(this.newChildForm_Load);
			this.Activated += new System.EventHandler(this.newChildForm_Activated);
			this.Deactivate += new System.EventHandler(this.newChildForm_Deactivate);
			this.SCPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion


		/// <summary>
		/// Every message goes to each view that exists before the base Form handles it, because the
		/// views are created with this form's handle as their parent.
		/// </summary>
		protected override void WndProc( ref Message m )
		{ 
			// Let Scintilla have a look at the messages
			if (SC != null) 
				SC.Message( ref m );
			
			if (SCCLeft != null) 
				SCCLeft.Message( ref m );
			
			if (SCCTop != null) 
				SCCTop.Message( ref m );
			
			// Call the parent
			base.WndProc( ref m );
		}

		//触发控件的PreviewKeyDown事件，针对上下左右键，若没有重载此函数，则上下左右键不能响应KeyDown事件
		protected override bool IsInputKey( Keys AKeyData )
		{
			return true;
		}
		
		private void newChildForm_Load(object sender, System.EventArgs e)
		{
			// Create a Scintilla Control  
			SC = new Scintilla(this.Handle.ToInt32(),0, SCPanel.Left, SCPanel.Top, SCPanel.Width+44, SCPanel.Height+50);

			// A new file has no path yet, so only existing files are read.
			if (!GetNewFile())
				SC.ReadFile(FilePath);

			// Margin 0, which Scintilla uses for line numbers by default, is set to 60 pixels, and
			// the other two views get the same width.
			SC.SetMarginWidthN(0, 60);

			// deal with event from Scintilla
			SC.ScintillaTextChanged += new ScintillaTest.Scintilla.ScintillaTextChangedEvent(this.newChildForm_TextChanged);
			SC.ScintillaPosChanged += new ScintillaTest.Scintilla.ScintillaPosChangedEvent(this.newChildForm_PosChanged);
			// The sync handlers tell the source view apart by Name, so the Name strings set below
			// must match the ones they test.
			SC.ScintillaVScroll += new Scintilla.ScintillaScrollEvent(Scintilla_VScrollEvent);
			SC.ScintillaHScroll += new Scintilla.ScintillaScrollEvent(Scintilla_HScrollEvent);
			SC.ShowWhiteSpace(true);
			// Reading the file changed the text, so the document is marked clean before any status
			// is shown.
			SC.Dirty = false;
			SC.Name = "SC";
			
			//create a duplicator of SC that is displayed left of SC 
			SCCLeft = new Scintilla(this.Handle.ToInt32(), 0, SCPanelLeft.Left, SCPanelLeft.Top +4 , SCPanelLeft.Width, SCPanelLeft.Height);

			// Only vertical scrolling is wired for the left view, because it sits beside SC.
			SCCLeft.ScintillaVScroll += new Scintilla.ScintillaScrollEvent(Scintilla_VScrollEvent);
			// Giving SCCLeft SC's document handle makes it show the same text, so an edit in
			// either view appears in both.
			SCCLeft.SetDocHandler(SC.GetDocHandler());
			SCCLeft.SetMarginWidthN(0, 60);
			SCCLeft.ShowWhiteSpace(true);
			SCCLeft.Name = "SCCLeft";

			//create a duplicator of SC that is displayed above SC 
			SCCTop = new Scintilla(this.Handle.ToInt32(), 0, SCPanelTop.Left, SCPanelTop.Top, SCPanelTop.Width, SCPanelTop.Height );

			// Only horizontal scrolling is wired for the top view, because it sits above SC.
			SCCTop.ScintillaHScroll += new Scintilla.ScintillaScrollEvent(Scintilla_HScrollEvent);
      		SCCTop.SetDocHandler(SC.GetDocHandler());
      		SCCTop.SetMarginWidthN(0, 60);
			SCCTop.ShowWhiteSpace(true);
			SCCTop.Name = "SCCTop";  

			// Set last, so handlers that check it find SCCLeft and SCCTop already created.
			ScintillaLoaded = true;
			spaces          = true;
		}

		/// <summary>
		/// Fills the status panels from SC: the saved state from Dirty, the line count, and the
		/// cursor's line and column. Any exception is swallowed.
		/// </summary>
		private void DisplayStatus()
		{
			try
			{
				if (SC.Dirty)
					statusPanel.Text = "Unsaved document";
				else 
					statusPanel.Text = "Document Saved";
																			
				linesPanel.Text = "Lines: " + (SC.GetLineCount()).ToString();
																													
				int ln;
				int col;
				SC.GetCursorPos(out ln, out col);
																			
				linePanel.Text = "ln: " + ln;
				colPanel.Text = "Col: " + col;
			}
			catch
			{}
		}
		
		private void newChildForm_Resize(object sender, System.EventArgs e)
		{
			if (SC != null)
			{
				// SC is first stretched over the whole window; when the views exist, the block
				// below lays out all three.
				SC.ScintillaResize(0, 0, this.Width + 40 , this.Height + 15);
			}

			if (ScintillaLoaded == true)
			{
				SCCTop.ScintillaResize(SCPanel.Left, SCPanelTop.Top, SCPanelTop.Width + 50, SCPanelTop.Height + 50);
				// SC sits right of the left panel and splitter1 and below the top panel and
				// splitter2. With both panels at 0 and splitters 4 pixels wide, it lands at (4,
				// 4), with width Width+40 and height 421-4+50=467.
				SC.ScintillaResize(SCPanelLeft.Left + SCPanelLeft.Width + splitter1.Width, SCPanelTop.Top + SCPanelTop.Height + splitter2.Height, this.Width - SCPanelLeft.Width - splitter1.Width + 44 , SCPanelLeft.Height - SCPanelTop.Height - splitter2.Height + 50);
				SCCLeft.ScintillaResize(SCPanelLeft.Left, SCPanelLeft.Top + 4 , SCPanelLeft.Width + 50, SCPanelLeft.Height + 46);
			}
		}
		
		/// <summary>
		/// Copies SC's Dirty flag into Changed before Form1.RemoveTab runs. If RemoveTab returns
		/// false the close is cancelled. Only a close that goes ahead lowers MainForm.forms, and
		/// the menus are disabled when the count reaches zero.
		/// </summary>
		private void newChildForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{					
			 // Use the MDI control to remove tab
			if (SC.Dirty) 
				SetChanged(true);

			if (!((Form1)this.ParentForm).RemoveTab(tab, this))
				e.Cancel = true;

			if (!e.Cancel)
				MainForm.forms--;

			if (MainForm.forms == 0)
				MainForm.setMenuEnabled(false);
		}

		public String getStringLine(int line)
		{
			return SC.GetLine(line).ToString();
		}

		/// <summary>
		/// Collects line texts for indexes 0 to GetLineCount-1; a count of zero gives an empty
		/// array.
		/// </summary>
		public String[] getFullString()
		{
			int lineCount = getLineCount();
			String[] lines = new String[lineCount];

			// initialize sentense string
			for (int i = 0; i < lineCount; i++)
				lines[i] = getStringLine(i);

			return lines;
		}

		public int getLineCount()
		{
			return SC.GetLineCount();
		}

		public void SetOpenType(bool OpenType)
		{
			this.OpenType = OpenType;
		}

		public bool GetOpenType()
		{
			return OpenType;
		}

		public void SetChildNumber(int ChildNumber)
		{
			this.ChildNumber = ChildNumber;
		}

		public Int32 GetChildNumber()
		{
			return ChildNumber;
		}

		public bool OpenError
		{
			set { openError = value; }
			get { return openError;}
		}

		/// <summary>
		/// Set by text changes and by Closing when SC is dirty; only SetChanged clears it.
		/// </summary>
		public bool GetChanged()
		{
			return Changed;
		}

		public void SetChanged(bool changedText)
		{
			Changed = changedText;
		}

		public bool GetNewFile()
		{
			return NewFile;
		}

		public void SetNewFile(bool fileFlag)
		{ 
			NewFile = fileFlag;
		}

		/// <summary>
		/// Stores the title and also shows it as the window caption.
		/// </summary>
		public void SetChildTitle(String Title)
		{
			this.Title = Title;
			this.Text = Title;
		}

		public string GetChildTitle()
		{
			return Title;
		}

		public void SetFilePath(string FilePath)
		{
			this.FilePath = FilePath;
		}

		public string GetFilePath()
		{
			return FilePath;
		}
		 
		public void SetChildTab(TabPage tab)
		{
			this.tab = tab;
		}

		public TabPage GetChildTab()
		{
			return tab;
		}

		public void SetParent(Form1 MainForm)
		{ 
			this.MainForm = MainForm;
		}

		public void SaveFile(string FileName)
		{
			SC.SaveFile(FileName);
		}

		/// <summary>
		/// Lays the views out again, restores the positions saved by Deactivate, focuses this
		/// form's tab in Form1 (ignoring any failure), refreshes the status bar, and then checks
		/// whether the file changed outside the editor.
		/// </summary>
		private void newChildForm_Activated(object sender, System.EventArgs e)
		{
			// Under Mono an MDI child is activated before its Load has made the views.
			if (!ScintillaLoaded)
				return;
			SCCTop.ScintillaResize(SCPanel.Left, SCPanelTop.Top, SCPanelTop.Width + 50, SCPanelTop.Height + 50);
			SC.ScintillaResize(SCPanelLeft.Left + SCPanelLeft.Width + splitter1.Width, SCPanelTop.Top + SCPanelTop.Height + splitter2.Height, this.Width - SCPanelLeft.Width - splitter1.Width + 44 , SCPanelLeft.Height - SCPanelTop.Height - splitter2.Height + 50);
			SCCLeft.ScintillaResize(SCPanelLeft.Left, SCPanelLeft.Top + 4 , SCPanelLeft.Width + 50, SCPanelLeft.Height + 46);

			// The same argument of 60 is passed here as when the positions were read in
			// Deactivate.
			SCCTop.ScrollTo(SCCToplastPos ,60);
			SCCLeft.ScrollTo(SCCLeftlastPos, 60);
			SC.ScrollTo(SClastPos,60);
			SC.SetXOffset(SCcol);
			SCCTop.SetXOffset(SCTopcol);
			SCCLeft.SetXOffset(SCLeftcol);

			try
			{
				((Form1)this.ParentForm).FocusTab(tab);
			}
			catch
			{}
		
			DisplayStatus();

			// The stored date is updated before asking, so after a "No" the next activation does
			// not ask again.
			if (OpenType && (SC.FileLastWriteDate(FilePath) != SC.LastWriteDate))
			{
				SC.LastWriteDate = SC.FileLastWriteDate(FilePath);
				if (MessageBox.Show(this, "The file has changed. Wold you like to reload the file?",
					"Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					try
					{
						// Any failure during the reload is reported with the out-of-memory
						// message.
						SC.ReadFile(FilePath);
					}
					catch(Exception )
					{
						MessageBox.Show(this, "Out of memory exception. The file is too big", "Openfile Error!",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}

			SC.SetFocus();
		}
		
		private void newChildForm_TextChanged(ScintillaTest.Scintilla Sender)
		{
			SetChanged(true);
			DisplayStatus();
		}		
		
		/// <summary>
		/// Converts each view's visible position to a line and scrolls the other view by the
		/// difference. For example, if SC's top line becomes 120 while SCCLeft shows 100,
		/// SCCLeft.Scroll(0, 20) moves it to 120.
		/// </summary>
		private void Scintilla_VScrollEvent(ScintillaTest.Scintilla Sender)
		{			

			SClastPos =			SC.GetVisiblePosition(60);
			SCCLeftlastPos =	SCCLeft.GetVisiblePosition(60);

			int SCLine =	0;
			int SCCol =		0;
			
			SC.GetRowColumn(SClastPos, out SCLine, out SCCol);
			
			int SCCLine = 0;
			int SCCCol =  0;
			SCCLeft.GetRowColumn(SCCLeftlastPos, out SCCLine, out SCCCol);
				
			if (Sender.Name == "SC")
				SCCLeft.Scroll(0, SCLine -SCCLine);
			else
				SC.Scroll(0, SCCLine - SCLine);
		}
		
		private void Scintilla_HScrollEvent(ScintillaTest.Scintilla Sender)
		{
			// Horizontal offsets of both views.
			int SCXOffset =			SC.GetXOffset();
			int SCCTopXOffset = 	SCCTop.GetXOffset();

			int SCLine = 0;
			int SCCol =  0;

			SC.GetRowColumn(SCXOffset, out SCLine, out SCCol);
			
			int SCCLine	=	0;
			int SCCCol	=	0;

			SCCTop.GetRowColumn(SCCTopXOffset, out SCCLine, out SCCCol);

			// The sending view's offset is copied to its partner, so both show the same columns.
			if (Sender.Name == "SC")
				SCCTop.SetXOffset(SCXOffset);
			else
				SC.SetXOffset(SCCTopXOffset);
		}

		/// <summary>
		/// The first position change after activation only sets isCursorChange; later ones refresh
		/// the status bar.
		/// </summary>
		private void newChildForm_PosChanged(ScintillaTest.Scintilla Sender)
		{
			if (isCursorChange)
				DisplayStatus();

			isCursorChange = true;
		}

		public void searchNextText(bool Case, bool Word, string Text, int Pos)
		{
			SC.SearchNext(Case, Word, Text, Pos);
		}

		public void searchPrevText(bool Case, bool Word, string Text, int Pos)
		{
			SC.SearchPrev(Case, Word, Text, Pos);
		}

		public void selectAll()
		{
			SC.SelectAll();
		}

		public void copy()
		{
			SC.Copy();
		}

		public void paste()
		{
			SC.Paste();
		}

		public void cut()
		{
			SC.Cut();
		}

		/// <summary>
		/// Applies the whitespace setting to all three views and records it for getSpaces.
		/// </summary>
		public void setSpaces(bool setting)
		{
				spaces = setting;
				SC.ShowWhiteSpace(setting);
				SCCLeft.ShowWhiteSpace(setting);
				SCCTop.ShowWhiteSpace(setting);
		}

		public bool getSpaces()
		{
			return spaces;
		}

		public int getCursorPos()
		{
			return SC.GetPosition();
		}

		public bool getCanUndo()
		{
			return SC.CanUndo();
		}

		public void setUndo()
		{
			SC.Undo();
		}

		public bool getCanRedo()
		{
			return SC.CanRedo();
		}

		public void setRedo()
		{
			SC.Redo();
		}

		/// <summary>
		/// Lets Form1 run the activation steps directly.
		/// </summary>
		public void callActivated(object sender, System.EventArgs e)
		{
			newChildForm_Activated(sender, e);
		}

		/// <summary>
		/// Stores each view's horizontal offset and first visible position for Activated, and
		/// clears isCursorChange.
		/// </summary>
		public void newChildForm_Deactivate(object sender, System.EventArgs e)
		{
			isCursorChange = false;

			SCcol =			SC.GetXOffset();
			SCTopcol =		SCCTop.GetXOffset();
			SCLeftcol =		SCCLeft.GetXOffset();

			SClastPos =		SC.GetVisiblePosition(60);
			SCCToplastPos = SCCTop.GetVisiblePosition(60);
			SCCLeftlastPos =SCCLeft.GetVisiblePosition(60);

		}


		private void SCPanel_Resize(object sender, System.EventArgs e)
		{
		}

		private void SCPanelLeft_Resize(object sender, System.EventArgs e)
		{
			try
			{

			// SC's position is read before the new layout, so both views can be scrolled back to
			// it afterwards.
			SClastPos = SC.GetVisiblePosition(60);

			// While the left split is open, splitter2 is disabled, so only one split can be open
			// at a time.
			if (splitter1.SplitPosition !=0)
			{
				splitter2.Enabled = false;
				splitMode = 2;
			}
			else
			{
				splitter2.Enabled = true;
				splitMode = 0;
				
			}
			if (ScintillaLoaded == true)
			{
				SCCLeft.ScintillaResize(SCPanelLeft.Left, SCPanelLeft.Top + 4 , SCPanelLeft.Width + 50, SCPanelLeft.Height + 46);
				SC.ScintillaResize	(SCPanelLeft.Left + SCPanelLeft.Width + splitter1.Width, SCPanelTop.Top + SCPanelTop.Height + splitter2.Height, this.Width - SCPanelLeft.Width - splitter1.Width + 44 , SCPanelLeft.Height - SCPanelTop.Height - splitter2.Height + 50);
				// SCCLeft starts at SC's position, so a newly opened left view shows the same
				// lines.
				SCCLeft.ScrollTo(SClastPos,60);
				SC.ScrollTo(SClastPos,60);
			}
			}
			catch{}
		}

		private void SCPanelTop_Resize(object sender, System.EventArgs e)
		{
			// The same rule as the left panel: splitter1 is disabled while the top split is open.
			if (splitter2.SplitPosition !=0)
			{
			
				splitter1.Enabled = false;
				splitMode = 1;
			
			}
			else
			{
				splitter1.Enabled = true;
				splitMode = 0;
			}

			if (ScintillaLoaded == true)
			{
				// ScrollTo runs both before and after the resize, and the offsets are read first,
				// so SC ends at SClastPos with its columns unchanged.
				SC.ScrollTo(SClastPos,60);
				SCcol = SC.GetXOffset();
				SCTopcol = SCCTop.GetXOffset();

				SCCTop.ScintillaResize(SCPanel.Left, SCPanelTop.Top, SCPanelTop.Width + 50, SCPanelTop.Height + 50);
				SC.ScintillaResize(SCPanelLeft.Left + SCPanelLeft.Width + splitter1.Width, SCPanelTop.Top + SCPanelTop.Height + splitter2.Height, this.Width - SCPanelLeft.Width - splitter1.Width + 44 , SCPanelLeft.Height - SCPanelTop.Height - splitter2.Height + 50);
			
				SC.SetXOffset(SCcol);
				SC.ScrollTo(SClastPos,60);
				SCCTop.SetXOffset(SCTopcol);
			}			
		}

		private void SCPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
	}
}
