using System;
using DalvaFen;
using LienSGBDM;
using LoadResources;
using TemplateObjet;

namespace RepDaemon.Utilitaires
{
	/// <summary>
	/// Mise à jour du programme : la version que propose le service de réplication et la demande
	/// de mise à jour enregistrée dans la base (internaldatas POLARIS_UPDATE).
	/// </summary>
	public class GestionMiseAJour
	{
		public class InfoMiseAJour
		{
			public bool IsMajExiste;
			/// <summary>
			/// Version proposée par le service (texte).
			/// </summary>
			public string VersionToInstall = "";
			/// <summary>
			/// Version proposée, quand elle est plus récente que celle du programme.
			/// </summary>
			public Version NextVersion;
			/// <summary>
			/// Version de la demande enregistrée, s'il y en a une.
			/// </summary>
			public Version WantedVer;
			public ParamMajPolaris ParamMajPolaris;
		}

		/// <summary>
		/// La version écrite dans Version ; null si elle est vide ou illisible.
		/// </summary>
		public static Version GetVersion(string Version)
		{
			return System.Version.TryParse(Version ?? "", out Version v) ? v : null;
		}

		public InfoMiseAJour IsMiseAjour(ContexteFrontEnd Contexte)
		{
			InfoMiseAJour infos = new InfoMiseAJour { VersionToInstall = SGBDM.Replicateur.CurrentService.ReleaseToInstall };
			Version proposee = GetVersion(infos.VersionToInstall);
			if (proposee != null && proposee > LoadPack.ProductVersion)
				infos.NextVersion = proposee;
			string xml = Convert.ToString(Contexte.SQLReader("SELECT data_value FROM internaldatas WHERE data_name = 'POLARIS_UPDATE'"));
			if (xml != "")
			{
				infos.ParamMajPolaris = SerializableXml<ParamMajPolaris>.LoadFromXML(xml);
				infos.WantedVer = GetVersion(infos.ParamMajPolaris.VersionWanted);
			}
			infos.IsMajExiste = infos.NextVersion != null;
			return infos;
		}
	}
}
