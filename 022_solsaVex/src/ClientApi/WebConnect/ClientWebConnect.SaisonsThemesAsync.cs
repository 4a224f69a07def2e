/*
 * Sends a GET to one of four catalogue paths (seasons, sizes, themes and complete themes) with the
 * same three query arguments, and returns the JSON reply as a paged result of a different item
 * type for each path. Every method runs the same steps in the same order: build the URL,
 * authenticate when authentication is configured, set up an HttpWebRequest from the client
 * defaults and then the per-call overrides, attach the current authentication header, send, and
 * hand the response to the shared typed response handler. The methods share the partial class's
 * fields for timeout, user agent, certificate validation and authentication state. They rely on
 * the class's helpers for URL building, authentication, transfer details, and response and error
 * handling.
 */
namespace solsaVex.ClientApi.WebConnect
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Runtime.ExceptionServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using System.Threading.Tasks;
    using RepClient.Api;
    using TemplateObjet.SQL;
    using ralrifen_GestionStock.ClientApi.WebConnect;
    using ApiCatalog;
    using ApiCatalog.Model;
    using static ralrifen_GestionStock.Metier.BaseSetup.MetierSaison;
    using static ralrifen_GestionStock.Metier.BaseSetup.MetierTaille;
    using static ralrifen_GestionStock.Metier.BaseSetup.MetierTheme;
    using WebServiceCore.SQL;

    public partial class ClientWebConnect : RepClient.Api.IApiClient, IDisposable
    {
        /// <summary>
        /// Fetches seasons matching filtreProduit, optionally limited by derniereModification, one
        /// page at a time as set by pager. ct reaches only the authentication step, not the HTTP
        /// request itself. A null apiArgs means the client defaults apply and no transfer details
        /// are collected.
        /// </summary>
        public async  System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierSaison.WebConnectSaison>> GetSaisons( global::ApiCatalog.Model.FiltreProduit filtreProduit , System.Nullable<System.DateTime> derniereModification , WebServiceCore.SQL.PagerConfig pager, System.Threading.CancellationToken ct , TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            // The three values go in as named query arguments. GetCompleteURL decides how each
            // one, including a null derniereModification, is written into the URL.
            var ___url = GetCompleteURL( @"Catalog/Saisons" 
                , new QueryArg { Name = "filtreProduit", Value = filtreProduit } , new QueryArg { Name = "derniereModification", Value = derniereModification } , new QueryArg { Name = "pager", Value = pager }  );
            // processing authentication info
            if ( this._AuthRequestInfo !=null ){
                // This call is awaited before _AuthInfo is read further down, so any value it
                // stores there is already in place for this request.
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = System.Net.WebRequest.CreateHttp(___url);
            request.Method = @"GET";
            request.KeepAlive = true;
            // -1 to force NO timeout
            request.Timeout = this._DefaultTimeout;
            // Both limits are in milliseconds. ReadWriteTimeout follows Timeout so that getting
            // the response and each body read share one limit: a default of 30000 gives 30 seconds
            // to each, and -1 disables both.
            request.ReadWriteTimeout = request.Timeout;
            /// -1 to force no timeout between GetRequestStream and GetResponse
            request.ContinueTimeout = 0;
            request.UserAgent = this._UserAgent;
            request.Accept = @"application/json";
            // A redirect answer from the server is not turned into a second request to another
            // location.
            request.AllowAutoRedirect = false;
            if ( this._CustomCertValidation ){
                // The server certificate is checked by CustomCertificateValidation only when
                // _CustomCertValidation is set; otherwise the platform's default check applies.
                request.ServerCertificateValidationCallback =  this.CustomCertificateValidation;
            }
            // manage additional args
            if ( apiArgs !=null ){
                // handle custom timeout
                if ( apiArgs.Timeout.HasValue ) {
                    // A per-call timeout replaces the default for both limits. For example, a
                    // default of 100000 with apiArgs.Timeout of 5000 leaves both at 5000 ms.
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                // Buffering options the caller leaves unset keep the request's own defaults.
                if ( apiArgs.AllowReadStreamBuffering.HasValue ) {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if ( apiArgs.AllowWriteStreamBuffering.HasValue ) {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            // add authentication headers
            var auth = this._AuthInfo;
            // The field is copied to a local first, so the header name and value come from the
            // same object. When either the object or its value is null, the request goes out with
            // no authentication header.
            if ( auth !=null && auth.Value !=null ){
                request.Headers.Add ( auth.Header, auth.Value );
            }
            try {
                // For an error status such as 404 or 500, GetResponseAsync throws WebException
                // with the server's reply in ex.Response. Only non-error replies reach the code
                // below.
                var response = await request.GetResponseAsync() .ConfigureAwait(false) as System.Net.HttpWebResponse;
                try {
                    if ( apiArgs !=null && apiArgs.XferInfo !=null ){
                        // Transfer details are taken from the response before the body is handed
                        // to the typed handler. This happens only when the caller passed an
                        // XferInfo object to receive them.
                        this.FillTransferInfo ( apiArgs.XferInfo, response );
                    }
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierSaison.WebConnectSaison>>(response, apiArgs).ConfigureAwait(false);
                } finally {
                    // The response is disposed only after HandleHttpResponseAsync has completed,
                    // so that method must finish reading the body before it returns. Disposing
                    // also frees the kept-alive connection for reuse.
                    if ( response !=null ) {
                        ((IDisposable)response).Dispose();
                    }
                }
            } catch ( WebException ex ) {
                // ex.Response is null when no HTTP reply arrived, as with a DNS or connection
                // failure, so HandleHttpErrorsAsync receives null in that case. It gets the first
                // chance to react to the error.
                await HandleHttpErrorsAsync ( ex.Response as System.Net.HttpWebResponse ).ConfigureAwait(false);
                // If HandleHttpErrorsAsync returns without throwing, the original WebException is
                // rethrown with its stack trace kept, so callers still see the failure.
                ExceptionDispatchInfo.Capture ( ex as Exception).Throw();
                // Throw never returns; this line only satisfies the compiler's rule that every
                // path yields a value.
                return default ;
            }
        }

        /// <summary>
        /// Runs the same request sequence as GetSaisons against Catalog/Tailles and returns sizes.
        /// The query arguments, defaults, overrides and error path behave identically.
        /// </summary>
        public async  System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierTaille.WebConnectTaille>> GetTailles( global::ApiCatalog.Model.FiltreProduit filtreProduit , System.Nullable<System.DateTime> derniereModification , WebServiceCore.SQL.PagerConfig pager, System.Threading.CancellationToken ct , TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            var ___url = GetCompleteURL( @"Catalog/Tailles" 
                , new QueryArg { Name = "filtreProduit", Value = filtreProduit } , new QueryArg { Name = "derniereModification", Value = derniereModification } , new QueryArg { Name = "pager", Value = pager }  );
            // processing authentication info
            if ( this._AuthRequestInfo !=null ){
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = System.Net.WebRequest.CreateHttp(___url);
            request.Method = @"GET";
            request.KeepAlive = true;
            // -1 to force NO timeout
            request.Timeout = this._DefaultTimeout;
            // With _DefaultTimeout at -1, both the response wait and body reads are unlimited
            // unless apiArgs.Timeout sets a value.
            request.ReadWriteTimeout = request.Timeout;
            /// -1 to force no timeout between GetRequestStream and GetResponse
            request.ContinueTimeout = 0;
            request.UserAgent = this._UserAgent;
            request.Accept = @"application/json";
            request.AllowAutoRedirect = false;
            if ( this._CustomCertValidation ){
                request.ServerCertificateValidationCallback =  this.CustomCertificateValidation;
            }
            // manage additional args
            if ( apiArgs !=null ){
                // handle custom timeout
                if ( apiArgs.Timeout.HasValue ) {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if ( apiArgs.AllowReadStreamBuffering.HasValue ) {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if ( apiArgs.AllowWriteStreamBuffering.HasValue ) {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            // add authentication headers
            var auth = this._AuthInfo;
            if ( auth !=null && auth.Value !=null ){
                request.Headers.Add ( auth.Header, auth.Value );
            }
            try {
                // The cast yields null only if the reply is not an HttpWebResponse. The finally
                // block below checks for that before disposing.
                var response = await request.GetResponseAsync() .ConfigureAwait(false) as System.Net.HttpWebResponse;
                try {
                    if ( apiArgs !=null && apiArgs.XferInfo !=null ){
                        this.FillTransferInfo ( apiArgs.XferInfo, response );
                    }
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierTaille.WebConnectTaille>>(response, apiArgs).ConfigureAwait(false);
                } finally {
                    // The response is disposed even when the handler or FillTransferInfo throws,
                    // so a failed parse does not hold the connection open.
                    if ( response !=null ) {
                        ((IDisposable)response).Dispose();
                    }
                }
            } catch ( WebException ex ) {
                await HandleHttpErrorsAsync ( ex.Response as System.Net.HttpWebResponse ).ConfigureAwait(false);
                // Capture and Throw keep the stack trace from the failed network call rather than
                // starting a new one here.
                ExceptionDispatchInfo.Capture ( ex as Exception).Throw();
                return default ;
            }
        }

        /// <summary>
        /// Runs the same sequence against Catalog/Themes and returns themes of type
        /// WebConnectTheme. Get_1 below differs from it only in its path and item type.
        /// </summary>
        public async  System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierTheme.WebConnectTheme>> Get( global::ApiCatalog.Model.FiltreProduit filtreProduit , System.Nullable<System.DateTime> derniereModification , WebServiceCore.SQL.PagerConfig pager, System.Threading.CancellationToken ct , TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            var ___url = GetCompleteURL( @"Catalog/Themes" 
                , new QueryArg { Name = "filtreProduit", Value = filtreProduit } , new QueryArg { Name = "derniereModification", Value = derniereModification } , new QueryArg { Name = "pager", Value = pager }  );
            // processing authentication info
            if ( this._AuthRequestInfo !=null ){
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = System.Net.WebRequest.CreateHttp(___url);
            request.Method = @"GET";
            request.KeepAlive = true;
            // -1 to force NO timeout
            request.Timeout = this._DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            /// -1 to force no timeout between GetRequestStream and GetResponse
            request.ContinueTimeout = 0;
            request.UserAgent = this._UserAgent;
            request.Accept = @"application/json";
            request.AllowAutoRedirect = false;
            if ( this._CustomCertValidation ){
                request.ServerCertificateValidationCallback =  this.CustomCertificateValidation;
            }
            // manage additional args
            if ( apiArgs !=null ){
                // handle custom timeout
                if ( apiArgs.Timeout.HasValue ) {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if ( apiArgs.AllowReadStreamBuffering.HasValue ) {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if ( apiArgs.AllowWriteStreamBuffering.HasValue ) {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            // add authentication headers
            var auth = this._AuthInfo;
            if ( auth !=null && auth.Value !=null ){
                request.Headers.Add ( auth.Header, auth.Value );
            }
            try {
                // The await resumes without the caller's synchronization context, as in every
                // await of these methods, so the code after it must not rely on running on a UI
                // thread.
                var response = await request.GetResponseAsync() .ConfigureAwait(false) as System.Net.HttpWebResponse;
                try {
                    if ( apiArgs !=null && apiArgs.XferInfo !=null ){
                        this.FillTransferInfo ( apiArgs.XferInfo, response );
                    }
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierTheme.WebConnectTheme>>(response, apiArgs).ConfigureAwait(false);
                } finally {
                    if ( response !=null ) {
                        ((IDisposable)response).Dispose();
                    }
                }
            } catch ( WebException ex ) {
                // The WebException is rethrown only if HandleHttpErrorsAsync returns normally; an
                // exception it throws itself propagates instead.
                await HandleHttpErrorsAsync ( ex.Response as System.Net.HttpWebResponse ).ConfigureAwait(false);
                ExceptionDispatchInfo.Capture ( ex as Exception).Throw();
                return default ;
            }
        }

        /// <summary>
        /// Reads Catalog/ThemesComplete and returns WebConnectThemeComplete items. Filtering,
        /// paging, authentication and error handling are the same as in the three methods above.
        /// </summary>
        public async  System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierTheme.WebConnectThemeComplete>> Get_1( global::ApiCatalog.Model.FiltreProduit filtreProduit , System.Nullable<System.DateTime> derniereModification , WebServiceCore.SQL.PagerConfig pager, System.Threading.CancellationToken ct , TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            var ___url = GetCompleteURL( @"Catalog/ThemesComplete" 
                , new QueryArg { Name = "filtreProduit", Value = filtreProduit } , new QueryArg { Name = "derniereModification", Value = derniereModification } , new QueryArg { Name = "pager", Value = pager }  );
            // processing authentication info
            if ( this._AuthRequestInfo !=null ){
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = System.Net.WebRequest.CreateHttp(___url);
            request.Method = @"GET";
            request.KeepAlive = true;
            // -1 to force NO timeout
            request.Timeout = this._DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            /// -1 to force no timeout between GetRequestStream and GetResponse
            request.ContinueTimeout = 0;
            request.UserAgent = this._UserAgent;
            request.Accept = @"application/json";
            request.AllowAutoRedirect = false;
            if ( this._CustomCertValidation ){
                request.ServerCertificateValidationCallback =  this.CustomCertificateValidation;
            }
            // manage additional args
            if ( apiArgs !=null ){
                // handle custom timeout
                if ( apiArgs.Timeout.HasValue ) {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if ( apiArgs.AllowReadStreamBuffering.HasValue ) {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if ( apiArgs.AllowWriteStreamBuffering.HasValue ) {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            // add authentication headers
            var auth = this._AuthInfo;
            if ( auth !=null && auth.Value !=null ){
                request.Headers.Add ( auth.Header, auth.Value );
            }
            try {
                // The timeouts set above are in force from here: with a limit of 5000 ms, a server
                // that has not answered within five seconds ends in a WebException handled by the
                // catch below.
                var response = await request.GetResponseAsync() .ConfigureAwait(false) as System.Net.HttpWebResponse;
                try {
                    if ( apiArgs !=null && apiArgs.XferInfo !=null ){
                        this.FillTransferInfo ( apiArgs.XferInfo, response );
                    }
                    // The item type given here is the only thing, besides the path, that tells
                    // these four calls apart at the point of reading the reply.
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierTheme.WebConnectThemeComplete>>(response, apiArgs).ConfigureAwait(false);
                } finally {
                    if ( response !=null ) {
                        ((IDisposable)response).Dispose();
                    }
                }
            } catch ( WebException ex ) {
                // A null reply from a connection failure and an error reply from the server both
                // take this path before the original exception is rethrown.
                await HandleHttpErrorsAsync ( ex.Response as System.Net.HttpWebResponse ).ConfigureAwait(false);
                ExceptionDispatchInfo.Capture ( ex as Exception).Throw();
                return default ;
            }
        }

    }
}
