/*
 * Attribute, repeatable on one class, that resolves the public methods of a type to import when it
 * is constructed. It takes the methods named, or, when no names are given, every public method
 * marked with RestApiAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WebServiceCore.RestApi
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RestApiImportAttribute : Attribute
    {
        public MethodInfo[] MethodsToImport { get; set; }

        public RestApiImportAttribute(Type type, params string[] methods)
        {
            List<MethodInfo> accu = new List<MethodInfo>();

            if (methods != null && methods.Length > 0)
            {
                foreach (var methodName in methods)
                {
                    // An unknown name makes GetMethod return null, which leads to the exception
                    // below; an overloaded name makes GetMethod itself throw
                    // AmbiguousMatchException.
                    MethodInfo minfo = type.GetMethod(methodName);

                    if (minfo == null)
                        throw new Exception(string.Format("Impossible de trouver la fonction {0}", methodName));

                    accu.Add(minfo);
                }
            }
            else
            {
                foreach (var minfo in type.GetMethods())
                {
                    if (minfo.GetCustomAttribute<RestApiAttribute>() == null)
                        continue;

                    accu.Add(minfo);
                }
            }

            MethodsToImport = accu.ToArray();
        }
    }
}
