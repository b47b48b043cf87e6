/*
 * Hosts a JScript .NET engine for the custom tools. The constructor builds a global scope that
 * references every assembly loaded in the app domain, pushes a CustomToolsScriptObject tied to the
 * main form and console interpreter, and by default imports a fixed namespace list. AddReference
 * and Import extend the engine afterwards. Eval runs code in that engine, ExecuteFile evaluates a
 * file's text, and Parse only compiles code to check it. ObjectToString and its helpers turn
 * results into short, quoted, length-capped text for display.
 */
using System;
using Microsoft.JScript;
using Microsoft.JScript.Vsa;
using Microsoft.Vsa;
using System.Runtime.InteropServices;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.Diagnostics;
namespace DbViewer.Javascript
{
    [Guid("A105E73F-8ED9-4057-8324-0429D39B058D")]
    public class Interpreter : IInterpreter
    {
        /// <summary>
        /// Imported one by one through Import when the constructor's defaultImports is true.
        /// </summary>
        private static readonly string[] DefaultNamespaces = new string[] {
				"ADODB",
				"mshtml",
				"Microsoft.Win32",
				"System",
				"System.CodeDom",
				"System.CodeDom.Compiler",
				"System.Collections",
				"System.Collections.Specialized",
				"System.ComponentModel",
				"System.ComponentModel.Design",
				"System.Configuration",
				"System.Configuration.Install",
				"System.Data",
				"System.Data.Common",
				"System.Data.OleDb",
				"System.Data.SqlClient",
				"System.Data.SqlTypes",
				"System.Diagnostics",
				"System.DirectoryServices",
				"System.Drawing",
				"System.Drawing.Design",
				"System.Drawing.Drawing2D",
				"System.Drawing.Imaging",
				"System.Drawing.Printing",
				"System.Drawing.Text",
				"System.EnterpriseServices",
				"System.Globalization",
				"System.IO",
				"System.IO.IsolatedStorage",
				"System.Management",
				"System.Management.Instrumentation",
				"System.Messaging",
				"System.Net",
				"System.Net.Sockets",
				"System.Reflection",
				"System.Reflection.Emit",
				"System.Resources",
				"System.Runtime.InteropServices",
				"System.Runtime.InteropServices.Expando",
				"System.Runtime.Remoting",
				"System.Runtime.Remoting.Activation",
				"System.Runtime.Remoting.Channels",
				"System.Runtime.Remoting.Channels.Http",
				"System.Runtime.Remoting.Channels.Tcp",
				"System.Runtime.Serialization",
				"System.Runtime.Serialization.Formatters",
				"System.Runtime.Serialization.Formatters.Binary",
				"System.Runtime.Serialization.Formatters.Soap",
				"System.Security",
				"System.Security.Cryptography",
				"System.Security.Cryptography.X509Certificates",
				"System.Security.Cryptography.Xml",
				"System.Security.Permissions",
				"System.Security.Policy",
				"System.Security.Principal",
				"System.ServiceProcess",
				"System.Text",
				"System.Text.RegularExpressions",
				"System.Threading",
				"System.Timers",
				"System.Web",
				"System.Windows.Forms",
				"System.Xml",
				"System.Xml.Schema",
				"System.Xml.Serialization",
				"System.Xml.XPath",
				"System.Xml.Xsl"
		};

        private readonly GlobalScope scope;
        private readonly VsaEngine engine;
        private readonly CustomToolsScriptObject script;

        public Interpreter(Forms.Form1 mainForm, ConsoleInterpreter consoleInterpreter)
            : this(true, mainForm, consoleInterpreter)
        {
        }
        public Interpreter(bool defaultImports, Forms.Form1 mainForm, ConsoleInterpreter consoleInterpreter)
        {
            ArrayList list = new ArrayList();
            // Assemblies are listed by full name with duplicates skipped, so the engine gets each
            // loaded assembly once.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!list.Contains(asm.FullName))
                    list.Add(asm.FullName);
            }

