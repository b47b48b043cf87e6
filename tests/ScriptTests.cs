using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DbViewer.CustomToolsForm;
using DbViewer.DAL;
using DbViewer.Forms;
using DbViewer.Javascript;
using Xunit;
using static DbViewer.Tests.TestUtil;

namespace DbViewer.Tests
{
    /// <summary>
    /// Jobs 17-19, Tools > Custom Tools: the Edit Menu form, a script run from the menu, the
    /// command window; then the interpreter's rules that scripts rest on.
    /// </summary>
    [Collection("UI")]
    public class ScriptTests
    {
        private const BindingFlags NonPublic = BindingFlags.NonPublic | BindingFlags.Instance;

        private static ToolStripMenuItem CustomTools(Form1 form)
        {
            return Field<ToolStripMenuItem>(form, "CustomToolsToolStripMenuItem");
        }

        /// <summary>A one-row dBASE III file with a NAME C 8 field.</summary>
        private static string WriteDbf()
        {
            // One record of a single NAME field, 8 characters wide, so the values written below
            // follow from that layout.
            string path = Path.Combine(TestUtil.TempDir(), "names.dbf");
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // Byte 0 is the dBASE III version byte 3; the next three bytes fill out the fixed
            // header start.
            w.Write(new byte[] { 3, 124, 1, 1 });
            // Record count: 1.
            w.Write(1);
            // Header length 65 = 32-byte header + one 32-byte field descriptor + 1 terminator
            // byte.
            w.Write((short)65);
            // Record length 9 = 1 delete-flag byte + 8 for NAME.
            w.Write((short)9);
            // 4 + 4 + 2 + 2 + 20 reserved bytes make the 32-byte header.
            w.Write(new byte[20]);
            // Field descriptor: name in bytes 0-10, type at byte 11, length at byte 16.
            byte[] d = new byte[32];
            Encoding.ASCII.GetBytes("NAME").CopyTo(d, 0);
            d[11] = (byte)'C';
            d[16] = 8;
            w.Write(d);
            // 0x0D ends the field descriptors.
            w.Write((byte)13);
            // A leading space marks the record as not deleted; "Ann" is padded to the 8-byte
            // width, 9 bytes in all.
            w.Write(Encoding.ASCII.GetBytes(" Ann     "));
            // 0x1A marks the end of the file.
            w.Write((byte)26);
            File.WriteAllBytes(path, ms.ToArray());
            return path;
        }

        private static Form1 MainWithDbf()
        {
            Form1 main = TestUtil.NewMainForm();
            main.AddDBFTable(new DataTableTreeNode(new DBFTable(WriteDbf())), true);
            return main;
        }

        /// <summary>
        /// Runs the test with the saved scripts file and list put back afterwards.
        /// </summary>
        private static void WithScripts(Action test)
        {
            string file = Application.StartupPath + @"\CustomTools.xml";
            // Null means no file existed, so the finally block deletes the one the test wrote.
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            // A copy, because the tests add to the shared list itself.
            List<Script> entries = new List<Script>(CustomToolsXml.Instance.CustomToolsEntry);
            try
            {
                test();
            }
            finally
            {
                // The instance is shared by every test, so the list is restored in place rather
                // than replaced.
                CustomToolsXml.Instance.CustomToolsEntry.Clear();
                CustomToolsXml.Instance.CustomToolsEntry.AddRange(entries);
                if (saved != null) File.WriteAllBytes(file, saved);
                else File.Delete(file);
            }
        }

        private static CustomToolForm OpenEditMenu(Form1 main)
        {
            Field<ToolStripMenuItem>(main, "editMenuToolStripMenuItem").PerformClick();
            // Single() throws if an earlier edit form is still open, so each test closes its form.
            return Application.OpenForms.OfType<CustomToolForm>().Single();
        }

        private static void AddScript(CustomToolForm edit, string title, string script)
        {
            Field<TextBox>(edit, "textBoxTitle").Text = title;
            Field<TextBox>(edit, "textBoxScript").Text = script;
            Field<Button>(edit, "buttonAdd").PerformClick();
        }

