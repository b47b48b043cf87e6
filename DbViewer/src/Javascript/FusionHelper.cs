using System;
using System.Reflection;
using System.Windows.Forms;

namespace DbViewer.Javascript
{
    internal class FusionHelper : MarshalByRefObject
    {
        internal string FullAssemblyName(string assemblyfile)
        {
            // Loads the file into this object's application domain only to read its full assembly
            // name.
            return Assembly.LoadFrom(assemblyfile).FullName;
        }

    }
}
