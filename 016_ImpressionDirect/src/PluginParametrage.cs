/*
 * Declares the ImpressionDirect plugin's hardware and ticket-printing settings, then copies the
 * chosen values into the shared ParamIDirect.OptionIDirect object. SetParamsList builds a tree:
 * each category names its parent category, each parameter names its category, and each dependency
 * links a parameter to a logical switch. ApplyParams reads the values back by the same string keys
 * and converts each one to the type the options object expects. The two methods must therefore
 * agree on every key and on the value type of each registered default. The two customer-display
 * command values are written under the Afficheur.GestionAfficheur.Monitor lock; every other field
 * is written without it.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using VReport;

using ManagedReports;

using LoadResources;

using PlugIns;

using DalvaFen;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using ParamsControl = TemplateObjet.ParamsControl;
using Constantes = DalvaFen.Constantes;
namespace ImpressionDirect
{
	public partial class PluginParametrage: PlugIns.Plugin
	{

		/// <summary>
		/// The explicit values 0 and 1 fix the integer each member converts to, so a stored or cast
		/// integer keeps its meaning even if the members are reordered.
		/// </summary>
		private enum TypeSerial {
			RS9600 = 0,
			RS19200 = 1
		}

		/// <summary>
		/// The explicit values 0, 1 and 2 pin the integer behind each member in the same way, so
		/// casts between this enum and int stay stable if the members are reordered.
		/// </summary>
		private enum TypePerif {
			OneFonction = 0,
			TwoFonction = 1,
			FourFonction = 2
		}


		/// <summary>
		/// Registers the plugin's categories, parameters and dependencies in Params. It reads no
		/// stored values, so it only shapes the parameter tree, the defaults and the links between
		/// parameters. Within this method, each category whose parent is also created here is added
		/// after that parent: ParamHardware comes first, then ParamsImprimanteTicket, ParamsCheque
		/// and ParamsEltron, and then their children.
		/// </summary>
		public override void SetParamsList(ParamsControl.ParamsSet Params)
		{
			// The base Plugin registers its own items into the same set before this plugin adds
			// its own, so the calls below extend what the base already put there.
			base.SetParamsList(Params);
			// This is the root of the plugin's hardware branch. The empty first argument gives it
			// no parent, and ParamHardware is the id that ParamsImprimanteTicket, ParamsAfficheur
			// and ParamsEltron name below as their parent. This overload takes the parent, the id,
			// the label and then a key string.
			Params.AddCategory(new ParamsControl.ParamCategory("", "ParamHardware", LoadPack.Translate("Paramétrage du matériel"), "paramHardware"));
			// This overload takes the parent id, the new id, a numeric rank (0 here) and the
			// label. Every ticket-printer category below, whether for ports, hardware, widths or
			// cheques, descends from ParamsImprimanteTicket.
			Params.AddCategory(new ParamCategory("ParamHardware", "ParamsImprimanteTicket", 0, LoadPack.Translate("Imprimante ticket")));
			// A logical switch that is stored locally and defaults to false. Its trailing
			// description argument is an empty string, unlike the other parameters in this method,
			// which all pass a translated description.
			Params.AddParam(new Param("ParamsImprimanteTicket", "ImpreReservationTicket", LoadPack.Translate("Impression des bons de réservation sur imprimante ticket"), ParamType.Logic, false, ParamLocation.Local, ""));

			// The category for the printer ports has rank 10 under ParamsImprimanteTicket. The
			// hardware, width and cheque categories that follow use 30, 40 and 50.
			Params.AddCategory(new ParamCategory("ParamsImprimanteTicket", "ParamsPortTicket", 10, LoadPack.Translate("Port de(s) imprimante(s) tickets")));

			// This parameter is built with CreateAutoParam rather than the constructor. Its
			// default is TypeImprimantes.NonDefinit, and AutoConfig, a method of this partial
			// class, is handed over as the Param.AutoConfigureHandler delegate, so the parameter
			// set can call back into the plugin for it. Its rank of 10 is the lowest in the port
			// category.
			Params.AddParam(Param.CreateAutoParam("ParamsPortTicket", "ParamsTypedImprimante", 10, LoadPack.Translate("Type d'imprimante"), TypeImprimantes.NonDefinit, ParamLocation.Local, LoadPack.Translate("Type d'imprimante utilisée"),new Param.AutoConfigureHandler(AutoConfig)));

			// Each port parameter starts from Port.SerialiseurOption.Default. ApplyParams reads it
			// back as a Port.SerialiseurOption and keeps only its OptionPort. The ranks are Ticket
			// 20, Tiroir 30, Chèques 40, Facturettes 50 and Bandes 60, which is not the order in
			// which the calls are made.
			Params.AddParam(new Param("ParamsPortTicket", "ParamsITicket", 20, LoadPack.Translate("Ticket"), ParamType.ComPort, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante tickets")));
			// This has the same label, type and default as ParamsITicket, but it is attached to
			// the caisse category, stored with ParamLocation.Magasin instead of Local, and
			// registered without a rank argument.
			Params.AddParam(new Param("caisse", "paramsParamsTicket", LoadPack.Translate("Ticket"), ParamType.ComPort, Port.SerialiseurOption.Default, ParamLocation.Magasin, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante tickets")));
			// The Bande port has rank 60, the highest in the port category, although it is
			// registered before the Facturette, Chèque and Tiroir ports.
			Params.AddParam(new Param("ParamsPortTicket", "ParamsIBande", 60, LoadPack.Translate("Bandes de caisse"), ParamType.ComPort, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante bandes de caisse")));
			Params.AddParam(new Param("ParamsPortTicket", "ParamsIFacturette", 50, LoadPack.Translate("Facturettes"), ParamType.ComPort, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante facturettes")));
			Params.AddParam(new Param("ParamsPortTicket", "ParamsICheque", 40, LoadPack.Translate("Chèques"), ParamType.ComPort, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante chèques")));
			// The drawer port is declared as ParamType.TiroirPort rather than ComPort, yet it has
			// the same SerialiseurOption default. ApplyParams casts it to Port.SerialiseurOption
			// exactly like the printer ports.
			Params.AddParam(new Param("ParamsPortTicket", "ParamsITiroir", 30, LoadPack.Translate("Tiroir"), ParamType.TiroirPort, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre tiroir")));



			// Two sibling categories under ParamsImprimanteTicket: printer characteristics at rank
			// 30 and column widths at rank 40. They are filled in the opposite order, widths
			// first.
			Params.AddCategory(new ParamCategory("ParamsImprimanteTicket", "ParamsImprimanteHard", 30, LoadPack.Translate("Caractéristiques de l'imprimante")));
			Params.AddCategory(new ParamCategory("ParamsImprimanteTicket", "ParamsImprimanteTaille", 40, LoadPack.Translate("Largeur en caractères des différentes fonctions")));
			// These are column widths in characters, one per font and per paper. Every default
			// keeps font B at four thirds of font A: ticket 30 and 40, bande 30 and 40, facturette
			// 66 and 88 (66 × 4 / 3 = 88). ApplyParams copies them into
			// InformationEpson.LargeurTicket, LargeurBande and LargeurFacturette with GetInt32.
			Params.AddParam(new Param("ParamsImprimanteTaille", "ParamsLargeurticketA", LoadPack.Translate("Ticket police A"), ParamType.Integer, 30, ParamLocation.Local, LoadPack.Translate("Nombre de caractères par colonne en police A sur la bande ticket")));
			Params.AddParam(new Param("ParamsImprimanteTaille", "ParamsLargeurticketB", LoadPack.Translate("Ticket police B"), ParamType.Integer, 40, ParamLocation.Local, LoadPack.Translate("Nombre de caractères par colonne en police B sur la bande ticket")));
			Params.AddParam(new Param("ParamsImprimanteTaille", "ParamsLargeurBandeA", LoadPack.Translate("Bande police A"), ParamType.Integer, 30, ParamLocation.Local, LoadPack.Translate("Nombre de caractères par colonne en police A sur la bande caisse")));
			Params.AddParam(new Param("ParamsImprimanteTaille", "ParamsLargeurBandeB", LoadPack.Translate("Bande police B"), ParamType.Integer, 40, ParamLocation.Local, LoadPack.Translate("Nombre de caractères par colonne en police B sur la bande caisse")));
			Params.AddParam(new Param("ParamsImprimanteTaille", "ParamsLargeurFacturetteA", LoadPack.Translate("Facturette police A"), ParamType.Integer, 66, ParamLocation.Local, LoadPack.Translate("Nombre de caractères par colonne en police A sur la facturette")));
			Params.AddParam(new Param("ParamsImprimanteTaille", "ParamsLargeurFacturetteB", LoadPack.Translate("Facturette police B"), ParamType.Integer, 88, ParamLocation.Local, LoadPack.Translate("Nombre de caractères par colonne en police B sur la facturette")));

			// The default code page comes from a translated string of the form number, colon,
			// text. Split(':') leaves the number in element 0, and Convert.ToInt32 parses it. If
			// the text comes back unchanged, the default is 0; a translation starting "12:" would
			// give 12. A translation with no integer before the first colon makes Convert.ToInt32
			// throw FormatException, and SetParamsList stops there.
			var codepage = LoadPack.Translate("0:Code de page par défaut en fonction de la langue").Split(':');
			// The parsed number is the Integer default of ParamsCodePage. ApplyParams reads the
			// current value with GetInt32 into InformationEpson.CodePage.
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsCodePage", LoadPack.Translate("Code de page"), ParamType.Integer, Convert.ToInt32(codepage[0]), ParamLocation.Local, LoadPack.Translate("Code de page utilisé par l'imprimante")));


			// These printer capability switches for accents, bar codes, the euro sign and the new
			// cut function all default to false. ApplyParams copies each one with GetBool into the
			// InformationEpson field of the matching name.
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsSupportAccent", LoadPack.Translate("Support des accents"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Définit si l'imprimante supporte les accents")));
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsSupportCodeBarre", LoadPack.Translate("Support de l'impression des codes barres"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Définit si l'imprimante supporte l'impression des codes barres")));
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsSupportEuro", LoadPack.Translate("Support du symbole €"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Définit si l'imprimante supporte le symbole euro")));
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsNewCut", LoadPack.Translate("Nouvelle fonction de découpe"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Définit si l'imprimante supporte les nouvelles fonction de découpe")));
			// The default is 9 lines, which its description gives as the lines to skip for cutting
			// the ticket. ApplyParams stores it as InformationEpson.SautFin, a shorter name than
			// the key.
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsSautFinTicket", LoadPack.Translate("Saut de ligne en fin de ticket"), ParamType.Integer, 9, ParamLocation.Local, LoadPack.Translate("Définit le nombre de lignes à sauter pour la coupure du ticket")));
			// The maximum image width in pixels defaults to 180 and is copied to
			// InformationEpson.LargeurPixel.
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsLargeurPixel", LoadPack.Translate("Largeur maximum des images"), ParamType.Integer, 180, ParamLocation.Local, LoadPack.Translate("Définit la largeur maximum des images en pixels")));
			// Two print-head heights are kept apart: 16 for logo rows and 24 for a normal text
			// line. Both are Integer parameters and are read back with GetInt32 into
			// HauteurLigneLogo and HauteurLigneNormal.
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsHauteurLigneLogo", LoadPack.Translate("Hauteur d'impression de la tête"), ParamType.Integer, 16, ParamLocation.Local, LoadPack.Translate("Hauteur d'impression de la tête d'écriture de l'imprimante ticket")));
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsHauteurLigneNormal", LoadPack.Translate("Hauteur d'impression normale"), ParamType.Integer, 24, ParamLocation.Local, LoadPack.Translate("Hauteur d'impression d'une ligne d'écriture de l'imprimante ticket")));
			// This is the only Decimal parameter in this method. Its default is the decimal
			// literal 1m, which matches the GetDecimal read in ApplyParams. Its description calls
			// it the ratio between height and width, so 1 stands for equal proportions.
			Params.AddParam(new Param("ParamsImprimanteHard", "ParamsRapportImpression", LoadPack.Translate("Rapport d'impression"), ParamType.Decimal, 1m, ParamLocation.Local, LoadPack.Translate("Rapport d'impression entre la hauteur et la largeur")));



			// The cheque options category has rank 50 under ParamsImprimanteTicket. Both cheque
			// position categories below also use rank 50 under it.
			Params.AddCategory(new ParamCategory("ParamsImprimanteTicket", "ParamsCheque", 50, LoadPack.Translate("Options chèques")));
			// This switch defaults to true and is stored as ChVertical. The five cheque position
			// parameters registered next are linked to it as dependents by the AddDependency calls
			// further down.
			Params.AddParam(new Param("ParamsCheque", "ParamsChequeVertical", 10, LoadPack.Translate("Imprimer le chèque en vertical"), ParamType.Logic, true, ParamLocation.Local, LoadPack.Translate("Imprime le chèque en mode vertical")));

			Params.AddCategory(new ParamCategory("ParamsCheque", "ParamsPCheque", 50, LoadPack.Translate("Position sur le chèque")));
			// Positions are System.Drawing.Point values starting at (0, 0). ApplyParams unboxes
			// each with a (Point) cast, which throws InvalidCastException if the stored object is
			// not a Point and NullReferenceException if it is null.
			Params.AddParam(new Param("ParamsPCheque", "ParamsChequePOrdre", LoadPack.Translate("Ordre"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position de l'ordre du chèque")));
			Params.AddParam(new Param("ParamsPCheque", "ParamsChequePVille", LoadPack.Translate("Ville"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position de la ville du chèque")));
			Params.AddParam(new Param("ParamsPCheque", "ParamsChequePSomme1", LoadPack.Translate("Premier montant"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du premier montant sur le chèque")));
			Params.AddParam(new Param("ParamsPCheque", "ParamsChequePSomme2", LoadPack.Translate("Second montant"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du second montant sur le chèque")));
			Params.AddParam(new Param("ParamsPCheque", "ParamsChequePDate", LoadPack.Translate("Date"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position de la date sur le chèque")));
			// The number of return lines for horizontal cheques defaults to 0. It sits directly in
			// ParamsCheque, not in ParamsPCheque, and no dependency links it to
			// ParamsChequeVertical.
			Params.AddParam(new Param("ParamsCheque", "ParamsRetourLigne", LoadPack.Translate("Lignes de retour"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Définit le nombre de lignes de retour pour l'édition des chèques horizontaux")));
			// Each dependency names the dependent parameter first and the controlling logical
			// parameter second, with true as the linking value. All five cheque position
			// parameters are linked to ParamsChequeVertical.
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsChequePOrdre", "ParamsChequeVertical", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsChequePVille", "ParamsChequeVertical", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsChequePSomme1", "ParamsChequeVertical", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsChequePSomme2", "ParamsChequeVertical", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsChequePDate", "ParamsChequeVertical", true));

			// The label escapes the inner quotation marks with backslashes, so the translation key
			// itself contains the quoted phrase.
			Params.AddCategory(new ParamCategory("ParamsCheque", "ParamsBC", 50, LoadPack.Translate("Position sur les \"chèques cadeaux\"")));
			// Twelve gift-cheque positions follow, each a Point defaulting to (0, 0) and none
			// linked to a dependency. ApplyParams copies each one into the OptionIDirect field
			// whose name is the key without the Params prefix, for example ParamsBCMontantA
			// becomes BCMontantA.
			Params.AddParam(new Param("ParamsBC", "ParamsBCMontantA", LoadPack.Translate("Montant A"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du montant")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCMontantB", LoadPack.Translate("Montant B"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du montant")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCVille1", LoadPack.Translate("Ville A"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position de la ville")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCVille2", LoadPack.Translate("Ville B"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position de la ville")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCClient", LoadPack.Translate("Nom du client"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du nom du client")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCCodeClient", LoadPack.Translate("Code client"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du code client")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCCodeBarreClient", LoadPack.Translate("Code barres client"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du code barres client")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCCodeCheque", LoadPack.Translate("Code du chèque"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du code client")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCCodeBarreCheque", LoadPack.Translate("Code barres du chèque"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du code barres")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCDateValidite", LoadPack.Translate("Date de validité"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position de la date de validité")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCDateCreation", LoadPack.Translate("Date de création"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position de la date de création")));
			Params.AddParam(new Param("ParamsBC", "ParamsBCMagasin", LoadPack.Translate("Nom du magasin"), ParamType.Point, new System.Drawing.Point(0, 0), ParamLocation.Local, LoadPack.Translate("Définit la position du nom du magasin")));


			// The customer display category sits under ParamHardware. It uses the overload that
			// takes the label and then an empty key string, with no rank.
			Params.AddCategory(new ParamCategory("ParamHardware", "ParamsAfficheur", LoadPack.Translate("Afficheur Client"), ""));
			// The display port is a ComPort parameter like the printer ports. ApplyParams copies
			// its OptionPort to PortAfficheur together with the other ports.
			Params.AddParam(new Param("ParamsAfficheur", "ParamsIAfficheur", LoadPack.Translate("Port de l'afficheur client"), ParamType.ComPort, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre afficheur client")));
			// This defaults to true and is stored as AvecPRN. Its description says the display can
			// work with a ticket printer on the same port.
			Params.AddParam(new Param("ParamsAfficheur", "ParamsAfficheurAvecImprimante", LoadPack.Translate("Imprimante liée"), ParamType.Logic, true, ParamLocation.Local, LoadPack.Translate("Afficheur fonctionne ou peut fonctionner avec une imprimante ticket sur le même port")));
			// The waiting message and end-of-payment message each get their own sub-category,
			// holding one Affiche parameter apiece.
			Params.AddCategory(new ParamCategory("ParamsAfficheur", "ParamsMessageAttente", LoadPack.Translate("Message d'attente"), ""));
			// The display command uses ParamType.Affiche, with a default from
			// Constantes.Afficheur.Commandes.Default(), and is stored per Magasin. ApplyParams
			// casts it back to Commandes while holding the display lock.
			Params.AddParam(new Param("ParamsMessageAttente", "ParamsAfficheurCommande", LoadPack.Translate("Commande d'affichage"), ParamType.Affiche, Constantes.Afficheur.Commandes.Default(), ParamLocation.Magasin, LoadPack.Translate("Type d'affichage du text sur les afficheurs")));
			Params.AddCategory(new ParamCategory("ParamsAfficheur", "ParamsMessageFin", LoadPack.Translate("Message de fin de débit"), ""));
			// The end-of-payment message follows the same pattern, with its default from
			// DefaultFin(). ApplyParams assigns it inside the same lock as the waiting command.
			Params.AddParam(new Param("ParamsMessageFin", "ParamsAfficheurMessageFinAfficheur", LoadPack.Translate("Message de fin de débit"), ParamType.Affiche, Constantes.Afficheur.Commandes.DefaultFin(), ParamLocation.Magasin, LoadPack.Translate("Message affiché après la fin d'un débit")));


            // The Eltron category sits under ParamHardware with rank 0 and a trailing empty
            // string. Its article, client and card sub-categories are created next.
            Params.AddCategory(new ParamCategory("ParamHardware", "ParamsEltron", 0, LoadPack.Translate("Imprimante Eltron ou Zébra"), ""));

            // This switch is attached directly to ParamHardware rather than to ParamsEltron. Its
            // key has a VReport_ prefix unlike the others, and it defaults to true.
            Params.AddParam(new Param("ParamHardware", "VReport_SpeedEtqListing", LoadPack.Translate("Impression rapide sur les imprimantes listings"), ParamType.Logic, true, ParamLocation.Local, LoadPack.Translate("Utiliser la technologie d'impression rapide sur les imprimantes de type listing")));

            // The article label settings: a port, two switches, the gencod pair, and four X, Y and
            // delay triples.
            Params.AddCategory(new ParamCategory("ParamsEltron", "ParamsEltronArticle", 0, LoadPack.Translate("Imprimante Eltron ou Zébra pour articles")));

			// The Eltron ports use ParamType.ComPortEltron, a separate type from ComPort, but they
			// share the Port.SerialiseurOption default. ApplyParams reads them the same way into
			// PortEltron, PortEltronCli and PortEltronCarte.
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltron", 12, LoadPack.Translate("Port de l'imprimante Eltron pour les étiquettes articles"), ParamType.ComPortEltron, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante Eltron ou Zébra")));

			// The EltronBon switch defaults to false. The article port and the base X, Y and delay
			// parameters are registered below as its dependents.
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBL", 10, LoadPack.Translate("Etiquette bons sur Eltron"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Utiliser l'imprimante Eltron pour éditer les étiquettes des bons")));
            // This shares rank 10 with the previous switch and is stored as DirectBon. Its
            // description says the bons are edited directly without PDF and that replication must
            // be up to date.
            Params.AddParam(new Param("ParamsEltronArticle", "ParamsIDirectEtiqueBL", 10, LoadPack.Translate("Etiquette bons en direct"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Edite les bons directement sans utiliser le PDF, la réplication doit être à jour")));

			// This switch and the gencod prefix below are the only parameters in this method
			// stored with ParamLocation.Article. The prefix is registered as dependent on this
			// switch.
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLActif", 14, LoadPack.Translate("Editer le gencod"), ParamType.Logic, false, ParamLocation.Article, LoadPack.Translate("Editer le gencod à la place du code barres normal")));
			// The gencod prefix uses ParamType.Texte, which the e-mail titles also use, and not
			// ParamType.Text, which the messages use. Its default is the empty string, and
			// ApplyParams reads it with GetString into EltronBonGencod.
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLGencod", 15, LoadPack.Translate("Début du gencod"), ParamType.Texte, "", ParamLocation.Article, LoadPack.Translate("Début du gencod a éditer sur l'étiquette Eltron")));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLGencod", "ParamsIEltronEtiqueBLActif", true));


            // The base X, Y and delay for article labels have ranks 30, 35 and 40 and all default
            // to 0. Per its label, the delay is in milliseconds between labels.
            Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLX", 30, LoadPack.Translate("Position X sur l'Eltron"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position X sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLY", 35, LoadPack.Translate("Position Y sur l'Eltron"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position Y sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLDelay", 40, LoadPack.Translate("Delais entre chaque étiquette (en ms)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Delais entre chaque étiquette (en ms)")));

			// The further X, Y and delay triples carry the suffixes 1, 5 and 7, with ranks from 45
			// to 85 in steps of 5. ApplyParams copies them into EltronX1/Y1/Delay1,
			// EltronX5/Y5/Delay5 and EltronX7/Y7/Delay7. Unlike the base triple, none of them is
			// linked to ParamsIEltronEtiqueBL.
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLX1", 45, LoadPack.Translate("Position X sur l'Eltron (Etiq 1)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position X sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLY1", 50, LoadPack.Translate("Position Y sur l'Eltron (Etiq 1)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position Y sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLDelay1", 55, LoadPack.Translate("Delais entre chaque étiquette (en ms) (Etiq 1)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Delais entre chaque étiquette (en ms)")));

			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLX5", 60, LoadPack.Translate("Position X sur l'Eltron (Etiq 5)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position X sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLY5", 65, LoadPack.Translate("Position Y sur l'Eltron (Etiq 5)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position Y sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLDelay5", 70, LoadPack.Translate("Delais entre chaque étiquette (en ms) (Etiq 5)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Delais entre chaque étiquette (en ms)")));

			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLX7", 75, LoadPack.Translate("Position X sur l'Eltron (Etiq 7)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position X sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLY7", 80, LoadPack.Translate("Position Y sur l'Eltron (Etiq 7)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position Y sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronArticle", "ParamsIEltronEtiqueBLDelay7", 85, LoadPack.Translate("Delais entre chaque étiquette (en ms) (Etiq 7)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Delais entre chaque étiquette (en ms)")));


			// The client label category sits under ParamsEltron with rank 0. Its parameters mirror
			// the article ones, plus an automatic-print switch and a label type.
			Params.AddCategory(new ParamCategory("ParamsEltron", "ParamsEltronCli", 0, LoadPack.Translate("Imprimante Eltron ou Zébra pour clients"), ""));
			// The client label switch defaults to false. The automatic switch, the label type, the
			// port and the X, Y and delay parameters are registered as its dependents below.
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronEtiqueCli", 15, LoadPack.Translate("Etiquette clients sur Eltron"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Utiliser l'imprimante Eltron pour éditer les étiquettes des clients")));
			// This switch at rank 17 defaults to false and is stored as EltronAutoCli. Its
			// description covers printing a label automatically for each new client.
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronEtiqueCliAuto", 17, LoadPack.Translate("A la création de chaque client"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Utiliser l'imprimante Eltron pour éditer les étiquettes des clients automatiquement à chaque nouveau client")));
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronCli", 19, LoadPack.Translate("Port de l'imprimante Eltron pour les étiquettes clients"), ParamType.ComPortEltron, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante Eltron ou Zébra")));
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronEtiqueBLXCli", 30, LoadPack.Translate("Position X sur l'Eltron"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position X sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronEtiqueBLYCli", 35, LoadPack.Translate("Position Y sur l'Eltron"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position Y sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronEtiqueBLDelayCli", 40, LoadPack.Translate("Delais entre chaque étiquette (en ms)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Delais entre chaque étiquette (en ms)")));
			// The label type defaults to 1, and its description allows 1 or 2. ApplyParams copies
			// the integer as is into EltronTypeCli.
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronEtiqueTypeCli", 20, LoadPack.Translate("Type d'étiquettes"), ParamType.Integer, 1, ParamLocation.Local, LoadPack.Translate("Type d'étiquettes clients (1 ou 2)")));


			// The prepaid card label category sits under ParamsEltron. Its switch, port and X, Y
			// and delay parameters follow, with the same ranks as the client ones.
			Params.AddCategory(new ParamCategory("ParamsEltron", "ParamsEltronCarte", 0, LoadPack.Translate("Imprimante Eltron ou Zébra pour cartes pré-payées"), ""));
			// The card label switch defaults to false and is stored as EltronCarte. The card port
			// and the X, Y and delay parameters are its dependents below.
			Params.AddParam(new Param("ParamsEltronCarte", "ParamsIEltronEtiqueCarte", 15, LoadPack.Translate("Etiquette cartes pré-payées sur Eltron"), ParamType.Logic, false, ParamLocation.Local, LoadPack.Translate("Utiliser l'imprimante Eltron pour éditer les étiquettes des cartes pré-payées")));
			Params.AddParam(new Param("ParamsEltronCarte", "ParamsIEltronCarte", 19, LoadPack.Translate("Port de l'imprimante Eltron pour les étiquettes cartes pré-payées"), ParamType.ComPortEltron, Port.SerialiseurOption.Default, ParamLocation.Local, LoadPack.Translate("Paramétrage de l'interface de communication avec votre imprimante Eltron ou Zébra")));
			Params.AddParam(new Param("ParamsEltronCarte", "ParamsIEltronEtiqueBLXCarte", 30, LoadPack.Translate("Position X sur l'Eltron"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position X sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronCarte", "ParamsIEltronEtiqueBLYCarte", 35, LoadPack.Translate("Position Y sur l'Eltron"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Position Y sur l'Eltron")));
			Params.AddParam(new Param("ParamsEltronCarte", "ParamsIEltronEtiqueBLDelayCarte", 40, LoadPack.Translate("Delais entre chaque étiquette (en ms)"), ParamType.Integer, 0, ParamLocation.Local, LoadPack.Translate("Delais entre chaque étiquette (en ms)")));
			Params.AddParam(new Param("ParamsEltronCli", "ParamsIEltronEtiqueTypeCli", 20, LoadPack.Translate("Type d'étiquettes"), ParamType.Integer, 1, ParamLocation.Local, LoadPack.Translate("Type d'étiquettes clients (1 ou 2)")));


			// The client-label dependents: each of the six parameters is linked to
			// ParamsIEltronEtiqueCli with the value true.
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueCliAuto", "ParamsIEltronEtiqueCli", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueTypeCli", "ParamsIEltronEtiqueCli", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronCli", "ParamsIEltronEtiqueCli", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLXCli", "ParamsIEltronEtiqueCli", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLYCli", "ParamsIEltronEtiqueCli", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLDelayCli", "ParamsIEltronEtiqueCli", true));

			// The article-label dependents: the base X, Y and delay and the article port are
			// linked to ParamsIEltronEtiqueBL.
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLX", "ParamsIEltronEtiqueBL", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLY", "ParamsIEltronEtiqueBL", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLDelay", "ParamsIEltronEtiqueBL", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltron", "ParamsIEltronEtiqueBL", true));

			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueTypeCarte", "ParamsIEltronEtiqueCarte", true));
			// The card port and the card X, Y and delay parameters are linked to
			// ParamsIEltronEtiqueCarte in the same way.
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronCarte", "ParamsIEltronEtiqueCarte", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLXCarte", "ParamsIEltronEtiqueCarte", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLYCarte", "ParamsIEltronEtiqueCarte", true));
			Params.AddDependency(new ParamsControl.ParamDependency("ParamsIEltronEtiqueBLDelayCarte", "ParamsIEltronEtiqueCarte", true));

			// The ticket content options hang from the Magasins category rather than
			// ParamHardware. Every parameter in this branch is stored with ParamLocation.Magasin,
			// while the hardware branch above is stored Local.
			Params.AddCategory(new ParamCategory("Magasins", "ParamsMagasinImpressionTicket", 0, LoadPack.Translate("Options d'impressions sur les imprimantes ticket")));
			Params.AddCategory(new ParamCategory("ParamsMagasinImpressionTicket", "ParamsMagasinOptionTicket", 0, LoadPack.Translate("Options sur le ticket")));
			// The ticket header and footer switches default to true for the logo, phone and fax,
			// mail and web, and to false for the global discount percentage. ApplyParams copies
			// the logo, phone and fax, mail and discount switches into EditeLogo, EditeTTelFaxMag,
			// EditeTMailMag and EditeRemiseTotal.
			Params.AddParam(new Param("ParamsMagasinOptionTicket", "ParamsEditeLogo", LoadPack.Translate("Éditer le logo"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime le logo sur les étiquettes si il est disponible")));
			Params.AddParam(new Param("ParamsMagasinOptionTicket", "ParamsEditeTelFaxMag", LoadPack.Translate("Éditer le téléphone et le fax du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime le téléphone et le fax du magasin sur les tickets si ils sont disponibles")));
			Params.AddParam(new Param("ParamsMagasinOptionTicket", "ParamsEditeMailMag", LoadPack.Translate("Éditer l'adresse mail du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime l'adresse mail du magasin sur les tickets si elle est disponible")));
			Params.AddParam(new Param("ParamsMagasinOptionTicket", "ParamsEditeWebMag", LoadPack.Translate("Éditer l'adresse web du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime l'adresse web du magasin sur les tickets si elle est disponible")));
			Params.AddParam(new Param("ParamsMagasinOptionTicket", "ParamsEditeRemiseTotal", LoadPack.Translate("Afficher le pourcentage de remise globale sur le ticket"), ParamType.Logic, false, ParamLocation.Magasin, LoadPack.Translate("Afficher le pourcentage de remise globale sur le ticket")));
			// The grouping mode has its own ParamType and defaults to
			// Ticket.TypeRegroupementTicket.Aucun. ApplyParams casts the stored object back to
			// that enum, so it must hold a boxed TypeRegroupementTicket or a boxed value of its
			// underlying integer type.
			Params.AddParam(new Param("ParamsMagasinOptionTicket", "ParamsRegroupementTicket", LoadPack.Translate("Regrouper les articles par"), ParamType.RegroupementTicket, Ticket.TypeRegroupementTicket.Aucun, ParamLocation.Magasin, LoadPack.Translate("Regroupe les articles par RFS ou par marque")));
			// The end-of-ticket message is a Text parameter with an empty default. ApplyParams
			// reads it with GetString into MessageDeFinDeTicket.
			Params.AddParam(new Param("ParamsMagasinOptionTicket", "ParamsMessageDeFinDeTicket", LoadPack.Translate("Message de fin de ticket"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message de fin de ticket")));


			// The e-mail options category has rank 1000, and its parameters use ranks 1010 to
			// 1110, so they stay in their own numeric range.
			Params.AddCategory(new ParamCategory("ParamsMagasinImpressionTicket", "ParamsMagasinOptionEmail", 1000, LoadPack.Translate("Options ticket par e-mail")));
			// The default titles are untranslated composite format strings. {0:d} formats the
			// first argument with the short date pattern, and {1} inserts the second. The bon and
			// service titles also use {2}, so formatting them with String.Format needs three
			// arguments, and fewer raises FormatException.
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageTicketPDFTitre", 1010, LoadPack.Translate("Titre de l'e-mail du ticket"), ParamType.Texte, "Votre ticket de {1} du {0:d}", ParamLocation.Magasin, LoadPack.Translate("Titre de l'e-mail du ticket")));
			// Rank 1032 places the gift-ticket title between the ticket message (1030) and the
			// gift-ticket message (1035), even though it is registered before both.
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageTicketPDFTitreCadeaux", 1032, LoadPack.Translate("Titre de l'e-mail du ticket cadeau"), ParamType.Texte, "Votre ticket à donner avec votre cadeau de {1} du {0:d}", ParamLocation.Magasin, LoadPack.Translate("Titre de l'e-mail du ticket cadeau")));
			// The message parameters are ParamType.Text with empty defaults, each following its
			// title with a rank 10 to 20 higher.
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageTicketPDF", 1030, LoadPack.Translate("Message dans l'e-mail du ticket"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message dans l'e-mail contenant le ticket de caisse en PDF")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageTicketCadeauxPDF", 1035, LoadPack.Translate("Message dans l'e-mail du ticket cadeaux"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message dans l'e-mail contenant le ticket cadeaux de caisse en PDF")));
			// The bon title wraps {2} in guillemets. The service title at rank 1080 uses the same
			// three-placeholder pattern.
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageBonPDFTitre", 1040, LoadPack.Translate("Titre de l'e-mail des bons"), ParamType.Texte, "Votre «{2}» de {1} du {0:d}", ParamLocation.Magasin, LoadPack.Translate("Titre de l'e-mail des bons")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageBonPDF", 1050, LoadPack.Translate("Message dans l'e-mail des bons"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message dans l'e-mail contenant le ticket des bons en PDF")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageCartePrePPDFTitre", 1060, LoadPack.Translate("Titre de l'e-mail de cartes pré-payées"), ParamType.Texte, "Votre carte pré-payée de {1} du {0:d}", ParamLocation.Magasin, LoadPack.Translate("Titre de l'e-mail de cartes pré-payées")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageCartePrePPDF", 1070, LoadPack.Translate("Message dans l'e-mail de cartes pré-payées"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message dans l'e-mail contenant le ticket de cartes pré-payés en PDF")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageTicketServicePDFTitre", 1080, LoadPack.Translate("Titre de l'e-mail du ticket de service"), ParamType.Texte, "Votre ticket de «{2}» de {1} du {0:d}", ParamLocation.Magasin, LoadPack.Translate("Titre de l'e-mail du ticket de service")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageTicketServicePDF", 1090, LoadPack.Translate("Message dans l'e-mail du ticket de service"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message dans l'e-mail contenant le ticket de service en PDF")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageFacturePDFtitre", 1100, LoadPack.Translate("Titre de l'e-mail de la facture"), ParamType.Texte, "Votre Facture de {1} du {0:d}", ParamLocation.Magasin, LoadPack.Translate("Titre de l'e-mail de la facture")));
			Params.AddParam(new Param("ParamsMagasinOptionEmail", "ParamsMessageFacturePDF", 1110, LoadPack.Translate("Message dans l'e-mail de la facture"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message dans l'e-mail contenant la facture en PDF")));





			// The prepaid card ticket category has rank 0, and its parameters use ranks 1120 to
			// 1160, continuing after the e-mail range.
			Params.AddCategory(new ParamCategory("ParamsMagasinImpressionTicket", "ParamsMagasinCpOption", 0, LoadPack.Translate("Options sur le ticket de carte prépayée")));
			// The print switch defaults to true and is stored as EditeTicketCP_Carte. The
			// force-print and no-e-mail switches that follow default to false.
			Params.AddParam(new Param("ParamsMagasinCpOption", "ParamsEditeTicketCP_Carte", 1120, LoadPack.Translate("Imprimer les informations des cartes prépayées"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime les informations des cartes prépayées")));
			Params.AddParam(new Param("ParamsMagasinCpOption", "ParamsEditeTicketforceCP", 1130, LoadPack.Translate("Forcer l'impression des cartes prépayées"), ParamType.Logic, false, ParamLocation.Magasin, LoadPack.Translate("Forcer l'impression des cartes prépayées lors de l'envoi d'un e-mail")));
			Params.AddParam(new Param("ParamsMagasinCpOption", "ParamsEditeNotCPMail", 1140, LoadPack.Translate("Ne pas envoyer la carte prépayée par e-mail"), ParamType.Logic, false, ParamLocation.Magasin, LoadPack.Translate("Ne pas envoyer la carte prépayée par e-mail")));
			// The card end message is registered before the title but carries rank 1160, above the
			// title's 1150. ApplyParams stores it as MessageDeFinDeTicketCP_Carte.
			Params.AddParam(new Param("ParamsMagasinCpOption", "ParamsMessageDeFinDeTicketCP_Carte", 1160, LoadPack.Translate("Message de fin de ticket"), ParamType.Text, "", ParamLocation.Magasin, LoadPack.Translate("Message de fin de ticket de carte prépayée")));
			// The default title is a fixed untranslated string. ApplyParams copies the current
			// value as TitreCP_Carte with GetString.
			Params.AddParam(new Param("ParamsMagasinCpOption", "ParamsTitreCP_Carte", 1150, LoadPack.Translate("Titre du ticket"), ParamType.Texte, "TICKET CARTE CADEAU", ParamLocation.Magasin, LoadPack.Translate("Titre du ticket de carte prépayée")));



			// The facturette header category under the ticket-printing branch; its parameters are
			// registered without ranks.
			Params.AddCategory(new ParamCategory("ParamsMagasinImpressionTicket", "ParamsMagasinOptionFacturette", 0, LoadPack.Translate("Entête de la facturette")));
			// The number of lines skipped before printing defaults to 0. ApplyParams stores it as
			// NbLigneDebut alongside the card ticket options.
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsDebutFacturette", LoadPack.Translate("Nombre de lignes à sauter"), ParamType.Integer, 0, ParamLocation.Magasin, LoadPack.Translate("Nombre de lignes à sauter avant l'impression")));
			// Per-field switches for the facturette header. All of them default to true except the
			// country switch, which defaults to false.
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsEditeFNomMag", LoadPack.Translate("Éditer le nom du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime le nom du magasin sur les facturettes si il est disponible")));
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsEditeFAdresseMag", LoadPack.Translate("Éditer l'adresse du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime l'adresse du magasin sur les facturettes si elle est disponible")));
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsEditeFPaysMag", LoadPack.Translate("Éditer le pays du magasin"), ParamType.Logic, false, ParamLocation.Magasin, LoadPack.Translate("Imprime le pays du magasin sur les facturettes si il est disponible")));
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsEditeFTelFaxMag", LoadPack.Translate("Éditer le téléphone et le fax du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime le téléphone et le fax du magasin sur les facturettes si ils sont disponibles")));
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsEditeFMailMag", LoadPack.Translate("Éditer l'adresse mail du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime l'adresse mail du magasin sur les facturettes si elle est disponible")));
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsEditeFWebMag", LoadPack.Translate("Éditer l'adresse web du magasin"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime l'adresse web du magasin sur les facturettes si elle est disponible")));
			// The cashier switch closes the facturette group. Its description places the cashier
			// name at the end of the facturette instead of in the header.
			Params.AddParam(new Param("ParamsMagasinOptionFacturette", "ParamsEditeFCaissier", LoadPack.Translate("Éditer le caissier"), ParamType.Logic, true, ParamLocation.Magasin, LoadPack.Translate("Imprime le nom du caissier à la fin de la facturette")));

		}



		/// <summary>
		/// Reads the current values by key and copies them into ParamIDirect.OptionIDirect,
		/// converting each with GetInt32, GetBool, GetString, GetDecimal or a cast of GetValue. It
		/// keeps no state of its own. The keys must match SetParamsList exactly, and each
		/// conversion assumes the type of the default registered there: Integer for GetInt32, Logic
		/// for GetBool, Point for the Point casts.
		/// </summary>
		public override void ApplyParams(ParamsControl.IParamsValues ParamsValues)
		{
			// Base settings are applied first, mirroring the order in SetParamsList. If the base
			// throws, none of the plugin's fields below are touched.
			base.ApplyParams(ParamsValues);

			// Port values are stored as Port.SerialiseurOption objects, and only their OptionPort
			// member is kept. If a value has another type, the cast throws InvalidCastException
			// and the method stops there: fields assigned earlier keep their new values and later
			// ones keep their old values.
			ParamIDirect.OptionIDirect.PortTicket = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsITicket")).OptionPort;
			ParamIDirect.OptionIDirect.PortBand = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsIBande")).OptionPort;
			ParamIDirect.OptionIDirect.PortTiroir = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsITiroir")).OptionPort;
			ParamIDirect.OptionIDirect.PortCheque = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsICheque")).OptionPort;
			ParamIDirect.OptionIDirect.PortFacturette = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsIFacturette")).OptionPort;
			// The display port is assigned here with the printer ports, outside the lock. Only the
			// display command texts are set under the lock at the end.
			ParamIDirect.OptionIDirect.PortAfficheur = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsIAfficheur")).OptionPort;


			// The widths go into InformationEpson in A and B pairs, one pair per paper type,
			// matching the three pairs registered under ParamsImprimanteTaille.
			ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA = ParamsValues.GetInt32("ParamsLargeurticketA");
			ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB = ParamsValues.GetInt32("ParamsLargeurticketB");
			ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceA = ParamsValues.GetInt32("ParamsLargeurBandeA");
			ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB = ParamsValues.GetInt32("ParamsLargeurBandeB");
			ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA = ParamsValues.GetInt32("ParamsLargeurFacturetteA");
			ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB = ParamsValues.GetInt32("ParamsLargeurFacturetteB");


			// The code page is read as a plain integer. Its default came from the translated
			// prefix parsed in SetParamsList, and a value chosen later replaces it here.
			ParamIDirect.OptionIDirect.InformationEpson.CodePage = ParamsValues.GetInt32("ParamsCodePage");


			// The hardware block copies the line-feed count, the four capability switches, the
			// pixel width and the two head heights from ParamsImprimanteHard into
			// InformationEpson.
			ParamIDirect.OptionIDirect.InformationEpson.SautFin = ParamsValues.GetInt32("ParamsSautFinTicket");
			ParamIDirect.OptionIDirect.InformationEpson.SupportAccent = ParamsValues.GetBool("ParamsSupportAccent");
			ParamIDirect.OptionIDirect.InformationEpson.SupportEuro = ParamsValues.GetBool("ParamsSupportEuro");
			ParamIDirect.OptionIDirect.InformationEpson.NewCut = ParamsValues.GetBool("ParamsNewCut");
			ParamIDirect.OptionIDirect.InformationEpson.SupportCodeBarre = ParamsValues.GetBool("ParamsSupportCodeBarre");
			ParamIDirect.OptionIDirect.InformationEpson.LargeurPixel = ParamsValues.GetInt32("ParamsLargeurPixel");
			ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo = ParamsValues.GetInt32("ParamsHauteurLigneLogo");
			ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal = ParamsValues.GetInt32("ParamsHauteurLigneNormal");
			// GetDecimal matches the ParamType.Decimal and 1m default of ParamsRapportImpression.
			// Reading it with GetInt32 would not match that type.
			ParamIDirect.OptionIDirect.InformationEpson.RapportImpression = ParamsValues.GetDecimal("ParamsRapportImpression");


			// The ticket options come from the Magasin-located parameters, so they carry the
			// values chosen for the store rather than for this workstation.
			ParamIDirect.OptionIDirect.EditeLogo = ParamsValues.GetBool("ParamsEditeLogo");
			ParamIDirect.OptionIDirect.EditeTTelFaxMag = ParamsValues.GetBool("ParamsEditeTelFaxMag");
			ParamIDirect.OptionIDirect.EditeTMailMag = ParamsValues.GetBool("ParamsEditeMailMag");
			ParamIDirect.OptionIDirect.EditeRemiseTotal = ParamsValues.GetBool("ParamsEditeRemiseTotal");
			ParamIDirect.OptionIDirect.MessageDeFinDeTicket = ParamsValues.GetString("ParamsMessageDeFinDeTicket");
			// The grouping value is cast directly to Ticket.TypeRegroupementTicket. An
			// incompatible stored object throws InvalidCastException at this point.
			ParamIDirect.OptionIDirect.TypeRegroupement = (Ticket.TypeRegroupementTicket)ParamsValues.GetValue("ParamsRegroupementTicket");

			// From the card ticket group, the print switch, end message and title are copied. The
			// facturette line count follows on the same object.
			ParamIDirect.OptionIDirect.EditeTicketCP_Carte = ParamsValues.GetBool("ParamsEditeTicketCP_Carte");
			ParamIDirect.OptionIDirect.MessageDeFinDeTicketCP_Carte = ParamsValues.GetString("ParamsMessageDeFinDeTicketCP_Carte");
			ParamIDirect.OptionIDirect.TitreCP_Carte = ParamsValues.GetString("ParamsTitreCP_Carte");
			ParamIDirect.OptionIDirect.NbLigneDebut = ParamsValues.GetInt32("ParamsDebutFacturette");

			// The vertical switch is stored next to the five positions. The positions are copied
			// whatever its value, because this method does not check it.
			ParamIDirect.OptionIDirect.ChVertical = ParamsValues.GetBool("ParamsChequeVertical");
			ParamIDirect.OptionIDirect.ChOrdre = (System.Drawing.Point)ParamsValues.GetValue("ParamsChequePOrdre");
			ParamIDirect.OptionIDirect.ChVille = (System.Drawing.Point)ParamsValues.GetValue("ParamsChequePVille");
			ParamIDirect.OptionIDirect.ChMontant1 = (System.Drawing.Point)ParamsValues.GetValue("ParamsChequePSomme1");
			ParamIDirect.OptionIDirect.ChMontant2 = (System.Drawing.Point)ParamsValues.GetValue("ParamsChequePSomme2");
			ParamIDirect.OptionIDirect.ChDate = (System.Drawing.Point)ParamsValues.GetValue("ParamsChequePDate");
			// The return line count is an Integer read with GetInt32 and is stored as
			// ChRetourLigne next to the cheque positions.
			ParamIDirect.OptionIDirect.ChRetourLigne = ParamsValues.GetInt32("ParamsRetourLigne");

			// Each gift-cheque position is unboxed from GetValue into a Point. The same null and
			// type rules apply as for the cheque positions above.
			ParamIDirect.OptionIDirect.BCMontantA = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCMontantA");
			ParamIDirect.OptionIDirect.BCMontantB = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCMontantB");
			ParamIDirect.OptionIDirect.BCVille1 = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCVille1");
			ParamIDirect.OptionIDirect.BCVille2 = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCVille2");
			ParamIDirect.OptionIDirect.BCClient = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCClient");
			ParamIDirect.OptionIDirect.BCCodeClient = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCCodeClient");
			ParamIDirect.OptionIDirect.BCCodeBarreClient = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCCodeBarreClient");
			ParamIDirect.OptionIDirect.BCCodeCheque = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCCodeCheque");
			ParamIDirect.OptionIDirect.BCCodeBarreCheque = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCCodeBarreCheque");
			ParamIDirect.OptionIDirect.BCDateValidite = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCDateValidite");
			ParamIDirect.OptionIDirect.BCDateCreation = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCDateCreation");
			ParamIDirect.OptionIDirect.BCMagasin = (System.Drawing.Point)ParamsValues.GetValue("ParamsBCMagasin");

			// The display's shared-printer switch is copied as AvecPRN together with the Eltron
			// settings.
			ParamIDirect.OptionIDirect.AvecPRN = ParamsValues.GetBool("ParamsAfficheurAvecImprimante");
			// The three Eltron ports are copied whether or not their enabling switches are on,
			// keeping only OptionPort as for the ticket ports.
			ParamIDirect.OptionIDirect.PortEltron = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsIEltron")).OptionPort;
			ParamIDirect.OptionIDirect.PortEltronCli = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsIEltronCli")).OptionPort;
			ParamIDirect.OptionIDirect.PortEltronCarte = ((Port.SerialiseurOption)ParamsValues.GetValue("ParamsIEltronCarte")).OptionPort;
			// EltronBon and DirectBon come from the two rank-10 switches of the article category.
			// The gencod prefix and its switch follow.
			ParamIDirect.OptionIDirect.EltronBon = ParamsValues.GetBool("ParamsIEltronEtiqueBL");
            ParamIDirect.OptionIDirect.DirectBon = ParamsValues.GetBool("ParamsIDirectEtiqueBL");
			ParamIDirect.OptionIDirect.EltronBonGencod = ParamsValues.GetString("ParamsIEltronEtiqueBLGencod");
			ParamIDirect.OptionIDirect.EltronBonActif = ParamsValues.GetBool("ParamsIEltronEtiqueBLActif");
			// The client, card and automatic-client switches control the Eltron client and card
			// labels. Their dependent parameters are read below regardless of these switches.
			ParamIDirect.OptionIDirect.EltronCli = ParamsValues.GetBool("ParamsIEltronEtiqueCli");
			ParamIDirect.OptionIDirect.EltronCarte = ParamsValues.GetBool("ParamsIEltronEtiqueCarte");
			ParamIDirect.OptionIDirect.EltronAutoCli = ParamsValues.GetBool("ParamsIEltronEtiqueCliAuto");
			// The base article X and Y offsets; the suffixed triples 1, 5 and 7 follow, read the
			// same way.
			ParamIDirect.OptionIDirect.EltronX = ParamsValues.GetInt32("ParamsIEltronEtiqueBLX");
			ParamIDirect.OptionIDirect.EltronY = ParamsValues.GetInt32("ParamsIEltronEtiqueBLY");

			ParamIDirect.OptionIDirect.EltronX1 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLX1");
			ParamIDirect.OptionIDirect.EltronY1 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLY1");
			ParamIDirect.OptionIDirect.EltronX5 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLX5");
			ParamIDirect.OptionIDirect.EltronY5 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLY5");
			ParamIDirect.OptionIDirect.EltronX7 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLX7");
			ParamIDirect.OptionIDirect.EltronY7 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLY7");

			// Delays, in milliseconds per their labels, are copied as plain integers. Their
			// default of 0 means no delay is configured.
			ParamIDirect.OptionIDirect.EltronDelay = ParamsValues.GetInt32("ParamsIEltronEtiqueBLDelay");
			ParamIDirect.OptionIDirect.EltronDelay1 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLDelay1");
			ParamIDirect.OptionIDirect.EltronDelay5 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLDelay5");
			ParamIDirect.OptionIDirect.EltronDelay7 = ParamsValues.GetInt32("ParamsIEltronEtiqueBLDelay7");

			// The client label position, delay and type, then the card label position and delay,
			// each read with GetInt32.
			ParamIDirect.OptionIDirect.EltronXCli = ParamsValues.GetInt32("ParamsIEltronEtiqueBLXCli");
			ParamIDirect.OptionIDirect.EltronYCli = ParamsValues.GetInt32("ParamsIEltronEtiqueBLYCli");
			ParamIDirect.OptionIDirect.EltronDelayCli = ParamsValues.GetInt32("ParamsIEltronEtiqueBLDelayCli");
			ParamIDirect.OptionIDirect.EltronTypeCli = ParamsValues.GetInt32("ParamsIEltronEtiqueTypeCli");
			ParamIDirect.OptionIDirect.EltronXCarte = ParamsValues.GetInt32("ParamsIEltronEtiqueBLXCarte");
			ParamIDirect.OptionIDirect.EltronYCarte = ParamsValues.GetInt32("ParamsIEltronEtiqueBLYCarte");
			ParamIDirect.OptionIDirect.EltronDelayCarte = ParamsValues.GetInt32("ParamsIEltronEtiqueBLDelayCarte");


            // The two display command values are assigned while holding
            // Afficheur.GestionAfficheur.Monitor. Code that takes the same lock therefore sees
            // both new values together, never one new and one old. Every earlier assignment in
            // this method is made outside the lock.
            lock (Afficheur.GestionAfficheur.Monitor)
			{
				// Both values are cast to DalvaFen.Constantes.Afficheur.Commandes, the type whose
				// Default() and DefaultFin() supplied the defaults in SetParamsList.
				ParamIDirect.OptionIDirect.Commandes = (DalvaFen.Constantes.Afficheur.Commandes)ParamsValues.GetValue("ParamsAfficheurCommande");
				ParamIDirect.OptionIDirect.MessageFin = (DalvaFen.Constantes.Afficheur.Commandes)ParamsValues.GetValue("ParamsAfficheurMessageFinAfficheur");
			}
		}

		/// <summary>
		/// Returns the fixed name ImpressionDirect, the same text as the namespace.
		/// </summary>
		protected override string GetName() => "ImpressionDirect";
        /// <summary>
        /// Returns a new empty array on each call, so this plugin contributes zero entries wherever
        /// the base class uses GetEntries.
        /// </summary>
        protected override PluginEntry[] GetEntries() => new PluginEntry[] { };

    }
}
