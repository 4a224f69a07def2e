/*
 * An exception that carries the HTTP status of a failed API call and an optional RestApiError from
 * the server, both fixed at construction and read-only afterwards.
 */
#region USING

using System;
using System.Web;
using System.Net;

#endregion

namespace TemplateObjet.API
{
	public class ApiException : Exception
	{
		protected HttpStatusCode _HttpResponseCode;
		public HttpStatusCode HttpResponseCode { get { return _HttpResponseCode; } }
		
		protected RestApiError _ServerError;
		public RestApiError ServerError { get { return _ServerError; } }
		
		public ApiException(HttpStatusCode httpResponseCode, String msg, RestApiError error):base(msg)
		{
			_HttpResponseCode = httpResponseCode;
			_ServerError = error;
		}

		/// <summary>
		/// ServerError stays null here.
		/// </summary>
		public ApiException(HttpStatusCode httpResponseCode, String msg) : this(httpResponseCode, msg, null)
		{
		}

	}
}
