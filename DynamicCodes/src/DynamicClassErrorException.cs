using System;
using System.CodeDom.Compiler;

namespace DynamicClass
{
	/// <summary>
	/// Code dynamique qui ne compile pas : les résultats du compilateur, avec ses erreurs.
	/// </summary>
	public class DynamicClassErrorException : ArgumentException
	{
		public readonly CompilerResults CompileResults;

		public DynamicClassErrorException(string Message, CompilerResults CompileResults)
			: base(Message)
		{
			this.CompileResults = CompileResults;
		}
	}
}
