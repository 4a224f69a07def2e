namespace ApiPolaris.Core.Models
{
	/// <summary>
	/// Identité du service (Service/Identity) : son nom, ses numéros de réplication et son magasin.
	/// </summary>
	public class ServiceIdentity
	{
		public string HostName;
		public int NUR;
		public int NoReplicateur;
		public string NoMagasin;
		public string NomMagasin;
	}

	public class ServiceUsage { }

	public class BenchmarkResult { }

	public class CurrentEndpointInfo { }

	public class WebApp { }
}
