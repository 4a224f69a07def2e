using System.Collections.Generic;

using TemplateObjet;

using NetworkLayer.Utilitaires;

namespace galreTo
{
    #region CronArgsAGFSFD
    /// <summary>
    /// Classe de paramètres du cron
    /// </summary>
    public class CronArgsAGFSFD : SerializableXml<CronArgsAGFSFD>
    {
		/// <summary>
		/// Tester son fonctionnement malgré les droits
		/// </summary>
		public bool IsTest = false;
		/// <summary>
		/// URL du service web
		/// </summary>
		public VNWURL URL = new VNWURL();
		/// <summary>
		/// Sujet de l'email avec le fichier zippé
		/// </summary>
		public string EmailSubject = "";
		/// <summary>
		/// Email avec le fichier zippé
		/// </summary>
		public string EmailAddress = "";
		/// <summary>
		/// Utilisateur du ficier.
		/// </summary>
		public string User = "";
		/// <summary>
		/// Mot de passe du fichier.
		/// </summary>
		public string MotDePasse = "";
		/// <summary>
		/// Liste des magasins concernés
		/// </summary>
		public List<MagasinAGFSFD> Magasins = new List<MagasinAGFSFD>();
		/// <summary>
		/// Id de la couleur
		/// </summary>
		public int Couleur = 2;
		/// <summary>
		/// Id de la matière
		/// </summary>
		public int Matiere = 1;
		/// <summary>
		/// Id de la taille
		/// </summary>
		public int TailleBis = 4;
    }
    #endregion CronArgsAGFSFD

	#region MagasinAGFSFD
	/// <summary>
	/// Informations d'un magasin
	/// </summary>
	public class MagasinAGFSFD
	{
		/// <summary>
		/// No Magasin
		/// </summary>
		public long no_magasin;
		/// <summary>
		/// Code magasin
		/// </summary>
		public string codemagasin;
	}
	#endregion MagasinAGFSFD
}
