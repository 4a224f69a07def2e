// Stand-in for the Garant marketplace data-exchange API (api.dataexchange), which cannot be
// reached: its login_check and member/stores routes under /api/ on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GarantApi
{
	/// <summary>
	/// Remplaçant de l'API Garant : login_check rend un jeton pour l'identifiant et le mot de passe
	/// des réglages ; member/stores rend, pour ce jeton (Authorization: bearer), l'adhérent et ses
	/// magasins (Membre) et garde la version d'ERP envoyée dans Versions.
	/// </summary>
	public class GarantService : IDisposable
	{
		public readonly int Port;
		public readonly JObject Membre;
		public readonly List<string> Versions = new List<string>();
		readonly string _Login, _Password;
		readonly HashSet<string> _Jetons = new HashSet<string>();
		readonly HttpListener _Listener = new HttpListener();

		public GarantService(int Port, string Login, string Password, JObject Membre)
		{
			this.Port = Port;
			this.Membre = Membre;
			_Login = Login;
			_Password = Password;
			_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/api/");
			_Listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
						_Serve(_Listener.GetContext());
				}
				catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException) { }
			}) { IsBackground = true }.Start();
		}

		void _Serve(HttpListenerContext c)
		{
			JObject corps = JObject.Parse(new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd());
			string route = c.Request.Url.AbsolutePath.Substring("/api/".Length), jeton = (c.Request.Headers["Authorization"] ?? "").Replace("bearer ", "");
			JToken reponse = null;
			lock (_Jetons)
			{
				if (route == "login_check" && (string)corps["username"] == _Login && (string)corps["password"] == _Password)
				{
					string nouveau = Guid.NewGuid().ToString("N");
					_Jetons.Add(nouveau);
					reponse = new JObject { ["token"] = nouveau };
				}
				else if (route == "member/stores" && _Jetons.Contains(jeton))
				{
					Versions.Add((string)corps["erp_version"]);
					reponse = Membre;
				}
			}
			c.Response.StatusCode = reponse != null ? 200 : route == "login_check" || route == "member/stores" ? 401 : 404;
			byte[] b = Encoding.UTF8.GetBytes((reponse ?? new JObject { ["code"] = c.Response.StatusCode }).ToString());
			c.Response.ContentType = "application/json";
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}

		public void Dispose()
		{
			_Listener.Close();
		}

		/// <summary>
		/// GarantApi.exe port identifiant mot-de-passe adherent.json
		/// </summary>
		public static void Main(string[] args)
		{
			using (new GarantService(int.Parse(args[0]), args[1], args[2], JObject.Parse(File.ReadAllText(args[3]))))
			{
				Console.WriteLine("API Garant (remplaçant) : http://127.0.0.1:{0}/api/", args[0]);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
