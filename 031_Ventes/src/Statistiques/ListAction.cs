/*
 * Lists the statistics and cash-desk actions, each tagged with a numbered Description label and a
 * TagDroit attribute naming the right it requires. Members take implicit integer values from 0 to
 * 9, so each label's number is the value plus one.
 */
using System.ComponentModel;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using ObnoTor.FormFlottante;
using AxCtrl;
using IOLicence;
using Ionic.Zlib;
using NetworkLayer;
using NetworkLayer.DTO;
using RepClient;
using DalvaFen;
using DalvaFen.Controles;
using DalvaFen.Dump;
using DalvaFen.Firebird;
using RepGestion.Common.Ctrl.Messages;
using RepGestion.Common.Export;
using RepGestion.FormDesigner;
using RepMetier;
using RepMetier.Models;
using RepMetier.Struct;
using REpSystemnf525;
using REpSystemnf525.Ctrl.Export;
using REpSystemnf525.Ctrl.Import;
using REpSystemnf525.Ctrl.Parametre;
using REpSystemnf525.Ctrl.SynchroCaissier;
using REpSystemnf525.Struct;
using REpSystemnf525.Struct.Import;
using RepSystemNF525.Ctrl.NF525;
using RepSystemNF525.Iface;
using RepWeb.Synchronisation.Client;
using Resources;
using SQL;
using SqlPhotosCollection;
using Templates.Tags.Base;
using Templates.Tags.Docs;
using VegaControl;
using VegaControl.Templates;
using Vendeur;
using Ventes.GestionVente;
using Ventes.MigrationDonnees;
using Ventes.Properties;


namespace Ventes.Statistiques
{
    /// <summary>
    /// The order of members sets their integer values. Inserting a member before Z would make Z
    /// equal 1 while its label still reads "1 -". It would also shift every later member.
    /// </summary>
    public enum ListAction
    {
        [Description("1 - Edition d'un Z"), TagDroit(CSTRights.TicketZ)]
        Z,
        [Description("2 - Mise à jour et auto corrections des journées de ventes"), TagDroit(CSTRights.Ventes_MaJ)]
        Maj,
        [Description("3 - Brouillard de caisse"), TagDroit(CSTRights.Brouillard_de_caisse)]
        Brouillard,
        [Description("4 - C.A. Par Rayons/Familles/Sous-Familles, vendeurs et marques"), TagDroit(CSTRights.CABruts_bons)]
        CA,
        [Description("5 - C.A. Général"), TagDroit(CSTRights.CA_General)]
        CAGeneral,
        [Description("6 - C.A. par tranches horaires et indices de passages"), TagDroit(CSTRights.CA_Horaires)]
        CAHoraire,
        /// <summary>
        /// EditModele is value 6 and is labelled "7 -".
        /// </summary>
        [Description("7 - Edition des modèles vendus sur imprimante ticket"), TagDroit(CSTRights.Ventes_Quantites_Bon)]
        EditModele,



        /// <summary>
        /// This action is gated by the per-cashier turnover right (CSTRights.CA_par_Caissier)
        /// instead of a right of its own.
        /// </summary>
        [Description("8 - Feuille de journée"), TagDroit(CSTRights.CA_par_Caissier)]
        FeuilleJournee,

        /// <summary>
        /// DebutTicket and EtiquetteRetour both use the same CSTRights.Autorise right.
        /// </summary>
        [Description("9 - Début de ticket"),TagDroit(CSTRights.Autorise)]
        DebutTicket,

        [Description("10 - Etiquettes de retour"), TagDroit(CSTRights.Autorise)]
        EtiquetteRetour,
    }
}
