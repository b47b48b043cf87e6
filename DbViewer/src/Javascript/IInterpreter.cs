/*
 * Declares a script interpreter contract, plus a pair that holds either an evaluation's return
 * value or its error.
 */
using System;

namespace DbViewer.Javascript
{
	public interface IInterpreter
	{
		void AddReference(string assemblyName);
		object Eval(string code);
		object ExecuteFile(string filename);
		void Import(string importNamespace);
		bool IsCallerManaged();
		bool Parse(string code);
		bool RunManaged();
	}

	public struct EvalResult
	{
		public object ReturnValue;
		public Exception Error;
	}
}
