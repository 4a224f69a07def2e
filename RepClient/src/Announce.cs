using System;
using System.Collections.Generic;

namespace RepClient
{
	/// <summary>
	/// Un service de réplication : saisi («hôte:port») ou annoncé sur le réseau local (NewAnnouncer),
	/// avec les adresses par lesquelles il a été vu.
	/// </summary>
	public class Announce
	{
		public string Hostname { get; private set; }
		public int Port { get; private set; }
		public string Alias { get; set; } = "";
		/// <summary>
		/// Adresse d'où vient l'annonce ; le nom d'hôte pour un service saisi.
		/// </summary>
		public string SenderIP { get; private set; }
		private readonly List<string> _Addresses = new List<string>();

		public Announce(string Hostname, int Port)
		{
			this.Hostname = Hostname ?? "";
			this.Port = Port;
			SenderIP = this.Hostname;
			if (this.Hostname != "")
				_Addresses.Add(this.Hostname);
		}

		public Announce(string Hostname, short Port) : this(Hostname, (int)Port)
		{
		}

		internal Announce(string Hostname, int Port, string Alias, string SenderIP) : this(Hostname, Port)
		{
			this.Alias = Alias ?? "";
			this.SenderIP = SenderIP;
			_Addresses.Insert(0, SenderIP);
		}

		/// <summary>
		/// Les adresses du service au format de RepStream.OpenMultiHosts («hôte:port» séparés par ';').
		/// </summary>
		public string GetHostsList()
		{
			List<string> hosts = new List<string>();
			foreach (string a in _Addresses)
				hosts.Add((a.Contains(":") ? "[" + a + "]" : a) + ":" + Port);
			return string.Join(";", hosts);
		}

		public bool IsSameHost(Announce Other)
		{
			return Other != null && Other.Port == Port && string.Equals(Other.Hostname, Hostname, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Reprend l'alias et les adresses d'une annonce du même service.
		/// </summary>
		public void Update(Announce Other)
		{
			Alias = Other.Alias;
			SenderIP = Other.SenderIP;
			foreach (string a in Other._Addresses)
				if (!_Addresses.Contains(a))
					_Addresses.Insert(0, a);
		}

		public override string ToString()
		{
			return Alias != "" ? Alias : Hostname + ":" + Port;
		}
	}
}
