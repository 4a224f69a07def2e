using System;
using System.Net;
using System.Net.Cache;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using WebServiceCore.SQL;
using RepClient.Api;
using TemplateObjet.API;
using ApiCatalog.Model;

namespace solsaVex.ClientApi.WebConnect
{
public partial class ClientWebConnect : IApiClient, IDisposable
{
#region catalog
/// <summary>
/// Récupère les marques du catalogue avec informations étendues.
/// </summary>
/// <param name="filtreProduit">Filtres optionnels appliqués aux produits.</param>
/// <param name="derniereModification">Date de dernière modification.</param>
/// <param name="pager">Configuration de pagination des résultats.</param>
/// <param name="ct">Token d'annulation.</param>
/// <param name="apiArgs">Arguments optionnels pour l'appel API.</param>
/// <returns>Résultat paginé des marques avec informations complètes.</returns>
public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarqueComplete> CatalogGetMarquesExt(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// The same three query arguments are built for every catalogue call. Null values are passed as
// they are, and GetCompleteURL decides how they appear in the query string. Only the route passed
// on the next line differs between methods.
QueryArg[] args = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager } };
string completeURL = GetCompleteURL("Catalog/MarquesExt", args);
// Authentication runs before the auth header is read below, so a token it obtains is already in
// place for this request. When _AuthRequestInfo is null, this step is skipped and whatever
// _AuthInfo already holds is used.
if (_AuthRequestInfo != null)
Authenticate(ct);

HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.CreateHttp(completeURL);
httpRequest.Method = "GET";
httpRequest.KeepAlive = true;
httpRequest.Timeout = _DefaultTimeout;
// ReadWriteTimeout is copied from Timeout so that reading the response stream is bounded by the
// same number of milliseconds as getting the response. Otherwise a slow body read would fall back
// to the framework's separate default.
httpRequest.ReadWriteTimeout = httpRequest.Timeout;
// A GET sends no body, so there is no reason to wait for a 100-Continue reply before sending the
// request.
httpRequest.ContinueTimeout = 0;
httpRequest.UserAgent = _UserAgent;
httpRequest.Accept = "application/json";
// A redirect is not followed. The 3xx response goes to HandleHttpResponse or HandleHttpErrors like
// any other status, and the request is never replayed to another location with the auth header
// attached.
httpRequest.AllowAutoRedirect = false;

// The callback is attached per request, so it applies only to this HttpWebRequest and not to the
// process-wide ServicePointManager setting.
if (_CustomCertValidation)
httpRequest.ServerCertificateValidationCallback += CustomCertificateValidation;

// Per-call arguments are applied after the defaults and override them. A timeout given here
// replaces both Timeout and ReadWriteTimeout. For example, apiArgs.Timeout = 5000 bounds both the
// response wait and the stream reads at 5 seconds, whatever _DefaultTimeout is.
if (apiArgs != null)
{
if (apiArgs.Timeout.HasValue)
{
httpRequest.Timeout = apiArgs.Timeout.Value;
httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
}
if (apiArgs.AllowReadStreamBuffering.HasValue)
httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
if (apiArgs.AllowWriteStreamBuffering.HasValue)
httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
}

// The field is read once into a local, so the header name and value below come from the same
// AuthInfo instance even if _AuthInfo is replaced between the two reads. When there is no value,
// no header is added and the request goes out anonymous.
AuthInfo ai = _AuthInfo;
if (ai != null && ai.Value != null)
httpRequest.Headers.Add(ai.Header, ai.Value);

try
{
using (HttpWebResponse httpResp = httpRequest.GetResponse() as HttpWebResponse)
{
// Transfer info is filled from the response before HandleHttpResponse consumes the body. Both run
// inside the using block, so the response is still open for each of them.
if (apiArgs != null && apiArgs.XferInfo != null)
FillTransferInfo(apiArgs.XferInfo, httpResp);
// The response is disposed when the using block exits, after HandleHttpResponse has finished with
// it. The result it returns must therefore not depend on the response stream staying open.
return HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarqueComplete>>(httpResp, apiArgs);
}
}
catch (WebException httpex)
{
// Response is null when no HTTP reply arrived, for example on a timeout or a failed connection, so
// HandleHttpErrors receives null in that case. If it does not throw, the bare throw rethrows the
// original WebException with its stack trace intact.
HandleHttpErrors(httpex.Response as HttpWebResponse);
throw;
}
}

