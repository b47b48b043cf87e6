// Stand-in for System.Data.OleDb's OleDbCommand and parameters (Jet provider), which Mono does not have; built only
// off Windows. It runs the two statements the import writes on a dBASE folder: CREATE TABLE name (F CHAR(n),
// N NUMERIC(l,d), D DATE, L Logical, ...) and INSERT INTO name (...) VALUES (?, ...) with positional parameters.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private static readonly Regex _createTable = new Regex(@"^\s*CREATE\s+TABLE\s+\[?(\w+)\]?\s*\((.*)\)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex _field = new Regex(@"^\s*\[?(\w+)\]?\s+(\w+)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$");
        private static readonly Regex _insert = new Regex(@"^\s*INSERT\s+INTO\s+\[?(\w+)\]?\s*\(([^)]*)\)\s*VALUES\s*\(([^)]*)\)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private string _commandText;
        private OleDbConnection _connection;
        private OleDbParameterCollection _parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            _commandText = cmdText;
            _connection = connection;
        }

        public override string CommandText
        {
            get { return _commandText; }
            set { _commandText = value; }
        }

        public new OleDbParameterCollection Parameters
        {
            get { return _parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (OleDbConnection)value; }
        }

        public override int ExecuteNonQuery()
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("ExecuteNonQuery requires an open connection.");
            }
            Match match = _createTable.Match(_commandText);
            if (match.Success)
            {
                _connection.CreateTable(match.Groups[1].Value, ParseFields(match.Groups[2].Value));
                return 0;
            }
            match = _insert.Match(_commandText);
            if (match.Success)
            {
                string[] names = match.Groups[2].Value.Split(',');
                string[] marks = match.Groups[3].Value.Split(',');
                if (names.Length != marks.Length || names.Length != _parameters.Count)
                {
                    throw new InvalidOperationException("The INSERT names " + names.Length + " fields, " + marks.Length + " values and has " + _parameters.Count + " parameters.");
                }
                object[] values = new object[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = names[i].Trim().Trim('[', ']');
                    if (marks[i].Trim() != "?")
                    {
                        throw new NotSupportedException("Only ? parameters are supported in VALUES: " + marks[i].Trim());
                    }
                    values[i] = _parameters[i].Value;
                }
                _connection.InsertRow(match.Groups[1].Value, names, values);
                return 1;
            }
            throw new NotSupportedException("This OleDb stand-in runs only CREATE TABLE and INSERT INTO on dBASE folders: " + _commandText);
        }

        /// <summary>
        /// One DataColumn per field, with the dBASE type, length and decimals in ExtendedProperties.
        /// </summary>
        private static DataColumn[] ParseFields(string fieldList)
        {
            List<DataColumn> columns = new List<DataColumn>();
            foreach (string definition in SplitOutsideParentheses(fieldList))
            {
                Match match = _field.Match(definition);
                if (!match.Success)
                {
                    throw new InvalidOperationException("Syntax error in field definition: '" + definition.Trim() + "'.");
                }
                DataColumn column = new DataColumn(match.Groups[1].Value);
                int length = match.Groups[3].Success ? int.Parse(match.Groups[3].Value) : 0;
                int decimals = match.Groups[4].Success ? int.Parse(match.Groups[4].Value) : 0;
                char type;
                switch (match.Groups[2].Value.ToUpper())
                {
                    case "CHAR":
                    case "VARCHAR":
                    case "TEXT":
                        type = 'C';
                        if (length == 0) length = 255;
                        break;
                    case "NUMERIC":
                    case "DECIMAL":
                        type = 'N';
                        break;
                    case "DATE":
                        type = 'D';
                        length = 8;
                        break;
                    case "LOGICAL":
                        type = 'L';
                        length = 1;
                        break;
                    default:
                        throw new NotSupportedException("Field type " + match.Groups[2].Value + " is not supported for dBASE here.");
                }
                column.ExtendedProperties["Type"] = type;
                column.ExtendedProperties["Length"] = length;
                column.ExtendedProperties["Decimals"] = decimals;
                columns.Add(column);
            }
            return columns.ToArray();
        }

        private static List<string> SplitOutsideParentheses(string text)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (text[i] == ',' && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        /// <summary>
        /// A query throws here, where the real command returns the first column of the first row.
        /// </summary>
        public override object ExecuteScalar()
        {
            throw new NotSupportedException("This OleDb stand-in runs only CREATE TABLE and INSERT INTO on dBASE folders: " + _commandText);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            throw new NotSupportedException("This OleDb stand-in runs only CREATE TABLE and INSERT INTO on dBASE folders: " + _commandText);
        }

        #region not used here

        /// <summary>
        /// This starts at 0, where the real OleDbCommand defaults to 30 seconds; the value is never
        /// used here.
        /// </summary>
        public override int CommandTimeout { get; set; }
        /// <summary>
        /// This starts at 0, which names no CommandType, unlike the real default of Text.
        /// </summary>
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        {
        }

        /// <summary>
        /// The body is empty: nothing is prepared with a provider.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        #endregion
    }

    public sealed class OleDbParameter : DbParameter
    {
        public override string ParameterName { get; set; }
        public override object Value { get; set; }
        public override string SourceColumn { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override DbType DbType { get; set; }
        /// <summary>
        /// This starts at 0, which names no ParameterDirection, unlike the real default of Input.
        /// </summary>
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override int Size { get; set; }
        public override bool SourceColumnNullMapping { get; set; }

        public override void ResetDbType()
        {
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private List<OleDbParameter> _list = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter parameter = new OleDbParameter();
            parameter.ParameterName = parameterName;
            parameter.Value = value;
            _list.Add(parameter);
            return parameter;
        }

        public new OleDbParameter this[int index]
        {
            get { return _list[index]; }
        }

        public override int Add(object value)
        {
            _list.Add((OleDbParameter)value);
            return _list.Count - 1;
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        #region not used here

        public override object SyncRoot { get { return ((ICollection)_list).SyncRoot; } }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { _list.Clear(); }
        public override bool Contains(object value) { return _list.Contains((OleDbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_list).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
        public override int IndexOf(object value) { return _list.IndexOf((OleDbParameter)value); }
        public override int IndexOf(string parameterName) { return _list.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { _list.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { _list.Remove((OleDbParameter)value); }
        public override void RemoveAt(int index) { _list.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { _list.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _list[index]; }
        protected override DbParameter GetParameter(string parameterName) { return _list[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { _list[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { _list[IndexOf(parameterName)] = (OleDbParameter)value; }

        #endregion
    }
}
