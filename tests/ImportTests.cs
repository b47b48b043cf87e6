using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DbViewer.DAL;
using DbViewer.Import;
using Xunit;

namespace DbViewer.Tests
{
    /// <summary>
    /// Job 15, File > Import > From ASCII: each mode of ASCIIToDBFModeForm on a delimited file, then
    /// the rules of FileParser.
    /// </summary>
    [Collection("UI")]
    public class ImportTests
    {
        private static string Write(string dir, string name, string text)
        {
            string path = Path.Combine(dir, name);
            // ASCII, so each character of the test text is one byte.
            File.WriteAllText(path, text, Encoding.ASCII);
            return path;
        }

        /// <summary>A dBASE III file; fields as "NAME T LEN DEC".</summary>
        private static void WriteDbf(string path, string[] fields, params string[][] rows)
        {
            string[][] f = fields.Select(s => s.Split(' ')).ToArray();
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // Version byte 3, then three last-update bytes.
            w.Write(new byte[] { 3, 124, 1, 1 });
            w.Write(rows.Length);
            // 32 header bytes, 32 per field and one terminator byte, so two fields give 97.
            w.Write((short)(32 + 32 * f.Length + 1));
            // One deletion-flag byte plus the field widths, so ITEM 8 and QTY 5 give 14.
            w.Write((short)(1 + f.Sum(x => int.Parse(x[2]))));
            // Pads the header to 32 bytes: 4 + 4 + 2 + 2 + 20.
            w.Write(new byte[20]);
            foreach (string[] x in f)
            {
                // Descriptor: name in bytes 0 to 10, type at 11, length at 16, decimals at 17. A
                // name over 11 characters does not fit.
                byte[] d = new byte[32];
                Encoding.ASCII.GetBytes(x[0]).CopyTo(d, 0);
                d[11] = (byte)x[1][0];
                d[16] = byte.Parse(x[2]);
                d[17] = byte.Parse(x[3]);
                w.Write(d);
            }
            // Ends the field descriptors.
            w.Write((byte)13);
            foreach (string[] r in rows)
            {
                // A space marks the record as not deleted.
                w.Write((byte)' ');
                for (int i = 0; i < f.Length; i++)
                {
                    int n = int.Parse(f[i][2]);
                    // Numeric values are right-aligned and all others left-aligned within the
                    // field width.
                    w.Write(Encoding.ASCII.GetBytes(f[i][1] == "N" ? r[i].PadLeft(n) : r[i].PadRight(n)));
                }
            }
            // End-of-file marker.
            w.Write((byte)26);
            File.WriteAllBytes(path, ms.ToArray());
        }

