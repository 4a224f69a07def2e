/*
 * Sends authenticated JSON calls to a remote service, one method per endpoint: a page of themes,
 * one client document by code, an update of a client document, and a page of client documents.
 * Each method builds its URL from QueryArg pairs through GetCompleteURL and runs AuthenticateAsync
 * when _AuthRequestInfo is set. It then configures an HttpWebRequest from the shared
 * _DefaultTimeout, _UserAgent, _CustomCertValidation and _AuthInfo fields and applies per-call
 * overrides from apiArgs. HandleHttpResponseAsync turns the response into the typed result, and a
 * WebException goes to HandleHttpErrorsAsync before being rethrown.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Threading;
using RepClient.Api;
using System.Runtime.ExceptionServices;
using System.Runtime;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using static ralrifen_GestionStock.Metier.Vente.MetierBon;
using ralrifen_GestionStock.Metier.Caisse;
using WebServiceCore.SQL;
using Common.Configuration;
using ApiCatalog.Model;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierTheme;

namespace solsaVex.ClientApi.WebConnect
{
	public partial class ClientWebConnect : RepClient.Api.IApiClient, IDisposable
	{
    #region Catalog

    /// <summary>
    /// Fetches one page of themes that match filtreProduit. derniereModification and pager travel
    /// as query arguments, and GetCompleteURL decides how a null date or pager is written into the
    /// URL.
    /// </summary>
    public async Task<WebServiceCore.SQL.PagedResult<WebConnectThemeComplete>> GetThemesListAsync(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, CancellationToken ct, TemplateObjet.API.RestJsonApiArgs apiArgs)
    {
      var args = new[] { new QueryArg { Name = "filtreProduit", Value = filtreProduit }, new QueryArg { Name = "derniereModification", Value = derniereModification}, new QueryArg { Name = "pager", Value = pager }  };

      string url = GetCompleteURL("Catalog/ThemesExt", args);

      // Authentication finishes before _AuthInfo is read below, so a header value set by
      // AuthenticateAsync is used by this same request. The cancellation token goes only to this
      // call; the HTTP exchange below does not receive it.
      if (_AuthRequestInfo != null)
      {
        await AuthenticateAsync(ct).ConfigureAwait(false);
      }

      var request = System.Net.WebRequest.CreateHttp(url);

       request.Method = "GET";
      request.KeepAlive = true;
      // ReadWriteTimeout copies Timeout, and an apiArgs.Timeout replaces both at once, so
      // connecting and stream reads share one limit in milliseconds.
      request.Timeout = _DefaultTimeout;
      request.ReadWriteTimeout = request.Timeout;
      // Zero means the client does not wait for a 100-Continue reply before it sends a body.
      request.ContinueTimeout = 0;
      request.UserAgent = _UserAgent;
      request.Accept = "application/json";
      // Redirects are not followed, so the authorization header is never sent on to another
      // location.
      request.AllowAutoRedirect = false;

      // Certificate checking is replaced only when _CustomCertValidation is set; otherwise the
      // platform's default validation applies.
      if (_CustomCertValidation)
        request.ServerCertificateValidationCallback = CustomCertificateValidation;

      // Each override is applied only when it has a value, so a null apiArgs or unset fields keep
      // the defaults set above.
      if (null != apiArgs)
      {
        if (apiArgs.Timeout.HasValue)
        {
          request.Timeout = apiArgs.Timeout.Value;
          request.ReadWriteTimeout = apiArgs.Timeout.Value;
        }

        if (apiArgs.AllowReadStreamBuffering.HasValue)
          request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;

        if (apiArgs.AllowWriteStreamBuffering.HasValue)
          request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }

      // The field is copied to a local so that the null check and the header values read the same
      // object. With no value, the request goes out without an authorization header.
      var auth = _AuthInfo;
      if (auth != null && auth.Value != null)
      {
        request.Headers.Add(auth.Header, auth.Value);
      }

      try
      {
        // HandleHttpResponseAsync is awaited inside the using block, so the body is read before
        // the response is disposed.
        using (WebResponse response = await request.GetResponseAsync().ConfigureAwait(false))
      {
      if (null != apiArgs && null != apiArgs.XferInfo)
      {
        FillTransferInfo(apiArgs.XferInfo, response as HttpWebResponse);
      }

      return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<WebConnectThemeComplete>>(response as HttpWebResponse, apiArgs).ConfigureAwait(false);
      }
      }
      catch (System.Net.WebException wex)
      {
        // wex.Response is null when no response arrived, for example on a timeout or a failed
        // connection, and HandleHttpErrorsAsync then receives null. If it returns, throw; rethrows
        // the original WebException with its stack trace. An exception that it throws replaces the
        // original.
        await HandleHttpErrorsAsync(wex.Response as HttpWebResponse).ConfigureAwait(false);
      throw;
      }
      }
    #endregion Catalog

    #region Client Web Connect Bon
    /// <summary>
    /// Reads one client document by codeBon. It uses the same request setup as the themes call and
    /// returns a single object instead of a page.
    /// </summary>
    public async Task<WebConnectBonClient> GetBonAsync(string codeBon, CancellationToken ct, TemplateObjet.API.RestJsonApiArgs apiArgs)
    {
      string url = GetCompleteURL("Clients/Bon", new[] { new QueryArg { Name = "codeBon", Value = codeBon }  });

      if (_AuthRequestInfo != null)
      {
        await AuthenticateAsync(ct).ConfigureAwait(false);
      }

      var request = System.Net.WebRequest.CreateHttp(url);

      request.Method = "GET";
      request.KeepAlive = true;
      request.Timeout = _DefaultTimeout;
      request.ReadWriteTimeout = request.Timeout;
      request.ContinueTimeout = 0;
      request.UserAgent = _UserAgent;
      request.Accept = "application/json";
      request.AllowAutoRedirect = false;

      if (_CustomCertValidation)
        request.ServerCertificateValidationCallback = CustomCertificateValidation;

      if (null != apiArgs)
      {
        if (apiArgs.Timeout.HasValue)
        {
          request.Timeout = apiArgs.Timeout.Value;
          request.ReadWriteTimeout = apiArgs.Timeout.Value;
        }

        if (apiArgs.AllowReadStreamBuffering.HasValue)
          request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;

        if (apiArgs.AllowWriteStreamBuffering.HasValue)
          request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }

      var auth = _AuthInfo;
      if (auth != null && auth.Value != null)
      {
        request.Headers.Add(auth.Header, auth.Value);
      }

      try
      {
        using (WebResponse response = await request.GetResponseAsync().ConfigureAwait(false))
      {
      if (null != apiArgs && null != apiArgs.XferInfo)
      {
        FillTransferInfo(apiArgs.XferInfo, response as HttpWebResponse);
      }

      return await HandleHttpResponseAsync<WebConnectBonClient>(response as HttpWebResponse, apiArgs).ConfigureAwait(false);
      }
      }
      catch (System.Net.WebException wex)
      {
        await HandleHttpErrorsAsync(wex.Response as HttpWebResponse).ConfigureAwait(false);
      throw;
      }
      }

    /// <summary>
    /// Sends the edited document as the POST body, with no query arguments, and returns the
    /// document deserialized from the response.
    /// </summary>
    public async Task<WebConnectBonClient> PostModificationBonAsync(WebConnectBonClientUpdateable bon, CancellationToken ct, TemplateObjet.API.RestJsonApiArgs apiArgs)
    {
      string url = GetCompleteURL("Clients/Bon", null);

      if (_AuthRequestInfo != null)
      {
        await AuthenticateAsync(ct).ConfigureAwait(false);
      }

      var request = System.Net.WebRequest.CreateHttp(url);

      request.Method = "POST";
      request.KeepAlive = true;
      request.Timeout = _DefaultTimeout;
      request.ReadWriteTimeout = request.Timeout;
      request.ContinueTimeout = 0;
      request.UserAgent = _UserAgent;
      request.Accept = "application/json";
      request.AllowAutoRedirect = false;

      if (_CustomCertValidation)
        request.ServerCertificateValidationCallback = CustomCertificateValidation;

      if (null != apiArgs)
      {
        if (apiArgs.Timeout.HasValue)
        {
          request.Timeout = apiArgs.Timeout.Value;
          request.ReadWriteTimeout = apiArgs.Timeout.Value;
        }

        if (apiArgs.AllowReadStreamBuffering.HasValue)
          request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;

        if (apiArgs.AllowWriteStreamBuffering.HasValue)
          request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }

      var auth = _AuthInfo;
      if (auth != null && auth.Value != null)
      {
        request.Headers.Add(auth.Header, auth.Value);
      }

      // Expect100Continue belongs to the ServicePoint, which requests to the same host share, so
      // turning it off here affects them as well. The body is sent at once, without a 100-Continue
      // round trip.
      request.ServicePoint.Expect100Continue = false;

      // The body is written before the try, so a WebException thrown while it is sent propagates
      // without going through HandleHttpErrorsAsync. It has to come before GetResponseAsync, which
      // completes the request.
      await SendRequestBodyAsync(request, bon).ConfigureAwait(false);

      try
      {
        using (WebResponse response = await request.GetResponseAsync().ConfigureAwait(false))
      {
      if (null != apiArgs && null != apiArgs.XferInfo)
      {
        FillTransferInfo(apiArgs.XferInfo, response as HttpWebResponse);
      }

      return await HandleHttpResponseAsync<WebConnectBonClient>(response as HttpWebResponse, apiArgs).ConfigureAwait(false);
      }
      }
      catch (System.Net.WebException wex)
      {
        await HandleHttpErrorsAsync(wex.Response as HttpWebResponse).ConfigureAwait(false);
      throw;
      }
      }

    /// <summary>
    /// Fetches one page of client documents, with derniereModifDate as an optional change date.
    /// Otherwise it follows the same steps as GetThemesListAsync, using the same page wrapper type.
    /// </summary>
    public async Task<WebServiceCore.SQL.PagedResult<WebConnectBonClient>> GetListBonAsync(WebServiceCore.SQL.PagerConfig pager, System.DateTime? derniereModifDate, CancellationToken ct, TemplateObjet.API.RestJsonApiArgs apiArgs)
    {
      var args = new[] { new QueryArg { Name = "derniereModifDate", Value = derniereModifDate }, new QueryArg { Name = "pager", Value = pager } };
      string url = GetCompleteURL("Clients/ListeBon", args);

      if (_AuthRequestInfo != null)
      {
        await AuthenticateAsync(ct).ConfigureAwait(false);
      }

      var request = System.Net.WebRequest.CreateHttp(url);

       request.Method = "GET";
      request.KeepAlive = true;
      request.Timeout = _DefaultTimeout;
      request.ReadWriteTimeout = request.Timeout;
      request.ContinueTimeout = 0;
      request.UserAgent = _UserAgent;
      request.Accept = "application/json";
      request.AllowAutoRedirect = false;

      if (_CustomCertValidation)
        request.ServerCertificateValidationCallback = CustomCertificateValidation;

      if (null != apiArgs)
      {
        if (apiArgs.Timeout.HasValue)
        {
          request.Timeout = apiArgs.Timeout.Value;
          request.ReadWriteTimeout = apiArgs.Timeout.Value;
        }

        if (apiArgs.AllowReadStreamBuffering.HasValue)
          request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;

        if (apiArgs.AllowWriteStreamBuffering.HasValue)
          request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }

      var auth = _AuthInfo;
      if (auth != null && auth.Value != null)
      {
        request.Headers.Add(auth.Header, auth.Value);
      }

      try
      {
        using (WebResponse response = await request.GetResponseAsync().ConfigureAwait(false))
      {
      if (null != apiArgs && null != apiArgs.XferInfo)
      {
        FillTransferInfo(apiArgs.XferInfo, response as HttpWebResponse);
      }

      return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<WebConnectBonClient>>(response as HttpWebResponse, apiArgs).ConfigureAwait(false);
      }
      }
      catch (System.Net.WebException wex)
      {
        await HandleHttpErrorsAsync(wex.Response as HttpWebResponse).ConfigureAwait(false);
      throw;
      }
      }
      #endregion
    }
}
