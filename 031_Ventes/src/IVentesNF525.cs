using System;
using System.ComponentModel;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using ObnoTor.FormFlottante;
using AvSaisie;
using AvTextBox;
using GestionVte.Tactile;
using SQL;
using SqlPhotosCollection;
using Clients;
using Ventes.Properties;
using VegaControl;
using evroBex;

namespace Ventes
{
    public delegate void EventHandlerIVente(object sender, EventArgsIVente e);

    /// <summary>
    /// Interface utilisée par le master pour rendre interchageable des écrans de ventes différents NF525 ou non
    /// </summary>
    public interface IVentesNF525
    {
        /// <summary>
        /// Pairs with Photo and the phase enum below to let the master drive either sales screen
        /// through this contract alone.
        /// </summary>
        int Ticket { get; set; }

        /// <summary>
        /// Permet de connaître le type d'impression 
        /// </summary>
        /// <example> Si true on est en impression photo </example>
        /// <example> Si false on est en impression ticket </example>
        bool Photo { get; set; }

        string Titre { set; }

        string InfoHtml { set; }

        string TotalDebit { set; }

        bool IsDisposed { get; }

        Control RechercheParListeDebit { get; }

        VTextBox ControlRecherche { get; }

        AvAbstractRecherche ControlCaissier { get; }

        ControlCode ControlNDebit { get; }

        BDetailVente ListDetvte { get; }

        BReglementVente ListReglement { get; }

        ControleTactile TactileBas { get; }

        ControleTactile TactileDroite { get; }

        SplitContainer SplitContainerDroite { get; }

        SplitContainer SplitContainerBas { get; }

        Diaporama Diaporama { get; }

        VTextBox ControlNote { get; }

        string Note { get; set; }

        string ValeurRecherche { get; set; }

        string ValeurCaissier { get; set; }

        /// <summary>
        /// Debit number; InitNewDebit receives the current highest one to set up the next.
        /// </summary>
        long ValeurNDebit { get; set; }

        void SelectAllRecherche();

        void ShowOwned();

        void ShowOwned(Form Owner);

        void InitNewDebit(long MaxNDebit);

        void SetOVentes(OVentesNF525 OVentes);

        VForm GetForm();

        event EventHandler<EventArgProcessCmdKey> EventProcessCmdKey;

        /// <summary>
        /// Called by the master to move the screen through the sale phases in order: waiting,
        /// cashier code, then sale.
        /// </summary>
        void ChangementDePhase(PhaseDeVente PhaseDeVente);

        bool ModeAvoir { get; }

        VForm ListReservation { get; set; }

        void RenvoyerDepart();

        void EntrerCommeVendeur(long No_Vendeur);

        void AfficheNouveauMetier(MetierDebit MetierDebit, bool MettreEnAttente);
    }

    /// <summary>
    /// Types implementing this expose a way to return to their default state.
    /// </summary>
    public interface iDefaut
    {
        void Defaut();
    }
}
