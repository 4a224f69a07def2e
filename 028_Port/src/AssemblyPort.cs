/*
 * Holds one set of printing type names for each value of TypePortParam, kept in an array indexed
 * by the enum's integer value. Creating a ParamPort fills every slot with the same defaults:
 * strings of the form "Namespace.Type,Assembly", one for each kind of document or device action.
 * The static OptionPort field gives a single shared instance, built the first time the class is
 * used.
 */
using System;
using System.Xml.Serialization;
using RepGestionBase;
using Port.Params;
using evroBex;
using piu_GestionStock.Metier.Vente;
using CustomReports;

namespace Port
{
    public class ParamPort
    {
        /// <summary>
        /// Sized to the number of TypePortParam values. The code indexes it with (int)TypePort, so
        /// it works only if those values run from zero with no gaps; any other value would throw
        /// IndexOutOfRangeException.
        /// </summary>
        public AssemblyPort[] Assembly = new AssemblyPort[Enum.GetValues(typeof(TypePortParam)).Length];
        public ParamPort()
        {
            // Every slot must hold an object before _DefautPlug runs, because that method writes
            // fields into the existing element. Without this loop it would hit a null reference.
            for (int i = 0; i < Assembly.Length; i++)
            {
                Assembly[i] = new AssemblyPort();
            }

            // Applies the defaults to each port type in turn, so every slot ends up with identical
            // strings until something changes them.
            foreach (TypePortParam tp in Enum.GetValues(typeof(TypePortParam)))
            {
                _DefautPlug(tp);
            }
        }
       
        /// <summary>
        /// Overwrites all the type-name fields of the slot for TypePort with default values. Fields
        /// the caller set earlier are replaced.
        /// </summary>
        private void _DefautPlug(TypePortParam TypePort)
        {
            Assembly[(int)TypePort].Ticket = "ImpressionDirect.Ticket.TicketEpson,ImpressionDirect";
            Assembly[(int)TypePort].BandCaisse = "ImpressionDirect.BandeCaisse.BandeCaisseEpson,ImpressionDirect";
            Assembly[(int)TypePort].Tiroir = "ImpressionDirect.Tiroir.TiroirEpson,ImpressionDirect";
            Assembly[(int)TypePort].Cheque = "ImpressionDirect.Cheque.ChequeEpson,ImpressionDirect";
            Assembly[(int)TypePort].Facturette = "ImpressionDirect.Facturette.FacturetteEpson,ImpressionDirect";
            Assembly[(int)TypePort].Z = "ImpressionDirect.Z.ZEpson,ImpressionDirect";
            
            Assembly[(int)TypePort].Bon = "ImpressionDirect.Ticket.PBon,ImpressionDirect";
            Assembly[(int)TypePort].BonCD = "ImpressionDirect.Ticket.PBonCD,ImpressionDirect";
            Assembly[(int)TypePort].EditSaisieBarre = "ImpressionDirect.SaisieBar.EditSaisieBarre,ImpressionDirect";
            Assembly[(int)TypePort].EtiquetteBons = "ImpressionDirect.Eltron.EltronBon, ImpressionDirect";    
            Assembly[(int)TypePort].EtiquetteClient = "ImpressionDirect.Eltron.EltronCli, ImpressionDirect";
            Assembly[(int)TypePort].EtiquetteCarteInterne = "ImpressionDirect.Eltron.EltronCarteInterne, ImpressionDirect";
            Assembly[(int)TypePort].EditionDesVente = "ImpressionDirect.Edition.EditionDesVente, ImpressionDirect";
            Assembly[(int)TypePort].MessageDefectueux = "ImpressionDirect.Edition.EMessageDefectueux, ImpressionDirect";
            Assembly[(int)TypePort].TestImpressionTicket = "ImpressionDirect.Ticket.TestImpressionTicket, ImpressionDirect";
            Assembly[(int)TypePort].TestImpressionEltron = "ImpressionDirect.Eltron.TestImpressionEltron, ImpressionDirect";
            Assembly[(int)TypePort].TicketCartePrePayer = "ImpressionDirect.Ticket.TicketCartePrePayer, ImpressionDirect";
            Assembly[(int)TypePort].TicketService = "ImpressionDirect.Ticket.TicketService, ImpressionDirect";
            Assembly[(int)TypePort].ImpressionTransfert = "ImpressionDirect.SaisieBar.ImpressionTransfert, ImpressionDirect";
            Assembly[(int)TypePort].TicketCartePrePayerNF525 = "ImpressionDirect.Ticket.TicketCartePrePayerNF525, ImpressionDirect";
            Assembly[(int)TypePort].LogBand = "ImpressionDirect.BandeCaisse.LogBand,ImpressionDirect";          
            Assembly[(int)TypePort].ImpressionReservation = "ImpressionDirect.Edition.ImpressionReservation,ImpressionDirect";
        }



        /// <summary>
        /// Shared default instance, created by the static initializer when ParamPort is first
        /// accessed. Every user of OptionPort reads and changes this same object.
        /// </summary>
        public static ParamPort OptionPort = new ParamPort();
    }

    /// <summary>
    /// Plain container of type-name strings, one per printable document or device action. Each
    /// field starts as an empty string until ParamPort fills it.
    /// </summary>
    public class AssemblyPort
    {
        public AssemblyPort()
        {
        }
        public string Ticket = "";
        public string BandCaisse = "";
        public string Tiroir = "";
        public string Cheque = "";
        public string Facturette = "";
        public string Z ="";
        public string Bon = "";
        public string BonCD = "";
        public string EditSaisieBarre = "";
        public string EtiquetteBons = "";
        public string EtiquetteClient = "";
        public string EtiquetteCarteInterne = "";
        public string EditionDesVente = "";
        public string MessageDefectueux = "";
        public string TestImpressionTicket = "";
        public string TestImpressionEltron = "";
        public string TicketCartePrePayer = "";
        public string TicketService = "";
        public string ImpressionTransfert = "";
        public string TicketCartePrePayerNF525 = "";
        public string LogBand = "";
        public string ImpressionReservation = "";
    }
}
