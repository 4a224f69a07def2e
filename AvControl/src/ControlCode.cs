using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using VegaControl;

namespace AvControl
{
    /// <summary>
    /// Saisie d'un numéro de débit. Le numéro porte l'exercice dans ses 14 bits bas et le compteur au-dessus :
    /// il s'écrit « exercice-compteur » (5 + (3 &lt;&lt; 14) s'écrit « 5-3 »), un nombre seul se lit tel quel.
    /// </summary>
    public class ControlCode : VTextBox
    {
        private const int BitsExercice = 14;
        private const long MasqueExercice = (1L << BitsExercice) - 1;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long Value
        {
            get
            {
                long v;
                return Lire(Text, out v) ? v : 0;
            }
            set
            {
                long compteur = value >> BitsExercice;
                Text = compteur == 0 ? value.ToString() : (value & MasqueExercice) + "-" + compteur;
            }
        }

        /// <summary>Vrai si le texte est un numéro de débit ; sinon le signale sur la zone.</summary>
        public bool OnValidating()
        {
            long v;
            if (Lire(Text, out v))
                return true;
            new VCtrlHotSpot(this, LoadPack.Translate("Numéro incorrect"), LoadPack.Translate("Saisissez un numéro de débit (exercice-numéro)"), AvForm.HotSpot.VCtrlHotSpotMode.PopAndGo);
            return false;
        }

        private static bool Lire(string Texte, out long Valeur)
        {
            Valeur = 0;
            string[] parties = (Texte ?? "").Trim().Split('-');
            long exercice, compteur;
            if (parties.Length == 1)
                return long.TryParse(parties[0], out Valeur) && Valeur >= 0;
            if (parties.Length != 2 || !long.TryParse(parties[0], out exercice) || !long.TryParse(parties[1], out compteur)
                || exercice < 0 || exercice > MasqueExercice || compteur < 0)
                return false;
            Valeur = exercice + (compteur << BitsExercice);
            return true;
        }
    }
}
