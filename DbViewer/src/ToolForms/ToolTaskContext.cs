using DbViewer.DAL;

namespace DbViewer.ToolForms
{
    /// <summary>
    /// Holds the settings for one tool task run; executors read it, for example the DBF path, to
    /// build the dump command line.
    /// </summary>
    public class ToolTaskContext
    {
        private string taskName;
        private Table table;
        private string outputFileName;
        private string errorFileName;
        private string jobFileName;
        private ToolTaskOptionsSet options;

        public string TaskName
        {
            get { return taskName; }
            set { taskName = value; }
        }

        public Table Table
        {
            get { return table; }
            set { table = value; }
        }

        public string DbfFileName
        {
            // Works only when Table is a DBFTable: any other table type throws
            // InvalidCastException here, and a null table throws on FileName.
            get { return ((DBFTable)table).FileName; }
        }

        public string OutputFileName
        {
            get { return outputFileName; }
            set { outputFileName = value; }
        }

        public string JobFileName
        {
            get { return jobFileName; }
            set { jobFileName = value; }
        }

        public ToolTaskOptionsSet Options
        {
            get { return options; }
            set { options = value; }
        }

        public string ErrorFileName
        {
            get { return errorFileName; }
            set { errorFileName = value; }
        }

    }
}
