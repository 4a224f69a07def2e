/*
 * A plain field holder for cheque data: date, town, order text and amount.
 */
using System;

namespace Port
{
    public class OptionCheque
    {
        public DateTime Date;
        public string Ville;
        public string OrdreCheque;
        public decimal Montant;
    }
}
