/*
 * Fetches catalog data (classifications, collections, theme groups, stores and brands) from a JSON
 * web service, one blocking HTTP GET per call. Each sync method turns its arguments into named
 * query values and refreshes authentication when the client holds _AuthRequestInfo. It then
 * configures an HttpWebRequest from the client-wide defaults, applies the per-call apiArgs on top,
 * and hands the response to HandleHttpResponse to decode into the declared result type. A
 * transport failure arrives as a WebException, passes through HandleHttpErrors and is rethrown.
 * Each Async method runs its sync twin on the calling thread and wraps the value in an already
 * completed task.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ralrifen_GestionStock;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierClassification;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierCollection;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierFournisseur;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierGroupeThemes;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierMarque;
using ralrifen_GestionStock.Metier.BaseSetup.MetierProduit;
using ralrifen_GestionStock.Metier.BaseSetup.MetierRayon;
using ralrifen_GestionStock.Metier.BaseSetup.MetierTaxe;
using ralrifen_GestionStock.Metier.GestionStock.MetierDoubleSaisie;
using ralrifen_GestionStock.Metier.GestionStock.MetierEtatStock;
using RepClient.Api;
using TemplateObjet.API;
using ApiPolaris.API.Services;
using DalvaFen.Api;
using WebServiceCore.SQL;
namespace solsaVex.ClientApi.WebConnect {
/// <summary>
///  Implements the interface to call the "ClientApi.WebConnect.xxx" API.
/// </summary>
public partial class ClientWebConnect : IApiClient, IDisposable
{
////////////////////////////////////
/// <summary>
/// Get the  classifications
/// </summary>
public WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.WebConnectClassificationComplete> CatalogGetClassificationsExt(ApiCatalog.Model.FiltreProduit filtreProduit = null, long? noParent = null, int? niveau = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // This path is relative to the service base, and GetCompleteURL combines it with the query
  // values below. The query names come from nameof, so renaming any of these parameters also
  // changes the name sent to the server.
  const string UrlApi = "Catalog/ClassificationsExt";
  // Every argument is passed as a QueryArg even when it is null. This endpoint adds noParent and
  // niveau to the filter, date and pager set that the list methods share. For example, niveau = 2
  // yields a QueryArg named "niveau" with Value 2.
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
    new QueryArg { Name = nameof(noParent), Value = noParent },
    new QueryArg { Name = nameof(niveau), Value = niveau },
    new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
    new QueryArg { Name = nameof(pager), Value = pager }
  );
  // Authentication runs before the request is created, so any AuthInfo it stores is picked up when
  // the header is added further down. The cancellation token is handed only to this call, and the
  // web request itself does not receive it.
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  // This is a read-only fetch with no request body, so the write buffering setting below has
  // nothing to buffer.
  request.Method = "GET";
  request.KeepAlive = true;
  // The client-wide default is applied first, and ReadWriteTimeout copies it so that waiting for
  // the reply and reading the body share one limit. For example, a _DefaultTimeout of 100000 gives
  // 100000 ms for both unless apiArgs overrides it.
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  // A ContinueTimeout of 0 means no wait for a 100-Continue reply, which matters little here since
  // no body is sent.
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  // Redirects are not followed automatically, so a 3xx reply is not chased to another address by
  // this request.
  request.AllowAutoRedirect = false;
  // The validation callback is attached only when the client's _CustomCertValidation flag is on;
  // otherwise the default certificate checks apply.
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  // Per-call overrides are applied after the defaults so that they win. Each one takes effect only
  // when its nullable value is present, and the default stays in place otherwise.
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      // One value replaces both limits. With apiArgs.Timeout = 30000 the request gets Timeout
      // 30000 and ReadWriteTimeout 30000, whatever _DefaultTimeout was.
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  // _AuthInfo is read once into a local so that Header and Value come from the same object, even
  // if another thread replaces the field between the two reads.
  AuthInfo authLocal = _AuthInfo;
  // No header is added when there is no AuthInfo or its Value is null, and the request then goes
  // out without authentication.
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    // GetResponse blocks until the server answers. The response is disposed as soon as the using
    // block ends, right after HandleHttpResponse returns, so decoding must be finished by then.
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      // Transfer details are filled from the response before decoding, and only when the caller
      // supplied an XferInfo to receive them.
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // The generic argument alone decides what the body is decoded into, so it must match this
      // method's return type: a page of classification records.
      return HandleHttpResponse<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.WebConnectClassificationComplete>>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    // Response is null when no HTTP reply arrived, for example after a timeout or a failed
    // connection, so HandleHttpErrors receives null in that case.
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    // If HandleHttpErrors returns, the bare throw rethrows the original WebException with its
    // stack trace. Exceptions of other types are not caught here.
    throw;
  }
}
////////////////////////////////////
public Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.WebConnectClassificationComplete>> CatalogGetClassificationsExtAsync(ApiCatalog.Model.FiltreProduit filtreProduit = null, long? noParent = null, int? niveau = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
// No asynchronous I/O happens here. The sync call is evaluated as the argument to SetResult, so it
// blocks the caller, and any exception it throws escapes this method directly instead of faulting
// the returned task.
var t = new TaskCompletionSource<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.WebConnectClassificationComplete>>();
t.SetResult(CatalogGetClassificationsExt(filtreProduit, noParent, niveau, derniereModification, pager, ct, apiArgs));
// The task is already completed when it is returned, so awaiting it never yields.
return t.Task;
}
  ////////////////////////////////////
/// <summary>
/// Get the  collections
/// </summary>
public WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.WebConnectCollection> CatalogGetCollections(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // Collections use only the three query values that every list method here shares.
  // CatalogGetCollections(pager: p) sends QueryArgs named filtreProduit and derniereModification
  // with null Values, and one named pager holding p.
  const string UrlApi = "Catalog/Collections";
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
    new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
    new QueryArg { Name = nameof(pager), Value = pager }
  );
  // As in every method here, authentication happens before the request is built, so a new AuthInfo
  // from this call is used for this same request.
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  request.Method = "GET";
  request.KeepAlive = true;
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  request.AllowAutoRedirect = false;
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  // The local copy keeps the header name and value consistent with each other for this one
  // request.
  AuthInfo authLocal = _AuthInfo;
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // The body is decoded as a page of collection records.
      return HandleHttpResponse<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.WebConnectCollection>>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    // Rethrowing keeps the original exception type, so callers catch WebException whether or not
    // HandleHttpErrors reacted to the status.
    throw;
  }
}
////////////////////////////////////
public Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.WebConnectCollection>> CatalogGetCollectionsAsync(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
// As with the classification wrapper, a failure in CatalogGetCollections is thrown to the caller
// of this method rather than stored in the task.
var t = new TaskCompletionSource<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.WebConnectCollection>>();
t.SetResult(CatalogGetCollections(filtreProduit, derniereModification, pager, ct, apiArgs));
return t.Task;
}
  ////////////////////////////////////
/// <summary>
/// Get the  groupesthemes
/// </summary>
public WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierGroupeThemes.WebConnectGroupeThemes> CatalogGetGroupesThemes(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // Theme groups take the same filter, date and pager query values as collections, sent to the
  // GroupesThemes path.
  const string UrlApi = "Catalog/GroupesThemes";
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
    new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
    new QueryArg { Name = nameof(pager), Value = pager }
  );
  // The caller's token is used only by this authentication step, so cancelling cannot interrupt
  // the HTTP exchange that follows.
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  request.Method = "GET";
  request.KeepAlive = true;
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  request.AllowAutoRedirect = false;
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  AuthInfo authLocal = _AuthInfo;
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // The result is a page of theme group records, decoded before the response is disposed.
      return HandleHttpResponse<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierGroupeThemes.WebConnectGroupeThemes>>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    throw;
  }
}
////////////////////////////////////
public Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierGroupeThemes.WebConnectGroupeThemes>> CatalogGetGroupesThemesAsync(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
// Returns an already completed task holding the page of theme groups, or throws before any task is
// returned.
var t = new TaskCompletionSource<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierGroupeThemes.WebConnectGroupeThemes>>();
t.SetResult(CatalogGetGroupesThemes(filtreProduit, derniereModification, pager, ct, apiArgs));
return t.Task;
}
  ////////////////////////////////////
/// <summary>
/// Get the  magasin
/// </summary>
public ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet CatalogGetMagasin(long no, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // This looks up one store by its number. Unlike the list methods, it takes no filter or pager
  // and returns a single WebConnectMagasinComplet rather than a page.
  const string UrlApi = "Catalog/Magasin";
  // no is a non-nullable long, so it is always passed with a value. CatalogGetMagasin(42) yields
  // one QueryArg named "no" with Value 42.
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(no), Value = no }
  );
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  request.Method = "GET";
  request.KeepAlive = true;
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  request.AllowAutoRedirect = false;
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  AuthInfo authLocal = _AuthInfo;
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // The single record type here is the same one that CatalogGetMagasinsExt returns inside its
      // pages.
      return HandleHttpResponse<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    throw;
  }
}
////////////////////////////////////
public Task<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet> CatalogGetMagasinAsync(long no, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
var t = new TaskCompletionSource<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet>();
// Only no, the token and apiArgs are forwarded, matching the sync signature.
t.SetResult(CatalogGetMagasin(no, ct, apiArgs));
return t.Task;
}
  ////////////////////////////////////
/// <summary>
/// Get the  magasins
/// </summary>
public WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasin> CatalogGetMagasins(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // This is the list counterpart of CatalogGetMagasin, but its records are WebConnectMagasin, not
  // the WebConnectMagasinComplet type returned by the single lookup and by the Ext list.
  const string UrlApi = "Catalog/Magasins";
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
    new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
    new QueryArg { Name = nameof(pager), Value = pager }
  );
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  request.Method = "GET";
  request.KeepAlive = true;
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  request.AllowAutoRedirect = false;
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  AuthInfo authLocal = _AuthInfo;
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // The page holds WebConnectMagasin records.
      return HandleHttpResponse<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasin>>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    throw;
  }
}
////////////////////////////////////
public Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasin>> CatalogGetMagasinsAsync(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
var t = new TaskCompletionSource<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasin>>();
// The sync call runs here on the calling thread, and its result becomes the task's value.
t.SetResult(CatalogGetMagasins(filtreProduit, derniereModification, pager, ct, apiArgs));
return t.Task;
}
  ////////////////////////////////////
/// <summary>
/// Get the  magasins
/// </summary>
public WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet> CatalogGetMagasinsExt(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // Same arguments as CatalogGetMagasins, but it targets the MagasinsExt path and decodes
  // WebConnectMagasinComplet records, the type the single-store lookup returns.
  const string UrlApi = "Catalog/MagasinsExt";
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
    new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
    new QueryArg { Name = nameof(pager), Value = pager }
  );
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  request.Method = "GET";
  request.KeepAlive = true;
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  request.AllowAutoRedirect = false;
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  AuthInfo authLocal = _AuthInfo;
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // Paging follows the pager argument, so a caller walking all stores passes successive
      // PagerConfig values and calls this once per page.
      return HandleHttpResponse<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet>>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    throw;
  }
}
////////////////////////////////////
public Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet>> CatalogGetMagasinsExtAsync(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
var t = new TaskCompletionSource<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin.WebConnectMagasinComplet>>();
// The argument order mirrors the sync method exactly, so adding a parameter means updating both
// signatures and this call.
t.SetResult(CatalogGetMagasinsExt(filtreProduit, derniereModification, pager, ct, apiArgs));
return t.Task;
}
  ////////////////////////////////////
/// <summary>
/// Get the  marque
/// </summary>
public ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarqueComplete CatalogGetMarque(long no, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // This looks up one brand by number, following the same single-record pattern as the store
  // lookup.
  const string UrlApi = "Catalog/Marque";
  // The only query value is no. For example, CatalogGetMarque(7) sends a QueryArg named "no" with
  // Value 7.
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(no), Value = no }
  );
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  request.Method = "GET";
  request.KeepAlive = true;
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  request.AllowAutoRedirect = false;
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  AuthInfo authLocal = _AuthInfo;
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // The body is decoded into one WebConnectMarqueComplete.
      return HandleHttpResponse<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarqueComplete>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    // When the server answered with an error status, its response is what reaches
    // HandleHttpErrors.
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    throw;
  }
}
////////////////////////////////////
public Task<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarqueComplete> CatalogGetMarqueAsync(long no, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
var t = new TaskCompletionSource<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarqueComplete>();
// Blocks until the brand is fetched, then completes the task with it.
t.SetResult(CatalogGetMarque(no, ct, apiArgs));
return t.Task;
}
  ////////////////////////////////////
/// <summary>
/// Get the  marques
/// </summary>
public WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarque> CatalogGetMarques(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
  // This lists brands as a page of WebConnectMarque records, using the shared filter, date and
  // pager query values.
  const string UrlApi = "Catalog/Marques";
  string url = GetCompleteURL(
    UrlApi,
    new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
    new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
    new QueryArg { Name = nameof(pager), Value = pager }
  );
  if (_AuthRequestInfo != null) { Authenticate(ct); }
  var request = WebRequest.CreateHttp(url);
  request.Method = "GET";
  request.KeepAlive = true;
  request.Timeout = _DefaultTimeout;
  request.ReadWriteTimeout = request.Timeout;
  request.ContinueTimeout = 0;
  request.UserAgent = _UserAgent;
  request.Accept = "application/json";
  request.AllowAutoRedirect = false;
  if (_CustomCertValidation) { request.ServerCertificateValidationCallback = CustomCertificateValidation; }
  if (apiArgs != null)
  {
    if (apiArgs.Timeout.HasValue)
    {
      request.Timeout = apiArgs.Timeout.Value;
      request.ReadWriteTimeout = apiArgs.Timeout.Value;
    }
    if (apiArgs.AllowReadStreamBuffering.HasValue) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
    if (apiArgs.AllowWriteStreamBuffering.HasValue) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
  }
  AuthInfo authLocal = _AuthInfo;
  if (authLocal != null && authLocal.Value != null) { request.Headers.Add(authLocal.Header, authLocal.Value); }
  try
  {
    using (var httpResponse = request.GetResponse() as HttpWebResponse)
    {
      if (apiArgs != null && apiArgs.XferInfo != null) { this.FillTransferInfo(apiArgs.XferInfo, httpResponse); }
      // The decoded page comes back to the caller before the response is disposed.
      return HandleHttpResponse<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarque>>(httpResponse, apiArgs);
    }
  }
  catch (System.Net.WebException webExcept)
  {
    HandleHttpErrors(webExcept.Response as HttpWebResponse);
    // The original WebException propagates after HandleHttpErrors, so a caller paging through
    // brands sees the failure on the page that failed.
    throw;
  }
}
////////////////////////////////////
public Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarque>> CatalogGetMarquesAsync(ApiCatalog.Model.FiltreProduit filtreProduit = null, DateTime? derniereModification = null, WebServiceCore.SQL.PagerConfig pager = null, System.Threading.CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
{
var t = new TaskCompletionSource<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarque>>();
// As with every wrapper here, the work is already done when the task is returned.
t.SetResult(CatalogGetMarques(filtreProduit, derniereModification, pager, ct, apiArgs));
return t.Task;
}
  }
}
