/*
 * Builds an OpenAPI document by reflecting over the route methods that a RestAPIManager supplies,
 * turning their attributes, parameters and return types into operations, tags and shared component
 * schemas. BuildDocumentation is the entry point: it sorts the routes, calls
 * BuildApiOperationFromMethod for each route, and files each operation under a path relative to
 * the base path. Schemas for complex types are built lazily by GetSchemaForCSType and cached in
 * _UsedSchemas under a documentation name. Operations point at those cached schemas by reference,
 * so the whole cache is copied into the document's components at the end. The GetDoc overloads and
 * GetDescriptionSummary assemble the Markdown text that fills the descriptions and summaries.
 */
using LoadResources;
using Microsoft.OpenApi.Models;
using RepGestionSQL.AutoSql;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using TemplateObjet;
using System.Xml.Serialization;
using Newtonsoft.Json;
using EmbeddedHttpServer.Core;
using Microsoft.OpenApi.Expressions;
using System.ComponentModel;
using Microsoft.OpenApi.Any;
using OpenApiReference = Microsoft.OpenApi.Models.OpenApiReference;
using System.Collections;

namespace WebServiceCore.RestApi
{
    /// <summary>
    /// Holds per-document state in its dictionaries, so one document should be built at a time on a
    /// given instance; BuildDocumentation resets the schema cache but keeps the tags.
    /// </summary>
    internal class OpenAPIAutoBuilder
    {

        /// <summary>
        /// Maps a documentation name from GetTypeDocName to the component schema for that type. A
        /// null value means the schema is still being built, which lets recursive and
        /// self-referencing types resolve to a reference instead of recursing forever.
        /// </summary>
        private Dictionary<string, OpenApiSchema> _UsedSchemas = new Dictionary<string, OpenApiSchema>();
        /// <summary>
        /// Holds one tag per declaring class of a documented method, keyed by the class name and
        /// created the first time an operation of that class is built.
        /// </summary>
        private Dictionary<string, OpenApiTag> _UsedTags = new Dictionary<string, OpenApiTag>();
        private string ServerUrl;
        private bool _GeneratePrivateDoc;
        private RestAPIManager _APIManager;


        /// <summary>
        /// The request only supplies the root URI. It is later concatenated directly with
        /// "api?doc=..." to form links, so any separator has to come from RootURI itself.
        /// </summary>
        public OpenAPIAutoBuilder(HttpRequest request, RestAPIManager manager, bool generatePrivateDoc)
        {
            ServerUrl = request.RootURI;
            _APIManager = manager;
            _GeneratePrivateDoc = generatePrivateDoc;

        }

