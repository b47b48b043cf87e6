using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DbViewer.DAL;

namespace DbViewer.ToolForms
{
    /// <summary>
    /// Modal parameter dialog of a tool: one input per option and, for a tool with a job file
    /// extension, a job file chooser.
    /// </summary>
    public class ToolFormJF : Form
    {
        private Table table;
        private string jobFileExt;
        private ToolTaskOptionsSet options;
        /// <summary>
        /// Set through NeedJobfile before the dialog is shown; only ok_Click reads it.
        /// </summary>
        private bool needJobfile = false;

        private TableLayoutPanel layout;
        /// <summary>
        /// inputs[i] belongs to options[i]. Both are read by the same index, so their order must
        /// match.
        /// </summary>
        private Control[] inputs;
        private TextBox textBoxJobFile;

        #region Constructor

        public ToolFormJF(Table table, string title, string jobFileExt, ToolTaskOptionsSet options)
        {
            this.table = table;
            this.jobFileExt = jobFileExt;
            this.options = options;

            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            layout = new TableLayoutPanel();
            layout.ColumnCount = 2;
            layout.AutoSize = true;
            layout.Padding = new Padding(8);
            layout.Dock = DockStyle.Fill;

            // A null options set gives a dialog with no option rows.
            int count = options == null ? 0 : options.Count;
            inputs = new Control[count];
            for (int i = 0; i < count; i++)
            {
                inputs[i] = createInput(options[i]);
                addRow(options[i].Title, inputs[i]);
            }

            // A null extension means the tool takes no job file. textBoxJobFile then stays null,
            // and GetTaskContext and ok_Click check for that.
            if (jobFileExt != null)
            {
                textBoxJobFile = new TextBox();
                textBoxJobFile.Width = 220;
                Button browse = new Button();
                browse.Text = "...";
                browse.Width = 30;
                browse.Click += new EventHandler(browse_Click);
                FlowLayoutPanel jobFile = new FlowLayoutPanel();
                jobFile.AutoSize = true;
                jobFile.WrapContents = false;
                jobFile.Margin = new Padding(0);
                jobFile.Controls.Add(textBoxJobFile);
                jobFile.Controls.Add(browse);
                addRow("Job file (*." + jobFileExt + ")", jobFile);
            }

            Button ok = new Button();
            ok.Text = "OK";
            // OK has no DialogResult of its own. ok_Click sets it only after the checks pass, so a
            // failed check keeps the dialog open.
            ok.Click += new EventHandler(ok_Click);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.Anchor = AnchorStyles.Right;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            // The buttons go into the row after the last added row.
            layout.Controls.Add(buttons, 1, layout.RowCount);

            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.Add(layout);
        }

        #endregion

        #region Properties

