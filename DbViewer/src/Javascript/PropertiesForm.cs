using System.Drawing;
using System.Windows.Forms;

namespace DbViewer.Javascript
{
    /// <summary>
    /// The script function show: a property grid on an object, shown as a dialog so that it also
    /// works from a script running in the background.
    /// </summary>
    public class PropertiesForm : Form
    {
        private PropertyGrid propertyGrid;

        private PropertiesForm(object obj, string caption)
        {
            this.propertyGrid = new PropertyGrid();
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.SelectedObject = obj;
            this.ClientSize = new Size(400, 500);
            this.Controls.Add(this.propertyGrid);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = caption;
        }

        public static void ShowProperties(object obj)
        {
            ShowProperties(obj, "Properties");
        }

        public static void ShowProperties(object obj, string caption)
        {
            using (PropertiesForm form = new PropertiesForm(obj, caption))
            {
                form.ShowDialog();
            }
        }
    }
}
