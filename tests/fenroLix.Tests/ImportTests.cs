using System;
using System.Linq;
using fenroLix.Common;
using fenroLix.Importateur;
using fenroLix.Utilitaire;
using Xunit;

namespace fenroLix.Tests
{
	/// <summary>
	/// The importers of the import cron, on supplier files made by the tests, called as the cron
	/// calls them (its temporary folder is named after the licence, which tests cannot have).
	/// </summary>
	[Collection("fenroLix")]
	public partial class ImportTests : IDisposable
	{
		readonly Base _B = new Base();

		public void Dispose() { _B.Dispose(); }

		[Fact]
		public void Supplier_categories_are_created_and_their_codes_mapped_and_a_file_is_imported_once()
		{
			long prm = _B.Referencier(TImp.Cat1, i => { i[ChampDImportation.Code_Fournisseur].Colonne = 1; i[ChampDImportation.Code_Polaris].Colonne = 2; });
			string libelle = "Theme " + prm;
			_B.Nettoyer("DELETE FROM categorie1 WHERE libelle LIKE '" + libelle.ToLower() + "%'");
			string f = _B.Fichier("theme.csv", "C01;" + libelle + " A\nC02;" + libelle + " B\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ICategorie1(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			long cat = Convert.ToInt64(_B.Sql("SELECT no_categorie1 FROM categorie1 WHERE libelle = @p0", libelle.ToLower() + " a"));
			Assert.Equal(cat, _B.Sql("SELECT no_categorie1 FROM ref_mapping WHERE no_param_referencier = @p0 AND code_mapping = 'c01' AND typemapping = 1", prm));
			Assert.Equal(2L, _B.Sql("SELECT count(*) FROM ref_mapping WHERE no_param_referencier = @p0", prm));

			new ICategorie1(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);
			Assert.Contains(_B.Journal, l => l.Contains("THEME.CSV") && l.Contains("déjà été traité"));
			Assert.Equal(2L, _B.Sql("SELECT count(*) FROM categorie1 WHERE libelle LIKE @p0", libelle.ToLower() + "%"));
		}
	
		/// <summary>
		/// A sub-family with its size grid (S, M) and the supplier's code for it in the profile's mapping.
		/// </summary>
		long SousFamille(long Referencier, string Code, out long Grille)
		{
			long sf = _B.Poser("sous_famille", Base.No());
			Grille = _B.Poser("grille_taille", Base.No());
			_B.Sql("INSERT INTO grille_taille (no_grille_taille, libelle) VALUES (@p0, 'Lettres')", Grille);
			foreach (string t in new[] { "S", "M" })
				_B.Sql("INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (@p0, @p1, @p2, @p3)", _B.Poser("libtaille", Base.No()), Grille, t.ToLower(), t == "S" ? 0 : 1);
			_B.Sql("INSERT INTO sous_famille (no_sous_famille, libelle, no_grille_taille, no_groupe_taxe, no_etiquette) VALUES (@p0, 'Pulls', @p1, @p2, @p3)", sf, Grille, Base.No(), Base.No());
			_B.Sql("INSERT INTO ref_mapping (no_ref_mapping, typemapping, code_mapping, no_param_referencier, no_sous_famille) VALUES (@p0, @p1, @p2, @p3, @p4)", Base.No(), (int)ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Sous_Famille, Code, Referencier, sf);
			return sf;
		}

		/// <summary>
		/// Removal of the models of the condition, with their colours, articles and barcodes.
		/// </summary>
		static string Modeles(string Condition)
		{
			string crit = "(SELECT no_critmod FROM critmod WHERE no_modele IN (SELECT no_modele FROM modele WHERE " + Condition + "))";
			return "DELETE FROM article WHERE no_critmod IN " + crit + "; DELETE FROM code WHERE no_code IN (SELECT no_code FROM critcode WHERE no_critmod IN " + crit + ");"
				+ " DELETE FROM critcode WHERE no_critmod IN " + crit + "; DELETE FROM dispotaille WHERE no_critmod IN " + crit + "; DELETE FROM critmod WHERE no_critmod IN " + crit + "; DELETE FROM modele WHERE " + Condition;
		}
		/// <summary>
		/// A barcode of 13 digits for the test (the profile's number and an index).
		/// </summary>
		static string Ean(long No, int Index)
		{
			string s = "2" + ((No >> 14) % 10000000000L).ToString("0000000000") + Index.ToString("0");
			return s + RepGestionBase.Replication.AutoCodeBarres.CleEAN(s);
		}

		/// <summary>
		/// A catalogue file of a model in two sizes (ean1, ean2) for the store, imported with the profile prm.
		/// </summary>
		string Catalogue(long Magasin, out long prm, out long sf, out string ean1, out string ean2, out string f)
		{
			prm = _B.Referencier(TImp.Modele, i =>
			{
				int c = 1;
				foreach (ChampDImportation ch in new[] { ChampDImportation.Code_modele, ChampDImportation.LibModele, ChampDImportation.Groupe3, ChampDImportation.Gencod, ChampDImportation.Taille, ChampDImportation.PA, ChampDImportation.PV })
					i[ch].Colonne = c++;
			});
			sf = SousFamille(prm, "rfs1", out long grille);
			long coll = Collection();
			string code = "m" + prm;
			ean1 = Ean(prm, 1); ean2 = Ean(prm, 2);
			_B.Nettoyer(Modeles("code_modele = '" + code + "'"));
			f = _B.Fichier("pricat.csv", code + ";Pull col V;rfs1;" + ean1 + ";S;20,00;49,90\n" + code + ";Pull col V;rfs1;" + ean2 + ";M;20,00;49,90\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IModele(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, Base.No(), 0, new System.Collections.Generic.List<long> { Magasin }, false, 0).Importer(f, _B.Ctx);
			return code;
		}

		[Fact]
		public void A_catalogue_file_creates_the_models_colours_sizes_barcodes_and_prices()
		{
			long mag = Base.No();
			string code = Catalogue(mag, out long prm, out long sf, out string ean1, out string ean2, out string f);

			Assert.True(_B.Sql("SELECT no_modele FROM modele WHERE code_modele = @p0", code) != null, string.Join("\n", _B.Journal));
			Assert.Equal(sf, _B.Sql("SELECT no_sous_famille FROM modele WHERE code_modele = @p0", code));
			Assert.Equal(2L, _B.Sql("SELECT count(*) FROM article AS a JOIN critmod AS c USING (no_critmod) JOIN modele AS m USING (no_modele) WHERE m.code_modele = @p0", code));
			Assert.Equal(2L, _B.Sql("SELECT count(*) FROM article AS a JOIN critmod AS c USING (no_critmod) JOIN modele AS m USING (no_modele) WHERE m.code_modele = @p0 AND a.no_magasin = @p1", code, mag));
			Assert.Equal(49.9m, _B.Sql("SELECT a.pv FROM article AS a JOIN libtaille AS t USING (no_libtaille) JOIN critmod AS c USING (no_critmod) JOIN modele AS m USING (no_modele) WHERE m.code_modele = @p0 AND t.libelle = 'm'", code));
			Assert.Equal(ean2, _B.Sql("SELECT co.code FROM code AS co JOIN critcode AS cc USING (no_code) JOIN libtaille AS t USING (no_libtaille) JOIN critmod AS c ON (c.no_critmod = cc.no_critmod) JOIN modele AS m USING (no_modele) WHERE m.code_modele = @p0 AND t.libelle = 'm'", code));
			// The import is written in the cron host's NF525 trail, signed with the system's key
			string piste = null;
			_B.Ctx.Logs.NF525.Extraction(s => piste = new System.IO.StreamReader(s).ReadToEnd(), false);
			logger.LigneAuditNF525 ligne = new logger.LigneAuditNF525(piste.Split('\n').Last(l => l.Contains(f)).TrimEnd('\r'));
			Assert.Equal(logger.OperationAuditNF525._140_ImportationDonnees, ligne.Operation);
			Assert.True(ligne.VerifierSignature());
		}
	
		static void Colonnes(InfoImportation Info, params ChampDImportation[] Champs)
		{
			for (int c = 0; c < Champs.Length; c++)
				Info[Champs[c]].Colonne = c + 1;
		}

		[Fact]
		public void An_order_file_writes_the_supplier_order_and_reports_an_unknown_barcode()
		{
			long mag = Base.No(), marque = Base.No(), four = Base.No(), coll = _B.Poser("collection", Base.No());
			_B.Sql("INSERT INTO collection (no_collection, libelle) VALUES (@p0, 'Hiver')", coll);
			long prm = _B.Referencier(TImp.Commande, i => Colonnes(i, ChampDImportation.EnteteCde, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA), four);
			string ean = Ean(prm, 3), tag = "cde" + prm;
			_B.Article(mag, marque, four, ean, 0, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM detcde WHERE no_ligcde IN (SELECT no_ligcde FROM ligcde WHERE no_critmod = " + crit + "); DELETE FROM ligcde WHERE no_critmod = " + crit + "; DELETE FROM entcde WHERE tag = '" + tag + "'");
			string f = _B.Fichier("cde.csv", tag + ";" + ean + ";5;31,50\n" + tag + ";" + Ean(prm, 4) + ";2;10\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ICommande(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, marque, mag, DateTime.Today, 1, DateTime.Today, DalvaFen.TypeCde.BonCom, false, 0).Importer(f, _B.Ctx);

			Assert.Contains(_B.Journal, l => l.Contains("(" + Ean(prm, 4) + ") n'existe pas dans la base"));
			Assert.Equal(four, _B.Sql("SELECT no_fournisseur FROM entcde WHERE tag = @p0 AND no_magasin = @p1", tag, mag));
			Assert.Equal(5, _B.Sql("SELECT d.qt_cde FROM detcde AS d JOIN ligcde AS l USING (no_ligcde) JOIN article AS a ON (a.no_article = d.no_article) WHERE l.no_critmod = @p0 AND a.no_libtaille = @p1", crit, tai));
			Assert.Equal(31.5m, _B.Sql("SELECT d.pcf FROM detcde AS d JOIN ligcde AS l USING (no_ligcde) WHERE l.no_critmod = @p0", crit));
		}
	
		[Fact]
		public void An_order_file_with_a_collection_column_writes_the_order_in_the_collection_of_its_lines()
		{
			long mag = Base.No(), marque = Base.No(), four = Base.No(), coll = Collection(), hiver = Collection();
			long prm = _B.Referencier(TImp.Commande, i => Colonnes(i, ChampDImportation.EnteteCde, ChampDImportation.Collection, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA), four);
			// The supplier's collection code in the profile's mapping
			_B.Sql("INSERT INTO ref_mapping (no_ref_mapping, typemapping, code_mapping, no_param_referencier, no_collection) VALUES (@p0, @p1, 'h26', @p2, @p3)", Base.No(), (int)ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Collection, prm, hiver);
			string ean = Ean(prm, 3), tag = "cde" + prm;
			_B.Article(mag, marque, four, ean, 0, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM detcde WHERE no_ligcde IN (SELECT no_ligcde FROM ligcde WHERE no_critmod = " + crit + "); DELETE FROM ligcde WHERE no_critmod = " + crit + "; DELETE FROM entcde WHERE tag = '" + tag + "'");
			string f = _B.Fichier("cde.csv", tag + ";H26;" + ean + ";5;31,50\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ICommande(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, marque, mag, DateTime.Today, 1, DateTime.Today, DalvaFen.TypeCde.BonCom, false, 0).Importer(f, _B.Ctx);

			Assert.True(hiver.Equals(_B.Sql("SELECT no_collection FROM entcde WHERE tag = @p0 AND no_magasin = @p1", tag, mag)), string.Join("\n", _B.Journal));
		}

		/// <summary>
		/// A store's article of the supplier, found by its barcode as the receipts and orders find it.
		/// </summary>
		long ArticleFournisseur(long Fournisseur, string Ean, out long Magasin, out long Critmod, out long Taille)
		{
			Magasin = Base.No();
			_B.Article(Magasin, Base.No(), Fournisseur, Ean, 2, out Critmod, out Taille);
			return Convert.ToInt64(_B.Sql("SELECT no_article FROM article WHERE no_critmod = @p0", Critmod));
		}

		long Collection()
		{
			long coll = _B.Poser("collection", Base.No());
			_B.Sql("INSERT INTO collection (no_collection, libelle) VALUES (@p0, 'Hiver')", coll);
			return coll;
		}

		[Fact]
		public void A_delivery_note_file_writes_a_closed_receipt_that_adds_to_the_stock()
		{
			long four = Base.No(), coll = Collection();
			long prm = _B.Referencier(TImp.Reception, i => Colonnes(i, ChampDImportation.EnteteMvt, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA), four);
			string ean = Ean(prm, 5), tag = "bl" + prm;
			long art = ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM detmvt WHERE no_article = " + art + "; DELETE FROM ligmvt WHERE no_critmod = " + crit + "; DELETE FROM entmvt WHERE tag = '" + tag + "'");
			string f = _B.Fichier("bl.csv", tag + ";" + ean + ";4;30\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IReception(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, Base.No(), mag, DateTime.Today, 1, 0, false, 0).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT maj FROM entmvt WHERE tag = @p0", tag) != null, string.Join("\n", _B.Journal));
			Assert.Equal(2, _B.Sql("SELECT maj FROM entmvt WHERE tag = @p0", tag));
			Assert.Equal(4, _B.Sql("SELECT qt_liv FROM detmvt WHERE no_article = @p0", art));
			Assert.Equal(6, _B.Sql("SELECT stock FROM article WHERE no_article = @p0", art));
		}

		[Fact]
		public void A_delivery_note_file_of_the_barcodes_of_a_catalogue_model_writes_the_receipt()
		{
			long mag = Base.No(), four = Base.No();
			string code = Catalogue(mag, out long _, out long _, out string ean1, out string ean2, out string _);
			long prm = _B.Referencier(TImp.Reception, i => Colonnes(i, ChampDImportation.EnteteMvt, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA), four);
			string tag = "bl" + prm, art = "SELECT a.no_article FROM article AS a JOIN critmod AS c USING (no_critmod) JOIN modele AS m USING (no_modele) WHERE m.code_modele = '" + code + "'";
			_B.Nettoyer("DELETE FROM detmvt WHERE no_article IN (" + art + "); DELETE FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM entmvt WHERE tag = '" + tag + "'); DELETE FROM entmvt WHERE tag = '" + tag + "'");
			string f = _B.Fichier("bl.csv", tag + ";" + ean1 + ";4;20\n" + tag + ";" + ean2 + ";3;20\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IReception(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Collection(), Base.No(), mag, DateTime.Today, 1, 0, false, 0).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT maj FROM entmvt WHERE tag = @p0", tag) != null, string.Join("\n", _B.Journal));
			Assert.Equal(7L, _B.Sql("SELECT sum(qt_liv) FROM detmvt WHERE no_article IN (" + art + ")"));
		}

		[Fact]
		public void A_receipt_against_an_order_is_linked_to_the_order_of_its_tag_and_reported()
		{
			long four = Base.No(), coll = Collection();
			long prm = _B.Referencier(TImp.RecCde, i => Colonnes(i, ChampDImportation.EnteteCde, ChampDImportation.EnteteMvt, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA), four);
			string ean = Ean(prm, 6), tagCde = "cde" + prm, tagMvt = "rec" + prm;
			long art = ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			long cde = _B.Poser("entcde", Base.No());
			_B.Sql("INSERT INTO entcde (no_entcde, no_magasin, no_fournisseur, tag, maj) VALUES (@p0, @p1, @p2, @p3, 2)", cde, mag, four, tagCde);
			_B.Nettoyer("DELETE FROM detmvt WHERE no_article = " + art + "; DELETE FROM ligmvt WHERE no_critmod = " + crit + "; DELETE FROM entmvt WHERE tag = '" + tagMvt + "'");
			string f = _B.Fichier("rec.csv", tagCde + ";" + tagMvt + ";" + ean + ";3;30\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IRecCde(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, Base.No(), mag, DateTime.Today, 1, 0, false, 0).Importer(f, _B.Ctx);

			Assert.True(Equals(cde, _B.Sql("SELECT no_entcde FROM entmvt WHERE tag = @p0", tagMvt)), string.Join("\n", _B.Journal));
			Assert.Equal(3, _B.Sql("SELECT qt_liv FROM detmvt WHERE no_article = @p0", art));
			Assert.Equal(5, _B.Sql("SELECT stock FROM article WHERE no_article = @p0", art));
			Assert.Contains(_B.Journal, l => l.Contains("Création ou modification du bon de réception sur commande"));
		}

		[Fact]
		public void An_availability_file_sets_the_supplier_availability_of_each_size()
		{
			long four = Base.No();
			long prm = _B.Referencier(TImp.Disponibilite, i => Colonnes(i, ChampDImportation.Gencod, ChampDImportation.TypeDispo, ChampDImportation.StockFounisseur), four);
			string ean = Ean(prm, 7);
			ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM dispotaille WHERE no_critmod = " + crit);
			string f = _B.Fichier("dispo.csv", ean + ";2;40\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IDispo(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Base.No()).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT stockfourn FROM dispotaille WHERE no_critmod = @p0 AND no_libtaille = @p1", crit, tai) != null, string.Join("\n", _B.Journal));
			Assert.Equal(40, _B.Sql("SELECT stockfourn FROM dispotaille WHERE no_critmod = @p0", crit));
			Assert.Equal(2, _B.Sql("SELECT dispo FROM dispotaille WHERE no_critmod = @p0", crit));
		}

		[Fact]
		public void A_size_grid_file_creates_the_grid_with_its_sizes_in_order()
		{
			long prm = _B.Referencier(TImp.GrilleTaille, i => Colonnes(i, ChampDImportation.NomGrille, ChampDImportation.Taille, ChampDImportation.OrdreTaille));
			string nom = "grille" + prm;
			_B.Nettoyer("DELETE FROM libtaille WHERE no_grille_taille IN (SELECT no_grille_taille FROM grille_taille WHERE libelle = '" + nom + "'); DELETE FROM grille_taille WHERE libelle = '" + nom + "'");
			string f = _B.Fichier("grilles.csv", nom + ";38;1\n" + nom + ";40;2\n" + nom + ";36;0\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ITailleGrille(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT no_grille_taille FROM grille_taille WHERE libelle = @p0", nom) != null, string.Join("\n", _B.Journal));
			Assert.Equal("36,38,40", _B.Sql("SELECT string_agg(t.libelle, ',' ORDER BY t.ordre) FROM libtaille AS t JOIN grille_taille AS g USING (no_grille_taille) WHERE g.libelle = @p0", nom));
		}

		[Fact]
		public void A_markdown_file_makes_a_plan_with_its_store_and_the_marked_down_prices()
		{
			long four = Base.No();
			long prm = _B.Referencier(TImp.Solde, i => Colonnes(i, ChampDImportation.Gencod, ChampDImportation.PVS), four);
			string ean = Ean(prm, 8), code = "s" + prm;
			long art = ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM soldeprix WHERE no_article = " + art + "; DELETE FROM soldemagasin WHERE no_magasin = " + mag + "; DELETE FROM soldeentete WHERE code = '" + code + "'");
			string f = _B.Fichier("soldes.csv", ean + ";39,90\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ISolde(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Base.No(), new System.Collections.Generic.List<long> { mag }, new DateTime(2030, 1, 8), new DateTime(2030, 2, 5), false, 0, false, true, false, code).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT no_soldeentete FROM soldeentete WHERE code = @p0", code) != null, string.Join("\n", _B.Journal));
			Assert.Equal(true, _B.Sql("SELECT actif FROM soldemagasin AS m JOIN soldeentete AS e USING (no_soldeentete) WHERE e.code = @p0 AND m.no_magasin = @p1", code, mag));
			Assert.Equal(39.9m, _B.Sql("SELECT pvs FROM soldeprix WHERE no_article = @p0", art));
		}

		[Fact]
		public void A_markdown_file_giving_each_line_its_dates_makes_a_plan_for_each_period()
		{
			long four = Base.No();
			long prm = _B.Referencier(TImp.Solde, i => Colonnes(i, ChampDImportation.Gencod, ChampDImportation.PVS, ChampDImportation.DateDebutSolde, ChampDImportation.DateFinSolde), four);
			string ean1 = Ean(prm, 8), ean2 = Ean(prm, 9), code = "s" + prm;
			long art1 = ArticleFournisseur(four, ean1, out long mag, out long crit1, out long tai1);
			_B.Article(mag, Base.No(), four, ean2, 2, out long crit2, out long tai2);
			long art2 = Convert.ToInt64(_B.Sql("SELECT no_article FROM article WHERE no_critmod = @p0", crit2));
			_B.Nettoyer("DELETE FROM soldeprix WHERE no_article IN (" + art1 + ", " + art2 + "); DELETE FROM soldemagasin WHERE no_magasin = " + mag + "; DELETE FROM soldeentete WHERE code = '" + code + "'");
			string f = _B.Fichier("soldes.csv", ean1 + ";39,90;2030-01-08;2030-02-05\n" + ean2 + ";29,90;2030-06-24;2030-07-21\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ISolde(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Base.No(), new System.Collections.Generic.List<long> { mag }, new DateTime(2030, 1, 8), new DateTime(2030, 2, 5), false, 0, false, true, false, code).Importer(f, _B.Ctx);

			string debut = "SELECT e.date_debut FROM soldeprix AS p JOIN soldeentete AS e USING (no_soldeentete) WHERE p.no_article = @p0";
			Assert.True(new DateTime(2030, 1, 8).Equals(_B.Sql(debut, art1)), string.Join("\n", _B.Journal));
			Assert.Equal(new DateTime(2030, 6, 24), _B.Sql(debut, art2));
		}

		[Fact]
		public void A_sub_family_file_creates_the_department_family_and_sub_family_and_maps_the_supplier_code()
		{
			long prm = _B.Referencier(TImp.RFS, i => Colonnes(i, ChampDImportation.Code_Fournisseur, ChampDImportation.Code_Rayon, ChampDImportation.LibelleRayon, ChampDImportation.Code_Famille, ChampDImportation.LibelleFamille, ChampDImportation.Code_Sous_Famille, ChampDImportation.LibelleSousFamille, ChampDImportation.Code_Polaris));
			string lib = "Chemises " + prm;
			// The import defaults of the plug-in's settings (grid, label, season of new sub-families)
			foreach (string p in new[] { "ParamsGTSousFamille", "ParamsEtipSousFamille", "ParamsSaisonSousFamille" })
				_B.Params.SetValue(p, Base.No().ToString());
			_B.Params.SetValue("ParamTaxeDefault", Base.No().ToString());
			_B.Nettoyer("DELETE FROM classification WHERE libelle IN ('rayon " + prm + "', 'famille " + prm + "', '" + lib.ToLower() + "')");
			string f = _B.Fichier("rfs.csv", "F" + prm + ";9;Rayon " + prm + ";8;Famille " + prm + ";77;" + lib + ";98\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ISous_Famille(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			object sf = _B.Sql("SELECT no_classification FROM classification WHERE libelle = @p0", lib.ToLower());
			Assert.True(sf != null, string.Join("\n", _B.Journal));
			Assert.Equal("rayon " + prm, _B.Sql("SELECT r.libelle FROM classification AS s JOIN classification AS f ON (f.no_classification = s.no_parent) JOIN classification AS r ON (r.no_classification = f.no_parent) WHERE s.no_classification = @p0", sf));
			Assert.Equal(sf, _B.Sql("SELECT no_rfs FROM ref_mapping WHERE no_param_referencier = @p0", prm));
		}
	
		[Fact]
		public void A_price_change_file_writes_a_closed_price_note_with_the_new_prices()
		{
			long four = Base.No(), coll = Collection();
			long prm = _B.Referencier(TImp.ChangementPrix, i => Colonnes(i, ChampDImportation.Gencod, ChampDImportation.PA, ChampDImportation.PV), four);
			string ean = Ean(prm, 9);
			long art = ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			// The store, whose currency the prices are in
			_B.Sql("INSERT INTO magasin (no_magasin, nom, no_monnaies) VALUES (@p0, 'Magasin', @p1)", _B.Poser("magasin", mag), Base.No());
			_B.Nettoyer("DELETE FROM detmvt WHERE no_article = " + art + "; DELETE FROM entmvt WHERE no_entmvt IN (SELECT no_entmvt FROM ligmvt WHERE no_critmod = " + crit + "); DELETE FROM ligmvt WHERE no_critmod = " + crit);
			string f = _B.Fichier("prix.csv", ean + ";32;84,50\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IPrix(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, Base.No(), new System.Collections.Generic.List<long> { mag }, DateTime.Today, false, 0).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT pv FROM detmvt WHERE no_article = @p0", art) != null, string.Join("\n", _B.Journal));
			Assert.Equal(84.5m, _B.Sql("SELECT pv FROM detmvt WHERE no_article = @p0", art));
			Assert.Equal(32m, _B.Sql("SELECT pcf FROM detmvt WHERE no_article = @p0", art));
			Assert.Equal((int)DalvaFen.TypeMvt.Neutre, _B.Sql("SELECT e.flag_type FROM entmvt AS e JOIN ligmvt AS l USING (no_entmvt) WHERE l.no_critmod = @p0", crit));
		}

		[Fact]
		public void A_price_change_file_for_a_store_without_the_articles_yet_keeps_every_size()
		{
			long four = Base.No(), coll = Collection(), mag2 = Base.No();
			long prm = _B.Referencier(TImp.ChangementPrix, i => Colonnes(i, ChampDImportation.Gencod, ChampDImportation.PA, ChampDImportation.PV), four);
			string ean = Ean(prm, 7), ean2 = Ean(prm, 8);
			ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			// The model's second size, with its barcode
			long tai2 = _B.Poser("libtaille", Base.No()), code2 = _B.Poser("code", Base.No());
			_B.Sql("INSERT INTO libtaille (no_libtaille, libelle) VALUES (@p0, 'L')", tai2);
			_B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, @p1, 0)", code2, ean2);
			_B.Sql("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (@p0, @p0, @p1, @p2)", _B.Poser("critcode", code2), crit, tai2);
			// A second store, which has no article of the model yet
			_B.Sql("INSERT INTO magasin (no_magasin, nom, no_monnaies) VALUES (@p0, 'Magasin 2', @p1)", _B.Poser("magasin", mag2), Base.No());
			_B.Nettoyer("DELETE FROM detmvt WHERE no_ligmvt IN (SELECT no_ligmvt FROM ligmvt WHERE no_critmod = " + crit + "); DELETE FROM entmvt WHERE no_entmvt IN (SELECT no_entmvt FROM ligmvt WHERE no_critmod = " + crit + "); DELETE FROM ligmvt WHERE no_critmod = " + crit + "; DELETE FROM article WHERE no_critmod = " + crit + " AND no_magasin = " + mag2);
			string f = _B.Fichier("prix2.csv", ean + ";32;84,50\n" + ean2 + ";32;84,50\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IPrix(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, Base.No(), new System.Collections.Generic.List<long> { mag2 }, DateTime.Today, false, 0).Importer(f, _B.Ctx);

			Assert.True(2L.Equals(_B.Sql("SELECT count(*) FROM detmvt AS d JOIN ligmvt AS l USING (no_ligmvt) JOIN entmvt AS e USING (no_entmvt) WHERE l.no_critmod = @p0 AND e.no_magasin = @p1", crit, mag2)), string.Join("\n", _B.Journal));
		}

		[Fact]
		public void A_model_code_change_file_renames_the_model_from_its_date()
		{
			long prm = _B.Referencier(TImp.ChangementDeModele, i => Colonnes(i, ChampDImportation.OldCode_modele, ChampDImportation.Code_modele));
			long mod = _B.Poser("modele", Base.No());
			_B.Sql("INSERT INTO modele (no_modele, code_modele, libelle, quarantaine) VALUES (@p0, @p1, 'Jupe', 0)", mod, "ancien" + prm);
			string f = _B.Fichier("chgt.csv", "ancien" + prm + ";nouveau" + prm + "\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IChangementDeModele(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			Assert.Equal("nouveau" + prm, _B.Sql("SELECT code_modele FROM modele WHERE no_modele = @p0", mod));
		}

		[Fact]
		public void A_parcel_grid_file_creates_the_grid_and_its_parcel_sizes()
		{
			long prm = _B.Referencier(TImp.Colis, i => Colonnes(i, ChampDImportation.NomGrille, ChampDImportation.Code_Fournisseur, ChampDImportation.PieceColis, ChampDImportation.Taille, ChampDImportation.OrdreTaille));
			string nom = "colis" + prm;
			_B.Nettoyer("DELETE FROM colistaille WHERE no_colisgrille IN (SELECT no_colisgrille FROM colisgrille WHERE libelle = '" + nom + "'); DELETE FROM colisgrille WHERE libelle = '" + nom + "'");
			string f = _B.Fichier("colis.csv", nom + ";P6;6;S;1\n" + nom + ";P6;4;M;2\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IColis(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT no_colisgrille FROM colisgrille WHERE libelle = @p0", nom) != null, string.Join("\n", _B.Journal));
			Assert.Equal(10L, _B.Sql("SELECT sum(t.piece) FROM colistaille AS t JOIN colisgrille AS g USING (no_colisgrille) WHERE g.libelle = @p0", nom));
		}

		[Fact]
		public void A_web_description_file_writes_the_texts_of_the_model_and_colour_for_the_site()
		{
			long four = Base.No(), site = _B.Poser("si_site", Base.No());
			_B.Sql("INSERT INTO si_site (no_si_site, libelle) VALUES (@p0, @p1)", site, "boutique" + site);
			long prm = _B.Referencier(TImp.DescriptionInternet, i => Colonnes(i, ChampDImportation.Gencod, ChampDImportation.SiteInternet, ChampDImportation.InternetTitreModele, ChampDImportation.InternetDescriptionCritere), four);
			string ean = Ean(prm, 10);
			ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM si_modele WHERE no_si_site = " + site + "; DELETE FROM si_critmod WHERE no_si_site = " + site);
			string f = _B.Fichier("web.csv", ean + ";Boutique" + site + ";Veste d'hiver;Noir profond\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IDescription(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Base.No(), site).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT libelle FROM si_modele WHERE no_si_site = @p0", site) != null, string.Join("\n", _B.Journal));
			Assert.Equal("veste d'hiver", _B.Sql("SELECT libelle FROM si_modele WHERE no_si_site = @p0", site));
			Assert.Equal("noir profond", _B.Sql("SELECT description FROM si_critmod WHERE no_si_site = @p0 AND no_critmod = @p1", site, crit));
		}

		[Fact]
		public void A_size_code_file_maps_the_supplier_sizes_per_grid()
		{
			long prm = _B.Referencier(TImp.Taille, i => Colonnes(i, ChampDImportation.Code_Fournisseur, ChampDImportation.Code_Polaris, ChampDImportation.Code_Grille));
			_B.Nettoyer("DELETE FROM ref_taille WHERE no_param_referencier = " + prm);
			string f = _B.Fichier("tailles.csv", "1;XS;EU\n2;.;EU\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ITaille(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT libtaille FROM ref_taille WHERE no_param_referencier = @p0 AND code_taille = 'eu-1'", prm) != null, string.Join("\n", _B.Journal));
			Assert.Equal("xs", _B.Sql("SELECT libtaille FROM ref_taille WHERE no_param_referencier = @p0 AND code_taille = 'eu-1'", prm));
			Assert.Equal("tu", _B.Sql("SELECT libtaille FROM ref_taille WHERE no_param_referencier = @p0 AND code_taille = 'eu-2'", prm));
		}
	
		[Fact]
		public void The_inventory_import_is_an_option_of_the_licence_and_refused_without_it()
		{
			long prm = _B.Referencier(TImp.Inventaire, i => Colonnes(i, ChampDImportation.Magasin, ChampDImportation.Ean, ChampDImportation.Qte));
			IEReplicateur iei = _B.Extracteur(prm);
			// The logged-in user's licence (none can be made) must hold the "inventaire" option
			Assert.ThrowsAny<Exception>(() => new IInventaireBarres(iei, _B.Ctx.UserParams, iei.OptionImp, prm));
		}

		[Fact]
		public void A_gift_voucher_file_creates_the_vouchers_not_yet_known()
		{
			long prm = _B.Referencier(TImp.ChequeCad, i => Colonnes(i, ChampDImportation.Ean, ChampDImportation.MontantBon));
			_B.Params.SetValue("MonnaieDefaut", Base.No().ToString());
			string ean = Ean(prm, 11);
			_B.Nettoyer("DELETE FROM bon WHERE no_code IN (SELECT no_code FROM code WHERE code = '" + ean + "'); DELETE FROM code WHERE code = '" + ean + "'");
			string f = _B.Fichier("cheques.csv", ean + ";25\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IChequeCad(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT b.montant FROM bon AS b JOIN code AS c USING (no_code) WHERE c.code = @p0", ean) != null, string.Join("\n", _B.Journal));
			Assert.Equal(25m, _B.Sql("SELECT b.montant FROM bon AS b JOIN code AS c USING (no_code) WHERE c.code = @p0", ean));
		}

