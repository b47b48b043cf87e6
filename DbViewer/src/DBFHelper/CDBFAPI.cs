using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace DBFHelper
{
    /// <summary>
    /// Reads and writes a dBASE III .dbf file in place. Character, Numeric (and Float), Logical and
    /// Date fields come back as string, decimal, bool and DateTime values; a blank number, date or
    /// logical is DBNull. Records marked deleted are skipped, so row i is the i-th live record, in
    /// file order or in the order of the last Sort. Each ExtendedProperties of a column holds the
    /// field's "Type" (char), "Length" and "Decimals" (int).
    /// </summary>
    public class CDBFAPI
    {
        #region private members

        // One byte per character, as the fixed field widths need.
        private static readonly Encoding _encoding = Encoding.GetEncoding(28591);

        /// <summary>
        /// Stays open for the object's lifetime; only Close releases it.
        /// </summary>
        private FileStream _stream;
        private DataColumn[] _columns;
        /// <summary>
        /// Start of each field within a record. Byte 0 is the deleted flag, so fields of width 10
        /// and 5 sit at 1 and 11, and a record is 16 bytes.
        /// </summary>
        private int[] _offsets;
        private int _headerLength;
        private int _recordLength;
        /// <summary>
        /// Counts every record slot, deleted ones too; it is also the slot number of the next
        /// appended record.
        /// </summary>
        private int _recordCount;
        private DateTime _lastUpdate;
        /// <summary>
        /// Record numbers of the live records, in the order rows are handed out.
        /// </summary>
        private List<int> _rows = new List<int>();

        #endregion

        #region ctors

        public CDBFAPI(string path)
        {
            // FileShare.ReadWrite lets other programs open the file while it is held here.
            _stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            // ReadDeletedFlags needs the header length, record length and count, so ReadHeader
            // must run first.
            ReadHeader();
            ReadDeletedFlags();
        }

        #endregion

        #region accessors

        public int RowCount
        {
            get { return _rows.Count; }
        }

        public DataColumn[] Columns
        {
            get { return _columns; }
        }

        public int HeaderLength
        {
            get { return _headerLength; }
        }

        public int RecordLength
        {
            get { return _recordLength; }
        }

        public DateTime LastUpdate
        {
            get { return _lastUpdate; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Writes an empty dBASE III file with the given fields: the type from
        /// ExtendedProperties["Type"] (else from DataType), the width from "Length" (8 for D, 1 for
        /// L) and the decimals from "Decimals".
        /// </summary>
        public static void Create(string path, DataColumn[] columns)
        {
            // 32-byte file header, one 32-byte descriptor per field and one terminator byte; 3
            // fields make 32 + 96 + 1 = 129 bytes.
            byte[] header = new byte[32 + 32 * columns.Length + 1];
            // Starts at 1 for the deleted-flag byte.
            int recordLength = 1;
            for (int i = 0; i < columns.Length; i++)
            {
                DataColumn column = columns[i];
                char type = column.ExtendedProperties["Type"] != null ? Convert.ToChar(column.ExtendedProperties["Type"])
                    : column.DataType == typeof(bool) ? 'L' : column.DataType == typeof(DateTime) ? 'D'
                    : column.DataType == typeof(string) ? 'C' : 'N';
                // With no "Length" property, Convert.ToInt32(null) gives a width of 0.
                int length = type == 'D' ? 8 : type == 'L' ? 1 : Convert.ToInt32(column.ExtendedProperties["Length"]);
                int decimals = column.ExtendedProperties["Decimals"] != null ? Convert.ToInt32(column.ExtendedProperties["Decimals"]) : 0;

                int at = 32 + 32 * i;
                byte[] name = Encoding.ASCII.GetBytes(column.ColumnName);
                // The name area is 11 bytes; at most 10 are copied, so the last byte stays zero as
                // a terminator.
                Array.Copy(name, 0, header, at, Math.Min(name.Length, 10));
                header[at + 11] = (byte)type;
                // Width and decimals take one byte each, so each must be in 0..255.
                header[at + 16] = (byte)length;
                header[at + 17] = (byte)decimals;
                recordLength += length;
            }
            header[0] = 0x03;
            // 16-bit lengths at bytes 8 and 10. The 32-bit record count at bytes 4..7 stays zero
            // for the empty file.
            BitConverter.GetBytes((ushort)header.Length).CopyTo(header, 8);
            BitConverter.GetBytes((ushort)recordLength).CopyTo(header, 10);
            // ReadHeader stops reading descriptors at this 0x0D.
            header[header.Length - 1] = 0x0D;
            WriteDate(header, DateTime.Today);

            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                stream.Write(header, 0, header.Length);
                // The 0x1A end-of-file mark follows directly, since there are no records.
                stream.WriteByte(0x1A);
            }
        }

        public object[] GetRowValues(int i)
        {
            // i indexes the live rows; _rows maps it to the record slot in the file.
            byte[] record = ReadRecord(_rows[i]);
            object[] values = new object[_columns.Length];
            for (int c = 0; c < _columns.Length; c++)
            {
                values[c] = Decode(record, c);
            }
            return values;
        }

        /// <summary>
        /// Returns false, leaving the file as it was, when a value does not fit its field.
        /// </summary>
        public bool UpdateRow(int i, object[] values)
        {
            byte[] record = Encode(values);
            if (record == null)
            {
                return false;
            }
            // Rewrites the record in its own slot. The count is unchanged, so the header gets only
            // the new date.
            WriteRecord(_rows[i], record);
            WriteHeaderCount();
            return true;
        }

        /// <summary>
        /// Marks the record deleted, as dBASE does; it no longer shows or counts.
        /// </summary>
        public void DeleteRow(int i)
        {
            // Slot offset = header + slot × record length; with a 129-byte header and 16-byte
            // records, slot 3 starts at 177. The long math keeps big files from overflowing int.
            _stream.Position = (long)_headerLength + (long)_rows[i] * _recordLength;
            // Only the flag byte changes. The slot stays in the file, so _recordCount is not
            // reduced.
            _stream.WriteByte((byte)'*');
            _rows.RemoveAt(i);
            WriteHeaderCount();
        }

        /// <summary>
        /// Appends a record and counts it in the header. Returns false when a value does not fit
        /// its field.
        /// </summary>
        public bool InsertRow(object[] values)
        {
            byte[] record = Encode(values);
            if (record == null)
            {
                return false;
            }
            // Slot _recordCount lies just past the last record, so the write overwrites the old
            // 0x1A mark.
            WriteRecord(_recordCount, record);
            // Puts the end-of-file mark back after the new record.
            _stream.WriteByte(0x1A);
            // The new row goes last, even after a Sort.
            _rows.Add(_recordCount);
            _recordCount++;
            WriteHeaderCount();
            return true;
        }

        /// <summary>
        /// Orders the rows ascending by one column, blanks first; equal values keep file order.
        /// </summary>
        public void Sort(int column)
        {
            // Keys are read once up front, so the comparer does not touch the file.
            int[] recordNumbers = _rows.ToArray();
            object[] keys = new object[recordNumbers.Length];
            for (int i = 0; i < recordNumbers.Length; i++)
            {
                keys[i] = Decode(ReadRecord(recordNumbers[i]), column);
            }
            int[] order = new int[recordNumbers.Length];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            // Array.Sort is not stable, so ties are broken by record number to keep file order.
            Array.Sort(order, delegate(int a, int b)
            {
                int result = CompareValues(keys[a], keys[b]);
                return result != 0 ? result : recordNumbers[a].CompareTo(recordNumbers[b]);
            });
            _rows.Clear();
            foreach (int i in order)
            {
                _rows.Add(recordNumbers[i]);
            }
        }

        public void Close()
        {
            _stream.Close();
        }

        #endregion

        #region private methods

        /// <summary>
        /// The file header: version, date of last update (YY since 1900, MM, DD), record count,
        /// header length and record length, then 32-byte field descriptors up to 0x0D.
        /// </summary>
        private void ReadHeader()
        {
            byte[] head = new byte[32];
            _stream.Position = 0;
            _stream.Read(head, 0, 32);
            // The year byte is added to 1900. A month or day of 0 is raised to 1, so a blank
            // header date does not throw.
            _lastUpdate = new DateTime(1900 + head[1], Math.Max((int)head[2], 1), Math.Max((int)head[3], 1));
            _recordCount = BitConverter.ToInt32(head, 4);
            _headerLength = BitConverter.ToUInt16(head, 8);
            _recordLength = BitConverter.ToUInt16(head, 10);

            List<DataColumn> columns = new List<DataColumn>();
            List<int> offsets = new List<int>();
            int offset = 1;
            byte[] field = new byte[32];
            // Stops at the 0x0D terminator or at a short read at the end of the stream.
            while (_stream.Read(field, 0, 32) == 32 && field[0] != 0x0D)
            {
                // The name ends at the first zero within 11 bytes; with no zero, all 11 are used.
                int nameLength = Array.IndexOf(field, (byte)0, 0, 11);
                string name = Encoding.ASCII.GetString(field, 0, nameLength < 0 ? 11 : nameLength);
                char type = (char)field[11];
                int length = field[16];
                int decimals = field[17];

                DataColumn column = new DataColumn(name);
                switch (type)
                {
                    case 'N':
                    case 'F':
                        column.DataType = typeof(decimal);
                        break;
                    case 'L':
                        column.DataType = typeof(bool);
                        break;
                    case 'D':
                        column.DataType = typeof(DateTime);
                        break;
                    // Every other type code is read as text, limited to the field width.
                    default:
                        column.DataType = typeof(string);
                        column.MaxLength = length;
                        break;
                }
                column.ExtendedProperties["Type"] = type;
                column.ExtendedProperties["Length"] = length;
                column.ExtendedProperties["Decimals"] = decimals;
                columns.Add(column);
                offsets.Add(offset);
                // Offsets come from summing the widths in descriptor order, not from any offset
                // stored in the descriptor.
                offset += length;
            }
            _columns = columns.ToArray();
            _offsets = offsets.ToArray();
        }

        private void ReadDeletedFlags()
        {
            byte[] record = new byte[_recordLength];
            _stream.Position = _headerLength;
            // r counts deleted slots too. A short read stops the scan, so a truncated file lists
            // only its complete records.
            for (int r = 0; r < _recordCount; r++)
            {
                if (_stream.Read(record, 0, _recordLength) < _recordLength)
                {
                    break;
                }
                // Only '*' marks a deleted record; any other first byte is live.
                if (record[0] != (byte)'*')
                {
                    _rows.Add(r);
                }
            }
        }

        private byte[] ReadRecord(int recordNumber)
        {
            byte[] record = new byte[_recordLength];
            _stream.Position = (long)_headerLength + (long)recordNumber * _recordLength;
            // A short read leaves the rest zero, which Decode turns into blanks.
            _stream.Read(record, 0, _recordLength);
            return record;
        }

        private void WriteRecord(int recordNumber, byte[] record)
        {
            _stream.Position = (long)_headerLength + (long)recordNumber * _recordLength;
            _stream.Write(record, 0, record.Length);
        }

        /// <summary>
        /// Writes today's date and the record count (deleted records included, as dBASE counts
        /// them) into the header, and flushes so other readers see the change.
        /// </summary>
        private void WriteHeaderCount()
        {
            // The buffer is laid out like the header, so WriteDate and the count land at bytes
            // 1..7; byte 0, the version, is never rewritten.
            byte[] head = new byte[8];
            _lastUpdate = DateTime.Today;
            WriteDate(head, _lastUpdate);
            BitConverter.GetBytes(_recordCount).CopyTo(head, 4);
            _stream.Position = 1;
            _stream.Write(head, 1, 7);
            _stream.Flush();
        }

        private static void WriteDate(byte[] header, DateTime date)
        {
            // Stored as years since 1900 in one byte.
            header[1] = (byte)(date.Year - 1900);
            header[2] = (byte)date.Month;
            header[3] = (byte)date.Day;
        }

        private object Decode(byte[] record, int column)
        {
            int length = Convert.ToInt32(_columns[column].ExtendedProperties["Length"]);
            string text = _encoding.GetString(record, _offsets[column], length);
            if (_columns[column].DataType == typeof(string))
            {
                // Text keeps its leading spaces; only trailing padding is removed.
                return text.TrimEnd(' ', '\0');
            }
            // Other types are trimmed on both sides; blank or unparsable text becomes DBNull.
            text = text.Trim(' ', '\0');
            if (_columns[column].DataType == typeof(decimal))
            {
                decimal number;
                if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return number;
                }
            }
            else if (_columns[column].DataType == typeof(bool))
            {
                // '?' or any other character gives DBNull.
                if (text.Length == 1 && "TtYy".IndexOf(text[0]) >= 0)
                {
                    return true;
                }
                if (text.Length == 1 && "FfNn".IndexOf(text[0]) >= 0)
                {
                    return false;
                }
            }
            else
            {
                DateTime date;
                if (DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date;
                }
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Builds a live record from typed values or from their text (numbers with '.', dates as
        /// yyyyMMdd or in the current culture, logicals T/F/Y/N). Returns null when a value does
        /// not fit its field.
        /// </summary>
        private byte[] Encode(object[] values)
        {
            byte[] record = new byte[_recordLength];
            // A space flag marks the record live.
            record[0] = (byte)' ';
            for (int c = 0; c < _columns.Length; c++)
            {
                int length = Convert.ToInt32(_columns[c].ExtendedProperties["Length"]);
                // Values missing past the end of the array count as blank.
                object value = c < values.Length ? values[c] : null;
                bool blank = value == null || value == DBNull.Value || (value is string && ((string)value).Trim() == string.Empty);
                string text;
                try
                {
                    if (_columns[c].DataType == typeof(string))
                    {
                        text = value == null ? string.Empty : Convert.ToString(value);
                        // Overlong text is cut to fit rather than refused, unlike numbers.
                        if (text.Length > length)
                        {
                            text = text.Substring(0, length);
                        }
                        text = text.PadRight(length);
                    }
                    else if (_columns[c].DataType == typeof(decimal))
                    {
                        text = string.Empty;
                        if (!blank)
                        {
                            int decimals = Convert.ToInt32(_columns[c].ExtendedProperties["Decimals"]);
                            decimal number = value is string
                                ? decimal.Parse(((string)value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture)
                                : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                            // Rounds and then checks the width: 3.14159 with 2 decimals in width 5
                            // gives " 3.14", while 12345.6 with 1 decimal needs 7 characters and
                            // is refused.
                            text = Math.Round(number, decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals, CultureInfo.InvariantCulture);
                        }
                        if (text.Length > length)
                        {
                            return null;
                        }
                        text = text.PadLeft(length);
                    }
                    else if (_columns[c].DataType == typeof(bool))
                    {
                        // A blank logical is written as '?', which Decode reads back as DBNull.
                        text = "?";
                        if (value is bool)
                        {
                            text = (bool)value ? "T" : "F";
                        }
                        else if (!blank)
                        {
                            // Only the first character counts: "yes" becomes T, and "x" is
                            // refused.
                            text = ((string)value).Trim().Substring(0, 1).ToUpperInvariant();
                            if ("TY".IndexOf(text) >= 0)
                            {
                                text = "T";
                            }
                            else if ("FN".IndexOf(text) >= 0)
                            {
                                text = "F";
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                    else
                    {
                        // A blank date is eight spaces.
                        text = new string(' ', 8);
                        if (value is DateTime)
                        {
                            text = ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                        }
                        else if (!blank)
                        {
                            string s = ((string)value).Trim();
                            DateTime date;
                            if (!DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                            {
                                // If this also fails, it throws, and the catch below refuses the
                                // record.
                                date = DateTime.Parse(s, CultureInfo.CurrentCulture);
                            }
                            text = date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (Exception)
                {
                    // Parse and conversion failures, and casts of values of an unexpected type,
                    // all count as not fitting.
                    return null;
                }
                // ISO-8859-1 gives one byte per character, so the text fills exactly its field
                // width; characters outside it become '?'.
                _encoding.GetBytes(text, 0, text.Length, record, _offsets[c]);
            }
            return record;
        }

        private static int CompareValues(object a, object b)
        {
            if (a == DBNull.Value || b == DBNull.Value)
            {
                // Blanks sort first: a blank against a value gives 0 - 1 = -1.
                return (a == DBNull.Value ? 0 : 1) - (b == DBNull.Value ? 0 : 1);
            }
            if (a is string)
            {
                // Ordinal comparison goes by character code, so case matters and "Z" sorts before
                // "a".
                return string.CompareOrdinal((string)a, (string)b);
            }
            return ((IComparable)a).CompareTo(b);
        }

        #endregion
    }
}
