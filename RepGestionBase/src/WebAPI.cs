/*
 * Calls the service's web API: GetURL turns a dotted method name and name, value pairs into an
 * escaped address under WebServiceURI, and every call carries the session in the X-API-Token
 * header. Get is the path for plain requests, the typed Get and DeleteFile go through it, and
 * DownloadFile uses an HttpClient from CreateClient wrapped in Attempts, which retries on
 * WebException and checks cancellation before each try.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using NetworkLayer.Utilitaires;
using Newtonsoft.Json;
using TemplateObjet;

[assembly: InternalsVisibleTo("RepClient")]

namespace RepClient
{
	/// <summary>
	/// L'API web du service (WebServiceURI, rendue à la connexion) : la méthode «A.B» est
	/// WebServiceURI/api/A/B, ses arguments vont en paires nom, valeur dans la requête, la
	/// session en «X-API-Token: SessionID».
	/// </summary>
	public class WebAPI
	{
		public string WebServiceURI { get; private set; }
		public string SessionID { get; private set; }

		public WebAPI(string WebServiceURI, string SessionID)
		{
			// Null becomes "" so GetURL and the token header never receive null.
			this.WebServiceURI = WebServiceURI ?? "";
			this.SessionID = SessionID ?? "";
		}

		/// <summary>
		/// Flattens to name, value, name, value, the shape GetURL expects; a key holding several
		/// values gives them joined by commas, as the NameValueCollection indexer does.
		/// </summary>
		public static string[] ToArgs(NameValueCollection Args)
		{
			List<string> res = new List<string>();
			foreach (string key in Args.AllKeys)
			{
				res.Add(key);
				res.Add(Args[key]);
			}
			return res.ToArray();
		}

		public string GetURL(string Method, params string[] Args)
		{
			StringBuilder sb = new StringBuilder(WebServiceURI.TrimEnd('/')).Append("/api/").Append(Method.Replace('.', '/'));
			// Reads the arguments two by two and ignores a trailing name with no value;
			// "Files.Download", "name", "a b" gives WebServiceURI +
			// "/api/Files/Download?name=a%20b".
			for (int i = 0; i + 1 < Args.Length; i += 2)
				sb.Append(i == 0 ? '?' : '&').Append(Uri.EscapeDataString(Args[i])).Append('=').Append(Uri.EscapeDataString(Args[i + 1] ?? ""));
			return sb.ToString();
		}

		internal HttpClient CreateClient()
		{
			HttpClient client = new HttpClient();
			client.Headers["X-API-Token"] = SessionID;
			return client;
		}

		/// <summary>
		/// Appelle Method ; une réponse en erreur lève une WebException.
		/// </summary>
		public HttpWebResponse Get(ProgressTraitment Traitment, string Method, params string[] Args)
		{
			Traitment.CancelCheck();
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GetURL(Method, Args));
			request.Headers["X-API-Token"] = SessionID;
			// The caller owns the returned response and must dispose it.
			return (HttpWebResponse)request.GetResponse();
		}

		/// <summary>
		/// Appelle Method et lit sa réponse JSON.
		/// </summary>
		public T Get<T>(ProgressTraitment Traitment, string Method, params string[] Args)
		{
			using (HttpWebResponse response = Get(Traitment, Method, Args))
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
		}

		public HttpClient.DownloadedFile DownloadFile(ProgressTraitment Traitment, string Name, string Directory, bool Retry, int MaxTries)
		{
			// With Retry false only one attempt is made, whatever MaxTries holds.
			return Attempts(Traitment, Retry ? MaxTries : 1, delegate
			{
				using (HttpClient client = CreateClient())
					return client.DownloadFileTo(GetURL("Files.Download", "name", Name), Directory);
			});
		}

		public void DeleteFile(ProgressTraitment Traitment, string Name)
		{
			// The response body is not needed, so it is disposed at once to free the connection.
			Get(Traitment, "Files.Delete", "name", Name).Dispose();
		}

		/// <summary>
		/// Only a WebException is retried, after a cancelable one-second pause, and only while i
		/// &lt; MaxTries; with MaxTries 3 the first two failures are retried and the third is
		/// thrown, and any other exception is thrown at once.
		/// </summary>
		internal static T Attempts<T>(ProgressTraitment Traitment, int MaxTries, Func<T> Action)
		{
			for (int i = 1; ; i++)
			{
				Traitment.CancelCheck();
				try
				{
					return Action();
				}
				catch (WebException) when (i < MaxTries)
				{
					Traitment.CancelableSleep(1000);
				}
			}
		}
	}
}