        /// <summary>The rows of a .dbf as trimmed texts; fields as "NAME T LEN DEC".</summary>
        private static List<string[]> ReadDbf(string path, out List<string> fields)
        {
            byte[] b = File.ReadAllBytes(path);
            int count = BitConverter.ToInt32(b, 4), headLen = BitConverter.ToInt16(b, 8), recLen = BitConverter.ToInt16(b, 10);
            fields = new List<string>();
            List<int> lens = new List<int>();
            // Descriptors are read until a descriptor whose first byte is the header-end value.
            for (int p = 32; b[p] != 13; p += 32)
            {
                fields.Add(Encoding.ASCII.GetString(b, p, 11).Split('\0')[0] + " " + (char)b[p + 11] + " " + b[p + 16] + " " + b[p + 17]);
                lens.Add(b[p + 16]);
            }
            List<string[]> rows = new List<string[]>();
            for (int r = 0; r < count; r++)
            {
                // Skips the deletion flag. Row 1 with header 97 and record 14 starts at 112.
                int p = headLen + r * recLen + 1;
                string[] row = new string[lens.Count];
                for (int i = 0; i < lens.Count; p += lens[i++]) row[i] = Encoding.ASCII.GetString(b, p, lens[i]).Trim();
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>Runs action while a timer fills in (fill) and presses OK on each T dialog that opens, as a user would.</summary>
        private static void PressOk<T>(Action action, Action<T> fill = null) where T : Form
        {
            // A dialog still visible at the next tick is clicked only once.
            HashSet<Form> done = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // A copy is iterated because pressing OK can close forms and change OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f is T && f.Visible && done.Add(f))
                    {
                        if (fill != null) fill((T)f);
                        ((Button)f.AcceptButton).PerformClick();
                    }
            };
            // The timer only ticks on a UI thread with a message loop, which the modal dialogs in
            // action provide.
            TestUtil.EnsureUiContext();
            timer.Start();
            // Stopped in finally so it cannot press OK on dialogs of later tests.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>The mode form with the source chosen and one mode picked, then its OK pressed.</summary>
        private static ASCIIToDBFModeForm RunMode(string src, int mode, Form owner)
        {
            ASCIIToDBFModeForm form = new ASCIIToDBFModeForm { SrcFileName = src, Owner = owner };
            BindingFlags nonPublic = BindingFlags.NonPublic | BindingFlags.Instance;
            // Exactly one of the five mode buttons ends up checked: 1 new, 2 manual, 3 inherit, 4
            // append.
            for (int i = 1; i <= 5; i++)
                ((RadioButton)typeof(ASCIIToDBFModeForm).GetField("radioButton" + i, nonPublic).GetValue(form)).Checked = i == mode;
            typeof(ASCIIToDBFModeForm).GetMethod("okBtn_Click", nonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            return form;
        }

        private static DbViewer.Forms.Form1 MainWith(string dbf)
        {
            DbViewer.Forms.Form1 main = TestUtil.NewMainForm();
            main.AddDBFTable(new DataTableTreeNode(new DBFTable(dbf)), true);
            return main;
        }

        private static FileParser Parse(string path)
        {
            return new FileParser(path, (Form)null);
        }

        [Fact]
        public void InteractiveModeMakesANewDbfFromTheFile()
        {
            // The last line has no line break and is a row all the same.
            string src = Write(TestUtil.TempDir(), "people.txt", "Name,Age,Born,Member\r\nAnn,31.5,01/02/1990,T\r\nBob,4,12/31/1985,F");
            // The last field is left out.
            ASCIIToDBFModeForm mode = null;
            // Unchecking item 3 leaves Member out of the table.
            PressOk<ASCIIInteractiveImporterForm>(() => mode = RunMode(src, 1, null), f => TestUtil.Field<CheckedListBox>(f, "fieldsList").SetItemChecked(3, false));

            Assert.Equal(DialogResult.OK, mode.DialogResult);
            Assert.Equal(Path.ChangeExtension(src, ".dbf"), mode.DstFileName);
            List<string> fields;
            List<string[]> rows = ReadDbf(mode.DstFileName, out fields);
            // Widths come from the longest value: "31.5" gives 4 with 1 decimal, and a date is
            // always 8.
            Assert.Equal(new[] { "Name C 3 0", "Age N 4 1", "Born D 8 0" }, fields);
            // MM/dd/yyyy is stored as yyyyMMdd.
            Assert.Equal(new[] { "Ann", "31.5", "19900102" }, rows[0]);
            Assert.Equal(new[] { "Bob", "19851231" }, new[] { rows[1][0], rows[1][2] });
            // Compared as a number, since the width-4 field with one decimal may hold "4" padded
            // or "4.0".
            Assert.Equal(4.0, double.Parse(rows[1][1], System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ManualModeImportsEveryFieldAsText()
        {
            // A line starting with a quoted field is split on the delimiter; the last line has no line break; no column size keeps the longest value's width.
            string src = Write(TestUtil.TempDir(), "fruit.txt", "\"Red apple\"\t10\t0.5\r\nfig\t7\t12.25");
            ASCIIToDBFModeForm mode = null;
            PressOk<ManuallyEnterForm>(() => mode = RunMode(src, 2, null), f =>
            {
                TestUtil.Field<ComboBox>(f, "delimiterComboBox").SelectedItem = ASCIIDelimiterTypes.TAB;
                // The quotes are dropped, so "Red apple" sets width 9. Manual fields are named
                // from F0.
                TestUtil.Field<TextBox>(f, "columnSizeTextBox").Text = "";
            });

            Assert.Equal(DialogResult.OK, mode.DialogResult);
            List<string> fields;
            List<string[]> rows = ReadDbf(mode.DstFileName, out fields);
            Assert.Equal(new[] { "F0 C 9 0", "F1 C 2 0", "F2 C 5 0" }, fields);
            Assert.Equal(new[] { new[] { "Red apple", "10", "0.5" }, new[] { "fig", "7", "12.25" } }, rows);
        }

        [Fact]
        public void ManualModeColumnSizeMakesEveryFieldThatWide()
        {
            string src = Write(TestUtil.TempDir(), "codes.txt", "a,bb\r\nccc,d\r\n");
            ASCIIToDBFModeForm mode = null;
            PressOk<ManuallyEnterForm>(() => mode = RunMode(src, 2, null), f => TestUtil.Field<TextBox>(f, "columnSizeTextBox").Text = "20");

            List<string> fields;
            List<string[]> rows = ReadDbf(mode.DstFileName, out fields);
            Assert.Equal(new[] { "F0 C 20 0", "F1 C 20 0" }, fields);
            Assert.Equal(new[] { new[] { "a", "bb" }, new[] { "ccc", "d" } }, rows);
        }

        [Fact]
        public void InheritModeWritesTheCurrentTablesStructure()
        {
            string dir = TestUtil.TempDir();
            string dbf = Path.Combine(dir, "stock.dbf");
            WriteDbf(dbf, new[] { "ITEM C 8 0", "QTY N 5 0" }, new[] { "Cap", "1" });
            string src = Write(dir, "more.txt", "Item,Qty\r\nPen,3\r\nInk,12\r\n");
            DbViewer.Forms.Form1 main = MainWith(dbf);
            try
            {
                ASCIIToDBFModeForm mode = null;
                // The source's header line is skipped and its rows go under the open table's
                // fields. The open table's own row is not copied.
                PressOk<ASCIIInteractiveImporterForm>(() => mode = RunMode(src, 3, main));

                Assert.Equal(DialogResult.OK, mode.DialogResult);
                List<string> fields;
                List<string[]> rows = ReadDbf(mode.DstFileName, out fields);
                Assert.Equal(new[] { "ITEM C 8 0", "QTY N 5 0" }, fields);
                Assert.Equal(new[] { new[] { "Pen", "3" }, new[] { "Ink", "12" } }, rows);
            }
            finally { main.Dispose(); }
        }

        [Fact]
        public void AppendModeAddsTheRowsToTheCurrentDbf()
        {
            string dir = TestUtil.TempDir();
            string dbf = Path.Combine(dir, "stock.dbf");
            WriteDbf(dbf, new[] { "ITEM C 8 0", "QTY N 5 0" }, new[] { "Cap", "1" });
            string src = Write(dir, "more.txt", "Item,Qty\r\nPen,3\r\n");
            DbViewer.Forms.Form1 main = MainWith(dbf);
            try
            {
                // No dialog opens. The rows go into the .dbf on disk and the open table's row
                // count.
                RunMode(src, 4, main);

                Assert.Equal(2, main.CurrentTabPage.Table.RowCount);
                List<string> fields;
                Assert.Equal(new[] { new[] { "Cap", "1" }, new[] { "Pen", "3" } }, ReadDbf(dbf, out fields));
                Assert.Equal(new[] { "ITEM C 8 0", "QTY N 5 0" }, fields);
            }
            finally { main.Dispose(); }
        }

        [Fact]
        public void CopyStructureModeWritesAnotherDbfsStructure()
        {
            // What the mode form does once the other .dbf is chosen in its file dialog. A field 13
            // wide has the header end's byte value in its descriptor.
            string dir = TestUtil.TempDir();
            string shape = Path.Combine(dir, "shape.dbf");
            WriteDbf(shape, new[] { "CODE C 13 0", "PRICE N 6 2", "SOLD L 1 0" });
            string src = Write(dir, "prices.txt", "Code,Price,Sold\r\nA1,2.5,T\r\nB2,10.25,F\r\n");
            FileParser parser = new FileParser(src, new DbViewer.Import.DBFHelper(shape).ColumnInfo, null);
            ASCIIInteractiveImporterForm form = new ASCIIInteractiveImporterForm(parser, false);
            DialogResult result = DialogResult.None;
            PressOk<ASCIIInteractiveImporterForm>(() => result = form.ShowDialog());
            parser.Close();

            Assert.Equal(DialogResult.OK, result);
            List<string> fields;
            List<string[]> rows = ReadDbf(form.DstFileName, out fields);
            Assert.Equal(new[] { "CODE C 13 0", "PRICE N 6 2", "SOLD L 1 0" }, fields);
            // Two decimals turn 2.5 into "2.50".
            Assert.Equal(new[] { new[] { "A1", "2.50", "T" }, new[] { "B2", "10.25", "F" } }, rows);

            // A file cut short in its header, with no header end, is read to its end.
            string cut = Path.Combine(dir, "cut.dbf");
            // 40 bytes are the 32-byte header and part of one descriptor, with no header-end byte.
            File.WriteAllBytes(cut, File.ReadAllBytes(shape).Take(40).ToArray());
            // The timeout turns a read that never ends into a failure.
            Assert.True(System.Threading.Tasks.Task.Run(() => new DbViewer.Import.DBFHelper(cut)).Wait(10000));
        }

        [Fact]
        public void DetectsCommaSemicolonPipeAndTab()
        {
            string dir = TestUtil.TempDir();
            foreach (char d in ",;|\t")
            {
                FileParser parser = Parse(Write(dir, "d.txt", "a" + d + "b" + d + "c\r\nd" + d + "e" + d + "f\r\n"));
                parser.Close();
                // The delimiter type's value is the delimiter's character code.
                Assert.Equal((int)d, (int)parser.DelimiterType);
                Assert.Equal("3", parser.FieldCount);
            }
            // A shorter line leaves its missing fields empty.
            FileParser shortLine = Parse(Write(dir, "s.txt", "a,b,c\r\nd,e,f\r\ng,h\r\n"));
            shortLine.Close();
            Assert.Equal(new object[] { "g", "h", "" }, shortLine.DataTable.Rows[2].ItemArray);
        }

        [Fact]
        public void QuotedFieldsKeepDelimitersAndLineEnds()
        {
            FileParser parser = Parse(Write(TestUtil.TempDir(), "q.txt", "\"Smith, John\",\"two\r\nlines\",1\r\nLee,x,2\r\n"));
            try
            {
                // The line break inside quotes does not start a record, so there are two records.
                Assert.Equal("2", parser.RecordSize);
                Assert.Equal(new object[] { "Smith, John", "two\r\nlines", "1" }, parser.DataTable.Rows[0].ItemArray);
                Assert.Equal(new object[] { "Smith, John", "two\r\nlines", "1" }, parser.SupplyPageOfData(0).Rows[0].ItemArray);
            }
            finally { parser.Close(); }
        }

        [Fact]
        public void FirstRowIsTakenAsHeaderOnlyWhenItDoesNotFitTheTypes()
        {
            string dir = TestUtil.TempDir();
            FileParser withHeader = Parse(Write(dir, "h.txt", "Name,Age\r\nAnn,31\r\nBob,42\r\n"));
            FileParser without = Parse(Write(dir, "n.txt", "Ann,31\r\nBob,42\r\n"));
            // A page of rows starts below the header line.
            Assert.Equal("Ann", withHeader.SupplyPageOfData(0).Rows[0][0]);
            withHeader.Close();
            without.Close();

            Assert.True(withHeader.UseFirstRowsAsHeaders);
            Assert.Equal(new[] { "Name", "Age" }, withHeader.ColumnsInfo.Select(c => c.Name));
            Assert.Equal(2, withHeader.DataTable.Rows.Count);
            Assert.False(without.UseFirstRowsAsHeaders);
            // Columns without a header are named from F1, unlike the F0 of manual mode.
            Assert.Equal(new[] { "F1", "F2" }, without.ColumnsInfo.Select(c => c.Name));
            Assert.Equal(2, without.DataTable.Rows.Count);
        }

        [Fact]
        public void InfersDateNumericLogicalAndCharacter()
        {
            FileParser parser = Parse(Write(TestUtil.TempDir(), "t.txt",
                "D,N,L,C,Z,M\r\n01/02/2020,1.25,T,abc,007,12\r\n20200315,10,F,x,008,abc\r\n"));
            parser.Close();

            // Z and M stay Character, and M mixes a number with text. The two date forms both make
            // a Date.
            Assert.Equal(new[] { "Date", "Numeric", "Logical", "Character", "Character", "Character" }, parser.ColumnsInfo.Select(c => c.Type.ToString()));
            Assert.Equal(new[] { 8, 4, 1, 3, 3, 3 }, parser.ColumnsInfo.Select(c => c.Size));
            Assert.Equal(2, parser.ColumnsInfo[1].Decimal);
        }

        [Fact]
        public void NormalisesAndDeduplicatesColumnNames()
        {
            FileParser parser = Parse(Write(TestUtil.TempDir(), "n.txt",
                "1st Name!,Name,Name,###,ABCDEFGHIJKL,ABCDEFGHIJXY,N\r\na,b,c,d,e,f,1\r\n"));
            parser.Close();

            // Names lose non-letters before the first letter and all non-alphanumerics, and are
            // cut to 10 characters. An empty name becomes F plus its index. A duplicate takes a
            // digit suffix that still fits in 10.
            Assert.Equal(new[] { "stName", "Name", "Name0", "F3", "ABCDEFGHIJ", "ABCDEFGHI0", "N" }, parser.ColumnsInfo.Select(c => c.Name));
        }

        [Fact]
        public void CancelOnTheProgressFormStopsTheImport()
        {
            string path = Path.Combine(TestUtil.TempDir(), "big.txt");
            // A million lines keep the import running long enough for the progress form to show.
            File.WriteAllText(path, string.Concat(Enumerable.Repeat("abc,123\r\n", 1000000)));
            Exception error = null;
            List<string> closed = TestUtil.AutoAnswer(DialogResult.Cancel, () => error = Record.Exception(() => Parse(path)));

            // Checked by type name.
            Assert.Equal("UserCancelException", error.GetType().Name);
            Assert.Contains(closed, s => s.StartsWith("Creating index"));
        }
    }
}
