/*
 * Provides an abstract lookup control: a text box plus a "?" button that resolves what the user
 * types, or a reference set from code, to one row of a database table. Each key release restarts a
 * 400 ms timer; its tick calls RechercheInformation, which builds a two-pass LIKE query capped at
 * 12 rows and runs it on a background DesignProgress.Traitment through SQLDirectReader. On
 * completion the rows become AvRechercheItem entries, a popup list can open, and the typed text
 * may be bound to an item's reference. The Choix getter waits, pumping messages, for a running
 * read, and a counter (_cptchange) batches DataChanged events across nested updates.
 */
using Browse;
using Filters;
using LienSGBDM;
using Listes;
using LoadResources;
using logger;
using DalvaFen;
using RepGestionSQL;
using ObnoTor;
using TemplateObjet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Parametre;
using VegaControl;

namespace AvTextBox
{
    /// <summary>
    /// Derived classes fill the protected query settings (_Table, _Champ, _RefInterne, the _SQLAdd*
    /// and _Pre* fragments) before any search runs; with an empty table or column list no query is
    /// built.
    /// </summary>
    public abstract class AvAbstractRecherche : VUserControl, INonHotModifiableCtrl, IHotModifiableCtrl
    {
        /// <summary>
        /// Handed to SelectForm when the button opens the full selection window; the autocomplete
        /// query builds its own filter component instead.
        /// </summary>
        private FilterComponent _FilterComponent;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
        public FilterComponent FilterComponent
        {
            get
            {
                return _FilterComponent;
            }

            set
            {
                _FilterComponent = value;
            }
        }

        /// <summary>
        /// Lower-cased column name that FixRestriction looks up in the FileSchema's table to size
        /// the text box.
        /// </summary>
        private string __Champs = "";
        /// <summary>
        /// After every search _AucunFiltre is reset to this value, so AucunFiltre alone only skips
        /// the filter for the next read.
        /// </summary>
        private bool _JamaisDeFiltre;
        /// <summary>
        /// Appended right after the table name in the FROM clause of the autocomplete query.
        /// </summary>
        protected string _SQLAddJointure = "";
        /// <summary>
        /// Appended as-is after the closing parenthesis of the WHERE test, so a non-empty value
        /// needs its own leading connector; ProcFromRecherche strips a leading "and" before handing
        /// it to a custom window.
        /// </summary>
        protected string _SQLAddCondition = "";
        private string _PosLecture = "";
        /// <summary>
        /// When non-empty, ProcFromRecherche creates this type by name instead of a SelectForm.
        /// </summary>
        protected string _BaseModifier = "";

        private DescriptionChamp _DescriptionChamp;
        /// <summary>
        /// Source of the table schema used by FixRestriction for MaxLength.
        /// </summary>
        private LienSGBDM.UIs.FileSchema _FileSchema;
        [Browsable(true), DefaultValue(null), Category("Table"), Description("Retourne ou définit le FileSchema associé à SchemaTextBox")]
        public LienSGBDM.UIs.FileSchema FileSchema
        {
            get
            {
                return _FileSchema;
            }
            set
            {
                _FileSchema = value;
                // The setter subscribes to table changes so MaxLength follows the schema, then
                // applies the restriction at once.
                _FileSchema.ChangementDeLaTable += new EventHandler(_FileSchema_ChangementDeLaTable);
                FixRestriction();
            }
        }
        /// <summary>
        /// Results of the last completed read, in query order; the completion handler replaces the
        /// whole list rather than merging into it.
        /// </summary>
        internal List<AvRechercheItem> _myItems = new List<AvRechercheItem>();

        private bool _AucunFiltre;
        /// <summary>
        /// When true, only the first listed column is matched instead of the space-joined
        /// concatenation of all columns.
        /// </summary>
        private bool _PremierMembre = false;
        /// <summary>
        /// Opaque filter passed on to GestionFiltreBrowseSimple or to the custom window's Filtre
        /// method.
        /// </summary>
        private object _Filtre;
        /// <summary>
        /// Creation mode lets the user keep text that matches nothing: the dropdown closes on an
        /// empty result and _FixRestriction sizes the box from the schema.
        /// </summary>
        private bool _ModeCreation;
        /// <summary>
        /// _Distinct adds DISTINCT to the autocomplete select; _TabKey records that the last
        /// command key was Tab, and is consumed by validation or by the completion handler.
        /// </summary>
        protected bool _Distinct, _TabKey;
        /// <summary>
        /// Row values of the bound item, as stored in AvRechercheItem.Donnees.
        /// </summary>
        private object[] _Donnees;
        private Control _FormInvoke;
        /// <summary>
        /// Set by the timer tick so the next completion shows or closes the popup; cleared after
        /// every completion.
        /// </summary>
        private bool _Autosel;
        /// <summary>
        /// Read in progress; a new read cancels it, and so do form closing and Dispose.
        /// </summary>
        private DesignProgress.Traitment _Lecture;

        protected string _Titre = "";
        /// <summary>
        /// A reference supplied from outside (Choix setter, FixeValeur, _BindSelect) before a read
        /// confirms it. While non-empty the Choix getter returns it without querying; edits that
        /// change the label clear it.
        /// </summary>
        protected string _TemporaryChoixRef = "";

        public string recherche = "";

        public delegate void Format_vBRecherche();
        /// <summary>
        /// When set, each result's display text is produced from the first _NBChamp columns of the
        /// row; when null, the first column's trimmed string is used.
        /// </summary>
        public DalvaFen.ProcedureFormatage.PTransform ProStyle;
        public delegate void OnClick_vBRecherche();
        /// <summary>
        /// Called by the button and by F3; outside design mode the constructor points it at
        /// ProcFromRecherche, and a caller may replace it.
        /// </summary>
        public OnClick_vBRecherche onClick_vBRecherche;
        public VegaControl.BoutonSansFocus vBRecherche;

        /// <summary>
        /// Column count derived in the _Champ setter as StringSQL.AnalytiqueVirgule plus one;
        /// ProStyle reads this many leading columns of each row.
        /// </summary>
        protected int _NBChamp;

        /// <summary>
        /// One-shot debounce timer: KeyDown stops it and KeyUp starts it again, so a search runs
        /// 400 ms after the last key release.
        /// </summary>
        private Timer TReche;
        private Size _FormSize;
        protected internal Browse.BrowseColumnHeaderCollection _IColumns;

        protected string _SqlAddColSelect = "";
        protected string _SqlAddTable = "";
        protected string _SqlAddLibre = "";
        protected string _SqlAddWhere = "";
        protected string _SqlAddOrder = "";

        /// <summary>
        /// Row cap handed to the selection window's browse (BSelect.Pmax).
        /// </summary>
        private int _Pmax = 1000;
        protected int _SqlLimite;
        /// <summary>
        /// _SqlChampDeReference decides whether the selection window returns a reference to resolve
        /// or plain text. _RefInterne is the reference column expression: it is selected last, so
        /// the reader takes the reference from the final column, and a lookup by code tests it for
        /// equality.
        /// </summary>
        protected string _SqlChampDeReference = "", _RefInterne = "";

        private string __Table = "";
        /// <summary>
        /// Comma-separated display columns, each aliased compter0, compter1… in the autocomplete
        /// select.
        /// </summary>
        private string __Champ = "";

        protected bool _ActiveLimite;
        private bool _ActiveRecherche;
        /// <summary>
        /// Reference dropped from every result list; rows carrying it are still counted for
        /// duplicate detection.
        /// </summary>
        private string _RefException = "";
        /// <summary>
        /// When true, the completion handler binds the text to the results. The timer tick and the
        /// Choix setter set it false; each completion sets it back to true.
        /// </summary>
        protected bool _AutoRecherche = true;
        private bool _Locked;
        private ToolTip toolTip1;
        /// <summary>
        /// Confirmed reference of the selected row; empty means nothing is selected.
        /// </summary>
        private string __Choixref = "";

        /// <summary>
        /// Optional pre-search: each typed word adds a join on _PreTableRecherche through the
        /// _PreLienRecherche column and requires _PreChampRecherche to start with that word; the
        /// main table is then limited to the keys this returns.
        /// </summary>
        protected string _PreSQLRecherche = "";
        protected string _PreTableRecherche = "";
        protected string _PreChampRecherche = "";
        protected string _PreLienRecherche = "";
        protected string _GuidBrowse = "{4CF55685-5BDC-45FA-B134-DA50D2DA3C04}";
        protected bool _SqlUseDistinct;

        /// <summary>
        /// Display texts of the last results, parallel to _myItems; this list feeds the popup.
        /// </summary>
        protected List<string> _ItemRecherche = new List<string>();
        protected bool _PreActiveRechereche;
        public VTextBox vSaisieText;

        /// <summary>
        /// Forces the next _Choixref assignment to run even if the value is unchanged; the reader
        /// sets it whenever rows come back.
        /// </summary>
        private bool _ForceValidation;
        /// <summary>
        /// When false the reader consumes no rows, so every search ends with empty lists.
        /// </summary>
        private bool _AutoComplete = true;
        /// <summary>
        /// Lower-cased trimmed label that went with the pending reference; a different text at
        /// validation discards that reference.
        /// </summary>
        private string _oldlibelle = "";

