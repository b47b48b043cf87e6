using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DbViewer.Import
{
    /// <summary>
    /// Shows what the parser found in the source file and a preview of its rows. The user may
    /// take the first row as field names, leave fields out and choose the destination .dbf; OK
    /// saves the file through the parser.
    /// </summary>
    public class ASCIIInteractiveImporterForm : Form
    {
        #region private members

        private Label labelInfo;
        private CheckBox firstRowCheckBox;
        private DataGridView previewGrid;
        private Label labelFields;
        private CheckedListBox fieldsList;
        private Label labelDst;
        private TextBox dstTextBox;
        private Button browseBtn;
        private Button okBtn;
        private Button cancelBtn;

        private FileParser _fileParser;
        private string _dstFileName = null;

        #endregion

        #region ctors

        /// <summary>
        /// newStructure is true when the fields come from the file itself (interactive mode) and
        /// false when they come from a .dbf (inherit and copy modes).
        /// </summary>
        public ASCIIInteractiveImporterForm(FileParser fileParser, bool newStructure)
        {
            // Assigned before InitializeComponent, whose DataBindingComplete handler reads the
            // parser's columns.
            _fileParser = fileParser;
            InitializeComponent();

            labelInfo.Text = "Source file: " + fileParser.SrcFilePath + "\n"
                + "ASCII type: " + fileParser.ASCIIType + "    Delimiter: " + fileParser.Delimiter + "\n"
                + "Records: " + fileParser.RecordSize + "    Fields: " + fileParser.FieldCount + "\n"
                + "Structure: " + (newStructure ? "new, from the file" : "from the .dbf");
            firstRowCheckBox.Checked = fileParser.UseFirstRowsAsHeaders;
            firstRowCheckBox.Enabled = fileParser.UseFirstRecordsForFieldNameEnabled;
            // The handler is attached only after Checked is set from the parser, so this first
            // assignment does not write back to the parser or refresh the fields a second time.
            firstRowCheckBox.CheckedChanged += new EventHandler(this.firstRowCheckBox_CheckedChanged);
            previewGrid.DataSource = fileParser.DataTable;
            dstTextBox.Text = Path.ChangeExtension(fileParser.SrcFilePath, ".dbf");
            RefreshFields();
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
            this.labelInfo = new Label();
            this.firstRowCheckBox = new CheckBox();
            this.previewGrid = new DataGridView();
            this.labelFields = new Label();
            this.fieldsList = new CheckedListBox();
            this.labelDst = new Label();
            this.dstTextBox = new TextBox();
            this.browseBtn = new Button();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.previewGrid)).BeginInit();
            this.SuspendLayout();

            this.labelInfo.Location = new System.Drawing.Point(12, 9);
            this.labelInfo.Size = new System.Drawing.Size(560, 56);

            this.firstRowCheckBox.AutoSize = true;
            this.firstRowCheckBox.Location = new System.Drawing.Point(12, 70);
            this.firstRowCheckBox.Text = "Use first row as field names";

            this.previewGrid.Location = new System.Drawing.Point(12, 95);
            this.previewGrid.Size = new System.Drawing.Size(400, 250);
            this.previewGrid.ReadOnly = true;
            this.previewGrid.AllowUserToAddRows = false;
            this.previewGrid.AllowUserToDeleteRows = false;
            this.previewGrid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.previewGrid_DataBindingComplete);

            this.labelFields.AutoSize = true;
            this.labelFields.Location = new System.Drawing.Point(420, 76);
            this.labelFields.Text = "Fields (uncheck to leave out):";

            this.fieldsList.CheckOnClick = true;
            this.fieldsList.Location = new System.Drawing.Point(420, 95);
            this.fieldsList.Size = new System.Drawing.Size(152, 250);

            this.labelDst.AutoSize = true;
            this.labelDst.Location = new System.Drawing.Point(12, 358);
            this.labelDst.Text = "Destination:";

            this.dstTextBox.Location = new System.Drawing.Point(85, 355);
            this.dstTextBox.Size = new System.Drawing.Size(440, 20);

            this.browseBtn.FlatStyle = FlatStyle.Flat;
            this.browseBtn.Location = new System.Drawing.Point(531, 353);
            this.browseBtn.Size = new System.Drawing.Size(41, 23);
            this.browseBtn.Text = "...";
            this.browseBtn.Click += new EventHandler(this.browseBtn_Click);

            this.okBtn.FlatStyle = FlatStyle.Flat;
            this.okBtn.Location = new System.Drawing.Point(416, 390);
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.Text = "OK";
            this.okBtn.Click += new EventHandler(this.okBtn_Click);

            this.cancelBtn.FlatStyle = FlatStyle.Flat;
            this.cancelBtn.Location = new System.Drawing.Point(497, 390);
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.DialogResult = DialogResult.Cancel;

            this.ClientSize = new System.Drawing.Size(584, 425);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.firstRowCheckBox);
            this.Controls.Add(this.previewGrid);
            this.Controls.Add(this.labelFields);
            this.Controls.Add(this.fieldsList);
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
            this.Text = "ASCII Interactive Importer";
            ((System.ComponentModel.ISupportInitialize)(this.previewGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Lists the fields as they will be written and names the preview columns after them.
        /// </summary>
        private void RefreshFields()
        {
            fieldsList.Items.Clear();
            List<ColumnInfo> columns = _fileParser.ColumnsInfo;
            for (int i = 0; i < columns.Count; i++)
            {
                // Any type not listed below shows as C. Only numeric fields show decimals, e.g.
                // "PRICE N(10,2)" but "NAME C(20)".
                string type = "C";
                switch (columns[i].Type)
                {
                    case ColumnTypes.Numeric: type = "N"; break;
                    case ColumnTypes.Logical: type = "L"; break;
                    case ColumnTypes.Date: type = "D"; break;
                }
                // Items start checked, so every field is kept unless unchecked. Item i stands for
                // column i, and okBtn_Click relies on that when it collects left-out indexes.
                fieldsList.Items.Add(columns[i].Name + " " + type + "(" + columns[i].Size + (columns[i].Type == ColumnTypes.Numeric ? "," + columns[i].Decimal : "") + ")", true);
            }
            // Headers are renamed here as well as on rebinding, so a change of header row shows
            // even if the grid does not rebind. The handler ignores its event args, so null is
            // passed.
            previewGrid_DataBindingComplete(previewGrid, null);
        }

        private void previewGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            List<ColumnInfo> columns = _fileParser.ColumnsInfo;
            // Bounded by both counts because the grid and ColumnsInfo may differ in column count.
            for (int i = 0; i < columns.Count && i < previewGrid.Columns.Count; i++)
            {
                previewGrid.Columns[i].HeaderText = columns[i].Name;
            }
        }

        private void firstRowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The parser is updated first so RefreshFields reads the columns under the new
            // setting.
            _fileParser.UseFirstRowsAsHeaders = firstRowCheckBox.Checked;
            RefreshFields();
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
        /// Unchecked fields are left out. A cancel from the progress form closes with Cancel,
        /// any other error is shown and closes with Abort.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // An empty destination opens the save dialog. If it is still empty, the form stays
            // open and nothing is saved.
            if (dstTextBox.Text == string.Empty)
            {
                browseBtn_Click(sender, e);
                if (dstTextBox.Text == string.Empty) return;
            }
            // These are list positions, which equal positions in ColumnsInfo as listed by
            // RefreshFields.
            List<int> leftOutFields = new List<int>();
            for (int i = 0; i < fieldsList.Items.Count; i++)
            {
                if (!fieldsList.GetItemChecked(i)) leftOutFields.Add(i);
            }
            try
            {
                _fileParser.saveDataTableToDstFileDBF(dstTextBox.Text, leftOutFields, false);
                // Set only after a successful save, so DstFileName stays null on Cancel and Abort.
                _dstFileName = dstTextBox.Text;
                this.DialogResult = DialogResult.OK;
            }
            catch (UserCancelException)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception exp)
            {
                MessageBox.Show(this, exp.Message);
                this.DialogResult = DialogResult.Abort;
            }
        }

        #endregion
    }
}
