/*
 * Main window that lists data sources and DBF tables in a tree, shows the selected table through a
 * tab strip over one virtual-mode grid, and runs tool tasks on that table in the background. A
 * double-click in the tree or a call to AddDBFTable reaches GetPageForDataTable, which finds or
 * creates a DataTableTabPage. Selecting a tab rebuilds the grid's columns and row count from that
 * page's table. The grid then pulls values through CellValueNeeded and writes edits back through
 * CellValuePushed and RowValidated. Tool buttons and menu items build options, get a
 * ToolTaskContext, prepare a ToolTaskExecutor and hand it to runBackgroundTask, which stores it on
 * the current page so refreshTaskResults can show its output and errors. Grid handlers are
 * detached around column clearing and row count changes so they do not fire against a page that is
 * being rebuilt or closed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DbViewer.CustomToolsForm;
using DbViewer.DAL;
using DbViewer.Forms;
using DbViewer.Import;
using DbViewer.ToolForms;
using DbViewer.Javascript;
using RenveZa.Data;

namespace DbViewer.Forms
{
    public partial class Form1 : Form
    {
        // values for comparison e.g. BinarySearch() must be sorted 
        private string[] notImplementedToolMenuItems = {"dataCassToolStripMenuItem", "farwToolStripMenuItem", "dataSortToolStripMenuItem", "dataMergeToolStripMenuItem", "labelsToolStripMenuItem", "printToolStripMenuItem" };
        /// <summary>
        /// Matched against each toolbar item's Name in refreshToolbarButtons. An entry only has an
        /// effect when it equals the Name of an item that is on toolStrip1.
        /// </summary>
        private string[] notImplementedToolButtons = { "toolStripBtnDataCass", "toolStripBtnFarW", "toolStripBtnDataSort", "toolStripBtnDataMerge", "toolStripBtnLabels", "toolStripBtnPrint" };
        /// <summary>
        /// Gets a page appended on every selection in tabControl1_SelectedIndexChanged, so a page
        /// can appear many times. tabControl1_ControlRemoved pops the newest entry and reselects
        /// the page that is then last.
        /// </summary>
        private ArrayList _tabHistory = new ArrayList();

        public Form1()
        {
            // Both arrays are sorted before any handler runs, because refreshToolbarButtons and
            // toolsToolStripMenuItem_DropDownOpened look names up with Array.BinarySearch, which
            // needs sorted input and uses the same default comparer.
            Array.Sort(notImplementedToolMenuItems);
            Array.Sort(notImplementedToolButtons);
            InitializeComponent();
            // Mono's DataGridView ends the edit and raises RowLeave where .NET raises RowValidated,
            // but never RowValidated itself: there RowLeave raises it, so edited rows are written back.
            if (Type.GetType("Mono.Runtime") != null)
                dataGridView1.RowLeave += delegate(object sender, DataGridViewCellEventArgs e) {
                    // OnRowValidated is protected, so it is reached through reflection on the
                    // DataGridView type. The RowLeave arguments, which carry the row and column
                    // index, are passed on unchanged to dataGridView1_RowValidated.
                    typeof(DataGridView).GetMethod("OnRowValidated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dataGridView1, new object[] { e });
                };
        }

        private static bool _clearPreviousOutput = true;

        /// <summary>
        /// Write-only. The backing field is static, so setting it through any instance changes it
        /// for every Form1.
        /// </summary>
        public static bool ClearPreviousOutput
        {
            set { _clearPreviousOutput = value; }
        }

        /// <summary>
        /// Returns null when no DataTableTabPage is selected. Otherwise the page's table is cast
        /// with as, so reading FileName needs the page to hold a DBFTable.
        /// </summary>
        public string CurrentDBFFileName
        {
            get
            {
                string fileName = null;
                DataTableTabPage dtPage = tabControl1.SelectedTab as DataTableTabPage;
                if (dtPage != null)
                {
                    fileName = (dtPage.Table as DBFTable).FileName;
                }
                return fileName;
            }
        }

        /// <summary>
        /// Returns null when there are no tabs. Many handlers below dereference the result directly
        /// and rely on being reachable only while a page exists.
        /// </summary>
        public DataTableTabPage CurrentTabPage
        {
            get
            {
                if (tabControl1.TabCount == 0)
                {
                    return null;
                }
                return tabControl1.SelectedTab as DataTableTabPage;
            }
        }

        public DataGridView DataGridView
        {
            get { return dataGridView1; }
        }

        /// <summary>
        /// These accessors expose the result panes and their edit buttons to code outside this
        /// class.
        /// </summary>
        public RichTextBox RichTextBoxError { get { return richTextBoxError; } }
        public RichTextBox RichTextBoxOutput { get { return richTextBoxOutput; } }
        public ToolStripButton ToolStripBtnEditOutput { get { return toolStripBtnEditOutput; } }
        public ToolStripButton ToolStripBtnEditError { get { return toolStripBtnEditError; } }

        /// <summary>
        /// Counts only children of the node keyed "DBFFilesNode" under the root. Data source nodes
        /// added by AddDataSource sit beside it and do not make this true.
        /// </summary>
        public bool DBIsLoaded()
        {
            TreeNode root = treeView1.Nodes[0];
            TreeNode dbfFilesNode = root.Nodes["DBFFilesNode"];
            if (dbfFilesNode.Nodes.Count > 0) return true;
            return false;
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modeless with this form as owner, so the menu handler returns at once. The
            // toolbar Open button does the same.
            OpenSourceForm ofrm = new OpenSourceForm();
            ofrm.Show(this);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            treeView1.Nodes[0].ExpandAll();
            // The Custom Tools submenu is filled from CustomToolsXml on load, after the tree is
            // expanded.
            RefreshCustomToolsToolStripMenuItem();
        }

        /// <summary>
        /// The node is appended under the root after DBF Files. closeAllToolStripMenuItem_Click
        /// later removes every root child past index 0.
        /// </summary>
        public void AddDataSource(DataSourceTreeNode dsNode)
        {
            TreeNode root = treeView1.Nodes[0];
            root.Nodes.Add(dsNode);
        }

        /// <summary>
        /// Adds the node under DBF Files unless a node for the same file name is already there. In
        /// both cases the page for dtNode is then found or opened, and it is selected when
        /// setActive is true.
        /// </summary>
        public void AddDBFTable(DataTableTreeNode dtNode, bool setActive)
        {
            TreeNode root = treeView1.Nodes[0];
            TreeNode dbfFilesNode = root.Nodes["DBFFilesNode"];

            bool alreadyAdded = false;
            // alreadyAdded is set when a node for the same file name already exists, in which case
            // no second node is added. The page is still found or opened below.
            foreach (DataTableTreeNode node in dbfFilesNode.Nodes)
            {
                // String == is an ordinal comparison. For example "C:\a.dbf" and "c:\A.dbf" count
                // as different files and get two nodes.
                if ((node.Table as DBFTable).FileName == (dtNode.Table as DBFTable).FileName)
                {
                    alreadyAdded = true;
                    break;
                }
            }

            if (!alreadyAdded)
            {
                dbfFilesNode.Nodes.Add(dtNode);
            }
            dbfFilesNode.Expand();
            GetPageForDataTable(dtNode, setActive);
        }

        /// <summary>
        /// Shows a warning only and blocks nothing itself. Editing and deleting are held back by
        /// CellBeginEdit and the menu enabling, which test HasPrimaryKeys again each time.
        /// </summary>
        public void checkPrimaryKeys(DataTableTabPage dtPage)
        {
            if (!dtPage.Table.HasPrimaryKeys())
            {
                MessageBox.Show(this, "Primary Key not found for Table - " + dtPage.Table.Name +
                    " .You can't delete or change rows in the table without primary keys.", "Warning",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// For a data source node, a double-click connects only while it is not yet connected, so
        /// later double-clicks on a connected node do nothing here. For a table node, the
        /// double-click finds or opens that table's page and selects it.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node is DataSourceTreeNode)
            {
                DataSourceTreeNode dsNode = (DataSourceTreeNode)e.Node;
                if (!dsNode.Connected)
                {
                    DMWTransaction trans = dsNode.Connect();
                    // On failure the message from the DMWTransaction is shown and the node is not
                    // expanded.
                    if (!trans.Status)
                    {
                        MessageBox.Show(this, trans.Message, "Connect Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        dsNode.Expand();
                    }
                }
            }
            else if (e.Node is DataTableTreeNode)
            {
                DataTableTreeNode dtNode = (DataTableTreeNode)e.Node;
                GetPageForDataTable(dtNode, true);
            }
        }

        /// <summary>
        /// Looks for an open page in two ways: a DBF table matches an open DBF page by FileName,
        /// and any other table matches only the very same table object. Every page in tabControl1
        /// is a DataTableTabPage, so each cast inside the loops holds.
        /// </summary>
        private void GetPageForDataTable(DataTableTreeNode dtNode, bool setActive)
        {
            DataTableTabPage dtPage = null;

            if (dtNode.Table is DBFTable)
            {
                DBFTable dbf = dtNode.Table as DBFTable;
                TabControl.TabPageCollection pages = tabControl1.TabPages;
                foreach (object o in pages)
                {
                    DataTableTabPage tabPage = (DataTableTabPage)o;
                    if (tabPage.Table is DBFTable)
                    {
                        if ((tabPage.Table as DBFTable).FileName == dbf.FileName)
                        {
                            // Focus does not change SelectedTab. Only the SelectTab call at the
                            // end does that, and only when setActive is true.
                            tabPage.Focus();
                            dtPage = tabPage;
                            break;
                        }
                    }
                }
            }
            else
            {
                foreach (Object o in tabControl1.TabPages)
                {
                    DataTableTabPage tabPage = (DataTableTabPage)o;
                    if (tabPage.Table == dtNode.Table)
                    {
                        tabPage.Focus();
                        dtPage = tabPage;
                        break;
                    }
                }
            }

            if (dtPage == null)
            {
                // A new page is created only when no open page shows the same DBF file or the same
                // table object. The primary key warning is therefore shown once per opening.
                // A DBF file is closed with its page, so it is opened again for the new one.
                if (dtNode.Table is DBFTable)
                {
                    (dtNode.Table as DBFTable).Open();
                }
                dtPage = new DataTableTabPage(dtNode.Table);
                // Adding the page raises ControlAdded, which shows the tab strip and rebuilds the
                // grid before the primary key warning below appears.
                tabControl1.TabPages.Add(dtPage);

                if (dtNode.Table.NeedPrimaryKey)
                {
                    checkPrimaryKeys(dtPage);
                }
            }
            if (setActive)
            {
                // SelectTab raises SelectedIndexChanged only when the selection actually changes.
                // ControlAdded has already rebuilt the grid for a new page.
                tabControl1.SelectTab(dtPage);
            }
        }

        /// <summary>
        /// Called by the tab control and also directly with null args from ControlAdded and
        /// closeTabBtn_Click. It records the page in _tabHistory, rebuilds one grid column per
        /// DataColumn (a check box for bool, text otherwise), then sets RowCount so the virtual
        /// grid asks for cell values of the new table.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;
            if (dtPage != null)
            {
                _tabHistory.Add(dtPage);
                try
                {
                    dataGridView1.CellValueNeeded -= dataGridView1_CellValueNeeded;
                    dataGridView1.RowValidated -= dataGridView1_RowValidated;
                    // The handlers are detached first. dataGridView1_RowValidated reads
                    // SelectedTab, which already points at the new page, so validating the old row
                    // during Clear would write it into the wrong table.
                    dataGridView1.Columns.Clear();
                    foreach (DataColumn dc in dtPage.Table.Columns)
                    {
                        DataGridViewColumn col = null;
                        if (dc.DataType == typeof(bool))
                        {
                            col = new DataGridViewCheckBoxColumn();
                        }
                        else
                        {
                            col = new DataGridViewTextBoxColumn();
                        }
                        col.HeaderText = dc.ColumnName;
                        // Only dataGridView1_ColumnHeaderMouseClick sorts; Mono's grid would sort an
                        // Automatic column itself first, even in virtual mode.
                        col.SortMode = DataGridViewColumnSortMode.Programmatic;
                        col.ValueType = dc.DataType;
                        dataGridView1.Columns.Add(col);
                    }

                    // The handlers are reattached before RowCount is set, because setting it makes
                    // the grid request values for the cells it displays.
                    dataGridView1.CellValueNeeded += dataGridView1_CellValueNeeded;
                    dataGridView1.RowValidated += dataGridView1_RowValidated;
                    dataGridView1.RowCount = dtPage.Table.RowCount;
                    this.updateStatusBar();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Can't display records. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // On any failure the grid is left with no columns, so nothing from the page is
                    // shown.
                    dataGridView1.Columns.Clear();
                }
            }
            // Runs even when no page is selected, which clears the result panes and disables the
            // tool buttons.
            this.refreshTaskResults();

            // After the last page is gone, the grid's columns are cleared with both handlers
            // detached, then reattached so the next page added works. The strip and the close
            // button are hidden again.
            if (tabControl1.TabPages.Count == 0)
            {
                dataGridView1.RowValidated -= dataGridView1_RowValidated;
                dataGridView1.CellValueNeeded -= dataGridView1_CellValueNeeded;
                dataGridView1.Columns.Clear();
                dataGridView1.CellValueNeeded += dataGridView1_CellValueNeeded;
                dataGridView1.RowValidated += dataGridView1_RowValidated;
                closeTabBtn.Visible = false;
                tabControl1.Visible = false;
            }
        }

        /// <summary>
        /// Enables or disables toolbar items for the selected page. For example, with a Normal
        /// table that CanBeProcessedWithTools, every item from index 1 on is enabled except names
        /// found in notImplementedToolButtons, such as toolStripBtnLabels.
        /// </summary>
        private void refreshToolbarButtons()
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;
            bool toolsDisabled = true;
            if (dtPage != null)
            {
                if (dtPage.Table.TableStatus == TableStatus.Normal)
                {
                    if (dtPage.Table.CanBeProcessedWithTools())
                    {
                        toolsDisabled = false;
                    }
                }
            }

            // The loop starts at 1, so index 0, the Open button, keeps its state and stays usable
            // with no table loaded.
            for (int i = 1; i < toolStrip1.Items.Count; i++)
            {
                ToolStripItem item = toolStrip1.Items[i];
                // Tool buttons come out enabled only when the selected table is Normal and
                // CanBeProcessedWithTools returns true. Names in notImplementedToolButtons are
                // always disabled.
                bool newEnabled = !toolsDisabled;
                // BinarySearch returns a non-negative index only for an exact match in the sorted
                // array.
                if (Array.BinarySearch(notImplementedToolButtons, item.Name) >= 0)
                {
                    newEnabled = false;
                }
                item.Enabled = newEnabled;
            }
        }

        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Column and row are the grid's zero-based indices. For example, a bad value in the
            // third column of the sixth row reads "Column 2, Row - 5".
            string message = "Data Error. Column " + e.ColumnIndex + ", Row - " + e.RowIndex + ". " + e.Exception.Message;
            DialogResult res = MessageBox.Show(this, message, "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
            // OK leaves e.Cancel as the grid set it, and Cancel sets it to true.
            if (res == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        private void tabControl1_ControlAdded(object sender, ControlEventArgs e)
        {
            // The strip and the close button are hidden while there are no pages, so they are
            // shown again on every add. The grid is then rebuilt for whichever tab is selected,
            // which stays the earlier one when the new page is not made active.
            closeTabBtn.Visible = true;
            tabControl1.Visible = true;
            tabControl1_SelectedIndexChanged(sender, null);
        }

        private void closeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every changed table is asked about first, while the grid and its selection still
            // exist.
            foreach (DataTableTabPage dtPage in tabControl1.TabPages)
            {
                askToSaveChanges(dtPage);
            }
            // As in closeTabBtn_Click, clearing the columns writes back nothing the answers kept.
            dataGridView1.RowValidated -= dataGridView1_RowValidated;
            dataGridView1.Columns.Clear();
            dataGridView1.RowValidated += dataGridView1_RowValidated;
            foreach (DataTableTabPage dtPage in tabControl1.TabPages)
            {
                // Each table is closed before the pages are removed. GetPageForDataTable opens a
                // DBF table again if it is shown later.
                dtPage.Table.Close();
            }
            dataGridView1.CellValueNeeded -= dataGridView1_CellValueNeeded;
            // Clearing the pages raises ControlRemoved, whose handler trims _tabHistory.
            // CellValueNeeded is detached so the grid asks no values of pages being removed.
            tabControl1.TabPages.Clear();
            dataGridView1.CellValueNeeded += dataGridView1_CellValueNeeded;

            // The while loop removes every root child past index 0, which are the data source
            // nodes. DBFFilesNode itself stays, emptied.
            treeView1.Nodes[0].Nodes["DBFFilesNode"].Nodes.Clear();
            while (treeView1.Nodes[0].Nodes.Count > 1)
            {
                treeView1.Nodes[0].Nodes[1].Remove();
            }
        }

        /// <summary>
        /// Lays out the controls from the client size. For example, at 948x656 with a menu of 24, a
        /// toolbar of 25, results of 179 and a status strip of 22, height = 656-25-24-179-22-10 =
        /// 396 and the grid gets 396-23 = 373. width = 948-157-20 = 771, tabResult.Top =
        /// 396+24+25+6 = 451, and the close button's Left = 948-20-15 = 913.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            Size sz = this.ClientSize;
            int height = sz.Height - toolStrip1.Height - menuStrip1.Height - tabResult.Height - statusStrip1.Height - 10;
            int width = sz.Width - treeView1.Width - 20;
            treeView1.Height = height;
            dataGridView1.Height = height - tabControl1.Height;
            dataGridView1.Width = width;

            tabResult.Width = sz.Width - 13;
            tabResult.Top = height + menuStrip1.Height + toolStrip1.Height + 6;

            tabControl1.Width = width - 2 - closeTabBtn.Width;
            closeTabBtn.Left = sz.Width - closeTabBtn.Width - 15;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// ControlRemoved is raised after the page has left the collection, so Count is the number
        /// of pages that remain.
        /// </summary>
        private void tabControl1_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Select correct tab after closing
            if (tabControl1.TabPages.Count < 2)
            {
                _tabHistory.Clear();
            }
            else
            {
                // The newest entry is dropped and the page now last in the history is selected.
                // For example, selecting A, B, C gives [A, B, C]; closing C leaves [A, B] and
                // selects B. If that page is gone too, nothing is selected here.
                _tabHistory.RemoveAt(_tabHistory.Count - 1);

                foreach (DataTableTabPage page in tabControl1.TabPages)
                {
                    if (page == _tabHistory[_tabHistory.Count - 1])
                    {
                        tabControl1.SelectedTab = page;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Delete is disabled first. A busy table returns before e.ContextMenuStrip is set, so no
        /// context menu appears at all while a task runs.
        /// </summary>
        private void dataGridView1_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            deleteRowMenuItem.Enabled = false;
            if (CurrentTabPage.Table.TableStatus == TableStatus.Busy) return;
            // Deleting is offered only when the table has a row and does not need a primary key or
            // already has one.
            if (CurrentTabPage.Table.RowCount != 0 && (!CurrentTabPage.Table.NeedPrimaryKey || CurrentTabPage.Table.HasPrimaryKeys()))
            {
                deleteRowMenuItem.Enabled = true;
            }
            
            e.ContextMenuStrip = contextMenuStrip1;
            // Header cells have a negative index and get the menu without moving the current cell.
            // A data cell becomes current, so the row right-clicked is the one Delete row acts on
            // through CurrentRow.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                dataGridView1.CurrentCell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
            }
        }

        private void deleteRowMenuItem_Click(object sender, EventArgs e)
        {
            // The Edit menu's Delete row uses this handler too. It goes through the same path as a
            // user deleting a row, with the current row as the target.
            dataGridView1_UserDeletingRow(dataGridView1, new DataGridViewRowCancelEventArgs(dataGridView1.CurrentRow));
        }

        /// <summary>
        /// Writes the whole validated row back through UpdateRow, but only when the table needs no
        /// primary key or has one. On failure, OK reselects the cell so editing can continue.
        /// Cancel takes no further action in this method.
        /// </summary>
        private void dataGridView1_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;

            if (!dtPage.Table.NeedPrimaryKey || dtPage.Table.HasPrimaryKeys())
            {
                DMWTransaction trans = dtPage.Table.UpdateRow(e.RowIndex);
                if (!trans.Status)
                {
                    DialogResult res = MessageBox.Show(this, "Update error. " + trans.Message 
                        + "\nPress OK to continue editing or Cansel to discard changes.", 
                        "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                    if (res == DialogResult.OK)
                    {
                        dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Both close paths ask before the columns are cleared and the page is removed: the grid
        /// still has its selection, and Mono's TabControl does not repaint a removed page while
        /// the question is up.
        /// </summary>
        private void askToSaveChanges(DataTableTabPage dtPage)
        {
            // Check data cell before closing tab
            if (dtPage.Table.Changed)
            {
                DialogResult res = MessageBox.Show(this, "Table " + dtPage.Table.Name + " changed. Are you want to save changes?", "Data Changed", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    // Yes writes back only the row of the grid's first selected cell. No leaves
                    // the table's changes unwritten, and the caller closes the page either way.
                    DMWTransaction trans = dtPage.Table.UpdateRow(dataGridView1.SelectedCells[0].RowIndex);
                    if (!trans.Status)
                    {
                        MessageBox.Show(this, "Update error. " + trans.Message,
                            "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// File &gt; Close is wired here as well. With no page selected, only the grid's columns
        /// are cleared.
        /// </summary>
        private void closeTabBtn_Click(object sender, EventArgs e)
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;
            if (dtPage != null)
            {
                askToSaveChanges(dtPage);
            }
            // The columns are cleared with RowValidated detached, so no row is written after the
            // user has answered the save question.
            dataGridView1.RowValidated -= dataGridView1_RowValidated;
            dataGridView1.Columns.Clear();
            dataGridView1.RowValidated += dataGridView1_RowValidated;
            if (dtPage != null)
            {
                // The table is closed before its page is removed. Removing the page raises
                // ControlRemoved, which picks the page to show from _tabHistory.
                dtPage.Table.Close();
                tabControl1.TabPages.Remove(dtPage);
                // Mono raises no SelectedIndexChanged when the selected index stays the same, so
                // the grid is rebuilt here for the page now shown, as tabControl1_ControlAdded does.
                tabControl1_SelectedIndexChanged(sender, null);
            }
        }

        /// <summary>
        /// Opens the file in a separate editor window. The window is shown before setSpaces is
        /// called on it.
        /// </summary>
        internal void openEditor(string fileName)
        {
            DPEditor.Form1 ec = new DPEditor.Form1();
            ec.SetOpenFile(fileName, fileName);
            ec.Show();
            ec.setSpaces(false);
        }

        /// <summary>
        /// Creates a new editor document with the given title. The window is shown and focused
        /// before the text is placed in it, so content arrives in a visible editor.
        /// </summary>
        internal void openEditor(string title, string content)
        {
            DPEditor.Form1 ec = new DPEditor.Form1();
            ec.OpenNew(title);
            ec.Show();
            ec.setSpaces(false);
            ec.SC.SetFocus();
            ec.SC.SetText(new System.Text.StringBuilder(content));
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            openEditor("Blank File", "");
        }

        /// <summary>
        /// The executor is stored on the current page before the worker starts, so
        /// refreshTaskResults and the Stop button can find it. Execute runs on a pool thread, and
        /// an exception it throws arrives as e.Error. Because the worker is started from the UI
        /// thread, RunWorkerCompleted comes back on that thread, so processTaskCompletion can touch
        /// controls.
        /// </summary>
        internal void runBackgroundTask(ToolTaskExecutor exec)
        {
            BackgroundWorker worker = new BackgroundWorker();
            CurrentTabPage.LastTaskResult = exec;
            worker.DoWork += delegate(object sender, DoWorkEventArgs e) {
                exec.Execute();
            };
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e) {
                this.processTaskCompletion(exec, e);
            };
            worker.RunWorkerAsync();
            // Refreshes right after the start, so the panes and the Stop button show the state the
            // table now reports.
            this.refreshTaskResults();
        }

        private void processTaskCompletion(ToolTaskExecutor exec, RunWorkerCompletedEventArgs e)
        {
            // The executor is closed in every case, even after cancellation or failure, before any
            // result is shown.
            exec.Close();
            if (e.Cancelled)
            {
                // do nothing
            }
            else if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, exec.Context.TaskName + " Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The error is kept on the executor, so refreshTaskResults shows its message in
                // red for the page that holds this result.
                exec.ErrorOccurs = true;
                exec.TaskError = e.Error;
            }
            this.refreshTaskResults();
        }

        /// <summary>
        /// Resets the panes and buttons, then sets them from the selected page in one of three
        /// states. A busy table gets a red italic tab and Stop enabled. A finished task that had no
        /// error gets its output and error text, taken from files when names are given, else from
        /// the executor's buffers. A failed task gets its error message in red, and a page with no
        /// usable result gets empty panes with the edit buttons off.
        /// </summary>
        internal void refreshTaskResults()
        {
            toolStripBtnEditOutput.Enabled = true;
            toolStripBtnEditError.Enabled = true;
            richTextBoxError.Enabled = true;
            richTextBoxOutput.Enabled = true;
            toolStripButtonStop.Enabled = false;

            richTextBoxError.ForeColor = Color.Black;
            richTextBoxError.Text = "";
            richTextBoxOutput.Text = "";
            this.refreshToolbarButtons();

            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;
            if (dtPage == null)
            {
                toolStripBtnEditOutput.Enabled = false;
                toolStripBtnEditError.Enabled = false;
            }
            else
            {
                // tabControl1 is owner-drawn, and tabControl1_DrawItem paints each tab with the
                // page's ForeColor and Font, so these settings are what show a busy tab.
                CurrentTabPage.ForeColor = Color.Black;
                // A font that the page got here before is disposed once replaced; the tab
                // control's own font, which the page starts with, is not.
                Font oldFont = CurrentTabPage.Font;
                CurrentTabPage.Font = new Font(CurrentTabPage.Font, FontStyle.Regular);
                if (oldFont != tabControl1.Font) oldFont.Dispose();

                if (dtPage.Table.TableStatus == TableStatus.Busy)
                {
                    toolStripBtnEditError.Enabled = false;
                    toolStripBtnEditOutput.Enabled = false;
                    toolStripButtonStop.Enabled = true;
                    CurrentTabPage.ForeColor = Color.Red;
                    oldFont = CurrentTabPage.Font;
                    CurrentTabPage.Font = new Font(CurrentTabPage.Font, FontStyle.Italic);
                    // The regular font created just above is no longer the page's font once the
                    // italic one replaces it.
                    oldFont.Dispose();
                }
                else
                {
                    // Output is shown only when a Context exists and no error was recorded. For
                    // example, a FileInfo run has an OutputFileName, so that file is loaded as
                    // plain text.
                    if (dtPage.LastTaskResult != null && dtPage.LastTaskResult.Context != null && !dtPage.LastTaskResult.ErrorOccurs)
                    {
                        if (!String.IsNullOrEmpty(dtPage.LastTaskResult.Context.OutputFileName))
                        {
                            richTextBoxOutput.LoadFile(dtPage.LastTaskResult.Context.OutputFileName, RichTextBoxStreamType.PlainText);
                        }
                        else
                        {
                            richTextBoxOutput.Text = dtPage.LastTaskResult.Output.ToString();
                        }

                        if (!String.IsNullOrEmpty(dtPage.LastTaskResult.Context.ErrorFileName))
                        {
                            richTextBoxError.LoadFile(dtPage.LastTaskResult.Context.ErrorFileName, RichTextBoxStreamType.PlainText);
                        }
                        else
                        {
                            richTextBoxError.Text = dtPage.LastTaskResult.Error.ToString();
                        }
                    }
                    else if (dtPage.LastTaskResult != null && dtPage.LastTaskResult.ErrorOccurs)
                    {
                        toolStripBtnEditOutput.Enabled = false;
                        toolStripBtnEditError.Enabled = false;
                        richTextBoxError.Text = dtPage.LastTaskResult.TaskError.Message;
                        richTextBoxError.ForeColor = Color.Red;
                    }
                    else
                    {
                        // No task has a usable result for this page, so both panes stay empty and
                        // the edit buttons stay off.
                        toolStripBtnEditOutput.Enabled = false;
                        toolStripBtnEditError.Enabled = false;
                    }
                }
                // The tab strip is repainted so the color and font changes made above are drawn.
                this.tabControl1.Refresh();
            }
        }

        /// <summary>
        /// Applies the same table rule as refreshToolbarButtons to the Tools menu each time it
        /// opens. Separators are skipped, and names in notImplementedToolMenuItems are always
        /// disabled.
        /// </summary>
        private void toolsToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            DataTableTabPage dtPage = null;
            if (tabControl1.TabPages.Count > 0)
            {
                dtPage = tabControl1.SelectedTab as DataTableTabPage;
            }
            // This uses the same rule as refreshToolbarButtons. Menu items are enabled
            // only for a Normal table that CanBeProcessedWithTools.
            bool toolsDisabled = true;
            if (dtPage != null)
            {
                if (dtPage.Table.TableStatus == TableStatus.Normal)
                {
                    if (dtPage.Table.CanBeProcessedWithTools())
                    {
                        toolsDisabled = false;
                    }
                }
            }

            foreach (ToolStripItem item in toolsToolStripMenuItem.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    bool newEnabled = !toolsDisabled;
                    if (Array.BinarySearch(notImplementedToolMenuItems, menuItem.Name) >= 0)
                    {
                        newEnabled = false;
                    }

                    // The Custom Tools parent keeps its own state, so Edit Menu inside it stays
                    // reachable with no table open. Command Window and the script items follow
                    // newEnabled.
                    if (item != CustomToolsToolStripMenuItem)
                    {
                        menuItem.Enabled = newEnabled;
                    }
                    else
                    {
                        foreach (ToolStripItem t in CustomToolsToolStripMenuItem.DropDownItems)
                        {
                            if (t is ToolStripMenuItem)
                            {
                                if(t != editMenuToolStripMenuItem)
                                    t.Enabled = newEnabled;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The button is enabled only in the success case of refreshTaskResults, where
        /// LastTaskResult and its Context are set. An output file opens in the editor; otherwise
        /// the buffered output opens as a new document titled "&lt;TaskName&gt; Output".
        /// </summary>
        private void toolStripBtnEditOutput_Click(object sender, EventArgs e)
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;
            if (!String.IsNullOrEmpty(dtPage.LastTaskResult.Context.OutputFileName))
            {
                this.openEditor(dtPage.LastTaskResult.Context.OutputFileName);
            }
            else
            {
                this.openEditor(dtPage.LastTaskResult.Context.TaskName + " Output", dtPage.LastTaskResult.Output.ToString());
            }
        }

        /// <summary>
        /// This mirrors the output button for the error file or the buffered error text.
        /// </summary>
        private void toolStripBtnEditError_Click(object sender, EventArgs e)
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;
            if (!String.IsNullOrEmpty(dtPage.LastTaskResult.Context.ErrorFileName))
            {
                this.openEditor(dtPage.LastTaskResult.Context.ErrorFileName);
            }
            else
            {
                this.openEditor(dtPage.LastTaskResult.Context.TaskName + " Errors", dtPage.LastTaskResult.Error.ToString());
            }
        }

        private void toolStripBtnOpen_Click(object sender, EventArgs e)
        {
            OpenSourceForm ofrm = new OpenSourceForm();
            ofrm.Show(this);
        }

        /// <summary>
        /// This overload always asks ToolFormJF to require a job file when an extension is given.
        /// </summary>
        private void toolTaskProcess(ToolTaskOptionsSet optionSet, string jobFileExt, ToolTaskExecutor exec, object sender)
        {
            this.toolTaskProcess(optionSet, jobFileExt, true, exec, sender);
        }

        /// <summary>
        /// The sender's Text is handed to ToolFormJF, so a button and its menu item with the same
        /// text give the same task. The sender must be a ToolStripButton or a ToolStripMenuItem.
        /// NeedJobfile is set only when jobFileExt is non-null; DBF2Fix passes null, so its false
        /// flag is not applied. A dialog result other than OK starts nothing.
        /// </summary>
        private void toolTaskProcess(ToolTaskOptionsSet optionSet, string jobFileExt, bool jobFileRequired, ToolTaskExecutor exec, object sender)
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;

            string btnText = "";
            if (sender is ToolStripButton)
            {
                btnText= ((ToolStripButton)sender).Text;
            }
            else
            {
                btnText = ((ToolStripMenuItem)sender).Text;
            }
            ToolFormJF formJF = new ToolFormJF(dtPage.Table, btnText, jobFileExt, optionSet);
            if (jobFileExt != null) formJF.NeedJobfile = jobFileRequired;
            DialogResult res = formJF.ShowDialog();
            if (res == DialogResult.OK)
            {
                ToolTaskContext context = formJF.GetTaskContext();
                exec.Prepare(context);
                this.runBackgroundTask(exec);
            }
        }

        private void toolTaskProcessWithoutPrompt(ToolTaskContext context, ToolTaskExecutor exec, object sender)
        {
            string btnText = "";
            if (sender is ToolStripButton)
            {
                btnText = ((ToolStripButton)sender).Text;
            }
            else
            {
                btnText = ((ToolStripMenuItem)sender).Text;
            }
            // The task name comes from the sender's text. The FileInfo button and menu item both
            // read "FileInfo".
            context.TaskName = btnText;
            exec.Prepare(context);
            this.runBackgroundTask(exec);
        }

        private void toolStripBtnFileInfo_Click(object sender, EventArgs e)
        {
            DataTableTabPage dtPage = (DataTableTabPage)tabControl1.SelectedTab;
            ToolTaskOption fieldOption = new ToolTaskOption("fields", "Fields", ToolTaskOptionType.FieldList);
            // Every column of the table is put in the one field-list option; GetColumns receives
            // true.
            fieldOption.Value = dtPage.Table.GetColumns(true);
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();
            optionSet.Add(fieldOption);

            ToolTaskContext context = new ToolTaskContext();
            context.Table = dtPage.Table;
            context.Options = optionSet;
            // The output lands beside the table. For example, orders.dbf gives
            // orders.dbf.fileinfo. The cast needs the page to hold a DBFTable.
            context.OutputFileName = ((DBFTable)context.Table).FileName + ".fileinfo";
            toolTaskProcessWithoutPrompt(context, new FileInfoTaskExecutor(this), sender);
        }

        private void fileInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolStripBtnFileInfo_Click(sender, e);
        }

        // mfreq
        private void toolStripBtnFD_Click(object sender, EventArgs e)
        {
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();
            ToolTaskOption optFilter = new ToolTaskOption("filter", "Filter", ToolTaskOptionType.String);
            ToolTaskOption optSort = new ToolTaskOption("sort", "Sort By Frequency", ToolTaskOptionType.Choice);
            optionSet.Add(optFilter);
            optionSet.Add(optSort);
            // Builds options offset1 to offset5, labelled Field 1 to Field 5. Only offset1 is
            // marked as always required.
            for (int i = 1, total = 5; i <= total; i++)
            {
                ToolTaskOption option = new ToolTaskOption("offset" + i, "Field " + i, ToolTaskOptionType.OffSetState);
                if (i == 1)
                {
                    option.Required = ToolTaskOptionRequiredType.Always;
                }
                optionSet.Add(option);
            }

            // A null extension means the dialog is shown without job file handling.
            toolTaskProcess(optionSet, null, new MfreqTaskExecutor(this), sender);
        }

        private void mfreqToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolStripBtnFD_Click(sender, e);
        }

        private void toolStripBtnHexdump_Click(object sender, EventArgs e)
        {
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();
            ToolTaskOption optFilter = new ToolTaskOption("filter", "Filter", ToolTaskOptionType.String);
            ToolTaskOption optRecords = new ToolTaskOption("mostRecords", "Print records", ToolTaskOptionType.Number);
            ToolTaskOption optRecordSize = new ToolTaskOption("fieldLength", "Line length", ToolTaskOptionType.Number);
            ToolTaskOption optRecordStart = new ToolTaskOption("fromRecord", "Start from record", ToolTaskOptionType.Number);
            ToolTaskOption optHexMode = new ToolTaskOption("lineMode", "Line mode", ToolTaskOptionType.Choice);
            // The line length starts at 100 unless the user changes it in the dialog.
            optRecordSize.DefaultValue = 100;
            optionSet.Add(optFilter);
            optionSet.Add(optRecords);
            optionSet.Add(optRecordSize);
            optionSet.Add(optRecordStart);
            optionSet.Add(optHexMode);

            toolTaskProcess(optionSet, null, new HexdumpTaskExecutor(this), sender);
        }

        private void linedumpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolStripBtnHexdump_Click(sender, e);
        }

        private void toolStripBtnDBF2Delim_Click(object sender, EventArgs e)
        {
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();
            // An empty option set with extension "dctl": the dialog needs a dctl job file, because
            // the shorter overload passes true.
            toolTaskProcess(optionSet, "dctl", new Dbf2DelimTaskExecutor(this), sender);
        }

        private void dbf2DelimToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolStripBtnDBF2Delim_Click(sender, e);
        }

        private void toolStripBtnDAA_Click(object sender, EventArgs e)
        {
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();
            // This works like DBF2Delim, but with a "daactl" job file.
            toolTaskProcess(optionSet, "daactl", new DaaTaskExecutor(this), sender);
        }

        private void DAAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolStripBtnDAA_Click(sender, e);
        }

        private void toolStripBtnDBF2Fix_Click(object sender, EventArgs e)
        {
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();
            ToolTaskOption optLen = new ToolTaskOption("fieldLength", "Field Length", ToolTaskOptionType.Number);
            // The field length starts at 50. The extension is null, so the false job file flag has
            // no effect.
            optLen.DefaultValue = 50;
            ToolTaskOption optNoHeader = new ToolTaskOption("noHeader", "Do not create header", ToolTaskOptionType.Choice);
            ToolTaskOption optNoFormat = new ToolTaskOption("noFormat", "Do not create format file", ToolTaskOptionType.Choice);
            optionSet.Add(optLen);
            optionSet.Add(optNoHeader);
            optionSet.Add(optNoFormat);

            toolTaskProcess(optionSet, null, false, new DBF2FixTaskExecutor(this), sender);
        }

        private void dBF2FixToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolStripBtnDBF2Fix_Click(sender, e);
        }

        private void toolStripBtnFDJF_Click(object sender, EventArgs e)
        {
            // A null option set is passed, so the dialog offers only the "fctl" job file, which is
            // required.
            toolTaskProcess(null, "fctl", new Mfreq2JFTaskExecutor(this), sender);
        }

        private void mfreq2JfToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolStripBtnFDJF_Click(sender, e);
        }

        private void createJobFilesBtn_Click(object sender, EventArgs e)
        {
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();
            ToolTaskOption optNoDaactl = new ToolTaskOption("nodaactl", "Do not create .daactl file", ToolTaskOptionType.Choice);
            ToolTaskOption optNoFctl = new ToolTaskOption("nofctl", "Do not create .fctl file", ToolTaskOptionType.Choice);
            ToolTaskOption optNoDctl = new ToolTaskOption("nodctl", "Do not create .dctl file", ToolTaskOptionType.Choice);
            // Each option is a choice that suppresses one kind of job file. The keys are read by
            // CreateJobFilesTaskExecutor as they stand.
            ToolTaskOption optNoLbcctl = new ToolTaskOption("lbcctl", "Do not create .lbcctl file", ToolTaskOptionType.Choice);
            optionSet.Add(optNoDaactl);
            optionSet.Add(optNoFctl);
            optionSet.Add(optNoDctl);
            optionSet.Add(optNoLbcctl);

            toolTaskProcess(optionSet, null, false, new CreateJobFilesTaskExecutor(this), sender);
        }

        private void toolStripBtnDataManager_Click(object sender, EventArgs e)
        {
            ToolTaskOptionsSet optionSet = new ToolTaskOptionsSet();

            // Requires a job file with extension "dm"; the option set is empty.
            toolTaskProcess(optionSet, "dm", true, new DataManagerTaskExecutor(this), sender);
        }

        private void createJobFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.createJobFilesBtn_Click(sender, e);
        }

        private void fromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ASCIIToDBFModeForm form1 = new ASCIIToDBFModeForm();
            if (form1.ShowDialog(this) == DialogResult.OK)
            {
                DialogResult dr = MessageBox.Show(this, "Use " + form1.DstFileName + " as the current database?",
                    "ASCII import complete", MessageBoxButtons.OKCancel);
                if (dr == DialogResult.OK)
                {
                    // open dst dbf file
                    Table table = new DBFTable(form1.DstFileName);
                    DataTableTreeNode dt = new DataTableTreeNode(table);
                    this.AddDBFTable(dt, true);
                }
            }
            // Whether or not the import was confirmed, the grid's row count and the status bar are
            // read again for the page that is now current.
            if (CurrentTabPage != null)
            {
                dataGridView1.RowCount = CurrentTabPage.Table.RowCount;
                this.updateStatusBar();
            }
        }

        private void helpTopicsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start opens the help file with the program the system has registered for
                // it. Any failure is reported as a missing file.
                System.Diagnostics.Process.Start(Application.StartupPath + @"\DesktopDP.chm");
            }
            catch
            {
                MessageBox.Show(this, "Help file " + Application.StartupPath + @"\DesktopDP.chm is missing!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void onlineHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start with a web address opens it in the system's default handler.
            System.Diagnostics.Process.Start("http://www.renveza.example/desktopdp/index.htm");
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form2 about = new Form2();
            about.ShowDialog();
        }

        private void editMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CustomToolForm customFilesForm = new CustomToolForm();
            // Shown modeless with this form as owner.
            customFilesForm.Show(this);
        }

        private void commandWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CommandWindowForm cWindowForm = new CommandWindowForm(this);
            cWindowForm.Show();
        }

        /// <summary>
        /// The first two submenu items, Edit Menu and Command Window, are kept. Everything after
        /// them, the old separator and script items, is removed with its Click handler detached.
        /// Then one separator and one item per script are added. For example, three scripts give 2
        /// + 1 + 3 = 6 items.
        /// </summary>
        internal void RefreshCustomToolsToolStripMenuItem()
        {
            while (CustomToolsToolStripMenuItem.DropDownItems.Count > 2)
            {
                CustomToolsToolStripMenuItem.DropDownItems[2].Click -= new EventHandler(this.menu_Script_Execute_Click);
                CustomToolsToolStripMenuItem.DropDownItems.Remove(CustomToolsToolStripMenuItem.DropDownItems[2]);
            }

            CustomToolsToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());

            foreach (Script s in CustomToolsXml.Instance.CustomToolsEntry)
            {
                ToolStripMenuItem m = new ToolStripMenuItem();
                m.Text = s.title;
                m.Click += new EventHandler(this.menu_Script_Execute_Click);
                CustomToolsToolStripMenuItem.DropDownItems.Add(m);
            }
        }

        private void menu_Script_Execute_Click(object sender, EventArgs e)
        {
            string menuTitle = (sender as ToolStripMenuItem).Text;
            // The script is found by the clicked item's text, which was set from the script's
            // title.
            string scriptText = CustomToolsXml.Instance.GetScript(menuTitle);
            try{
                ConsoleInterpreter con = new ConsoleInterpreter(this);
                con.Execute(scriptText);
                ToolTaskContext context = new ToolTaskContext();
                context.Table = CurrentTabPage.Table;
                // The interpreter has run the script text; its batch executor is then prepared
                // against the current page's table and run in the background like any other tool
                // task.
                con.JSBatchTaskExecutor.Prepare(context);
                this.runBackgroundTask(con.JSBatchTaskExecutor);
            }
            catch (Exception exc)
            {
                // Any failure from the lookup, the script or the preparation clears the output
                // pane, puts the message in the error pane and switches to the Errors tab.
                this.richTextBoxOutput.Clear();
                this.richTextBoxError.Text = exc.Message;
                this.tabResult.SelectedIndex = 1;
            }
        }

        private void renveZaWebsiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.renveza.example");
        }

        private void renveZaServicesLoginToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.renveza.example/dotnetserviceapp/customerlogin.aspx");
        }

        private void liveHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://livechat.boldchat.com/aid/YOUR_ACCOUNT_ID/bc.chat");
        }

        private void dataGridView1_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The table deletes the row first. The grid's row count is then re-read from the
            // table, since the virtual grid holds no rows of its own.
            // The row the grid leaves as it shrinks is gone from the table, so it is not validated.
            CurrentTabPage.Table.DeleteRow(e.Row.Index);
            dataGridView1.RowValidated -= dataGridView1_RowValidated;
            dataGridView1.RowCount = CurrentTabPage.Table.RowCount;
            dataGridView1.RowValidated += dataGridView1_RowValidated;
            // Refresh makes the grid ask CellValueNeeded again, so rows below the deleted one show
            // their shifted values.
            dataGridView1.Refresh();
            this.updateStatusBar();
        }

        private void dataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Indices pass straight to the table. A user reordering columns changes only
            // DisplayIndex, so ColumnIndex still matches the DataColumn order used to build the
            // columns.
            e.Value = this.CurrentTabPage.Table.RetrieveElement(e.RowIndex, e.ColumnIndex);
        }

        private void dataGridView1_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                // The edited value goes to the table as soon as the cell is committed.
                // RowValidated later writes the whole row.
                CurrentTabPage.Table.UpdateField(e.RowIndex, e.ColumnIndex, e.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // When the table rejects the value, the message is shown and the cell's editing
                // control is initialized again with the rejected value.
                dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].InitializeEditingControl(e.RowIndex, e.Value, dataGridView1.DefaultCellStyle);
            }
        }

        private void insertNewRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form insertForm = new InsertNewRowForm(CurrentTabPage.Table);
            DialogResult result = insertForm.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // The table has taken the new row, so the grid grows by one and the added row is
                // fetched through CellValueNeeded. The context menu and the Edit menu both use
                // this handler.
                dataGridView1.RowCount++;
                this.updateStatusBar();
            }
        }

        /// <summary>
        /// Editing is allowed only when the table needs no primary key or has one, and no task is
        /// running on it. Every other case cancels the edit.
        /// </summary>
        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!CurrentTabPage.Table.NeedPrimaryKey || CurrentTabPage.Table.HasPrimaryKeys())
            {
                if (CurrentTabPage.Table.TableStatus != TableStatus.Busy)
                {
                    e.Cancel = false;
                    return;
                }
            }
            e.Cancel = true;
        }

        /// <summary>
        /// Toggles the order per column: None or Descending gives Ascending, and Ascending gives
        /// Descending. For example, clicks on one header go ascending, descending, ascending.
        /// Columns use Programmatic sort mode, so the glyph appears only because it is set here.
        /// </summary>
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            SortOrder sortOrder = SortOrder.None;
            if (dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.None || dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending)
            {
                sortOrder = SortOrder.Ascending;
            }
            else
            {
                sortOrder = SortOrder.Descending;
            }

            foreach(DataGridViewColumn col in dataGridView1.Columns)
            {
                col.HeaderCell.SortGlyphDirection = SortOrder.None; // set all of the columns in the grid to sort direction of none, the column we clicked on will be reset below
            }
            dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = sortOrder;

            // The table itself is sorted, and Refresh then pulls every shown value again in the
            // new order.
            CurrentTabPage.Table.Sort(e.ColumnIndex, (sortOrder == SortOrder.Ascending));
            dataGridView1.Refresh();
        }

        private void editToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // Insert is offered for any page that is not busy. Delete also follows the primary key
            // rule.
            if (CurrentTabPage != null && CurrentTabPage.Table.TableStatus != TableStatus.Busy)
            {
                editInsertNewRowToolStripMenuItem.Enabled = true;
                // Delete also needs at least one row, as on the context menu.
                editDeleteRowToolStripMenuItem.Enabled = CurrentTabPage.Table.RowCount != 0 && (!CurrentTabPage.Table.NeedPrimaryKey || CurrentTabPage.Table.HasPrimaryKeys());
            }
            else
            {
                editInsertNewRowToolStripMenuItem.Enabled = false;
                editDeleteRowToolStripMenuItem.Enabled = false;
            }
        }

        private void toolStripButtonStop_Click(object sender, EventArgs e)
        {
            // Stops the task stored on the current page. refreshTaskResults enables this button
            // only while that page's table is busy.
            CurrentTabPage.LastTaskResult.Stop();
            toolStripButtonStop.Enabled = false; //this is temporary; this button will be reenabled if the task is still running the next time refreshTaskResults() is called
        }

        /// <summary>
        /// The tab control is owner-drawn, so each tab is painted here with the page's BackColor
        /// for its outline and its ForeColor and Font for the text. refreshTaskResults sets the
        /// color and font; the page's font belongs to the page and is not disposed here.
        /// </summary>
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen tabPaint = new Pen(tabControl1.TabPages[e.Index].BackColor);
            Font tabFont = tabControl1.TabPages[e.Index].Font;
            SolidBrush tabBrush = new SolidBrush(tabControl1.TabPages[e.Index].ForeColor);

            g.DrawRectangle(tabPaint, tabControl1.GetTabRect(e.Index));

            g.DrawString(tabControl1.TabPages[e.Index].Text, tabFont, tabBrush, tabControl1.GetTabRect(e.Index));
            tabPaint.Dispose();
            tabBrush.Dispose();
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            this.updateStatusBar();
        }

        /// <summary>
        /// For example, a table of 120 rows with the first selected cell in row index 4 shows "120
        /// Rows Record 5". With no page the label is emptied.
        /// </summary>
        private void updateStatusBar()
        {
            if (CurrentTabPage == null)
                recordsCountStatusLabel.Text = string.Empty;
            else
            {
                recordsCountStatusLabel.Text = CurrentTabPage.Table.RowCount + " Rows";
                if (dataGridView1.SelectedCells.Count  > 0)
                    recordsCountStatusLabel.Text += " Record " + Convert.ToString(dataGridView1.SelectedCells[0].RowIndex + 1);
            }
        }

        private void dataManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item and the toolbar button both route to toolStripBtnDataManager_Click, so
            // both use the same "dm" job file setup.
            this.toolStripBtnDataManager_Click(sender, e);
        }

        private void toolStripBtnDataManager_Click_1(object sender, EventArgs e)
        {
            this.toolStripBtnDataManager_Click(sender, e);
        }
    }
}
