/*
 * Edits one pre-paid card row of table cp_carte through a single business object, _MetierCPCarte.
 * ModificationMetier loads an existing card and CreationMetier starts a new one, and every other
 * method reads that object, so one of the two must run first. DataLoaded copies the object's
 * values into the controls, CheckData validates them, and PrepareData writes them back. Picking a
 * card type on an unsaved card loads that type's parameters and resets the validity date. After
 * creation, a card label can be printed when the EltronCarte option is on.
 */
using ObnoTor;
using AvTextBox;
using LoadResources;
using LienSGBDM;
using logger;
using ImpressionDirect;

using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using evroBex;
using TemplateObjet;
using LienSGBDM.UIs;
using GestionBase;
using DesignProgress;
using TemplateRecord;
using AvControl;
using VegaControl;
using Port;

namespace GestionVteBis.Cartepaiement
{
    public partial class ModifCartePaiement : RecordMetier
    {
        /// <summary>
        /// Shared state for all overrides and handlers below; stays null until ModificationMetier
        /// or CreationMetier assigns it, and any member here would then throw
        /// NullReferenceException.
        /// </summary>
        private MetierCPCarte _MetierCPCarte;

        public ModifCartePaiement()
        {
            InitializeComponent();
        }

        protected override string GetSQLTableName()
        {
            return "cp_carte";
        }

        protected override RepMetier.CMetier ModificationMetier(RepGestionSQL.SQLDirectReader LoadingTraitment)
        {
            // The card id comes from _Reference converted to long, and the loading reader is
            // wrapped in a ContexteFrontEnd.
            _MetierCPCarte = MetierCPCarte.LoadFromCPCarte(new ContexteFrontEnd(LoadingTraitment), Convert.ToInt64(_Reference));
            return _MetierCPCarte;
        }

        protected override RepMetier.CMetier CreationMetier()
        {
            _MetierCPCarte = new MetierCPCarte();
            return _MetierCPCarte;
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate(@"Création d'une carte pré-payée");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate(@"Modification d'une carte pré-payée");
        }

        protected override bool CheckData()
        {
            if (vPass1.Text != "" || vPass2.Text != "")
            {
                if (vPass1.Text != vPass2.Text)
                {
                    // Pas le même mot de passe
                    new VCtrlHotSpot(vPass2, 150995019);
                    return false;
                }
            }
            // The business object's result decides the outcome. The callback only highlights the
            // control tied to each reported error; error kinds not listed in the switch get no
            // highlight.
            return _MetierCPCarte.CheckData(new ContexteFrontEnd(new ProgressTraitment(null, null, null)),
                                               (sender, e) =>
                                               {
                                                   switch (e.Erreur)
                                                   {
                                                       case DLFrontCheckData.emEC_CPMetier_List.ecCPNoCPCarte :
                                                           // Le type de carte n'est pas bon
                                                           avRechTypeCarte.CheckMustExist(true);
                                                           break;

                                                       case DLFrontCheckData.emEC_CPMetier_List.ecCPNoCPCarteMontant :
                                                           new VCtrlHotSpot(vMontant, new FENBEZO_Error(150994963, LoadPack.Translate(@"Le montant est trop grand pour la carte")));
                                                           break;

                                                       case DLFrontCheckData.emEC_CPMetier_List.ecCPDateDepart:
                                                           new VCtrlHotSpot(avDebut, 150994945);
                                                           break;
                                                   }
                                               });
        }

