/*
 * Lets the user pick a stored release of one element's file, or an older revision of it, and
 * exposes the choice through SelectedRev. On load the form starts an asynchronous request on the
 * licence client and fills the top list when GetFileInfoDone fires. Choosing a row there enables
 * the history button, which fetches that release's revisions through a Traitment and fills the
 * lower list. Selection or focus in either list updates SelectedRev and the label, and OK closes
 * with DialogResult.OK only if SelectedRev is set. BrowseDefRelease draws both lists and keeps
 * each FileDefRelease in its row Tag, which the handlers cast back.
 */
using ObnoTor;
using DesignProgress;
using LoadResources;
using Listes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;

namespace MReportDesigner.CustomReportEditor
{
    public partial class ChooseFileFromStore : VForm
    {
        private string _DefId = "";
        private string _DefName = "";
        /// <summary>
        /// Read by the caller after OK; whichever list last changed selection or took focus decides
        /// it, and it is null when that list had no valid row.
        /// </summary>
        public FileDefRelease SelectedRev;
        LicenceClient _Lic;

        public ChooseFileFromStore(LicenceClient Lic, string ElementName,string Id)
        {
            InitializeComponent();
            _Lic = Lic;
            _DefId = Id;
            _DefName = ElementName;
            vLabelVers.Text = LoadPack.StringFormat("Versions compatibles de Polaris pour l'élément : {0}", ElementName);
           
        }
        /// <summary>
        /// Call before showing the dialog; the top list then fills the space, e.g. at the minimum
        /// height 497 it becomes 497 - 25 - 4 = 468 pixels tall.
        /// </summary>
        public void SetOnlyLast()
        {
            vButtonRevs.Visible = false;
            browseDefReleaseRevs.Visible = false;
            browseDefRelease1.Height = Height - browseDefRelease1.Location.Y - 4;
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

         
        /// <summary>
        /// Selecting in the top list replaces any revision picked in the lower list, and the
        /// history button follows whether a valid row exists.
        /// </summary>
        private void browseDefRelease1_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            if (browseDefRelease1.SelectValide())
            {
                FileDefRelease p = (FileDefRelease)browseDefRelease1.SelectedItem.Tag;
                SelectedRev = p;
                vButtonRevs.Enabled = true;
                vLabelSelectedRev.Text = LoadPack.StringFormat("Révision sélectionnée : {0}", SelectedRev.id);
                return;
            }
            SelectedRev = null;
            vButtonRevs.Enabled = false;
        }

        private void vButtonRevs_Click(object sender, EventArgs e)
        {
            if (SelectedRev != null)
            {
                // Reads the top list's row rather than SelectedRev, so the history is for the
                // release chosen above even when SelectedRev holds a revision from the lower list.
                FileDefRelease definition = (FileDefRelease)browseDefRelease1.SelectedItem.Tag;
                Dictionary<string, FileDefRelease> definitionsRevs = null;
                Traitment t = new Traitment();
                // The fetched dictionary reaches the completion handler only through the captured
                // local definitionsRevs.
                t.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
                {
                    definitionsRevs = _Lic.GetFileHisto(_DefId, definition.rels);
                };
                t.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    // On an error or a null result the lower list is not rebuilt and keeps its
                    // previous rows.
                    if (Error == null && definitionsRevs != null)
                    {
                        browseDefReleaseRevs.Liste = new List<FileDefRelease>(definitionsRevs.Values);
                        browseDefReleaseRevs.GeneListe();
                    }
                };
                // FindForm() passes this dialog as the owner of the operation.
                t.BeginExecute(FindForm());

            }
        }

        private void ChooseParamFromStore_Load(object sender, EventArgs e)
        {
            //liste de tous les params (pas de rev, pas de source code)
            _Lic.GetFileInfoDone += delegate (Dictionary<string, FileDefRelease> infos)
            {
                // Rows appear in the dictionary's value order.
                browseDefRelease1.Liste = new List<FileDefRelease>(infos.Values);
                browseDefRelease1.GeneListe();
            };
            _Lic.BeginGetFileInfos(new string[] { _DefId }, "");
        }

