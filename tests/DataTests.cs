using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DBFHelper;
using DbViewer.DAL;
using DbViewer.Forms;
using MySql.Data.MySqlClient;
using Xunit;
using static DbViewer.Tests.TestUtil;

namespace DbViewer.Tests
{
    /// <summary>
    /// Jobs 3-9 (open, edit, insert, delete, sort, close a .dbf file and a MariaDB table) through
    /// Form1, then the rules of the data layer they rest on.
    /// </summary>
    [Collection("UI")]
    public class DataTests
    {
        #region helpers

        /// <summary>
        /// Describes a dBASE field by type letter, width and decimal places; the rules test reads
        /// Decimals back from the opened file.
        /// </summary>
        private static DataColumn Col(string name, char type, int length, int decimals)
        {
            DataColumn c = new DataColumn(name);
            c.ExtendedProperties["Type"] = type;
            c.ExtendedProperties["Length"] = length;
            c.ExtendedProperties["Decimals"] = decimals;
            return c;
        }

        /// <summary>NAME C(10), AMT N(8,2), OK L, WHEN D with the given rows.</summary>
        private static string MakeDbf(params object[][] rows)
        {
            string path = Path.Combine(TestUtil.TempDir(), "people.dbf");
            CDBFAPI.Create(path, new[] { Col("NAME", 'C', 10, 0), Col("AMT", 'N', 8, 2), Col("OK", 'L', 1, 0), Col("WHEN", 'D', 8, 0) });
            CDBFAPI api = new CDBFAPI(path);
            // InsertRow reports a refused row with false, so a row that does not fit its fields
            // fails here rather than in a later assert.
            foreach (object[] row in rows) Assert.True(api.InsertRow(row));
            api.Close();
            return path;
        }

        private static List<string> Names(string path)
        {
            // Reads the file itself, not the grid, so callers check what reached the disk.
            CDBFAPI api = new CDBFAPI(path);
            List<string> names = Enumerable.Range(0, api.RowCount).Select(i => (string)api.GetRowValues(i)[0]).ToList();
            api.Close();
            return names;
        }

        /// <summary>File > Open, fills the form as a user would and presses OK; returns the messages shown.</summary>
        private static List<string> Open(Form1 form, DbTypes type, params string[] fields)
        {
            Field<ToolStripMenuItem>(form, "openToolStripMenuItem").PerformClick();
            // Last picks the dialog the menu click just opened.
            OpenSourceForm open = Application.OpenForms.OfType<OpenSourceForm>().Last();
            Func<string, Control> find = n => open.Controls.Find(n, true)[0];
            ((ComboBox)find("comboType")).SelectedValue = type;
            // The fields come in this order: one path for file sources, or host, database, user
            // and password for servers.
            string[] names = type == DbTypes.DBF || type == DbTypes.Access ? new[] { "textFile" } : new[] { "textHost", "textDatabase", "textUser", "textPassword" };
            for (int i = 0; i < names.Length; i++) find(names[i]).Text = fields[i];
            // An empty result means no message box appeared.
            return TestUtil.AutoAnswer(DialogResult.OK, () => ((Button)find("btnOk")).PerformClick());
        }

        private static TreeView Tree(Form1 form)
        {
            return Field<TreeView>(form, "treeView1");
        }

        private static void DoubleClick(Form1 form, TreeNode node)
        {
            // The handler is called directly with a two-click left-button event, as a double-click
            // on the node raises it.
            Call(form, "treeView1_NodeMouseDoubleClick", Tree(form), new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
        }

        /// <summary>Types into a cell (the grid pushes the value) and, unless told not to, leaves the row.</summary>
        private static void EditCell(Form1 form, int row, int column, string text, bool leaveRow = true)
        {
            DataGridView grid = form.DataGridView;
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
            if (!leaveRow) return;
            // Moving to another row makes the grid commit the edited row. That row needs a
            // neighbour, so a one-row table needs leaveRow false.
            grid.CurrentCell = grid.Rows[row == 0 ? 1 : 0].Cells[0];
        }

        /// <summary>A left click on the column's header, through the grid's own mouse handling.</summary>
        private static void SortBy(Form1 form, int column)
        {
            // Row index -1 is the header; the click lands at its centre.
            System.Drawing.Rectangle header = form.DataGridView.GetCellDisplayRectangle(column, -1, false);
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, header.X + header.Width / 2, header.Y + header.Height / 2, 0);
            // The protected handlers are called in the order a real click raises them, since the
            // grid sorts from its own mouse handling.
            Call(form.DataGridView, "OnMouseDown", click);
            Call(form.DataGridView, "OnMouseUp", click);
            Call(form.DataGridView, "OnMouseClick", click);
        }