        /// <summary>
        /// Warning shown by CheckMustExist; closed on every data change, on leave and on form
        /// closing.
        /// </summary>
        private ObnoTor.VCtrlHotSpot _VCtrlHotSpot;
        /// <summary>
        /// Popup list under the text box; null when none is open.
        /// </summary>
        private AvAbstractFromRecherche _FormRecherche;
        private utilitaires.PopupPermanant popupWindowHelper;

        /// <summary>
        /// Re-raised from the inner text box so users of this control can react to Tab.
        /// </summary>
        public event EventHandler<VTextBox.EventArgTab> PressTabKey;

        public AvAbstractRecherche()
        {
            // Created before InitializeComponent, so it already exists while the designer code
            // runs.
            _IColumns = new Browse.BrowseColumnHeaderCollection(null);

            InitializeComponent();
            _CalculSize();
            // In design mode no search handler or Tab forwarding is wired.
            if (!Parametre.Params.DesignMode)
            {
                onClick_vBRecherche = new OnClick_vBRecherche(ProcFromRecherche);
                vSaisieText.PressTabKey += (sender, e) =>
                {
                    if (PressTabKey != null)
                        PressTabKey(sender, e);
                };
            }
        }

        /// <summary>
        /// Wired to the inner box's DataChanged event. Every edit drops the confirmed reference. In
        /// creation mode a label that really changed, ignoring case and outer spaces, also drops
        /// the pending reference and the last reported one.
        /// </summary>
        private void vSaisieText_TextChanged(object sender, EventArgs e)
        {
            __Choixref = "";
            if ((_ModeCreation) && (_oldlibelle != vSaisieText.Text.Trim().ToLower()))
            {
                _TemporaryChoixRef = "";
                _oldChoixref = "";
                _oldlibelle = vSaisieText.Text.Trim().ToLower();
            }
            OnDataChanged();
        }

        /// <summary>
        /// An empty reference sends RechercheInformation down the typed-text branch.
        /// </summary>
        private void _RechercheParSaisie()
        {
            RechercheInformation("");
        }

        /// <summary>
        /// Reference last reported with DataChanged; OnDataChanged lets an event through inside a
        /// batch only when _Choixref differs from it.
        /// </summary>
        private string _oldChoixref = "";
        protected string _Champs
        {
            get
            {
                return __Champs;
            }
            set
            {
                // Stored lower-cased before the schema lookup in FixRestriction.
                __Champs = value.ToLower();
                FixRestriction();
            }
        }
        protected string _Champ
        {
            get
            {
                return __Champ;
            }
            set
            {
                __Champ = value;
                // For "nom, prenom" the count comes out as the AnalytiqueVirgule result plus one,
                // and the schema-based MaxLength is recomputed.
                _NBChamp = DalvaFen.StringSQL.AnalytiqueVirgule(__Champ) + 1;
                _FixRestriction();
            }
        }
        protected string _Table
        {
            get
            {
                return __Table;
            }
            set
            {
                __Table = value;
                _FixRestriction();
            }
        }
        /// <summary>
        /// Assigning a new value, or any value while _ForceValidation is set, clears the pending
        /// reference, raises DataChanged and, for a non-empty value, DataValidated. The reader sets
        /// _ForceValidation, so a later bind that assigns the same reference still validates.
        /// </summary>
        protected string _Choixref
        {
            get
            {
                return __Choixref;
            }
            set
            {
                if (__Choixref != value || _ForceValidation)
                {
                    _ForceValidation = false;
                    _TemporaryChoixRef = "";
                    __Choixref = value;
                    OnDataChanged();
                    if (__Choixref!="")
                    {
                        OnDataValidated();
                    }
                }
            }
        }

        /// <summary>
        /// DataValidated always fires; AvValidated fires only for a non-empty reference reached
        /// after Tab, and clearing _TabKey makes it fire once per Tab.
        /// </summary>
        public void OnDataValidated()
        {
            if (DataValidated != null)
                DataValidated(this, EventArgs.Empty);
            if (__Choixref!="" && _TabKey)
            {
                if (AvValidated != null)
                    AvValidated(this, EventArgs.Empty);
                _TabKey = false;
            }
        }

