using System;
using System.IO;
using System.Windows.Forms;
using DbViewer.DAL;

namespace DbViewer.Import
{
    /// <summary>
    /// Manual mode: the user enters the delimiter, line delimiter, column size and destination,
    /// and OK imports the file through ASCIIImporter.
    /// </summary>
    public class ManuallyEnterForm : Form
    {
        #region private members

        private Label labelSrc;
        private Label labelDelimiter;
        private ComboBox delimiterComboBox;
        private Label labelLineDelimiter;
        private ComboBox lineDelimiterComboBox;
        private Label labelColumnSize;
        private TextBox columnSizeTextBox;
        private Label labelDst;
        private TextBox dstTextBox;
        private Button browseBtn;
        private Button okBtn;
        private Button cancelBtn;

        /// <summary>
        /// The order must match the lineDelimiterComboBox items "CR LF", "LF", "CR", because the
        /// selected index reads this array.
        /// </summary>
        private static readonly string[] _lineDelimiters = new string[] { "\r\n", "\n", "\r" };

        private string _srcFileName;
        private string _dstFileName = null;

        #endregion

        #region ctors

        public ManuallyEnterForm(string srcFileName)
        {
            _srcFileName = srcFileName;
            InitializeComponent();
            labelSrc.Text = "Source file: " + srcFileName;
            dstTextBox.Text = Path.ChangeExtension(srcFileName, ".dbf");
        }

        #endregion

        #region acsessors

        public string DstFileName
        {
            get { return _dstFileName; }
        }

        #endregion

        #region private methods

        private void InitializeComponent()
        {
            this.labelSrc = new Label();
            this.labelDelimiter = new Label();
            this.delimiterComboBox = new ComboBox();
            this.labelLineDelimiter = new Label();
            this.lineDelimiterComboBox = new ComboBox();
            this.labelColumnSize = new Label();
            this.columnSizeTextBox = new TextBox();
            this.labelDst = new Label();
            this.dstTextBox = new TextBox();
            this.browseBtn = new Button();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.SuspendLayout();

            this.labelSrc.Location = new System.Drawing.Point(12, 9);
            this.labelSrc.Size = new System.Drawing.Size(360, 16);

            this.labelDelimiter.AutoSize = true;
            this.labelDelimiter.Location = new System.Drawing.Point(12, 38);
            this.labelDelimiter.Text = "Delimiter:";
            this.delimiterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.delimiterComboBox.Location = new System.Drawing.Point(110, 35);
            this.delimiterComboBox.Size = new System.Drawing.Size(120, 21);
            this.delimiterComboBox.Items.AddRange(new object[] { ASCIIDelimiterTypes.COMMA, ASCIIDelimiterTypes.TAB });
            this.delimiterComboBox.SelectedIndex = 0;

            this.labelLineDelimiter.AutoSize = true;
            this.labelLineDelimiter.Location = new System.Drawing.Point(12, 65);
            this.labelLineDelimiter.Text = "Line delimiter:";
            this.lineDelimiterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lineDelimiterComboBox.Location = new System.Drawing.Point(110, 62);
            this.lineDelimiterComboBox.Size = new System.Drawing.Size(120, 21);
            this.lineDelimiterComboBox.Items.AddRange(new object[] { "CR LF", "LF", "CR" });
            this.lineDelimiterComboBox.SelectedIndex = 0;

            this.labelColumnSize.AutoSize = true;
            this.labelColumnSize.Location = new System.Drawing.Point(12, 92);
            this.labelColumnSize.Text = "Column size:";
            this.columnSizeTextBox.Location = new System.Drawing.Point(110, 89);
            this.columnSizeTextBox.Size = new System.Drawing.Size(120, 20);
            this.columnSizeTextBox.Text = "255";

            this.labelDst.AutoSize = true;
            this.labelDst.Location = new System.Drawing.Point(12, 119);
            this.labelDst.Text = "Destination:";
            this.dstTextBox.Location = new System.Drawing.Point(110, 116);
            this.dstTextBox.Size = new System.Drawing.Size(215, 20);

            this.browseBtn.FlatStyle = FlatStyle.Flat;
            this.browseBtn.Location = new System.Drawing.Point(331, 114);
            this.browseBtn.Size = new System.Drawing.Size(41, 23);
            this.browseBtn.Text = "...";
            this.browseBtn.Click += new EventHandler(this.browseBtn_Click);

            this.okBtn.FlatStyle = FlatStyle.Flat;
            this.okBtn.Location = new System.Drawing.Point(216, 152);
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.Text = "OK";
            this.okBtn.Click += new EventHandler(this.okBtn_Click);

            this.cancelBtn.FlatStyle = FlatStyle.Flat;
            this.cancelBtn.Location = new System.Drawing.Point(297, 152);
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.DialogResult = DialogResult.Cancel;

            this.ClientSize = new System.Drawing.Size(384, 187);
            this.Controls.Add(this.labelSrc);
            this.Controls.Add(this.labelDelimiter);
            this.Controls.Add(this.delimiterComboBox);
            this.Controls.Add(this.labelLineDelimiter);
            this.Controls.Add(this.lineDelimiterComboBox);
            this.Controls.Add(this.labelColumnSize);
            this.Controls.Add(this.columnSizeTextBox);
            this.Controls.Add(this.labelDst);
            this.Controls.Add(this.dstTextBox);
            this.Controls.Add(this.browseBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manually Enter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void browseBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "(*.dbf)|*.dbf";
            saveFileDialog.FileName = dstTextBox.Text;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                dstTextBox.Text = saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Imports and closes with OK; an error is shown and the form stays open.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // An empty destination opens the save dialog. If it is still empty, nothing is
            // imported.
            if (dstTextBox.Text == string.Empty)
            {
                browseBtn_Click(sender, e);
                if (dstTextBox.Text == string.Empty) return;
            }
            ASCIIImporter importer = new ASCIIImporter(_srcFileName);
            // The cast holds because the combo box items are ASCIIDelimiterTypes values.
            importer.Delimiter = (ASCIIDelimiterTypes)delimiterComboBox.SelectedItem;
            importer.LineDelimiter = _lineDelimiters[lineDelimiterComboBox.SelectedIndex];
            // Passed on as typed; nothing here checks that it is a number.
            importer.ColumnSize = columnSizeTextBox.Text;
            try
            {
                DBFTable table = (DBFTable)importer.Create(DbTypes.DBF, dstTextBox.Text);
                // The table is closed right away; the caller gets only DstFileName.
                table.Close();
                _dstFileName = dstTextBox.Text;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exp)
            {
                MessageBox.Show(this, exp.Message);
            }
        }

        #endregion
    }
}
