/*
 * Response headers, with ContentType read from them; Headers must be set before ContentType is
 * used.
 */
using System;
using System.Net;
using System.Web;
using Newtonsoft.Json;
using logger;

namespace TemplateObjet.API
{
	public class RestJsonApiResponseInfo
	{
		public WebHeaderCollection Headers;
		public String ContentType => Headers["Content-Type"];
	}

}
