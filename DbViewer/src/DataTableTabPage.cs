using System;
using System.Windows.Forms;
using DbViewer.DAL;
using DbViewer.ToolForms;

namespace DbViewer
{
    /// <summary>
    /// Tab page for one open table; it keeps the last tool task run on that table.
    /// </summary>
    public class DataTableTabPage : TabPage
    {
        private Table table;
        private ToolTaskExecutor lastTaskResult;

        public DataTableTabPage(Table table)
        {
            this.table = table;
            this.Text = table.Name;
        }

        public Table Table
        {
            get { return table; }
        }

        public ToolTaskExecutor LastTaskResult
        {
            get { return lastTaskResult; }
            set { lastTaskResult = value; }
        }
    }
}
