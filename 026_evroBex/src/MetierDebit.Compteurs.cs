/*
 * Keeps the sale's counters (articles, passages, points, gift amount and sale total, plus their
 * Tmp copies) as typed views over the _LigVte row, and resets them all together. The Tmp getters,
 * CptBonus and CarteIndex read a null column as zero. The other counters cast the stored value
 * directly. Points are written only through SetNPoint, which places them in the n_point or
 * pointflottant column according to the card's point option. N_PointFull adds the two columns back
 * together.
 */
namespace evroBex
{
    public partial class MetierDebit : RepMetier.CMetier
    {
        /// <summary>
        /// Clears every counter in one pass, including the Tmp copies and _Totalpoint, then drops
        /// the gifts through ResetCadeaux. SetNPoint(0) is used instead of setting N_Point so that
        /// pointflottant is zeroed as well.
        /// </summary>
        internal void CompteurAZero()
        {
            N_Article = 0;
            N_Passage = 0;
            SetNPoint(0);
            MontantCadeaux = 0M;
            Vente = 0M;
            _Totalpoint = 0;
            TmpN_Article = 0;
            TmpN_Passage = 0;
            TmpMontantCadeaux = 0M;
            TmpVente = 0M;
            ResetCadeaux();
        }

        /// <summary>
        /// Unlike CptBonus and CarteIndex, N_Point casts without a null check, so the n_point
        /// column must already hold an int.
        /// </summary>
        internal int N_Point { get { return (int)_LigVte["n_point"]; } set { _LigVte["n_point"] = value; } }
        internal int CptBonus { get { return _LigVte["cptbonus"] == null ? 0 : (int)_LigVte["cptbonus"]; } set { _LigVte["cptbonus"] = value; } }
        internal int CarteIndex { get { return _LigVte["carteindex"] == null ? 0 : (int)_LigVte["carteindex"]; } set { _LigVte["carteindex"] = value; } }
        /// <summary>
        /// Sums the two point columns. For example, n_point 0 and pointflottant 40 give 40, and a
        /// null pointflottant counts as 0.
        /// </summary>
        internal int N_PointFull { get { return (int)_LigVte["n_point"] + (_LigVte["pointflottant"] == null ? 0 : (int)_LigVte["pointflottant"]); } }
        internal int N_Article
        {
            get { return (int)_LigVte["n_article"]; }
            set { _LigVte["n_article"] = value; }
        }
        internal int N_Passage
        {
            get { return (int)_LigVte["n_passage"]; }
            set { _LigVte["n_passage"] = value; }
        }

        internal decimal MontantCadeaux
        {
            get { return (decimal)_LigVte["montant_cadeaux"]; }
            set { _LigVte["montant_cadeaux"] = value; }
        }
        internal decimal Vente
        {
            get { return (decimal)_LigVte["vente"]; }
            set { _LigVte["vente"] = value; }
        }

        internal int TmpN_Article
        {
            get { return (_LigVte["tmpn_article"] == null) ? 0 : (int)_LigVte["tmpn_article"]; }
            set { _LigVte["tmpn_article"] = value; }
        }
        internal int TmpN_Passage
        {
            get { return (_LigVte["tmpn_passage"] == null) ? 0 : (int)_LigVte["tmpn_passage"]; }
            set { _LigVte["tmpn_passage"] = value; }
        }
        internal decimal TmpMontantCadeaux
        {
            get { return (_LigVte["tmpmontantcadeaux"] == null) ? 0M : (decimal)_LigVte["tmpmontantcadeaux"]; }
            set { _LigVte["tmpmontantcadeaux"] = value; }
        }
        internal decimal TmpVente
        {
            get { return (_LigVte["tmpvente"] == null) ? 0M : (decimal)_LigVte["tmpvente"]; }
            set { _LigVte["tmpvente"] = value; }
        }
        
        /// <summary>
        /// Both columns are zeroed first, so a positive value stores nothing when there is no card
        /// or the card has no point option. With PointFlottant, 50 goes to pointflottant and
        /// n_point stays 0; otherwise 50 goes to n_point. A negative value goes straight to n_point
        /// without checking the card, and 0 leaves both columns at zero.
        /// </summary>
        public void SetNPoint(int Point)
        {
            N_Point = 0;
            this._LigVte["pointflottant"] = 0;
            if (Point > 0)
            {
                if (IsCarte())
                {
                    torbeZo.TPoint option = this.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                    if (option != null)
                    {
                        if (option.PointFlottant)
                        {
                            this._LigVte["pointflottant"] = Point;
                            N_Point = 0;
                        }
                        else
                        {
                            N_Point = Point;
                            this._LigVte["pointflottant"] = 0;
                        }
                    }
                }
            }
            else if (Point < 0)
            {
                N_Point = Point;
            }
        }
    }
}
