// Stand-in for the DesktopDP command-line tool data_manager: the .dm job file (the positional
// argument) holds FIELD=VALUE lines; prints the records matching all of them, then their count.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DesktopDPTools
{
    static class DataManager
    {
        public static void Run(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            string job = a.Positional.Count > 0 ? a.Positional[0] : null;
            if (job == null) throw new ToolException("no job file");
            if (!File.Exists(job)) throw new ToolException("job file not found: " + job);

            List<KeyValuePair<int, string>> conditions = new List<KeyValuePair<int, string>>();
            foreach (string line in File.ReadAllLines(job))
            {
                if (line.Trim() == "") continue;
                int eq = line.IndexOf('=');
                if (eq < 0) throw new ToolException("bad job file " + job + ": '" + line + "' is not FIELD=VALUE");
                conditions.Add(new KeyValuePair<int, string>(dbf.Field(line.Substring(0, eq)), line.Substring(eq + 1).Trim()));
            }

            Console.WriteLine(string.Join("\t", dbf.Columns.Select(c => c.ColumnName)));
            int count = 0;
            for (int r = 0; r < dbf.RowCount; r++)
            {
                object[] row = dbf.Row(r);
                if (!conditions.All(c => dbf.Text(row[c.Key], c.Key) == c.Value)) continue;
                Console.WriteLine(string.Join("\t", row.Select((v, i) => dbf.Text(v, i))));
                count++;
            }
            Console.WriteLine(count + " matching records");
        }
    }
}
