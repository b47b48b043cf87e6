/*
 * Reads the column layout of a DBF file from its header. Each 32-byte field descriptor becomes a
 * ColumnInfo with a name, type, length and decimal count, and these are kept in ColumnInfo in file
 * order. All reading happens in the constructor, and the list is not refreshed afterwards.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace DbViewer.Import
{
    public class DBFHelper
    {
        #region acsessors

        public List<ColumnInfo> ColumnInfo
        {
            get
            {
                return _columnInfo;
            }
        }

        #endregion

        #region private members

        private List<ColumnInfo> _columnInfo = new List<ColumnInfo>();
        private string _fileName = null;

        #endregion

        #region ctors

        public DBFHelper(string dbfFileName)
        {
            _fileName = dbfFileName;
            LoadTableInfo();
        }

        /// <summary>
        /// The table is closed before the header is read and opened again afterwards. If the file
        /// cannot be opened, the exception escapes and the table stays closed.
        /// </summary>
        public DBFHelper(DAL.DBFTable dbfTable)
        {
            _fileName = dbfTable.FileName;
            dbfTable.Close();
            LoadTableInfo();
            dbfTable.Open();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads the field descriptors, which start at byte 0x20 and end at the 0x0D terminator, 32
        /// bytes each; the terminator is looked for only where a descriptor would start, and the
        /// end of the file ends them too. Any read error leaves the list partly filled without
        /// throwing.
        /// </summary>
        private void LoadTableInfo()
        {
            FileStream fileStream = new FileStream(_fileName, FileMode.Open, FileAccess.Read);

            //get columns headers
            try
            {
                int index = 0;
                fileStream.Position = 0x20;
                while (true)
                {
                    int first = fileStream.ReadByte();
                    if (first == 13 || first == -1)
                    {
                        break;
                    }
                    // Each descriptor found adds 32, so index ends as the byte length of the whole
                    // descriptor area, e.g. 96 for three fields.
                    index += 32;
                    fileStream.Position = 0x20 + index;
                }
                byte[] byt = new byte[index];
                fileStream.Position = 0x20;
                fileStream.Read(byt, 0, index);
                fileStream.Close();
                for (int i = 0; i < byt.Length; i += 32)
                {
                    _columnInfo.Add(ParseColumn(byt, i));
                }
            }
            catch
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// Reads the descriptor that starts at index. The name comes from at most its first 10
        /// bytes, stops at the first zero or space byte, and is decoded one byte at a time as
        /// ASCII.
        /// </summary>
        private ColumnInfo ParseColumn(byte[] byt, int index)
        {
            string name = string.Empty;
            Decoder dec = Encoding.ASCII.GetDecoder();
            for (int i = index; i < index + 10; i++)
            {
                if (byt[i] == 0 || byt[i] == 32)
                {
                    break;
                }
                char[] c = { 'a' };
                dec.GetChars(byt, i, 1, c, 0, true);
                name += new string(c);
            }
            int length = 0;
            int numDecimals = 0;
            ColumnTypes type = ColumnTypes.Character;
            // The type code at offset 11 picks the column type, and code 77 or any unlisted code
            // keeps the Character default. The decimal count at offset 17 is read only for
            // Numeric. For example, a Numeric descriptor with byte 16 = 8 and byte 17 = 2 gives
            // size 8 with 2 decimals.
            switch (byt[index + 11])
            {
                case 67:
                    type = ColumnTypes.Character;
                    break;
                case 68:
                    type = ColumnTypes.Date;
                    break;
                case 76:
                    type = ColumnTypes.Logical;
                    break;
                case 78:
                    type = ColumnTypes.Numeric;
                    numDecimals = byt[index + 17];
                    break;
                case 77:
                    break;
            }
            // The length is a single byte, so sizes run from 0 to 255.
            length = byt[index + 16];
            return new ColumnInfo(name, type, length, numDecimals);
        }

        #endregion
    }
}
