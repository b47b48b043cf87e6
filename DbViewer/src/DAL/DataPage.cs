/*
 * Describes one cached page: its DataTable and the first and last row indexes it covers, both
 * snapped to page boundaries.
 */
using System.Data;

namespace DbViewer.DAL
{
    public struct DataPage
    {
        /// <summary>
        /// Internal so that table classes can read a cached page's rows directly, as MSSQLTable
        /// does through CachePages.
        /// </summary>
        internal DataTable _table;
        private int _lowestIndexValue;
        private int _highestIndexValue;
        private int _rowPerPage;	//Row per page
        public DataPage(DataTable table, int rowIndex, int rowPerPage)
        {
            _table = table;
            _rowPerPage = rowPerPage;
            _lowestIndexValue = DataPage.MapToLowerBoundary(rowIndex, rowPerPage);
            _highestIndexValue = DataPage.MapToUpperBoundary(rowIndex, rowPerPage);
        }
        public int LowestIndex
        {
            get
            {
                return _lowestIndexValue;
            }
        }
        public int HighestIndex
        {
            get
            {
                return _highestIndexValue;
            }
            set
            {
                _highestIndexValue = value;
            }
        }
        /// <summary>
        /// Rounds down to a multiple of the page size. Row 123 with 50 per page gives 100, and
        /// MapToUpperBoundary then gives 149. A page size of 0 gives 0 here and an upper bound of
        /// -1.
        /// </summary>
        public static int MapToLowerBoundary(int rowIndex, int rowPerPage)
        {
            //Handle rowsPerPage == 0
            if (rowPerPage == 0)
                return 0;
            return (rowIndex / rowPerPage) * rowPerPage;
        }
        private static int MapToUpperBoundary(int rowIndex, int rowPerPage)
        {
            return MapToLowerBoundary(rowIndex, rowPerPage) + rowPerPage - 1;
        }
    }
}
