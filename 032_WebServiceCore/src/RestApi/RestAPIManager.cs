/*
 * Turns the public methods of classes that implement IRestAPI into HTTP endpoints on an embedded
 * server, and publishes their documentation. Registration reads attributes once: for each method
 * it derives the verb, route, parameter sources, session and rights rules, then groups them by
 * route so that one server callback per route can dispatch on the verb. At request time
 * ExecuteResourceAsync runs in a fixed order: it authenticates from headers, checks the session,
 * API grant and rights, binds the arguments, invokes the method and writes the result as JSON or
 * XML. Registration also fills a per-API documentation table, which PublishDoc reads, so
 * PublishDoc covers only the APIs added before it runs.
 */
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Exceptions;
using EmbeddedHttpServer.Utils;
using IOLicence;
using logger;
using LoadResources;
using Markdig;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Writers;
using Newtonsoft.Json;
using RepGestionBase;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Security.Policy;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Serialization;
using TemplateObjet;
using WebServiceCore.API;

namespace WebServiceCore.RestApi
{
    /// <summary>
    /// Adds the REST routing on top of APIManager, whose injection resolvers, singleton
    /// registration and argument-resolver tables it uses at both registration time and request
    /// time.
    /// </summary>
    public class RestAPIManager : APIManager
    {
        public const long MAX_JSON_SIZE = 500; // Octet

        /// <summary>
        /// Every API route, documentation page and static asset is registered on this server, and
        /// its session manager supplies the sessions used for authentication.
        /// </summary>
        private HttpServer _HttpServer;
        /// <summary>
        /// Log operation named after the constructor's apiName; it records registration and
        /// autodetection failures, while errors raised while a request runs go to that request's
        /// own logs instead.
        /// </summary>
        private readonly ULog _Logs;
        /// <summary>
        /// Splits an x-api-key value at its first '/' only, into an id and a secret.
        /// </summary>
        private char[] _SessionSeparator = new char[] { '/' };

        /// <summary>
        /// Holds the instances created by GetAPIInstance, keyed by type, so that an API class the
        /// plug resolvers do not supply is built only once and then reused.
        /// </summary>
        private ConcurrentDictionary<Type, object> _SelfCreatedInstances = new ConcurrentDictionary<Type, object>();
        private List<MethodInfo> _CollectedPlugsMethod = new List<MethodInfo>();

        /// <summary>
        /// Keyed by API name and filled during registration; the documentation callbacks read it on
        /// every request, and it is a plain Dictionary, not a concurrent one.
        /// </summary>
        private Dictionary<string, Documentation> _Documentation = new Dictionary<string, Documentation>();
        /// <summary>
        /// apiName only names the log operation here; each API registered later brings its own
        /// name.
        /// </summary>
        public RestAPIManager(HttpServer httpServer, ReplicationDaemon daemon, string apiName = "rest-api") : base(daemon)
        {
            _HttpServer = httpServer;
            _Logs = httpServer.Logs.CreateLogOperation(apiName);

            // These resolvers let endpoint methods declare the manager, server, response, request
            // or current WebSession as parameters and receive them from each call's arguments; the
            // WebSession one yields null when the request carries no session or a session of
            // another type.
            SetInjectionResolver<RestAPIManager>((args) => this, false);
            SetInjectionResolver<HttpServer>((args) => args.HttpServer, false);
            SetInjectionResolver<HttpResponse>((args) => args.HttpResponse, false);
            SetInjectionResolver<HttpRequest>((args) => args.HttpResponse.Request, false);
            SetInjectionResolver<WebSession>((args) => args.HttpResponse.Request.Session as WebSession, false);
        }

        /// <summary>
        /// Fonction appelée si une Api est demandée en utilisant une méthode d'authentification asymétrique. Dans ce cas, la session demandée n'a pas été créée
        /// il faut appeler la fonction CreateJWTSession pour valider les jetons fournis et créer une nouvelle session si la signature est valide.
        /// </summary>
        /// <param name="tt">Permet de suivre le traitement</param>
        /// <param name="lnk">Accès au système client</param>
        /// <param name="sessionUid">Identifiant contenu dans le jeton JWT</param>
        /// <param name="sessionSecret">Le jeton JWT</param>
        /// <returns>Toujours retourner null</returns>
        protected virtual Task<RestApiResult<WebSession>> OnSessionOpenRequiredAsync(ProgressTraitment tt, HttpResponse lnk, string sessionUid, string sessionSecret)
        {
            // The base version answers 501, which ExecuteResourceAsync writes back before
            // stopping; an override that returns OK with a session makes that session usable, and
            // one that returns null leads to a 401 for an invalid key.
            return Task.FromResult<RestApiResult<WebSession>>((RestApiResult<WebSession>)new RestApiResult(HttpStatusCode.NotImplemented));
        }

        /// <summary>
        /// Ajout les méthodes d'une API marquées par l'annotation <see cref="RestApiAttribute"/> sur l'instance de l'API fournie lorsque le listener demande cette resource.
        /// </summary>
        /// <param name="apiName">Nom de l'api qui sera affiché dans la documentation</param>
        /// <param name="apiPath">Le chemin de base où sera exposé l'API, attention la documentation est à part</param>
        /// <param name="type">Le type de l'API qui dispose des attributs</param>
        public void AddAPIFromType(string apiName, string apiPath, Type type)
        {
            // GetAPIInstance can throw here, before AddAPIFromInstance gets to its own try block,
            // so a failure to build the instance reaches the caller.
            AddAPIFromInstance(apiName, apiPath, GetAPIInstance(type));
        }

