#pragma warning disable CS1591

namespace solsaVex.ClientApi.Meta
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web;

    using Newtonsoft.Json;
    using JsonWriter = Newtonsoft.Json.JsonWriter;

    using RepClient.Api;
    using TemplateObjet.API;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Runtime.CompilerServices;
    using System.Threading;
    public partial class ClientMeta : IApiClient, IDisposable
    {

        /// <summary>
        /// Holds one query parameter as a name and an untyped value, so a method can list
        /// parameters of mixed types (EtatServeur, DateTime?, long?, int, string) in a single array
        /// for GetCompleteURL. GetValueString is the conversion from that value to query text.
        /// </summary>
        protected class QueryArg
        {
            /// <summary>
            /// Written exactly as the methods below supply it, with the same spelling as the C#
            /// parameter it came from, for example "Limit" or "DateModif".
            /// </summary>
            public string Name;
            /// <summary>
            /// Boxed value: a nullable argument with no value is stored as null, and one with a
            /// value is boxed as its underlying type, so a DateTime? arrives here either as a
            /// DateTime or as null and a long? as a long or null.
            /// </summary>
            public object Value;
            /// <summary>
            /// Picks a conversion by testing cases in a fixed order: null, string, DateTime, any
            /// non-primitive, then primitives. The order matters because DateTime is not a CLR
            /// primitive and would otherwise fall into the JSON branch. The serializer is only
            /// touched in that branch, so the other cases never need it.
            /// </summary>
            public string GetValueString(JsonSerializer serializer)
            {
                // Null, which is what an unset nullable argument such as DateModif becomes, is
                // turned into an empty string instead of the text "null".
                if (this.Value == null)
                    return "";
                // Strings come back unchanged; no URL escaping is applied in this method.
                if (this.Value is string)
                    return this.Value as string;
                // A fixed pattern with the invariant format info keeps the result independent of
                // the machine's culture: a four-digit year, month and day joined by dashes, a
                // literal T, 24-hour time with three millisecond digits, then a signed
                // hours-and-minutes offset such as +01:00.
                if (this.Value is DateTime)
                    return ((DateTime)this.Value).ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                // Anything that is not a CLR primitive goes through JSON, which covers enums,
                // decimal, Guid, TimeSpan and any class or struct. The text depends on the
                // serializer's settings: by default Newtonsoft writes an enum as its number, a
                // decimal 2.5 as 2.5, and values it writes as JSON strings, such as a Guid, keep
                // their surrounding quote characters.
                if (!this.Value.GetType().IsPrimitive)
                {
                    // The writer feeds the builder, and the builder is read after the using block
                    // has disposed the writer, which does not clear its text.
                    StringBuilder builder = new StringBuilder();
                    using (StringWriter __w = new StringWriter(builder))
                        serializer.Serialize(__w, this.Value);
                    return builder.ToString();
                }
                // The remaining primitives (int, long, double, bool, char and the like) use the
                // invariant culture, so Limit = 10 gives "10", a double 1.5 gives "1.5" even where
                // the local decimal separator is a comma, and true gives "True".
                return Convert.ToString(this.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Blocking GET of Referencier/Modeles returning a list of Modele. All four arguments,
        /// EtatServeur included, go into the query string; DateModif and NoCritmod default to null
        /// and Limit to 10, so a call that passes only EtatServeur still sends Limit as 10. The
        /// thread waits until a response arrives or the timeout expires, and ct is handed only to
        /// Authenticate.
        /// </summary>
        public List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele> ReferencierGetModeles(norroZo.MetaCentral.EtatServeur EtatServeur, DateTime? DateModif = null, System.Int64? NoCritmod = null, int Limit = 10, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            // Null values stay in the array rather than being filtered out here, so whether an
            // unset DateModif or NoCritmod shows up in the URL is decided by GetCompleteURL.
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "EtatServeur", Value = EtatServeur },
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif },
                new ClientMeta.QueryArg() { Name = "NoCritmod", Value = NoCritmod },
                new ClientMeta.QueryArg() { Name = "Limit", Value = Limit }
            };
            // Joins the relative path and the query arguments into the full address; the PUT
            // methods below use the same path and differ in method, body and parameter set.
            var __path = this.GetCompleteURL("Referencier/Modeles", __queryargs);
            // Authentication is only attempted when request information for it has been
            // configured, and it runs before _AuthInfo is read further down, so whatever that
            // field holds after this call is what the request carries.
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            // CreateHttp rejects a string that is not a valid absolute http or https URI; this
            // happens outside the try, so such an exception reaches the caller without passing
            // through HandleHttpErrors.
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            // Keep-alive lets consecutive calls to the same host reuse one connection instead of
            // opening a new one each time.
            __request.KeepAlive = true;
            // HttpWebRequest timeouts are in milliseconds; Timeout bounds the wait for the
            // response and ReadWriteTimeout is set equal so reading the body is bounded by the
            // same figure. A value of 30000 would give 30 seconds for each.
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            // A zero ContinueTimeout means the request does not wait for a 100-Continue reply
            // before sending a body; for a GET there is no body to hold back.
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            // Redirects are not followed: a 3xx status comes back as an ordinary response and goes
            // to HandleHttpResponse rather than being chased to a new location.
            __request.AllowAutoRedirect = false;
            // With custom validation switched on, the instance's CustomCertificateValidation
            // decides for this request whether the server's TLS certificate is accepted, in place
            // of the default validation.
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            // Per-call overrides: each setting is applied only when the caller supplied it, so a
            // null apiArgs, or a null property on it, leaves the defaults set above in place.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    // An override replaces both limits together, keeping the read/write timeout
                    // equal to the response timeout just as the default does.
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // The field is read once into a local so the null check and the header write below see
            // the same object even if the field is replaced meanwhile.
            var _AuthInfo = this._AuthInfo;
            // A header is added only when there is a value; an auth object with a null Value sends
            // nothing. Headers.Add throws on a null or empty header name and on names the request
            // exposes as properties, such as Accept.
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            // Only the response stage sits in the try, so errors raised while building the request
            // propagate untouched.
            try
            {
                // For status codes of 400 and above GetResponse throws WebException instead of
                // returning, so this block sees successes and non-error statuses only; disposing
                // the response releases its connection.
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    // Transfer details are filled from the response before the body is read, and
                    // only when the caller passed an object to receive them.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // HandleHttpResponse reads and converts the body while the response is still
                    // open; returning from inside the using still disposes it afterwards.
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                // A timeout or a connection failure produces a WebException with no response, so
                // the argument can be null here. The handler may throw its own exception; if it
                // returns, the bare throw rethrows the original WebException with its stack trace
                // intact.
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Task-based counterpart of ReferencierGetModeles with the same query, headers and
        /// overrides. Only the network wait and the error handler are awaited; Authenticate,
        /// FillTransferInfo and HandleHttpResponse are called synchronously.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>> ReferencierGetModelesAsync(norroZo.MetaCentral.EtatServeur EtatServeur, DateTime? DateModif = null, System.Int64? NoCritmod = null, int Limit = 10, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "EtatServeur", Value = EtatServeur },
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif },
                new ClientMeta.QueryArg() { Name = "NoCritmod", Value = NoCritmod },
                new ClientMeta.QueryArg() { Name = "Limit", Value = Limit }
            };
            // Path and parameter set match the blocking form exactly, so a change to one should be
            // mirrored in the other.
            var __path = this.GetCompleteURL("Referencier/Modeles", __queryargs);
            // This is the blocking Authenticate, so the calling thread waits here before the
            // asynchronous part of the method begins.
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                // ConfigureAwait(false) lets everything after this await, HandleHttpResponse
                // included, run on a thread-pool thread instead of the caller's context.
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                // The error response is pulled out once and given to both handlers in turn, the
                // asynchronous one first; the WebException is rethrown only when neither of them
                // throws, and the response may be null when no HTTP reply was received.
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Blocking PUT to the same Referencier/Modeles path as the GET, but EtatServeur travels as
        /// the request body through SendRequestBody while DateModif, NoCritmod and Limit stay in
        /// the query string; the reply is read as a list of Modele just like the GET.
        /// </summary>
        public List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele> ReferencierPutModeles(norroZo.MetaCentral.EtatServeur EtatServeur, DateTime? DateModif = null, System.Int64? NoCritmod = null, int Limit = 10, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            // EtatServeur is left out of the query because it is sent as the body further down.
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif },
                new ClientMeta.QueryArg() { Name = "NoCritmod", Value = NoCritmod },
                new ClientMeta.QueryArg() { Name = "Limit", Value = Limit }
            };
            var __path = this.GetCompleteURL("Referencier/Modeles", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            // The method must be set before the body goes out; HttpWebRequest refuses changes to
            // method and headers once the request has started.
            __request.Method = "PUT";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            // Switching off Expect: 100-continue sends the body immediately instead of waiting for
            // a server go-ahead. ServicePoint is shared by requests to the same scheme, host and
            // port, so the setting carries over to later requests there as well.
            __request.ServicePoint.Expect100Continue = false;
            // All request settings are complete before the body is handed to SendRequestBody,
            // since they cannot change once the request has started. The call sits outside the
            // try, so an exception while sending reaches the caller without going through
            // HandleHttpErrors.
            this.SendRequestBody(__request, EtatServeur);
            try
            {
                // The response is requested only after the body has been sent; status and error
                // handling from here on match the GET.
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Task-based form of ReferencierPutModeles: the body goes out through SendRequestBodyAsync
        /// and is awaited before the response is requested, keeping the write-then-read order of
        /// the blocking form.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>> ReferencierPutModelesAsync(norroZo.MetaCentral.EtatServeur EtatServeur, DateTime? DateModif = null, System.Int64? NoCritmod = null, int Limit = 10, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif },
                new ClientMeta.QueryArg() { Name = "NoCritmod", Value = NoCritmod },
                new ClientMeta.QueryArg() { Name = "Limit", Value = Limit }
            };
            var __path = this.GetCompleteURL("Referencier/Modeles", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "PUT";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            __request.ServicePoint.Expect100Continue = false;
            // The await finishes the body write before GetResponseAsync is called, matching the
            // sequence used by the blocking PUT.
            await this.SendRequestBodyAsync(__request, EtatServeur).ConfigureAwait(false);
            try
            {
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                // Same two-step error handling as the async GET: HandleHttpErrorsAsync, then
                // HandleHttpErrors, then the original exception.
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Blocking GET of Structure/Classifications returning a list of Classification, filtered
        /// only by the optional DateModif. With DateModif left null the QueryArg value is null, and
        /// what that does to the URL is decided by GetCompleteURL.
        /// </summary>
        public List<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.Classification> StructureGetClassifications(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            // Each Structure endpoint differs from its neighbours only in this relative path and
            // in the element type passed to HandleHttpResponse.
            var __path = this.GetCompleteURL("Structure/Classifications", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                // Error statuses never reach this block; they arrive in the catch below as a
                // WebException.
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.Classification>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                // The handler receives null when the failure had no HTTP response, such as a DNS
                // failure or a timeout.
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Async form of StructureGetClassifications; apart from the awaited calls and the added
        /// async error handler, the request is built identically.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.Classification>> StructureGetClassificationsAsync(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            var __path = this.GetCompleteURL("Structure/Classifications", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                // Awaited without the caller's context; the list is produced by HandleHttpResponse
                // on whichever thread resumes here.
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.Classification>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                // Both error handlers see the same response object, which may be null.
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Blocking GET of Structure/Collections returning a list of Collection, with DateModif as
        /// the only filter.
        /// </summary>
        public List<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.Collection> StructureGetCollections(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            // Same query shape as Classifications: a single DateModif argument under its own
            // relative path.
            var __path = this.GetCompleteURL("Structure/Collections", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // The generic argument fixes what HandleHttpResponse produces; it has to match
                    // the shape the endpoint returns.
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.Collection>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Async form of StructureGetCollections with the same path, query and overrides.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.Collection>> StructureGetCollectionsAsync(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            var __path = this.GetCompleteURL("Structure/Collections", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                // Keep-alive and the per-call overrides apply here just as in the blocking form.
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.Collection>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Blocking GET of Structure/Diffusions returning a list of Diffusion, filtered only by the
        /// optional DateModif.
        /// </summary>
        public List<ralrifen_GestionStock.Metier.MetierCliDiffusion.Diffusion> StructureGetDiffusions(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            // Relative path joined to the instance's base address by GetCompleteURL together with
            // the DateModif argument.
            var __path = this.GetCompleteURL("Structure/Diffusions", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // Transfer details, when requested, are already recorded by this point, before
                    // the body is converted.
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.MetierCliDiffusion.Diffusion>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Async form of StructureGetDiffusions; authentication still runs synchronously before the
        /// first await.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.MetierCliDiffusion.Diffusion>> StructureGetDiffusionsAsync(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            var __path = this.GetCompleteURL("Structure/Diffusions", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // Result conversion is synchronous even in this method; only the network wait
                    // above is awaited.
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.MetierCliDiffusion.Diffusion>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Blocking GET of Structure/EtatServeur keyed by a LicenceID string. Unlike the list
        /// endpoints it returns a single EtatServeur, the type that both Referencier methods take
        /// as input, so its result can be passed straight to them.
        /// </summary>
        public norroZo.MetaCentral.EtatServeur StructureGetEtatServeur(string LicenceID, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            // The licence string is stored as is; GetValueString hands strings back unchanged and
            // turns null into an empty string.
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "LicenceID", Value = LicenceID }
            };
            // The only Structure endpoint here whose query carries a string rather than a date.
            var __path = this.GetCompleteURL("Structure/EtatServeur", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // The reply is converted into one EtatServeur object rather than a list.
                    return this.HandleHttpResponse<norroZo.MetaCentral.EtatServeur>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Async form of StructureGetEtatServeur with the same LicenceID query and single-object
        /// result.
        /// </summary>
        public async Task<norroZo.MetaCentral.EtatServeur> StructureGetEtatServeurAsync(string LicenceID, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "LicenceID", Value = LicenceID }
            };
            var __path = this.GetCompleteURL("Structure/EtatServeur", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // The same single-object conversion as the blocking form, performed on the
                    // thread that resumes after the await.
                    return this.HandleHttpResponse<norroZo.MetaCentral.EtatServeur>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Blocking GET of Structure/Fournisseurs returning a list of Fournisseur, filtered only by
        /// the optional DateModif.
        /// </summary>
        public List<ralrifen_GestionStock.Metier.BaseSetup.MetierFournisseur.Fournisseur> StructureGetFournisseurs(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            // Same single-argument query as the other Structure list endpoints, under its own
            // path.
            var __path = this.GetCompleteURL("Structure/Fournisseurs", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // Each element of the returned list is a Fournisseur as produced by
                    // HandleHttpResponse.
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierFournisseur.Fournisseur>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Async form of StructureGetFournisseurs; the request and error handling match the other
        /// async GETs.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.BaseSetup.MetierFournisseur.Fournisseur>> StructureGetFournisseursAsync(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            var __path = this.GetCompleteURL("Structure/Fournisseurs", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierFournisseur.Fournisseur>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Blocking GET of Structure/Grilles returning a list of GrilleTaille; the path name and
        /// the element type differ, so both must be kept in step when either changes.
        /// </summary>
        public List<ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.GrilleTaille> StructureGetGrilles(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            // The relative path here is Grilles while the element type is GrilleTaille.
            var __path = this.GetCompleteURL("Structure/Grilles", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = __request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    // The reply is converted to a list of GrilleTaille, the same type the async
                    // form below produces.
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.GrilleTaille>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                this.HandleHttpErrors(__webex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Async form of StructureGetGrilles with the same path, query and result type.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.GrilleTaille>> StructureGetGrillesAsync(DateTime? DateModif = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            var __queryargs = new ClientMeta.QueryArg[]
            {
                new ClientMeta.QueryArg() { Name = "DateModif", Value = DateModif }
            };
            var __path = this.GetCompleteURL("Structure/Grilles", __queryargs);
            if (this._AuthRequestInfo != null)
                this.Authenticate(ct);
            var __request = System.Net.WebRequest.CreateHttp(__path);
            __request.Method = "GET";
            __request.KeepAlive = true;
            __request.Timeout = _DefaultTimeout;
            __request.ReadWriteTimeout = __request.Timeout;
            __request.ContinueTimeout = 0;
            __request.UserAgent = this._UserAgent;
            __request.Accept = "application/json";
            __request.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                __request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    __request.Timeout = apiArgs.Timeout.Value;
                    __request.ReadWriteTimeout = __request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    __request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    __request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _AuthInfo = this._AuthInfo;
            if (_AuthInfo != null && _AuthInfo.Value != null)
                __request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            try
            {
                using (var __response = await __request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, __response);
                    return this.HandleHttpResponse<List<ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.GrilleTaille>>(__response, apiArgs);
                }
            }
            catch (WebException __webex)
            {
                var __response = __webex.Response as HttpWebResponse;
                await this.HandleHttpErrorsAsync(__response).ConfigureAwait(false);
                // The blocking handler runs after the async one, and the WebException is rethrown
                // only when neither throws.
                this.HandleHttpErrors(__response);
                throw;
            }
        }
        /// <summary>
        /// Wraps an outgoing HttpWebRequest for code that writes a raw body: the request stream is
        /// opened on first demand and cached, and Dispose closes it. Nothing here sets
        /// ContentLength, so a caller that knows the size sets it on Request before the first
        /// stream call; otherwise the request switches to chunked transfer.
        /// </summary>
        public class SendStreamCallbackArgs : IDisposable
        {
            private HttpWebRequest _Request;
            /// <summary>
            /// Null until the first GetRequestStream or GetRequestStreamAsync call, and again after
            /// Dispose.
            /// </summary>
            private Stream _RequestStream;
            public HttpWebRequest Request { get { return this._Request; } }
            public Stream GetRequestStream()
            {
                // The stream is opened only once; later calls return the same instance, so every
                // writer using this object appends to one body.
                if (this._RequestStream == null)
                {
                    // HttpWebRequest leaves ContentLength at -1 until it is set, so a negative
                    // value means the size is unknown and the body goes out chunked; with
                    // ContentLength set to 1024, for example, chunking stays off and exactly 1024
                    // bytes have to be written.
                    if (this._Request.ContentLength < 0L)
                        this._Request.SendChunked = true;
                    // Opening the stream starts the request; from here on, headers, method and
                    // ContentType can no longer be changed.
                    this._RequestStream = this._Request.GetRequestStream();
                }
                return this._RequestStream;
            }
            /// <summary>
            /// Same lazy opening as GetRequestStream, awaited instead of blocking. There is no
            /// locking, so the first call has to complete before another is made, or two streams
            /// could be requested.
            /// </summary>
            public async Task<Stream> GetRequestStreamAsync()
            {
                if (this._RequestStream == null)
                {
                    if (this._Request.ContentLength < 0L)
                        this._Request.SendChunked = true;
                    this._RequestStream = await this._Request.GetRequestStreamAsync().ConfigureAwait(false);
                }
                return this._RequestStream;
            }

            /// <summary>
            /// ContentType is set straight away, before any stream exists, because headers are
            /// fixed once the stream has been opened. The request must not be null, since it is
            /// dereferenced here.
            /// </summary>
            public SendStreamCallbackArgs(HttpWebRequest request)
            {
                this._Request = request;
                this._Request.ContentType = "application/octet-stream";
            }

            /// <summary>
            /// Closing the request stream finishes the upload; the field is cleared so a second
            /// Dispose does nothing. Only the stream is released, and the request itself is left to
            /// the caller.
            /// </summary>
            public void Dispose()
            {
                if (this._RequestStream != null)
                {
                    this._RequestStream.Dispose();
                    this._RequestStream = null;
                }
            }
        }
        /// <summary>
        /// Carries a received response together with a stream for reading its body. It does not
        /// implement IDisposable and never closes either object, so ownership stays with whoever
        /// built it.
        /// </summary>
        public class ReceiveStreamCallbackArgs
        {
            private HttpWebResponse _Response;
            private Stream _ResponseStream;
            public HttpWebResponse Response { get { return this._Response; } }
            public Stream ResponseStream { get { return this._ResponseStream; } }

            /// <summary>
            /// Stores both references as given, without null checks; the stream is passed
            /// separately and is not taken from the response here.
            /// </summary>
            public ReceiveStreamCallbackArgs(HttpWebResponse response, Stream responseStream)
            {
                this._Response = response;
                this._ResponseStream = responseStream;
            }
        }
    }
}

#pragma warning restore CS1591
