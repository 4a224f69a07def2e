/*
 * Cycles through an array of text lines on both display rows and moves one line forward each
 * period. Init stores the lines, the period and the direction, then resets the counters. Run is
 * meant to be called once per tick of AfficheurUneLigne.Delay milliseconds. It redraws only when
 * _CptDefilement is 0, then counts down and advances _CptScroll, which wraps to 0. Values other
 * than DHaut and DBas draw nothing but still advance the index. _Lignes must hold at least one
 * entry, because it is indexed before any length check.
 */
namespace ImpressionDirect.Afficheur
{
    public class AfficheurScroll
    {
        /// <summary>
        /// Current step, kept in 0.._Lignes.Length-1 by the wrap in Run.
        /// </summary>
        private int _CptScroll;
        private string[] _Lignes;
        private DalvaFen.Constantes.Afficheur.TypeGestionLigne _TypeGestionLigne;

        // Vitesse de défilement
        private int _Defilement;

        // Compteur de défilement
        private int _CptDefilement;

        public void ReInit()
        {
            this._CptScroll = 0;
            this._CptDefilement = 0;
        }
        public void Run(AfficheurEpson AfficheurEpson)
        {
            // Draws only at the start of each period; the calls in between just count down.
            if (this._CptDefilement == 0)
            {
                if (this._TypeGestionLigne == DalvaFen.Constantes.Afficheur.TypeGestionLigne.DHaut)
                {
                    AfficheurEpson.TextLigne1(TemplateObjet.API.FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_CptScroll]), AfficheurEpson.TailleX));
                    // The last line is paired with a blank second row.
                    if (_CptScroll + 1 < _Lignes.Length)
                    {
                        AfficheurEpson.TextLigne2(TemplateObjet.API.FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_CptScroll + 1]), AfficheurEpson.TailleX));
                    }
                    else
                    {
                        AfficheurEpson.TextLigne2(" ".PadRight(AfficheurEpson.TailleX));
                    }
                }
                else if (this._TypeGestionLigne == DalvaFen.Constantes.Afficheur.TypeGestionLigne.DBas)
                {

                    AfficheurEpson.TextLigne1(TemplateObjet.API.FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_Lignes.Length - _CptScroll - 1]), AfficheurEpson.TailleX));
                    if (_Lignes.Length - _CptScroll < _Lignes.Length)
                    {
                        AfficheurEpson.TextLigne2(TemplateObjet.API.FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_Lignes.Length - _CptScroll]), AfficheurEpson.TailleX));
                    }
                    else
                    {
                        AfficheurEpson.TextLigne2(" ".PadRight(AfficheurEpson.TailleX));
                    }
                }
            }
            // The counter goes negative in Delay steps. With Delay 10 and Defilement 100, it
            // reaches -100 after 9 calls (not below -100). After the 10th call it is -110, so the
            // test passes and the next line is shown.
            this._CptDefilement -= AfficheurUneLigne.Delay;
            if (this._CptDefilement - AfficheurUneLigne.Delay < -this._Defilement)
            {
                this._CptDefilement = 0;

                this._CptScroll++;
                if (this._CptScroll >= _Lignes.Length)
                {
                    this._CptScroll = 0;
                }
            }
        }

        /// <summary>
        /// Initialisation du mode textle
        /// </summary>
        public void Init(string[] Lignes, int Defilement, DalvaFen.Constantes.Afficheur.TypeGestionLigne TypeGestionLigne)
        {
            this._Lignes = Lignes;
            this._TypeGestionLigne = TypeGestionLigne;
            this._Defilement = Defilement;
            ReInit();
        }
    }
}
