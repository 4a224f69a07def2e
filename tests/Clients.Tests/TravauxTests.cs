using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObnoTor.FormFlottante;
using PlugIns;
using TemplateRecord;
using VegaControl;
using Xunit;

namespace Clients.Tests
{
	/// <summary>
	/// Les autres travaux des clients, chacun lancé par son entrée comme le fait le menu : onglets d'un client choisi
	/// dans la fiche clients, balance, types de cartes, bons automatiques, liste des cartes, modification massive,
	/// étiquettes, onglet Dorrilix.
	/// </summary>
	public class TravauxTests : IClassFixture<Session>, IDisposable
	{
		readonly Session _S;
		readonly string _Nom = "ztra" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public TravauxTests(Session s) { _S = s; }

		public void Dispose()
		{
			_S.Fermer();
			FicheClientsTests.Nettoyer(_Nom);
		}

		/// <summary>La fiche clients sur un nouveau client, choisi dans la liste.</summary>
		ListeClients Client(out long No)
		{
			ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
			No = FicheClientsTests.Creer(l, _Nom);
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			liste.SqlAddWhere = "m.no_membre = " + No;
			liste.GeneListe(No);
			long no = No;
			Session.Attendre(() => liste.Items.Count == 1 && liste.SelectValide() && ((Control)liste.BModifier).Enabled, "liste");
			return l;
		}

		/// <summary>Montre l'onglet T de la fenêtre et rend sa liste Champ une fois lue.</summary>
		static Browse.Browse Onglet<T>(Form Hote, string Champ) where T : TabForm
		{
			T onglet = Session.Champ<object[]>(Hote, "_LoadedAddons").OfType<T>().Single();
			Control page = onglet.Parent;
			while (page != null && !(page is TabPage))
				page = page.Parent;
			if (page != null)
				((TabControl)page.Parent).SelectedTab = (TabPage)page;
			Session.Patienter(20);
			// Ce que fait la fenêtre hôte quand l'onglet se montre sur le client choisi.
			onglet.ContextControlChanged(Session.Champ<Browse.Browse>(Hote, "browse1"), true);
			Browse.Browse liste = Session.Champ<Browse.Browse>(onglet, Champ);
			Session.Patienter(50);
			return liste;
		}

		[Fact]
		public void Les_onglets_membres_cartes_et_bons_montrent_ceux_du_client()
		{
			ListeClients l = Client(out long no);
			Session.Sql("INSERT INTO code (no_code, code, type) VALUES ((SELECT COALESCE(MAX(no_code), 0) + 1 FROM code), @p0, 0)", _Nom);
			Session.Sql("INSERT INTO bon (no_bon, no_code, no_membre, libelle, montant, date_emis) VALUES ((SELECT COALESCE(MAX(no_bon), 0) + 1 FROM bon), (SELECT no_code FROM code WHERE code = @p0), @p1, 'Bon test', 10, now())", _Nom, no);

			Browse.Browse membres = Onglet<ListeMembres>(l, "browseMembres");
			Session.Attendre(() => membres.Items.Count == 1, "membres");
			Browse.Browse cartes = Onglet<ListeCartes>(l, "browseCartes");
			Session.Attendre(() => cartes.Items.Count == 1, "cartes");
			Browse.Browse bons = Onglet<ListeBons>(l, "browseBons");
			Session.Attendre(() => bons.Items.Count == 1, "bons");
			Browse.Browse achats = Onglet<ListeComptesAchats>(l, "browseAchats");
			Browse.Browse factures = Onglet<ListeFactures>(l, "browseFactures");
			Session.Patienter(50);
			Assert.Equal(0, achats.Items.Count);
			Assert.Equal(0, factures.Items.Count);
			Session.Sql("DELETE FROM code WHERE code = @p0", _Nom);
		}

		[Fact]
		public void La_liste_des_cartes_montre_la_carte_du_nouveau_client()
		{
			Client(out long no);
			AllCartes f = (AllCartes)Session.Menu("&Clients|F&idélisation|&Liste des cartes", "AllCartes");
			Browse.Browse liste = Session.Sous<Browse.Browse>(f).Single();
			Session.Attendre(() => liste.Items.Count > 0 && ((Control)liste.BModifier).Enabled, "cartes");
			liste.SqlAddWhere = "c.no_membre = " + no;
			liste.GeneListe();
			Session.Attendre(() => liste.Items.Count == 1, "carte");
		}

		[Theory]
		[InlineData("&Clients|&Balance clients", "BalanceClients")]
		[InlineData("&Clients|F&idélisation|&Bons de remise en automatique en fin de ticket", "ChAuto")]
		public void Une_entree_ouvre_sa_fenetre(string Entree, string Fenetre)
		{
			Assert.True(Session.Menu(Entree, Fenetre).Visible);
		}

