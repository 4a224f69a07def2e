/*
 * Attaches a parsed security policy and a JSON-style flag to API methods, read back per method
 * through reflection. The constructor parses the policy text once, when the attribute is built,
 * and rethrows any failure with the original error kept as inner exception. The stored policy then
 * writes the access section of the generated HTML documentation.
 */
using System;
using System.IO;
using System.Reflection;
using WebServiceCore.SecurityPolicy.Model;
using WebServiceCore.SecurityPolicy.Parser;

namespace WebServiceCore.API
{
	public class WebApiException : EmbeddedHttpServer.Exceptions.HttpErrorException
	{
		/// <summary>
		/// Status is fixed to 500 Internal Server Error; only the message changes.
		/// </summary>
		public WebApiException(string msg) : base(System.Net.HttpStatusCode.InternalServerError, msg, loggerError: true)
		{
		}
	}

	/// <summary>
	/// Anotation de classes/méthodes POC
	/// </summary>
	public class PHCAPIAttribute : System.Attribute
	{
		internal PolicySecurity _SecurityPolicy = null;
		// si true RALBEVAN attends les formats JSON dans le style https://www.drupal.org/docs/8/modules/json-api
		// si false RALBEVAN attends les format JSON dans le style https://www.newtonsoft.com/json/help/html/conventions.htm
		internal bool _UseMSJSONCompat = true;

		public PHCAPIAttribute(string securityPolicy = null,
							   string buffered = null,
							   bool useMSJSONCompat = true
							   )
		{
			try
			{
				var prs = new Parser();
				_SecurityPolicy = prs.Parse(securityPolicy);
				_UseMSJSONCompat = useMSJSONCompat;
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur à la lecture la politique de sécurité pour l'API décrite", ex);
			}
		}

		public static PHCAPIAttribute GetFromMethod(MethodInfo method)
		{
			object[] attrs = method.GetCustomAttributes(typeof(WebServiceCore.API.PHCAPIAttribute), false);  // Reflection.
			if ((attrs != null) && (attrs.Length > 0))
			{
				foreach (var attr in attrs)
				{
					// Returns the first match straight away, so no later element is ever reached.
					return (attr as PHCAPIAttribute);
				}
			}
			return null;
		}


		public void BuildDocumentation(StreamWriter response)
		{
			// With no parsed policy, the section says the API is open to everyone.
			if (_SecurityPolicy == null)
			{
				response.Write("<p style='padding-left:1em;'>aucune, cette API est disponible pour tous</p>");
				return;
			}

			response.Write("<p style='padding-left:1em;'>");
			_SecurityPolicy.BuildDocumentation(response);
			response.Write("</p>");
		}
	}
}
