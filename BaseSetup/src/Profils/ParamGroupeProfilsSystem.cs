using Browse;
using IOLicence;
using Templates;

namespace BaseSetup.Profils
{
	/// <summary>
	/// Gestion des listes système : les membres de chaque groupe d'utilisateurs
	/// (groupe_profils_composition), actifs ou non.
	/// </summary>
	public class ParamGroupeProfilsSystem : ManagingWindow
	{
		public ParamGroupeProfilsSystem()
		{
			Text = LoadResources.LoadPack.Translate("Gestion des listes système");
			Intro = LoadResources.LoadPack.Translate("Les membres des groupes d'utilisateurs");
			Rights = CSTRights.PROFIL_ADMIN_DOSSIER;
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "groupe_profils.groupname", Text = LoadResources.LoadPack.Translate("Groupe"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "profil.utilisateur", Text = LoadResources.LoadPack.Translate("Utilisateur"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "CASE WHEN groupe_profils_composition.actif THEN 'Oui' ELSE 'Non' END", Text = LoadResources.LoadPack.Translate("Actif"), ImageIndex = -1 });
			browse.SqlAddTable = "groupe_profils_composition";
			browse.SqlAddLibre = "JOIN groupe_profils ON groupe_profils.no_groupe_profils = groupe_profils_composition.no_groupe_profils JOIN profil ON profil.no_profil = groupe_profils_composition.no_profil";
			browse.SqlChampDeReference = "groupe_profils_composition.no_profil";
			browse.SqlAddOrder = "groupe_profils.groupname, profil.utilisateur";
			browse.Quarantaine = false;
			vButtonCreate.Visible = vButtonModify.Visible = vButtonDelete.Visible = false;
		}
	}
}
