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
	public partial class TravauxTests : IClassFixture<Session>, IDisposable
	{
		readonly Session _S;
		readonly string _Nom = "ztra" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public TravauxTests(Session s) { _S = s; }

		readonly System.Collections.Generic.List<string> _Nettoyage = new System.Collections.Generic.List<string>();

		public void Dispose()
		{
			_S.Fermer();
			LienSGBDM.SGBDM.Replicateur.CurrentRights.Add(IOLicence.CSTRights.ENT_CTS_DTF);
			_Nettoyage.Reverse();
			foreach (string sql in _Nettoyage)
				Session.Sql(sql);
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
			// Les droits que l'onglet des cartes internes joint par | ne nomment aucun droit (pas ENT_CTS_DTF) : Créer reste offert.
			LienSGBDM.SGBDM.Replicateur.CurrentRights.Revoke(IOLicence.CSTRights.ENT_CTS_DTF);
			ListeClients l = Client(out long no);
			Session.Sql("INSERT INTO code (no_code, code, type) VALUES ((SELECT COALESCE(MAX(no_code), 0) + 1 FROM code), @p0, @p1)", _Nom, (int)DalvaFen.TTypeDeCode.Bon);
			Session.Sql("INSERT INTO bon (no_bon, no_code, no_membre, libelle, montant, date_emis) VALUES ((SELECT COALESCE(MAX(no_bon), 0) + 1 FROM bon), (SELECT no_code FROM code WHERE code = @p0), @p1, 'Bon test', 10, now())", _Nom, no);

			Browse.Browse membres = Onglet<ListeMembres>(l, "browseMembres");
			Session.Attendre(() => membres.Items.Count == 1, "membres");
			Browse.Browse cartes = Onglet<ListeCartes>(l, "browseCartes");
			Session.Attendre(() => cartes.Items.Count == 1, "cartes");
			Browse.Browse bons = Onglet<ListeBons>(l, "browseBons");
			Session.Attendre(() => bons.Items.Count == 1, "bons");
			Browse.Browse achats = Onglet<ListeComptesAchats>(l, "browseAchats");
			Browse.Browse factures = Onglet<ListeFactures>(l, "browseFactures");
			Assert.True(((Control)Onglet<ListeCarteInterne>(l, "browseCartes").BCreer).Enabled, "cartes internes : Créer");
			Session.Patienter(50);
			Assert.Equal(0, achats.Items.Count);
			Assert.Equal(0, factures.Items.Count);
			Session.Sql("DELETE FROM code WHERE code = @p0", _Nom);
		}

		/// <summary>Insère une ligne de Table (son numéro suivant) et la note au nettoyage.</summary>
		long Ligne(string Table, string Colonnes, params object[] Valeurs)
		{
			long n = Convert.ToInt64(Session.Sql(string.Format("SELECT COALESCE(MAX(no_{0}), 0) + 1 FROM {0}", Table)));
			Session.Sql(string.Format("INSERT INTO {0} (no_{0}, {1}) VALUES (@p0{2})", Table, Colonnes, string.Concat(Valeurs.Select((v, i) => ", @p" + (i + 1)))), new object[] { n }.Concat(Valeurs).ToArray());
			_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_{0} = {1}", Table, n));
			return n;
		}

		/// <summary>
		/// Une vente de 120,00 faite avec la carte du client, facturée de l'onglet des factures (Facturer) : la saisie montre
		/// le numéro et le montant de la facture ; validée, la facture sort dans le format des factures de vente au détail.
		/// </summary>
		[Fact]
		public void La_vente_facturee_de_l_onglet_montre_son_numero_et_son_montant_et_s_imprime()
		{
			ListeClients l = Client(out long no);
			long carte = Convert.ToInt64(Session.Sql("SELECT no_carte FROM carte WHERE no_membre = @p0", no));
			long jour = Ligne("entvte", "no_magasin, caisse, date_vte", 1L, 1, DateTime.Today);
			long vente = Ligne("ligvte", "no_entvte, no_carte, n_debit, libelle, version, heureutc, no_rev_profil", jour, carte, 4243L, "Vente test", 600000000000000000L, DateTime.UtcNow, 1L);
			Ligne("detvte", "no_ligvte, qt_vte, pvtht, pvtttc", vente, 1, 100m, 120m);
			_Nettoyage.Add("DELETE FROM facture WHERE no_ligvte = " + vente);
			Browse.Browse factures = Onglet<ListeFactures>(l, "browseFactures");
			Session.Attendre(() => factures.Items.Count == 1 && factures.SelectValide(), "factures");
			ListeFactures onglet = Session.Champ<object[]>(l, "_LoadedAddons").OfType<ListeFactures>().Single();
			Session.Champ<VButton>(onglet, "vButtonFacturer").PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = Application.OpenForms.OfType<RecordObjectContainer>().FirstOrDefault(c => c.Child is Factures.Facturation.SaisieFactureMembre)) != null && f.IsShown
				&& Session.Champ<Control>(f.Child, "vLabelClient").Text.Contains(_Nom), "saisie de la facture");
			string numero = Session.Champ<Control>(f.Child, "vLabelFacture").Text;
			Assert.Equal(120m.ToString("n2"), Session.Champ<Control>(f.Child, "vLabelMontant").Text);
			Session.Valider(f);
			LienSGBDM.Impressions.VPreviewWindow apercu = null;
			Session.Attendre(() => (apercu = Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>().FirstOrDefault()) != null, "aperçu");
			Assert.Equal(Session.Sql("SELECT codefacture FROM facture WHERE no_ligvte = @p0", vente), numero);
			string pdf = System.IO.Path.GetTempFileName();
			new VReport.Renderer.PDF(Session.Champ<LienSGBDM.Impressions.VPreviewControl>(apercu, "vPreviewControl1").Formater).Render(Parametre.CurrentUser.Params, pdf, "facture");
			string texte;
			using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
				texte = string.Join(" ", doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
			System.IO.File.Delete(pdf);
			apercu.Close();
			Assert.Contains(numero, texte);
		}

		/// <summary>
		/// Une vente faite avec la carte du client, réglée et facturée, et un mouvement de points à la main : l'onglet
		/// des comptes montre son règlement, celui des factures sa vente, celui des mouvements la vente, le mouvement
		/// et l'état de la carte.
		/// </summary>
		[Fact]
		public void Les_onglets_des_comptes_des_factures_et_des_mouvements_montrent_la_vente_faite_avec_la_carte()
		{
			ListeClients l = Client(out long no);
			long carte = Convert.ToInt64(Session.Sql("SELECT no_carte FROM carte WHERE no_membre = @p0", no));
			long reglement = Ligne("reglement", "type_reg, libelle", "chq", "Chèque");
			long jour = Ligne("entvte", "no_magasin, caisse, date_vte", 1L, 1, DateTime.Today);
			long vente = Ligne("ligvte", "no_entvte, no_carte, n_debit, libelle, version, heureutc, no_rev_profil", jour, carte, 4242L, "Vente test", 600000000000000000L, DateTime.UtcNow, 1L);
			Ligne("modreg", "no_ligvte, no_reglement, rg", vente, reglement, 42m);
			Ligne("facture", "no_ligvte, codefacture, pvtttc", vente, "FA-4242", 42m);
			Ligne("his_carte", "no_carte, no_rev_user, typemodif, heure, n_point", carte, 1L, 3, DateTime.Now, 10);

			Browse.Browse comptes = Onglet<ListeComptesAchats>(l, "browseComptes");
			Session.Attendre(() => comptes.Items.Count == 1, "comptes");
			Browse.Browse factures = Onglet<ListeFactures>(l, "browseFactures");
			Session.Attendre(() => factures.Items.Count == 1, "factures");
			Browse.Browse mouvements = Onglet<ListeMouvementCartes>(l, "browseCartes");
			// La vente, chaque ligne d'historique de la carte (dont celle de sa création), son état
			long historique = Convert.ToInt64(Session.Sql("SELECT count(*) FROM his_carte WHERE no_carte = @p0", carte));
			Session.Attendre(() => mouvements.Items.Count == historique + 2, "mouvements");
			Assert.DoesNotContain(Session.Boites, b => b.StartsWith("journal"));
		}

		/// <summary>Sur l'imprimante de pages, la carte du client choisie dans son onglet sort dans le format des cartes de fidélité.</summary>
		[Fact]
		public void La_carte_choisie_s_imprime_dans_le_format_des_cartes_de_fidelite()
		{
			Parametre.CurrentUser.Params.SetValue("cf-use-windows-printer", true);
			try
			{
				ListeClients l = Client(out long no);
				Browse.Browse cartes = Onglet<ListeCartes>(l, "browseCartes");
				Session.Attendre(() => cartes.Items.Count == 1 && cartes.SelectValide(), "cartes");
				ListeCartes onglet = Session.Champ<object[]>(l, "_LoadedAddons").OfType<ListeCartes>().Single();
				Session.Champ<VButton>(onglet, "vButton1").PerformClick();
				LienSGBDM.Impressions.VPreviewWindow apercu = null;
				Session.Attendre(() => (apercu = Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>().FirstOrDefault()) != null, "aperçu");
				string pdf = System.IO.Path.GetTempFileName();
				new VReport.Renderer.PDF(Session.Champ<LienSGBDM.Impressions.VPreviewControl>(apercu, "vPreviewControl1").Formater).Render(Parametre.CurrentUser.Params, pdf, "carte");
				string texte;
				using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
					texte = string.Join(" ", doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
				System.IO.File.Delete(pdf);
				apercu.Close();
				Assert.Contains(_Nom, texte);
			}
			finally
			{
				Parametre.CurrentUser.Params.SetValue("cf-use-windows-printer", false);
			}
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
				// Chaque sorte de carte une fois, même nommée de deux façons
				object[] sortes = Session.Champ<VegaControl.AvComboBoxEnum>(f.Child, "avTypeCarte").Items.Cast<object>().ToArray();
				Assert.Equal(sortes.Distinct().Count(), sortes.Length);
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
			// Lu de nouveau, le code de la carte faite par la fiche donne son client
			fini = false;
			recherche = new LectureCodeBarres.QueVeuxTuTA { Action = piu_GestionStock.QueVeuxTu.TAction.ChoisieClient };
			recherche.Rechercher(_S.Principale, (DesignProgress.Traitment t, Exception e, ref bool g) => fini = true, code);
			Session.Attendre(() => fini, "carte lue");
			Assert.Equal(Session.Sql("SELECT no_membre FROM membre WHERE nom = @p0", _Nom), ((piu_GestionStock.QueVeuxTu.RetourClient)recherche.Informations.Single()).No_Membre);
		}

		/// <summary>La fiche d'une carte ouverte par le bouton Modifier d'une liste de cartes, une fois montrée.</summary>
		static RecordObjectContainer FicheCarte(Browse.Browse Cartes)
		{
			Session.Attendre(() => Cartes.Items.Count == 1 && Cartes.SelectValide() && ((Control)Cartes.BModifier).Enabled, "carte");
			Cartes.BModifier.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = Application.OpenForms.OfType<RecordObjectContainer>().FirstOrDefault(c => c.Child is ModifCarte)) != null && f.Visible, "fiche de la carte");
			Assert.Equal(LoadResources.LoadPack.Translate("Modification d'une carte"), f.Text);
			return f;
		}

		/// <summary>
		/// La fiche d'une carte s'ouvre de l'onglet des cartes du client et de la liste de toutes les cartes, même sans
		/// dernier passage (le 0001-01-01 qu'écrit la fusion des clients) ; le nombre de passages modifié s'enregistre, la date
		/// de validité vide reste vide, puis une date choisie dans le champ vide s'enregistre.
		/// </summary>
		[Fact]
		public void La_fiche_d_une_carte_s_ouvre_des_listes_de_cartes_et_s_enregistre()
		{
			ListeClients l = Client(out long no);
			Session.Sql("UPDATE carte SET date_passage = '0001-01-01', date_validite = NULL WHERE no_membre = @p0", no);
			RecordObjectContainer f = FicheCarte(Onglet<ListeCartes>(l, "browseCartes"));
			Session.Champ<LienSGBDM.UIs.SchemaNumericUpDown>(f.Child, "vNPassage").ValueInt = 3;
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
			Assert.Equal(3, Convert.ToInt32(Session.Sql("SELECT n_passage FROM carte WHERE no_membre = @p0", no)));
			Assert.Null(Session.Sql("SELECT date_validite FROM carte WHERE no_membre = @p0", no));

			AllCartes toutes = (AllCartes)Session.Menu("&Clients|F&idélisation|&Liste des cartes", "AllCartes");
			Browse.Browse liste = Session.Sous<Browse.Browse>(toutes).Single();
			Session.Attendre(() => liste.Items.Count > 0 && ((Control)liste.BModifier).Enabled, "cartes");
			liste.SqlAddWhere = "c.no_membre = " + no;
			liste.GeneListe();
			f = FicheCarte(liste);
			Session.Champ<ObnoTor.AvDate>(f.Child, "avDateValidite").Controls.OfType<DateTimePicker>().Single().Value = new DateTime(2027, 12, 31);
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
			Assert.Equal(new DateTime(2027, 12, 31), Session.Sql("SELECT date_validite FROM carte WHERE no_membre = @p0", no));
		}

		/// <summary>La fiche d'une nouvelle carte interne, ouverte du bouton Créer de l'onglet des cartes internes d'un nouveau client.</summary>
		RecordObjectContainer NouvelleCarteInterne(out long No)
		{
			// Les droits que l'onglet des cartes internes joint par | ne nomment aucun droit (pas ENT_CTS_DTF) : Créer reste offert.
			LienSGBDM.SGBDM.Replicateur.CurrentRights.Revoke(IOLicence.CSTRights.ENT_CTS_DTF);
			ListeClients l = Client(out No);
			Browse.Browse cartes = Onglet<ListeCarteInterne>(l, "browseCartes");
			Session.Attendre(() => ((Control)cartes.BCreer).Enabled, "Créer");
			cartes.BCreer.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = Application.OpenForms.OfType<RecordObjectContainer>().FirstOrDefault(c => c.Child is GestionVteBis.Cartepaiement.ModifCartePaiement)) != null && f.IsShown && f.Enabled, "fiche de la carte interne");
			return f;
		}

		/// <summary>
		/// Le champ client d'une nouvelle carte interne trouve le client écrit par la fiche clients à son nom et son prénom tapés.
		/// </summary>
		[Fact]
		public void Le_champ_client_d_une_carte_interne_trouve_le_client_a_son_nom_et_son_prenom()
		{
			RecordObjectContainer f = NouvelleCarteInterne(out long no);
			AvTextBox.AvRechFile client = Session.Champ<AvTextBox.AvRechFile>(f.Child, "avRechClient");
			AvTextBox.Tests.Clavier.Tape(client, _Nom + " anne");
			Session.Attendre(() => client.NextGenChoix == no, "le client trouvé");
		}

		/// <summary>
		/// Une carte interne créée de l'onglet du client sur un type de carte au plafond coché (son réglage par défaut) :
		/// validée, elle est écrite à 0.
		/// </summary>
		[Fact]
		public void La_carte_interne_creee_sur_un_type_a_plafond_est_ecrite_a_0()
		{
			LienSGBDM.ContexteFrontEnd ctx = new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment());
			evroBex.MetierCPParam type = evroBex.MetierCPParam.CreateFromCPParam(ctx);
			type.SetCPParamLibelle(_Nom);
			type.SetCPParamNoCritMod(Ligne("critmod", "libelle", _Nom));
			type.SetMagasin(new System.Collections.Generic.List<long> { 1 });
			type.Sauvegarde(ctx);
			long no_type = type.GetCPParamNoCPParam();
			foreach (string table in new[] { "cp_param", "cp_magasin", "cp_carte" })
				_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_cp_param = {1}", table, no_type));
			_Nettoyage.Add("DELETE FROM code WHERE no_code IN (SELECT no_code FROM cp_carte WHERE no_cp_param = " + no_type + ")");

			RecordObjectContainer f = NouvelleCarteInterne(out long no);
			AvTextBox.Tests.Clavier.Tape(Session.Champ<AvTextBox.AvRechFile>(f.Child, "avRechTypeCarte"), _Nom);
			Session.Attendre(() => Session.Champ<evroBex.MetierCPCarte>(f.Child, "_MetierCPCarte").GetCPCarteNoCPParam() == no_type, "le type de carte");
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
			Assert.Equal(0m, Session.Sql("SELECT valeur FROM cp_carte WHERE no_cp_param = @p0", no_type));
		}

		/// <summary>
		/// L'onglet mémo de la fiche d'un client (le réglage RGPD du mémo à sa valeur par défaut) : le mémo tapé s'enregistre
		/// avec le client.
		/// </summary>
		[Fact]
		public void Le_memo_tape_dans_l_onglet_de_la_fiche_client_s_enregistre()
		{
			ListeClients l = Client(out long no);
			Session.Champ<Browse.Browse>(l, "browse1").BModifier.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			ListeMemo memo = Session.Champ<object[]>(f, "_LoadedAddons").OfType<ListeMemo>().Single();
			TabPage page = Assert.IsAssignableFrom<TabPage>(memo.Parent);
			((TabControl)page.Parent).SelectedTab = page;
			Session.Patienter(20);
			Session.Champ<Control>(memo, "vTextBox1").Text = "Préfère le bleu";
			Session.Valider(f);
			Session.Attendre(() => f.IsDisposed, "écriture");
			Assert.Equal("Préfère le bleu", Session.Sql("SELECT memo FROM membre WHERE no_membre = @p0", no));
		}

		/// <summary>
		/// La liste des clients qui a perdu son choix (relue sans ligne) : l'onglet des membres est vide et son bouton
		/// Créer n'ouvre pas la fiche d'un membre de la famille du client choisi avant.
		/// </summary>
		[Fact]
		public void Sans_client_choisi_Creer_de_l_onglet_des_membres_n_ouvre_pas_la_famille_d_avant()
		{
			ListeClients l = Client(out long no);
			Browse.Browse membres = Onglet<ListeMembres>(l, "browseMembres");
			Session.Attendre(() => membres.Items.Count == 1, "membres");
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			liste.SqlAddWhere = "false";
			liste.GeneListe();
			Session.Attendre(() => liste.Items.Count == 0 && !liste.SelectValide(), "liste sans choix");
			membres = Onglet<ListeMembres>(l, "browseMembres");
			Session.Attendre(() => membres.Items.Count == 0 && ((Control)membres.BCreer).Enabled, "onglet vide");
			membres.BCreer.PerformClick();
			Session.Patienter(100);
			Assert.DoesNotContain(Application.OpenForms.OfType<RecordObjectContainer>(), c => c.Child is MembreModif);
		}

		/// <summary>La liste des clients relue sans ligne : l'onglet des mouvements des cartes se lit vide, sans erreur.</summary>
		[Fact]
		public void Sans_client_choisi_l_onglet_des_mouvements_des_cartes_se_lit_vide()
		{
			ListeClients l = (ListeClients)Session.Menu("&Clients|&Fiche clients", "ListeClients");
			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			Session.Attendre(() => ((Control)liste.BCreer).Enabled, "liste lue");
			liste.SqlAddWhere = "false";
			liste.GeneListe();
			Session.Attendre(() => liste.Items.Count == 0 && !liste.SelectValide(), "liste sans choix");
			Browse.Browse mouvements = Onglet<ListeMouvementCartes>(l, "browseCartes");
			Session.Patienter(100);
			Assert.Equal(0, mouvements.Items.Count);
			Assert.DoesNotContain(Session.Boites, b => b.StartsWith("journal"));
		}

		/// <summary>
		/// Un second client fait membre de la famille d'un client au compte familial (la case Compte de sa fiche) : la vente
		/// faite avec la carte du membre se montre dans l'onglet des factures de la fiche du client.
		/// </summary>
		[Fact]
		public void L_onglet_des_factures_d_un_compte_familial_montre_la_vente_d_un_membre()
		{
			ListeClients l = Client(out long no);
			long membre = FicheClientsTests.Creer(l, _Nom + "m");
			long famille = Convert.ToInt64(Session.Sql("SELECT no_familleclient FROM membre WHERE no_membre = @p0", membre));
			_Nettoyage.Add("DELETE FROM familleclient WHERE no_familleclient = " + famille);
			_Nettoyage.Add("DELETE FROM adresses WHERE no_adresses IN (SELECT no_adresses FROM familleclient WHERE no_familleclient = " + famille + ")");
			_Nettoyage.Add("DELETE FROM membre WHERE no_membre = " + membre);
			_Nettoyage.Add("DELETE FROM carte WHERE no_membre = " + membre);
			_Nettoyage.Add("DELETE FROM codecarte WHERE no_carte IN (SELECT no_carte FROM carte WHERE no_membre = " + membre + ")");
			torbeZo.MetierClient.ToMembre(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), membre, no);
			long carte = Convert.ToInt64(Session.Sql("SELECT no_carte FROM carte WHERE no_membre = @p0", membre));
			long jour = Ligne("entvte", "no_magasin, caisse, date_vte", 1L, 1, DateTime.Today);
			long vente = Ligne("ligvte", "no_entvte, no_carte, n_debit, libelle, version, heureutc, no_rev_profil", jour, carte, 4244L, "Vente test", 600000000000000000L, DateTime.UtcNow, 1L);
			Ligne("detvte", "no_ligvte, qt_vte, pvtht, pvtttc", vente, 1, 100m, 120m);

			Browse.Browse liste = Session.Champ<Browse.Browse>(l, "browse1");
			liste.SqlAddWhere = "m.no_membre = " + no;
			liste.GeneListe(no);
			Session.Attendre(() => liste.Items.Count == 1 && liste.SelectValide() && ((Control)liste.BModifier).Enabled, "client");
			liste.BModifier.PerformClick();
			RecordObjectContainer f = null;
			Session.Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown, "fiche");
			Assert.True(Session.Champ<CheckBox>(f.Child, "vCheckCompte").Checked);
			ListeFactures onglet = Session.Champ<object[]>(f, "_LoadedAddons").OfType<ListeFactures>().Single();
			TabPage page = Assert.IsAssignableFrom<TabPage>(onglet.Parent);
			((TabControl)page.Parent).SelectedTab = page;
			Session.Patienter(20);
			onglet.ContextControlChanged(f.Child, true);
			Browse.Browse factures = Session.Champ<Browse.Browse>(onglet, "browseFactures");
			Session.Attendre(() => factures.Items.Count == 1, "la vente du membre");
		}
	}
}
