using System;
using System.Collections;
using System.Data;
using MySql.Data.MySqlClient;
using RenveZa.Data;

namespace DbViewer.DAL
{
    /// <summary>
    /// Table over MySQL: pages rows with LIMIT, sorts with ORDER BY, and builds the adapter's
    /// insert, update and delete commands the first time each is needed.
    /// </summary>
    public class MySQLTable : Table
    {
        private int _orderColumnIndex = -1;
        private DataColumn[] _dataColumns = null;
        private bool _isAscend = true;

        public MySQLTable(Database db, string tableName)
            : base(db, tableName)
        {
            dsName = name;
        }

        /// <summary>
        /// Uses its own connection, separate from the per-table one, and takes each table name from
        /// the first column of the SHOW TABLES result.
        /// </summary>
        public static ArrayList GetTables(Database db)
        {
            ArrayList tables = new ArrayList();

            using MySqlConnection conn = new MySqlConnection(db.ConnectionString);
            MySqlDataAdapter adapter = new MySqlDataAdapter("SHOW TABLES", conn);
            DataSet dts = new DataSet();
            DataTable records = null;

            conn.Open();
            adapter.Fill(dts, "Records");
            records = dts.Tables["Records"];

            for (int i = 0; i < records.Rows.Count; i++)
            {
                string tableName = Convert.ToString(records.Rows[i][0]);
                tables.Add(new MySQLTable(db, tableName));
            }

            conn.Close();

            return tables;
        }

        override protected int GetRowCount()
        {
            string sqlCmd = "SELECT COUNT(1) FROM " + EscapeName(SqlTableName) + ";";
            MySqlConnection connection = getConnection();
            MySqlCommand countCmd = new MySqlCommand(sqlCmd, connection);
            connection.Open();
            try
            {
                return Convert.ToInt32(countCmd.ExecuteScalar());
            }
            finally
            {
                connection.Close();
            }
        }

        override public string EscapeName(string objName)
        {
            // Backticks quote identifiers in MySQL, so names with spaces or reserved words still
            // work.
            return "`" + objName + "`";
        }

        protected MySqlDataAdapter getDataAdapter()
        {
            // Created once and cached. AddWithKey makes Fill load primary key information, so
            // DataTable.PrimaryKey is set for the update and delete commands.
            if (tableAdapter == null)
            {
                string sqlCmd = "SELECT * FROM " + EscapeName(name) + ";";
                tableAdapter = new MySqlDataAdapter(sqlCmd, getConnection());
                ((MySqlDataAdapter)tableAdapter).MissingSchemaAction = MissingSchemaAction.AddWithKey;
            }

            return (MySqlDataAdapter)tableAdapter;
        }

        protected MySqlConnection getConnection()
        {
            if (tableConnection == null)
            {
                tableConnection = new MySqlConnection(db.ConnectionString);

                if (((MySqlConnection)tableConnection).State == System.Data.ConnectionState.Open)
                {
                    ((MySqlConnection)tableConnection).Close();
                }
            }

            return (MySqlConnection)tableConnection;
        }

        /// <summary>
        /// With key (id, code) this builds "DELETE FROM `t` WHERE `id` = ?oldp0 AND `code` =
        /// ?oldp1". The ?oldpN numbering follows pkeys order and must match the parameter loop
        /// below.
        /// </summary>
        override protected void createDeleteCommand(DataColumn[] pkeys)
        {
            String sqlDeleteCmd = "DELETE FROM " + EscapeName(name) + " WHERE ";

            for (int i = 0; i < pkeys.Length; i++)
            {
                DataColumn key = pkeys[i];
                sqlDeleteCmd += EscapeName(key.ColumnName) + " = ?oldp" + i;

                if (i != pkeys.Length - 1)
                {
                    sqlDeleteCmd += " AND ";
                }
            }

            MySqlCommand deleteCmd = new MySqlCommand(sqlDeleteCmd, getConnection());
            getDataAdapter().DeleteCommand = deleteCmd;

            int j = 0;
            foreach (DataColumn key in pkeys)
            {
                MySqlParameter deleteParam = new MySqlParameter();
                deleteParam.ParameterName = "?oldp" + j++;
                deleteParam.SourceVersion = DataRowVersion.Original;
                deleteParam.SourceColumn = key.ColumnName;

                getDataAdapter().DeleteCommand.Parameters.Add(deleteParam);
            }
        }

