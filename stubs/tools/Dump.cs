// Stand-in for the DesktopDP command-line tool dbf_dump (Filedump, --line mode): one line per
// record, cut to the line length (-w), only records containing the filter text (-f), at most -m records.
using System;

namespace DesktopDPTools
{
    static class Dump
    {
        public static void Run(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            string filter = a.Get("-f");
            int? most = a.Number("-m");
            int? width = a.Number("-w");
            int printed = 0;
            for (int r = 0; r < dbf.RowCount && (most == null || printed < most); r++)
            {
                string line = dbf.Line(dbf.Row(r));
                if (filter != null && line.IndexOf(filter, StringComparison.Ordinal) < 0) continue;
                if (width != null && line.Length > width) line = line.Substring(0, width.Value);
                Console.WriteLine(line);
                printed++;
            }
        }
    }
}
