/*
 * Pages through a SQL Server table with a server-side scroll cursor instead of loading every row.
 * Each instance declares a cursor under its own generated name on one connection that it keeps.
 * getDataAdapter opens that connection and declares the cursor on first use, and SupplyPageOfData
 * later runs FETCH batches against it through the shared _com command. Sort, DeleteRow and
 * InsertRow redeclare the cursor and reload the first two cached pages. Row changes go through a
 * schema-only SqlDataAdapter whose commands are built lazily, with @p parameters for current
 * values and @oldp parameters for original key values.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DbViewer.DAL
{
    public class MSSQLTable : Table
    {
        // Keep data in a column to sort on it. We do not want to select all the column 
        // sort them in memory because it might require huge amount of memory for  a large table
        private int _orderColumnIndex = -1;
        /// <summary>
        /// Schema columns cached by getColumns after the first schema fill.
        /// </summary>
        private DataColumn[] _dataColumns = null;
        /// <summary>
        /// Sort direction for ORDER BY; it has no effect while _orderColumnIndex is -1.
        /// </summary>
        private bool _ascend = true;

        /// <summary>
        /// Created by updateCursorSQL on the table's connection and reused for every cursor batch,
        /// because the cursor belongs to that connection's session.
        /// </summary>
        private SqlCommand _com = null;

        //Transient cursor name guid 
        private string _guidCursorName = null;

        public MSSQLTable(Database db, String tableName)
            : base(db, tableName)
        {
            // Hyphens are removed so the name is a plain identifier: Search_ followed by 32 hex
            // digits. A separate name per instance keeps the cursors of different tables apart.
            _guidCursorName = "Search_" + Guid.NewGuid().ToString().Replace("-", string.Empty);
            dsName = name;
        }
        public static ArrayList GetTables(Database db)
        {
            ArrayList tableList = new ArrayList();
            using SqlConnection cnn = new SqlConnection(db.ConnectionString);
            // xtype 'U' limits sysobjects to user tables.
            string sql = "SELECT name FROM sysobjects WHERE xtype = 'U'";
            SqlDataAdapter adapter = new SqlDataAdapter(sql, cnn);
            DataSet tableSet = new DataSet();
            DataTable records = null;
            cnn.Open();

            adapter.Fill(tableSet, "Records");
            cnn.Close();
            records = tableSet.Tables["Records"];

            // Each name becomes its own MSSQLTable, so each table gets its own cursor name.
            for (int i = 0; i < records.Rows.Count; i++)
            {
                string tableName = Convert.ToString(records.Rows[i][0]);
                tableList.Add(new MSSQLTable(db, tableName));
            }
            return tableList;
        }
        /// <summary>
        /// Counts with COUNT(1) on the shared connection and opens it only if it is not already
        /// open. COUNT returns an int, so the cast on ExecuteScalar holds.
        /// </summary>
        protected override int GetRowCount()
        {
            string countSql = "SELECT COUNT(1) FROM " + EscapeName(SqlTableName) + ";";
            SqlConnection conn = getConnection();
            SqlCommand command = new SqlCommand(countSql, conn);
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            return (int)command.ExecuteScalar();
        }
        protected SqlDataAdapter getDataAdapter()
        {
            // The first call opens the connection and declares the cursor, so _com exists by the
            // time SupplyPageOfData uses it.
            if (tableAdapter == null)
            {
                getConnection().Open();
                updateCursorSQL(_orderColumnIndex, _ascend);
                // TOP 0 returns no rows but the full schema. AddWithKey also loads primary key
                // information, which is where table.PrimaryKey in UpdateRow and DeleteRow comes
                // from.
                tableAdapter = new SqlDataAdapter(string.Format("SELECT TOP 0 * FROM {0}", EscapeName(name)), getConnection());
                ((SqlDataAdapter)tableAdapter).MissingSchemaAction = MissingSchemaAction.AddWithKey;
            }
            return (SqlDataAdapter)tableAdapter;
        }
        /// <summary>
        /// Creates the connection once and keeps it in the shared tableConnection field. The
        /// adapter, the cursor command and row counting all use this one connection.
        /// </summary>
        protected SqlConnection getConnection()
        {
            if (tableConnection == null)
            {
                tableConnection = new SqlConnection(db.ConnectionString);
                if (((SqlConnection)tableConnection).State == ConnectionState.Open)
                {
                    ((SqlConnection)tableConnection).Close();
                }
            }
            return (SqlConnection)tableConnection;
        }

        /// <summary>
        /// Brackets the name and doubles any closing bracket inside it, so a]b becomes [a]]b]. A
        /// null name gives [].
        /// </summary>
        public override String EscapeName(String objName)
        {
            return "[" + (objName == null ? objName : objName.Replace("]", "]]")) + "]";
        }
        /*
		 *	Create some generic sql statements in case we need to ADD/EDIT/DELETE
		 *	a row in the DataGrid
		*/
        protected override void createInsertCommand()
        {
            string insertSql = getInsertSql();
            SqlCommand insertCmd = new SqlCommand(insertSql, getConnection());
            getDataAdapter().InsertCommand = insertCmd;

            // Parameters are numbered @p0, @p1 and so on in column order, skipping auto-increment
            // columns. getInsertSql makes the same walk, so each placeholder binds to the right
            // column's current value.
            int idx = 0;
            foreach (DataColumn column in this.Columns)
            {
                if (column.AutoIncrement)
                {
                    continue;
                }
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@p" + Convert.ToString(idx++);
                param.SourceVersion = DataRowVersion.Current;
                param.SourceColumn = column.ColumnName;
                getDataAdapter().InsertCommand.Parameters.Add(param);
            }
        }
        protected override void createDeleteCommand(DataColumn[] pkeys)
        {
            string sql = "DELETE FROM " + EscapeName(name) + " WHERE ";
            // Builds one equality per key column, joined by AND. For example: [A] = @oldp0 AND [B]
            // = @oldp1.
            for (int i = 0; i < pkeys.Length; i++)
            {
                DataColumn col = pkeys[i];
                sql += EscapeName(col.ColumnName) + " = @oldp" + i;
                if (i != pkeys.Length - 1)
                {
                    sql += " AND ";
                }
            }
            SqlCommand sqlCmd = new SqlCommand(sql, getConnection());
            getDataAdapter().DeleteCommand = sqlCmd;
            // set parameters
            int idx = 0;
            foreach (DataColumn col in pkeys)
            {
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@oldp" + (idx++);
                // Original version is used because a deleted row has no current values, and the
                // row is matched by its key as it was loaded.
                param.SourceVersion = DataRowVersion.Original;
                param.SourceColumn = col.ColumnName;
                getDataAdapter().DeleteCommand.Parameters.Add(param);
            }
        }
        protected override void createUpdateCommand(DataColumn[] pkeys)
        {
            string updateSql = getUpdateSql(pkeys);
            SqlCommand updateCmd = new SqlCommand(updateSql, getConnection());
            getDataAdapter().UpdateCommand = updateCmd;

            // Same numbering as the SET list built by getUpdateSql.
            int idx = 0;
            foreach (DataColumn column in this.Columns)
            {
                if (column.AutoIncrement)
                {
                    continue;
                }
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@p" + Convert.ToString(idx++);
                param.SourceVersion = DataRowVersion.Current;
                param.SourceColumn = column.ColumnName;
                getDataAdapter().UpdateCommand.Parameters.Add(param);
            }
            // Key parameters restart at 0 under the @oldp prefix and take original values, so a
            // row whose key was edited is still found by its old key.
            idx = 0;
            foreach (DataColumn col in pkeys)
            {
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@oldp" + (idx++);
                param.SourceVersion = DataRowVersion.Original;
                param.SourceColumn = col.ColumnName;
                getDataAdapter().UpdateCommand.Parameters.Add(param);
            }
        }
        protected override String getInsertSql()
        {
            // Insert some generic sql statements in case we need to ADD/EDIT/DELETE
            // a row in the DataGrid
            // create the sql statement
            string insertSql = "INSERT INTO " + EscapeName(SqlTableName) + "( ";
            // With columns Id (auto-increment), Name and Age this yields INSERT INTO [T]( [Name],
            // [Age]) VALUES( @p0, @p1);
            int idx = 0;
            string parameterString = string.Empty;
            foreach (DataColumn col in this.Columns)
            {
                if (col.AutoIncrement)
                {
                    continue;
                }
                insertSql += EscapeName(col.ColumnName) + ", ";
                parameterString += " @p" + Convert.ToString(idx++) + ",";
            }

            // Trim first removes the space after the last comma. Without it, TrimEnd(',') would
            // meet a space and leave the comma in place.
            insertSql = insertSql.Trim();
            insertSql = insertSql.TrimEnd(new char[] { ',' });
            parameterString = parameterString.TrimEnd(new char[] { ',' });
            insertSql = insertSql + ") VALUES(" + parameterString + ");";
            return insertSql;
        }

        protected override String getUpdateSql(DataColumn[] pkeys)
        {
            // With auto-increment key Id and columns Name and Age this yields UPDATE [T] SET
            // [Name]= @p0,[Age]= @p1 WHERE [Id] = @oldp0
            String sql = "UPDATE " + EscapeName(name) + " SET ";
            int idx = 0;
            foreach (DataColumn col in Columns)
            {
                if (col.AutoIncrement)
                {
                    continue;
                }
                sql += EscapeName(col.ColumnName) + "= @p" + Convert.ToString(idx++) + ",";
            }
            sql = sql.TrimEnd(new char[] { ',' });
            sql += " WHERE ";
            for (int i = 0; i < pkeys.Length; i++)
            {
                DataColumn col = pkeys[i];
                sql += EscapeName(col.ColumnName) + " = @oldp" + i;
                if (i != pkeys.Length - 1)
                {
                    sql += " AND ";
                }
            }
            return sql;
        }

        public override DataTable SupplyPageOfData(int lowerPageBoundary)
        {
            DataTable table = new DataTable();
            //Make a copy of the schema
            getDataAdapter().Fill(table);
            //Then clear the schema table
            table.Rows.Clear();
            // FETCH ABSOLUTE is 1-based, hence the +1: a boundary of 50 starts at row 51. The
            // absolute fetch and the first FETCH NEXT give two rows, so the loop fetches the rest.
            _com.CommandText = "DECLARE @limit INT, @offset INT SET @limit = "
                + GetRowsPerPage()
                + " SET @offset = "
                + Convert.ToString(lowerPageBoundary + 1)
                + " FETCH ABSOLUTE @offset FROM "
                + _guidCursorName
                + " FETCH NEXT FROM "
                + _guidCursorName
                + " WHILE @@FETCH_STATUS = 0 AND @limit > 2 BEGIN FETCH NEXT FROM "
                + _guidCursorName
                + " SET @limit = @limit - 1 END";
            // With @limit 50 the loop runs 48 times, as @limit falls from 50 to 2, so a full page
            // is 2 + 48 = 50 rows. @@FETCH_STATUS ends it early at the cursor's end.
            IDataReader dr = _com.ExecuteReader();
            // Each FETCH returns its own one-row result set. So one row is read, then NextResult
            // moves on to the next FETCH, and the loop ends when no result set remains.
            while (dr.Read())
            {
                object[] val = new object[table.Columns.Count];
                dr.GetValues(val);//Get all 
                // Passing true loads the row as unchanged, so later Update calls send only the
                // user's edits.
                table.LoadDataRow(val, true);
                if (!dr.NextResult()) { break; }
            }
            dr.Close();
            return table;
        }
        public override int GetRowsPerPage()
        {
            return 50;
        }
        /// <summary>
        /// Fills once through the schema-only adapter and copies its columns into the cache; later
        /// calls return the cached array.
        /// </summary>
        protected override DataColumn[] getColumns()
        {
            if (_dataColumns == null)
            {
                DataTable table = new DataTable();
                getDataAdapter().Fill(table);
                _dataColumns = new DataColumn[table.Columns.Count];
                table.Columns.CopyTo(_dataColumns, 0);
            }
            return _dataColumns;
        }
        protected override bool needPrimaryKey()
        {
            return true;
        }

        /// <summary>
        /// Update a row
        /// </summary>
        /// <param name="rowIndex"></param>
        public override RenveZa.Data.DMWTransaction UpdateRow(int rowIndex)
        {
            // Status is set true only after Update succeeds.
            RenveZa.Data.DMWTransaction tran = new RenveZa.Data.DMWTransaction(false);
            DataTable table = null;
            // The row is looked up only in the two cached pages, page 0 first.
            if (IsRowCachedInPage(0, rowIndex))
            {
                table = CachePages[0]._table;
            }
            else if (IsRowCachedInPage(1, rowIndex))
            {
                table = CachePages[1]._table;
            }
            // The update command is built on the first update, from this page's primary key, and
            // reused afterwards.
            if (getDataAdapter().UpdateCommand == null)
            {
                createUpdateCommand(table.PrimaryKey);
            }
            try
            {
                getDataAdapter().Update(table);
                table.AcceptChanges();
                tran.Status = true;
            }
            catch (Exception e)
            {
                // RejectChanges reverts the page's pending edits to their loaded values, and the
                // error text goes back in the transaction.
                table.RejectChanges();
                tran.Message = e.Message;
            }
            return tran;
        }
        public override void DeleteRow(int rowIndex)
        {

            DataTable table = null;
            if (IsRowCachedInPage(0, rowIndex))
            {
                table = CachePages[0]._table;
            }
            else if (IsRowCachedInPage(1, rowIndex))
            {
                table = CachePages[1]._table;
            }
            if (getDataAdapter().DeleteCommand == null)
            {
                createDeleteCommand(table.PrimaryKey);
            }
            // rowIndex modulo the page size gives the position within the page. Row 123 with 50
            // per page is row 23 of its page.
            table.Rows[rowIndex % this.GetRowsPerPage()].Delete();
            getDataAdapter().Update(table);
            // The cursor is redeclared and the cache reloaded, so paging reflects the deletion.
            updateCursorSQL(_orderColumnIndex, _ascend);

            //Reload the cache
            LoadFirstTwoPages();
        }
        public override RenveZa.Data.DMWTransaction InsertRow(object[] values)
        {
            RenveZa.Data.DMWTransaction tran = new RenveZa.Data.DMWTransaction(true);
            // The first cached page's table carries the new row to Update.
            DataTable table = CachePages[0]._table;
            if (getDataAdapter().InsertCommand == null)
            {
                createInsertCommand();
            }
            try
            {
                DataRow row = table.NewRow();
                row.ItemArray = values;
                table.Rows.Add(row);

                getDataAdapter().Update(table);
                // The cursor and cache are rebuilt only while the transaction status is still
                // true.
                if (tran.Status)
                {
                    //Reload the cache
                    updateCursorSQL(_orderColumnIndex, _ascend);
                    LoadFirstTwoPages();
                }
            }
            catch (Exception e)
            {
                // On failure the added row is discarded, along with any other pending change in
                // that table.
                table.RejectChanges();
                tran.Message = e.Message;
                tran.Status = false;
            }
            return tran;
        }
        /// <summary>
        /// Sort the table
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="isAscend"></param>
        public override void Sort(int columnIndex, bool isAscend)
        {
            // The order is stored before redeclaring, so later redeclarations in DeleteRow and
            // InsertRow keep the same order.
            _ascend = isAscend;
            _orderColumnIndex = columnIndex;
            updateCursorSQL(_orderColumnIndex, _ascend);
            LoadFirstTwoPages();
        }
        /// <summary>
        /// Update Cursor statement
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="isAscend"></param>
        private void updateCursorSQL(int columnIndex, bool isAscend)
        {
            if (_com == null)
            {
                _com = this.getConnection().CreateCommand();
                _com.CommandType = CommandType.Text;
            }
            string orderBySql = string.Empty;
            string sql;
            //Close the current alive Cursor and Deallocate
            _com.CommandText = "CLOSE " + _guidCursorName + " DEALLOCATE " + _guidCursorName + " ";
            // Any earlier cursor of this name is closed and freed first. On the first call none
            // exists, and the resulting error is swallowed.
            try
            {
                _com.ExecuteNonQuery();
            }
            catch
            {
            }
            //Add sort string
            if (columnIndex > -1)
            {
                // The column name comes from Columns and is bracketed by EscapeName, giving for
                // example ORDER BY [Name] DESC.
                orderBySql = " ORDER BY " + EscapeName(this.Columns[columnIndex].ColumnName)
                    + (_ascend ? " ASC " : " DESC ");
            }
            //Declare the cursor
            sql = "DECLARE "
                + _guidCursorName
                + " CURSOR SCROLL READ_ONLY FOR SELECT * FROM "
                + EscapeName(this.SqlTableName)
                + orderBySql
                + "OPEN "
                + _guidCursorName;
            // Declaration and OPEN go in one batch. SCROLL lets FETCH ABSOLUTE jump to any row,
            // and READ_ONLY allows no updates through the cursor.
            _com.CommandText = sql;
            _com.ExecuteNonQuery();
        }
        public override void Close()
        {
            string sql = "CLOSE " + _guidCursorName + " DEALLOCATE " + _guidCursorName + " ";

            // Closes the shared connection if it is open; later getConnection calls return the
            // same connection object.
            if (getConnection().State == ConnectionState.Open)
            {
                getConnection().Close();
            }
        }
    }
}