        /// <summary>
        /// Ajout les méthodes d'une API marquées par l'annotation <see cref="RestApiAttribute"/> sur l'instance de l'API fournie lorsque le listener demande cette resource.
        /// </summary>
        /// <param name="apiName">Nom de l'api qui sera affiché dans la documentation</param>
        /// <param name="apiPath">Le chemin de base où sera exposé l'API, attention la documentation est à part</param>
        /// <param name="instance">L'instance de l'API qui dispose des attributs</param>
        public void AddAPIFromInstance(string apiName, string apiPath, object instance)
        {
            // Read before the try block, so a null instance fails here and is not logged as a
            // warning.
            Type type = instance.GetType();
            try
            {
                // Types that are not classes are skipped without a message.
                if (type.IsClass)
                {
                    bool isApi = false;

                    // GetInterfaces also returns the interfaces a type inherits, so a class
                    // inherits API status from a base class that implements IRestAPI.
                    foreach (Type interf in type.GetInterfaces())
                    {
                        isApi |= interf == typeof(IRestAPI);
                    }

                    if (!isApi)
                    {
                        // Caught by the catch at the end of this method and logged; no route of
                        // this type is registered.
                        throw new LException("Le type {0} n'est pas une API", type.Name);
                    }

                    // locators maps a route template to its verbs; methodsToRegister maps
                    // "DeclaringType.MethodName" to a method, so overloads that share a name
                    // collapse to a single entry.
                    Dictionary<string, RestApiLocator> locators = new Dictionary<string, RestApiLocator>();
                    Dictionary<string, MethodInfo> methodsToRegister = new Dictionary<string, MethodInfo>();

                    // Methods imported through RestApiImportAttribute are collected first, so the
                    // type's own method with the same declaring type and name overwrites them in
                    // the loop below.
                    foreach (RestApiImportAttribute im in type.GetCustomAttributes(typeof(RestApiImportAttribute), true))
                    {
                        foreach (MethodInfo m in im.MethodsToImport)
                        {
                            methodsToRegister[m.DeclaringType?.ToString() + "." + m.Name] = m;
                        }
                    }

                    // GetMethods returns the public instance and static methods, inherited ones
                    // included, and those keep their declaring type in the key.
                    foreach (MethodInfo m in type.GetMethods())
                    {
                        methodsToRegister[m.DeclaringType?.ToString() + "." + m.Name] = m;
                    }

                    // Null when the type has no RestApiNeedSessionAttribute, so
                    // CreateResourceFromMethod can tell "not stated" apart from an explicit false.
                    bool? entireApiNeedSession = type.GetCustomAttribute<RestApiNeedSessionAttribute>()?.NeedSession;

                    foreach (MethodInfo m in methodsToRegister.Values)
                    {
                        // Only methods carrying RestApiAttribute become endpoints. A method whose
                        // name has no verb prefix makes CreateResourceFromMethod throw, and that
                        // abandons the whole type, because nothing reaches the server until after
                        // this loop.
                        if (m.GetCustomAttribute<RestApiAttribute>() is RestApiAttribute methodAttr)
                        {
                            RestApiResource res = CreateResourceFromMethod(apiName, apiPath, m, instance, entireApiNeedSession, methodAttr);

                            if (res != null)
                            {
                                // Crée un endpoint pour chaque type d'appel disponible
                                if (!locators.ContainsKey(res.Path))
                                {
                                    locators.Add(res.Path, new RestApiLocator());
                                }

                                // Methods with the same route but different verbs share one
                                // locator; a second method with the same route and verb replaces
                                // the first.
                                locators[res.Path].Actions[res.HttpMethod] = res;

                                // On ajoute la route dans la documentation
                                if (!_Documentation.ContainsKey(apiName))
                                {
                                    // The documentation entry is created when the API's first
                                    // route is registered, so an API without routes never appears
                                    // in the table.
                                    _Documentation.Add(apiName, new Documentation() { ApiName = apiName });
                                }

                                Documentation doc = _Documentation[apiName];
                                // Each route is kept for OpenAPI generation, and the declaring
                                // assembly is added so that FetchDocResource also searches that
                                // assembly for markdown files.
                                doc.Routes.Add(new Route() { Path = res.Path, Method = m });
                                doc.Assemblies.Add(type.Assembly);
                            }
                        }
                    }

                    Regex re = new Regex(@"/\{([^/]+)\}");

                    foreach (KeyValuePair<string, RestApiLocator> resource in locators)
                    {
                        // The callback below captures this iteration's pair, so each server
                        // resource dispatches only to its own route's verbs.
                        string rscPath = re.Replace(resource.Key, "/*");

                        this._HttpServer.AddResource(new HttpResourceFromCallbackAsync(rscPath, async (lnk) =>
                        {
                            // An OPTIONS request to a route that has no OPTIONS method is answered
                            // as a CORS preflight with headers only; any other verb that is not
                            // registered gets 405.
                            if (resource.Value.Actions.TryGetValue(lnk.Request.Method, out RestApiResource resDelegate))
                            {
                                await ExecuteResourceAsync(lnk, resDelegate).ConfigureAwait(false);
                            }
                            else if (lnk.Request.Method == "OPTIONS")
                            {
                                HandleCORS(lnk);
                            }
                            else
                            {
                                throw new HttpErrorException(HttpStatusCode.MethodNotAllowed, String.Format("Cette API ne prend pas en charge la méthode {0}", lnk.Request.Method), true);
                            }
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a rejected type or a method with an unknown verb, is
                // logged as a warning; routes already given to the server stay registered.
                _Logs.Log(LogLevel.WARNING, "Impossible d'ajouter l'API de type {0}", ex, type.Name);
            }
        }

        /// <summary>
        /// Looks for an instance in three places in turn: handlers of the plug-resolution event,
        /// then the cache of self-created instances, then a new instance created by full type name.
        /// CreateInstance needs a public parameterless constructor.
        /// </summary>
        public object GetAPIInstance(Type apiType)
        {
            var args = new ResolvePlugsInstanceEventArgs(this._HttpServer, apiType);
            OnResolvePlugsInstance(args);

            object instance = args.InstanceResolved;

            if (instance != null)
            {
                return instance;
            }
            else
            {
                _SelfCreatedInstances.TryGetValue(apiType, out instance);
            }

            if (instance != null)
            {
                return instance;
            }
            else
            {
                instance = apiType.Assembly.CreateInstance(apiType.FullName);

                if (instance == null)
                {
                    // Assembly.CreateInstance returns null when it cannot find the type by that
                    // name in the assembly.
                    throw new Exception(String.Format("Impossible de créer une instance du type demandé ({0})", apiType.FullName));
                }

                _SelfCreatedInstances.TryAdd(apiType, instance);

                // On permet aux classes de s'injecter elles-mêmes en se référençant comme singleton
                SetInjectionSingleton(instance);

                return instance;
            }
        }

        /// <summary>
        /// Registers every IRestAPI class from the assemblies loaded when this runs. The API name
        /// is the second segment of the type's full name and the route is the rest of it, so
        /// "Root.Sales.Orders.OrderApi" with apiPath "api" becomes API "Sales" at
        /// "api/Sales/Orders/OrderApi".
        /// </summary>
        public void AutodetectAPI(string apiPath)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // GetTypes can throw for an assembly whose types fail to load; the outer catch
                // logs it and the scan continues with the next assembly.
                try
                {
                    foreach (Type type in asm.GetTypes())
                    {
                        // Catches errors per type, including a failed instance creation from
                        // AddAPIFromType, so one bad class does not stop the rest of its assembly.
                        try
                        {
                            if (type.IsClass)
                            {
                                bool isApi = false;

                                foreach (Type interf in type.GetInterfaces())
                                {
                                    isApi |= interf == typeof(IRestAPI);
                                }

                                if (isApi)
                                {
                                    // Nested types have '+' in their full name, and it is turned
                                    // into a path separator here as well.
                                    string[] typeIdentifiers = type.FullName.Replace('+', '.').Split('.');

                                    // Types with fewer than three segments, such as
                                    // "Root.OrderApi", have no namespace segment to act as the API
                                    // name and are skipped.
                                    if (typeIdentifiers.Length > 2)
                                    {
                                        // An empty apiPath gives a route with no leading
                                        // separator, for example "Sales/Orders/OrderApi".
                                        string rscPath = apiPath + (apiPath != "" ? "/" : "") + string.Join("/", typeIdentifiers.Skip(1));

                                        // Apparemment c'est bien de découper le type pour avoir les espaces de noms !
                                        AddAPIFromType(typeIdentifiers[1], rscPath, type);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _Logs.Log(LogLevel.WARNING, "Impossible d'ajouter le type {0}", ex, type.Name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // GetName can itself throw for some assemblies, so the fallback message logs
                    // the error without the assembly name.
                    try
                    {
                        _Logs.Log(LogLevel.WARNING, "Impossible de charger un assembly {0}", ex, asm.GetName().Name);
                    }
                    catch
                    {
                        _Logs.Log(LogLevel.WARNING, "Impossible de charger un assembly !", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Cherche un document en lien avec l'API demandé.
        /// </summary>
        /// <param name="resourceName">nom de la ressource (les . forme l'arborescence)</param>
        /// <returns>le flux si trouvé</returns>
        private Stream FetchDocResource(string resourceName)
        {
            string[] nsRes = resourceName.Split('.');
            if (_Documentation.ContainsKey(nsRes[0]))
            {
                string v = "." + resourceName;
                foreach (Assembly assembly in _Documentation[nsRes[0]].Assemblies)
                {
                    foreach (string r in assembly.GetManifestResourceNames())
                    {
                        if (r == resourceName || r.Contains(v)) 
                        {
                            return assembly.GetManifestResourceStream(r);
                        }
                    }
                }
            }

            // Null both for an unknown API name and for a file no assembly contains.
            return null;
        }

        /// <summary>
        /// Charge le fichier de résumé de l'API si il est trouvé et renvoie la première ligne non blanche du fichier
        /// </summary>
        /// <param name="resourceName">Le nom du document de résumé</param>
        /// <returns>La première ligne non blanche du fichier</returns>
        private string FetchSummaryDocResource(string resourceName)
        {
            Stream docStream = FetchDocResource(resourceName);
            if (docStream != null)
            {
                // Disposing the reader also closes the manifest stream.
                using (StreamReader docTxt = new StreamReader(docStream))
                {
                    while (!docTxt.EndOfStream)
                    {
                        string txt = docTxt.ReadLine();

                        if (txt != null)
                        {
                            // Lines made only of whitespace count as blank, so the summary is the
                            // first line with visible text.
                            if (txt.Trim() != "") // On saute les sauts de page !
                            {
                                return txt;
                            }
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Fonction qui construit un fragment html contenant la documentation en html à partir d'un document md (markdown).
        /// </summary>
        /// <param name="apiTitle">Le titre de l'API</param>
        /// <param name="documentTitle">Le titre du document (ce qui est indiqué dans le menu)</param>
        /// <param name="resource">La resource md</param>
        /// <returns>Le fragment html avec headers et cie</returns>
        private async Task<string> BuildDocFromMD(string apiTitle, string documentTitle, string resource)
        {
            StringBuilder documentation = new StringBuilder();
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("WebServiceCore.RestApi.Resources.doc.html")))
            {
                documentation.Append(await reader.ReadToEndAsync());
            }

            documentation.Replace("{{apiTitle}}", apiTitle);
            documentation.Replace("{{version}}", LoadPack.ProductVersion.ToString());
            documentation.Replace("{{documentTitle}}", documentTitle);

            // The pipeline is built again on every call and adds Bootstrap classes, emoji and
            // Markdig's advanced extensions to standard markdown.
            MarkdownPipeline pipe = new MarkdownPipelineBuilder().UseBootstrap().UseEmojiAndSmiley(true).UseAdvancedExtensions().Build();
            documentation.Replace("{{outlet}}", Markdown.ToHtml(resource, pipe));

            return documentation.ToString();
        }

        /// <summary>
        /// Appelé pour lancer la publication des documentations présentes au moment où est appelée cette fonction
        /// </summary>
        /// <param name="docPath">Le chemin où l'on souhaite publier la doc</param>
        public void PublishDoc(string apiPath, bool generatePrivateDoc, string docPath = null)
        {
            if (docPath == null)
            {
                docPath = apiPath;
            }

            // Chargement des résumés
            foreach (KeyValuePair<string, Documentation> item in _Documentation)
            {
                // README summaries are read once here; a README added to an API after publishing
                // is not shown in the index table.
                item.Value.README = FetchSummaryDocResource(item.Key + ".README.md");
            }

            // Fonctionnalités de l'interface
            this._HttpServer.AddResource(new HttpResourceFromManifest("/api/doc.css", "WebServiceCore.RestApi.Resources.doc.css", null, null, false, EmbeddedHttpServer.Constants.HttpZipTransferPolicy.NEVER));

            // Ajout de la ressource de documentation en markdown en html
            this._HttpServer.AddResource(new HttpResourceFromCallbackAsync(docPath, async (EmbeddedHttpServer.Core.HttpResponse lnk) =>
            {
                // "Index" stays the page title unless a known API is requested with the doc
                // parameter.
                string apiName = "Index";
                StringBuilder apiDocBuilder = new StringBuilder();
                // ressource=Name.file.ext streams an embedded file as it is, with its content type
                // taken from the last dot segment, for example "png" for "Sales.diagram.png". If
                // the file is not found, handling falls through to the doc parameter.
                if (lnk.Request.QueryData["ressource"] != null)
                {
                    string ressource = lnk.Request.QueryData["ressource"];
                    string[] nsRes = ressource.Split('.');
                    if (_Documentation.ContainsKey(nsRes[0]))
                    {
                        Stream mdDoc = FetchDocResource(ressource);

                        if (mdDoc != null)
                        {
                            lnk.ConfigureResponseStream(mdDoc, HttpResource.GetContentTypeFromFileExtension(nsRes[nsRes.Length - 1]), HttpStatusCode.OK, false);
                            return;
                        }
                    }
                }

                // doc=Sales builds the generated page of API Sales, doc=Sales.Guide serves
                // "Sales.Guide.md" as it is, and no doc parameter builds the index. An unknown API
                // leaves the builder empty, which leads to the 404 text below.
                if (lnk.Request.QueryData["doc"] != null)
                {
                    string doc = lnk.Request.QueryData["doc"];
                    string[] nsDoc = doc.Split('.');
                    if (_Documentation.ContainsKey(nsDoc[0]))
                    {
                        // Documenter une API complète !
                        apiName = nsDoc[0];

                        if (apiName == doc)
                        {
                            apiDocBuilder.AppendLine("# API " + apiName);
                            apiDocBuilder.AppendLine(_Documentation[apiName].README);
                            apiDocBuilder.AppendLine();
                            apiDocBuilder.AppendLine("Une interface ainsi que la documentation technique au format *OpenAPI* est mise à votre disposition ici : ");
                            apiDocBuilder.AppendLine($"[/api/{apiName}](/api/{apiName})");
                            apiDocBuilder.AppendLine();
                            apiDocBuilder.AppendLine("[Voir la liste des API disponibles](/api).");
                            apiDocBuilder.AppendLine();

                            Stream apiMdFragment = FetchDocResource(doc + ".README.md");
                            if (apiMdFragment != null)
                            {
                                using (StreamReader docTxt = new StreamReader(apiMdFragment))
                                {
                                    // Skips the README's summary paragraph: 0 until the first line
                                    // with text, then 1, and blank lines after that raise the
                                    // counter. Once it exceeds 1 every line is copied. For
                                    // "Summary", "", "Details", the counter becomes 1, then 2, and
                                    // only "Details" is copied. A line with text while the counter
                                    // is 1 keeps it at 1, so the whole first paragraph is dropped.
                                    int stateCounter = 0;
                                    while (!docTxt.EndOfStream)
                                    {
                                        string txt = docTxt.ReadLine();

                                        if (stateCounter > 1)
                                        {
                                            apiDocBuilder.AppendLine(txt); // On saute la premiere ligne, déjà utilisée pour le résumé
                                        }
                                        else if (txt.Trim() != "") // On saute les sauts de page !
                                        {
                                            stateCounter = 1;
                                        }
                                        else if (stateCounter > 0)
                                        {
                                            stateCounter++;
                                        }
                                    }
                                }
                            }

                            apiDocBuilder.AppendLine("## Identification et sécurité");
                            apiDocBuilder.AppendLine("Pour connaître les modalités de connexion aux API et en savoir plus sur la sécurité générale requis par le système, vous pouvez consulter");
                            apiDocBuilder.AppendLine("le [guide de l'identification](/api?doc=Core.Security).");
                            apiDocBuilder.AppendLine();

                            // La liste des API peut être générée à la volée ici :
                            OpenApiDocument openApiDoc = new OpenAPIAutoBuilder(lnk.Request, this, true).BuildDocumentation("/api", _Documentation[apiName]);

                            apiDocBuilder.AppendLine();
                            apiDocBuilder.AppendLine("## Liste des resources");
                            apiDocBuilder.AppendLine("Le tableau ci-dessous liste les ressources exposées. Pour une description approfondie des formats d'appel, des paramètres et des données, consultez ");
                            apiDocBuilder.AppendLine(String.Format("la [documentation *OpenApi* mise à disposition](/api/{0}).", apiName));
                            apiDocBuilder.AppendLine();
                            apiDocBuilder.AppendLine("| Chemin | Resource | GET | POST | PUT | DELETE |");
                            apiDocBuilder.AppendLine("| :------| :------- | :-: | :--: | :-: | :----: |");

                            // Collects the operation types of each path so that each path gets one
                            // table row; PATCH operations have no column and are left out.
                            Dictionary<string, Tuple<string, HashSet<OperationType>>> routes = new Dictionary<string, Tuple<string, HashSet<OperationType>>>();
                            foreach (KeyValuePair<string, OpenApiPathItem> rscDetails in openApiDoc.Paths)
                            {
                                if (!routes.ContainsKey(rscDetails.Key))
                                {
                                    routes.Add(rscDetails.Key, new Tuple<string, HashSet<OperationType>>(rscDetails.Value.Description, new HashSet<OperationType>()));
                                }

                                foreach (KeyValuePair<OperationType, OpenApiOperation> ope in rscDetails.Value.Operations)
                                {
                                    routes[rscDetails.Key].Item2.Add(ope.Key);
                                }
                            }

                            foreach (KeyValuePair<string, Tuple<string, HashSet<OperationType>>> r in routes)
                            {
                                apiDocBuilder.Append("| `");
                                apiDocBuilder.Append(r.Key);
                                apiDocBuilder.Append("` | ");
                                apiDocBuilder.Append(r.Value.Item1);
                                apiDocBuilder.Append(" |");

                                HashSet<OperationType> methods = r.Value.Item2;

                                // Each verb cell gets a check mark when the path has that
                                // operation and stays empty otherwise.
                                apiDocBuilder.Append(methods.Contains(OperationType.Get) ? " ✔️ |" : " |");
                                apiDocBuilder.Append(methods.Contains(OperationType.Post) ? " ✔️ |" : " |");
                                apiDocBuilder.Append(methods.Contains(OperationType.Put) ? " ✔️ |" : " |");
                                apiDocBuilder.Append(methods.Contains(OperationType.Delete) ? " ✔️ |" : " |");

                                apiDocBuilder.AppendLine();
                            }
                        }
                        else
                        {
                            Stream apiMd = FetchDocResource(doc + ".md");
                            if (apiMd != null)
                            {
                                using (StreamReader docTxt = new StreamReader(apiMd))
                                {
                                    apiDocBuilder.AppendLine(await docTxt.ReadToEndAsync());
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The index page is this assembly's README with {{outlet}} replaced by a table
                    // of APIs that have at least one route, sorted by name and each linking to its
                    // doc page with its README summary.
                    using (StreamReader docTxt = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("WebServiceCore.RestApi.Resources.README.md")))
                    {
                        apiDocBuilder.Append(await docTxt.ReadToEndAsync());

                        StringBuilder builder = new StringBuilder();
                        List<string> keys = new List<string>();
                        // Génération de la liste des API disponibles !
                        foreach (KeyValuePair<string, Documentation> item in _Documentation)
                        {
                            if (item.Value.Routes.Count > 0)
                            {
                                keys.Add(item.Key);
                            }
                        }

                        // List<string>.Sort uses the default string comparer, which follows the
                        // current culture.
                        keys.Sort();

                        builder.AppendLine("|  |  |");
                        builder.AppendLine("| :-- | :---------- |");
                        foreach (string key in keys)
                        {
                            builder.Append("| **");
                            builder.Append(String.Format("[{0}](/api?doc={0})", key));
                            builder.Append("** | ");
                            builder.Append(_Documentation[key].README);
                            builder.AppendLine(" |");
                        }

                        apiDocBuilder.Replace("{{outlet}}", builder.ToString());
                    }
                }

                HttpStatusCode responseCode = HttpStatusCode.OK;

                // An empty builder happens only when the doc parameter names an unknown API or an
                // empty markdown file, and is then answered with 404 and a link back to the index.
                if (apiDocBuilder.Length == 0)
                {
                    apiDocBuilder.AppendLine("La documentation que vous cherchez est introuvable.");
                    apiDocBuilder.AppendLine();
                    apiDocBuilder.AppendLine("[Retour à l'index](/api)");
                    responseCode = HttpStatusCode.NotFound;
                }

                // format=md returns the raw markdown; any other value wraps it in the HTML
                // template with a fixed API title and apiName as the document title.
                if (lnk.Request.QueryData["format"] == "md")
                {
                    lnk.ConfigureResponseString(apiDocBuilder, "text/markdown; charset=utf-8", responseCode);
                }
                else
                {
                    lnk.ConfigureResponseString(await BuildDocFromMD("API Polaris", apiName, apiDocBuilder.ToString()), "text/html; charset=utf-8", responseCode);
                }
            }));

            // Puis chaque doc par API
            foreach (KeyValuePair<string, Documentation> item in _Documentation)
            {
                // Each API gets its own paths, for example "/api/Sales" for both when apiPath is
                // "/api" and docPath was left null.
                PublishDoc(item.Key, apiPath + "/" + item.Key, docPath + "/" + item.Key, generatePrivateDoc);
            }
        }

        /// <summary>
        /// Appelé pour lancer la publication des documentations présentes au moment où est appelée cette fonction
        /// </summary>
        /// <param name="docName">Le nom de l'API telle qu'indiquée dans la classe d'implémentation</param>
        /// <param name="apiPath">Le chemin où l'on souhaite publier l'API quand on documente</param>
        /// <param name="docPath">Le chemin où l'on souhaite publier la doc</param>
        /// <param name="generatePrivateDoc">Si true régénère la doc même si on a pas les droits</param>
        public void PublishDoc(string docName, string apiPath, string docPath, bool generatePrivateDoc)
        {
            // Throws KeyNotFoundException if docName was never registered. Serves the Swagger UI
            // pages at docPath, and three specifications that are rebuilt on every request:
            // docv2.json in OpenAPI 2.0, doc.json in OpenAPI 3 JSON and doc.yml in OpenAPI 3 YAML.
            Documentation doc = _Documentation[docName];

            // Configuration de l'interface explicative
            string basePath = apiPath;
            // A request for docPath without the trailing slash is redirected to docPath + "/",
            // which serves the index page.
            _HttpServer.AddResource(new HttpResourceRedirection(docPath, docPath + "/", true));
            _HttpServer.AddResource(new HttpResourceFromManifest(docPath + "/", "WebServiceCore.RestApi.Resources.index.html", null, null, false, EmbeddedHttpServer.Constants.HttpZipTransferPolicy.NEVER));

            _HttpServer.AddResource(new HttpResourceFromManifest(docPath + "/index.html", "WebServiceCore.RestApi.Resources.index.html", null, null, false, EmbeddedHttpServer.Constants.HttpZipTransferPolicy.NEVER));
            _HttpServer.AddResource(new HttpResourceFromManifest(docPath + "/swagger-ui.css", "WebServiceCore.RestApi.Resources.swagger-ui.css", null, null, false, EmbeddedHttpServer.Constants.HttpZipTransferPolicy.NEVER));
            _HttpServer.AddResource(new HttpResourceFromManifest(docPath + "/swagger-ui.js", "WebServiceCore.RestApi.Resources.swagger-ui.js", null, null, false, EmbeddedHttpServer.Constants.HttpZipTransferPolicy.NEVER));
            _HttpServer.AddResource(new HttpResourceFromManifest(docPath + "/swagger-ui-bundle.js", "WebServiceCore.RestApi.Resources.swagger-ui-bundle.js", null, null, false, EmbeddedHttpServer.Constants.HttpZipTransferPolicy.NEVER));
            _HttpServer.AddResource(new HttpResourceFromManifest(docPath + "/swagger-ui-standalone-preset.js", "WebServiceCore.RestApi.Resources.swagger-ui-standalone-preset.js", null, null, false, EmbeddedHttpServer.Constants.HttpZipTransferPolicy.NEVER));

            _HttpServer.AddResource(new HttpResourceFromCallback(docPath + "/docv2.json", (HttpResponse lnk) =>
            {
                List<string> hosts = new List<string>();
                if (lnk.Request.IsSSL == false)
                {
                    hosts.Add("http://" + lnk.Request.URI.Host + ":" + lnk.Request.URI.Port.ToString());
                }
                hosts.Add("https://" + lnk.Request.URI.Host + ":" + lnk.GetSSLPort().ToString());

                // Built again for each request because the server URLs depend on the requesting
                // host.
                OpenApiDocument openApiDoc = BuildOADoc(lnk.Request, "Polaris " + docName, basePath, hosts, doc, generatePrivateDoc);

                using (StreamWriter writer = new StreamWriter(lnk.ConfigureResponseStream("application/json; charset=utf-8", HttpStatusCode.OK, 10)))
                {
                    openApiDoc.SerializeAsV2(new OpenApiJsonWriter(writer));
                }
            }));

            _HttpServer.AddResource(new HttpResourceFromCallback(docPath + "/doc.json", (HttpResponse lnk) =>
            {
                List<string> hosts = new List<string>();
                if (lnk.Request.IsSSL == false)
                {
                    hosts.Add("http://" + lnk.Request.URI.Host + ":" + lnk.Request.URI.Port.ToString());
                }
                hosts.Add("https://" + lnk.Request.URI.Host + ":" + lnk.GetSSLPort().ToString());

                // Same document as docv2.json, with the same servers, serialized as OpenAPI 3.
                OpenApiDocument openApiDoc = BuildOADoc(lnk.Request, "Polaris " + docName, basePath, hosts, doc, generatePrivateDoc);

                using (StreamWriter writer = new StreamWriter(lnk.ConfigureResponseStream("application/json; charset=utf-8", HttpStatusCode.OK, 10)))
                {
                    openApiDoc.SerializeAsV3(new OpenApiJsonWriter(writer));
                }
            }));

            _HttpServer.AddResource(new HttpResourceFromCallback(docPath + "/doc.yml", (HttpResponse lnk) =>
            {
                List<string> hosts = new List<string>();
                if (lnk.Request.IsSSL == false)
                {
                    hosts.Add("http://" + lnk.Request.URI.Host + ":" + lnk.Request.URI.Port.ToString());
                }
                hosts.Add("https://" + lnk.Request.URI.Host + ":" + lnk.GetSSLPort().ToString());

                OpenApiDocument openApiDoc = BuildOADoc(lnk.Request, "Polaris " + docName, basePath, hosts, doc, generatePrivateDoc);

                using (StreamWriter writer = new StreamWriter(lnk.ConfigureResponseStream("application/x-yaml", HttpStatusCode.OK, 10)))
                {
                    openApiDoc.SerializeAsV3(new OpenApiYamlWriter(writer));
                }
            }));
        }

        /// <summary>
        /// Combines the document built from the routes with one server entry per host, where each
        /// URL is host plus basePath, and a title that replaces the builder's own.
        /// </summary>
        private OpenApiDocument BuildOADoc(HttpRequest lnk, string apiTitle, string basePath, IEnumerable<string> hosts, Documentation documentation, bool generatePrivateDoc)
        {
            OpenAPIAutoBuilder paths = new OpenAPIAutoBuilder(lnk, this, generatePrivateDoc);
            OpenApiDocument doc = paths.BuildDocumentation(basePath, documentation);

            foreach (string s in hosts)
            {
                doc.Servers.Add(new OpenApiServer() { Url = s + basePath });
            }

            doc.Info.Title = apiTitle;

            return doc;
        }

        /// <summary>
        /// Applied to every executed call and to OPTIONS preflights. The caller's Origin is echoed
        /// when present, because a wildcard origin is not accepted for requests that send
        /// credentials. Any header and method are allowed, and browsers may cache the preflight for
        /// 43200 seconds, which is 12 hours.
        /// </summary>
        private void HandleCORS(HttpResponse lnk)
        {
            if (lnk.Request.Origin != null && lnk.Request.Origin != "")
            {
                lnk.SetHeader("Access-Control-Allow-Origin", lnk.Request.Origin); // Mettre * quand on ne veux pas de cookies
            }
            else
            {
                lnk.SetHeader("Access-Control-Allow-Origin", "*");
            }

            lnk.SetHeader("Access-Control-Allow-Headers", "*");
            lnk.SetHeader("Access-Control-Allow-Methods", "*");
            lnk.SetHeader("Access-Control-Expose-Headers", "*");
            lnk.SetHeader("Access-Control-Max-Age", "43200");

            // Empêche le mode caméra, micro etc en http scipt ou iframe
            lnk.SetHeader("Permissions-Policy", "camera=(self), clipboard-read=(self), clipboard-write=(self)");

            // Empêche le sniff le truc d'mime type bizarre
            lnk.SetHeader("X-Content-Type-Options", "no-sniff");
        }

        /// <summary>
        /// Writes the result with the requested status code. XML uses an XmlSerializer for the
        /// result's runtime type, or RestApiError's type when the result is null. JSON uses
        /// Newtonsoft with indented output and ISO dates. Any other encoding throws
        /// NotSupportedException.
        /// </summary>
        private void ConfigureResponse(HttpResponse response, HttpStatusCode responseCode, ReturnDataCoding dataEncoding, object resultToSerialize)
        {
            switch (dataEncoding)
            {
                case ReturnDataCoding.XML:
                    using (Stream resultStream = response.ConfigureResponseStream("text/xml; charset=utf-8", responseCode, 10))
                    {
                        new XmlSerializer(resultToSerialize?.GetType() ?? typeof(RestApiError)).Serialize(resultStream, resultToSerialize);
                    }
                    break;
                case ReturnDataCoding.JSON:
                    using (Stream resultStream = response.ConfigureResponseStream("application/json; charset=utf-8", responseCode, 10))
                    {
                        using (StreamWriter responseOut = new StreamWriter(resultStream))
                        {
                            JsonSerializer ser = new JsonSerializer() { DateFormatHandling = DateFormatHandling.IsoDateFormat, Formatting = Formatting.Indented };
                            ser.Serialize(responseOut, resultToSerialize);
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException(String.Format("{0} n'est pas un format d'encodage de réponse pris en charge", dataEncoding));
            }
        }

        /// <summary>
        /// Per route template, maps an HTTP verb to its resource; the server callback reads it at
        /// request time.
        /// </summary>
        private class RestApiLocator
        {
            public ConcurrentDictionary<string, RestApiResource> Actions = new ConcurrentDictionary<string, RestApiResource>();
        }

        /// <summary>
        /// Everything about an endpoint is resolved once at registration, so a request needs no
        /// attribute lookup: route, verb, target, session rule, rights and how each parameter is
        /// bound.
        /// </summary>
        private class RestApiResource
        {
            public string ApiName;
            public string Path;
            public string HttpMethod;
            public MethodInfo Method;
            public object ApiInstance;
            public RestApiAttribute Attr;
            public bool NeedSession;
            /// <summary>
            /// One array per RestApiRightAttribute on the method; null means the method declares no
            /// rights, and the whole set is handed to the session's rights check.
            /// </summary>
            public CSTRights[][] NeededRights;
            public RestApiParamInfo[] Params;
            private PropertyInfo _AsyncResultGetter;
            /// <summary>
            /// Set lazily, only when the return type's base type is Task, which holds for
            /// Task&lt;T&gt;. It caches that type's Result property, which ExecuteResourceAsync
            /// reads after awaiting, so reading it does not block. For every other return type it
            /// stays null.
            /// </summary>
            public PropertyInfo AsyncResultGetter
            {
                get
                {
                    if(_AsyncResultGetter == null && Method.ReturnType.BaseType == typeof(Task))
                    {
                        _AsyncResultGetter = Method.ReturnType.GetProperty("Result");
                    }

                    return _AsyncResultGetter;
                }
            }

            /// <summary>
            /// Type mime avec lequel le résultat de l'appel est retourné
            /// </summary>
            public string ResponseContentType = "application/octet-stream";
        }

        /// <summary>
        /// One documented endpoint: its route template and the method that OpenAPI generation reads
        /// parameters and return types from.
        /// </summary>
        internal class Route
        {
            public string Path;
            public MethodInfo Method;
        }

        /// <summary>
        /// Everything gathered for one API name; its Routes feed the OpenAPI builders and its
        /// Assemblies are where its markdown files are looked for.
        /// </summary>
        internal class Documentation
        {
            public string ApiName;
            public string README;
            public List<Route> Routes = new List<Route>();
            public HashSet<Assembly> Assemblies = new HashSet<Assembly>(); // Une même API peut être répartie sur plusieurs dlls.
        }

        /// <summary>
        /// Handles one call, and each check can end it early with an error response. In order it
        /// authenticates from headers, binds the session to the request, and enforces the session
        /// rule, the API grant and the rights. It then binds every argument, invokes the method and
        /// writes the result. Exceptions become status codes, and the finally block releases the
        /// arguments.
        /// </summary>
        private async Task ExecuteResourceAsync(HttpResponse lnk, RestApiResource resource)
        {
            HandleCORS(lnk);

            ReturnDataCoding returnEncoding = ReturnDataCoding.JSON;

            // Only an Accept header exactly equal to "application/xml" selects XML; a list such as
            // "application/xml, text/xml" gets JSON.
            if (lnk.Request.Accept == "application/xml")
            {
                returnEncoding = ReturnDataCoding.XML;
            }

            // Compares against the resource's own verb; a mismatch answers 405 in the chosen
            // encoding.
            if (resource.HttpMethod != lnk.Request.Method)
            {
                ConfigureResponse(lnk, HttpStatusCode.MethodNotAllowed, returnEncoding, new RestApiError(String.Format("Cette API ne prend pas en charge la méthode {0}", resource.HttpMethod)));
                return;
            }

            ProgressTraitment pgTraitment = lnk.Request.Traitment;
            // The progress scope covers authentication, the call and argument cleanup.
            using (pgTraitment.Doing("API {0}", lnk.Request.URI))
            {
                // These three arrays run parallel to Params. Values built here from the request
                // are disposed by this method; values from resolvers are not, and are released
                // through their cleanup callbacks instead.
                bool[] argsDispose = new bool[resource.Params.Length];
                ResolvePlugsArgsArgs.CleanUpArgHandler[] cleanupCallbacks = new ResolvePlugsArgsArgs.CleanUpArgHandler[resource.Params.Length];
                object[] argsValue = new object[resource.Params.Length];

                try
                {
                    WebSession session = null;

                    // There are three ways to authenticate: x-api-key "id/secret", x-api-key
                    // "@token@id", or an x-api-token header carrying the id. With none of them the
                    // call goes on anonymously.
                    string sessionToken = lnk.Request.Headers["x-api-key"];
                    if (sessionToken != null && sessionToken != "" && !sessionToken.StartsWith("@token@"))
                    {
                        // Authentification par identifiant secret
                        string[] sessionData = sessionToken.Split(_SessionSeparator, 2);

                        if (sessionData.Length == 2)
                        {
                            // An id the session manager does not know is handed to
                            // OnSessionOpenRequiredAsync, which may validate the secret and build
                            // a session.
                            session = _HttpServer.SessionsManager.FetchByEpId(sessionData[0]) as WebSession;
                            if (session == null)
                            {
                                RestApiResult<WebSession> sessionResult = await OnSessionOpenRequiredAsync(pgTraitment, lnk, sessionData[0], sessionData[1]);

                                if (sessionResult != null)
                                {
                                    if (sessionResult.ResponseCode != HttpStatusCode.OK)
                                    {
                                        sessionResult.ConfigureResponse(lnk);
                                        return;
                                    }
                                    else
                                    {
                                        session = sessionResult.Result;
                                        if(session != null)
                                        {
                                            // On la déclare auprès du manager de session, le problème c'est que le login côté client est faux !
                                            _HttpServer.SessionsManager.RegisterSession(session);
                                        }
                                    }
                                }
                            }
                        }

                        if (session != null)
                        {
                            (HttpStatusCode responseCode, RestApiError apiError) = await session.CollectEnvironmentAsync(pgTraitment, lnk).ConfigureAwait(false);

                            if(apiError != null)
                            {
                                ConfigureResponse(lnk, responseCode, returnEncoding, apiError);
                                return;
                            }
                        }

                        // A known id with a wrong secret is refused with the same 401 as an
                        // unknown one.
                        if (session == null || !session.CheckIdentity(sessionData[1]))
                        {
                            ConfigureResponse(lnk, HttpStatusCode.Unauthorized, returnEncoding, new RestApiError("Clé API non valide"));
                            return;
                        }
                    }
                    else
                    {
                        // Recherche d'un jeton (pour l'instant c'est l'epid CSessionLink.PID)
                        string sessionId = sessionToken != null && sessionToken.StartsWith("@token@") ? sessionToken.Substring(7) : lnk.Request.Headers["x-api-token"];

                        if (sessionId != null)
                        {
                            session = _HttpServer.SessionsManager.FetchById(sessionId) as WebSession;

                            if (session == null)
                            {
                                ConfigureResponse(lnk, HttpStatusCode.Unauthorized, returnEncoding, new RestApiError("Jeton non valide"));
                                return;
                            }
                            else
                            {
                                (HttpStatusCode responseCode, RestApiError apiError) = await session.CollectEnvironmentAsync(pgTraitment, lnk).ConfigureAwait(false);

                                if (apiError != null)
                                {
                                    ConfigureResponse(lnk, responseCode, returnEncoding, apiError);
                                    return;
                                }
                            }
                        }
                    }

                    // Runs for anonymous calls too, and before argument binding, where the
                    // WebSession resolver reads the request's session.
                    lnk.Request.ReinitSession(session);

                    // Anonymous calls are allowed unless the resource requires a session.
                    if (resource.NeedSession)
                    {
                        if (session == null)
                        {
                            ConfigureResponse(lnk, HttpStatusCode.Unauthorized, returnEncoding, new RestApiError("Vous devez vous identifier pour avoir accès à cette ressource."));
                            return;
                        }
                    }

                    // A session must list this API name among its granted APIs; anonymous calls
                    // skip this test.
                    if (session != null && !session.GrantedApi.Contains(resource.ApiName))
                    {
                        ConfigureResponse(lnk, HttpStatusCode.Forbidden, returnEncoding, new RestApiError(String.Format("Accès non autorisé à l'API {0}", resource.ApiName)));
                        return;
                    }

                    // When rights are required, an anonymous call or a session without rights gets
                    // 403, not 401.
                    if (resource.NeededRights != null && !(session != null && session.Rights != null && session.Rights.Contains(resource.NeededRights)))
                    {
                        ConfigureResponse(lnk, HttpStatusCode.Forbidden, returnEncoding, new RestApiError("Vous ne disposez pas des autorisations suffisantes pour accéder à cette ressource"));
                        return;
                    }

                    // Used for JSON bodies and for JSON values in the query or path; default
                    // values are kept and dates are read as ISO.
                    JsonSerializer jsonSerializer = new JsonSerializer() { DefaultValueHandling = DefaultValueHandling.Include, DateFormatHandling = DateFormatHandling.IsoDateFormat };

                    int argsIndex = 0;
                    foreach (RestApiParamInfo arg in resource.Params)
                    {
                        // Resolution order: a synchronous resolver registered for the exact
                        // parameter type, then an asynchronous one, then the request itself.
                        // Primitive types always come from the request, and the lookup is by exact
                        // type, so a subclass does not match a resolver registered for its base.
                        if (!arg.ParamInfo.ParameterType.IsPrimitive && _ResolvePlugsArgsCallbacks.TryGetValue(arg.ParamInfo.ParameterType, out ResolvePlugsArgsDelegate resolveParam))
                        {
                            // On attends l'utilisation des objets
                            var args = new ResolvePlugsArgsArgs(lnk, pgTraitment, arg.ParamInfo);
                            object argValue = resolveParam(args);
                            argsValue[argsIndex] = argValue;
                            argsDispose[argsIndex] = false;
                            cleanupCallbacks[argsIndex] = args.CleanUpCallback;
                        }
                        else if (!arg.ParamInfo.ParameterType.IsPrimitive && _ResolvePlugsArgsAsyncCallbacks.TryGetValue(arg.ParamInfo.ParameterType, out ResolvePlugsArgsAsyncDelegate resolveParamAsync))
                        {
                            // On attends l'utilisation des objets
                            var args = new ResolvePlugsArgsArgs(lnk, pgTraitment, arg.ParamInfo);
                            object argValue = await resolveParamAsync(args).ConfigureAwait(false);
                            argsValue[argsIndex] = argValue;
                            argsDispose[argsIndex] = false;
                            cleanupCallbacks[argsIndex] = args.CleanUpCallback;
                        }
                        else
                        {
                            argsDispose[argsIndex] = true;
                            // The leading '/' of the request path makes the first element empty,
                            // which lines up with the segment count that CreateResourceFromMethod
                            // stores in PathIndex, because that count includes the placeholder
                            // itself.
                            string[] pathSplit = lnk.Request.URI.AbsolutePath.Split('/');

                            if (arg.ParamLocation == RestApiParamInfo.ParameterLocation.Body)
                            {
                                // A string body is read whole. A Stream parameter gets the live
                                // request stream, which the finally block disposes after the call
                                // because it is marked as built here.
                                if (arg.ParamInfo.ParameterType == typeof(string))
                                {
                                    using (StreamReader reader = new StreamReader(lnk.Request.RequestBodyStream))
                                    {
                                        argsValue[argsIndex] = await reader.ReadToEndAsync();
                                    }
                                }
                                else if (typeof(Stream).IsAssignableFrom(arg.ParamInfo.ParameterType))
                                {
                                    argsValue[argsIndex] = lnk.Request.RequestBodyStream;
                                }
                                else
                                {
                                    using (MemoryStream inMemory = new MemoryStream())
                                    {
                                        // Met en mémoire le contenu de la requête pour évité tout problème d'accès avec une ressource pas tout à fait à jour (cf invalidate sync object).

                                        long hardLimit = 500 * 1024 * 1024; // On limite les uploads en entrées à cette limite vu qu'on stock en RAM sur cette version du serveur.
                                        byte[] copyBuffer = new byte[32768];
                                        int read = 0;
                                        long total = 0;
                                        do
                                        {
                                            read = await lnk.Request.RequestBodyStream.ReadAsync(copyBuffer, 0, copyBuffer.Length);
                                            if (read > 0)
                                            {
                                                await inMemory.WriteAsync(copyBuffer, 0, read);
                                                total += (uint)read;
                                                if (total > hardLimit)
                                                {
                                                    throw new HttpErrorException(HttpStatusCode.RequestEntityTooLarge, "La taille des données soumises dépasse la capacité du serveur", false); // Error
                                                }
                                            }
                                        } while (read > 0);

                                        // Rewound so that the deserializer reads from the first
                                        // byte.
                                        inMemory.Seek(0, SeekOrigin.Begin);

                                        // The Content-Type test ignores case and matches by
                                        // prefix; any other content type is read as JSON.
                                        if (lnk.Request.ContentType.ToLower().StartsWith("application/xml"))
                                        {
                                            argsValue[argsIndex] = new XmlSerializer(arg.ParamInfo.ParameterType).Deserialize(inMemory);
                                        }
                                        else
                                        {
                                            argsValue[argsIndex] = jsonSerializer.Deserialize(new JsonTextReader(new StreamReader(inMemory)), arg.ParamInfo.ParameterType);
                                        }
                                    }
                                }

                                // A null result, such as a JSON body "null", falls back to the
                                // parameter's default value. A parameter without a default reports
                                // DBNull.Value as its DefaultValue, whose type never matches, so
                                // it throws "missing parameter". A declared null default is
                                // accepted.
                                if (argsValue[argsIndex] == null)
                                {
                                    if (arg.ParamInfo.DefaultValue == null || arg.ParamInfo.DefaultValue.GetType() == arg.ParamInfo.ParameterType)
                                    {
                                        argsValue[argsIndex] = arg.ParamInfo.DefaultValue;
                                    }
                                    else
                                    {
                                        throw new LException("paramètre '{0}' manquant", arg.ParamInfo.Name);
                                    }
                                }
                            }
                            else
                            {
                                // Normalement si la route a bien été bindé c'est que tout est bon !
                                string inPath = null;
                                
                                // Query values are looked up by parameter name, and path values
                                // are URL-decoded segments, so "%20" turns into a space.
                                switch (arg.ParamLocation)
                                {
                                    case RestApiParamInfo.ParameterLocation.Query:
                                        inPath = lnk.Request.QueryData[arg.ParamInfo.Name];
                                        break;
                                    case RestApiParamInfo.ParameterLocation.Path:
                                        inPath = System.Web.HttpUtility.UrlDecode(pathSplit[arg.PathIndex]);
                                        break;
                                }

                                if (inPath != null)
                                {
                                    // A string is passed as it is. Other types use the
                                    // TypeConverter stored at registration when it can read
                                    // strings. Failing that, a value starting "<?xml" is read as
                                    // XML and anything else as JSON.
                                    if (arg.ParamInfo.ParameterType == typeof(string))
                                    {
                                        argsValue[argsIndex] = inPath;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            TypeConverter converter = arg.ParamConverter;

                                            if (converter != null)
                                            {
                                                argsValue[argsIndex] = converter.ConvertFromString(inPath);
                                            }
                                            else
                                            {
                                                using (StringReader reader = new StringReader(inPath))
                                                {
                                                    if (inPath.StartsWith("<?xml"))
                                                    {
                                                        argsValue[argsIndex] = new XmlSerializer(arg.ParamInfo.ParameterType).Deserialize(reader);
                                                    }
                                                    else
                                                    {
                                                        argsValue[argsIndex] = jsonSerializer.Deserialize(new JsonTextReader(reader), arg.ParamInfo.ParameterType);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Wraps any conversion error with the value, the
                                            // parameter name and the expected type. The catch
                                            // block below uses the innermost exception, so this
                                            // normally ends as 500.
                                            throw new LException(ex, "{0} n'est pas une valeur correcte pour le paramètre {1}, le type attendu est {2}", inPath, arg.ParamInfo.Name, arg.ParamInfo.ParameterType.Name);
                                        }
                                    }
                                }
                                else if (arg.ParamInfo.DefaultValue == null || arg.ParamInfo.DefaultValue.GetType() == arg.ParamInfo.ParameterType)
                                {
                                    argsValue[argsIndex] = arg.ParamInfo.DefaultValue;
                                }
                                else
                                {
                                    throw new LException("paramètre '{0}' manquant", arg.ParamInfo.Name);
                                }
                            }
                        }

                        argsIndex++;
                    }

                    // Set before the call, so a method that takes the HttpResponse can change it;
                    // a Stream result is sent with whatever value it has afterwards.
                    lnk.ContentType = resource.ResponseContentType;

                    // The usage counter is keyed "api_" plus the declaring type's full name and
                    // the method name.
                    MetricsManager.App.AddUsage("api_" + resource.Method.DeclaringType.FullName + "." + resource.Method.Name, true);
                    Type returnType = resource.Method.ReturnType;
                    // For Task and void methods nothing is written here, so the response is
                    // whatever the method configured itself.
                    if (returnType == typeof(Task) || returnType == typeof(void))
                    {
                        if (returnType == typeof(Task))
                        {
                            await (Task)resource.Method.Invoke(resource.ApiInstance, argsValue);
                        }
                        else
                        {
                            resource.Method.Invoke(resource.ApiInstance, argsValue);
                        }
                    }
                    else
                    {
                        object result = null;

                        // Task<T> has Task as its base type. Once the task is awaited, its value
                        // is read through the cached Result property, because its static type is
                        // unknown.
                        if (returnType.BaseType == typeof(Task))
                        {
                            Task task = (Task)resource.Method.Invoke(resource.ApiInstance, argsValue);
                            await task;

                            result = resource.AsyncResultGetter.GetValue(task);
                        }
                        else
                        {
                            result = resource.Method.Invoke(resource.ApiInstance, argsValue);
                        }

                        // An IRestApiResult configures its own response, a Stream is sent with the
                        // current content type and status, and anything else is serialized with
                        // the status the method may have set.
                        if (result is IRestApiResult customResult)
                        {
                            customResult.ConfigureResponse(lnk);
                        }
                        else if (result is Stream returnContentStream)
                        {
                            lnk.ConfigureResponseStream(returnContentStream, lnk.ContentType, lnk.ResponseCode, true);
                        }
                        else
                        {
                            ConfigureResponse(lnk, lnk.ResponseCode, returnEncoding, result);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reflection wraps errors from synchronous methods in
                    // TargetInvocationException, so one level is removed; awaited tasks throw the
                    // method's exception directly.
                    if (ex is TargetInvocationException && ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                    }

                    Exception eex = ex;

                    // Walks to the innermost exception, which decides logging and status: an
                    // LException wrapping HttpErrorException(404) answers 404.
                    for (; eex.InnerException != null; eex = eex.InnerException) { }

                    // Everything is logged except an HttpErrorException whose API-error flag is
                    // set.
                    if (!(eex is HttpErrorException) || (eex is HttpErrorException && !((HttpErrorException)eex).APIError))
                    {
                        lnk.Request.Logs.Log(LogLevel.ERROR, "Erreur à l'exécution de l'API {0}", ex, lnk.Request.URI.AbsolutePath);
                    }

                    // The innermost exception sets the status: an HttpErrorException gives its own
                    // code, FileNotFoundException gives 404, and anything else gives 500.
                    HttpStatusCode resultCode = HttpStatusCode.InternalServerError;

                    if (eex is HttpErrorException)
                    {
                        resultCode = ((HttpErrorException)eex).ErrorCode;
                    }
                    else if (eex is FileNotFoundException)
                    {
                        resultCode = HttpStatusCode.NotFound;
                    }

                    // The error body is built from the outer exception, after unwrapping, not from
                    // the innermost one.
                    ConfigureResponse(lnk, resultCode, returnEncoding, new RestApiError(ex));
                }
                finally
                {
                    // Runs after early returns as well. Values built here that are IDisposable are
                    // disposed, and resolver cleanup callbacks run; entries never reached because
                    // binding stopped early are null and are skipped.
                    int i = 0;
                    foreach (object arg in argsValue)
                    {
                        if (argsDispose[i])
                        {
                            IDisposable disp = arg as IDisposable;
                            if (disp != null)
                            {
                                disp.Dispose();
                            }
                        }

                        if (cleanupCallbacks[i] != null)
                        {
                            cleanupCallbacks[i].Invoke();
                        }

                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Guess the HTTP verb based on the method naming
        /// </summary>
        /// <param name="methodInfo">The method to analyze</param>
        /// <returns>The http method guessed from the name</returns>
        public static string GuessActionFromMethodName(MethodInfo methodInfo)
        {
            int partIndex = 1;

            while (partIndex < methodInfo.Name.Length && !Char.IsUpper(methodInfo.Name[partIndex]))
            {
                partIndex++;
            }

            string infiniteVerb = methodInfo.Name.Substring(0, partIndex);

            switch (infiniteVerb.ToLower())
            {
                case "get": return "GET";
                case "put": return "PUT";
                case "post": return "POST";
                case "delete": return "DELETE";
                case "patch": return "PATCH";
            }

            throw new NotSupportedException(String.Format("Méthode HTTP {0} inconnu, renommez la méthode {1}.{2}", infiniteVerb, methodInfo.DeclaringType.FullName, methodInfo.Name));
        }

        /// <summary>
        /// Builds the endpoint for one method. The route is apiPath plus the attribute's Route or,
        /// without one, the name left after the verb prefix. Each parameter is located in the path,
        /// the query or the body, and the session rule and rights are read from the attributes.
        /// </summary>
        private RestApiResource CreateResourceFromMethod(string apiName, string apiPath, MethodInfo method, object apiInstance, bool? entireApiNeedSession, RestApiAttribute attr = null)
        {
            if (attr == null)
            {
                attr = method.GetCustomAttribute<RestApiAttribute>();
                if (attr == null)
                {
                    throw new Exception("Vous devez indiquer la définition de la méthode !");
                }
            }

            // Chargement des droits nécessaires pour accèder à la méthode.
            List<CSTRights[]> binaries = null;
            // Each RestApiRightAttribute with non-null rights adds one array; with none,
            // NeededRights stays null and no rights are checked.
            foreach (RestApiRightAttribute needed in method.GetCustomAttributes<RestApiRightAttribute>())
            {
                if (needed._Rights != null)
                {
                    if (binaries == null)
                    {
                        binaries = new List<CSTRights[]>();
                    }

                    binaries.Add(needed._Rights);
                }
            }

            string actionDefault = GuessActionFromMethodName(method);
            // The name left after the verb prefix is used when no route is given;
            // "GetOrderLinesAsync" returning Task<T> gives "OrderLines", and the "Async" suffix is
            // removed only from Task-returning methods.
            string actionName = method.Name.Substring(actionDefault.Length);

            if (actionName.EndsWith("Async") && (method.ReturnType == typeof(Task) || method.ReturnType.BaseType == typeof(Task)))
            {
                actionName = actionName.Substring(0, actionName.Length - 5);
            }

            // An empty apiPath adds no separator, so "Orders/{id}" stays as it is.
            string sessionPath = apiPath + (apiPath != "" ? "/" : "") + (attr.Route != null ? attr.Route : actionName);
            string[] pathDetails = sessionPath.Split('/');
            List<RestApiParamInfo> paramsInfo = new List<RestApiParamInfo>();
            foreach (ParameterInfo param in method.GetParameters())
            {
                RestApiParamInfo pInf = new RestApiParamInfo(param);

                // The converter is picked once here; one that cannot read strings is dropped so
                // that the request falls back to XML or JSON parsing.
                if (param.ParameterType != typeof(string))
                {
                    pInf.ParamConverter = TypeDescriptor.GetConverter(param.ParameterType);

                    if (!pInf.ParamConverter.CanConvertFrom(typeof(string)))
                    {
                        pInf.ParamConverter = null;
                    }
                }

                pInf.ParamLocation = RestApiParamInfo.ParameterLocation.Query;

                string pName = '{' + param.Name + '}';

                // The placeholder has to follow a '/' somewhere in the full path, so a route that
                // starts with "{id}" is treated as a path parameter only when apiPath is not
                // empty.
                if (sessionPath.Contains("/" + pName)) // Routes ne doivent pas commencer par /
                {
                    pInf.ParamLocation = RestApiParamInfo.ParameterLocation.Path;

                    // PathIndex goes up once per segment, up to and including the placeholder, so
                    // for "Sales/Orders/{id}" it rises by three.
                    foreach (string pathDetail in pathDetails)
                    {
                        pInf.PathIndex++;
                        if (pathDetail == pName)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Parameters not in the path come from the query unless RestApiParamAttribute
                    // puts them in the body.
                    RestApiParamAttribute argParamAttr = param.GetCustomAttribute<RestApiParamAttribute>();

                    if (argParamAttr != null && argParamAttr.Location == ParamLocation.Body)
                    {
                        pInf.ParamLocation = RestApiParamInfo.ParameterLocation.Body;
                    }
                }

                paramsInfo.Add(pInf);
            }

            // Usage normal pour le mode d'authentification strict
            bool? needSession = (method.GetCustomAttribute<RestApiNeedSessionAttribute>() is RestApiNeedSessionAttribute isNeedSessionAttr ? isNeedSessionAttr.NeedSession : entireApiNeedSession);

            // On vérifie si on utilise un mode d'authentification non strict, par exemple un jeton JWT
            if (needSession == null)
            {
                // On est dans le cas non-strict où on ne sait pas encore le levée de la session à ce point.
                foreach (RestApiParamInfo pInf in paramsInfo)
                {
                    // Si les APIs prens des objets JWT / Session en paramètre, on va déclencher la création de session
                    if (pInf.ParamInfo.ParameterType.IsSubclassOf(typeof(HttpSession)))
                    {
                        needSession = true;
                    }
                }
            }

            // The response content type defaults to "application/octet-stream"; it is used only
            // when a method returns a Stream or writes the response itself.
            return new RestApiResource()
            {
                ApiName = apiName,
                Path = sessionPath,
                HttpMethod = actionDefault,
                Params = paramsInfo.ToArray(),
                Method = method,
                ApiInstance = apiInstance,
                Attr = attr,
                NeedSession = needSession.GetValueOrDefault(),
                NeededRights = binaries?.ToArray(),
                ResponseContentType = attr.ContentType ?? "application/octet-stream"
            };
        }
    }
}
