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

		/// <summary>
		/// Le choix de l'inventaire d'une saisie (le sélecteur des inventaires que porte l'entête EnteteInv, qui lit la
		/// licence à son ouverture) trouve l'inventaire par son libellé.
		/// </summary>
		[Fact]
		public void Le_choix_de_l_inventaire_d_une_saisie_trouve_l_inventaire_par_son_libelle()
		{
			long n = (DateTime.Now.Ticks / 10) % 1000000000000L;
			Sql("INSERT INTO invent (no_invent, date, libelle) VALUES (@p0, current_date, @p1)", n, "Inventaire " + n);
			Form f = new Form { Owner = _Session.Principale };
			AvTextBox.AvRechFile inventaire = new AvTextBox.AvRechFile { TableToUse = AvTextBox.AvRechFile.table.inventaire };
			f.Controls.Add(inventaire);
			f.Controls.Add(new TextBox());
			f.Show();
			inventaire.vSaisieText.Focus();
			inventaire.vSaisieText.Text = "Inventaire " + n;
			Message tab = Message.Create(inventaire.vSaisieText.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);
			inventaire.vSaisieText.PreProcessMessage(ref tab);
			Assert.True(inventaire.CheckMustExist(true));
			Assert.Equal(n.ToString(), inventaire.Choix);
			f.Close();
		}
	}
}
