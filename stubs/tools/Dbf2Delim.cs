// Stand-in for the DesktopDP command-line tool dbf2delim: the fields of the .dctl job file (-j)
// of every record as comma-delimited lines (a value with a comma or quote is quoted).
using System;
using System.Linq;

namespace DesktopDPTools
{
    static class Dbf2Delim
    {
        public static void Run(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            var fields = dbf.JobFields(a.Get("-j"));
            for (int r = 0; r < dbf.RowCount; r++)
            {
                object[] row = dbf.Row(r);
                Console.WriteLine(string.Join(",", fields.Select(f => Quote(dbf.Text(row[f], f)))));
            }
        }

        static string Quote(string value)
        {
            if (value.IndexOf(',') < 0 && value.IndexOf('"') < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
