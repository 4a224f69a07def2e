using Parametre;
using RepClient.RepMessaging;
using System;
using TemplateObjet.API;

namespace ImpressionDirect.Afficheur
{
    /// <summary>
    /// Renders one display row. Init stores the alignment or scroll mode, the text, the scroll
    /// period, the blink flag and the off/on durations, then resets the counters. Run1 and Run2 are
    /// called once per tick and target row 1 or row 2. They call _FormatChaine at the start of each
    /// redraw period, write the result (or blanks while blinking off), then let _Run count down the
    /// blink and redraw timers. Balise expands the &lt;date&gt;, &lt;heure&gt; and &lt;profil&gt;
    /// tags each time text is formatted.
    /// </summary>
    public class AfficheurUneLigne
    {
        /// <summary>
        /// Compteur d'affichage
        /// </summary>
        private int _CptChaine;

        private string _LigneEcran = "";
        private DalvaFen.Constantes.Afficheur.TypeAffichage _TypeAffichage;
        private string _Ligne;
        private int _Defilement;
        private bool _Clignotement;

        // Vitesse
        public static int Delay = 10;

        /// <summary>
        /// Blink phase: true while the text is shown, false while the row is blanked.
        /// </summary>
        private bool _Actif = true;
        /// <summary>
        /// Last text actually written. _Run compares it with _LigneEcran to decide whether to
        /// reformat early.
        /// </summary>
        private string _OldLigneEcran = "";
        /// <summary>
        /// Off and on durations of a blink, in the same millisecond units as Delay.
        /// </summary>
        private int _CliOff;
        private int _CliOn;

        private int _CptDefilement;
        private int _CptCligno;

        /// <summary>
        /// Initialisation
        /// </summary>
        public void ReInit()
        {
            this._CptChaine = 0;
            this._CptDefilement = 0;
            this._Actif = true;
            this._CptCligno = 0;
        }

        /// <summary>
        /// formate une chaine suivant son affichage
        /// </summary>
        private string _FormatChaine()
        {
            string Result = "";
            int gauche;

            switch (this._TypeAffichage)
            {
                case DalvaFen.Constantes.Afficheur.TypeAffichage.Droite:
                    // Droit pads on the left, so the text prints right-aligned.
                    Result = FormatString.PadLeft(Balise(_Ligne), AfficheurEpson.TailleX);
                    break;
                case DalvaFen.Constantes.Afficheur.TypeAffichage.Gauche:
                    Result = FormatString.PadRight(Balise(_Ligne), AfficheurEpson.TailleX);
                    break;
                case DalvaFen.Constantes.Afficheur.TypeAffichage.Centrer:
                    // Example with TailleX 20 and "HELLO": gauche = (20-5)/2 = 7. Left padding to
                    // 13 gives 8 spaces plus the text, then right padding fills to 20. Text longer
                    // than 20 gives a negative gauche, which is clamped to 0.
                    gauche = (AfficheurEpson.TailleX - _Ligne.Length) / 2;
                    if (gauche < 0)
                    {
                        gauche = 0;
                    }
                    Result = FormatString.PadRight(FormatString.PadLeft(Balise(_Ligne), AfficheurEpson.TailleX - gauche), AfficheurEpson.TailleX);
                    break;
                case DalvaFen.Constantes.Afficheur.TypeAffichage.DGauche:
                    // Example with "ABC" padded to 20 and offset 2: "C" plus 17 spaces, then " AB"
                    // is appended. The first 20 characters are kept, so the text moves one column
                    // left per call.
                    Result = Balise(_Ligne).PadRight(AfficheurEpson.TailleX);

                    if (this._CptChaine >= Result.Length) { this._CptChaine = 0; }
                    string Reste1 = Result.Substring(this._CptChaine);
                    if (Reste1.Length < AfficheurEpson.TailleX)
                    {
                        Reste1 += " " + Result.Substring(0, AfficheurEpson.TailleX - Reste1.Length);
                    }
                    Result = Reste1;
                    _CptChaine++;
                    break;
                case DalvaFen.Constantes.Afficheur.TypeAffichage.DDroit:
                    Result = Balise(_Ligne).PadRight(AfficheurEpson.TailleX);

                    if (this._CptChaine >= Result.Length) { this._CptChaine = 0; }
                    // Takes the last _CptChaine characters and follows them with a space and the
                    // start of the string. At offset 2 the row starts with three spaces before
                    // "ABC", so the text moves right one column per call.
                    string Reste = Result.Substring(Result.Length - this._CptChaine);
                    if (Reste.Length < AfficheurEpson.TailleX)
                    {
                        Reste += " " + Result.Substring(0, AfficheurEpson.TailleX - Reste.Length);
                    }
                    Result = Reste;

                    this._CptChaine++;
                    break;
            }



            // Keeps only the first TailleX characters, which trims the extra character the scroll
            // modes add.
            return Result.Substring(0, AfficheurEpson.TailleX);
        }

