using System;
using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using PlugIns;
using Xunit;
using static SaisieCodeBarres.Tests.Session;

namespace SaisieCodeBarres.Tests
{
	/// <summary>
	/// Les entrées de la partie dans le menu de Polaris (PluginInfos2 : le transfert ; PluginInfos : l'inventaire, la
	/// réception, le retour fournisseur, le changement de prix, toutes les saisies), lancées comme le fait le menu.
	/// </summary>
	public class MenusTests : IDisposable
	{
		readonly Session _Session = new Session();

		public void Dispose()
		{
			_Session.Dispose();
		}

		/// <summary>
		/// Chaque liste de saisies se construit (ses listes, ses onglets, les transferts en attente) puis, à son
		/// chargement, lit le nombre de magasins de la licence : sans licence (aucune ne peut être faite) elle ne s'affiche pas.
		/// </summary>
		[Theory]
		[InlineData("&Stock|&Transferts|Saisie par code barres", typeof(ListeSaisieTrf))]
		[InlineData("&Stock|&Inventaires|Saisie par code barres", typeof(ListeSaisieInv))]
		[InlineData("&Stock|&Réceptions|Saisie par code barres", typeof(ListeSaisieRecept))]
		[InlineData("&Stock|Retours &fournisseurs|Saisie par code barres", typeof(ListeSaisieRetour))]
		[InlineData("&Stock|&Changements de prix|Saisie par code barres", typeof(ListeSaisieChangement))]
		[InlineData("&Stock|&Saisies par code barres", typeof(ListeSaisieAll))]
		public void Une_entree_construit_sa_liste_qui_lit_la_licence_a_son_chargement(string Entree, Type Fenetre)
		{
			Assert.Null(SGBDM.Replicateur.CurrentLicence);
			Form f = Menu(Entree, Fenetre);
			Assert.IsType(Fenetre, f);
			Assert.False(f.Visible);
			f.Close();
		}
	}
}
