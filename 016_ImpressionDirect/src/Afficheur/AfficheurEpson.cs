/*
 * Drives a two-line, TailleX-column customer display through the CodePos command layer over the
 * given port. When OptionIDirect.AvecPRN is set, every line write is wrapped: the display is
 * selected before the text and the printer is selected again afterwards. TextLigne1 and TextLigne2
 * hold GestionAfficheur.Monitor for the whole select–write–return sequence, so nothing else that
 * takes the same lock can interleave with it.
 */
using Port;

namespace ImpressionDirect.Afficheur
{
    public class AfficheurEpson : CodePos
    {
        /// <summary>
        /// Taille en X de l'afficheur
        /// </summary>
        public static int TailleX = 20;

        public AfficheurEpson(IPort Port) : base(Port) { }

        /// <summary>
        /// Sends the display-select command only when AvecPRN is set; otherwise it sends nothing.
        /// </summary>
        public void SurAfficheur()
        {
            if (ParamIDirect.OptionIDirect.AvecPRN)
            {
                Command(CodePos.Afficheur);
            }
        }

        public void RetourImprimante()
        {
            if (ParamIDirect.OptionIDirect.AvecPRN)
            {
                Command(CodePos.Imprimante);
            }
        }

        public void InitAfficheur()
        {
            // Cursor-off is sent only after the init command.
            Command(CodePos.InitPrint);
            CursorOff();
        }

        public void Text(string Text)
        {
            Write(Text);
        }

        public void CursorOff()
        {
            Command(CodePos.CurOff);
        }

        #region Scrolling

        #region Lcd 20Car x 2Lignes

        public void TextLigne1(string Text)
        {
            // Ensures the selection, the text and the return to the printer go out as one block
            // for every holder of Monitor.
            lock (GestionAfficheur.Monitor)
            {
                SurAfficheur();
                try
                {
                    Command(CodePos.WLigne1);
                    Write(Text);
                    // A carriage return (byte 13) ends each line write.
                    Write((byte)13);
                }
                finally
                {
                    // Runs even when Write throws, so the printer is selected again after a failed
                    // write.
                    RetourImprimante();
                }
            }
        }

        public void TextLigne2(string Text)
        {
            lock (GestionAfficheur.Monitor)
            {
                SurAfficheur();
                try
                {
                    Command(CodePos.WLigne2);
                    Write(Text);
                    Write((byte)13);
                }
                finally
                {
                    RetourImprimante();
                }
            }
        }
        #endregion

        #endregion

    }
}
