/*
 * Holds the header of a barcode return entry and turns it into replication instructions for the
 * entmvtbar table. The insert and the update share one field list built by Champs, in which store
 * and collection numbers held as text become null or a long.
 */
using System;
using System.Linq;
using DalvaFen;
using RepGestionBase.Replication;

namespace SaisieCodeBarres.Retours
{
	/// <summary>
	/// En-tête d'une saisie de retour fournisseur par codes barres (entmvtbar).
	/// </summary>
	public class DatasRet
	{
		public string Reference = "";
		public DateTime Date = DateTime.Now;
		public string Libelle = "";
		public string No_Collection = Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut;
		public string No_Magasin = "";
		public OpMvt Type = OpMvt.RT;
		public OpMaj MAJ;
		public ListeSaisie ToRefresh;
		public bool bHasBeenModified;

		/// <summary>
		/// Maps "" or "%nil%" to null and otherwise parses a long: "12" gives 12, and non-numeric
		/// text makes Convert.ToInt64 throw.
		/// </summary>
		static object Nil(string No) { return No == "" || No == "%nil%" ? null : (object)Convert.ToInt64(No); }

		Field[] Champs()
		{
			return new[] { new Field("libelle", Libelle), new Field("no_collection", Nil(No_Collection)), new Field("no_magasin", Nil(No_Magasin)),
				new Field("date", Date), new Field("flag", (int)Type) };
		}

		public Instruction GetInstructionAdd()
		{
			// A new header also writes maj and quarantaine as 0, ahead of the shared fields.
			return new InsInsertMagic("entmvtbar", new[] { new Field("maj", 0), new Field("quarantaine", 0) }.Concat(Champs()).ToArray());
		}

		public Instruction GetInstructionAdd(string Code, int Qte)
		{
			return GestionBase.Add.EntMvtBar(Libelle, No_Collection, No_Magasin, Date, Type, Code, Qte);
		}

		public Instruction GetInstructionUpdate()
		{
			// The update targets the row whose internal number is Reference.
			return new InstUpdateNoInterne("entmvtbar", Champs(), Reference);
		}

		public bool IsSame(DatasRet Other)
		{
			// Compares only the stored header fields; MAJ, ToRefresh and bHasBeenModified are
			// ignored.
			return Reference == Other.Reference && No_Collection == Other.No_Collection && No_Magasin == Other.No_Magasin
				&& Libelle == Other.Libelle && Date == Other.Date && Type == Other.Type;
		}
	}
}
