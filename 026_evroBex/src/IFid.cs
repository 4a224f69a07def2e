/*
 * Declares the loyalty operations run against a MetierDebit, together with card total
 * accumulation, gift assignment and a minimum point value.
 */
using torbeZo;
using RepGestionBase;

namespace evroBex
{
    public interface IFid
    {
        void AddFidelite(MetierDebit MetierDebit);

        RepGestionBase.Replication.Instructions FinFidelite(MetierDebit MetierDebit);

        void CalculTotalCarte(MetierDebit MetierDebit, ref decimal MontantDeb, ref int QteDeb, TOptionCarte OptionCarte, TOptionCarte OptionCarteFitre = null);

        void SetCadeaux(ContexteMetier ContexteMetier, MetierDebit MetierDebit);

        int MinPoint
        {
            get;
        }
    }
}