		/// <summary>La liste des types de cartes montre le type fait par son objet métier.</summary>
		[Fact]
		public void La_liste_des_types_de_cartes_montre_les_types()
		{
			Form f = Session.Menu("&Clients|F&idélisation|&Type des cartes", "ParamTypeCarte");
			Browse.Browse liste = Session.Sous<Browse.Browse>(f).First();
			Session.Attendre(() => liste.Items.Cast<Listes.BListViewItem>().Any(i => "fidélité test".Equals(Convert.ToString(i.data[0].donnee).ToLower())), "types");
		}

		/// <summary>Un type de carte choisi dans la liste des types s'ouvre dans sa fiche (avec ses choix de modèles AvCritmod) ; son libellé modifié est enregistré, avec ses magasins, sans que leur onglet se montre.</summary>
		[Fact]
		public void Un_type_de_carte_modifie_dans_sa_fiche_est_enregistre()
		{
			torbeZo.MetierTypeCarteClient type = new torbeZo.MetierTypeCarteClient();
			type.SetTypeCarteLibelle(_Nom);
			type.SetMagasin(new System.Collections.Generic.List<long> { 1 });
			type.GetOptionCarte();
			type.Sauvegarde(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()));
			long no = Convert.ToInt64(Session.Sql("SELECT no_typecarte FROM typecarte WHERE libelle = @p0", _Nom));
			try
			{
				Form l = Session.Menu("&Clients|F&idélisation|&Type des cartes", "ParamTypeCarte");
				Browse.Browse liste = Session.Sous<Browse.Browse>(l).First();
				Session.Attendre(() => liste.Items.Count > 0 && ((Control)liste.BModifier).Enabled, "liste lue");
				liste.SqlAddWhere = "no_typecarte = " + no;
				liste.GeneListe(no);
				Session.Attendre(() => liste.Items.Count == 1 && liste.SelectValide() && ((Control)liste.BModifier).Enabled, "types");
				liste.BModifier.PerformClick();
				RecordObjectContainer f = null;
				Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
				Session.Champ<Control>(f.Child, "vLibelle").Text = _Nom + "b";
				Session.Valider(f);
				Session.Attendre(() => f.IsDisposed, "écriture");
				Assert.Equal(_Nom + "b", (string)Session.Sql("SELECT lower(libelle) FROM typecarte WHERE no_typecarte = @p0", no));
				Assert.Equal(1L, Convert.ToInt64(Session.Sql("SELECT no_magasin FROM cartemagasin WHERE no_typecarte = @p0", no)));
			}
			finally
			{
				Session.Sql("DELETE FROM cartemagasin WHERE no_typecarte = @p0", no);
				Session.Sql("DELETE FROM typecarte WHERE no_typecarte = @p0", no);
			}
		}

		/// <summary>
		/// Une fiche de type de carte ou de bon automatique, créée sur tous les magasins, refusée sans libellé puis
		/// validée une seconde fois avec son libellé, s'enregistre avec ses magasins.
		/// </summary>
		[Theory]
		[InlineData("&Clients|F&idélisation|&Type des cartes", "ParamTypeCarte", "typecarte", "cartemagasin")]
		[InlineData("&Clients|F&idélisation|&Bons de remise en automatique en fin de ticket", "ChAuto", "paramchauto", "paramchautomagasin")]
		public void Une_fiche_refusee_puis_completee_s_enregistre_avec_ses_magasins(string Entree, string Fenetre, string Table, string Magasins)
		{
			Form l = Session.Menu(Entree, Fenetre);
			Browse.Browse liste = Session.Sous<Browse.Browse>(l).First();
			Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
			liste.BCreer.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			Session.Patienter(50);
			Session.Valider(f);
			Session.Patienter(30);
			Assert.False(f.IsDisposed);
			Session.Champ<Control>(f.Child, "vLibelle").Text = _Nom;
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
			object no = Session.Sql("SELECT no_" + Table + " FROM " + Table + " WHERE lower(libelle) = @p0", _Nom);
			try
			{
				Assert.Equal(1L, Session.Sql("SELECT count(*) FROM " + Magasins + " WHERE no_" + Table + " = @p0 AND no_magasin = 1", no));
			}
			finally
			{
				Session.Sql("DELETE FROM " + Magasins + " WHERE no_" + Table + " = @p0", no);
				Session.Sql("DELETE FROM " + Table + " WHERE no_" + Table + " = @p0", no);
			}
		}

