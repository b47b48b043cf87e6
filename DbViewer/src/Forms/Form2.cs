using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DbViewer.Forms
{
    /// <summary>
    /// About box: product name, version and OK.
    /// </summary>
    public class Form2 : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Button okBtn;

        public Form2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The version line shows the executing assembly's version, so it follows whatever version
        /// the build stamps.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelProduct = new Label();
            this.labelVersion = new Label();
            this.okBtn = new Button();
            this.SuspendLayout();
            this.labelProduct.AutoSize = true;
            this.labelProduct.Location = new Point(12, 12);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Text = "Desktop DP";
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(12, 36);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
            this.okBtn.DialogResult = DialogResult.OK;
            this.okBtn.Location = new Point(197, 64);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(75, 23);
            this.okBtn.Text = "OK";
            this.AcceptButton = this.okBtn;
            this.ClientSize = new Size(284, 99);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form2";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Desktop DP";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
