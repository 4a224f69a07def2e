using System;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepGestionBase.Replication;
using RepMetier;
using DalvaFen.Constantes;
using ralrifen_GestionStock.Metier.Vente;

namespace evroBex
{
	/// <summary>
	/// État d'une pièce du journal de la vente.
	/// </summary>
	public enum PieceStatus
	{
		EN_COURS
	}

	/// <summary>
	/// Members of the sale that the till (031) calls at its close and when it takes back a parked sale.
	/// </summary>
	public partial class MetierDebit
	{
		/// <summary>
		/// The sale numbered No_LigVte, read back from the base.
		/// </summary>
		public MetierDebit(ContexteMetier ContexteMetier, long No_LigVte) : this(MetierJourneeVente.LoadLigVte(ContexteMetier, No_LigVte, true, true))
		{
			Load(ContexteMetier, new ChampWhere("ligvte", string.Format("ligvte.no_ligvte = {0}", No_LigVte)));
		}

		public long NoMagasin { get { return _MetierJourneeVente.GetEntVteNoMagasin(); } }

		/// <summary>Number and date of the last receipt printed for this sale.</summary>
		public long? NumeroDernierRecuImprime { get; set; }
		public DateTime DateDernierRecuImprime { get; set; }

		/// <summary>
		/// The parked sales of the seller named Nom (returns when ModeAvoir) in the last Jours days: the sale
		/// (No_EntVte, as the till reads it back), its seller and its till.
		/// </summary>
		public RequeteSQL GetSQLChementDebit(bool ModeAvoir, string Nom, int Jours)
		{
			RequeteSQL q = new RequeteSQL("SELECT l.no_ligvte AS no_entvte, l.no_vendeur, e.caisse AS no_caisse FROM ligvte AS l JOIN entvte AS e USING (no_entvte) JOIN vendeur AS v USING (no_vendeur)" +
				" WHERE (l.flag & @attente) <> 0 AND lower(v.nom) = lower(@nom) AND (l.pvtttc < 0) = @avoir AND e.date_vte >= current_date - @jours ORDER BY l.no_ligvte");
			q.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, object>("attente", (int)DebitFlags.ENATTENTE));
			q.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, object>("nom", Nom));
			q.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, object>("avoir", ModeAvoir));
			q.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, object>("jours", Jours));
			return q;
		}

		/// <summary>
		/// The customers named Nom who have a parked sale: member first, the sale's seller in column 8.
		/// </summary>
		public RequeteSQL GetSQLClients(string Nom)
		{
			RequeteSQL q = new RequeteSQL("SELECT c.no_membre, m.nom, c.no_carte, l.no_ligvte, l.n_debit, e.caisse, e.no_magasin, l.pvtttc, l.no_vendeur" +
				" FROM ligvte AS l JOIN entvte AS e USING (no_entvte) JOIN carte AS c USING (no_carte) JOIN membre AS m ON (m.no_membre = c.no_membre)" +
				" WHERE (l.flag & @attente) <> 0 AND lower(m.nom) = lower(@nom) ORDER BY l.no_ligvte");
			q.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, object>("attente", (int)DebitFlags.ENATTENTE));
			q.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, object>("nom", Nom));
			return q;
		}

		/// <summary>
		/// The nature of the sale (its type of debit).
		/// </summary>
		public TypeDebit Nature { get { return GetLigVteTypeDebit(); } }

		/// <summary>
		/// The journal the sale is written to: the till's setting "CodeJournalVente" ("NF330", "NF330 RF", "ASSAME", or none).
		/// </summary>
		public string GetCodeJournal()
		{
			return Parametre.CurrentUser.Params?.GetString("CodeJournalVente") ?? "";
		}

		/// <summary>
		/// The sale takes the status given for its piece in the journal.
		/// </summary>
		public void UpdateStatus(ContexteMetier ContexteMetier, PieceStatus Status)
		{
			ContexteMetier.SendToReplicateur(new InsUpdateMagic("ligvte", new Field("statut_piece", (int)Status), GetLigVteNoLigVte()), DalvaFen.Constantes.RepPriorities.ASAP);
		}

		/// <summary>
		/// Writes the sale's piece in its journal (journal, sale, total, time), signed after the previous one.
		/// </summary>
		public void WriteNfPiece(ContexteMetier ContexteMetier)
		{
			MagicField cle = new MagicField("no_nf_piece");
			Instructions instructions = new Instructions
			{
				new InsInsertMagic("nf_piece", new Field[] { cle, new Field("journal", GetCodeJournal()), new Field("no_ligvte", GetLigVteNoLigVte()),
					new Field("pvtttc", GetTotalDetail()), new Field("heure", StringSQL.FormatSQLDateTime(DateTime.UtcNow)) }),
				new InsSignerVente("nf_piece", cle)
			};
			ContexteMetier.SendToReplicateur(instructions, DalvaFen.Constantes.RepPriorities.ASAP, new string[] { NoMagasin.ToString() }, true);
		}

		/// <summary>
		/// The sale is written: its lines, payments and day.
		/// </summary>
		public void Valider(ContexteMetier ContexteMetier)
		{
			Sauvegarde(ContexteMetier);
		}

		/// <summary>
		/// A receipt as a CSV file is asked when the customer's card asks for it (setting "TicketCsv").
		/// </summary>
		public bool IsCsvRequired()
		{
			return Parametre.CurrentUser.Params?.GetBool("TicketCsv") ?? false;
		}
	}
}
