/*
 * Tests for the client address tab and for Eltron client labels. They drive real windows, read
 * private fields through Session.Champ, and poll with Session.Attendre, which fails after 20
 * seconds. Database results are checked through Session.Sql. Two tests create delivery addresses
 * from the addresses tab: one for a client already saved, one for a client whose form is still
 * new. The third test prints labels for two clients to a temporary file and checks their order.
 * Cleanup statements are queued in _Nettoyage, and Dispose in the other part of the class runs
 * them in reverse order.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EditionsSpec.Etiquettes;
using ObnoTor.FormFlottante;
using TemplateRecord;
using VegaControl;
using Xunit;

namespace Clients.Tests
{
	/// <summary>
	/// Une nouvelle adresse d'un client, créée de l'onglet des adresses ; les étiquettes Eltron des clients choisis,
	/// triées par ville.
	/// </summary>
	public partial class TravauxTests
	{
		[Fact]
		public void Une_nouvelle_adresse_de_livraison_est_enregistree_pour_le_client()
		{
			ListeClients l = Client(out long no);
			// The cleanup is queued before any address exists, so it still runs if a later
			// assertion fails.
			_Nettoyage.Add("DELETE FROM adresses WHERE no_membre = " + no);
			ListeAdresses onglet = Session.Champ<object[]>(l, "_LoadedAddons").OfType<ListeAdresses>().Single();
			TabPage page = (TabPage)onglet.Parent;
			((TabControl)page.Parent).SelectedTab = page;
			// Gives the tab the client list as its context, so the addresses browse reads the
			// client chosen there.
			onglet.ContextControlChanged(Session.Champ<Browse.Browse>(l, "browse1"), true);
			Browse.Browse adresses = Session.Champ<TabForms.GestionAdresses>(onglet, "browseAdresses1").BrowseAdresses;
			// Créer becomes enabled only once the address list has been read.
			Session.Attendre(() => ((Control)adresses.BCreer).Enabled, "adresses");
			foreach (string rue in new[] { "12 rue des Lilas", "3 place Bellecour" })
			{
				adresses.BCreer.PerformClick();
				RecordObjectContainer f = null;
				// Searches every open form rather than the list's owned forms, and skips disposed
				// containers so the form closed in the previous loop pass is never picked again.
				Session.Attendre(() => (f = Application.OpenForms.OfType<RecordObjectContainer>().FirstOrDefault(c => c.Child is ModifAdresses && !c.IsDisposed)) != null && f.IsShown, "nouvelle adresse");
				Session.Champ<AvComboBoxEnum>(f.Child, "avType").SelectedItem = DalvaFen.TypeAdresses.Livraison;
				Session.Champ<Control>(f.Child, "vTextBoxAdr1").Text = rue;
				AvTextBox.AvVille ville = Session.Champ<AvTextBox.AvVille>(f.Child, "avVille1");
				ville.CodePostal = "69001";
				ville.Ville = "Lyon";
				// Valider calls SaveData directly, and the container disposing itself is taken as
				// the sign that the write finished.
				Session.Valider(f);
				Session.Attendre(() => f.IsDisposed, "écriture de l'adresse");
			}
			// Both streets were saved as Lyon delivery addresses, so the count is 2; lower() makes
			// the city and street checks ignore case.
			Assert.Equal(2L, Session.Sql("SELECT count(*) FROM adresses WHERE no_membre = @p0 AND lower(ville) = 'lyon' AND typeadresse = @p1", no, (int)DalvaFen.TypeAdresses.Livraison));
			Assert.Equal(1L, Session.Sql("SELECT count(*) FROM adresses WHERE no_membre = @p0 AND lower(adresse1) = '12 rue des lilas'", no));
		}

		[Fact]
		public void L_adresse_ajoutee_a_un_client_pas_encore_enregistre_est_ecrite_et_montree()
		{
			ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
			liste.BCreer.PerformClick();
			RecordObjectContainer f = null;
			// A new client form belongs to the list window, so it is found among that window's
			// owned forms.
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			ClientsModif fiche = (ClientsModif)f.Child;
			Session.Champ<Control>(fiche, "vTextBoxNom").Text = _Nom;
			ListeAdresses onglet = Session.Champ<object[]>(f, "_LoadedAddons").OfType<ListeAdresses>().Single();
			TabPage page = (TabPage)onglet.Parent;
			((TabControl)page.Parent).SelectedTab = page;
			// Here the context is the unsaved client form itself, not the list.
			onglet.ContextControlChanged(fiche, true);
			Browse.Browse adresses = Session.Champ<TabForms.GestionAdresses>(onglet, "browseAdresses1").BrowseAdresses;
			Session.Attendre(() => ((Control)adresses.BCreer).Enabled, "adresses");
			// Le client est d'abord enregistré, puis la fiche de l'adresse s'ouvre.
			adresses.BCreer.PerformClick();
			RecordObjectContainer a = null;
			Session.Attendre(() => (a = Application.OpenForms.OfType<RecordObjectContainer>().FirstOrDefault(c => c.Child is ModifAdresses && !c.IsDisposed)) != null && a.IsShown, "nouvelle adresse");
			// The client number can be read only now, after Créer on the addresses tab has written
			// the client row; the cleanup is queued just after for that reason.
			long no = Convert.ToInt64(Session.Sql("SELECT no_membre FROM membre WHERE nom = @p0 AND chef", _Nom));
			_Nettoyage.Add("DELETE FROM adresses WHERE no_membre = " + no);
			Session.Champ<AvComboBoxEnum>(a.Child, "avType").SelectedItem = DalvaFen.TypeAdresses.Livraison;
			Session.Champ<Control>(a.Child, "vTextBoxAdr1").Text = "12 rue des Lilas";
			AvTextBox.AvVille ville = Session.Champ<AvTextBox.AvVille>(a.Child, "avVille1");
			ville.CodePostal = "69001";
			ville.Ville = "Lyon";
			Session.Valider(a);
			Session.Attendre(() => a.IsDisposed, "écriture de l'adresse");
			Assert.Equal(1L, Session.Sql("SELECT count(*) FROM adresses WHERE no_membre = @p0", no));
			// The tab's list must show the new address without being reopened.
			Session.Attendre(() => adresses.Items.Count == 1, "adresse montrée");
		}

		/// <summary>Crée par sa fiche le client Nom de la ville donnée.</summary>
		void CreerDansVille(ListeClients l, string Nom, string CodePostal, string Ville)
		{
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
			liste.BCreer.PerformClick();
			RecordObjectContainer f = null;
			// This helper runs twice in a row, so the disposed form of the first client is
			// skipped.
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault(c => !c.IsDisposed)) != null && f.IsShown, "fiche");
			Session.Champ<Control>(f.Child, "vTextBoxNom").Text = Nom;
			AvTextBox.AvVille ville = Session.Champ<AvTextBox.AvVille>(f.Child, "avVille1");
			ville.CodePostal = CodePostal;
			ville.Ville = Ville;
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
		}

		[Fact]
		public void Les_etiquettes_Eltron_triees_par_ville_sortent_dans_l_ordre_des_codes_postaux()
		{
			// The temporary file takes the place of the printer port and is unique per test
			// through _Nom.
			string port = Path.Combine(Path.GetTempPath(), "eltron-" + _Nom);
			PortStandIn.TOptionFichier.Inscrire();
			Parametre.CurrentUser.Params.SetValue("ParamsIEltronEtiqueCli", true);
			// The file option is passed through an XML round trip before being stored in the
			// settings.
			Parametre.CurrentUser.Params.SetValue("ParamsIEltronCli", Port.SerialiseurOption.LoadFromXML(new Port.SerialiseurOption(new PortStandIn.TOptionFichier { Fichier = port }).ToXml()));
			// The settings are reapplied so printing uses the file port; the finally block resets
			// the flag and applies again.
			new ImpressionDirect.PluginParametrage().ApplyParams(Parametre.CurrentUser.Params);
			try
			{
				ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
				CreerDansVille(l, _Nom + "a", "75001", "Paris");
				CreerDansVille(l, _Nom + "b", "13001", "Marseille");
				Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
				// Restricts the list to the two clients made above, whose names start with _Nom.
				liste.SqlAddWhere = "m.nom LIKE '" + _Nom + "%'";
				liste.GeneListe();
				Session.Attendre(() => liste.Items.Count == 2, "liste");
				liste.SelectAll();
				Session.Attendre(() => liste.SelectValide() && liste.GetSelectedNoInterne().Count() == 2, "choix");
				Session.Champ<VButton>(l, "vButtonEtq").PerformClick();
				Etiquette.EtiquetteClient e = null;
				Session.Attendre(() => (e = Application.OpenForms.OfType<Etiquette.EtiquetteClient>().FirstOrDefault(o => o.Visible)) != null, "étiquettes");
				Session.Champ<VCheckBox>(e, "vCheckBox1").Checked = true;
				// Sorting by postal code puts Marseille (13001) before Paris (75001), so the name
				// ending in b must come first in the output.
				Session.Champ<AvComboBoxEnum>(e, "avComboBoxEnumSort").SelectedItem = SortEtiquettesClient.ByCPTown;
				Session.Champ<VButton>(e, "vButtonEtq").PerformClick();
				string recu = "";
				// Splitting on the separator gives more than two parts once it appears at least
				// twice, for example "x P1\n y P1\n" gives three parts, so both labels have been
				// written.
				Session.Attendre(() => File.Exists(port) && (recu = File.ReadAllText(port)).Split(new[] { "P1\n" }, StringSplitOptions.None).Length > 2, "étiquettes imprimées");
				// The names are searched in upper case, as they appear in the printed text.
				Assert.True(recu.IndexOf((_Nom + "b").ToUpper()) < recu.IndexOf((_Nom + "a").ToUpper()), recu);
			}
			finally
			{
				Parametre.CurrentUser.Params.SetValue("ParamsIEltronEtiqueCli", false);
				new ImpressionDirect.PluginParametrage().ApplyParams(Parametre.CurrentUser.Params);
				File.Delete(port);
				FicheClientsTests.Nettoyer(_Nom + "a");
				FicheClientsTests.Nettoyer(_Nom + "b");
			}
		}
	}
}
