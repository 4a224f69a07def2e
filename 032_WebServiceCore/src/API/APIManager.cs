/*
 * Stores per-type resolvers that turn a request's parameter description into a value, along with
 * an event that lets subscribers supply instances. The typed registration methods wrap each
 * caller's delegate into an object-returning one. They file it under its type in one of two
 * concurrent dictionaries, one synchronous and one asynchronous, and can optionally also file it
 * under each base type. Singletons are filed under their runtime type. OnResolvePlugsInstance
 * pre-fills HttpServer requests before raising the event. IsInternalResolved reports whether
 * either dictionary has an exact entry for a type.
 */
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using RepGestionBase;
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading.Tasks;
using TemplateObjet;

namespace WebServiceCore.API
{
	public abstract class APIManager
	{
		public readonly ReplicationDaemon Service;

		/// <summary>
		/// Keys are exact types: IsInternalResolved uses ContainsKey, so a base type is covered
		/// only if the inheritance walk registered it.
		/// </summary>
		protected ConcurrentDictionary<Type, ResolvePlugsArgsDelegate> _ResolvePlugsArgsCallbacks =
				new ConcurrentDictionary<Type, ResolvePlugsArgsDelegate>();

		protected ConcurrentDictionary<Type, ResolvePlugsArgsAsyncDelegate> _ResolvePlugsArgsAsyncCallbacks =
				new ConcurrentDictionary<Type, ResolvePlugsArgsAsyncDelegate>();

		public APIManager(ReplicationDaemon daemon)
		{
			Service = daemon;
		}

		public class ResolvePlugsInstanceEventArgs
		{
			public readonly HttpServer HttpServer;
			public readonly Type AskingType;
			public readonly bool UserSpace;
			/// <summary>
			/// Left writable so OnResolvePlugsInstance and then each event subscriber in turn can
			/// set or replace the answer.
			/// </summary>
			public object InstanceResolved;

			internal ResolvePlugsInstanceEventArgs(HttpServer httpServer, Type askingType)
			{
				HttpServer = httpServer;
				AskingType = askingType;
			}
		}

		public class ResolvePlugsArgsArgs
		{
			public readonly HttpServer HttpServer;
			public readonly HttpResponse HttpResponse;
			public readonly ProgressTraitment Traitment;
			public readonly ParameterInfo ParameterInfo;
			public CleanUpArgHandler CleanUpCallback;

			internal ResolvePlugsArgsArgs(HttpResponse response, ProgressTraitment tt, ParameterInfo parameterInfo)
			{
				HttpResponse = response;
				// The server comes from the response's request, so the response and its Request
				// must be non-null.
				HttpServer = response.Request.HttpServer;

				ParameterInfo = parameterInfo;
				Traitment = tt;
			}

			public delegate void CleanUpArgHandler();
		}

		public event ResolvePlugsInstanceEventHandler ResolvePlugsInstance;

		protected void OnResolvePlugsInstance(ResolvePlugsInstanceEventArgs args)
		{
			// Any request for HttpServer or a subclass gets the server from the args as the instance;
			// subscribers run afterwards and may overwrite it.
			if (args.AskingType == typeof(HttpServer)
				|| args.AskingType.IsSubclassOf(typeof(HttpServer)))
			{
				args.InstanceResolved = args.HttpServer;
			}

			ResolvePlugsInstance?.Invoke(args);
		}

		public delegate void ResolvePlugsInstanceEventHandler(ResolvePlugsInstanceEventArgs args);

		protected delegate object ResolvePlugsArgsDelegate(ResolvePlugsArgsArgs args);

		protected delegate Task<object> ResolvePlugsArgsAsyncDelegate(ResolvePlugsArgsArgs args);

		public delegate T ResolvePlugsArgsDelegate<T>(ResolvePlugsArgsArgs args);

		public delegate Task<T> ResolvePlugsArgsAsyncDelegate<T>(ResolvePlugsArgsArgs args);

		public void SetInjectionResolver<T>(ResolvePlugsArgsDelegate<T> newCallback, bool inheriterance = false)
		{
			// Boxing T into object lets resolvers for every type share one dictionary value type.
			ResolvePlugsArgsDelegate callback = (ResolvePlugsArgsArgs args) =>
			{
				return newCallback(args);
			};

			Type startType = typeof(T);

			// Example: with T = D, D : B and B : object, and inheriterance true, the loop
			// registers D and B and stops before object. With false it registers only D. An
			// interface T registers only itself, because its BaseType is null.
			for (Type type = startType; type != null && type != typeof(object); type = type.BaseType)
			{
				// The update factory ignores the old value, so the latest registration for a type
				// replaces any earlier one.
				_ResolvePlugsArgsCallbacks.AddOrUpdate(type, callback, (t, o) => callback);
				if (!inheriterance)
					break;
			}
		}

		public void SetAsyncInjectionResolver<T>(ResolvePlugsArgsAsyncDelegate<T> newCallback, bool inheriterance = false)
		{
			ResolvePlugsArgsAsyncDelegate callback = async (ResolvePlugsArgsArgs args) =>
			{
				// ConfigureAwait(false) keeps the continuation off any captured synchronization
				// context.
				return await newCallback(args).ConfigureAwait(false);
			};

			Type startType = typeof(T);

			for (Type type = startType; type != null && type != typeof(object); type = type.BaseType)
			{
				_ResolvePlugsArgsAsyncCallbacks.AddOrUpdate(type, callback, (t, o) => callback);
				if (!inheriterance)
					break;
			}
		}

		public void SetInjectionSingleton(object singleton)
		{
			ResolvePlugsArgsDelegate newCallback = (ResolvePlugsArgsArgs a) => { return singleton; };
			// Filed only under the concrete runtime type, so asking for a base type or interface
			// does not find this singleton.
			_ResolvePlugsArgsCallbacks.AddOrUpdate(singleton.GetType(), newCallback, (t, o) => newCallback);
		}

		internal bool IsInternalResolved(Type type)
		{
			return _ResolvePlugsArgsCallbacks.ContainsKey(type) ||
				_ResolvePlugsArgsAsyncCallbacks.ContainsKey(type);
		}
	}
}