        [Fact]
        public void EditMenuAddsAScriptSavesItAndRebuildsTheMenu()
        {
            WithScripts(() =>
            {
                Form1 main = TestUtil.NewMainForm();
                try
                {
                    CustomToolForm edit = OpenEditMenu(main);
                    AddScript(edit, "Say hello", "writeln('hello');");
                    // The file and the menu are only checked after the form is closed.
                    edit.Close();

                    Assert.Contains(CustomTools(main).DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Say hello");
                    string xml = File.ReadAllText(Application.StartupPath + @"\CustomTools.xml");
                    Assert.Contains("<title>Say hello</title>", xml);
                    Assert.Contains("writeln('hello');", xml);
                }
                finally { main.Dispose(); }
            });
        }

        [Fact]
        public void EditMenuRefusesAnEmptyTitle()
        {
            WithScripts(() =>
            {
                Form1 main = TestUtil.NewMainForm();
                try
                {
                    CustomToolForm edit = OpenEditMenu(main);
                    int count = CustomToolsXml.Instance.CustomToolsEntry.Count;
                    // A blank title must raise exactly one message box and add no entry.
                    List<string> seen = TestUtil.AutoAnswer(DialogResult.OK, () => AddScript(edit, "  ", "writeln(1);"));
                    edit.Close();

                    Assert.Single(seen);
                    Assert.Equal(count, CustomToolsXml.Instance.CustomToolsEntry.Count);
                }
                finally { main.Dispose(); }
            });
        }

        [Fact]
        public void MenuScriptWritesToOutputAndItsErrorToErrors()
        {
            WithScripts(() =>
            {
                Form1 main = MainWithDbf();
                try
                {
                    CustomToolForm edit = OpenEditMenu(main);
                    // sqr(3) is echoed as 9, and the file name comes from the table that was
                    // opened.
                    AddScript(edit, "Show file", "writeln('file ' + Path.GetFileName(CurrentDBFFileName)); WScript.Echo(sqr(3));");
                    AddScript(edit, "Broken", "writeln('before'); noSuchFunction();");
                    edit.Close();
                    ToolStripItem[] items = CustomTools(main).DropDownItems.Cast<ToolStripItem>().ToArray();

                    items.First(i => i.Text == "Show file").PerformClick();
                    // The script's output arrives while the message loop runs, so this waits for
                    // it.
                    Assert.True(TestUtil.PumpUntil(() => main.RichTextBoxOutput.Text.Length > 0));
                    Assert.Equal(new[] { "file names.dbf", "9" }, main.RichTextBoxOutput.Lines.Take(2));
                    // The table must be free again once the script ends.
                    Assert.Equal(TableStatus.Normal, main.CurrentTabPage.Table.TableStatus);

                    items.First(i => i.Text == "Broken").PerformClick();
                    Assert.True(TestUtil.PumpUntil(() => main.RichTextBoxError.Text.Length > 0));
                    Assert.Contains("noSuchFunction is not defined", main.RichTextBoxError.Text);
                    // An error in the script leaves the output written before it in place.
                    Assert.Equal("before", main.RichTextBoxOutput.Text.Trim());
                }
                finally { main.Dispose(); }
            });
        }

        private static void Type(TextBox console, CommandWindowForm window, string line)
        {
            // Each character goes through the private key handler, and the trailing "\r" acts as
            // Enter.
            MethodInfo keyPress = typeof(CommandWindowForm).GetMethod("textBoxConsole_KeyPress", NonPublic);
            foreach (char c in line + "\r")
                keyPress.Invoke(window, new object[] { console, new KeyPressEventArgs(c) });
            // Gives the line's result time to reach the console.
            TestUtil.Pump(200);
        }

        [Fact]
        public void CommandWindowPrintsResultsAndErrorsAndKeepsHistory()
        {
            Form1 main = MainWithDbf();
            try
            {
                Field<ToolStripMenuItem>(main, "commandWindowToolStripMenuItem").PerformClick();
                CommandWindowForm window = Application.OpenForms.OfType<CommandWindowForm>().Single();
                TextBox console = Field<TextBox>(window, "textBoxConsole");

                Type(console, window, "write('ext'); Path.GetExtension(CurrentDBFFileName)");
                Type(console, window, "missing + 1");
                Type(console, window, "gacinst('none.dll')");
                // Each input is echoed after ">". Output from write() comes before the result, and
                // the result is printed quoted. An error gives the line and column and no result.
                Assert.Equal(new[] { ">write('ext'); Path.GetExtension(CurrentDBFFileName)", "ext", "\".dbf\"",
                    ">missing + 1", "missing is not defined (line 1, column 1)", ">gacinst('none.dll')" }, console.Lines.Take(6));
                // The gacinst failure text lands on the line after its echo.
                Assert.Contains("fusion", console.Lines[6]);

                // Failed lines are not kept: Up brings back the first line, and Enter runs it again.
                typeof(CommandWindowForm).GetMethod("textBoxConsole_KeyDown", NonPublic).Invoke(window, new object[] { console, new KeyEventArgs(Keys.Up) });
                Assert.Equal(">write('ext'); Path.GetExtension(CurrentDBFFileName)", console.Lines.Last());

                // An empty Enter runs the recalled line, so its result is again the second-to-last
                // line.
                Type(console, window, "");
                Assert.Equal("\".dbf\"", console.Lines[console.Lines.Length - 2]);
                // "bye" closes the window.
                Type(console, window, "bye");
                Assert.True(window.IsDisposed);
            }
            finally { main.Dispose(); }
        }

        [Fact]
        public void ObjectToStringFormatsValuesForTheConsole()
        {
            Assert.Equal("(null)", Interpreter.ObjectToString(null));
            // Strings are quoted, with quotes and newlines escaped.
            Assert.Equal("\"a\\\"b\\n\"", Interpreter.ObjectToString("a\"b\n"));
            // A 70-character string is cut to its first 60 characters followed by "...".
            Assert.Equal("\"" + new string('x', 60) + "...\"", Interpreter.ObjectToString(new string('x', 70)));
            Assert.Equal("0xFF", Interpreter.ObjectToString(new IntPtr(255)));
            Assert.Equal("System.Int32[3]{ 1, 2, 3 }", Interpreter.ObjectToString(new[] { 1, 2, 3 }));
            // A [2,3] array shows each dimension's upper bound: [1][2].
            Assert.Equal("System.Int32[1][2]", Interpreter.ObjectToString(new int[2, 3]));
            // Long arrays list only their first elements before ",... }".
            Assert.EndsWith(",... }", Interpreter.ObjectToString(Enumerable.Range(0, 100).ToArray()));
            // Other collections show only their type and element count.
            Assert.Equal("<System.Collections.ArrayList [0]>", Interpreter.ObjectToString(new System.Collections.ArrayList()));

            Interpreter interpreter = new Interpreter(null, new ConsoleInterpreter(null));
            // A function shows its wrapped signature rather than being called.
            Assert.Equal("<FunctionWrapper Double round( Double a, Object digits )>", Interpreter.ObjectToString(interpreter.Eval("round")));
        }

        [Fact]
        public void ParseChecksSyntaxOnly()
        {
            Interpreter interpreter = new Interpreter(null, new ConsoleInterpreter(null));
            // Names that are not defined yet do not fail a syntax check.
            Assert.True(interpreter.Parse("var x = notDefinedYet(1); x + 2;"));
            Assert.False(interpreter.Parse("var x = (1 + ;"));
        }

        [Fact]
        public void ScriptHelpersDetectTextRoundTripAndRound()
        {
            byte[] utf16 = Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes("Grüße")).ToArray();
            // The UTF-16 byte order mark is what selects the decoding.
            Assert.Equal("Grüße", InternalScriptObject.detectText(utf16));

            // (Mono's SoapFormatter loops on a DataSet's XML, so the round trip uses a Hashtable.)
            string file = Path.Combine(TestUtil.TempDir(), "values.xml");
            InternalScriptObject.save(new System.Collections.Hashtable { { "Name", "Ann" } }, file);
            Assert.Equal("Ann", ((System.Collections.Hashtable)InternalScriptObject.load(file))["Name"]);
            // Four raw bytes 7,0,0,0 load as the little-endian Int32 7.
            Assert.Equal(7, InternalScriptObject.load(new byte[] { 7, 0, 0, 0 }));

            // 2.5 rounds away from zero to 3, not to the even 2.
            Assert.Equal(3, InternalScriptObject.round(2.5, null));
            Assert.Equal(2.35, InternalScriptObject.round(2.346, 2), 10);
            // Negative digits round to the left of the point: 1234 to hundreds gives 1200.
            Assert.Equal(1200, InternalScriptObject.round(1234, -2));
            // -2.7 gives -3, away from zero.
            Assert.Equal(-3, InternalScriptObject.round(-2.7, null));

            // A command with more output than a pipe holds is read to its end.
            System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(() => InternalScriptObject.run("seq 1 100000"));
            // The timeout turns a hang into a failed test.
            Assert.True(run.Wait(20000));
            Assert.EndsWith("\n100000\n", run.Result);
        }
    }
}
