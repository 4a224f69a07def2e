using System;
using System.Collections.Generic;

namespace RepClient.Api
{
	/// <summary>
	/// Les clients de l'API web du service, un par type, créés à la première demande.
	/// </summary>
	public class ApiClientsManager
	{
		private readonly Dictionary<Type, object> _Apis = new Dictionary<Type, object>();
		readonly Func<WebAPI> _WebAPI;

		public ApiClientsManager() { }
		/// <summary>
		/// WebAPI donne l'API web de la session, passée aux clients (IApiClient) à chaque demande.
		/// </summary>
		public ApiClientsManager(Func<WebAPI> WebAPI)
		{
			_WebAPI = WebAPI;
		}

		public T GetApi<T>() where T : new()
		{
			lock (_Apis)
			{
				if (!_Apis.TryGetValue(typeof(T), out object api))
					_Apis[typeof(T)] = api = new T();
				if (api is IApiClient client && _WebAPI != null)
					client.WebAPI = _WebAPI();
				return (T)api;
			}
		}
	}
}
