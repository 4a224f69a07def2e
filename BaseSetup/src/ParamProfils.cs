using Browse;
using IOLicence;
using Templates;

namespace BaseSetup
{
	/// <summary>
	/// Gestion des utilisateurs : les profils (table profil), ouverts dans leur fiche
	/// (ParamProfilsModif).
	/// </summary>
	public class ParamProfils : ManagingWindow
	{
		public ParamProfils()
		{
			Text = LoadResources.LoadPack.Translate("Gestion des utilisateurs");
			Intro = LoadResources.LoadPack.Translate("Les utilisateurs du programme");
			Rights = CSTRights.PROFIL_ADMIN_DOSSIER;
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "profil.utilisateur", Text = LoadResources.LoadPack.Translate("Utilisateur"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "profil.email", Text = LoadResources.LoadPack.Translate("Courriel"), ImageIndex = -1 });
			browse.SqlAddTable = "profil";
			browse.SqlChampDeReference = "profil.no_profil";
			browse.SqlAddOrder = "profil.utilisateur";
			browse.TypeFormSaisie = typeof(ParamProfilsModif).AssemblyQualifiedName;
		}
	}
}