        /// <summary>
        /// Unlike the top list, this handler leaves the history button alone, since the history
        /// still belongs to the release above.
        /// </summary>
        private void browseDefReleaseRevs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseDefReleaseRevs.SelectValide())
            {
                FileDefRelease p = (FileDefRelease)browseDefReleaseRevs.SelectedItem.Tag;
                SelectedRev = p;
                vLabelSelectedRev.Text = LoadPack.StringFormat("Révision sélectionnée : {0}", SelectedRev.id);
                return;
            }
            SelectedRev = null;
        }

        /// <summary>
        /// Repeats the selection logic so that moving focus between the two lists makes SelectedRev
        /// follow the focused list.
        /// </summary>
        private void browseDefRelease1_Enter(object sender, EventArgs e)
        {
            if (browseDefRelease1.SelectValide())
            {
                FileDefRelease p = (FileDefRelease)browseDefRelease1.SelectedItem.Tag;
                SelectedRev = p;
                vButtonRevs.Enabled = true;
                vLabelSelectedRev.Text = LoadPack.StringFormat("Révision sélectionnée : {0}", SelectedRev.id);
                return;
            }
            SelectedRev = null;
            vButtonRevs.Enabled = false;
        }

        private void browseDefReleaseRevs_Enter(object sender, EventArgs e)
        {
            if (browseDefReleaseRevs.SelectValide())
            {
                FileDefRelease p = (FileDefRelease)browseDefReleaseRevs.SelectedItem.Tag;
                SelectedRev = p;
                vLabelSelectedRev.Text = LoadPack.StringFormat("Révision sélectionnée : {0}", SelectedRev.id);
                return;
            }
            SelectedRev = null;
        }

        private void vButtonOk_Click(object sender, EventArgs e)
        {
            // With nothing selected the click is ignored and the dialog stays open.
            if (SelectedRev != null)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    public class BrowseDefRelease : BrowseMem<FileDefRelease>
    {
        public BrowseDefRelease() : base()
        {
            // Column order must match the data indices 0 to 5 written in
            // BrowseDefRelease_AppelLigneParLigne.
            BColumnHeader h1 = new BColumnHeader();
            h1.Text = LoadPack.Translate("Révision");
            h1.FormatChamp = DalvaFen.ColumnCasing.CASINGSTRING;
            h1.Width = 80;
            Columns.Add(h1);

            BColumnHeader h2 = new BColumnHeader();
            h2.Text = LoadPack.Translate("Crée par");
            h2.FormatChamp = DalvaFen.ColumnCasing.CASINGSTRING;
            h2.Width = 90;
            Columns.Add(h2);

            BColumnHeader h3 = new BColumnHeader();
            h3.Text = LoadPack.Translate("Date");
            h3.FormatChamp = DalvaFen.ColumnCasing.CASINGDATETIME;
            h3.Width = 90;
            Columns.Add(h3);

            BColumnHeader h6 = new BColumnHeader();
            h6.Text = LoadPack.Translate("Version début");
            h6.FormatChamp = DalvaFen.ColumnCasing.CASINGSTRING;
            h6.Width = 85;
            Columns.Add(h6);

            BColumnHeader h7 = new BColumnHeader();
            h7.Text = LoadPack.Translate("Log");
            h7.FormatChamp = DalvaFen.ColumnCasing.CASINGSTRING;
            h7.Width = 120;
            Columns.Add(h7);

            BColumnHeader h9 = new BColumnHeader();
            h9.Text = LoadPack.Translate("Publié");
            h9.FormatChamp = DalvaFen.ColumnCasing.CASINGVRAIFAUX;
            h9.Width = 120;
            Columns.Add(h9);

            AppelLigneParLigne += BrowseDefRelease_AppelLigneParLigne;
        }

        /// <summary>
        /// Fills one row from one FileDefRelease, in the column order set by the constructor.
        /// </summary>
        void BrowseDefRelease_AppelLigneParLigne(List<FileDefRelease> Liste, FileDefRelease DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.id;
            Ligne.data[1].donnee = DonneeDansListe.user;
            Ligne.data[2].donnee = DonneeDansListe.date;
            Ligne.data[3].donnee = DonneeDansListe.rels;
            Ligne.data[4].donnee = DonneeDansListe.log;
            // pub is text: only exactly "1" shows as true; any other value shows false.
            if (DonneeDansListe.pub == "1")Ligne.data[5].donnee = true;
            else Ligne.data[5].donnee = false;
            // The Tag is what every selection handler casts back to FileDefRelease.
            Ligne.Tag = DonneeDansListe;
        }
    }
}
