/*
 * Accumulates one day's till figures for a store and register: turnover by sale type, item counts,
 * promotion and discount amounts, and payment totals. Sale rows arrive one at a time through
 * AddDebitLine, which reads each column at the index given by a FeuilleJourneeColumnsDescriber.
 * Payments arrive through AddReglement, which totals them both for the whole day and per debit.
 * Every total is a running sum over all the rows and payments given to the instance.
 */
using System;
using System.Collections.Generic;
using VReport;
using InfosReaders;


namespace EditionsSpec.FeuilleJournee
{
   class FeuilleJourneeJourneeData
   {
        /// <summary>
        /// Defaults to the moment the object is built, not to the start of the day.
        /// </summary>
        public DateTime Date = DateTime.Now;

        public InfosMagasin Magasin;

        public int NoCaisse;

        public string Libelle = "";

        /// <summary>
        /// Keyed by debit identifier; AddReglement creates an entry the first time a debit receives
        /// a nonzero payment.
        /// </summary>
        public Dictionary<object, FeuilleJourneeDebitData> Debits = new Dictionary<object, FeuilleJourneeDebitData>();

        /// <summary>
        /// Day-wide payment totals keyed by payment identifier; Qty counts the payments and Amount
        /// sums them.
        /// </summary>
        public Dictionary<object, Reglement> Reglements = new Dictionary<object, Reglement>();

        public decimal CA_Normal;
        public decimal CA_Solde;
        public decimal CA_Retour;
        public decimal CA_Defectueux;
        public decimal CA_Promotion;
        public decimal CA_Remise;

        public int NbRetours;
        public int NbDefectueux;
        public int NbVendus;

        public decimal FondCaisseInitial;
        public decimal RemiseEnBanqueEspece;

        public class Reglement
        {
            public int Qty;
            public decimal Amount;
        }

        public void AddReglement(object NoDebit, object NoReglement, decimal Amount)
        {
            // Zero amounts are dropped before any entry is created, so a payment key or debit only
            // appears once it has a nonzero amount.
            if (Amount == decimal.Zero) return;

            if (!Reglements.ContainsKey(NoReglement)) Reglements.Add(NoReglement, new Reglement());
            Reglement R = Reglements[NoReglement];
            R.Qty++;
            R.Amount += Amount;

            // The same amount is recorded again under the debit, so the per-debit figures added
            // here mirror the day-wide ones.
            if (!Debits.ContainsKey(NoDebit)) Debits.Add(NoDebit, new FeuilleJourneeDebitData());
            if (!Debits[NoDebit].Reglements.ContainsKey(NoReglement)) Debits[NoDebit].Reglements.Add(NoReglement, new Reglement());
            R = Debits[NoDebit].Reglements[NoReglement];
            R.Qty++;
            R.Amount += Amount;
        }

        public decimal Amount_RFS;
        public decimal Amount_Solde;
        public decimal Amount_Promo;
        public decimal Amount_Remises;
        public decimal Amount_Gratuit;

        public Dictionary<object, bool> DebitsAvecAchat = new Dictionary<object, bool>();
        public Dictionary<object, bool> ClientsAvecAchat = new Dictionary<object, bool>();

