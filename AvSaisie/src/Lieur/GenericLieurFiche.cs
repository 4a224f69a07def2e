using Listes;

namespace AvSaisie.Lieur
{
    /// <summary>
    /// Ties a list's lines to the model (critmod) each one shows: _No_Critmod gives the model of the selected line,
    /// read from the line's reference (lists whose reference is no_critmod) or from one of its SqlAddColSelect fields.
    /// </summary>
    public class GenericLieurFiche
    {
        protected readonly ListeAvecBouton _Liste;
        int _AddCol = -1;

        public GenericLieurFiche(ListeAvecBouton Liste)
        {
            _Liste = Liste;
        }

        /// <summary>The model is the Index-th field of the list's SqlAddColSelect.</summary>
        public static GenericLieurFiche CreateForAddCol(Browse.Browse Liste, int Index)
        {
            return new GenericLieurFiche(Liste) { _AddCol = Index };
        }

        public virtual string _No_Critmod
        {
            get
            {
                if (!_Liste.SelectValide())
                    return "";
                object No = _AddCol >= 0 ? ((Browse.Browse)_Liste).GetCustomData(_AddCol) : _Liste.Items[_Liste.Selected].data[_Liste.Columns.Count].donnee;
                return No == null ? "" : No.ToString();
            }
        }
    }
}
