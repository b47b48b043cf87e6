using System;
using System.Windows.Forms;
using DbViewer.DAL;

namespace DbViewer
{
    /// <summary>
    /// Tree node for one table, under "DBF Files" or under its data source.
    /// </summary>
    public class DataTableTreeNode : TreeNode
    {
        private Table table;

        public DataTableTreeNode(Table table)
        {
            this.table = table;
            this.Text = table.Name;
            // The table image of the tree's image list.
            ImageIndex = 3;
            SelectedImageIndex = 3;
        }

        public Table Table
        {
            get { return table; }
        }
    }
}