            scope = VsaEngine.CreateEngineAndGetGlobalScope(false, list.ToArray(typeof(string)) as string[]);
            engine = scope.engine;
            engine.GenerateDebugInfo = true;

            script = new CustomToolsScriptObject(scope, mainForm,consoleInterpreter);
            // Pushing the script object adds it to the engine's scope chain, before any namespace
            // is imported.
            engine.PushScriptObject(script);

            if (defaultImports)
            {
                foreach (string importNamespace in DefaultNamespaces)
                    Import(importNamespace);
            }
        }

        public void AddReference(Assembly asm)
        {
            AddReference(asm.FullName);
        }
        /// <summary>
        /// Adds a reference item to the engine under the given assembly name.
        /// </summary>
        public void AddReference(string assemblyName)
        {
            IVsaReferenceItem vsaReferenceItem = (IVsaReferenceItem)engine.Items.CreateItem(assemblyName, VsaItemType.Reference, VsaItemFlag.None);
            vsaReferenceItem.AssemblyName = assemblyName;
        }
        public void AddReference(Assembly asm, string importNamespace)
        {
            AddReference(asm);
            Import(importNamespace);
        }
        public void AddReference(Assembly asm, string[] importNamespaces)
        {
            AddReference(asm);
            foreach (string importNamespace in importNamespaces)
                Import(importNamespace);
        }
        public void Import(string importNamespace)
        {
            Microsoft.JScript.Import.JScriptImport(importNamespace, engine);
        }
        private void NotUsed()
        {
            Type[] dependencies = new Type[]
			{
				typeof(ADODB.Connection),
				typeof(System.Drawing.Graphics),
				typeof(System.Windows.Forms.Form),
				typeof(System.Data.DataSet),
				typeof(System.Configuration.ConfigurationSettings),
				typeof(System.ComponentModel.Design.ComponentDesigner),
				typeof(System.Data.SqlClient.SqlConnection),
				typeof(System.Data.OracleClient.OracleConnection),
				typeof(System.Xml.XmlDocument),
				typeof(System.Runtime.Remoting.Channels.SoapClientFormatterSink),
				typeof(System.Web.Services.WebService),
				typeof(System.DirectoryServices.DirectoryEntry),
				typeof(System.EnterpriseServices.ServicedComponent),
				typeof(System.Management.ManagementClass),
				typeof(System.Messaging.Message),
				typeof(System.Security.Principal.WindowsIdentity),
				typeof(System.Web.Mobile.MobileCapabilities),
				typeof(mshtml.HTMLDocumentClass),
			};
        }
        /// <summary>
        /// Evaluates the code with the engine built in the constructor and returns the resulting
        /// value.
        /// </summary>
        public Object Eval(String code)
        {
            return Microsoft.JScript.Eval.JScriptEvaluate(code, engine);
        }
        /// <summary>
        /// Compiles with a separate JScript compiler rather than the engine, so nothing runs and
        /// the engine's state is not seen. /fast- turns off fast mode. The Errors collection also
        /// holds warnings, so any warning makes the result false.
        /// </summary>
        public bool Parse(String code)
        {
            ICodeCompiler compiler = new Microsoft.JScript.JScriptCodeProvider().CreateCompiler();
            CompilerParameters options = new CompilerParameters();
            options.GenerateInMemory = true;
            options.GenerateExecutable = true;
            options.CompilerOptions = "/fast-";
            CompilerResults results = compiler.CompileAssemblyFromSource(options, code);
            if (results.Errors.Count == 0)
                return true;
            else
                return false;
        }
        public Object ExecuteFile(String filename)
        {
            using (FileStream f = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (StreamReader sr = new StreamReader(f, Encoding.Default, true))
                {
                    return Eval("@set @position(file=\"" + filename + "\" line=1)" + Environment.NewLine + sr.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// null gives (null), and an IntPtr of 255 gives 0xFF. new int[] {1, 2, 3} gives
        /// System.Int32[3]{ 1, 2, 3 }, and an empty int array gives System.Int32[0].
        /// </summary>
        public static string ObjectToString(Object obj)
        {
            if (obj == null)
                return "(null)";
            else if (obj is String)
            {
                return Interpreter.StringEnquote(obj as String);
            }
            else if (obj.GetType().IsPrimitive)
            {
                if (obj is IntPtr)
                {
                    return "0x" + ((IntPtr)obj).ToInt64().ToString("X");
                }
                else
                    return obj.ToString();
            }
            else if (obj is Array)
            {
                Array array = obj as Array;
                // Multi-dimensional or non-zero-based arrays show only their bounds. int[2,3]
                // gives System.Int32[1][2], which are upper bounds rather than lengths, and a
                // lower bound of 1 prints as [1..upper].
                if (array.Rank != 1 || array.GetLowerBound(0) != 0)
                {
                    StringBuilder ret = new StringBuilder();
                    for (int i = 0; i < array.Rank; i++)
                    {
                        int lower = array.GetLowerBound(i);
                        int upper = array.GetUpperBound(i);
                        ret.Append("[");
                        if (lower != 0)
                        {
                            ret.Append(lower);
                            ret.Append("..");
                        }
                        ret.Append(upper);
                        ret.Append("]");
                    }
                    return CombineArrayTypeName(ret.ToString(), array.GetType().GetElementType());
                }
                else
                {
                    StringBuilder ret = new StringBuilder();
                    ret.Append(CombineArrayTypeName("[" + array.Length + "]", array.GetType().GetElementType()));
                    if (array.Length == 0)
                        return ret.ToString();
                    ret.Append("{ ");
                    int i;
                    for (i = 0; i < array.Length; i++)
                    {
                        // Elements are formatted recursively. Before each element after the first,
                        // the loop stops if the text would pass 160 characters, and ,... marks the
                        // cut.
                        string item = Interpreter.ObjectToString(array.GetValue(i));
                        if (i > 0)
                        {
                            if (ret.Length + item.Length > 160)
                            {
                                break;
                            }
                            ret.Append(", ");
                        }
                        ret.Append(item);
                    }
                    if (i != array.Length)
                        ret.Append(",...");
                    ret.Append(" }");
                    return ret.ToString();
                }
            }
            else if (obj is FunctionWrapper)
            {
                FunctionWrapper wrapper = obj as FunctionWrapper;
                try
                {
                    // Reads FunctionWrapper's non-public members field by reflection and shows the
                    // first method; any failure falls back to the default form.
                    MemberInfo[] methods = wrapper.GetType().GetField("members", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wrapper) as MemberInfo[];
                    MethodInfo method = methods[0] as MethodInfo;
                    return "<" + wrapper.GetType().Name + " " + MethodInfoToString(method) + ">";
                }
                catch (Exception)
                {
                }
                return Interpreter.DefaultObjectToString(wrapper);
            }
            else if (obj is MethodInfo)
            {
                return "<" + obj.GetType().Name + " " + MethodInfoToString(obj as MethodInfo) + ">";
            }
            else
            {
                return Interpreter.DefaultObjectToString(obj);
            }
        }

        /// <summary>
        /// The longer prefixes are removed before System., so System.IO.File becomes File rather
        /// than IO.File. Replace works anywhere in the name, generic arguments included.
        /// </summary>
        private static string TypeToString(Type t)
        {
            return t.FullName.Replace("System.Collections.", "")
                .Replace("System.Drawing.", "")
                .Replace("System.IO.", "")
                .Replace("System.Xml.", "")
                .Replace("System.", "");
        }
        /// <summary>
        /// int Add(int a, int b) gives Int32 Add( Int32 a, Int32 b ). A method with no parameters
        /// gives Void Name().
        /// </summary>
        private static string MethodInfoToString(MethodInfo method)
        {
            StringBuilder ret = new StringBuilder();
            ParameterInfo[] parameters = method.GetParameters();
            ret.Append(TypeToString(method.ReturnType));
            ret.Append(" ");
            ret.Append(method.Name);
            ret.Append("(");
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i == 0)
                    ret.Append(" ");
                else
                    ret.Append(", ");
                ret.Append(TypeToString(parameters[i].ParameterType));
                ret.Append(" ");
                ret.Append(parameters[i].Name);
                if (i == parameters.Length - 1)
                    ret.Append(" ");
            }
            ret.Append(")");
            return ret.ToString();
        }
        /// <summary>
        /// Puts the outer dimensions before any array suffix the element type already has. An
        /// element type Int32[] with prefix [2] gives System.Int32[2][]. A generic type's argument
        /// list is not an array suffix.
        /// </summary>
        private static String CombineArrayTypeName(String topPrefix, Type elementType)
        {
            String elementName = elementType.FullName;
            Type innerType = elementType;
            while (innerType.IsArray) innerType = innerType.GetElementType();
            // For element type Int32[] the innermost name is System.Int32, so idx is 12 and the
            // prefix goes just before [].
            int idx = elementType.IsArray ? innerType.FullName.Length : -1;
            if (idx >= 0)
            {
                return elementName.Substring(0, idx) + topPrefix + elementName.Substring(idx);
            }
            else
                return elementName + topPrefix;
        }
        /// <summary>
        /// An ArrayList of three items gives &lt;System.Collections.ArrayList [3]&gt;, because its
        /// ToString equals the type name. Errors from ToString or Count appear in braces instead of
        /// propagating.
        /// </summary>
        private static String DefaultObjectToString(Object obj)
        {
            StringBuilder ret = new StringBuilder();
            String typename = obj.GetType().FullName;
            ret.Append("<");
            ret.Append(typename);
            try
            {
                String tostr = obj.ToString();
                if (tostr != typename)
                {
                    ret.Append(" ");
                    ret.Append(StringEnquote(tostr));
                }
            }
            catch (Exception ex)
            {
                ret.Append(" {");
                ret.Append(ex.Message);
                ret.Append("}");
            }
            try
            {
                if (obj is ICollection)
                {
                    ret.Append(" [");
                    ret.Append((obj as ICollection).Count);
                    ret.Append("]");
                }
            }
            catch (Exception ex)
            {
                ret.Append(" [{");
                ret.Append(ex.Message);
                ret.Append("}]");
            }
            ret.Append(">");
            return ret.ToString();
        }
        private static String StringEnquote(String str)
        {
            return StringEnquote(str, 60);
        }
        /// <summary>
        /// Truncates before escaping, so a 70-character string keeps 60 characters plus ..., and it
        /// may grow after escaping. A null string gives two quote marks.
        /// </summary>
        private static String StringEnquote(String str, int maxLength)
        {
            if (str == null)
                return "\"\"";
            if (maxLength > 0 && str.Length > maxLength)
                str = str.Substring(0, maxLength) + "...";
            return "\"" + str.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t") + "\"";
        }
        /// <summary>
        /// StackTrace(1) skips this method's own frame, so any remaining frame means a managed
        /// caller.
        /// </summary>
        public bool IsCallerManaged()
        {
            return new StackTrace(1, false).FrameCount > 0;
        }

        /// <summary>
        /// Returns true when there is a managed caller. Otherwise, under cscript.exe or
        /// wscript.exe, it skips arguments starting with //, which are the script host's own
        /// switches. It collects InternalScriptObject.fileText for every other argument, then
        /// evaluates each collected string in order. That path returns false.
        /// </summary>
        public bool RunManaged()
        {
            if (new StackTrace(1, false).FrameCount > 0)
                return true;
            string[] args = Environment.GetCommandLineArgs();
            if (Path.GetFileName(args[0]).ToLower() == "cscript.exe" || Path.GetFileName(args[0]).ToLower() == "wscript.exe")
            {
                ArrayList dropFiles = new ArrayList(args.Length);
                for (int i = 1; i < args.Length; i++)
                {
                    if (!args[i].StartsWith("//"))
                        dropFiles.Add(InternalScriptObject.fileText(args[i]));
                }
                foreach (string fileText in dropFiles)
                {
                    this.Eval(fileText);
                }
            }
            return false;
        }
    }
}