        /// <summary>
        /// Both password boxes get the same stored value, so CheckData's match test passes unless
        /// the user edits only one.
        /// </summary>
        protected override void DataLoaded(object LoadedData)
        {
            vCodeBarre.Text = _MetierCPCarte.GetCodeCode();
            vMontant.Value = _MetierCPCarte.GetCPCarteValeur();
            vPass1.Text = _MetierCPCarte.GetCPCartePW();
            vPass2.Text = _MetierCPCarte.GetCPCartePW();
            avDebut.Date = _MetierCPCarte.GetCPCarteDateDepart();
            avRechClient.NextGenChoix = _MetierCPCarte.GetCPCarteNoMembre();
            avRechTypeCarte.NextGenChoix = _MetierCPCarte.GetCPCarteNoCPParam();
            // With no stored validity date, avValidite keeps its current IsUsed state, which the
            // designer sets to false.
            if (_MetierCPCarte.GetCPCarteDateValidite() != null)
            {
                avValidite.Date = _MetierCPCarte.GetCPCarteDateValidite().Value;
                avValidite.IsUsed = true;
            }
            vVendue.Checked = _MetierCPCarte.GetCPCarteVendue();
            vVerrou.Checked = _MetierCPCarte.GetCPCarteVerrou();
            // Seuls certains champs sont modifiables
            vCodeBarre.Enabled = false;
            avRechTypeCarte.Enabled = false;
            vVendue.Enabled = true;
            vVerrou.Enabled = true;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            // Only vPass1 is saved, since CheckData has made sure both boxes match. The amount and
            // type are not written here: vMontant stays disabled, and the type comes through
            // SetMetierCPParam.
            _MetierCPCarte.SetCodeCode(vCodeBarre.Text);
            _MetierCPCarte.SetCPCartePW(vPass1.Text);
            _MetierCPCarte.SetCPCarteDateDepart(avDebut.Date);
            _MetierCPCarte.SetCPCarteNoMembre(avRechClient.NextGenChoix);
            // An unused validity control stores null rather than whatever date the control shows.
            if (avValidite.IsUsed)
            {
                _MetierCPCarte.SetCPCarteDateValidite(avValidite.Date);
            }
            else
            {
                _MetierCPCarte.SetCPCarteDateValidite(null);
            }
            _MetierCPCarte.SetCPCarteVendue(vVendue.Checked);
            _MetierCPCarte.SetCPCarteVerrou(vVerrou.Checked);
        }

        private void avRechTypeCarte_DataValidated(object sender, EventArgs e)
        {
            // A null card number means the card is not saved yet; only then does a type choice
            // change the card.
            if (_MetierCPCarte.GetCPCarteNoCPCarte() == null)
            {
                // Seulement si on n'a pas encore sauvegarder la carte
                MetierCPParam metiercpparam = null;
                long no_cp_param = avRechTypeCarte.ChoixNo;

                // The second delegate reads metiercpparam, which only the first delegate assigns,
                // so the load must complete before it runs.
                SGBDM.Action(this.FindForm(), c => metiercpparam = MetierCPParam.LoadFromCPParam(c, no_cp_param),
                                       (Traitment t) =>
                                       {
                                           _MetierCPCarte.SetMetierCPParam(metiercpparam);
                                           // When the card type supplies a validity date, it is
                                           // shown and used. With no date from the type, the
                                           // field is switched off, so no date is saved.
                                           if (_MetierCPCarte.GetCPCarteDateValidite() != null)
                                           {
                                               // Date mise par le paramètre
                                               avValidite.Date = _MetierCPCarte.GetCPCarteDateValidite().Value;
                                               avValidite.IsUsed = true;
                                           }
                                           else
                                           {
                                               avValidite.IsUsed = false;
                                           }
                                       });
            }
        }

        private void ModifCartePaiement_AfterCreation(object sender, EventArgsNoReturns e)
        {
            // Printing needs the EltronCarte option and a card number; a card that still has no
            // number prints nothing.
            if (ParamIDirect.OptionIDirect.EltronCarte)
            {

                if (_MetierCPCarte.GetCPCarteNoCPCarte() != null)
                {
                    // The card number is passed as text to the configured Eltron port, with the
                    // main window as the action's owner.
                    SGBDM.Action(WindowsManager.Manager.MainWindow, c => ParamIDirect.OptionIDirect.PortEltronCarte.PrintEtiquetteCarteInterne(c, _MetierCPCarte.GetCPCarteNoCPCarte().ToString()));
                }
            }

        }
    }
}
