// Stand-in for Microsoft.JScript.JScriptCodeProvider (Microsoft.JScript.dll): its compiler only
// checks the syntax of JavaScript source, with Jint's parser, and builds no assembly.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using Jint;

namespace Microsoft.JScript
{
    public class JScriptCodeProvider
    {
        public ICodeCompiler CreateCompiler()
        {
            return new JScriptCompiler();
        }

        /// <summary>
        /// Every syntax error becomes a CompilerError with its line and column. The /fast- option
        /// checks the source as sloppy code; without it the source is checked as strict code.
        /// </summary>
        private class JScriptCompiler : ICodeCompiler
        {
            public CompilerResults CompileAssemblyFromSource(CompilerParameters options, string source)
            {
                return CompileAssemblyFromSourceBatch(options, new string[] { source });
            }

            public CompilerResults CompileAssemblyFromSourceBatch(CompilerParameters options, string[] sources)
            {
                CompilerResults results = new CompilerResults(options.TempFiles);
                bool strict = options.CompilerOptions == null || options.CompilerOptions.IndexOf("/fast-") < 0;
                foreach (string source in sources)
                {
                    try
                    {
                        Engine.PrepareScript(source, null, strict);
                    }
                    catch (ScriptPreparationException ex)
                    {
                        Acornima.ParseErrorException parseError = ex.InnerException as Acornima.ParseErrorException;
                        if (parseError != null)
                            results.Errors.Add(new CompilerError(parseError.SourceFile, parseError.LineNumber, parseError.Column + 1, "JS1002", parseError.Description));
                        else
                            results.Errors.Add(new CompilerError(null, 0, 0, "JS1002", ex.Message));
                    }
                }
                return results;
            }

            public CompilerResults CompileAssemblyFromDom(CompilerParameters options, CodeCompileUnit compilationUnit)
            {
                throw new NotSupportedException();
            }

            public CompilerResults CompileAssemblyFromDomBatch(CompilerParameters options, CodeCompileUnit[] compilationUnits)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Compiling from files throws in this stub, while the real JScript compiler reads and
            /// compiles them.
            /// </summary>
            public CompilerResults CompileAssemblyFromFile(CompilerParameters options, string fileName)
            {
                throw new NotSupportedException();
            }

            public CompilerResults CompileAssemblyFromFileBatch(CompilerParameters options, string[] fileNames)
            {
                throw new NotSupportedException();
            }
        }
    }
}
