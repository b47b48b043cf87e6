// Stand-in for the DesktopDP command-line tools: the command line the tool executors build
// (-i input, -j job file, flags with a value, bare flags, other words as positional arguments).
using System.Collections.Generic;

namespace DesktopDPTools
{
    class Args
    {
        static readonly string[] valueFlags = { "-i", "-j", "-f", "-m", "-w", "-o", "-r" };

        Dictionary<string, List<string>> values = new Dictionary<string, List<string>>();
        HashSet<string> flags = new HashSet<string>();
        public List<string> Positional = new List<string>();

        public Args(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (System.Array.IndexOf(valueFlags, arg) >= 0)
                {
                    if (i + 1 >= args.Length) throw new ToolException(arg + " needs a value");
                    if (!values.ContainsKey(arg)) values[arg] = new List<string>();
                    values[arg].Add(args[++i]);
                }
                else if (arg.StartsWith("-"))
                    flags.Add(arg);
                else if (arg.Trim() != "")
                    Positional.Add(arg);
            }
        }

        public string Get(string flag)
        {
            return values.ContainsKey(flag) ? values[flag][0] : null;
        }

        public List<string> All(string flag)
        {
            return values.ContainsKey(flag) ? values[flag] : new List<string>();
        }

        public int? Number(string flag)
        {
            string text = Get(flag);
            if (text == null) return null;
            int n;
            if (!int.TryParse(text, out n)) throw new ToolException(flag + " needs a number, got '" + text + "'");
            return n;
        }

        public bool Has(string flag)
        {
            return flags.Contains(flag);
        }
    }
}
