/*
 * Holds the direct-printing settings in one static instance, OptionIDirect, with defaults set by
 * field initializers. CodePos reads it on each write that needs a setting. InformationEpson
 * carries the switches and sizes used when converting characters and building commands. The other
 * fields hold per-device port options, print positions and layout values. Since CodePos reads
 * these fields at each call instead of keeping copies, a change applies from the next call.
 */
using Port;
using ImpressionDirect.IntfImpression;
using System.Drawing;
using logger;
using ImpressionDirect.Ticket;

namespace ImpressionDirect
{
    public class ParamIDirect
    {
        /// <summary>
        /// One port option set per output, each named by its field; all start unassigned.
        /// </summary>
        public TOptionPort 
            PortTicket, 
            PortBand, 
            PortTiroir, 
            PortCheque, 
            PortFacturette, 
            PortAfficheur,
            PortEltron,
            PortEltronCli,
            PortEltronCarte;

        public bool EditeLogo = true;
        public bool EditeRemiseTotal;
        public bool EditeTTelFaxMag = true;
        public bool EditeTMailMag = true;

        public string MessageDeFinDeTicket="";
        public string MessageDeFinDeTicketCP_Carte="";

        public bool EditeTicketCP_Carte = true;
        public string TitreCP_Carte = "";

        public TypeRegroupementTicket TypeRegroupement;
        public int NbLigneDebut = 0;
        public int ChRetourLigne = 0;
        public bool ChVertical = true;
        public bool EltronBon = false;
        public bool DirectBon = false;
        public bool EltronCli = false;
        public bool EltronCarte = false;
        public bool EltronAutoCli = false;

        /// <summary>
        /// The Ch* and BC* points are print positions for Write(Point, string). X is sent as the
        /// horizontal position and Y as the vertical one.
        /// </summary>
        public Point ChOrdre = new Point(0, 0);
        public Point ChVille = new Point(0, 0);
        public Point ChMontant1 = new Point(0, 0);
        public Point ChMontant2 = new Point(0, 0);
        public Point ChDate = new Point(0, 0);

        public Point BCMontantA = new Point(0, 0);
        public Point BCMontantB = new Point(0, 0);
        public Point BCVille1 = new Point(0, 0);
        public Point BCVille2 = new Point(0, 0);
        public Point BCClient = new Point(0, 0);
        public Point BCCodeClient = new Point(0, 0);
        public Point BCCodeBarreClient = new Point(0, 0);
        public Point BCCodeCheque = new Point(0, 0);
        public Point BCCodeBarreCheque = new Point(0, 0);
        public Point BCDateValidite = new Point(0, 0);
        public Point BCDateCreation = new Point(0, 0);
        public Point BCMagasin = new Point(0, 0);
        public int EltronX = 0;
        public int EltronY = 0;
        public int EltronX5 = 0;
        public int EltronY5 = 0;
        public int EltronX1 = 0;
        public int EltronY1 = 0;
        public int EltronX7 = 0;
        public int EltronY7 = 0;
        public int EltronDelay = 0;
        public int EltronDelay5 = 0;
        public int EltronDelay1 = 0;
        public int EltronDelay7 = 0;
        public int EltronXCli = 0;
        public int EltronYCli = 0;
        public int EltronDelayCli = 0;
        public int EltronXCarte = 0;
        public int EltronYCarte = 0;
        public int EltronDelayCarte = 0;
        public int EltronTypeCli = 1;

        public string EltronBonGencod = "";
        public bool EltronBonActif = false;
        public bool AvecPRN = true;

        public DalvaFen.Constantes.Afficheur.Commandes Commandes = DalvaFen.Constantes.Afficheur.Commandes.Default();
        public DalvaFen.Constantes.Afficheur.Commandes MessageFin = DalvaFen.Constantes.Afficheur.Commandes.DefaultFin();

        /// <summary>
        /// Created when the class is first used. CodePos reads OptionIDirect.InformationEpson in
        /// ConvertChar, CommandCodePage, PrintLogo, the barcode methods, CutTicket and
        /// EtoileTiketB. A replaced instance or a changed field therefore applies to the next such
        /// call.
        /// </summary>
        public static ParamIDirect OptionIDirect = new ParamIDirect();

        /// <summary>
        /// Payment flags read by the Z: the store's second currency (ZCaisse's FLAG_DEVISE, 256), the
        /// foreign currencies taken at a parity (counted in the other currencies' funds).
        /// </summary>
        public TRepSuperETF RepSuperETF = new TRepSuperETF();
        public class TRepSuperETF
        {
            public TFLAGS FLAGS = new TFLAGS();
            public class TFLAGS
            {
                /// <summary>
                /// Read-only behaviour constants; RGC_DEV_TRFINT and RGC_DEVISES both hold
                /// ComportementReglement.Devise.
                /// </summary>
                public readonly DalvaFen.ComportementReglement RGC_MULTIMONNAIE = DalvaFen.ComportementReglement.SDMonnaies;
                public readonly DalvaFen.ComportementReglement RGC_DEV_TRFINT = DalvaFen.ComportementReglement.Devise;
                public readonly DalvaFen.ComportementReglement RGC_DEVISES = DalvaFen.ComportementReglement.Devise;
            }
        }

        public TInformationEpson InformationEpson = new TInformationEpson();
        public class TInformationEpson
        {
            public TColonne LargeurTicket = new TColonne();
            public TColonne LargeurBande = new TColonne();
            public TColonne LargeurFacturette = new TColonne();

            /// <summary>
            /// Sent by CodePos.CommandCodePage through Convert.ToByte, so it must stay between 0
            /// and 255.
            /// </summary>
            public int CodePage = 0;
            /// <summary>
            /// Chooses which switch in CodePos.ConvertChar applies: false strips accents, while
            /// true maps some accented letters to single high characters.
            /// </summary>
            public bool SupportAccent = false;
            /// <summary>
            /// When false, ConvertChar sends the letter E in place of character 8364.
            /// </summary>
            public bool SupportEuro = false;
            /// <summary>
            /// When true, CutTicket sends the GS 'V' sequence instead of ESC 'i'.
            /// </summary>
            public bool NewCut = false;
            /// <summary>
            /// Gates only the barcode commands; PrintCodeBarre and PrintCodeBarreX still feed a
            /// line when it is false.
            /// </summary>
            public bool SupportCodeBarre = false;
            public int SautFin = 9;
            public int LargeurPixel = 180;
            /// <summary>
            /// Line spacing sent before the logo rows in PrintLogo. It is cast to byte there, so
            /// values above 255 keep only their low 8 bits.
            /// </summary>
            public int HauteurLigneLogo = 16;
            public int HauteurLigneNormal = 24;
            public decimal RapportImpression = 1;

            /// <summary>
            /// Character counts under PoliceA and PoliceB for one paper width; EtoileTiketB uses
            /// LargeurTicket.PoliceB as its line length.
            /// </summary>
            public class TColonne
            {
                public int PoliceA = 30;
                public int PoliceB = 40;
            }
        }
    }
}
