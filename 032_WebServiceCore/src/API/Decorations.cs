using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace WebServiceCore.API
{
	/// <summary>
	/// Décoration type de retour
	/// </summary>
	public enum ReturnDataCoding
	{
		[Description("Format XML")]
		XML,

		[Description("Format JSON")]
		JSON
	}


	/// <summary>
	/// Description de la valeur renvoyée par le code WebMethod
	/// Format prédéfini des retours en erreur d'une ressource fournie par API RALBEVAN
	/// </summary>
	public class PHCAPIError
	{
		[Description("Codage interne de l'erreur")]
		public int Error;

		[Description("Libellé de l'erreur")]
		public string Message = "";

		[Description("Dans le cas où plusieurs erreurs se sont produites, liste des codes d'erreur")]
		public int[] ErrorCodes;

		[Description("Trace du module où s'est produite l'erreur en cas d'erreur 500")]
		public string StackTrace;

		[Description("Module dans lequel l'erreur a été détectée")]
		public string Module;

		[Description("Eventuellement, erreur sous-jacente ayant conduit à la levée de cette erreur")]
		public PHCAPIError ErreurSousJacente;

		public PHCAPIError() { }

		public PHCAPIError(System.Exception ex)
		{
			StackTrace = ex.StackTrace;
			Message = ex.Message;

			// The Data keys are the contract with the throwing code; a single "errorcode" takes
			// precedence over "errorcodes".
			if (ex.Data.Contains("metierobj"))
				Module = Convert.ToString(ex.Data["metierobj"]);

			if (ex.Data.Contains("errorcode"))
			{
				int ec = 0;
				// A value that does not parse as an int leaves ErrorCodes null rather than
				// failing.
				if (int.TryParse(Convert.ToString(ex.Data["errorcode"]), out ec))
				{
					ErrorCodes = new int[] { ec };
				}
			}
			else if (ex.Data.Contains("errorcodes"))
			{
				// Only a List<int> is accepted; arrays or other collections are silently ignored.
				var ecs = ex.Data["errorcodes"] as System.Collections.Generic.List<int>;
				if (ecs != null)
				{
					ErrorCodes = ecs.ToArray();
				}
			}

			var hex = ex as EmbeddedHttpServer.Exceptions.HttpErrorException;
			if (hex != null)
			{
				// Error stays 0 for exceptions that are not HttpErrorException.
				Error = (int)hex.ErrorCode;
			}

			if (ex.InnerException != null)
			{
				// Recursion follows the whole inner chain, one nested error per level.
				ErreurSousJacente = new PHCAPIError(ex.InnerException);
			}


			// eviter de remonter des informations trop {sensible} si le niveau d'exception remonté est important
			if (Error != 0 && Error != 500)
				StackTrace = null;
		}
	}

	/// <summary>
	/// Anotation de classes pour la documentation
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PHCAPIDocAttribute : System.Attribute
	{
		public string HelpTxt;

		public string Remarks;

		public PHCAPIDocAttribute(string help, string remarks = null)
		{
			HelpTxt = help;
			Remarks = remarks;
		}
	}

	/// <summary>
	/// Anotation de méthodes d'API pour ajouter une documentation autogénérée au point d'accès
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class PHCAPIMethodDocAttribute : System.Attribute
	{
		public string HelpTxt;

		public string Remarks;

		public string ReturnValue;

		public PHCAPIMethodDocAttribute(string help, string remarks = null, string returnValue = null)
		{
			HelpTxt = help;
			Remarks = remarks;
			ReturnValue = returnValue;
		}
	}

	/// <summary>
	/// Anotation de paramètre de méthode d'API pour ajouter une documentation autogénérée au point d'accès
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public class PHCAPIParamDocAttribute : System.Attribute
	{
		public string HelpTxt;
		public bool Body;
		public bool Obsolete;

		public PHCAPIParamDocAttribute(string help, bool body = false)
		{
			HelpTxt = help;
			Body = body;
		}
	}
}