		[Fact]
		public void A_transfer_file_writes_the_transfer_between_the_two_stores()
		{
			long four = Base.No(), coll = Collection();
			long prm = _B.Referencier(TImp.Transfert, i => Colonnes(i, ChampDImportation.EnteteTra, ChampDImportation.Gencod, ChampDImportation.Qte), four);
			string ean = Ean(prm, 12), tag = "tr" + prm;
			long art = ArticleFournisseur(four, ean, out long magE, out long crit, out long tai);
			long magR = Base.No();
			_B.Nettoyer("DELETE FROM mvtdet WHERE no_mvtlig IN (SELECT no_mvtlig FROM mvtlig WHERE no_critmod = " + crit + "); DELETE FROM mvtlig WHERE no_critmod = " + crit + "; DELETE FROM mvtmagasin WHERE no_magasin IN (" + magE + ", " + magR + ")"
				+ "; DELETE FROM article WHERE no_critmod = " + crit + " AND no_magasin = " + magR);
			string f = _B.Fichier("tra.csv", tag + ";" + ean + ";2\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ITransfert(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, Base.No(), magE, magR, DateTime.Today, 1, ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.NoOptions).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT count(*) FROM mvtlig WHERE no_critmod = @p0", crit) is long n && n > 0, string.Join("\n", _B.Journal));
			Assert.Equal(2L, _B.Sql("SELECT sum(d.qt_mvt) FROM mvtdet AS d JOIN mvtlig AS l USING (no_mvtlig) JOIN mvtmagasin AS m USING (no_mvtmagasin) WHERE l.no_critmod = @p0 AND m.no_magasin = @p1", crit, magR));
		}

