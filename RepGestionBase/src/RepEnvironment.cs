using IOLicence;
using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	/// <summary>
	/// Environnement du service de réplication : ce que ses contextes (ContexteReplicateur)
	/// reprennent du service, de sa licence et de son magasin.
	/// </summary>
	public class RepEnvironment
	{
		public RepEnvironment Clone()
		{
			return (RepEnvironment)MemberwiseClone();
		}
		public ReplicationDaemon Daemon;
		public IParamsValues UserParams;
		public Rights Rights;
		public IOLicence.IOLicence Licence;
		public string NoMagasin = "";
		public int CodeCaisse;
		/// <summary>
		/// Numéro unique du réplicateur, porté par les 14 bits bas des numéros qu'il génère.
		/// </summary>
		public int NUR;
		public int NoReplicateur;
		public bool IsMasterRep;
		public bool IsTLR;
		public bool TestingMode;
		public bool IsolatedMode;
		public bool ModeEcoleCaisse;
	}
}