		/// <summary>
		/// La modification massive, sur le filtre d'un client choisi dans ses filtres, change la date anniversaire de ce
		/// client.
		/// </summary>
		[Fact]
		public void La_modification_massive_change_les_clients_du_filtre()
		{
			ListeClients l = Client(out long no);
			Session.Plugins.GetAllEntries().First(e => e.Name == LoadResources.LoadPack.Translate("Modification massive des clients")).Launch();
			Masse.ModificationMassif m = null;
			Session.Attendre(() => (m = Application.OpenForms.OfType<Masse.ModificationMassif>().FirstOrDefault(e => e.Visible)) != null, "modification massive");
			Filters.FilterComponent filtre = Session.Champ<ExtractionWindow.FiltreBouton>(m, "filtreBouton1").FilterComponent;
			filtre.ExcludeAll("Client");
			filtre.Include("Client", no.ToString());
			Session.Champ<VCheckBox>(m, "vCheckBoxDateAnniv2").Checked = true;
			Session.Champ<DateTimePicker>(m, "vDateTimeDateAnniv2").Value = new DateTime(1990, 5, 17);
			Button ok = Session.Champ<Button>(m, "vOk");
			Session.Attendre(() => ok.CanSelect, "fenêtre prête");
			ok.PerformClick();
			Session.Attendre(() => "17/5/1990".Equals(Session.Sql("SELECT jj2 || '/' || mm2 || '/' || aa2 FROM membre WHERE no_membre = @p0", no)), "modification");
		}

		[Fact]
		public void La_modification_massive_et_les_etiquettes_s_ouvrent_sur_le_client_choisi()
		{
			ListeClients l = Client(out long no);
			Session.Champ<VButton>(l, "vButtonEtq").PerformClick();
			Session.Attendre(() => Application.OpenForms.OfType<Etiquette.EtiquetteClient>().Any(e => e.Visible), "étiquettes");
			Session.Plugins.GetAllEntries().First(e => e.Name == LoadResources.LoadPack.Translate("Modification massive des clients")).Launch();
			Session.Attendre(() => Application.OpenForms.OfType<Masse.ModificationMassif>().Any(e => e.Visible), "modification massive");
		}

		/// <summary>L'onglet Dorrilix ne vient qu'avec la licence qui porte ce spécifique ; il est alors sur la fiche clients.</summary>
		[Fact]
		public void L_onglet_Dorrilix_vient_avec_son_specifique()
		{
			PluginEntry dorrilix = Session.Plugins.GetAllEntries().Single(e => e.CallEntry == typeof(ListeDorrilix));
			Assert.Equal("Dorrilix", Session.Specifiques(dorrilix));
			FieldInfo attribue = typeof(PluginEntry).GetField("_Attribue", BindingFlags.Instance | BindingFlags.NonPublic);
			attribue.SetValue(dorrilix, true);
			try
			{
				ListeClients l = Client(out long no);
				Browse.Browse liste = Onglet<ListeDorrilix>(l, "browseCartes");
				Session.Patienter(50);
				Assert.Equal(0, liste.Items.Count);
			}
			finally
			{
				attribue.SetValue(dorrilix, false);
			}
		}
		/// <summary>
		/// Un code EAN-13 inconnu qui porte le préfixe des cartes clients, lu pendant le choix d'un client, ouvre une
		/// nouvelle fiche client qui le reçoit ; validée, elle rend le nouveau membre à la recherche.
		/// </summary>
		[Fact]
		public void Un_code_de_carte_inconnu_ouvre_la_fiche_d_un_nouveau_client()
		{
			Parametre.CurrentUser.Params.SetValue("TypeCodeBarre", "29");
			string code = TemplateObjet.API.Ean13.CalculEan("29" + DateTime.Now.Ticks.ToString().Substring(8, 10));
			LectureCodeBarres.QueVeuxTuTA recherche = new LectureCodeBarres.QueVeuxTuTA { Action = piu_GestionStock.QueVeuxTu.TAction.ChoisieClient };
			bool fini = false;
			recherche.Rechercher(_S.Principale, (DesignProgress.Traitment t, Exception e, ref bool g) => fini = true, code);
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = _S.Principale.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			Assert.Equal(code, Session.Champ<string>(f.Child, "_CodeBarreCarte"));
			Session.Champ<Control>(f.Child, "vTextBoxNom").Text = _Nom;
			Session.Valider(f);
			Session.Attendre(() => fini, "retour");
			Assert.Equal(Session.Sql("SELECT no_membre FROM membre WHERE nom = @p0", _Nom), ((piu_GestionStock.QueVeuxTu.RetourClient)recherche.Informations.Single()).No_Membre);
		}
	}
}
