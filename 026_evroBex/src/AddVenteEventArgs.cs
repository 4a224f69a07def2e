/*
 * Event data for a sale-line action: a code, a QueVeuxTu.TAction value, a quantity Qte and a
 * decimal Pv, all set by the four-argument constructor.
 */
using ralrifen_GestionStock;
using System;


namespace evroBex
{
    public class AddVenteEventArgs : EventArgs
    {
        public QueVeuxTu.TAction TAction;
        public string Code = "";
        public decimal Pv = 0;
        public int Qte = 0;

        public AddVenteEventArgs()
        {

        }

        public AddVenteEventArgs(string Code, QueVeuxTu.TAction TAction, int Qte, decimal Pv)
        {
            this.Code = Code;
            this.TAction = TAction;
            this.Qte = Qte;
            this.Pv = Pv;
        }
    }
}