        /// <summary>
        /// Initialisation du mode textle
        /// </summary>
        public void Init(DalvaFen.Constantes.Afficheur.TypeAffichage TypeAffichage, string Ligne, int Defilement, bool Clignotement, int CliOff, int CliOn)
        {
            this._TypeAffichage = TypeAffichage;
            this._Ligne = Ligne;
            this._Defilement = Defilement;
            this._Clignotement = Clignotement;
            this._CliOff = CliOff;
            this._CliOn = CliOn;

            ReInit();
        }

        /// <summary>
        /// The scroll offset advances only when a new redraw period starts, because _FormatChaine
        /// is called only there.
        /// </summary>
        public void Run1(AfficheurEpson AfficheurEpson)
        {
            if (this._CptDefilement == 0)
            {
                this._LigneEcran = _FormatChaine();
                if (!this._Clignotement)
                {
                    AfficheurEpson.TextLigne1(this._LigneEcran);
                    this._OldLigneEcran = this._LigneEcran;
                }
            }
            // While blinking, a write happens only when a phase starts: the text in the on phase,
            // spaces in the off phase.
            if (this._Clignotement && this._CptCligno == 0)
            {
                if (this._Actif)
                {
                    AfficheurEpson.TextLigne1(this._LigneEcran);
                    this._OldLigneEcran = this._LigneEcran;
                }
                else
                {
                    AfficheurEpson.TextLigne1(" ".PadLeft(AfficheurEpson.TailleX));
                }
            }
            _Run();
        }
        public void Run2(AfficheurEpson AfficheurEpson)
        {
            if (this._CptDefilement == 0)
            {
                this._LigneEcran = _FormatChaine();
                if (!this._Clignotement)
                {
                    AfficheurEpson.TextLigne2(this._LigneEcran);
                    this._OldLigneEcran = this._LigneEcran;
                }
            }
            if (this._Clignotement && this._CptCligno == 0)
            {
                if (this._Actif)
                {
                    AfficheurEpson.TextLigne2(this._LigneEcran);
                    this._OldLigneEcran = this._LigneEcran;
                }
                else
                {
                    AfficheurEpson.TextLigne2(" ".PadLeft(AfficheurEpson.TailleX));
                }
            }
            _Run();
        }

        private void _Run()
        {
            if (this._Clignotement)
            {
                // Same countdown scheme as scrolling. The phase flips once the on duration (while
                // shown) or the off duration (while blanked) has elapsed.
                this._CptCligno -= AfficheurUneLigne.Delay;
                if (this._Actif && this._CptCligno - AfficheurUneLigne.Delay < -this._CliOn)
                {
                    this._CptCligno = 0;
                    this._Actif = !this._Actif;
                }
                else if (!this._Actif && this._CptCligno - AfficheurUneLigne.Delay < -this._CliOff)
                {
                    this._CptCligno = 0;
                    this._Actif = !this._Actif;
                }
            }

            this._CptDefilement -= AfficheurUneLigne.Delay;
            if (this._TypeAffichage == DalvaFen.Constantes.Afficheur.TypeAffichage.DDroit ||
                this._TypeAffichage == DalvaFen.Constantes.Afficheur.TypeAffichage.DGauche)
            {
                // Valeurs variables
                if (this._CptDefilement - AfficheurUneLigne.Delay < -this._Defilement)
                {
                    this._CptDefilement = 0;
                }
            }
            else
            {
                // Valeurs Fixes
                if (this._CptDefilement - AfficheurUneLigne.Delay < -1000 || this._LigneEcran != this._OldLigneEcran)
                {
                    this._CptDefilement = 0;
                }
            }
        }

        /// <summary>
        /// &lt;date&gt; and &lt;heure&gt; become the current short date and long time in the
        /// current culture. &lt;profil&gt; becomes the styled name of the connected user, or
        /// nothing when no user is connected. Donnee must not be null.
        /// </summary>
        public static string Balise(string Donnee)
        {
            Donnee = Donnee.Replace("<date>", string.Format("{0:d}", DateTime.Now));
            Donnee = Donnee.Replace("<heure>", string.Format("{0:T}", DateTime.Now));
            RepConnectedUser _u = LienSGBDM.SGBDM.Replicateur.CurrentUser;
            if (_u != null)
                Donnee = Donnee.Replace("<profil>", FormatString.StylePrenom(_u.Name));
            else
                Donnee = Donnee.Replace("<profil>", "");
            return Donnee;
        }
    }
}
