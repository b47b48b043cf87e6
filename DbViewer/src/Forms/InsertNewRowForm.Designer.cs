namespace DbViewer.Forms
{
    partial class InsertNewRowForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxButton = new System.Windows.Forms.GroupBox();
            this.groupBoxFields = new System.Windows.Forms.GroupBox();
            this.panelFields = new System.Windows.Forms.Panel();
            this.groupBoxButton.SuspendLayout();
            this.groupBoxFields.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonOk.Location = new System.Drawing.Point(293, 17);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(376, 17);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxButton
            // 
            this.groupBoxButton.Controls.Add(this.buttonOk);
            this.groupBoxButton.Controls.Add(this.buttonCancel);
            this.groupBoxButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxButton.Location = new System.Drawing.Point(3, 244);
            this.groupBoxButton.Name = "groupBoxButton";
            this.groupBoxButton.Size = new System.Drawing.Size(460, 50);
            this.groupBoxButton.TabIndex = 2;
            this.groupBoxButton.TabStop = false;
            // 
            // groupBoxFields
            // 
            this.groupBoxFields.Controls.Add(this.panelFields);
            this.groupBoxFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFields.Location = new System.Drawing.Point(3, 0);
            this.groupBoxFields.Name = "groupBoxFields";
            this.groupBoxFields.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.groupBoxFields.Size = new System.Drawing.Size(460, 244);
            this.groupBoxFields.TabIndex = 3;
            this.groupBoxFields.TabStop = false;
            // 
            // panelFields
            // 
            this.panelFields.AutoScroll = true;
            this.panelFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFields.Location = new System.Drawing.Point(3, 13);
            this.panelFields.Name = "panelFields";
            this.panelFields.Size = new System.Drawing.Size(454, 228);
            this.panelFields.TabIndex = 0;
            // 
            // InsertNewRowForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(466, 297);
            this.Controls.Add(this.groupBoxFields);
            this.Controls.Add(this.groupBoxButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertNewRowForm";
            this.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.Text = "Insert new row";
            this.groupBoxButton.ResumeLayout(false);
            this.groupBoxFields.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxButton;
        private System.Windows.Forms.GroupBox groupBoxFields;
        private System.Windows.Forms.Panel panelFields;
    }
}
