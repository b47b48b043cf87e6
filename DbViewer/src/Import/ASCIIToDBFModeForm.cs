/*
 * Asks for a source text file as the dialog loads, then imports it according to the checked
 * option, handing the work to an interactive importer form, a manual-entry form, or a FileParser
 * built against destination columns. Those columns come from a DBFHelper wrapping either the table
 * on the owner's current tab or a separately chosen .dbf file. The owner must be a Form1, since
 * both loading and the inherit and append options rely on it. Callers read DstFileName after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DbViewer.Forms;
using DbViewer.DAL;

namespace DbViewer.Import
{
    public class ASCIIToDBFModeForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Button okBtn;
        private Button cancelBtn;
        private GroupBox groupBox1;
        private RadioButton radioButton5;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private Label label1;
        private OpenFileDialog openFileDialog1;

        /// <summary>
        /// Load overwrites any value set through SrcFileName once the user picks a file, so the
        /// setter only matters if Load is skipped.
        /// </summary>
        protected string _srcFileName;
        /// <summary>
        /// Stays null until a child importer or manual-entry form supplies a name; the append
        /// branch never sets it.
        /// </summary>
        private string _dstFileName = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inherit and Append start disabled and are turned on only by the Load handler; all five
        /// options share groupBox1, so exactly one is checked when OK is pressed.
        /// </summary>
        private void InitializeComponent()
        {
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okBtn.Location = new System.Drawing.Point(168, 196);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 5;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelBtn.Location = new System.Drawing.Point(249, 196);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 6;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton5);
            this.groupBox1.Controls.Add(this.radioButton4);
            this.groupBox1.Controls.Add(this.radioButton3);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(311, 174);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "ASCII Import";
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.Location = new System.Drawing.Point(23, 142);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(182, 17);
            this.radioButton5.TabIndex = 1;
            this.radioButton5.Text = "Copy another database structure.";
            this.radioButton5.UseVisualStyleBackColor = true;
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Enabled = false;
            this.radioButton4.Location = new System.Drawing.Point(23, 119);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(172, 17);
            this.radioButton4.TabIndex = 1;
            this.radioButton4.Text = "Append onto current database.";
            this.radioButton4.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Enabled = false;
            this.radioButton3.Location = new System.Drawing.Point(23, 96);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(184, 17);
            this.radioButton3.TabIndex = 1;
            this.radioButton3.Text = "Inherit current database structure.";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(23, 73);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(97, 17);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "Manually enter.";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(23, 50);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(153, 17);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Use the Intractive Importer.";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(230, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Where will the destination structure come from?";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // ASCIIToDBFModeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 233);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ASCIIToDBFModeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ASCII To DBF";
            this.Load += new System.EventHandler(this.ASCIIToDBFModeForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        public ASCIIToDBFModeForm()
        {
            InitializeComponent();
        }

        public string SrcFileName
        {
            get { return _srcFileName; }
            set { _srcFileName = value; }
        }

        /// <summary>
        /// Read-only; the value is only meaningful after the dialog has closed.
        /// </summary>
        public string DstFileName
        {
            get { return _dstFileName; }
        }

        /// <summary>
        /// Closing a modal form ends ShowDialog with a Cancel result.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// The form hides itself while the source file is chosen. If the user cancels, setting
        /// DialogResult closes the dialog before it is ever shown.
        /// </summary>
        private void ASCIIToDBFModeForm_Load(object sender, EventArgs e)
        {
            Form1 form1 = this.Owner as Form1;

            // hide window.
            this.Visible = false;

            openFileDialog1.CheckFileExists = true;
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = "ASCII File  (*.txt)|*.txt|All files (*.*)|*.*";
            // CheckFileExists, set just above, keeps the dialog from returning a path that does
            // not exist.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                _srcFileName = openFileDialog1.FileName;

                // Assumes the owner is a Form1; with any other owner, form1 is null and this line
                // throws.
                if (form1.DBIsLoaded())
                {
                    radioButton3.Enabled = true;  // "Inherit current database structure."
                    radioButton4.Enabled = true;  // "Append onto current database."
                }

                this.Visible = true; //display
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Exactly one branch runs. UserCancelException becomes Cancel and any other error becomes
        /// Abort. The parser is always closed in finally.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            FileParser fileParser = null;
            try
            {
                if(radioButton1.Checked){ // "Use the Intractive Importer."
                    // Built from the source file alone, with no destination columns, unlike the
                    // inherit, append and copy branches.
                    fileParser = new FileParser(_srcFileName, this);
                    ASCIIInteractiveImporterForm asciiIIform = new ASCIIInteractiveImporterForm(fileParser, true);
                    if (asciiIIform.ShowDialog(this) == DialogResult.OK)
                    {
                        _dstFileName = asciiIIform.DstFileName;
                        this.DialogResult = DialogResult.OK;
                    }
                    // If the importer is cancelled, DialogResult is left unset and this dialog
                    // stays open.
                    return;
                }
                // Only the file name is passed; this branch creates no FileParser, so the finally
                // block has nothing to close.
                if(radioButton2.Checked){ // "Manually enter."
                    ManuallyEnterForm manuForm = new ManuallyEnterForm(_srcFileName);
                    if (manuForm.ShowDialog(this) == DialogResult.OK)
                    {
                        _dstFileName = manuForm.DstFileName;
                        this.DialogResult = DialogResult.OK;
                    }
                    return;
                }
                if(radioButton3.Checked){ // "Inherit current database structure."
                    Form1 form1 = this.Owner as Form1;
                    DBFTable dstTable = form1.CurrentTabPage.Table as DBFTable;
                    DBFHelper dstHelper = new DBFHelper(dstTable);
                    List<ColumnInfo> dstColumns = dstHelper.ColumnInfo; // ColumnInfo

                    // parse file
                    fileParser = new FileParser(_srcFileName, dstColumns, this);

                    // update ASCII Interactive Importer Form
                    ASCIIInteractiveImporterForm asciiIIform = new ASCIIInteractiveImporterForm(fileParser, false);
                    // Unlike the first branch, the importer's result is copied directly, so
                    // cancelling the importer also closes this dialog. DstFileName is read
                    // whatever the result.
                    this.DialogResult = asciiIIform.ShowDialog(this);
                    _dstFileName = asciiIIform.DstFileName;
                    return;
                }
                // Writes the parsed rows straight into the current table's file without any
                // importer form, then closes the dialog without setting DialogResult to OK.
                if (radioButton4.Checked)
                { // "Append onto current database."
                    Form1 form1 = this.Owner as Form1;
                    DBFTable dstTable = form1.CurrentTabPage.Table as DBFTable;
                    DBFHelper dstHelper = new DBFHelper(dstTable);
                    List<ColumnInfo> dstColumns = dstHelper.ColumnInfo; // ColumnInfo

                    // parse file
                    fileParser = new FileParser(_srcFileName, dstColumns, this);

                    // close current table; it is opened again even when the save fails.
                    dstTable.Close();
                    try
                    {
                        // load file
                        fileParser.saveDataTableToDstFileDBF(dstTable.FileName, new List<int>(), true);
                    }
                    finally
                    {
                        dstTable.Open();
                    }

                    // close
                    this.Close();
                    // Reached only if the save succeeded; a thrown error skips Close and is
                    // handled by the catch blocks instead.
                    return;
                }
                if(radioButton5.Checked){ // "Copy another database structure."
                    // Only .dbf files are offered; if the user cancels here, the method returns
                    // and this dialog stays open.
                    OpenFileDialog ofileDialog = new OpenFileDialog();
                    ofileDialog.Filter = "(*.dbf)|*.dbf";
                    if (ofileDialog.ShowDialog() == DialogResult.OK)
                    {
                        DBFHelper dstHelper = new DBFHelper(ofileDialog.FileName);
                        List<ColumnInfo> dstColumns = dstHelper.ColumnInfo; // ColumnInfo

                        // parse file
                        fileParser = new FileParser(_srcFileName, dstColumns, this);

                        // update ASCII Interactive Importer Form
                        ASCIIInteractiveImporterForm asciiIIform = new ASCIIInteractiveImporterForm(fileParser, false);
                        this.DialogResult = asciiIIform.ShowDialog(this);
                        _dstFileName = asciiIIform.DstFileName;
                    }
                    return;
                }
            }
            // UserCancelException
            catch (UserCancelException) {
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            catch (Exception exp)
            {
                // The message is shown first, then Abort closes the dialog so the caller can tell
                // a failure from a cancel.
                MessageBox.Show(exp.Message);
                this.DialogResult = DialogResult.Abort;
            }
            finally {
                // Still null for the manual-entry branch and when the .dbf chooser was cancelled,
                // so the check is required.
                if (fileParser != null)
                {
                    fileParser.Close();  // close file
                }
            }
        }
    }
}
