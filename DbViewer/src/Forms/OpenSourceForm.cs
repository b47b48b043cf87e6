using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DbViewer.DAL;

namespace DbViewer.Forms
{
    /// <summary>
    /// Opens a data source for the owning Form1: a .dbf file, an Access .mdb file, or a MySQL or
    /// SQL Server database given by host, database, user and password.
    /// </summary>
    public class OpenSourceForm : Form
    {
        private Label labelType;
        private ComboBox comboType;
        private Label labelFile;
        private TextBox textFile;
        private Button btnBrowse;
        private Label labelHost;
        private TextBox textHost;
        private Label labelDatabase;
        private TextBox textDatabase;
        private Label labelUser;
        private TextBox textUser;
        private Label labelPassword;
        private TextBox textPassword;
        private Button btnOk;
        private Button btnCancel;

        public OpenSourceForm()
        {
            InitializeComponent();
            // Display and value members are set before DataSource so the binding uses them at
            // once. Items from GetDbTypes must expose Name and Value.
            comboType.DisplayMember = "Name";
            comboType.ValueMember = "Value";
            comboType.DataSource = DAL.DAL.GetDbTypes();
        }

        private void InitializeComponent()
        {
            this.labelType = new Label();
            this.comboType = new ComboBox();
            this.labelFile = new Label();
            this.textFile = new TextBox();
            this.btnBrowse = new Button();
            this.labelHost = new Label();
            this.textHost = new TextBox();
            this.labelDatabase = new Label();
            this.textDatabase = new TextBox();
            this.labelUser = new Label();
            this.textUser = new TextBox();
            this.labelPassword = new Label();
            this.textPassword = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            addRow(this.labelType, "Type", this.comboType, "comboType", 12);
            this.comboType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboType.SelectedIndexChanged += new EventHandler(this.comboType_SelectedIndexChanged);
            addRow(this.labelFile, "File", this.textFile, "textFile", 42);
            this.textFile.Width = 200;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "...";
            this.btnBrowse.Location = new Point(306, 41);
            this.btnBrowse.Size = new Size(30, 22);
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.Controls.Add(this.btnBrowse);
            addRow(this.labelHost, "Host", this.textHost, "textHost", 72);
            addRow(this.labelDatabase, "Database", this.textDatabase, "textDatabase", 102);
            addRow(this.labelUser, "User", this.textUser, "textUser", 132);
            addRow(this.labelPassword, "Password", this.textPassword, "textPassword", 162);
            this.textPassword.PasswordChar = '*';

            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "OK";
            this.btnOk.Location = new Point(180, 200);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new Point(261, 200);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);

            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(350, 236);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "OpenSourceForm";
            this.Text = "Open Data Source";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Lays out one labelled row. The label sits 3 px lower to line up with the input's text,
        /// and callers space rows 30 px apart.
        /// </summary>
        private void addRow(Label label, string title, Control input, string name, int top)
        {
            label.Text = title;
            label.AutoSize = true;
            label.Location = new Point(12, top + 3);
            input.Name = name;
            input.Location = new Point(100, top);
            input.Width = 236;
            this.Controls.Add(label);
            this.Controls.Add(input);
        }

        private DbTypes SelectedType
        {
            // Unboxing a null SelectedValue throws, which is why the change handler checks for
            // null first.
            get { return (DbTypes)comboType.SelectedValue; }
        }

        /// <summary>
        /// DBF and Access take a file; MySQL and SQL Server take the server fields.
        /// </summary>
        private void comboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is null while nothing is selected, for example while the list is
            // empty.
            if (comboType.SelectedValue == null)
            {
                return;
            }
            bool isFile = SelectedType == DbTypes.DBF || SelectedType == DbTypes.Access;
            textFile.Enabled = isFile;
            btnBrowse.Enabled = isFile;
            textHost.Enabled = !isFile;
            textDatabase.Enabled = !isFile;
            textUser.Enabled = !isFile;
            textPassword.Enabled = !isFile;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = SelectedType == DbTypes.DBF ? "DBF files (*.dbf)|*.dbf" : "Access files (*.mdb)|*.mdb";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                textFile.Text = dialog.FileName;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The dialog must be shown with a Form1 as its owner, or this cast fails.
            Form1 mainForm = (Form1)this.Owner;
            DbTypes type = SelectedType;

            if (type == DbTypes.DBF || type == DbTypes.Access)
            {
                if (textFile.Text.Trim() == string.Empty)
                {
                    MessageBox.Show(this, "Choose a file.", "Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (type == DbTypes.DBF)
                {
                    try
                    {
                        // Errors opening the .dbf are shown, and the dialog stays open for another
                        // try.
                        mainForm.AddDBFTable(new DataTableTreeNode(new DBFTable(textFile.Text)), true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, "Can't open file. " + ex.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    // The Access path is not checked here; it goes to the Database as typed.
                    Database db = new Database();
                    db.DbType = type;
                    db.DbFile = textFile.Text;
                    // The tree node shows only the file name.
                    mainForm.AddDataSource(new DataSourceTreeNode(db, Path.GetFileName(textFile.Text)));
                }
            }
            else
            {
                // The password may be empty; the other server fields may not.
                if (textHost.Text.Trim() == string.Empty || textDatabase.Text.Trim() == string.Empty || textUser.Text.Trim() == string.Empty)
                {
                    MessageBox.Show(this, "Enter the host, database and user.", "Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Database db = new Database();
                db.DbType = type;
                // Values are stored untrimmed, although the empty check above trims them.
                db.Host = textHost.Text;
                db.DbName = textDatabase.Text;
                db.DbUser = textUser.Text;
                db.DbPass = textPassword.Text;
                mainForm.AddDataSource(new DataSourceTreeNode(db, db.DbName + " (" + db.Host + ")"));
            }
            // The dialog closes only after a source was added; every failed check returns and
            // keeps it open.
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
