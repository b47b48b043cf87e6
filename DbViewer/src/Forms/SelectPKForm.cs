/*
 * Lets the user choose one or more of a table's columns as a primary key in a modal dialog. On
 * load, the multi-select list box is bound to the table's columns. OK copies the selected items
 * into a DataColumn array, stores it for the PrimaryKey property and closes with DialogResult.OK.
 * Cancel closes without touching that array, so PrimaryKey is meaningful only after an OK result.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DbViewer.DAL;
using System.Collections;

namespace DbViewer.Forms
{
    public class SelectPKForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button okBtn;
        private Button cancelBtn;
        private Label label1;
        private ListBox listBox1;

        private Table table;
        /// <summary>
        /// Stays null until OK succeeds; a cancelled attempt or a failed cast leaves it unchanged.
        /// </summary>
        private DataColumn[] primaryKey;

        /// <summary>
        /// The columns chosen with OK, for the caller to take as the table's primary key.
        /// </summary>
        public DataColumn[] PrimaryKey
        {
            get { return primaryKey; }
        }

        public SelectPKForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load reads table, so this constructor must be used before the dialog is shown.
        /// </summary>
        public SelectPKForm(Table table)
        {
            this.table = table;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so only the base disposal does any work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectPKForm));
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.label1 = new Label();
            this.listBox1 = new ListBox();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = SelectionMode.MultiExtended;
            // 
            // SelectPKForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectPKForm";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.SelectPKForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SelectPKForm_Load(object sender, EventArgs e)
        {
            // Columns are listed by ColumnName, and several can be picked at once.
            listBox1.DataSource = table.GetColumns();
            listBox1.DisplayMember = "ColumnName";
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog.
            this.DialogResult = DialogResult.Cancel;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // At least one column is required; otherwise an error is shown and the dialog stays
            // open.
            if (listBox1.SelectedItems.Count > 0)
            {
                try
                {
                    ArrayList pkArrayList = new ArrayList();
                    // Each selected item is cast to DataColumn; a failed cast is reported below
                    // and leaves the dialog open.
                    foreach (DataColumn o in listBox1.SelectedItems)
                        pkArrayList.Add(o);
                    // The typed array follows the list's order, not click order: picking the third
                    // column, then the first, yields {first, third}.
                    primaryKey = (DataColumn[])pkArrayList.ToArray(typeof(DataColumn));
                    // primaryKey is stored before DialogResult closes the dialog, so it is already
                    // set when ShowDialog returns OK.
                    this.DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Illegal Primary Key selected: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(this, "You must select at least one column.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
