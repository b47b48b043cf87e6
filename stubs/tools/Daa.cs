// Stand-in for the DesktopDP command-line tool dbf_daa (Data Asset Analysis): for each field of
// the .daactl job file (-j): filled and empty counts, shortest and longest value, distinct values.
using System;
using System.Collections.Generic;

namespace DesktopDPTools
{
    static class Daa
    {
        public static void Run(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            foreach (int f in dbf.JobFields(a.Get("-j")))
            {
                int filled = 0, empty = 0;
                string shortest = null, longest = null;
                HashSet<string> distinct = new HashSet<string>();
                for (int r = 0; r < dbf.RowCount; r++)
                {
                    string text = dbf.Text(dbf.Row(r)[f], f);
                    distinct.Add(text);
                    if (text == "") { empty++; continue; }
                    filled++;
                    if (shortest == null || text.Length < shortest.Length) shortest = text;
                    if (longest == null || text.Length > longest.Length) longest = text;
                }
                Console.WriteLine(dbf.Columns[f].ColumnName + ": filled " + filled + ", empty " + empty
                    + ", shortest \"" + shortest + "\", longest \"" + longest + "\", distinct " + distinct.Count);
            }
        }
    }
}
