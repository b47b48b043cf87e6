using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DbViewer.DAL;
using DbViewer.Forms;
using DbViewer.ToolForms;
using Xunit;

namespace DbViewer.Tests
{
    /// <summary>
    /// Jobs 12-14: the tools run from Form1's Tools handlers on a .dbf the test writes, through
    /// ToolFormJF, the executors and the stand-in tools.
    /// </summary>
    [Collection("UI")]
    public class ToolTests : IDisposable
    {
        private readonly string dbf;
        private readonly Form1 form;

        public ToolTests()
        {
            dbf = Path.Combine(TestUtil.TempDir(), "people.dbf");
            WriteDbf(dbf, new[] { "NAME", "CITY", "AGE" }, new[] { 'C', 'C', 'N' }, new[] { 10, 8, 3 },
                new[] { new[] { "Ann", "Boston", "30" }, new[] { "Bob", "Denver", "41" }, new[] { "Cid", "Boston", "25" }, new[] { "Dee", "", "30" } });
            form = TestUtil.NewMainForm();
            form.AddDBFTable(new DataTableTreeNode(new DBFTable(dbf)), true);
            TestUtil.Pump(100);
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>A dBASE III file: header, field descriptors, fixed-width records.</summary>
        private static void WriteDbf(string path, string[] names, char[] types, int[] lengths, string[][] rows)
        {
            // 32 + 32 * 3 + 1 = 129 for three fields, the header length the FileInfo test expects.
            short headerLength = (short)(32 + 32 * names.Length + 1);
            // 1 + 10 + 8 + 3 = 22 bytes per record.
            short recordLength = (short)(1 + lengths.Sum());
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { 3, 124, 1, 2 });
                w.Write(rows.Length);
                w.Write(headerLength);
                w.Write(recordLength);
                w.Write(new byte[20]);
                for (int i = 0; i < names.Length; i++)
                {
                    // Field names take 11 bytes, padded with NULs.
                    w.Write(Encoding.ASCII.GetBytes(names[i].PadRight(11, '\0')));
                    w.Write((byte)types[i]);
                    // The 4 bytes after the type come before the length byte; with the 15 bytes
                    // after it, each descriptor is 32 bytes.
                    w.Write(new byte[4]);
                    w.Write((byte)lengths[i]);
                    w.Write(new byte[15]);
                }
                w.Write((byte)0x0D);
                foreach (string[] row in rows)
                {
                    // Not-deleted flag.
                    w.Write((byte)' ');
                    for (int i = 0; i < names.Length; i++)
                        w.Write(Encoding.ASCII.GetBytes(types[i] == 'N' ? row[i].PadLeft(lengths[i]) : row[i].PadRight(lengths[i])));
                }
                // End-of-file marker.
                w.Write((byte)0x1A);
            }
        }

        private string Job(string ext, params string[] lines)
        {
            // The job file has the table's own base name with the tool's extension.
            string path = Path.ChangeExtension(dbf, ext);
            File.WriteAllLines(path, lines);
            return path;
        }

        private static List<Control> Inputs(Control parent)
        {
            List<Control> inputs = new List<Control>();
            foreach (Control c in parent.Controls)
            {
                // Order follows the Controls collections depth first, and Fill depends on that
                // order. A matched input is not searched further.
                if (c is TextBox || c is CheckBox || c is ComboBox || c is CheckedListBox) inputs.Add(c);
                else inputs.AddRange(Inputs(c));
            }
            return inputs;
        }

        /// <summary>Fills the dialog's inputs in order: text, "x" ticks a check box, a field name to choose.</summary>
        private static void Fill(ToolFormJF dialog, string[] values)
        {
            List<Control> inputs = Inputs(dialog);
            for (int i = 0; i < values.Length; i++)
            {
                // Any value other than "x" clears a check box. A null leaves a text input as it
                // is.
                if (inputs[i] is CheckBox) ((CheckBox)inputs[i]).Checked = values[i] == "x";
                else if (inputs[i] is ComboBox) ((ComboBox)inputs[i]).SelectedItem = values[i];
                else if (values[i] != null) inputs[i].Text = values[i];
            }
        }

