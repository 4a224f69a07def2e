/*
 * Defines the types a REST layer returns and the attributes that describe API methods, parameters
 * and documented fields. RestApiError turns an exception into a serializable tree of errors, with
 * one node per inner exception. RestApiResult<T> holds either its own result and status code or a
 * delegated IRestApiResult. It writes itself to an HttpResponse as XML or JSON depending on the
 * request's Accept header. RestApiResult narrows that to error bodies whose status code is chosen
 * by the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using System.Reflection;
using EmbeddedHttpServer.Exceptions;
using System.Xml.Serialization;
using System.Net;
using IOLicence;
using System.ComponentModel;
using System.Data;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Microsoft.OpenApi.Models;
using Markdig;

namespace WebServiceCore.RestApi {
    [RestApiDoc("Erreur de serveur", UniqueName = "ServerError")]
    public class RestApiError {
        [Description("Codage interne de l'erreur")]
        public Int32 Error;
        [Description("Dans le cas où plusieurs erreurs se sont produites, liste des codes d'erreur")]
        public Int32[] ErrorCodes;
        [Description("Dans le cas où plusieurs erreurs se sont produites, liste des messages d'erreur")]
        public String[] ErrorMsgs;
        [Description("Module dans lequel l'erreur a été détectée")]
        public String Module;
        [Description("Eventuellement, erreur sous-jacente ayant conduit à la levée de cette erreur")]
        public RestApiError InnerError;
        [Description("Trace du module où s'est produite l'erreur")]
        public String StackTrace = "";
        [Description("Libellé de l'erreur")]
        public String Message = "";
        
        public RestApiError() { }
        public RestApiError(String msg) { Message = msg; }
        /// <summary>
        /// Builds the error from the exception's message and Data entries; Module is null unless
        /// Data holds a "metierobj" key.
        /// </summary>
        public RestApiError(Exception ex) {
            StackTrace = ex.StackTrace;
            Message = ex.Message;
            Module = ex.Data.Contains("metierobj") ? Convert.ToString(ex.Data["metierobj"]) : null;

            if (ex is logger.FENBEZO_Exception)
                Error = ((logger.FENBEZO_Exception)ex).UError.IdErr;
            if (ex.Data.Contains("errormsgs")) {
                // Only an IList<string> is accepted; a value of any other type leaves ErrorMsgs
                // null.
                var errorMsgs = ex.Data["errormsgs"] as IList<string>;
                if (errorMsgs!=null)
                    ErrorMsgs = errorMsgs.ToArray();
            }
            // "errorcode" takes precedence over "errorcodes": when it is present but does not
            // parse, e.g. "abc", ErrorCodes stays null and "errorcodes" is not consulted.
            if (ex.Data.Contains("errorcode")) {
                Int32 errorCode;
                if (Int32.TryParse(Convert.ToString(ex.Data["errorcode"]), out errorCode))
                    ErrorCodes = new Int32[] { errorCode };
            }
            else if (ex.Data.Contains("errorcodes")) {
                // Only a List<Int32> matches here; an Int32[] stored under this key is ignored.
                var errorCodes = ex.Data["errorcodes"] as List<Int32>;
                if (errorCodes != null)
                    ErrorCodes = errorCodes.ToArray();
            }
            // An HttpErrorException code is set after the FENBEZO_Exception code, so it wins when both
            // apply.
            if (ex is HttpErrorException)
                Error = (Int32)((HttpErrorException)ex).ErrorCode;
            // Recurses once per nested exception, so a three-level exception yields three chained
            // RestApiError objects.
            if (ex.InnerException != null)
                InnerError = new RestApiError(ex.InnerException);
            // Errors built from an exception therefore end with a null StackTrace, while the other
            // constructors keep the empty-string default.
            StackTrace = null;
        }
    }

    /// <summary>
    /// Describes one parameter of a reflected method: where it is read from in the HTTP request and
    /// how its text is converted.
    /// </summary>
    class RestApiParamInfo {
        public ParameterInfo ParamInfo; // infos de réflection de la méthode
        public TypeConverter ParamConverter; // pour paramètres d'url
        public ParameterLocation ParamLocation; // emplacement http du paramètre
        /// <summary>
        /// Only meaningful when ParamLocation is Path; -1 marks no assigned position.
        /// </summary>
        public Int32 PathIndex = -1; // pour ParamLocation=path : position du paramètre dans l'url (-1 = pas spécifié pour ce paramètre)
        public RestApiParamInfo(ParameterInfo argInfo) { ParamInfo = argInfo; }

        public enum ParameterLocation {
            Query, // query-string paramètre (le défaut)
            Path,  // paramètre de l'url
            Body   // paramètre du body
        }
    }

    /// <summary>
    /// Classe standard pour résultat de requête REST
    /// - soit Result est valide
    /// - soit Error est valide
    /// </summary>
    public class RestApiResult<T>: IRestApiResult {
        protected HttpStatusCode LocalResponseCode; // EN USAGE LOCAL OU SI ServeResult est nul
        protected IRestApiResult ServeResult; // SI RESULTAT VIENT D'UNE DELEGATION via RestApiFactory.ExecuteRestApi()
        // résultat http de l'opération
        public T Result { get; protected set; }

        /// <summary>
        /// A delegated result's status code overrides the local one.
        /// </summary>
        public HttpStatusCode ResponseCode { get { return ServeResult != null ? ServeResult.ResponseCode : LocalResponseCode; } }

        public RestApiResult() {

        }
        public RestApiResult(T result, HttpStatusCode responseCode = HttpStatusCode.OK) {
            LocalResponseCode = responseCode;
            Result = result;
        }
        // Pour usage avec RestApiFactory.ExecuteRestApi()
        public RestApiResult(IRestApiResult result) { ServeResult = result;  }
        /// <summary>
        /// Delegated results serialize themselves. Otherwise only an Accept header exactly equal to
        /// "application/xml" selects XML, sent as text/xml. Any other value, including null or a
        /// list such as "application/xml, text/html", gets JSON.
        /// </summary>
        public virtual void ConfigureResponse(HttpResponse response) {
            if (ServeResult != null) {
                ServeResult.ConfigureResponse(response);
                return;
            }
            if (response.Request.Accept == "application/xml") {
                // Serializing Result with XmlSerializer requires T to be XML-serializable, for
                // example to have a public parameterless constructor.
                using (var xmlStream = response.ConfigureResponseStream("text/xml; charset=utf-8", LocalResponseCode)) {
                    XmlSerializer serializer

                        = new XmlSerializer(typeof(T));
                    serializer.Serialize(xmlStream, Result);
                }
            }
            else {
                // The StreamWriter is disposed before the response stream, which flushes the
                // buffered JSON into it.
                using (var jsonStream = response.ConfigureResponseStream("application/json; charset=utf-8", LocalResponseCode))
                using (var stream = new StreamWriter(jsonStream)) {
                    var serializer = new JsonSerializer();
                    // Dates are written in ISO 8601 form and the output is indented.
                    serializer.DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat;
                    serializer.Formatting = Newtonsoft.Json.Formatting.Indented;
                    serializer.Serialize(stream, Result);
                }
            }
        }
        /// <summary>
        /// Lets a method declared to return RestApiResult&lt;T&gt; return a plain RestApiResult.
        /// For example, new RestApiResult(HttpStatusCode.NotFound) is served as a 404 with a
        /// RestApiError body instead of a T.
        /// </summary>
        public static implicit operator RestApiResult<T>(RestApiResult result) { return new RestApiResult<T>((IRestApiResult)result); }
        /// <summary>
        /// A bare value converts to a 200 OK result.
        /// </summary>
        public static implicit operator RestApiResult<T>(T value) { return new RestApiResult<T>(value, HttpStatusCode.OK); }
    }

    public class RestApiResult : RestApiResult<RestApiError> {
        /// <summary>
        /// A success with no error body, meaning a null Result.
        /// </summary>
        public RestApiResult() { LocalResponseCode = HttpStatusCode.OK; }
        /// <summary>
        /// The base receives OK, and the body then overwrites LocalResponseCode with httpErrorCode.
        /// With no message, the enum name is used, so NotFound gives the message "NotFound".
        /// </summary>
        public RestApiResult(HttpStatusCode httpErrorCode, String errorMsg = null)
            : base(new RestApiError(errorMsg == null ? httpErrorCode.ToString() : errorMsg), HttpStatusCode.OK) { LocalResponseCode = httpErrorCode; }
    }

    public class RestApiNeedSessionAttribute : Attribute {
        public Boolean NeedSession;
        /// <summary>
        /// Applying the attribute without arguments means a session is required.
        /// </summary>
        public RestApiNeedSessionAttribute(Boolean needSession = true) { NeedSession = needSession; }
    }

    /// <summary>
    /// Droits requis pour réaliser l'API (s'ils sont manquants, la méthode est "skippée")
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class RestApiRightAttribute : Attribute {
        internal CSTRights[] _Rights;
        /// <summary>
        /// Each attribute instance keeps its own rights array. Because AllowMultiple is true, a
        /// method can carry several of these.
        /// </summary>
        public RestApiRightAttribute(params CSTRights[] neededRights) { _Rights = neededRights; }
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter, AllowMultiple = false)]
    public class RestApiParamAttribute : Attribute {
        public ParamLocation Location;
        public Boolean Obsolete;
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter, AllowMultiple = false)]
    public class RestApiBodyParamAttribute : RestApiParamAttribute {
        /// <summary>
        /// Presets Location so that the parameter is read from the request body.
        /// </summary>
        public RestApiBodyParamAttribute() { Location = ParamLocation.Body; }
    }

    [System.AttributeUsage(
            System.AttributeTargets.Class |
            System.AttributeTargets.Method |
            System.AttributeTargets.Field |
			System.AttributeTargets.Parameter |
			System.AttributeTargets.ReturnValue,
            AllowMultiple = false)]
    public class RestApiDocAttribute : Attribute {
        public String UniqueName;
        public String Summary;
        public String Description;
        public String Readme;

        /// <summary>
        /// Without an argument the description is an empty string, not null.
        /// </summary>
        public RestApiDocAttribute(String description = "") { Description = description; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = false)]
    public class RestApiFieldDocAttribute : RestApiDocAttribute {
        public RestApiDocAccess Access;
        /// <summary>
        /// Adds an access level to the inherited description and is limited to fields.
        /// </summary>
        public RestApiFieldDocAttribute(RestApiDocAccess access, String description = "") :base(description) { Access = access; }
    }

    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false)]
    public class RestApiAttribute : Attribute {
        public RestApiIntent Intent;
        public String ContentType;
        public String Route;
    }


}
