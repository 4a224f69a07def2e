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
		readonly long _Imprimee = Numero(), _AImprimer = Numero() + 1, _Mag = Numero() + 2;

		public ImpressionsTests()
		{
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville) VALUES (@p0, 12, 'Halles', 'Lyon')", _Mag);
			Sql("INSERT INTO prepaimpression (no_prepaimpression, statut, no_magasin, libelle, nbpages, nbetiquettes, datepreparation) VALUES (@p0, 0, @p2, 'Planche vestes', 2, 40, now()), (@p1, 1, @p2, 'Planche pulls', 1, 12, now())", _Imprimee, _AImprimer, _Mag);
		}

		public void Dispose()
		{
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
			BonsEditControl panneau = null;
			bons.OpenIntegratedToolbox("Edition des bons sélectionnés", ancien => (ancien as BonsEditControl) ?? (panneau = new BonsEditControl()),
				ctrl => (ctrl as BonsEditControl)?.Init(MetierMvt.TypeRealMvt.ORDER_SEND, bons, new[] { "0" }, null));
			// Les formats du bon de commande (les anciens, que l'option USE_LG_FOR_CDE garde par défaut)
			Assert.Contains("Bon de commande multi-bons", Tous<Button>(panneau).Select(b => b.Text));
			Tous<Button>(panneau).Single(b => b.Text == "Bon de commande").PerformClick();
			Attendre(() => Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>().Any(), "aperçu du bon");
			Assert.Empty(Messages);
		}

		[Fact]
		public void Un_profil_en_lecture_seule_n_edite_jamais_les_prix_des_bons()
		{
			BonsEditControl panneau = new BonsEditControl();
			panneau.CronTaskMode();
			_Session.Principale.Controls.Add(panneau);
			CronArgsBon args = new CronArgsBon { FormatBon = "LEGACY_CDE_1", Options = ParamMvtEdition.PAUHT | ParamMvtEdition.PVTTC | ParamMvtEdition.LibelleModele };
			TokenKind profil = SGBDM.Replicateur.CurrentUser.ProfilToken;
			SGBDM.Replicateur.CurrentUser.ProfilToken = TokenKind.READER;
			try
			{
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
			bons.OpenIntegratedToolbox("Etiquettes des bons", ancien => panneau = new EtiquettesEditControl(),
				ctrl => ((EtiquettesEditControl)ctrl).Init(MetierMvt.TypeRealMvt.MOUVEMENT, bons, new[] { "0" }));
			AvTextBox.AvRechFile formats = Controle<AvTextBox.AvRechFile>(panneau, "avRechFileTypeEtiToPrint");
			Controle<CheckBox>(panneau, "vCheckBoxRestrictToEtq").Checked = true;
			Attendre(() => formats.Enabled, "formats d'étiquettes des bons");
			Assert.Equal("AND TypeEtiquette = '0'", formats.GetSQLAddCondition());

			// Les réglages par défaut des éditions d'étiquettes, enregistrés dans ceux de l'utilisateur
			Tous<Button>(panneau).Single(b => b.Name == "vButtonRegl").PerformClick();
			EtqPrintOptions reglages = Application.OpenForms.OfType<EtqPrintOptions>().Single();
			Controle<CheckBox>(reglages, "vCheckBoxNCB").Checked = true;
			Controle<Button>(reglages, "vButtonTemplateOK").PerformClick();
			Attendre(() => reglages.IsDisposed || !reglages.Visible, "réglages enregistrés");
			Assert.True(Parametre.CurrentUser.Params.GetBool("etq_conf_nocb"));
			Assert.Equal(PlancheEtiquettesOptions.WithoutCodeBarres, new EditionsSpec.Etiquettes.ParamsEtiqEdit(Parametre.CurrentUser.Params).PlancheOptions & PlancheEtiquettesOptions.WithoutCodeBarres);
		}
	}
}
