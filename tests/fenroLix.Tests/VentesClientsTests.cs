/*
 * These ImportTests build their fixtures row by row through _B.Poser, _B.Sql and _B.Nettoyer, then
 * write the input file with _B.Fichier. They run the sales importer (IVente) or the customers
 * importer (IClient) with an IEReplicateur built on the import profile, inside a task context from
 * Tache. Afterwards they query what the import wrote. Each id from Base.No is registered with a
 * DELETE, and Base runs those deletes in reverse order at dispose. The import's log lines,
 * gathered in _B.Journal, are passed as the message of the first check of each test, so a failure
 * shows them.
 */
using System;
using fenroLix.Common;
using fenroLix.Importateur;
using fenroLix.Utilitaire;
using Xunit;

namespace fenroLix.Tests
{
	/// <summary>
	/// The sales import (tickets with their times) and the customers import of a new customer, as the
	/// import cron builds them.
	/// </summary>
	public partial class ImportTests
	{
		/// <summary>A store with its currency, country and company.</summary>
		long Magasin(out long Pays, out long Monnaie)
		{
			// Each Poser registers a DELETE for its row and returns the id it was given.
			long mag = _B.Poser("magasin", Base.No()), societe = _B.Poser("societe", Base.No());
			Monnaie = _B.Poser("monnaies", Base.No());
			Pays = _B.Poser("pays", Base.No());
			_B.Sql("INSERT INTO monnaies (no_monnaies, nom, symbole, code_int) VALUES (@p0, 'Euro', '€', 'EUR')", Monnaie);
			_B.Sql("INSERT INTO pays (no_pays, pays) VALUES (@p0, 'France')", Pays);
			_B.Sql("INSERT INTO societe (no_societe, nom) VALUES (@p0, 'Société')", societe);
			// The store code drops the 14 NUR bits of the id and keeps the rest modulo 30000: for
			// mag = (k << 14) | 21, code_magasin is k % 30000.
			_B.Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_monnaies, no_pays, no_societe) VALUES (@p0, @p1, 'Magasin', @p2, @p3, @p4)", mag, (int)(mag >> 14) % 30000, Monnaie, Pays, societe);
			return mag;
		}

		/// <summary>
		/// The cron host's context for a task of a new profile (Hote), whose user (rev_user) the sales and cards it writes name.
		/// </summary>
		RepGestionBase.ContexteReplicateur Tache(out long RevUser, params string[] Reglages)
		{
			// Reglages are name/value pairs passed on to Hote, e.g. "paysdefaut" followed by a
			// country id.
			RepGestionBase.ContexteReplicateur ctx = Hote(Reglages);
			RevUser = _B.Poser("rev_user", Base.No());
			// A user for the task's profile, and the profile pointed at it, so the rows the import
			// writes name this rev_user.
			_B.Sql("INSERT INTO rev_user (no_rev_user, no_profil) VALUES (@p0, @p1)", RevUser, Convert.ToInt64(ctx.UserParams.No_Profil));
			_B.Sql("UPDATE profil SET no_rev_user = @p0 WHERE no_profil = @p1", RevUser, Convert.ToInt64(ctx.UserParams.No_Profil));
			return ctx;
		}

