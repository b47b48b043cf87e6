// Stand-in for the DesktopDP command-line tool dbf_fileinfo: record count, header and record
// length, last update, and name, type, length and decimals of each field listed in -f (commas).
using System;
using System.Globalization;

namespace DesktopDPTools
{
    static class FileInfoTool
    {
        public static void Run(Args a)
        {
            Dbf dbf = Dbf.Open(a);
            string list = a.Get("-f");
            Console.WriteLine("File: " + dbf.FileName);
            Console.WriteLine("Records: " + dbf.RowCount);
            Console.WriteLine("Header length: " + dbf.File.HeaderLength);
            Console.WriteLine("Record length: " + dbf.File.RecordLength);
            Console.WriteLine("Last update: " + dbf.File.LastUpdate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            Console.WriteLine("Field\tType\tLength\tDecimals");
            if (list == null) return;
            foreach (string name in list.Split(','))
            {
                int f = dbf.Field(name);
                Console.WriteLine(dbf.Columns[f].ColumnName + "\t" + dbf.Type(f) + "\t" + dbf.Length(f) + "\t" + dbf.Decimals(f));
            }
        }
    }
}
