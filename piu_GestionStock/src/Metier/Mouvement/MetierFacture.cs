/*
 * Manages one row of the facture table (_Facture) as a CMetier, with each later change saved as a
 * new row that chains back to the earlier ones. Invoices are loaded through a ChampWhere, or
 * opened for a sale by _Ouvrir, which either reopens the sale's current version as a new version
 * or starts a blank row and fills it at once. _AvantSauvegarde runs before each save and at
 * opening; for rows still in creation, it fills the shop, company, totals from the sale lines,
 * number, program version and chained signature. After saving, the replaced row is pointed at the
 * new one through the replicator, and _Remplace, which _NouvelleVersion set, is cleared. The
 * per-tax totals are read again after every load and save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DalvaFen;
using LoadResources;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace piu_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Facture d'une vente (table facture) : l'adresse du client facturé, les totaux de la vente et
	/// sa signature. Une facture émise ne change plus : la modifier en crée une nouvelle version
	/// (no_first_facture : la première, no_last_facture sur l'ancienne : celle qui la remplace).
	/// </summary>
	public class MetierFacture : CMetier
	{
		public enum TypeFacture
		{
			Vente = 0
		}
		/// <summary>
		/// Stored as an int in type_recepteur; _Ouvrir always writes Membre, and
		/// GetFacturesNotPrintedForType filters on these values.
		/// </summary>
		public enum TypeRecepteurFacture
		{
			Membre = 0
		}
		/// <summary>
		/// Emetteur d'une facture client : le magasin (système de facturation) ou sa société.
		/// </summary>
		public enum ModeFacturationMembre
		{
			SystemeFacturation = 0,
			Societe = 1
		}
		/// <summary>
		/// Ce que la saisie d'une facture client reçoit de la liste : ventes, émetteur, client.
		/// </summary>
		public class SaisieFactureArgsDet
		{
			public ModeFacturationMembre ModeMembre;
			public long NoEmet;
			public long NoRecept;
			public string[] Nos;
			public TypeRecepteurFacture Type;
		}
		/// <summary>
		/// One row of GetFacturesNotPrintedForType; MailCli is empty when the invoice has no member
		/// or the member has no mail.
		/// </summary>
		public class InfosFacture
		{
			public long NoFacture;
			public string MailCli = "";
		}
		/// <summary>
		/// One group of sale lines sharing a tax code and rate, built by _LireTVAs; TVA is the
		/// difference PvtTTC − PvtHT, not a stored column.
		/// </summary>
		public class TVAFacture
		{
			public string CodeTVA = "";
			public decimal Taxe;
			public decimal TVA;
			public decimal PvtHT;
			public decimal PvtTTC;
			public decimal RemiseArtHT;
			public decimal RemiseArtTTC;
			public decimal RemiseHT;
			public decimal RemiseTTC;
		}

		/// <summary>
		/// The only table row of this object, assigned in NewClass; every getter and setter reads
		/// or writes its columns by name.
		/// </summary>
		TClassTable _Facture;
		/// <summary>
		/// Number of the version this new row replaces; set by _NouvelleVersion, used once after
		/// the save to link the old row, then cleared.
		/// </summary>
		long? _Remplace;
		/// <summary>
		/// Null until a load or save has read the tax groups; GetTVAFactures then hands out a fresh
		/// empty list.
		/// </summary>
		List<TVAFacture> _TVAs;

		public MetierFacture()
		{
			_ = ClassTables;
			// _AvantSauvegarde returns at once for rows not in creation, so resaving an unchanged
			// loaded invoice keeps its number and signature.
			EvAvantSauvegarde += (s, e) => _AvantSauvegarde(e.ContexteMetier);
			EvApresSauvegardeAvantCommit += (s, e) =>
			{
				// Only a save that wrote a new version does this; the old row's no_last_facture
				// gets the number just assigned to the new row, so the chain old → new is kept.
				if (_Remplace != null)
					e.ContexteMetier.SendToReplicateur(new InstructionUpdate("facture", new Field("no_last_facture", _Facture["no_facture"]), _Remplace.Value.ToString()));
			};
			EvApresSauvegarde += (s, e) =>
			{
				// Cleared so that a second save of the same object does not send the link again.
				_Remplace = null;
				_LireTVAs(e.ContexteMetier);
			};
			EvApresLoad += (s, e) => _LireTVAs(e.ContexteMetier);
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Facture = new TClassTable(Parent, new TRefTable("facture"), ContexteCMetier);
			return new[] { _Facture };
		}

		#region Chargement
		/// <summary>
		/// Ordered by no_facture descending so the newest matching row is loaded; if nothing
		/// matches, the object is still in creation and an LException is thrown instead of
		/// returning an empty invoice.
		/// </summary>
		static MetierFacture _Charger(ContexteMetier ContexteMetier, string Where)
		{
			MetierFacture f = new MetierFacture();
			f.Load(ContexteMetier, new ChampWhere("facture", Where, "facture.no_facture DESC", ""));
			if (f.IsCreation())
				throw new LException(LoadPack.StringFormat("La facture ({0}) n'existe pas", Where));
			return f;
		}
		public static MetierFacture LoadFromNoFacture(ContexteMetier ContexteMetier, string No_Facture)
		{
			// Convert.ToInt64 throws on a non-numeric string, so only a number reaches the where
			// clause.
			return _Charger(ContexteMetier, string.Format("facture.no_facture = {0}", Convert.ToInt64(No_Facture)));
		}
		/// <summary>
		/// La facture lue devient une nouvelle version, qui remplacera l'ancienne à la sauvegarde.
		/// </summary>
		public static MetierFacture ModifyFromNoFacture(ContexteMetier ContexteMetier, string No_Facture)
		{
			MetierFacture f = LoadFromNoFacture(ContexteMetier, No_Facture);
			f._NouvelleVersion();
			return f;
		}
		/// <summary>
		/// Nouvelle version de la facture en cours de la vente, ou nouvelle facture s'il n'y en a pas.
		/// </summary>
		public static MetierFacture ModifyFromNoLigVte(ContexteMetier ContexteMetier, string No_LigVte)
		{
			return _Ouvrir(ContexteMetier, No_LigVte);
		}
		/// <summary>
		/// Turns the loaded row into an unsaved copy: for invoice 10, _Remplace is 10 and
		/// no_first_facture becomes 10; after saving a copy 11, modifying it keeps no_first_facture
		/// 10 and sets _Remplace to 11. Ticket count and print date are reset so the copy counts as
		/// not printed.
		/// </summary>
		void _NouvelleVersion()
		{
			_Remplace = GetFactureNoFacture();
			if (_Facture["no_first_facture"] == null)
				_Facture["no_first_facture"] = _Remplace;
			_Facture.SetCreation();
			_Facture["no_last_facture"] = null;
			_Facture["ticket"] = 0;
			_Facture["dateimpression"] = null;
		}

		/// <summary>
		/// Numéro de la facture en cours d'une vente (la dernière version), null s'il n'y en a pas.
		/// </summary>
		public static string GetNoFactureFromLigVte(ContexteMetier ContexteMetier, string No_LigVte, bool Derniere)
		{
			if (string.IsNullOrEmpty(No_LigVte)) return null;
			// With Derniere, replaced versions (no_last_facture set) are excluded; the highest
			// remaining number wins.
			object no = ContexteMetier.SqlQueryScalar<object>("SELECT no_facture FROM facture WHERE no_ligvte = {0}" + (Derniere ? " AND no_last_facture IS NULL" : "") +
				" ORDER BY no_facture DESC LIMIT 1", Convert.ToInt64(No_LigVte));
			// Without a matching row the result is the empty string, not null; _Ouvrir tests with
			// IsNullOrEmpty so both mean no invoice.
			return no?.ToString() ?? "";
		}

		/// <summary>
		/// Les états des factures données, mis en page par le modèle CustomReport "FACTURE_DETAIL_B_1" (CustomReports, chargé
		/// par son nom : il dépend de ce module), en tableau de CustomReport. NonPaye passe à vrai si une vente n'est pas réglée de tout le montant de sa
		/// facture ; un motif (duplicata) est noté au journal.
		/// </summary>
		public static dynamic GetFacturesReports(ContexteMetier ContexteMetier, IEnumerable<string> NoFactures, ref bool NonPaye, string Motif, object Bibliotheque = null)
		{
			// The true argument makes GetType throw when the CustomReports assembly cannot be
			// loaded, rather than returning null.
			Type type = Type.GetType("CustomReports.CustomReport, CustomReports", true);
			List<dynamic> etats = new List<dynamic>();
			foreach (string no in NoFactures)
			{
				long noFacture = Convert.ToInt64(no);
				// Invoice total minus all payments of its sale: pvttc 120 with payments of 100
				// leaves 20, which sets NonPaye. No invoice row gives null, read as 0. NonPaye is
				// never reset to false here, so the caller's starting value stands.
				decimal reste = ContexteMetier.SqlQueryScalar<decimal?>("SELECT f.pvttc - COALESCE((SELECT SUM(mr.rg) FROM modreg AS mr WHERE mr.no_ligvte = f.no_ligvte), 0) FROM facture AS f WHERE f.no_facture = {0}", noFacture) ?? 0m;
				if (reste > 0m)
					NonPaye = true;
				if (!string.IsNullOrEmpty(Motif))
					ContexteMetier.Logs.Info(LoadPack.StringFormat("Duplicata de la facture {0} : {1}"), no, Motif);
				// One report per invoice, each built for that single number.
				dynamic etat = Activator.CreateInstance(type, ContexteMetier, "FACTURE_DETAIL_B_1");
				etat.Build(ContexteMetier, (dynamic)Bibliotheque, null, new string[] { no });
				etats.Add(etat);
			}
			// Un tableau de CustomReport, comme le lisent les appelants qui le typent.
			Array tableau = Array.CreateInstance(type, etats.Count);
			for (int i = 0; i < etats.Count; i++)
				tableau.SetValue(etats[i], i);
			return tableau;
		}
		#endregion

		#region Création
		/// <summary>
		/// Facture de la vente : la facture en cours (nouvelle version) ou une nouvelle ; le client de
		/// la vente est facturé à l'adresse principale de son foyer.
		/// </summary>
		public static MetierFacture CreateOrFacture(ContexteMetier ContexteMetier, string No_LigVte, bool Sauvegarde, DateTime? DateExigibilite)
		{
			MetierFacture f = _Ouvrir(ContexteMetier, No_LigVte);
			// The member is found through the card of the sale; a sale without a card leaves the
			// address as it came from _Ouvrir, which, for a new version, is the copy of the
			// previous one.
			long? membre = ContexteMetier.SqlQueryScalar<long?>("SELECT c.no_membre FROM ligvte AS l JOIN carte AS c ON (c.no_carte = l.no_carte) WHERE l.no_ligvte = {0}", Convert.ToInt64(No_LigVte));
			if (membre != null)
				f._AdresseMembre(ContexteMetier, membre.Value);
			// May be null, in which case GetFactureDateExigibilite falls back to the invoice date.
			f._Facture["date_exigibilite"] = DateExigibilite;
			if (Sauvegarde) f.Sauvegarde(ContexteMetier, true);
			return f;
		}
		public static MetierFacture CreateOrFacture(ContexteMetier ContexteMetier, string No_LigVte, bool Sauvegarde, DateTime DateExigibilite, string No_Membre, string Nom,
			string Addr1, string Addr2, string Addr3, string Ville, string CodePostal, string Pays, string RaisonSociale, string CodeNaf, string Siret, string TvaIntra)
		{
			MetierFacture f = _Ouvrir(ContexteMetier, No_LigVte);
			// An empty No_Membre clears the member, so the invoice is addressed only by the given
			// name and address.
			f.SetFactureNoMembre(string.IsNullOrEmpty(No_Membre) ? (long?)null : Convert.ToInt64(No_Membre));
			f._Adresse(Nom, Addr1, Addr2, Addr3, Ville, CodePostal, Pays, RaisonSociale, CodeNaf, Siret, TvaIntra);
			f.SetFactureDateExigibilite(DateExigibilite);
			if (Sauvegarde) f.Sauvegarde(ContexteMetier, true);
			return f;
		}
		public static MetierFacture CreateOrFacture(ContexteMetier ContexteMetier, string No_LigVte, DateTime DateExigibilite, string Nom, string Addr1, string Addr2, string Addr3,
			string Ville, string CodePostal, string Pays, string RaisonSociale, string CodeNaf, string Siret, string TvaIntra, bool Sauvegarde)
		{
			// Passes a null member, so this overload always clears no_membre.
			return CreateOrFacture(ContexteMetier, No_LigVte, Sauvegarde, DateExigibilite, null, Nom, Addr1, Addr2, Addr3, Ville, CodePostal, Pays, RaisonSociale, CodeNaf, Siret, TvaIntra);
		}
		static MetierFacture _Ouvrir(ContexteMetier ContexteMetier, string No_LigVte)
		{
			if (string.IsNullOrEmpty(No_LigVte))
				throw new LException(LoadPack.Translate("Aucune vente à facturer"));
			// A sale that already has a current invoice gets a new version of it, never a second
			// independent invoice.
			string no = GetNoFactureFromLigVte(ContexteMetier, No_LigVte, true);
			if (!string.IsNullOrEmpty(no))
				return ModifyFromNoFacture(ContexteMetier, no);
			MetierFacture f = new MetierFacture();
			f._Facture["no_ligvte"] = Convert.ToInt64(No_LigVte);
			f._Facture["type_recepteur"] = (int)TypeRecepteurFacture.Membre;
			f._Facture["t_annulation"] = false;
			f._Facture["ticket"] = 0;
			// Filled now so the entry screen shows totals and a number; since the row stays in
			// creation, the save recomputes date, number and signature.
			f._AvantSauvegarde(ContexteMetier);
			return f;
		}
		void _AdresseMembre(ContexteMetier ContexteMetier, long No_Membre)
		{
			SetFactureNoMembre(No_Membre);
			// The address is the main one of the member's family; the member's company name is
			// used unless empty, then the address's one. With no matching row only no_membre is
			// set.
			ContexteMetier.SqlForEach("SELECT m.nom, a.adresse1, a.adresse2, a.adresse3, a.ville, a.code_postal, p.pays, coalesce(nullif(m.raisonsociale, ''), a.raisonsociale), m.code_naf, m.siret, m.tva_intra " +
				"FROM membre AS m LEFT JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient) LEFT JOIN adresses AS a ON (a.no_adresses = f.no_adresses) " +
				"LEFT JOIN pays AS p ON (p.no_pays = a.no_pays) WHERE m.no_membre = {0}", d =>
				{
					System.Data.IDataRecord r = d;
					// NULL columns become empty strings, which the setters store as they are.
					Func<int, string> s = i => r.IsDBNull(i) ? "" : r.GetValue(i).ToString();
					_Adresse(s(0), s(1), s(2), s(3), s(4), s(5), s(6), s(7), s(8), s(9), s(10));
				}, No_Membre);
		}
		void _Adresse(string Nom, string Addr1, string Addr2, string Addr3, string Ville, string CodePostal, string Pays, string RaisonSociale, string CodeNaf, string Siret, string TvaIntra)
		{
			SetFactureAcNom(Nom); SetFactureAcAddr1(Addr1); SetFactureAcAddr2(Addr2); SetFactureAcAddr3(Addr3);
			SetFactureAcVille(Ville); SetFactureAcCodePoste(CodePostal); SetFactureAcPays(Pays);
			SetFactureAcRaisonSociale(RaisonSociale); SetFactureAcCodeNaf(CodeNaf); SetFactureAcSiret(Siret); SetFactureAcTvaintra(TvaIntra);
		}

		/// <summary>
		/// Annule la facture (une nouvelle version annulée), enregistrée aussitôt si Sauvegarde.
		/// </summary>
		public void AnnulationFacture(ContexteMetier ContexteMetier, bool Sauvegarde)
		{
			// A saved invoice is never changed in place; a row still in creation is only flagged.
			if (!IsCreation())
				_NouvelleVersion();
			_Facture["t_annulation"] = true;
			if (Sauvegarde)
				this.Sauvegarde(ContexteMetier, true);
		}

		/// <summary>
		/// Avant l'écriture, et dès l'ouverture d'une nouvelle facture pour que sa saisie les montre : émetteur, totaux de
		/// la vente, numéro (donné de nouveau à l'écriture d'une première version), version et signature.
		/// </summary>
		void _AvantSauvegarde(ContexteMetier ContexteMetier)
		{
			if (!IsCreation()) return;
			long no_ligvte = Convert.ToInt64(_Facture["no_ligvte"]);
			ContexteMetier.SqlForEach("SELECT e.no_magasin, m.no_societe, l.no_rev_entite, (SELECT count(*) FROM detvte WHERE no_ligvte = l.no_ligvte), " +
				"(SELECT coalesce(sum(pvtht), 0) FROM detvte WHERE no_ligvte = l.no_ligvte), (SELECT coalesce(sum(pvtttc), 0) FROM detvte WHERE no_ligvte = l.no_ligvte) " +
				"FROM ligvte AS l LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) WHERE l.no_ligvte = {0}", d =>
				{
					System.Data.IDataRecord r = d;
					// Missing shop, company or revision stay null rather than 0.
					_Facture["no_magasin"] = r.IsDBNull(0) ? null : (object)r.GetInt64(0);
					_Facture["no_societe"] = r.IsDBNull(1) ? null : (object)r.GetInt64(1);
					_Facture["no_rev_entite"] = r.IsDBNull(2) ? null : (object)r.GetInt64(2);
					_Facture["nligne"] = Convert.ToInt32(r.GetValue(3));
					_Facture["pvht"] = Convert.ToDecimal(r.GetValue(4));
					_Facture["pvttc"] = Convert.ToDecimal(r.GetValue(5));
				}, no_ligvte);
			DateTime date = DateTime.Now;
			_Facture["datefacture"] = date;
			// Only a first version gets a new number; later versions keep the codefacture copied
			// from the row they replace.
			if (_Facture["no_first_facture"] == null)
			{
				// Rank is the count of first versions dated in the same year, plus one: after 41
				// of them the number is the four year digits followed by 000042.
				long rang = ContexteMetier.SqlQueryScalar<long>("SELECT count(*) FROM facture WHERE no_first_facture IS NULL AND extract(year FROM datefacture) = {0}", date.Year) + 1;
				_Facture["codefacture"] = string.Format("{0:yyyy}{1:000000}", date, rang);
			}
			_Facture["versionprogramme"] = typeof(MetierFacture).Assembly.GetName().Version.ToString();
			// The newest codecle in the whole table, whatever its sale; null only when the table
			// is empty, which marks this row as the first of the chain.
			string precedente = ContexteMetier.SqlQueryScalar<string>("SELECT codecle FROM facture ORDER BY no_facture DESC LIMIT 1");
			_Facture["codecle"] = Signature(precedente, GetFactureNumero(), date, GetFacturePVTTC(), GetFactureAnnulation());
			_Facture["t_firstfacture"] = precedente == null;
		}
		/// <summary>
		/// Signature chaînée d'une facture : empreinte de la signature précédente et de ses données.
		/// </summary>
		public static string Signature(string Precedente, string Numero, DateTime Date, decimal PVTTC, bool Annulation)
		{
			// Empty previous signature, number, date to the second, amount with two decimals in
			// invariant culture, and A when cancelled, joined by |; the first signature of a chain
			// therefore begins with |.
			string donnees = string.Join("|", Precedente ?? "", Numero, Date.ToString("yyyyMMddHHmmss"), PVTTC.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), Annulation ? "A" : "");
			// The first 8 bytes of the SHA-256 of the UTF-8 text, written as 16 uppercase hex
			// characters.
			using (SHA256 sha = SHA256.Create())
				return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(donnees)).Take(8).Select(b => b.ToString("X2")));
		}

		/// <summary>
		/// The numbers match those added to the list by ListCheckData.
		/// </summary>
		[ErreurAttribut(@"1 : La facture n'a pas de vente
		                  2 : Le nom du client facturé n'est pas défini")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> e = new List<int>();
			if (_Facture["no_ligvte"] == null) e.Add(1);
			// Either a name or a company name is enough.
			if (GetFactureAcNom() == "" && GetFactureAcRaisonSociale() == "") e.Add(2);
			return e;
		}
		#endregion

		#region Lecture
		/// <summary>
		/// A null column reads as the empty string, and stored values are trimmed.
		/// </summary>
		string _Texte(string Champ) { return ((string)_Facture[Champ] ?? "").Trim(); }

		public long? GetFactureNoFacture() { return (long?)_Facture["no_facture"]; }
		/// <summary>
		/// L'autre facture la plus récente de la vente : celle que remplace une facture ouverte en
		/// modification, celle qui a remplacé une facture lue.
		/// </summary>
		public long? GetFactureNoLastFacture() { return _Remplace ?? (long?)_Facture["no_last_facture"]; }
		public long? GetFactureNoMembre() { return (long?)_Facture["no_membre"]; }
		public long? GetFactureNoRevEntite() { return (long?)_Facture["no_rev_entite"]; }
		public string GetFactureNumero() { return _Texte("codefacture"); }
		public bool GetFactureAnnulation() { return (bool)(_Facture["t_annulation"] ?? false); }
		public int GetFactureTicket() { return Convert.ToInt32(_Facture["ticket"] ?? 0); }
		public int GetFactureNLigne() { return Convert.ToInt32(_Facture["nligne"] ?? 0); }
		public decimal GetFacturePVHT() { return Convert.ToDecimal(_Facture["pvht"] ?? 0m); }
		public decimal GetFacturePVTTC() { return Convert.ToDecimal(_Facture["pvttc"] ?? 0m); }
		public decimal MontantNet { get { return GetFacturePVTTC(); } }
		/// <summary>
		/// Due date, else invoice date, else today for a row not yet dated.
		/// </summary>
		public DateTime GetFactureDateExigibilite() { return (DateTime?)_Facture["date_exigibilite"] ?? (DateTime?)_Facture["datefacture"] ?? DateTime.Today; }
		public string GetVersionProgramme() { return _Texte("versionprogramme"); }
		public string GetCodeCleFacture() { return _Texte("codecle"); }
		public bool GetCodeCleFirstFacture() { return (bool)(_Facture["t_firstfacture"] ?? false); }
		public string GetFactureAcNom() { return _Texte("ac_nom"); }
		public string GetFactureAcAddr1() { return _Texte("ac_addr1"); }
		public string GetFactureAcAddr2() { return _Texte("ac_addr2"); }
		public string GetFactureAcAddr3() { return _Texte("ac_addr3"); }
		public string GetFactureAcVille() { return _Texte("ac_ville"); }
		public string GetFactureAcCodePoste() { return _Texte("ac_codepostal"); }
		public string GetFactureAcPays() { return _Texte("ac_pays"); }
		public string GetFactureAcRaisonSociale() { return _Texte("ac_raisonsociale"); }
		public string GetFactureAcCodeNaf() { return _Texte("ac_codenaf"); }
		public string GetFactureAcSiret() { return _Texte("ac_siret"); }
		public string GetFactureAcTvaintra() { return _Texte("ac_tvaintra"); }

		/// <summary>
		/// Totaux de la vente par taux de taxe.
		/// </summary>
		public List<TVAFacture> GetTVAFactures()
		{
			return _TVAs ?? new List<TVAFacture>();
		}
		void _LireTVAs(ContexteMetier ContexteMetier)
		{
			// Without a sale the previous list, or null, is left untouched.
			if (_Facture["no_ligvte"] == null) return;
			_TVAs = new List<TVAFacture>();
			// Lines are grouped by tax code and rate, a missing rate counting as 1, and listed in
			// rate order.
			ContexteMetier.SqlForEach("SELECT coalesce(code_tva::text, ''), coalesce(taxe1, 1), sum(pvtht), sum(pvtttc), sum(remiseartht), sum(remiseartttc), sum(remiseht), sum(remisettc) " +
				"FROM detvte WHERE no_ligvte = {0} GROUP BY 1, 2 ORDER BY 2", d =>
				{
					System.Data.IDataRecord r = d;
					Func<int, decimal> m = i => r.IsDBNull(i) ? 0m : Convert.ToDecimal(r.GetValue(i));
					// HT 100 and TTC 120 in a group give TVA 20.
					_TVAs.Add(new TVAFacture { CodeTVA = r.GetValue(0).ToString(), Taxe = m(1), PvtHT = m(2), PvtTTC = m(3), TVA = m(3) - m(2),
						RemiseArtHT = m(4), RemiseArtTTC = m(5), RemiseHT = m(6), RemiseTTC = m(7) });
				}, Convert.ToInt64(_Facture["no_ligvte"]));
		}

		/// <summary>
		/// Suffixe des mises en page propres au pays du magasin ("_CA" au Canada).
		/// </summary>
		public static string GetPaysNomFacture(long No_Pays)
		{
			TemplateObjet.SystemCaches.Pays pays = Parametre.CurrentUser.Params?.SystemCache?.Pays.GetByNo(No_Pays, false);
			// Only Canada, by its two-letter code, has a suffix; an unknown country or missing
			// cache gives "".
			return pays != null && pays.ISO3166a2 == "CA" ? "_CA" : "";
		}

		/// <summary>
		/// Factures pas encore imprimées des types de client donnés, d'un magasin ou d'une société.
		/// </summary>
		public static List<InfosFacture> GetFacturesNotPrintedForType(ContexteReplicateur ContexteMetier, TypeRecepteurFacture[] Types, string No_Magasin, string No_Societe)
		{
			List<InfosFacture> l = new List<InfosFacture>();
			List<object> args = new List<object>();
			// Only current versions never printed.
			string where = "f.dateimpression IS NULL AND f.no_last_facture IS NULL";
			if (Types != null && Types.Length > 0)
				where += " AND f.type_recepteur IN (" + string.Join(", ", Types.Select(t => (int)t)) + ")";
			// Placeholders are numbered by args.Count, so with both filters the shop is {0} and
			// the company {1}; with only the company it is {0}.
			if (!string.IsNullOrEmpty(No_Magasin)) { where += " AND f.no_magasin = {" + args.Count + "}"; args.Add(Convert.ToInt64(No_Magasin)); }
			if (!string.IsNullOrEmpty(No_Societe)) { where += " AND f.no_societe = {" + args.Count + "}"; args.Add(Convert.ToInt64(No_Societe)); }
			ContexteMetier.SqlForEach("SELECT f.no_facture, coalesce(m.mail, '') FROM facture AS f LEFT JOIN membre AS m ON (m.no_membre = f.no_membre) WHERE " + where + " ORDER BY f.no_facture",
				d => l.Add(new InfosFacture { NoFacture = d.GetInt64(0), MailCli = d.GetString(1) }), args.ToArray());
			return l;
		}
		#endregion

		#region Ecriture
		/// <summary>
		/// Null clears the member.
		/// </summary>
		public void SetFactureNoMembre(long? No_Membre) { _Facture["no_membre"] = No_Membre; }
		public void SetFactureDateExigibilite(DateTime Date) { _Facture["date_exigibilite"] = Date; }
		public void SetFactureAcNom(string Valeur) { _Facture["ac_nom"] = Valeur ?? ""; }
		public void SetFactureAcAddr1(string Valeur) { _Facture["ac_addr1"] = Valeur ?? ""; }
		public void SetFactureAcAddr2(string Valeur) { _Facture["ac_addr2"] = Valeur ?? ""; }
		public void SetFactureAcAddr3(string Valeur) { _Facture["ac_addr3"] = Valeur ?? ""; }
		public void SetFactureAcVille(string Valeur) { _Facture["ac_ville"] = Valeur ?? ""; }
		public void SetFactureAcCodePoste(string Valeur) { _Facture["ac_codepostal"] = Valeur ?? ""; }
		public void SetFactureAcPays(string Valeur) { _Facture["ac_pays"] = Valeur ?? ""; }
		public void SetFactureAcRaisonSociale(string Valeur) { _Facture["ac_raisonsociale"] = Valeur ?? ""; }
		public void SetFactureAcCodeNaf(string Valeur) { _Facture["ac_codenaf"] = Valeur ?? ""; }
		public void SetFactureAcSiret(string Valeur) { _Facture["ac_siret"] = Valeur ?? ""; }
		public void SetFactureAcTvaintra(string Valeur) { _Facture["ac_tvaintra"] = Valeur ?? ""; }
		#endregion
	}
}
