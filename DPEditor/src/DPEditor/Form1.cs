/*
 * Hosts document windows in an MDI frame, pairing each child with a tab whose Tag points back to
 * it, and sends every menu command to the child held in current. NewChild links a child to this
 * form and to the shared status panels, then selects its tab. Child activation calls FocusTab, and
 * picking a tab calls the child's Activate, so the selected tab and the active child stay matched.
 * RemoveTab asks before dropping a changed document, and Save falls back to SaveAs when a document
 * has no path yet.
 */
using System;
using System.Windows.Forms;
using ScintillaTest;

namespace DPEditor
{
	/// <summary>
	/// The editor's MDI main window: one newChildForm per document, a tab per child, and the status
	/// bar panels every child writes to.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// NewChild adds one, and a child takes one off when its close is not cancelled; at zero
		/// the child turns the menus off again.
		/// </summary>
		public int forms = 0;

		// The child whose tab is selected; a child's Activated hands its tab to FocusTab.
		newChildForm current;

		System.Windows.Forms.MainMenu mainMenu1;
		System.Windows.Forms.MenuItem saveItem;
		System.Windows.Forms.MenuItem saveAsItem;
		System.Windows.Forms.MenuItem closeItem;
		System.Windows.Forms.MenuItem editMenu;
		System.Windows.Forms.MenuItem viewMenu;
		System.Windows.Forms.MenuItem spacesItem;
		System.Windows.Forms.TabControl tabControl1;
		System.Windows.Forms.Panel findPanel;
		System.Windows.Forms.TextBox findText;
		System.Windows.Forms.CheckBox caseBox;
		System.Windows.Forms.CheckBox wordBox;
		System.Windows.Forms.StatusBar statusBar1;
		System.Windows.Forms.StatusBarPanel statusPanel;
		System.Windows.Forms.StatusBarPanel linePanel;
		System.Windows.Forms.StatusBarPanel colPanel;
		System.Windows.Forms.StatusBarPanel linesPanel;

		public Form1()
		{
			InitializeComponent();
			// Menus stay off until a child exists, because every handler goes through current,
			// which is null until then.
			setMenuEnabled(false);
		}

		#region Window layout
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			MenuItem fileMenu = new MenuItem("&File");
			fileMenu.MenuItems.Add(new MenuItem("&Open...", new EventHandler(this.openItem_Click), Shortcut.CtrlO));
			this.saveItem = new MenuItem("&Save", new EventHandler(this.saveItem_Click), Shortcut.CtrlS);
			this.saveAsItem = new MenuItem("Save &As...", new EventHandler(this.saveAsItem_Click));
			this.closeItem = new MenuItem("&Close", new EventHandler(this.closeItem_Click));
			fileMenu.MenuItems.AddRange(new MenuItem[] { this.saveItem, this.saveAsItem, this.closeItem });
			this.editMenu = new MenuItem("&Edit");
			this.editMenu.MenuItems.AddRange(new MenuItem[] {
				new MenuItem("&Undo", new EventHandler(this.undoItem_Click), Shortcut.CtrlZ),
				new MenuItem("&Redo", new EventHandler(this.redoItem_Click), Shortcut.CtrlY),
				new MenuItem("-"),
				new MenuItem("Cu&t", new EventHandler(this.cutItem_Click), Shortcut.CtrlX),
				new MenuItem("&Copy", new EventHandler(this.copyItem_Click), Shortcut.CtrlC),
				new MenuItem("&Paste", new EventHandler(this.pasteItem_Click), Shortcut.CtrlV),
				new MenuItem("Select &All", new EventHandler(this.selectAllItem_Click), Shortcut.CtrlA),
				new MenuItem("-"),
				new MenuItem("Find &Next", new EventHandler(this.findNextItem_Click), Shortcut.F3),
				new MenuItem("Find &Previous", new EventHandler(this.findPrevItem_Click), Shortcut.ShiftF3) });
			this.viewMenu = new MenuItem("&View");
			this.spacesItem = new MenuItem("Show &Spaces", new EventHandler(this.spacesItem_Click));
			this.spacesItem.Checked = true;
			this.viewMenu.MenuItems.Add(this.spacesItem);
			this.mainMenu1.MenuItems.AddRange(new MenuItem[] { fileMenu, this.editMenu, this.viewMenu });

