using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbViewer.CustomToolsForm
{
    /// <summary>
    /// Tools > Custom Tools > Edit Menu: every add, change and remove is saved at once and the
    /// owner's Custom Tools menu is rebuilt.
    /// </summary>
    public class CustomToolForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox listBoxScripts;
        private Label labelTitle;
        private TextBox textBoxTitle;
        private Label labelScript;
        private TextBox textBoxScript;
        private Button buttonAdd;
        private Button buttonChange;
        private Button buttonRemove;
        private Button buttonClose;

        /// <summary>
        /// fillList needs the list box that InitializeComponent creates, so it must run after it.
        /// </summary>
        public CustomToolForm()
        {
            InitializeComponent();
            fillList();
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
            this.listBoxScripts = new ListBox();
            this.labelTitle = new Label();
            this.textBoxTitle = new TextBox();
            this.labelScript = new Label();
            this.textBoxScript = new TextBox();
            this.buttonAdd = new Button();
            this.buttonChange = new Button();
            this.buttonRemove = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            // 
            // listBoxScripts
            // 
            this.listBoxScripts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listBoxScripts.IntegralHeight = false;
            this.listBoxScripts.Location = new Point(12, 12);
            this.listBoxScripts.Name = "listBoxScripts";
            this.listBoxScripts.Size = new Size(180, 342);
            this.listBoxScripts.TabIndex = 0;
            this.listBoxScripts.SelectedIndexChanged += new EventHandler(this.listBoxScripts_SelectedIndexChanged);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new Point(204, 15);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Text = "Title:";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxTitle.Location = new Point(250, 12);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new Size(402, 20);
            this.textBoxTitle.TabIndex = 1;
            // 
            // labelScript
            // 
            this.labelScript.AutoSize = true;
            this.labelScript.Location = new Point(204, 42);
            this.labelScript.Name = "labelScript";
            this.labelScript.Text = "Script:";
            // 
            // textBoxScript
            // 
            this.textBoxScript.AcceptsReturn = true;
            this.textBoxScript.AcceptsTab = true;
            this.textBoxScript.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxScript.Font = new Font("Courier New", 9F);
            this.textBoxScript.Location = new Point(207, 60);
            this.textBoxScript.Multiline = true;
            this.textBoxScript.Name = "textBoxScript";
            this.textBoxScript.ScrollBars = ScrollBars.Both;
            this.textBoxScript.Size = new Size(445, 294);
            this.textBoxScript.TabIndex = 2;
            this.textBoxScript.WordWrap = false;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonAdd.Location = new Point(334, 366);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(75, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonChange
            // 
            this.buttonChange.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonChange.Location = new Point(415, 366);
            this.buttonChange.Name = "buttonChange";
            this.buttonChange.Size = new Size(75, 23);
            this.buttonChange.TabIndex = 4;
            this.buttonChange.Text = "Change";
            this.buttonChange.Click += new EventHandler(this.buttonChange_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonRemove.Location = new Point(496, 366);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(75, 23);
            this.buttonRemove.TabIndex = 5;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(577, 366);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // CustomToolForm
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(664, 401);
            this.Controls.Add(this.listBoxScripts);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelScript);
            this.Controls.Add(this.textBoxScript);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonChange);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonClose);
            this.MinimizeBox = false;
            this.Name = "CustomToolForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Custom Tools";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// List positions match CustomToolsEntry indices one to one, and the handlers index the
        /// entries by list position, so this loop must not filter or reorder.
        /// </summary>
        private void fillList()
        {
            listBoxScripts.Items.Clear();
            foreach (Script s in CustomToolsXml.Instance.CustomToolsEntry)
                listBoxScripts.Items.Add(s.title);
        }

        /// <summary>
        /// Saves the scripts, shows them again with the given one selected and rebuilds the
        /// owner's menu.
        /// </summary>
        private void saveScripts(int selectIndex)
        {
            CustomToolsXml.Instance.Save();
            fillList();
            // Setting SelectedIndex raises SelectedIndexChanged, which reloads the text boxes from
            // the saved entry; -1 leaves them as they are. The cast below needs the form to be
            // shown with a Form1 as its owner.
            listBoxScripts.SelectedIndex = selectIndex;
            ((Forms.Form1)Owner).RefreshCustomToolsToolStripMenuItem();
        }

        /// <summary>
        /// An empty title is refused with a message.
        /// </summary>
        private bool titleEntered()
        {
            // A title of only spaces counts as empty, since titles are stored trimmed.
            if (textBoxTitle.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Please enter a title for the script.", "Custom Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void listBoxScripts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxScripts.SelectedIndex < 0)
                return;
            Script s = CustomToolsXml.Instance.CustomToolsEntry[listBoxScripts.SelectedIndex];
            textBoxTitle.Text = s.title;
            textBoxScript.Text = s.javaScript;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (!titleEntered())
                return;
            // Only the title is trimmed; the script is stored as typed. Duplicate titles are
            // accepted, but GetScript finds only the first.
            CustomToolsXml.Instance.CustomToolsEntry.Add(new Script(textBoxTitle.Text.Trim(), textBoxScript.Text));
            saveScripts(CustomToolsXml.Instance.CustomToolsEntry.Count - 1);
        }

        private void buttonChange_Click(object sender, EventArgs e)
        {
            int index = listBoxScripts.SelectedIndex;
            // With nothing selected, Change does nothing and shows no message.
            if (index < 0 || !titleEntered())
                return;
            Script s = CustomToolsXml.Instance.CustomToolsEntry[index];
            s.title = textBoxTitle.Text.Trim();
            s.javaScript = textBoxScript.Text;
            saveScripts(index);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            int index = listBoxScripts.SelectedIndex;
            if (index < 0)
                return;
            CustomToolsXml.Instance.CustomToolsEntry.RemoveAt(index);
            // The selection handler returns early on -1, so the fields are cleared here instead.
            textBoxTitle.Text = "";
            textBoxScript.Text = "";
            saveScripts(-1);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
