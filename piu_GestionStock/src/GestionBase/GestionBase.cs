/*
 * Builds the instructions that add, change or remove barcode entry headers and their lines:
 * inventories, receptions, movements, price changes and transfers. Add creates a header with maj
 * and quarantaine at 0 and nests its first line inside it as a child instruction. Update writes
 * fields on a row named by its number. Delete either quarantines a row or, for a header already in
 * quarantine, deletes it together with its lines. Valeur turns the text numbers sent by the entry
 * screens into field values, with empty or "%nil%" meaning no value.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase
{
	/// <summary>
	/// Valeurs des saisies codes barres : "%nil%" (ou vide) vaut null.
	/// </summary>
	static class Valeur
	{
		/// <summary>
		/// Empty, null or "%nil%" give null; any other text must be a whole number for
		/// Convert.ToInt64. For example, "42" gives 42L, while "abc" throws a FormatException.
		/// </summary>
		public static object De(string Texte)
		{
			return string.IsNullOrEmpty(Texte) || Texte == "%nil%" ? null : (object)Convert.ToInt64(Texte);
		}
		/// <summary>
		/// Numéro de l'en-tête d'une ligne : vide, la ligne prend le numéro de l'en-tête créé avec elle.
		/// </summary>
		public static Field Entete(string Table, string No_Entete)
		{
			// The number stays text. Empty or "%nil%" give an empty value: Entete("entinvbar",
			// null) yields field no_entinvbar = "", while "12" yields no_entinvbar = "12".
			return new Field("no_" + Table, string.IsNullOrEmpty(No_Entete) || No_Entete == "%nil%" ? "" : No_Entete);
		}
	}

	/// <summary>
	/// Instructions d'ajout des saisies codes barres (inventaires, réceptions, retours, changements
	/// de prix) : l'en-tête avec sa première ligne, ou une ligne d'un en-tête existant.
	/// </summary>
	public static class Add
	{
		/// <summary>
		/// Used alone, InvCode, RecCode, MvtCode and PrixCode add one line, not quarantined, to an
		/// existing header whose number is passed as text.
		/// </summary>
		public static Instruction InvCode(string Code, int Qte, string No_EntInvBar)
		{
			return new InsInsertMagic("invcode", Valeur.Entete("entinvbar", No_EntInvBar), new Field("code", Code), new Field("qte_d", Qte), new Field("quarantaine", 0));
		}
		/// <summary>
		/// Libelle and Date are stored as given, while the inventory and store numbers go through
		/// Valeur.De, so "%nil%" stores null.
		/// </summary>
		public static Instruction EntInvBar(string Libelle, string No_Invent, string No_Magasin, DateTime Date, string Code, int Qte)
		{
			Instruction i = new InsInsertMagic("entinvbar", new Field("libelle", Libelle), new Field("no_invent", Valeur.De(No_Invent)),
				new Field("no_magasin", Valeur.De(No_Magasin)), new Field("date", Date), new Field("maj", 0), new Field("quarantaine", 0));
			// An empty Code creates the header alone; otherwise its first line is nested as a
			// child with no header number, which ties it to this new header.
			if (!string.IsNullOrEmpty(Code))
				i.Instructions.Add(InvCode(Code, Qte, null));
			return i;
		}
		public static Instruction RecCode(string Code, int Qte, decimal PA, decimal PV, string No_EntRecBar)
		{
			return new InsInsertMagic("reccode", Valeur.Entete("entrecbar", No_EntRecBar), new Field("code", Code), new Field("qte_d", Qte),
				new Field("pa", PA), new Field("pv", PV), new Field("quarantaine", 0));
		}
		public static Instruction EntRecBar(string Libelle, string No_Collection, string No_Magasin, DateTime Date, decimal Coef_Pa, OpRec Type, string Code, int Qte, decimal PA, decimal PV, List<string> CdesLiees)
		{
			Instruction i = new InsInsertMagic("entrecbar", new Field("libelle", Libelle), new Field("no_collection", Valeur.De(No_Collection)),
				new Field("no_magasin", Valeur.De(No_Magasin)), new Field("date", Date), new Field("coef_pa", Coef_Pa), new Field("flag", (int)Type),
				new Field("maj", 0), new Field("quarantaine", 0));
			if (!string.IsNullOrEmpty(Code))
				i.Instructions.Add(RecCode(Code, Qte, PA, PV, null));
			// Linked orders go in as further children after the first line, each with an empty
			// header number; a null or empty CdesLiees adds none.
			Update.LiensRec(i, null, CdesLiees);
			return i;
		}
		public static Instruction MvtCode(string Code, int Qte, string No_EntMvtBar)
		{
			return new InsInsertMagic("mvtcode", Valeur.Entete("entmvtbar", No_EntMvtBar), new Field("code", Code), new Field("qte_d", Qte), new Field("quarantaine", 0));
		}
		public static Instruction EntMvtBar(string Libelle, string No_Collection, string No_Magasin, DateTime Date, OpMvt Type, string Code, int Qte)
		{
			Instruction i = new InsInsertMagic("entmvtbar", new Field("libelle", Libelle), new Field("no_collection", Valeur.De(No_Collection)),
				new Field("no_magasin", Valeur.De(No_Magasin)), new Field("date", Date), new Field("flag", (int)Type), new Field("maj", 0), new Field("quarantaine", 0));
			// Unlike EntInvBar and EntRecBar, this method and EntPrixBar always nest the first
			// line, even when Code is empty.
			i.Instructions.Add(MvtCode(Code, Qte, null));
			return i;
		}
		public static Instruction PrixCode(string Code, decimal PV, string No_EntPrixBar)
		{
			return new InsInsertMagic("prixcode", Valeur.Entete("entprixbar", No_EntPrixBar), new Field("code", Code), new Field("pv", PV), new Field("quarantaine", 0));
		}
		public static Instruction EntPrixBar(string Libelle, string No_Collection, string No_Magasin, DateTime Date, string No_SoldeEntete, string Code, decimal PV, int NDemarque)
		{
			Instruction i = new InsInsertMagic("entprixbar", new Field("libelle", Libelle), new Field("no_collection", Valeur.De(No_Collection)),
				new Field("no_magasin", Valeur.De(No_Magasin)), new Field("date", Date), new Field("no_soldeentete", Valeur.De(No_SoldeEntete)),
				new Field("ndemarque", NDemarque), new Field("maj", 0), new Field("quarantaine", 0));
			i.Instructions.Add(PrixCode(Code, PV, null));
			return i;
		}
	}

	/// <summary>
	/// Instructions de mise à jour des en-têtes et des lignes des saisies codes barres.
	/// </summary>
	public static class Update
	{
		/// <summary>
		/// Every update goes through here, naming the row by its number No in Table together with
		/// the fields to write.
		/// </summary>
		static Instruction Ligne(string Table, string No, params Field[] Champs)
		{
			return new InstructionUpdate(Table, Champs, No);
		}
		public static Instruction InvCode(string Code, int Qte, string No_EntInvBar, string No_InvCode)
		{
			return Ligne("invcode", No_InvCode, new Field("code", Code), new Field("qte_d", Qte));
		}
		public static Instruction EntInvBar(string Libelle, string No_Invent, string No_Magasin, DateTime Date, string No_EntInvBar)
		{
			return Ligne("entinvbar", No_EntInvBar, new Field("libelle", Libelle), new Field("no_invent", Valeur.De(No_Invent)),
				new Field("no_magasin", Valeur.De(No_Magasin)), new Field("date", Date));
		}
		public static Instruction RecCode(string Code, int Qte, decimal PA, decimal PV, string No_EntRecBar, string No_RecCode)
		{
			return Ligne("reccode", No_RecCode, new Field("code", Code), new Field("qte_d", Qte), new Field("pa", PA), new Field("pv", PV));
		}
		public static Instruction EntRecBar(string Libelle, string No_Collection, OpRec Type, string No_Magasin, DateTime Date, decimal Coef_Pa, List<string> CdesLiees, string No_EntRecBar)
		{
			Instruction i = Ligne("entrecbar", No_EntRecBar, new Field("libelle", Libelle), new Field("no_collection", Valeur.De(No_Collection)),
				new Field("flag", (int)Type), new Field("no_magasin", Valeur.De(No_Magasin)), new Field("date", Date), new Field("coef_pa", Coef_Pa));
			// Links are replaced, not merged. Every lienrecbar row of this header is deleted
			// first, with Erreur set to false, and the children that LiensRec appends next
			// re-insert the current CdesLiees. No_EntRecBar must be numeric, as Convert.ToInt64
			// throws otherwise.
			i.Instructions.Add(new InstructionDeleteWithCondition("lienrecbar", "no_entrecbar = {0}", new[] { new Field("no_entrecbar", Convert.ToInt64(No_EntRecBar)) }) { Erreur = false });
			LiensRec(i, No_EntRecBar, CdesLiees);
			return i;
		}
		/// <summary>
		/// Commandes liées à la réception (lienrecbar).
		/// </summary>
		internal static void LiensRec(Instruction Entete, string No_EntRecBar, List<string> CdesLiees)
		{
			// Each order number must parse as a long. With No_EntRecBar null, as Add.EntRecBar
			// passes, the link's no_entrecbar is empty, while Update.EntRecBar passes the header's
			// own number.
			foreach (string cde in CdesLiees ?? new List<string>())
				Entete.Instructions.Add(new InstInsertLienMagic("lienrecbar", new[] { Valeur.Entete("entrecbar", No_EntRecBar), new Field("no_entcde", Convert.ToInt64(cde)) }, true));
		}
		public static Instruction MvtCode(string Code, int Qte, string No_EntMvtBar, string No_MvtCode)
		{
			return Ligne("mvtcode", No_MvtCode, new Field("code", Code), new Field("qte_d", Qte));
		}
		public static Instruction PrixCode(string Code, decimal PV, string No_EntPrixBar, string No_PrixCode)
		{
			return Ligne("prixcode", No_PrixCode, new Field("code", Code), new Field("pv", PV));
		}
		public static Instruction EntPrixBar(string Libelle, string No_SoldeEntete, string No_Magasin, string No_Collection, DateTime Date, string No_EntPrixBar, int NDemarque)
		{
			return Ligne("entprixbar", No_EntPrixBar, new Field("libelle", Libelle), new Field("no_soldeentete", Valeur.De(No_SoldeEntete)),
				new Field("no_magasin", Valeur.De(No_Magasin)), new Field("no_collection", Valeur.De(No_Collection)), new Field("date", Date), new Field("ndemarque", NDemarque));
		}
	}

	/// <summary>
	/// Instructions de suppression : une ligne de saisie est mise en quarantaine ; un en-tête
	/// actif est mis en quarantaine, un en-tête déjà en quarantaine est effacé avec ses lignes.
	/// </summary>
	public static class Delete
	{
		/// <summary>
		/// A line is only ever put in quarantine here, never deleted outright.
		/// </summary>
		static Instruction Ligne(string Table, string No)
		{
			return new InstructionQuarantaine(Table, No);
		}
		static Instruction Entete(string Table, string TableLignes, string No, string Quarantaine)
		{
			// Only "1", or "true" in any letter case, counts as already quarantined. "0", "False",
			// empty or null put the header in quarantine instead of deleting it.
			if (Quarantaine != "1" && !string.Equals(Quarantaine, "True", StringComparison.OrdinalIgnoreCase))
				return new InstructionQuarantaine(Table, No);
			Instruction i = new InstructionDelete(Table, No);
			// With a lines table, every line of the header is deleted through its no_<table>
			// column; for entinvbar the condition is no_entinvbar = {0} on invcode. No must be
			// numeric.
			if (TableLignes != null)
				i.Instructions.Add(new InstructionDeleteWithCondition(TableLignes, "no_" + Table + " = {0}", new[] { new Field("no_" + Table, Convert.ToInt64(No)) }) { Erreur = false });
			return i;
		}
		public static Instruction InvCode(string No_InvCode, string No_EntInvBar) { return Ligne("invcode", No_InvCode); }
		public static Instruction RecCode(string No_RecCode, string Code) { return Ligne("reccode", No_RecCode); }
		public static Instruction MvtCode(string No_MvtCode, string No_Article) { return Ligne("mvtcode", No_MvtCode); }
		public static Instruction PrixCode(string No_PrixCode, string Code) { return Ligne("prixcode", No_PrixCode); }
		public static Instruction TraCode(string No_TraCode, string No_EntTraBar) { return Ligne("tracode", No_TraCode); }
		public static Instruction EntInvBar(string No_EntInvBar, string Quarantaine) { return Entete("entinvbar", "invcode", No_EntInvBar, Quarantaine); }
		public static Instruction EntRecBar(string No_EntRecBar, string Quarantaine) { return Entete("entrecbar", "reccode", No_EntRecBar, Quarantaine); }
		public static Instruction EntMvtBar(string No_EntMvtBar, string Quarantaine) { return Entete("entmvtbar", "mvtcode", No_EntMvtBar, Quarantaine); }
		public static Instruction EntPrixBar(string No_EntPrixBar, string Quarantaine) { return Entete("entprixbar", "prixcode", No_EntPrixBar, Quarantaine); }
		public static Instruction EntTraBar(string No_EntTraBar, string Quarantaine) { return Entete("enttrabar", "tracode", No_EntTraBar, Quarantaine); }
		/// <summary>
		/// si_entcdecli has no lines table, so once quarantined it is deleted on its own.
		/// </summary>
		public static Instruction Si_EntCdeCli(string No_Si_EntCdeCli, string Quarantaine) { return Entete("si_entcdecli", null, No_Si_EntCdeCli, Quarantaine); }
	}

	/// <summary>
	/// Codes d'erreur des saisies d'inventaire.
	/// </summary>
	public static class EGSIMErrors
	{
		public const int ERR_UPDATEENTETEFIND = 0x100001E;
	}

	/// <summary>
	/// Messages d'aide des en-têtes de saisie sur portable.
	/// </summary>
	public static class TypeMessagesEntetePDA
	{
		public const int IPA_MSGsaiDATE = 150994945;
	}
}