/// <summary>
/// Retrieves the brands (marques) with extended information from the API.
/// </summary>
/// <param name="filtreProduit">Optional filter criteria for products.</param>
/// <param name="derniereModification">Optional last modification date.</param>
/// <param name="pager">Optional pagination configuration.</param>
/// <param name="ct">Cancellation token.</param>
/// <param name="apiArgs">Optional API call arguments for controlling request behavior.</param>
/// <returns>A task containing paginated results of brands with extended information.</returns>
public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierMarque.WebConnectMarqueComplete>> CatalogGetMarquesExtAsync(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This forwards to the blocking CatalogGetMarquesExt with the same arguments, so both forms build
// the same request and raise the same exceptions.
return CatalogGetMarquesExt( filtreProduit, derniereModification, pager, ct, apiArgs);
}

/// <summary>
/// Récupère les niveaux du catalogue de premier degré.
/// </summary>
/// <param name="filtreProduit">Filtres optionnels appliqués aux produits.</param>
/// <param name="derniereModification">Date de dernière modification.</param>
/// <param name="pager">Configuration de pagination des résultats.</param>
/// <param name="ct">Token d'annulation.</param>
/// <param name="apiArgs">Arguments optionnels pour l'appel API.</param>
/// <returns>Résultat paginé des niveaux de premier degré.</returns>
public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau> CatalogGetNiveaux1(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This method follows the same request sequence as CatalogGetMarquesExt, against the
// Catalog/Niveaux1 route. Results are deserialized as WebConnectNiveau.
QueryArg[] args = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager } };
string completeURL = GetCompleteURL("Catalog/Niveaux1", args);
if (_AuthRequestInfo != null)
Authenticate(ct);

HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.CreateHttp(completeURL);
httpRequest.Method = "GET";
httpRequest.KeepAlive = true;
httpRequest.Timeout = _DefaultTimeout;
httpRequest.ReadWriteTimeout = httpRequest.Timeout;
httpRequest.ContinueTimeout = 0;
httpRequest.UserAgent = _UserAgent;
httpRequest.Accept = "application/json";
httpRequest.AllowAutoRedirect = false;

if (_CustomCertValidation)
httpRequest.ServerCertificateValidationCallback += CustomCertificateValidation;

if (apiArgs != null)
{
if (apiArgs.Timeout.HasValue)
{
httpRequest.Timeout = apiArgs.Timeout.Value;
httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
}
if (apiArgs.AllowReadStreamBuffering.HasValue)
httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
if (apiArgs.AllowWriteStreamBuffering.HasValue)
httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
}

// The value is captured once so the header name and value belong to the same AuthInfo, after
// Authenticate has run.
AuthInfo ai = _AuthInfo;
if (ai != null && ai.Value != null)
httpRequest.Headers.Add(ai.Header, ai.Value);

try
{
using (HttpWebResponse httpResp = httpRequest.GetResponse() as HttpWebResponse)
{
if (apiArgs != null && apiArgs.XferInfo != null)
FillTransferInfo(apiArgs.XferInfo, httpResp);
return HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>>(httpResp, apiArgs);
}
}
catch (WebException httpex)
{
// A null response means no HTTP reply arrived. The original WebException is rethrown unless
// HandleHttpErrors throws first.
HandleHttpErrors(httpex.Response as HttpWebResponse);
throw;
}
}

/// <summary>
/// Retrieves the first level of the catalog hierarchy (niveau 1) from the API.
/// </summary>
/// <param name="filtreProduit">Optional filter criteria for products.</param>
/// <param name="derniereModification">Optional last modification date.</param>
/// <param name="pager">Optional pagination configuration.</param>
/// <param name="ct">Cancellation token.</param>
/// <param name="apiArgs">Optional API call arguments for controlling request behavior.</param>
/// <returns>A task containing paginated results of first-level catalog levels.</returns>
public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>> CatalogGetNiveaux1Async(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This forwards to the blocking CatalogGetNiveaux1 with the same arguments.
return CatalogGetNiveaux1( filtreProduit, derniereModification, pager, ct, apiArgs);
}

