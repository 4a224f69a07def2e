/*
 * Checks the plug-in wiring for clients: the main menu built with the loaded plug-ins must carry
 * the client entries, and each host window must get its own set of tabs. Tabs are compared as the
 * sorted type names of a host's loaded add-ons, so the order in which plug-ins add them does not
 * matter. The client created here is removed by name in Dispose through
 * FicheClientsTests.Nettoyer.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ObnoTor.FormFlottante;
using TemplateRecord;
using VegaControl;
using Xunit;

namespace Clients.Tests
{
	/// <summary>
	/// Les entrées des clients dans le menu du programme, et les onglets que chaque fenêtre hôte reçoit des plug-ins.
	/// </summary>
	public class MenuEtOngletsTests : IClassFixture<Session>, IDisposable
	{
		readonly Session _S;
		readonly string _Nom = "zong" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public MenuEtOngletsTests(Session s) { _S = s; }

		public void Dispose()
		{
			_S.Fermer();
			FicheClientsTests.Nettoyer(_Nom);
		}

		static MenuItem Article(Menu.MenuItemCollection Articles, string Texte)
		{
			// Texts are compared after translation, so the lookup matches whatever language is
			// loaded; Single fails when an entry is missing or appears twice, which is the only
			// check the menu test makes.
			return Articles.Cast<MenuItem>().Single(m => m.Text == LoadResources.LoadPack.Translate(Texte));
		}

		/// <summary>Le menu principal, bâti comme celui de Polaris, porte les entrées des clients.</summary>
		[Fact]
		public void Le_menu_principal_porte_les_entrees_des_clients()
		{
			VMainMenu menu = new VMainMenu();
			ObnoTor.PluginMenuEntry.AlterMenuUI(Session.Plugins, menu.MenuItems);
			MenuItem clients = Article(menu.MenuItems, "&Clients");
			Article(clients.MenuItems, "&Fiche clients");
			Article(clients.MenuItems, "&Balance clients");
			MenuItem fidelisation = Article(clients.MenuItems, "F&idélisation");
			Article(fidelisation.MenuItems, "&Type des cartes");
			Article(fidelisation.MenuItems, "&Bons de remise en automatique en fin de ticket");
			Article(fidelisation.MenuItems, "&Liste des cartes");
		}

		static string[] Onglets(Control Hote)
		{
			return Session.Champ<object[]>(Hote, "_LoadedAddons").Select(t => t.GetType().Name).OrderBy(n => n).ToArray();
		}

		/// <summary>
		/// La liste des clients, la fiche d'un client et celle d'un membre reçoivent chacune leurs onglets ; chaque
		/// onglet montré lit les données du client choisi.
		/// </summary>
		[Fact]
		public void Chaque_hote_recoit_ses_onglets()
		{
			ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
			long no = FicheClientsTests.Creer(l, _Nom);
			// The client list gets both ListeMouvementCartes and ListeMembres. The client record
			// window below gets the same set without ListeMouvementCartes, and the member window
			// also lacks ListeMembres.
			Assert.Equal(new[] { "ListeAdresses", "ListeBons", "ListeCarteInterne", "ListeCartes", "ListeComptesAchats", "ListeFactures", "ListeMembres", "ListeMemo", "ListeMouvementCartes" }, Onglets(l));

			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			liste.SqlAddWhere = "m.no_membre = " + no;
			liste.GeneListe(no);
			Session.Attendre(() => liste.Items.Count == 1 && liste.SelectValide() && ((Control)liste.BModifier).Enabled, "liste");
			// Each page holding a TabForm is selected in turn while the new client is chosen;
			// nothing is asserted per page, the loop only runs each tab's loading. ToArray fixes
			// the pages before selection starts.
			foreach (VTabPage page in Session.Sous<VTabPage>(l).Where(p => p.Controls.OfType<TabForm>().Any()).ToArray())
			{
				((TabControl)page.Parent).SelectedTab = page;
				Session.Patienter(20);
			}

			liste.BModifier.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			Assert.Equal(new[] { "ListeAdresses", "ListeBons", "ListeCarteInterne", "ListeCartes", "ListeComptesAchats", "ListeFactures", "ListeMembres", "ListeMemo" }, Onglets(f));
			f.Close();

			MembreModif membre = new MembreModif();
			// The member window is created with the client list as parent and loaded with the
			// client number as text before the test waits for it to show.
			Form fm = membre.CreateRecordWindow(l);
			membre.LoadData(no.ToString());
			Session.Attendre(() => fm.Visible, "fiche du membre");
			Assert.Equal(new[] { "ListeAdresses", "ListeBons", "ListeCarteInterne", "ListeCartes", "ListeComptesAchats", "ListeFactures", "ListeMemo" }, Onglets(fm));
			fm.Close();
		}
	}
}
