// Stand-in for the DesktopDP command-line tools: one program copied once per tool name; the name it
// is started as picks the tool. Results go to standard output, problems to standard error with exit code 1.
using System;
using System.IO;
using System.Reflection;

namespace DesktopDPTools
{
    class ToolException : Exception
    {
        public ToolException(string message) : base(message) { }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            string name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
            try
            {
                Args a = new Args(args);
                switch (name)
                {
                    case "dbf_dump": Dump.Run(a); break;
                    case "dbf_mfreq": Freq.RunMfreq(a); break;
                    case "dbf_mfreq2jf": Freq.RunMfreq2JF(a); break;
                    case "dbf_make_job_files": MakeJobFiles.Run(a); break;
                    case "dbf_fileinfo": FileInfoTool.Run(a); break;
                    case "data_manager": DataManager.Run(a); break;
                    case "dbf2delim": Dbf2Delim.Run(a); break;
                    case "dbf_daa": Daa.Run(a); break;
                    case "dbf2fix": Dbf2Fix.Run(a); break;
                    default: throw new ToolException("unknown tool name " + name);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(name + ": " + e.Message);
                return 1;
            }
        }
    }
}
