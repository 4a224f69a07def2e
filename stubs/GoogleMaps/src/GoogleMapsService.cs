// Stand-in for the Google Maps service, which cannot be reached: on 127.0.0.1, its home page (the connection check)
// and its geocoding API (/maps/api/geocode/xml?address=...) answered from the places it is given (postal code, town,
// country, latitude, longitude). After its quota of answered requests, it answers OVER_QUERY_LIMIT as the service does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;

namespace GoogleMaps
{
	public class Lieu
	{
		public string CodePostal, Ville, Pays;
		public decimal Lat, Lng;
	}

	/// <summary>
	/// Une adresse "postal_code:9000;country:belgium" (filtres) ou "75001+,Paris+France" (texte) trouve les lieux de
	/// ce code postal ou de cette ville, du pays s'il est donné.
	/// </summary>
	public class GoogleMapsService : IDisposable
	{
		public readonly int Port;
		readonly List<Lieu> _Lieux;
		int _Quota;
		readonly HttpListener _Listener = new HttpListener();

		public GoogleMapsService(int Port, IEnumerable<Lieu> Lieux, int Quota = int.MaxValue)
		{
			this.Port = Port;
			_Lieux = Lieux.ToList();
			_Quota = Quota;
			_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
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
			string chemin = c.Request.Url.AbsolutePath, reponse;
			if (chemin == "/")
				reponse = "<html><body>Maps</body></html>";
			else if (chemin == "/maps/api/geocode/xml")
				reponse = _Geocode(c.Request.QueryString["address"] ?? "");
			else
			{
				c.Response.StatusCode = 404;
				reponse = "";
			}
			byte[] b = Encoding.UTF8.GetBytes(reponse);
			c.Response.ContentType = chemin == "/" ? "text/html" : "text/xml";
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}

		string _Geocode(string Adresse)
		{
			if (Interlocked.Decrement(ref _Quota) < 0)
				return "<GeocodeResponse><status>OVER_QUERY_LIMIT</status></GeocodeResponse>";
			string code = null, pays = null;
			string[] mots;
			if (Adresse.Contains(":"))
			{
				foreach (string filtre in Adresse.Split(';'))
				{
					string[] f = filtre.Split(new[] { ':' }, 2);
					if (f[0] == "postal_code") code = f[1];
					else if (f[0] == "country") pays = f[1];
				}
				mots = new string[0];
			}
			else
				mots = Adresse.Split(new[] { '+', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			List<Lieu> trouves = _Lieux.Where(l => (code == null || l.CodePostal == code)
				&& (pays == null || string.Equals(l.Pays, pays, StringComparison.OrdinalIgnoreCase))
				&& (mots.Length == 0 || mots.Any(m => m == l.CodePostal || string.Equals(m, l.Ville, StringComparison.OrdinalIgnoreCase)))).ToList();
			StringBuilder xml = new StringBuilder("<GeocodeResponse><status>" + (trouves.Count > 0 ? "OK" : "ZERO_RESULTS") + "</status>");
			foreach (Lieu l in trouves)
				xml.AppendFormat(CultureInfo.InvariantCulture, "<result><address_component><long_name>{0}</long_name><type>postal_code</type></address_component>"
					+ "<address_component><long_name>{1}</long_name><type>locality</type></address_component>"
					+ "<geometry><location><lat>{2}</lat><lng>{3}</lng></location></geometry></result>", SecurityElement.Escape(l.CodePostal), SecurityElement.Escape(l.Ville), l.Lat, l.Lng);
			return xml.Append("</GeocodeResponse>").ToString();
		}

		public void Dispose()
		{
			_Listener.Close();
		}

		/// <summary>
		/// GoogleMaps.exe port lieux.csv [quota] : une ligne par lieu, "code postal;ville;pays;latitude;longitude".
		/// </summary>
		public static void Main(string[] args)
		{
			List<Lieu> lieux = File.ReadAllLines(args[1]).Where(l => l.Trim() != "").Select(l => l.Split(';')).Select(c => new Lieu
			{
				CodePostal = c[0], Ville = c[1], Pays = c[2],
				Lat = decimal.Parse(c[3], CultureInfo.InvariantCulture), Lng = decimal.Parse(c[4], CultureInfo.InvariantCulture)
			}).ToList();
			using (new GoogleMapsService(int.Parse(args[0]), lieux, args.Length > 2 ? int.Parse(args[2]) : int.MaxValue))
			{
				Console.WriteLine("Maps (remplaçant) : http://127.0.0.1:{0}/", args[0]);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
