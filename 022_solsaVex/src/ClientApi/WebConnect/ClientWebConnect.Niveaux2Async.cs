/*
 * Three asynchronous GET calls fetch paged "niveau" records from a catalog web service, at the
 * paths Catalog/Niveaux2, Catalog/Niveaux2Ext and Catalog/Niveaux3. Each call builds its URL from
 * a product filter, an optional last-modification date and a pager. It may authenticate first,
 * then sets up an HttpWebRequest from client-wide defaults, which the per-call apiArgs can
 * override, and attaches the stored auth header. The response goes to HandleHttpResponseAsync to
 * produce the typed PagedResult. A WebException goes to HandleHttpErrorsAsync and is then
 * rethrown. The three methods share only the client's fields and differ only in path and result
 * type.
 */
using System.Net;
using TemplateObjet.API;
using RepClient.Api;
using System.Collections.Concurrent;
using System;
using TemplateObjet.Outils.Credit;
using WebServiceCore.SQL;
using ApiCatalog.Model;

namespace solsaVex.ClientApi.WebConnect
{
	public partial class ClientWebConnect : IApiClient, IDisposable
	{
		/// <summary>
		/// Returns one page of WebConnectNiveau records from Catalog/Niveaux2, filtered by
		/// filtreProduit and derniereModification.
		/// </summary>
		public async System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>> GetNiveau2(ApiCatalog.Model.FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, System.Threading.CancellationToken ct, RestJsonApiArgs apiArgs = null)
		{
			// The query argument names come from nameof, so renaming a parameter changes the name
			// sent to the server. A null derniereModification is passed on as is, and
			// GetCompleteURL decides how it is encoded.
			var requestUrl = this.GetCompleteURL("Catalog/Niveaux2", new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit }, new QueryArg { Name = nameof(derniereModification), Value = derniereModification }, new QueryArg { Name = nameof(pager), Value = pager } );
			
			// The token ct reaches only this authentication step, and the HTTP call below takes no
			// token. Authentication runs before _AuthInfo is read, so anything it stores there is
			// used by this request.
			if (this._AuthRequestInfo != null)
				await this.AuthenticateAsync(ct).ConfigureAwait(false);
			var request = WebRequest.CreateHttp(requestUrl);
			
			request.Method = "GET";
			request.KeepAlive = true;
			// ReadWriteTimeout copies the connection timeout, so one value limits both waiting for
			// the response and reading its stream.
			request.Timeout = this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			// A GET sends no body, so there is no reason to wait for a 100-Continue reply.
			request.ContinueTimeout = 0;
			request.UserAgent = this._UserAgent;
			request.Accept = "application/json";
			// Redirects are not followed, so a 3xx status comes back to the response or error
			// handling instead of being chased to another host.
			request.AllowAutoRedirect = false;

			if (this._CustomCertValidation)
				request.ServerCertificateValidationCallback = this.CustomCertificateValidation;
			
			// The overrides are applied after the defaults, so they win. For example, if
			// _DefaultTimeout were 30000 ms and apiArgs.Timeout is 5000, both timeouts become 5000
			// ms.
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}

				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// The field is read once into a local, so the null check and the header use refer to
			// the same object.
			var authInfo = this._AuthInfo;
							
			// No header is added when there is no auth info or when its Value is null, and the
			// request then goes out unauthenticated.
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// The using block disposes the response only after HandleHttpResponseAsync has
				// finished with it.
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
				{
					// Transfer details are recorded from the response before its body is handled.
					if (apiArgs != null && apiArgs.XferInfo != null)
						this.FillTransferInfo(apiArgs.XferInfo, response);

					return await this.HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException exc)
			{
				// HttpWebRequest raises WebException for non-success statuses. exc.Response is
				// null when no response arrived, for example on a timeout or a DNS failure.
				await this.HandleHttpErrorsAsync(exc.Response as HttpWebResponse).ConfigureAwait(false);
				// A bare throw rethrows the original exception with its stack trace, unless
				// HandleHttpErrorsAsync has already thrown.
				throw;
			}
		}
		
		/// <summary>
		/// Same steps as GetNiveau2, but calls Catalog/Niveaux2Ext and returns
		/// WebConnectNiveauComplete items instead of WebConnectNiveau.
		/// </summary>
		public async System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>> GetNiveau2Ext(ApiCatalog.Model.FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, System.Threading.CancellationToken ct, RestJsonApiArgs apiArgs = null)
		{
			var requestUrl = this.GetCompleteURL("Catalog/Niveaux2Ext", new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit }, new QueryArg { Name = nameof(derniereModification), Value = derniereModification }, new QueryArg { Name = nameof(pager), Value = pager } );
			
			if (this._AuthRequestInfo != null)
				await this.AuthenticateAsync(ct).ConfigureAwait(false);
			var request = WebRequest.CreateHttp(requestUrl);
			
			request.Method = "GET";
			request.KeepAlive = true;
			request.Timeout = this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = this._UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;

			if (this._CustomCertValidation)
				request.ServerCertificateValidationCallback = this.CustomCertificateValidation;
			
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}

				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			var authInfo = this._AuthInfo;
							
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
						this.FillTransferInfo(apiArgs.XferInfo, response);

					return await this.HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException exc)
			{
				await this.HandleHttpErrorsAsync(exc.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}

		/// <summary>
		/// Same steps as GetNiveau2, but calls Catalog/Niveaux3 and returns the same
		/// WebConnectNiveau item type.
		/// </summary>
		public async System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>> GetNiveau3(ApiCatalog.Model.FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, System.Threading.CancellationToken ct, RestJsonApiArgs apiArgs = null)
		{
			var requestUrl = this.GetCompleteURL("Catalog/Niveaux3", new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit }, new QueryArg { Name = nameof(derniereModification), Value = derniereModification }, new QueryArg { Name = nameof(pager), Value = pager } );
			
			if (this._AuthRequestInfo != null)
				await this.AuthenticateAsync(ct).ConfigureAwait(false);
			var request = WebRequest.CreateHttp(requestUrl);
			
			request.Method = "GET";
			request.KeepAlive = true;
			request.Timeout = this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = this._UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;

			if (this._CustomCertValidation)
				request.ServerCertificateValidationCallback = this.CustomCertificateValidation;
			
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}

				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			var authInfo = this._AuthInfo;
							
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
						this.FillTransferInfo(apiArgs.XferInfo, response);

					return await this.HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException exc)
			{
				await this.HandleHttpErrorsAsync(exc.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}
	}
}
