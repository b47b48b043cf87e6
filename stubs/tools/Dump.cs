// Stand-in for the DesktopDP command-line tool dbf_dump (Filedump): the records from record -r on (1 is the first),
// only those containing the filter text (-f), at most -m records. With --line, one line per record, cut to the line
// length (-w); without it, a hex dump of each record's bytes, at most -w bytes a line: the bytes' offset in the file,
// the bytes in hex, the bytes as characters (a dot for one that is not printable).
using System;
using System.IO;
using System.Linq;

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
            int from = a.Number("-r") ?? 1;
            byte[] bytes;
            using (FileStream file = new FileStream(dbf.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                bytes = new byte[file.Length];
                file.Read(bytes, 0, bytes.Length);
            }
            int size = dbf.File.RecordLength, at = dbf.File.HeaderLength - size;
            int printed = 0;
            for (int r = 0; r < dbf.RowCount && (most == null || printed < most); r++)
            {
                // The next record not marked deleted, as the rows are counted.
                do at += size; while (bytes[at] == '*');
                if (r < from - 1) continue;
                string line = dbf.Line(dbf.Row(r));
                if (filter != null && line.IndexOf(filter, StringComparison.Ordinal) < 0) continue;
                if (a.Has("--line"))
                {
                    if (width != null && line.Length > width) line = line.Substring(0, width.Value);
                    Console.WriteLine(line);
                }
                else
                    for (int i = 0, n = Math.Min(size, Math.Max(1, width ?? size)); i < size; i += n)
                    {
                        ArraySegment<byte> part = new ArraySegment<byte>(bytes, at + i, Math.Min(n, size - i));
                        Console.WriteLine("{0:X8}  {1}  {2}", at + i, string.Join(" ", part.Select(b => b.ToString("X2"))).PadRight(3 * n - 1),
                            new string(part.Select(b => b >= 32 && b < 127 ? (char)b : '.').ToArray()));
                    }
                printed++;
            }
        }
    }
}
