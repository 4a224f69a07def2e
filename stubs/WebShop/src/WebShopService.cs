// Stand-in for the web shop (Silicon Salad), which cannot be reached: its /api/polaris/ routes on
// 127.0.0.1, behind Basic authentication.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace WebShop
{
	/// <summary>
	/// Remplaçant de la boutique en ligne : customers?codes[]=... (Basic, l'identifiant et le mot de
	/// passe des réglages) garde les codes clients reçus dans Clients.
	/// </summary>
	public class WebShopService : IDisposable
	{
		public readonly int Port;
		public readonly List<string> Clients = new List<string>();
		readonly string _Login, _Password;
		readonly HttpListener _Listener = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic };

		public WebShopService(int Port, string Login, string Password)
		{
			this.Port = Port;
			_Login = Login;
			_Password = Password;
			_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/api/polaris/");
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
			HttpListenerBasicIdentity id = c.User?.Identity as HttpListenerBasicIdentity;
			if (id == null || id.Name != _Login || id.Password != _Password)
				c.Response.StatusCode = 401;
			else if (c.Request.Url.AbsolutePath.EndsWith("/customers"))
				lock (Clients)
					Clients.AddRange(c.Request.QueryString.GetValues("codes[]") ?? new string[0]);
			else
				c.Response.StatusCode = 404;
			c.Response.Close();
		}

		public void Dispose()
		{
			_Listener.Close();
		}

		/// <summary>
		/// WebShop.exe port identifiant mot-de-passe
		/// </summary>
		public static void Main(string[] args)
		{
			using (new WebShopService(int.Parse(args[0]), args[1], args[2]))
			{
				Console.WriteLine("Boutique en ligne (remplaçant) : http://127.0.0.1:{0}/api/polaris/", args[0]);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
