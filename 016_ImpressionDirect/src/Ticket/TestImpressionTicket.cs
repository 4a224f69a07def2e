/*
 * Prints a one-line test ticket. It checks the port, opens it, and sends initialisation, code
 * page, ticket selection, bold font A and a line feed. It then writes the test text, lets
 * TicketEpson.FinTicket append the ticket end, and cuts.
 */
using LoadResources;
using logger;
using Port;
using RepGestionBase;

namespace ImpressionDirect.Ticket
{
    public class TestImpressionTicket : CodePos, IEditPort
    {
        public TestImpressionTicket() { }
        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            _Print(ContexteMetier);
        }

        public void _Print(ContexteMetier ContexteMetier)
        {
            // The check comes before Open, so a misconfigured or unavailable port raises
            // FENBEZO_Exception without opening anything.
            if (!this.IsPort())
                throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            this.Open();
            try
            {
                Command(InitPrint);
                CommandCodePage();
                Command(SelectTicket);
                Command(FontAGras);
                Command(SautLigne);
                WriteLn(LoadPack.StringFormat("Impression de test"));
                TicketEpson.FinTicket(ContexteMetier, this);
                CutTicket();
            }
            finally
            {
                // The port is closed even when a command or FinTicket throws.
                this.Close();
            }
        }
    }
}
