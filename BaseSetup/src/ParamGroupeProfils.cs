using Browse;
using IOLicence;
using Templates;

namespace BaseSetup
{
	/// <summary>
	/// Gestion des groupes d'utilisateurs (table groupe_profils), ouverts dans leur fiche.
	/// </summary>
	public class ParamGroupeProfils : ManagingWindow
	{
		public ParamGroupeProfils()
		{
			Text = LoadResources.LoadPack.Translate("Gestion des groupes d'utilisateurs");
			Intro = LoadResources.LoadPack.Translate("Les groupes d'utilisateurs : leurs membres reçoivent les droits du groupe");
			Rights = CSTRights.PROFIL_ADMIN_CAT;
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "groupe_profils.groupname", Text = LoadResources.LoadPack.Translate("Groupe"), ImageIndex = -1 });
			browse.SqlAddTable = "groupe_profils";
			browse.SqlChampDeReference = "groupe_profils.no_groupe_profils";
			browse.SqlAddOrder = "groupe_profils.groupname";
			browse.TypeFormSaisie = typeof(ParamGroupeProfilsModif).AssemblyQualifiedName;
		}
	}
}