        /// <summary>
        /// Non-key columns go into SET in Columns order and keys into WHERE. With id as key plus
        /// name and age: "UPDATE `t` SET `name`= ?p0, `age`= ?p1 WHERE `id` = ?oldp0".
        /// </summary>
        override protected string getUpdateSql(DataColumn[] pkeys)
        {
            string sqlUpdateCmd = "UPDATE " + EscapeName(name) + " SET ";

            int i = 0;

            foreach (DataColumn column in Columns)
            {
                bool isPrimaryKey = false;

                foreach (DataColumn pkey in pkeys)
                {
                    if (column.ColumnName == pkey.ColumnName)
                    {
                        isPrimaryKey = true;
                        break;
                    }
                }

                if (isPrimaryKey)
                    continue;

                sqlUpdateCmd += EscapeName(column.ColumnName) + "= ?p" + i++ + ", ";
            }

            // Removes the trailing ", " left by the last SET item.
            sqlUpdateCmd = sqlUpdateCmd.TrimEnd(',', ' ');
            sqlUpdateCmd += " WHERE ";

            for (i = 0; i < pkeys.Length; i++)
            {
                DataColumn key = pkeys[i];
                sqlUpdateCmd += EscapeName(key.ColumnName) + " = ?oldp" + i;

                if (i != pkeys.Length - 1)
                {
                    sqlUpdateCmd += " AND ";
                }
            }

            return sqlUpdateCmd;
        }

        /// <summary>
        /// Parameters must be added in the same order and numbering as getUpdateSql, so both loops
        /// skip the same key columns. New values use Current; keys use Original, so a row whose key
        /// was edited is still found.
        /// </summary>
        override protected void createUpdateCommand(DataColumn[] pkeys)
        {
            string sqlUpdateCmd = getUpdateSql(pkeys);
            MySqlCommand updateCmd = new MySqlCommand(sqlUpdateCmd, getConnection());
            getDataAdapter().UpdateCommand = updateCmd;

            int p = 0;

            foreach (DataColumn column in Columns)
            {
                bool isPrimaryKey = false;

                foreach (DataColumn pkey in pkeys)
                {
                    if (column.ColumnName == pkey.ColumnName)
                    {
                        isPrimaryKey = true;
                        break;
                    }
                }

                if (isPrimaryKey)
                    continue;

                MySqlParameter param = new MySqlParameter();
                param.ParameterName = "?p" + p++;
                param.SourceVersion = DataRowVersion.Current;
                param.SourceColumn = column.ColumnName;
                getDataAdapter().UpdateCommand.Parameters.Add(param);
            }

            int k = 0;
            foreach (DataColumn key in pkeys)
            {
                MySqlParameter param = new MySqlParameter();
                param.ParameterName = "?oldp" + k++;
                param.SourceVersion = DataRowVersion.Original;
                param.SourceColumn = key.ColumnName;
                getDataAdapter().UpdateCommand.Parameters.Add(param);
            }

        }

        /// <summary>
        /// Auto-increment columns are left out so the server assigns them. With id auto plus name
        /// and age: "INSERT INTO `t`( `name`, `age`) VALUES( ?p0, ?p1);".
        /// </summary>
        override protected string getInsertSql()
        {
            string insertSql = "INSERT INTO " + EscapeName(SqlTableName) + "( ";
            int i = 0;
            string parameterStr = string.Empty;

            foreach (DataColumn column in Columns)
            {
                if (column.AutoIncrement)
                {
                    continue;
                }
                insertSql += EscapeName(column.ColumnName) + ", ";
                parameterStr += " ?p" + Convert.ToString(i++) + ",";
            }

            insertSql = insertSql.Trim();
            insertSql = insertSql.TrimEnd(',');
            parameterStr = parameterStr.TrimEnd(',');

            insertSql += ") VALUES(" + parameterStr + ");";
            return insertSql;
        }

        override protected void createInsertCommand()
        {
            string sqlInsertCmd = getInsertSql();

            MySqlCommand insertCmd = new MySqlCommand(sqlInsertCmd, getConnection());
            getDataAdapter().InsertCommand = insertCmd;

            int i = 0;
            foreach (DataColumn column in Columns)
            {
                if (column.AutoIncrement)
                {
                    continue;
                }
                MySqlParameter insertParam = new MySqlParameter();
                insertParam.ParameterName = "p" + Convert.ToString(i++);
                insertParam.SourceVersion = DataRowVersion.Current;
                insertParam.SourceColumn = column.ColumnName;
                getDataAdapter().InsertCommand.Parameters.Add(insertParam);
            }
        }

        /// <summary>
        /// lowerPageBoundary is a row offset, not a page number. A boundary of 100 gives "LIMIT
        /// 100,50", i.e. rows 101 to 150. Without a sort column, row order is whatever the server
        /// returns.
        /// </summary>
        override public DataTable SupplyPageOfData(int lowerPageBoundary)
        {
            DataTable dt = new DataTable();
            if (_orderColumnIndex == -1)
            {
                getDataAdapter().SelectCommand.CommandText = "SELECT * FROM " + EscapeName(name)
                    + " LIMIT " + lowerPageBoundary + "," + GetRowsPerPage() + ";";
            }
            else
            {
                string asStr = _isAscend ? " ASC" : " DESC";
                getDataAdapter().SelectCommand.CommandText = "SELECT * FROM " + EscapeName(name)
                    + " ORDER BY " + EscapeName(this.Columns[_orderColumnIndex].ColumnName) + asStr
                    + " LIMIT " + lowerPageBoundary + "," + GetRowsPerPage() + ";";
            }

            getDataAdapter().Fill(dt);
            return dt;
        }