        private static List<string> Column(Form1 form, int column)
        {
            DataGridView grid = form.DataGridView;
            return Enumerable.Range(0, grid.RowCount).Select(r => Convert.ToString(grid.Rows[r].Cells[column].Value)).ToList();
        }

        /// <summary>Edit > Insert new row: fills the dialog's inputs in order and presses OK.</summary>
        private static void InsertRow(Form1 form, params object[] values)
        {
            // The dialog is modal, so PerformClick below does not return until it closes; the
            // timer ticks inside its message loop to fill and confirm it.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                InsertNewRowForm f = Application.OpenForms.OfType<InsertNewRowForm>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                // Controls at the odd positions are the inputs, in field order.
                Control[] inputs = f.Controls.Find("panelFields", true)[0].Controls.Cast<Control>().Where((c, i) => i % 2 == 1).ToArray();
                for (int i = 0; i < values.Length; i++)
                {
                    // A null leaves its input untouched, as for an auto-increment key. Any value
                    // that is not a bool, a date or null must be a string.
                    if (values[i] is bool) ((CheckBox)inputs[i]).Checked = (bool)values[i];
                    else if (values[i] is DateTime) ((DateTimePicker)inputs[i]).Value = (DateTime)values[i];
                    else if (values[i] != null) inputs[i].Text = (string)values[i];
                }
                ((Button)f.Controls.Find("buttonOk", true)[0]).PerformClick();
            };
            timer.Start();
            // Stopping the timer in finally keeps it from ticking into a later test if the dialog
            // never appeared.
            try { Field<ToolStripMenuItem>(form, "editInsertNewRowToolStripMenuItem").PerformClick(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        private static void DeleteCurrentRow(Form1 form, int row)
        {
            // Delete acts on the current row, so that row is selected first.
            form.DataGridView.CurrentCell = form.DataGridView.Rows[row].Cells[0];
            Field<ToolStripMenuItem>(form, "editDeleteRowToolStripMenuItem").PerformClick();
        }

        private static string Status(Form1 form)
        {
            return Field<ToolStripStatusLabel>(form, "recordsCountStatusLabel").Text;
        }

        private static string Env(string name, string fallback)
        {
            // Each setting falls back to a local default when its environment variable is unset.
            return Environment.GetEnvironmentVariable(name) ?? fallback;
        }

        private static Database MySqlDb()
        {
            Database db = new Database();
            db.DbType = DbTypes.MySQL;
            db.Host = Env("DBVIEWER_MYSQL_HOST", "localhost");
            db.DbName = Env("DBVIEWER_MYSQL_DB", "dbviewer_test");
            db.DbUser = Env("DBVIEWER_MYSQL_USER", "dbviewer");
            db.DbPass = Env("DBVIEWER_MYSQL_PASSWORD", "dbviewer");
            return db;
        }

        private static object MySqlRun(string sql)
        {
            // Each call opens a new connection. The batched statements run as one command and only
            // the first value of the first result set comes back, which is null for DDL and
            // inserts.
            using (MySqlConnection conn = new MySqlConnection(MySqlDb().ConnectionString))
            {
                conn.Open();
                return new MySqlCommand(sql, conn).ExecuteScalar();
            }
        }

        /// <summary>Opens the MariaDB data source from File > Open and the named table from the tree.</summary>
        private static List<string> OpenMySqlTable(Form1 form, string table)
        {
            Database db = MySqlDb();
            Open(form, DbTypes.MySQL, db.Host, db.DbName, db.DbUser, db.DbPass);
            // The source just added is the last child of the root node; double-clicking it loads
            // its tables.
            TreeNode source = Tree(form).Nodes[0].Nodes[Tree(form).Nodes[0].Nodes.Count - 1];
            DoubleClick(form, source);
            // Single fails the test if the table is missing or listed twice.
            TreeNode node = source.Nodes.Cast<TreeNode>().Single(n => n.Text == table);
            return TestUtil.AutoAnswer(DialogResult.OK, () => DoubleClick(form, node));
        }

        #endregion

        #region jobs 3-8: a .dbf file

        [Fact]
        public void OpenDbfShowsItsRows()
        {
            // Under a path longer than 80 characters.
            string path = MakeDbf(new object[] { "ann", 1.5m, true, new DateTime(2021, 3, 4) }, new object[] { "bob", 2m, false, null });
            // The added 60-character folder lengthens the path while the file name stays
            // people.dbf. The title, node and tab must show that name alone.
            string longPath = Path.Combine(Path.GetDirectoryName(path), new string('d', 60), "people.dbf");
            Directory.CreateDirectory(Path.GetDirectoryName(longPath));
            File.Move(path, longPath);
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Open(form, DbTypes.DBF, longPath);
                Assert.Equal("people.dbf", form.CurrentTabPage.Table.SqlTableName);
                Assert.Equal("people.dbf", Tree(form).Nodes[0].Nodes["DBFFilesNode"].Nodes[0].Text);
                Assert.Equal("people.dbf", form.CurrentTabPage.Text);
                Assert.Equal(new[] { "ann", "bob" }, Column(form, 0));
                Assert.Equal(1.5m, form.DataGridView.Rows[0].Cells[1].Value);
                // Only row 0 has a date; bob's is null.
                Assert.Equal(new DateTime(2021, 3, 4), form.DataGridView.Rows[0].Cells[3].Value);
                Assert.StartsWith("2 Rows", Status(form));
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void EditDbfCellWritesTheFile()
        {
            string path = MakeDbf(new object[] { "ann", 1m, true, null }, new object[] { "bob", 2m, false, null });
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Open(form, DbTypes.DBF, path);
                // Each edit leaves its row, which writes it, so the file reopened below already
                // holds both values.
                EditCell(form, 1, 0, "carl");
                EditCell(form, 0, 1, "7.25");
                CDBFAPI api = new CDBFAPI(path);
                Assert.Equal("carl", api.GetRowValues(1)[0]);
                Assert.Equal(7.25m, api.GetRowValues(0)[1]);
                api.Close();
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void InsertDbfRowAddsToTheFile()
        {
            string path = MakeDbf(new object[] { "ann", 1m, true, null });
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Open(form, DbTypes.DBF, path);
                // AMT goes in as text, as typed in the dialog, and the file then holds 4.5m.
                InsertRow(form, "zed", "4.5", true, new DateTime(2022, 5, 6));
                Assert.Equal(2, form.DataGridView.RowCount);
                Assert.Equal("zed", form.DataGridView.Rows[1].Cells[0].Value);
                CDBFAPI api = new CDBFAPI(path);
                Assert.Equal(new object[] { "zed", 4.5m, true, new DateTime(2022, 5, 6) }, api.GetRowValues(1));
                api.Close();
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void DeleteDbfRowRemovesItFromTheFile()
        {
            string path = MakeDbf(new object[] { "ann", 1m, true, null }, new object[] { "bob", 2m, false, null }, new object[] { "cy", 3m, false, null });
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Open(form, DbTypes.DBF, path);
                // Row 1 is bob. Below, index 1 is then cy and index 0 is ann, which leaves the
                // file empty.
                DeleteCurrentRow(form, 1);
                Assert.Equal(new[] { "ann", "cy" }, Column(form, 0));
                Assert.StartsWith("2 Rows", Status(form));
                Assert.Equal(new[] { "ann", "cy" }, Names(path));
                // The last row goes too, and with no row left the context menu offers no delete.
                DeleteCurrentRow(form, 1);
                Assert.Equal(new[] { "ann" }, Names(path));
                DeleteCurrentRow(form, 0);
                Assert.Empty(Names(path));
                // Row and column -1 stand for a click outside any cell.
                Call(form, "dataGridView1_CellContextMenuStripNeeded", form.DataGridView, new DataGridViewCellContextMenuStripNeededEventArgs(-1, -1));
                Assert.False(Field<ToolStripMenuItem>(form, "deleteRowMenuItem").Enabled);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SortDbfByHeaderClickAscendingThenDescending()
        {
            string path = MakeDbf(new object[] { "bob", 1m, true, null }, new object[] { "cy", 2m, false, null }, new object[] { "ann", 3m, false, null });
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Open(form, DbTypes.DBF, path);
                // ann, bob and cy are file records 2, 0 and 1. Two header clicks give ascending,
                // then descending order.
                SortBy(form, 0);
                Assert.Equal(new[] { "ann", "bob", "cy" }, Column(form, 0));
                SortBy(form, 0);
                Assert.Equal(new[] { "cy", "bob", "ann" }, Column(form, 0));
                // An edit in sorted order lands on the record shown.
                EditCell(form, 0, 1, "9");
                // Shown row 0 is now cy, which is file record 1, so the edit must land there and
                // not on record 0.
                Assert.Equal(9m, new CDBFAPI(path).GetRowValues(1)[1]);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void CloseTabAndCloseAllRemoveTabsAndNodes()
        {
            string first = MakeDbf(new object[] { "ann", 1m, true, null });
            string second = MakeDbf(new object[] { "bob", 2m, true, null });
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Open(form, DbTypes.DBF, first);
                Open(form, DbTypes.DBF, second);
                TabControl tabs = Field<TabControl>(form, "tabControl1");
                Assert.Equal(2, tabs.TabPages.Count);
                // An unsaved cell edit on a DBF table closes without asking.
                EditCell(form, 0, 0, "changed", false);
                // No would answer any question asked; the empty list proves none was.
                Assert.Empty(TestUtil.AutoAnswer(DialogResult.No, () => Field<ToolStripMenuItem>(form, "closeToolStripMenuItem").PerformClick()));
                Assert.Equal(1, tabs.TabPages.Count);
                Field<ToolStripMenuItem>(form, "closeAllToolStripMenuItem").PerformClick();
                Assert.Equal(0, tabs.TabPages.Count);
                Assert.Equal(0, Tree(form).Nodes[0].Nodes["DBFFilesNode"].Nodes.Count);
                // The files are released.
                File.Delete(first);
                File.Delete(second);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void ClosingTheFirstTabShowsTheOtherAndItsNodeOpensItAgainForEdits()
        {
            string first = MakeDbf(new object[] { "ann", 1m, true, null }, new object[] { "bob", 2m, true, null });
            string second = MakeDbf(new object[] { "cy", 3m, true, null });
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Open(form, DbTypes.DBF, first);
                Open(form, DbTypes.DBF, second);
                // The close button closes the selected tab, here the first file's.
                Field<TabControl>(form, "tabControl1").SelectedIndex = 0;
                Field<Button>(form, "closeTabBtn").PerformClick();
                Assert.Equal(new[] { "cy" }, Column(form, 0));
                // The first file's node is still first in the tree after its tab closed.
                DoubleClick(form, Tree(form).Nodes[0].Nodes["DBFFilesNode"].Nodes[0]);
                Assert.Equal(new[] { "ann", "bob" }, Column(form, 0));
                EditCell(form, 0, 0, "anne");
                Assert.Equal(new[] { "anne", "bob" }, Names(first));
            }
            finally { form.Dispose(); }
        }

        #endregion

        #region job 9: a MariaDB table

        [Fact]
        public void MySqlTableOpenEditInsertDeleteSortAndClose()
        {
            MySqlRun("DROP TABLE IF EXISTS dv_people; CREATE TABLE dv_people (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(20), amt DECIMAL(8,2));"
                + " INSERT INTO dv_people (name, amt) VALUES ('bob', 1.50), ('ann', 2.00), ('cy', 3.00);");
            Form1 form = TestUtil.NewMainForm();
            try
            {
                // An empty list means the table opened without a primary-key warning.
                Assert.Empty(OpenMySqlTable(form, "dv_people"));
                // Column 0 is the id. Names come in insert order, so bob has id 1, ann id 2 and cy
                // id 3.
                Assert.Equal(new[] { "bob", "ann", "cy" }, Column(form, 1));
                Assert.StartsWith("3 Rows", Status(form));

                // Row 1 is ann, id 2.
                EditCell(form, 1, 1, "anna");
                Assert.Equal("anna", MySqlRun("SELECT name FROM dv_people WHERE id = 2"));

                // The null skips the auto-increment id input.
                InsertRow(form, null, "dan", "4.25");
                Assert.Equal(4, form.DataGridView.RowCount);
                Assert.Equal(4.25m, MySqlRun("SELECT amt FROM dv_people WHERE name = 'dan'"));

                DeleteCurrentRow(form, 0);
                Assert.Equal(new[] { "anna", "cy", "dan" }, Column(form, 1));
                // COUNT(*) comes back as a long, hence 3L.
                Assert.Equal(3L, MySqlRun("SELECT COUNT(*) FROM dv_people"));

                SortBy(form, 1);
                // The names are already alphabetical, so the first click leaves the order
                // unchanged.
                Assert.Equal(new[] { "anna", "cy", "dan" }, Column(form, 1));
                SortBy(form, 1);
                Assert.Equal(new[] { "dan", "cy", "anna" }, Column(form, 1));

                // An edit not yet written marks the table changed, which File > Close asks about.
                EditCell(form, 0, 1, "dave", false);
                Assert.True(form.CurrentTabPage.Table.Changed);
                // Answered No, the unwritten "dave" is dropped, so dan stays in the table.
                TestUtil.AutoAnswer(DialogResult.No, () => Field<ToolStripMenuItem>(form, "closeToolStripMenuItem").PerformClick());
                Assert.Equal(0, Field<TabControl>(form, "tabControl1").TabPages.Count);
                Assert.Equal("dan", MySqlRun("SELECT name FROM dv_people WHERE amt = 4.25"));
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void FailedInsertAndDeleteLeaveTheTableUsable()
        {
            MySqlRun("DROP TABLE IF EXISTS dv_child; DROP TABLE IF EXISTS dv_parent; CREATE TABLE dv_parent (id INT PRIMARY KEY, name VARCHAR(5)) ENGINE=InnoDB;"
                + " CREATE TABLE dv_child (pid INT, FOREIGN KEY (pid) REFERENCES dv_parent (id)) ENGINE=InnoDB; INSERT INTO dv_parent VALUES (1, 'a'), (2, 'b'); INSERT INTO dv_child VALUES (1);");
            MySQLTable table = new MySQLTable(MySqlDb(), "dv_parent");
            // "too long" has 8 characters against VARCHAR(5), so it is expected to be refused. The
            // next insert shows the table still works.
            Assert.False(table.InsertRow(new object[] { 3, "too long" }).Status);
            Assert.True(table.InsertRow(new object[] { 3, "c" }).Status);
            // Row 0 is still referenced by dv_child.
            Assert.ThrowsAny<Exception>(() => table.DeleteRow(0));
            // Two rows plus the inserted one make three; the failed delete leaves all of them.
            Assert.Equal(3, table.RowCount);
        }

        [Fact]
        public void ClosingAChangedTableAnsweredYesWritesTheChange()
        {
            MySqlRun("DROP TABLE IF EXISTS dv_close; CREATE TABLE dv_close (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(20));"
                + " INSERT INTO dv_close (name) VALUES ('ann'), ('bob');");
            Form1 form = TestUtil.NewMainForm();
            try
            {
                OpenMySqlTable(form, "dv_close");
                EditCell(form, 1, 1, "bea", false);
                // The message is compared word for word with the one the form shows.
                Assert.Equal(new[] { "Data Changed: Table dv_close changed. Are you want to save changes?" },
                    TestUtil.AutoAnswer(DialogResult.Yes, () => Field<Button>(form, "closeTabBtn").PerformClick()));
                Assert.Equal("bea", MySqlRun("SELECT name FROM dv_close WHERE id = 2"));
            }
            finally { form.Dispose(); }
        }

        #endregion

        #region jobs 10 and 11: SQL Server and Access have no server or engine here

        /// <summary>Opens the data source from File > Open and double-clicks it; returns the messages shown.</summary>
        private static List<string> ConnectFails(DbTypes type, params string[] fields)
        {
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Assert.Empty(Open(form, type, fields));
                // Child 0 of the root is the DBF files node, so child 1 is the source just added.
                TreeNode source = Tree(form).Nodes[0].Nodes[1];
                List<string> seen = TestUtil.AutoAnswer(DialogResult.OK, () => DoubleClick(form, source));
                // A failed connection adds no table nodes under the source.
                Assert.Empty(source.Nodes);
                return seen;
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SqlServerSourceFailsWithItsMessage()
        {
            Assert.Contains(ConnectFails(DbTypes.MSSQL, "localhost", "master", "sa", "secret"), s => s.StartsWith("Connect Error!: Can't get tables."));
        }

        [Fact]
        public void AccessSourceIsRefused()
        {
            // The message must name Access as well, which tells this refusal apart from other
            // connection errors.
            Assert.Contains(ConnectFails(DbTypes.Access, Path.Combine(TestUtil.TempDir(), "data.mdb")), s => s.StartsWith("Connect Error!: Can't get tables.") && s.Contains("Access"));
        }

        #endregion

        #region job 9: primary keys

        [Fact]
        public void TableWithoutPrimaryKeyWarnsAndRefusesEdits()
        {
            MySqlRun("DROP TABLE IF EXISTS dv_nokey; CREATE TABLE dv_nokey (name VARCHAR(20)); INSERT INTO dv_nokey VALUES ('x');");
            Form1 form = TestUtil.NewMainForm();
            try
            {
                Assert.Contains(OpenMySqlTable(form, "dv_nokey"), s => s.Contains("Primary Key not found"));
                DataGridViewCellCancelEventArgs begin = new DataGridViewCellCancelEventArgs(0, 0);
                Call(form, "dataGridView1_CellBeginEdit", form.DataGridView, begin);
                // Cancel set by the handler shows that the edit was refused.
                Assert.True(begin.Cancel);
                Call(form, "editToolStripMenuItem_DropDownOpened", form, EventArgs.Empty);
                Assert.False(Field<ToolStripMenuItem>(form, "editDeleteRowToolStripMenuItem").Enabled);
            }
            finally { form.Dispose(); }
        }

        #endregion

        #region rules

        [Fact]
        public void DbfFieldTypesWidthsAndHeader()
        {
            // The three rows hold typed values, the text forms, and empty text in every field.
            string path = MakeDbf(new object[] { "ann", 12.5m, true, new DateTime(2020, 1, 2) },
                // The text forms the ASCII importer hands over.
                new object[] { "bob", "3.257", false, new DateTime(2019, 12, 31).ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) },
                new object[] { "", "", false, "" });
            CDBFAPI api = new CDBFAPI(path);
            Assert.Equal(new[] { typeof(string), typeof(decimal), typeof(bool), typeof(DateTime) }, api.Columns.Select(c => c.DataType));
            Assert.Equal(10, api.Columns[0].MaxLength);
            Assert.Equal(2, api.Columns[1].ExtendedProperties["Decimals"]);
            // A 32-byte file header, 32 bytes per field descriptor and one terminator byte: 32 +
            // 128 + 1 = 161.
            Assert.Equal(32 + 4 * 32 + 1, api.HeaderLength);
            // One deletion-flag byte, then the field widths 10 + 8 + 1 + 8, giving 28 bytes a
            // record.
            Assert.Equal(1 + 10 + 8 + 1 + 8, api.RecordLength);
            Assert.Equal(DateTime.Today, api.LastUpdate);
            // "3.257" rounds to 3.26 in an N(8,2) field, and the date text parses back to the
            // date.
            Assert.Equal(new object[] { "bob", 3.26m, false, new DateTime(2019, 12, 31) }, api.GetRowValues(1));
            // Empty text stays "" in a character field, becomes DBNull in numeric and date fields,
            // and false in a logical one.
            Assert.Equal(new object[] { "", DBNull.Value, false, DBNull.Value }, api.GetRowValues(2));
            // A value wider than its field is refused and nothing is written.
            Assert.False(api.InsertRow(new object[] { "x", 1234567.5m, false, null }));
            Assert.False(api.UpdateRow(0, new object[] { "x", "abc", false, null }));
            api.Close();

            byte[] bytes = File.ReadAllBytes(path);
            // Bytes 4 to 7 hold the record count.
            Assert.Equal(3, BitConverter.ToInt32(bytes, 4));
            // Byte 1 holds the year of the last update less 1900, so 2024 gives 124.
            Assert.Equal(DateTime.Today.Year - 1900, bytes[1]);
            // A space flags the record as not deleted. Text is padded right and numbers left, the
            // logical value is T and the date is yyyyMMdd.
            Assert.Equal(" " + "ann".PadRight(10) + "12.50".PadLeft(8) + "T20200102", Encoding.ASCII.GetString(bytes, api.HeaderLength, api.RecordLength));
            Assert.Equal(0x1A, bytes[bytes.Length - 1]);
            // After the 0x1A end byte the file is 161 + 3 × 28 + 1 = 246 bytes.
            Assert.Equal(api.HeaderLength + 3 * api.RecordLength + 1, bytes.Length);
        }

        [Fact]
        public void DeletedRecordsDoNotShowOrCount()
        {
            string path = MakeDbf(new object[] { "ann", 1m, true, null }, new object[] { "bob", 2m, true, null }, new object[] { "cy", 3m, true, null });
            DBFTable table = new DBFTable(path);
            // Deleting marks the record rather than removing it, so it stays first in the file
            // with a '*' flag.
            table.DeleteRow(0);
            Assert.Equal(2, table.RowCount);
            // Indexes skip the deleted record, so index 0 is bob.
            Assert.Equal("bob", table.RetrieveElement(0, 0));
            Assert.True(table.InsertRow(new object[] { "dan", 4m, true, null }).Status);
            table.Close();

            byte[] bytes = File.ReadAllBytes(path);
            CDBFAPI api = new CDBFAPI(path);
            Assert.Equal((byte)'*', bytes[api.HeaderLength]);
            // The header counts every record, the deleted one too, as dBASE does.
            Assert.Equal(4, BitConverter.ToInt32(bytes, 4));
            // RowCount leaves the deleted record out: the header says 4 while 3 are shown.
            Assert.Equal(3, api.RowCount);
            api.Close();
            Assert.Equal(new[] { "bob", "cy", "dan" }, Names(path));
        }

        [Fact]
        public void PageCacheReadsAcrossPageEdges()
        {
            // 160 rows, r0 to r159, with AMT equal to the row number.
            object[][] rows = Enumerable.Range(0, 160).Select(i => new object[] { "r" + i, (decimal)i, false, null }).ToArray();
            DBFTable table = new DBFTable(MakeDbf(rows));
            // The reads fall either side of multiples of 50 and then jump back, so consecutive
            // reads move between distant parts of the file.
            foreach (int row in new[] { 0, 49, 50, 99, 100, 149, 150, 159, 51, 0, 120 })
            {
                Assert.Equal("r" + row, table.RetrieveElement(row, 0));
            }
            // An edit on a page that was reloaded reaches the file through UpdateRow.
            table.UpdateField(155, 0, "edited");
            Assert.True(table.UpdateRow(155).Status);
            // Reading row 0 in between moves away from row 155, so the next read shows whether the
            // edit was kept.
            Assert.Equal("r0", table.RetrieveElement(0, 0));
            Assert.Equal("edited", table.RetrieveElement(155, 0));
            table.Close();
        }

        private class MySqlSql : MySQLTable
        {
            public MySqlSql() : base(new Database(), "t") { }
            /// <summary>
            /// Overriding getColumns gives the SQL builders three fixed columns without reading a
            /// table.
            /// </summary>
            protected override DataColumn[] getColumns() { return Columns3(); }
            public string Update(DataColumn[] keys) { return getUpdateSql(keys); }
            public string Insert() { return getInsertSql(); }
        }

        private class MsSqlSql : MSSQLTable
        {
            public MsSqlSql() : base(new Database(), "t") { }
            protected override DataColumn[] getColumns() { return Columns3(); }
            public string Update(DataColumn[] keys) { return getUpdateSql(keys); }
            public string Insert() { return getInsertSql(); }
        }

        private class OleDbSql : OleDbTable
        {
            public OleDbSql() : base(new Database(), "t") { }
            protected override DataColumn[] getColumns() { return Columns3(); }
            public string Update(DataColumn[] keys) { return getUpdateSql(keys); }
            public string Insert() { return getInsertSql(); }
        }

        private static DataColumn[] Columns3()
        {
            // The auto-increment id is also the key passed to the update builders.
            DataColumn id = new DataColumn("id", typeof(int)) { AutoIncrement = true };
            return new[] { id, new DataColumn("name"), new DataColumn("age", typeof(int)) };
        }

        [Fact]
        public void TablesBuildTheirParameterisedSql()
        {
            DataColumn[] key = { Columns3()[0] };
            MySqlSql my = new MySqlSql();
            // MySQL and SQL Server leave the auto-increment id out of SET and INSERT and match the
            // key against its old value; OleDb sets every column.
            Assert.Equal("UPDATE `t` SET `name`= ?p0, `age`= ?p1 WHERE `id` = ?oldp0", my.Update(key));
            Assert.Equal("INSERT INTO `t`( `name`, `age`) VALUES( ?p0, ?p1);", my.Insert());
            MsSqlSql ms = new MsSqlSql();
            Assert.Equal("UPDATE [t] SET [name]= @p0,[age]= @p1 WHERE [id] = @oldp0", ms.Update(key));
            Assert.Equal("INSERT INTO [t]( [name], [age]) VALUES( @p0, @p1);", ms.Insert());
            // A ] inside a name is doubled within the brackets.
            Assert.Equal("[a]]b]", ms.EscapeName("a]b"));
            OleDbSql ole = new OleDbSql();
            // The OleDb WHERE takes two parameters per key: a flag for a null key, then the key
            // value.
            Assert.Equal("UPDATE [t] SET [id] = ?, [name] = ?, [age] = ? WHERE ((? = 1 AND [id] IS NULL) OR ([id] = ?))", ole.Update(key));
            Assert.Equal("INSERT INTO [t] ([id], [name], [age]) VALUES (?, ?, ?)", ole.Insert());
        }

        [Fact]
        public void OpenRefusesEmptyFields()
        {
            Form1 form = TestUtil.NewMainForm();
            try
            {
                // The database field is empty here.
                Assert.Contains(Open(form, DbTypes.MySQL, "localhost", "", "user", ""), s => s.Contains("Enter the host, database and user."));
                Assert.Contains(Open(form, DbTypes.DBF, ""), s => s.Contains("Choose a file."));
                // Only the root's first child remains, so neither refused source was added.
                Assert.Equal(1, Tree(form).Nodes[0].Nodes.Count);
            }
            finally { form.Dispose(); }
        }

        #endregion
    }
}
