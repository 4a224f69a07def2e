/*
 * Read-only list of the registered application accesses (devices), shown to holders of the
 * external admin profile right. Each row gives the device title, its user and its test mode,
 * ordered by title. The create, modify and delete buttons are hidden.
 */
using Browse;
using IOLicence;
using Templates;

namespace Parametrage.AppAccess
{
	/// <summary>
	/// Gestion des appareils : les accès applicatifs enregistrés (table app_access), avec leur
	/// utilisateur.
	/// </summary>
	public class AppManager : ManagingWindow
	{
		public AppManager()
		{
			Text = LoadResources.LoadPack.Translate("Gestion des appareils");
			Intro = LoadResources.LoadPack.Translate("Les appareils qui accèdent aux applications du service");
			Rights = CSTRights.PROFIL_ADMIN_EXT;
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "app_access.title", Text = LoadResources.LoadPack.Translate("Appareil"), ImageIndex = -1 });
			// The LEFT JOIN on profil keeps devices that have no profile, and COALESCE shows them
			// with an empty user.
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "COALESCE(profil.utilisateur, '')", Text = LoadResources.LoadPack.Translate("Utilisateur"), ImageIndex = -1 });
			// The flag is turned into the untranslated text Oui or Non inside the query.
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "CASE WHEN app_access.test_mode THEN 'Oui' ELSE 'Non' END", Text = LoadResources.LoadPack.Translate("Mode test"), ImageIndex = -1 });
			browse.SqlAddTable = "app_access";
			browse.SqlAddLibre = "LEFT JOIN profil ON profil.no_profil = app_access.no_profil";
			browse.SqlChampDeReference = "app_access.no_app_access";
			browse.SqlAddOrder = "app_access.title";
			vButtonCreate.Visible = vButtonModify.Visible = vButtonDelete.Visible = false;
		}
	}
}
