/***************************** ListeAvecBouton ****************

  Classe de ListView specialisee pour Vega

***************************************************************/

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Data;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Text;
using ObnoTor;
using VegaControl;
using IOLicence;
using DalvaFen;
using DesignProgress;
using LoadResources;
using LienSGBDM;
using TemplateObjet;
using logger;


namespace Listes
{
    /// <summary>
    /// List view that links up to five external buttons (create, modify, clone, delete and select)
    /// to context-menu entries. It opens record forms of the type named by TypeFormSaisie and
    /// rebuilds its rows through a Traitment worker. In each row's data array, the visible cells
    /// come first. The reference value sits at index Columns.Count. When Quarantaine is on, a
    /// quarantine flag follows at Columns.Count + 1, where "0" marks a normal row.
    /// </summary>
    public class ListeAvecBouton : BListView
    {

        /// <summary>
        /// Passed to EventCanModif before a modify or clone form opens. Ligne is the row index
        /// about to be handled. CanModify starts true, so a handler only sets it false to skip that
        /// row and move on to the next multi-selected row.
        /// </summary>
        public class EventCanModifEventArgs
        {
            public int Ligne;
            public bool CanModify = true;
        }
        public delegate void EventCanModifEventHandler(ListeAvecBouton Source, EventCanModifEventArgs Args);

        protected int _SelectNiveauTree;
        public int SelectNiveauTree
        {
            get { return _SelectNiveauTree; }
            set { _SelectNiveauTree = value; }
        }

        /// <summary>
        /// Run by ThreadProc on whichever thread runs it, to fill the temporary item collection and
        /// optionally name the row to select. It runs before AppelTraitement, which receives the
        /// same collection.
        /// </summary>
        public ListDelegateOrder ThreadStart;

        /// <summary>
        /// Chosen by GeneListe or GeneListeNonThread under lock(this) and read under the same lock
        /// by ThreadProc to sort the rebuilt rows. Null leaves the rows in the order the fill code
        /// produced.
        /// </summary>
        protected myReverserClass _myComparer;

        /// <summary>
        /// Raised through OnAppelTraitement from ThreadProc, after ThreadStart and with the same
        /// temporary collection, so handlers can add rows before sorting.
        /// </summary>
        public event PAppelTraitement AppelTraitement;