        /// <summary>
        /// Clicks a Tools handler; its dialog (if any) gets the values and OK. Waits for the tool,
        /// answering message boxes, and returns their texts.
        /// </summary>
        private List<string> Run(string handler, string title, params string[] values)
        {
            // The handler does not return while its dialog is open, so a timer on the message loop
            // fills in the dialog and accepts it.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                ToolFormJF dialog = Application.OpenForms.OfType<ToolFormJF>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                // Stopped before filling so that accepting the dialog cannot start a second pass.
                timer.Stop();
                Fill(dialog, values);
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            TestUtil.Call(form, handler, new ToolStripMenuItem(title), EventArgs.Empty);
            timer.Dispose();
            // The tool keeps running after the handler returns; the table turns Normal when it is
            // done.
            return TestUtil.AutoAnswer(DialogResult.OK, () =>
                Assert.True(TestUtil.PumpUntil(() => form.CurrentTabPage.Table.TableStatus == TableStatus.Normal)));
        }

        private string[] OutputLines
        {
            // CRs and trailing newlines are dropped so the last line is never empty.
            get { return form.RichTextBoxOutput.Text.Replace("\r", "").TrimEnd('\n').Split('\n'); }
        }

        [Fact]
        public void CreateJobFilesWritesAllButTheUntickedOnes()
        {
            Run("createJobFilesBtn_Click", "Create Job Files", "", "x");
            // The second input is ticked. The .daactl file gets one field name per line, and no
            // .fctl file is written.
            Assert.Equal(new[] { "NAME", "CITY", "AGE" }, File.ReadAllLines(Path.ChangeExtension(dbf, "daactl")));
            Assert.False(File.Exists(Path.ChangeExtension(dbf, "fctl")));
            Assert.Equal(3, OutputLines.Length);
        }

        [Fact]
        public void FileInfoFillsTheFileInfoFileAndEditOpensIt()
        {
            Run("toolStripBtnFileInfo_Click", "FileInfo");
            string[] report = File.ReadAllLines(dbf + ".fileinfo");
            Assert.Contains("Records: 4", report);
            // 129 is the header length worked out in WriteDbf.
            Assert.Contains("Header length: 129", report);
            Assert.Contains("AGE\tN\t3\t0", report);
            Assert.Contains("Records: 4", OutputLines);

            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            TestUtil.Call(form, "toolStripBtnEditOutput_Click", form, EventArgs.Empty);
            List<Form> opened = Application.OpenForms.Cast<Form>().Except(before).ToList();
            Assert.Contains(opened, f => f.GetType().FullName == "DPEditor.Form1");
            Assert.Contains(opened, f => f.Text.Contains("people.dbf.fileinfo"));
            // Disposed so that later Single() lookups of open forms do not see them.
            opened.ForEach(f => f.Dispose());
        }

        [Fact]
        public void DataManagerPrintsTheMatchingRecords()
        {
            Run("toolStripBtnDataManager_Click", "DataManager", Job("dm", "CITY=Boston"));
            // The job line keeps the records whose CITY equals Boston: Ann and Cid.
            Assert.Equal(new[] { "NAME\tCITY\tAGE", "Ann\tBoston\t30", "Cid\tBoston\t25", "2 matching records" }, OutputLines);
        }

        [Fact]
        public void FrequencyDistributionSortsByCount()
        {
            Run("toolStripBtnFD_Click", "Frequency Distribution", "", "x", "AGE");
            // 30 comes first with count 2. 25 and 41 tie at 1 and follow in value order.
            Assert.Equal(new[] { "AGE\tCOUNT", "30\t2", "25\t1", "41\t1", "3 values in 4 records" }, OutputLines);
        }

        [Fact]
        public void FrequencyDistributionJobfileCountsTheJobFields()
        {
            Run("toolStripBtnFDJF_Click", "Frequency Distribution Jobfile", Job("fctl", "CITY", "AGE"));
            // Job fields are joined with "|" into one key. All counts are 1, so keys sort
            // ordinally, and "|30" (Dee's empty CITY) sorts after letters.
            Assert.Equal(new[] { "CITY|AGE\tCOUNT", "Boston|25\t1", "Boston|30\t1", "Denver|41\t1", "|30\t1", "4 values in 4 records" }, OutputLines);
        }

