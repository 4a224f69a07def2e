/*
 * Shows the sales selection held in a ParameCaisse (dates, stores, tills) as one line of text, and
 * lets the user step to the previous or next sale ticket. Commande turns that selection, the week
 * mode, the user's rights and the front-end filter into SQL that selects sale header numbers.
 * Lecture raises EvActionCommande with that SQL and then refreshes the label through a background
 * store lookup, whose completion handler writes the text. The Précédent and Suivant buttons run a
 * background Traitment that finds the neighbouring ticket, rewrites the shared ParameCaisse to
 * that one date, store and till, and calls Lecture when a ticket was found. ParameCaisse must be
 * assigned before any of this runs.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DalvaFen;
using VegaControl;
using LienSGBDM;
using RepGestionSQL;
using ExtractionWindow;

namespace Ventes.Statistiques
{
    public partial class BlockDePassage : VUserControl
    {
        /// <summary>
        /// Raised by Lecture, which passes the SQL built by Commande in the event arguments;
        /// nothing is raised when no handler is attached.
        /// </summary>
        [Browsable(true)]
        [Description("Ce produit lors d'une demande de lecture")]
        [Category("BlockDePassage")]
        public event System.EventHandler<CommandeEventArgs> EvActionCommande;

        /// <summary>
        /// Holds the condition the front-end filter produced on the latest Commande, CommandeN_1 or
        /// navigation step; it is an empty string before that and whenever the filter yields
        /// nothing.
        /// </summary>
        public string FilteSQL
        {
            get { return _FilteSQL; }
        }
        private string _FilteSQL = "";

        public DalvaFen.ParameCaisse ParameCaisse
        {
            get { return _ParameCaisse; }
            // The setter takes the same lock on this that Commande, CommandeN_1 and both
            // navigation procs hold, so the object is not replaced while one of them is running;
            // the getter takes no lock.
            set { lock (this) { this._ParameCaisse = value; } }
        }
        private bool _ModeSemaine;
        /// <summary>
        /// When true, _Commande and the label widen the dates to whole weeks using the user's first
        /// day of the week, and the navigation buttons shift their search by 7 days. Setting the
        /// value refreshes the label at once.
        /// </summary>
        public bool ModeSemaine
        {
            get { return _ModeSemaine; }
            set
            {
                _ModeSemaine = value;
                _AfficheLabel();
            }
        }
        /// <summary>
        /// Read only by the label code, which then also shows the same period one year earlier; the
        /// year-earlier SQL comes from CommandeN_1, not from this flag.
        /// </summary>
        public bool AnneeN_1;
        /// <summary>
        /// One filter component is shared by _Commande and both navigation procs, and each of these
        /// calls overwrites _FilteSQL with its result.
        /// </summary>
        FrontEndFilterComponent _Filtre = new FrontEndFilterComponent();
        DalvaFen.ParameCaisse _ParameCaisse;

        public BlockDePassage()
        {
            InitializeComponent();
            // Keeps the control's height fixed when it is auto-scaled, so the bar stays one row
            // high and only its width follows the anchored label.
            SetStyle(ControlStyles.FixedHeight, true);
        }
        /// <summary>
        /// Does nothing until ParameCaisse is set. Otherwise it starts a background job whose only
        /// context value is the IN list of the selected stores; the text itself is built in
        /// traitement_TraitmentComplete.
        /// </summary>
        private void _AfficheLabel()
        {

            if (_ParameCaisse == null)
            {
                return;
            }
           
            DesignProgress.Traitment TraitementAffLabel = new DesignProgress.Traitment();
            TraitementAffLabel.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(traitement_TraitmentProc);
            TraitementAffLabel.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(traitement_TraitmentComplete);
            // The store list is turned into the IN list while the ParameCaisse lock is held; the
            // completion handler locks the same object.
            lock (_ParameCaisse)
            {
                TraitementAffLabel.BeginExecute(this.FindForm(), StringSQL.GenerationIN(_ParameCaisse.ListMagasin));
            }
           
        }

        /// <summary>
        /// Acts only when the job ended without an error. It joins three parts with spaces: the
        /// period, the store or stores, and the till range. It also sets them as the tooltip, so
        /// the full text can still be read when AutoEllipsis cuts the label.
        /// </summary>
        private void traitement_TraitmentComplete(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null )
            {
                lock (_ParameCaisse)
                {
                    System.DateTime DateD = ParameCaisse.DateDeb;
                    System.DateTime DateF = ParameCaisse.DateFin;
                    // Uses the same week calls as _Commande, so the label shows the same range the
                    // query uses.
                    if (ModeSemaine)
                    {
                        DateD = TemplateObjet.API.FormatDate.DebutSemaine(DateD, Parametre.CurrentUser.Params.LocalComportement.JourDebutSemaine);
                        DateF = TemplateObjet.API.FormatDate.FinSemaine(DateF, Parametre.CurrentUser.Params.LocalComportement.JourDebutSemaine);
                    }
                    // The first element of the returned array is the list built by
                    // reader_DatasTraitment. Elements 1 to 4 hold the four values kept from the
                    // last row read.
                    System.Collections.Generic.List<string> TableMagasin = (System.Collections.Generic.List<string>)((object[])Source.ContextReturnDatas)[0];
                    string Text = "";
                    if (!AnneeN_1)
                    {
                        // A selection on a single day gets the shorter one-date wording.
                        if (DateD == DateF)
                        {
                            Text = LoadResources.LoadPack.StringFormat("De la date du {0:D}", DateD);
                        }
                        else
                        {
                            Text = LoadResources.LoadPack.StringFormat("De la date du {0:D} au {1:D}", DateD, DateF);
                        }
                    }
                    else
                    {
                        // The year-earlier dates come from MemeJourAnn_1, the same call
                        // CommandeN_1 uses to shift its range.
                        if (DateD == DateF)
                        {
                            Text = LoadResources.LoadPack.StringFormat("De la date du {0:D} et du {1:D} ", DateD, TemplateObjet.API.FormatDate.MemeJourAnn_1(DateD));
                        }
                        else
                        {
                            Text = LoadResources.LoadPack.StringFormat("De la date du {0:D} au {1:D} et du {2:D} au {3:D}", DateD, DateF, TemplateObjet.API.FormatDate.MemeJourAnn_1(DateD), TemplateObjet.API.FormatDate.MemeJourAnn_1(DateF));
                        }
                    }

                    string TMagasin = "";
                    // With more than one row the stores are listed. With one row, or with none,
                    // the single-store text is formatted from the last row's values; when no row
                    // was read these are the defaults 0 and empty strings.
                    if (TableMagasin.Count > 1)
                    {
                        TMagasin = LoadResources.LoadPack.StringFormat("des magasins : {0}", DalvaFen.StringSQL.GenerationIN(TableMagasin));
                    }
                    else
                    {
                        TMagasin = LoadResources.LoadPack.StringFormat("du magasin : {0}", DalvaFen.ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, ((object[])Source.ContextReturnDatas)[1], ((object[])Source.ContextReturnDatas)[2], ((object[])Source.ContextReturnDatas)[3], ((object[])Source.ContextReturnDatas)[4]));
                    }
                    string Caisse = "";
                    if (_ParameCaisse.AllCaisse)
                    {
                        Caisse = LoadResources.LoadPack.Translate("de toutes les caisses");
                    }
                    else
                    {
                        // Equal first and last tills give the single-till wording, as happens
                        // after every navigation step.
                        if (_ParameCaisse.CaisseDeb == _ParameCaisse.CaisseFin)
                        {
                            Caisse = LoadResources.LoadPack.StringFormat("de la caisse {0}", _ParameCaisse.CaisseDeb);
                        }
                        else
                        {
                            Caisse = LoadResources.LoadPack.StringFormat("de la caisse {0} à la caisse {1}", _ParameCaisse.CaisseDeb, _ParameCaisse.CaisseFin);
                        }
                    }

                    vLabel1.Text = string.Format("{0} {1} {2}", Text, TMagasin, Caisse);
                    vTooltip1.SetToolTip(vLabel1, vLabel1.Text);
                }
            }

        }

        /// <summary>
        /// Runs in the background. ContextDatas[0] is the IN list passed by _AfficheLabel. The
        /// magasin query is ordered by code_magasin, and the array returned by the row handler is
        /// copied onto Source so the completion handler can read it.
        /// </summary>
        private void traitement_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            string Commande =string.Format( "SELECT m.code_magasin, m.nom, m.ville, m.t_nomsociete "+
                                            " FROM magasin AS m "+
                                            " WHERE no_magasin IN({0}) "+
                                            " ORDER BY m.code_magasin",(((object[])Source.ContextDatas))[0]);
              
            SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions,Commande);
            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
            Reader.Execute(Source);
            Source.ContextReturnData = Reader.ContextReturnData;
        }

        /// <summary>
        /// Adds the first column of each row to the list. It keeps the values of the last row only,
        /// which under the query's ordering is the store with the highest code. The array it
        /// returns has five slots: the list, then code, name, town and company.
        /// </summary>
        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            int code_magasin = 0;
            string nom = "";
            string ville = "";
            string t_nomsociete = "";
            System.Collections.Generic.List<string> TableMagasin = new System.Collections.Generic.List<string>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                TableMagasin.Add(SqlDataResult.DataReader.GetString(0));
                code_magasin = SqlDataResult.DataReader.GetInt32(0);
                nom=SqlDataResult.DataReader.GetString(1);
                ville=SqlDataResult.DataReader.GetString(2);
                t_nomsociete=SqlDataResult.DataReader.GetString(3);

            }
            Reader.ContextReturnData = new object[] { TableMagasin, code_magasin, nom, ville, t_nomsociete };
        }

        #region Commande

        /// <summary>
        /// Reads the current range under the lock on this and delegates to _Commande. Callers such
        /// as Lecture therefore need ParameCaisse to be set.
        /// </summary>
        public string Commande()
        {
            lock (this)
            {
                System.DateTime datedeb = ParameCaisse.DateDeb;
                System.DateTime datefin = ParameCaisse.DateFin;
                return _Commande(datedeb,datefin);
            }
        }

        /// <summary>
        /// Builds a query on entvte for the selected stores, with both range dates included, plus
        /// the till, rights and front-end filter conditions. Both public callers hold the lock on
        /// this while it reads ParameCaisse.
        /// </summary>
        private string _Commande(System.DateTime datedeb, System.DateTime datefin)
        {
            string FilterCaisse = "";
            if (!ParameCaisse.AllCaisse)
            {
                // Only the last two digits of the till number are compared. For example, a stored
                // caisse of 1203 gives 1203 % 100 = 3 and so falls in a range from 1 to 5.
                FilterCaisse = string.Format(" AND e.caisse % 100 >= {0} AND e.caisse % 100 <= {1}", ParameCaisse.CaisseDeb, ParameCaisse.CaisseFin);
            }
            if (ModeSemaine)
            {
                datedeb = TemplateObjet.API.FormatDate.DebutSemaine(datedeb,Parametre.CurrentUser.Params.LocalComportement.JourDebutSemaine);
                datefin = TemplateObjet.API.FormatDate.FinSemaine(datefin,Parametre.CurrentUser.Params.LocalComportement.JourDebutSemaine);
            }
            string APreparer = string.Format("SELECT e.no_entvte FROM entvte AS e WHERE e.no_magasin IN({0}) AND e.date_vte >= '{1}' AND e.date_vte <= '{2}'{3}",
                StringSQL.GenerationIN(ParameCaisse.ListMagasin),
                StringSQL.FormatSQLDate(datedeb),
                StringSQL.FormatSQLDate(datefin),
                FilterCaisse);
            // Without the Statistiques_Myshop_PageHorsSession right, rows are limited to the
            // user's profile store and the current token's till. With that right but without
            // Statistiques_Document_CagnotteTous, rows are limited to numbers whose low 14 bits
            // equal BaseNUR. For example, 49155 & 16383 = 3.
            if (!SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[] { IOLicence.CSTRights.Statistiques_Myshop_PageHorsSession }))
            {
                APreparer += string.Format(" and e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}", 
                    System.Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil),
                    SGBDM.Replicateur.CurrentToken.CodeCaisse);
            }
            else
                if (!SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[] { IOLicence.CSTRights.Statistiques_Document_CagnotteTous }))
            {
                APreparer += string.Format(" and (e.no_entvte & 16383) = {0}", SGBDM.Replicateur.CurrentService.BaseNUR);
            }

            // The filter is given the finished query. Its resulting condition is stored and, when
            // not empty, appended with AND.
            _Filtre.FilterQuery(APreparer);
            _FilteSQL = _Filtre.SQLFilter;
            if(_FilteSQL != "")
            {
                APreparer += string.Format(" AND {0}", _FilteSQL);
            }
            return APreparer;
        }
        /// <summary>
        /// Builds the same query for the range moved one year back through MemeJourAnn_1. Any week
        /// widening in _Commande is applied after that shift.
        /// </summary>
        public string CommandeN_1()
        {
            lock (this)
            {
                System.DateTime datedeb = TemplateObjet.API.FormatDate.MemeJourAnn_1(ParameCaisse.DateDeb);
                System.DateTime datefin = TemplateObjet.API.FormatDate.MemeJourAnn_1(ParameCaisse.DateFin);
                return _Commande(datedeb, datefin);
            }
        }

        /// <summary>
        /// The shift is 7 days in week mode and 0 otherwise. It reaches the proc as
        /// ContextDatas[0], and the completion handler calls Lecture only when a ticket was found.
        /// </summary>
        private void vPrecedant_Click(object sender, System.EventArgs e)
        {
            int i = 0;
            if (_ModeSemaine)
            {
                i = 7;
            }

            DesignProgress.Traitment Dupplicate = new DesignProgress.Traitment();
            Dupplicate.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(Lecture_TraitmentComplete);
            Dupplicate.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(tPrecedant_TraitmentProc);
            Dupplicate.BeginExecute(this.FindForm(), i);
        }

        /// <summary>
        /// Steps back one ticket in the order of date, store code and till. It throws
        /// TypeBaseNonSupporter unless the connection's base type is Full, and in that case
        /// ParameCaisse is left as it was.
        /// </summary>
        private void tPrecedant_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            int DecalageDate = (int)((object[])Source.ContextDatas)[0];
            Source.ContextReturnData = null;
            lock (this)
            {
                if (SGBDM.ListeConnexions.TypeBase != StringSQL.BaseType.Full)
                {
                    throw new TypeBaseNonSupporter();
                }
                string JointureMagasin = "";
                // The filter is applied to a FROM clause that joins magasin, so its condition can
                // refer to both e and m; the same condition is added to every query below.
                _Filtre.FilterQuery(" FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)");
                _FilteSQL = _Filtre.SQLFilter;
                if(_FilteSQL != "")
                {
                    JointureMagasin = string.Format(" AND {0}", _FilteSQL);
                }
                object[] LastTicket = null;
                // The anchor is the earliest ticket inside the current selection, using the same
                // ordering the search uses.
                string Requete = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE e.no_entvte IN({0}){1} ORDER BY e.date_vte , m.code_magasin , e.caisse LIMIT 1", Commande(), JointureMagasin);
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions, Requete);
                Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LectureDonnee_DatasTraitment);
                Reader.Execute(Source);
                // When the selection holds no ticket, the search falls back to the latest ticket
                // dated before DateDeb minus the shift, across all stores and tills. For example,
                // with DateDeb on day D in week mode, only tickets dated before D − 7 days
                // qualify.
                if (Reader.ContextReturnData == null)
                {
                    Requete = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE e.date_vte < '{0}'{1} ORDER BY e.date_vte DESC, m.code_magasin DESC , e.caisse DESC LIMIT 1", DalvaFen.StringSQL.FormatSQLDate(ParameCaisse.DateDeb.AddDays(-DecalageDate)), JointureMagasin);
                    SQLDirectReader Reader2 = new SQLDirectReader(SGBDM.ListeConnexions, Requete);
                    Reader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LectureDonnee_DatasTraitment);
                    Reader2.Execute(Source);
                    if (Reader2.ContextReturnData == null)
                    {
                        return;
                    }
                    LastTicket = Reader2.ContextReturnDatas;
                }
                else
                {
                    // Finds the row just before the anchor in the order of date, store code and
                    // till. With a shift of 0 this is the preceding ticket; in week mode the
                    // anchor date is first moved back 7 days, so the search starts a week earlier.
                    Requete = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE (e.date_vte < '{0}' OR (e.date_vte = '{0}' AND m.code_magasin < '{1}') OR (e.date_vte = '{0}' AND m.code_magasin = '{1}' AND caisse < '{2}')){3} ORDER BY e.date_vte DESC , m.code_magasin DESC , e.caisse DESC LIMIT 1", DalvaFen.StringSQL.FormatSQLDate(((System.DateTime)Reader.ContextReturnDatas[1]).AddDays(-DecalageDate)), Reader.ContextReturnDatas[4], Reader.ContextReturnDatas[3], JointureMagasin);
                    SQLDirectReader Reader2 = new SQLDirectReader(SGBDM.ListeConnexions, Requete);
                    Reader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LectureDonnee_DatasTraitment);
                    Reader2.Execute(Source);
                    if (Reader2.ContextReturnData == null)
                    {
                        // No earlier ticket exists: ContextReturnData stays null, so the
                        // completion handler does not call Lecture and the selection is unchanged.
                        return;
                    }
                    LastTicket = Reader2.ContextReturnDatas;
                }
                System.DateTime DateTicket;
                // The shared ParameCaisse is narrowed to the found ticket: its date as both
                // bounds, its till reduced by % 100, and its store as the only entry. Whoever
                // handed this object in sees the new selection.
                _ParameCaisse.DateDeb = DateTicket = ((System.DateTime)LastTicket[1]);
                _ParameCaisse.DateFin = DateTicket;
                _ParameCaisse.CaisseDeb = _ParameCaisse.CaisseFin = (int)LastTicket[3] % 100;
                _ParameCaisse.AllCaisse = false;
                _ParameCaisse.ListMagasin.Clear();
                _ParameCaisse.ListMagasin.Add((string)LastTicket[2]);
                // A non-null result is the signal that makes Lecture_TraitmentComplete call
                // Lecture.
                Source.ContextReturnData = LastTicket;
            }
        }

        /// <summary>
        /// Mirrors vPrecedant_Click, using the forward search.
        /// </summary>
        private void vSuivant_Click(object sender, System.EventArgs e)
        {
            int i = 0;
            if (_ModeSemaine)
            {
                i = 7;
            }

            DesignProgress.Traitment Dupplicate = new DesignProgress.Traitment();
            Dupplicate.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(Lecture_TraitmentComplete);
            Dupplicate.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(tsuivant_TraitmentProc);
            Dupplicate.BeginExecute(this.FindForm(), i);
        }

        /// <summary>
        /// Mirrors tPrecedant_TraitmentProc in reverse. The anchor is the latest ticket in the
        /// selection, and the search takes the first ticket after it. Without an anchor it takes
        /// the first ticket dated after DateFin plus the shift.
        /// </summary>
        private void tsuivant_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            int DecalageDate = (int)((object[])Source.ContextDatas)[0];
            Source.ContextReturnData = null;
            lock (this)
            {
                if (SGBDM.ListeConnexions.TypeBase != StringSQL.BaseType.Full)
                {
                    throw new TypeBaseNonSupporter();
                }

                object[] LastTicket = null;
                string JointureMagasin = "";
                _Filtre.FilterQuery(" FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)");
                _FilteSQL = _Filtre.SQLFilter;
                if(_FilteSQL != "")
                {
                    JointureMagasin = string.Format(" AND {0}", _FilteSQL);
                }
                string Requete = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE e.no_entvte IN({0}){1} ORDER BY e.date_vte DESC , m.code_magasin DESC , e.caisse DESC LIMIT 1", Commande(),JointureMagasin);
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions, Requete);
                Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LectureDonnee_DatasTraitment);
                Reader.Execute(Source);
                if (Reader.ContextReturnData == null)
                {
                    Requete = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE e.date_vte > '{0}'{1} ORDER BY e.date_vte , m.code_magasin , e.caisse LIMIT 1", DalvaFen.StringSQL.FormatSQLDate(ParameCaisse.DateFin.AddDays(DecalageDate)),JointureMagasin);
                    SQLDirectReader Reader2 = new SQLDirectReader(SGBDM.ListeConnexions, Requete);
                    Reader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LectureDonnee_DatasTraitment);
                    Reader2.Execute(Source);
                    if (Reader2.ContextReturnData == null)
                    {
                        return;
                    }
                    LastTicket = Reader2.ContextReturnDatas;
                }
                else
                {
                    // Finds the row just after the anchor in ascending order of date, store code
                    // and till; in week mode the anchor date is first moved forward 7 days.
                    Requete = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE (e.date_vte > '{0}' OR (e.date_vte = '{0}' AND m.code_magasin > '{1}') OR (e.date_vte = '{0}' AND m.code_magasin = '{1}' AND caisse > '{2}')){3} ORDER BY e.date_vte , m.code_magasin , e.caisse LIMIT 1", DalvaFen.StringSQL.FormatSQLDate(((System.DateTime)Reader.ContextReturnDatas[1]).AddDays(DecalageDate)), Reader.ContextReturnDatas[4], Reader.ContextReturnDatas[3],JointureMagasin);
                    SQLDirectReader Reader2 = new SQLDirectReader(SGBDM.ListeConnexions, Requete);
                    Reader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LectureDonnee_DatasTraitment);
                    Reader2.Execute(Source);
                    if (Reader2.ContextReturnData == null)
                    {
                        return;
                    }
                    LastTicket = Reader2.ContextReturnDatas;
                }
                System.DateTime DateTicket;
                _ParameCaisse.DateDeb = DateTicket = ((System.DateTime)LastTicket[1]);
                _ParameCaisse.DateFin = DateTicket;
                _ParameCaisse.CaisseDeb = _ParameCaisse.CaisseFin = (int)LastTicket[3] % 100;
                _ParameCaisse.AllCaisse = false;
                _ParameCaisse.ListMagasin.Clear();
                _ParameCaisse.ListMagasin.Add((string)LastTicket[2]);
                // As in the backward step, a non-null result tells the completion handler to call
                // Lecture with the narrowed selection.
                Source.ContextReturnData = LastTicket;
            }
        }

        /// <summary>
        /// Keeps only the first row, as the values of no_entvte, date_vte, no_magasin, caisse and
        /// code_magasin, and returns at once. When there are no rows ContextReturnData stays null,
        /// and the navigation procs test for that to choose the fallback query or to stop.
        /// </summary>
        void LectureDonnee_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Reader.ContextReturnData = new object[] { SqlDataResult.DataReader.GetString(0),SqlDataResult.DataReader.GetDateTime(1), SqlDataResult.DataReader.GetString(2),SqlDataResult.DataReader.GetInt32(3),SqlDataResult.DataReader.GetInt32(4) };
                return;
            }
        }

        /// <summary>
        /// Calls Lecture only when the job raised no error and found a ticket, so a failed or
        /// fruitless step changes neither the event nor the label.
        /// </summary>
        void Lecture_TraitmentComplete(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null )
            {
                if (Source.ContextReturnData != null)
                {
                    Lecture();
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises EvActionCommande with freshly built SQL, so subscribers run the query for the
        /// current selection. The label is refreshed afterwards even when nobody is subscribed.
        /// </summary>
        public void Lecture()
        {
            if (EvActionCommande != null)
            {
                EvActionCommande(this, new CommandeEventArgs(this.Commande()));
            }
          _AfficheLabel();
        }
    }
}
