// Stand-in for Microsoft.JScript's Eval, Import, FunctionWrapper, StringObject and Missing: the
// entry points the program calls and the types its console formatting tests for.
using System.Reflection;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript
{
    public static class Eval
    {
        /// <summary>
        /// Runs the code in the engine's global scope and returns its completion value
        /// (null for undefined).
        /// </summary>
        public static object JScriptEvaluate(string source, VsaEngine engine)
        {
            return engine.Evaluate(source);
        }
    }

    public static class Import
    {
        /// <summary>
        /// Makes the namespace's types globals by their short names; a namespace no reference
        /// holds adds nothing.
        /// </summary>
        public static void JScriptImport(string name, VsaEngine engine)
        {
            engine.Import(name);
        }
    }

    /// <summary>
    /// What an evaluation returns for a method of a pushed script object that is named but not
    /// called.
    /// </summary>
    public sealed class FunctionWrapper
    {
        private readonly MemberInfo[] members;

        internal FunctionWrapper(MemberInfo[] members)
        {
            this.members = members;
        }
    }

    /// <summary>
    /// A string object (new String(...)); evaluation results come back as plain strings here.
    /// </summary>
    public class StringObject
    {
    }

    /// <summary>
    /// Marks an argument that was left out.
    /// </summary>
    public sealed class Missing
    {
        public static readonly Missing Value = new Missing();

        private Missing()
        {
        }
    }
}
