using System;
using System.Net;
using EmbeddedHttpServer.Core;

namespace WebServiceCore.RestApi
{
	public interface IRestApiResult
	{
		HttpStatusCode ResponseCode { get; }
		void ConfigureResponse(HttpResponse response);
	}

	/// <summary>
	/// Type d'API REST: 
	///		révélées = sur toutes les préfixes connues
	///		privées = uniquement sur le dernier préfixe du chemin d'accès REST
	/// </summary>
	public enum RestApiIntent
	{
		Public,
		Private
	}

	public enum ParamLocation
	{
		Query,
		Body
	}

	/// <summary>
	/// Accès à la documentation
	/// </summary>
	public enum RestApiDocAccess
	{
		/// <summary>
		/// Explicit zero makes RW the default value of an uninitialised field.
		/// </summary>
		RW = 0,
		R,
		W
	}
}
