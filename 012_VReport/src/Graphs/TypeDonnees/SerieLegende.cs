/*
 * Collects, for one legend text, the value that each series has under it. Valeurs and Series hold
 * one slot per series of the Stat, indexed by series position, and Stat fills them in
 * ReturneSeriesLegende. The previous and next links chain legends to their neighbours.
 */
namespace VReport.Graphs.TypeDonnees
{
    public class SerieLegende
    {
        #region  Constructeur
        public SerieLegende(string Legende, int NbSerie)
        {
            _Legende = Legende;
            _Valeurs = new decimal[NbSerie];
            _Series = new Serie[NbSerie];
            // Zero is the value kept by a series that has no point under this legend.
            for (int i = 0; i < NbSerie; i++)
            {
                _Valeurs[i] = 0;
            }
        }
        #endregion
        #region  Donnée Privée
        private decimal[] _Valeurs;
        private Serie[] _Series;
        private string _Legende = "";
        private SerieLegende _SeriePrecedante;
        private SerieLegende _SerieSuivante; internal SerieLegende SerieSuivante { get { return _SerieSuivante; } set { _SerieSuivante = value; } }
        internal SerieLegende SeriePrecedante { get { return _SeriePrecedante; } set { _SeriePrecedante = value; } }
        #endregion
        #region  Donnée Public
        public Serie[] Series { get { return _Series; } }
        public string Legende { get { return _Legende; } }
        public decimal[] Valeurs { get { return _Valeurs; } }
        #endregion
    }
}