/// <summary>
/// Récupère les niveaux du catalogue de premier degré avec informations étendues.
/// </summary>
/// <param name="filtreProduit">Filtres optionnels appliqués aux produits.</param>
/// <param name="derniereModification">Date de dernière modification.</param>
/// <param name="pager">Configuration de pagination des résultats.</param>
/// <param name="ct">Token d'annulation.</param>
/// <param name="apiArgs">Arguments optionnels pour l'appel API.</param>
/// <returns>Résultat paginé des niveaux de premier degré avec informations complètes.</returns>
public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete> CatalogGetNiveaux1Ext(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This method follows the same request sequence as CatalogGetNiveaux1, against the
// Catalog/Niveaux1Ext route. It returns the fuller WebConnectNiveauComplete shape.
QueryArg[] args = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager } };
string completeURL = GetCompleteURL("Catalog/Niveaux1Ext", args);
if (_AuthRequestInfo != null)
Authenticate(ct);

HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.CreateHttp(completeURL);
httpRequest.Method = "GET";
httpRequest.KeepAlive = true;
httpRequest.Timeout = _DefaultTimeout;
httpRequest.ReadWriteTimeout = httpRequest.Timeout;
httpRequest.ContinueTimeout = 0;
httpRequest.UserAgent = _UserAgent;
httpRequest.Accept = "application/json";
httpRequest.AllowAutoRedirect = false;

if (_CustomCertValidation)
httpRequest.ServerCertificateValidationCallback += CustomCertificateValidation;

if (apiArgs != null)
{
if (apiArgs.Timeout.HasValue)
{
// The per-call timeout replaces both the response timeout and the read/write timeout.
httpRequest.Timeout = apiArgs.Timeout.Value;
httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
}
if (apiArgs.AllowReadStreamBuffering.HasValue)
httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
if (apiArgs.AllowWriteStreamBuffering.HasValue)
httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
}

AuthInfo ai = _AuthInfo;
if (ai != null && ai.Value != null)
httpRequest.Headers.Add(ai.Header, ai.Value);

try
{
using (HttpWebResponse httpResp = httpRequest.GetResponse() as HttpWebResponse)
{
if (apiArgs != null && apiArgs.XferInfo != null)
FillTransferInfo(apiArgs.XferInfo, httpResp);
return HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>>(httpResp, apiArgs);
}
}
catch (WebException httpex)
{
// The original WebException is rethrown unless HandleHttpErrors throws first.
HandleHttpErrors(httpex.Response as HttpWebResponse);
throw;
}
}

/// <summary>
/// Retrieves the first level of the catalog hierarchy (niveau 1) with extended details from the API.
/// </summary>
/// <param name="filtreProduit">Optional filter criteria for products.</param>
/// <param name="derniereModification">Optional last modification date.</param>
/// <param name="pager">Optional pagination configuration.</param>
/// <param name="ct">Cancellation token.</param>
/// <param name="apiArgs">Optional API call arguments for controlling request behavior.</param>
/// <returns>A task containing paginated results of first-level catalog levels with extended information.</returns>
public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>> CatalogGetNiveaux1ExtAsync(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This forwards to the blocking CatalogGetNiveaux1Ext with the same arguments.
return CatalogGetNiveaux1Ext( filtreProduit, derniereModification, pager, ct, apiArgs);
}

/// <summary>
/// Récupère les niveaux du catalogue de deuxième degré.
/// </summary>
/// <param name="filtreProduit">Filtres optionnels appliqués aux produits.</param>
/// <param name="derniereModification">Date de dernière modification.</param>
/// <param name="pager">Configuration de pagination des résultats.</param>
/// <param name="ct">Token d'annulation.</param>
/// <param name="apiArgs">Arguments optionnels pour l'appel API.</param>
/// <returns>Résultat paginé des niveaux de deuxième degré.</returns>
public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau> CatalogGetNiveaux2(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This method uses the same request sequence as the level 1 call, against the Catalog/Niveaux2
// route.
QueryArg[] args = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager } };
string completeURL = GetCompleteURL("Catalog/Niveaux2", args);
if (_AuthRequestInfo != null)
Authenticate(ct);

HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.CreateHttp(completeURL);
httpRequest.Method = "GET";
httpRequest.KeepAlive = true;
httpRequest.Timeout = _DefaultTimeout;
httpRequest.ReadWriteTimeout = httpRequest.Timeout;
httpRequest.ContinueTimeout = 0;
httpRequest.UserAgent = _UserAgent;
httpRequest.Accept = "application/json";
httpRequest.AllowAutoRedirect = false;

if (_CustomCertValidation)
httpRequest.ServerCertificateValidationCallback += CustomCertificateValidation;

if (apiArgs != null)
{
if (apiArgs.Timeout.HasValue)
{
httpRequest.Timeout = apiArgs.Timeout.Value;
httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
}
if (apiArgs.AllowReadStreamBuffering.HasValue)
httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
if (apiArgs.AllowWriteStreamBuffering.HasValue)
httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
}

AuthInfo ai = _AuthInfo;
// A header is added only when a value exists. Otherwise the request is sent without
// authentication.
if (ai != null && ai.Value != null)
httpRequest.Headers.Add(ai.Header, ai.Value);

try
{
using (HttpWebResponse httpResp = httpRequest.GetResponse() as HttpWebResponse)
{
if (apiArgs != null && apiArgs.XferInfo != null)
FillTransferInfo(apiArgs.XferInfo, httpResp);
return HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>>(httpResp, apiArgs);
}
}
catch (WebException httpex)
{
// The original WebException is rethrown unless HandleHttpErrors throws first.
HandleHttpErrors(httpex.Response as HttpWebResponse);
throw;
}
}

/// <summary>
/// Retrieves the second level of the catalog hierarchy (niveau 2) from the API.
/// </summary>
/// <param name="filtreProduit">Optional filter criteria for products.</param>
/// <param name="derniereModification">Optional last modification date.</param>
/// <param name="pager">Optional pagination configuration.</param>
/// <param name="ct">Cancellation token.</param>
/// <param name="apiArgs">Optional API call arguments for controlling request behavior.</param>
/// <returns>A task containing paginated results of second-level catalog levels.</returns>
public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>> CatalogGetNiveaux2Async(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This forwards to the blocking CatalogGetNiveaux2 with the same arguments.
return CatalogGetNiveaux2( filtreProduit, derniereModification, pager, ct, apiArgs);
}

/// <summary>
/// Récupère les niveaux du catalogue de deuxième degré avec informations étendues.
/// </summary>
/// <param name="filtreProduit">Filtres optionnels appliqués aux produits.</param>
/// <param name="derniereModification">Date de dernière modification.</param>
/// <param name="pager">Configuration de pagination des résultats.</param>
/// <param name="ct">Token d'annulation.</param>
/// <param name="apiArgs">Arguments optionnels pour l'appel API.</param>
/// <returns>Résultat paginé des niveaux de deuxième degré avec informations complètes.</returns>
public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete> CatalogGetNiveaux2Ext(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This method uses the same request sequence, against the Catalog/Niveaux2Ext route, and returns
// WebConnectNiveauComplete.
QueryArg[] args = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager } };
string completeURL = GetCompleteURL("Catalog/Niveaux2Ext", args);
if (_AuthRequestInfo != null)
Authenticate(ct);

HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.CreateHttp(completeURL);
httpRequest.Method = "GET";
httpRequest.KeepAlive = true;
httpRequest.Timeout = _DefaultTimeout;
httpRequest.ReadWriteTimeout = httpRequest.Timeout;
httpRequest.ContinueTimeout = 0;
httpRequest.UserAgent = _UserAgent;
httpRequest.Accept = "application/json";
httpRequest.AllowAutoRedirect = false;

if (_CustomCertValidation)
httpRequest.ServerCertificateValidationCallback += CustomCertificateValidation;