			this.findPanel = new System.Windows.Forms.Panel();
			this.findPanel.Dock = DockStyle.Top;
			this.findPanel.Height = 26;
			Label findLabel = new Label();
			findLabel.Text = "Find:";
			findLabel.SetBounds(4, 5, 36, 16);
			this.findText = new TextBox();
			this.findText.Name = "findText";
			this.findText.SetBounds(42, 2, 200, 20);
			this.caseBox = new CheckBox();
			this.caseBox.Name = "caseBox";
			this.caseBox.Text = "Match case";
			this.caseBox.SetBounds(250, 2, 90, 22);
			this.wordBox = new CheckBox();
			this.wordBox.Name = "wordBox";
			this.wordBox.Text = "Whole word";
			this.wordBox.SetBounds(345, 2, 95, 22);
			this.findPanel.Controls.AddRange(new Control[] { findLabel, this.findText, this.caseBox, this.wordBox });

			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabControl1.Dock = DockStyle.Top;
			this.tabControl1.Height = 22;
			this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);

			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusPanel = new StatusBarPanel();
			this.statusPanel.AutoSize = StatusBarPanelAutoSize.Spring;
			this.linePanel = new StatusBarPanel();
			this.colPanel = new StatusBarPanel();
			this.linesPanel = new StatusBarPanel();
			this.statusBar1.Panels.AddRange(new StatusBarPanel[] { this.statusPanel, this.linePanel, this.colPanel, this.linesPanel });
			this.statusBar1.ShowPanels = true;

			this.ClientSize = new System.Drawing.Size(900, 600);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.findPanel);
			this.Controls.Add(this.statusBar1);
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "DPEditor";
		}
		#endregion

		public Scintilla SC
		{
			// Throws when no child is open, since current is then null.
			get { return current.SC; }
		}

		public void setSpaces(bool setting)
		{
			current.setSpaces(setting);
			spacesItem.Checked = setting;
		}

		/// <summary>
		/// Opens the file in a new child window titled title.
		/// </summary>
		public void SetOpenFile(string path, string title)
		{
			newChildForm child = NewChild(title);
			child.SetFilePath(path);
			// OpenType true makes the child's activation compare the file's write date and offer a
			// reload; OpenNew leaves it false because there is no path to check.
			child.SetNewFile(false);
			child.SetOpenType(true);
			child.Show();
		}

		/// <summary>
		/// Opens a new empty child window; it has no file until Save As.
		/// </summary>
		public void OpenNew(string title)
		{
			newChildForm child = NewChild(title);
			child.SetNewFile(true);
			child.SetOpenType(false);
			child.Show();
		}

		newChildForm NewChild(string title)
		{
			newChildForm child = new newChildForm();
			child.MdiParent = this;
			child.SetParent(this);
			child.SetChildTitle(title);
			TabPage tab = new TabPage(title);
			tab.Tag = child;
			child.SetChildTab(tab);
			child.SetStatusBar(statusPanel);
			child.SetLineStatusBar(linePanel);
			child.SetColStatusBar(colPanel);
			child.SetLinesStatusBar(linesPanel);
			// Added after the child's own Load handler, which its constructor wires first, so the
			// views already exist when child_Load runs.
			child.Load += new EventHandler(this.child_Load);
			// current is set before the tab is selected, so the SelectedIndexChanged this raises
			// finds them matching and does not call Activate on an unloaded child.
			current = child;
			tabControl1.TabPages.Add(tab);
			tabControl1.SelectedTab = tab;
			forms++;
			setMenuEnabled(true);
			return child;
		}

		public void FocusTab(TabPage tab)
		{
			// Setting current first keeps tabControl1_SelectedIndexChanged from calling Activate
			// on the child that is already activating.
			current = (newChildForm)tab.Tag;
			tabControl1.SelectedTab = tab;
		}

		/// <summary>
		/// Asks to save a changed document before its tab goes; false when the user cancels.
		/// </summary>
		public bool RemoveTab(TabPage tab, newChildForm child)
		{
			if (child.GetChanged())
			{
				DialogResult answer = MessageBox.Show(this, "Save changes to " + child.GetChildTitle() + "?", "DPEditor",
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer == DialogResult.Cancel)
					return false;
				// Yes saves, or runs Save As for a new file, and cancelling that dialog also keeps
				// the tab; No drops the changes.
				if (answer == DialogResult.Yes && !Save(child))
					return false;
			}
			tabControl1.TabPages.Remove(tab);
			if (current == child)
				current = tabControl1.SelectedTab != null ? (newChildForm)tabControl1.SelectedTab.Tag : null;
			return true;
		}

		public void setMenuEnabled(bool enabled)
		{
			saveItem.Enabled = enabled;
			saveAsItem.Enabled = enabled;
			closeItem.Enabled = enabled;
			editMenu.Enabled = enabled;
			viewMenu.Enabled = enabled;
		}

		bool Save(newChildForm child)
		{
			// A new file has no path, so Save becomes Save As.
			if (child.GetNewFile())
				return SaveAs(child);
			SaveTo(child, child.GetFilePath());
			return true;
		}

		bool SaveAs(newChildForm child)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return false;
			SaveTo(child, dlg.FileName);
			// From here on the child acts like an opened file: later saves go to this path, and
			// activation checks its write date.
			child.SetFilePath(dlg.FileName);
			child.SetNewFile(false);
			child.SetOpenType(true);
			child.SetChildTitle(dlg.FileName);
			child.GetChildTab().Text = dlg.FileName;
			return true;
		}

		void SaveTo(newChildForm child, string fileName)
		{
			child.SaveFile(fileName);
			// The saved file is the one the child now shows, so activating it must not offer a reload.
			child.SC.LastWriteDate = child.SC.FileLastWriteDate(fileName);
			child.SetChanged(false);
			// The editor reports the save point without a caret or text change, so nothing else
			// tells the status bar.
			statusPanel.Text = "Document Saved";
		}

		private void openItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				SetOpenFile(dlg.FileName, dlg.FileName);
		}

		private void saveItem_Click(object sender, EventArgs e)
		{
			Save(current);
		}

		private void saveAsItem_Click(object sender, EventArgs e)
		{
			SaveAs(current);
		}

		private void closeItem_Click(object sender, EventArgs e)
		{
			// Close raises the child's Closing handler, which calls RemoveTab and can cancel the
			// close.
			current.Close();
		}

		private void undoItem_Click(object sender, EventArgs e)
		{
			current.setUndo();
		}

		private void redoItem_Click(object sender, EventArgs e)
		{
			current.setRedo();
		}

		private void cutItem_Click(object sender, EventArgs e)
		{
			current.cut();
		}

		private void copyItem_Click(object sender, EventArgs e)
		{
			current.copy();
		}

		private void pasteItem_Click(object sender, EventArgs e)
		{
			current.paste();
		}

		private void selectAllItem_Click(object sender, EventArgs e)
		{
			current.selectAll();
		}

		/// <summary>
		/// Searches on from the caret, which after a match stands at its end.
		/// </summary>
		private void findNextItem_Click(object sender, EventArgs e)
		{
			// Match case and whole word come from the find panel's check boxes.
			current.searchNextText(caseBox.Checked, wordBox.Checked, findText.Text, current.getCursorPos() - 1);
		}

		private void findPrevItem_Click(object sender, EventArgs e)
		{
			current.searchPrevText(caseBox.Checked, wordBox.Checked, findText.Text, current.getCursorPos() - 1);
		}

		private void spacesItem_Click(object sender, EventArgs e)
		{
			// Flips the current setting; setSpaces updates the check mark and all three views of
			// the current child.
			setSpaces(!spacesItem.Checked);
		}

		/// <summary>
		/// Mono activates an MDI child before its Load, so the activation work is done again once
		/// the views exist.
		/// </summary>
		private void child_Load(object sender, EventArgs e)
		{
			((newChildForm)sender).callActivated(sender, e);
		}

		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Tabs selected by NewChild or FocusTab already match current, so Activate runs only
			// when the selection changes some other way, such as a user click.
			if (tabControl1.SelectedTab != null && current != tabControl1.SelectedTab.Tag)
			{
				current = (newChildForm)tabControl1.SelectedTab.Tag;
				current.Activate();
			}
		}
	}
}
