/*
 * Imports a delimited text file for viewing and for export to DBF. The constructor finds the
 * delimiter by looking for two consecutive lines that split into the same number of fields. It
 * then indexes the byte offset of every line on a worker thread behind a modal progress form and
 * loads the first page into a DataTable. Without a given column layout, it infers each column's
 * type and size from that page and decides whether the first line holds headers. Afterwards, rows
 * are read on demand by seeking the one open file stream to indexed offsets, both for paging and
 * for saving to DBF through a temporary tmp.dbf.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Threading;

namespace DbViewer.Import
{
    /// <summary>
    /// Serves pages to the DAL.Cache base through GetRowsPerPage and SupplyPageOfData. The
    /// constructors do all detection, indexing and loading, so a constructed parser is ready to
    /// page or save.
    /// </summary>
    public class FileParser : DAL.Cache
    {
        #region private members

        private string _filePath;
        /// <summary>
        /// Chosen by ParseStringOnDelimiter. Its enum value is used directly as the delimiter
        /// character.
        /// </summary>
        private Delimiters _delimiter;
        private DataTable _table;
        private Form _owner;
        private bool _useFirstRecordsForFieldName = true;
        /// <summary>
        /// Public field. Only the first constructor, the one that infers columns, sets it to true.
        /// </summary>
        public bool _useFirstRecordsForFieldNameEnabled = false;
        /// <summary>
        /// Accepted date layouts, used both to detect Date columns and to convert their values on
        /// save. The quoted slash is a literal '/', not the culture's date separator.
        /// </summary>
        private string[] _dateFormats = new string[]{ "MM'/'dd'/'yyyy", "MM'/'dd'/'yy", "yyyyMMdd" };
        /// <summary>
        /// Set from the first unquoted line end met while reading, either '\r' or '\n'.
        /// </summary>
        private LineDelimiters _lineDelimiter = LineDelimiters.Undefined;
        /// <summary>
        /// The number of fields found on the two lines that fixed the delimiter. It sizes the table
        /// when no layout is given.
        /// </summary>
        private int _fieldCount = 0;
        /// <summary>
        /// Holds the byte offset just past the end of each line; a last line without a line end
        /// gets one past the end of the file, as if it had one. Row n runs from entry n-1 (or 0
        /// for the first row) to entry n, so the count of entries is the row count.
        /// </summary>
        private List<long> _listIndexPosition = new List<long>();
        /// <summary>
        /// Null until it is given by the second constructor or inferred from the first page.
        /// Saving, paging and header switching all read it.
        /// </summary>
        private List<ColumnInfo> _columnsInfo = null;
        /// <summary>
        /// The first line's values, kept after that line is taken out of _table as headers so it
        /// can be put back.
        /// </summary>
        private DataRow _headerRow = null;
        /// <summary>
        /// Names already handed out by CorrectName, so each new name is unique. It is cleared when
        /// headers are taken from the first line.
        /// </summary>
        private List<string> _listColumnName = new List<string>();
        /// <summary>
        /// Stays open after construction because rows are read from it on demand. Close or the
        /// finalizer releases it.
        /// </summary>
        private FileStream _fileStream = null;
        private Decoder _dec = null;
        #endregion

        #region ctors

        /// <summary>
        /// Infers the column layout from the file itself and may take the first line as headers.
        /// </summary>
        public FileParser(string filePath, Form owner)
        {
            _owner = owner;
            _useFirstRecordsForFieldNameEnabled = true;
            _filePath = filePath;
            _fileStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
            _dec = Encoding.ASCII.GetDecoder();
            Parse();
        }
        /// <summary>
        /// Uses the given column layout instead of inferring one. The header flag keeps its default
        /// of true, so the first line is skipped when paging and saving.
        /// </summary>
        public FileParser(string filePath, List<ColumnInfo> columnsInfo, Form owner)
        {
            _owner = owner;
            _filePath = filePath;
            _columnsInfo = columnsInfo;
            _fileStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
            _dec = Encoding.ASCII.GetDecoder();
            Parse();
        }

        /// <summary>
        /// Closes the stream if Close was never called.
        /// </summary>
        ~FileParser()
        {
            if (_fileStream != null)
            {
                _fileStream.Close();
            }
        }

        #endregion

        #region accesors

        public bool UseFirstRecordsForFieldNameEnabled
        {
            get
            {
                return _useFirstRecordsForFieldNameEnabled;
            }
        }
        /// <summary>
        /// Tab is shown by name. Any other delimiter shows its character followed by its character
        /// code, e.g. a delimiter with value 59 gives ';(59)'.
        /// </summary>
        public string Delimiter
        {
            get
            {
                if (_delimiter == Delimiters.Tab)
                {
                    return "<Tab>(9)";
                }
                else
                {
                    return ((char)_delimiter).ToString() + "(" + (int)_delimiter + ")";
                }
            }
        }
        public Delimiters DelimiterType
        {
            get
            {
                return _delimiter;
            }
        }
        public string SrcFilePath
        {
            get
            {
                return _filePath;
            }
        }
        public string ASCIIType
        {
            get
            {
                return "Delimited";
            }
        }
        public List<ColumnInfo> ColumnsInfo
        {
            get
            {
                return _columnsInfo;
            }
        }
        /// <summary>
        /// The count of indexed lines, including a header line.
        /// </summary>
        public string RecordSize
        {
            get
            {
                return _listIndexPosition.Count.ToString();
            }
        }
        public string FieldCount
        {
            get
            {
                return _fieldCount.ToString();
            }
        }
        /// <summary>
        /// Only the first page loaded at construction, without the header row when headers are on.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                return _table;
            }
        }
        /// <summary>
        /// Switching on renames every column from the first row's values through
        /// NormalazieColumnName, keeps a copy of that row and removes it from _table. Switching off
        /// puts the kept row back at the top. Setting the current value does nothing. Switching off
        /// relies on an earlier switch on having saved _headerRow. Switching on needs _columnsInfo
        /// and at least one row in _table.
        /// </summary>
        public bool UseFirstRowsAsHeaders
        {
            get
            {
                return _useFirstRecordsForFieldName;
            }
            set
            {
                if (_useFirstRecordsForFieldName != value)
                {
                    if (value)
                    {
                        // Clearing first lets the new names reuse ones handed out earlier while
                        // keeping them unique among themselves.
                        _listColumnName.Clear();
                        for (int i = 0; i < ColumnsInfo.Count; i++)
                        {
                            _columnsInfo[i].Name = NormalazieColumnName(_table.Rows[0].ItemArray[i].ToString(), i);
                        }
                        _headerRow = _table.NewRow();
                        // A new row receives a copy of the values so that it can be reinserted
                        // after the original row is removed from the table.
                        _headerRow.ItemArray = (object[])_table.Rows[0].ItemArray.Clone();
                        _table.Rows.RemoveAt(0);
                        _useFirstRecordsForFieldName = value;
                    }
                    else
                    {
                        _table.Rows.InsertAt(_headerRow, 0);
                        _useFirstRecordsForFieldName = value;
                    }
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs the indexing on a worker thread and blocks on the modal progress form until the
        /// worker closes it. A failure recorded on the form is rethrown here on the calling thread,
        /// and a cancelled form becomes UserCancelException.
        /// </summary>
        private void CalculateRowCount(FileStream fileStream, Decoder dec)
        {
            AsynchProgressBarForm form = new AsynchProgressBarForm("Creating index", (int)fileStream.Length);

            object[] param = new object[] { fileStream, dec, form };
            Thread t = new Thread(new ParameterizedThreadStart(calculateRowCount));
            t.Start(param);

            form.ShowDialog(_owner);

            if (form.Exception != null)
            {
                throw form.Exception;
            }
            if (form.State == State.Cancel)
            {
                throw new UserCancelException();
            }
        }
        
        delegate void CalculateRowCountDel(FileStream fileStream, Decoder dec, AsynchProgressBarForm form);
        /// <summary>
        /// Fills _listIndexPosition by reading the whole file from the start in 256-byte chunks. On
        /// each unquoted line end, it seeks back to just past that character, records the position
        /// and reads again from there, so every chunk begins at a line start. It also warns about
        /// fields longer than 255 characters and reports progress every 1000 lines. When
        /// UpdateState returns true, it stops early and leaves the index partly built.
        /// </summary>
        private void calculateRowCount(object obj)
        {
            FileStream fileStream = (FileStream)((object[])obj)[0];
            Decoder dec = (Decoder)((object[])obj)[1];
            AsynchProgressBarForm form = (AsynchProgressBarForm)((object[])obj)[2];
            try
            {
                byte[] byt = new byte[256];
                char[] chars = new char[256];
                int length = 0;
                bool isQuote = false;
                fileStream.Position = 0;

                int toTruncateLenght = 0;
                int fieldNum = 0;
                while ((length = fileStream.Read(byt, 0, 256)) != 0)
                {
                    // Flushing on each call keeps no decoder state between chunks. With ASCII, one
                    // byte gives one char, so charCount equals length and char indexes match byte
                    // offsets, which the seek below depends on.
                    int charCount = dec.GetChars(byt, 0, length, chars, 0, true);
                    for (int charCountIndex = 0; charCountIndex < charCount; charCountIndex++)
                    {
                        //quote
                        if (chars[charCountIndex] == '"')
                        {
                            isQuote = !isQuote;
                        }
                        else if (!isQuote && (chars[charCountIndex] == '\n' || chars[charCountIndex] == '\r'))
                        {
                            //delimiter
                            fileStream.Position = fileStream.Position - charCount + charCountIndex + 1;
                            // The seek above lands just past the line end. For example, with a
                            // 256-byte chunk and '\n' at char 9, Position goes from 256 past the
                            // chunk start back to 10. A '\r' is taken as the first of a CRLF pair
                            // and one more byte is skipped, giving 11.
                            if (chars[charCountIndex] == '\r') fileStream.Position++; // Windows End of Line
                            if (_lineDelimiter == LineDelimiters.Undefined) _lineDelimiter = (LineDelimiters)chars[charCountIndex];
                            // The line's last field is checked like the others, and the next line
                            // starts its count anew.
                            if (toTruncateLenght > 255)
                            {
                                MessageBox.Show(null, "Field #" + (fieldNum + 1) + " on Row #" + _listIndexPosition.Count + " will be truncated from " + toTruncateLenght + " to 255 bytes.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            toTruncateLenght = 0;
                            _listIndexPosition.Add(fileStream.Position);

                            fieldNum = 0;

                            if (_listIndexPosition.Count % 1000 == 0)
                            {
                                if (form.UpdateState(_listIndexPosition.Count.ToString() + " rows indexed.", (int)_listIndexPosition[_listIndexPosition.Count - 1]))
                                {
                                    return;
                                }
                            }
                            // Leaving the for loop discards the rest of the chunk, and the while
                            // loop reads again from the position just set.
                            break;
                        }
                        else if (chars[charCountIndex] == (ushort)_delimiter && !isQuote)
                        {
                            fieldNum++;
                            //truncate the field
                            if (toTruncateLenght > 255)
                            {
                                MessageBox.Show(null, "Field #" + fieldNum + " on Row #" + _listIndexPosition.Count + " will be truncated from " + toTruncateLenght + " to 255 bytes.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            toTruncateLenght = 0;
                        }
                        toTruncateLenght++;
                    }
                }
                // A last line without a line end gets Length + 1, so GetRowValues, which drops one
                // byte before each entry, still reads its final character. Example: 'a,b\nc,d' (7
                // bytes) gives entries 4 and 8, and row 1 reads the 3 bytes from offset 4, 'c,d'.
                if (_listIndexPosition[_listIndexPosition.Count - 1] < fileStream.Length) _listIndexPosition.Add(fileStream.Length + 1);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                form.Exception = exc;
            }
            finally
            {
                // Closing the form ends ShowDialog in CalculateRowCount on every path: success,
                // failure or early return.
                form.CloseForm();
            }
        }

        /// <summary>
        /// Finds the delimiter by comparing each line with the next, then indexes the file and
        /// loads the first page. A mismatching pair lets the user skip ahead one line or cancel,
        /// and p numbers the first line of the pair being tried. Any exception, including a cancel,
        /// closes the stream before it is thrown on.
        /// </summary>
        private void Parse()
        {
            try
            {
                int p = 0;
                string parseString = GetNextStringFromStream(_fileStream, _dec);
                while (true)
                {
                    p++;
                    // The second line of a failed pair becomes the first line of the next try.
                    string parseString1 = parseString;
                    parseString = GetNextStringFromStream(_fileStream, _dec);

                    if (!ParseStringOnDelimiter(parseString1, parseString))
                    {
                        // At the end of the file there is no next line to continue from.
                        if (parseString == string.Empty && _fileStream.Position >= _fileStream.Length)
                        {
                            throw new Exception("ASCII type cannot be determined!");
                        }
                        string message = "Import error line " + p.ToString() + " \n\"ASCII type cannot be determined!\"\nContinue from next line?";
                        if (MessageBox.Show(message, "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                        {
                            throw new UserCancelException();
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                
                // Indexing and loading each set the stream back to the start themselves, so the
                // position left by detection does not matter.
                CalculateRowCount(_fileStream, _dec);

                ParseFileToDataTable(_fileStream, _dec);
            }
            catch (Exception ex)
            {
                _fileStream.Close();
                Console.Out.WriteLine(ex.ToString());
                throw ex;
            }
        }
        
        /// <summary>
        /// Tries the Delimiters values in their declared order and keeps the first one that splits
        /// both lines into the same number of fields, more than one. For example, if ',' is among
        /// them, 'a,b,c' and '1,2,3' give 3 fields each and set _fieldCount to 3.
        /// </summary>
        private bool ParseStringOnDelimiter(string s1, string s2)
        {
            foreach (Delimiters d in Enum.GetValues(typeof(Delimiters)))
            {
                string[] ss1 = this.StringToArrayStrings(s1, (char)d);
                string[] ss2 = this.StringToArrayStrings(s2, (char)d);
                if (ss1.Length > 1 && ss1.Length == ss2.Length)
                {
                    _fieldCount = ss1.Length;
                    _delimiter = d;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns the next line without its terminator and leaves the stream just past it,
        /// skipping one extra byte after a '\r'. Quote characters toggle a state in which line ends
        /// are kept as text. A chunk with no line end is appended whole and reading goes on. At end
        /// of file, whatever was gathered is returned, so both end of file and an empty line yield
        /// an empty string.
        /// </summary>
        private string GetNextStringFromStream(FileStream fileStream, Decoder dec)
        {
            string str = string.Empty;
            byte[] byt = new byte[256];
            char[] chars = new char[256];
            int length = 0;
            //quote
            bool isQuote = false;
            while ((length = fileStream.Read(byt, 0, 256)) != 0)
            {
                int charCount = dec.GetChars(byt, 0, length, chars, 0, true);
                for (int charCountIndex = 0; charCountIndex < charCount; charCountIndex++)
                {
                    //quote
                    if (chars[charCountIndex] == '"')
                    {
                        isQuote = !isQuote;
                    }
                    else if (!isQuote && (chars[charCountIndex] == '\n' || chars[charCountIndex] == '\r'))
                    {
                        //delimiter
                        str += new string(chars, 0, charCountIndex);
                        fileStream.Position = fileStream.Position - charCount + charCountIndex + 1;
                        if (chars[charCountIndex] == '\r') fileStream.Position++; // Windows End of Line
                        if (_lineDelimiter == LineDelimiters.Undefined) _lineDelimiter = (LineDelimiters)chars[charCountIndex];
                        return str;
                    }

                    //add the rest of the line when buffer is empty
                    if (charCountIndex == charCount - 1)
                    {
                            str += new string(chars, 0, charCount);
                    }

                    //ignore text after some bytes - error on delimiter import
                    if (str.Length > 257000)
                    {
                        throw new Exception("ASCII type cannot be determined!");
                    }
                }
            }
            return str;
        }
        
        /// <summary>
        /// Loads at most one page, GetRowsPerPage rows, from the start of the file into _table, and
        /// the loop also stops at the first empty line. Column types are inferred and the header
        /// decision made only when no layout was given.
        /// </summary>
        private void ParseFileToDataTable(FileStream fileStream, Decoder dec)
        {
            _table = GetEmptyDataTable();
            fileStream.Position = 0;
            string s = null;
            while ((s = GetNextStringFromStream(fileStream, dec)) != string.Empty && _table.Rows.Count < GetRowsPerPage())
            {
                AddRowToDataTable(s, _table);
            }
            if (_columnsInfo == null)
            {
                _columnsInfo = ParseDataTableColumns(_table);
                // Types are inferred with the first row skipped while the flag is still true.
                // FirstRowIsHeaders then clears the flag, so a true result runs the setter's
                // header branch and a false one leaves the first row as data.
                UseFirstRowsAsHeaders = FirstRowIsHeaders(_table, _columnsInfo);                
            }
        }

        /// <summary>
        /// Writes every indexed row to a DBF file on a worker thread behind a modal progress form.
        /// The header line is left out when headers are on, and so are the ignored column indexes.
        /// Failures are rethrown here, and a cancel becomes UserCancelException.
        /// </summary>
        public void saveDataTableToDstFileDBF(string dstFilePath, List<int> listIgnoredFieldsIndexes, bool isAppend)
        {
            AsynchProgressBarForm form = new AsynchProgressBarForm("Saving data to file", _listIndexPosition.Count);
            object[] param = new object[] { dstFilePath, listIgnoredFieldsIndexes, isAppend, form };
            Thread t = new Thread(new ParameterizedThreadStart(saveDataTableToDstFileDBF));
            t.Start(param);

            form.ShowDialog(_owner);
            if (form.Exception != null)
            {
                throw form.Exception;
            }
            if (form.State == State.Cancel)
            {
                throw new UserCancelException();
            }
        }

        /// <summary>
        /// Works through a temporary tmp.dbf in the destination folder, which is renamed to the
        /// destination name at the end. For append, the existing destination file becomes tmp.dbf
        /// and the rows are added to it. Otherwise, tmp.dbf is created by a CREATE TABLE built from
        /// the columns that are not ignored.
        /// </summary>
        private void saveDataTableToDstFileDBF(object obj)
        {
            string dstFilePath = (string)((object[])obj)[0];
            List<int> listIgnoredFieldsIndexes = (List<int>)((object[])obj)[1];
            bool isAppend = (bool)((object[])obj)[2];
            AsynchProgressBarForm form = (AsynchProgressBarForm)((object[])obj)[3];

            //if dest file = src file
            string title = Path.GetFileName(dstFilePath).ToLower().Replace(".dbf", "");
            // title is the lowercased file name without '.dbf', e.g. 'Sales.DBF' gives 'sales',
            // and the final rename uses it. dir keeps a trailing backslash so the names below join
            // directly.
            string dir = Path.GetDirectoryName(dstFilePath) + '\\';
            string ttmp = "tmp";
            global::DBFHelper.CDBFAPI dbfFile = null;

            //SQL CMD
            string sql = string.Format("CREATE TABLE {0} (", ttmp);

            //DB
            ArrayList seg = new ArrayList();
            DAL.Database db = new DAL.Database();
            db.DbType = DAL.DbTypes.DBF;
            // The literal {0} leaves a placeholder in ConnectionString that string.Format fills
            // with the folder. With the dBASE provider, the folder is the data source and the
            // table name picks the file, so the CREATE TABLE makes tmp.dbf there.
            db.DbFile = "{0}";

            try
            {
                // A tmp.dbf already in the folder is deleted first, so neither the append move nor
                // the CREATE TABLE collides with it.
                if (File.Exists(dir + ttmp + ".dbf")) File.Delete(dir + ttmp + ".dbf");
                if (isAppend)
                {
                    File.Move(dir + title + ".dbf", dir + ttmp + ".dbf");
                }
                // In append mode the destination was already moved away. Otherwise it is deleted
                // before the new table is created.
                if (File.Exists(dstFilePath))
                {
                    File.Delete(dstFilePath);
                }

                //write fieldInfo
                if (!isAppend)
                {
                    for (int i = 0; i < ColumnsInfo.Count; i++)
                    {
                        if (listIgnoredFieldsIndexes.Contains(i))
                        {
                            continue;
                        }
                        // For example, a Character column Name of size 20 adds 'Name CHAR(20)',
                        // and a Numeric column Price of size 8 with 2 decimals adds 'Price
                        // NUMERIC(8,2)'.
                        switch (_columnsInfo[i].Type)
                        {
                            case ColumnTypes.Character:
                                sql += _columnsInfo[i].Name + " CHAR(" + _columnsInfo[i].Size.ToString() + ")";
                                break;
                            case ColumnTypes.Date:
                                sql += _columnsInfo[i].Name + " DATE";
                                break;
                            case ColumnTypes.Logical:
                                sql += _columnsInfo[i].Name + " Logical";
                                break;
                            case ColumnTypes.Numeric:
                                sql += _columnsInfo[i].Name + " NUMERIC(" + _columnsInfo[i].Size.ToString() + "," + _columnsInfo[i].Decimal + ")";
                                break;
                        }
                        // A separator is added unless this is the last column. If ignored columns
                        // come at the end, the trailing ", " is trimmed below.
                        if (!(_columnsInfo.Count == i + 1)) sql += ", ";
                    }
                    string connectionString = string.Format(db.ConnectionString, dir);
                    OleDbConnection conn = new OleDbConnection(connectionString);
                    conn.Open();
                    sql = sql.TrimEnd(',', ' ') + ");";
                    OleDbCommand cmd = new OleDbCommand(sql, conn);
                    // The connection is closed even if the statement fails, and that failure then
                    // reaches the outer catch.
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        conn.Close();
                    }
                }

                //write values
                dbfFile = new global::DBFHelper.CDBFAPI(dir + ttmp + ".dbf");
                // Row 0 is the header line when headers are on, so writing starts at 1. The
                // indexes cover the whole file, not just the loaded page.
                for (int rowIndex = _useFirstRecordsForFieldName ? 1 : 0; rowIndex < _listIndexPosition.Count; rowIndex++)
                {
                    object[] values = GetRowValues(rowIndex);
                    // The array is sized by the count of ignored indexes, so that list must hold
                    // distinct indexes within the column range for the size to match the slots
                    // filled.
                    object[] preperedVal = new object[values.Length - listIgnoredFieldsIndexes.Count];

                    for (int i = 0, index = 0; i < _columnsInfo.Count; i++)
                    {
                        if (listIgnoredFieldsIndexes.Contains(i))
                        {
                            continue;
                        }
                        string value = values[i].ToString();
                        preperedVal[index++] = PrepareValueToDB(value, _columnsInfo[i]);
                    }
                    dbfFile.InsertRow(preperedVal);
                    // Progress is reported with the row index every 1000 rows. A true result from
                    // UpdateState stops writing, and the finally block still closes the file and
                    // renames tmp.dbf, keeping the rows written so far.
                    if (rowIndex % 1000 == 0)
                    {
                        if (form.UpdateState(rowIndex.ToString() + " rows saved.", rowIndex))
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                form.Exception = exc;
            }
            finally
            {
                // The rename to the destination name also runs after a failure, so whatever was
                // written is kept. A rename error is recorded on the form for the caller.
                if (dbfFile != null) dbfFile.Close();
                if (File.Exists(dir + ttmp + ".dbf"))
                {
                    try
                    {
                        File.Move(dir + ttmp + ".dbf", dir + title + ".dbf");
                        File.Delete(dir + ttmp + ".dbf");
                    }
                    catch (Exception exc)
                    {
                        form.Exception = exc;
                    }
                }
                form.CloseForm();
            }
        }
        #region Helpers

        /// <summary>
        /// Converts one text field into the value the DBF writer receives for its column type, and
        /// any value that fails to convert becomes an empty string. Character and Numeric text is
        /// cut to the column size first, e.g. '12345.6' in a Numeric column of size 5 becomes
        /// '12345'. Dates in one of _dateFormats are rewritten in the current culture's short date
        /// pattern. Logical is true only when the first character is 'T', so an empty value gives
        /// false.
        /// </summary>
        private object PrepareValueToDB(string value, ColumnInfo colInfo)
        {
            object ret = string.Empty;
            if (colInfo.Type == ColumnTypes.Character)
            {
                if (value != string.Empty)
                {
                    ret = value.Length > colInfo.Size ? value.Substring(0, colInfo.Size) : value;
                }
            }
            else if (colInfo.Type == ColumnTypes.Date)
            {
                try
                {
                    ret = DateTime.ParseExact(value, _dateFormats, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None).ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                }
                catch
                {
                }
            }
            else if (colInfo.Type == ColumnTypes.Logical)
            {
                value = value.Length > 1 ? value.Substring(0, 1) : value;
                if (value == "T")
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            else if (colInfo.Type == ColumnTypes.Numeric)
            {
                value = value.Length > colInfo.Size ? value.Substring(0, colInfo.Size) : value;
                try
                {
                    double temp;
                    // The file's decimal separator is '.', whatever the current culture.
                    if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out temp))
                    {
                        ret = temp.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps only letters and digits and drops digits until the first letter is kept, e.g. '1st
        /// Name!' becomes 'stName'. If nothing is left, the name is 'F' plus the column index, e.g.
        /// '123' in column 4 gives 'F4', and this name goes straight out without passing through
        /// CorrectName.
        /// </summary>
        public string NormalazieColumnName(string columnName, int columnInd)
        {
            string result = string.Empty;
            string name = string.Empty;
            char chr;
            char[] arr = columnName.ToCharArray();
            for (int i = 0; i < arr.Length; i++)
            {
                chr = arr[i];
                //if start character is digit - ignore it, it shouldn't stand first
                if (name == string.Empty && char.IsDigit(chr))
                {
                    continue;
                }
                if (char.IsLetterOrDigit(chr))
                {
                    name += chr;
                }
            }
            if (name == string.Empty)
            {
                result = "F" + columnInd.ToString();
            }
            else
            {
                result = CorrectName(name);
            }
            return result;
        }

        /// <summary>
        /// Cuts the name to 10 characters, the same width DBFHelper reads for a name, and registers
        /// it. If that name is taken, the end is replaced by a zero-padded counter: 0 to 9 on 9
        /// characters, then 00 onward on 8. Example: 'CustomerName' becomes 'CustomerNa', a second
        /// one 'CustomerN0' and a third 'CustomerN1'. Short names just gain the suffix, e.g. 'Id'
        /// then 'Id0'.
        /// </summary>
        private string CorrectName(string name)
        {
            string tmpName = name;
            if (name.Length > 10)
            {
                tmpName = name.Substring(0, 10);
            }

            if (!_listColumnName.Contains(tmpName))
            {
                _listColumnName.Add(tmpName);
                return tmpName;
            }
            else
            {
                int correctNumber = 0;
                int correctLength = 1;
                while (true)
                {
                    if (tmpName.Length > 10 - correctLength)
                    {
                        tmpName = name.Substring(0, 10 - correctLength);
                    }
                    string tail = GetStringNumberForLength(ref correctNumber, ref correctLength);
                    if (!_listColumnName.Contains(tmpName + tail))
                    {
                        tmpName += tail;
                        _listColumnName.Add(tmpName);
                        return tmpName;
                    }
                    correctNumber++;
                }
            }
        }

        /// <summary>
        /// Formats correctNumber at width correctLength. Once the number has more digits than the
        /// width, the width grows by one and the count restarts at 0, and both are written back
        /// through ref. Example: (10, 1) becomes (0, 2) and returns '00'.
        /// </summary>
        private string GetStringNumberForLength(ref int correctNumber, ref int correctLength)
        {
            string number = correctNumber.ToString();
            if (number.Length == correctLength)
            {
                return number;
            }
            else if (number.Length > correctLength)
            {
                correctLength++;
                correctNumber = 0;
                number = correctNumber.ToString();
            }
            if (number.Length < correctLength)
            {
                for (int i = 0; i < correctLength - number.Length; i++)
                {
                    number = number.Insert(0, "0");
                }
            }
            return number;
        }

        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// Page size for both the first page loaded into _table and each SupplyPageOfData call.
        /// </summary>
        public override int GetRowsPerPage()
        {
            return 50;
        }
        /// <summary>
        /// Always returns exactly one page of rows, padding past the end of the file with blank
        /// rows. A header line is not a row, as in the save.
        /// </summary>
        public override DataTable SupplyPageOfData(int lowerPageBoundary)
        {
            DataTable targetTable = new DataTable();
            for (int i = 0; i < ColumnsInfo.Count; i++)
            {
                DataColumn col = new DataColumn();
                col.ColumnName = ColumnsInfo[i].Name;
                targetTable.Columns.Add(col);
            }
            int first = _useFirstRecordsForFieldName ? 1 : 0;
            for (int i = lowerPageBoundary; i < GetRowsPerPage() + lowerPageBoundary && i + first < _listIndexPosition.Count; i++)
            {
                targetTable.LoadDataRow(GetRowValues(i + first), true);
            }
            //fill table to PageSize
            while (targetTable.Rows.Count < GetRowsPerPage())
            {
                targetTable.Rows.Add(targetTable.NewRow());
            }
            return targetTable;
        }

        #endregion

        #region internal members

        /// <summary>
        /// Reads one line straight from the file using the index. It reads from the previous entry
        /// (0 for the first line) up to one byte before its own entry. This drops a '\n', or leaves
        /// the '\r' of a CRLF pair, which TrimEnd removes. The fields are then split and fitted to
        /// the column count, padding with empty strings and dropping extras. It moves the shared
        /// stream's position.
        /// </summary>
        private object[] GetRowValues(int rowIndex)
        {
            object[] values = new object[_columnsInfo.Count];
            long nextIndexPosition = _listIndexPosition[rowIndex] - 1;
            long prevIndexPosition = rowIndex == 0 ? 0 : _listIndexPosition[rowIndex - 1];

            byte[] bytes = new byte[nextIndexPosition - prevIndexPosition];
            Char[] chars = new Char[nextIndexPosition - prevIndexPosition];
            _fileStream.Position = prevIndexPosition;
            int length = _fileStream.Read(bytes, 0, bytes.Length);
            _dec.GetChars(bytes, 0, length, chars, 0, true);
            string str = new string(chars).TrimEnd(new char[] { '\r' });
            string[] strings = StringToArrayStrings(str, (char)_delimiter);
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = i < strings.Length ? strings[i] : string.Empty;
            }
            return values;
        }

        /// <summary>
        /// Releases the file. After this, no rows can be paged or saved.
        /// </summary>
        public void Close()
        {
            _fileStream.Close();
        }

        #endregion

        #region static

        /// <summary>
        /// Without a layout, columns are named F1 to F{_fieldCount}. Every column holds strings.
        /// </summary>
        private DataTable GetEmptyDataTable()
        {
            DataTable table = new DataTable();
            if (_columnsInfo == null)
            {
                for (int i = 1; i <= _fieldCount; i++)
                {
                    table.Columns.Add("F" + i.ToString(), typeof(string));
                }
            }
            else
            {
                for (int i = 0; i < _columnsInfo.Count; i++)
                {
                    table.Columns.Add(_columnsInfo[i].Name, typeof(string));
                }
            }
            return table;
        }

        /// <summary>
        /// The row is added to the table before it is filled, then written through the table's last
        /// row. With a layout, fields the line does not have become empty, each value is cut to its
        /// column's Size, and fields beyond the column count are dropped.
        /// </summary>
        private void AddRowToDataTable(string parseString, DataTable table)
        {
            string[] strs = StringToArrayStrings(parseString, (char)_delimiter);
            DataRow row = table.NewRow();
            table.Rows.Add(row);
            if (_columnsInfo == null)
            {
                // A line with fewer than _fieldCount fields leaves the missing ones empty.
                for (int i = 0; i < _fieldCount; i++)
                {
                    table.Rows[table.Rows.Count - 1][i] = i < strs.Length ? strs[i] : string.Empty;
                }
            }
            else
            {
                // tmp is at least as long as both the layout and the split fields, so neither copy
                // loop can run past its end.
                String[] tmp = new String[_columnsInfo.Count > strs.Length ? _columnsInfo.Count : strs.Length];
                for (int i = 0; i < _columnsInfo.Count; i++)
                {
                    tmp[i] = string.Empty;
                }
                for (int i = 0; i < strs.Length; i++)
                {
                    tmp[i] = strs[i];
                }
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    string val = tmp[i].Length > _columnsInfo[i].Size ? tmp[i].Substring(0, _columnsInfo[i].Size) : tmp[i];
                    table.Rows[table.Rows.Count - 1][i] = val;
                }
            }
        }

        /// <summary>
        /// Splits a line on delim and treats delimiters inside quotes as text. Quote characters
        /// toggle that state and are dropped, except that an opening quote in the middle of a field
        /// is kept. Plain characters stop being added once a field holds 254. Example with ',':
        /// 'a,"b,c"' gives 'a' and 'b,c'. An empty line gives no fields, and a trailing delimiter
        /// adds no empty last field.
        /// </summary>
        private string[] StringToArrayStrings(string parseString, char delim)
        {
            ArrayList list = new ArrayList();
            string s = string.Empty;

            bool quote = false;

            for (int i = 0; i < parseString.Length; i++)
            {
                if (parseString[i] == '"')
                {
                    quote = !quote;
                    if (quote && s != string.Empty && s.Length < 255) 
                        s+= parseString[i];
                }
                else if (!quote && parseString[i] == delim)
                {
                    list.Add(s);
                    s = string.Empty;
                }
                else if (i == parseString.Length - 1)
                {
                    // The last character closes the final field, since no delimiter follows it.
                    s += parseString[i];
                    if (s.Length > 254)
                    {
                        s = s.Substring(0, 254);
                    }
                    list.Add(s);
                }
                else if (s.Length < 254)
                {
                    s += parseString[i];
                }
            }
            // A line that ends in a quote never reaches the last-character branch, so its final
            // field is added here.
            if (parseString.Length > 0 && parseString[parseString.Length - 1] == '"')
            {
                list.Add(s);
            }
            string[] array = new string[list.Count];
            int d = 0;
            foreach (object o in list)
            {
                array[d++] = o.ToString();
            }
            return array;
        }

        /// <summary>
        /// Infers a ColumnInfo for each table column and names it after that column. The two Offset
        /// passes turn the values ParseColumn leaves into starting positions: first a running sum,
        /// then a shift one place right with the first set to 0. Example: 3, 5, 2 become 3, 8, 10
        /// and then 0, 3, 8.
        /// </summary>
        private List<ColumnInfo> ParseDataTableColumns(DataTable table)
        {
            List<ColumnInfo> list = new List<ColumnInfo>();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                ColumnInfo col = ParseColumn(i, table);
                col.Name = table.Columns[i].ColumnName;
                list.Add(col);
                if (i != 0)
                {
                    col.Offset += list[i - 1].Offset;
                }
            }
            for (int i = table.Columns.Count - 1; i > 0; i--)
            {
                list[i].Offset = list[i - 1].Offset;
            }
            list[0].Offset = 0;
            return list;
        }

        /// <summary>
        /// Guesses the type from the first non-empty value, testing Date, then Numeric, then
        /// Logical, and otherwise Character. The first row is skipped while the header flag is set.
        /// The second pass checks every non-empty value against that guess. On a mismatch it falls
        /// back to Character and winds the loop index back. It also tracks the longest value and,
        /// for Numeric, the most digits after '.'. Example: '12.5' and '3.25' give Numeric with
        /// size 4 and 2 decimals.
        /// </summary>
        private ColumnInfo ParseColumn(int columnIndex, DataTable table)
        {
            ColumnTypes type = ColumnTypes.Character;
            int startIndex = _useFirstRecordsForFieldName ? 1 : 0;
            for (int i = startIndex; i < table.Rows.Count; i++)
            {
                string value = table.Rows[i][columnIndex].ToString();
                if (value != string.Empty)
                {
                    if (ParseValueOnDateType(value))
                    {
                        type = ColumnTypes.Date;
                    }
                    else if (ParseValueOnNumericType(value))
                    {
                        type = ColumnTypes.Numeric;
                    }
                    else if (ParseValueOnBooleanType(value))
                    {
                        type = ColumnTypes.Logical;
                    }
                    break;
                }
            }

            int maxLength = 1;
            int numDecimals = 0;
            for (int i = startIndex; i < table.Rows.Count; i++)
            {
                string value = table.Rows[i][columnIndex].ToString();
                if (value != string.Empty)
                {
                    switch (type)
                    {
                        case ColumnTypes.Date:
                            //if not able to parse date - it is not date type
                            if (!ParseValueOnDateType(value))
                            {
                                type = ColumnTypes.Character;
                                i = startIndex;
                            }
                            break;
                        case ColumnTypes.Logical:
                            if (!ParseValueOnBooleanType(value))
                            {
                                type = ColumnTypes.Character;
                                i = startIndex;
                            }
                            break;
                        case ColumnTypes.Numeric:
                            if (!ParseValueOnNumericType(value))
                            {
                                type = ColumnTypes.Character;
                                i = startIndex;
                            }
                            else
                            {
                                int value_numDecimals = 0;
                                if (value.Contains("."))
                                {
                                    value_numDecimals = (value.Split('.'))[1].Length;
                                }
                                numDecimals = value_numDecimals > numDecimals ? value_numDecimals : numDecimals;
                            }
                            break;
                    }
                    maxLength = value.Length > maxLength ? value.Length : maxLength;
                }
            }
            // Size follows the type: the longest value for Character and Numeric, 8 for Date and 1
            // for Logical. maxLength starts at 1, so an all-empty column still gets size 1.
            ColumnInfo ret = null;
            switch (type)
            {
                case ColumnTypes.Character:
                    ret = new ColumnInfo(type, maxLength, maxLength);
                    break;
                case ColumnTypes.Date:
                    ret = new ColumnInfo(type, 8, maxLength);
                    break;
                case ColumnTypes.Logical:
                    ret = new ColumnInfo(type, 1, 1);
                    break;
                case ColumnTypes.Numeric:
                    ret = new ColumnInfo(type, maxLength, numDecimals, maxLength);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// ParseExact throws unless the value matches one of _dateFormats exactly, and that
        /// exception is the rejection.
        /// </summary>
        private bool ParseValueOnDateType(string value)
        {
            try
            {
                DateTime date = DateTime.ParseExact(value, _dateFormats, System.Globalization.CultureInfo.CurrentCulture,
                                                        System.Globalization.DateTimeStyles.None);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only the exact single letters 'T' and 'F' count.
        /// </summary>
        private bool ParseValueOnBooleanType(string value)
        {
            return value == "F" || value == "T";
        }

        /// <summary>
        /// Callers pass only non-empty values, since the first character is read. Anything starting
        /// with '0', like '007' or '0.5', is not taken as a number, so such a column stays text.
        /// The rest must parse with '.' as the decimal separator.
        /// </summary>
        private bool ParseValueOnNumericType(string value)
        {
            if (value[0] == '0') return false;

            double temp;
            return double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out temp);
        }

        /// <summary>
        /// Flips the header flag first, then returns true as soon as a non-empty first-row value
        /// fails its column's inferred type. Character columns accept anything. Example: a first
        /// line 'Name,Price' over a Numeric Price column returns true because 'Price' is not
        /// numeric.
        /// </summary>
        private bool FirstRowIsHeaders(DataTable table, List<ColumnInfo> columnInfo)
        {
            _useFirstRecordsForFieldName = !_useFirstRecordsForFieldName;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                string value = table.Rows[0].ItemArray[i].ToString();
                if (value != string.Empty)
                {
                    switch (columnInfo[i].Type)
                    {
                        case ColumnTypes.Date:
                            if (!ParseValueOnDateType(value))
                            {
                                return true;
                            }
                            break;
                        case ColumnTypes.Logical:
                            if (!ParseValueOnBooleanType(value))
                            {
                                return true;
                            }
                            break;
                        case ColumnTypes.Numeric:
                            if (!ParseValueOnNumericType(value))
                            {
                                return true;
                            }
                            break;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
