/*
 * Sends the drawer-open command through the printer port and records the event. Print ignores its
 * extra data and calls _Print, which checks the port, opens it, sends OpenTiroir only if the open
 * succeeded, and closes the port in a finally block.
 */
using Port;
using RepGestionBase;
using logger;
using LoadResources;
using static ImpressionDirect.ParamIDirect;

namespace ImpressionDirect.Tiroir
{
    public class TiroirEpson : CodePos, IEditPort
    {
        public TiroirEpson()
        {
        }

        #region IEditPort Members

        public void Print(ContexteMetier Source, params object[] donnees)
        {
            _Print(Source);
        }

        public void _Print(ContexteMetier Source)
        {
            if (!IsPort())
            {
                object[] p = { LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible") };
                throw new FENBEZO_Exception(150994989, p);
            }

            try
            {
                Open();

                if (IsOpen()) Command(OpenTiroir);

            }
            finally
            {
                Close();
            }

            // The audit and band log run only when no exception escaped the port steps, and they
            // still run when IsOpen returned false and no command was sent.
            Source.Logs.Audit(LoadPack.Translate("Ouverture tiroir"));
            //traitement du log pour les bands
            OptionIDirect.PortBand.PrintLogBand(Source, LoadPack.Translate("Ouverture tiroir"));
        }

        #endregion
    }
}
