using System;
using System.Linq;
using System.Windows.Forms;
using GestionVteBis.Reservation;
using Listes;
using ObnoTor;
using Xunit;

namespace GestionVteBis.Tests
{
	/// <summary>
	/// Un magasin (15101), un client, un modèle (15101) en tailles M et L avec leurs codes et leurs articles, une
	/// réservation en cours (15101) et une annulée (15102) de ce client.
	/// </summary>
	public class BaseReservation : IDisposable
	{
		public const string CodeM = "2000001510115";

		public BaseReservation()
		{
			Vider();
			Session.Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ordermagasin, ville, t_nomsociete, t_symbole, quarantaine) VALUES (15101, 1511, 'Vestiaire', 1, 'Lyon', 'Vestiaire SA', '€', 0)");
			Session.Sql("INSERT INTO membre (no_membre, nom, prenom) VALUES (15101, 'MARTIN', 'Paul')");
			Session.Sql("INSERT INTO rfs (no_rfs, code_rfs, libelle) VALUES (15101, 'V1', 'vestes')");
			Session.Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_rfs, quarantaine, tailleenvente, tailleenachat) VALUES (15101, 'V15101', 'Veste', 15101, 0, 1, 1)");
			Session.Sql("INSERT INTO critmod (no_critmod, no_modele, libelle, quarantaine, t_n_artenstock) VALUES (15101, 15101, 'Bleu', 0, 1)");
			Session.Sql("INSERT INTO libtaille (no_libtaille, libelle, ordre, quarantaine) VALUES (15101, 'M', 1, 0), (15102, 'L', 2, 0)");
			Session.Sql("INSERT INTO code (no_code, code, type) VALUES (15101, '" + CodeM + "', 0), (15102, '2000001510122', 0)");
			Session.Sql("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (15101, 15101, 15101, 15101), (15102, 15102, 15101, 15102)");
			Session.Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, stock, pva, pvaht, quarantaine) VALUES (15101, 15101, 15101, 15101, 3, 49.9, 41.58, 0), (15102, 15101, 15102, 15101, 0, 49.9, 41.58, 0)");
			Session.Sql("INSERT INTO si_entcdecli (no_si_entcdecli, no_magasin, no_membre, code_ent, date_cde, typecommande, etat, flags, quarantaine) VALUES (15101, 15101, 15101, 1, current_date, 1, 0, 0, 0), (15102, 15101, 15101, 2, current_date, 1, 50, 0, 0)");
			Session.Caches();
		}

		public static void Vider()
		{
			Session.Sql("DELETE FROM si_detcdecli WHERE no_article IN (15101, 15102)");
			Session.Sql("DELETE FROM si_ligcdecli WHERE no_critmod = 15101");
			Session.Sql("DELETE FROM si_entcdecli WHERE no_magasin = 15101");
			Session.Sql("DELETE FROM article WHERE no_critmod = 15101");
			Session.Sql("DELETE FROM critcode WHERE no_critmod = 15101");
			Session.Sql("DELETE FROM code WHERE no_code IN (15101, 15102)");
			Session.Sql("DELETE FROM libtaille WHERE no_libtaille IN (15101, 15102)");
			Session.Sql("DELETE FROM critmod WHERE no_critmod = 15101");
			Session.Sql("DELETE FROM modele WHERE no_modele = 15101");
			Session.Sql("DELETE FROM rfs WHERE no_rfs = 15101");
			Session.Sql("DELETE FROM membre WHERE no_membre = 15101");
			Session.Sql("DELETE FROM magasin WHERE no_magasin = 15101");
		}

		public void Dispose()
		{
			Vider();
		}
	}

	[Collection("Session")]
	public class ReservationTests : IClassFixture<BaseReservation>
	{
		readonly Session _S;
		public ReservationTests(Session s, BaseReservation b) { _S = s; }

		static int Ligne(BListView Liste, int Colonne, string Valeur)
		{
			for (int i = 0; i < Liste.Items.Count; i++)
				if (Convert.ToString(Liste.Items[i].data[Colonne].donnee) == Valeur)
					return i;
			return -1;
		}

		/// <summary>
		/// L'aide article de la caisse (031, F7) : le modèle choisi montre ses tailles et leurs codes ; la taille
		/// choisie ferme l'aide, qui rend son code.
		/// </summary>
		[Fact]
		public void LAideArticleRendLeCodeDeLaTailleChoisie()
		{
			var aa = new AideArticle(false, false, false, false, DateTime.Today, "1", "15101");
			string ret = null;
			aa.ApresParentReactive += delegate { ret = aa.DialogResult == DialogResult.OK ? aa.Ret : ""; };
			aa.ShowOwned(_S.Caisse);
			var vModele = Session.Champ<Browse.Browse>(aa, "vModele");
			var vTaille = Session.Champ<Browse.Browse>(aa, "vTaille");
			int modele = -1;
			Session.Attendre(() => (modele = Ligne(vModele, vModele.Columns.Count, "15101")) >= 0, "le modèle dans l'aide");
			vModele.Selected = modele;
			int taille = -1;
			Session.Attendre(() => (taille = Ligne(vTaille, Session.Champ<Listes.BColumnHeader>(aa, "bCode").Index, BaseReservation.CodeM)) >= 0, "les tailles du modèle");
			// La sous-famille du modèle et le prix de la taille, avec la monnaie du magasin
			BColumnHeader rfs = Session.Champ<BColumnHeader>(aa, "bRfs"), pv = Session.Champ<BColumnHeader>(aa, "bPv");
			Assert.Equal("V1 Vestes", vModele.Items[modele].data[rfs.Index].formatText(rfs));
			Assert.Equal("€49.90", vTaille.Items[taille].data[pv.Index].formatText(pv));
			vTaille.Selected = taille;
			Session.Champ<IButtonControl>(aa, "vSelect").PerformClick();
			Session.Attendre(() => ret != null, "la fermeture de l'aide");
			Assert.Equal(BaseReservation.CodeM, ret);
		}

		/// <summary>
		/// L'aide article par photos de la caisse (031, F7 avec la recherche par photos), avec les réglages de
		/// l'utilisateur : le modèle choisi montre son stock par magasin et ses tailles ; la taille choisie rend son code.
		/// </summary>
		[Fact]
		public void LAideArticleParPhotosRendLeCodeDeLaTailleChoisie()
		{
			var option = Parametre.CurrentUser.Params.LocalComportement.OptionVente;
			var aa = new AideArticlePhoto(option.ListeDesMagasin, option.LigneCommande, option.LigneDateCommande, option.LigneVente,
				Parametre.CurrentUser.Params.GetBool("ParamsArticlePhotoVide"), DateTime.Today, "1", "15101");
			string ret = null;
			aa.ApresParentReactive += delegate { ret = aa.DialogResult == DialogResult.OK ? aa.Ret : ""; };
			aa.ShowOwned(_S.Caisse);
			var photos = Session.Champ<Browse.UFichePhoto>(aa, "uFichePhoto1");
			var vTaille = Session.Champ<Browse.Browse>(aa, "vTaille");
			int modele = -1, taille = -1;
			Session.Attendre(() => (modele = Ligne(photos, photos.Columns.Count, "15101")) >= 0, "le modèle dans l'aide");
			photos.Selected = modele;
			var magasins = Session.Champ<BrowseCdeVteStock>(aa, "bCdeVteStock");
			Session.Attendre(() => magasins.Items.Count > 0, "le stock par magasin");
			Assert.Equal(3, ((object[])magasins.Items.Cast<BListViewItem>().First(i => ((object[])i.data[1].donnee)[0] is Typeligne t && t == Typeligne.Stock).data[3].donnee)[1]);
			Session.Attendre(() => (taille = Ligne(vTaille, Session.Champ<Listes.BColumnHeader>(aa, "bCode").Index, BaseReservation.CodeM)) >= 0, "les tailles du modèle");
			vTaille.Selected = taille;
			Session.Champ<IButtonControl>(aa, "vSelect").PerformClick();
			Session.Attendre(() => ret != null, "la fermeture de l'aide");
			Assert.Equal(BaseReservation.CodeM, ret);
		}

		/// <summary>
		/// Les réservations de la caisse (031, F5, magasin, client et date de la vente) : la réservation en cours
		/// du magasin est listée, l'annulée ne l'est pas.
		/// </summary>
		[Fact]
		public void LaListeDesReservationsMontreCellesEnCours()
		{
			var liste = new ListeReservation("15101", "15101", DateTime.Today);
			liste.ShowOwned(_S.Caisse);
			var browse = Session.Champ<Browse.Browse>(liste, "browse");
			Session.Attendre(() => Ligne(browse, browse.Columns.Count, "15101") >= 0, "la réservation en cours");
			Session.Calme();
			Assert.Equal(-1, Ligne(browse, browse.Columns.Count, "15102"));
			liste.CloseForce();
		}
		/// <summary>
		/// La liste des réservations ouverte sans magasin ni client : la réservation choisie (bouton Sélectionner) est
		/// rendue à qui attend la sélection.
		/// </summary>
		[Fact]
		public void LaListeOuverteSansMagasinRendLaReservationChoisie()
		{
			var liste = new ListeReservation();
			bool choisie = false;
			liste.OnSelect += (o, e) => choisie = true;
			liste.ShowOwned(_S.Caisse);
			var browse = Session.Champ<Browse.Browse>(liste, "browse");
			int ligne = -1;
			Session.Attendre(() => (ligne = Ligne(browse, browse.Columns.Count, "15101")) >= 0, "la réservation en cours");
			Session.Calme();
			browse.Selected = ligne;
			Session.Champ<IButtonControl>(liste, "vButtonSelect").PerformClick();
			Session.Attendre(() => liste.IsDisposed, "la fermeture de la liste");
			Assert.True(choisie);
		}
		/// <summary>
		/// Une réservation créée depuis la liste (son bouton Créer, magasin et client de la vente) : la ligne est
		/// ajoutée par l'aide article ouverte par la fiche (avec la grille des magasins, réglage par défaut) ; le type
		/// Réservation choisi et validée, elle s'enregistre avec sa ligne et la liste se ferme en rendant son numéro.
		/// </summary>
		[Fact]
		public void UneReservationCreeeDepuisLaListeSEnregistreAvecSaLigne()
		{
			var liste = new ListeReservation("15101", "15101", DateTime.Today);
			liste.ShowOwned(_S.Caisse);
			Session.Attendre(() => liste.IsShown && Session.Champ<Control>(liste, "vButtonCreate").Enabled, "la liste");
			Session.Champ<IButtonControl>(liste, "vButtonCreate").PerformClick();
			ModifReservation fiche = null;
			Session.Attendre(() => (fiche = liste.OwnedForms.OfType<ModifReservation>().FirstOrDefault()) != null && fiche.IsShown && fiche.Enabled && Session.Champ<Control>(fiche, "vAdd").CanSelect, "la fiche de réservation");
			Session.Champ<IButtonControl>(fiche, "vAdd").PerformClick();
			AideArticle aa = null;
			Session.Attendre(() => (aa = Application.OpenForms.OfType<AideArticle>().FirstOrDefault()) != null, "l'aide article");
			var vModele = Session.Champ<Browse.Browse>(aa, "vModele");
			var vTaille = Session.Champ<Browse.Browse>(aa, "vTaille");
			int modele = -1, taille = -1;
			Session.Attendre(() => (modele = Ligne(vModele, vModele.Columns.Count, "15101")) >= 0, "le modèle dans l'aide");
			vModele.Selected = modele;
			// La grille des magasins : une colonne par taille du modèle, le stock du magasin sous la taille M.
			var magasins = Session.Champ<Browse.Browse>(aa, "bStockCde");
			BListViewItem stock = null;
			Session.Attendre(() => (stock = magasins.Items.Cast<BListViewItem>().FirstOrDefault(i => (i.data[1].donnee as object[])?[0] is Typeligne t && t == Typeligne.Stock)) != null, "la grille des magasins");
			Assert.Equal(new[] { "M", "L" }, magasins.Columns.Cast<BColumnHeader>().Skip(3).Select(c => c.Text));
			Assert.Equal(3, ((object[])stock.data[3].donnee)[1]);
			Session.Attendre(() => (taille = Ligne(vTaille, Session.Champ<Listes.BColumnHeader>(aa, "bCode").Index, BaseReservation.CodeM)) >= 0, "les tailles du modèle");
			vTaille.Selected = taille;
			Session.Champ<IButtonControl>(aa, "vSelect").PerformClick();
			var lignes = Session.Champ<ListeAvecBouton>(fiche, "browseReservation1");
			Session.Attendre(() => lignes.Items.Count == 1, "la ligne ajoutée");
			// La ligne : modèle, quantité, prix et sous-famille, chacun par la procédure de sa colonne
			Assert.Equal(new[] { "V15101", "1", "49.90", "Sous-famille par défaut" }, new[] { "bCodeModele", "bQte", "bPv", "bRFS" }.Select(c => Session.Champ<BColumnHeader>(fiche, c)).Select(c => lignes.Items[0].data[c.Index].formatText(c)).ToArray());
			Session.Champ<ComboBox>(fiche, "avTypeCde").SelectedItem = evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Reservation;
			Session.Champ<IButtonControl>(fiche, "vOk").PerformClick();
			Session.Attendre(() => liste.IsDisposed, "l'enregistrement et la fermeture de la liste");
			Assert.Equal(DialogResult.OK, liste.DialogResult);
			Assert.Equal(1L, Session.Sql("SELECT count(*) FROM si_entcdecli AS e JOIN si_ligcdecli AS l USING(no_si_entcdecli) JOIN si_detcdecli AS d USING(no_si_ligcdecli) WHERE e.no_si_entcdecli = @p0 AND e.no_membre = 15101 AND e.no_magasin = 15101 AND e.typecommande = 1 AND d.no_article = 15101",
				Convert.ToInt64(liste.No_Si_EntCdeCli)));
		}
	}
}
