// Stand-in for the DesktopDP command-line tools: the .dbf file from -i, its fields, the text of a
// value, and job files (one field name a line).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using DBFHelper;

namespace DesktopDPTools
{
    class Dbf
    {
        public string FileName;
        public CDBFAPI File;
        public DataColumn[] Columns;

        public static Dbf Open(Args a)
        {
            string path = a.Get("-i");
            if (path == null) throw new ToolException("no input file (-i)");
            if (!System.IO.File.Exists(path)) throw new ToolException("input file not found: " + path);
            Dbf dbf = new Dbf();
            dbf.FileName = path;
            dbf.File = new CDBFAPI(path);
            dbf.Columns = dbf.File.Columns;
            return dbf;
        }

        public int RowCount { get { return File.RowCount; } }

        public object[] Row(int i)
        {
            return File.GetRowValues(i);
        }

        public int Field(string name)
        {
            for (int i = 0; i < Columns.Length; i++)
                if (string.Equals(Columns[i].ColumnName, name.Trim(), StringComparison.OrdinalIgnoreCase)) return i;
            throw new ToolException("unknown field: " + name);
        }

        public int Length(int col)
        {
            return Convert.ToInt32(Columns[col].ExtendedProperties["Length"]);
        }

        public int Decimals(int col)
        {
            object d = Columns[col].ExtendedProperties["Decimals"];
            return d == null ? 0 : Convert.ToInt32(d);
        }

        public string Type(int col)
        {
            return Convert.ToString(Columns[col].ExtendedProperties["Type"]);
        }

        bool IsNumeric(int col)
        {
            string t = Type(col);
            return t == "N" || t == "F" || t == "I" || t == "B" || t == "Y";
        }

        /// <summary>The value as the file holds it, without padding.</summary>
        public string Text(object value, int col)
        {
            if (value == null || value is DBNull) return "";
            if (value is DateTime) return ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            if (value is bool) return (bool)value ? "T" : "F";
            if (value is double || value is decimal || value is float)
                return Convert.ToDecimal(value).ToString("F" + Decimals(col), CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>The value cut or padded to width (numbers to the right).</summary>
        public string Fixed(object value, int col, int width)
        {
            string text = Text(value, col);
            if (text.Length > width) return text.Substring(0, width);
            return IsNumeric(col) ? text.PadLeft(width) : text.PadRight(width);
        }

        /// <summary>The record as one line of fixed-width fields.</summary>
        public string Line(object[] row)
        {
            string line = "";
            for (int c = 0; c < Columns.Length; c++) line += Fixed(row[c], c, Length(c));
            return line;
        }

        /// <summary>The field indexes the job file lists; a missing file, no fields or an unknown field is a bad job file.</summary>
        public List<int> JobFields(string path)
        {
            if (path == null) throw new ToolException("no job file");
            if (!System.IO.File.Exists(path)) throw new ToolException("job file not found: " + path);
            List<int> fields = new List<int>();
            foreach (string line in System.IO.File.ReadAllLines(path))
            {
                if (line.Trim() == "") continue;
                try { fields.Add(Field(line)); }
                catch (ToolException e) { throw new ToolException("bad job file " + path + ": " + e.Message); }
            }
            if (fields.Count == 0) throw new ToolException("bad job file " + path + ": no fields");
            return fields;
        }
    }
}
