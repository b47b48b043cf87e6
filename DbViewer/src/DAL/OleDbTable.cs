/*
 * Reads a whole table over OLE DB into a DataTable held as cache page zero, and writes inserts,
 * updates and deletes back through one shared data adapter. The adapter and connection are created
 * on first use and kept in base-class fields. getConnection always hands back a closed connection,
 * so each operation opens it just before the adapter or command runs and closes it afterwards. The
 * insert, update and delete commands are built on first use with positional "?" parameters bound
 * to DataTable columns. The row count is counted once, cached, and adjusted after successful
 * inserts and deletes, while Sort swaps the select text and reloads.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DbViewer.DAL {
    public class OleDbTable : Table {

        /// <summary>
        /// Cached row count; -1 means it has not been counted yet, so GetRowCount queries the
        /// database once and reuses the result.
        /// </summary>
        int _rowCount = -1;

        public OleDbTable() { }
        /// <summary>
        /// The database supplies the connection string that getConnection uses.
        /// </summary>
        public OleDbTable(Database db, string name) {
            this.db = db;
            this.name = name;
        }

        #region get connection and adapter	
        /// <summary>
        /// The adapter is built once and cached. When an identity key is set, its SQL is selected
        /// ahead of "*", and AddWithKey makes Fill carry primary key information into the
        /// DataTable.
        /// </summary>
        protected virtual OleDbDataAdapter getDataAdapter() {
            if (this.tableAdapter == null) {
                string strAdap;
                strAdap = "SELECT " +
                            ((identityKeyName == null) ? "" : identityKeySQL + ",") +
                            "* FROM " + EscapeName(this.SqlTableName);
                this.tableAdapter = new OleDbDataAdapter(strAdap, this.getConnection());
                ((OleDbDataAdapter)this.tableAdapter).MissingSchemaAction = MissingSchemaAction.AddWithKey;
            }
            return (OleDbDataAdapter)this.tableAdapter;
        }
        /// <summary>
        /// If the cached connection is open it is closed before being returned, so every caller
        /// must call Open itself before running a command.
        /// </summary>
        protected OleDbConnection getConnection() {
            if (this.tableConnection == null) {
                this.tableConnection = new OleDbConnection(this.db.ConnectionString);
            }
            if (((OleDbConnection)this.tableConnection).State == ConnectionState.Open)
                ((OleDbConnection)this.tableConnection).Close();
            return (OleDbConnection)this.tableConnection;
        }
        #endregion

        /// <summary>
        /// Wraps a name in brackets, e.g. "Order Details" becomes "[Order Details]", so names with
        /// spaces work in the generated SQL.
        /// </summary>
        public override string EscapeName(string objName) {
            return "[" + objName + "]";
        }

        protected override int GetRowCount() {
            if (_rowCount != -1)
                return _rowCount;

            // COUNT(1) returns one scalar, the number of rows in the table.
            string cmdText = "SELECT COUNT(1) FROM " + EscapeName(this.SqlTableName) + ";";
            OleDbConnection conn;
            OleDbCommand cmd;

            conn = getConnection();
            using (cmd = new OleDbCommand(cmdText, conn)) {
                conn.Open();
                try {
                    // The count is cached only after the query succeeds; the finally block closes
                    // the connection whether or not it throws.
                    int count = (int)cmd.ExecuteScalar();
                    _rowCount = count;
                    return count;
                }
                finally {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Builds "DELETE ... WHERE ((? = 1 AND k1 IS NULL) OR (k1 = ?)) AND ...", so a key that is
        /// null matches too. OLE DB binds "?" by position, so parameters must be added in pkeys
        /// order, each key's null flag before its value; their names do not matter.
        /// </summary>
        protected override void createDeleteCommand(System.Data.DataColumn[] pkeys) {
            DataColumn pKey;

            string strDel;
            strDel = "DELETE FROM " + EscapeName(this.SqlTableName) + " WHERE ";
            // The " AND " joiner is skipped after the last key, so one key gives a single
            // bracketed test with no trailing operator.
            for (int pkeyIndex = 0; pkeyIndex < pkeys.Length; pkeyIndex++) {
                pKey = pkeys[pkeyIndex];
                strDel += "((? = 1 AND " + EscapeName(pKey.ColumnName) + " IS NULL) OR (" + EscapeName(pKey.ColumnName) + " = ?))";
                if (pkeyIndex != pkeys.Length - 1) {
                    strDel += " AND ";
                }
            }
            OleDbCommand cmd = new OleDbCommand(strDel, this.getConnection());
            this.getDataAdapter().DeleteCommand = cmd;

            int oldItemCounter = 0;
            // For keys A and B the parameters go @isnull of A, @oldp0, @isnull of B, @oldp1,
            // matching the four "?" marks from left to right.
            foreach (DataColumn iteratingColumn in pkeys) {
                addIsNullParameter(cmd, iteratingColumn);
                OleDbParameter parameter = new OleDbParameter();
                parameter.ParameterName = "@oldp" + Convert.ToString(oldItemCounter++);
                parameter.SourceVersion = DataRowVersion.Original;
                parameter.SourceColumn = iteratingColumn.ColumnName;
                this.getDataAdapter().DeleteCommand.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// The "? = 1" flag of a key's null test: 1 when the row's original value is null.
        /// </summary>
        private void addIsNullParameter(OleDbCommand cmd, DataColumn column) {
            OleDbParameter isNull = new OleDbParameter();
            // The column ordinal keeps the name distinct per key, although OLE DB binds only by
            // position.
            isNull.ParameterName = "@isnull" + column.Ordinal;
            isNull.DbType = DbType.Int32;
            // With SourceColumnNullMapping set, the adapter sends 1 when the original value is
            // DBNull and 0 otherwise, which drives the "? = 1" test.
            isNull.SourceColumnNullMapping = true;
            isNull.SourceVersion = DataRowVersion.Original;
            isNull.SourceColumn = column.ColumnName;
            cmd.Parameters.Add(isNull);
        }

        /// <summary>
        /// Parameters go in the order the SQL expects: every column's current value for the SET
        /// part, then each key's null flag and original value for the WHERE part.
        /// </summary>
        protected override void createUpdateCommand(System.Data.DataColumn[] pkeys) {
            string strUpdate;
            strUpdate = this.getUpdateSql(pkeys);

            OleDbCommand cmd = new OleDbCommand(strUpdate, this.getConnection());
            this.getDataAdapter().UpdateCommand = cmd;

            int colItemCounter = 0;
            // Current values are used here because the SET part writes the edited row.
            foreach (DataColumn iteratingColumn in this.Columns) {
                OleDbParameter parameter = new OleDbParameter();
                parameter.ParameterName = "p" + Convert.ToString(colItemCounter++);
                parameter.SourceVersion = DataRowVersion.Current;
                parameter.SourceColumn = iteratingColumn.ColumnName;
                this.getDataAdapter().UpdateCommand.Parameters.Add(parameter);
            }

            int oldItemCounter = 0;
            // Original values are used so the WHERE part finds the row as it was loaded, before
            // the edit.
            foreach (DataColumn iteratingColumn in pkeys) {
                addIsNullParameter(cmd, iteratingColumn);
                OleDbParameter parameter = new OleDbParameter();
                parameter.ParameterName = "@oldp" + Convert.ToString(oldItemCounter++);
                parameter.SourceVersion = DataRowVersion.Original;
                parameter.SourceColumn = iteratingColumn.ColumnName;
                this.getDataAdapter().UpdateCommand.Parameters.Add(parameter);
            }
        }

        protected override void createInsertCommand() {
            string strInsert;
            strInsert = this.getInsertSql();

            OleDbCommand cmd = new OleDbCommand(strInsert, this.getConnection());
            this.getDataAdapter().InsertCommand = cmd;

            int itemCounter = 0;

            // One Current-version parameter per column, in Columns order, which must follow the
            // order of the placeholders in the insert SQL.
            foreach (DataColumn iteratingColumn in this.Columns) {
                OleDbParameter parameter = new OleDbParameter();
                parameter.ParameterName = "p" + Convert.ToString(itemCounter++);
                parameter.SourceVersion = DataRowVersion.Current;
                parameter.SourceColumn = iteratingColumn.ColumnName;
                this.getDataAdapter().InsertCommand.Parameters.Add(parameter);
            }
        }

        public override DataTable SupplyPageOfData(int lowerPageBoundary) {
            // Only page zero is filled, and it is given the whole table; any other boundary
            // returns an empty table.
            if (lowerPageBoundary == 0) {
                DataTable dataTable = new DataTable();

                this.getConnection().Open();
                this.getDataAdapter().Fill(dataTable);
                this.getConnection().Close();
                return dataTable;
            } else {
                return new DataTable();
            }
        }
        /// <summary>
        /// Returns RowCount, which pairs with SupplyPageOfData filling everything into page zero.
        /// </summary>
        public override int GetRowsPerPage() {
            return RowCount;
        }

        protected override DataColumn[] getColumns() {
            // Columns come from the cached page-zero table, so page zero must be loaded before
            // this is called.
            DataColumn[] columns = new DataColumn[CachePages[0]._table.Columns.Count];
            CachePages[0]._table.Columns.CopyTo(columns, 0);

            return columns;
        }

        protected override bool needPrimaryKey() {
            return true;
        }

        public override RenveZa.Data.DMWTransaction UpdateRow(int rowIndex) {
            // Every column is passed as the key set, so the generated WHERE part checks each
            // original value.
            if (this.getDataAdapter().UpdateCommand == null) {
                this.createUpdateCommand(this.Columns);
            }

            RenveZa.Data.DMWTransaction trn = new RenveZa.Data.DMWTransaction(false);
            OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(this.getDataAdapter());
            try {
                this.getConnection().Open();
                // Update sends every pending change in the cached table, and AcceptChanges then
                // marks those rows unchanged. The transaction starts as failed and is set to
                // succeeded only when both calls finish; any exception's message is returned
                // instead of being thrown.
                this.getDataAdapter().Update(CachePages[0]._table);
                CachePages[0]._table.AcceptChanges();
                trn.Status = true;
            } catch (Exception exp) {
                trn.Message = exp.Message;
            }
            finally {
                this.getConnection().Close();
            }
            return trn;
        }

        public override void DeleteRow(int rowIndex) {
            // As in UpdateRow, all columns serve as keys for the DELETE.
            if (getDataAdapter().DeleteCommand == null) {
                this.createDeleteCommand(Columns);
            }

            DataRow dr = CachePages[0]._table.Rows[rowIndex];
            // Delete only marks the row; the database row is removed by the following Update.
            dr.Delete();
            getConnection().Open();
            try {
                getDataAdapter().Update(CachePages[0]._table);
                // HighestIndex drops only when Update succeeds; an exception propagates after the
                // connection is closed.
                CachePages[0].HighestIndex--;
            }
            finally {
                getConnection().Close();
            }
            _rowCount--;
        }

        public override RenveZa.Data.DMWTransaction InsertRow(System.Object[] values) {
            // The transaction starts as succeeded and is flipped to failed only in the catch
            // block.
            RenveZa.Data.DMWTransaction trn = new RenveZa.Data.DMWTransaction(true);
            DataTable dt = CachePages[0]._table;

            if (getDataAdapter().InsertCommand == null) {
                this.createInsertCommand();
            }
            try {
                DataRow nr = dt.NewRow();
                // ItemArray requires the values in column order, one per column.
                nr.ItemArray = values;
                dt.Rows.Add(nr);
                getConnection().Open();
                getDataAdapter().Update(dt);
                getConnection().Close();
                CachePages[0].HighestIndex++;
                _rowCount++;
            } catch (Exception exp) {
                // RejectChanges removes the row just added, so a failed insert leaves no row in
                // the cached table.
                dt.RejectChanges();
                trn.Message = exp.Message;
                trn.Status = false;
            }

            return trn;
        }

        public override void Sort(int columnIndex, bool isAscend) {
            string strOrder = isAscend ? " ASC" : " DESC";
            // Later fills use this ordered query, which selects "*" only and leaves out the
            // identity key column that getDataAdapter puts first.
            getDataAdapter().SelectCommand.CommandText = "SELECT * FROM " + EscapeName(this.SqlTableName) +
            " ORDER BY " + EscapeName(Columns[columnIndex].ColumnName) + strOrder + ";";
            // Reloads the cache so the sorted order shows.
            LoadFirstTwoPages();
        }

        public override void Close() {
            if (getConnection().State == ConnectionState.Open) {
                getConnection().Close();
            }
        }

    }
}
