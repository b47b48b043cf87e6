namespace DbViewer.Import
{
    /// <summary>
    /// One field of an imported or destination .dbf table: name, type, size, decimals and its
    /// offset.
    /// </summary>
    public class ColumnInfo
    {
        #region private members

        private string _name = string.Empty;
        private ColumnTypes _type;
        private int _size;
        private int _decimal;
        private int _offset;

        #endregion

        #region ctors

        /// <summary>
        /// Offset stays 0 here. The other constructors leave Name empty, to be set later through
        /// its setter.
        /// </summary>
        public ColumnInfo(string name, ColumnTypes type, int size, int numDecimals)
        {
            _name = name;
            _type = type;
            _size = size;
            _decimal = numDecimals;
        }

        /// <summary>
        /// Decimal stays 0 with this form.
        /// </summary>
        public ColumnInfo(ColumnTypes type, int size, int offset)
        {
            _type = type;
            _size = size;
            _offset = offset;
        }

        public ColumnInfo(ColumnTypes type, int size, int numDecimals, int offset)
        {
            _type = type;
            _size = size;
            _decimal = numDecimals;
            _offset = offset;
        }

        #endregion

        #region acsessors

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ColumnTypes Type
        {
            get { return _type; }
        }

        public int Size
        {
            get { return _size; }
        }

        public int Decimal
        {
            get { return _decimal; }
        }

        /// <summary>
        /// Only Name and Offset can change after construction; Type, Size and Decimal are fixed.
        /// </summary>
        public int Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        #endregion
    }
}