        public bool NeedJobfile
        {
            get { return needJobfile; }
            set { needJobfile = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The task name is the dialog title; the options carry the values entered.
        /// </summary>
        public ToolTaskContext GetTaskContext()
        {
            // Values are read again here, so the options match the inputs even without OK. The
            // list of non-numbers is not used here.
            readValues();
            ToolTaskContext context = new ToolTaskContext();
            context.TaskName = this.Text;
            context.Table = table;
            context.Options = options;
            // An empty box leaves JobFileName unset. The file's existence is not checked here.
            if (textBoxJobFile != null && textBoxJobFile.Text != "")
            {
                context.JobFileName = textBoxJobFile.Text;
            }
            return context;
        }

        private Control createInput(ToolTaskOption option)
        {
            switch (option.Type)
            {
                case ToolTaskOptionType.Choice:
                    return new CheckBox();
                case ToolTaskOptionType.FieldList:
                    CheckedListBox fieldList = new CheckedListBox();
                    fieldList.CheckOnClick = true;
                    fieldList.Width = 250;
                    // The list holds the table's columns as they are when the dialog is built.
                    foreach (DataColumn column in table.Columns)
                    {
                        fieldList.Items.Add(column.ColumnName);
                    }
                    return fieldList;
                case ToolTaskOptionType.OffSetState:
                    ComboBox fieldBox = new ComboBox();
                    fieldBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    fieldBox.Width = 250;
                    // The empty first entry leaves the slot unused.
                    fieldBox.Items.Add("");
                    foreach (DataColumn column in table.Columns)
                    {
                        fieldBox.Items.Add(column.ColumnName);
                    }
                    return fieldBox;
                default:
                    TextBox textBox = new TextBox();
                    textBox.Width = 250;
                    // Every type not handled above, Number included, gets a text box, and only
                    // these take the default.
                    if (option.DefaultValue != null)
                    {
                        textBox.Text = option.DefaultValue.ToString();
                    }
                    return textBox;
            }
        }

        private void addRow(string title, Control input)
        {
            Label label = new Label();
            label.Text = title;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            // The label and its input share the current last row, and RowCount is raised only
            // after both are placed.
            layout.Controls.Add(label, 0, layout.RowCount);
            layout.Controls.Add(input, 1, layout.RowCount);
            layout.RowCount++;
        }

        /// <summary>
        /// Copies what the inputs hold into the options; an empty input leaves the value null.
        /// Returns the titles of Number options whose text is not a number.
        /// </summary>
        private ArrayList readValues()
        {
            ArrayList notNumbers = new ArrayList();
            for (int i = 0; i < inputs.Length; i++)
            {
                ToolTaskOption option = options[i];
                switch (option.Type)
                {
                    case ToolTaskOptionType.Choice:
                        // A Choice is never null, so a required Choice is never reported as
                        // missing.
                        option.Value = ((CheckBox)inputs[i]).Checked;
                        break;
                    case ToolTaskOptionType.FieldList:
                        ArrayList fields = new ArrayList(((CheckedListBox)inputs[i]).CheckedItems);
                        // No checked field gives null, not an empty list, so a required list with
                        // nothing checked counts as missing.
                        option.Value = fields.Count > 0 ? fields : null;
                        break;
                    case ToolTaskOptionType.OffSetState:
                        string field = (string)((ComboBox)inputs[i]).SelectedItem;
                        // Both the empty first entry and no selection give null.
                        option.Value = String.IsNullOrEmpty(field) ? null : field;
                        break;
                    case ToolTaskOptionType.Number:
                        int number;
                        string text = inputs[i].Text.Trim();
                        // The value is reset first so that a number from an earlier read does not
                        // survive bad text. " 12 " gives 12; "abc" gives null and reports the
                        // title; an empty box gives null silently.
                        option.Value = null;
                        if (Int32.TryParse(text, out number))
                            option.Value = number;
                        else if (text != "")
                            notNumbers.Add(option.Title);
                        break;
                    default:
                        // Text is kept untrimmed, and only an exactly empty box gives null.
                        option.Value = inputs[i].Text == "" ? null : inputs[i].Text;
                        break;
                }
            }
            return notNumbers;
        }

        #endregion

        #region Event handlers

        private void browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "*." + jobFileExt + "|*." + jobFileExt;
            // The chooser opens in the folder of the table's file. A table that is not a DBFTable
            // makes this cast throw.
            dialog.InitialDirectory = Path.GetDirectoryName(((DBFTable)table).FileName);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                textBoxJobFile.Text = dialog.FileName;
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            ArrayList notNumbers = readValues();
            // Only a file that exists counts; a typed path to a missing file does not.
            bool jobFileExist = textBoxJobFile != null && File.Exists(textBoxJobFile.Text);

            ArrayList missing = new ArrayList();
            for (int i = 0; i < inputs.Length; i++)
            {
                // IsRequired is told whether a job file exists, so whether an option is required
                // can depend on it.
                if (options[i].IsRequired(jobFileExist) && options[i].Value == null)
                {
                    missing.Add(options[i].Title);
                }
            }
            if (needJobfile && !jobFileExist)
            {
                missing.Add("Job file");
            }

            string message = "";
            if (missing.Count > 0)
                message += "Please fill in: " + String.Join(", ", (string[])missing.ToArray(typeof(string))) + ". ";
            if (notNumbers.Count > 0)
                message += "Not a number: " + String.Join(", ", (string[])notNumbers.ToArray(typeof(string))) + ".";
            // Both lists go into one warning, for example "Please fill in: Filter, Job file. Not a
            // number: Width." Returning without a DialogResult keeps the dialog open.
            if (message != "")
            {
                MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
