/*
 * Tests the client list window opened from the menu. It covers creating a client through its
 * record window, refusing an empty name, checking and unchecking mailing lists, searching, editing
 * and deleting a client, and the start account locked without its right. All tests share one
 * Session fixture, and each instance gets its own name so its rows can be found and removed. Creer
 * and Nettoyer are public and static so the other client tests reuse them: Creer makes a client
 * through the user interface and returns its number, and Nettoyer deletes every row tied to a
 * name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Browse;
using ObnoTor.FormFlottante;
using TemplateRecord;
using Xunit;

namespace Clients.Tests
{
	/// <summary>
	/// La fiche clients lancée par son entrée de menu (« &Clients|&Fiche clients ») : liste, recherche, création,
	/// modification et suppression d'un client par sa fiche ClientsModif, le contrôle des noms.
	/// </summary>
	public class FicheClientsTests : IClassFixture<Session>, IDisposable
	{
		readonly Session _S;
		/// <summary>
		/// Eight hex digits of a new Guid make the name unique per instance, and Nettoyer deletes
		/// by this exact name.
		/// </summary>
		readonly string _Nom = "zcli" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public FicheClientsTests(Session s) { _S = s; }

		public void Dispose()
		{
			_S.Fermer();
			Nettoyer(_Nom);
		}

		public static void Nettoyer(string Nom)
		{
			// Both subqueries read membre by name, so the member rows are deleted last; deleting
			// them earlier would empty the subqueries and leave the rows they point to in place.
			string membres = "(SELECT no_membre FROM membre WHERE nom = '" + Nom + "')";
			string familles = "(SELECT no_familleclient FROM membre WHERE nom = '" + Nom + "')";
			// Addresses are reached through familleclient, so they go before the family rows; card
			// codes are reached through carte, so they go before the cards.
			Session.Sql("DELETE FROM adresses WHERE no_adresses IN (SELECT no_adresses FROM familleclient WHERE no_familleclient IN " + familles + ")");
			Session.Sql("DELETE FROM bon WHERE no_membre IN " + membres);
			Session.Sql("DELETE FROM codecarte WHERE no_carte IN (SELECT no_carte FROM carte WHERE no_membre IN " + membres + ")");
			Session.Sql("DELETE FROM carte WHERE no_membre IN " + membres);
			Session.Sql("DELETE FROM familleclient WHERE no_familleclient IN " + familles);
			Session.Sql("DELETE FROM membre WHERE nom = '" + Nom + "'");
		}

		/// <summary>Crée le client Nom par la fiche ouverte du bouton Créer de la liste, rend son numéro.</summary>
		public static long Creer(ListeClients l, string Nom)
		{
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
			liste.BCreer.PerformClick();
			RecordObjectContainer f = null;
			// The first owned record container is taken, so no other record window of this list
			// may be open when Creer is called.
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			ClientsModif fiche = (ClientsModif)f.Child;
			Assert.True(fiche.IsInCreation);
			Session.Champ<Control>(fiche, "vTextBoxNom").Text = Nom;
			Session.Champ<Control>(fiche, "vTextBoxPrenom").Text = "Anne";
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
			// The chef condition narrows the lookup to one member row for the name;
			// Convert.ToInt64 turns the returned scalar into the client number.
			return Convert.ToInt64(Session.Sql("SELECT no_membre FROM membre WHERE nom = @p0 AND chef", Nom));
		}

		[Fact]
		public void La_fiche_refuse_un_nom_vide_puis_cree_le_client_que_la_liste_montre()
		{
			ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
			liste.BCreer.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			ClientsModif fiche = (ClientsModif)f.Child;

			// Le contrôle des noms refuse un nom vide : rien n'est écrit et la fiche reste ouverte.
			Session.Valider(f);
			// Patienter gives the window time to react to the validation before the test checks
			// that it is still open and not validated.
			Session.Patienter(30);
			Assert.False(f.IsDisposed);
			Assert.False(fiche.GetIfRecordValidated());
			// The refused window is closed so that Creer finds only its own record window among
			// the owned forms.
			f.Close();

			long no = Creer(l, _Nom);
			// Filtering on the new number and waiting for exactly one item shows that the list
			// reads the created client.
			liste.SqlAddWhere = "m.no_membre = " + no;
			liste.GeneListe();
			Session.Attendre(() => liste.Items.Count == 1, "liste");
		}

		/// <summary>
		/// Les listes de diffusion cochées dans la fiche d'un nouveau client sont celles où il est inscrit ; décochées
		/// dans sa fiche modifiée, il n'y est plus.
		/// </summary>
		[Fact]
		public void Les_listes_de_diffusion_cochees_dans_la_fiche_sont_enregistrees()
		{
			// The new key is above every existing one: the current maximum is shifted down 14
			// bits, increased by one, shifted back and given the low bit. An empty table gives (0
			// + 1) << 14 | 1 = 16385, and a maximum of 40000 gives (2 + 1) << 14 | 1 = 49153.
			long diffusion = Convert.ToInt64(Session.Sql("SELECT (COALESCE(MAX(no_clidiffusion) >> 14, 0) + 1) << 14 | 1 FROM clidiffusion"));
			Session.Sql("INSERT INTO clidiffusion (no_clidiffusion, libelle) VALUES (@p0, @p1)", diffusion, _Nom);
			// inscrit counts the links between this list and a client: 1 when the client is
			// subscribed, 0 when not.
			Func<long, object> inscrit = no => Session.Sql("SELECT count(*) FROM clidiffusionlien WHERE no_clidiffusion = @p0 AND no_membre = @p1", diffusion, no);
			try
			{
				ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
				Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
				Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
				liste.BCreer.PerformClick();
				RecordObjectContainer f = null;
				Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
				Session.Champ<Control>(f.Child, "vTextBoxNom").Text = _Nom;
				Listes.BListView listes = Session.Champ<Listes.BListView>(f.Child, "browseCliDiffusion1");
				Session.Attendre(() => listes.Items.Count > 0, "listes de diffusion");
				// Every row of the lists view is checked, including the list inserted above.
				listes.CheckBoxAll(listes.Columns[0]);
				Session.Valider(f);
				Session.Attendre(() => f.IsDisposed, "écriture");
				long no = Convert.ToInt64(Session.Sql("SELECT no_membre FROM membre WHERE nom = @p0 AND chef", _Nom));
				Assert.Equal(1L, inscrit(no));

				liste.SqlAddWhere = "m.no_membre = " + no;
				liste.GeneListe(no);
				Session.Attendre(() => liste.Items.Count == 1 && liste.SelectValide() && ((Control)liste.BModifier).Enabled, "liste");
				liste.BModifier.PerformClick();
				// Disposed containers are skipped, so the closed creation window is never taken
				// for the edit window.
				Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault(o => !o.IsDisposed)) != null && f.IsShown, "fiche modifiée");
				listes = Session.Champ<Listes.BListView>(f.Child, "browseCliDiffusion1");
				Session.Attendre(() => listes.Items.Count > 0, "listes du client");
				listes.UnCheckBoxAll(listes.Columns[0]);
				Session.Valider(f);
				Session.Attendre(() => f.IsDisposed, "écriture modifiée");
				Assert.Equal(0L, inscrit(no));
			}
			finally
			{
				// The links are removed before the list itself, whether or not the asserts passed;
				// the client is removed by Dispose.
				Session.Sql("DELETE FROM clidiffusionlien WHERE no_clidiffusion = @p0", diffusion);
				Session.Sql("DELETE FROM clidiffusion WHERE no_clidiffusion = @p0", diffusion);
			}
		}

		[Fact]
		public void La_recherche_modifie_puis_supprime_le_client()
		{
			ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			long no = Creer(l, _Nom);

			// La recherche par le filtre « Client » de la liste, comme la lecture d'une carte.
			Filters.FilterComponent filtre = liste.CurrentFilter;
			// The filter is reset, every Client value is excluded and only the new number is
			// included, so applying its XML leaves one matching row.
			filtre.ResetFilter();
			filtre.ExcludeAll("Client");
			filtre.Include("Client", no.ToString());
			liste.SetFilters(filtre.XMLFilter, "");
			liste.GeneListe(no);
			Session.Attendre(() => liste.Items.Count == 1 && liste.SelectValide() && ((Control)liste.BModifier).Enabled, "recherche");

			liste.BModifier.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			Session.Champ<Control>(f.Child, "vTextBoxPrenom").Text = "Berthe";
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
			// lower makes the check independent of the case in which the record window stores the
			// first name.
			Assert.Equal("berthe", (string)Session.Sql("SELECT lower(prenom) FROM membre WHERE no_membre = @p0", no));

			// La suppression, confirmée dans la question que pose la liste.
			Session.Attendre(() => liste.Items.Count == 1 && liste.SelectValide() && ((Control)liste.BSupprimer).Enabled, "relecture");
			// The answer is set before the click that raises the question.
			Session.Repondre(DialogResult.Yes);
			liste.BSupprimer.PerformClick();
			// Only rows with quarantaine = 0 are counted, so the client counts as deleted whether
			// its row is removed or kept with a non-zero quarantaine.
			Session.Attendre(() => Session.Sql("SELECT count(*) FROM membre WHERE no_membre = @p0 AND quarantaine = 0", no).Equals(0L), "suppression");
		}

		/// <summary>Sans le droit du compte de départ (son réglage RGPD à sa valeur par défaut), la fiche d'un nouveau client ne l'offre pas.</summary>
		[Fact]
		public void Sans_son_droit_le_compte_de_depart_est_ferme_dans_la_fiche()
		{
			// The right is revoked on the shared replicator rights and added back in finally, so
			// later tests in the same process keep it.
			LienSGBDM.SGBDM.Replicateur.CurrentRights.Revoke(IOLicence.CSTRights.Compte_comptedepart);
			try
			{
				ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
				Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
				Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
				liste.BCreer.PerformClick();
				RecordObjectContainer f = null;
				// Son libellé, que le réglage seul ouvre, est offert.
				Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown && Session.Champ<Control>(f.Child, "vLabel1").Enabled, "fiche");
				// The field is checked only once the label is enabled, so its disabled state is
				// read on a fully loaded window.
				Assert.False(Session.Champ<Control>(f.Child, "vCompte").Enabled);
			}
			finally
			{
				LienSGBDM.SGBDM.Replicateur.CurrentRights.Add(IOLicence.CSTRights.Compte_comptedepart);
			}
		}
	}
}