        /// <summary>
        /// Joins Summary, Description and a link built from Readme, each one followed by a blank
        /// line, so Markdown renders them as separate paragraphs. A null attribute, or one with all
        /// three empty, yields an empty string.
        /// </summary>
        private string GetDoc(RestApiDocAttribute docAttr)
        {
            StringBuilder sb = new StringBuilder();
            if (docAttr != null)
            {
                if (docAttr.Summary != null && docAttr.Summary != "")
                {
                    sb.AppendLine(docAttr.Summary);
                    sb.AppendLine();
                }
                if (docAttr.Description != null && docAttr.Description != "")
                {
                    sb.AppendLine(docAttr.Description);
                    sb.AppendLine();
                }
                if (docAttr.Readme != null && docAttr.Readme != "")
                {
                    sb.AppendLine();
                    // The link points to the server's own "api?doc=" page for the Readme key, and
                    // uses ServerUrl so it resolves from any viewer of the document.
                    sb.AppendLine($"Une documentation complémentaire est disponible à l'adresse [/api?doc={docAttr.Readme}]({ServerUrl}api?doc={docAttr.Readme})");
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Uses a fallback chain for a property or field: first the RestApiDoc text; only if that
        /// is empty, the AutoSql description together with a sorting hint; only if that is still
        /// empty, the DescriptionAttribute. The read-only or write-only note is appended whatever
        /// source filled the text.
        /// </summary>
        private string GetDoc(MemberInfo memberInfo)
        {
            StringBuilder sb = new StringBuilder();
            RestApiDocAttribute docAttr = memberInfo.GetCustomAttribute<RestApiDocAttribute>();
            if (docAttr != null)
            {
                if (docAttr.Summary != null && docAttr.Summary != "")
                {
                    sb.AppendLine(docAttr.Summary);
                }
                if (docAttr.Description != null && docAttr.Description != "")
                {
                    sb.AppendLine(docAttr.Description);
                }
            }
            // An AutoSql attribute always adds the blank line and the sorting hint, even when its
            // own Description is empty, so this branch leaves the builder non-empty and the
            // DescriptionAttribute fallback is then skipped.
            if (sb.Length == 0)
            {
                AutoSqlAttribute sqlAttr = memberInfo.GetCustomAttribute<AutoSqlAttribute>();
                if (sqlAttr != null)
                {
                    if (sqlAttr.Description != null && sqlAttr.Description != "")
                    {
                        sb.AppendLine(sqlAttr.Description);
                    }
                    sb.AppendLine();
                    sb.AppendLine("*(en cas d'utilisation d'un pager et lorsqu'il est à la racine, vous pouvez trier sur ce champ)*");
                }
            }
            if (sb.Length == 0)
            {
                System.ComponentModel.DescriptionAttribute descAttr = memberInfo.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                if(descAttr != null && descAttr.Description != null && descAttr.Description != "")
                {
                    sb.AppendLine(descAttr.Description);
                }
            }
            // The access note applies only when the RestApiDoc attribute found above is the field
            // variant; members documented only through AutoSql or Description never get it.
            if (docAttr is RestApiFieldDocAttribute fdocAttr)
            {
                if (fdocAttr.Access == RestApiDocAccess.R)
                {
                    sb.AppendLine();
                    sb.AppendLine("*Accessible en lecture seulement, les valeurs poussées en modification sont ignorées.*");
                }
                if (fdocAttr.Access == RestApiDocAccess.W)
                {
                    sb.AppendLine();
                    sb.AppendLine("*Accessible en écriture seulement, les valeurs ne seront jamais renseignées en lecture.*");
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Documents a type with the paragraph-style overload, so a Readme link is included, and
        /// falls back to the type's DescriptionAttribute only when that text is empty.
        /// </summary>
        private string GetDoc(Type type)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetDoc(type.GetCustomAttribute<RestApiDocAttribute>()));
            if (sb.Length == 0)
            {
                DescriptionAttribute tdocAttr = type.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                if (tdocAttr != null && tdocAttr.Description != null && tdocAttr.Description != "")
                {
                    sb.AppendLine(tdocAttr.Description);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the full schema of a type that GetSchemaForCSType could not map to a primitive,
        /// array or dictionary. Enums become string schemas listing their names; other types become
        /// objects with one property per public, readable, non-ignored property or field. Any
        /// failure is rethrown with the type name attached.
        /// </summary>
        private OpenApiSchema BuildSchemaForComplexType(Type type)
        {
            try
            {

                OpenApiSchema schema = new OpenApiSchema
                {
                    Type = "object",
                    Description = GetDoc(type) + "\n(fullname : " + GetCSTypeFullname(type) + ")\n"
                };
                if (type.IsEnum)
                {
                    StringBuilder _ = new StringBuilder();
                    _.AppendLine("Liste des valeurs possibles : ");
                    // Builds a Markdown bullet per value. For example, a member Active = 1 with
                    // description "In use" becomes "* Active (1) : In use".
                    foreach (object val in Enum.GetValues(type))
                    {
                        string name = Enum.GetName(type, val);
                        string desc = null;
                        try
                        {
                            // Reading the member's DescriptionAttribute may fail, for example when
                            // GetField finds no field with that name. Any exception is dropped and
                            // the value is listed without a description.
                            var desca = type.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);
                            if (desca.Length > 0)
                            {
                                desc = ((DescriptionAttribute)desca[0]).Description;
                            }
                        }
                        catch
                        {

                        }
                        string val2 = null;
                        try
                        {
                            // Converting to UInt64 throws for negative enum values. The exception
                            // is swallowed, val2 stays null, and the bullet then shows only the
                            // name.
                            val2 = Convert.ToString(Convert.ToUInt64(val), CultureInfo.InvariantCulture);
                        }
                        catch
                        {

                        }
                        // The numeric part is shown only when it differs from the name text.
                        if (val2 != null && val2 != name)
                        {
                            _.AppendFormat("* {0} ({1})", name, val2);
                        }
                        else
                        {
                            _.AppendFormat("* {0}", name);
                        }
                        if (desc != null && desc != "" && desc != name)
                        {
                            _.Append(" : ");
                            _.Append(desc);
                        }
                        _.AppendLine();
                    }
                    // Enums are exposed as strings: the schema's allowed values are the enum
                    // names, not their numbers, and the Markdown list above supplies the numbers
                    // for readers.
                    schema.Type = "string";
                    schema.Description += "\r\n" + _.ToString();
                    schema.Enum = new List<Microsoft.OpenApi.Any.IOpenApiAny>();
                    foreach (string eval in Enum.GetNames(type))
                    {
                        schema.Enum.Add(new OpenApiString(eval));
                    }
                }
                else
                {

                    // A throwaway instance is created so that field initializers can be read as
                    // defaults. The type therefore needs a public parameterless constructor when
                    // it is not abstract, otherwise Activator throws and the wrapping exception
                    // below is raised.
                    object testInstance = type.IsAbstract ? null : Activator.CreateInstance(type);
                    schema.Properties = new Dictionary<string, OpenApiSchema>();
                    foreach (MemberInfo mi in type.GetMembers())
                    {
                        // Members carrying NonSerialized, Json.NET JsonIgnore or XmlIgnore are
                        // left out, so the schema follows what the serializers emit.
                        if (mi.GetCustomAttribute<System.NonSerializedAttribute>() == null &&
                            mi.GetCustomAttribute<JsonIgnoreAttribute>() == null &&
                            mi.GetCustomAttribute<XmlIgnoreAttribute>() == null)
                        {
                            Type pType = null;
                            object defaultValue = null;
                            if (mi.MemberType == MemberTypes.Property)
                            {
                                PropertyInfo pi = mi as PropertyInfo;
                                if (pi != null)
                                {
                                    // Properties without a getter are skipped. Readable properties
                                    // never get a default, because only fields are read from the
                                    // test instance.
                                    if (pi.CanRead)
                                    {
                                        pType = pi.PropertyType;
                                        defaultValue = null;
                                    }
                                }
                            }
                            else
                            if (mi.MemberType == MemberTypes.Field)
                            {
                                FieldInfo mf = mi as FieldInfo;
                                if (mf != null)
                                {
                                    pType = mf.FieldType;
                                    if (testInstance != null)
                                    {
                                        defaultValue = mf.GetValue(testInstance);
                                    }
                                }
                            }
                            if (pType != null)
                            {
                                // Each property schema is either a fresh primitive schema or a new
                                // reference wrapper, so setting Title, Description and Default
                                // here does not touch the cached component schema.
                                OpenApiSchema pschema = GetSchemaForCSType(pType);
                                pschema.Title = "";
                                pschema.Description = GetDoc(mi);
                                // A null field value, or any property, gets an explicit
                                // OpenApiNull default. Non-primitive values get no default,
                                // because GetDefaultCSType returns null for them.
                                pschema.Default = GetDefaultCSType(pType, defaultValue);
                                schema.Properties[mi.Name] = pschema;
                            }
                        }
                    }
                }

                return schema;
            }
            catch (Exception ex)
            {
                throw new Exception($"Erreur à la documentation du type {type}", ex);
            }
        }

        /// <summary>
        /// Produces a readable C# name by walking declaring types and expanding generic arguments
        /// recursively. For example, List&lt;int&gt; gives
        /// "System.Collections.Generic.List&lt;System.Int32&gt;", and a nested type gives
        /// "Namespace.Outer.Inner".
        /// </summary>
        private string GetCSTypeFullname(Type type)
        {
            StringBuilder _ = new StringBuilder();
            if (type.DeclaringType == null)
            {
                _.Append(type.Namespace);
                _.Append(".");
            }
            else
            {
                _.Append(GetCSTypeFullname(type.DeclaringType));
                _.Append(".");
            }
            if (type.IsGenericType)
            {
                // Generic type names carry a backtick and an arity, as in "List`1", which is cut
                // off before the argument list is appended.
                int gi = type.Name.IndexOf('`');
                _.Append((gi > 0) ? type.Name.Remove(gi) : type.Name);
                _.Append("<");
                foreach (Type gargs in type.GenericTypeArguments)
                {
                    _.Append(GetCSTypeFullname(gargs));
                    _.Append(",");
                }
                // Removes the trailing comma left by the loop; a generic type always has at least
                // one argument here, so the character removed is a comma.
                _.Remove(_.Length - 1, 1);
                _.Append(">");
            }
            else
            {
                _.Append(type.Name);
            }
            return _.ToString();
        }
        /// <summary>
        /// Computes the component key used in schema references. Nested types join their names with
        /// underscores, a RestApiDoc UniqueName replaces the computed name, and generic arguments
        /// are appended without separators. For example, Page&lt;Item&gt; nested in Api gives
        /// "Api_PageItem".
        /// </summary>
        private string GetTypeDocName(Type type)
        {
            string sType = type.DeclaringType != null ? GetTypeDocName(type.DeclaringType) + "_" + type.Name : type.Name;
            RestApiDocAttribute attr = type.GetCustomAttribute<RestApiDocAttribute>();
            if (attr != null && attr.UniqueName != null)
            {
                sType = attr.UniqueName;
            }
            if (type.IsGenericType)
            {
                StringBuilder _ = new StringBuilder();
                int gi = sType.IndexOf('`');
                _.Append((gi > 0) ? sType.Remove(gi) : sType);
                foreach (Type gargs in type.GenericTypeArguments)
                {
                    _.Append(GetTypeDocName(gargs));
                }
                sType = _.ToString();
            }
            return sType;
        }
        /// <summary>
        /// Maps a .NET type to an inline schema for primitives, arrays, nullables and collections,
        /// or to a reference to a cached component schema for anything else. The order matters:
        /// String is matched by name before the IEnumerable check, so strings are not treated as
        /// arrays of Char.
        /// </summary>
        private OpenApiSchema GetSchemaForCSType(Type type)
        {
            // Result wrapper types are documented as their payload: a generic wrapper maps to the
            // schema of its first generic argument, and a non-generic wrapper yields null, which
            // callers treat as having no response body.
            if (type.GetInterface("IRestApiResult") != null)
            {
                if (type.IsGenericType)
                {
                    Type[] gType = type.GetGenericArguments();
                    for (int i = 0; i < gType.Length; ++i)
                    {
                        var gT = gType[i];
                        return GetSchemaForCSType(gT);
                    }
                }
                return null;
            }
            if (type.IsArray)
            {
                // For example, int[] becomes an array schema whose items are integer/int32.
                return new OpenApiSchema { Type = "array", Items = GetSchemaForCSType(type.GetElementType()) };
            }
            switch (type.Name)
            {
                case "Byte":
                case "SByte":
                case "Int8":
                case "Int16":
                case "Int32":
                case "UInt8":
                case "UInt16":
                case "UInt32":
                    return new OpenApiSchema { Type = "integer", Format = "int32" };

                case "Int64":
                case "UInt64":
                    return new OpenApiSchema { Type = "integer", Format = "int64" };

                case "Float":
                case "Single":
                    return new OpenApiSchema { Type = "number", Format = "float" };
                case "Decimal":
                    return new OpenApiSchema { Type = "number", Format = "decimal" };
                case "Double":
                    return new OpenApiSchema { Type = "number", Format = "double" };
                case "Bool":
                case "Boolean":
                    return new OpenApiSchema { Type = "boolean" };
                case "DateTime":
                    return new OpenApiSchema { Type = "string", Format = "date-time" };
                case "String":
                    return new OpenApiSchema { Type = "string" };
                default:
                    // Nullable<T> reuses T's schema and marks it nullable. The schema of T is
                    // always a new object, even for a reference, so the cached component stays
                    // unchanged.
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                    {
                        Type[] gType = type.GetGenericArguments();
                        for (int i = 0; i < gType.Length; ++i)
                        {
                            var gT = gType[i];
                            OpenApiSchema r = GetSchemaForCSType(gT);
                            r.Nullable = true;
                            return r;
                        }
                    }
                    if (type.GetInterface("IEnumerable") != null)
                    {
                        if (type.IsGenericType)
                        {
                            // A type that is, or implements, a generic IDictionary becomes an
                            // object whose additionalProperties describe the value type; keys are
                            // assumed to be property names.
                            Type dType = type.GetGenericTypeDefinition() == typeof(IDictionary<,>) ? type : type.GetInterface("IDictionary`2");
                            if (dType != null)
                            {
                                return new OpenApiSchema { Type = "object", AdditionalProperties = GetSchemaForCSType(dType.GetGenericArguments()[1]) };
                            }
                            // Other generic enumerables take their item type from GetEnumerator's
                            // return type. For List<Foo> that is List<Foo>.Enumerator, whose
                            // single generic argument is Foo, giving an array of Foo. Non-generic
                            // enumerables fall through and are described as complex types.
                            MethodInfo mi = type.GetMethod("GetEnumerator");
                            if (mi != null)
                            {
                                Type[] iType = mi.ReturnType.GetGenericArguments();
                                if (iType != null && iType.Length > 0)
                                {
                                    return new OpenApiSchema { Type = "array", Items = GetSchemaForCSType(iType[0]) };
                                }
                                return new OpenApiSchema { Type = "array" };
                            }
                        }
                    }
                    string docName = GetTypeDocName(type);
                    if (!_UsedSchemas.ContainsKey(docName))
                    {
                        // The key is registered with null before building, so a type that contains
                        // itself, directly or through other types, finds the key already present
                        // and gets a reference instead of recursing forever.
                        _UsedSchemas[docName] = null;
                        _UsedSchemas[docName] = BuildSchemaForComplexType(type);
                    }
                    // During such a recursive build, cschema is still null, so the reference is
                    // created with a null Type.
                    OpenApiSchema cschema = _UsedSchemas[docName];
                    // The wrapper copies the target's Type ("object" for classes, "string" for
                    // enums) so callers can tell, without resolving the reference, whether a
                    // parameter must be sent as JSON content.
                    return new OpenApiSchema
                    {
                        Type = cschema?.Type,
                        UnresolvedReference = true,
                        Reference = new OpenApiReference
                        {
                            Id = docName,
                            Type = Microsoft.OpenApi.Models.ReferenceType.Schema
                        }
                    };
            }
        }

        /// <summary>
        /// Converts a .NET default value into an OpenAPI literal. A null value gives an explicit
        /// null; integers become longs; floating and decimal values become invariant-culture
        /// strings such as "1.5"; booleans become booleans; dates become ISO strings. Any other
        /// type returns null, meaning no default is written.
        /// </summary>
        private Microsoft.OpenApi.Any.IOpenApiAny GetDefaultCSType(Type type, object value)
        {
            if (value == null)
            {
                return new OpenApiNull();
            }

            switch (type.Name)
            {
                case "Int8":
                case "Int16":
                case "Int32":
                case "Int64":
                case "UInt8":
                case "UInt16":
                case "UInt32":
                case "UInt64":
                    var l = new OpenApiLong(Convert.ToInt64(value));
                    return l;

                case "Float":
                case "Single":
                case "Double":
                case "Decimal":
                    return new OpenApiString(Convert.ToString(value, CultureInfo.InvariantCulture));

                case "Bool":
                case "Boolean":
                    return new OpenApiBoolean(Convert.ToBoolean(value));

                case "DateTime":
                    DateTime d = (DateTime)value;
                    // Local and unspecified dates include their UTC offset through "zzz", while
                    // UTC dates are written without a zone part.
                    if (d.Kind != DateTimeKind.Utc)
                    {
                        return new OpenApiString(d.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", DateTimeFormatInfo.InvariantInfo));
                    }
                    else
                    {
                        return new OpenApiString(d.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo));
                    }
                default:
                    return null;
            }

        }
        /// <summary>
        /// Builds one operation for a route and the HTTP verb it belongs under. It returns a null
        /// operation, which the caller skips, when the method has no RestApi attribute, or when its
        /// intent is private and private documentation was not requested.
        /// </summary>
        private (Microsoft.OpenApi.Models.OperationType, OpenApiOperation) BuildApiOperationFromMethod(RestAPIManager.Route route)
        {
            MethodInfo memberInfo = route.Method;
            RestApiAttribute api = memberInfo.GetCustomAttribute<RestApiAttribute>();
            if (api == null) return (OperationType.Get, null);
            if (api.Intent == RestApiIntent.Private && _GeneratePrivateDoc == false)
            {
                return (OperationType.Get, null);
            }
            OperationType opType;
            // The verb comes from the manager's guess based on the method name. An unmapped verb
            // throws NotSupportedException, which BuildDocumentation does not catch, so it stops
            // generation of the whole document.
            switch (RestAPIManager.GuessActionFromMethodName(route.Method))
            {
                case "GET": opType = OperationType.Get; break;
                case "POST": opType = OperationType.Post; break;
                case "PUT": opType = OperationType.Put; break;
                case "DELETE": opType = OperationType.Delete; break;
                case "PATCH": opType = OperationType.Patch; break;
                case "OPTIONS": opType = OperationType.Options; break;
                default: throw new NotSupportedException();
            }

            StringBuilder decription = new StringBuilder(GetDoc(memberInfo.GetCustomAttribute<RestApiDocAttribute>()));

            bool rightHeader = true;
            // Each RestApiRight attribute is an alternative set of rights: the first one opens the
            // rights section, and each later one is preceded by an "OU" separator. Within one
            // attribute, all listed rights go on a single bullet, each shown as its italic name
            // followed by its enum description.
            foreach (RestApiRightAttribute right in memberInfo.GetCustomAttributes<RestApiRightAttribute>())
            {
                if (rightHeader)
                {
                    if (decription.Length > 0)
                    {
                        decription.AppendLine();
                    }
                    decription.AppendLine("-------\r\n**Droits nécessaires**");
                    decription.AppendLine();
                    decription.AppendLine("Pour pouvoir exécuter cette API vous devez disposer de <u>tous</u> les droits suivants&nbsp;:");
                    rightHeader = false;
                }
                else
                {
                    decription.AppendLine();
                    decription.AppendLine();
                    decription.AppendLine("**OU**");
                    decription.AppendLine();
                    decription.AppendLine();
                }
                decription.Append("* ");
                foreach (IOLicence.CSTRights dos in right._Rights)
                {
                    decription.Append("*");
                    decription.Append(dos.ToString());
                    decription.Append("*");
                    decription.Append(" : ");
                    decription.Append(EnumDescription.ReturnDescription(dos));
                }
                decription.AppendLine();
            }

            string doc = decription.ToString();

            // The summary is the first paragraph of the full description, as computed by
            // GetDescriptionSummary, and the description keeps the whole text including the rights
            // section.
            OpenApiOperation op = new OpenApiOperation
            {
                OperationId = memberInfo.DeclaringType.Name + memberInfo.Name,
                Summary = GetDescriptionSummary(doc),
                Description = doc
            };

            // Removes a trailing "Async", so a method GetUsersAsync on class UsersApi gets the id
            // "UsersApiGetUsers".
            if (op.OperationId.EndsWith("Async"))
            {
                op.OperationId = op.OperationId.Substring(0, op.OperationId.Length - 5);
            }
            // Every documented operation requires the "Secret" API-key scheme, which
            // BuildDocumentation registers in the components; the reference only resolves because
            // that registration uses the same id.
            OpenApiSecurityRequirement security = new OpenApiSecurityRequirement
            {
                {
                    new OpenApiSecurityScheme{
                        UnresolvedReference = true,
                        Reference = new OpenApiReference()
                        {
                            Id = "Secret",
                            Type = Microsoft.OpenApi.Models.ReferenceType.SecurityScheme
                        }
                    }, new List<string>()
                }
            };

            op.Security = new List<OpenApiSecurityRequirement>();
            op.Security.Add(security);


            // Operations are grouped by the simple name of their declaring class. Two classes with
            // the same name in different namespaces therefore share one tag, and the tag's
            // description comes from whichever class is seen first.
            string tag = memberInfo.DeclaringType.Name;
            if (_UsedTags.ContainsKey(tag) == false)
            {
                _UsedTags.Add(tag, new OpenApiTag { Name = tag, Description = GetDoc(memberInfo.DeclaringType) });
            }
            op.Tags.Add(new OpenApiTag
            {
                Reference = new OpenApiReference
                {
                    Type = Microsoft.OpenApi.Models.ReferenceType.Tag,
                    Id = tag
                }
            });


            foreach (ParameterInfo param in memberInfo.GetParameters())
            {
                // Parameters that the manager resolves on its own are left out of the public
                // contract.
                if (_APIManager.IsInternalResolved(param.ParameterType) == false)
                {
                    OpenApiSchema schema = GetSchemaForCSType(param.ParameterType);
                    // Reflection reports DBNull.Value for a parameter with no declared default.
                    // Its type differs from the parameter type, so such a parameter gets no
                    // default here and is marked Required below; a parameter declared with a
                    // default of null gets an explicit null default.
                    schema.Default = ((param.DefaultValue != null) && (param.DefaultValue.GetType() != param.ParameterType)) ? null : GetDefaultCSType(param.ParameterType, param.DefaultValue);
                    RestApiParamAttribute apiParam = param.GetCustomAttribute<RestApiParamAttribute>();
                    RestApiDocAttribute apiDoc = param.GetCustomAttribute<RestApiDocAttribute>();
                    // A Body parameter becomes the request body. If several parameters are marked
                    // Body, each one replaces the previous body, so only the last one is
                    // documented.
                    if (apiParam != null && apiParam.Location == ParamLocation.Body)
                    {
                        op.RequestBody = new OpenApiRequestBody
                        {
                            Description = ((apiDoc != null) ? apiDoc.Description : GetDoc(param.ParameterType)) + "\r\n(" + param.Name + ")",
                            Required = ((param.DefaultValue != null) && (param.DefaultValue.GetType() != param.ParameterType))
                        };
                        // Stream parameters are documented as raw binary rather than through the
                        // reflected schema of the Stream type.
                        if (typeof(global::System.IO.Stream).IsAssignableFrom(param.ParameterType))
                        {
                            op.RequestBody.Content.Add("application/octet-stream", new OpenApiMediaType { Schema = new OpenApiSchema { Type = "string", Format = "binary" } });
                        }
                        else
                        {
                            op.RequestBody.Content.Add("application/json", new OpenApiMediaType { Schema = schema });
                        }
                    }
                    else
                    {
                        // A parameter is a path parameter only when the route template contains
                        // "/{name}" with exactly the parameter's name; otherwise it is sent in the
                        // query string.
                        bool _IsUriParam = route.Path.Contains("/{" + param.Name + "}");
                        OpenApiParameter apiParameter = new OpenApiParameter
                        {
                            Name = param.Name,
                            Description = (apiDoc != null) ? GetDoc(apiDoc) : GetDoc(param.ParameterType),
                            Deprecated = (apiParam != null) ? apiParam.Obsolete : false,
                            In = _IsUriParam ? Microsoft.OpenApi.Models.ParameterLocation.Path : Microsoft.OpenApi.Models.ParameterLocation.Query,
                            Required = ((param.DefaultValue != null) && (param.DefaultValue.GetType() != param.ParameterType))
                        };
                        // Object schemas, including references whose copied Type is "object", are
                        // described as JSON content, because OpenAPI cannot express a structured
                        // query value through a plain schema.
                        if (schema.Type == "object")
                        {
                            apiParameter.Content.Add("application/json", new OpenApiMediaType
                            {
                                Schema = schema
                            });
                        }
                        else
                        {

                            apiParameter.Schema = schema;
                        }
                        op.Parameters.Add(apiParameter);
                    }
                }
            }

            // Async methods are documented by their result: Task maps to no body, and Task<T> maps
            // to T, detected through its base type being Task.
            Type retType = memberInfo.ReturnType;
            if (retType == typeof(Task))
            {
                retType = typeof(void);
            }
            else
            if (retType.BaseType == typeof(Task))
            {
                retType = retType.GenericTypeArguments[0];
            }
            // The operation was just created with no responses, so this always adds the single 200
            // response.
            if (op.Responses.ContainsKey("200") == false)
            {
                RestApiDocAttribute apiDoc = memberInfo.ReturnParameter.GetCustomAttribute<RestApiDocAttribute>();

                OpenApiResponse response = new OpenApiResponse
                {
                    Description = GetDoc(apiDoc)
                };
                // An explicit ContentType on the RestApi attribute takes precedence and is listed
                // without a schema, even when the method returns a typed value.
                if (api.ContentType != null)
                {
                    response.Content.Add(api.ContentType, new OpenApiMediaType());
                }
                else
                if (retType != typeof(void))
                {
                    if (typeof(global::System.IO.Stream).IsAssignableFrom(retType))
                    {
                        response.Content.Add("application/octet-stream", new OpenApiMediaType());
                    }
                    else
                    {
                        OpenApiSchema schema = GetSchemaForCSType(retType);
                        // A null schema comes from a non-generic result wrapper, in which case the
                        // 200 response is left without content.
                        if (schema != null)
                        {
                            // Plain strings are returned as UTF-8 text rather than JSON.
                            if (retType == typeof(string))
                            {
                                response.Content.Add("text/plain; charset=utf-8", new OpenApiMediaType { Schema = schema });
                            }
                            else
                            {

                                response.Content.Add("application/json", new OpenApiMediaType { Schema = schema });
                            }
                        }
                    }
                }
                op.Responses.Add("200", response);
            }
            return (opType, op);
        }
        /// <summary>
        /// Wraps the string in a reader so the reader-based overload can be reused, for example on
        /// the operation description built above.
        /// </summary>
        public static string GetDescriptionSummary(string docTxt)
        {

            using (StringReader tr = new StringReader(docTxt))
            {
                return GetDescriptionSummary(tr);
            }
        }
        /// <summary>
        /// Returns the first paragraph of the text, joined into one line. Leading blank lines are
        /// skipped because lineEmpty is still 0, and the first blank line after any text stops the
        /// scan. For example, "A", "B", "", "C" gives "A B". An empty text gives an empty string.
        /// </summary>
        public static string GetDescriptionSummary(StringReader docTxt)
        {
            StringBuilder sb = new StringBuilder();
            int lineEmpty = 0;
            while (true)
            {
                string r = docTxt.ReadLine();
                if (r == null) break;
                if (r.Trim() != "")
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    sb.Append(r);
                    lineEmpty = 1;
                }
                else
                {
                    if (lineEmpty > 0)
                    {
                        lineEmpty++;
                        if (lineEmpty > 1)
                        {
                            break;
                        }
                    }
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Builds the full document. The base path is cut from the front of each route path, so
        /// every route path must start with it, or Substring throws. The routes list passed in is
        /// sorted in place.
        /// </summary>
        public OpenApiDocument BuildDocumentation(string basePath, RestAPIManager.Documentation documentation)
        {
            StringBuilder apidoc = new StringBuilder();
            if (documentation.README != null)
            {
                apidoc.AppendLine(documentation.README);
                apidoc.AppendLine();
                apidoc.AppendLine();
            }
            // The general description always ends with an OpenAPI reminder and a link to the API's
            // general documentation page, whether or not a README was given.
            apidoc.AppendLine("*Pour rappel, la spécification OpenAPI est une spécification de fichiers d'interface lisibles par une machine pour décrire, produire, consommer et visualiser les services Web REST de manière automatisée. Vous pouvez donc utiliser des outils comme [Swagger](https://editor.swagger.io/) pour générer automatiquement une bibliothèque cliente dans le langage de votre choix.*");
            apidoc.AppendLine();
            apidoc.AppendLine($"**Voir la documentation générale : [{ServerUrl}api?doc={documentation.ApiName}]({ServerUrl}api?doc={documentation.ApiName})**");
            apidoc.AppendLine();
            // The schema cache is cleared so that only schemas reached by this document's routes
            // end up in its components.
            _UsedSchemas = new Dictionary<string, OpenApiSchema>();

            OpenApiDocument doc = new OpenApiDocument
            {
                Info = new OpenApiInfo
                {
                    Title = LoadPack.ProductName + " API",
                    Description = apidoc.ToString(),
                    Version = LoadPack.ProductVersion.ToString(),
                    Contact = new OpenApiContact()
                    {
                        Name = "Example Software",
                        Url = new Uri("https://www.vendor.example"),
                        Email = "support@vendor.example"
                    },
                    License = new OpenApiLicense()
                    {
                        Name = "Licence propriétaire",
                    }
                },
                Servers = new List<OpenApiServer>(),
                Paths = new OpenApiPaths(),
            };
            doc.Components = new OpenApiComponents();
            // Defines the "Secret" scheme that every operation references: an API key sent in the
            // X-API-Key header.
            doc.Components.SecuritySchemes["Secret"] = new OpenApiSecurityScheme()
            {
                Description = "Clé API composée de l'UID / le secret. \r\n\r\n*Cf. [/api?doc=Core.Security](/api?doc=Core.Security)*\r\n\r\n",
                Type = SecuritySchemeType.ApiKey,
                Name = "X-API-Key",
                In = Microsoft.OpenApi.Models.ParameterLocation.Header,
                Scheme = "string"
            };
            // Sort routes alphabetically to get similar APIs together
            documentation.Routes.Sort((a, b) => a.Path.CompareTo(b.Path));

            foreach (RestAPIManager.Route route in documentation.Routes)
            {
                (OperationType opType, OpenApiOperation op) = BuildApiOperationFromMethod(route);
                if (op != null)
                {
                    // For example, with base path "/api/v1", the route "/api/v1/users/{id}" is
                    // stored as "/users/{id}". Several verbs on the same path share one path item.
                    string routePath = route.Path.Substring(basePath.Length);
                    if (doc.Paths.ContainsKey(routePath) == false)
                    {
                        doc.Paths.Add(routePath, new OpenApiPathItem());
                    }
                    doc.Paths[routePath].AddOperation(opType, op);
                    // The path description is derived from the 200 response text or, when that is
                    // empty, from the descriptions of the schemas it references. A missing
                    // response or schema key throws, and the catch keeps the rest of the document
                    // intact.
                    try
                    {
                        StringBuilder docResult = new StringBuilder();
                        if (op.Responses["200"].Description != null
                            && op.Responses["200"].Description != ""
                           )
                        {
                            docResult.Append(op.Responses["200"].Description);
                        }
                        else
                        {
                            foreach (var responseContent in op.Responses["200"].Content)
                            {
                                Microsoft.OpenApi.Models.OpenApiReference rr = responseContent.Value?.Schema?.Reference;
                                if (rr != null && _UsedSchemas != null && _UsedSchemas[rr.Id] != null)
                                {
                                    docResult.Append(_UsedSchemas[rr.Id].Description);
                                }
                            }
                        }
                        // Only the first documented operation, in sorted order, sets a path's
                        // description; later verbs on the same path keep it.
                        if (doc.Paths[routePath].Description == null || doc.Paths[routePath].Description == "")
                        {
                            using (StringReader sr = new StringReader(docResult.ToString()))
                            {
                                doc.Paths[routePath].Description = GetDescriptionSummary(sr);
                            }
                        }
                    }
                    catch
                    {
                        // Errors are just ignored as this does not impact all the rest of the doc
                    }
                }
            }
            // The error schema is registered under the fixed key "ServerError" after all routes
            // are processed, so the count check below always passes.
            _UsedSchemas["ServerError"] = BuildSchemaForComplexType(typeof(RestApiError));
            if (_UsedSchemas.Count > 0)
            {
                doc.Components.Schemas = new Dictionary<string, OpenApiSchema>();
                // Cached schemas are copied under their documentation names, which are the same
                // ids used by the unresolved references in the operations, so every reference
                // resolves within this document.
                foreach (KeyValuePair<string, OpenApiSchema> used in _UsedSchemas)
                {
                    doc.Components.Schemas[used.Key] = used.Value;
                }
            }
            if (_UsedTags.Count > 0)
            {
                // Tags are added to the document in the order they were first met during the
                // sorted route loop.
                foreach (KeyValuePair<string, OpenApiTag> used in _UsedTags)
                {
                    doc.Tags.Add(used.Value);
                }
            }

            return doc;
        }
    }
}