		[Fact]
		public void A_sales_file_writes_each_ticket_at_its_time_with_its_lines_given_by_sub_family()
		{
			// Ten fields, matching the ten ';'-separated values of each row of the file below.
			long prm = _B.Referencier(TImp.Vente, i =>
			{
				Colonnes(i, ChampDImportation.Magasin, ChampDImportation.DateVte, ChampDImportation.Code_debit, ChampDImportation.Ean, ChampDImportation.Qte, ChampDImportation.PVU, ChampDImportation.PVT, ChampDImportation.Heure, ChampDImportation.Rg, ChampDImportation.MontantRg);
				// The sales dates of the file are read as YYYY-MM-DD.
				i[OptionImportion.TypeDate].Donnee = TDate.YYYY_MM_DD;
			});
			long mag = Magasin(out long pays, out long monnaie);
			// The tax of the store's country, an article of the store in that tax group, the sub-family, the seller and cash
			long taxe = _B.Poser("groupe_taxe", Base.No()), sf = _B.Poser("sous_famille", Base.No()), vendeur = _B.Poser("vendeur", Base.No()), esp = _B.Poser("reglement", Base.No());
			// A 20 % tax for the store's country; the taxe row takes the group's id as its own.
			_B.Sql("INSERT INTO groupe_taxe (no_groupe_taxe, libelle, code_tva) VALUES (@p0, 'TVA 20', 1)", taxe);
			_B.Sql("INSERT INTO taxe (no_taxe, no_groupe_taxe, no_pays, date_application, t_taxe1) VALUES (@p0, @p0, @p1, '2000-01-01', 20)", _B.Poser("taxe", taxe), pays);
			string ean = Ean(prm, 1);
			// The article has 5 in stock; its size id is not needed and is discarded.
			long mod = _B.Article(mag, Base.No(), Base.No(), ean, 5, out long crit, out long _);
			_B.Sql("UPDATE modele SET no_groupe_taxe = @p0, no_sous_famille = @p1 WHERE no_modele = @p2", taxe, sf, mod);
			_B.Sql("UPDATE critmod SET no_collection = @p0 WHERE no_critmod = @p1", Collection(), crit);
			_B.Sql("INSERT INTO sous_famille (no_sous_famille, libelle, no_groupe_taxe) VALUES (@p0, 'Divers', @p1)", sf, taxe);
			// A payment code built from the id, so each run gets its own type_reg.
			string rg = "e" + (esp >> 14) % 100000;
			foreach (string t in new[] { "rev_reglement", "reglement" })
				_B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, @p1, 'Espèces', @p2, @p3)", esp, rg, (int)DalvaFen.ComportementReglement.Especes, monnaie);
			// Poser registered only the reglement row, so the rev_reglement row gets its own
			// DELETE.
			_B.Nettoyer("DELETE FROM rev_reglement WHERE no_rev_reglement = " + esp);
			// The mapping turns the file's store code "m1" into this store, for this profile only.
			_B.Sql("INSERT INTO ref_mapping (no_ref_mapping, typemapping, code_mapping, no_param_referencier, no_magasin) VALUES (@p0, @p1, 'm1', @p2, @p3)", Base.No(), (int)ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Magasin, prm, mag);
			// The tickets of this store, kept as a subquery used by the cleanup and by the checks.
			string ventes = "(SELECT no_ligvte FROM ligvte WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = " + mag + "))";
			// Lines and payments are deleted before their tickets, and tickets before their days.
			_B.Nettoyer("DELETE FROM detvte WHERE no_ligvte IN " + ventes + "; DELETE FROM modreg WHERE no_ligvte IN " + ventes + "; DELETE FROM ligvte WHERE no_ligvte IN " + ventes
				+ "; DELETE FROM gestioncaisse WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = " + mag + "); DELETE FROM entvte WHERE no_magasin = " + mag);
			// Lines without a barcode are sold by the import's sub-family: one beside a barcode line, one alone on its ticket
			string f = _B.Fichier("ventes.csv", "m1;2026-12-10;1;" + ean + ";1;20;20;10:15;" + rg + ";20\nm1;2026-12-10;1;;1;15;15;10:15;" + rg + ";15\nm1;2026-12-10;2;" + ean + ";1;35;35;11:40;" + rg + ";35\n"
				+ "m1;2026-12-10;3;;1;15;15;12:05;" + rg + ";15\n");
			// The task context is disposed when the import ends.
			using (RepGestionBase.ContexteReplicateur ctx = Tache(out long rev))
			{
				IEReplicateur iei = new IEReplicateur(ctx, prm.ToString());
				iei.SetLog(ctx.Logs);
				// The seller is written once the task's user exists, and is linked to that user.
				_B.Sql("INSERT INTO vendeur (no_vendeur, code_vendeur, nom, no_rev_user) VALUES (@p0, 21, 'Vendeur', @p1)", vendeur, rev);
				// sf is the sub-family given to lines without a barcode; the last false lets the
				// import change the stock.
				new IVente(iei, ctx.UserParams, iei.OptionImp, prm, sf, vendeur, false, 0, false).Importer(f, ctx);
			}

