/*
 * Edits one service-tracking record through the MetierSuiviService object kept in
 * _MetierSuiviService. ModificationMetier or CreationMetier must run first to set that field,
 * because every other method here reads it. DataLoaded copies the object's values into the
 * controls, PrepareData copies them back in the same order, and CheckData asks the object to
 * validate, pointing at the control that matches each error code. SetBrowseContext can prefill and
 * lock fields from an array of ids. The reference list changes through barcode search and the
 * remove button, and each change is followed by reloading the list from the business object.
 */
using ObnoTor;
using AvTextBox;
using LectureCodeBarres;
using LienSGBDM;
using LoadResources;
using Listes;
using piu_GestionStock;
using piu_GestionStock.Metier.Vente;
using ralrifen_GestionStock.Metier.Vente;
using static piu_GestionStock.QueVeuxTu;
using Port;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using System;
using System.Windows.Forms;
using TemplateRecord;
using VegaControl;

namespace GestionVteBis.TicketService
{
    public partial class ModifGestionService : RecordMetier
    {
        private MetierSuiviService _MetierSuiviService;
        /// <summary>
        /// Detail-line number. Only SetBrowseContext sets it, and only when a fifth parameter is
        /// supplied; otherwise PrepareData stores null.
        /// </summary>
        private long? no_detvte;

        #region Affichage des données
        public ModifGestionService()
        {
            InitializeComponent();
        }

        protected override string GetSQLTableName()
        {
            return "ts_params";
        }

        /// <summary>
        /// Needs _MetierSuiviService to be set already. The creation date is shown but locked, so
        /// PrepareData writes back the loaded value unchanged.
        /// </summary>
        protected override void DataLoaded( object LoadedData )
        {
            vDejaRegle.Checked = _MetierSuiviService.GetTSSuivieReglementFait();
            vPrix.Value = _MetierSuiviService.GetTSSuiviePVT();
            avDateCreat.Date = _MetierSuiviService.GetTSSuivieDateCreation();
            avDateCreat.Enabled = false;
            avDateEnvoie.DateNext = _MetierSuiviService.GetTSSuivieDateEnvoie();
            avDateRecup.DateNext = _MetierSuiviService.GetTSSuivieDateRecuperation();
            avDateRetour.DateNext = _MetierSuiviService.GetTSSuivieDateRetour();
            avClient.NextGenChoix = _MetierSuiviService.GetTSSuivieNoMembre();
            avTicketService.NextGenChoix = _MetierSuiviService.GetTSSuivieNoTSParams();            
            avMagasin.NextGenChoix = _MetierSuiviService.GetTSSuivieNoMagasin();
            vTextClient.Lines = _MetierSuiviService.GetTSSuivieNoteClients();
            vTextPersonnel.Lines = _MetierSuiviService.GetTSSuivieNoteServices();
            // Replacing Liste is always followed by GeneListeNonThread, here and after each list
            // change below.
            listRef1.Liste = _MetierSuiviService.GetReferences();
            listRef1.GeneListeNonThread();      
        }

        public void Init( MetierTicketService MetierTicketService )
        {
            // FindForm returns null until the control sits on a form, so call Init only after it
            // is hosted. The service title is appended in brackets, for example "Titre" becomes
            // "Titre[Réparation]".
            Form frm = FindForm();
            frm.Text += "[" + MetierTicketService.InfoService.Titre + "]";
        }

        protected override CMetier ModificationMetier( SQLDirectReader LoadingTraitment )
        {
            // _Reference holds the record id and is converted to a long before loading.
            _MetierSuiviService = MetierSuiviService.LoadFromSuiviService( new ContexteFrontEnd( LoadingTraitment ), Convert.ToInt64( _Reference ) );
            return _MetierSuiviService;
        }

        protected override CMetier CreationMetier()
        {
            _MetierSuiviService = new MetierSuiviService();
            return _MetierSuiviService;
        }

        #endregion

        protected override void PrepareData()
        {
            base.PrepareData();

            // Mirrors DataLoaded field by field. The only extra value is no_detvte, which the
            // controls cannot supply.
            _MetierSuiviService.SetTSSuivieReglementFait( vDejaRegle.Checked );
            _MetierSuiviService.SetTSSuiviePVT( vPrix.Value );
            _MetierSuiviService.SetTSSuivieDateCreation( avDateCreat.Date );
            _MetierSuiviService.SetTSSuivieDateEnvoie( avDateEnvoie.DateNext );
            _MetierSuiviService.SetTSSuivieDateRecuperation( avDateRecup.DateNext );
            _MetierSuiviService.SetTSSuivieDateRetour( avDateRetour.DateNext );
            _MetierSuiviService.SetTSSuivieNoMembre( avClient.NextGenChoix );
            _MetierSuiviService.SetTSSuivieNoTSParams( avTicketService.NextGenChoix );
            _MetierSuiviService.SetTSSuivieNoMagasin( avMagasin.NextGenChoix );
            _MetierSuiviService.SetTSSuivieNoteClient( vTextClient.Text );
            _MetierSuiviService.SetTSSuivieNoteService( vTextPersonnel.Text );
            _MetierSuiviService.SetTSSuivieNoDetVte( no_detvte );
        }

