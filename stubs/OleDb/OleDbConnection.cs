// Stand-in for System.Data.OleDb's OleDbConnection (Jet provider), which Mono does not have; built only off Windows.
// A dBASE connection (Extended Properties=dBASE..., Data Source = a folder) works on the .dbf files of that
// folder through DBFHelper.CDBFAPI; an Access database is refused with a clear message.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private string _connectionString;
        private string _folder;
        private ConnectionState _state = ConnectionState.Closed;
        private Dictionary<string, global::DBFHelper.CDBFAPI> _openFiles = new Dictionary<string, global::DBFHelper.CDBFAPI>();

        public OleDbConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public override ConnectionState State
        {
            get { return _state; }
        }

        public override string DataSource
        {
            get { return _folder; }
        }

        public override string Database
        {
            get { return _folder; }
        }

        public override string ServerVersion
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Only a dBASE folder can be opened; anything else is an Access (Jet) database.
        /// </summary>
        public override void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = _connectionString;
            object properties;
            object dataSource;
            builder.TryGetValue("Extended Properties", out properties);
            builder.TryGetValue("Data Source", out dataSource);
            if (properties == null || properties.ToString().IndexOf("dBASE", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new InvalidOperationException("Access databases (" + dataSource + ") are not available on this platform: "
                    + "the Microsoft Jet OLE DB engine exists only on Windows. Only folders of .dbf files (dBASE) can be used here.");
            }
            _folder = dataSource == null ? string.Empty : dataSource.ToString().TrimEnd('\\', '/');
            _state = ConnectionState.Open;
        }

        public override void Close()
        {
            foreach (global::DBFHelper.CDBFAPI file in _openFiles.Values)
            {
                file.Close();
            }
            _openFiles.Clear();
            _state = ConnectionState.Closed;
        }

        /// <summary>
        /// Lists the .dbf files of the folder as tables.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable table = new DataTable();
            table.Columns.Add("TABLE_NAME", typeof(string));
            table.Columns.Add("TABLE_TYPE", typeof(string));
            foreach (string file in Directory.GetFiles(_folder, "*.dbf"))
            {
                table.Rows.Add(Path.GetFileNameWithoutExtension(file), "TABLE");
            }
            return table;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // Unlike System.Data.OleDb, which begins a provider transaction, this stub always
            // throws.
            throw new NotSupportedException();
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        #region dBASE tables

        private string TablePath(string tableName)
        {
            return Path.Combine(_folder, tableName + ".dbf");
        }

        internal void CreateTable(string tableName, DataColumn[] columns)
        {
            global::DBFHelper.CDBFAPI.Create(TablePath(tableName), columns);
        }

        /// <summary>
        /// Puts each value under its named field; fields not named stay empty.
        /// </summary>
        internal void InsertRow(string tableName, string[] fieldNames, object[] values)
        {
            global::DBFHelper.CDBFAPI file;
            if (!_openFiles.TryGetValue(tableName.ToLower(), out file))
            {
                file = new global::DBFHelper.CDBFAPI(TablePath(tableName));
                _openFiles[tableName.ToLower()] = file;
            }
            DataColumn[] columns = file.Columns;
            object[] row = new object[columns.Length];
            for (int i = 0; i < fieldNames.Length; i++)
            {
                int index = Array.FindIndex(columns, c => string.Equals(c.ColumnName, fieldNames[i], StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    throw new InvalidOperationException("The field " + fieldNames[i] + " is not in " + tableName + ".dbf.");
                }
                row[index] = values[i];
            }
            if (!file.InsertRow(row))
            {
                throw new InvalidOperationException("The row could not be written to " + tableName + ".dbf.");
            }
        }

        #endregion
    }

    /// <summary>
    /// Tables is a new random Guid on each run here, while System.Data.OleDb gives it a fixed
    /// value.
    /// </summary>
    public sealed class OleDbSchemaGuid
    {
        // Only tables are ever asked for, so this just names that request.
        public static readonly Guid Tables = Guid.NewGuid();
    }
}
