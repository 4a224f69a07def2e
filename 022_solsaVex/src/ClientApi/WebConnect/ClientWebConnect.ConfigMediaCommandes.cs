/*
 * Calls routes of the WebConnect HTTP service for clients, configuration, photos, mobile orders
 * and transfer confirmation, and every method follows the same sequence. Each method packs its
 * parameters into QueryArg pairs and turns a relative route into a full URL with GetCompleteURL.
 * It runs Authenticate first when _AuthRequestInfo is set, then builds an HttpWebRequest from
 * shared instance settings (_DefaultTimeout, _UserAgent, _CustomCertValidation, _AuthInfo), and
 * the per-call RestJsonApiArgs can override timeout and buffering. A response goes to
 * FillTransferInfo when XferInfo is supplied, then to HandleHttpResponse for a typed result or to
 * HandleHttpResponseStream for a callback. A WebException goes to HandleHttpErrors and is then
 * rethrown. Six routes come as a blocking and a task-based pair; the transfer-confirmation POST
 * has only a blocking form and writes a body with SendRequestBody before reading the response.
 */
namespace solsaVex.ClientApi.WebConnect {
  public partial class ClientWebConnect : RepClient.Api.IApiClient, System.IDisposable {
    /// <summary>
    /// Liste les clients WebConnect
    /// Appel :
    /// GET api/v{version}/Clients/Clients
    /// </summary>
    /// <param name="filtreClient">Filtre de sélection des clients</param>
    /// <param name="pager">Pagination des résultats</param>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public WebServiceCore.SQL.PagedResult<torbeZo.MetierClient.WebConnectClient> ClientsGetClients(torbeZo.MetierClient.WebConnectFiltreClient filtreClient = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // The Name strings become the query parameter names, so they must match the server's names
      // exactly. filtreClient and pager are objects, and how they are written into the URL,
      // including what a null produces, is left to GetCompleteURL.
      var queryArgs = new QueryArg[] { 
          new QueryArg{Name="filtreClient", Value=filtreClient}, 
          new QueryArg{Name="pager", Value=pager}, 
      };
      // The route omits the api/v{version} prefix shown in the summary, so that prefix and the
      // host have to come from GetCompleteURL.
      var __url = GetCompleteURL("Clients/Clients", queryArgs);
      // Authentication runs before the request is built and before _AuthInfo is read further down,
      // so anything it stores there is used by this same call. The cancellation token is passed
      // only to this step.
      if (_AuthRequestInfo != null) {
          Authenticate(ct);
      }
      // A fresh request object is made on every call. Only the connection, kept open through
      // KeepAlive, can be shared with later calls.
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      // Both timeouts are in milliseconds. ReadWriteTimeout copies Timeout, so reading the body is
      // bounded by the same value as waiting for the response.
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      // Zero means no wait for a 100 Continue reply; the setting only matters when a body is sent.
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      // Redirects are not followed, so a 3xx reply reaches HandleHttpResponse as it is instead of
      // being re-sent to another address.
      __req.AllowAutoRedirect = false;
      // The callback is attached only when the instance turned custom validation on; otherwise the
      // platform's default certificate checks apply.
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      // Each per-call override applies only when its nullable value is present. Example: with
      // _DefaultTimeout 100000 and apiArgs.Timeout 5000, Timeout and ReadWriteTimeout both become
      // 5000; with apiArgs.Timeout null, both stay 100000.
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          // The buffering flags are left at the request's own defaults unless the caller sets
          // them.
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      // The field is read once into a local, so the null checks and the header see the same object
      // even if the field is replaced meanwhile. A null object or a null Value means the request
      // goes out with no auth header.
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          // A status of 400 or more makes GetResponse throw a WebException, so this block only
          // sees non-error statuses. The response is disposed when the block ends, which is after
          // HandleHttpResponse has produced the result.
          using (var __resp = __req.GetResponse() as System.Net.HttpWebResponse)
          {
              // Transfer details are taken from the response before its body is handled, and only
              // when the caller passed an XferInfo object to fill.
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The type argument tells HandleHttpResponse what to build from the JSON body: here
              // a page of WebConnectClient entries.
              return HandleHttpResponse<WebServiceCore.SQL.PagedResult<torbeZo.MetierClient.WebConnectClient>>(__resp, apiArgs);
          }
      }
      catch (System.Net.WebException __e)
      {
          // e.Response is null when no HTTP reply arrived, as with a timeout or a failed
          // connection, so HandleHttpErrors can receive null. If it returns normally, throw;
          // rethrows the original WebException with its stack trace kept.
          HandleHttpErrors(__e.Response as System.Net.HttpWebResponse);
          throw;
      }
    }

    /// <summary>
    /// Liste les clients WebConnect
    /// Appel :
    /// GET api/v{version}/Clients/Clients
    /// </summary>
    /// <param name="filtreClient">Filtre de sélection des clients</param>
    /// <param name="pager">Pagination des résultats</param>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public async System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<torbeZo.MetierClient.WebConnectClient>> ClientsGetClientsAsync(torbeZo.MetierClient.WebConnectFiltreClient filtreClient = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null) {
      // These are the same parameters as the blocking form, and both forms must change together if
      // the route's parameters change.
      var queryArgs = new QueryArg[] { 
          new QueryArg{Name="filtreClient", Value=filtreClient}, 
          new QueryArg{Name="pager", Value=pager}, 
      };
      var __url = GetCompleteURL("Clients/Clients", queryArgs);
      if (_AuthRequestInfo != null) {
          // ConfigureAwait(false) here and on each await below lets the method resume on a pool
          // thread rather than the caller's context. A caller that blocks on the returned task
          // from such a context therefore does not wait on itself.
          await AuthenticateAsync(ct).ConfigureAwait(false);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          // GetResponseAsync also throws a WebException for error statuses, so the catch below
          // handles the same cases as in the blocking form.
          using (var __resp = await __req.GetResponseAsync().ConfigureAwait(false) as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The response is disposed only after the awaited deserialisation has finished,
              // because the await sits inside the using block.
              return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<torbeZo.MetierClient.WebConnectClient>>(__resp, apiArgs).ConfigureAwait(false);
          }
      }
      catch (System.Net.WebException __e)
      {
          // The error helper is awaited before the rethrow, so its work on the error response
          // finishes before the exception leaves the method.
          await HandleHttpErrorsAsync(__e.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
          throw;
      }
    }

    /// <summary>
    /// Liste les informations de diffusion sur les client
    /// Appel :
    /// GET api/v{version}/Clients/Diffusion
    /// </summary>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public System.Collections.Generic.List<ralrifen_GestionStock.Metier.MetierCliDiffusion.WebConnecListDiffusionId> ClientsGetDiffusion(System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // This route takes no parameters, so null is passed in place of a QueryArg array.
      var __url = GetCompleteURL("Clients/Diffusion", null);
      if (_AuthRequestInfo != null) {
          // As in every method here, the token goes only to Authenticate.
          Authenticate(ct);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          using (var __resp = __req.GetResponse() as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The body is read as a plain list rather than a paged result, so no pager is sent
              // and the whole list comes back in one response.
              return HandleHttpResponse<System.Collections.Generic.List<ralrifen_GestionStock.Metier.MetierCliDiffusion.WebConnecListDiffusionId>>(__resp, apiArgs);
          }
      }
      catch (System.Net.WebException __e)
      {
          // A null error response (no HTTP reply) reaches the helper as well, and the original
          // exception is still rethrown if the helper returns.
          HandleHttpErrors(__e.Response as System.Net.HttpWebResponse);
          throw;
      }
    }

    /// <summary>
    /// Liste les informations de diffusion sur les client
    /// Appel :
    /// GET api/v{version}/Clients/Diffusion
    /// </summary>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public async System.Threading.Tasks.Task<System.Collections.Generic.List<ralrifen_GestionStock.Metier.MetierCliDiffusion.WebConnecListDiffusionId>> ClientsGetDiffusionAsync(System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null) {
      // This has the same null query as the blocking form; the two must keep the same route
      // string.
      var __url = GetCompleteURL("Clients/Diffusion", null);
      if (_AuthRequestInfo != null) {
          await AuthenticateAsync(ct).ConfigureAwait(false);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          using (var __resp = await __req.GetResponseAsync().ConfigureAwait(false) as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The list is built from the body before the using block disposes the response.
              return await HandleHttpResponseAsync<System.Collections.Generic.List<ralrifen_GestionStock.Metier.MetierCliDiffusion.WebConnecListDiffusionId>>(__resp, apiArgs).ConfigureAwait(false);
          }
      }
      catch (System.Net.WebException __e)
      {
          await HandleHttpErrorsAsync(__e.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
          throw;
      }
    }

    /// <summary>
    /// Obtenir les informations sur la compagnie et ses commerces
    /// Appel :
    /// GET api/v{version}/Config/Struture
    /// </summary>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public ApiPolaris.WebConnect.Models.InfoConnect ConfigGetStruture(System.Threading.CancellationToken ct = default, TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // This route takes no query, so the URL is the same on every call, and the server decides
      // the content from the authenticated caller or the base address alone.
      var __url = GetCompleteURL("Config/Struture", null);
      if (_AuthRequestInfo != null) {
          // Authentication precedes the request as in the other routes, and any stored header
          // value is read below.
          Authenticate(ct);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          using (var __resp = __req.GetResponse() as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The JSON body is read into a single InfoConnect object, not a list or a page.
              return HandleHttpResponse<ApiPolaris.WebConnect.Models.InfoConnect>(__resp, apiArgs);
          }
      }
      catch (System.Net.WebException __e)
      {
          // On an HTTP error status, the error response is passed to the helper before the
          // rethrow.
          HandleHttpErrors(__e.Response as System.Net.HttpWebResponse);
          throw;
      }
    }

    /// <summary>
    /// Obtenir les informations sur la compagnie et ses commerces
    /// Appel :
    /// GET api/v{version}/Config/Struture
    /// </summary>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public async System.Threading.Tasks.Task<ApiPolaris.WebConnect.Models.InfoConnect> ConfigGetStrutureAsync(System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // This is the task-based form of the structure route; only the awaited helpers differ from
      // the blocking form.
      var __url = GetCompleteURL("Config/Struture", null);
      if (_AuthRequestInfo != null) {
          await AuthenticateAsync(ct).ConfigureAwait(false);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          using (var __resp = await __req.GetResponseAsync().ConfigureAwait(false) as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The result type matches the blocking form, so both forms return the same shape for
              // the same response.
              return await HandleHttpResponseAsync<ApiPolaris.WebConnect.Models.InfoConnect>(__resp, apiArgs).ConfigureAwait(false);
          }
      }
      catch (System.Net.WebException __e)
      {
          await HandleHttpErrorsAsync(__e.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
          throw;
      }
    }

    /// <summary>
    /// Obtenir les informations sur le catalogue WebCatalogApp
    /// Appel :
    /// GET api/v{version}/Config/WebCatalogApp
    /// </summary>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public ApiPolaris.WebConnect.Models.InfoCatalogue ConfigGetWebCatalogApp(System.Threading.CancellationToken ct = default, TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // This is another route with no parameters; the catalogue data depends only on the address
      // and authentication.
      var __url = GetCompleteURL("Config/WebCatalogApp", null);
      if (_AuthRequestInfo != null) {
          Authenticate(ct);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          // Because of the using block, the response is released whether deserialisation succeeds
          // or throws.
          using (var __resp = __req.GetResponse() as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The body becomes one InfoCatalogue object.
              return HandleHttpResponse<ApiPolaris.WebConnect.Models.InfoCatalogue>(__resp, apiArgs);
          }
      }
      catch (System.Net.WebException __e)
      {
          HandleHttpErrors(__e.Response as System.Net.HttpWebResponse);
          throw;
      }
    }

    /// <summary>
    /// Obtenir les informations sur le catalogue WebCatalogApp
    /// Appel :
    /// GET api/v{version}/Config/WebCatalogApp
    /// </summary>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public async System.Threading.Tasks.Task<ApiPolaris.WebConnect.Models.InfoCatalogue> ConfigGetWebCatalogAppAsync(System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // This mirrors the blocking catalogue call with awaited authentication.
      var __url = GetCompleteURL("Config/WebCatalogApp", null);
      if (_AuthRequestInfo != null) {
          await AuthenticateAsync(ct).ConfigureAwait(false);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          using (var __resp = await __req.GetResponseAsync().ConfigureAwait(false) as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The awaited helper finishes reading the body before the response is disposed.
              return await HandleHttpResponseAsync<ApiPolaris.WebConnect.Models.InfoCatalogue>(__resp, apiArgs).ConfigureAwait(false);
          }
      }
      catch (System.Net.WebException __e)
      {
          // The awaited error handling runs first, and then throw; rethrows the caught exception.
          await HandleHttpErrorsAsync(__e.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
          throw;
      }
    }

    /// <summary>
    /// Accède à une photo
    /// Appel :
    /// GET api/v{version}/Media/Photo
    /// </summary>
    /// <param name="noPhoto">Numéro de la photo</param>
    /// <param name="photoSize">Taille désirée de la photo</param>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public void MediaGetPhoto(global::solsaVex.ClientApi.WebConnect.ClientWebConnect.ReceiveStreamCallback callback, long noPhoto, DalvaFen.PhotoSize photoSize = DalvaFen.PhotoSize.Original, System.Threading.CancellationToken ct = default, TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // noPhoto and photoSize are value types, so both always carry a value; photoSize falls back
      // to Original when the caller omits it.
      var queryArgs = new QueryArg[] { 
          new QueryArg{Name="noPhoto", Value=noPhoto}, 
          new QueryArg{Name="photoSize", Value=photoSize}, 
      };
      var __url = GetCompleteURL("Media/Photo", queryArgs);
      if (_AuthRequestInfo != null) {
          // Authentication happens before the photo request, the same as for the JSON routes.
          Authenticate(ct);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          // This route returns no typed value; the caller receives the body through the callback
          // passed in.
          using (var __resp = __req.GetResponse() as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The body is handed to the caller's callback through HandleHttpResponseStream
              // instead of being returned. Since the using block disposes the response right
              // after, the callback must finish with the data before that helper returns.
              HandleHttpResponseStream(__resp, callback, apiArgs);
          }
          // Reaching this point means the stream helper has returned, so the method has nothing
          // left to produce.
          return;
      }
      catch (System.Net.WebException __e)
      {
          HandleHttpErrors(__e.Response as System.Net.HttpWebResponse);
          throw;
      }
    }

    /// <summary>
    /// Accède à une photo
    /// Appel :
    /// GET api/v{version}/Media/Photo
    /// </summary>
    /// <param name="noPhoto">Numéro de la photo</param>
    /// <param name="photoSize">Taille désirée de la photo</param>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public async System.Threading.Tasks.Task MediaGetPhotoAsync(global::solsaVex.ClientApi.WebConnect.ClientWebConnect.ReceiveStreamAsyncCallback callback, long noPhoto, DalvaFen.PhotoSize photoSize = DalvaFen.PhotoSize.Original, System.Threading.CancellationToken ct = default, TemplateObjet.API.RestJsonApiArgs apiArgs = null) {
      // These are the same two query values as the blocking photo call.
      var queryArgs = new QueryArg[] { 
          new QueryArg{Name="noPhoto", Value=noPhoto}, 
          new QueryArg{Name="photoSize", Value=photoSize}, 
      };
      var __url = GetCompleteURL("Media/Photo", queryArgs);
      if (_AuthRequestInfo != null) {
          await AuthenticateAsync(ct).ConfigureAwait(false);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          // Awaiting the response keeps the calling thread free while the photo request is in
          // flight.
          using (var __resp = await __req.GetResponseAsync().ConfigureAwait(false) as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The async callback is awaited inside the using block, so the response stays open
              // until the callback's task has completed.
              await HandleHttpResponseStreamAsync(__resp, callback, apiArgs).ConfigureAwait(false);
          }
          return;
      }
      catch (System.Net.WebException __e)
      {
          await HandleHttpErrorsAsync(__e.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
          throw;
      }
    }

    /// <summary>
    /// Liste les commandes reçues des mobiles
    /// Appel :
    /// GET api/v{version}/Stocks/Commandes
    /// </summary>
    /// <param name="filtreProduit">Filtre pour la sélection des commandes reçues</param>
    /// <param name="derniereModification">Dernière modification</param>
    /// <param name="pager">Pagination des résultats</param>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public WebServiceCore.SQL.PagedResult<ApiPolaris.WebConnect.Models.ReleveCde> StocksGetCommandes(ApiCatalog.Model.FiltreProduit filtreProduit = null, System.DateTime? derniereModification = default, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // derniereModification is nullable and defaults to null, so callers can leave it out. How a
      // null, or a set date, is written into the query is decided by GetCompleteURL.
      var queryArgs = new QueryArg[] { 
          new QueryArg{Name="filtreProduit", Value=filtreProduit}, 
          new QueryArg{Name="derniereModification", Value=derniereModification}, 
          new QueryArg{Name="pager", Value=pager}, 
      };
      // The three query values are combined into one URL; each object parameter is serialised
      // there rather than sent as a body.
      var __url = GetCompleteURL("Stocks/Commandes", queryArgs);
      if (_AuthRequestInfo != null) {
          Authenticate(ct);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          using (var __resp = __req.GetResponse() as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The result is a page of ReleveCde entries, so a caller walks further pages by
              // calling again with another pager.
              return HandleHttpResponse<WebServiceCore.SQL.PagedResult<ApiPolaris.WebConnect.Models.ReleveCde>>(__resp, apiArgs);
          }
      }
      catch (System.Net.WebException __e)
      {
          HandleHttpErrors(__e.Response as System.Net.HttpWebResponse);
          throw;
      }
    }

    /// <summary>
    /// Liste les commandes reçues des mobiles
    /// Appel :
    /// GET api/v{version}/Stocks/Commandes
    /// </summary>
    /// <param name="filtreProduit">Filtre pour la sélection des commandes reçues</param>
    /// <param name="derniereModification">Dernière modification</param>
    /// <param name="pager">Pagination des résultats</param>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public async System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ApiPolaris.WebConnect.Models.ReleveCde>> StocksGetCommandesAsync(ApiCatalog.Model.FiltreProduit filtreProduit = null, System.DateTime? derniereModification = default, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null) {
      // This is the same parameter set as the blocking orders call, including the optional
      // modification date.
      var queryArgs = new QueryArg[] { 
          new QueryArg{Name="filtreProduit", Value=filtreProduit}, 
          new QueryArg{Name="derniereModification", Value=derniereModification}, 
          new QueryArg{Name="pager", Value=pager}, 
      };
      var __url = GetCompleteURL("Stocks/Commandes", queryArgs);
      if (_AuthRequestInfo != null) {
          // Only authentication uses the token; the response wait relies on the request settings.
          await AuthenticateAsync(ct).ConfigureAwait(false);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      __req.Method = "GET";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      try {
          using (var __resp = await __req.GetResponseAsync().ConfigureAwait(false) as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The page is fully built from the body before the response is disposed.
              return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ApiPolaris.WebConnect.Models.ReleveCde>>(__resp, apiArgs).ConfigureAwait(false);
          }
      }
      catch (System.Net.WebException __e)
      {
          // As elsewhere, the exception is rethrown only if the awaited helper returns.
          await HandleHttpErrorsAsync(__e.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
          throw;
      }
    }

    /// <summary>
    /// Confirme le transfert des produits transférés sur le mobile
    /// Appel :
    /// POST api/v{version}/Stocks/ConfirmationTransfert
    /// </summary>
    /// <param name="transfert">Confirmation de transfert</param>
    /// <param name="terminerTransfert">S'il faut terminer le transfert s'il est complet</param>
    /// <param name="ct">jeton d'annulation facultatif</param>
    /// <param name="apiArgs">Informations complémentaires pour exécuter cette action</param>
    public ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectConfirmationTransfertCreationReponse StocksPostConfirmationTransfert(ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectConfirmationTransfertCreation transfert, bool terminerTransfert = true, System.Threading.CancellationToken ct = default (System.Threading.CancellationToken), TemplateObjet.API.RestJsonApiArgs apiArgs = null)
    {
      // Only terminerTransfert goes into the query; the transfert object travels in the request
      // body. With the default true, the flag is sent as true unless the caller passes false.
      var queryArgs = new QueryArg[] { 
          new QueryArg{Name="terminerTransfert", Value=terminerTransfert}, 
      };
      var __url = GetCompleteURL("Stocks/ConfirmationTransfert", queryArgs);
      if (_AuthRequestInfo != null) {
          Authenticate(ct);
      }
      var __req = System.Net.WebRequest.CreateHttp(__url);
      // This is the only POST in the file, so it is the only method that writes a request body.
      __req.Method = "POST";
      __req.KeepAlive = true;
      __req.Timeout = _DefaultTimeout;
      __req.ReadWriteTimeout = __req.Timeout;
      __req.ContinueTimeout = 0;
      __req.UserAgent = _UserAgent;
      __req.Accept = "application/json";
      __req.AllowAutoRedirect = false;
      if (_CustomCertValidation) {
          __req.ServerCertificateValidationCallback = CustomCertificateValidation;
      }
      if (apiArgs != null)
      {
          if (apiArgs.Timeout != null)
          {
              __req.Timeout = apiArgs.Timeout.Value;
              __req.ReadWriteTimeout = apiArgs.Timeout.Value;
          }
          if (apiArgs.AllowReadStreamBuffering != null)
              __req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
          if (apiArgs.AllowWriteStreamBuffering != null)
              __req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
      }
      var __authInfo = _AuthInfo;
      if (__authInfo != null && __authInfo.Value != null) {
          __req.Headers.Add(__authInfo.Header, __authInfo.Value);
      }
      // Expect100Continue belongs to the ServicePoint, which is shared by requests to the same
      // host, so this affects more than this call. Turning it off sends the body without waiting
      // for a 100 Continue reply, and it must be set before SendRequestBody starts writing.
      __req.ServicePoint.Expect100Continue = false;
      // The body is written before GetResponse so that the request is complete before its reply is
      // read. Because this line sits outside the try, a WebException raised while sending
      // propagates without passing through HandleHttpErrors.
      SendRequestBody(__req, transfert);
      try {
          using (var __resp = __req.GetResponse() as System.Net.HttpWebResponse)
          {
              if (apiArgs != null && apiArgs.XferInfo != null)
                  FillTransferInfo(apiArgs.XferInfo, __resp);
              // The reply to the confirmation is read as a typed
              // WebConnectConfirmationTransfertCreationReponse object.
              return HandleHttpResponse<ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectConfirmationTransfertCreationReponse>(__resp, apiArgs);
          }
      }
      catch (System.Net.WebException __e)
      {
          // Error statuses returned for the POST go through the same error helper as the GET
          // routes before the rethrow.
          HandleHttpErrors(__e.Response as System.Net.HttpWebResponse);
          throw;
      }
    }
  }
}