        protected override bool CheckData()
        {
            // The callback receives one error code per failed rule. Codes 1, 3 and 4 make the
            // matching search box flag a value that must exist. Codes 2 and 5 place a hotspot with
            // a message id on the creation date or the service type. Any other code leaves the
            // form untouched.
            return _MetierSuiviService.CheckData( new ContexteFrontEnd( new TemplateObjet.ProgressTraitment() ),
                ( sender, e ) =>
                {
                    switch ( e.Erreur )
                    {
                        case 1:
                            avClient.CheckMustExist( true );
                            break;

                        case 2:
                            new VCtrlHotSpot( avDateCreat, 150994945 );
                            break;

                        case 3:
                            avTicketService.CheckMustExist( true );
                            break;

                        case 4:
                            avMagasin.CheckMustExist( true );
                            break;

                        case 5:
                            new VCtrlHotSpot( avTicketService, 150995090 );
                            break;
                    }
                } );
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate( "Création d'un ticket de services" );
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate( "Mise à jour d'un ticket de services" );
        }

        public override void SetBrowseContext( object Data )
        {
            base.SetBrowseContext( Data );

            // Expected layout: [0] service type, [1] store, [2] client, then optionally [3] price
            // in thousandths and [4] detail number. Data of any other type skips all prefilling. A
            // matching array needs at least three entries.
            long?[] Parameters = Data as long?[];
            if ( Parameters != null )
            {
                avTicketService.NextGenChoix = Parameters[0];
                avMagasin.NextGenChoix = Parameters[1];
                avClient.NextGenChoix = Parameters[2];

                // A length above 4 guarantees that index 4 exists for no_detvte.
                if ( Parameters.Length > 4 && Parameters[3].HasValue )
                {
                    // 12500 becomes 12.5 and counts as paid. A price of 0 leaves the record
                    // unpaid.
                    vPrix.Value = Convert.ToDecimal( Parameters[3] ) / 1000;
                    vDejaRegle.Checked = vPrix.Value != 0;

                    avTicketService.Enabled = false;
                    avMagasin.Enabled = false;
                    avClient.Enabled = false;
                    avDateCreat.Enabled = false;

                    // With a zero price, both the price and the paid box are locked as well, so
                    // the prefilled values cannot be changed.
                    if ( !vDejaRegle.Checked )
                    {
                        vPrix.Enabled = false;
                        vDejaRegle.Enabled = false;
                    }

                    //on prend le numéro de détail pour le mettre dans la table de suivi de service
                    no_detvte = Parameters[4];
                    // Sends the Alt+C keystroke to the active window, so the effect depends on
                    // which control or form owns that shortcut.
                    SendKeys.Send( "%c" );
                }
            }
        }

        private void vButton1_Click( object sender, EventArgs e )
        {
            if ( listRef1.SelectValide() )
            {
                ( (MetierSuiviService.Reference)listRef1.ChampDeReference ).Delete();
                // Reloads the list from the business object so the deleted reference disappears.
                listRef1.Liste = _MetierSuiviService.GetReferences();
                listRef1.GeneListeNonThread();
            }
        }

        private void vControlCode_EvRechercheTerminee( object sender, EventArgsSelect e )
        {
            RetourArticle ra = (RetourArticle)e.Parametre;
            // AddCritmod needs both the model criterion and the size, so an incomplete search
            // result adds nothing.
            if ( !ra.No_CritMod.HasValue || !ra.No_LibTaille.HasValue )
            {
                return;
            }

            // The first lambda receives the context c and adds the article; the second refreshes
            // the displayed list.
            LienSGBDM.SGBDM.Action( FindForm(),
                //Save
                c =>
                {
                    _MetierSuiviService.AddCritmod( c, ra.No_CritMod.Value, ra.No_LibTaille.Value );
                },
                //Affichage
                t =>
                {
                    listRef1.Liste = _MetierSuiviService.GetReferences();
                    listRef1.GeneListeNonThread();       
                } );
        }
    }
}
