using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace DynamicCodes
{
	/// <summary>
	/// Formule de calcul : une expression C# sur les valeurs d'une ligne, nombre[i] (decimal?),
	/// texte[i] (string) et entier[i] (la valeur brute), compilée une fois par texte de formule.
	/// </summary>
	public class DynamicMathFormula
	{
		private static readonly Dictionary<string, DynamicMathFormula> _Cache = new Dictionary<string, DynamicMathFormula>();

		public readonly string Formula;
		private readonly MethodInfo _Method;

		private DynamicMathFormula(string Formula)
		{
			this.Formula = Formula;
			StringBuilder src = new StringBuilder();
			src.AppendLine("using System;");
			src.AppendLine("public static class DynamicFormula {");
			src.AppendLine("public static object Evaluate(object[] entier) {");
			src.AppendLine("decimal?[] nombre = new decimal?[entier.Length]; string[] texte = new string[entier.Length];");
			src.AppendLine("for (int i = 0; i < entier.Length; i++) {");
			src.AppendLine("texte[i] = entier[i] == null ? null : Convert.ToString(entier[i]);");
			src.AppendLine("try { nombre[i] = entier[i] == null ? (decimal?)null : Convert.ToDecimal(entier[i]); } catch (Exception) { } }");
			src.AppendLine("return (object)(");
			src.AppendLine(Formula);
			src.AppendLine("); } }");

			CompilerParameters options = new CompilerParameters(new[] { "System.dll" });
			options.GenerateInMemory = true;
			options.GenerateExecutable = false;
			using (CSharpCodeProvider provider = new CSharpCodeProvider())
			{
				CompilerResults res = provider.CompileAssemblyFromSource(options, src.ToString());
				if (res.Errors.HasErrors)
				{
					StringBuilder err = new StringBuilder();
					foreach (CompilerError e in res.Errors)
						if (!e.IsWarning)
							err.AppendLine(e.ErrorText);
					throw new DynamicClass.DynamicClassErrorException("Formule invalide « " + Formula + " » : " + err.ToString().Trim(), res);
				}
				_Method = res.CompiledAssembly.GetType("DynamicFormula").GetMethod("Evaluate");
			}
		}

		/// <summary>
		/// La formule compilée pour ce texte, sans passer par le cache.
		/// </summary>
		public static DynamicMathFormula CreateDynamicMathFormula(string Formula)
		{
			return new DynamicMathFormula(Formula);
		}

		/// <summary>
		/// La formule compilée pour ce texte, compilée au premier appel puis reprise du cache.
		/// </summary>
		public static DynamicMathFormula CacheDynamicMathFormula(string Formula)
		{
			lock (_Cache)
			{
				DynamicMathFormula f;
				if (!_Cache.TryGetValue(Formula, out f))
				{
					f = new DynamicMathFormula(Formula);
					_Cache.Add(Formula, f);
				}
				return f;
			}
		}

		/// <summary>
		/// Valeur de la formule pour ces valeurs (une par composante de l'appelant).
		/// </summary>
		public object Evaluate(IDynamicCaller Caller, object[] Parameters)
		{
			try
			{
				return _Method.Invoke(null, new object[] { Parameters });
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}
	}
}
