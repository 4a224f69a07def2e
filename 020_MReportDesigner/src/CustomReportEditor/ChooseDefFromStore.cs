/*
 * Shows the remote definition files of one type in a list so the user can pick one. On load,
 * _LoadDefs fetches the list from the licence client through a Traitment job and fills the browse
 * control when the job completes. Each row keeps its FileDefInfos in its Tag, and the selection
 * handler copies it into the public SelectedDef. Callers read SelectedDef after the dialog closes.
 */
using DesignProgress;
using LoadResources;
using RepClient;
using DalvaFen;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TemplateObjet;

namespace MReportDesigner.CustomReportEditor
{
    /// <summary>
    /// Choose a definition from the remote store.
    /// </summary>
    public partial class ChooseDefFromStore : ObnoTor.VForm
    {
        #region Fields

        private LicenceClient _Client;
        private TypeRemoteFile _Type;
        public FileDefInfos SelectedDef;
        /// <summary>
        /// Lock object for _Loading, which stays true from the start of a fetch until its
        /// completion callback runs.
        /// </summary>
        private object _LoadO = new object();
        private bool _Loading;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChooseDefFromStore(LicenceClient Client, TypeRemoteFile Type)
        {
            _Client = Client;
            _Type = Type;
            InitializeComponent();
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// ok button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        /// <summary>
        /// close button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonClose_Click(object sender, EventArgs e)
        {
            // Callers see Abort here, not OK, so a plain OK check treats closing as no choice
            // made.
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        private void browseMemMiniReports1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selected row, SelectedDef is reset to null, so pressing OK afterwards yields
            // null.
            if (browseMemMiniReports1.SelectedItem == null)
            {
                SelectedDef = null;
                return;
            }

            // Tag holds the FileDefInfos that BrowseReportInfos_AppelLigneParLigne stored when the
            // row was built.
            SelectedDef = ((FileDefInfos)browseMemMiniReports1.SelectedItem.Tag);
        }

        private void _LoadDefs()
        {
            lock (_LoadO)
            {
                // A call that arrives while a fetch is running returns at once and is not queued
                // for later.
                if (_Loading)
                    return;
                _Loading = true;
            }

            // Captured by both callbacks, so it carries the fetched list from TraitmentProc to
            // TraitmentComplete.
            List<FileDefInfos> cats = null;
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += (Traitment Source, ProgressStats Stats) =>
            {
                cats = _Client.GetFileList(_Type);
            };

            traitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                // On an error or a null result, the list keeps its previous contents.
                if (cats != null && Error == null)
                {
                    browseMemMiniReports1.Liste = cats;
                    browseMemMiniReports1.GeneListe();
                }

                // The flag is reset in every outcome, so a later call can start a new fetch even
                // after a failure.
                lock (_LoadO)
                {
                    _Loading = false;
                }
            };

            traitment.BeginExecute(this.FindForm());
        }

        private void avComboBoxEnum1_SelectedIndexChanged(object sender, EventArgs e)
        {
            _LoadDefs();
        }

        private void ChooseDefFromStore_Load(object sender, EventArgs e)
        {
            _LoadDefs();
        }

        #endregion //Methods
    }

    /// <summary>
    /// Browse of report definitions.
    /// </summary>
    public class BrowseReportInfos : Listes.BrowseMem<FileDefInfos>
    {
        /// <summary>
        /// Browse list of report definitions.
        /// </summary>
        public BrowseReportInfos()
            : base()
        {
            // The columns are added in the order that matches the data indexes 0, 1 and 2 filled
            // per row below.
            Listes.BColumnHeader col = new Listes.BColumnHeader();
            col.Text = LoadPack.Translate("Titre");
            col.FormatChamp = ColumnCasing.Capitalize;
            col.Width = 120;
            this.Columns.Add(col);

            col = new Listes.BColumnHeader();
            col.Text = LoadPack.Translate("Catégorie");
            col.FormatChamp = ColumnCasing.Capitalize;
            col.Width = 120;
            this.Columns.Add(col);

            col = new Listes.BColumnHeader();
            col.Text = LoadPack.Translate("Identifiant");
            col.FormatChamp = ColumnCasing.Capitalize;
            col.Width = 120;
            this.Columns.Add(col);

            this.AppelLigneParLigne += new TAppelLigneParLigne(BrowseReportInfos_AppelLigneParLigne);
        }

        void BrowseReportInfos_AppelLigneParLigne(System.Collections.Generic.List<FileDefInfos> Liste, FileDefInfos DonneeDansListe, Listes.BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.title;
            Ligne.data[1].donnee = DonneeDansListe.cat;
            Ligne.data[2].donnee = DonneeDansListe.uid;
            // Keeps the source object on the row so a selected row can be mapped back to its
            // definition.
            Ligne.Tag = DonneeDansListe;
        }
    }
}
