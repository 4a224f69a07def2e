/*
 * Read-only directory window for profiles holding the mail admin right. It lists each profile's
 * user name and email address from table profil, sorted by user name.
 */
using Browse;
using IOLicence;
using Templates;

namespace IMailer
{
	/// <summary>
	/// Annuaire : les utilisateurs et leur adresse de courriel.
	/// </summary>
	public class Annuaire : ManagingWindow
	{
		public Annuaire()
		{
			Text = LoadResources.LoadPack.Translate("Annuaire");
			Intro = LoadResources.LoadPack.Translate("Les utilisateurs et leur adresse de courriel");
			Rights = CSTRights.PROFIL_MAIL_ADMIN;
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "profil.utilisateur", Text = LoadResources.LoadPack.Translate("Utilisateur"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "profil.email", Text = LoadResources.LoadPack.Translate("Courriel"), ImageIndex = -1 });
			browse.SqlAddTable = "profil";
			browse.SqlChampDeReference = "profil.no_profil";
			browse.SqlAddOrder = "profil.utilisateur";
			// Hiding these three buttons leaves the directory for consultation only.
			vButtonCreate.Visible = vButtonModify.Visible = vButtonDelete.Visible = false;
		}
	}
}
