/*
 * Tests the print preparation list and the print panels for vouchers and labels against the shared
 * database. The constructor inserts a store and two of its preparations, one displayed as printed
 * (status 0) and one as to print (status 1). Dispose removes every preparation of that store, then
 * the store itself. Tests that need more rows insert them with keys offset from Numero() or _Mag,
 * then delete them in a finally block, children before parents. Loading, saving and printing
 * complete asynchronously, so most UI steps are followed by Attendre.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ElneVel.PreparationImpression;
using DalvaFen;
using ElneVel.LocalControls;
using IOLicence;
using LienSGBDM;
using Listes;
using ObnoTor;
using ralrifen_GestionStock.Metier;
using ralrifen_GestionStock.Metier.Mouvement;
using Xunit;
using static ElneVel.Tests.Session;

namespace ElneVel.Tests
{
	/// <summary>
	/// Les préparations d'impression (menu Utilitaires de 027) et les panneaux d'impression des bons
	/// et des étiquettes.
	/// </summary>
	[Collection("ElneVel")]
	public class ImpressionsTests : IDisposable
	{
		readonly Session _Session = new Session();
		/// <summary>
		/// Offsets keep the three keys distinct even when Numero returns the same value on each
		/// call.
		/// </summary>
		readonly long _Imprimee = Numero(), _AImprimer = Numero() + 1, _Mag = Numero() + 2;

		public ImpressionsTests()
		{
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville) VALUES (@p0, 12, 'Halles', 'Lyon')", _Mag);
			// One statement inserts both preparations for store @p2, with 2 pages and 40 labels
			// for the first and 1 page and 12 labels for the second.
			Sql("INSERT INTO prepaimpression (no_prepaimpression, statut, no_magasin, libelle, nbpages, nbetiquettes, datepreparation) VALUES (@p0, 0, @p2, 'Planche vestes', 2, 40, now()), (@p1, 1, @p2, 'Planche pulls', 1, 12, now())", _Imprimee, _AImprimer, _Mag);
		}

		public void Dispose()
		{
			// Deleting by store also removes the preparations individual tests insert for _Mag,
			// before the store row they refer to.
			Sql("DELETE FROM prepaimpression WHERE no_magasin = @p0", _Mag);
			Sql("DELETE FROM magasin WHERE no_magasin = @p0", _Mag);
			_Session.Dispose();
		}

		[Fact]
		public void Les_preparations_se_listent_avec_leur_statut_et_une_imprimee_repasse_a_imprimer()
		{
			Form f = Menu(MenusPolaris.Preparations, typeof(PrepasImpression));
			ListeAvecBouton liste = Controle<ListeAvecBouton>(f, "listeAvecBouton1");
			Attendre(() => liste.Items.Count >= 2, "préparations");
			// The status column is found by its SQL field, and rows are found by key through
			// IndexReference, so column or row order does not matter.
			int statut = Enumerable.Range(0, liste.Columns.Count).Single(i => ((Browse.BrowseColumnHeader)liste.Columns[i]).ChampSQL == "statut");
			int imprimee = liste.IndexReference(_Imprimee.ToString()), aImprimer = liste.IndexReference(_AImprimer.ToString());
			Assert.Equal("Imprimé", liste.Items[imprimee].data[statut].formatText((BColumnHeader)liste.Columns[statut]));
			Assert.Equal("A imprimer", liste.Items[aImprimer].data[statut].formatText((BColumnHeader)liste.Columns[statut]));
			// Le magasin de destination, par la procédure de sa colonne
			BColumnHeader magasin = Enumerable.Range(0, liste.Columns.Count).Select(i => liste.Columns[i]).Single(c => c.Text == "Magasin");
			Assert.Equal("12 Halles", liste.Items[imprimee].data[magasin.Index].formatText(magasin));

			// Ré-imprimer : seules les préparations déjà imprimées de la sélection repassent à imprimer
			liste.Selected = imprimee;
			liste.AddMultiCheck(imprimee);
			liste.AddMultiCheck(aImprimer);
			Controle<Button>(f, "vButtonReImpression").PerformClick();
			Attendre(() => Convert.ToInt32(Sql("SELECT statut FROM prepaimpression WHERE no_prepaimpression = @p0", _Imprimee)) == (int)StatutImpression.ToPrint, "préparation à réimprimer");
			Assert.Equal((int)StatutImpression.ToPrint, Convert.ToInt32(Sql("SELECT statut FROM prepaimpression WHERE no_prepaimpression = @p0", _AImprimer)));
			// La réimpression est journalisée, puis la liste relue
			Calme(f);
			Assert.Empty(Messages);
		}
	
		[Fact]
		public void Le_panneau_des_bons_ouvert_en_boite_a_outils_edite_un_bon_de_commande_en_apercu()
		{
			// Comme 010 (ListTransfert) : la boîte à outils de la liste des bons, pour les bons choisis
			VForm bons = new VForm();
			bons.Show();
			// The factory reuses an existing BonsEditControl, otherwise it creates one and keeps
			// it in panneau so the test can reach it.
			BonsEditControl panneau = null;
			// The init callback gives the panel the ORDER_SEND movement type, the owning form and
			// the selected key "0".
			bons.OpenIntegratedToolbox("Edition des bons sélectionnés", ancien => (ancien as BonsEditControl) ?? (panneau = new BonsEditControl()),
				ctrl => (ctrl as BonsEditControl)?.Init(MetierMvt.TypeRealMvt.ORDER_SEND, bons, new[] { "0" }, null));
			// Les formats du bon de commande (les anciens, que l'option USE_LG_FOR_CDE garde par défaut)
			Assert.Contains("Bon de commande multi-bons", Tous<Button>(panneau).Select(b => b.Text));
			Tous<Button>(panneau).Single(b => b.Text == "Bon de commande").PerformClick();
			// The click only opens a preview, so the test waits for a VPreviewWindow among the
			// open forms.
			Attendre(() => Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>().Any(), "aperçu du bon");
			Assert.Empty(Messages);
		}

		[Fact]
		public void Un_profil_en_lecture_seule_n_edite_jamais_les_prix_des_bons()
		{
			BonsEditControl panneau = new BonsEditControl();
			// The panel is switched to cron-task mode before LoadFrom and SaveTo are used.
			panneau.CronTaskMode();
			_Session.Principale.Controls.Add(panneau);
			CronArgsBon args = new CronArgsBon { FormatBon = "LEGACY_CDE_1", Options = ParamMvtEdition.PAUHT | ParamMvtEdition.PVTTC | ParamMvtEdition.LibelleModele };
			// The current profile token is kept so the finally can restore it for later tests.
			TokenKind profil = SGBDM.Replicateur.CurrentUser.ProfilToken;
			SGBDM.Replicateur.CurrentUser.ProfilToken = TokenKind.READER;
			try
			{
				// Loading and saving under a READER token drops the PAUHT and PVTTC price flags;
				// only LibelleModele survives, and FormatBon stays unchanged.
				panneau.LoadFrom(args);
				panneau.SaveTo(args);
			}
			finally { SGBDM.Replicateur.CurrentUser.ProfilToken = profil; }
			Assert.Equal(ParamMvtEdition.LibelleModele, args.Options);
			Assert.Equal("LEGACY_CDE_1", args.FormatBon);
		}
	
		[Fact]
		public void Les_etiquettes_des_bons_se_limitent_aux_formats_articles_et_leurs_reglages_vont_dans_ceux_de_l_utilisateur()
		{
			// Une boîte à outils de liste de bons, comme celle des bons (aucune partie ne l'ouvre encore)
			VForm bons = new VForm();
			bons.Show();
			EtiquettesEditControl panneau = null;
			// This factory always builds a new panel and stores it in panneau.
			bons.OpenIntegratedToolbox("Etiquettes des bons", ancien => panneau = new EtiquettesEditControl(),
				ctrl => ((EtiquettesEditControl)ctrl).Init(MetierMvt.TypeRealMvt.MOUVEMENT, bons, new[] { "0" }));
			AvTextBox.AvRechFile formats = Controle<AvTextBox.AvRechFile>(panneau, "avRechFileTypeEtiToPrint");
			Controle<CheckBox>(panneau, "vCheckBoxRestrictToEtq").Checked = true;
			// The format picker is enabled only after the restriction box is ticked and the
			// formats are loaded.
			Attendre(() => formats.Enabled, "formats d'étiquettes des bons");
			// With a list of bons of type MOUVEMENT, the restriction only adds the label type
			// condition, with no list of formats.
			Assert.Equal("AND TypeEtiquette = '0'", formats.GetSQLAddCondition());

			// Les réglages par défaut des éditions d'étiquettes, enregistrés dans ceux de l'utilisateur
			Tous<Button>(panneau).Single(b => b.Name == "vButtonRegl").PerformClick();
			// Single also asserts that the settings button opened exactly one EtqPrintOptions
			// form.
			EtqPrintOptions reglages = Application.OpenForms.OfType<EtqPrintOptions>().Single();
			Controle<CheckBox>(reglages, "vCheckBoxNCB").Checked = true;
			Controle<Button>(reglages, "vButtonTemplateOK").PerformClick();
			// OK may close or merely hide the settings form, so either state counts as saved.
			Attendre(() => reglages.IsDisposed || !reglages.Visible, "réglages enregistrés");
			// The ticked "vCheckBoxNCB" is saved as etq_conf_nocb, which ParamsEtiqEdit turns into
			// the WithoutCodeBarres flag.
			Assert.True(Parametre.CurrentUser.Params.GetBool("etq_conf_nocb"));
			Assert.Equal(PlancheEtiquettesOptions.WithoutCodeBarres, new EditionsSpec.Etiquettes.ParamsEtiqEdit(Parametre.CurrentUser.Params).PlancheOptions & PlancheEtiquettesOptions.WithoutCodeBarres);
		}

		/// <summary>
		/// Le panneau des étiquettes sur un bon de commande fournisseur : limité aux formats de la sélection, il propose
		/// le format d'étiquette du modèle de la ligne qui reste à recevoir.
		/// </summary>
		[Fact]
		public void Les_etiquettes_d_une_commande_fournisseur_se_limitent_au_format_de_ses_lignes()
		{
			// The offset of 10 keeps these keys away from the class keys. format is only stored on
			// the model here; no label row is inserted.
			long n = Numero() + 10, format = n + 7;
			Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_etiquette) VALUES (@p0, @p1, 'Veste', @p2)", n, "CF" + n, format);
			Sql("INSERT INTO critmod (no_critmod, no_modele, libelle) VALUES (@p0, @p0, 'Noire')", n);
			Sql("INSERT INTO article (no_article, no_critmod, no_magasin) VALUES (@p0, @p0, @p1)", n, _Mag);
			Sql("INSERT INTO entcde (no_entcde, no_magasin, code_ent) VALUES (@p0, @p1, 71)", n, _Mag);
			Sql("INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod) VALUES (@p0, @p0, @p0)", n);
			// 5 ordered and 2 delivered leaves 3 to receive, so the line is one still expected.
			Sql("INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, qt_liv) VALUES (@p0, @p0, @p0, 5, 2)", n);
			try
			{
				VForm bons = new VForm();
				bons.Show();
				EtiquettesEditControl panneau = null;
				bons.OpenIntegratedToolbox("Etiquettes des bons", ancien => panneau = new EtiquettesEditControl(),
					ctrl => ((EtiquettesEditControl)ctrl).Init(MetierMvt.TypeRealMvt.Commande, bons, new[] { n.ToString() }));
				AvTextBox.AvRechFile formats = Controle<AvTextBox.AvRechFile>(panneau, "avRechFileTypeEtiToPrint");
				Controle<CheckBox>(panneau, "vCheckBoxRestrictToEtq").Checked = true;
				Attendre(() => formats.Enabled, "formats d'étiquettes de la commande");
				// For a supplier order, the condition also limits formats to the model's label
				// format, giving "IN (" followed by format.
				Assert.Equal("AND TypeEtiquette = '0' AND no_etiquette IN (" + format + ")", formats.GetSQLAddCondition());
			}
			finally
			{
				// Every table here has a key column named no_ plus its table name, and all share
				// n, so one loop deletes children before their parents.
				foreach (string t in new[] { "detcde", "ligcde", "entcde", "article", "critmod", "modele" })
					Sql("DELETE FROM " + t + " WHERE no_" + t + " = @p0", n);
			}
		}

		/// <summary>
		/// « Imprimer » une préparation d'étiquettes d'une commande fournisseur, sur un poste sans lecteur PDF (le
		/// registre est celui d'une installation, comme le fait start.sh) : les planches de ses lignes sont faites et la
		/// préparation passe à imprimée ; leur impression lit ensuite la licence du client.
		/// </summary>
		[Fact]
		public void Une_preparation_d_etiquettes_imprimee_sans_lecteur_pdf_passe_par_les_planches_et_devient_imprimee()
		{
			// An offset of 20 keeps these keys apart from the previous test's; the preparation key
			// is n + 8.
			long n = Numero() + 20, format = n + 7, prepa = n + 8;
			// A real label row is needed here; its definition is an empty Etiquettes serialized by
			// its own ToXml.
			Sql("INSERT INTO etiquette (no_etiquette, libelle, xml_def) VALUES (@p0, 'Format test', @p1)", format, new VReport.Etiquette.Etiquettes().ToXml());
			Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_etiquette) VALUES (@p0, @p1, 'Veste', @p2)", n, "PI" + n, format);
			Sql("INSERT INTO critmod (no_critmod, no_modele, libelle) VALUES (@p0, @p0, 'Noire')", n);
			Sql("INSERT INTO article (no_article, no_critmod, no_magasin) VALUES (@p0, @p0, @p1)", n, _Mag);
			Sql("INSERT INTO entcde (no_entcde, no_magasin, code_ent) VALUES (@p0, @p1, 72)", n, _Mag);
			Sql("INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod) VALUES (@p0, @p0, @p0)", n);
			Sql("INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde) VALUES (@p0, @p0, @p0, 3)", n);
			// The job names the movement type, the label format and the order line to print. Its
			// XML becomes the preparation's paramsxml.
			EditionsSpec.TravailPrepare.TravailImpressionPreparee travail = new EditionsSpec.TravailPrepare.TravailImpressionPreparee { TypeMvt = MetierMvt.TypeRealMvt.Commande, No_Etiquette = format.ToString() };
			travail.NoLigBons.Add(n.ToString());
			// Status 1 makes the preparation one still to print; its store is _Mag, so Dispose
			// removes it.
			Sql("INSERT INTO prepaimpression (no_prepaimpression, statut, no_magasin, libelle, typeimpression, paramsxml, nbpages, nbetiquettes, datepreparation) VALUES (@p0, 1, @p1, 'Planche vestes', 0, @p2, 1, 3, now())", prepa, _Mag, travail.ToXml());
			try
			{
				Form f = Menu(MenusPolaris.Preparations, typeof(PrepasImpression));
				ListeAvecBouton liste = Controle<ListeAvecBouton>(f, "listeAvecBouton1");
				// The test waits until the list has loaded the new preparation, then selects and
				// checks its row.
				Attendre(() => liste.IndexReference(prepa.ToString()) >= 0, "la préparation");
				liste.Selected = liste.IndexReference(prepa.ToString());
				liste.AddMultiCheck(liste.Selected);
				Controle<Button>(f, "vButtonImprimer").PerformClick();
				// The test passes only when printing moves the status to Printed.
				Attendre(() => Convert.ToInt32(Sql("SELECT statut FROM prepaimpression WHERE no_prepaimpression = @p0", prepa)) == (int)StatutImpression.Printed, "préparation imprimée");
				Calme(f);
			}
			finally
			{
				foreach (string t in new[] { "detcde", "ligcde", "entcde", "article", "critmod", "modele" })
					Sql("DELETE FROM " + t + " WHERE no_" + t + " = @p0", n);
				// The label row goes last, after the model that refers to it.
				Sql("DELETE FROM etiquette WHERE no_etiquette = @p0", format);
			}
		}

		/// <summary>
		/// Les planches d'étiquettes d'un transfert fait par le programme (016 PlancheGenerator, comme les bâtit le panneau
		/// des étiquettes des bons, sur le bon émis) avec les démarques en cours du magasin : l'article en promotion va sur
		/// une planche de promotion, qui nomme sa démarque.
		/// </summary>
		[Fact]
		public void Les_planches_d_un_mouvement_mettent_l_article_en_promotion_sur_une_planche_de_promotion()
		{
			// This test derives its keys from _Mag, and n serves as key for the label, model,
			// variant, article and markdown rows alike.
			long n = _Mag + 10;
			Sql("INSERT INTO etiquette (no_etiquette, libelle, xml_def) VALUES (@p0, 'Prix', @p1)", n, new VReport.Etiquette.Etiquettes().ToXml());
			// The model's label format is the label row inserted just above, both keyed n.
			Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_etiquette) VALUES (@p0, @p1, 'Veste', @p0)", n, "V" + n);
			Sql("INSERT INTO critmod (no_critmod, no_modele, libelle) VALUES (@p0, @p0, 'Veste noire')", n);
			// The article's price is 50, so the markdown price of 40 below is a reduction.
			Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, pva) VALUES (@p0, @p0, @p0, @p1, 50)", n, _Mag);
			ContexteFrontEnd ctx = new ContexteFrontEnd(new TemplateObjet.ProgressTraitment());
			// The transfer involves store keys _Mag and n, which is why cleanup deletes movement
			// rows for both.
			MetierMvt transfert = MetierMvt.CreateTransfert(ctx, _Mag, n, 0, DateTime.Today, "Planches");
			transfert.AddTaille(ctx, n, n, 2);
			transfert.Sauvegarde(ctx, false);
			// The voucher created for _Mag is the one the sheets are built from.
			object emis = Sql("SELECT no_mvtmagasin FROM mvtmagasin WHERE no_magasin = @p0", _Mag);
			// A promotion valid from yesterday to tomorrow is always current on the day the test
			// runs.
			Sql("INSERT INTO soldeentete (no_soldeentete, libelle, promotion, magasin, date_debut, date_fin) VALUES (@p0, 'Promo', true, true, current_date - 1, current_date + 1)", n);
			Sql("INSERT INTO soldemagasin (no_soldemagasin, no_soldeentete, no_magasin) VALUES (@p0, @p0, @p1)", n, _Mag);
			Sql("INSERT INTO soldeprix (no_soldeprix, no_soldeentete, no_soldemagasin, no_article, pvs) VALUES (@p0, @p0, @p0, @p0, 40)", n);
			try
			{
				// The auto-markdown setting is set before ParamsEtiqEdit reads the user parameters
				// below.
				Parametre.CurrentUser.Params.SetValue("etq_conf_autosolde", true);
				// Assert.Single requires exactly one sheet for the movement.
				ImpressionDirect.PlanchesEtiquettes.PlancheResult planche = Assert.Single(ImpressionDirect.PlanchesEtiquettes.PlancheGenerator.CreatePlanchesForMvt(ctx, MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT, new[] { emis.ToString() }, null, null, new EditionsSpec.Etiquettes.ParamsEtiqEdit(Parametre.CurrentUser.Params)));
				// "P" marks a promotion sheet, and PromoSolde must name the markdown header n.
				Assert.Equal("P", planche.TypeSolde);
				Assert.Equal(new[] { n.ToString() }, planche.PromoSolde);
			}
			finally
			{
				// Cleanup follows reference order: movement details, lines, headers and store
				// rows, then the article, markdown rows, variant, model and label.
				Sql("DELETE FROM mvtdet WHERE no_mvtlig IN (SELECT no_mvtlig FROM mvtlig WHERE no_critmod = @p0)", n);
				Sql("DELETE FROM mvtlig WHERE no_critmod = @p0", n);
				Sql("DELETE FROM mvtent WHERE no_mvtent IN (SELECT no_mvtent FROM mvtmagasin WHERE no_magasin = @p0)", _Mag);
				Sql("DELETE FROM mvtmagasin WHERE no_magasin IN (@p0, @p1)", _Mag, n);
				Sql("DELETE FROM article WHERE no_critmod = @p0", n);
				foreach (string t in new[] { "soldeprix", "soldemagasin", "soldeentete", "critmod", "modele", "etiquette" })
					Sql(string.Format("DELETE FROM {0} WHERE no_{0} = @p0", t), n);
			}
		}
	}
}