        /// <summary>
        /// Looks only at the confirmed reference, never at a pending one.
        /// </summary>
        public bool IsSelect() 
        {
            return _Choixref != "";
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false), Category("AvRecherche"), Description("Désactive les filtres pour la 1er lecture")]
        public bool AucunFiltre
        {
            get
            {
                return _AucunFiltre;
            }
            set
            {
                _AucunFiltre = value;
            }
        }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false), Category("AvRecherche"), Description("Désactive les filtres pour toutes les lectures")]
        public bool AucunFiltreToutLeTemps
        {
            get
            {
                return _JamaisDeFiltre;
            }
            set
            {
                _JamaisDeFiltre = value;
                // Turning this on (or off) also sets AucunFiltre to true for the next read.
                AucunFiltre = true;
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Filtre
        {
            get
            {
                return _Filtre;
            }
            set
            {
                _Filtre = value;
            }
        }
        [Browsable(false)]
        public object[] Donnees
        {
            get
            {
                // When nothing is stored yet, first tries to bind the current text to the last
                // results; stays null if no item matches.
                if (_Donnees == null)
                {
                    _BindSelect("");

                }
                return _Donnees;
            }
        }
        [Description("Retourne ou définit une référence à ignorer lors des recherches"), Category("AvRecherche"), DefaultValue(true), Browsable(true)]
        public string IgnoreRef
        {
            get
            {
                return _RefException;
            }
            set
            {
                _RefException = value;
            }
        }
        [Description("Retourne ou définit si le contrôle est actif"), Category("Apparence"), Browsable(true), DefaultValue(true)]
        new public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Closes any open popup before the control is disabled.
                if ((!value) & (!vSaisieText.IsDisposed))
                    DroppedDown();
                base.Enabled = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control FormInvoke
        {
            get
            {
                return _FormInvoke;
            }
            set
            {
                _FormInvoke = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Choix
        {
            get
            {
                if (Parametre.Params.DesignMode)
                    return "";
                // A pending reference is returned as-is, with no database round trip.
                if (_TemporaryChoixRef != "")
                    return _TemporaryChoixRef;
                // Runs the timer tick at once, which may start a read from the current text and
                // stops the timer.
                TReche_Tick(this, EventArgs.Empty);
                DateTime debut = DateTime.UtcNow;
                Form formulaire = null;
                // The short sleep gives a read that was just started a moment before the busy-wait
                // begins.
                if (_Executing)
                    System.Threading.Thread.Sleep(10);
                // Pumps messages so the read's completion can run. It stops when the control or
                // its form is disposed, or after 5000 ms, when it re-arms the timer and returns
                // whatever reference is set at that point.
                while (_Executing)
                {
                    if (IsDisposed)
                        break;
                    if (formulaire == null)
                        formulaire = FindForm();
                    if ((formulaire != null) && (formulaire.IsDisposed))
                        break;
                    Application.DoEvents();
                    if ((DateTime.UtcNow - debut).TotalMilliseconds > 5000)
                    {
                        TReche.Enabled = true;
                        return _Choixref;
                    }
                }
                return _Choixref;
            }
            set
            {
                if (Parametre.Params.DesignMode)
                {
                    _TemporaryChoixRef = "";
                    return;
                }
                // The marker "%nil%" and null both mean no reference.
                if ((value == "%nil%") || (value == null))
                    value = "";
                _TemporaryChoixRef = value;
                // Only a non-empty value that differs from the confirmed one triggers a lookup by
                // code. _AutoRecherche is set false so the completion takes the single-result
                // branch instead of binding by text.
                if ((_Choixref != value) && (_TemporaryChoixRef != ""))
                {
                    _AutoRecherche = false;
                    RechercheInformation(value);
                }
            }
        }

        [Description("Retourne ou définit le texte par défaut"), Category("Apparence"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public string Text
        {
            get
            {
                return vSaisieText.Text;
            }
            set
            {
                // Exceptions from the inner box are swallowed; setting the text also discards any
                // pending reference.
                try
                {
                    vSaisieText.Text = value;
                    _TemporaryChoixRef = "";
                }
                catch { }
            }
        }

        /// <summary>
        /// Lets a derived class replace the matched SQL expression: the handler receives the column
        /// list and puts its expression in Recherche.
        /// </summary>
        protected event EventHandler<RechercheStringArgs> EvRechercheString;

        /// <summary>
        /// permet de rechercher les informations personnalisées
        /// </summary>
        /// <param name="lookedReference"></param>
        public void RechercheInformation(string lookedReference)
        {
            if (!Parametre.Params.DesignMode)
            {
                StringBuilder Sql = new StringBuilder(); ;

                // Nothing to query until both the table and the columns are set.
                if ((__Champ == "") || (__Table == ""))
                    return;
                string disctinctstr = "";
                if ((_Distinct))
                    disctinctstr = "DISTINCT ";

                // A local filter component, separate from the FilterComponent property, that
                // derives the SQL filter from the first-pass query.
                var FilterComponent = new ExtractionWindow.FrontEndFilterComponent();
                // Matching by text is used when no code is given or when no reference column is
                // configured, even if a code was passed.
                if ((lookedReference == "") || (_RefInterne.Length <= 0))
                {
                    try
                    {
                        // TrimStart with an empty array trims white space; blank text clears
                        // _OldSaisie so the same text typed again later will search again.
                        if (vSaisieText.Text.TrimStart(new char[] { }) == "")
                        {
                            _OldSaisie = "";
                            return;
                        }
                    }
                    catch
                    {
                        return;
                    }

                    // Skips the query when the same text is already resolved to a reference.
                    if ((_OldSaisie == vSaisieText.Text.Trim().ToLower()) && (_Choixref != ""))
                        return;
                    _OldSaisie = vSaisieText.Text.Trim().ToLower();
                    // Lower-cased, with runs of spaces collapsed: "Du   Pont" becomes "du pont".
                    string recherche = FiltreEs(vSaisieText.Text.ToLower().TrimStart(new char[] { }));

                    string sqlprerecherche = "";
                    if (_PreActiveRechereche)
                    {
                        string condition = "";
                        string jointure = "";
                        int i = 0;
                        // For "ab cd" this yields joins aliased r0 and r1 and the conditions
                        // r0…LIKE 'ab%' and r1…LIKE 'cd%'; Substring(3) removes the first leading
                        // "AND".
                        foreach (string item in recherche.Trim().Split(new char[] { ' ' }))
                        {
                            if (item != "")
                            {
                                jointure
                                    += String.Format("LEFT JOIN {1} AS r{0} ON(r{0}.{2} = {3}.{2}) ",
                                    i, _PreTableRecherche, _PreLienRecherche, _PreSQLRecherche);
                                condition
                                    += String.Format("AND r{0}.{2} LIKE '{1}%'",
                                    i, DalvaFen.StringSQL.AddSlash(item.Trim()), _PreChampRecherche);
                                i++;
                            }
                        }
                        condition = condition.Substring(3);
                        sqlprerecherche = String.Format("SELECT {1}.{0} FROM {1} {2} WHERE {3}",
                            _PreLienRecherche, _PreSQLRecherche, jointure, condition);

                    }
                    string[] Explode = __Champ.Split(new char[] { ',' });
                    string Filtre = "";
                    // Two passes are unioned. Pass 0 matches from the start of the expression;
                    // pass 1 prefixes "% " so the text may start at any later word. Typing "jean
                    // du" gives LIKE 'jean% du%' and then LIKE '% jean% du%'.
                    for (int k = 0; k < 2; k++)
                    {
                        string deuxiemerecherche = "";
                        if (k == 1)
                            deuxiemerecherche = "% ";

                        StringBuilder SqlChampDeSelection = new StringBuilder();
                        SqlChampDeSelection.Append("SELECT ");
                        SqlChampDeSelection.Append(disctinctstr);
                        int i = 0;
                        foreach (string c in Explode)
                        {
                            SqlChampDeSelection.AppendFormat("{0} AS compter{1}, ", c.Trim(), i);
                            i++;
                        }
                        // The constant pass number, aliased compter, sorts start-of-text matches
                        // ahead of inner-word matches.
                        SqlChampDeSelection.AppendFormat("{0} AS compter", k);
                        if (_RefInterne.Length > 0)
                        {
                            // Placed last so the reader can take the reference from the final
                            // column.
                            SqlChampDeSelection.AppendFormat(", {0}", _RefInterne);
                        }
                        // The first pass, and any pass over a single column, build the expression
                        // here; the second pass over several columns builds it in the else branch.
                        if ((Explode.Length <= 1) || (k == 0))
                        {
                            string champdefiltre = "";
                            var e = new RechercheStringArgs(Explode);
                            if (EvRechercheString != null)
                            {
                                EvRechercheString(this, e);
                                champdefiltre = e.Recherche;
                            }
                            else
                            {
                                champdefiltre = Explode[0];
                                if (!_PremierMembre)
                                {
                                    for (int kk = 1; kk < Explode.Length; kk++)
                                    {
                                        // With "nom,prenom" the expression becomes
                                        // concat(nom::varchar, ' '::varchar, prenom::varchar), so
                                        // a full name typed with a space can match.
                                        champdefiltre = string.Format("concat({0}::varchar, ' '::varchar, {1}::varchar)", champdefiltre, Explode[kk]);
                                    }
                                }
                            }
                            // The WHERE test lower-cases the expression; spaces in the input
                            // become "% " so each word may be followed by other characters.
                            SqlChampDeSelection.AppendFormat(" FROM {0} WHERE (LOWER({1}) LIKE '{4}{2}%') {3}",
                                    String.Format("{0} {1}", __Table, _SQLAddJointure).Trim(),
                                    champdefiltre,
                                    DalvaFen.StringSQL.AddSlash(recherche.Trim().Replace(" ", "% ")),
                                    _SQLAddCondition, deuxiemerecherche);
                            // Limits the main rows to the keys found by the pre-search.
                            if (sqlprerecherche != "")
                                SqlChampDeSelection.AppendFormat(" AND {0}.{1} IN({2})",
                                    __Table, _PreLienRecherche, sqlprerecherche);

                            _PosLecture = recherche;
                        }
                        else
                        {
                            string[] Champsrecherchable = DalvaFen.StringSQL.AddSlash(recherche.Trim()).Split(new char[] { ' ' });
                            _PosLecture = recherche;

                            string champdefiltre = "";
                            var e = new RechercheStringArgs(Explode);

                            if (EvRechercheString != null)
                            {
                                EvRechercheString(this, e);
                                champdefiltre = e.Recherche;
                            }
                            else
                            {
                                champdefiltre = Explode[0];
                                if (!_PremierMembre)
                                {
                                    for (int kk = 1; kk < Explode.Length; kk++)
                                    {
                                        champdefiltre = string.Format("concat({0}::varchar, ' ', {1}::varchar)", champdefiltre, Explode[kk]);
                                    }
                                }
                            }

                            SqlChampDeSelection.AppendFormat(" FROM {0} WHERE (LOWER({1}) LIKE '{4}{2}%') {3}",
                                    String.Format("{0} {1}", __Table, _SQLAddJointure).Trim(),
                                    champdefiltre,
                                    DalvaFen.StringSQL.AddSlash(recherche.Trim().Replace(" ", "% ")),
                                    _SQLAddCondition, deuxiemerecherche);
                            if (sqlprerecherche != "")
                                SqlChampDeSelection.AppendFormat(" AND {0}.{1} IN({2})",
                                    __Table, _PreLienRecherche, sqlprerecherche);
                        }
                        // The filter is derived once from the first-pass query and reused for the
                        // second.
                        if (k == 0)
                        {
                            FilterComponent.FilterQuery(SqlChampDeSelection.ToString());
                            Filtre = FilterComponent.SQLFilter;
                        }
                        // AucunFiltre suppresses the filter for this read only; _AucunFiltre is
                        // reset below.
                        if ((Filtre != "") && (!_AucunFiltre))
                            SqlChampDeSelection.AppendFormat(" AND {0}", Filtre);

                        // Produces "(pass0 UNION pass1)". A row matching both passes appears twice
                        // because compter differs; the reader drops the duplicate by reference.
                        if (k == 0)
                            Sql.AppendFormat("({0}", SqlChampDeSelection.ToString());
                        else
                            Sql.AppendFormat(" UNION {0})", SqlChampDeSelection.ToString());
                    }
                    // For two columns this appends "ORDER BY compter, compter0, compter1 LIMIT
                    // 12".
                    Sql.Append(" ORDER BY compter, ");
                    int j = 0;
                    foreach (string c in Explode)
                    {
                        Sql.AppendFormat("compter{0}", j);
                        j++;
                        if (j != Explode.Length)
                            Sql.Append(", ");
                    }
                    Sql.Append(" LIMIT 12");
                    _AucunFiltre = _JamaisDeFiltre;
                    _RetournLecture(Sql.ToString(), false);
                }
                else  //recherche par code. 
                {
                    Sql.Append("SELECT ");
                    Sql.Append(disctinctstr);
                    Sql.Append(__Champ.Trim());
                    Sql.Append(", 0 AS compter");
                    if (_RefInterne.Length > 0)
                    {
                        Sql.AppendFormat(", {0}", _RefInterne);
                    }
                    Sql.AppendFormat(" FROM {0} WHERE ({1} = '{2}') {3}",
                            String.Format("{0} {1}", __Table, _SQLAddJointure).Trim(),
                            _RefInterne.Trim(),
                            DalvaFen.StringSQL.AddSlash(lookedReference.Trim()),
                            _SQLAddCondition);
                    FilterComponent.FilterQuery(Sql.ToString());
                    string Filtre = FilterComponent.SQLFilter;
                    if ((Filtre != "") && (!_AucunFiltre))
                        Sql.AppendFormat(" AND {0}", Filtre);

                    Sql.Append(" ORDER BY ");
                    Sql.Append(__Champ);
                    _AucunFiltre = _JamaisDeFiltre;
                    _RetournLecture(Sql.ToString(), false, true);
                }
            }
        }

        /// <summary>
        /// Starts a background read of SQL. Rows are gathered into local lists and published to the
        /// fields only in the completion handler. ForceFalse disables auto-binding for this read;
        /// unique lets a single result be selected without binding by text.
        /// </summary>
        private void _RetournLecture(string SQL, bool ForceFalse, bool unique = false)
        {
            if (Parametre.Params.DesignMode)
                return;

            DesignProgress.Traitment Lecture = new DesignProgress.Traitment();
            Lecture.DeactiveLesSaisie = false;
            List<string> listtext = new List<string>();
            List<AvRechercheItem> _myitems = new List<AvRechercheItem>();
            Lecture.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler((Source, Stats) =>
            {
                SQLDirectReader SqlReader = new SQLDirectReader(SGBDM.ListeConnexions, SQL);
                SqlReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                {
                    try
                    {
                        Dictionary<string, bool> verif = new Dictionary<string, bool>();
                        System.Data.IDataReader DataReader = SqlDataResult.DataReader;
                        List<AvRechercheItem> lle = new List<AvRechercheItem>();

                        if (_AutoComplete)
                        {
                            // With a reference column each row yields display text, row values and
                            // a reference; without one only non-empty texts are kept, with an
                            // empty reference.
                            if (_RefInterne.Length > 0)
                            {
                                while (DataReader.Read())
                                {
                                    // CancelCheck lets a newer read or a closing form stop this
                                    // loop between rows.
                                    Reader.CancelCheck();
                                    string textitem = "";
                                    object[] Tableau;
                                    if (ProStyle != null)
                                    {
                                        int Recup = 0;
                                        Tableau = new object[_NBChamp];
                                        for (int j = 0; j < _NBChamp; j++)
                                            Tableau[j] = DataReader.GetValue(Recup + j);
                                        // ProStyle formats the first _NBChamp columns with the
                                        // current user's parameters into one display string.
                                        textitem = ProStyle.Invoke(Parametre.CurrentUser.Params, null, Tableau);
                                        Recup += _NBChamp - 1;
                                    }
                                    else
                                    {
                                        textitem = DataReader.GetString(0).Trim();
                                        Tableau = new object[] { textitem };
                                    }
                                    string reference = DataReader.GetString(DataReader.FieldCount - 1);
                                    // The first row per reference wins; the excluded reference is
                                    // still recorded so its duplicate from the other pass is
                                    // skipped as well.
                                    if (!verif.ContainsKey(reference))
                                    {
                                        if ((_RefException.Length == 0) || (reference != _RefException))
                                        {
                                            var list = new AvRechercheItem(textitem, Tableau, reference, ProStyle == null);
                                            lle.Add(list);
                                            listtext.Add(list.Text);
                                        }
                                        verif.Add(reference, true);
                                    }
                                }
                            }
                            else
                                while (DataReader.Read())
                                {
                                    Reader.CancelCheck();
                                    string textitem = DataReader.GetString(0).Trim();
                                    object[] references = new object[] { textitem };
                                    if (textitem.Length > 0)
                                    {
                                        var ColonneFiltre = new AvRechercheItem(textitem, references, "", ProStyle == null);
                                        lle.Add(ColonneFiltre);
                                        listtext.Add(ColonneFiltre.Text);
                                    }

                                }
                        }
                        foreach (var li in lle)
                        {
                            _myitems.Add(li);
                        }
                        // The first result's reference is stored provisionally, with
                        // _ForceValidation set so that a later bind to the same reference still
                        // raises validation.
                        if (lle.Count > 0)
                        {
                            __Choixref = lle[0].Ref;
                            _ForceValidation = true;
                        }
                        _Executing = false;
                    }
                    catch (TemplateObjet.CancelException ex)
                    {
                        //Annulé !
                        if (!ex.SystemAbort)
                            throw ex;
                    }
                });
                SqlReader.Execute(Source);
            });
            Lecture.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler((DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) => {
                #region Traitement Evenement Fin
                testcpt++;
                // Clearing _Lecture marks that no read is pending.
                _Lecture = null;
                if (Error == null)
                {
                    try
                    {
                        // The local lists replace the published ones only here, so a cancelled
                        // read never shows partial results.
                        _myItems = _myitems;
                        string action = "";
                        if (_myItems.Count > 0)
                        {
                            action = _myItems[0].Text;
                        }

                        _ItemRecherche.Clear();
                        foreach (string item in listtext)
                        {
                            _ItemRecherche.Add(item);
                        }

                        if (_Autosel && Enabled)
                        {
                            int _Sel = _ItemRecherche.Count;
                            // In creation mode an empty result closes the popup so the new text
                            // can stay; otherwise the popup opens only while the control has
                            // focus, and an empty result pulls focus back.
                            if (_ModeCreation && _Sel == 0)
                            {
                                DroppedDown();
                            }
                            else
                            {
                                if (ContainsFocus)
                                    OpenDropDown();
                                else
                                    DroppedDown();
                                if (_Sel == 0)
                                    this.Focus();
                            }
                        }
                        Cursor = Cursors.Default;
                        // Timer searches set _AutoRecherche false, so typed text is bound only
                        // when Tab was pressed. _BindSelect receives the first result's text,
                        // which always matches the first item, so Tab takes the top result.
                        if ((_TabKey) || (_AutoRecherche))
                        {
                            _BindSelect(action);
                            // Tab with no result: AvNonValidated fires once and _TabKey is
                            // cleared.
                            if (__Choixref == "" && _TabKey)
                            {
                                _TabKey = false;
                                if (AvNonValidated != null)
                                    AvNonValidated(this, EventArgs.Empty);
                            }
                            if ((!_TabKey) && (ContainsFocus))
                            {
                                vSaisieText.SelectToCorrect();
                            }
                        }
                        else if ((_ItemRecherche.Count == 1) & (unique))
                        {
                            vSaisieText.Text = _ItemRecherche[0];
                            __Choixref = _myItems[0].Ref;
                            _Donnees = _myItems[0].Donnees;
                            _Executing = false;
                            _BindSelect("");
                            OnDataValidated();
                        }
                        _AutoRecherche = true;
                        _Autosel = false;
                    }
                    catch (TemplateObjet.CancelException)
                    {
                        // A cancellation during completion leaves no selection.
                        __Choixref = "";
                    }
                    finally
                    {
                        _Executing = false;
                    }
                    if (EvFinRecherche != null)
                        EvFinRecherche(this, EventArgs.Empty);
                }
                else if (!(Error is TemplateObjet.CancelException))
                    _Executing = false;
                #endregion
            });
            Lecture.QuietTime = 60000;
            // The previous read is cancelled before _Executing is raised for the new one, and
            // _Lecture is replaced only after BeginExecute.
            if (_Lecture != null)
                _Lecture.BeginCancelUnsafe();
            _Executing = true;
            if (ForceFalse)
                _AutoRecherche = false;
            Lecture.BeginExecute(ObnoTor.WindowsManager.Manager.MainWindow);
            _Lecture = Lecture;
        }

        #region AccessibiliteComposant

        protected override void Dispose(bool disposing)
        {
            // Stops a pending read so its completion does not run on a disposed control.
            if (disposing && _Lecture != null)
                _Lecture.SystemCancel();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        #endregion
        #region Designer
        /// <summary>
        /// Designer layout: the 400 ms timer drives typed searches; the inner box's DataChanged,
        /// key, and Validating events and the control's load, size, visibility, paint and leave
        /// events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vBRecherche = new VegaControl.BoutonSansFocus();
            this.TReche = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.vSaisieText = new VegaControl.VTextBox();
            this.SuspendLayout();
            // 
            // vBRecherche
            // 
            this.vBRecherche.BackColor = System.Drawing.SystemColors.Control;
            this.vBRecherche.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vBRecherche.ForeColor = System.Drawing.SystemColors.ControlText;
            this.vBRecherche.IconSize = 32;
            this.vBRecherche.ImageFromIconPack = null;
            this.vBRecherche.Location = new System.Drawing.Point(144, 0);
            this.vBRecherche.Name = "vBRecherche";
            this.vBRecherche.Size = new System.Drawing.Size(32, 23);
            this.vBRecherche.TabIndex = 1;
            this.vBRecherche.TabStop = false;
            this.vBRecherche.Text = "?";
            this.vBRecherche.MultiLineLabel = true;
            this.toolTip1.SetToolTip(this.vBRecherche, "Affiche la totalité des choix possibles");
            this.vBRecherche.UseVisualStyleBackColor = false;
            this.vBRecherche.Click += new System.EventHandler(this.vBRecherche_Click);
            // 
            // TReche
            // 
            this.TReche.Interval = 400;
            this.TReche.Tick += new System.EventHandler(this.TReche_Tick);
            // 
            // vSaisieText
            // 
            this.vSaisieText.Font = new System.Drawing.Font("Segoe UI Historic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vSaisieText.ForceColor = false;
            this.vSaisieText.Location = new System.Drawing.Point(4, 0);
            this.vSaisieText.Name = "vSaisieText";
            this.vSaisieText.Size = new System.Drawing.Size(100, 22);
            this.vSaisieText.SupportTransparency = false;
            this.vSaisieText.TabIndex = 2;
            this.vSaisieText.TextInterieur = "";
            this.vSaisieText.DataChanged += new System.EventHandler(this.vSaisieText_TextChanged);
            this.vSaisieText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.vSaisieText_KeyDown);
            this.vSaisieText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.vSaisieText_KeyUp);
            this.vSaisieText.Validating += new System.ComponentModel.CancelEventHandler(this.SchemaTextBox_Validating);
            // 
            // AvAbstractRecherche
            // 
            this.Controls.Add(this.vSaisieText);
            this.Controls.Add(this.vBRecherche);
            this.Name = "AvAbstractRecherche";
            this.Size = new System.Drawing.Size(176, 24);
            this.Load += new System.EventHandler(this.AvRecherche_Load);
            this.EnabledChanged += new System.EventHandler(this.AvRecherche_EnabledChanged);
            this.SizeChanged += new System.EventHandler(this.AvRecherche_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.AvRecherche_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AvRecherche_Paint);
            this.Leave += new System.EventHandler(this.AvRecherche_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AvRecherche_SizeChanged(object sender, EventArgs e)
        {
            _CalculSize();
        }
        /// <summary>
        /// The button is a square as tall as the text box, at the right edge. For a width of 176
        /// and a box height of 22, the box gets 153 pixels, the button sits at 154, and the control
        /// is 23 high.
        /// </summary>
        private void _CalculSize()
        {
            this.SuspendLayout();
            vSaisieText.Left = 0;
            vSaisieText.Top = 0;
            vBRecherche.Top = 0;
            Height = vSaisieText.Height + 1;
            vBRecherche.Width = vSaisieText.Height;
            vBRecherche.Height = vSaisieText.Height;
            vSaisieText.Width = Width - vBRecherche.Height - 1;
            vBRecherche.Left = vSaisieText.Width + 1;
            this.ResumeLayout();
        }

        #region autorecherche
        private void vBRecherche_Click(object sender, System.EventArgs e)
        {
            // Stops a pending typed search before the selection window opens.
            TReche.Enabled = false;
            if (onClick_vBRecherche != null)
                onClick_vBRecherche();
        }
        private void vSaisieText_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Mouse and navigation keys never start a search.
                case System.Windows.Forms.Keys.LButton:
                case System.Windows.Forms.Keys.RButton:
                case System.Windows.Forms.Keys.MButton:
                case System.Windows.Forms.Keys.PageUp:
                case System.Windows.Forms.Keys.PageDown:
                case System.Windows.Forms.Keys.End:
                case System.Windows.Forms.Keys.Home:
                case System.Windows.Forms.Keys.Left:
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Right:
                case System.Windows.Forms.Keys.Down:
                    break;
                case System.Windows.Forms.Keys.F2:
                case System.Windows.Forms.Keys.F2 | System.Windows.Forms.Keys.Control:
                    // F2 toggles autocomplete, and with it the box colour, only in creation mode.
                    if (_ModeCreation)
                        AutoComplete = !AutoComplete;
                    break;
                case System.Windows.Forms.Keys.F3:
                case System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Control:
                    DroppedDown();
                    TReche.Enabled = false;
                    if (onClick_vBRecherche != null)
                        onClick_vBRecherche();
                    break;
                default:
                    // Other keys restart the debounce timer unless the box is blank or fully
                    // selected; clearing _OldSaisie forces the next search to run, and any open
                    // popup is closed.
                    if ((vSaisieText.Text.Trim() != "") && (vSaisieText.Text != vSaisieText.SelectedText))
                    {
                        _OldSaisie = "";
                        TReche.Enabled = true;
                        if (_FormRecherche != null)
                        {
                            _FormRecherche.Close();
                            _FormRecherche = null;
                        }
                    }
                    break;
            };
        }

        private void TReche_Tick(object sender, System.EventArgs e)
        {
            // One-shot: _Autosel makes the completion open the popup, and _AutoRecherche false
            // stops automatic binding unless Tab was pressed.
            TReche.Enabled = false;
            _Autosel = true;
            _AutoRecherche = false;
            _RechercheParSaisie();
        }
        #endregion
        #endregion

        [Description("Retourne ou définit la taille de la fenêtre de sélection par défaut"), Category("Comportement"), Browsable(true)]
        public Size FormSize
        {
            get
            {
                return _FormSize;
            }
            set
            {
                _FormSize = value;
            }
        }

        private void vSaisieText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Stopping the timer here, with KeyUp restarting it, restarts the 400 ms delay on
            // every keystroke.
            TReche.Enabled = false;
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Down:
                    if ((_FormRecherche != null) && Enabled && ContainsFocus)
                    {
                        // The counter keeps the Leave and Deactivate handlers from closing the
                        // popup while focus moves into it.
                        _CptOpen++;
                        try
                        {
                            _FormRecherche.Activate();
                            _FormRecherche.avAbstractBrowseRecheche1.Invalidate();
                        }
                        finally
                        {
                            _CptOpen--;
                        }
                    }
                    break;
                case System.Windows.Forms.Keys.Tab:
                case System.Windows.Forms.Keys.Return:
                    if ((_FormRecherche != null) && Enabled && ContainsFocus)
                    {
                        _FormRecherche.Validation();
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks the popup to validate, copies its selected text into the box when there is one, and
        /// forgets the popup.
        /// </summary>
        public void DroppedDown()
        {
            if (Parametre.Params.DesignMode)
                return;
            if (_FormRecherche != null)
            {
                _FormRecherche.Validation();
                if (_FormRecherche.TextSelect != "")
                    vSaisieText.Text = _FormRecherche.TextSelect;
                _FormRecherche = null;
            }
        }

        /// <summary>
        /// Creation mode only: MaxLength becomes one separator per extra column plus a width per
        /// column type. For "nom,datnais" as varchar(30) and date: 1 + 30 + 10 = 41.
        /// </summary>
        protected void _FixRestriction()
        {
            if (!_ModeCreation)
                return;
            int Longueur = 0;
            if ((!Parametre.Params.DesignMode) && (__Table != "") && (__Champ != ""))
            {
                InfoTable Info = SGBDM.ListeConnexions.BaseSchema.ReturnObject(__Table);
                if (Info == null)
                    return;
                string[] vChamps = __Champ.Split(new char[] { ',' });
                Longueur += vChamps.Length - 1;
                for (int i = 0; i < vChamps.Length; i++)
                {
                    // Takes the last segment after '.' or '(' and trims ')', so "upper(t.nom)"
                    // resolves to "nom".
                    string[] vMembres = vChamps[i].Split(new char[] { '.', '(' });
                    vMembres[vMembres.Length - 1] = vMembres[vMembres.Length - 1].TrimEnd(new char[] { ')' });
                    DescriptionChamp Description = Info.Champs.ReturnObject(vMembres[vMembres.Length - 1]);
                    if (Description == null)
                        throw new FENBEZO_Exception(16777219, LoadPack.StringFormat("Le champs n'existe pas dans la table {0}", __Table));
                    // A size of -1 adds no width for that column.
                    if (Description.Taille != -1)
                    {
                        switch (Description.TypeChamp.ToLower())
                        {
                            case "char":
                            case "varchar":
                                Longueur += (int)Description.Taille;
                                break;
                            case "date":
                                Longueur += 10;
                                break;
                            case "int2":
                                Longueur += 6;
                                break;
                            case "int4":
                                Longueur += 12;
                                break;
                            case "int8":
                                Longueur += 24;
                                break;
                            case "numeric":
                            case "float8":
                            case "float4":
                            case "float16":
                                Longueur += 12;
                                break;
                            default:
                                throw new Exception(String.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox", Description.TypeChamp));
                        }
                    }
                }
                vSaisieText.MaxLength = Longueur;
            }
        }

        public int MaxLength
        {
            get
            {
                return vSaisieText.MaxLength;
            }
            set
            {
                vSaisieText.MaxLength = value;
            }
        }

        /// <summary>
        /// Returns true only when the box has text and Choix resolves to a reference. Reading Choix
        /// may wait up to five seconds for a running read; bAlert false suppresses the warning.
        /// </summary>
        public bool CheckMustExist(bool bAlert = true)
        {
            Boolean _Retour;
            lock (this)
            {
                // On the first call the owner form's closing is hooked; testclose is shared with
                // the Load handler so the hook is added only once.
                if ((!Parametre.Params.DesignMode) && (FindForm() != null) && (testclose))
                {
                    FindForm().FormClosing += new System.Windows.Forms.FormClosingEventHandler(delegate (object s, FormClosingEventArgs ee)
                    {
                        if (_Lecture != null)
                            _Lecture.BeginCancelUnsafe();
                        VCtrlHotSpotClose();
                        DroppedDown();
                    });
                    testclose = false;
                }
                VCtrlHotSpotClose();
                if ((Text == ""))
                {
                    if (bAlert)
                        _VCtrlHotSpot = new ObnoTor.VCtrlHotSpot(this, 150994945);
                    _Retour = false;
                }
                else
                    if ((Choix == ""))
                {
                    if (bAlert)
                        _VCtrlHotSpot = new ObnoTor.VCtrlHotSpot(this, 150994948);
                    _Retour = false;
                }
                else _Retour = true;

            }
            return _Retour;
        }
        private void VCtrlHotSpotClose()
        {
            lock (this)
            {
                if (_VCtrlHotSpot != null)
                {
                    _VCtrlHotSpot.Close();
                    _VCtrlHotSpot = null;
                }
            }
        }
        /// <summary>
        /// surligne le texte de recherche
        /// </summary>
        public void SelectToCorrect()
        {
            vSaisieText.Select(0, vSaisieText.Text.Length);
        }

        private int testcpt = 0;

        /// <summary>
        /// Reset IHM, et donc recherche.
        /// </summary>
        public void ResetObject()
        {
            // Cancels any pending read, then clears both references, the result lists, the text
            // and the row values; closing the warning comes last.
            if (_Lecture != null)
                _Lecture.BeginCancelUnsafe();
            Choix = "";
            _Choixref = "";
            _TemporaryChoixRef = "";
            _ItemRecherche.Clear();
            try
            {
                vSaisieText.Text = "";
            }
            catch { }
            _Donnees = null;
            _myItemsClear();
            VCtrlHotSpotClose();
        }

        public bool Locked
        {
            get
            {
                return _Locked;
            }
            set
            {
                if (_Locked != value)
                {
                    _Locked = value;
                    vBRecherche.Enabled = !value;
                    vSaisieText.Enabled = !value;
                }
            }
        }
        /// <summary>
        /// Sets a label and a reference without querying. The batch counter holds back the
        /// DataChanged events raised by the reset and the text change, and one event fires at the
        /// end. _oldlibelle records the label so validation keeps the reference while the text is
        /// unchanged.
        /// </summary>
        public void FixeValeur(string Choix, string Libelle)
        {
            _cptchange++;
            try
            {
                ResetObject();
                Text = Libelle;
                _TemporaryChoixRef = Choix;
                _oldlibelle = Libelle.Trim().ToLower();
            }
            finally
            {
                _cptchange--;
                OnDataChanged();
            }
        }
        public void FixeValeur(string Choix, string Libelle, object[] Donnees)
        {
            _cptchange++;
            try
            {
                ResetObject();
                Text = Libelle;
                _TemporaryChoixRef = Choix;
                _Donnees = Donnees;
                _oldlibelle = Libelle.Trim().ToLower();
            }
            finally
            {
                _cptchange--;
                OnDataChanged();
            }
        }
        #region VTextBox.Event
        /// <summary>
        /// True from the start of a read until its rows are processed or its completion ends; the
        /// Choix getter waits on it.
        /// </summary>
        private bool _Executing;
        #endregion VTextBox.Event

        private void AvRecherche_Load(object sender, EventArgs e)
        {
            // Hooks the owner form once; moving, resizing, hiding or leaving it closes the popup.
            if ((!Parametre.Params.DesignMode) && (FindForm() != null) && (testclose))
            {
                FindForm().FormClosing += new System.Windows.Forms.FormClosingEventHandler(AvRecherche_FormClosing);
                FindForm().Resize += delegate (object s, EventArgs ee)
                {
                    DroppedDown();
                };
                FindForm().Leave += delegate (object s, EventArgs ee)
                {
                    DroppedDown();
                };
                FindForm().Deactivate += delegate (object s, EventArgs ee)
                {
                    // Deactivation closes the popup only when no opening is in progress and the
                    // popup shows no preselected row.
                    if (_CptOpen == 0 && _FormRecherche != null && _FormRecherche.avAbstractBrowseRecheche1.PreSelect < 0)
                        DroppedDown();
                };
                FindForm().VisibleChanged += delegate (object s, EventArgs ee)
                {
                    DroppedDown();
                };
                FindForm().LocationChanged += delegate (object s, EventArgs ee)
                {
                    DroppedDown();
                };
                testclose = false;
            }
        }
        private bool testclose = true;
        /// <summary>
        /// Greater than zero while the popup is being opened or activated.
        /// </summary>
        int _CptOpen = 0;
        private void AvRecherche_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_Lecture != null)
                _Lecture.BeginCancelUnsafe();
            VCtrlHotSpotClose();
            DroppedDown();
        }
        private void AvRecherche_Paint(object sender, PaintEventArgs e)
        {
            if (!Parametre.Params.DesignMode)
            {
                // When focus is elsewhere the selection is collapsed to the start of the text.
                if (!ContainsFocus)
                {
                    if (vSaisieText.SelectionLength != 0)
                        vSaisieText.SelectionLength = 0;
                    if (vSaisieText.SelectionStart != 0)
                        vSaisieText.SelectionStart = 0;
                }
            }
        }

        private void AvRecherche_Leave(object sender, EventArgs e)
        {
            if (_CptOpen == 0)
            {
                DroppedDown();
                VCtrlHotSpotClose();
            }
        }

        private void AvRecherche_EnabledChanged(object sender, EventArgs e)
        {
            if (!Enabled)
            {
                DroppedDown();
                // Tries to bind the text to the last results without clearing an existing
                // reference when nothing matches.
                __BindSelect(false);
            }
        }

        private void AvRecherche_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                DroppedDown();
                __BindSelect(false);
            }
        }



        /// <summary>
        /// Schema-based sizing from the FileSchema: character columns set MaxLength to their size,
        /// and a size of -1 gives 32767. Dates, numbers and any other type throw, as does a column
        /// missing from the table.
        /// </summary>
        private void FixRestriction()
        {
            if (!Parametre.Params.DesignMode)
            {
                if ((_FileSchema != null) && (__Champs != ""))
                {
                    if ((_FileSchema.InfoTable == null))
                        return;
                    string[] vChamps = __Champs.Split(new char[] { '.' });
                    _DescriptionChamp = _FileSchema.InfoTable.Champs.ReturnObject(vChamps[vChamps.Length - 1]);
                    if (_DescriptionChamp == null)
                        throw new FENBEZO_Exception(16777219, LoadPack.StringFormat("Le champ \"{1}\" n'existe pas dans la table {0}", _FileSchema.InfoTable.Table, __Champs));
                    if (_DescriptionChamp.Taille != -1)
                    {
                        switch (_DescriptionChamp.TypeChamp.ToLower())
                        {
                            case "bpchar":
                            case "char":
                            case "varchar":
                                vSaisieText.MaxLength = (int)_DescriptionChamp.Taille;
                                break;
                            case "date":
                                throw new Exception("Utilisez AvDate pour le type de champ \"date\"");
                            case "int2":
                            case "int4":
                            case "int8":
                            case "numeric":
                            case "float8":
                            case "float4":
                            case "float16":
                                throw new Exception(String.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",
                                    _DescriptionChamp.TypeChamp, __Champs));
                            default:
                                throw new Exception(String.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"",
                                    _DescriptionChamp.TypeChamp, __Champs));
                        }
                    }
                    else
                    {
                        vSaisieText.MaxLength = 32767;
                    }
                }
            }
        }

        private void _FileSchema_ChangementDeLaTable(object sender, EventArgs e)
        {
            FixRestriction();
        }

        /// <summary>
        /// A label changed since it was fixed discards the pending reference. Setting Text clears
        /// it as well, so the saved value is restored afterwards; any error empties the box.
        /// </summary>
        private void SchemaTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                if (_oldlibelle != vSaisieText.Text.Trim().ToLower())
                {
                    _TemporaryChoixRef = "";
                }
                string temporaire = _TemporaryChoixRef;
                Text = vSaisieText.Text;
                _TemporaryChoixRef = temporaire;
            }
            catch
            {
                Text = "";
            }
        }

        private int _cptchange;
        /// <summary>
        /// Closes the warning, then raises DataChanged when not inside a batch or when the
        /// reference differs from the last one reported. The counter is raised during the call, so
        /// nested calls from handlers fire only on a new reference.
        /// </summary>
        public void OnDataChanged()
        {
            VCtrlHotSpotClose();
            if (DataChanged != null)
                if ((_cptchange == 0) || (_oldChoixref != _Choixref))
                {
                    _cptchange++;
                    try
                    {
                        _oldChoixref = _Choixref;
                        DataChanged(this, EventArgs.Empty);
                    }
                    finally
                    {
                        _cptchange--;
                    }
                }
        }
        /// <summary>
        /// Clears the query configuration so a derived class can set up another table.
        /// </summary>
        protected void ReSetTableRead()
        {
            __Champ = "";
            _NBChamp = 0;
            _SQLAddJointure = "";
            __Table = "";

            ProStyle = null;
            Filtre = null;
            _SQLAddCondition = "";
            _BaseModifier = "";
        }

        public void OpenDropDown()
        {
            _CptOpen++;
            try
            {
                if (_FormRecherche != null)
                {
                    _FormRecherche.Close();
                }
                // No results means no popup; the finally block still lowers the counter.
                if (_ItemRecherche.Count == 0)
                    return;
                popupWindowHelper = new utilitaires.PopupPermanant(vSaisieText);

                _FormRecherche = new AvAbstractFromRecherche();
                _FormRecherche.FormClosed += new FormClosedEventHandler(delegate (object sender, FormClosedEventArgs e)
                {
                    var m = (AvAbstractFromRecherche)sender;
                    // Only an OK close copies the chosen text, binds it to its reference and
                    // selects the text; the timer and _Autosel are cleared first so no new search
                    // starts.
                    if (m.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        TReche.Enabled = false;
                        _Autosel = false;
                        vSaisieText.Text = m.TextSelect;
                        _BindSelect(m.TextSelect);
                        vSaisieText.SelectionLength = vSaisieText.Text.Length;
                        vSaisieText.SelectionStart = 0;
                    }
                });

                _FormRecherche.Width = Width;
                _FormRecherche.avAbstractBrowseRecheche1.TailleEspace = 0;
                _FormRecherche.avAbstractBrowseRecheche1.Liste = _ItemRecherche;
                _FormRecherche.avAbstractBrowseRecheche1.AutoFocus = false;
                _FormRecherche.avAbstractBrowseRecheche1.GeneListeNonThread();
                _FormRecherche.avAbstractBrowseRecheche1.UpdateIU(UserConfort);
                _FormRecherche.avAbstractBrowseRecheche1._CalTailleLigne();
                // Height covers at most 30 rows plus an 8-pixel margin: with 18-pixel rows and 5
                // items, min(548, 98) gives 98.
                _FormRecherche.Height = Math.Min(_FormRecherche.avAbstractBrowseRecheche1.Tailleligne * 30 + 8, _FormRecherche.avAbstractBrowseRecheche1.Tailleligne * _ItemRecherche.Count + 8);
                var sc = Screen.FromControl(this);
                // Opens below the box unless its bottom would pass the screen's working area, in
                // which case it opens above.
                if (vSaisieText.PointToScreen(new Point(0, vSaisieText.Bottom)).Y + _FormRecherche.Height > sc.WorkingArea.Height)
                {
                    Point l2 = PointToScreen(new Point(vSaisieText.Left, vSaisieText.Top - _FormRecherche.Height));
                    popupWindowHelper.ShowPopup(FindForm(), _FormRecherche, l2);
                }
                else
                {
                    Point l2 = PointToScreen(new Point(vSaisieText.Left, vSaisieText.Bottom));
                    popupWindowHelper.ShowPopup(FindForm(), _FormRecherche, l2);
                }
                vSaisieText.SelectionLength = 0;
                vSaisieText.SelectionStart = vSaisieText.Text.Length;
            }
            finally
            {
                _CptOpen--;
            }
        }

        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            _CalculSize();
        }

        event EventHandler INonHotModifiableCtrl.Validated
        {
            add
            {
                this.Validated += value;
            }
            remove
            {
                this.Validated -= value;
            }
        }

        /// <summary>
        /// Opens the full selection window. With no custom type a SelectForm is configured from the
        /// _Sql* fields; otherwise the type named in _BaseModifier is created. Results return
        /// through ApresParentReactive or OnSelect.
        /// </summary>
        internal void ProcFromRecherche()
        {
            // Flushes pending keystrokes before the window opens.
            SendKeys.Flush();
            SelectForm RWindow;
            if (_BaseModifier == "")
            {
                if (EvAvantAppelleFenetreSelection != null)
                    EvAvantAppelleFenetreSelection(this, EventArgs.Empty);
                RWindow = new SelectForm(_Titre, this, _FilterComponent);
                RWindow.Size = _FormSize;
                RWindow.BSelect.SqlAddColSelect = _SqlAddColSelect;
                RWindow.BSelect.SqlAddLibre = _SqlAddLibre;
                RWindow.BSelect.SqlAddOrder = _SqlAddOrder;
                RWindow.BSelect.SqlAddTable = _SqlAddTable;
                RWindow.BSelect.SqlAddWhere = _SqlAddWhere;
                RWindow.BSelect.SqlLimite = _SqlLimite;
                RWindow.BSelect.ActiveLecture = true;
                RWindow.BSelect.DesActiveFiltre = AucunFiltre;
                RWindow.BSelect.SqlChampDeReference = _SqlChampDeReference;
                RWindow.BSelect.Pmax = _Pmax;
                RWindow.BSelect.SqlUseDistinct = _SqlUseDistinct;
                RWindow.BSelect.ActiveLimite = _ActiveLimite;
                RWindow.BSelect.GuidBrowse = _GuidBrowse;
                RWindow.BSelect.SelectReference = __Choixref;
                GestionFiltreBrowseSimple(RWindow.BSelect, _Filtre);
                RWindow.BSelect.ActiveRecherche = _ActiveRecherche;

                // The empty update pair applies the settings made above.
                RWindow.BSelect.BeginUpdate();
                RWindow.BSelect.EndUpdate();
                RWindow.Owner = FindForm();
                RWindow.MiseEnForme();
                RWindow.ApresParentReactive += new EventHandler(RWindow_ApresParentReactive);
                RWindow.ShowOwned();

            }
            else
            {
                Templates.ManagingParent myBox;
                myBox = (Templates.ManagingParent)Activator.CreateInstance(Type.GetType(_BaseModifier));
                myBox.Filtre(_Filtre);
                // "AND actif = true" becomes " actif = true", because the custom window takes a
                // condition without a leading connector.
                if (_SQLAddCondition.ToLower().StartsWith("and"))
                    myBox.AddConditionWhere = _SQLAddCondition.Substring(3);
                else myBox.AddConditionWhere = _SQLAddCondition;
                myBox.SelectedReference = __Choixref;
                myBox.Owner = FindForm();
                myBox.OnSelect += new Templates.ManagingParent.SelectEventHandler(myBox_OnSelect);
                myBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactive);
                myBox.ShowOwned();
            }
        }

        private void RWindow_ApresParentReactive(object sender, EventArgs evArgs)
        {
            var RWindow = (SelectForm)sender;
            Listes.BrowseEventDataArgs e = null;
            // An empty return means nothing was chosen.
            if (RWindow.ret != "")
            {
                if (_SqlChampDeReference.Length != 0)
                {
                    _TemporaryChoixRef = "";
                    // Clearing a matching reference lets the Choix setter see a change and query
                    // again.
                    if (__Choixref == RWindow.ret)
                        __Choixref = "";
                    RechercheParRef(RWindow.ret);
                    e = new Listes.BrowseEventDataArgs(false, RWindow.ret);
                }
                else
                {
                    vSaisieText.Text = RWindow.ret;
                }

                vSaisieText.Focus();
                vSaisieText.SelectToCorrect();
                // Gets null arguments when the window returned text instead of a reference.
                if (ApresSelectionParBouton != null)
                    ApresSelectionParBouton(this, e);
            }
        }


        private void myBox_ApresParentReactive(object sender, EventArgs e)
        {
            vSaisieText.Focus();
            vSaisieText.SelectToCorrect();
        }


        /// <summary>
        /// Hook for derived classes to filter the selection window's browse; the default does
        /// nothing.
        /// </summary>
        protected virtual void GestionFiltreBrowseSimple(Browse.Browse Browse, object Filtre)
        {

        }

        private void myBox_OnSelect(object source, Listes.BrowseEventDataArgs e)
        {
            if (!e.Cancel)
            {
                _TemporaryChoixRef = "";
                if (__Choixref == e.ChampDeSelection.ToString())
                    __Choixref = "";
                RechercheParRef(e.ChampDeSelection.ToString());
                if (ApresSelectionParBouton != null)
                    ApresSelectionParBouton(this, new Listes.BrowseEventDataArgs(false, e.ChampDeSelection.ToString()));
            }
        }
        /// <summary>
        /// Assigns Choix inside a batch, so only one DataChanged fires; the lookup itself finishes
        /// later, on the read's completion.
        /// </summary>
        public void RechercheParRef(string ChampDeSelection)
        {
            _cptchange++;
            try
            {
                Choix = ChampDeSelection;
            }
            finally
            {
                _cptchange--;
                OnDataChanged();
            }
        }
        public void SelectAll()
        {
            if ((vSaisieText.Enabled) && (this.Enabled))
            {
                vSaisieText.Focus();
                vSaisieText.SelectToCorrect();
            }
        }

        private void _myItemsClear()
        {
            _ItemRecherche.Clear(); _myItems.Clear();
        }

        [Description("Retourne ou définit si le comportement permet la creation de nouveau champ (modele, niveau categorie). Il supprime l'affichage et la reprise de focus lors d'un saisie inexistante"), Category("AvRecherche"), Browsable(true), DefaultValue(false)]
        public bool ModeCreation
        {
            get
            {
                return _ModeCreation;
            }
            set
            {
                _ModeCreation = value;
                // With autocomplete off the box turns pale green whatever the mode; otherwise
                // creation mode shows light blue.
                if (AutoComplete)
                {
                    if (_ModeCreation)
                        vSaisieText.BackColor = System.Drawing.Color.LightBlue;
                    else
                        vSaisieText.BackColor = System.Drawing.SystemColors.Window;
                }
                else
                {
                    vSaisieText.BackColor = System.Drawing.Color.PaleGreen;
                }
                _FixRestriction();
            }
        }

        [Browsable(true), DefaultValue(false), Category("AvRecherche"), Description("Recherche Seulement sur le 1er membre")]
        public bool PremierMembre
        {
            get
            {
                return _PremierMembre;
            }
            set
            {
                _PremierMembre = value;
            }
        }

        [Description("Retourne ou définit le nombre de lignes maximum affichées dans la liste"), Category("AvRecherche.Browse"), Browsable(true), DefaultValue(1000)]
        public int Pmax
        {
            get
            {
                return _Pmax;
            }
            set
            {
                _Pmax = value;
            }
        }

        [Description("Retourne ou définit si le mode de recherche à l'aide du clavier est actif"), Category("AvRecherche.Browse"), Browsable(true), DefaultValue(false)]
        public bool ActiveRecherche
        {
            get
            {
                return _ActiveRecherche;
            }
            set
            {
                _ActiveRecherche = value;
            }
        }

        [Description("Définit si le mode autocomplete est actif ou non pour ce contrôle"), Category("AvRecherche"), Browsable(true), DefaultValue(true)]
        public bool AutoComplete
        {
            get
            {
                return _AutoComplete;
            }
            set
            {
                if (_AutoComplete != value)
                {
                    _AutoComplete = value;
                    if (_AutoComplete)
                    {
                        if (_ModeCreation)
                            vSaisieText.BackColor = System.Drawing.Color.LightBlue;
                        else
                            vSaisieText.BackColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        vSaisieText.BackColor = System.Drawing.Color.PaleGreen;
                    }
                }
            }
        }

        [Browsable(false)]
        public bool Executing
        {
            get
            {
                return _Executing;
            }
        }

        [Description("Evénement produit après la sélection par bouton. Attention : ne peut être nulle"), Category("Polaris Event"), Browsable(true)]
        public event Templates.ManagingParent.SelectEventHandler ApresSelectionParBouton;
        [Description("Se produit avant l'ouverture de la fenêtre de sélection"), Category("Polaris Event"), Browsable(true)]
        public event EventHandler EvAvantAppelleFenetreSelection;
        [Description("Se produit a la fin de la recherche"), Category("Polaris Event"), Browsable(true)]
        public event EventHandler EvFinRecherche;
        /// <summary>
        /// Reading Choix inside this handler would start a search and pump messages.
        /// </summary>
        [Description("Se produit lorsque la valeur de saisie a changé. Ne jamais utilise Choix dans cette événement"), Category("Polaris Event"), Browsable(true)]
        public event EventHandler DataChanged;
        [Description("Se produit lorsque la valeur de saisie a changé et qu'elle est validé"), Category("Polaris Event"), Browsable(true)]
        public event EventHandler DataValidated;
        [Description("Se produit lorsque la valeur de saisie est chargée et validée par un tab"), Category("Polaris Event"), Browsable(true)]
        public event EventHandler AvValidated;
        [Description("Se produit lorsque la valeur de saisie n'est pas encore chargée mais validée par un tab"), Category("Polaris Event"), Browsable(true)]
        public event EventHandler AvNonValidated;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long ChoixNo
        {
            get
            {
                // An empty choice gives 0; a reference that is not an integer makes
                // Convert.ToInt64 throw.
                var val = Choix;
                if (val == "") return 0;
                return Convert.ToInt64(val);
            }
            set
            {
                // Assigning 0 clears the reference.
                if (value == 0)
                    Choix = "";
                else
                    Choix = value.ToString();
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long? NextGenChoix
        {
            get
            {
                var val = Choix;
                if (val == "") return null;
                return Convert.ToInt64(val);
            }
            set
            {
                // Null and 0 both clear the reference.
                if ((value == null) || (value == 0))
                    Choix = "";
                else
                    Choix = value.ToString();
            }
        }

        public class Recent : TemplateObjet.SerializableXml<Recent>
        {
            public List<Champ> Recents = new List<Champ>();

            public class Champ
            {
                public List<string> Saisie = new List<string>();
            }
        }

        #region auto-recherche

        #region zonneDeRecherche

        /// <summary>
        /// class de manipulation des arguments de la recherche
        /// </summary>
        protected class RechercheStringArgs : System.EventArgs
        {
            /// <summary>
            /// recup de la recherche
            /// </summary>
            public string Recherche;

            /// <summary>
            /// recup de la table des champs de recherche
            /// </summary>
            public readonly string[] TableDeChamp;

            public RechercheStringArgs(string[] TableDeChamp)
            {
                this.TableDeChamp = TableDeChamp;
            }
        }

        #endregion

        /// <summary>
        /// variable de test du changement d'etat d'entrée ou non dans la recherche
        /// on optimise le temps de recherche !
        /// </summary>
        private string _OldSaisie = "";

        #region recherche sql

        /// <summary>
        /// Tracks Tab for validation events. While the popup is open, Tab, Return or a left click
        /// validates it and sends a Tab, consuming the key. Down with an empty box is left
        /// unhandled. Tab or Return while a search is pending closes the popup and binds at once
        /// from the last results.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (Parametre.Params.DesignMode)
                base.ProcessCmdKey(ref msg, keyData);
            if ((_FormRecherche != null) && (_FormRecherche.IsDisposed))
                _FormRecherche = null;


            if (keyData == Keys.Tab)
                _TabKey = true;
            else
                _TabKey = false;
            if ((_FormRecherche != null) && (!_FormRecherche.IsDisposed))
                switch (keyData)
                {
                    case Keys.Tab:
                    case Keys.Return:
                    case Keys.LButton:
                        _FormRecherche.Validation();
                        System.Windows.Forms.SendKeys.Send("{tab}");
                        return true;
                }
            if ((keyData == Keys.Down) && (vSaisieText.Text.Length == 0))
            {
                return false;
            }
            if ((keyData == Keys.Tab) || (keyData == Keys.Return))
            {
                if (TReche.Enabled)
                {
                    DroppedDown();
                    _ActiveSelect();
                }
            }

            // Command keys reach the base class only when no popup is open.
            return (_FormRecherche == null) && base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #endregion

        /// <summary>
        /// Looks for the first item whose text matches the box, or matches TextRecherche, ignoring
        /// case and outer spaces. A match sets the pending and the confirmed reference (with
        /// validation), the row values and the normalised text; no match clears both references.
        /// One DataChanged fires at the end.
        /// </summary>
        private void _BindSelect(string TextRecherche)
        {
            if (Parametre.Params.DesignMode) return;
            _cptchange++;
            try
            {
                bool change = false;
                foreach (AvRechercheItem li in _myItems)
                {
                    string texte = "";
                    try { texte = vSaisieText.Text.Trim().ToLower(); }
                    catch { }
                    if ((li.Text.Trim().ToLower() == texte) || ((TextRecherche != "") && (li.Text.Trim().ToLower() == TextRecherche.ToLower())))
                    {
                        _OldSaisie = li.Text.Trim().ToLower();
                        _TemporaryChoixRef = li.Ref;
                        _Choixref = li.Ref;
                        _Donnees = li.Donnees;
                        change = true;
                        try
                        {
                            vSaisieText.Text = li.Text.Trim();
                            break;
                        }
                        catch
                        {
                            break;
                        }

                    }
                }

                if (!change)
                {
                    _Choixref = "";
                    _TemporaryChoixRef = "";
                }
            }
            finally
            {
                _cptchange--;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Like _BindSelect, but the reference field is set directly, so no validation event fires;
        /// with testAppel false an existing reference survives a failed match.
        /// </summary>
        private void __BindSelect(bool testAppel = true)
        {
            _cptchange++;
            try
            {
                bool change = false;
                foreach (AvRechercheItem li in _myItems)
                {
                    if (li.Text.Trim().ToLower() == vSaisieText.Text.Trim().ToLower())
                    {
                        __Choixref = li.Ref;
                        _Donnees = li.Donnees;
                        vSaisieText.Text = li.Text;
                        _OldSaisie = vSaisieText.Text.Trim().ToLower();
                        change = true;
                        break;
                    }
                }
                if (!change & testAppel)
                {
                    _Choixref = "";
                    _TemporaryChoixRef = "";
                }
            }
            finally
            {
                _cptchange--;
                OnDataChanged();
            }
        }

        #region analyse de la saisie resitruction des pré-données

        /// <summary>
        /// Overrite du texte en saisie de recheche !
        /// </summary>
        /// <param name="donnee"></param>
        public void InitText(string donnee)
        {
            _cptchange++;
            try
            {
                _OldSaisie = "";
                __Choixref = "";
                Text = donnee;
                Invalidate();
            }
            finally
            {
                _cptchange--;
            }
            _RechercheParSaisie();
        }


        /// <summary>
        /// Réduit les espaces consécutifs de la saisie à un seul espace
        /// </summary>
        /// <param name="Chaine"></param>
        /// <returns></returns>
        private string FiltreEs(string Chaine)
        {
            StringBuilder Sb = new StringBuilder();
            bool Space = false;
            // "a   b" becomes "a b"; a leading run of spaces keeps one space.
            foreach (Char c in Chaine)
                if (c == ' ')
                {
                    if (!Space)
                        Sb.Append(c);
                    Space = true;
                }
                else
                {
                    Sb.Append(c);
                    Space = false;
                }

            return Sb.ToString();
        }
        #endregion

        private void _ActiveSelect()
        {
            // Binds the typed text to the last results immediately, without waiting for a new
            // read.
            _BindSelect("");
        }
    }
}
