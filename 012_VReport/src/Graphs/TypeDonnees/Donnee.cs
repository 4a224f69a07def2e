/*
 * Holds one data point of a series: a legend text fixed at construction and a decimal value that
 * stays writable afterwards.
 */
namespace VReport.Graphs.TypeDonnees
{
    public class Donnee
    {
        private string _Legende = "";
        private decimal _Valeur;

        public Donnee(string Legende, decimal Valeur)
        {
            _Legende = Legende;
            _Valeur = Valeur;
        }

        public decimal Valeur
        {
            get { return _Valeur; }
            set { _Valeur = value; }
        }
        public string Legende
        {
            get
            {
                return _Legende;
            }
        }
    }
}
