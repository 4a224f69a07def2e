/*
 * Abstract HTTP session that exposes granted API names and Rights read-only. Subclasses must
 * implement identity checking against a secret and the asynchronous environment collection, which
 * returns a status and an error.
 */
using EmbeddedHttpServer.Utils;
using IOLicence;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using TemplateObjet;

namespace WebServiceCore.RestApi
{
	public abstract class WebSession : HttpSession
	{
		protected HashSet<string> _GrantedApi;
		protected Rights _Rights;

		public HashSet<string> GrantedApi => _GrantedApi;

		public Rights Rights => _Rights;

		public WebSession(string epId = null, TimeSpan? maxIdleTime = null) : base(epId, maxIdleTime) { }

		public abstract bool CheckIdentity(string secret);

		public abstract Task<(HttpStatusCode status, RestApiError error)> CollectEnvironmentAsync(ProgressTraitment pgLoad, EmbeddedHttpServer.Core.HttpResponse response);
	}
}