if (apiArgs != null)
{
if (apiArgs.Timeout.HasValue)
{
httpRequest.Timeout = apiArgs.Timeout.Value;
httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
}
if (apiArgs.AllowReadStreamBuffering.HasValue)
httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
if (apiArgs.AllowWriteStreamBuffering.HasValue)
httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
}

AuthInfo ai = _AuthInfo;
if (ai != null && ai.Value != null)
httpRequest.Headers.Add(ai.Header, ai.Value);

try
{
// Transfer info is captured before the body is read, and both steps happen while the response is
// still open.
using (HttpWebResponse httpResp = httpRequest.GetResponse() as HttpWebResponse)
{
if (apiArgs != null && apiArgs.XferInfo != null)
FillTransferInfo(apiArgs.XferInfo, httpResp);
return HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>>(httpResp, apiArgs);
}
}
catch (WebException httpex)
{
HandleHttpErrors(httpex.Response as HttpWebResponse);
throw;
}
}

/// <summary>
/// Retrieves the second level of the catalog hierarchy (niveau 2) with extended details from the API.
/// </summary>
/// <param name="filtreProduit">Optional filter criteria for products.</param>
/// <param name="derniereModification">Optional last modification date.</param>
/// <param name="pager">Optional pagination configuration.</param>
/// <param name="ct">Cancellation token.</param>
/// <param name="apiArgs">Optional API call arguments for controlling request behavior.</param>
/// <returns>A task containing paginated results of second-level catalog levels with extended information.</returns>
public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>> CatalogGetNiveaux2ExtAsync(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This forwards to the blocking CatalogGetNiveaux2Ext with the same arguments.
return CatalogGetNiveaux2Ext( filtreProduit, derniereModification, pager, ct, apiArgs);
}

/// <summary>
/// Récupère les niveaux du catalogue de troisième degré.
/// </summary>
/// <param name="filtreProduit">Filtres optionnels appliqués aux produits.</param>
/// <param name="derniereModification">Date de dernière modification.</param>
/// <param name="pager">Configuration de pagination des résultats.</param>
/// <param name="ct">Token d'annulation.</param>
/// <param name="apiArgs">Arguments optionnels pour l'appel API.</param>
/// <returns>Résultat paginé des niveaux de troisième degré.</returns>
public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau> CatalogGetNiveaux3(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This method uses the same request sequence, against the Catalog/Niveaux3 route.
QueryArg[] args = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager } };
string completeURL = GetCompleteURL("Catalog/Niveaux3", args);
if (_AuthRequestInfo != null)
Authenticate(ct);

HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.CreateHttp(completeURL);
httpRequest.Method = "GET";
httpRequest.KeepAlive = true;
httpRequest.Timeout = _DefaultTimeout;
httpRequest.ReadWriteTimeout = httpRequest.Timeout;
httpRequest.ContinueTimeout = 0;
httpRequest.UserAgent = _UserAgent;
httpRequest.Accept = "application/json";
// A redirect is returned as a response and is not followed.
httpRequest.AllowAutoRedirect = false;

if (_CustomCertValidation)
httpRequest.ServerCertificateValidationCallback += CustomCertificateValidation;

if (apiArgs != null)
{
if (apiArgs.Timeout.HasValue)
{
httpRequest.Timeout = apiArgs.Timeout.Value;
httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
}
if (apiArgs.AllowReadStreamBuffering.HasValue)
httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
if (apiArgs.AllowWriteStreamBuffering.HasValue)
httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
}

AuthInfo ai = _AuthInfo;
if (ai != null && ai.Value != null)
httpRequest.Headers.Add(ai.Header, ai.Value);

try
{
using (HttpWebResponse httpResp = httpRequest.GetResponse() as HttpWebResponse)
{
if (apiArgs != null && apiArgs.XferInfo != null)
FillTransferInfo(apiArgs.XferInfo, httpResp);
return HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>>(httpResp, apiArgs);
}
}
catch (WebException httpex)
{
// The original WebException is rethrown unless HandleHttpErrors throws first.
HandleHttpErrors(httpex.Response as HttpWebResponse);
throw;
}
}

