using System;
using System.Data;

namespace DbViewer.DAL
{
    /// <summary>
    /// Keeps two pages of rows in memory for a virtual grid. A row outside both pages is read with
    /// SupplyPageOfData into the page that lies farther from it, so the neighbouring page stays.
    /// </summary>
    public abstract class Cache
    {
        private DataPage[] _cachePages = null;

        #region Abstract members

        /// <summary>
        /// Returns the rows of the page that starts at the absolute row lowerPageBoundary.
        /// </summary>
        public abstract DataTable SupplyPageOfData(int lowerPageBoundary);

        public abstract int GetRowsPerPage();

        #endregion

        #region Properties

        /// <summary>
        /// The two cached pages; the first two pages are loaded on first use.
        /// </summary>
        protected DataPage[] CachePages
        {
            get
            {
                if (_cachePages == null)
                {
                    LoadFirstTwoPages();
                }
                return _cachePages;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reloads rows 0 to 2 * GetRowsPerPage() - 1, for example after a sort, insert or delete.
        /// </summary>
        protected void LoadFirstTwoPages()
        {
            int rowsPerPage = GetRowsPerPage();
            _cachePages = new DataPage[] {
                new DataPage(SupplyPageOfData(0), 0, rowsPerPage),
                new DataPage(SupplyPageOfData(DataPage.MapToLowerBoundary(rowsPerPage, rowsPerPage)), rowsPerPage, rowsPerPage) };
        }

        public bool IsRowCachedInPage(int pageNumber, int rowIndex)
        {
            return rowIndex >= CachePages[pageNumber].LowestIndex && rowIndex <= CachePages[pageNumber].HighestIndex;
        }

        public object RetrieveElement(int rowIndex, int columnIndex)
        {
            return CachedRow(rowIndex)[columnIndex];
        }

        /// <summary>
        /// The row's DataRow in its cached page, loading the page first when neither page holds it.
        /// </summary>
        protected DataRow CachedRow(int rowIndex)
        {
            int page;
            if (IsRowCachedInPage(0, rowIndex))
            {
                page = 0;
            }
            else if (IsRowCachedInPage(1, rowIndex))
            {
                page = 1;
            }
            else
            {
                // The page whose start is farther from the row is replaced.
                page = Math.Abs(rowIndex - _cachePages[0].LowestIndex) > Math.Abs(rowIndex - _cachePages[1].LowestIndex) ? 0 : 1;
                int rowsPerPage = GetRowsPerPage();
                _cachePages[page] = new DataPage(SupplyPageOfData(DataPage.MapToLowerBoundary(rowIndex, rowsPerPage)), rowIndex, rowsPerPage);
            }
            return _cachePages[page]._table.Rows[rowIndex - _cachePages[page].LowestIndex];
        }

        #endregion
    }
}
