/*
 * Drives the header form of a barcode transfer entry stored in the enttrabar table: it offers only
 * the transfer types the user's rights allow, edits date, label, collection and the coefficient on
 * purchase price, and keeps a list of linked store movements shown in browseTransfertsLies.
 * LoadData either prepares a creation or reads an existing header and its tralienbar links
 * asynchronously, also writing maj = -1 to the header through the replicator. The type combo,
 * mirrored by four radio buttons, decides which controls are enabled and whether the linked list
 * is kept or cleared. All edits of that list go through _DatasTra._NoMvtMagasinSelected, and
 * UpdateListeTransferts redraws it. SaveData validates with CheckData, copies the controls into
 * _LocalDatas, sends an update when needed, and then opens SaisieTransfert or closes;
 * vButtonCom_Click instead creates the header and hands over to ReceptionDonnee.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using LienSGBDM;
using logger;
using piu_GestionStock;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateRecord;
using DalvaFen.Constantes;
using DesignProgress;
using Mouvements.Utilitaires;
using piu_GestionStock.Metier.Mouvement;
using LoadResources;
using Parametre;
using piu_GestionStock.Metier.BaseSetup;
using AvTextBox;
using IOLicence;
using Browse;

namespace SaisieCodeBarres.Transfert
{
    public class EnteteTra : RecordObjectControl, IEntBar
    {
        /// <summary>
        /// Header values as loaded or last saved. Its _NoMvtMagasinSelected list is the working set
        /// of linked movement numbers: adding, removing, scanning and type changes all edit it, and
        /// UpdateListeTransferts displays it.
        /// </summary>
        internal DatasTra _DatasTra;

        /// <summary>
        /// List received in slot 0 of SetBrowseContext. It is passed on unchanged through
        /// _LocalDatas.ToRefresh when the header is saved or created.
        /// </summary>
        private ListeSaisie _ToRefresh;
        /// <summary>
        /// Inputs of the coefficient calculator, together with the tag filled by GetValues. They
        /// are kept so that reopening the calculator starts from the previous entries.
        /// </summary>
        private decimal[] _Values;
        private int _TagValues;
        /// <summary>
        /// Non-null only when SetBrowseContext received a non-empty array of bons. It then acts as
        /// a locked mode: the type stays pinned to _TypeUniversalMvtDATA, and the XML handlers
        /// neither store nor restore the user's preferred type.
        /// </summary>
        private string[] _ListBon;
        /// <summary>
        /// Type imposed by the caller in locked mode. The type-change handler resets the combo back
        /// to this value.
        /// </summary>
        private MetierMvt.TypeUniversalMvt _TypeUniversalMvtDATA;
        /// <summary>
        /// Flags taken from slots 3 and 4 of the browse context. vButtonCom_Click forwards them to
        /// ReceptionDonnee, and they stay false when the context has fewer than five entries.
        /// </summary>
        private bool _Reliquat;
        private bool _Impression;

        private System.ComponentModel.IContainer components;
        private VegaControl.VLabel vLabelCoef;
        private VegaControl.VLabel vLabelColl;
        private VegaControl.VLabel vLabelLib;
        private VegaControl.VLabel vLabelDate;
        private VegaControl.AvComboBoxEnum vComboBoxTypeTra;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownCoef;
        private AvTextBox.AvRechFile AvRechFileCollection;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        private ObnoTor.AvDate avDate;
        private VegaControl.VGroupBox vGroupBoxEntete;
        private VegaControl.VTabControl vTabCtrlCde;
        private VegaControl.VTabPage tabPage1;
        private VegaControl.Templates.VButtonTemplate buttonRemoveTransfert;
        private VegaControl.Templates.VButtonTemplate buttonAddTransfert;
        private Browse.Browse browseTransfertsLies;
        private Browse.BrowseColumnHeader bColumnCodeEnt;
        private Browse.BrowseColumnHeader bColumnDate;
        private Browse.BrowseColumnHeader bColumnLib;
        private Browse.BrowseColumnHeader bColumnColl;
        private VegaControl.VButton vCal;
        private VegaControl.VRadioButton vTraAvance;
        private VegaControl.VRadioButton vTraControlCI;
        private VegaControl.VRadioButton vTraDirect;
        private VegaControl.VRadioButton vTraControlRE;
        private LectureCodeBarres.ControlCode controlCode1;
        private Browse.BrowseColumnHeader bMag1;
        private Browse.BrowseColumnHeader bMagasinLien;
        private VegaControl.VPanel vPanel1;
        private VegaControl.VButton vButtonCom;

        /// <summary>
        /// True by default. When false, SaveData releases an existing header (maj = 0) instead of
        /// opening line entry, and the load completion applies the creation-style type filter
        /// instead of checking the stored type.
        /// </summary>
        public bool OpenSaisie
        {
            get { return _OpenSaisie; }
            set { _OpenSaisie = value; }
        }

        /// <summary>
        /// Gives the mouvement type that need to be displayed.
        /// </summary>
        public MetierMvt.TypeUniversalMvt TypeUniversalMvt
        {
            // Reads the combo directly, so it returns the current on-screen choice even before it
            // is saved.
            get { return (MetierMvt.TypeUniversalMvt) vComboBoxTypeTra.SelectedItem; }
        }
        /// <summary>
        /// Last type applied by the type-change handler, written at the end of each pass through
        /// it.
        /// </summary>
        MetierMvt.TypeUniversalMvt _TypeUniversalMvt = MetierMvt.TypeUniversalMvt._TransfertSifac;
        /// <summary>
        /// Scratch copy filled from the controls by SaveData and vButtonCom_Click. SaveData
        /// compares it with _DatasTra to decide whether an update is needed. It also receives the
        /// same selection list objects as _DatasTra, not copies of them.
        /// </summary>
        DatasTra _LocalDatas = new DatasTra();
        private bool _OpenSaisie = true;
        /// <summary>
        /// Marker pointing at the linked list after a failed check. It is closed before each
        /// validation, after the list is regenerated, when the add button's enabled state changes
        /// and before the XML save.
        /// </summary>
        VCtrlHotSpot _VCtrlHotSpot;

        /// <summary>
        /// Types the user may create, filled once in the constructor from the current rights. When
        /// it is empty, creation is refused and an existing header cannot be edited.
        /// </summary>
        List<MetierMvt.TypeUniversalMvt> _FilteredOpTra = new List<MetierMvt.TypeUniversalMvt>();
        /// <summary>
        /// Stays true until the load completion has filled the form. While true, selecting a CI
        /// control type keeps the loaded linked movements; afterwards, the same selection clears
        /// them.
        /// </summary>
        private bool _load = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        public EnteteTra()
        {
            //initialize component
            InitializeComponent();

            //fill fields
            this._DatasTra = new DatasTra();
            // The enum combo is given the type as "full name, assembly name" so that it can list
            // the TypeUniversalMvt values itself.
            this.vComboBoxTypeTra.Enumeration = typeof(MetierMvt.TypeUniversalMvt).FullName + ", " + typeof(MetierMvt.TypeUniversalMvt).Assembly.GetName().Name;
            // Controls start from the defaults of a fresh DatasTra. LoadData or the XML restore
            // overwrite them later.
            this.vComboBoxTypeTra.SelectedItem = _DatasTra.Type;
            this.avDate.Date = _DatasTra.Date;
            this.schemaTextBoxLib.Text = this._DatasTra.Libelle;
            AvRechFileCollection.Choix = this._DatasTra.No_Collection;
            this.schemaNumUpDownCoef.Value = this._DatasTra.Coeff;

            // Code values in the linked list go through the PCode transform instead of the
            // designer's Code casing.
            this.bColumnCodeEnt.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PCode);
            this.bColumnCodeEnt.FormatChamp = ColumnCasing.Transform;

            // Each right adds its group of types to _FilteredOpTra. A missing Sifac or CI control
            // right also disables the radio button that would select that type.
            var rights = LienSGBDM.SGBDM.Replicateur.CurrentRights;
            if (rights.ContainsAtLeastOne(CSTRights.ENT_TRA_INT))
            {
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._TransfertInventaireIN);
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._TransfertInventaireINAccess);
            }
            if (rights.ContainsAtLeastOne(CSTRights.ENT_TRA_OPH))
            {
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._TransfertInventaireOU);
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._TransfertInventaireOUAccess);
            }
            if (rights.ContainsAtLeastOne(CSTRights.ENT_TRA_SIF))
            {
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._TransfertSifac);
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._TransfertSifacMulti);
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._TransfertSifacMultiAuto);
            }
            else
            {
                vTraDirect.Enabled = false;
            }
            if (rights.ContainsAtLeastOne(CSTRights.ENT_CTR_SIF))
            {
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._ControlCITransfert);
                _FilteredOpTra.Add(MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait);
            }
            else
            {
                vTraControlCI.Enabled = false;
            }
            // The combo starts disabled. Only checking vTraAvance enables it, through
            // vTraAvance_CheckedChanged.
            vComboBoxTypeTra.Enabled = false;

            // Default column layout for the CI transfer case. AffichageClient swaps the "m" and
            // "ml" formats whenever the type changes.
            bMag1.ForceFormat(FormatHeaderType.Text, "m");
            bMag1.Text = LoadPack.Translate("Magasin émetteur");
            bMagasinLien.ForceFormat(FormatHeaderType.Text, "ml");
            bMagasinLien.Text = LoadPack.Translate("Magasin récepteur");

            // The portable inventory button needs both the licence option and the ENT_INV_COM
            // right. LoadData disables it again for an existing header.
            vButtonCom.Enabled = LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicence.IOLicenceOptions.InventoryPortable) && LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.ENT_INV_COM);
        }

        protected override string GetSQLTableName()
        {
            return "enttrabar";
        }

        /// <summary>
        /// Runs before the form's layout is saved to XML. Outside locked mode it stores the chosen
        /// type, plus the coefficient only for the three types listed in the switch, so
        /// ApresLectureXml and the type-change handler can restore them next time.
        /// </summary>
        private void EnteteTra_AvantSauvegardXml(object sender, EventArgs e)
        {
            if (_ListBon == null)
            {
                Parametre.CurrentUser.ConfortParams.SetParam("Entête de transfert CB", "Type Tra", (int)vComboBoxTypeTra.SelectedItem);
                MetierMvt.TypeUniversalMvt type = (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem;
                switch (type)
                {
                    case MetierMvt.TypeUniversalMvt._TransfertInventaireINAccess:
                    case MetierMvt.TypeUniversalMvt._TransfertInventaireOUAccess:
                    case MetierMvt.TypeUniversalMvt._TransfertSifacMulti:
                        Parametre.CurrentUser.ConfortParams.SetParam("Entête de transfert CB", "Coef", schemaNumUpDownCoef.Value);
                        break;
                }
            }

            // The hotspot is a separate window, so it is closed here rather than left open.
            if (_VCtrlHotSpot != null)
            {
                _VCtrlHotSpot.Close();
                _VCtrlHotSpot = null;
            }
        }

        /// <summary>
        /// Restores the last type saved by EnteteTra_AvantSauvegardXml, falling back to
        /// _TransfertSifac. It then checks the matching radio button: _TransfertSifac checks
        /// direct, the two CI control types check their own buttons, and any other type checks the
        /// advanced button.
        /// </summary>
        private void EnteteTra_ApresLectureXml(object sender, EventArgs e)
        {
            if (_ListBon == null)
            {
                vComboBoxTypeTra.SelectedItem = (MetierMvt.TypeUniversalMvt)Parametre.CurrentUser.ConfortParams.GetParam("Entête de transfert CB", "Type Tra", (int)MetierMvt.TypeUniversalMvt._TransfertSifac);
                switch ((MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem)
                {
                    case MetierMvt.TypeUniversalMvt._TransfertSifac:
                        vTraDirect.Checked = true;
                        break;
                    case MetierMvt.TypeUniversalMvt._ControlCITransfert:
                        vTraControlCI.Checked = true;
                        break;
                    case MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait:
                        vTraControlRE.Checked = true;
                        break;
                    default:
                        vTraAvance.Checked = true;
                        break;
                }
                // Called explicitly because checking vTraDirect or vTraAvance does not reformat
                // the emitter and receiver columns.
                this.AffichageClient();
            }
        }

        protected override string GetTitleOnCreate()
        {
            return "Création d'une saisie de codes barres";
        }

        protected override string GetTitleOnUpdate()
        {
            return "Modification d'une saisie de codes barres";
        }

        /// <summary>
        /// Data is expected as object[]: [0] the list to refresh, [1] an array of bon numbers, [2]
        /// their type, [3] the reliquat flag and [4] the print flag. A non-empty array in [1]
        /// switches the form to locked mode. In that mode the type is fixed, the direct and
        /// advanced buttons, calculator and coefficient are disabled, and the bons become the
        /// initial linked movements.
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            object[] tab = Data as object[];
            if (tab != null && tab[0] != null)
            {
                _ToRefresh = (ListeSaisie) tab[0];

                if (tab.Length > 1 && tab[1] != null)
                {
                    _ListBon = (string[])tab[1];
                    // An empty array is treated like no array: _ListBon goes back to null, so the
                    // form behaves as a normal entry.
                    if (_ListBon.Length != 0)
                    {
                        vTraDirect.Enabled = false;
                        vTraAvance.Enabled = false;
                        vTabCtrlCde.Enabled = true;
                        vCal.Enabled = false;
                        schemaNumUpDownCoef.Enabled = false;
                        this._TypeUniversalMvtDATA = (MetierMvt.TypeUniversalMvt) tab[2];
                        // Only the two CI control types get a checked radio button and the other
                        // one disabled, so the user cannot switch between reception and internal
                        // order.
                        switch (this._TypeUniversalMvtDATA)
                        {
                            case MetierMvt.TypeUniversalMvt._ControlCITransfert:
                                vTraControlCI.Checked = true;
                                vTraControlRE.Enabled = false;
                                break;
                            case MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait:
                                vTraControlRE.Checked = true;
                                vTraControlCI.Enabled = false;
                                break;
                        }
                        this.AffichageClient();
                        vComboBoxTypeTra.SelectedItem = this._TypeUniversalMvtDATA;
                        // Merged without duplicates, so bons already present from a previous call
                        // are not listed twice.
                        foreach (string aBon in _ListBon)
                        {
                            if (!_DatasTra._NoMvtMagasinSelected.Contains(aBon))
                            {
                                _DatasTra._NoMvtMagasinSelected.Add(aBon);
                            }
                        }
                        // ActiveFocus is turned off before every programmatic list refresh.
                        browseTransfertsLies.ActiveFocus = false;
                        this.UpdateListeTransferts();
                    }
                    else
                        _ListBon = null;
                }
                // Both flags are read only when at least five entries are present; with four
                // entries, slot 3 is ignored as well.
                if (tab.Length > 4)
                {
                    _Reliquat = (bool)tab[3];
                    _Impression = (bool) tab[4];
                }
            }
        }

        /// <summary>
        /// Applies the rules of the newly selected type. Multi and Access types enable the
        /// calculator and, with the ENT_CTS_DTF right, an editable coefficient restored from the
        /// user's parameters; otherwise the coefficient is forced to 1. Simple types lock
        /// everything at coefficient 1. In both of these groups the linked list is disabled and
        /// emptied. The CI control types enable the linked list.
        /// </summary>
        private void vCboBxTypeRec_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In locked mode any change is undone by selecting the imposed type again, and nothing
            // else runs.
            if (_ListBon != null)
            {
                vComboBoxTypeTra.SelectedItem = this._TypeUniversalMvtDATA;
                return;
            }
            switch ((MetierMvt.TypeUniversalMvt) vComboBoxTypeTra.SelectedItem)
            {
                case MetierMvt.TypeUniversalMvt._TransfertInventaireINAccess:
                case MetierMvt.TypeUniversalMvt._TransfertInventaireOUAccess:
                case MetierMvt.TypeUniversalMvt._TransfertSifacMultiAccess:
                case MetierMvt.TypeUniversalMvt._TransfertSifacMulti:
                    vTabCtrlCde.Enabled = false;
                    vCal.Enabled = true;
                    if (SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.ENT_CTS_DTF))
                    {
                        schemaNumUpDownCoef.Enabled = true;
                        schemaNumUpDownCoef.Value = (decimal)Parametre.CurrentUser.ConfortParams.GetParam("Entête de transfert CB", "Coef", 1M);
                    }
                    else
                    {
                        schemaNumUpDownCoef.Enabled = false;
                        schemaNumUpDownCoef.Value = 1;
                    }
                    // Clearing only when the list has entries avoids an unneeded list
                    // regeneration.
                    if (_DatasTra._NoMvtMagasinSelected.Count != 0)
                    {
                        _DatasTra._NoMvtMagasinSelected.Clear();
                        browseTransfertsLies.ActiveFocus = false;
                        this.UpdateListeTransferts();
                    }
                    break;
                case MetierMvt.TypeUniversalMvt._TransfertInventaireIN:
                case MetierMvt.TypeUniversalMvt._TransfertInventaireOU:
                case MetierMvt.TypeUniversalMvt._TransfertSifac:
                case MetierMvt.TypeUniversalMvt._TransfertSifacMultiAuto:
                    vTabCtrlCde.Enabled = false;
                    vCal.Enabled = false;
                    schemaNumUpDownCoef.Enabled = false;
                    schemaNumUpDownCoef.Value = 1;
                    if (_DatasTra._NoMvtMagasinSelected.Count != 0)
                    {
                        _DatasTra._NoMvtMagasinSelected.Clear();
                        browseTransfertsLies.ActiveFocus = false;
                        this.UpdateListeTransferts();
                    }
                    break;
                case MetierMvt.TypeUniversalMvt._ControlCITransfert:
                case MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait:
                    AffichageClient();
                    if (_ListBon == null)
                    {
                        vTabCtrlCde.Enabled = true;
                        vCal.Enabled = false;
                        schemaNumUpDownCoef.Enabled = false;
                        // During loading, the header's stored links must survive the type being
                        // set, so they are only displayed. After loading, a switch to a CI type
                        // starts from an empty list.
                        if (_load)
                        {
                            if (_DatasTra._NoMvtMagasinSelected.Count != 0)
                            {
                                browseTransfertsLies.ActiveFocus = false;
                                this.UpdateListeTransferts();
                            }
                        }
                        else if (_DatasTra._NoMvtMagasinSelected.Count != 0)
                        {
                            _DatasTra._NoMvtMagasinSelected.Clear();
                            browseTransfertsLies.ActiveFocus = false;
                            this.UpdateListeTransferts();
                        }
                    }
                    break;
            }
            // Stored after the switch, so it reflects the type as it stands once the handler has
            // run.
            _TypeUniversalMvt = (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem;
        }

        /// <summary>
        /// An empty Ref means creation. The combo is filtered to the allowed types, and the first
        /// one in Enum.GetValues order is preselected. Otherwise the header and its links are read
        /// in a Traitment started on the owning form, and the controls are filled in its completion
        /// handler.
        /// </summary>
        public override void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "")
        {
            if (Ref.ToString() == "")
            {
                // Without any right there is nothing to create, so the window is closed before
                // base.LoadData runs.
                if (_FilteredOpTra.Count == 0)
                {
                    MessageBox.Show(GetWindow(), LoadPack.Translate("Vous n'avez le droit de créer aucun type de transfert !"), LoadPack.Translate("Droits insuffisants"));
                    GetWindow().Close();
                    return;
                }
                vComboBoxTypeTra.Filter(_FilteredOpTra.ToArray());
                // Enum.GetValues returns values sorted by their underlying number, so the
                // preselected type is the allowed one with the smallest value.
                foreach (MetierMvt.TypeUniversalMvt type in Enum.GetValues(typeof(MetierMvt.TypeUniversalMvt)))
                {
                    if (_FilteredOpTra.Contains(type))
                    {
                        vComboBoxTypeTra.SelectedItem = type;
                        break;
                    }
                }

                base.LoadData(Ref);
            }
            else
            {
                base.LoadData(Ref);
                if (Ref.ToString() != "")
                {
                    Traitment PrgTraitment = new Traitment();
                    PrgTraitment.ContextData = Ref.ToString();
                    List<string> listenttra = new List<string>();
                    //OPERATIONS D EXECUTER AVANT LE TRAITEMENT ASYNCHRONE
                    //------------------------------------------------------------------------------
                    PrgTraitment.TraitmentProc += (Source, Stats) =>
                    {
                        //OPERATIONS EFFECTUEES PAR LE TRAITEMENT ASYNCHRONE
                        //------------------------------------------------------------------------------
                        var Ent_NoInterne = Convert.ToString(PrgTraitment.ContextData);
                        StringBuilder query = new StringBuilder();
                        query.Append(
                            "SELECT no_enttrabar, no_collection, date, libelle, soustype, coef_pa, maj FROM enttrabar ");
                        // Single quotes are doubled so that the reference stays inside the quoted
                        // SQL literal. For example, "12'3" becomes '12''3'.
                        query.AppendFormat("WHERE no_enttrabar = '{0}'", Ent_NoInterne.Replace("'", "''"));

                        SQLDirectReader query1 = new SQLDirectReader(SGBDM.ListeConnexions, query.ToString());
                        query1.DatasTraitment += (Reader, SqlDataResult) =>
                        {
                            // The row's columns are read in the order of the SELECT. Only
                            // no_collection is checked for NULL; the other columns are read as
                            // they come.
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                _DatasTra.Reference = (SqlDataResult.DataReader.GetString(0));
                                if (!SqlDataResult.DataReader.IsDBNull(1))
                                    _DatasTra.No_Collection = (SqlDataResult.DataReader.GetString(1));
                                _DatasTra.Date = (SqlDataResult.DataReader.GetDateTime(2));
                                _DatasTra.Libelle = (SqlDataResult.DataReader.GetString(3));
                                _DatasTra.Type = (MetierMvt.TypeUniversalMvt)SqlDataResult.DataReader.GetInt32(4);
                                _DatasTra.Coeff = SqlDataResult.DataReader.GetDecimal(5);
                                _DatasTra.MAJ = (DalvaFen.OpMaj)SqlDataResult.DataReader.GetInt32(6);
                            }
                        };
                        query1.Execute(Source);

                        // Writes maj = -1 to this header through the replicator once it has been
                        // opened. ApresUpdateCB raises an exception if the replicator answers with
                        // an error.
                        var instruction = new InstUpdateNoInterne("enttrabar", new Field("maj", -1), Ent_NoInterne);

                        SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Utilisation de l'entête"), ApresUpdateCB, JobTypes._RessourceProcess, instruction);

                        StringBuilder query2 = new StringBuilder();
                        query2.Append(@"SELECT no_mvtmagasin ");
                        query2.Append("FROM tralienbar ");
                        query2.AppendFormat(@"WHERE no_enttrabar = '{0}' ", Ent_NoInterne.Replace("'", "''"));

                        SQLDirectReader query3
                            = new SQLDirectReader(SGBDM.ListeConnexions, query2.ToString());

                        // Collects every movement number linked to the header. The list is handed
                        // to _DatasTra only in the completion handler.
                        query3.DatasTraitment += (Reader, SqlDataResult) => 
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                listenttra.Add(SqlDataResult.DataReader.GetString(0));
                            }
                        };
                        query3.Execute(Source);
                    };
                    // Runs once the asynchronous reads are done. If Error is set, nothing is
                    // filled and _load stays true.
                    PrgTraitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                    {
                        //OPERATIONS A EXECUTER APRES LE TRAITEMENT ASYNCHRONE
                        //------------------------------------------------------------------------------
                        if (Error == null)
                        {
                            // When line entry will not be opened, the form is set up like a
                            // creation: rights are checked and the first allowed type is
                            // preselected. It is then overwritten by the stored type below.
                            if (!OpenSaisie)
                            {
                                if (_FilteredOpTra.Count == 0)
                                {
                                    MessageBox.Show(GetWindow(), LoadPack.Translate("Vous n'avez le droit de créer aucun type de transfert !"), LoadPack.Translate("Droits insuffisants"));
                                    GetWindow().Close();
                                    return;
                                }
                                vComboBoxTypeTra.Filter(_FilteredOpTra.ToArray());
                                foreach (MetierMvt.TypeUniversalMvt type in Enum.GetValues(typeof(MetierMvt.TypeUniversalMvt)))
                                {
                                    if (_FilteredOpTra.Contains(type))
                                    {
                                        vComboBoxTypeTra.SelectedItem = type;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // An existing header whose type is outside the allowed list cannot
                                // be edited, so the window closes.
                                if (!_FilteredOpTra.Contains(_DatasTra.Type))
                                {
                                    MessageBox.Show(GetWindow(), LoadPack.Translate("Vous n'avez pas le droit de modifier ce type de transfert !"), LoadPack.Translate("Droits insuffisants"));
                                    GetWindow().Close();
                                    return;
                                }
                                if (_FilteredOpTra.Count > 0)
                                {
                                    vComboBoxTypeTra.Filter(_FilteredOpTra.ToArray());
                                }
                            }

                            // A NULL collection read from the database leaves No_Collection null.
                            // It is replaced by "" and the search field is reset.
                            if (_DatasTra.No_Collection == null)
                            {
                                _DatasTra.No_Collection = "";
                                AvRechFileCollection.ResetObject();
                            }
                            else
                            {
                                AvRechFileCollection.Choix = _DatasTra.No_Collection;
                            }
                            avDate.Date = _DatasTra.Date;
                            schemaTextBoxLib.Text = _DatasTra.Libelle;
                            // Setting the type fires the type-change handler while _load is still
                            // true. The linked list is assigned only afterwards, so a handler that
                            // clears the selection cannot wipe the links just read.
                            vComboBoxTypeTra.SelectedItem = _DatasTra.Type;
                            schemaNumUpDownCoef.Value = _DatasTra.Coeff;
                            schemaNumUpDownCoef.Enabled = false;
                            vCal.Enabled = false;
                            _DatasTra._NoMvtMagasinSelected = listenttra;
                            // A separate clone keeps the links as loaded, so later edits to the
                            // working list do not alter this reference copy.
                            _DatasTra._OldMvtMagasinSelected = (List<string>)AutoObject.StaticClone(listenttra);
                            if (_DatasTra._NoMvtMagasinSelected.Count > 0)
                            {
                                browseTransfertsLies.ActiveFocus = false;
                                this.UpdateListeTransferts();
                            }
                            switch ((MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem)
                            {
                                case MetierMvt.TypeUniversalMvt._TransfertSifac:
                                    vTraDirect.Checked = true;
                                    break;
                                case MetierMvt.TypeUniversalMvt._ControlCITransfert:
                                    vTraControlCI.Checked = true;
                                    // "%d" sends Alt+D, the same key as the "&Date" label's
                                    // mnemonic.
                                    SendKeys.Send("%d");
                                    break;
                                case MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait:
                                    SendKeys.Send("%d");
                                    vTraControlRE.Checked = true;
                                    break;
                                default:
                                    vTraAvance.Checked = true;
                                    break;
                            }
                            // From here on, switching to a CI type clears the linked list instead
                            // of keeping it.
                            _load = false;
                        }
                    };
                    PrgTraitment.BeginExecute(FindForm());
                    // The portable inventory path applies only to headers that do not exist yet.
                    vButtonCom.Enabled = false;
                }
            }            
        }

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so all faulty fields get
        /// their marker in one pass. Changing the type of a header whose MAJ is at least 1 needs
        /// confirmation (No is the default). Dates before year 1800, coefficients of zero or less,
        /// and a collection that cannot be found are rejected.
        /// </summary>
        protected override bool CheckData()
        {
            if (this._VCtrlHotSpot != null)
            {
                this._VCtrlHotSpot.Close();
                this._VCtrlHotSpot = null;
            }

            bool toRet = true;
            if ((int)_DatasTra.MAJ >= 1 && _DatasTra.Type != (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem)
            {
                toRet = (MessageBox.Show(FindForm(), LoadPack.Translate("Vous avez changé le type d'un bon qui a précédemment été mis à jour. Souhaitez-vous conserver ce choix et continuer ?"), LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes);
            }
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 150994945);
                toRet = false;
            }
            if (schemaNumUpDownCoef.Value <= 0)
            {
                new VCtrlHotSpot(schemaNumUpDownCoef, 150994946);
                toRet = false;
            }
            if (!AvRechFileCollection.CheckMustExist(true))
            {
                toRet = false;
            }
            // Enabled reads false while the tab control is disabled, so the linked-list rules
            // apply only to types that use linked movements.
            if (buttonAddTransfert.Enabled)
            {
                if (_DatasTra._NoMvtMagasinSelected.Count == 0)
                {
                    this._VCtrlHotSpot = new VCtrlHotSpot(browseTransfertsLies, 150994945);
                    toRet = false;
                }
                else
                {
                    // Each row's emitter and receiver are compared with those of the first row.
                    // For example, rows (A,B), (A,B), (A,C) stop at the third row because its
                    // receiver C differs from B, so mixed store pairs are rejected.
                    string firstmag = null, firstmaglien = null;
                    bool different = false;
                    foreach (Listes.BListViewItem item in browseTransfertsLies.Items)
                    {
                        if (firstmag != null && firstmag != ((object[])item.data[this.bMag1.Index].Donnees)[0].ToString())
                        {
                            different = true;
                            break;
                        }
                        if (firstmaglien != null && firstmaglien != ((object[])item.data[this.bMagasinLien.Index].Donnees)[0].ToString())
                        {
                            different = true;
                            break;
                        }
                        firstmaglien = ((object[])item.data[this.bMagasinLien.Index].Donnees)[0].ToString();
                        firstmag = ((object[])item.data[this.bMag1.Index].Donnees)[0].ToString();
                    }
                    if (different)
                    {
                        this._VCtrlHotSpot = new VCtrlHotSpot(browseTransfertsLies, 150995064);
                        toRet = false;
                    }
                }
            }

            return toRet;
        }

        /// <summary>
        /// Copies the controls into _LocalDatas and then takes one of two paths. The
        /// existing-header path updates through the replicator and continues in ApresUpdateCBFin.
        /// The other path opens SaisieTransfert directly, or only marks the record validated and
        /// closes when line entry is not wanted.
        /// </summary>
        public override void SaveData()
        {
            if (!this.CheckData())
            {
                return;
            }
            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;
            _LocalDatas.Coeff = schemaNumUpDownCoef.Value;
            _LocalDatas.ToRefresh = _ToRefresh;

            // The selection lists are assigned by reference, so _LocalDatas and _DatasTra share
            // the same working list.
            _LocalDatas._OldMvtMagasinSelected = this._DatasTra._OldMvtMagasinSelected;
            _LocalDatas._NoMvtMagasinSelected = this._DatasTra._NoMvtMagasinSelected;

            // An existing header whose data changed, or that is released without line entry, is
            // first updated through the replicator. Line entry then opens in ApresUpdateCBFin. A
            // new header, or an unchanged one with line entry, goes straight to line entry.
            if (_Reference.ToString() != "" && (!_DatasTra.IsSame(_LocalDatas) || !this._OpenSaisie))
            {
                this._DatasTra = this._LocalDatas;
                Instruction inst = this._DatasTra.GetInstructionUpdate(true);

                // maj is set back to 0 when the header is only released, replacing the -1 written
                // when the header was loaded.
                if (!this._OpenSaisie)
                    (inst as InstructionIU).Fields.Add(new Field("maj", 0));

                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"), ApresUpdateCBFin, JobTypes._RessourceProcess, inst);
            }
            else
            {
                if (_OpenSaisie)
                {
                    // The owner is taken before the window is hidden, so the entry form is owned
                    // by the same parent as the header window.
                    Form owner = this.GetWindow().Owner;
                    _ValidatedRecord = false;
                    // A new header hides its window during line entry, while an existing unchanged
                    // one stays visible. _ValidatedRecord stays false until the entry form reports
                    // back.
                    GetWindow().Visible = _Reference.ToString() != "";
                    SaisieTransfert saisi = new SaisieTransfert(_LocalDatas);
                    saisi.ApresParentReactive += new EventHandler(SaisieTra_ApresParentReactive);
                    ((SaisieTransfert) saisi).SetEntete(this);
                    saisi.ShowOwned(owner);
                }
                else
                {
                    _ValidatedRecord = true;
                    if (this.GetWindow() != null)
                        this.GetWindow().Close();
                }
            }
        }

        /// <summary>
        /// Called when SaisieTransfert, opened directly from SaveData, hands control back. A
        /// non-empty reference marks the record validated and adopts it; the header window closes
        /// in every case.
        /// </summary>
        private void SaisieTra_ApresParentReactive(object sender, EventArgs e)
        {
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }
            if (this.GetWindow() != null)
                this.GetWindow().Close();
        }

        /// <summary>
        /// Callback for the maj = -1 update sent at load. Any answer other than success raises an
        /// exception with the replicator's error text.
        /// </summary>
        private void ApresUpdateCB(RepMessage Message)
        {
            if (Message.AnswerCode != AnswerCode._OperationOk)
            {
                throw new FENBEZO_Exception(16777246, new object[] { Message.StrErr });
            }
        }

        /// <summary>
        /// Continues SaveData's update path once the replicator has accepted the header. On failure
        /// it raises an exception before anything is shown. On success it adopts the reference,
        /// hides the header window, and opens line entry or closes, depending on OpenSaisie.
        /// </summary>
        private void ApresUpdateCBFin(RepMessage Message)
        {
            if (Message.AnswerCode != AnswerCode._OperationOk)
            {
                throw new FENBEZO_Exception(16777246, new object[] { Message.StrErr });
            }

            Form owner = this.GetWindow().Owner;
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }
            GetWindow().Visible = false;
            VForm saisi = new SaisieTransfert(_LocalDatas);
            ((SaisieTransfert)saisi).SetEntete(this);
            saisi.ApresParentReactive += new EventHandler(SaisieTra_ApresParentReactive2);
            if (_OpenSaisie)
            {
                saisi.ShowOwned(owner);
            }
            else
            {
                if (this.GetWindow() != null)
                    this.GetWindow().Close();
            }
        }

        /// <summary>
        /// Lets a caller holding this header mark the record validated with the given reference.
        /// </summary>
        public void Valide(string reference)
        {
            _ValidatedRecord = true;
            _Reference = reference;
        }

        /// <summary>
        /// The reference was already adopted in ApresUpdateCBFin, so only the window needs closing
        /// here.
        /// </summary>
        private void SaisieTra_ApresParentReactive2(object sender, EventArgs e)
        {
            if (this.GetWindow() != null)
                this.GetWindow().Close();
        }

        /// <summary>
        /// Opens the coefficient calculator with the previous inputs. On OK, the coefficient field
        /// and the stored inputs and tag are replaced; any other result leaves them unchanged.
        /// </summary>
        private void vCal_Click(object sender, EventArgs e)
        {
            var CalCulCoef = new CalCulCoef();
            CalCulCoef.ApresParentReactive += (sender2, e2) =>
            {
                if (CalCulCoef.DialogResult == DialogResult.OK)
                {
                    schemaNumUpDownCoef.Value = CalCulCoef.Coef;
                    this._Values = CalCulCoef.GetValues(ref _TagValues);
                }
            };
            CalCulCoef.SetValues(_Values);
            CalCulCoef.ShowOwned(FindForm());
        }

        /// <summary>
        /// Opens the selection dialog filtered on the current type. On OK, only movement numbers
        /// not already present are appended, and the list is regenerated.
        /// </summary>
        private void buttonAddTransfert_Click(object sender, EventArgs e)
        {
            SelectionTransfert selectTransfert = new SelectionTransfert((MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem);
            selectTransfert.ApresParentReactive += (sender2, e2) =>
            {
                if (selectTransfert.DialogResult == DialogResult.OK)
                {
                    foreach (string No_MvtMagasins in selectTransfert.No_MvtMagasins)
                    {
                        if (!_DatasTra._NoMvtMagasinSelected.Contains(No_MvtMagasins))
                        {
                            _DatasTra._NoMvtMagasinSelected.Add(No_MvtMagasins);
                        }
                    }
                    this.UpdateListeTransferts();
                }
            };
            selectTransfert.ShowOwned(this.FindForm());
        }

        /// <summary>
        /// Turns the working selection into the browse filter and regenerates the list. An empty
        /// selection falls back to the "-1" filter the list starts with in InitializeComponent
        /// instead of an empty IN clause. For {"12","15"}, the IN list is built by
        /// StringSQL.GenerationIN.
        /// </summary>
        private void UpdateListeTransferts()
        {
            if (_DatasTra._NoMvtMagasinSelected.Count == 0)
            {
                browseTransfertsLies.SqlAddWhere = "mm.no_mvtmagasin = -1";
            }
            else
            {
                browseTransfertsLies.SqlAddWhere = string.Format("mm.no_mvtmagasin IN ({0})"
                    , StringSQL.GenerationIN(_DatasTra._NoMvtMagasinSelected));
            }
            browseTransfertsLies.GeneListe();
        }

        /// <summary>
        /// Removes the movement under the list's current selection, if it is in the working set,
        /// and regenerates the list; an unknown key changes nothing.
        /// </summary>
        private void buttonRemoveTransfert_Click(object sender, EventArgs e)
        {
            string No_MvtMagasin = (string)browseTransfertsLies.GetChampDeReference(browseTransfertsLies.Selected);

            if(_DatasTra._NoMvtMagasinSelected.Contains(No_MvtMagasin))
            {
                _DatasTra._NoMvtMagasinSelected.Remove(No_MvtMagasin);
                this.UpdateListeTransferts();
            }
        }

        /// <summary>
        /// Builds one delete instruction per reference, paired by index with the quarantine entry
        /// at the same position. Add-ons that implement IRecordInstructionsPlugin may append
        /// instructions. The batch is sent in one call and any failure is raised as RepException.
        /// </summary>
        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions Inst = new Instructions();
            RepMessage Message;
            for (int i = 0; i < reference.Length; i++)
            {
                Inst.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            }

            foreach (object item in GetWindow().LoadedAddons)
            {
                var inter = item as IRecordInstructionsPlugin;
                if (inter != null)
                {
                    inter.OnInstructionsDelete(this, DeleteTraitment, reference, Inst);
                }
            }

            Message = SGBDM.SendToReplicateur(DeleteTraitment, Inst, No_Magasins);
            if (Message.AnswerCode != AnswerCode._OperationOk)
            {
                throw new RepException(Message);
            }
        }

        /// <summary>
        /// Builds the delete instruction for one header through GestionBase.Delete.EntTraBar.
        /// </summary>
        public Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            return GestionBase.Delete.EntTraBar(reference, Quarantaine);
        }

        /// <summary>
        /// Checking the direct button selects _TransfertSifac, which in turn runs the type-change
        /// handler.
        /// </summary>
        private void vTraDirect_CheckedChanged(object sender, EventArgs e)
        {
            if (vTraDirect.Checked)
            {
                this.vComboBoxTypeTra.SelectedItem = MetierMvt.TypeUniversalMvt._TransfertSifac;
            }
        }

        /// <summary>
        /// The columns are reformatted on every change, including when another button unchecks this
        /// one, so the emitter and receiver formats always follow the current type.
        /// </summary>
        private void vTraControlCI_CheckedChanged(object sender, EventArgs e)
        {
            if (vTraControlCI.Checked)
            {
                this.vComboBoxTypeTra.SelectedItem = MetierMvt.TypeUniversalMvt._ControlCITransfert;
            }
            this.AffichageClient();
        }

        /// <summary>
        /// Only _ControlCITransfert puts format "m" on the emitter column and "ml" on the receiver
        /// column; every other type swaps them. The header texts stay the same in both cases.
        /// </summary>
        private void AffichageClient()
        {
            if ((MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem == MetierMvt.TypeUniversalMvt._ControlCITransfert)
            {
                this.bMag1.ForceFormat(FormatHeaderType.Text, "m");
                this.bMag1.Text = LoadPack.Translate("Magasin émetteur");
                this.bMagasinLien.ForceFormat(FormatHeaderType.Text, "ml");
                this.bMagasinLien.Text = LoadPack.Translate("Magasin récepteur");
            }
            else
            {
                this.bMag1.ForceFormat(FormatHeaderType.Text, "ml");
                this.bMag1.Text = LoadPack.Translate("Magasin émetteur");
                this.bMagasinLien.ForceFormat(FormatHeaderType.Text, "m");
                this.bMagasinLien.Text = LoadPack.Translate("Magasin récepteur");
            }
        }

        /// <summary>
        /// Bound to Click rather than CheckedChanged in InitializeComponent, so setting Checked in
        /// code does not run it. That is why the barcode handler calls it explicitly.
        /// </summary>
        private void vTraControlRE_CheckedChanged(object sender, EventArgs e)
        {
            if (vTraControlRE.Checked)
            {
                this.vComboBoxTypeTra.SelectedItem = MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait;
            }
            this.AffichageClient();
        }

        /// <summary>
        /// The combo can be edited only while the advanced button is checked.
        /// </summary>
        private void vTraAvance_CheckedChanged(object sender, EventArgs e)
        {
            vComboBoxTypeTra.Enabled = vTraAvance.Checked;
        }

        /// <summary>
        /// Handles a scanned movement. It is used only if Maj is above 0 and some quantity remains:
        /// QtCde - QtCdeMvt - Qt_A &gt; 0. For example, 10 - 4 - 6 = 0 is ignored, while 10 - 4 - 3
        /// = 3 goes on. OU movements map to CI control and RE movements to CI withdrawal. A scan is
        /// refused when the other kind is already in the list.
        /// </summary>
        private void controlCode1_EvRechercheTerminee(object sender, EventArgsSelect e)
        {
            QueVeuxTu.Retourmvt retmvt = (QueVeuxTu.Retourmvt) e.Parametre;
            if (retmvt.Maj > 0)
            {
                if ((retmvt.QtCde - retmvt.QtCdeMvt - retmvt.Qt_A) > 0)
                {
                    bool pasLeMemeMagasin = false;

                    MetierMvt.TypeUniversalMvt typeEnt = 0;
                    switch ((MetierMvt.TypeRealMvt)retmvt.TypeEnt)
                    {
                        case MetierMvt.TypeRealMvt.OU:
                            typeEnt = MetierMvt.TypeUniversalMvt._ControlCITransfert;
                            if (_DatasTra._NoMvtMagasinSelected.Count > 0 && vTraControlRE.Checked)
                            {
                                MessageBox.Show(this.FindForm(), LoadPack.Translate("Ce bon n'est pas un transfert à mettre à jour"), LoadPack.Translate("Bon incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            // Compared as strings because the token's store number is text while
                            // the movement's store number is converted with ToString.
                            pasLeMemeMagasin = SGBDM.Replicateur.CurrentToken.NoMagasin != retmvt.NoMagasin.ToString();
                            vTraControlCI.Checked = true;
                            break;
                        case MetierMvt.TypeRealMvt.RE:
                            typeEnt = MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait;
                            if (_DatasTra._NoMvtMagasinSelected.Count > 0 && vTraControlCI.Checked)
                            {
                                MessageBox.Show(this.FindForm(), LoadPack.Translate("Ce bon n'est pas une commande interne"), LoadPack.Translate("Bon incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            pasLeMemeMagasin = SGBDM.Replicateur.CurrentToken.NoMagasin != retmvt.NoMagasin.ToString();
                            vTraControlRE.Checked = true;
                            this.vTraControlRE_CheckedChanged(vTraControlRE, EventArgs.Empty);
                            break;
                    }

                    // typeEnt keeps its initial 0 for any movement type other than OU or RE, and
                    // the scan ends here.
                    if (typeEnt == 0)
                        return;

                    // A store mismatch blocks the scan only for users whose profile token is
                    // _NoKind; other profiles may add movements from another store.
                    if (SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind._NoKind && pasLeMemeMagasin)
                    {
                        MessageBox.Show(this.FindForm(), LoadPack.Translate("Le mouvement de transfert ne correspond pas à votre magasin. Vous ne pouvez plus utiliser cette méthode sur les postes caisses"), LoadPack.Translate("Erreur de livraison"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Duplicate scans do not add the movement again, but the list is still
                    // regenerated.
                    if (!_DatasTra._NoMvtMagasinSelected.Contains(retmvt.No_MvtMagasin.ToString()))
                    {
                        _DatasTra._NoMvtMagasinSelected.Add(retmvt.No_MvtMagasin.ToString());
                    }
                    this.UpdateListeTransferts();
                }
            }
        }

        /// <summary>
        /// A regenerated list makes any marker from an earlier failed check obsolete, so it is
        /// closed.
        /// </summary>
        private void browseTransfertsLies_ApresGenerationList(object sender, EventArgs e)
        {
            if (_VCtrlHotSpot != null)
            {
                _VCtrlHotSpot.Close();
                _VCtrlHotSpot = null;
            }
        }

        /// <summary>
        /// The add button's state follows the type mode, so a marker pointing at the list is closed
        /// when that mode changes.
        /// </summary>
        private void buttonAddTransfert_EnabledChanged(object sender, EventArgs e)
        {
            if (_VCtrlHotSpot != null)
            {
                _VCtrlHotSpot.Close();
                _VCtrlHotSpot = null;
            }
        }

        /// <summary>
        /// Asks MetierCollection.AutoCollection for a default collection when the list loads. The
        /// second delegate applies the value only when it is non-zero, leaving the field unchanged
        /// otherwise.
        /// </summary>
        private void browseTransfertsLies_Load(object sender, EventArgs e)
        {
            long collection = 0;
            SGBDM.Action(FindForm(), (c) =>
            {
                collection = MetierCollection.AutoCollection(c);
            }, (t) =>
            {
                if (collection != 0)
                    AvRechFileCollection.ChoixNo = collection;
            });
        }

        /// <summary>
        /// Validates, creates the header through the replicator and keeps the internal number
        /// returned for enttrabar. It then opens ReceptionDonnee with that number, the linked
        /// movements, the flags from SetBrowseContext and a print flag that is false only for CI
        /// withdrawal.
        /// </summary>
        private void vButtonCom_Click(object sender, EventArgs e)
        {
            if (!CheckData())
                return;
            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;
            _LocalDatas.Coeff = schemaNumUpDownCoef.Value;
            _LocalDatas.ToRefresh = _ToRefresh;
            _LocalDatas._OldMvtMagasinSelected = _DatasTra._OldMvtMagasinSelected;
            _LocalDatas._NoMvtMagasinSelected = _DatasTra._NoMvtMagasinSelected;
            bool notprint = (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem == MetierMvt.TypeUniversalMvt._ControlCITransfertRetrait;
            notprint = !notprint;

            SGBDM.Action(FindForm(), (c) => {
                _LocalDatas.Reference = c.SendToReplicateur(_LocalDatas.GetInstructionAdd(), RepPriorities._Normal, JobTypes._RessourceProcess).ReturnNo_Interne("enttrabar");

            }, (t) => {

                List<Int64> l = new List<long>();
                // Convert.ToInt64 throws on a movement number that is not numeric text.
                foreach (var s in _LocalDatas._NoMvtMagasinSelected)
                {
                    l.Add(Convert.ToInt64(s));
                }

                var ReceptionDonnee = new Communication.ReceptionDonnee();
                ReceptionDonnee.SetPilotage(Convert.ToInt64(_LocalDatas.Reference), _Reliquat, _Impression, notprint, false, l, ListeSaisie.ListeSaisieType.Transfert);
                ReceptionDonnee.ApresParentReactive += (sender2, e2) =>
                {
                    _Reference = _LocalDatas.Reference;
                    _ValidatedRecord = true;
                    // With a reference now set, SaveData takes the existing-header branch: it
                    // updates when the data differ or OpenSaisie is false, or else opens line
                    // entry directly.
                    if (ReceptionDonnee.AutoOpenSaisie)
                    {
                        SaveData();
                    }
                    else
                    {
                        if (GetWindow() != null)
                            GetWindow().Close();
                    }
                };
                ReceptionDonnee.ShowOwned(FindForm());
            });

            
        }

        /// <summary>
        /// Releases the designer's component container before the base class disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The linked list starts with the "-1" filter and mm.no_mvtmagasin as its
        /// reference field, and the tab control starts disabled. vTraControlRE is wired to Click
        /// while the other radio buttons use CheckedChanged. The XML save and restore handlers are
        /// attached at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnteteTra));
            this.vLabelCoef = new VegaControl.VLabel();
            this.vLabelColl = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.vLabelDate = new VegaControl.VLabel();
            this.vComboBoxTypeTra = new VegaControl.AvComboBoxEnum();
            this.schemaNumUpDownCoef = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new VegaControl.VGroupBox();
            this.vTraControlRE = new VegaControl.VRadioButton();
            this.vTraAvance = new VegaControl.VRadioButton();
            this.vTraControlCI = new VegaControl.VRadioButton();
            this.vTraDirect = new VegaControl.VRadioButton();
            this.vCal = new VegaControl.VButton();
            this.vTabCtrlCde = new VegaControl.VTabControl();
            this.tabPage1 = new VegaControl.VTabPage();
            this.vPanel1 = new VegaControl.VPanel();
            this.buttonRemoveTransfert = new VegaControl.Templates.VButtonTemplate();
            this.buttonAddTransfert = new VegaControl.Templates.VButtonTemplate();
            this.controlCode1 = new LectureCodeBarres.ControlCode();
            this.browseTransfertsLies = new Browse.Browse();
            this.bColumnCodeEnt = new Browse.BrowseColumnHeader();
            this.bColumnDate = new Browse.BrowseColumnHeader();
            this.bColumnLib = new Browse.BrowseColumnHeader();
            this.bColumnColl = new Browse.BrowseColumnHeader();
            this.bMag1 = new Browse.BrowseColumnHeader();
            this.bMagasinLien = new Browse.BrowseColumnHeader();
            this.vButtonCom = new VegaControl.VButton();
            this.vGroupBoxEntete.SuspendLayout();
            this.vTabCtrlCde.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "enttrabar";
            // 
            // vLabelCoef
            // 
            this.vLabelCoef.AutoSize = true;
            this.vLabelCoef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCoef.Location = new System.Drawing.Point(541, 123);
            this.vLabelCoef.Name = "vLabelCoef";
            this.vLabelCoef.Size = new System.Drawing.Size(57, 13);
            this.vLabelCoef.TabIndex = 6;
            this.vLabelCoef.Text = "Coe&fficient";
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(360, 123);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(186, 123);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 2;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(6, 123);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 0;
            this.vLabelDate.Text = "&Date";
            // 
            // vComboBoxTypeTra
            // 
            this.vComboBoxTypeTra.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeTra.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeTra.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeTra.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeTra.DropDownWidth = 263;
            this.vComboBoxTypeTra.Enumeration = "";
            this.vComboBoxTypeTra.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeTra.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeTra.FormattingEnabled = true;
            this.vComboBoxTypeTra.Location = new System.Drawing.Point(186, 90);
            this.vComboBoxTypeTra.Name = "vComboBoxTypeTra";
            this.vComboBoxTypeTra.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeTra.TabIndex = 12;
            this.vComboBoxTypeTra.SelectedIndexChanged += new System.EventHandler(this.vCboBxTypeRec_SelectedIndexChanged);
            // 
            // schemaNumUpDownCoef
            // 
            this.schemaNumUpDownCoef.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownCoef.Champs = "coef_pa ";
            this.schemaNumUpDownCoef.FileSchema = this.TableSchema;
            this.schemaNumUpDownCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownCoef.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.schemaNumUpDownCoef.Location = new System.Drawing.Point(544, 138);
            this.schemaNumUpDownCoef.Name = "schemaNumUpDownCoef";
            this.schemaNumUpDownCoef.Size = new System.Drawing.Size(83, 21);
            this.schemaNumUpDownCoef.TabIndex = 7;
            this.schemaNumUpDownCoef.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(363, 138);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(189, 139);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 3;
            this.schemaTextBoxLib.TextInterieur = "";
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.LimiteDate = true;
            this.avDate.LimiteDateEx = true;
            this.avDate.Location = new System.Drawing.Point(9, 139);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 1;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vTraControlRE);
            this.vGroupBoxEntete.Controls.Add(this.vTraAvance);
            this.vGroupBoxEntete.Controls.Add(this.vTraControlCI);
            this.vGroupBoxEntete.Controls.Add(this.vTraDirect);
            this.vGroupBoxEntete.Controls.Add(this.vCal);
            this.vGroupBoxEntete.Controls.Add(this.vComboBoxTypeTra);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.vLabelCoef);
            this.vGroupBoxEntete.Controls.Add(this.schemaNumUpDownCoef);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(668, 169);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l'entête";
            // 
            // vTraControlRE
            // 
            this.vTraControlRE.AutoSize = true;
            this.vTraControlRE.Location = new System.Drawing.Point(7, 68);
            this.vTraControlRE.Name = "vTraControlRE";
            this.vTraControlRE.Size = new System.Drawing.Size(288, 17);
            this.vTraControlRE.TabIndex = 10;
            this.vTraControlRE.TabStop = true;
            this.vTraControlRE.Text = "Contrôle et validation de réception de stock sur transfert";
            this.vTraControlRE.UseVisualStyleBackColor = true;
            this.vTraControlRE.Click += new System.EventHandler(this.vTraControlRE_CheckedChanged);
            // 
            // vTraAvance
            // 
            this.vTraAvance.AutoSize = true;
            this.vTraAvance.Location = new System.Drawing.Point(7, 91);
            this.vTraAvance.Name = "vTraAvance";
            this.vTraAvance.Size = new System.Drawing.Size(88, 17);
            this.vTraAvance.TabIndex = 11;
            this.vTraAvance.TabStop = true;
            this.vTraAvance.Text = "Type avancé";
            this.vTraAvance.UseVisualStyleBackColor = true;
            this.vTraAvance.CheckedChanged += new System.EventHandler(this.vTraAvance_CheckedChanged);
            // 
            // vTraControlCI
            // 
            this.vTraControlCI.AutoSize = true;
            this.vTraControlCI.Location = new System.Drawing.Point(7, 45);
            this.vTraControlCI.Name = "vTraControlCI";
            this.vTraControlCI.Size = new System.Drawing.Size(338, 17);
            this.vTraControlCI.TabIndex = 9;
            this.vTraControlCI.TabStop = true;
            this.vTraControlCI.Text = "Validation de commandes internes ou de préparations de transferts";
            this.vTraControlCI.UseVisualStyleBackColor = true;
            this.vTraControlCI.CheckedChanged += new System.EventHandler(this.vTraControlCI_CheckedChanged);
            // 
            // vTraDirect
            // 
            this.vTraDirect.AutoSize = true;
            this.vTraDirect.Location = new System.Drawing.Point(7, 22);
            this.vTraDirect.Name = "vTraDirect";
            this.vTraDirect.Size = new System.Drawing.Size(96, 17);
            this.vTraDirect.TabIndex = 8;
            this.vTraDirect.TabStop = true;
            this.vTraDirect.Text = "Transfert direct";
            this.vTraDirect.UseVisualStyleBackColor = true;
            this.vTraDirect.CheckedChanged += new System.EventHandler(this.vTraDirect_CheckedChanged);
            // 
            // vCal
            // 
            this.vCal.IconSize = 32;
            this.vCal.ImageFromIconPack = "paramCalc16";
            this.vCal.Location = new System.Drawing.Point(633, 138);
            this.vCal.MultiLineLabel = true;
            this.vCal.Name = "vCal";
            this.vCal.Size = new System.Drawing.Size(21, 22);
            this.vCal.TabIndex = 8;
            this.vToolTip.SetToolTip(this.vCal, "Calcule les coefficients sur prix d'achat en fonction de certain paramètre");
            this.vCal.UseVisualStyleBackColor = true;
            this.vCal.Click += new System.EventHandler(this.vCal_Click);
            // 
            // vTabCtrlCde
            // 
            this.vTabCtrlCde.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabCtrlCde.Controls.Add(this.tabPage1);
            this.vTabCtrlCde.Enabled = false;
            this.vTabCtrlCde.Location = new System.Drawing.Point(0, 204);
            this.vTabCtrlCde.Name = "vTabCtrlCde";
            this.vTabCtrlCde.SelectedIndex = 0;
            this.vTabCtrlCde.Size = new System.Drawing.Size(660, 183);
            this.vTabCtrlCde.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vTabCtrlCde, "Liste des transferts liés");
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.vPanel1);
            this.tabPage1.Controls.Add(this.controlCode1);
            this.tabPage1.Controls.Add(this.browseTransfertsLies);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(652, 157);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Transferts liés";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // vPanel1
            // 
            this.vPanel1.Controls.Add(this.buttonRemoveTransfert);
            this.vPanel1.Controls.Add(this.buttonAddTransfert);
            this.vPanel1.Location = new System.Drawing.Point(0, 132);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(162, 25);
            this.vPanel1.TabIndex = 4;
            // 
            // buttonRemoveTransfert
            // 
            this.buttonRemoveTransfert.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
            this.buttonRemoveTransfert.Location = new System.Drawing.Point(0, 0);
            this.buttonRemoveTransfert.Name = "buttonRemoveTransfert";
            this.buttonRemoveTransfert.TabIndex = 1;
            this.vToolTip.SetToolTip(this.buttonRemoveTransfert, "Supprime un transfert");
            this.buttonRemoveTransfert.UseVisualStyleBackColor = true;
            this.buttonRemoveTransfert.Click += new System.EventHandler(this.buttonRemoveTransfert_Click);
            // 
            // buttonAddTransfert
            // 
            this.buttonAddTransfert.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ajouter;
            this.buttonAddTransfert.Location = new System.Drawing.Point(84, 0);
            this.buttonAddTransfert.Name = "buttonAddTransfert";
            this.buttonAddTransfert.TabIndex = 2;
            this.vToolTip.SetToolTip(this.buttonAddTransfert, "Ajoute un transfert");
            this.buttonAddTransfert.UseVisualStyleBackColor = true;
            this.buttonAddTransfert.EnabledChanged += new System.EventHandler(this.buttonAddTransfert_EnabledChanged);
            this.buttonAddTransfert.Click += new System.EventHandler(this.buttonAddTransfert_Click);
            // 
            // controlCode1
            // 
            this.controlCode1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controlCode1.Champs = "code";
            this.controlCode1.ForceColor = false;
            this.controlCode1.KeepDisplay = false;
            this.controlCode1.Location = new System.Drawing.Point(168, 134);
            this.controlCode1.Name = "controlCode1";
            this.controlCode1.Size = new System.Drawing.Size(478, 20);
            this.controlCode1.SupportTransparency = false;
            this.controlCode1.TabIndex = 3;
            this.controlCode1.TextInterieur = "Rechercher par codes...";
            this.controlCode1.TypeRecherche = LectureCodeBarres.TypeRecherche.Mouvement;
            this.controlCode1.EvRechercheTerminee += new System.EventHandler<EventArgsSelect>(this.controlCode1_EvRechercheTerminee);
            // 
            // browseTransfertsLies
            // 
            this.browseTransfertsLies.ActiveLecture = false;
            this.browseTransfertsLies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseTransfertsLies.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseTransfertsLies.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseTransfertsLies.BClone = null;
            this.browseTransfertsLies.BCreer = null;
            this.browseTransfertsLies.BLien = null;
            this.browseTransfertsLies.BModifier = null;
            this.browseTransfertsLies.BSelect = null;
            this.browseTransfertsLies.BSupprimer = null;
            this.browseTransfertsLies.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseTransfertsLies.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseTransfertsLies.ColorGrille = System.Drawing.Color.LightGray;
            this.browseTransfertsLies.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseTransfertsLies.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseTransfertsLies.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseTransfertsLies.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseTransfertsLies.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnCodeEnt,
            this.bColumnDate,
            this.bColumnLib,
            this.bColumnColl,
            this.bMag1,
            this.bMagasinLien});
            this.browseTransfertsLies.DesActiveFiltre = true;
            this.browseTransfertsLies.FenetrePop = false;
            this.browseTransfertsLies.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseTransfertsLies.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseTransfertsLies.GuidBrowse = "{6A5C1AEF-9335-4854-B80E-DD770D33DDF8}";
            this.browseTransfertsLies.LinkedTabForms = null;
            this.browseTransfertsLies.Location = new System.Drawing.Point(0, 0);
            this.browseTransfertsLies.Metro = false;
            this.browseTransfertsLies.Name = "browseTransfertsLies";
            this.browseTransfertsLies.SelectNiveauTree = 0;
            this.browseTransfertsLies.Size = new System.Drawing.Size(653, 128);
            this.browseTransfertsLies.SqlAddTable = resources.GetString("browseTransfertsLies.SqlAddTable");
            this.browseTransfertsLies.SqlAddWhere = "mm.no_mvtmagasin = -1";
            this.browseTransfertsLies.SqlChampDeReference = "mm.no_mvtmagasin";
            this.browseTransfertsLies.SQLLien = "";
            this.browseTransfertsLies.SupportLocalization = false;
            this.browseTransfertsLies.TabIndex = 0;
            this.browseTransfertsLies.TailleHeader = 20;
            this.browseTransfertsLies.Tailleligne = 18;
            this.browseTransfertsLies.TailleSupHeader = 20;
            this.browseTransfertsLies.Text = "browse2";
            this.browseTransfertsLies.TreeColumn = null;
            this.browseTransfertsLies.TypeFormSaisie = "";
            this.browseTransfertsLies.Load += new System.EventHandler(this.browseTransfertsLies_Load);
            this.browseTransfertsLies.ApresGenerationList += new System.EventHandler(this.browseTransfertsLies_ApresGenerationList);
            // 
            // bColumnCodeEnt
            // 
            this.bColumnCodeEnt.AutoGt = true;
            this.bColumnCodeEnt.ChampSQL = "mm.code_ent";
            this.bColumnCodeEnt.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ColForeColor = System.Drawing.Color.Black;
            this.bColumnCodeEnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnCodeEnt.FormatChamp = ColumnCasing.Code;
            this.bColumnCodeEnt.IconPackImg = null;
            this.bColumnCodeEnt.ImageIndex = 0;
            this.bColumnCodeEnt.InfoToolTip = "Code entête";
            this.bColumnCodeEnt.ListView = this.browseTransfertsLies;
            this.bColumnCodeEnt.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnCodeEnt.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.Text = "Code entête";
            this.bColumnCodeEnt.Width = 75;
            // 
            // bColumnDate
            // 
            this.bColumnDate.AutoGt = true;
            this.bColumnDate.ChampSQL = "mm.datevaleur";
            this.bColumnDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ColForeColor = System.Drawing.Color.Black;
            this.bColumnDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnDate.FormatChamp = ColumnCasing.Date;
            this.bColumnDate.IconPackImg = null;
            this.bColumnDate.ListView = this.browseTransfertsLies;
            this.bColumnDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.Text = "Date";
            this.bColumnDate.Width = 90;
            // 
            // bColumnLib
            // 
            this.bColumnLib.AutoGt = true;
            this.bColumnLib.ChampSQL = "e.libelle";
            this.bColumnLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ColForeColor = System.Drawing.Color.Black;
            this.bColumnLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnLib.IconPackImg = null;
            this.bColumnLib.ListView = this.browseTransfertsLies;
            this.bColumnLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.Text = "Libellé";
            this.bColumnLib.Width = 90;
            // 
            // bColumnColl
            // 
            this.bColumnColl.AutoGt = true;
            this.bColumnColl.ChampSQL = "c.libelle";
            this.bColumnColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ColForeColor = System.Drawing.Color.Black;
            this.bColumnColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnColl.IconPackImg = null;
            this.bColumnColl.ListView = this.browseTransfertsLies;
            this.bColumnColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.Text = "Collection";
            this.bColumnColl.Width = 75;
            // 
            // bMag1
            // 
            this.bMag1.AutoGt = true;
            this.bMag1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMag1.ColForeColor = System.Drawing.Color.Black;
            this.bMag1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMag1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMag1.IconPackImg = null;
            this.bMag1.ListView = this.browseTransfertsLies;
            this.bMag1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMag1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMag1.Width = 90;
            // 
            // bMagasinLien
            // 
            this.bMagasinLien.AutoGt = true;
            this.bMagasinLien.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinLien.ColForeColor = System.Drawing.Color.Black;
            this.bMagasinLien.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinLien.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasinLien.IconPackImg = null;
            this.bMagasinLien.ListView = this.browseTransfertsLies;
            this.bMagasinLien.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasinLien.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinLien.Width = 90;
            // 
            // vButtonCom
            // 
            this.vButtonCom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonCom.IconSize = 16;
            this.vButtonCom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCom.ImageFromIconPack = "propa_in";
            this.vButtonCom.Location = new System.Drawing.Point(0, 175);
            this.vButtonCom.MultiLineLabel = true;
            this.vButtonCom.Name = "vButtonCom";
            this.vButtonCom.Size = new System.Drawing.Size(246, 23);
            this.vButtonCom.TabIndex = 4;
            this.vButtonCom.Text = "Portable d'in&ventaire (OPL, OPH, PHL ...)";
            this.vButtonCom.UseVisualStyleBackColor = true;
            this.vButtonCom.Click += new System.EventHandler(this.vButtonCom_Click);
            // 
            // EnteteTra
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vButtonCom);
            this.Controls.Add(this.vTabCtrlCde);
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 390);
            this.Name = "EnteteTra";
            this.Size = new System.Drawing.Size(660, 390);
            this.AvantSauvegardXml += new System.EventHandler(this.EnteteTra_AvantSauvegardXml);
            this.ApresLectureXml += new System.EventHandler(this.EnteteTra_ApresLectureXml);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.vTabCtrlCde.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.vPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
