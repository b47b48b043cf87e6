using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DbViewer.Forms;
using newChildForm = DPEditor.newChildForm;
using Xunit;

namespace DbViewer.Tests
{
    /// <summary>
    /// Jobs 14 and 16: the editor window opened by Form1.openEditor, with ScintillaTest.Scintilla on
    /// the user32 stand-in.
    /// </summary>
    [Collection("UI")]
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// Handlers and openEditor are private instance members, so every reflection lookup here
        /// uses these flags.
        /// </summary>
        private const BindingFlags NonPublic = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly string dir = TestUtil.TempDir();
        private readonly Form1 main = TestUtil.NewMainForm();
        private DPEditor.Form1 editor;

        /// <summary>
        /// The editor can stay null when a test fails before Open. It is disposed before the main
        /// form that opened it.
        /// </summary>
        public void Dispose()
        {
            if (editor != null)
                editor.Dispose();
            main.Dispose();
        }

        /// <summary>
        /// The overload is picked from the arguments' runtime types: one string opens a file, two
        /// strings open text under a title. The newest editor window is taken, and pumping lets its
        /// single MDI child appear.
        /// </summary>
        private newChildForm Open(params object[] args)
        {
            typeof(Form1).GetMethod("openEditor", NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(main, args);
            editor = Application.OpenForms.OfType<DPEditor.Form1>().Last();
            TestUtil.Pump(100);
            return (newChildForm)editor.MdiChildren.Single();
        }

        private void Menu(string handler)
        {
            // The editor itself is passed as sender, as a menu click would.
            typeof(DPEditor.Form1).GetMethod(handler, NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
        }

        private static string Text(ScintillaTest.Scintilla sc)
        {
            // Capacity is the text length plus one, so 12 for "hello world".
            StringBuilder sb = new StringBuilder(sc.GetTextLength() + 1);
            sc.GetText(ref sb);
            return sb.ToString();
        }

        [Fact]
        public void OpenedFileSavedUnderAnotherNameKeepsItsText()
        {
            string path = Path.Combine(dir, "out.txt"), copy = Path.Combine(dir, "copy.txt");
            File.WriteAllText(path, "NAME\tAGE\r\nAnn\t30\r\nBob\t41\r\n");
            newChildForm child = Open(path);
            Assert.Equal(path, child.GetFilePath());
            // Three line breaks give four lines, because the empty line after the last break
            // counts.
            Assert.Equal(4, child.getLineCount());

            child.SaveFile(copy);
            Assert.Equal(File.ReadAllText(path), File.ReadAllText(copy));
        }

        [Fact]
        public void TextOpensInANewDocument()
        {
            newChildForm child = Open("FileInfo Output", "Records: 4\nFields: 3\n");
            Assert.Equal("Records: 4\nFields: 3\n", Text(editor.SC));
            Assert.True(child.GetNewFile());
            Assert.Equal("FileInfo Output", child.GetChildTab().Text);
        }

        [Fact]
        public void UndoTakesBackOnlyTheLastPasteAndRedoPutsItBack()
        {
            string path = Path.Combine(dir, "hello.txt");
            File.WriteAllText(path, "hello world");
            Open(path);
            Menu("selectAllItem_Click");
            Menu("copyItem_Click");
            editor.SC.GotoPosition(11);
            Menu("pasteItem_Click");
            // Clipboard is "hello world", and pasting at 11 doubles it. Cutting 0..6 leaves
            // "worldhello world" and puts "hello " on the clipboard. Pasting puts it back, so only
            // that paste is undone.
            editor.SC.SetSelectedText(0, 6);
            Menu("cutItem_Click");
            Menu("pasteItem_Click");
            Menu("undoItem_Click");
            Assert.Equal("worldhello world", Text(editor.SC));
            Menu("redoItem_Click");
            Assert.Equal("hello worldhello world", Text(editor.SC));
        }

        [Fact]
        public void FindNextSelectsTheFollowingMatchAndMatchCaseHoldsFindPrevious()
        {
            Open("t", "one Two one two");
            editor.SC.GotoPosition(0);
            ((TextBox)editor.Controls.Find("findText", true).Single()).Text = "two";
            Menu("findNextItem_Click");
            Menu("findNextItem_Click");
            Assert.Equal(16, editor.SC.GetPosition());
            ((CheckBox)editor.Controls.Find("caseBox", true).Single()).Checked = true;
            // With match case on, a search backwards does not land on "Two", so the last "two"
            // stays selected and the cut removes it.
            Menu("findPrevItem_Click");
            Assert.Equal(16, editor.SC.GetPosition());
            Menu("cutItem_Click");
            Assert.Equal("one Two one ", Text(editor.SC));
        }

        [Fact]
        public void GetLineKeepsTheLineEnds()
        {
            newChildForm child = Open("t", "a\r\nbb\ncc\rd");
            // CR LF, a lone LF and a lone CR each end a line and stay on it. The last line has no
            // end.
            Assert.Equal(new[] { "a\r\n", "bb\n", "cc\r", "d" }, child.getFullString());
        }

        [Fact]
        public void SaveFileWritesLinesLongerThanTheFirstUnchanged()
        {
            string path = Path.Combine(dir, "lines.txt");
            Open("t", "x\nlonger line\r\n\nlast line without end");
            editor.SC.SaveFile(path);
            Assert.Equal("x\nlonger line\r\n\nlast line without end", File.ReadAllText(path));
            // A save clears the changed flag.
            Assert.False(editor.SC.Dirty);
        }

        [Fact]
        public void ReadingAnEmptyFileEmptiesTheText()
        {
            string path = Path.Combine(dir, "empty.txt");
            File.WriteAllText(path, "");
            Open("t", "gone");
            // Reading a file replaces the text, so an empty file must leave nothing of "gone".
            editor.SC.ReadFile(path);
            Assert.Equal("", Text(editor.SC));
        }

        [Fact]
        public void ClosingAChangedDocumentAsksAndCancelKeepsIt()
        {
            string path = Path.Combine(dir, "t.txt");
            File.WriteAllText(path, "changed");
            newChildForm child = Open(path);
            Menu("selectAllItem_Click");
            Menu("copyItem_Click");
            editor.SC.GotoPosition(7);
            Menu("pasteItem_Click");
            Assert.Equal("Unsaved document", TestUtil.Field<StatusBarPanel>(editor, "statusPanel").Text);
            Menu("saveItem_Click");
            Assert.Equal("Document Saved", TestUtil.Field<StatusBarPanel>(editor, "statusPanel").Text);
            Assert.Equal("changedchanged", File.ReadAllText(path));
            // A paste after the save marks the document changed again, so closing asks.
            Menu("pasteItem_Click");
            List<string> asked = TestUtil.AutoAnswer(DialogResult.Cancel, () => child.Close());
            Assert.Contains("DPEditor: Save changes to " + path + "?", asked);
            Assert.False(child.IsDisposed);
            // Cancel leaves the child open and the editor's form count at 1.
            Assert.Equal(1, editor.forms);

            // No discards the changes, and the count drops to 0.
            TestUtil.AutoAnswer(DialogResult.No, () => child.Close());
            Assert.True(child.IsDisposed);
            Assert.Equal(0, editor.forms);
            Assert.Empty(editor.MdiChildren);
        }
    }
}
