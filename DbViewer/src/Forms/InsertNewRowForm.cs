using System;
using System.Data;
using System.Windows.Forms;
using DbViewer.DAL;

namespace DbViewer.Forms
{
    public partial class InsertNewRowForm : Form
    {
        private Table _table = null;

        public InsertNewRowForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds one label and one input per column, two columns per visual row.
        /// panelFields.Controls must stay in label, input, label, input order, because the layout
        /// loop and buttonOk_Click rely on it.
        /// </summary>
        public InsertNewRowForm(Table table): this()
        {
            _table = table;

            int top = 5;
            int labelWidth = 0;
            bool getNewColumn = false;

            foreach (DataColumn column in _table.Columns)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Text = column.ColumnName;
                label.Top = top;
                panelFields.Controls.Add(label);

                if (label.Width > labelWidth)
                {
                    labelWidth = label.Width;
                }

                Control cntrl = null;

                switch (column.DataType.ToString())
                {
                    case "System.DateTime":
                        cntrl = new DateTimePicker();
                        (cntrl as DateTimePicker).Format = DateTimePickerFormat.Custom;
                        (cntrl as DateTimePicker).CustomFormat = "yyyy:MM:dd HH:mm";
                        break;
                    case "System.Boolean":
                        cntrl = new CheckBox();
                        break;
                    case "System.Double":
                        cntrl = new TextBox();
                        break;
                    default:
                        cntrl = new TextBox();
                        // -1 means no length limit, so MaxLength is copied only when the column
                        // has one.
                        if (column.MaxLength != -1)
                        {
                            (cntrl as TextBox).MaxLength = column.MaxLength;
                        }
                        break;
                }

                // Auto-increment inputs are disabled only for MSSQL and MySQL tables;
                // buttonOk_Click sends -1 for disabled inputs.
                if (column.AutoIncrement &&
                    (_table is MSSQLTable || _table is MySQLTable))
                {
                    cntrl.Enabled = false;
                    cntrl.Text = "Auto increment";
                }

                cntrl.Top = top - 2;
                cntrl.Width = 150;
                panelFields.Controls.Add(cntrl);                

                // top advances by 25 only after every second column. Five columns get tops 5, 5,
                // 30, 30, 55.
                if (getNewColumn)
                {
                    top += 25;
                    getNewColumn = false;
                }
                else
                {
                    getNewColumn = true;
                }
            }

            // labelWidth is known only after every label exists, so horizontal positions are set
            // in this second pass. With labelWidth 60: label 5, field 75, second label 235, second
            // field 305, form width 485.
            getNewColumn = false;
            int labelLeft1 = 5;
            int fieldLeft1 = labelLeft1 + labelWidth + 10;
            int labelLeft2 = fieldLeft1 + 150 + 10;
            int fieldLeft2 = labelLeft2 + labelWidth + 10;
            // Steps by two: i is a label and i + 1 is its input.
            for( int i = 0; i < panelFields.Controls.Count; i += 2)
            {                
                Label label = panelFields.Controls[i] as Label;
                Control cntrl = panelFields.Controls[i+1];
                
                if (getNewColumn)
                {
                    label.Left = labelLeft2;
                    cntrl.Left = fieldLeft2;
                    getNewColumn = false;
                }
                else
                {
                    label.Left = labelLeft1;
                    cntrl.Left = fieldLeft1;
                    getNewColumn = true;
                }
            }

            this.Width = fieldLeft2 + 150 + 30;
            this.Height = top + groupBoxButton.Height + 80;
            // Height is capped 50 px below the primary screen height; the panel's AutoScroll makes
            // the remaining fields reachable.
            if (this.Height > Screen.PrimaryScreen.Bounds.Height - 50)
            {
                this.Height = Screen.PrimaryScreen.Bounds.Height - 50;
            }
            // Setting minimum and maximum to the same size fixes the dialog's size.
            this.MinimumSize = this.Size;
            this.MaximumSize = this.Size;
            this.StartPosition = FormStartPosition.CenterParent;

        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // pos counts columns, not controls. Labels match no branch below, so only inputs
            // advance pos, giving one value per column.
            object[] objs = new object[_table.Columns.Length];
            int pos = 0;

            foreach (Control cntrl in panelFields.Controls)
            {
                if (cntrl.Enabled == false)
                {
                    // Placeholder for disabled auto-increment fields; the MySQL INSERT leaves
                    // those columns out.
                    objs[pos++] = -1;
                    continue;
                }
                else if (cntrl is TextBox && _table.Columns[pos].DataType == typeof(double))
                {
                    try
                    {
                        objs[pos] = (cntrl as TextBox).Text;
                        // Empty text stays an empty string instead of being converted. A
                        // conversion error focuses the field and keeps the dialog open. Convert
                        // uses the current culture.
                        if (objs[pos].ToString() != string.Empty)
                        {
                            objs[pos] = Convert.ToDouble(objs[pos]);
                        }
                        pos++;
                    }
                    catch (Exception ex)
                    {
                        cntrl.Focus();
                        MessageBox.Show(ex.Message + " Expected type is Double.");
                        return;
                    }
                    
                }
                else if (cntrl is TextBox && _table.Columns[pos].DataType == typeof(decimal))
                {
                    try
                    {
                        objs[pos] = (cntrl as TextBox).Text;
                        if (objs[pos].ToString() != string.Empty)
                        {
                            objs[pos] = Convert.ToDecimal(objs[pos]);
                        }
                        pos++;
                    }
                    catch (Exception ex)
                    {
                        cntrl.Focus();
                        MessageBox.Show(ex.Message + " Expected type is Decimal.");
                        return;
                    }
                }
                else if (cntrl is TextBox && _table.Columns[pos].DataType == typeof(Int32))
                {
                    try
                    {
                        objs[pos] = (cntrl as TextBox).Text;
                        if (objs[pos].ToString() != string.Empty)
                        {
                            objs[pos] = Convert.ToInt32(objs[pos]);
                        }
                        pos++;
                    }
                    catch (Exception ex)
                    {
                        cntrl.Focus();
                        MessageBox.Show(ex.Message + " Expected type is Int32.");
                        return;
                    }
                }
                else if (cntrl is TextBox && _table.Columns[pos].DataType == typeof(Int64))
                {
                    try
                    {
                        objs[pos] = (cntrl as TextBox).Text;
                        if (objs[pos].ToString() != string.Empty)
                        {
                            objs[pos] = Convert.ToInt64(objs[pos]);
                        }
                        pos++;
                    }
                    catch (Exception ex)
                    {
                        cntrl.Focus();
                        MessageBox.Show(ex.Message + " Expected type is Int64.");
                        return;
                    }
                }
                else if (cntrl is TextBox)
                {
                    objs[pos++] = (cntrl as TextBox).Text;
                }
                else if (cntrl is CheckBox)
                {
                    objs[pos++] = (cntrl as CheckBox).Checked;
                }
                else if (cntrl is DateTimePicker)
                {
                    objs[pos++] = (cntrl as DateTimePicker).Value;
                }
            }

            // The dialog closes with OK only on success; otherwise it shows the message and stays
            // open for correction.
            RenveZa.Data.DMWTransaction result = _table.InsertRow(objs);
            if (result.Status )
            {
                this.DialogResult = DialogResult.OK;
                
            }
            else
            {
                MessageBox.Show(result.Message);
            }
        }
    }
}