        [Fact]
        public void FiledumpStartsAtTheStartRecordInLineAndHexMode()
        {
            // Line mode from record 2: Ann is before it, Cid is past the one record asked for.
            Run("toolStripBtnHexdump_Click", "Filedump", "o", "1", "12", "2", "x");
            // Record 2 starts at 129 + 22 = 151; 12 bytes from offset 1 skip the flag byte: "Bob"
            // padded to 10, then "De".
            Assert.Equal(new[] { "Bob       De" }, OutputLines);
            // Hex mode from record 3: Cid's 22 bytes at offset 173, 16 a line; Dee has no "B".
            Run("toolStripBtnHexdump_Click", "Filedump", "B", "", "16", "3", "");
            // 0xAD = 129 + 2 * 22; the next line starts 16 bytes later, at 0xBD.
            Assert.Equal(new[] { "000000AD  20 43 69 64 20 20 20 20 20 20 20 42 6F 73 74 6F   Cid       Bosto",
                "000000BD  6E 20 20 20 32 35" + new string(' ', 32) + "n   25" }, OutputLines);
        }

        [Fact]
        public void Dbf2DelimWritesTheJobFields()
        {
            Run("toolStripBtnDBF2Delim_Click", "DBF2Delim Jobfile", Job("dctl", "NAME", "CITY"));
            // An empty field still gets its separator.
            Assert.Equal(new[] { "Ann,Boston", "Bob,Denver", "Cid,Boston", "Dee," }, OutputLines);
        }

        [Fact]
        public void DataAssetAnalysisCountsEachField()
        {
            Run("toolStripBtnDAA_Click", "Data Asset Analysis Jobfile", Job("daactl", "CITY"));
            // Boston and Denver tie at 6 characters, and Boston, met first, is reported for both.
            // The empty value counts as one of the 3 distinct values.
            Assert.Equal(new[] { "CITY: filled 3, empty 1, shortest \"Boston\", longest \"Boston\", distinct 3" }, OutputLines);
        }

        [Fact]
        public void Dbf2FixCutsFieldsAndWritesTheFormatFile()
        {
            Run("toolStripBtnDBF2Fix_Click", "DBF2Fix Jobfile", "5");
            // Fields wider than 5 are cut to 5, AGE keeps its 3, and Dee's empty CITY stays as 5
            // blanks.
            Assert.Equal(new[] { "NAME CITY AGE", "Ann  Bosto 30", "Bob  Denve 41", "Cid  Bosto 25", "Dee        30" }, OutputLines);
            // Each line gives a field's name, its 1-based start column and its width.
            Assert.Equal(new[] { "NAME 1 5", "CITY 6 5", "AGE 11 3" }, File.ReadAllLines(Path.ChangeExtension(dbf, "fmt")));
        }

        [Fact]
        public void StopEndsTheRunningToolAndFreesTheTable()
        {
            // data_manager blocks reading a job file that is a pipe nobody writes to. Stop is clicked
            // as soon as it is enabled (the tab turns red, the tool not started yet), then once the tool runs.
            string fifo = Path.ChangeExtension(dbf, "dm");
            // mkfifo needs a Unix-like system.
            Process.Start("mkfifo", "\"" + fifo + "\"").WaitForExit();
            ToolStripButton stop = TestUtil.Field<ToolStripButton>(form, "toolStripButtonStop");
            EventHandler clickStop = delegate { if (stop.Enabled) TestUtil.Call(form, "toolStripButtonStop_Click", form, EventArgs.Empty); };
            foreach (bool early in new[] { true, false })
            {
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    ToolFormJF dialog = Application.OpenForms.OfType<ToolFormJF>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    Fill(dialog, new[] { fifo });
                    dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                // Clicking on EnabledChanged stops the task while the tab is busy but before the
                // tool has started.
                if (early) stop.EnabledChanged += clickStop;
                TestUtil.Call(form, "toolStripBtnDataManager_Click", new ToolStripMenuItem("DataManager"), EventArgs.Empty);
                stop.EnabledChanged -= clickStop;
                timer.Dispose();
                // Gives the tool time to start and block on the pipe before Stop.
                TestUtil.Pump(early ? 0 : 1500);
                // The handler has returned, but the tool still holds the table.
                Assert.Equal(TableStatus.Busy, form.CurrentTabPage.Table.TableStatus);

                if (!early) TestUtil.Call(form, "toolStripButtonStop_Click", form, EventArgs.Empty);
                List<string> seen = TestUtil.AutoAnswer(DialogResult.OK, () =>
                    Assert.True(TestUtil.PumpUntil(() => form.CurrentTabPage.Table.TableStatus == TableStatus.Normal, 10000)));
                // Stopping shows no message box and records no error.
                Assert.Empty(seen);
                Assert.False(form.CurrentTabPage.LastTaskResult.ErrorOccurs);
            }
        }

