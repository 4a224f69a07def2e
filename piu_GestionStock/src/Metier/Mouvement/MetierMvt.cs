/*
 * Extends the inherited movement business object with barcode transfer entries. It holds builders
 * for enttrabar headers and tracode lines, a comparison of entered quantities with the planned
 * transfers linked through tralienbar, and the update that turns entries into closed transfers.
 * Both readers use SqlSaisie, which totals the non-quarantined entered quantities per emitter,
 * receiver and article. MiseTransfertBarre handles each header in its own transaction and marks it
 * OpMaj.Totale, so later calls skip it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using LoadResources;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet.API;

namespace piu_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Transferts (MetierMvt de ralrifen_GestionStock, ses types et ses transferts) et leur saisie
	/// par codes barres : en-tête enttrabar, lignes tracode (code, quantité, magasin émetteur
	/// no_magasin et récepteur no_magasinlien), transferts prévus liés (tralienbar).
	/// </summary>
	public class MetierMvt : ralrifen_GestionStock.Metier.Mouvement.MetierMvt
	{
		/// <summary>
		/// Ecart d'une saisie de transfert par codes barres avec les transferts prévus qui lui sont liés.
		/// </summary>
		public class MetierDiff
		{
			/// <summary>
			/// One article of one entry. An article that was only planned has QteSaisie 0 and an
			/// empty Code; one that was only entered has QtePrevue 0.
			/// </summary>
			public long No_EntTraBar;
			public long No_CritMod;
			public long No_LibTaille;
			public string Code = "";
			public int QteSaisie;
			public int QtePrevue;
		}

		public static Instruction TraCode(string Code, int Qte, string No_MagasinE, string No_MagasinR, string No_EntTraBar)
		{
			// With no header number, the line's no_enttrabar is empty, so it joins the header it
			// is nested in; store numbers go through _No.
			return new InsInsertMagic("tracode", new Field("no_enttrabar", string.IsNullOrEmpty(No_EntTraBar) || No_EntTraBar == "%nil%" ? "" : No_EntTraBar),
				new Field("code", Code), new Field("qte_d", Qte), new Field("no_magasin", _No(No_MagasinE)), new Field("no_magasinlien", _No(No_MagasinR)), new Field("quarantaine", 0));
		}
		public static Instruction TraCode(string Code, int Qte, string No_MagasinE, string No_MagasinR, string No_EntTraBar, string No_TraCode)
		{
			// Same fields as the insert except the header, written on the tracode row numbered
			// No_TraCode.
			return new InstructionUpdate("tracode", new[] { new Field("code", Code), new Field("qte_d", Qte), new Field("no_magasin", _No(No_MagasinE)), new Field("no_magasinlien", _No(No_MagasinR)) }, No_TraCode);
		}
		static object _No(string No)
		{
			// Empty, null or "%nil%" give null; other text must parse as a long.
			return string.IsNullOrEmpty(No) || No == "%nil%" ? null : (object)Convert.ToInt64(No);
		}

		/// <summary>
		/// Nouvelle saisie de transfert avec sa première ligne (sans code : l'en-tête seul).
		/// </summary>
		public static Instruction EntTraBar(string Libelle, string No_Collection, DateTime Date, decimal Coef_Pa, TypeUniversalMvt Type, string Code, int Qte, string No_MagasinE, string No_MagasinR)
		{
			Instruction i = new InsInsertMagic("enttrabar", new Field("libelle", Libelle), new Field("no_collection", _No(No_Collection)), new Field("date", Date),
				new Field("coef_pa", Coef_Pa), new Field("soustype", (int)Type), new Field("maj", (int)OpMaj.Aucune), new Field("quarantaine", 0));
			// Without a code only the header is created; otherwise a line is nested with an empty
			// header number, linking it to this new header.
			if (!string.IsNullOrEmpty(Code))
				i.Instructions.Add(TraCode(Code, Qte, No_MagasinE, No_MagasinR, null));
			return i;
		}
		public static Instruction EntTraBar(string Libelle, string No_Collection, TypeUniversalMvt Type, DateTime Date, decimal Coef_Pa, string No_EntTraBar)
		{
			return new InstructionUpdate("enttrabar", new[] { new Field("libelle", Libelle), new Field("no_collection", _No(No_Collection)), new Field("soustype", (int)Type),
				new Field("date", Date), new Field("coef_pa", Coef_Pa) }, No_EntTraBar);
		}

		/// <summary>
		/// Quantités saisies par article des saisies (tracode, par code barres), par magasins.
		/// </summary>
		const string SqlSaisie = "SELECT t.no_magasin, t.no_magasinlien, cc.no_critmod, cc.no_libtaille, min(t.code), sum(t.qte_d)::int FROM tracode AS t " +
			"JOIN code AS c ON (c.code = t.code) JOIN critcode AS cc ON (cc.no_code = c.no_code) " +
			"WHERE t.no_enttrabar = {0} AND t.quarantaine = 0 GROUP BY 1, 2, 3, 4 ORDER BY 3, 4";

		/// <summary>
		/// Ecarts entre ce qui a été saisi et les transferts prévus liés (tralienbar).
		/// </summary>
		public static List<MetierDiff> GetMetierDiffs(ContexteMetier ContexteMetier, List<string> No_EntTraBars)
		{
			List<MetierDiff> diffs = new List<MetierDiff>();
			foreach (string no in No_EntTraBars)
			{
				long ent = Convert.ToInt64(no);
				Dictionary<string, MetierDiff> parArticle = new Dictionary<string, MetierDiff>();
				// SqlSaisie gives one row per store pair and article (critmod, size), with
				// min(code) as its barcode and the summed quantity cast to int.
				ContexteMetier.SqlForEach(SqlSaisie, d =>
				{
					MetierDiff m = new MetierDiff { No_EntTraBar = ent, No_CritMod = d.GetInt64(2), No_LibTaille = d.GetInt64(3), Code = d.GetString(4), QteSaisie = d.GetInt32(5) };
					// Articles are keyed as critmod-size, for example "15-3".
					parArticle[m.No_CritMod + "-" + m.No_LibTaille] = m;
				}, ent);
				bool lie = false;
				// Planned quantities are the summed qt_cde of the outgoing details (t_sens = -1)
				// of the store movements linked to this entry.
				ContexteMetier.SqlForEach("SELECT l.no_critmod, d.no_libtaille, sum(d.qt_cde)::int FROM tralienbar AS tl JOIN mvtmagasin AS mm ON (mm.no_mvtmagasin = tl.no_mvtmagasin) " +
					"JOIN mvtlig AS l ON (l.no_mvtmagasin = mm.no_mvtmagasin) JOIN mvtdet AS d ON (d.no_mvtlig = l.no_mvtlig) WHERE tl.no_enttrabar = {0} AND d.t_sens = -1 GROUP BY 1, 2", d =>
				{
					lie = true;
					string cle = d.GetInt64(0) + "-" + d.GetInt64(1);
					if (!parArticle.TryGetValue(cle, out MetierDiff m))
						parArticle[cle] = m = new MetierDiff { No_EntTraBar = ent, No_CritMod = d.GetInt64(0), No_LibTaille = d.GetInt64(1) };
					m.QtePrevue = d.GetInt32(2);
				}, ent);
				// An entry with no linked planned transfer reports nothing. Otherwise only
				// articles whose two quantities differ are returned, such as 5 entered against 7
				// planned.
				if (lie)
					diffs.AddRange(parArticle.Values.Where(m => m.QteSaisie != m.QtePrevue));
			}
			return diffs;
		}

		/// <summary>
		/// Met à jour les saisies : un transfert clôturé par magasin émetteur et récepteur, avec les
		/// quantités saisies (Reliquat : les transferts prévus liés gardent ce qui n'a pas été saisi,
		/// sinon ils sont soldés). Les numéros des côtés créés s'ajoutent à No_MvtMagasins.
		/// </summary>
		public static ULogInfo MiseTransfertBarre(ContexteMetier ContexteMetier, List<string> No_EntTraBars, bool Reliquat, List<long> No_MvtMagasins)
		{
			foreach (string no in No_EntTraBars)
			{
				long ent = Convert.ToInt64(no);
				long? collection = null;
				string libelle = "";
				DateTime date = DateTime.Today;
				bool trouve = false;
				// Only a header not yet marked OpMaj.Totale is read; a missing or already updated
				// one is logged as a warning and skipped.
				ContexteMetier.SqlForEach("SELECT no_collection, libelle, date FROM enttrabar WHERE no_enttrabar = {0} AND maj <> {1}", d =>
				{
					trouve = true;
					collection = d.IsDBNull(0) ? (long?)null : d.GetInt64(0);
					libelle = d.IsDBNull(1) ? "" : d.GetString(1);
					// A null date leaves today's date, and a null collection is later passed on as
					// 0.
					if (!d.IsDBNull(2)) date = d.GetDateTime(2);
				}, ent, (int)OpMaj.Totale);
				if (!trouve)
				{
					ContexteMetier.Logs.Warning(LoadPack.StringFormat("La saisie {0} est déjà mise à jour", no));
					continue;
				}
				Dictionary<string, ralrifen_GestionStock.Metier.Mouvement.MetierMvt> mvts = new Dictionary<string, ralrifen_GestionStock.Metier.Mouvement.MetierMvt>();
				ContexteMetier.SqlForEach(SqlSaisie, d =>
				{
					// Lines missing either store are left out of every transfer.
					if (d.IsDBNull(0) || d.IsDBNull(1)) return;
					long e = d.GetInt64(0), r = d.GetInt64(1);
					string cle = e + "-" + r;
					// One transfer is created per emitter-receiver pair: lines from store 1 to 2
					// and from 1 to 3 give two transfers, each taking the sizes and quantities of
					// its own lines.
					if (!mvts.TryGetValue(cle, out ralrifen_GestionStock.Metier.Mouvement.MetierMvt m))
						mvts[cle] = m = CreateTransfert(ContexteMetier, e, r, collection ?? 0, date, libelle);
					m.AddTaille(ContexteMetier, d.GetInt64(2), d.GetInt64(3), d.GetInt32(5));
				}, ent);
				// The header is marked even when it had no usable lines and no transfer was
				// created.
				Instructions suite = new Instructions { new InstructionUpdate("enttrabar", new Field("maj", (int)OpMaj.Totale), ent.ToString()) };
				// Without Reliquat, the linked planned movements are marked OpMaj.Totale as well;
				// with it they are left as they are, keeping what was not entered.
				if (!Reliquat)
					suite.Add(new InstructionUpdateWithCondition("mvtmagasin", new[] { new Field("maj", (int)OpMaj.Totale) },
						"no_mvtmagasin IN (SELECT no_mvtmagasin FROM tralienbar WHERE no_enttrabar = {0})", new[] { new Field("no_enttrabar", ent) }) { Erreur = false });
				// Transfers are closed and saved, their numbers collected, and the header marking
				// sent to the replicator, all in one transaction per header. A failure rolls back
				// this header only and is rethrown, so headers already handled stay committed.
				ContexteMetier.Transaction();
				try
				{
					foreach (ralrifen_GestionStock.Metier.Mouvement.MetierMvt m in mvts.Values)
					{
						m.Cloture(ContexteMetier);
						m.Sauvegarde(ContexteMetier, false);
						No_MvtMagasins.AddRange(m.GetNoMvtMagasins());
					}
					ContexteMetier.SendToReplicateur(suite);
					ContexteMetier.Commit();
				}
				catch
				{
					if (ContexteMetier.IsTransaction) ContexteMetier.RollBack();
					throw;
				}
				ContexteMetier.Logs.Info(LoadPack.StringFormat("Saisie {0} : {1} transfert(s) créé(s)", no, mvts.Count));
			}
			// The returned log holds the warnings and transfer counts of every header handled.
			return new ULogInfo(ContexteMetier.Logs);
		}
	}
}
