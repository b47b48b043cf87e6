// Stand-in for the DesktopDP command-line tools dbf_mfreq (Frequency Distribution: fields from -o,
// filter -f, -s sorts by count) and dbf_mfreq2jf (the fields of the .fctl job file from -j).
using System;
using System.Collections.Generic;
using System.Linq;

namespace DesktopDPTools
{
    static class Freq
    {
        public static void RunMfreq(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            if (a.All("-o").Count == 0) throw new ToolException("no field given (-o)");
            List<int> fields = a.All("-o").Select(dbf.Field).ToList();
            Print(dbf, fields, a.Get("-f"), a.Has("-s"));
        }

        public static void RunMfreq2JF(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            Print(dbf, dbf.JobFields(a.Get("-j")), null, false);
        }

        /// <summary>
        /// Counts each distinct value of the fields (joined with '|') over the records that
        /// contain the filter text; ordered by value, or by count (highest first) when sorting.
        /// </summary>
        static void Print(Dbf dbf, List<int> fields, string filter, bool byCount)
        {
            Dictionary<string, int> counts = new Dictionary<string, int>();
            int records = 0;
            for (int r = 0; r < dbf.RowCount; r++)
            {
                object[] row = dbf.Row(r);
                if (filter != null && dbf.Line(row).IndexOf(filter, StringComparison.Ordinal) < 0) continue;
                string key = string.Join("|", fields.Select(f => dbf.Text(row[f], f)));
                counts[key] = counts.ContainsKey(key) ? counts[key] + 1 : 1;
                records++;
            }
            IEnumerable<KeyValuePair<string, int>> ordered = byCount
                ? counts.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal)
                : counts.OrderBy(p => p.Key, StringComparer.Ordinal);

            Console.WriteLine(string.Join("|", fields.Select(f => dbf.Columns[f].ColumnName)) + "\tCOUNT");
            foreach (KeyValuePair<string, int> p in ordered)
                Console.WriteLine(p.Key + "\t" + p.Value);
            Console.WriteLine(counts.Count + " values in " + records + " records");
        }
    }
}
