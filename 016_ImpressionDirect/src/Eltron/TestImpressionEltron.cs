/*
 * Sends a fixed test label to the configured port: a single text line printed once, followed by
 * further raw printer commands, all written between Open and Close so the port is released even if
 * a write throws.
 */
using logger;
using LoadResources;
using Port;
using RepGestionBase;

namespace ImpressionDirect.Eltron
{
    public class TestImpressionEltron : CodePos, IEditPort
    {
        #region IEditPort Membres

        public TestImpressionEltron()
        {
            AttentAfficheur = false;
        }

        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            _Print(ContexteMetier);
        }

        public void _Print(ContexteMetier ContexteMetier)
        {
            // The port is checked before opening, so a missing or misconfigured port raises the
            // localized error and nothing is written.
            if (!IsPort())
            {
                throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            }

            Open();
            try
            {
                Write("N\nD15\n");
                Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", 350, 250, "Impression de test Eltron"));
                Write(string.Format("P{0}\n", 1));
                Write("\x1B" + "EPL2\n");
                Write("^@\n");
                Write("I8,0,001\n");

            }
            finally
            {
                Close();
            }
        }
        #endregion
    }
}
