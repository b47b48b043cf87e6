// Stand-in for the DesktopDP command-line tool dbf_make_job_files: writes the .daactl, .fctl, .dctl
// and .lbcctl job files (all fields, one a line) beside the .dbf, except those a --no-... flag names.
using System;
using System.IO;
using System.Linq;

namespace DesktopDPTools
{
    static class MakeJobFiles
    {
        public static void Run(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            string[] names = dbf.Columns.Select(c => c.ColumnName).ToArray();
            string[,] jobs = { { "daactl", "--no-daa" }, { "fctl", "--no-freq-job" }, { "dctl", "--no-dctl" }, { "lbcctl", "--no-lbc" } };
            for (int i = 0; i < jobs.GetLength(0); i++)
            {
                if (a.Has(jobs[i, 1])) continue;
                string path = Path.ChangeExtension(dbf.FileName, jobs[i, 0]);
                File.WriteAllLines(path, names);
                Console.WriteLine("Created " + path);
            }
        }
    }
}