			// Rows by ticket number: 1 (20.00 with a barcode, 15.00 without), 2 (35.00), 3 (15.00
			// without), so three tickets.
			Assert.True(Equals(3L, _B.Sql("SELECT count(*) FROM ligvte WHERE no_ligvte IN " + ventes)), string.Join("\n", _B.Journal));
			// One time per ticket, ordered by time, from the file's third-to-last field.
			Assert.Equal("10:15 11:40 12:05", _B.Sql("SELECT string_agg(to_char(heure, 'HH24:MI'), ' ' ORDER BY heure) FROM ligvte WHERE no_ligvte IN " + ventes));
			// 20 + 15 + 35 + 15 = 85 in all; the two lines without a barcode, 15 + 15 = 30, fall
			// in the sub-family.
			Assert.Equal(85m, _B.Sql("SELECT sum(pvtttc) FROM detvte WHERE no_ligvte IN " + ventes));
			Assert.Equal(30m, _B.Sql("SELECT sum(pvtttc) FROM detvte WHERE no_sous_famille = @p0 AND code IS NULL AND no_ligvte IN " + ventes, sf));
		}

		/// <summary>
		/// Imported without stock modification, as the import cron asks (SansModifStock): the ticket is written, the
		/// article's stock stays as it was.
		/// </summary>
		[Fact]
		public void A_sales_file_imported_without_stock_modification_leaves_the_stock_as_it_was()
		{
			long prm = _B.Referencier(TImp.Vente, i =>
			{
				Colonnes(i, ChampDImportation.Magasin, ChampDImportation.DateVte, ChampDImportation.Code_debit, ChampDImportation.Ean, ChampDImportation.Qte, ChampDImportation.PVU, ChampDImportation.PVT, ChampDImportation.Heure, ChampDImportation.Rg, ChampDImportation.MontantRg);
				i[OptionImportion.TypeDate].Donnee = TDate.YYYY_MM_DD;
			});
			long mag = Magasin(out long pays, out long monnaie);
			long taxe = _B.Poser("groupe_taxe", Base.No()), sf = _B.Poser("sous_famille", Base.No()), vendeur = _B.Poser("vendeur", Base.No()), esp = _B.Poser("reglement", Base.No());
			_B.Sql("INSERT INTO groupe_taxe (no_groupe_taxe, libelle, code_tva) VALUES (@p0, 'TVA 20', 1)", taxe);
			_B.Sql("INSERT INTO taxe (no_taxe, no_groupe_taxe, no_pays, date_application, t_taxe1) VALUES (@p0, @p0, @p1, '2000-01-01', 20)", _B.Poser("taxe", taxe), pays);
			string ean = Ean(prm, 1);
			long mod = _B.Article(mag, Base.No(), Base.No(), ean, 5, out long crit, out long _);
			_B.Sql("UPDATE modele SET no_groupe_taxe = @p0, no_sous_famille = @p1 WHERE no_modele = @p2", taxe, sf, mod);
			_B.Sql("UPDATE critmod SET no_collection = @p0 WHERE no_critmod = @p1", Collection(), crit);
			_B.Sql("INSERT INTO sous_famille (no_sous_famille, libelle, no_groupe_taxe) VALUES (@p0, 'Divers', @p1)", sf, taxe);
			string rg = "e" + (esp >> 14) % 100000;
			foreach (string t in new[] { "rev_reglement", "reglement" })
				_B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, @p1, 'Espèces', @p2, @p3)", esp, rg, (int)DalvaFen.ComportementReglement.Especes, monnaie);
			_B.Nettoyer("DELETE FROM rev_reglement WHERE no_rev_reglement = " + esp);
			_B.Sql("INSERT INTO ref_mapping (no_ref_mapping, typemapping, code_mapping, no_param_referencier, no_magasin) VALUES (@p0, @p1, 'm1', @p2, @p3)", Base.No(), (int)ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Magasin, prm, mag);
			string ventes = "(SELECT no_ligvte FROM ligvte WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = " + mag + "))";
			_B.Nettoyer("DELETE FROM detvte WHERE no_ligvte IN " + ventes + "; DELETE FROM modreg WHERE no_ligvte IN " + ventes + "; DELETE FROM ligvte WHERE no_ligvte IN " + ventes
				+ "; DELETE FROM gestioncaisse WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = " + mag + "); DELETE FROM entvte WHERE no_magasin = " + mag);
			// A single row: 2 units at 20.00, 40.00 in all.
			string f = _B.Fichier("ventes.csv", "m1;2026-12-10;1;" + ean + ";2;20;40;10:15;" + rg + ";40\n");
			using (RepGestionBase.ContexteReplicateur ctx = Tache(out long rev))
			{
				IEReplicateur iei = new IEReplicateur(ctx, prm.ToString());
				iei.SetLog(ctx.Logs);
				_B.Sql("INSERT INTO vendeur (no_vendeur, code_vendeur, nom, no_rev_user) VALUES (@p0, 21, 'Vendeur', @p1)", vendeur, rev);
				// The final true is the SansModifStock of the import cron.
				new IVente(iei, ctx.UserParams, iei.OptionImp, prm, sf, vendeur, false, 0, true).Importer(f, ctx);
			}

			Assert.True(Equals(40m, _B.Sql("SELECT sum(pvtttc) FROM detvte WHERE no_ligvte IN " + ventes)), string.Join("\n", _B.Journal));
			// Still the 5 that Article set.
			Assert.Equal(5, _B.Sql("SELECT stock FROM article WHERE no_critmod = @p0", crit));
		}

		[Fact]
		public void A_customer_file_imports_a_new_customer_with_his_mail_and_card()
		{
			// Five fields: last name, first name, mail, card barcode, town.
			long prm = _B.Referencier(TImp.Client, i => Colonnes(i, ChampDImportation.NomClient, ChampDImportation.PrenomClient, ChampDImportation.email, ChampDImportation.Gencod, ChampDImportation.Ville));
			long mag = Magasin(out long pays, out long _);
			// The customers' card type, made as its record makes it
			torbeZo.MetierTypeCarteClient type = new torbeZo.MetierTypeCarteClient();
			type.SetTypeCarteLibelle("Client " + prm);
			type.SetTypeCarte(torbeZo.TypeCarte.CarteFidelite);
			type.SetMagasin(new System.Collections.Generic.List<long> { mag });
			type.Sauvegarde(_B.Ctx);
			_B.Poser("typecarte", type.GetTypeCarteNoTypeCarte());
			// Mail and card code are derived from the profile's number, so each run has its own.
			string mail = "lea" + prm + "@exemple.test", code = "29" + (prm >> 14);
			string membre = "(SELECT no_membre FROM membre WHERE mail = '" + mail + "')";
			// Card codes, then cards, then the customer's family and the customer, found by mail.
			_B.Nettoyer("DELETE FROM codecarte WHERE no_carte IN (SELECT no_carte FROM carte WHERE no_membre IN " + membre + "); DELETE FROM carte WHERE no_membre IN " + membre
				+ "; DELETE FROM familleclient WHERE no_familleclient IN (SELECT no_familleclient FROM membre WHERE mail = '" + mail + "'); DELETE FROM membre WHERE mail = '" + mail + "'");
			string f = _B.Fichier("nouveaux.csv", "Petit;Léa;" + mail + ";" + code + ";Lyon\n");
			// The task's default country and default card type are this store's country and the
			// new type.
			using (RepGestionBase.ContexteReplicateur ctx = Tache(out long _, "paysdefaut", pays.ToString(), "paramscartedefaut", type.GetTypeCarteNoTypeCarte().ToString()))
			{
				IEReplicateur iei = new IEReplicateur(ctx, prm.ToString());
				iei.SetLog(ctx.Logs);
				new IClient(iei, ctx.UserParams, iei.OptionImp, prm, mag).Importer(f, ctx);
			}

			// The file gives "Léa"; the import stores the first name in lower case.
			Assert.True(Equals("léa", _B.Sql("SELECT prenom FROM membre WHERE mail = @p0", mail)), string.Join("\n", _B.Journal));
			// The card created for the customer carries the file's barcode.
			Assert.Equal(code, _B.Sql("SELECT co.code FROM carte AS c JOIN codecarte USING (no_carte) JOIN code AS co USING (no_code) WHERE c.no_membre IN " + membre));
		}

		[Fact]
		public void A_new_customer_s_password_is_stored_as_the_customers_record_stores_it()
		{
			// Four fields; the fourth is the password.
			long prm = _B.Referencier(TImp.Client, i => Colonnes(i, ChampDImportation.NomClient, ChampDImportation.PrenomClient, ChampDImportation.email, ChampDImportation.MotDePasse));
			long mag = Magasin(out long pays, out long _);
			torbeZo.MetierTypeCarteClient type = new torbeZo.MetierTypeCarteClient();
			type.SetTypeCarteLibelle("Client " + prm);
			type.SetTypeCarte(torbeZo.TypeCarte.CarteFidelite);
			type.SetMagasin(new System.Collections.Generic.List<long> { mag });
			type.Sauvegarde(_B.Ctx);
			_B.Poser("typecarte", type.GetTypeCarteNoTypeCarte());
			string mail = "paul" + prm + "@exemple.test";
			string membre = "(SELECT no_membre FROM membre WHERE mail = '" + mail + "')";
			_B.Nettoyer("DELETE FROM codecarte WHERE no_carte IN (SELECT no_carte FROM carte WHERE no_membre IN " + membre + "); DELETE FROM carte WHERE no_membre IN " + membre
				+ "; DELETE FROM familleclient WHERE no_familleclient IN (SELECT no_familleclient FROM membre WHERE mail = '" + mail + "'); DELETE FROM membre WHERE mail = '" + mail + "'");
			// The password is given in clear in the file; the check reads the stored value back
			// from membre.
			string f = _B.Fichier("motsdepasse.csv", "Durand;Paul;" + mail + ";soleil42\n");
			using (RepGestionBase.ContexteReplicateur ctx = Tache(out long _, "paysdefaut", pays.ToString(), "paramscartedefaut", type.GetTypeCarteNoTypeCarte().ToString()))
			{
				IEReplicateur iei = new IEReplicateur(ctx, prm.ToString());
				iei.SetLog(ctx.Logs);
				new IClient(iei, ctx.UserParams, iei.OptionImp, prm, mag).Importer(f, ctx);
			}

			// As the customer's record (001 ClientsModif) stores a password: its MD5 once
			Assert.True(Equals(IOLicence.Md5Hash.HexaHash(System.Text.Encoding.UTF8.GetBytes("soleil42")), _B.Sql("SELECT motdepasse FROM membre WHERE mail = @p0", mail)), string.Join("\n", _B.Journal));
		}
	}
}