		[Fact]
		public void A_transfer_file_with_a_sending_and_a_receiving_store_column_moves_the_stock_between_those_stores()
		{
			long four = Base.No(), coll = Collection();
			long prm = _B.Referencier(TImp.Transfert, i => Colonnes(i, ChampDImportation.EnteteTra, ChampDImportation.MagasinE, ChampDImportation.MagasinR, ChampDImportation.Gencod, ChampDImportation.Qte), four);
			string ean = Ean(prm, 13), tag = "tr" + prm;
			ArticleFournisseur(four, ean, out long magE, out long crit, out long tai);
			long magR = Base.No();
			// The supplier's store codes in the profile's mapping
			foreach (long m in new[] { magE, magR })
				_B.Sql("INSERT INTO ref_mapping (no_ref_mapping, typemapping, code_mapping, no_param_referencier, no_magasin) VALUES (@p0, @p1, @p2, @p3, @p4)", Base.No(), (int)ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.magasin, "mag" + m, prm, m);
			_B.Nettoyer("DELETE FROM mvtdet WHERE no_mvtlig IN (SELECT no_mvtlig FROM mvtlig WHERE no_critmod = " + crit + "); DELETE FROM mvtlig WHERE no_critmod = " + crit + "; DELETE FROM mvtmagasin WHERE no_magasin IN (" + magE + ", " + magR + ")"
				+ "; DELETE FROM article WHERE no_critmod = " + crit + " AND no_magasin = " + magR);
			string f = _B.Fichier("tra.csv", tag + ";MAG" + magE + ";MAG" + magR + ";" + ean + ";2\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ITransfert(iei, _B.Ctx.UserParams, iei.OptionImp, prm, coll, Base.No(), Base.No(), Base.No(), DateTime.Today, 1, ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.NoOptions).Importer(f, _B.Ctx);

			Assert.True(2L.Equals(_B.Sql("SELECT sum(d.qt_mvt) FROM mvtdet AS d JOIN mvtlig AS l USING (no_mvtlig) JOIN mvtmagasin AS m USING (no_mvtmagasin) WHERE l.no_critmod = @p0 AND m.no_magasin = @p1", crit, magR)), string.Join("\n", _B.Journal));
		}

		[Fact]
		public void A_settings_file_replaces_the_import_settings_of_the_profile()
		{
			long prm = _B.Referencier(TImp.Referencier, i => { });
			OptionImp nouvelles = new OptionImp();
			nouvelles[TImp.Marque][ChampDImportation.Code_Fournisseur].Colonne = 7;
			string f = _B.Fichier("options.xml", nouvelles.ToXml());
			IEReplicateur iei = _B.Extracteur(prm);
			IReferencier rfc = new IReferencier(iei, _B.Ctx.UserParams, iei.OptionImp, prm);
			rfc.Importer(f, _B.Ctx);

			OptionImp lues = TemplateObjet.SerializableXml<OptionImp>.LoadFromXML((string)_B.Sql("SELECT donneexml FROM param_referencier WHERE no_param_referencier = @p0", prm));
			Assert.Equal(7, lues[TImp.Marque][ChampDImportation.Code_Fournisseur].Colonne);
		}
	
		[Fact]
		public void A_customer_file_updates_the_member_found_by_its_mail_and_rejects_one_without_its_store()
		{
			long prm = _B.Referencier(TImp.Client, i => Colonnes(i, ChampDImportation.NomClient, ChampDImportation.PrenomClient, ChampDImportation.email, ChampDImportation.Ville));
			long pays = _B.Poser("pays", Base.No());
			_B.Sql("INSERT INTO pays (no_pays, pays) VALUES (@p0, 'France')", pays);
			_B.Params.SetValue("PaysDefaut", pays.ToString());
			_B.Params.SetValue("SexeDefaut", TemplateObjet.Sexe.Inconnu);
			_B.Params.SetValue("ParamsCarteDefaut", Base.No().ToString());
			string mail = "marie" + prm + "@exemple.test";
			long fam = _B.Poser("familleclient", Base.No()), mem = _B.Poser("membre", Base.No());
			_B.Sql("INSERT INTO familleclient (no_familleclient) VALUES (@p0)", fam);
			_B.Sql("INSERT INTO membre (no_membre, no_familleclient, nom, prenom, mail, chef) VALUES (@p0, @p1, 'martin', 'marie', @p2, true)", mem, fam, mail);
			_B.Nettoyer("DELETE FROM adresses WHERE no_membre = " + mem);
			IEReplicateur iei = _B.Extracteur(prm);
			// A household without its store: the customer is rejected with its line and the reason
			new IClient(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Base.No()).Importer(_B.Fichier("clients.csv", "Martin;Marie-Anne;" + mail + ";Lyon\n"), _B.Ctx);
			Assert.Contains(_B.Journal, l => l.StartsWith("Impossible d'importer") && l.Contains(mail));
			Assert.Contains("Le magasin n'est pas défini", _B.Journal);
			Assert.Equal("marie", _B.Sql("SELECT prenom FROM membre WHERE no_membre = @p0", mem));

			_B.Sql("UPDATE familleclient SET no_magasin = @p0 WHERE no_familleclient = @p1", Base.No(), fam);
			new IClient(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Base.No()).Importer(_B.Fichier("clients2.csv", "Martin;Marie-Anne;" + mail + ";Villeurbanne\n"), _B.Ctx);
			Assert.True("marie-anne".Equals(_B.Sql("SELECT prenom FROM membre WHERE no_membre = @p0", mem)), string.Join("\n", _B.Journal));
			Assert.Equal(1L, _B.Sql("SELECT count(*) FROM membre WHERE mail = @p0", mail));
		}
	}
}