        public void AddDebitLine(FeuilleJourneeColumnsDescriber ColumnsDescriber, object[] SqlRow)
        {
            decimal PrixVente = 0;
            decimal Ecart = 0;
            decimal RemiseCaisse = 0;
            int Qty = 0;
            FeuilleJourneeTypeLigne TypeVente = FeuilleJourneeTypeLigne.Normale;

            // A null or DBNull column keeps its default: the Normale type and zero for the
            // quantity and amounts.
            if ((SqlRow[ColumnsDescriber.NatureVente.DataIndex] != DBNull.Value) && (SqlRow[ColumnsDescriber.NatureVente.DataIndex] != null)) TypeVente = (FeuilleJourneeTypeLigne)Convert.ToInt32(SqlRow[ColumnsDescriber.NatureVente.DataIndex]);
            if ((SqlRow[ColumnsDescriber.Qte.DataIndex] != DBNull.Value) && (SqlRow[ColumnsDescriber.Qte.DataIndex] != null)) Qty = Convert.ToInt32(SqlRow[ColumnsDescriber.Qte.DataIndex]);
            if ((SqlRow[ColumnsDescriber.Ecart.DataIndex] != DBNull.Value) && (SqlRow[ColumnsDescriber.Ecart.DataIndex] != null)) Ecart = Convert.ToDecimal(SqlRow[ColumnsDescriber.Ecart.DataIndex]);
            if ((SqlRow[ColumnsDescriber.RemiseCaisse.DataIndex] != DBNull.Value) && (SqlRow[ColumnsDescriber.RemiseCaisse.DataIndex] != null)) RemiseCaisse = Convert.ToDecimal(SqlRow[ColumnsDescriber.RemiseCaisse.DataIndex]);
            if ((SqlRow[ColumnsDescriber.PrixVente.DataIndex] != DBNull.Value) && (SqlRow[ColumnsDescriber.PrixVente.DataIndex] != null)) PrixVente = Convert.ToDecimal(SqlRow[ColumnsDescriber.PrixVente.DataIndex]);

            // A line with no Critere value adds its full sale price to Amount_RFS, whatever its
            // type.
            if ((SqlRow[ColumnsDescriber.Critere.DataIndex] == null) || (SqlRow[ColumnsDescriber.Critere.DataIndex] is DBNull)) Amount_RFS += PrixVente;

            if (RemiseCaisse != decimal.Zero) Amount_Remises += RemiseCaisse;

            object NoClientAchat = null;
            // Column 2 is read by fixed position, not through the describer.
            if ((SqlRow[2] != DBNull.Value) && (SqlRow[2] != null)) NoClientAchat = SqlRow[2];

            int TotalDebitLine = 0;

            // Each branch subtracts the till discount from the price. For example, a Normale line
            // with PrixVente 50, RemiseCaisse 5 and Qty 2 adds 45 to CA_Normal, 5 to
            // Amount_Remises and 2 to NbVendus. A type that matches no case changes nothing here.
            switch (TypeVente)
            {
                case FeuilleJourneeTypeLigne.Normale:
                    CA_Normal += PrixVente - RemiseCaisse;
                    TotalDebitLine += Qty;
                    break;

                case FeuilleJourneeTypeLigne.Defectueux:
                    CA_Defectueux += PrixVente - RemiseCaisse;
                    // The quantity is subtracted, so a line of -2 raises both counts by 2; a
                    // defective item also counts as a return.
                    NbDefectueux -= Qty;
                    NbRetours -= Qty;
                    break;

                case FeuilleJourneeTypeLigne.Gratuit:
                    // Free items add no turnover, only their Ecart.
                    Amount_Gratuit += Ecart;
                    TotalDebitLine += Qty;
                    break;

                case FeuilleJourneeTypeLigne.Promotion:
                    CA_Promotion += PrixVente - RemiseCaisse;
                    Amount_Promo += Ecart;
                    TotalDebitLine += Qty;
                    break;

                case FeuilleJourneeTypeLigne.Remise:
                    CA_Remise += PrixVente - RemiseCaisse;
                    // Amount_Remises can take both this Ecart and the RemiseCaisse added above.
                    Amount_Remises += Ecart;
                    TotalDebitLine += Qty;
                    break;

                case FeuilleJourneeTypeLigne.Retour:
                    CA_Retour += PrixVente - RemiseCaisse;
                    NbRetours -= Qty;
                    break;

                case FeuilleJourneeTypeLigne.Solde:
                    CA_Solde += PrixVente - RemiseCaisse;
                    Amount_Solde += Ecart;
                    TotalDebitLine += Qty;
                    break;
            }

            // Only counted sale types with a nonzero quantity reach here; Retour and Defectueux
            // never do.
            if (TotalDebitLine != 0)
            {
                NbVendus += TotalDebitLine;

                // Keyed by the column-2 client value, each value recorded once; a row with no
                // client is skipped.
                if ((NoClientAchat != null) && !DebitsAvecAchat.ContainsKey(NoClientAchat)) DebitsAvecAchat.Add(NoClientAchat, true);
            }
        }
    }
}
