/*
 * A DataTable-style view over a DBF file that reads and writes rows through CDBFAPI. It pages rows
 * out 50 at a time and sorts through the API. A descending sort is produced by reading row
 * positions in reverse through correctindex. Insert, delete and sort reload the first two pages so
 * the cached view matches the file again. The command-based edit hooks are not supported, and rows
 * are written directly by row position instead.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using DBFHelper;

namespace DbViewer.DAL
{
    /// <summary>
    /// memory table based on DBF file.
    /// </summary>
    public class DBFTable : Table
    {
        protected String fileName;
        protected String shortName;
        private CDBFAPI _cDBFAPI = null;

        private bool _sortIsAscending = true;

        #region Constructor	

        public DBFTable(string file)
        {
            fileName = file;
            // The 8.3 short form of the file name is kept in shortName and returned as
            // SqlTableName. A longer path is asked again with the size the call returned, and
            // without a short form the file's own name is kept.
            System.Text.StringBuilder s = new System.Text.StringBuilder(80);
            int l = Win32.Kernel.GetShortPathName(fileName, s, s.Capacity);
            if (l > s.Capacity)
            {
                s = new System.Text.StringBuilder(l);
                l = Win32.Kernel.GetShortPathName(fileName, s, s.Capacity);
            }
            // name holds the real file name. The owning Database is marked as DBF and points at
            // the file's directory.
            name = System.IO.Path.GetFileName(file);
            shortName = System.IO.Path.GetFileName(l > 0 ? s.ToString() : file);
            db = new Database();
            db.DbType = DbTypes.DBF;
            db.DbFile = System.IO.Path.GetDirectoryName(file);
            _cDBFAPI = new CDBFAPI(fileName);
        }

        #endregion

        #region Properties

        public String FileName
        {
            get
            {
                return fileName;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Object names are wrapped in square brackets.
        /// </summary>
        public override String EscapeName(String objName)
        {
            return "[" + objName + "]";
        }

        protected override int GetRowCount()
        {
            return _cDBFAPI.RowCount;
        }

        public override String SqlTableName
        {
            get
            {
                return shortName;
            }
        }

        public override bool CanBeProcessedWithTools()
        {
            return true;
        }

        protected override void createInsertCommand()
        {
            throw new NotSupportedException();
        }

        protected override void createDeleteCommand(DataColumn[] pkeys)
        {
            throw new NotSupportedException();

        }

        protected override void createUpdateCommand(DataColumn[] pkeys)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region	Methods


        /// <summary>
        /// Builds an empty table with copies of the column definitions, then loads up to 50 rows
        /// from the file. It pads the rest with blank rows so every page has exactly 50. For
        /// example, with RowCount 120 and lowerPageBoundary 100, rows 100..119 are loaded and 30
        /// blank rows are added.
        /// </summary>
        public override DataTable SupplyPageOfData(int lowerPageBoundary)
        {
            DataTable pageDataTable = new DataTable();

            //convert DataColumn[] to DataTable
            for (int i = 0; i < Columns.Length; i++)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = Columns[i].ColumnName;
                dc.DataType = Columns[i].DataType;
                dc.MaxLength = Columns[i].MaxLength;
                pageDataTable.Columns.Add(dc);
            }

            //Now fill the data
            for (int i = lowerPageBoundary; i < GetRowsPerPage() + lowerPageBoundary && i < RowCount; i++)
            {
                // Each row index goes through correctindex so a descending sort reads from the
                // end. Loaded rows are accepted at once, so they are not marked as changed.
                pageDataTable.LoadDataRow(_cDBFAPI.GetRowValues(correctindex(i)), true);
            }
            while (pageDataTable.Rows.Count < GetRowsPerPage())
            {
                pageDataTable.Rows.Add(pageDataTable.NewRow());
            }
            return pageDataTable;
        }

        public override int GetRowsPerPage()
        {
            return 50;
        }

        protected override DataColumn[] getColumns()
        {
            return _cDBFAPI.Columns;
        }

        /// <summary>
        /// Rows are addressed by position in the file, not by a key.
        /// </summary>
        protected override bool needPrimaryKey()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Collects the row's current cell values from the view and writes them to the file at the
        /// sort-corrected position. The API's success flag is wrapped in the returned transaction.
        /// </summary>
        public override RenveZa.Data.DMWTransaction UpdateRow(int rowIndex)
        {
            object[] values = new object[Columns.Length];

            for (int i = 0; i < Columns.Length; i++)
            {
                values[i] = RetrieveElement(rowIndex, i);
            }

            bool result = _cDBFAPI.UpdateRow(correctindex(rowIndex), values);

            return new RenveZa.Data.DMWTransaction(result);
        }

        public override void DeleteRow(int rowIndex)
        {
            _cDBFAPI.DeleteRow(correctindex(rowIndex));
            LoadFirstTwoPages();
        }

        public override RenveZa.Data.DMWTransaction InsertRow(object[] values)
        {
            RenveZa.Data.DMWTransaction result = new RenveZa.Data.DMWTransaction(_cDBFAPI.InsertRow(values));

            // The view is reloaded only when the insert succeeded.
            if (result.Status)
            {
                LoadFirstTwoPages();
            }

            return result;
        }

        /// <summary>
        /// Only the column goes to the API, and the direction is kept for correctindex.
        /// </summary>
        public override void Sort(int columnIndex, bool isAscend)
        {
            _sortIsAscending = isAscend;
            _cDBFAPI.Sort(columnIndex);
            LoadFirstTwoPages();
        }

        /// <summary>
        /// Maps a view position to a file position. With RowCount 10 and a descending sort, 0 maps
        /// to 9 and 9 maps to 0.
        /// </summary>
        private int correctindex(int index)
        {
            return _sortIsAscending ? index : RowCount - index - 1;
        }        

        public void Open()
        {
            // The old file handle is closed first, and the table starts again in file order.
            _cDBFAPI.Close();
            _cDBFAPI = new CDBFAPI(fileName);
            _sortIsAscending = true;
            LoadFirstTwoPages();
        }

        public override void Close()
        {
            _cDBFAPI.Close();
        }

        /// <summary>
        /// Always false, so the view never reports pending changes, because edits are written
        /// straight to the file.
        /// </summary>
        public override bool isChanged()
        {
            return false;
        }
    }
}