        [Description("Obtient ou définit l'évènement produit pour demander si une ligne de la liste en particulier peut être modifiée"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public new event EventCanModifEventHandler EventCanModif;

        [Description("Gestion des boutons lier à la liste"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler EvGestionBouton;

        [Description("Retourne ou définit l'état du mouton modifier et supprimer apres un changement d'index"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<TemplateEventArgs<bool>> EvModificationBouton;

        #region Class ChampsGrille
        /// <summary>
        /// Description of one size column read from a database row: label, order, bulk flag, bulk
        /// and pack availability codes with their dates, a production date and extra fields.
        /// AddTableColAdd uses it to title, show, hide and tag the size columns.
        /// </summary>
        public class ChampsGrille
        {
            /// <summary>
            /// Vrai si la commande peut être passée en vrac et sinon faux. 
            /// </summary>
            public bool VracTaille = true;
            /// <summary>
            /// Libellé de la taille
            /// </summary>
            public string Libelle = "";

            /// <summary>
            /// Availability is shown only when both the user's local setting and this row's t_dispo
            /// value are true. The setter changes only the per-row part.
            /// </summary>
            public bool ADispo { get { return Parametre.CurrentUser.Params.LocalComportement.ADispo && _ADispo; } 
                set { _ADispo = value; } }
            public int DispoVrac { get { return _DispoVrac; } }
            public int DispoPack { get { return _DispoPack; } }
            /// <summary>
            /// Disponibilité actuelle.
            /// Vaut :
            ///             -2 si rien n'est donné
            ///              0 si Non disponible
            ///              1 si Peu disponible
            ///              2 si Disponible
            ///              
            /// </summary>
            public int Dispo { get { return Math.Max(_DispoVrac, _DispoPack); } }
            public Nullable<DateTime> DateDispoVrac;
            public Nullable<DateTime> DateDispoPack;
            public Nullable<DateTime> DateMEP;
            /// <summary>
            /// Defaults to false, so ADispo stays false unless a t_dispo column holds a true value.
            /// </summary>
            private bool _ADispo;
            /// <summary>
            /// -2 means no availability was given. The reader constructor sets -1 when a vractaille
            /// column exists, and a numeric code when the dispo column has one.
            /// </summary>
            private int _DispoVrac = -2;
            private int _DispoPack = -2;
            public int Ordre;
            public Nullable<long> No_LibTaille;
            /// <summary>
            /// Extra values copied by the reader constructor when the row has more than seven
            /// fields. AddTableColAdd stores them in the column's Tag.
            /// </summary>
            public Object[] AutreChamp;

            /// <summary>
            /// Reads one row of a size query. Only the libelle and no_libtaille lookups are guarded
            /// by try/catch. An exception from any other GetOrdinal or conversion leaves the
            /// constructor.
            /// </summary>
            public ChampsGrille(IDataReader Reader)
            {
                // Field 2 is the fallback position of the label when the reader has no column that
                // can be found as libelle.
                int pos = 2;
                try
                {
                    pos = Reader.GetOrdinal("libelle");
                }
                catch
                {
                    pos = 2;
                }
                // The label is stored upper-cased and trimmed, so the blank checks in
                // AddTableColAdd see the same text.
                Libelle = Reader.GetString(pos).ToUpper().Trim();

                Ordre = Reader.GetInt32(Reader.GetOrdinal("ordre"));

                // Champ de "vrac possible ou pas"
                Int32 i = Reader.GetOrdinal("vractaille");
                // Finding vractaille moves the bulk code from -2 to -1. AddTableColAdd shows -1 as
                // image index 2 (PeutEtreDispo). A NULL value keeps VracTaille at its default of
                // true.
                if( i >= 0 )
                {
                    _DispoVrac = -1;
                    if (!Reader.IsDBNull(i))
                        VracTaille = Reader.GetBoolean(i);
                }

                i = Reader.GetOrdinal("dispo");

                // A dispo column resets the bulk code to -2, replacing the -1 set just above. Only
                // a non-empty string changes it, through Convert.ToInt32: "2" gives 2, and a
                // non-numeric text throws FormatException.
                if( i >= 0 )
                {
                    _DispoVrac = -2;
                    if (!Reader.IsDBNull(i))
                    {
                        String Dispo = Reader.GetString(i);
                        if (Dispo != "")
                            _DispoVrac = Convert.ToInt32(Dispo);
                    }
                }
                i = Reader.GetOrdinal("dispopack");
                // Same rule for the pack code: the column resets it to -2, and a non-empty string
                // replaces it with its integer value.
                if( i >= 0 )
                {
                    _DispoPack = -2;
                    if (!Reader.IsDBNull(i))
                    {
                        String Dispo = Reader.GetString(i);
                        if (Dispo != "")
                            _DispoPack = Convert.ToInt32(Dispo);
                    }
                }
               
                // Date de dispo
                i = Reader.GetOrdinal("date_dispo");
                // Each date is assigned only when its column exists. A NULL stores null, which
                // leaves that date out of the tooltip built by InfoBulle.
                if (i >= 0 )
                {
                    if (!Reader.IsDBNull(i))
                        DateDispoVrac = Reader.GetDateTime(i);
                    else
                        DateDispoVrac = null;
                }
                i = Reader.GetOrdinal("date_dispopack");
                if (i >= 0 )
                {
                    if (!Reader.IsDBNull(i))
                        DateDispoPack = Reader.GetDateTime(i);
                    else
                        DateDispoPack = null;
                }

                // Date de mise en production
                i = Reader.GetOrdinal("date_mep");
                if( i >= 0 )
                {
                    if (!Reader.IsDBNull(i))
                        DateMEP = Reader.GetDateTime(i);
                    else
                        DateMEP = null;
                }
                // Dispo
                i = Reader.GetOrdinal("t_dispo");
                // t_dispo is read as text and parsed with Convert.ToBoolean, which accepts "True"
                // or "False" in any letter case. An empty string keeps _ADispo at false.
                if (i >= 0)
                {
                    if (!Reader.IsDBNull(i))
                    {
                        String Dispo = Reader.GetString(i);
                        if (Dispo != "")
                            _ADispo = Convert.ToBoolean(Dispo);
                    }
                }

                // No_LibTaille
                try
                {
                    // This lookup is inside its own try/catch. A row without no_libtaille leaves
                    // No_LibTaille null instead of aborting the whole constructor.
                    i = Reader.GetOrdinal("no_libtaille");
                    if (i >= 0)
                    {
                        No_LibTaille = null;
                        if (!Reader.IsDBNull(i))
                            No_LibTaille = Reader.GetInt64(i);
                    }
                }
                catch
                {
                }

                // --- Autre champ ---
                if ( Reader.FieldCount > 7 )
                {
                    // With more than seven fields, FieldCount - 5 values are copied starting at
                    // field 3. For ten fields, fields 3 to 7 go into AutreChamp[0] to
                    // AutreChamp[4].
                    AutreChamp = new object[Reader.FieldCount - 5];
                    for (int p = 0; p < Reader.FieldCount - 5; p++)
                    {
                        AutreChamp[p] = Reader.GetValue(p + 3);
                    }
                }
            }

            /// <summary>
            /// Builds a column from a label only. Both codes stay at -2, so Dispo is -2, and
            /// AddTableColAdd hides the column whenever ADispo is true.
            /// </summary>
            public ChampsGrille(String Libelle)
            {
                this.Libelle = Libelle;
            }

            /// <summary>
            /// Passes the private fields straight through; the public DispoVrac and DispoPack
            /// getters return the same values.
            /// </summary>
            public static String InfoBulle(ChampsGrille ChampsGrille)
            {
                return InfoBulle(ChampsGrille._DispoVrac, ChampsGrille._DispoPack, 
                    ChampsGrille.DateDispoVrac, ChampsGrille.DateDispoPack, 
                    ChampsGrille.DateMEP, ChampsGrille.VracTaille);
            }

            /// <summary>
            /// Builds a size column's header tooltip. It writes a line for bulk and a line for
            /// pack, an optional never-in-bulk note and the production date, then the InfoBulleBase
            /// legend. A code below zero skips its status line and writes an "available from" line
            /// when a date exists. The ?IMG&lt;name&gt; markers use the names of the images loaded
            /// by InitEnteteList.
            /// </summary>
            public static String InfoBulle(Int32 DispoVrac, Int32 DispoPack, Nullable<DateTime> DateDispoVrac, Nullable<DateTime> DateDispoPack, Nullable<DateTime> DateMEP, Boolean VracTaille)
            {
                System.Text.StringBuilder Bulle = new System.Text.StringBuilder();
                if (DispoVrac >= 0)
                {
                    // Example: DispoVrac 2 with no date gives the Dispo marker, the translated "
                    // en Vrac" and a newline. A code of 3 or more matches no case, so only the
                    // text is written, without a marker.
                    switch (DispoVrac)
                    {
                        case 0:
                            Bulle.Append("?IMG<NonDispo>"); //NON DISPONIBLE
                            break;
                        case 1:
                            Bulle.Append("?IMG<PeuDispo>"); //PEU DISPONIBLE
                            break;
                        case 2:
                            Bulle.Append("?IMG<Dispo>"); //DISPONIBLE
                            break;
                    }
                    Bulle.Append(LoadPack.Translate(" en Vrac"));
                    if (DateDispoVrac.HasValue)
                        Bulle.AppendFormat(" à la date du {0:d}", DateDispoVrac.Value);
                    Bulle.Append("\n");
                }
                else if (DateDispoVrac.HasValue)
                    Bulle.AppendFormat("Disponible en vrac à partir de {0:d}\n", DateDispoVrac.Value);

                if (DispoPack >= 0)
                {
                    switch (DispoPack)
                    {
                        case 0:
                            Bulle.Append("?IMG<NonDispo>"); //NON DISPONIBLE
                            break;
                        case 1:
                            Bulle.Append("?IMG<PeuDispo>"); //PEU DISPONIBLE
                            break;
                        case 2:
                            Bulle.Append("?IMG<Dispo>"); //DISPONIBLE
                            break;
                    }
                    Bulle.Append(LoadPack.Translate(" en Pack"));
                    if (DateDispoPack.HasValue)
                        Bulle.AppendFormat(LoadPack.Translate(" à la date du {0:d}"), DateDispoPack.Value);
                    Bulle.Append("\n");
                }
                else if (DateDispoPack.HasValue)
                    Bulle.AppendFormat(LoadPack.Translate("Disponible en pack à partir de {0:d}\n"), DateDispoPack.Value);

                if (!VracTaille)
                    Bulle.Append(LoadPack.Translate("Cette taille n'est jamais disponible en vrac"));

                if (DateMEP.HasValue)
                    Bulle.AppendFormat(LoadPack.Translate("Mise en production le {0:d}\n"), DateMEP.Value);

                // The space and newline separate the status lines from the legend. An empty
                // builder gets the legend alone.
                if (Bulle.Length > 0)
                    Bulle.Append(" \n");
                Bulle.Append(InfoBulleBase);
                return Bulle.ToString();
            }

            /// <summary>
            /// A static field, so it is translated once during type initialization and shared by
            /// every tooltip InfoBulle builds.
            /// </summary>
            public static string InfoBulleBase = LoadPack.Translate("Disponibilité des tailles auprès du fournisseur" +
                                "\n?IMG<PeutEtreDispo>  La taille est peut-être disponible" +
                                "\n?IMG<NonDispo>  La taille n'est plus disponible" +
                                "\n?IMG<PeuDispo>  Il reste peu de pièces pour cette taille" +
                                "\n?IMG<Dispo>  La taille est disponible");
        }
        #endregion
        /// <summary>
        /// Rows still to process in a multi-row modify or clone. Each finished or vetoed row is
        /// removed. Null means the next click takes a fresh snapshot from GetMultiSelect.
        /// </summary>
        private List<BListViewItem> _TempsListeMulti = null;
        /// <summary>
        /// The thread that constructed the control. Code compares the current thread with it to
        /// decide whether UI work must go through the main window's Invoke.
        /// </summary>
        protected System.Threading.Thread _ThreadGraph = null;
        /// <summary>
        /// Form found by GeneListe. PGeneListe stops when it is null or disposed, and otherwise
        /// passes it to _Traitment.Restart.
        /// </summary>
        protected Form _ParentForm = null;
        /// <summary>
        /// The child control that had focus when a rebuild began. PControlSelect gives focus back
        /// to it after FinDeConstruction.
        /// </summary>
        protected Control _FocusControl = null;
        /// <summary>
        /// Records that at least one form in a multi-row modify or clone sequence was validated.
        /// The list is then reloaded at the end even if the last form was cancelled.
        /// </summary>
        private Boolean _ValideModif = false;
        /// <summary>
        /// Header images shared by every instance. Their positions are the ImageIndex values used
        /// by header clicks and by the size columns.
        /// </summary>
        internal static ImageList EnteteList = new ImageList(); 
        private static bool _InitEnteteList = false;
        /// <summary>
        /// True once a creation form has been reopened for another record. A later unvalidated
        /// close then reloads the list on _RefBuild instead of only repainting.
        /// </summary>
        private bool _FlagBuild = false;
        /// <summary>
        /// Reference of the last record validated during a repeated creation sequence.
        /// </summary>
        object _RefBuild = null;
        /// <summary>
        /// Indexes of the columns carrying an image, in display order, followed by zeros. Each
        /// column move compares against it to detect a change in sort order.
        /// </summary>
        private int[] _Sauvlistorder;
        /// <summary>
        /// Fills the shared image list once per process. The insertion order fixes the indexes:
        /// FlecheDown 0, FlecheUp 1, PeutEtreDispo 2, NonDispo 3, PeuDispo 4, Dispo 5. Header
        /// clicks and AddTableColAdd rely on these numbers.
        /// </summary>
        private static void InitEnteteList()
        {
            if (_InitEnteteList == false)
            {
                EnteteList.ColorDepth = ColorDepth.Depth32Bit;
                EnteteList.ImageSize = new Size(12, 16);
                EnteteList.TransparentColor = Color.White;
                EnteteList.Images.Add(LoadResources.LoadPack.Images("FlecheDown"));
                EnteteList.Images.Add(LoadResources.LoadPack.Images("FlecheUp"));
                EnteteList.Images.Add(LoadResources.LoadPack.Images("PeutEtreDispo"));
                EnteteList.Images.Add(LoadResources.LoadPack.Images("NonDispo"));
                EnteteList.Images.Add(LoadResources.LoadPack.Images("PeuDispo"));
                EnteteList.Images.Add(LoadResources.LoadPack.Images("Dispo"));
                _InitEnteteList = true;
            }
        }
        /// <summary>
        /// In design mode the images and the CSV export entry are skipped. The export entry is
        /// added only for users holding the VenteAdminCreateSql right.
        /// </summary>
        public ListeAvecBouton()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            if (Parametre.Params.DesignMode == false)
            {
                InitEnteteList();
                HeaderImageList = EnteteList;

                if (SGBDM.Replicateur.CurrentRights != null &&
                    SGBDM.Replicateur.CurrentRights[IOLicence.CSTRights.VenteAdminCreateSql])
                {
                    int Compteur;
                    // The separator and the export entry take menu indexes from 16 upward, one per
                    // entry.
                    Compteur = 16;

                    VMenuItem itemSep = new VMenuItem();
                    itemSep = new VMenuItem("-"); itemSep.Index = Compteur++;
                    MBrowse.MenuItems.Add(itemSep);

                    VMenuItem itemSql = new VMenuItem();
                    itemSql = new VMenuItem(LoadResources.LoadPack.Translate("Exporter les données au format CSV..."));
                    itemSql.Index = Compteur++; 
                    itemSql.Click += new EventHandler(menuItemDataExport_Click);
                    MBrowse.MenuItems.Add(itemSql);

                }
            }
            // Subscribes ThreadProc as the procedure _Traitment runs. PGeneListe starts it through
            // Restart. Loading and input are not blocked while it runs.
            _Traitment.TraitmentProc += new Traitment.TraitmentEventHandler(ThreadProc);
            _Traitment.DeactiveLesSaisie = false;
            _Traitment.QuietTime = 300000;

            // The constructing thread is taken as the UI thread. PGeneListe and ThreadProc marshal
            // their UI work to the main window when they run on any other thread.
            _ThreadGraph = System.Threading.Thread.CurrentThread;
            _TriePossible = true;
        }
        /*******************************************************************
        ** Événement qui est déclenché avant la demande de la suppression **
        *******************************************************************/
        [Description("Evénement ce produisant avant la demande de suppression"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<System.ComponentModel.CancelEventArgs> EvAvantDemandeSuppression;


        /****************************************************************
        ** Événement qui est déclenché après la génération de la liste **
        ****************************************************************/
        [Description("Retourne ou définit l'événement se produisant après la génération de la liste"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler ApresGenerationList;

        /**************************************************************
        ** Événement qui est déclenché à la validation de la saisie  **
        **************************************************************/
        [Description("Retourne ou définit l'événement se produisant à la validation de la fenêtre de saisie. Juste avant le rafraîchissement de la liste"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler EventApresValidation;

        /********************************************************************
        ** Événement qui est déclenché après l'appel du constructeur BForm **
        ********************************************************************/
        [Description("Retourne ou définit l'événement se produisant après création de la fenêtre de création d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public new event PEventArpreConstructeur EventApresCreation;

        /********************************************************************
        ** Événement qui est déclenché après l'appel du constructeur BForm **
        ********************************************************************/
        [Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de modification d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public new event PEventArpreConstructeur EventApresModification;
        /********************************************************************
        ** Événement qui est déclenché après l'appel du constructeur BForm **
        ********************************************************************/
        [Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de suppression d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public new event PEventArpreConstructeur EventApresSuppression;

        /********************************************************************
        ** Événement qui est déclenché après l'appel du constructeur BForm **
        ********************************************************************/
        [Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de clonage d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public new event PEventArpreConstructeur EventApresClone;

        [Description("Retourne ou définit l'événement se produisant après une demande de création d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventData EventCreation;
        [Description("Retourne ou définit l'événement se produisant après une demande de modification d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventData EventModification;
        [Description("Retourne ou définit l'événement se produisant après une demande de suppression d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventData EventSuppression;
        [Description("Retourne ou définit l'événement se produisant après une demande de clonage d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventData EventClone;
        [Description("Retourne ou définit l'événement se produisant après une demande de sélection d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventData EventAvantSelection;
        [Description("Retourne ou définit l'événement se produisant après une demande de sélection d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventData EventSelection;

        /********************************************************************
        ** Événement qui est déclenché avant le lancement du thread         **
        ********************************************************************/
        [Description("Retourne ou définit l'événement se produisant avant le lancement du thread de génération de la liste"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler EventAvantGesliste;
        /********************************************************************
        ** Événement qui est déclenché après la construction de la liste    **
        ** et son tri                                                       **
        ********************************************************************/

        [Description("Retourne ou définit l'événement se produisant après la construction de la liste et son tri"), Category("ListeAvecBouton.Action"), Browsable(true)]

        public event EventBrowse ApresConstructionListe;

                
        /// <summary>
        /// Read by PControlfocus and then reset to true. Setting it false before a rebuild keeps
        /// the focused control from being recorded for that one rebuild only.
        /// </summary>
        public bool AutoFocus = true;

        [Description("Retourne ou définit le fait que les données soient automatiquement lues à l'ouverture de la fenêtre"), Category("ListeAvecBouton.Démarrage"), Browsable(true), DefaultValue(true)]
        public bool ActiveLecture
        {
            get { return _ActiveLecture; }
            set { _ActiveLecture = value; }
        }

        /// <summary>
        /// When true, ThreadProc brackets the rebuild between UIInformLoading and UIInformLoaded.
        /// </summary>
        protected bool _LongTime = true;
        /// <summary>
        /// Totals per monetary column and currency: the key is the column index, and the inner key
        /// is the currency code. ThreadProc clears it before each rebuild, AddMonnaies fills it,
        /// and the footer code reads it. Each access shown here holds a lock on the dictionary
        /// itself.
        /// </summary>
        protected Dictionary<int, Dictionary<string, decimal>> _TotalMonnaie = new Dictionary<int, Dictionary<string, decimal>>();
        protected Traitment _Traitment = new Traitment();
        protected bool _ActiveLecture = true;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Retourne ou définit la valeur du champ de référence pour la ligne devant être sélectionnée"), Browsable(false)]
        public virtual object SelectReference { protected get { return _SelectReference; } set { _SelectReference = value; } }
        /// <summary>
        /// Reference of the row to select after the next rebuild. When it is null, ThreadProc
        /// copies the current row's reference into it. FinDeConstruction resets it to an empty
        /// string.
        /// </summary>
        protected object _SelectReference = "";
        /// <summary>
        /// Lock object taken by the ActiveFocus setter.
        /// </summary>
        public readonly object _MutexSelect = new object();
        /// <summary>
        /// When set, FinDeConstruction selects the list and raises Enter after the rebuild, then
        /// clears the flag through ActiveFocus.
        /// </summary>
        protected Boolean _ActiveFocus = false;
        /// <summary>
        /// With MonoLecture, becomes true at the first reload request, so later GeneListe and
        /// GeneListeNonThread calls do nothing until MonoLecture is assigned again.
        /// </summary>
        protected Boolean _ControlMono = false;
        private string _STypeFormSaisie = "";
        /// <summary>
        /// Set by PGeneListe when it restarts the worker and cleared at the start of ThreadProc.
        /// While it is true, further PGeneListe calls skip the restart.
        /// </summary>
        protected bool _StartThread = false;
        /// <summary>
        /// Resolved from TypeFormSaisie. When it is null, create, modify, clone and delete raise
        /// their events but open no form.
        /// </summary>
        protected Type _TypeFormSaisie;
        private IListBouton _BCreer;
        private IListBouton _BModifier;
        private IListBouton _BSupprimer;
        private IListBouton _BSelect;
        private IListBouton _BClone;
        /// <summary>
        /// Right looked up by GestionBouton in the user's rights. CSTRights.No leaves
        /// AutorisationDeModification as it was assigned.
        /// </summary>
        private IOLicence.CSTRights _Rights = CSTRights.No;
        private bool _AutorisationDeModification = true;
        private bool _MonoLecture = false;
        protected bool _Quarantaine = true;

        //Définition des items du pop-up
        public VMenuItem menuItemCreate;
        public VMenuItem menuItemModifier;
        public VMenuItem menuItemSupprimer;
        public VMenuItem menuItemClone;
        public VMenuItem menuItemSelecter;
        public VMenuItem menuItemSeparateur2;
        public VMenuItem menuItemRefrech;

        //Définition des Styles de texte
        private BStyle StyleNormal;
        /// <summary>
        /// Second style added to StyleCase: struck-out font on a GhostWhite background.
        /// InverseQuarantaine switches cells to it by setting Apparence to 1.
        /// </summary>
        private BStyle StyleQuarantaineNormal;
        private System.ComponentModel.IContainer components;

        private void menuItemDataExport_Click(object sender, EventArgs e)
        {
            ExportToCSV();
        }

        /// <summary>
        /// Writes the file only when the save dialog returns OK. Cancelling writes nothing.
        /// </summary>
        public void ExportToCSV()
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Title = LoadPack.Translate("Sauver les données sous...");
            sfd.AddExtension = true;
            sfd.RestoreDirectory = true;
            sfd.DefaultExt = ".csv";
            sfd.Filter = "Fichiers CSV (*.csv)|*.csv";

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ExportToCSV(sfd.FileName);
            }

        }
        /// <summary>
        /// Writes the visible columns of every row to a UTF-8 file and replaces any existing file.
        /// The separator comes from the user setting SepOptionsListes. Text cells are quoted and
        /// numeric cells are not. A monetary column takes two cells: the amount, then the quoted
        /// currency symbol.
        /// </summary>
        public void ExportToCSV(string szFilename)
        {
            string szSep = Parametre.CurrentUser.Params.GetString("SepOptionsListes");

            if (Columns == null) return; 

            try
            {
                System.IO.StreamWriter stream = null;

                //Ouvre le fichier
                stream = new System.IO.StreamWriter(szFilename, false, System.Text.Encoding.UTF8);

                try
                {

                    // Ecriture du header 
                    int firstCol = 0;
                    StringBuilder sbLine = new StringBuilder();

                    // Header row. A monetary column adds a second "Symbole" header, so the header
                    // has the same number of cells as the data rows.
                    foreach (BColumnHeader col in Columns)
                    {
                        if (!col.IsCacher())
                        {
                            if (firstCol != 0)
                                sbLine.Append(szSep);

                            firstCol++;

                            if (col.FormatChamp == ColumnCasing.SymboleMonetaire)
                            {
                                sbLine.Append('"');
                                sbLine.Append(col.Text);
                                sbLine.Append('"');
                                sbLine.Append(szSep);
                                sbLine.Append('"');
                                sbLine.Append(LoadPack.Translate("Symbole"));
                                sbLine.Append('"');
                            }
                            else
                            {
                                sbLine.Append('"');
                                sbLine.Append(col.Text);
                                sbLine.Append('"');
                            }
                        }
                    }

                    // A line is written only when at least one column is visible. Data rows follow
                    // the same rule.
                    if( sbLine.Length > 0 )
                        stream.WriteLine(sbLine.ToString());

                    //Recupere la culture invariante car cette culture utilise les formats ASCII -> utilise le séparateur de décimale '.'
                    System.Globalization.CultureInfo Cul = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
                    //Supprime le séparateur de milliers pour l'affichage des nombres
                    Cul.NumberFormat.NumberGroupSeparator = "";

                    foreach (BListViewItem item in this.Items)
                    {
                        sbLine = new StringBuilder();

                        firstCol = 0;

                        foreach (BColumnHeader col in Columns)
                        {
                            if (!col.IsCacher())
                            {
                                if (firstCol != 0)
                                    sbLine.Append(szSep);

                                firstCol++;

                                switch (col.FormatChamp)
                                {
                                    // Quantities and percentages use n0 with the group separator
                                    // cleared, so 12345 is written as 12345 rather than 12,345. A
                                    // null cell is written as 0.
                                    case ColumnCasing.QuantiteEntiere:
                                    case ColumnCasing.Pourcentage:

                                        sbLine.Append(String.Format(Cul, "{0:n0}", item.data[col.Index].donnee != null ? item.data[col.Index].donnee : (Object)0));
                                        break;

                                    // Amounts, prices and weights use _FormatDecimal with the
                                    // invariant '.' decimal separator. A null cell is written as
                                    // 0M.
                                    case ColumnCasing.Montant:
                                    case ColumnCasing.Prix:
                                    case ColumnCasing.PrixVrac:
                                    case ColumnCasing.Poids:

                                        sbLine.Append(String.Format(Cul, _FormatDecimal, item.data[col.Index].donnee != null ? item.data[col.Index].donnee : (Object)0M));
                                        break;

                                    // The cell holds an object array: element 0 is the amount and
                                    // element 1 is the currency. A null cell gives an empty amount
                                    // and an empty quoted symbol.
                                    case ColumnCasing.SymboleMonetaire:
                                        sbLine.Append(String.Format(Cul, _FormatDecimal, item.data[col.Index].donnee != null ? ((Object[])item.data[col.Index].donnee)[0] : ""));
                                        sbLine.Append(szSep);
                                        sbLine.Append('"');
                                        sbLine.Append(item.data[col.Index].donnee != null ? ((Object[])item.data[col.Index].donnee)[1].ToString() : "");
                                        sbLine.Append('"');
                                        break;

                                    // Every other format goes through the column's formatText,
                                    // trimmed and then quoted. A null value gives an empty quoted
                                    // cell.
                                    default:

                                        //On protège les valeurs
                                        sbLine.Append('"');
                                        sbLine.Append(item.data[col.Index].donnee != null ? item.data[col.Index].formatText(col).Trim() : "");
                                        sbLine.Append('"');
                                        break;

                                }
                            }
                        }

                        if (sbLine.Length > 0)
                            stream.WriteLine(sbLine.ToString());
                    }
                }
                finally
                {
                    //Ferme le fichier
                    stream.Close();
                }
            }
            catch (System.IO.IOException E)
            {
                // An I/O failure, such as a file held open by another program, is shown in a
                // message box and ends the export.
                System.Windows.Forms.MessageBox.Show(FindForm(), E.Message, LoadPack.Translate("Erreur I/O"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                return;
            }
            catch (Exception e)
            {
                // Any other exception is rethrown wrapped in FENBEZO_Exception. When the inner
                // exception is a SocketException, an extra wrapping level is added.
                if( e.InnerException != null && e.InnerException is System.Net.Sockets.SocketException )
                {
                    throw new FENBEZO_Exception(new FENBEZO_Exception(e, 33554595), 16777229);
                }
                throw new FENBEZO_Exception(e,16777229);
            }
        }

        #region Protected Sub CreatePopUp()
        /// <summary>
        /// After the base entries, adds one context-menu entry per assigned button, with the
        /// button's text and picture, and hooks both the entry and the button. The null checks on
        /// each menu field keep repeated calls from adding entries twice. Compteur comes in as the
        /// next free menu index and goes out past the last entry added.
        /// </summary>
        protected override void CreatePopUp(ref int Compteur)
        {
            base.CreatePopUp(ref Compteur);
            int Compteur2;
            Compteur2 = Compteur;

            //Création du bouton de création dans le popup
            if (_BCreer != null && menuItemCreate == null)
            {
                menuItemCreate = new VMenuItem(_BCreer.Text);
                
                // Picture order: the button's Image, then its ImageList entry when ImageIndex is
                // in range, and otherwise its icon-pack image.
                if (_BCreer.Image != null)
                    menuItemCreate.Image = _BCreer.Image;
                else if (_BCreer.ImageIndex >= 0 && _BCreer.ImageIndex < _BCreer.ImageList.Images.Count )
                    menuItemCreate.Image = _BCreer.ImageList.Images[_BCreer.ImageIndex];
                else 
                    menuItemCreate.ImageFromIconPack = _BCreer.ImageFromIconPack;

                // The menu entry only forwards a click to the button. The button's own Click
                // subscription does the work, so the menu and the button share one path.
                menuItemCreate.Click += new System.EventHandler(menuItemCreate_Click);
                MBrowse.MenuItems.Add(menuItemCreate);
                menuItemCreate.Index = Compteur2++;
                _BCreer.Click += new EventHandler(ClickCreation);
            }

            //Création du bouton de modification dans le popup

            if (_BModifier != null && menuItemModifier == null)
            {
                menuItemModifier = new VMenuItem(_BModifier.Text);
                
                if (_BModifier.Image != null)
                    menuItemModifier.Image = _BModifier.Image;
                else if (_BModifier.ImageIndex >= 0 && _BModifier.ImageIndex < _BModifier.ImageList.Images.Count)
                    menuItemModifier.Image = _BModifier.ImageList.Images[_BModifier.ImageIndex];
                else
                    menuItemModifier.ImageFromIconPack = _BModifier.ImageFromIconPack;

                menuItemModifier.Click += new System.EventHandler(menuItemModifier_Click);
                MBrowse.MenuItems.Add(menuItemModifier);
                // Modify, clone, delete and select start disabled. GestionBouton at the end of
                // this method enables them when a valid row is selected.
                menuItemModifier.Enabled = false;
                _BModifier.Enabled = false;
                menuItemModifier.Index = Compteur2++;
                // _BModifier_Click is subscribed before ClickModification, and handlers run in
                // subscription order. Each user click therefore clears the multi-row snapshot
                // before the modification starts.
                _BModifier.Click += new EventHandler(_BModifier_Click);
                _BModifier.Click += new EventHandler(ClickModification);
            }

            //Création du bouton de clonage dans le popup

            if (_BClone != null && menuItemClone == null)
            {
                menuItemClone = new VMenuItem(_BClone.Text);
                
                if (_BClone.Image != null)
                    menuItemClone.Image = _BClone.Image;
                else if (_BClone.ImageIndex >= 0 && _BClone.ImageIndex < _BClone.ImageList.Images.Count)
                    menuItemClone.Image = _BClone.ImageList.Images[_BClone.ImageIndex];
                else 
                    menuItemClone.ImageFromIconPack = _BClone.ImageFromIconPack;

                menuItemClone.Click += new System.EventHandler(menuItemClone_Click);
                MBrowse.MenuItems.Add(menuItemClone);
                menuItemClone.Enabled = false;
                _BClone.Enabled = false;
                menuItemClone.Index = Compteur2++;
                _BClone.Click += new EventHandler(_BClone_Click);
                _BClone.Click += new EventHandler(ClickClone);
            }

            //Création du bouton de suppression dans le popup

            if (_BSupprimer != null && menuItemSupprimer == null)
            {
                menuItemSupprimer = new VMenuItem(_BSupprimer.Text);
                
                if (_BSupprimer.Image != null)
                    menuItemSupprimer.Image = _BSupprimer.Image;
                else if (_BSupprimer.ImageIndex >= 0 && _BSupprimer.ImageIndex < _BSupprimer.ImageList.Images.Count)
                    menuItemSupprimer.Image = _BSupprimer.ImageList.Images[_BSupprimer.ImageIndex];
                else 
                    menuItemSupprimer.ImageFromIconPack = _BSupprimer.ImageFromIconPack;

                menuItemSupprimer.Click += new System.EventHandler(menuItemSupprimer_Click);
                MBrowse.MenuItems.Add(menuItemSupprimer);
                menuItemSupprimer.Enabled = false;
                _BSupprimer.Enabled = false;
                menuItemSupprimer.Index = Compteur2++;
                _BSupprimer.Click += new EventHandler(ClickSuppression);
            }

            //Création du boutton de sélection dans le popup

            if (_BSelect != null && menuItemSelecter == null)
            {
                // Unlike the other buttons, the select entry has no icon-pack fallback.
                menuItemSelecter = new VMenuItem(_BSelect.Text);
                
                if (_BSelect.Image != null)
                    menuItemSelecter.Image = _BSelect.Image;
                else if (_BSelect.ImageIndex >= 0 && _BSelect.ImageIndex < _BSelect.ImageList.Images.Count)
                    menuItemSelecter.Image = _BSelect.ImageList.Images[_BSelect.ImageIndex];
                
                menuItemSelecter.Click += new System.EventHandler(menuItemSelecter_Click);
                MBrowse.MenuItems.Add(menuItemSelecter);
                menuItemSelecter.Enabled = false;
                _BSelect.Enabled = false;
                menuItemSelecter.Index = Compteur2++;
                _BSelect.Click += new EventHandler(ClickSelection);
            }

            //Création d'un séparateur dans le popup

            if (Compteur2 != 0 && menuItemSeparateur2 == null)
            {
                // A separator is added whenever the menu counter is non-zero. Because Compteur2
                // starts from the incoming counter, base entries alone are enough to trigger it.
                menuItemSeparateur2 = new VMenuItem("-");
                MBrowse.MenuItems.Add(menuItemSeparateur2);
                menuItemSeparateur2.Index = Compteur2++;
            }

            //Création du boutton de rafraichissement dans le popup

            if (menuItemRefrech == null)
            {
                // Refresh entry that shows F5 as its shortcut. ProcessCmdKey also catches F5
                // directly.
                menuItemRefrech = new VMenuItem(LoadPack.Translate("Actualiser"));
                menuItemRefrech.Shortcut = System.Windows.Forms.Shortcut.F5;
                menuItemRefrech.ShowShortcut = true;

                MBrowse.MenuItems.Add(menuItemRefrech);
                menuItemRefrech.Index = Compteur2++;
                menuItemRefrech.Click += new System.EventHandler(menuItemRefrech_Click);
            }
            // Hidden once a MonoLecture list has loaded, because GeneListe would no longer reload
            // it.
            if (_MonoLecture && _ControlMono)
                menuItemRefrech.Visible = false;
            else
                menuItemRefrech.Visible = true;

            Compteur = Compteur2;
            GestionBouton();
        }
        #endregion

        /// <summary>
        /// Clears the snapshot so that ClickModification, subscribed after this handler, rebuilds
        /// it from the current selection. The clone handler below does the same for ClickClone.
        /// </summary>
        void _BModifier_Click(object sender, EventArgs e)
        {
            _TempsListeMulti = null;
        }

        void _BClone_Click(object sender, EventArgs e)
        {
            _TempsListeMulti = null;
        }

        /// <summary>
        /// Recomputes Enabled for every button and its menu entry, based on the rights, the row
        /// count and the selection. Create depends only on the modification right. Modify, clone
        /// and delete share one value that EvModificationBouton may change. Select also turns on
        /// when a row in range is selected. Returns at once in design mode.
        /// </summary>
        protected void GestionBouton()
        {
            if (Parametre.Params.DesignMode )
                return;

            // When a right is configured, it replaces whatever was assigned to
            // AutorisationDeModification.
            // A combination of generic flags (Lecture | Creation ...) past the last right names no right of the user: it leaves it as is.
            if (_Rights != IOLicence.CSTRights.No && (int)_Rights <= (int)System.Linq.Enumerable.Max(System.Linq.Enumerable.Cast<IOLicence.CSTRights>(Enum.GetValues(typeof(IOLicence.CSTRights)))))
            {
                _AutorisationDeModification = LienSGBDM.SGBDM.Replicateur.CurrentRights[_Rights];
            }

            if (_BCreer != null && menuItemCreate != null)
            {
                if (!AutorisationDeModification)
                {
                    _BCreer.Enabled = false;
                    menuItemCreate.Enabled = false;
                }
                else
                {
                    _BCreer.Enabled = true;
                    menuItemCreate.Enabled = true;
                }
            }
            // Modify, clone and delete need at least one row, the modification right and a
            // selection accepted by SelectValide.
            Boolean BoutonOk = false;
            if (Items.Count > 0 && AutorisationDeModification && SelectValide())
                BoutonOk = true;

            TemplateObjet.TemplateEventArgs<Boolean> Args = new TemplateEventArgs<bool>(BoutonOk);
            if (EvModificationBouton != null)
                EvModificationBouton(this, Args);
            BoutonOk = Args.Data;

            if (_BModifier != null && menuItemModifier != null)
            {
                menuItemModifier.Enabled = BoutonOk;
                _BModifier.Enabled = BoutonOk;
            }

            if (_BClone != null && menuItemClone != null)
            {
                menuItemClone.Enabled = BoutonOk;
                _BClone.Enabled = BoutonOk;
            }

            if (_BSupprimer != null && menuItemSupprimer != null)
            {
                menuItemSupprimer.Enabled = BoutonOk;
                _BSupprimer.Enabled = BoutonOk;
            }

            // The select button needs no modification right: a selected row in range is enough.
            // Otherwise it follows the value computed above.
            if (Items.Count > 0 && Selected >= 0 && Selected < Items.Count)
                BoutonOk = true;

            if (_BSelect != null && menuItemSelecter != null)
            {
                menuItemSelecter.Enabled = BoutonOk;
                _BSelect.Enabled = BoutonOk;
            }

            if (EvGestionBouton != null)
                EvGestionBouton(this, EventArgs.Empty);
            
        }

        /// <summary>
        /// Turns off create without going through GestionBouton. The next GestionBouton pass sets
        /// it again from AutorisationDeModification.
        /// </summary>
        protected void DisableCreer()
        {
            if (_BCreer != null)
            {
                _BCreer.Enabled = false;
                if (menuItemCreate != null)
                    menuItemCreate.Enabled = false;
            }
        }

        [Description("Retourne ou définit le bouton de sélection"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BSelect
        {
            #region Public property BSelect as MyButton
            get { return _BSelect; }
            set { _BSelect = value; }
            #endregion
        }

        [Description("Retourne ou définit le bouton de création"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BCreer
        {
            get { return _BCreer; }
            set { _BCreer = value; }
        }

        [Description("Retourne ou définit le bouton de modification"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BModifier
        {
            get { return _BModifier; }
            set { _BModifier = value; }
        }

        [Description("Retoune ou définit le bouton de suppression"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BSupprimer
        {
            get { return _BSupprimer; }
            set { _BSupprimer = value; }
        }

        [Description("Retoune ou définit le bouton de clonage"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BClone
        {
            get { return _BClone; }
            set { _BClone = value; }
        }

        [Description("Retourne ou définit le droit de modification du browse"), Category("ListeAvecBouton.Bouton"), Browsable(true), DefaultValue(CSTRights.No)]
        public IOLicence.CSTRights Rights
        {
            get { return _Rights; }
            // Assigning a right re-evaluates the buttons at once, which also overwrites
            // AutorisationDeModification with the user's right.
            set { _Rights = value; GestionBouton(); }
        }

        [Description("Retourne ou définit si le browse autorise la modification des tables"), Category("ListeAvecBouton.Bouton"), Browsable(true), DefaultValue(true)]
        public bool AutorisationDeModification
        {
            get { return _AutorisationDeModification; }
            // The change refreshes the buttons, but when Rights is configured, GestionBouton
            // replaces this value during that same refresh.
            set { _AutorisationDeModification = value; GestionBouton(); }
        }

        #region menuItemSupprimer_Click

        /// <summary>
        /// Forwards the click with InvokeOnClick, so the button's own Click subscribers run. The
        /// cast requires the IListBouton to be a Control. The four handlers below do the same for
        /// their buttons.
        /// </summary>
        private void menuItemSupprimer_Click(object sender, EventArgs e)
        {
            if (_BSupprimer != null)
                InvokeOnClick((Control)_BSupprimer, new EventArgs());
        }
        #endregion

        #region Private Sub menuItemSelecter_Click
        private void menuItemSelecter_Click(object sender, System.EventArgs e)
        {
            if (_BSelect != null)
                InvokeOnClick((Control)_BSelect, new EventArgs());
        }
        #endregion

        #region menuItemCreate_Click(Object sender, EventArgs e)

        private void menuItemCreate_Click(Object sender, EventArgs e)
        {
            if (_BCreer != null)
                InvokeOnClick((Control)_BCreer, new EventArgs());
        }
        #endregion

        #region menuItemModifier_Click
        private void menuItemModifier_Click(System.Object sender, EventArgs e)
        {
            if (_BModifier != null)
                InvokeOnClick((Control)_BModifier, new EventArgs());
        }
        #endregion

        #region menuItemClone_Click
        private void menuItemClone_Click(System.Object sender, EventArgs e)
        {
            if (_BClone != null)
                InvokeOnClick((Control)_BClone, new EventArgs());
        }
        #endregion

        public event EventHandler<System.EventArgs> EvRefrech;
        /// <summary>
        /// EvRefrech runs before the reload. ActiveFocus makes the list take focus once the rows
        /// arrive.
        /// </summary>
        void menuItemRefrech_Click(object sender, EventArgs e)
        {
            if (EvRefrech != null)
                EvRefrech(this, e);

            ActiveFocus = true;
            GeneListe();
        }

        /// <summary>
        /// Focuses the list, repaints it at once and raises Enter, as if the user had moved into
        /// it.
        /// </summary>
        protected void PBSelect()
        {
            Select();
            Update();
            OnEnter(EventArgs.Empty);
        }

        /// <summary>
        /// Returns focus to the control that held it before the rebuild, unless that control was
        /// the list itself.
        /// </summary>
        protected void PControlSelect()
        {
            if (_FocusControl != null && _FocusControl != this)
            {
                _FocusControl.Focus();
                _FocusControl.Select();
            }
        }

        /// <summary>
        /// Raises ApresConstructionListe and logs any handler failure instead of letting it escape.
        /// </summary>
        protected void PApres()
        {
            try
            {
                if (ApresConstructionListe != null)
                    ApresConstructionListe(this, new EventBrowseArgs(Items));
            }
            catch (Exception E)
            {
                ULog.AppLog.Error(new FENBEZO_Exception(E, 50331650, Name ));
            }
        }

        /// <summary>
        /// Runs on the short-lived thread started by GeneListe. It records the focused control on
        /// the UI thread, marks the worker as started and restarts _Traitment on the parent form.
        /// Errors are logged rather than thrown, since no caller waits on this thread.
        /// </summary>
        private void PGeneListe()
        {
            try
            {
                if (_StartThread == false && Parametre.Params.DesignMode == false)
                {
                    // PControlfocus reads focus and raises EventAvantGesliste, so off the UI
                    // thread it goes through the main window's Invoke.
                    if (System.Threading.Thread.CurrentThread != _ThreadGraph)
                        ObnoTor.WindowsManager.Manager.MainWindow.Invoke(new System.Threading.ThreadStart(PControlfocus));
                    else 
                        PControlfocus(); 
                
                    // Set before Restart, so another PGeneListe arriving before ThreadProc starts
                    // skips its own restart.
                    _StartThread = true;
                
                    if (_ParentForm == null || _ParentForm.IsDisposed)
                        return;
                
                    if (_Traitment != null)
                        _Traitment.Restart(_ParentForm, -1);
                }
            }
            catch(Exception E)
            {
                ULog.AppLog.Error(E, "Erreur lors de la regénération du browse");
            }
        }

        /// <summary>
        /// Remembers the focused child only when the list contains focus and AutoFocus is set;
        /// otherwise it forgets it. AutoFocus is reset to true on every call, so turning it off
        /// affects a single rebuild.
        /// </summary>
        private void PControlfocus()
        {
            if (ContainsFocus && AutoFocus)
            {
                VForm FocusForm = FindForm() as VForm;
                if (FocusForm != null)
                {
                    _FocusControl = FocusForm.GetChildFocus(this);
                    if (_FocusControl == this)
                    {
                        _FocusControl = null;
                    }
                }
            }
            else
                _FocusControl = null;

            AutoFocus = true;

            if (EventAvantGesliste != null)
                EventAvantGesliste(this, new EventArgs());            
        }

        /// <summary>
        /// Asynchronous reload. On the calling thread it picks the sort comparer, then starts a
        /// thread for PGeneListe. Rows arrive later through ThreadProc and FinDeConstruction.
        /// Nothing happens in design mode, without a parent form, or for a MonoLecture list that
        /// has already loaded.
        /// </summary>
        public virtual void GeneListe()
        {
            CloseSaisieError();
            if (Parametre.Params.DesignMode == false)
            {
                // Passes when MonoLecture is off, or when it is on and no load has been requested
                // yet. With MonoLecture true and _ControlMono false the first part holds; with
                // MonoLecture false the second part does.
                if (_MonoLecture == true &&
                    _MonoLecture == true && _ControlMono == false || _MonoLecture == false)
                {
                    _ControlMono = true;
                    _ParentForm = FindForm();
                    if (_ParentForm == null || _ParentForm.IsDisposed)
                        return;
                    lock (this)
                    {
                        _myComparer = null;
                        // A comparer is kept only if the list changed since the last sort
                        // (_ModifListe) or the new comparer reports a difference. _ModifListe is
                        // consumed in either case.
                        if (DoitOnTrier())
                        {
                            myReverserClass MC = new myReverserClass(this);
                            if (_ModifListe || MC.Diff)
                            {
                                _myComparer = MC;
                            }
                            _ModifListe = false;
                        }
                    }
                    // A separate thread keeps the caller from waiting on PGeneListe, which may
                    // itself Invoke back onto the UI thread.
                    Thread Cath = new Thread(new System.Threading.ThreadStart(PGeneListe));
                    Cath.Start();
                }
            }
        }

        /// <summary>
        /// Synchronous reload that selects the row whose reference is ChampDeSelection and focuses
        /// the list afterwards.
        /// </summary>
        public virtual void GeneListeNonThread(object ChampDeSelection)
        {
            CloseSaisieError();
            ActiveFocus = true;
            SelectReference = ChampDeSelection;
            GeneListeNonThread();        
        }

        /// <summary>
        /// Synchronous reload with the same checks as GeneListe. ThreadProc runs on the calling
        /// thread with a fresh ProgressStats, so when called from the UI thread, FinDeConstruction
        /// is called directly. Exceptions are logged rather than thrown.
        /// </summary>
        public virtual void GeneListeNonThread()
        {
            CloseSaisieError();                                    
            if (Parametre.Params.DesignMode == false)
            {
                if (_MonoLecture == true &&
                    _MonoLecture == true && _ControlMono == false || _MonoLecture == false)
                {
                    // An open cell editor is hidden during the rebuild and reopened on the first
                    // cell afterwards.
                    Boolean Visible = ControlSaisies.Visible;
                    if (Visible)
                        ControlSaisies.SetVisibleFalse();
                    _ControlMono = true;
                    _ParentForm = FindForm();
                    try
                    {
                        PControlfocus();
                        lock (this)
                        {
                            _myComparer = null;
                            if (DoitOnTrier())
                            {
                                myReverserClass MC = new myReverserClass(this);
                                if (_ModifListe || MC.Diff)
                                {
                                    _myComparer = MC;
                                }
                                _ModifListe = false;
                            }
                        }
                        ThreadProc(_Traitment, new ProgressStats());
                    }
                    catch (Exception E)
                    {
                        ULog.AppLog.Error(E, "Erreur lors de la regénération du browse");
                    }

                    if( Visible )
                    {
                        EditPremiereCase();
                    }
                }
            }
        }

        /// <summary>
        /// Reload that focuses the list and selects the row with the given reference once the rows
        /// arrive.
        /// </summary>
        public virtual void GeneListe(object ChampDeSelection)
        {
            CloseSaisieError();
            ActiveFocus = true;
            SelectReference = ChampDeSelection;
            GeneListe();
        }

        /// <summary>
        /// Same as GeneListe(object), but ActiveFocus is left as it is, so the list does not take
        /// focus after the rebuild.
        /// </summary>
        public virtual void GeneListeNonActif(object ChampDeSelection)
        {
            CloseSaisieError();
            SelectReference = ChampDeSelection;
            GeneListe();
        }

        [Description("Retourne ou définit le type de la fenêtre de création/modification des éléments du browse"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public string TypeFormSaisie
        {
            get { return _STypeFormSaisie; }
            // Type.GetType returns null for a name it cannot resolve, which turns off the record
            // forms. Types outside the calling assembly and mscorlib need an assembly-qualified
            // name.
            set { _STypeFormSaisie = value; _TypeFormSaisie = Type.GetType(value); }
        }
        #region Public Sub ClickCreation(Object sender, EventArgs e)
        protected virtual void ClickCreation(Object sender, EventArgs e)
        {
            try
            {
                if (_BCreer != null)
                    AppelCreation(sender);
            }
            catch (Exception E)
            {
                ULog.AppLog.Error(E);
            }
        }

        /// <summary>
        /// Raises EventCreation with an empty reference; a handler may cancel or supply a
        /// BrowseContext. It then creates the form type, owned by the containing form, hooks its
        /// close notification, raises EventApresCreation and loads the form with an empty
        /// reference. Resetting _FlagBuild starts a new creation sequence.
        /// </summary>
        public void AppelCreation(object sender)
        {
            // Lancement d'une fenêtre de création
            // Appel de la procédure de reception de donnée
            BrowseEventDataArgs Args = new BrowseEventDataArgs(false, (Object)"");
            if (EventCreation != null)
                EventCreation(sender, Args);

            if (Args.Cancel == false && _TypeFormSaisie != null)
            {
                try
                {
                    IBrowseRecordFormTemplate Maintenant = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
                    VForm myBox = Maintenant.CreateRecordWindow(FindForm());
                    myBox.Owner = FindForm();

                    myBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactivecreation);
                    if (EventApresCreation != null)
                        EventApresCreation(this, new EventRecord(Maintenant));
                    if (Args.BrowseContext != null)
                        Maintenant.SetBrowseContext(Args.BrowseContext);
                    Maintenant.LoadData("", false, "");
                    _FlagBuild = false;
                }
                catch (Exception E)
                {
                    ULog.AppLog.Error(new FENBEZO_Exception(E, 33554454));
                }
            }
        }

        /// <summary>
        /// Called when a creation form hands control back. A validated record either reloads the
        /// list on its reference or, if the form asks to be called again, opens another creation
        /// form flagged with SetAgainFlag. An unvalidated close reloads on _RefBuild during a
        /// repeat sequence, and otherwise only repaints.
        /// </summary>
        void myBox_ApresParentReactivecreation(object sender, EventArgs e)
        {
            try
            {
                IBrowseRecordFormTemplate Maintenant = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
                if (Maintenant.GetIfRecordValidated())
                {
                    if (!Maintenant.GetIfWantToBeRecalled())
                    {
                        if (EventApresValidation != null)
                            EventApresValidation(this, new HandledEventArgs());

                        ActiveFocus = true;
                        GeneListe(Maintenant.GetActiveReference());
                    }
                    else
                    {
                        // Example: record A is validated with repeat (_RefBuild = A), then B
                        // (_RefBuild = B), and the third form is cancelled. _FlagBuild is true, so
                        // the list reloads with B selected.
                        _RefBuild = Maintenant.GetActiveReference();
                        BrowseEventDataArgs Args = new BrowseEventDataArgs(false, (Object)"");
                        // Here the sender is the closing form's container rather than the button
                        // that AppelCreation passes, so EventCreation handlers can see either kind
                        // of sender.
                        if (EventCreation != null)
                            EventCreation(sender, Args);

                        if (Args.Cancel == false && _TypeFormSaisie != null)
                        {
                            try
                            {
                                IBrowseRecordFormTemplate Suivant = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
                                VForm myBox = Suivant.CreateRecordWindow(FindForm());

                                myBox.Owner = FindForm();

                                myBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactivecreation);

                                if (EventApresCreation != null)
                                    EventApresCreation(this, new EventRecord(Suivant));
                                if (Args.BrowseContext != null)
                                    Suivant.SetBrowseContext(Args.BrowseContext);
                                Suivant.SetAgainFlag(true);
                                Suivant.LoadData("", false, "");
                                _FlagBuild = true;
                            }
                            catch (Exception E)
                            {
                                ULog.AppLog.Error(new FENBEZO_Exception(E, 33554454));
                            }
                        }
                    }
                }
                else
                {
                    if (_FlagBuild)
                    {
                        if (EventApresValidation != null)
                            EventApresValidation(this, new HandledEventArgs());

                        ActiveFocus = true;
                        GeneListe(_RefBuild);
                    }
                    else
                    {
                        Select();
                        Refresh();
                    }
                }
            }
            catch (Exception E)
            {
                ULog.AppLog.Error(E);
            }
        }
        #endregion

        /// <summary>
        /// Override point: returning false makes modify, clone and delete do nothing.
        /// </summary>
        protected virtual Boolean IsReference()
        {
            return true;
        }

        #region Public Sub ClickModification(Object sender, EventArgs e)
        public void ClickModification()
        {
            ClickModification(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the record form for the selected row, or for each multi-selected row in turn. It
        /// refuses quarantined rows, lets EventCanModif skip rows, raises EventModification with
        /// the selected references and loads the form on SelectReference. When more rows remain,
        /// the form gets SetAgainFlag and myBox_ApresParentReactive continues with the next row.
        /// </summary>
        protected virtual void ClickModification(Object sender, EventArgs e)
        {
            try
            {
                if (_BModifier != null && Items.Count > 0)
                {
                    if (Selected >= 0 && Selected < Items.Count)
                    {
                        if (IsReference())
                        {
                            try
                            {
                                if (Quarantaine )
                                {
                                    // The quarantine flag sits just after the reference, and any
                                    // value other than "0" blocks. When the row has no such slot,
                                    // the exception is swallowed and the check is skipped.
                                    if (Convert.ToString(Items[Selected].data[Columns.Count + 1].donnee) != "0")
                                    {
                                        MessageBox.Show(FindForm(), LoadPack.Translate("Il n'est pas possible de modifier des données en quarantaine"), LoadPack.Translate("Demande impossible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // The snapshot survives the recursive and follow-up calls, so each row
                            // of one multi-selection is handled once.
                            if (_TempsListeMulti == null)
                                _TempsListeMulti = GetMultiSelect();

                            // In multi-select mode, the first remaining snapshot row becomes the
                            // current row, whichever row has the focus.
                            if (_TempsListeMulti.Count != 0 && _MultiSelect == true)
                                _Selected = Items.IndexOf(_TempsListeMulti[0]);

                            if (EventCanModif != null)
                            {
                                EventCanModifEventArgs E = new EventCanModifEventArgs();
                                E.Ligne = _Selected;
                                EventCanModif(this, E);

                                // A vetoed row is dropped and the next one is tried at once by
                                // recursion. With no rows left, the sequence ends without opening
                                // a form.
                                if (E.CanModify == false)
                                {
                                    _TempsListeMulti.Remove(Items[_Selected]);
                                    if( _TempsListeMulti.Count > 0 )
                                    {
                                        _Selected = Items.IndexOf(_TempsListeMulti[0]);
                                        ClickModification(this, e);
                                    }
                                    else
                                        _TempsListeMulti = null;
                                    return;
                                }

                            }

                            //Lancement d'une fenêtre de modification
                            //Appel de la procédure de reception de donnée
                            SelectReference = ChampDeReference;
                            // SelectReference takes the current row's reference, so the reload
                            // after the form closes reselects that row. Handlers receive
                            // ChampsDeReference.
                            BrowseEventDataArgs Args = new BrowseEventDataArgs(false, ChampsDeReference);
                            if (EventModification != null)
                                EventModification(sender, Args);

                            if (Args.Cancel == false && _TypeFormSaisie != null)
                            {
                                try
                                {
                                    IBrowseRecordFormTemplate Maintenant1 = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
                                    VForm myBox1 = Maintenant1.CreateRecordWindow(FindForm());

                                    myBox1.Owner = FindForm();
                                    myBox1.ApresParentReactive += new EventHandler(myBox_ApresParentReactive);
                                    if (EventApresModification != null)
                                        EventApresModification(this, new EventRecord(Maintenant1));
                                    if( Args.BrowseContext != null )
                                        Maintenant1.SetBrowseContext(Args.BrowseContext);

                                    // Example with three rows selected: the first form sees a
                                    // snapshot of 3 and gets the again flag. After it closes one
                                    // row is removed, so the second sees 2 and also gets it. The
                                    // third sees 1 and does not.
                                    if (_TempsListeMulti.Count > 1 && _MultiSelect == true)
                                    {
                                        //On prévient le formulaire qu'il va être de nouveau appelé
                                        Maintenant1.SetAgainFlag(true);
                                    }
                                    Maintenant1.LoadData(SelectReference, false, "");
                                }
                                catch (Exception E)
                                {
                                    _TempsListeMulti = null;
                                    ULog.AppLog.Error(new FENBEZO_Exception(E, 33554455));
                                }
                            }
                            else
                                _TempsListeMulti = null;
                        }
                    }
                }
            }
            catch (Exception E)
            {
                _TempsListeMulti = null;
                ULog.AppLog.Error(E);
            }
        }

        /// <summary>
        /// Close notification for modification forms. The sequence is over when the form does not
        /// ask to be recalled, multi-select is off or the snapshot is empty. In that case it
        /// reloads if this form or an earlier one was validated, and otherwise repaints. Otherwise
        /// it records any validation, drops the finished row and opens the next, ending the same
        /// way when none remain.
        /// </summary>
        private void myBox_ApresParentReactive(object sender, EventArgs e)
        {
            try
            {
                IBrowseRecordFormTemplate Maintenant = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
                if (!Maintenant.GetIfWantToBeRecalled() ||
                    _MultiSelect == false ||
                    (_TempsListeMulti != null && _TempsListeMulti.Count == 0))
                {
                    if (Maintenant.GetIfRecordValidated() || _ValideModif)
                    {
                        if (EventApresValidation != null)
                            EventApresValidation(this, new HandledEventArgs());

                        ActiveFocus = true;
                        GeneListe(Maintenant.GetActiveReference());
                    }
                    else
                    {
                        Select();
                        Refresh();
                    }
                    _ValideModif = false;
                    _TempsListeMulti = null;
                    AnnounceNewSelection();
                }
                else
                {
                    if (Maintenant.GetIfRecordValidated())
                    {
                        _ValideModif = true;
                    }

                    if (_TempsListeMulti != null)
                    {
                        // Items[_Selected] is the row just edited, because ClickModification set
                        // _Selected to the snapshot's first row.
                        _TempsListeMulti.Remove(Items[_Selected]);
                    }
                    if (_TempsListeMulti != null && _TempsListeMulti.Count > 0)
                    {
                        _Selected = Items.IndexOf(_TempsListeMulti[0]);
                        ClickModification(this, e);
                    }
                    else
                    {
                        if (Maintenant.GetIfRecordValidated() || _ValideModif)
                        {
                            if (EventApresValidation != null)
                                EventApresValidation(this, new HandledEventArgs());

                            ActiveFocus = true;
                            GeneListe(Maintenant.GetActiveReference());
                        }
                        else
                        {
                            Select();
                            Refresh();
                        }
                        _ValideModif = false;
                        _TempsListeMulti = null;
                        AnnounceNewSelection();
                    }
                }
            }
            catch (Exception E)
            {
                _TempsListeMulti = null;
                ULog.AppLog.Error(E);
            }
        }
        #endregion

        #region Public Sub ClickClone(Object sender, EventArgs e)
        /// <summary>
        /// Same flow as ClickModification, but for cloning. It raises EventClone instead of
        /// EventModification, uses the clone close handler, and calls LoadData with true as its
        /// second argument.
        /// </summary>
        protected virtual void ClickClone(Object sender, EventArgs e)
        {
            try
            {
                if (_BClone != null && Items.Count > 0)
                {
                    if (Selected >= 0 && Selected < Items.Count)
                    {
                        if (IsReference())
                        {
                            try
                            {
                                if (Quarantaine)
                                {
                                    if (Convert.ToString(Items[Selected].data[Columns.Count + 1].donnee) != "0")
                                    {
                                        MessageBox.Show(FindForm(), LoadPack.Translate("Il n'est pas possible de cloner des données en quarantaine"), LoadPack.Translate("Demande impossible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            if (_TempsListeMulti == null)
                                _TempsListeMulti = GetMultiSelect();

                            if (_TempsListeMulti.Count != 0 && _MultiSelect == true)
                                _Selected = Items.IndexOf(_TempsListeMulti[0]);

                            if (EventCanModif != null)
                            {
                                EventCanModifEventArgs E = new EventCanModifEventArgs();
                                E.Ligne = _Selected;
                                EventCanModif(this, E);

                                if (E.CanModify == false)
                                {
                                    _TempsListeMulti.Remove(Items[_Selected]);
                                    if (_TempsListeMulti.Count > 0)
                                    {
                                        _Selected = Items.IndexOf(_TempsListeMulti[0]);
                                        ClickClone(this, e);
                                    }
                                    else
                                        _TempsListeMulti = null;
                                    return;
                                }

                            }

                            //Lancement d'une fenêtre de clonage
                            //Appel de la procédure de reception de donnée
                            SelectReference = ChampDeReference;
                            BrowseEventDataArgs Args = new BrowseEventDataArgs(false, ChampsDeReference);
                            if (EventClone != null)
                                EventClone(sender, Args);

                            if (Args.Cancel == false && _TypeFormSaisie != null)
                            {
                                try
                                {
                                    IBrowseRecordFormTemplate Maintenant1 = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
                                    VForm myBox1 = Maintenant1.CreateRecordWindow(FindForm());

                                    myBox1.Owner = FindForm();
                                    myBox1.ApresParentReactive += new EventHandler(myBox_ApresParentReactiveClone);
                                    if (EventApresClone != null)
                                        EventApresClone(this, new EventRecord(Maintenant1));
                                    if (Args.BrowseContext != null)
                                        Maintenant1.SetBrowseContext(Args.BrowseContext);

                                    if (_TempsListeMulti.Count > 1 && _MultiSelect == true)
                                    {
                                        //On prévient le formulaire qu'il va être de nouveau appelé
                                        Maintenant1.SetAgainFlag(true);
                                    }
                                    Maintenant1.LoadData(SelectReference, true, "");
                                }
                                catch (Exception E)
                                {
                                    _TempsListeMulti = null;
                                    ULog.AppLog.Error(new FENBEZO_Exception(E, 33554455));
                                }
                            }
                            else
                                _TempsListeMulti = null;
                        }
                    }
                }
            }
            catch (Exception E)
            {
                _TempsListeMulti = null;
                ULog.AppLog.Error(E);
            }
        }

        /// <summary>
        /// Close notification for clone forms. It sequences the rows like myBox_ApresParentReactive
        /// but continues through ClickClone.
        /// </summary>
        private void myBox_ApresParentReactiveClone(object sender, EventArgs e)
        {
            try
            {
                IBrowseRecordFormTemplate Maintenant = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
                if (!Maintenant.GetIfWantToBeRecalled() ||
                    _MultiSelect == false ||
                    (_TempsListeMulti != null && _TempsListeMulti.Count == 0))
                {
                    if (Maintenant.GetIfRecordValidated() || _ValideModif)
                    {
                        if (EventApresValidation != null)
                            EventApresValidation(this, new HandledEventArgs());

                        ActiveFocus = true;
                        GeneListe(Maintenant.GetActiveReference());
                    }
                    else {
                                Select();
                                Refresh();
                            }
                    _ValideModif = false;
                    _TempsListeMulti = null;
                    AnnounceNewSelection();
                }
                else
                {
                    if (Maintenant.GetIfRecordValidated())
                    {
                        _ValideModif = true;
                    }

                    if (_TempsListeMulti != null)
                        _TempsListeMulti.Remove(Items[_Selected]);
                    if (_TempsListeMulti != null && _TempsListeMulti.Count > 0)
                    {
                        _Selected = Items.IndexOf(_TempsListeMulti[0]);
                        ClickClone(this, e);
                    }
                    else
                    {
                        if (Maintenant.GetIfRecordValidated() || _ValideModif)
                        {
                            if (EventApresValidation != null)
                                EventApresValidation(this, new HandledEventArgs());

                            ActiveFocus = true;
                            GeneListe(Maintenant.GetActiveReference());
                        }
                        else
                        {
                            Select();
                            Refresh();
                        }
                        _ValideModif = false;
                        _TempsListeMulti = null;
                        AnnounceNewSelection();
                    }
                }
            }
            catch (Exception E)
            {
                _TempsListeMulti = null;
                ULog.AppLog.Error(E);
            }
        }
        #endregion

        #region Public Sub ClickSuppression(Object sender, EventArgs e)
        /// <summary>
        /// Deletes the selected rows. EvAvantDemandeSuppression may cancel first, then a Yes/No
        /// confirmation appears with No as the default. It collects each row's reference and
        /// quarantine value, raises EventSuppression, then has a new instance of the form type
        /// delete them, with RefreshAfterDelete as the callback. Answering No only gives focus back
        /// to the list.
        /// </summary>
        protected virtual void ClickSuppression(Object sender, EventArgs e)
        {
            try
            {
                if (_BSupprimer != null && Items.Count > 0)
                {
                    if (Selected >= 0 && Selected < Items.Count)
                    {

                        //Lancement d'une fenêtre suppression
                        //Appel de la procédure de reception de donnée
                        if (IsReference())
                        {
                            // Déclenchement de l'événement avant la demande de suppression 
                            CancelEventArgs myE = new CancelEventArgs();
                            if (EvAvantDemandeSuppression != null)
                                EvAvantDemandeSuppression(this, myE);

                            if (myE.Cancel)
                                return;
                            List<BListViewItem> ListSelect = GetMultiSelect();
                            // The wording depends on whether more than one row is selected.
                            // Override MessageSuppression to change it.
                            String Message = MessageSuppression(ListSelect.Count > 1);
                            
                            if (MessageBox.Show(FindForm(), Message, LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                            {
                                Object[] ListField1 = new Object[ListSelect.Count];
                                Object[] ListField2 = new Object[ListSelect.Count];

                                for (int i = 0; i < ListSelect.Count; i++)
                                {
                                    Items.IndexOf(ListSelect[i]);
                                    ListField1[i] = GetChampDeReference(ListSelect[i]);
                                    ListField2[i] = ChampDeQuarantaine(ListSelect[i]);
                                }
                                BrowseEventDataArgs Args = new BrowseEventDataArgs(false, ListField1,ListField2);

                                if (EventSuppression != null)
                                    EventSuppression(sender, Args);

                                if (Args.Cancel == false && _TypeFormSaisie != null)
                                {
                                    try
                                    {

                                        IBrowseRecordFormTemplate Maintenant1 = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
                                        VForm myBox1 = Maintenant1.CreateRecordWindow(FindForm());
                                        // A null window is accepted here, unlike in create, modify
                                        // and clone; the owner is set only when a window exists.
                                        if( myBox1 != null )
                                            myBox1.Owner = FindForm();
                                        if (EventApresSuppression != null)
                                            EventApresSuppression(this, new EventRecord(Maintenant1));
                                        if (Args.BrowseContext != null)
                                            Maintenant1.SetBrowseContext(Args.BrowseContext);
                                        Maintenant1.DeleteRecord(ListField1, ListField2, new EventHandler(RefreshAfterDelete));

                                    }
                                    catch (SystemException E)
                                    {
                                        ULog.AppLog.Error(new FENBEZO_Exception(E, 33554456));
                                    }
                                }
                            }
                            else
                            {
                                Select();
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ULog.AppLog.Error(E);
            }
        }

        protected virtual String MessageSuppression(bool Multi)
        {
            if (Multi)
                return LoadPack.Translate("[Attention multi-suppression demandée]\nVous allez supprimer des enregistrements. Souhaitez-vous continuer ?");
            else
                return LoadPack.Translate("Vous allez supprimer un enregistrement. Souhaitez-vous continuer ?");
        }

        /// <summary>
        /// Reloads after a delete and selects a neighbour of the deleted row: the previous row when
        /// the last row was selected, otherwise the next one. _Selected is set to -1 before the
        /// reload.
        /// </summary>
        public virtual void RefreshAfterDelete(Object Source, EventArgs args)
        {
            if (EventApresValidation != null)
                EventApresValidation(this, new HandledEventArgs());

            // Example: with 5 rows and row 4 selected, row 3 is targeted; with row 1 selected, row
            // 2. The reference is read before the reload, so it still names that neighbour once
            // the deleted rows are gone.
            int Index = Selected;
            if (Selected == Items.Count - 1)
                Index--;
            else
                Index++;

            _Selected = -1;
            ActiveFocus = true;
            GeneListe(retourneRef(Index));
        }

        /// <summary>
        /// Returns the reference stored at Columns.Count. A value type is turned into a string (42
        /// becomes "42"); anything else is returned as is. An empty list, a negative index or a row
        /// with no reference slot gives an empty string. For instance, deleting the single
        /// remaining row leads here with index -1.
        /// </summary>
        protected Object retourneRef(int index)
        {
            if (Items.Count > 0 && index >= 0)
            {
                if (Items[index].data.Length > Columns.Count)
                {
                    Object refe = Items[index].data[Columns.Count].donnee;
                    if (refe.GetType().IsValueType)
                        return refe.ToString();
                    else
                        return refe;
                }
                else
                    return "";
            }
            return "";
        }
        #endregion

        #region Public Sub ClickSelection(Object sender, EventArgs e)
        /// <summary>
        /// Acts only when EventSelection has a subscriber. EventAvantSelection and EventSelection
        /// receive the same Args, so either can cancel. If neither does, the containing form is
        /// closed.
        /// </summary>
        protected virtual void ClickSelection(Object sender, EventArgs e)
        {
            try
            {
                if (EventSelection != null && _BSelect != null && Items.Count > 0)
                {
                    if (Selected >= 0 && Selected < Items.Count)
                    {
                        //Appel de l'évenement de sélection
                        BrowseEventDataArgs Args = new BrowseEventDataArgs(false, ChampsDeReference);

                        if (EventAvantSelection != null)
                            EventAvantSelection(sender, Args);

                        if (EventSelection != null)
                            EventSelection(sender, Args);

                        if (Args.Cancel == false && FindForm() != null)
                        {
                            FindForm().Close();
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ULog.AppLog.Error(E);
            }
        }
        #endregion

        #region Private Sub InitializeComponent()
        /// <summary>
        /// Creates the two row styles in StyleCase order, normal then quarantine, and hooks the
        /// header-click, column-move, selection-change and double-click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.StyleNormal = new BStyle();
            this.StyleQuarantaineNormal = new BStyle();
            this.SuspendLayout();
            // 
            // StyleNormal
            // 
            this.StyleNormal.BackColor = System.Drawing.Color.White;
            this.StyleNormal.CadreColor = System.Drawing.Color.Black;
            this.StyleNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StyleNormal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.StyleNormal.IconPackImg = null;
            this.StyleNormal.IconSize = 32;
            this.StyleNormal.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.StyleNormal.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StyleNormal.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // StyleQuarantaineNormal
            // 
            this.StyleQuarantaineNormal.BackColor = System.Drawing.Color.GhostWhite;
            this.StyleQuarantaineNormal.CadreColor = System.Drawing.Color.Black;
            this.StyleQuarantaineNormal.EcritureStyleDefaut = false;
            this.StyleQuarantaineNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StyleQuarantaineNormal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.StyleQuarantaineNormal.IconPackImg = null;
            this.StyleQuarantaineNormal.IconSize = 32;
            this.StyleQuarantaineNormal.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.StyleQuarantaineNormal.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StyleQuarantaineNormal.SelectForeColor = System.Drawing.SystemColors.ControlText;
            //
            // Styles
            //
            this.StyleCase.AddRange(new BStyle[] { this.StyleNormal, this.StyleQuarantaineNormal });
            this.HeaderClickColumn += new PHeaderClickColumn(ListeAvecBouton_HeaderClickColumn);
            this.ChangeColonneDePlace += new PChangeColonneDePlace(ListeAvecBouton_ChangeColonneDePlace);
            this.SelectedIndexChanged += new PSelectedIndexChanged(ListeAvecBouton_SelectedIndexChanged);
            this.DoubleClick += new EventHandler(ListeAvecBouton_DoubleClick);
            this.ResumeLayout(false);
        }
        #endregion

        #region Public Sub ListeAvecBouton_Load(Object sender, EventArgs e)

        /// <summary>
        /// With ActiveLecture set, loading the control starts an asynchronous reload that also
        /// focuses the list.
        /// </summary>
        protected override void VBrowse_Load(Object sender, EventArgs e)
        {
            base.VBrowse_Load(sender, e);

            if (_ActiveLecture && Parametre.Params.DesignMode == false)
            {
                ActiveFocus = true;
                GeneListe();
            }
        }
        #endregion

        #region Public Sub ListeAvecBouton_Closed

        protected override void VBrowse_Closed(Object sender, EventArgs e)
        {
            if (Parametre.Params.DesignMode == false)
                CloseBrowse(sender, e);
        }

        /// <summary>
        /// Cancels the worker and drops the creation, modification, deletion and selection
        /// subscribers. It then nulls _Traitment, so this block runs once and PGeneListe skips any
        /// later restart.
        /// </summary>
        protected virtual void CloseBrowse(Object sender, EventArgs e)
        {
            if (_Traitment != null)
            {
                CancelClose();
                EventCreation = null;
                EventModification = null;
                EventSuppression = null;
                EventSelection = null;
                _Traitment = null;
                _ParentForm = null;
            }

            base.VBrowse_Closed(sender, e);
        }
        #endregion

        #region private Sub ListeAvecBouton_HeaderClickColumn(Integer Index)

        /// <summary>
        /// Cycles the clicked column's sort arrow, resorts the rows in place and keeps the same row
        /// selected. Only columns that are auto-sortable, visible and not hidden react. The new
        /// state is saved with SauveBrowse.
        /// </summary>
        private void ListeAvecBouton_HeaderClickColumn(object sender, int Index)
        {
            {
                if (Columns[Index].AutoTrie &&
                    Columns[Index].NonVisible == false && !Columns[Index].IsCacher())
                {
                    int NImage;
                    // ImageIndex cycles -1, 0, 1, -1: none, down arrow, up arrow, none. Any index
                    // of 1 or more, availability images included, goes back to -1.
                    NImage = Columns[Index].ImageIndex + 1;
                    if (NImage > 1)
                        NImage = -1;
                    Columns[Index].ImageIndex = NImage;

                    BListViewItem Select = null;
                    if (Selected >= 0 && Selected < Items.Count)
                        Select = Items[Selected];

                    if (DoitOnTrier())
                    {
                        IComparer MC = new myReverserClass(this);

                        try
                        {
                            // A CancelException or InvalidOperationException from the comparer
                            // abandons the sort without a message; the finally block still
                            // repaints.
                            Items.Sort(MC);

                        }
                        catch (CancelException)
                        {
                        }
                        catch (InvalidOperationException)
                        {
                        }
                        finally
                        {
                            Invalidate();
                        }
                    }
                    if (Select != null)
                        Selected = Items.IndexOf(Select);

                    SauveBrowse();
                }
            }
        }
        #endregion

        #region private Sub ListeAvecBouton_ChangeColonneDePlace(Integer Colonne, Integer NewPosition)

        /// <summary>
        /// When a column carrying an image is moved, rebuilds the list of those column indexes in
        /// display order. If that order differs from the saved one, the rows are resorted with a
        /// new comparer that reports a difference.
        /// </summary>
        private void ListeAvecBouton_ChangeColonneDePlace(object sender, EventArgsColonneChange e)
        {
            if (Columns[e.Colonne].ImageIndex != -1)
            {
                Boolean DiffOrder = false;

                // ++++ Memorisation de l'ordre des colonnes ++++
                int pos = 0;
                if (Columns.Count > 0)
                {
                    // The saved array is reallocated, filled with zeros, whenever the column count
                    // changes.
                    if (_Sauvlistorder == null || _Sauvlistorder.Length != Columns.Count)
                        _Sauvlistorder = new int[Columns.Count];

                    for (int i = 0; i < Columns.Count; i++)
                    {
                        BColumnHeader c = Columns[i];
                        if (c.ImageIndex != -1)
                        {
                            if (_Sauvlistorder[pos] != c.Index)
                                DiffOrder = true;
                            _Sauvlistorder[pos] = c.Index;
                            pos++;
                        }
                    }
                    // Slots after the last column carrying an image are set to zero, so stale
                    // indexes from an earlier layout do not remain.
                    for (; pos < Columns.Count; pos++)
                        _Sauvlistorder[pos] = 0;
                }

                if (DiffOrder && DoitOnTrier())
                {
                    myReverserClass MC = new myReverserClass(this);
                    if (MC.Diff)
                    {
                        try
                        {
                            Items.Sort(MC);

                        }
                        catch (CancelException)
                        {
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }
                }
            }
        }
        #endregion

        #region private Sub ListeAvecBouton_DoubleClick(Object sender, EventArgs e)

        /// <summary>
        /// Ignored while _BMouseEnter is set. The select button is preferred when enabled;
        /// otherwise modify is used when it is enabled. PerformClick runs the button's own Click
        /// handlers.
        /// </summary>
        void ListeAvecBouton_DoubleClick(object sender, EventArgs e)
    {
        if (_BMouseEnter == false)
        {            
            /**** Double click ****/
            if (_BSelect != null)
            {
                if (_BSelect.Enabled)
                {
                    _BSelect.PerformClick();
                }
                else if (_BModifier != null && _BModifier.Enabled)
                {
                    _BModifier.PerformClick();
                }
            }
            else if (_BModifier != null && _BModifier.Enabled)
            {
                _BModifier.PerformClick();
            }
        }
    }
    #endregion

        #region Private Sub ListeAvecBouton_SelectedIndexChanged(Object sender, EventArgs e)
        /// <summary>
        /// Refreshes the buttons, then the footer. For each auto-totalled monetary column, the
        /// footer shows the total in the selected row's currency. Example: with totals of EUR 150
        /// and USD 20 and a selected row in USD, the footer shows 20 USD; a currency missing from
        /// the totals shows 0. Without a valid selection, the monetary footer cells are cleared.
        /// </summary>
        private void ListeAvecBouton_SelectedIndexChanged(object sender, EventArgs e)
        {
            GestionBouton();

            // ++++++ Gestion du pied de page ++++++
            if (LigneTotal == true)
            {
                if (SelectValide() && donneeTotal != null)
                {
                    foreach (BColumnHeader h in _Columns)
                    {
                        if (h.FormatChamp == ColumnCasing.SymboleMonetaire && h.AutoTotal == true)
                        {
                            lock (_TotalMonnaie)
                            {
                                BListViewItemCollection Items = _Items;
                                // The cell holds an object array: element 0 is the amount and
                                // element 1 is the currency code, which is used as the dictionary
                                // key.
                                Object[] MultiDevise = (Object[])Items[Selected].data[h.Index].donnee;
                                if (_TotalMonnaie.ContainsKey(h.Index))
                                {
                                    if (_TotalMonnaie[h.Index].ContainsKey((String)MultiDevise[1]))
                                    {
                                        donneeTotal.data[h.Index].Donnee = new object[]{
                                        _TotalMonnaie[h.Index][(String)MultiDevise[1]],
                                        MultiDevise[1]};
                                    }

                                    else
                                        donneeTotal.data[h.Index].Donnee = new object[]{ 0M, MultiDevise[1]};
                                }
                                
                                else
                                    donneeTotal.data[h.Index].Donnee = new object[]{
                                0M,
                                MultiDevise[1]};

                                CalculToolTipMonnaies(h);
                            }
                        }
                    }
                }
                else if (donneeTotal != null)
                {
                    foreach (BColumnHeader h in _Columns)
                    {
                        if (h.FormatChamp == ColumnCasing.SymboleMonetaire)
                        {
                            donneeTotal.data[h.Index].Donnee = null;

                            lock (_TotalMonnaie)
                            {
                                CalculToolTipMonnaies(h);
                            }
                        }
                    }
                }
            }

            AffecteToolTipMacroColonne();
        }
        #endregion
        #region Private Sub CalculToolTipMonnaies(BColumnHeader h)
        /// <summary>
        /// Writes one formatted line per currency when the column has totals in more than one
        /// currency; with one or none, the tooltip is emptied. Callers hold the _TotalMonnaie lock.
        /// </summary>
        private void CalculToolTipMonnaies(BColumnHeader h)
        {
            StringBuilder SBInfo = new StringBuilder();

            if (_TotalMonnaie.ContainsKey(h.Index) &&
                _TotalMonnaie[h.Index].Count > 1)
            {
                foreach (KeyValuePair<String, Decimal> Key in _TotalMonnaie[h.Index])
                {
                    if (SBInfo.Length > 0)
                        SBInfo.Append("\n");
                    SBInfo.Append(DalvaFen.ProcedureFormatage.PPrix(Parametre.CurrentUser.Params, null, new Object[]{Key.Value, Key.Key}));
                }
            }
            h.IInfoToolTip = SBInfo.ToString();
        }
        #endregion
        #region Public Sub FinDeConstruction(BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
        /// <summary>
        /// Runs on the UI thread after a rebuild. OrderList receives the built rows and the
        /// selection first. Then ApresConstructionListe is raised, the pending reference is
        /// cleared, the buttons are updated and the selected row is scrolled into view. Focus is
        /// applied if requested, the earlier focused control is restored, and the new selection is
        /// announced.
        /// </summary>
        public virtual void FinDeConstruction(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
    {
        try
        {
            if (Columns == null)
                return;

            OrderList(ref IndexDeSelection, ItemsTrie, false);
            try
            {
                if (ApresConstructionListe != null)
                    ApresConstructionListe(this, new EventBrowseArgs(Items));
            }
            catch (Exception E)
            {
                ULog.AppLog.Error(new FENBEZO_Exception(E, 50331650, Name));
            }

            // An empty string rather than null means the next ThreadProc does not copy the current
            // row's reference into it.
            _SelectReference = "";
            GestionBouton();

            EnsureVisible(Selected);
            if(_ActiveFocus)
            {
                ActiveFocus = false;
                this.Select();
                this.Update();
                OnEnter(EventArgs.Empty);
            }
            PControlSelect();

            AnnounceNewSelection();
        }
        catch (Exception E)
        {
            ULog.AppLog.Error(new FENBEZO_Exception(E, 16777345));
        }
    }
        #endregion

        #region Public Sub myBrowse_Popup(Object sender, EventArgs e)
        /// <summary>
        /// Copies each button's Enabled state to its menu entry as the menu opens, so changes made
        /// outside GestionBouton also appear.
        /// </summary>
        protected override void MBrowse_Popup()
        {
            base.MBrowse_Popup();

            if (menuItemCreate != null && _BCreer != null)
            {
                menuItemCreate.Enabled = _BCreer.Enabled;
            }
            if (menuItemModifier != null && _BModifier != null)
            {
                menuItemModifier.Enabled = _BModifier.Enabled;
            }

            if (menuItemClone != null && _BClone != null)
            {
                menuItemClone.Enabled = _BClone.Enabled;
            }

            if (menuItemSelecter != null && _BSelect != null)
            {
                menuItemSelecter.Enabled = _BSelect.Enabled;
            }

            if (menuItemSupprimer != null && _BSupprimer != null)
            {
                menuItemSupprimer.Enabled = _BSupprimer.Enabled;
            }
        }
        #endregion

        #region Public Sub InverseQuarantaine
        /// <summary>
        /// Toggles the row's quarantine flag between "0" and "1" and sets every visible cell's
        /// Apparence to match. The values 0 and 1 are the positions of the normal and the
        /// struck-out style in StyleCase. Requires Quarantaine to be on and a data array longer
        /// than Columns.Count + 1.
        /// </summary>
        public void InverseQuarantaine(int Index)
        {
            if (Items.Count > 0 && Index >= 0 && Quarantaine == true &&
                 Items[Index].data.Length > Columns.Count + 1)
            {
                if (Items[Index].data[Columns.Count + 1].Text.Trim() == "0")
                {
                    Items[Index].data[Columns.Count + 1].Text = "1";
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        Items[Index].data[i].Apparence = 1;
                    }
                }
                else
                {
                    Items[Index].data[Columns.Count + 1].Text = "0";
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        Items[Index].data[i].Apparence = 0;
                    }
                }
                Invalidate();
            }
        }
        #endregion

        #region Public Sub CancelClose
        /// <summary>
        /// Sets Sortie, which ThreadProc checks after filling and after sorting, and cancels the
        /// worker.
        /// </summary>
        public virtual void CancelClose()
        {
            if (Parametre.Params.DesignMode == false)
            {
                Sortie = true;
                _Traitment.Cancel();
            }
        }       
        #endregion

        /// <summary>
        /// F5 starts an asynchronous reload and is reported as handled; other keys go to the base
        /// class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F5)
            {
                GeneListe();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Public function IndexReference(String No_Interne) As Integer

        /// <summary>
        /// Linear search that returns the first row whose reference equals No_Interne, or -1.
        /// </summary>
        public int IndexReference(String No_Interne)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (No_Interne == (String)GetChampDeReference(i))
                    return i;
            }
            return -1;
        }

        #endregion

        #region Public Sub SetSelected(String No_Interne)

        /// <summary>
        /// An unknown reference passes -1 to Selected.
        /// </summary>
        public void SetSelected(String No_Interne)
        {
            Selected = IndexReference(No_Interne);
        }

        #endregion

        #region Public Function GetSelectedNoInterne() As String()

        public String[] GetSelectedNoInterne()
        {
            return GetSelectedNoInterne(false);
        }

        /// <summary>
        /// Signature shared by ThreadStart and FinDeConstruction, which lets ThreadProc pass
        /// FinDeConstruction to Invoke.
        /// </summary>
        public delegate void ListDelegateOrder(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie);

        /// <summary>
        /// In multi-select mode, returns the reference of each selected row as text, or of each
        /// checked row when OnlyChecked is true. In single-select mode, OnlyChecked is ignored and
        /// the result is one reference or an empty array. A null reference makes ToString throw.
        /// </summary>
        public String[] GetSelectedNoInterne(bool OnlyChecked = false)
        {
            String[] ListSelect = null;
            if (_MultiSelect)
            {
                List<BListViewItem> Liste;
                if (OnlyChecked)
                    Liste = GetMultiSelectCheck();
                else
                    Liste = GetMultiSelect();

                ListSelect = new String[Liste.Count];
                int i = 0;
                foreach (BListViewItem Item in Liste)
                {
                    ListSelect[i++] = ((Object)Item.data[this.Columns.Count].donnee).ToString();
                }
            }
            else
            {
                if (_Selected >= 0 && _Selected < Items.Count)
                {
                    ListSelect = new String[] { ((Object)Items[_Selected].data[this.Columns.Count].donnee ).ToString() };
                }
                else
                {
                    ListSelect = new String[0];
                }
            }
            return ListSelect;
        }
        #endregion

        /// <summary>
        /// Like GetSelectedNoInterne, but for any data slot. Convert.ToString turns a null value
        /// into an empty string.
        /// </summary>
        public String[] GetSelectedColumnStringValue( int ColIndex )
        {
            String[] ListSelect = null;
            if (_MultiSelect)
            {
                List<BListViewItem> Liste = GetMultiSelect();

                ListSelect = new String[Liste.Count];
                int i = 0;
                foreach (BListViewItem Item in Liste)
                {
                    ListSelect[i++] = Convert.ToString(Item.data[ColIndex].donnee);
                }
            }
            else
            {
                if (_Selected >= 0 && _Selected < Items.Count)
                {
                    ListSelect = new String[] { Convert.ToString(Items[_Selected].data[ColIndex].donnee) };
                }
                else
                {
                    ListSelect = new String[0];
                }
            }
            return ListSelect;
        }

        /// <summary>
        /// Same selection rules, returning the raw values with nulls included.
        /// </summary>
        public Object[] GetSelectedColumnValue(int ColIndex)
        {
            Object[] ListSelect = null;
            if (_MultiSelect)
            {
                List<BListViewItem> Liste = GetMultiSelect();

                ListSelect = new Object[Liste.Count];
                int i = 0;
                foreach (BListViewItem Item in Liste)
                {
                    ListSelect[i++] = Item.data[ColIndex].donnee;
                }
            }
            else
            {
                if (_Selected >= 0 && _Selected < Items.Count)
                {
                    ListSelect = new Object[] { Items[_Selected].data[ColIndex].donnee };
                }
                else
                {
                    ListSelect = new Object[0];
                }
            }
            return ListSelect;
        }
        protected void OnAppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
        {
            if (AppelTraitement != null)
                AppelTraitement(Source, Stats, ref IndexDeSelection, Items);
        }

        /// <summary>
        /// Builds the rows off-screen. It resets the flags, clears the currency totals, raises
        /// ApresGenerationList, and lets ThreadStart and AppelTraitement fill a temporary
        /// collection. It then sorts that collection with _myComparer and hands it to
        /// FinDeConstruction on the UI thread. A CancelException or Sortie set by CancelClose stops
        /// before the visible list is touched.
        /// </summary>
        public virtual void ThreadProc(Traitment Source, ProgressStats Stats)
        {
            try
            {
                if (_LongTime)
                    UIInformLoading();
                Sortie = false;
                try
                {
                    _StartThread = false;

                    // On met le select sur l'objet choisi par défaut
                    if (Selected >= 0 && Selected < Items.Count && _SelectReference == null)
                        _SelectReference = ChampDeReference;

                    // On calcul la liste
                    BListViewItem IndexDeSelection = null;
                    
                    BListViewItemCollection tmpLocalItems = new BListViewItemCollection();

                    // Cleared before the fill code runs, because AddMonnaies adds to these totals
                    // row by row.
                    lock(_TotalMonnaie)
                        _TotalMonnaie.Clear ();

                    // Raised before any row is built, on the thread running ThreadProc.
                    if (ApresGenerationList != null)
                        ApresGenerationList(this, new EventArgs());                    

                    //Vérification de l'état d'annulation du thread
                    if (Source != null)
                        Source.CancelCheck();

                    if (ThreadStart != null)
                        ThreadStart(ref IndexDeSelection, tmpLocalItems);

                    //Vérification de l'état d'annulation du thread
                    if (Source != null)
                        Source.CancelCheck();

                    OnAppelTraitement(Source, Stats, ref IndexDeSelection, tmpLocalItems);

                    if (Sortie)
                        return;

                    // ++++ On test si la collection Temp a bien une collection ++++ 
                    if (tmpLocalItems.Count > 0)
                    {
                        // The same lock(this) that GeneListe holds while replacing _myComparer, so
                        // the comparer cannot change in the middle of this sort.
                        lock(this)
                        {
                            if (_myComparer != null)
                            {
                                try
                                {
                                    tmpLocalItems.Sort(_myComparer);
                                }
                                catch (CancelException)
                                {
                                }
                                catch (InvalidOperationException)
                                {
                                }
                            }
                        }
                    }

                    if (Sortie)
                        return;

                    // Off the UI thread, FinDeConstruction goes through the main window's Invoke;
                    // on the UI thread it is called directly.
                    if (System.Threading.Thread.CurrentThread != _ThreadGraph)
                        WindowsManager.Manager.MainWindow.Invoke(new ListDelegateOrder(FinDeConstruction), new object[] { IndexDeSelection, tmpLocalItems });
                    else
                        FinDeConstruction(ref IndexDeSelection, tmpLocalItems);
                }
                catch (CancelException)
                {
                    _StartThread = false;
                }
            }
            catch (CancelException)
            {
                _StartThread = false;
            }
            finally
            {
                // Sortie is cleared on every exit, so the next rebuild does not stop at once.
                Sortie = false;
                if (_LongTime)
                    UIInformLoaded();
            }
        }

        /// <summary>
        /// Marks a MonoLecture list as already loaded, so GeneListe and GeneListeNonThread skip it.
        /// </summary>
        public void ControlMono()
        {
            _ControlMono = true;
        }

        #region Tables des propriété
        #region Propriété MonoLecture
        /// <summary>
        /// Retourne le fait que le browse ne charge les données qu'une seule fois même si la fenêtre se recharge entre-temps
        /// </summary>
        [Description("Retourne ou définit si le browse ne rafraîchit la liste qu'une seule fois."), Category("ListeAvecBouton.Browse"), Browsable(true), DefaultValue(false)]
        public bool MonoLecture
        {
            get { return _MonoLecture; }
            // Assigning MonoLecture clears _ControlMono, which allows one more load.
            set { _MonoLecture = value; _ControlMono = false; }
        }
        #endregion

        #region Propriété Quarantaine
        /// <summary>
        /// Retourne le fait que l'on doit mettre une colonne Quarantaine.
        /// </summary>
        [Description("Retourne ou définit si le browse génére une colonne Quarantaine à droite de la colonne champ de référence"), Category("ListeAvecBouton.Browse"), Browsable(true), DefaultValue(true)]
        public virtual bool Quarantaine
        {
            get { return _Quarantaine; }
            set { _Quarantaine = value; }
        }
        #endregion

        #region Propriété Select
        /// <summary>
        /// Write-only; FinDeConstruction reads the stored flag and clears it after applying focus.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        public Boolean ActiveFocus
        {
            set
            {
                lock (_MutexSelect)
                    _ActiveFocus = value;
            }
        }
        #endregion

        #region Taille de la colonne
        /// <summary>
        /// Template for one size column: theme fonts when they are set, the default width from the
        /// user settings, no header text and no auto-sort.
        /// </summary>
        public BColumnHeader CreateColTaille()
        {
            BColumnHeader MyCol = new BColumnHeader();

            if (Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontEntete != null)
                MyCol.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontEntete, FontStyle.Regular);

            if (Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne != null)
                MyCol.ColFont = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne, FontStyle.Regular);

            MyCol.Text = "";
            MyCol.Width = Parametre.CurrentUser.Params.LocalComportement.TailleDefaut;
            MyCol.FormatChamp = ColumnCasing.Normal;

            // Since FormatChamp was just set to Normal, the left-alignment branch is the one
            // taken.
            if (MyCol.FormatChamp == ColumnCasing.Prix ||
                MyCol.FormatChamp == ColumnCasing.PrixVrac ||
                MyCol.FormatChamp == ColumnCasing.PrixVente ||
                MyCol.FormatChamp == ColumnCasing.Poids ||
                MyCol.FormatChamp == ColumnCasing.Montant ||
                MyCol.FormatChamp == ColumnCasing.Pourcentage ||
                MyCol.FormatChamp == ColumnCasing.SymboleMonetaire)
                MyCol.ColAlign = ContentAlignment.MiddleRight;
            else // Align Facultatif
                MyCol.ColAlign = ContentAlignment.MiddleLeft;

            MyCol.procStyle = null;
            MyCol.AutoTrie = false;
            return MyCol;
        }
        #endregion

        #region Table Taille

        public BColumnHeader[] ColonnesDeGrille()
        {
            return ColonnesDeGrille(0);
        }

        /// <summary>
        /// Creates NombreMaxTaille size columns, each TailleDefaut + PlusTaille wide. With a
        /// default of 40 and PlusTaille 10, every column is 50 wide, and SauvWidth gets the same
        /// value.
        /// </summary>
        public BColumnHeader[] ColonnesDeGrille(int PlusTaille)
        {
            BColumnHeader[] TableTaille = new BColumnHeader[Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille];
            for (int i = 0; i < Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
            {
                TableTaille[i] = CreateColTaille();
                TableTaille[i].Width = Parametre.CurrentUser.Params.LocalComportement.TailleDefaut + PlusTaille;
                TableTaille[i].SauvWidth = Parametre.CurrentUser.Params.LocalComportement.TailleDefaut + PlusTaille;
            }
            return TableTaille;
        }

        /// <summary>
        /// Titles the size columns from labels; a null or blank label hides its column. Both arrays
        /// need at least NombreMaxTaille entries. The changes are batched between BeginUpdate and
        /// EndUpdate, then InitTotal is called.
        /// </summary>
        protected void AddTableColAdd(BColumnHeader[] TableColAdd, String[] TmpTableColAdd)
        {
            BeginUpdate();
            try
            {
                for (int i = Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille - 1; i >= 0; i--)
                {
                    if (TmpTableColAdd[i] == null)
                    {
                        TableColAdd[i].Text = "";
                        TableColAdd[i].NonVisible = true;
                    }
                    else if (TmpTableColAdd[i].Trim() == "")
                    {
                        TableColAdd[i].Text = "";
                        TableColAdd[i].NonVisible = true;
                    }
                    else
                    {
                        TableColAdd[i].Text = TmpTableColAdd[i];
                        TableColAdd[i].NonVisible = false;
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            InitTotal();
        }

        /// <summary>
        /// Titles and configures the size columns from ChampsGrille entries, walking from the last
        /// to the first. A null entry or blank label hides its column and clears Tag. Without
        /// availability, the column is shown with no image. AutreChamp, when present, goes into
        /// Tag.
        /// </summary>
        protected void AddTableColAdd(BColumnHeader[] TableColAdd, ChampsGrille[] TmpTableColAdd)
        {
            BeginUpdate();
            try
            {
                for (int i = Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille - 1; i >= 0; i--)
                {
                    if (TmpTableColAdd[i] == null || TmpTableColAdd[i].Libelle.Trim() == "")
                    {
                        TableColAdd[i].Text = "";
                        TableColAdd[i].NonVisible = true;
                        TableColAdd[i].Tag = null;
                    }
                    else
                    {
                        TableColAdd[i].Text = TmpTableColAdd[i].Libelle;
                        if (TmpTableColAdd[i].ADispo)
                        {
                            if (TmpTableColAdd[i].Dispo >= -1)
                            {
                                // With availability shown, a code of -1 or more displays image
                                // Dispo + 3 together with the tooltip: -1 gives 2 (PeutEtreDispo),
                                // 0 gives 3 (NonDispo), 1 gives 4 (PeuDispo) and 2 gives 5
                                // (Dispo). A code of -2 hides the column.
                                TableColAdd[i].ImageIndex = TmpTableColAdd[i].Dispo + 3;
                                TableColAdd[i].NonVisible = false;
                                if (TableColAdd[i].IsCacher())
                                    TableColAdd[i].Montrer();

                                // PosIndex is realigned with Index whenever the column is made
                                // visible, here and in the branch without availability.
                                if (TableColAdd[i].Index != TableColAdd[i].PosIndex)
                                    TableColAdd[i].PosIndex = TableColAdd[i].Index;
                                TableColAdd[i].InfoToolTip = ChampsGrille.InfoBulle(TmpTableColAdd[i]);
                            }
                            else
                            {
                                TableColAdd[i].ImageIndex = -1;
                                TableColAdd[i].NonVisible = true;
                            }
                        }
                        else
                        {
                            TableColAdd[i].NonVisible = false;
                            TableColAdd[i].ImageIndex = -1;
                            if (TableColAdd[i].IsCacher())
                                TableColAdd[i].Montrer();

                            if (TableColAdd[i].Index != TableColAdd[i].PosIndex)
                                TableColAdd[i].PosIndex = TableColAdd[i].Index;
                        }
                        if (TmpTableColAdd[i].AutreChamp != null)
                            TableColAdd[i].Tag = TmpTableColAdd[i].AutreChamp;
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            InitTotal();
        }

        /// <summary>
        /// Adds one amount to column Pos's running total for its currency, creating entries as
        /// needed. Null or DBNull amounts count as 0 and missing currencies as "", and Values is
        /// changed in place. Example: (10, "EUR") then (5, "EUR") on column 4 leaves 15 for EUR.
        /// </summary>
        protected void AddMonnaies(Object[] Values, int Pos)
        {
            lock (_TotalMonnaie)
            {
                if (Values[0] == null || Values[0] is DBNull)
                    Values[0] = 0;
                if (Values[1] == null || Values[1] is DBNull)
                    Values[1] = "";

                if (_TotalMonnaie.ContainsKey(Pos))
                {
                    if (_TotalMonnaie[Pos].ContainsKey((String)Values[1]))
                    {
                        _TotalMonnaie[Pos][(String)Values[1]] += Convert.ToDecimal(Values[0]);
                    }
                    else
                    {
                        _TotalMonnaie[Pos].Add((String)Values[1], Convert.ToDecimal(Values[0]));
                    }
                }
                else
                {
                    Dictionary<String, Decimal> Tot = new Dictionary<string, decimal>();
                    Tot.Add((String)Values[1], Convert.ToDecimal(Values[0]));
                    _TotalMonnaie.Add(Pos, Tot);
                }
            }
        }
        #endregion

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual Int32 CustomDatasIndex
        {
            // First data slot after the built-in ones: the reference at Columns.Count, then the
            // quarantine flag when it is enabled. With 8 columns the result is 10 with quarantine
            // and 9 without.
            get { return (!Quarantaine) ? Columns.Count + 1 : Columns.Count + 2; }
        }
        #endregion
    }

}
