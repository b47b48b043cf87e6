/*
 * A console window that runs script commands typed into a read-only black text box against the
 * main form. Keystrokes are applied by hand in textBoxConsole_KeyPress, and only the last line,
 * after its '>' prompt, can be edited. Enter passes that line to Execute, which runs it through
 * ConsoleInterpreter, hands the interpreter's batch executor to the main form's background runner,
 * prints any output and keeps the command in a history list. textBoxConsole_KeyDown walks that
 * history with the Up and Down keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DbViewer.CustomToolsForm
{
    public class CommandWindowForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox textBoxConsole;

        private Javascript.ConsoleInterpreter _consoleInterpreter = null;
        private List<string> _commandList = new List<string>();
        /// <summary>
        /// Set after each successful command, so the next Up shows the newest command without
        /// stepping back, and Down does nothing until Up has been pressed.
        /// </summary>
        private bool _moveUp = false;
        /// <summary>
        /// Index into _commandList of the command last shown. It is kept within 0..Count-1 by the
        /// Up and Down branches.
        /// </summary>
        private int _currentCommandIndex = 0;
        private Forms.Form1 _mainForm = null;

        public CommandWindowForm(Forms.Form1 mainForm)
        {
            InitializeComponent();
            // Puts the caret just after the initial ">" prompt.
            textBoxConsole.SelectionStart = 1;
            _consoleInterpreter = new Javascript.ConsoleInterpreter(mainForm);
            _mainForm = mainForm;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBoxConsole = new TextBox();
            this.SuspendLayout();
            // 
            // textBoxConsole
            // 
            this.textBoxConsole.BackColor = Color.Black;
            this.textBoxConsole.Dock = DockStyle.Fill;
            this.textBoxConsole.Font = new Font("Courier New", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.textBoxConsole.ForeColor = Color.White;
            this.textBoxConsole.Location = new Point(0, 0);
            this.textBoxConsole.Margin = new Padding(2);
            this.textBoxConsole.Multiline = true;
            this.textBoxConsole.Name = "textBoxConsole";
            this.textBoxConsole.ReadOnly = true;
            this.textBoxConsole.ScrollBars = ScrollBars.Vertical;
            this.textBoxConsole.Size = new Size(662, 302);
            this.textBoxConsole.TabIndex = 0;
            this.textBoxConsole.Text = ">";
            this.textBoxConsole.KeyPress += new KeyPressEventHandler(this.textBoxConsole_KeyPress);
            this.textBoxConsole.TextChanged += new EventHandler(this.textBoxConsole_TextChanged);
            this.textBoxConsole.KeyDown += new KeyEventHandler(this.textBoxConsole_KeyDown);
            // 
            // CommandWindowForm
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(662, 302);
            this.Controls.Add(this.textBoxConsole);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommandWindowForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Command Window";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The text box is read-only, so every edit is made here. Keys typed while the caret is
        /// above the last line are ignored, and neither a '&gt;' nor a key typed just before a
        /// '&gt;' can change the prompt.
        /// </summary>
        private void textBoxConsole_KeyPress(object sender, KeyPressEventArgs e)
        {
            int lastIndex = textBoxConsole.Lines.Length - 1;
            if (lastIndex != -1 && textBoxConsole.SelectionStart < (textBoxConsole.Text.Length - textBoxConsole.Lines[lastIndex].Length))
            {
            }
            else
            {
                string text = textBoxConsole.Text;
                if (e.KeyChar == '>' || (text.Length > textBoxConsole.SelectionStart && text.Substring(textBoxConsole.SelectionStart, 1) == ">"))
                {
                    return;
                }

                if (e.KeyChar == (char)8)
                {
                    // Backspace never deletes the prompt or the line break before it.
                    if (textBoxConsole.SelectionStart != 0 && text.Substring(textBoxConsole.SelectionStart - 1, 1) != ">" && text.Substring(textBoxConsole.SelectionStart - 1, 1) != "\n")
                    {
                        int selStart = textBoxConsole.SelectionStart - 1;
                        textBoxConsole.Text = textBoxConsole.Text.Remove(selStart, 1);
                        textBoxConsole.SelectionStart = selStart;
                    }
                }
                else if (e.KeyChar == (char)13)
                {
                    textBoxConsole.AppendText("\r\n>");
                    // lastIndex was computed before the new prompt line was added, so it still
                    // points at the line just entered. The leading '>' is stripped from it.
                    Execute(textBoxConsole.Lines[lastIndex].TrimStart('>'));
                }
                else
                {
                    int selStart = textBoxConsole.SelectionStart;
                    textBoxConsole.Text = textBoxConsole.Text.Insert(textBoxConsole.SelectionStart, e.KeyChar.ToString());
                    textBoxConsole.SelectionStart = selStart + 1;
                }
            }

        }

        /// <summary>
        /// execute javascript code in console
        /// </summary>
        /// <param name="code"></param>
        private void Execute(string code)
        {
            // The words exit, quit and bye close the window, in any case, with trailing
            // semicolons, surrounding spaces or a leading '>' removed.
            if (code.ToLower().Trim().TrimEnd(';').TrimStart('>') == "exit" ||
                code.ToLower().Trim().TrimEnd(';').TrimStart('>') == "quit" ||
                code.ToLower().Trim().TrimEnd(';').TrimStart('>') == "bye")
            {
                Close();
                return;
            }

            try
            {
                code = code.Replace("\r\n", "");//replace new line during edit in console
                _consoleInterpreter.ExecuteInConsoleMode(code);
                _mainForm.runBackgroundTask(_consoleInterpreter.JSBatchTaskExecutor);
                // Only commands that ran without throwing reach the history.
                _commandList.Add(code);
                _currentCommandIndex = _commandList.Count - 1;
                _moveUp = true;
                string outmessage = _consoleInterpreter.OutMessage;
                if (outmessage != null)
                {
                    // Removes the '>' that Enter appended, so the output sits directly under the
                    // command and is followed by a fresh prompt.
                    textBoxConsole.Text = textBoxConsole.Text.Substring(0, textBoxConsole.Text.Length - 1);
                    textBoxConsole.AppendText(outmessage + "\r\n");
                    textBoxConsole.AppendText(">");
                }
            }
            catch (Exception exc)
            {
                textBoxConsole.Text = textBoxConsole.Text.Substring(0, textBoxConsole.Text.Length - 1);
                textBoxConsole.AppendText(exc.Message + "\r\n");
                textBoxConsole.AppendText(">");
                textBoxConsole.SelectionStart = textBoxConsole.Text.Length;
            }
        }

        private void textBoxConsole_TextChanged(object sender, EventArgs e)
        {
            // Any text change moves the caret to the end and scrolls there. Handlers that set
            // SelectionStart after changing Text override this.
            textBoxConsole.SelectionStart = textBoxConsole.Text.Length;
            textBoxConsole.ScrollToCaret();
        }

        private void textBoxConsole_KeyDown(object sender, KeyEventArgs e)
        {
            // Everything but the last line, so a recalled command replaces the current prompt
            // line.
            string text = textBoxConsole.Text.Substring(0, (textBoxConsole.Text.Length - textBoxConsole.Lines[textBoxConsole.Lines.Length - 1].Length));

            if (_commandList.Count > 0)
            {
                if (e.KeyCode == Keys.Up)
                {
                    // With history [a,b,c] after running c, the first Up shows c, and the next Up
                    // shows b. Down then shows c again and stops there.
                    if (_moveUp)
                    {
                        _moveUp = false;
                    }
                    else
                    {
                        if (_currentCommandIndex > 0 && _currentCommandIndex < _commandList.Count)
                            _currentCommandIndex--;
                    }

                    textBoxConsole.Text = text;
                    textBoxConsole.AppendText(">" + _commandList[_currentCommandIndex]);
                    textBoxConsole.SelectionStart = textBoxConsole.Text.Length;
                    textBoxConsole.ScrollToCaret();
                    // Marking the key handled stops the default caret movement between lines.
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Down)
                {
                    if (_moveUp)
                    {
                        return;
                    }
                    else
                    {
                        if (_currentCommandIndex >= 0 && _currentCommandIndex < _commandList.Count - 1)
                            _currentCommandIndex++;
                    }
                    textBoxConsole.Text = text;
                    textBoxConsole.AppendText(">" + _commandList[_currentCommandIndex]);
                    textBoxConsole.SelectionStart = textBoxConsole.Text.Length;
                    textBoxConsole.ScrollToCaret();
                    e.Handled = true;
                }
            }
        }
    }
}