        [Fact]
        public void FailingToolReachesTheErrorsTab()
        {
            List<string> seen = Run("toolStripBtnDBF2Delim_Click", "DBF2Delim Jobfile", Job("dctl", "NAME", "NOPE"));
            // The tool's message reaches a message box and the Errors tab, along with exit code 1.
            Assert.Contains(seen, s => s.Contains("unknown field: NOPE"));
            Assert.Contains("dbf2delim failed with exit code 1", form.RichTextBoxError.Text);
            Assert.Contains("bad job file", form.RichTextBoxError.Text);
        }

        private class CmdLineExecutor : ToolTaskExecutor
        {
            public CmdLineExecutor() : base("none", null) { }
            public override void Execute() { }
            /// <summary>
            /// Exposes the protected method to the test.
            /// </summary>
            public string CmdLine(Hashtable map) { return optionsToCmdLine(map); }
        }

        [Fact]
        public void OptionsToCmdLineLeavesOutEmptyAndUncheckedOptions()
        {
            ToolTaskOptionsSet set = new ToolTaskOptionsSet();
            string[] names = { "filter", "most", "sort", "nosort", "fields", "none", "unmapped" };
            ToolTaskOptionType[] types = { ToolTaskOptionType.String, ToolTaskOptionType.Number, ToolTaskOptionType.Choice,
                ToolTaskOptionType.Choice, ToolTaskOptionType.FieldList, ToolTaskOptionType.String, ToolTaskOptionType.String };
            object[] values = { "a b", 5, true, false, new ArrayList { "NAME", "AGE" }, null, "x" };
            Hashtable map = new Hashtable();
            for (int i = 0; i < names.Length; i++)
            {
                ToolTaskOption option = new ToolTaskOption(names[i], names[i], types[i]);
                option.Value = values[i];
                set.Add(option);
                // Each option maps to "-" plus its index; "unmapped" gets no switch and so never
                // appears.
                if (names[i] != "unmapped") map[names[i]] = "-" + i;
            }
            ToolTaskContext context = new ToolTaskContext();
            context.Table = form.CurrentTabPage.Table;
            context.Options = set;
            CmdLineExecutor exec = new CmdLineExecutor();
            exec.Prepare(context);
            // Strings containing spaces are quoted and numbers are written as they are. A true
            // Choice gives its switch alone; false is left out. A FieldList is comma-joined, and
            // null is left out. Each part starts with a space.
            Assert.Equal(" -0 \"a b\" -1 5 -2 -4 NAME,AGE", exec.CmdLine(map));
            exec.Close();
        }

        [Fact]
        public void ToolFormJFNamesWhatIsMissing()
        {
            ToolTaskOptionsSet set = new ToolTaskOptionsSet();
            ToolTaskOption field = new ToolTaskOption("offset1", "Field 1", ToolTaskOptionType.OffSetState);
            field.Required = ToolTaskOptionRequiredType.Always;
            ToolTaskOption filter = new ToolTaskOption("filter", "Filter", ToolTaskOptionType.String);
            filter.Required = ToolTaskOptionRequiredType.WithoutJobFile;
            set.Add(field);
            set.Add(filter);
            using (ToolFormJF dialog = new ToolFormJF(form.CurrentTabPage.Table, "Tool", "dctl", set))
            {
                // This makes the job file required as well, so three items are named at first.
                dialog.NeedJobfile = true;
                dialog.Show();
                // Joins the message box texts; an empty result means no box was shown.
                Func<string> ok = () => string.Join("|", TestUtil.AutoAnswer(DialogResult.OK, () => dialog.AcceptButton.PerformClick()));

                Assert.Contains("Please fill in: Field 1, Filter, Job file.", ok());
                string job = Job("dctl", "NAME");
                // With a job file the WithoutJobFile filter is no longer required, but the Always
                // field still is.
                Fill(dialog, new[] { null, null, job });
                Assert.Contains("Please fill in: Field 1.", ok());
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);

                Fill(dialog, new[] { "CITY" });
                Assert.Equal("", ok());
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                ToolTaskContext context = dialog.GetTaskContext();
                Assert.Equal("Tool", context.TaskName);
                Assert.Equal(job, context.JobFileName);
                Assert.Equal("CITY", context.Options[0].Value);
                // The filter was left empty and stays null.
                Assert.Null(context.Options[1].Value);
            }
        }
    }
}