        /// <summary>
        /// Fixed page size. DeleteRow also uses it to map an absolute row index to a position
        /// inside a cached page.
        /// </summary>
        override public int GetRowsPerPage()
        {
            return 50;
        }

        /// <summary>
        /// LIMIT 0 returns no rows but full column metadata. The current select text is saved and
        /// restored so the page query is unchanged. The result is cached after the first call.
        /// </summary>
        override protected DataColumn[] getColumns()
        {
            if (_dataColumns == null)
            {
                DataTable dt = new DataTable();
                string cmdText = getDataAdapter().SelectCommand.CommandText;
                getDataAdapter().SelectCommand.CommandText = "SELECT * FROM " + EscapeName(name) + " LIMIT 0;";
                getDataAdapter().Fill(dt);
                getDataAdapter().SelectCommand.CommandText = cmdText;
                _dataColumns = new DataColumn[dt.Columns.Count];
                dt.Columns.CopyTo(_dataColumns, 0);
            }

            return _dataColumns;
        }

        override protected bool needPrimaryKey()
        {
            // The update and delete commands here locate rows only by primary key.
            return true;
        }

        override public DMWTransaction UpdateRow(int rowIndex)
        {
            DMWTransaction result = new DMWTransaction(false);

            DataTable dataTable = null;
            // rowIndex must fall in one of the two cached pages; otherwise dataTable stays null.
            if (IsRowCachedInPage(0, rowIndex))
            {
                dataTable = CachePages[0]._table;
            }
            else if (IsRowCachedInPage(1, rowIndex))
            {
                dataTable = CachePages[1]._table;
            }

            // Built once from the key of whichever page is used first, then reused for all later
            // updates.
            if (getDataAdapter().UpdateCommand == null)
            {
                createUpdateCommand(dataTable.PrimaryKey);
            }

            try
            {
                // Sends every pending change in that page's table, not only rowIndex. On failure
                // RejectChanges discards all of them.
                getDataAdapter().Update(dataTable);
                dataTable.AcceptChanges();
                result.Status = true;
            }
            catch (Exception ex)
            {
                dataTable.RejectChanges();
                result.Message = ex.Message;
            }

            return result;
        }

        override public void DeleteRow(int rowIndex)
        {
            DataTable dataTable = null;
            if (IsRowCachedInPage(0, rowIndex))
            {
                dataTable = CachePages[0]._table;
            }
            else if (IsRowCachedInPage(1, rowIndex))
            {
                dataTable = CachePages[1]._table;
            }

            if (getDataAdapter().DeleteCommand == null)
            {
                createDeleteCommand(dataTable.PrimaryKey);
            }

            // rowIndex is absolute. For example, row 73 with 50 rows per page is position 23 in
            // its cached page.
            dataTable.Rows[rowIndex % GetRowsPerPage()].Delete();
            getConnection().Open();
            try
            {
                getDataAdapter().Update(dataTable);
            }
            finally
            {
                getConnection().Close();
            }

            // Reloads so the cached pages match the row positions after the deletion.
            LoadFirstTwoPages();

        }

        override public DMWTransaction InsertRow(object[] values)
        {
            // Status starts true and is set false only in the catch, so the reload runs whenever
            // Update does not throw.
            DMWTransaction result = new DMWTransaction(true);

            // The new row goes into the first cached page. values must hold one entry per column
            // in Columns order, auto-increment ones included; those are not sent because the
            // INSERT omits them.
            DataTable dataTable = CachePages[0]._table;

            if (getDataAdapter().InsertCommand == null)
            {
                createInsertCommand();
            }

            try
            {
                DataRow row = dataTable.NewRow();
                row.ItemArray = values;
                dataTable.Rows.Add(row);
                getConnection().Open();
                getDataAdapter().Update(dataTable);
                getConnection().Close();

                if (result.Status)
                {
                    LoadFirstTwoPages();
                }

            }
            catch (Exception e)
            {
                // Removes the added row and also any other pending edits in the first page.
                dataTable.RejectChanges();
                getConnection().Close();
                result.Message = e.Message;
                result.Status = false;
            }

            return result;
        }

        /// <summary>
        /// Stores the column index and direction for later page loads, then reloads from the start
        /// in the new order.
        /// </summary>
        override public void Sort(int columnIndex, bool isAscend)
        {
            _isAscend = isAscend;
            _orderColumnIndex = columnIndex;
            LoadFirstTwoPages();
        }

        override public void Close()
        {
            if (getConnection().State == ConnectionState.Open)
            {
                getConnection().Close();
            }
        }
    }
}
