/*
 * Sends GET requests to catalog endpoints of a web API and turns each JSON reply into a typed
 * result. Each of the four methods follows the same path. It packs its arguments as named query
 * values and builds the URL through GetCompleteURL. It awaits AuthenticateAsync when
 * _AuthRequestInfo is set, then configures an HttpWebRequest from instance defaults and optional
 * per-call RestJsonApiArgs. It attaches the header held in _AuthInfo and passes the response to
 * HandleHttpResponseAsync. A WebException goes through HandleHttpErrorsAsync and is then rethrown.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using ApiCatalog.Model;
using ApiLightAdmin.Organize;
using ApiLightReservation.Model;
using ApiLightServices.Model;
using ApiLightTimeBox.Model;
using ApiTimeBox.Model;
using ClientApiCatalog.Raw;
using Newtonsoft.Json;
using torbeZo.Metier.BaseSetup.MetierAuto;
using torbeZo.Metier.BaseSetup.MetierTransporteur;
using ralrifen_GestionStock.Metier.BaseSetup.MetierBonLiv;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierMarque;
using ralrifen_GestionStock.Metier.BaseSetup.MetierPack;
using ralrifen_GestionStock.Metier.BaseSetup.MetierProduit;
using norroZo.Metier.TemplateObjet;
using evroBex.Metier.BaseSetup.MetierCommande;
using RepClient.Api;
using StringExt;
using TemplateObjet.API;
using WebServiceCore.SQL;
using wspUtils;

namespace solsaVex.ClientApi.WebConnect
{
	public partial class ClientWebConnect : IApiClient, IDisposable
	{
		
		/// <summary>
		/// Returns one page of results from the MagasinsExt endpoint, filtered by filtreProduit and
		/// optionally by derniereModification, with pager choosing the page. The token ct reaches
		/// only the authentication step, so cancelling it does not abort the HTTP exchange itself.
		/// </summary>
		public async Task<PagedResult<WebConnectMagasinComplet>> MagasinsExt(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, RestJsonApiArgs apiArgs, CancellationToken ct)
		{
			// The Name strings are the wire parameter names, so renaming a method argument changes
			// nothing on the wire, while editing a Name changes the request the server receives.
			ClientWebConnect.QueryArg[] array = new ClientWebConnect.QueryArg[]
			{
				new ClientWebConnect.QueryArg
				{
					Name = "filtreProduit",
					Value = filtreProduit
				},
				new ClientWebConnect.QueryArg
				{
					Name = "derniereModification",
					Value = derniereModification
				},
				new ClientWebConnect.QueryArg
				{
					Name = "pager",
					Value = pager
				}
			};
			string completeURL = this.GetCompleteURL("Catalog/MagasinsExt", array);
			// Authentication is awaited before the request is created and before _AuthInfo is read
			// below, so anything it stores in that field is already in place when the header is
			// added.
			if (this._AuthRequestInfo != null)
			{
				await this.AuthenticateAsync(ct).ConfigureAwait(false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			// Both timeouts are in milliseconds, and the read/write timeout copies the connection
			// timeout. For example, a _DefaultTimeout of 30000 gives both values 30000 unless
			// apiArgs overrides them.
			httpWebRequest.Timeout = this._DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			// A zero continue timeout means the request does not wait for a 100-Continue reply; a
			// GET here sends no body anyway.
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = this._UserAgent;
			httpWebRequest.Accept = "application/json";
			// Redirects are not followed automatically, so a redirect status comes back to this
			// client instead of the request being re-sent elsewhere.
			httpWebRequest.AllowAutoRedirect = false;
			// Certificate checking is handed to CustomCertificateValidation only when the instance
			// flag is set; otherwise the platform's default validation applies.
			if (this._CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(this.CustomCertificateValidation);
			}
			if (apiArgs != null)
			{
				// Per-call values win over the defaults set above. With apiArgs.Timeout = 5000,
				// both Timeout and ReadWriteTimeout become 5000 whatever _DefaultTimeout is, and a
				// null member leaves the earlier setting untouched.
				if (apiArgs.Timeout != null)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			PagedResult<WebConnectMagasinComplet> result;
			try
			{
				// The field is read once into a local, so Header and Value come from the same
				// object even if _AuthInfo is replaced during the call. No header is added when
				// there is no AuthInfo or its Value is null.
				ClientWebConnect.AuthInfo authInfo = this._AuthInfo;
				if (authInfo != null && authInfo.Value != null)
				{
					httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
				}
				WebResponse rawResponse = await httpWebRequest.GetResponseAsync().ConfigureAwait(false);
				// The cast gives null if the response is not an HttpWebResponse, and that null is
				// then passed as is to FillTransferInfo and HandleHttpResponseAsync.
				HttpWebResponse response = rawResponse as HttpWebResponse;
				PagedResult<WebConnectMagasinComplet> result2;
				try
				{
					// Transfer details are recorded before the body is handled, and only when the
					// caller supplied an XferInfo object to receive them.
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						this.FillTransferInfo(apiArgs.XferInfo, response);
					}
					result2 = await this.HandleHttpResponseAsync<PagedResult<WebConnectMagasinComplet>>(response, apiArgs).ConfigureAwait(false);
				}
				finally
				{
					// The response is disposed whether handling succeeded or threw, which is why
					// deserialization is awaited inside the inner try rather than after it.
					if (response != null)
					{
						((IDisposable)response).Dispose();
					}
				}
				result = result2;
			}
			catch (WebException ex)
			{
				WebException webEx = ex;
				// Any WebException raised in the try, including one from handling the response,
				// reaches HandleHttpErrorsAsync. Its Response is null when the failure produced no
				// HTTP reply, such as a timeout. Failures while building the request above the try
				// are not routed here.
				await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
				// A bare throw rethrows the original exception with its stack trace, provided
				// HandleHttpErrorsAsync has not thrown first.
				throw;
			}
			return result;
		}
		/// <summary>
		/// Fetches a single item by its number from Catalog/Marque. Request setup and the error
		/// path match MagasinsExt; only the query and the result type differ.
		/// </summary>
		public async Task<WebConnectMarqueComplete> MarqueGet(long no, RestJsonApiArgs apiArgs, CancellationToken ct)
		{
			ClientWebConnect.QueryArg[] array = new ClientWebConnect.QueryArg[]
			{
				new ClientWebConnect.QueryArg
				{
					Name = "no",
					Value = no
				}
			};
			// The number is the only query value, and its formatting into the URL is left to
			// GetCompleteURL.
			string completeURL = this.GetCompleteURL("Catalog/Marque", array);
			if (this._AuthRequestInfo != null)
			{
				await this.AuthenticateAsync(ct).ConfigureAwait(false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = this._DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = this._UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (this._CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(this.CustomCertificateValidation);
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout != null)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			WebConnectMarqueComplete result;
			try
			{
				ClientWebConnect.AuthInfo authInfo = this._AuthInfo;
				if (authInfo != null && authInfo.Value != null)
				{
					httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
				}
				WebResponse rawResponse = await httpWebRequest.GetResponseAsync().ConfigureAwait(false);
				HttpWebResponse response = rawResponse as HttpWebResponse;
				WebConnectMarqueComplete result2;
				try
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						this.FillTransferInfo(apiArgs.XferInfo, response);
					}
					// The generic argument alone decides the type the JSON body is read into.
					result2 = await this.HandleHttpResponseAsync<WebConnectMarqueComplete>(response, apiArgs).ConfigureAwait(false);
				}
				finally
				{
					if (response != null)
					{
						((IDisposable)response).Dispose();
					}
				}
				result = result2;
			}
			catch (WebException ex)
			{
				WebException webEx = ex;
				await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
			return result;
		}
		/// <summary>
		/// Returns a page from Catalog/Marques typed as WebConnectMarque, using the same filter,
		/// modification-date and pager values as MagasinsExt.
		/// </summary>
		public async Task<PagedResult<WebConnectMarque>> MarquesExt(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, RestJsonApiArgs apiArgs, CancellationToken ct)
		{
			ClientWebConnect.QueryArg[] array = new ClientWebConnect.QueryArg[]
			{
				new ClientWebConnect.QueryArg
				{
					Name = "filtreProduit",
					Value = filtreProduit
				},
				new ClientWebConnect.QueryArg
				{
					Name = "derniereModification",
					Value = derniereModification
				},
				new ClientWebConnect.QueryArg
				{
					Name = "pager",
					Value = pager
				}
			};
			// MarquesExtComplete calls this same path with the same query values; the two methods
			// differ only in the type the reply is deserialized into.
			string completeURL = this.GetCompleteURL("Catalog/Marques", array);
			if (this._AuthRequestInfo != null)
			{
				await this.AuthenticateAsync(ct).ConfigureAwait(false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = this._DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = this._UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (this._CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(this.CustomCertificateValidation);
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout != null)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			PagedResult<WebConnectMarque> result;
			try
			{
				ClientWebConnect.AuthInfo authInfo = this._AuthInfo;
				if (authInfo != null && authInfo.Value != null)
				{
					httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
				}
				WebResponse rawResponse = await httpWebRequest.GetResponseAsync().ConfigureAwait(false);
				HttpWebResponse response = rawResponse as HttpWebResponse;
				PagedResult<WebConnectMarque> result2;
				try
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						this.FillTransferInfo(apiArgs.XferInfo, response);
					}
					result2 = await this.HandleHttpResponseAsync<PagedResult<WebConnectMarque>>(response, apiArgs).ConfigureAwait(false);
				}
				finally
				{
					if (response != null)
					{
						((IDisposable)response).Dispose();
					}
				}
				result = result2;
			}
			catch (WebException ex)
			{
				WebException webEx = ex;
				await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
			return result;
		}
		/// <summary>
		/// Requests the same Catalog/Marques page as MarquesExt but reads the items as
		/// WebConnectMarqueComplete, so whatever the server sends is mapped through that type.
		/// </summary>
		public async Task<PagedResult<WebConnectMarqueComplete>> MarquesExtComplete(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, RestJsonApiArgs apiArgs, CancellationToken ct)
		{
			ClientWebConnect.QueryArg[] array = new ClientWebConnect.QueryArg[]
			{
				new ClientWebConnect.QueryArg
				{
					Name = "filtreProduit",
					Value = filtreProduit
				},
				new ClientWebConnect.QueryArg
				{
					Name = "derniereModification",
					Value = derniereModification
				},
				new ClientWebConnect.QueryArg
				{
					Name = "pager",
					Value = pager
				}
			};
			string completeURL = this.GetCompleteURL("Catalog/Marques", array);
			if (this._AuthRequestInfo != null)
			{
				await this.AuthenticateAsync(ct).ConfigureAwait(false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = this._DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = this._UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (this._CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(this.CustomCertificateValidation);
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout != null)
				{
					// The per-call timeout replaces both timeouts together here, as in the other
					// methods.
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			PagedResult<WebConnectMarqueComplete> result;
			try
			{
				ClientWebConnect.AuthInfo authInfo = this._AuthInfo;
				if (authInfo != null && authInfo.Value != null)
				{
					httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
				}
				WebResponse rawResponse = await httpWebRequest.GetResponseAsync().ConfigureAwait(false);
				HttpWebResponse response = rawResponse as HttpWebResponse;
				PagedResult<WebConnectMarqueComplete> result2;
				try
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						this.FillTransferInfo(apiArgs.XferInfo, response);
					}
					// A change to the result type here does not change the request; the URL and
					// query stay identical to MarquesExt.
					result2 = await this.HandleHttpResponseAsync<PagedResult<WebConnectMarqueComplete>>(response, apiArgs).ConfigureAwait(false);
				}
				finally
				{
					if (response != null)
					{
						((IDisposable)response).Dispose();
					}
				}
				result = result2;
			}
			catch (WebException ex)
			{
				WebException webEx = ex;
				// Error handling and the rethrow behave as in MagasinsExt, so callers see the same
				// exception types from all four methods.
				await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
			return result;
		}
	}
}
