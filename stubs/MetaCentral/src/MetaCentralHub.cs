// Stand-in for the meta-central hub, a partner web service that is not in the first commit: it
// answers the /api/Meta routes of the sync task's client on 127.0.0.1 from what it is sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MetaCentral
{
	/// <summary>
	/// Remplaçant du méta-central. Il rend l'état du serveur (Structure/EtatServeur) pour la licence
	/// qui appelle, avec son comportement (Comportement) et le dernier tag de vente qu'il a reçu de
	/// cette licence ; il rend les listes de Donnees (Structure/Grilles, Referencier/Modeles par
	/// pages après DateModif et NoCritmod, Mouvement/Mouvement un par un après le tag envoyé,
	/// Client/Clients : les familles après DateRef et NoMembre, rien à la fin...) ; il garde chaque envoi (PUT, POST) dans Recus.
	/// </summary>
	public class MetaCentralHub : IDisposable
	{
		public readonly int Port;
		public readonly string LicenceID;
		public readonly JObject Comportement;
		public readonly ConcurrentDictionary<string, JArray> Donnees = new ConcurrentDictionary<string, JArray>();
		public readonly List<KeyValuePair<string, string>> Recus = new List<KeyValuePair<string, string>>();
		readonly HttpListener _Listener = new HttpListener();

		public MetaCentralHub(int Port, string LicenceID, JObject Comportement)
		{
			this.Port = Port;
			this.LicenceID = LicenceID;
			this.Comportement = Comportement;
			_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/api/Meta/");
			_Listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
						ThreadPool.QueueUserWorkItem(c => _Serve((HttpListenerContext)c), _Listener.GetContext());
				}
				catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException) { }
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Les corps reçus sur une route («PUT Mouvement/Stock»).
		/// </summary>
		public List<string> Envois(string Route)
		{
			lock (Recus)
				return Recus.Where(r => r.Key == Route).Select(r => r.Value).ToList();
		}

		void _Serve(HttpListenerContext c)
		{
			string route = c.Request.Url.AbsolutePath.Substring("/api/Meta/".Length);
			string corps = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
			JToken reponse = JValue.CreateNull();
			if (c.Request.HttpMethod == "GET" && route == "Structure/EtatServeur")
			{
				string appel = (c.Request.QueryString["LicenceID"] ?? "").ToLower();
				string tagVente = Envois("PUT Mouvement/Vente").Select(v => (string)JObject.Parse(v)["TagMeta"]).Where(t => t != null && t.StartsWith(appel + "+")).DefaultIfEmpty(appel + "+00000000000").Max();
				reponse = new JObject { ["ServeurLicenceID"] = LicenceID, ["AppelLicenceID"] = appel, ["TagVente"] = tagVente, ["TagMouvement"] = appel + "+00000000000", ["IsolatedMode"] = false, ["MetaComportement"] = Comportement };
			}
			else if (c.Request.HttpMethod == "GET" && route == "Referencier/Modeles")
			{
				DateTime? date = c.Request.QueryString["DateModif"] is string d && d != "" ? DateTime.Parse(d).ToUniversalTime() : (DateTime?)null;
				long no = long.TryParse(c.Request.QueryString["NoCritmod"], out long n) ? n : long.MinValue;
				int limite = int.TryParse(c.Request.QueryString["Limit"], out int l) ? l : 10;
				reponse = new JArray(Liste(route).Where(m => date == null || (DateTime)m["DateModif"] > date || ((DateTime)m["DateModif"] == date && (long)m["NoCritmod"] > no)).Take(limite));
			}
			else if (c.Request.HttpMethod == "GET" && route == "Client/Clients")
			{
				DateTime? date = c.Request.QueryString["DateRef"] is string d && d != "" ? DateTime.Parse(d).ToUniversalTime() : (DateTime?)null;
				long no = long.TryParse(c.Request.QueryString["NoMembre"], out long n) ? n : long.MinValue;
				List<JToken> page = Liste(route).Where(f => date == null || (DateTime)f["DateModif"] > date || ((DateTime)f["DateModif"] == date && (long)f["Membres"][0]["NoMembre"] > no)).ToList();
				reponse = page.Count == 0 ? (JToken)JValue.CreateNull() : new JArray(page);
			}
			else if (c.Request.HttpMethod == "GET")
				reponse = Liste(route);
			else
			{
				lock (Recus)
					Recus.Add(new KeyValuePair<string, string>(c.Request.HttpMethod + " " + route, corps));
				if (route == "Mouvement/Mouvement" && c.Request.HttpMethod == "POST")
				{
					List<JToken> mouvements = Liste(route).ToList();
					int i = mouvements.FindIndex(m => (string)m["Tag"] == corps);
					reponse = i + 1 < mouvements.Count ? mouvements[i + 1] : JValue.CreateNull();
				}
			}
			byte[] octets = Encoding.UTF8.GetBytes(reponse.ToString(Formatting.None));
			c.Response.ContentType = "application/json; charset=utf-8";
			c.Response.OutputStream.Write(octets, 0, octets.Length);
			c.Response.Close();
		}

		JArray Liste(string Route)
		{
			return Donnees.TryGetValue(Route, out JArray liste) ? liste : new JArray();
		}

		public void Dispose()
		{
			_Listener.Close();
		}

		/// <summary>
		/// MetaCentral.exe port licence [comportement.json]
		/// </summary>
		public static void Main(string[] args)
		{
			JObject comportement = args.Length > 2 ? JObject.Parse(File.ReadAllText(args[2])) : new JObject { ["Version"] = 6, ["Magasins"] = new JArray() };
			using (new MetaCentralHub(int.Parse(args[0]), args[1], comportement))
			{
				Console.WriteLine("Méta-central (remplaçant) : http://127.0.0.1:{0}/api/Meta", args[0]);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
