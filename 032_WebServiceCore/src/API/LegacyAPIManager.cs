/*
 * Publishes methods of classes that implement IPHCAPI as HTTP endpoints on an embedded HttpServer.
 * It can scan every loaded assembly at construction. For each qualifying class, __BuildResources
 * obtains one shared instance through GetAPIInstance and wraps every method marked with
 * PHCAPIAttribute in a callback resource built by CreateResourceFromMethod. It also records each
 * such method in _CollectedPlugsMethod for the help index. At request time the callback does one
 * of two things: with "?doc" it renders an HTML help page through BuildDoc and its helpers;
 * otherwise it checks the security policy, binds arguments from the query string, the request body
 * or the base class's injection resolvers, invokes the method and writes the result as XML, JSON
 * or plain text. Failures become a PHCAPIError body with a mapped status code, and a finally step
 * disposes or cleans up every argument.
 */
namespace WebServiceCore.API
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.IO.Compression;
	using System.Linq;
	using System.Net;
	using System.Reflection;
	using System.Security;
	using System.Security.Cryptography.X509Certificates;
	using System.Web;
	using System.Web.Script.Serialization;
	using System.Xml.Serialization;
	using EmbeddedHttpServer;
	using EmbeddedHttpServer.Constants;
	using EmbeddedHttpServer.Core;
	using HttpRequest = EmbeddedHttpServer.Core.HttpRequest;
	using HttpResponse = EmbeddedHttpServer.Core.HttpResponse;
	using EmbeddedHttpServer.Exceptions;
	using IOLicence;
	using LoadResources;
	using Newtonsoft.Json;
	using RepGestionBase;
	using RepGestionSQL;
	using SecurityPolicy;
	using TemplateObjet;

	/// <summary>
	/// Relies on the base APIManager for the injection resolver table _ResolvePlugsArgsCallbacks,
	/// SetInjectionResolver and the OnResolvePlugsInstance hook used below.
	/// </summary>
	public class LegacyAPIManager : APIManager
	{
		/// <summary>
		/// Registration problems are logged to the "core-api" channel. Errors raised while serving
		/// a request go to the request's own logger instead.
		/// </summary>
		private readonly logger.ULog APILogs;
		/// <summary>
		/// Discovered endpoints are named BasePath + "/" + declaring type name + "." + method name,
		/// e.g. "/core/api/Foo.Bar".
		/// </summary>
		private readonly string BasePath = "/core/api";
		/// <summary>
		/// Caches the instances GetAPIInstance had to construct itself, so each API type is built
		/// at most once per manager and then shared by all of its endpoints.
		/// </summary>
		private ConcurrentDictionary<Type, object> _SelfCreatedInstances = new ConcurrentDictionary<Type, object>();
		/// <summary>
		/// Every method turned into an endpoint by __BuildResources, in registration order. It
		/// drives both the help drop-down and the landing redirect. Methods added through
		/// AddAPIFromMethod are not recorded here.
		/// </summary>
		private List<MethodInfo> _CollectedPlugsMethod = new List<MethodInfo>();

		public LegacyAPIManager( HttpServer httpServer, ReplicationDaemon daemon, bool autoDiscoverAPI = true )
			: base(daemon)
		{
			// Created before CollectAPI runs, because discovery logs each assembly or type it
			// fails to load.
			APILogs = httpServer.Logs.CreateLogOperation("core-api");

			if ( autoDiscoverAPI ) {
				CollectAPI(httpServer);
			}

			// Only the first collected method is used: the loop breaks on its first pass. With
			// Foo.Bar first, the landing URL is "/core/api/Foo.Bar?doc".
			string helpPath = null;

			foreach ( MethodInfo method in _CollectedPlugsMethod ) {
				helpPath = BasePath + "/" + method.DeclaringType.Name + "." + method.Name + "?doc";
				break;
			}

			// With discovery off or no API found, no redirect is registered and "/core/api/" is
			// left unhandled here.
			if ( helpPath != null ) {
				httpServer.AddResource(new HttpResourceRedirection(BasePath + "/", helpPath, false));
			}

			// Serves the stylesheet that BuildDoc pulls in with an @import, so help pages are
			// styled without any file on disk.
			httpServer.AddResource(new HttpResourceFromManifest("/core/resources/core-api-doc.css", "WebServiceCore.API.Resources.core-api-doc.css"));

			// These resolvers let parameters of the server, response, request or manager type be
			// supplied per call from the current request context. Such parameters are never read
			// from the query string and are hidden in the generated documentation.
			SetInjectionResolver(( APIManager.ResolvePlugsArgsArgs args ) => args.HttpServer, false);
			SetInjectionResolver(( APIManager.ResolvePlugsArgsArgs args ) => args.HttpResponse, false);
			SetInjectionResolver(( APIManager.ResolvePlugsArgsArgs args ) => args.HttpResponse.Request, false);
			// Captures this manager, so an API method can take a LegacyAPIManager parameter, for
			// example to call UserSessionEnvironmentDrain.
			SetInjectionResolver(( APIManager.ResolvePlugsArgsArgs args ) => this, false);
		}

		/// <summary>
		/// Name-based overload. Failures, including an unknown type name, are logged and never
		/// rethrown to the caller.
		/// </summary>
		public void AddAPIFromType( HttpServer httpServer, string path, string type )
		{
			try {
				// Type.GetType with a plain name only searches the calling assembly and mscorlib,
				// so types elsewhere need an assembly-qualified name.
				Type targetClassType = Type.GetType(type);

				if ( targetClassType == null ) {
					throw new Exception("Le type n'a pas été trouvé");
				}

				AddAPIFromType(httpServer, path, targetClassType);
			}
			catch ( Exception e ) {
				APILogs.Log(logger.LogLevel.ERROR, "Impossible d'ajouter l'API de type {0}", e, type);
			}
		}

		/// <summary>
		/// Non-class types are ignored without logging. path is used as a prefix for Type.Method,
		/// so it needs a trailing "/" to produce a separated URL.
		/// </summary>
		public void AddAPIFromType( HttpServer httpServer, string path, Type type )
		{
			try {
				if ( type.IsClass ) {
					// Vérifie que cette classe implemente bien IPHCAPI
					bool implIPHCAPI = false;
					// GetInterfaces also returns interfaces inherited from base classes, so a
					// subclass of an IPHCAPI class qualifies too.
					foreach ( Type interfaceType in type.GetInterfaces() ) {
						implIPHCAPI |= (interfaceType == typeof(IPHCAPI));
					}

					if ( !implIPHCAPI ) {
						throw new LException("Le type {0} n'est pas une API", type.Name);
					}

					// Besides returning the resources, this call appends the type's endpoint
					// methods to _CollectedPlugsMethod, so they appear in the help index.
					HttpResource[] resources = __BuildResources(httpServer, path, _CollectedPlugsMethod, type);

					if ( resources != null ) {
						foreach ( HttpResource resource in resources ) {
							httpServer.AddResource(resource);
						}
					}
				}
			}
			catch ( Exception e ) {
				APILogs.Log(logger.LogLevel.ERROR, "Impossible d'ajouter l'API de type {0}", e, type.Name);
			}
		}

		/// <summary>
		/// Resolution order: an external handler through OnResolvePlugsInstance, then this
		/// manager's cache, then construction. An instance supplied by a handler is not cached, so
		/// the handler is consulted on every call.
		/// </summary>
		public object GetAPIInstance( HttpServer httpServer, Type apiType )
		{
			ResolvePlugsInstanceEventArgs args = new ResolvePlugsInstanceEventArgs(httpServer, apiType);
			OnResolvePlugsInstance(args);

			object instance = args.InstanceResolved;

			if ( instance != null ) {
				return instance;
			}

			// TryGetValue leaves instance null on a miss, so the null check covers both "not
			// cached" and "handler returned nothing".
			_SelfCreatedInstances.TryGetValue(apiType, out instance);

			if ( instance != null ) {
				return instance;
			}

			// Assembly.CreateInstance uses the public parameterless constructor and returns null
			// only when the type name is not found in that assembly. A missing constructor raises
			// an exception instead.
			instance = apiType.Assembly.CreateInstance(apiType.FullName);

			if ( instance == null ) {
				throw new Exception(string.Format("Impossible de créer une instance du type demandé ({0})", apiType.FullName));
			}

			// TryAdd keeps the first instance stored for a type.
			_SelfCreatedInstances.TryAdd(apiType, instance);

			return instance;
		}

		/// <summary>
		/// Registers one method under path + declaring type name + "." + methodName.
		/// CreateResourceFromMethod throws when the method lacks PHCAPIAttribute. GetMethod also
		/// throws when the name is overloaded. Both cases end up logged here.
		/// </summary>
		public void AddAPIFromMethod( HttpServer httpServer, string path, Type methodType, string methodName )
		{
			try {
				if ( methodType.GetMethod(methodName) == null ) {
					throw new Exception("Méthode introuvable");
				}

				// The instance is resolved now, at registration, and reused by every request to
				// this endpoint.
				httpServer.AddResource(CreateResourceFromMethod(httpServer, path, methodType.GetMethod(methodName), GetAPIInstance(httpServer, methodType)));
			}
			catch ( Exception e ) {
				APILogs.Log(logger.LogLevel.ERROR, "Impossible d'ajouter l'API {0}.{1}", e, methodType.Name, methodName);
			}
		}

		/// <summary>
		/// Scans every assembly loaded at the time of the call. Assemblies loaded later are not
		/// seen unless they are added through AddAPIFromType.
		/// </summary>
		private void CollectAPI( HttpServer httpServer )
		{
			foreach ( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() ) {
				// GetTypes can throw for assemblies whose types fail to load. The outer catch then
				// skips only that assembly.
				try {
					foreach ( Type type in assembly.GetTypes() ) {
						// Per-type catch, so one type whose instance cannot be created does not
						// stop the rest of its assembly.
						try {
							if ( type.IsClass ) {
								// Vérifie que cette classe implemente bien IPHCAPI
								bool implIPHCAPI = false;
								foreach ( Type interfaceType in type.GetInterfaces() ) {
									implIPHCAPI |= (interfaceType == typeof(IPHCAPI));
								}
								if ( implIPHCAPI ) {
									// All discovered APIs share one prefix, so two API classes
									// with the same simple name would produce the same resource
									// paths.
									HttpResource[] resources = __BuildResources(httpServer, BasePath + "/", _CollectedPlugsMethod, type);
									if ( resources != null ) {
										foreach ( HttpResource resource in resources ) {
											httpServer.AddResource(resource);
										}
									}
								}
							}
						}
						catch ( Exception e ) {
							APILogs.Log(logger.LogLevel.ERROR, "Impossible d'ajouter le type {0}", e, type.Name);
						}
					}
				}
				catch ( Exception e ) {
					// Nested try, because GetName itself may fail on a broken assembly. The
					// fallback logs without the name.
					try {
						APILogs.Log(logger.LogLevel.ERROR, "Impossible de charger un assembly {0}", e, assembly.GetName().Name);
					}
					catch {
						APILogs.Log(logger.LogLevel.ERROR, "Impossible de charger un assembly !", e);
					}
				}
			}
		}

		#region Génération de la documentation

		/// <summary>
		/// Writes a drop-down of every collected method. Choosing one navigates to path +
		/// "Type.Method" + "?doc". The current entry is marked selected when the request path and
		/// query start with that method's doc URL, so "/core/api/Foo.Bar?doc&amp;docType=X" still
		/// selects Foo.Bar.
		/// </summary>
		private void BuildDocIndex( StreamWriter webPageWriter, HttpRequest request, string path )
		{
			webPageWriter.Write("<form name=\"method_choice\" action=\"#\">");
			webPageWriter.Write("Méthode à consulter : ");
			webPageWriter.Write("<select name=\"methods\" size=\"1\" onchange=\"window.location='" + path + "' + this.options[this.selectedIndex].value + '?doc'\">");
			foreach ( MethodInfo method in _CollectedPlugsMethod ) {
				string txt = path + method.DeclaringType.Name + "." + method.Name + "?doc";

				webPageWriter.Write("<option value='");
				webPageWriter.Write(method.DeclaringType.Name + "." + method.Name);
				webPageWriter.Write("'");
				if ( request.URI.PathAndQuery.StartsWith(txt) ) {
					webPageWriter.Write(" selected");
				}
				webPageWriter.Write(">");
				webPageWriter.Write(method.DeclaringType.Name + "." + method.Name);
				webPageWriter.Write("</option>");
			}

			webPageWriter.Write("</select>");
			webPageWriter.Write("</form>");
		}

		/// <summary>
		/// Renders a type name for the help pages. Arrays become element + "[]". Nullable&lt;T&gt;
		/// becomes T flagged "(Optionnel)". Generic enumerables become their first enumerated type
		/// + "[]". Anything else becomes a link: to the docType page for enums and for types
		/// without a string converter, and to an external search for simple convertible types.
		/// </summary>
		private void BuildDocTypeLink( StreamWriter webPageWriter, MethodInfo methodInfo, string path, Type type, bool nullable = false )
		{
			if ( type.IsArray ) {
				// The nullable flag is not forwarded, so an array of nullable elements is shown
				// without "(Optionnel)" on the array itself.
				BuildDocTypeLink(webPageWriter, methodInfo, path, type.GetElementType());
				webPageWriter.Write("[]");
			}
			else if ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Nullable<>) ) {
				foreach ( Type gtype in type.GetGenericArguments() ) {
					BuildDocTypeLink(webPageWriter, methodInfo, path, gtype, true);
				}
			}
			else if ( type.GetInterface("IEnumerable") != null && type.IsGenericType && type.GetMethod("GetEnumerator") != null ) {
				MethodInfo method = type.GetMethod("GetEnumerator");

				if ( method != null ) {
					// For List<int>, GetEnumerator returns the nested List<int>.Enumerator, whose
					// generic arguments are [int], so the output is "int[]". If there are no
					// generic arguments, nothing is written.
					Type[] genericArgs = method.ReturnType.GetGenericArguments();

					if ( genericArgs != null && genericArgs.Length > 0 ) {
						BuildDocTypeLink(webPageWriter, methodInfo, path, genericArgs[0]);
						webPageWriter.Write("[]");
					}
				}
			}
			else {
				// TypeDescriptor returns the base TypeConverter for classes with no converter.
				// That converter cannot convert from string, so complex classes take the docType
				// link.
				TypeConverter converter = TypeDescriptor.GetConverter(type);

				// Enums can be converted from strings, but they are forced onto the docType link
				// so their values table can be shown.
				if ( type.IsEnum || converter == null || !converter.CanConvertFrom(typeof(string)) ) {
					webPageWriter.Write("<a href='");
					webPageWriter.Write(path);
					webPageWriter.Write(methodInfo.DeclaringType.Name + "." + methodInfo.Name + "?doc&docType=");
					// The full name is URL-encoded so it can travel in the docType query. BuildDoc
					// resolves it back into a Type.
					webPageWriter.Write(HttpUtility.UrlEncode(type.FullName));
					webPageWriter.Write("'>");
					webPageWriter.Write(type.Name);
					if ( nullable ) {
						webPageWriter.Write(" (Optionnel)");
					}
					webPageWriter.Write("</a>");
				}
				else {
					// Uses the Write(format, arg) overload, so {0} is replaced with the encoded
					// full name.
					webPageWriter.Write("<a href='http://social.msdn.microsoft.com/Search/fr-FR?query={0}'>", HttpUtility.UrlEncode(type.FullName));
					webPageWriter.Write(type.Name);
					if ( nullable ) {
						webPageWriter.Write(" (Optionnel)");
					}
					webPageWriter.Write("</a>");
				}
			}
		}

		/// <summary>
		/// Writes the type's DescriptionAttribute text (inherited attributes included). It then
		/// writes either an enum table of name, description and numeric value, or a member table
		/// for a class.
		/// </summary>
		private void BuildDocComplexType( StreamWriter webPageWriter, MethodInfo methodInfo, string path, Type complexType )
		{
			webPageWriter.Write("<p>");
			object[] attributes = complexType.GetCustomAttributes(typeof(DescriptionAttribute), true);

			if ( attributes != null && attributes.Length > 0 ) {
				foreach ( object attribute in attributes ) {
					webPageWriter.Write(((System.ComponentModel.DescriptionAttribute)attribute).Description);
				}
			}
			else {
				webPageWriter.Write("Non documenté");
			}
			webPageWriter.Write("</p>");

			// it's an enum
			if ( complexType.IsEnum ) {
				webPageWriter.Write("<table class='t-args'>");
				webPageWriter.Write("<thead>");
				webPageWriter.Write("<tr>");
				webPageWriter.Write("<th>");
				webPageWriter.Write("Nom");
				webPageWriter.Write("</th>");
				webPageWriter.Write("<th>");
				webPageWriter.Write("Description");
				webPageWriter.Write("</th>");
				webPageWriter.Write("<th>");
				webPageWriter.Write("Valeur");
				webPageWriter.Write("</th>");
				webPageWriter.Write("</tr>");
				webPageWriter.Write("</thead>");

				// Enum.GetValues yields boxed enum values. Enum.GetName maps each one back to its
				// member name for the field lookup below.
				foreach ( object value in Enum.GetValues(complexType) ) {
					string memberName = Enum.GetName(complexType, value);

					webPageWriter.Write("<tr>");

					webPageWriter.Write("<th class='parameter-name'>");
					webPageWriter.Write(memberName);
					webPageWriter.Write("</th>");

					webPageWriter.Write("<td class='parameter-txt'>");
					string memberDescription = "Non documenté";
					// Any failure while reading or translating a member description leaves "Non
					// documenté". Enum descriptions are the only ones passed through
					// LoadPack.Translate.
					try {
						object[] memberAttributes = complexType.GetField(memberName).GetCustomAttributes(typeof(DescriptionAttribute), false);

						if ( memberAttributes.Length > 0 ) {
							memberDescription = LoadResources.LoadPack.Translate(((System.ComponentModel.DescriptionAttribute)memberAttributes[0]).Description);
						}
					}
					catch {
					}

					webPageWriter.Write(memberDescription);
					webPageWriter.Write("</td>");

					webPageWriter.Write("<td class='parameter-txt'>");
					if ( value != null ) {
						// The value column unboxes the enum value to int before printing.
						webPageWriter.Write(((int)value).ToString());
					}
					webPageWriter.Write("</td>");

					webPageWriter.Write("</tr>");
				}

				webPageWriter.Write("</table>");
			}
			else {
				webPageWriter.Write("<table class='t-args'>");
				webPageWriter.Write("<thead>");
				webPageWriter.Write("<tr>");
				webPageWriter.Write("<th>");
				webPageWriter.Write("Nom");
				webPageWriter.Write("</th>");
				webPageWriter.Write("<th>");
				webPageWriter.Write("Type");
				webPageWriter.Write("</th>");
				webPageWriter.Write("<th>");
				webPageWriter.Write("Description");
				webPageWriter.Write("</th>");
				webPageWriter.Write("</tr>");
				webPageWriter.Write("</thead>");

				// it's a class
				foreach ( MemberInfo member in complexType.GetMembers() ) {
					Type memberType = null;

					if ( member.MemberType == MemberTypes.Property ) {
						PropertyInfo property = member as PropertyInfo;

						if ( property != null && property.CanRead && property.CanWrite ) {
							memberType = property.PropertyType;
						}
					}
					else if ( member.MemberType == MemberTypes.Field ) {
						FieldInfo field = member as FieldInfo;

						if ( field != null ) {
							memberType = field.FieldType;
						}
					}

					if ( memberType != null ) {
						webPageWriter.Write("<tr>");
						webPageWriter.Write("<td class='parameter-name'>");
						webPageWriter.Write(member.Name);
						webPageWriter.Write("</td>");
						webPageWriter.Write("<td class='parameter-type'>");
						// Member types are linked as well, so nested complex types can be browsed
						// one page at a time.
						BuildDocTypeLink(webPageWriter, methodInfo, path, memberType);
						webPageWriter.Write("</td>");
						webPageWriter.Write("<td class='parameter-txt'>");

						object[] memberAttributes = member.GetCustomAttributes(typeof(DescriptionAttribute), true);

						if ( memberAttributes != null && memberAttributes.Length > 0 ) {
							foreach ( object attribute in memberAttributes ) {
								webPageWriter.Write(((System.ComponentModel.DescriptionAttribute)attribute).Description);
							}
						}
						else {
							webPageWriter.Write("Non documenté");
						}

						webPageWriter.Write("</td>");
						webPageWriter.Write("</tr>");
					}
				}

				webPageWriter.Write("</table>");
			}
		}

		/// <summary>
		/// Construit la page HTML indiquant l'aide à propos d'une méthode d'API
		/// </summary>
		/// <param name="response"></param>
		/// <param name="request"></param>
		/// <param name="path"></param>
		/// <param name="typeToDoc"></param>
		/// <param name="methodToDoc"></param>
		private void BuildDoc( StreamWriter webPageWriter, HttpRequest request, string path, Type typeToDoc, MethodInfo methodToDoc, PHCAPIAttribute attrMethod, ParameterInfo[] argsInfo, bool[] argsInternal )
		{
			webPageWriter.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\"\r\n \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n");
			webPageWriter.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"fr\" lang=\"fr\">\r\n");
			webPageWriter.Write("<head>");
			webPageWriter.Write("<title>Polaris API - {0}</title>", methodToDoc.DeclaringType.Name + "." + methodToDoc.Name);
			webPageWriter.Write("<style type='text/css' media='all'>@import url(/core/resources/core-api-doc.css);</style>");
			webPageWriter.Write("</head>");
			webPageWriter.Write("<body>");
			webPageWriter.Write("<div id='bandeau'>");
			webPageWriter.Write("<h1>{0} WebService API [Obsolète]</h1>", LoadPack.ProductName);
			webPageWriter.Write("<p class='version'>Version {0}</p>", LoadPack.ProductVersionToString());
			webPageWriter.Write("</div>");
			webPageWriter.Write("<div id='api-index'>");
			BuildDocIndex(webPageWriter, request, path);
			webPageWriter.Write("</div>");
			webPageWriter.Write("<div id='api-body'>");

			if ( request.QueryData["docType"] != null ) {
				// Falls back to scanning each loaded assembly, because a plain full name given to
				// Type.GetType only finds types in the calling assembly and mscorlib.
				Type type = Type.GetType(request.QueryData["docType"]);
				if ( type == null ) {
					foreach ( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() ) {
						type = asm.GetType(request.QueryData["docType"], false);

						if ( type != null ) {
							break;
						}
					}
				}

				if ( type == null ) {
					webPageWriter.Write("Type inconnu ?!");
				}
				else {
					webPageWriter.Write("<div class='args'>");
					webPageWriter.Write("<h2>Type {0}</h2>", type.FullName);
					BuildDocComplexType(webPageWriter, methodToDoc, path, type);
					webPageWriter.Write("</div>");
				}
			}
			else {
				// handleOutput mirrors the callback's choice between serializing a result and
				// returning plain text. That makes "output" meaningful only for non-void methods
				// whose declared return type has no string converter. The callback itself tests
				// the converter of the runtime result.
				bool handleOutput = false;

				if ( methodToDoc.ReturnType != typeof(void) ) {
					TypeConverter converter = TypeDescriptor.GetConverter(methodToDoc.ReturnType);

					if ( converter == null || !converter.CanConvertFrom(typeof(string)) ) {
						handleOutput = true;
					}
				}

				// GetCustomAttributes returns an empty array rather than null, so a class without
				// PHCAPIDocAttribute simply writes no paragraph.
				object[] classAttributes = typeToDoc.GetCustomAttributes(typeof(PHCAPIDocAttribute), true);

				if ( classAttributes != null ) {
					foreach ( PHCAPIDocAttribute classAttribute in classAttributes ) {
						webPageWriter.Write("<p class='prp'>");
						webPageWriter.Write(classAttribute.HelpTxt);
						webPageWriter.Write("</p>");
						if ( classAttribute.Remarks != null && classAttribute.Remarks != "" ) {
							webPageWriter.Write("<p class='remarks'><span class='lbl'>Remarques</span>&nbsp;: ");
							webPageWriter.Write(classAttribute.Remarks);
							webPageWriter.Write("</p>");
						}
					}
				}

				webPageWriter.Write("<h2>Methode {0}.{1}</h2>", methodToDoc.DeclaringType.Name, methodToDoc.Name);

				webPageWriter.Write("<div class=\"obsolete\">");
				webPageWriter.Write("⚠\uFE0F⚠\uFE0F⚠\uFE0F <strong>Ce webservice a été déclaré obsolète et sera prochainement retiré du backoffice Polaris.</strong><br>");
				webPageWriter.Write("Vous devez utiliser nos nouvelles API REST dont vous trouverez la <a href=\"/api\">documentation ici</a>.<br>");
				webPageWriter.Write("Si vous utilisez ces webservices, merci de vous rapprochez rapidement de votre commercial pour obtenir un accès à nos nouvelles API.<br>");
				webPageWriter.Write("</div>");

				// The displayed call URL is rebuilt from the request's scheme and host plus the
				// same resource name the endpoint was registered under.
				webPageWriter.Write("<p class='appel'><span class='lbl'>Appel Web&nbsp;:</span> <span class='vlr'>{0}{1}</span></p>", request.URI.Scheme + "://" + request.URI.Host, path + methodToDoc.DeclaringType.Name + "." + methodToDoc.Name);
				webPageWriter.Write("<p class='signature'>");
				webPageWriter.Write("<span class='return-type'>");
				if ( methodToDoc.ReturnType == typeof(void) ) {
					webPageWriter.Write("void");
				}
				else {
					BuildDocTypeLink(webPageWriter, methodToDoc, path, methodToDoc.ReturnType);
				}
				webPageWriter.Write("</span>");
				webPageWriter.Write(" ");
				webPageWriter.Write("<span class='method-name'>");
				webPageWriter.Write(methodToDoc.DeclaringType.Name);
				webPageWriter.Write(".");
				webPageWriter.Write(methodToDoc.Name);
				webPageWriter.Write("</span>");

				webPageWriter.Write("<span class='parameters'>");
				webPageWriter.Write("&nbsp;(");

				bool isFirst = true;
				// Injected parameters are skipped, so the signature lists only what a caller sends
				// in the query or body.
				for ( int i = 0 ; i < argsInternal.Length ; i++ ) {
					if ( !argsInternal[i] ) {
						ParameterInfo info = argsInfo[i];

						if ( isFirst ) {
							isFirst = false;
						}
						else {
							webPageWriter.Write(", ");
						}
						// A parameter counts as optional when its default is null or has exactly
						// the parameter type. A parameter without a default reports DBNull.Value,
						// whose type differs, so it counts as required. With int count = 10, the
						// default is an Int32 10 and the signature shows "[int count = 10]".
						if ( info.DefaultValue == null || info.DefaultValue.GetType() == info.ParameterType ) {
							webPageWriter.Write("<span class='opt'>");
							webPageWriter.Write("[");
							webPageWriter.Write("<span class='parameter-type'>");
							BuildDocTypeLink(webPageWriter, methodToDoc, path, info.ParameterType);
							webPageWriter.Write("</span> ");
							webPageWriter.Write("<span class='parameter-name'>");
							webPageWriter.Write(info.Name);
							webPageWriter.Write("</span>");
							webPageWriter.Write(" = ");
							if ( info.DefaultValue == null ) {
								webPageWriter.Write("null");
							}
							else {
								webPageWriter.Write(info.DefaultValue.ToString());
							}
							webPageWriter.Write("]");
							webPageWriter.Write("</span>");
						}
						else {
							webPageWriter.Write("<span class='parameter-type'>");
							BuildDocTypeLink(webPageWriter, methodToDoc, path, info.ParameterType);
							webPageWriter.Write("</span> ");
							webPageWriter.Write("<span class='parameter-name'>");
							webPageWriter.Write(info.Name);
							webPageWriter.Write("</span>");
						}
					}
				}

				// The pseudo-parameter "output" is appended last, after the real arguments, with
				// the same comma handling.
				if ( handleOutput ) {
					if ( isFirst ) {
						isFirst = false;
					}
					else {
						webPageWriter.Write(", ");
					}
					webPageWriter.Write("<span class='opt'>[<span class='parameter-type'>xml|json</span> <span class='parameter-name'>output</span> = xml ]</span>");
				}

				webPageWriter.Write(")");
				webPageWriter.Write("</span>"); // Fin class=parameters
				webPageWriter.Write("</p>");

				// Kept in a variable because the return row further down reads ReturnValue from
				// these same attributes.
				object[] attributes = methodToDoc.GetCustomAttributes(typeof(PHCAPIMethodDocAttribute), true);

				if ( attributes != null && attributes.Length > 0 ) {
					foreach ( PHCAPIMethodDocAttribute attr in attributes ) {
						webPageWriter.Write("<p class='mrp'>");
						webPageWriter.Write(attr.HelpTxt);
						webPageWriter.Write("</p>");
						if ( attr.Remarks != null && attr.Remarks != "" ) {
							webPageWriter.Write("<p class='remarks'><span class='lbl'>Remarques</span>&nbsp;: ");
							webPageWriter.Write(attr.Remarks);
							webPageWriter.Write("</p>");
						}
					}
				}
				else {
					webPageWriter.Write("Non documentée");
				}

				webPageWriter.Write("<div class='args'>");

				bool hasArg = false;
				// hasArg becomes true as soon as one parameter is not injected.
				foreach ( bool argInternal in argsInternal ) {
					hasArg |= !argInternal;
				}

				webPageWriter.Write("<p><span class='lbl'>Arguments&nbsp;:</span></p>");

				// The table is written when there is at least one visible argument or a return
				// value. Otherwise a fixed sentence is written.
				if ( hasArg || methodToDoc.ReturnType != typeof(void) ) {
					webPageWriter.Write("<table class='t-args'>");
					webPageWriter.Write("<tr>");
					webPageWriter.Write("<thead>");
					webPageWriter.Write("<th>Nom</th><th>Type</th><th>Description</th>");
					webPageWriter.Write("</thead>");
					webPageWriter.Write("</tr>");

					for ( int i = 0 ; i < argsInternal.Length ; i++ ) {
						if ( !argsInternal[i] ) {
							ParameterInfo info = argsInfo[i];

							// A real parameter named "output" of type ReturnDataCoding gets the
							// same fixed row as the pseudo-parameter instead of a type link.
							if ( info.ParameterType == typeof(ReturnDataCoding) && info.Name == "output" ) {
								webPageWriter.Write("<tr>");
								webPageWriter.Write("<th class='parameter-name'>output</th>");
								webPageWriter.Write("<td class='parameter-type'>xml|json</td>");
								webPageWriter.Write("<td class='parameter-txt'>");
								webPageWriter.Write(" <span class='optionel'>(optionnel, par défaut: xml)<br/></span>");
								webPageWriter.Write("<span class='param-doc'>Format de la réponse</span>");
								webPageWriter.Write("</td>");
								webPageWriter.Write("</tr>");
							}
							else {
								webPageWriter.Write("<tr>");
								webPageWriter.Write("<th class='parameter-name'>{0}", info.Name);
								webPageWriter.Write("</th>");
								webPageWriter.Write("<td class='parameter-type'>");
								BuildDocTypeLink(webPageWriter, methodToDoc, path, info.ParameterType);
								webPageWriter.Write("</td>");
								webPageWriter.Write("<td class='parameter-txt'>");

								// Uses the same optional rule as the signature. A required
								// parameter gets no "(optionnel...)" note.
								if ( info.DefaultValue == null ) {
									webPageWriter.Write(" <span class='optionel'>(optionnel, par défaut: null)<br/></span>");
								}
								else if ( info.DefaultValue.GetType() == info.ParameterType ) {
									webPageWriter.Write(" <span class='optionel'>(optionnel, par défaut: {0})<br/></span>", info.DefaultValue.ToString());
								}

								object[] parameterAttributes = info.GetCustomAttributes(typeof(PHCAPIParamDocAttribute), true);

								if ( parameterAttributes != null && parameterAttributes.Length > 0 ) {
									foreach ( PHCAPIParamDocAttribute parameterAttribute in parameterAttributes ) {
										webPageWriter.Write("<span class='param-doc'>");
										webPageWriter.Write(parameterAttribute.HelpTxt);
										webPageWriter.Write("</span>");
									}
								}
								else {
									webPageWriter.Write("Non documenté");
								}

								webPageWriter.Write("</td>");
								webPageWriter.Write("</tr>");
							}
						}
					}

					// The output row sits just before the return row, so it only appears for
					// methods that return something.
					if ( methodToDoc.ReturnType != typeof(void) ) {
						if ( handleOutput ) {
							webPageWriter.Write("<tr>");
							webPageWriter.Write("<th class='parameter-name'>output</th>");
							webPageWriter.Write("<td class='parameter-type'>xml|json</td>");
							webPageWriter.Write("<td class='parameter-txt'>");
							webPageWriter.Write(" <span class='optionel'>(optionnel, par défaut: xml)<br/></span>");
							webPageWriter.Write("<span class='param-doc'>Format de la réponse</span>");
							webPageWriter.Write("</td>");
							webPageWriter.Write("</tr>");
						}

						webPageWriter.Write("<tr class='t-return'>");
						webPageWriter.Write("<th>Retour</th>");
						webPageWriter.Write("<td class='return-type'>");
						BuildDocTypeLink(webPageWriter, methodToDoc, path, methodToDoc.ReturnType);
						webPageWriter.Write("</td>");
						webPageWriter.Write("<td class='return-doc'>");
						// When several PHCAPIMethodDocAttribute instances exist, each contributes
						// its own return text or "Non documenté", written one after the other.
						if ( attributes != null && attributes.Length > 0 ) {
							foreach ( PHCAPIMethodDocAttribute attr in attributes ) {
								if ( attr.ReturnValue != null ) {
									webPageWriter.Write(attr.ReturnValue);
								}
								else {
									webPageWriter.Write("Non documenté");
								}
							}
						}
						else {
							webPageWriter.Write("Non documenté");
						}
						webPageWriter.Write("</td>");
						webPageWriter.Write("</tr>");
					}

					webPageWriter.Write("</table>");
				}
				else {
					webPageWriter.Write("<p style='padding-left:1em;'>Cette méthode ne prend ni ne retourne aucun paramètre.</p>");
				}
				webPageWriter.Write("<p><span class='lbl'>Politique de sécurité et règles d'accès à l'API&nbsp;:</span></p>");

				// The attribute writes its own description of the access rules into the page.
				// BuildDoc does not inspect the policy itself.
				attrMethod.BuildDocumentation(webPageWriter);

				webPageWriter.Write("</div>");
			}

			webPageWriter.Write("</div>");
			webPageWriter.Write("</body>");
			webPageWriter.Write("</html>");
		}
		#endregion Génération de la documentation

		public class UserSessionEnvironmentDrainEventArgs
		{
		}

		public delegate void UserSessionEnvironmentDrainEventHandler( PHCAPISecurityEnvironment env );

		/// <summary>
		/// Subscribers receive the security environment when UserSessionEnvironmentDrain is called,
		/// typically by an API method that takes this manager as an injected parameter.
		/// </summary>
		public event UserSessionEnvironmentDrainEventHandler UserSessionEnvironmentDrainEvent;

		/// <summary>
		/// Raises the event synchronously on the calling thread. Nothing happens when there are no
		/// subscribers.
		/// </summary>
		public void UserSessionEnvironmentDrain( PHCAPISecurityEnvironment env )
		{
			if ( UserSessionEnvironmentDrainEvent != null ) {
				UserSessionEnvironmentDrainEvent(env);
			}
		}

		/// <summary>
		/// Does the reflection once, at registration: the attribute, the per-parameter converters
		/// and the name of the body parameter. It returns a callback resource that reuses them on
		/// every request. attr must be given or present on the method, or this throws.
		/// </summary>
		private HttpResource CreateResourceFromMethod( HttpServer httpServer, string path, MethodInfo method, object apiInstance, PHCAPIAttribute attr = null )
		{
			Type typeToReflect = method.DeclaringType;

			if ( attr == null ) {
				attr = PHCAPIAttribute.GetFromMethod(method);
				if ( attr == null ) {
					throw new Exception("Vous devez indiquer la définition de la méthode !");
				}
			}

			string httpBodyParamName = null;
			ParameterInfo[] methodArgsInfo = method.GetParameters();
			// Holds null for strings, which are assigned directly, and for types with no string
			// converter, which are deserialized from XML or JSON instead.
			TypeConverter[] methodArgsConverters = new TypeConverter[methodArgsInfo.Length];
			for ( int paramIdx = 0 ; paramIdx < methodArgsInfo.Length ; paramIdx++ ) {
				//	Get param converter from type if it's possible
				TypeConverter converter = null;
				if ( methodArgsInfo[paramIdx].ParameterType != typeof(string) ) {
					converter = TypeDescriptor.GetConverter(methodArgsInfo[paramIdx].ParameterType);
					if ( !converter.CanConvertFrom(typeof(string)) ) {
						converter = null;
					}
				}
				methodArgsConverters[paramIdx] = converter;

				// Look for HTTP body flag
				object[] attributes = methodArgsInfo[paramIdx].GetCustomAttributes(typeof(PHCAPIParamDocAttribute), true);

				if ( attributes != null && attributes.Length > 0 ) {
					foreach ( object attribute in attributes ) {
						// When several parameters carry the Body flag, the last one wins.
						if ( ((PHCAPIParamDocAttribute)attribute).Body ) {
							httpBodyParamName = methodArgsInfo[paramIdx].Name;
						}
					}
				}
			}

			// The delegate captures method, apiInstance and the precomputed arrays. One API
			// instance therefore serves every request to this endpoint, concurrently if requests
			// overlap.
			return new HttpResourceFromCallback(path + method.DeclaringType.Name + "." + method.Name, delegate ( HttpResponse lnk )
 			{
 				string operationName = path + method.DeclaringType.Name + "." + method.Name;

 				ProgressTraitment progress = lnk.Request.Traitment;

 				// Everything below runs inside a progress scope named after the endpoint, and each
 				// call is counted in the usage metrics.
 				using ( progress.Doing("Legacy API {0}", operationName) ) {
 					MetricsManager.App.AddUsage("legacyapi_" + method.DeclaringType.Name + "." + method.Name, true);

 					// Format choice: XML by default, JSON when Accept is exactly
 					// "application/json", and then ?output=xml or ?output=json overrides both. Any
 					// other output value is ignored. For example, Accept application/json with
 					// ?output=xml yields XML.
 					ReturnDataCoding returnCoding = ReturnDataCoding.XML;

 					if ( lnk.Request.Accept == "application/json" ) {
 						returnCoding = ReturnDataCoding.JSON;
 					}

 					string returnCodingReq = lnk.Request.QueryData["output"];

 					switch ( returnCodingReq ) {
 						case "xml":
							returnCoding = ReturnDataCoding.XML;
							break;

						case "json":
							returnCoding = ReturnDataCoding.JSON;
							break;
					}

					bool[] methodArgInjected = new bool[methodArgsInfo.Length]; // True si à libérer (donc non injecté)
 					// Per-argument cleanup callbacks supplied by injection resolvers. They stay
 					// null for auto-filled arguments.
 					ResolvePlugsArgsArgs.CleanUpArgHandler[] methodArgInjectedCleanUps = new ResolvePlugsArgsArgs.CleanUpArgHandler[methodArgsInfo.Length];
 					object[] methodArgsValue = new object[methodArgsInfo.Length];

 					try {
 						// Echoes the caller's Origin and allows credentials. Without an Origin it
 						// allows any origin and does not send the credentials header, since
 						// browsers refuse credentials with "*".
 						if ( lnk.Request.Origin != null && lnk.Request.Origin != "" ) {
 							lnk.SetHeader("Access-Control-Allow-Origin", lnk.Request.Origin);
 							lnk.SetHeader("Access-Control-Allow-Credentials", "true");
 						}
 						else {
 							lnk.SetHeader("Access-Control-Allow-Origin", "*");
 						}

 						// Index shared by the doc branch and the binding loop. Only one of them
 						// runs per request, because the doc branch returns, so each starts at 0.
 						long iLegacyParam = 0;

 						// The help page is served before the security check and before any
 						// binding, so "?doc" never invokes the method.
 						if ( lnk.Request.QueryData["doc"] != null ) {
                            bool[] docMethodArgsInternal = new bool[methodArgsInfo.Length];
 							foreach ( ParameterInfo parameter in methodArgsInfo ) {
 								ResolvePlugsArgsDelegate injectResolver = null;
 								// A parameter is shown as internal exactly when a resolver is
 								// registered for its exact type.
 								if ( _ResolvePlugsArgsCallbacks.TryGetValue(parameter.ParameterType, out injectResolver) ) {
 									docMethodArgsInternal[iLegacyParam] = true;
 								}
 								else {
 									docMethodArgsInternal[iLegacyParam] = false;
 								}
 								iLegacyParam++;
 							}
 							// Disposing the writer flushes the page and closes the response
 							// stream.
 							using ( StreamWriter webPageWriter = new StreamWriter(lnk.ConfigureResponseStream("text/html; charset=utf-8", System.Net.HttpStatusCode.OK, 10)) ) {
 								BuildDoc(webPageWriter, lnk.Request, path, typeToReflect, method, attr, methodArgsInfo, docMethodArgsInternal);
 							}
 							return;
                        }

 						// Policy failure: without a session, an external non-SSL link is
 						// redirected to SSL, while internal or loopback links get 401. With a
 						// session the answer is 403. The thrown errors land in the catch below,
 						// which applies their status code.
 						if ( (attr._SecurityPolicy != null) && !attr._SecurityPolicy.Check(new PHCAPISecurityEnvironment(progress, this, lnk)) ) {
							if ( lnk.Request.Session == null ) {
								if ( !lnk.Request.IsSSL && lnk.Request.LinkType != LinkType.Internal && lnk.Request.LinkType != LinkType.LocalLoopback ) {
 									lnk.ConfigureResponseRedirectToSSL();
 								}
 								else {
 									throw new HttpErrorException(HttpStatusCode.Unauthorized);
 								}
 							}
 							else {
 								throw new HttpErrorException(HttpStatusCode.Forbidden);
 							}
 							return;
 						}

 						// Binds each parameter in declaration order, filling methodArgsValue so it
 						// lines up with method.GetParameters() for Invoke.
 						foreach ( ParameterInfo parameter in methodArgsInfo ) {
							ResolvePlugsArgsDelegate injectResolver = null;
 							// Primitive types are always read from the request, even if a resolver
 							// exists for them. Any other type with a registered resolver is
 							// injected.
 							if ( parameter.ParameterType.IsPrimitive || !_ResolvePlugsArgsCallbacks.TryGetValue(parameter.ParameterType, out injectResolver) ) {
 								// Remplissage automatique des arguments

 								methodArgInjected[iLegacyParam] = true;

								if ( parameter.Name == httpBodyParamName ) {
									// Corps de la requête

									if ( parameter.ParameterType == typeof(string) ) {
										// A string body is read whole. Disposing the reader also
										// closes the request body stream.
										using ( StreamReader reader = new StreamReader(lnk.Request.RequestBodyStream) ) {
											methodArgsValue[iLegacyParam] = reader.ReadToEnd();
										}
									}
									else if ( lnk.Request.ContentType.ToLower().StartsWith("application/xml") ) {
										methodArgsValue[iLegacyParam] = new XmlSerializer(parameter.ParameterType).Deserialize(lnk.Request.RequestBodyStream);
									}
									else {
										JsonSerializer serializer = new JsonSerializer();
										serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
										serializer.DefaultValueHandling = DefaultValueHandling.Include;

										methodArgsValue[iLegacyParam] = serializer.Deserialize(new JsonTextReader(new StreamReader(lnk.Request.RequestBodyStream)), parameter.ParameterType);
									}

									// A body that deserializes to null, such as an empty JSON body
									// or "null", falls back to the parameter default, or fails as
									// missing when there is none. A string body is never null
									// here, since ReadToEnd returns "" for an empty body.
									if ( methodArgsValue[iLegacyParam] == null ) {
 										if ( parameter.DefaultValue == null || parameter.DefaultValue.GetType() == parameter.ParameterType ) {
 											methodArgsValue[iLegacyParam] = parameter.DefaultValue;
 										}
 										else {
 											throw new LoadResources.LException("paramètre '{0}' manquant", parameter.Name);
 										}
 									}
 								}
 								else {
 									// Query values are matched to parameters by exact parameter
 									// name.
 									string paramStrValue = lnk.Request.QueryData[parameter.Name];
 									if ( paramStrValue != null ) {
 										// Le paramètre est string, affectation directe (aucune conversion)
 										if ( parameter.ParameterType == typeof(string) ) {
 											methodArgsValue[iLegacyParam] = paramStrValue;
 										}
 										else {
 											try {
 												TypeConverter converter = methodArgsConverters[iLegacyParam];
 												if ( converter != null ) {
 													// Example: ?count=42 for an int parameter goes
 													// through Int32Converter and yields 42.
 													methodArgsValue[iLegacyParam] = converter.ConvertFromString(paramStrValue);
 												}
 												else {
 													// Without a converter, a value starting with "<?xml"
 													// is read as XML. Anything else is treated as JSON,
 													// e.g. ?filter={"Id":3} becomes the parameter's
 													// class type.
 													if ( paramStrValue.StartsWith("<?xml") ) {
														using ( StringReader reader = new StringReader(paramStrValue) ) {
															methodArgsValue[iLegacyParam] = new XmlSerializer(parameter.ParameterType).Deserialize(reader);
														}
													}
													else {
														methodArgsValue[iLegacyParam] = new JavaScriptSerializer().Deserialize(paramStrValue, parameter.ParameterType);
													}
												}
 											}
 											catch ( Exception e ) {
 												// Every conversion or deserialization failure is
 												// rethrown with the raw value, the parameter name
 												// and the expected type, and the original kept as
 												// inner exception.
 												throw new LoadResources.LException(e, "{0} n'est pas une valeur correcte pour le paramètre {1}, le type attendu est {2}", paramStrValue, parameter.Name, parameter.ParameterType.Name);
 											}
 										}
 									}
 									else {
 										// Absent query value: optional parameters get their
 										// default, and required ones, whose default is DBNull,
 										// fail with "paramètre manquant".
 										if ( parameter.DefaultValue == null || parameter.DefaultValue.GetType() == parameter.ParameterType ) {
 											methodArgsValue[iLegacyParam] = parameter.DefaultValue;
 										}
 										else {
 											throw new LoadResources.LException("paramètre '{0}' manquant", parameter.Name);
 										}
 									}
 								}
 							}
 							else {
 								ResolvePlugsArgsArgs resolveArgs = new ResolvePlugsArgsArgs(lnk, progress, parameter);
 								// The resolver may set CleanUpCallback on resolveArgs while it
 								// runs, so the callback is read only after the call.
 								methodArgsValue[iLegacyParam] = injectResolver(resolveArgs);
 								methodArgInjected[iLegacyParam] = false;
 								methodArgInjectedCleanUps[iLegacyParam] = resolveArgs.CleanUpCallback;
 							}

 							// Incremented in both branches, keeping methodArgsValue,
 							// methodArgInjected and the cleanup array aligned with the parameters.
 							iLegacyParam++;
 						}

 						if ( method.ReturnType != typeof(void) ) {
 							// La fonction retourne une valeur != void

 							object resultObject = null;

 							// Exceptions thrown by the API method arrive wrapped in
 							// TargetInvocationException and are unwrapped in the catch.
 							resultObject = method.Invoke(apiInstance, methodArgsValue);
 							if ( resultObject != null ) {
 								// Tests the converter of the runtime object. A string-convertible
 								// result such as an int, string or Guid is sent as text/plain
 								// whatever format was requested.
 								TypeConverter converter = TypeDescriptor.GetConverter(resultObject);

 								if ( converter == null || !converter.CanConvertFrom(typeof(string)) ) {
 									// Conversion XML ou JSON
 									if ( returnCoding != ReturnDataCoding.XML ) {
 										if ( returnCoding == ReturnDataCoding.JSON ) {
											// The compatibility mode serializes with
											// JavaScriptSerializer into a single string, capped at
											// 1024 * 1024 * 100 = 104,857,600 characters. The
											// default streams Newtonsoft output straight into the
											// response.
											if ( attr._UseMSJSONCompat ) {
												JavaScriptSerializer s = new JavaScriptSerializer();
												s.MaxJsonLength = 1024 * 1024 * 100;
												lnk.ConfigureResponseString(s.Serialize(resultObject), "application/json; charset=utf-8", lnk.ResponseCode);
											}
											else {
												JsonSerializer serializer = new JsonSerializer();
												serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
												serializer.DefaultValueHandling = DefaultValueHandling.Include;
												using ( JsonTextWriter jsonWriter = new JsonTextWriter(new StreamWriter(lnk.ConfigureResponseStream("application/json; charset=utf-8", lnk.ResponseCode, 10))) ) {
													serializer.Serialize(jsonWriter, resultObject);
												}
											}
										}
 									}
 									else {
 										// XML results are always sent with status 200, while JSON
 										// and text reuse the current lnk.ResponseCode.
 										using ( Stream stream = lnk.ConfigureResponseStream("text/xml; charset=utf-8", System.Net.HttpStatusCode.OK, 10) ) {
 											new XmlSerializer(resultObject.GetType()).Serialize(stream, resultObject);
 										}
 									}
 								}
 								else {
 									lnk.ConfigureResponseString(converter.ConvertToString(resultObject), "text/plain; charset=utf-8", lnk.ResponseCode);
 								}
 							}
 							else if ( returnCoding == ReturnDataCoding.JSON ) {
 								lnk.ConfigureResponseString("null", "application/json; charset=utf-8", lnk.ResponseCode);
 							}
 						}
 						else {
 							// La méthode est void (ne retourne rien)
 							method.Invoke(apiInstance, methodArgsValue);
 						}
 					}
 					catch ( Exception e ) {
 						// Only one level is unwrapped, so the logged and serialized exception is
 						// the one the API method threw.
 						if ( e is TargetInvocationException && e.InnerException != null ) {
 							e = e.InnerException;
 						}

 						// The innermost exception decides the status code, while e is still what
 						// gets logged and serialized.
 						Exception tmpE = e;
 						while ( tmpE.InnerException != null ) {
 							tmpE = tmpE.InnerException;
 						}
 						HttpErrorException httpException = tmpE as HttpErrorException;
 						// An HttpErrorException flagged APIError counts as an expected API answer
 						// and is not logged. All other failures are logged as warnings with the
 						// request path.
 						if ( httpException == null || (httpException != null && !httpException.APIError) ) {
 							lnk.Request.Logs.Log(logger.LogLevel.WARN, "Erreur à l'exécution de l'API {0}", e, lnk.Request.URI.AbsolutePath);
 						}

 						// The status changes only while headers are unsent. HttpErrorException
 						// carries its own code, such as 403 from the security check.
 						// FileNotFoundException maps to 404, and anything else to 500.
 						if ( !lnk.HeaderSent ) {
 							if ( httpException != null ) {
 								lnk.ResponseCode = httpException.ErrorCode;
 							}
 							else if ( tmpE is FileNotFoundException ) {
 								lnk.ResponseCode = HttpStatusCode.NotFound;
 							}
 							else {
 								lnk.ResponseCode = HttpStatusCode.InternalServerError;
 							}
 						}

 						// The error body follows the requested format, so clients parse errors the
 						// same way as results.
 						if ( returnCoding == ReturnDataCoding.XML ) {
 							using ( Stream responseStream = lnk.ConfigureResponseStream("text/xml; charset=utf-8", lnk.ResponseCode, 10) ) {
 								new XmlSerializer(typeof(PHCAPIError)).Serialize(responseStream, new PHCAPIError(e));
 							}
 						}
 						else if ( returnCoding == ReturnDataCoding.JSON ) {
 							lnk.ConfigureResponseString(new JavaScriptSerializer().Serialize(new PHCAPIError(e)), "application/json; charset=utf-8", lnk.ResponseCode);
 						}
 					}
 					finally {
 						// Libère les arguments non injectés et nettoie les arguments injectés
 						int i = 0;
 						// Runs on every path, help page included, where all flags are false and
 						// nothing happens. Auto-filled arguments that are IDisposable are
 						// disposed. Injected ones are left to their owner, except that their
 						// cleanup callback is always invoked.
 						foreach ( object arg in methodArgsValue ) {
 							if ( methodArgInjected[i] ) {
 								IDisposable idispArg = arg as IDisposable;
 								if ( idispArg != null ) {
 									idispArg.Dispose();
 								}
 							}
 							if ( methodArgInjectedCleanUps[i] != null ) {
 								methodArgInjectedCleanUps[i]();
 							}
 							i++;
 						}
 					}
 				}
 			});
		}

		/// <summary>
		/// Gets one instance for the type up front; if that fails, the exception propagates to the
		/// caller, which logs it. Every public method returned by GetMethods, inherited ones
		/// included, becomes a resource when it carries PHCAPIAttribute, and is appended to
		/// methodsHandled.
		/// </summary>
		private HttpResource[] __BuildResources( HttpServer httpServer, string path, List<MethodInfo> methodsHandled, Type typeToReflect )
		{
			object apiInstance = GetAPIInstance(httpServer, typeToReflect);
			List<HttpResource> resources = new List<HttpResource>();

			foreach ( MethodInfo method in typeToReflect.GetMethods() ) {
				// Est-ce un point d'entrée ?
				PHCAPIAttribute attr = PHCAPIAttribute.GetFromMethod(method);

				if ( attr != null ) {
					resources.Add(CreateResourceFromMethod(httpServer, path, method, apiInstance, attr));

					methodsHandled.Add(method);
				}
			}

			return resources.ToArray();
		}
	}
}
