// Stand-in for the DesktopDP command-line tool dbf2fix: every record as fixed-width text, each
// field cut or padded to its length (at most -w), a header line unless --no-header, and a .fmt
// file beside the input with each field's start and length unless --no-format.
using System;
using System.Collections.Generic;
using System.IO;

namespace DesktopDPTools
{
    static class Dbf2Fix
    {
        public static void Run(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            int? most = a.Number("-w");
            int[] widths = new int[dbf.Columns.Length];
            for (int c = 0; c < widths.Length; c++)
                widths[c] = most == null ? dbf.Length(c) : Math.Min(dbf.Length(c), most.Value);

            if (!a.Has("--no-format"))
            {
                List<string> format = new List<string>();
                int start = 1;
                for (int c = 0; c < widths.Length; c++)
                {
                    format.Add(dbf.Columns[c].ColumnName + " " + start + " " + widths[c]);
                    start += widths[c];
                }
                File.WriteAllLines(Path.ChangeExtension(dbf.FileName, "fmt"), format);
            }
            if (!a.Has("--no-header"))
            {
                string header = "";
                for (int c = 0; c < widths.Length; c++)
                {
                    string name = dbf.Columns[c].ColumnName;
                    header += name.Length > widths[c] ? name.Substring(0, widths[c]) : name.PadRight(widths[c]);
                }
                Console.WriteLine(header);
            }
            for (int r = 0; r < dbf.RowCount; r++)
            {
                object[] row = dbf.Row(r);
                string line = "";
                for (int c = 0; c < widths.Length; c++) line += dbf.Fixed(row[c], c, widths[c]);
                Console.WriteLine(line);
            }
        }
    }
}