/// <summary>
/// Retrieves the third level of the catalog hierarchy (niveau 3) from the API.
/// </summary>
/// <param name="filtreProduit">Optional filter criteria for products.</param>
/// <param name="derniereModification">Optional last modification date.</param>
/// <param name="pager">Optional pagination configuration.</param>
/// <param name="ct">Cancellation token.</param>
/// <param name="apiArgs">Optional API call arguments for controlling request behavior.</param>
/// <returns>A task containing paginated results of third-level catalog levels.</returns>
public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveau>> CatalogGetNiveaux3Async(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This forwards to the blocking CatalogGetNiveaux3 with the same arguments.
return CatalogGetNiveaux3( filtreProduit, derniereModification, pager, ct, apiArgs);
}

/// <summary>
/// Récupère les niveaux du catalogue de troisième degré avec informations étendues.
/// </summary>
/// <param name="filtreProduit">Filtres optionnels appliqués aux produits.</param>
/// <param name="derniereModification">Date de dernière modification.</param>
/// <param name="pager">Configuration de pagination des résultats.</param>
/// <param name="ct">Token d'annulation.</param>
/// <param name="apiArgs">Arguments optionnels pour l'appel API.</param>
/// <returns>Résultat paginé des niveaux de troisième degré avec informations complètes.</returns>
public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete> CatalogGetNiveaux3Ext(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This method uses the same request sequence, against the Catalog/Niveaux3Ext route, and returns
// WebConnectNiveauComplete.
QueryArg[] args = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager } };
string completeURL = GetCompleteURL("Catalog/Niveaux3Ext", args);
if (_AuthRequestInfo != null)
Authenticate(ct);

HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.CreateHttp(completeURL);
httpRequest.Method = "GET";
httpRequest.KeepAlive = true;
httpRequest.Timeout = _DefaultTimeout;
httpRequest.ReadWriteTimeout = httpRequest.Timeout;
httpRequest.ContinueTimeout = 0;
httpRequest.UserAgent = _UserAgent;
httpRequest.Accept = "application/json";
httpRequest.AllowAutoRedirect = false;

if (_CustomCertValidation)
httpRequest.ServerCertificateValidationCallback += CustomCertificateValidation;

if (apiArgs != null)
{
if (apiArgs.Timeout.HasValue)
{
httpRequest.Timeout = apiArgs.Timeout.Value;
httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
}
if (apiArgs.AllowReadStreamBuffering.HasValue)
httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
if (apiArgs.AllowWriteStreamBuffering.HasValue)
httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
}

AuthInfo ai = _AuthInfo;
if (ai != null && ai.Value != null)
httpRequest.Headers.Add(ai.Header, ai.Value);

try
{
using (HttpWebResponse httpResp = httpRequest.GetResponse() as HttpWebResponse)
{
if (apiArgs != null && apiArgs.XferInfo != null)
FillTransferInfo(apiArgs.XferInfo, httpResp);
return HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>>(httpResp, apiArgs);
}
}
catch (WebException httpex)
{
// The original WebException is rethrown unless HandleHttpErrors throws first.
HandleHttpErrors(httpex.Response as HttpWebResponse);
throw;
}
}

/// <summary>
/// Retrieves the third level of the catalog hierarchy (niveau 3) with extended details from the API.
/// </summary>
/// <param name="filtreProduit">Optional filter criteria for products.</param>
/// <param name="derniereModification">Optional last modification date.</param>
/// <param name="pager">Optional pagination configuration.</param>
/// <param name="ct">Cancellation token.</param>
/// <param name="apiArgs">Optional API call arguments for controlling request behavior.</param>
/// <returns>A task containing paginated results of third-level catalog levels with extended information.</returns>
public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau.WebConnectNiveauComplete>> CatalogGetNiveaux3ExtAsync(FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
{
// This forwards to the blocking CatalogGetNiveaux3Ext with the same arguments.
return CatalogGetNiveaux3Ext( filtreProduit, derniereModification, pager, ct, apiArgs);
}
#endregion
}
}
