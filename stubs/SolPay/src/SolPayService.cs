// Stand-in for the SolPay tax-free refund service (core.solpay.com), which cannot be reached: its
// POS API (/API/IPOSSoftService.svc/) on 127.0.0.1, answering from what it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolPay
{
	/// <summary>
	/// Remplaçant de SolPay : authenticate rend un jeton pour le magasin (affiliate) et l'identifiant ;
	/// beginrequestdetax rend une condition de détaxe dont le mode rembourse la TVA des montants
	/// envoyés ; endrequestdetax garde la détaxe (client, facture) et rend son jeton ; getonlineurl
	/// rend l'adresse du bordereau ; les actions possoft* mènent une session de détaxe à la caisse.
	/// </summary>
	public class SolPayService : IDisposable
	{
		public readonly int Port;
		public readonly Dictionary<string, JObject> Detaxes = new Dictionary<string, JObject>();
		public readonly Dictionary<string, JObject> Sessions = new Dictionary<string, JObject>();
		readonly Dictionary<string, string> _Jetons = new Dictionary<string, string>();
		readonly HttpListener _Listener = new HttpListener();
		const string Racine = "/API/IPOSSoftService.svc/";

		public SolPayService(int Port)
		{
			this.Port = Port;
			_Listener.Prefixes.Add("http://127.0.0.1:" + Port + Racine);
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
			string action = c.Request.Url.AbsolutePath.Substring(Racine.Length);
			string corps = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
			var q = c.Request.QueryString;
			JToken reponse;
			lock (Detaxes)
			{
				if (action != "authenticate" && !_Jetons.ContainsKey(q["token"] ?? ""))
				{
					c.Response.StatusCode = 401;
					reponse = "Jeton inconnu";
				}
				else if (action == "authenticate")
				{
					string jeton = Guid.NewGuid().ToString("N");
					_Jetons[jeton] = q["affiliate"] + "/" + q["login"];
					reponse = jeton;
				}
				else if (action == "beginrequestdetax")
				{
					decimal tva = JObject.Parse(corps)["Amounts"].Sum(a => (decimal)a["IVAT"] * (decimal)a["VATRate"] / (100m + (decimal)a["VATRate"]));
					reponse = new JObject
					{
						["Conditions"] = new JArray(new JObject
						{
							["Id"] = Guid.NewGuid(),
							["Label"] = "Détaxe",
							["Modes"] = new JArray(new JObject { ["Id"] = "CASH", ["Label"] = "Espèces", ["RefundAmount"] = Math.Round(tva, 2), ["ToPayAmount"] = 0m })
						})
					};
				}
				else if (action == "endrequestdetax")
				{
					string detax = Guid.NewGuid().ToString("N");
					JObject d = JObject.Parse(corps);
					d["Magasin"] = _Jetons[q["token"]];
					d["Condition"] = q["condition"];
					d["Mode"] = q["mode"];
					Detaxes[detax] = d;
					reponse = detax;
				}
				else if (action == "getonlineurl" && Detaxes.ContainsKey(q["detaxtoken"] ?? ""))
					reponse = "http://127.0.0.1:" + Port + "/bordereau/" + q["detaxtoken"];
				else if (action.StartsWith("possoft"))
					reponse = _POSSoft(action, _Jetons[q["token"]], JObject.Parse(corps));
				else
				{
					c.Response.StatusCode = 404;
					reponse = "Inconnu : " + action;
				}
			}
			byte[] octets = Encoding.UTF8.GetBytes(reponse.ToString(Formatting.None));
			c.Response.ContentType = "application/json; charset=utf-8";
			c.Response.OutputStream.Write(octets, 0, octets.Length);
			c.Response.Close();
		}

		/// <summary>
		/// Sessions POSSoft : une demande (possoftbeginrequestdetax, -simple) de plus de 100 € d'un
		/// client résidant hors de France ouvre une session (Action 7 : conditions à choisir, 6 :
		/// validation simple) ; possoftvalidaterefund (remboursement fait en magasin),
		/// possoftvalidationsimple et possoftcancel la referment, une seule fois.
		/// </summary>
		JObject _POSSoft(string action, string magasin, JObject d)
		{
			if (action == "possoftbeginrequestdetax" || action == "possoftbeginrequestsimple")
			{
				decimal montant = (decimal?)d["Amount"] ?? 0m;
				string pays = ((string)d["CountryCode"] ?? "").Trim().ToUpperInvariant();
				if (montant <= 100m)
					return _ErreurPOSSoft("MINIMUM_AMOUNT", "Le montant détaxé doit dépasser 100,00 €");
				if (pays == "" || pays == "FRANCE" || pays == "FRA" || pays == "FR")
					return _ErreurPOSSoft("RESIDENT", "Le client doit résider hors de France");
				string session = Guid.NewGuid().ToString("N");
				decimal rembourse = Math.Round(montant / 6m, 2);
				JObject s = new JObject { ["ProcessingResult"] = "OK", ["Session"] = session, ["AdvertiserCode"] = magasin.Split('/')[0],
					["Action"] = action == "possoftbeginrequestdetax" ? 7 : 6, ["Conditions"] = new JArray(new JObject
					{
						["Id"] = Guid.NewGuid(),
						["Label"] = "Détaxe",
						["Modes"] = new JArray(new JObject { ["Id"] = "shop", ["Label"] = "En magasin", ["RefundAmount"] = rembourse, ["ToPayAmount"] = montant - rembourse },
							new JObject { ["Id"] = "card", ["Label"] = "Sur carte", ["RefundAmount"] = rembourse, ["ToPayAmount"] = montant - rembourse })
					}) };
				Sessions[session] = new JObject { ["Demande"] = d, ["Etat"] = "STARTED" };
				return s;
			}
			JObject ouverte;
			if (!Sessions.TryGetValue((string)d["Session"] ?? "", out ouverte))
				return _ErreurPOSSoft("UNKNOWN_SESSION", "Session inconnue");
			string etat = (string)ouverte["Etat"];
			if (action == "possoftcancel")
			{
				if (etat == "REFUNDED")
					return _ErreurPOSSoft("REFUNDED", "La détaxe est déjà remboursée");
				ouverte["Etat"] = "CANCELLED";
			}
			else if (etat != "STARTED")
				return _ErreurPOSSoft(etat, "La session est close (" + etat + ")");
			else if (action == "possoftvalidaterefund")
			{
				if (!((bool?)d["Success"] ?? false))
				{
					ouverte["Etat"] = "CANCELLED";
					return _ErreurPOSSoft((string)d["ErrorCode"] ?? "NOT_REFUNDED", "Remboursement non fait");
				}
				ouverte["Etat"] = "REFUNDED";
			}
			else if (action == "possoftvalidationsimple")
				ouverte["Etat"] = "VALIDATED";
			else
				return _ErreurPOSSoft("UNKNOWN_ACTION", "Inconnu : " + action);
			return new JObject { ["ProcessingResult"] = "OK", ["Session"] = d["Session"] };
		}

		JObject _ErreurPOSSoft(string Code, string Description)
		{
			return new JObject { ["ProcessingResult"] = "ERROR", ["ErrorCode"] = Code, ["Errors_Description"] = Description, ["HelpLink"] = "http://127.0.0.1:" + Port + "/aide/" + Code };
		}

		public void Dispose()
		{
			_Listener.Close();
		}

		/// <summary>
		/// SolPay.exe port
		/// </summary>
		public static void Main(string[] args)
		{
			using (new SolPayService(int.Parse(args[0])))
			{
				Console.WriteLine("SolPay (remplaçant) : http://127.0.0.1:{0}", args[0]);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
