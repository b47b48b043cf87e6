using System;
using System.Collections;
using System.Data;
using RenveZa.Data;

namespace DbViewer.DAL
{
    /// <summary>
    /// A table of a data source as the grid sees it: paged rows through the Cache, its columns,
    /// and the row changes each source type writes back its own way.
    /// </summary>
    public abstract class Table : Cache
    {
        #region Fields

        protected Database db;
        protected string name;
        protected string dsName;
        /// <summary>
        /// The source's data adapter and connection, created by the subclass on first use.
        /// </summary>
        protected object tableAdapter;
        protected object tableConnection;
        protected string identityKeyName;
        protected string identityKeySQL;

        private TableStatus tableStatus = TableStatus.Normal;

        #endregion

        #region Constructors

        public Table()
        {
        }

        public Table(Database db, string name)
        {
            this.db = db;
            this.name = name;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
        }

        public DataColumn[] Columns
        {
            get { return getColumns(); }
        }

        /// <summary>
        /// Asked of the source each time, so it follows inserts and deletes.
        /// </summary>
        public int RowCount
        {
            get { return GetRowCount(); }
        }

        public bool NeedPrimaryKey
        {
            get { return needPrimaryKey(); }
        }

        /// <summary>
        /// Busy while a tool runs on the table; edits and tools are refused then.
        /// </summary>
        public TableStatus TableStatus
        {
            get { return tableStatus; }
            set { tableStatus = value; }
        }

        public bool Changed
        {
            get { return isChanged(); }
        }

        public virtual string SqlTableName
        {
            get { return name; }
        }

        #endregion

        #region Members the sources implement

        public abstract string EscapeName(string objName);

        protected abstract int GetRowCount();

        protected abstract DataColumn[] getColumns();

        protected abstract bool needPrimaryKey();

        protected abstract void createInsertCommand();

        protected abstract void createDeleteCommand(DataColumn[] pkeys);

        protected abstract void createUpdateCommand(DataColumn[] pkeys);

        public abstract DMWTransaction UpdateRow(int rowIndex);

        public abstract void DeleteRow(int rowIndex);

        public abstract DMWTransaction InsertRow(object[] values);

        public abstract void Sort(int columnIndex, bool isAscend);

        public abstract void Close();

        public virtual bool CanBeProcessedWithTools()
        {
            return false;
        }

        /// <summary>
        /// True when a cached page holds edits that UpdateRow has not written yet.
        /// </summary>
        public virtual bool isChanged()
        {
            return CachePages[0]._table.GetChanges() != null || CachePages[1]._table.GetChanges() != null;
        }

        /// <summary>
        /// Positional form: every column in SET, then each key in WHERE, matching a null key too,
        /// e.g. "UPDATE [t] SET [a] = ?, [b] = ? WHERE ((? = 1 AND [a] IS NULL) OR ([a] = ?))".
        /// </summary>
        protected virtual string getUpdateSql(DataColumn[] pkeys)
        {
            string sql = "UPDATE " + EscapeName(SqlTableName) + " SET ";
            for (int i = 0; i < Columns.Length; i++)
            {
                sql += EscapeName(Columns[i].ColumnName) + " = ?";
                if (i != Columns.Length - 1)
                {
                    sql += ", ";
                }
            }
            sql += " WHERE ";
            for (int i = 0; i < pkeys.Length; i++)
            {
                sql += "((? = 1 AND " + EscapeName(pkeys[i].ColumnName) + " IS NULL) OR (" + EscapeName(pkeys[i].ColumnName) + " = ?))";
                if (i != pkeys.Length - 1)
                {
                    sql += " AND ";
                }
            }
            return sql;
        }

        /// <summary>
        /// Positional form with every column, e.g. "INSERT INTO [t] ([a], [b]) VALUES (?, ?)".
        /// </summary>
        protected virtual string getInsertSql()
        {
            string columns = string.Empty;
            string values = string.Empty;
            for (int i = 0; i < Columns.Length; i++)
            {
                columns += EscapeName(Columns[i].ColumnName);
                values += "?";
                if (i != Columns.Length - 1)
                {
                    columns += ", ";
                    values += ", ";
                }
            }
            return "INSERT INTO " + EscapeName(SqlTableName) + " (" + columns + ") VALUES (" + values + ")";
        }

        #endregion

        #region Methods

        public bool HasPrimaryKeys()
        {
            return CachePages[0]._table.PrimaryKey.Length > 0;
        }

        /// <summary>
        /// Puts the value into the cached page; UpdateRow then writes the row to the source.
        /// </summary>
        public void UpdateField(int rowIndex, int columnIndex, object value)
        {
            CachedRow(rowIndex)[columnIndex] = value == null ? DBNull.Value : value;
        }

        /// <summary>
        /// The columns for binding by ColumnName.
        /// </summary>
        public ArrayList GetColumns()
        {
            return GetColumns(false);
        }

        /// <summary>
        /// The columns, or with namesOnly their names, as a tool's field list takes them.
        /// </summary>
        public ArrayList GetColumns(bool namesOnly)
        {
            ArrayList list = new ArrayList();
            foreach (DataColumn column in Columns)
            {
                list.Add(namesOnly ? (object)column.ColumnName : column);
            }
            return list;
        }

        #endregion
    }
}
