namespace DbViewer.Forms
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("DBF Files", 1, 1);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Data Sources", new System.Windows.Forms.TreeNode[] { treeNode2 });
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.fromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editInsertNewRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editDeleteRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createJobFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataCassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.farwToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mfreqToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mfreq2JfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linedumpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dbf2DelimToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DAAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dBF2FixToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.CustomToolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commandWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlineHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renveZaWebsiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renveZaServicesLoginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.liveHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.recordsCountStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.treeImagesList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertNewRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteRowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeTabBtn = new System.Windows.Forms.Button();
            this.tabResult = new System.Windows.Forms.TabControl();
            this.tabPageOutput = new System.Windows.Forms.TabPage();
            this.richTextBoxOutput = new System.Windows.Forms.RichTextBox();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnEditOutput = new System.Windows.Forms.ToolStripButton();
            this.tabPageError = new System.Windows.Forms.TabPage();
            this.richTextBoxError = new System.Windows.Forms.RichTextBox();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.toolStripBtnEditError = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtnFileInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDataManager = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDataCass = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnFarW = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnFD = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnFDJF = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnLineDump = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDBF2Delim = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnLabels = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDAA = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDBF2Fix = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.createJobFilesBtn = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.tabResult.SuspendLayout();
            this.tabPageOutput.SuspendLayout();
            this.toolStrip4.SuspendLayout();
            this.tabPageError.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(948, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripMenuItem1,
            this.closeToolStripMenuItem,
            this.closeAllToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromToolStripMenuItem});
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(176, 22);
            this.toolStripMenuItem2.Text = "Import";
            // 
            // fromToolStripMenuItem
            // 
            this.fromToolStripMenuItem.Name = "fromToolStripMenuItem";
            this.fromToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.fromToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.fromToolStripMenuItem.Text = " From ASCII...";
            this.fromToolStripMenuItem.Click += new System.EventHandler(this.fromToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 22);
            this.toolStripMenuItem1.Text = "Text Editor";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeTabBtn_Click);
            // 
            // closeAllToolStripMenuItem
            // 
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.closeAllToolStripMenuItem.Text = "Close All";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.closeAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editInsertNewRowToolStripMenuItem,
            this.editDeleteRowToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editToolStripMenuItem.Text = "Edit";
            this.editToolStripMenuItem.DropDownOpened += new System.EventHandler(this.editToolStripMenuItem_DropDownOpened);
            // 
            // editInsertNewRowToolStripMenuItem
            // 
            this.editInsertNewRowToolStripMenuItem.Name = "editInsertNewRowToolStripMenuItem";
            this.editInsertNewRowToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.editInsertNewRowToolStripMenuItem.Text = "Insert new row";
            this.editInsertNewRowToolStripMenuItem.Click += new System.EventHandler(this.insertNewRowToolStripMenuItem_Click);
            // 
            // editDeleteRowToolStripMenuItem
            // 
            this.editDeleteRowToolStripMenuItem.Name = "editDeleteRowToolStripMenuItem";
            this.editDeleteRowToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.editDeleteRowToolStripMenuItem.Text = "Delete row";
            this.editDeleteRowToolStripMenuItem.Click += new System.EventHandler(this.deleteRowMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Enabled = false;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createJobFilesToolStripMenuItem,
            this.fileInfoToolStripMenuItem,
            this.dataManagerToolStripMenuItem,
            this.dataCassToolStripMenuItem,
            this.farwToolStripMenuItem,
            this.mfreqToolStripMenuItem,
            this.mfreq2JfToolStripMenuItem,
            this.linedumpToolStripMenuItem,
            this.dbf2DelimToolStripMenuItem,
            this.labelsToolStripMenuItem,
            this.DAAToolStripMenuItem,
            this.dBF2FixToolStripMenuItem,
            this.toolStripMenuItemSeparator,
            this.CustomToolsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            this.toolsToolStripMenuItem.DropDownOpened += new System.EventHandler(this.toolsToolStripMenuItem_DropDownOpened);
            // 
            // createJobFilesToolStripMenuItem
            // 
            this.createJobFilesToolStripMenuItem.Name = "createJobFilesToolStripMenuItem";
            this.createJobFilesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D1)));
            this.createJobFilesToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.createJobFilesToolStripMenuItem.Text = "Create Job Files";
            this.createJobFilesToolStripMenuItem.Click += new System.EventHandler(this.createJobFilesToolStripMenuItem_Click);
            // 
            // fileInfoToolStripMenuItem
            // 
            this.fileInfoToolStripMenuItem.Name = "fileInfoToolStripMenuItem";
            this.fileInfoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D2)));
            this.fileInfoToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.fileInfoToolStripMenuItem.Text = "FileInfo";
            this.fileInfoToolStripMenuItem.Click += new System.EventHandler(this.fileInfoToolStripMenuItem_Click);
            // 
            // dataManagerToolStripMenuItem
            // 
            this.dataManagerToolStripMenuItem.Name = "dataManagerToolStripMenuItem";
            this.dataManagerToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D3)));
            this.dataManagerToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.dataManagerToolStripMenuItem.Text = "DataManager";
            this.dataManagerToolStripMenuItem.Click += new System.EventHandler(this.dataManagerToolStripMenuItem_Click);
            // 
            // dataCassToolStripMenuItem
            // 
            this.dataCassToolStripMenuItem.Name = "dataCassToolStripMenuItem";
            this.dataCassToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D4)));
            this.dataCassToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.dataCassToolStripMenuItem.Text = "DataCass(Coming Soon)";
            // 
            // farwToolStripMenuItem
            // 
            this.farwToolStripMenuItem.Name = "farwToolStripMenuItem";
            this.farwToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D5)));
            this.farwToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.farwToolStripMenuItem.Text = "FARW(Coming Soon)";
            // 
            // mfreqToolStripMenuItem
            // 
            this.mfreqToolStripMenuItem.Name = "mfreqToolStripMenuItem";
            this.mfreqToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D6)));
            this.mfreqToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.mfreqToolStripMenuItem.Text = "Frequency Distribution";
            this.mfreqToolStripMenuItem.Click += new System.EventHandler(this.mfreqToolStripMenuItem_Click);
            // 
            // mfreq2JfToolStripMenuItem
            // 
            this.mfreq2JfToolStripMenuItem.Name = "mfreq2JfToolStripMenuItem";
            this.mfreq2JfToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D7)));
            this.mfreq2JfToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.mfreq2JfToolStripMenuItem.Text = "Frequency Distribution Jobfile";
            this.mfreq2JfToolStripMenuItem.Click += new System.EventHandler(this.mfreq2JfToolStripMenuItem_Click);
            // 
            // linedumpToolStripMenuItem
            // 
            this.linedumpToolStripMenuItem.Name = "linedumpToolStripMenuItem";
            this.linedumpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D0)));
            this.linedumpToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.linedumpToolStripMenuItem.Text = "Filedump";
            this.linedumpToolStripMenuItem.Click += new System.EventHandler(this.linedumpToolStripMenuItem_Click);
            // 
            // dbf2DelimToolStripMenuItem
            // 
            this.dbf2DelimToolStripMenuItem.Name = "dbf2DelimToolStripMenuItem";
            this.dbf2DelimToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D)));
            this.dbf2DelimToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.dbf2DelimToolStripMenuItem.Text = "DBF2Delim Jobfile";
            this.dbf2DelimToolStripMenuItem.Click += new System.EventHandler(this.dbf2DelimToolStripMenuItem_Click);
            // 
            // labelsToolStripMenuItem
            // 
            this.labelsToolStripMenuItem.Name = "labelsToolStripMenuItem";
            this.labelsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.L)));
            this.labelsToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.labelsToolStripMenuItem.Text = "Labels";
            // 
            // DAAToolStripMenuItem
            // 
            this.DAAToolStripMenuItem.Name = "DAAToolStripMenuItem";
            this.DAAToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.A)));
            this.DAAToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.DAAToolStripMenuItem.Text = "Data Asset Analysis Jobfile";
            this.DAAToolStripMenuItem.Click += new System.EventHandler(this.DAAToolStripMenuItem_Click);
            // 
            // dBF2FixToolStripMenuItem
            // 
            this.dBF2FixToolStripMenuItem.Name = "dBF2FixToolStripMenuItem";
            this.dBF2FixToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.X)));
            this.dBF2FixToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.dBF2FixToolStripMenuItem.Text = "DBF2Fix Jobfile";
            this.dBF2FixToolStripMenuItem.Click += new System.EventHandler(this.dBF2FixToolStripMenuItem_Click);
            // 
            // toolStripMenuItemSeparator
            // 
            this.toolStripMenuItemSeparator.Name = "toolStripMenuItemSeparator";
            this.toolStripMenuItemSeparator.Size = new System.Drawing.Size(292, 6);
            // 
            // CustomToolsToolStripMenuItem
            // 
            this.CustomToolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editMenuToolStripMenuItem,
            this.commandWindowToolStripMenuItem});
            this.CustomToolsToolStripMenuItem.Name = "CustomToolsToolStripMenuItem";
            this.CustomToolsToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
            this.CustomToolsToolStripMenuItem.Text = "Custom Tools";
            // 
            // editMenuToolStripMenuItem
            // 
            this.editMenuToolStripMenuItem.Name = "editMenuToolStripMenuItem";
            this.editMenuToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.editMenuToolStripMenuItem.Text = "Edit Menu";
            this.editMenuToolStripMenuItem.Click += new System.EventHandler(this.editMenuToolStripMenuItem_Click);
            // 
            // commandWindowToolStripMenuItem
            // 
            this.commandWindowToolStripMenuItem.Name = "commandWindowToolStripMenuItem";
            this.commandWindowToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.commandWindowToolStripMenuItem.Text = "Command Window";
            this.commandWindowToolStripMenuItem.Click += new System.EventHandler(this.commandWindowToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Enabled = false;
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpTopicsToolStripMenuItem,
            this.onlineHelpToolStripMenuItem,
            this.renveZaWebsiteToolStripMenuItem,
            this.renveZaServicesLoginToolStripMenuItem,
            this.liveHelpToolStripMenuItem,
            this.toolStripSeparator2,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // helpTopicsToolStripMenuItem
            // 
            this.helpTopicsToolStripMenuItem.Name = "helpTopicsToolStripMenuItem";
            this.helpTopicsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.helpTopicsToolStripMenuItem.Text = "Help Topics";
            this.helpTopicsToolStripMenuItem.Click += new System.EventHandler(this.helpTopicsToolStripMenuItem_Click);
            // 
            // onlineHelpToolStripMenuItem
            // 
            this.onlineHelpToolStripMenuItem.Name = "onlineHelpToolStripMenuItem";
            this.onlineHelpToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.onlineHelpToolStripMenuItem.Text = "Online Help";
            this.onlineHelpToolStripMenuItem.Click += new System.EventHandler(this.onlineHelpToolStripMenuItem_Click);
            // 
            // renveZaWebsiteToolStripMenuItem
            // 
            this.renveZaWebsiteToolStripMenuItem.Name = "renveZaWebsiteToolStripMenuItem";
            this.renveZaWebsiteToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.renveZaWebsiteToolStripMenuItem.Text = "RenveZa Website";
            this.renveZaWebsiteToolStripMenuItem.Click += new System.EventHandler(this.renveZaWebsiteToolStripMenuItem_Click);
            // 
            // renveZaServicesLoginToolStripMenuItem
            // 
            this.renveZaServicesLoginToolStripMenuItem.Name = "renveZaServicesLoginToolStripMenuItem";
            this.renveZaServicesLoginToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.renveZaServicesLoginToolStripMenuItem.Text = "RenveZa Services Login";
            this.renveZaServicesLoginToolStripMenuItem.Click += new System.EventHandler(this.renveZaServicesLoginToolStripMenuItem_Click);
            // 
            // liveHelpToolStripMenuItem
            // 
            this.liveHelpToolStripMenuItem.Name = "liveHelpToolStripMenuItem";
            this.liveHelpToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.liveHelpToolStripMenuItem.Text = "Live Help";
            this.liveHelpToolStripMenuItem.Click += new System.EventHandler(this.liveHelpToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(201, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.aboutToolStripMenuItem.Text = "About DesktopDP";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recordsCountStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 634);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(948, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // recordsCountStatusLabel
            // 
            this.recordsCountStatusLabel.Name = "recordsCountStatusLabel";
            this.recordsCountStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // treeView1
            // 
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.treeImagesList;
            this.treeView1.Location = new System.Drawing.Point(0, 52);
            this.treeView1.Name = "treeView1";
            treeNode2.Checked = true;
            treeNode2.ImageIndex = 1;
            treeNode2.Name = "DBFFilesNode";
            treeNode2.SelectedImageIndex = 1;
            treeNode2.Text = "DBF Files";
            treeNode3.Name = "RootNode";
            treeNode3.Text = "Data Sources";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3});
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(157, 383);
            this.treeView1.TabIndex = 4;
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            // 
            // treeImagesList
            // 
            this.treeImagesList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImagesList.ImageStream")));
            this.treeImagesList.TransparentColor = System.Drawing.Color.Transparent;
            this.treeImagesList.Images.SetKeyName(0, "main.ico");
            this.treeImagesList.Images.SetKeyName(1, "dbf.ico");
            this.treeImagesList.Images.SetKeyName(2, "database.ico");
            this.treeImagesList.Images.SetKeyName(3, "table.bmp");
            // 
            // tabControl1
            // 
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tabControl1.Location = new System.Drawing.Point(163, 52);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(743, 23);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.Visible = false;
            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
            this.tabControl1.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.tabControl1_ControlRemoved);
            this.tabControl1.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.tabControl1_ControlAdded);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView1.Location = new System.Drawing.Point(163, 75);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.Size = new System.Drawing.Size(769, 360);
            this.dataGridView1.TabIndex = 5;
            this.dataGridView1.VirtualMode = true;
            this.dataGridView1.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView1_UserDeletingRow);
            this.dataGridView1.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView1_CellValueNeeded);
            this.dataGridView1.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dataGridView1_CellContextMenuStripNeeded);
            this.dataGridView1.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowValidated);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView1_CellValuePushed);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertNewRowToolStripMenuItem,
            this.deleteRowMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(159, 48);
            // 
            // insertNewRowToolStripMenuItem
            // 
            this.insertNewRowToolStripMenuItem.Name = "insertNewRowToolStripMenuItem";
            this.insertNewRowToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.insertNewRowToolStripMenuItem.Text = "Insert new row";
            this.insertNewRowToolStripMenuItem.Click += new System.EventHandler(this.insertNewRowToolStripMenuItem_Click);
            // 
            // deleteRowMenuItem
            // 
            this.deleteRowMenuItem.Name = "deleteRowMenuItem";
            this.deleteRowMenuItem.Size = new System.Drawing.Size(158, 22);
            this.deleteRowMenuItem.Text = "Delete row";
            this.deleteRowMenuItem.Click += new System.EventHandler(this.deleteRowMenuItem_Click);
            // 
            // closeTabBtn
            // 
            this.closeTabBtn.FlatAppearance.BorderSize = 0;
            this.closeTabBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.closeTabBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.closeTabBtn.Location = new System.Drawing.Point(912, 54);
            this.closeTabBtn.Name = "closeTabBtn";
            this.closeTabBtn.Size = new System.Drawing.Size(20, 20);
            this.closeTabBtn.TabIndex = 6;
            this.closeTabBtn.Text = "X";
            this.closeTabBtn.UseVisualStyleBackColor = true;
            this.closeTabBtn.Visible = false;
            this.closeTabBtn.Click += new System.EventHandler(this.closeTabBtn_Click);
            // 
            // tabResult
            // 
            this.tabResult.Controls.Add(this.tabPageOutput);
            this.tabResult.Controls.Add(this.tabPageError);
            this.tabResult.Location = new System.Drawing.Point(0, 452);
            this.tabResult.Name = "tabResult";
            this.tabResult.SelectedIndex = 0;
            this.tabResult.ShowToolTips = true;
            this.tabResult.Size = new System.Drawing.Size(948, 179);
            this.tabResult.TabIndex = 7;
            // 
            // tabPageOutput
            // 
            this.tabPageOutput.Controls.Add(this.richTextBoxOutput);
            this.tabPageOutput.Controls.Add(this.toolStrip4);
            this.tabPageOutput.Location = new System.Drawing.Point(4, 22);
            this.tabPageOutput.Name = "tabPageOutput";
            this.tabPageOutput.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOutput.Size = new System.Drawing.Size(940, 153);
            this.tabPageOutput.TabIndex = 0;
            this.tabPageOutput.Text = "Output";
            this.tabPageOutput.UseVisualStyleBackColor = true;
            // 
            // richTextBoxOutput
            // 
            this.richTextBoxOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxOutput.Location = new System.Drawing.Point(3, 26);
            this.richTextBoxOutput.Name = "richTextBoxOutput";
            this.richTextBoxOutput.Size = new System.Drawing.Size(934, 124);
            this.richTextBoxOutput.TabIndex = 3;
            this.richTextBoxOutput.Text = "";
            // 
            // toolStrip4
            // 
            this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonStop,
            this.toolStripBtnEditOutput});
            this.toolStrip4.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip4.Location = new System.Drawing.Point(3, 3);
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStrip4.Size = new System.Drawing.Size(934, 23);
            this.toolStrip4.TabIndex = 2;
            this.toolStrip4.Text = "Edit";
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStop.Enabled = false;
            this.toolStripButtonStop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStop.Image")));
            this.toolStripButtonStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonStop.ToolTipText = "Stop exucute";
            this.toolStripButtonStop.Click += new System.EventHandler(this.toolStripButtonStop_Click);
            // 
            // toolStripBtnEditOutput
            // 
            this.toolStripBtnEditOutput.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripBtnEditOutput.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnEditOutput.Enabled = false;
            this.toolStripBtnEditOutput.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnEditOutput.Image")));
            this.toolStripBtnEditOutput.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnEditOutput.Name = "toolStripBtnEditOutput";
            this.toolStripBtnEditOutput.Size = new System.Drawing.Size(23, 20);
            this.toolStripBtnEditOutput.Text = "Edit";
            this.toolStripBtnEditOutput.Click += new System.EventHandler(this.toolStripBtnEditOutput_Click);
            // 
            // tabPageError
            // 
            this.tabPageError.Controls.Add(this.richTextBoxError);
            this.tabPageError.Controls.Add(this.toolStrip3);
            this.tabPageError.Location = new System.Drawing.Point(4, 22);
            this.tabPageError.Name = "tabPageError";
            this.tabPageError.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageError.Size = new System.Drawing.Size(940, 153);
            this.tabPageError.TabIndex = 1;
            this.tabPageError.Text = "Errors";
            this.tabPageError.UseVisualStyleBackColor = true;
            // 
            // richTextBoxError
            // 
            this.richTextBoxError.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxError.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.richTextBoxError.Location = new System.Drawing.Point(3, 26);
            this.richTextBoxError.Name = "richTextBoxError";
            this.richTextBoxError.ReadOnly = true;
            this.richTextBoxError.Size = new System.Drawing.Size(934, 124);
            this.richTextBoxError.TabIndex = 4;
            this.richTextBoxError.Text = "";
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnEditError});
            this.toolStrip3.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip3.Location = new System.Drawing.Point(3, 3);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStrip3.Size = new System.Drawing.Size(934, 23);
            this.toolStrip3.TabIndex = 2;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // toolStripBtnEditError
            // 
            this.toolStripBtnEditError.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripBtnEditError.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnEditError.Enabled = false;
            this.toolStripBtnEditError.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnEditError.Image")));
            this.toolStripBtnEditError.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnEditError.Name = "toolStripBtnEditError";
            this.toolStripBtnEditError.Size = new System.Drawing.Size(23, 20);
            this.toolStripBtnEditError.Text = "Edit";
            this.toolStripBtnEditError.Click += new System.EventHandler(this.toolStripBtnEditError_Click);
            // 
            // toolStripBtnOpen
            // 
            this.toolStripBtnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnOpen.Image")));
            this.toolStripBtnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnOpen.Name = "toolStripBtnOpen";
            this.toolStripBtnOpen.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnOpen.Text = "Open";
            this.toolStripBtnOpen.Click += new System.EventHandler(this.toolStripBtnOpen_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripBtnFileInfo
            // 
            this.toolStripBtnFileInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnFileInfo.Enabled = false;
            this.toolStripBtnFileInfo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnFileInfo.Image")));
            this.toolStripBtnFileInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnFileInfo.Name = "toolStripBtnFileInfo";
            this.toolStripBtnFileInfo.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnFileInfo.Text = "FileInfo";
            this.toolStripBtnFileInfo.Click += new System.EventHandler(this.toolStripBtnFileInfo_Click);
            // 
            // toolStripBtnDataManager
            // 
            this.toolStripBtnDataManager.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnDataManager.Enabled = false;
            this.toolStripBtnDataManager.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnDataManager.Image")));
            this.toolStripBtnDataManager.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnDataManager.Name = "toolStripBtnDataManager";
            this.toolStripBtnDataManager.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnDataManager.Text = "Data Manager";
            this.toolStripBtnDataManager.Click += new System.EventHandler(this.toolStripBtnDataManager_Click_1);
            // 
            // toolStripBtnDataCass
            // 
            this.toolStripBtnDataCass.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnDataCass.Enabled = false;
            this.toolStripBtnDataCass.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnDataCass.Image")));
            this.toolStripBtnDataCass.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnDataCass.Name = "toolStripBtnDataCass";
            this.toolStripBtnDataCass.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnDataCass.Text = "DataCass";
            // 
            // toolStripBtnFarW
            // 
            this.toolStripBtnFarW.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnFarW.Enabled = false;
            this.toolStripBtnFarW.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnFarW.Image")));
            this.toolStripBtnFarW.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnFarW.Name = "toolStripBtnFarW";
            this.toolStripBtnFarW.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnFarW.Text = "FarW";
            // 
            // toolStripBtnFD
            // 
            this.toolStripBtnFD.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnFD.Enabled = false;
            this.toolStripBtnFD.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnFD.Image")));
            this.toolStripBtnFD.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnFD.Name = "toolStripBtnFD";
            this.toolStripBtnFD.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnFD.Text = "Frequency Distribution";
            this.toolStripBtnFD.Click += new System.EventHandler(this.toolStripBtnFD_Click);
            // 
            // toolStripBtnFDJF
            // 
            this.toolStripBtnFDJF.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnFDJF.Enabled = false;
            this.toolStripBtnFDJF.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnFDJF.Image")));
            this.toolStripBtnFDJF.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnFDJF.Name = "toolStripBtnFDJF";
            this.toolStripBtnFDJF.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnFDJF.Text = "Frequency Distribution Jobfile";
            this.toolStripBtnFDJF.Click += new System.EventHandler(this.toolStripBtnFDJF_Click);
            // 
            // toolStripBtnLineDump
            // 
            this.toolStripBtnLineDump.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnLineDump.Enabled = false;
            this.toolStripBtnLineDump.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnLineDump.Image")));
            this.toolStripBtnLineDump.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnLineDump.Name = "toolStripBtnLineDump";
            this.toolStripBtnLineDump.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnLineDump.Text = "Filedump";
            this.toolStripBtnLineDump.Click += new System.EventHandler(this.toolStripBtnHexdump_Click);
            // 
            // toolStripBtnDBF2Delim
            // 
            this.toolStripBtnDBF2Delim.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnDBF2Delim.Enabled = false;
            this.toolStripBtnDBF2Delim.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnDBF2Delim.Image")));
            this.toolStripBtnDBF2Delim.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnDBF2Delim.Name = "toolStripBtnDBF2Delim";
            this.toolStripBtnDBF2Delim.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnDBF2Delim.Text = "DBF2Delim Jobfile";
            this.toolStripBtnDBF2Delim.Click += new System.EventHandler(this.toolStripBtnDBF2Delim_Click);
            // 
            // toolStripBtnLabels
            // 
            this.toolStripBtnLabels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnLabels.Enabled = false;
            this.toolStripBtnLabels.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnLabels.Image")));
            this.toolStripBtnLabels.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnLabels.Name = "toolStripBtnLabels";
            this.toolStripBtnLabels.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnLabels.Text = "Labels";
            // 
            // toolStripBtnDAA
            // 
            this.toolStripBtnDAA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnDAA.Enabled = false;
            this.toolStripBtnDAA.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnDAA.Image")));
            this.toolStripBtnDAA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnDAA.Name = "toolStripBtnDAA";
            this.toolStripBtnDAA.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnDAA.Text = "Data Asset Analysis Jobfile";
            this.toolStripBtnDAA.Click += new System.EventHandler(this.toolStripBtnDAA_Click);
            // 
            // toolStripBtnDBF2Fix
            // 
            this.toolStripBtnDBF2Fix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnDBF2Fix.Enabled = false;
            this.toolStripBtnDBF2Fix.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtnDBF2Fix.Image")));
            this.toolStripBtnDBF2Fix.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnDBF2Fix.Name = "toolStripBtnDBF2Fix";
            this.toolStripBtnDBF2Fix.Size = new System.Drawing.Size(23, 22);
            this.toolStripBtnDBF2Fix.Text = "DBF2Fix Jobfile";
            this.toolStripBtnDBF2Fix.Click += new System.EventHandler(this.toolStripBtnDBF2Fix_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnOpen,
            this.toolStripSeparator3,
            this.createJobFilesBtn,
            this.toolStripBtnFileInfo,
            this.toolStripBtnDataManager,
            this.toolStripBtnDataCass,
            this.toolStripBtnFarW,
            this.toolStripBtnFD,
            this.toolStripBtnFDJF,
            this.toolStripBtnLineDump,
            this.toolStripBtnDBF2Delim,
            this.toolStripBtnLabels,
            this.toolStripBtnDAA,
            this.toolStripBtnDBF2Fix});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(948, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // createJobFilesBtn
            // 
            this.createJobFilesBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.createJobFilesBtn.Enabled = false;
            this.createJobFilesBtn.Image = ((System.Drawing.Image)(resources.GetObject("createJobFilesBtn.Image")));
            this.createJobFilesBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.createJobFilesBtn.Name = "createJobFilesBtn";
            this.createJobFilesBtn.Size = new System.Drawing.Size(23, 22);
            this.createJobFilesBtn.Text = "Create Job Files";
            this.createJobFilesBtn.Click += new System.EventHandler(this.createJobFilesBtn_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(948, 656);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabResult);
            this.Controls.Add(this.closeTabBtn);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Desktop DP";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabResult.ResumeLayout(false);
            this.tabPageOutput.ResumeLayout(false);
            this.tabPageOutput.PerformLayout();
            this.toolStrip4.ResumeLayout(false);
            this.toolStrip4.PerformLayout();
            this.tabPageError.ResumeLayout(false);
            this.tabPageError.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpTopicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deleteRowMenuItem;
        private System.Windows.Forms.ImageList treeImagesList;
        private System.Windows.Forms.ToolStripStatusLabel recordsCountStatusLabel;
        private System.Windows.Forms.Button closeTabBtn;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mfreq2JfToolStripMenuItem;
        private System.Windows.Forms.TabControl tabResult;
        private System.Windows.Forms.TabPage tabPageOutput;
        private System.Windows.Forms.TabPage tabPageError;
        private System.Windows.Forms.ToolStrip toolStrip4;
        private System.Windows.Forms.ToolStripButton toolStripBtnEditOutput;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripButton toolStripBtnEditError;
        private System.Windows.Forms.RichTextBox richTextBoxError;
        private System.Windows.Forms.ToolStripMenuItem fileInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataCassToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem farwToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mfreqToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linedumpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dbf2DelimToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem labelsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DAAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dBF2FixToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripBtnOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripBtnFileInfo;
        private System.Windows.Forms.ToolStripButton toolStripBtnDataManager;
        private System.Windows.Forms.ToolStripButton toolStripBtnDataCass;
        private System.Windows.Forms.ToolStripButton toolStripBtnFarW;
        private System.Windows.Forms.ToolStripButton toolStripBtnFD;
        private System.Windows.Forms.ToolStripButton toolStripBtnFDJF;
        private System.Windows.Forms.ToolStripButton toolStripBtnLineDump;
        private System.Windows.Forms.ToolStripButton toolStripBtnDBF2Delim;
        private System.Windows.Forms.ToolStripButton toolStripBtnLabels;
        private System.Windows.Forms.ToolStripButton toolStripBtnDAA;
        private System.Windows.Forms.ToolStripButton toolStripBtnDBF2Fix;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton createJobFilesBtn;
        private System.Windows.Forms.ToolStripMenuItem createJobFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem fromToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onlineHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CustomToolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItemSeparator;
        private System.Windows.Forms.ToolStripMenuItem editMenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem commandWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renveZaWebsiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renveZaServicesLoginToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem liveHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertNewRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editInsertNewRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editDeleteRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonStop;
        private System.Windows.Forms.RichTextBox richTextBoxOutput;

    }
}
