/*
 * Lists report element definitions from the definitions table in a managing window, filtered by
 * category according to the ElementsType flags given to the constructor. Each row's custom data
 * carries the serialized element (slot 0), its category (slot 1), a value compared with 0 to
 * decide editing (slot 2) and a uid (slot 3), and browse_AppelTraitement deserializes the element
 * to fill the visible cells. When the licence holds CUSTOM-REPORTS-EDITOR, an extra column is
 * added, a LicenceClient is obtained after each list build, and the online revisions are cached
 * per uid in _InfosByUid. That cache drives the row Tag that enables Publish, the revision handed
 * to the edit control and the publish action itself.
 */
using ObnoTor;
using Browse;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using Listes;
using MReportDesigner;
using MReportDesigner.CustomReportEditor;
using DalvaFen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using VegaControl.Templates;
using VReport.Constantes;

namespace MReportDesigner.UI
{
    public partial class ElementsManager : Templates.ManagingWindow
    {
        /// <summary>
        /// Shows or hides the variant label and its combo box together; the getter reads only the
        /// label, so the two stay in step only while they are changed through this property.
        /// </summary>
        public bool DisplayVariantes
        {
            get
            {
                return vLabelVariante.Visible;
            }
            set
            {
                vLabelVariante.Visible = value;
                avEnumVariante.Visible = value;
            }
        }
        /// <summary>
        /// The constructor preselects VReportAgregatModeHon, so a value is present from the start.
        /// </summary>
        public VReportAgregatMode Variante
        {
            get
            {
                return (VReportAgregatMode)avEnumVariante.SelectedItem;
            }
        }

        public ManagedReports.Elements.EMElement SelectedElement
        {
            get
            {
                // Returns null without a selection; otherwise rebuilds the element from slot 0, as
                // an SQL element when slot 1 equals Category.TOP and as an operation element for
                // every other category.
                if (browse.Selected < 0) return null;

                ManagedReports.Elements.EMElement Element;
                string json = browse.GetCustomData(browse.Selected, 0) as string;
                if ((int)browse.GetCustomData(browse.Selected, 1) == (int)ManagedReports.Elements.EMElement.Category.TOP)
                    Element = ManagedReports.Elements.EMSQLElement.FromXml(json);
                else
                    Element = ManagedReports.Elements.EMOperationElement.FromXml(json);
                return Element;
            }
        }

        /// <summary>
        /// Flags allow both kinds at once: SQL | Calculs gives 3, which the constructor's switch
        /// sends to its default branch.
        /// </summary>
        [Flags]
        public enum ElementsType
        {
            SQL = 1,
            Calculs = 2,
        }

        /// <summary>
        /// Shows both kinds, which takes the default branch of the constructor, where create,
        /// modify and delete are hidden.
        /// </summary>
        public ElementsManager()
            : this(ElementsType.SQL | ElementsType.Calculs)
        {

        }

        /// <summary>
        /// _Licence and _InfosByUid stay null until browse_ApresConstructionListe runs under the
        /// CUSTOM-REPORTS-EDITOR licence with accepted credentials.
        /// </summary>
        CustomReportEditor.LicenceClient _Licence;
        /// <summary>
        /// Online revisions grouped by element uid; every list is created holding at least one
        /// entry.
        /// </summary>
        Dictionary<string, List<CustomReportEditor.FileDefRelease>> _InfosByUid;

        readonly ElementsType TypeToShow = ElementsType.SQL | ElementsType.Calculs;


        public ElementsManager(ElementsType TypesToShow)
        {
            InitializeComponent();
            this.TypeToShow = TypesToShow;

            avEnumVariante.SelectedItem = VReportAgregatMode.VReportAgregatModeHon;

            // The switch matches exact values only: a single kind gets its own entry form, while
            // both flags together (or none) fall to default, which unlinks create, modify and
            // delete from the list and sets no entry form.
            switch (this.TypeToShow)
            {
                case ElementsType.SQL:
                    Text = LoadResources.LoadPack.Translate("Fenêtre des briques élémentaires d'édition");
                    vLabelTxt.Text = LoadResources.LoadPack.Translate("Une brique élémentaire est un élément constitutif des éditions qui vous permet d'afficher une donnée de la base.");
                    browse.TypeFormSaisie = "MReportDesigner.UI.SQLElementsModif, MReportDesigner";
                    // With one kind shown, the select button is unlinked from the list; only the
                    // default branch keeps the BSelect link set in InitializeComponent.
                    browse.BSelect = null;
                    break;
                case ElementsType.Calculs:
                    Text = LoadResources.LoadPack.Translate("Fenêtre des calculs d'édition");
                    vLabelTxt.Text = LoadResources.LoadPack.Translate("Un calcul d'édition est une brique spéciale qui vous permet d'ajouter des données issues de calculs depuis les données élémentaires de la base.");
                    browse.TypeFormSaisie = "MReportDesigner.UI.OperationElementsModif, MReportDesigner";
                    browse.BSelect = null;
                    break;
                default:
                    Text = LoadResources.LoadPack.Translate("Fenêtre des éléments d'édition");
                    vLabelTxt.Text = LoadResources.LoadPack.Translate("Un élément d'édition vous permet de construire vos éditions sur mesure.");
                    browse.TypeFormSaisie = "";
                    vButtonCreate.Visible = false;
                    vButtonDelete.Visible = false;
                    vButtonModify.Visible = false;
                    browse.BModifier = null;
                    browse.BSupprimer = null;
                    browse.BCreer = null;
                    break;
            }

            // The added column becomes cell 4 of each row, which browse_ApresConstructionListe
            // fills with the online revision text and browse_EventApresModification reads back.
            if (LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("CUSTOM-REPORTS-EDITOR"))
            {
                BrowseColumnHeader colPublished = new BrowseColumnHeader();
                colPublished.Text = LoadResources.LoadPack.Translate("Versions en ligne");
                browse.Columns.Add(colPublished);
            }

            // Each flag appends one OR clause. With both flags the text becomes "OR e.category =
            // 'a'OR e.category = 'b'", where a and b are the TOP and Operation values.
            if ((TypeToShow & ElementsType.SQL) > 0)
                browse.SqlAddWhere += string.Format("OR e.category = '{0}'", (int)ManagedReports.Elements.EMElement.Category.TOP);
            if ((TypeToShow & ElementsType.Calculs) > 0)
                browse.SqlAddWhere += string.Format("OR e.category = '{0}'", (int)ManagedReports.Elements.EMElement.Category.Operation);

            // Substring(3) drops the leading "OR ", which relies on SqlAddWhere being empty before
            // the clauses above; with no flag set the string stays empty and no filter is added.
            if (browse.SqlAddWhere.Length > 0)
                browse.SqlAddWhere = browse.SqlAddWhere.Substring(3);

            browse.EventApresModification += new PEventArpreConstructeur(browse_EventApresModification);
            browse.AppelTraitement += new PAppelTraitement(browse_AppelTraitement);
        }

        /// <summary>
        /// Replaces the raw cells of each loaded row with translated text from the deserialized
        /// element: cell 0 gets the name, cell 2 the title and cell 3 the legend, matching the Nom,
        /// Abréviation and Légende columns, while cell 1 (the GUID column) is left as loaded. Rows
        /// whose category is neither TOP nor Operation keep their raw values.
        /// </summary>
        private void browse_AppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
        {
            foreach (BListViewItem Item in Items)
            {
                ManagedReports.Elements.EMElement Element = null;

                if ((int)browse.GetCustomData(Item, 1) == (int)ManagedReports.Elements.EMElement.Category.TOP)
                    Element = ManagedReports.Elements.EMSQLElement.FromXml(browse.GetCustomData(Item, 0) as string);
                else if ((int)browse.GetCustomData(Item, 1) == (int)ManagedReports.Elements.EMElement.Category.Operation)
                    Element = ManagedReports.Elements.EMOperationElement.FromXml(browse.GetCustomData(Item, 0) as string);

                if (Element != null)
                {
                    Item.data[0] = new BListViewModule(Element.Name.Translate(null));
                    Item.data[2] = new BListViewModule(Element.Title.Translate(null));
                    Item.data[3] = new BListViewModule(Element.Legend.Translate(null));
                }
            }
        }

        /// <summary>
        /// Without the online editor licence, the edit control is made read-only when CanModify
        /// refuses; with it, the control is given the licence client and the matching online
        /// revision, or null when the uid has none.
        /// </summary>
        void browse_EventApresModification(object sender, EventRecord e)
        {
            var ctrlModif = e.CtrlModif as MReportDesigner.Elements.IElementModif;

            if (!LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("CUSTOM-REPORTS-EDITOR"))
            {
                if (!CanModify())
                {
                    ctrlModif.SetReadOnly();
                    return;
                }
            }
            else
            {
                // A record whose slot 2 equals 0 and that has no online file is left as a plain
                // local edit. The test compares against the same translated text written in
                // browse_ApresConstructionListe, so the two strings must change together.
                if (Convert.ToInt32(browse.GetCustomData(2)) == 0 &&
                    browse.SelectedItem.data[4].Text == LoadResources.LoadPack.Translate("Fichier inexistant en ligne"))
                    return;

                // Nothing is passed on when credentials were refused or the online list has not
                // been built.
                if (_Licence == null || _InfosByUid == null)
                    return;


                CustomReportEditor.FileDefRelease file = null;

                string uid = (string)browse.GetCustomData(3);

                if (_InfosByUid.ContainsKey(uid))
                {
                    List<CustomReportEditor.FileDefRelease> defs = _InfosByUid[uid];

                    // With several revisions the user picks one in ChooseFileFromStore, which
                    // starts from the first one's definition; cancelling returns before
                    // RemotelyHandled is called.
                    if (defs.Count == 0)
                        file = null;
                    else if (defs.Count > 1)
                    {
                        file = defs.First();

                        ChooseFileFromStore c = new ChooseFileFromStore(_Licence, "Brique", file.def);
                        if (c.ShowDialog(this) == DialogResult.OK)
                            file = c.SelectedRev;
                        else
                            return;
                    }
                    else
                        file = defs.First();
                }
                else
                    file = null;

                ctrlModif.RemotelyHandled(_Licence, file);
            }
        }

        /// <summary>
        /// Requires a valid selection and the ManageReports right; with the online editor licence
        /// that is enough, otherwise slot 2 must also equal 0.
        /// </summary>
        bool CanModify()
        {
            if (browse.SelectValide())
            {
                if (SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("CUSTOM-REPORTS-EDITOR")
                    && SGBDM.CurrentRights().ContainsAll(CSTRights.ManageReports))
                    return true;
                return Convert.ToInt32(browse.GetCustomData(2)) == 0 && SGBDM.CurrentRights().ContainsAll(CSTRights.ManageReports);
            }
            return false;
        }

        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                // Tag is true only on rows where browse_ApresConstructionListe found an online
                // revision with pub "0"; rows it never reached have a null Tag.
                if (browse.SelectedItem.Tag != null && (bool)browse.SelectedItem.Tag)
                    vButtonPublish.Enabled = true;
                else
                    vButtonPublish.Enabled = false;

                // Modify stays clickable even when editing is refused, so the record can still be
                // opened; only its look changes, and without the licence
                // browse_EventApresModification then makes the control read-only.
                vButtonModify.Enabled = true;

                if (CanModify())
                {
                    vButtonModify.ButtonTemplate = VButtonTemplateType.Standard;
                    vButtonDelete.Enabled = true;
                }
                else
                {
                    vButtonModify.ButtonTemplate = VButtonTemplateType.Disabled;
                    vButtonDelete.Enabled = false;
                }
            }
            else
            {
                vButtonModify.Enabled = false;
                vButtonDelete.Enabled = false;
                vButtonPublish.Enabled = false;
            }
        }

        private void vButtonPublish_Click(object sender, EventArgs e)
        {
            string uid = (string)browse.GetCustomData(3);
            List<CustomReportEditor.FileDefRelease> defs = _InfosByUid[uid];

            string revId = "";
            List<CustomReportEditor.FileDefRelease> list = new List<CustomReportEditor.FileDefRelease>();
            foreach (CustomReportEditor.FileDefRelease d in defs)
            {
                // Only revisions with pub "0" are candidates. The button is enabled only on rows
                // where such a revision was found, so the list is not empty; with more than one
                // the user chooses, and cancelling stops here.
                if (d.pub == "0")
                    list.Add(d);
            }
            if (list.Count > 1)
            {
                ChooseFileFromStore c = new ChooseFileFromStore(_Licence, "Brique", list[0].def);
                if (c.ShowDialog(this) == DialogResult.OK)
                    revId = c.SelectedRev.id;
                else
                    return;
            }
            else
                revId = list[0].id;

            // The confirmation text comes from the licence client for that revision; on Yes the
            // file is published and the button stays disabled until the next selection change
            // re-evaluates the row.
            if (MessageBox.Show(FindForm(), _Licence.ConfirmPublishFile(revId), "Publier ?", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _Licence.PublishFile(revId);
                vButtonPublish.Enabled = false;
            }
        }

        /// <summary>
        /// After each list build, gathers every row's uid and makes sure a LicenceClient exists,
        /// asking for credentials when the stored ones are not accepted and stopping if the dialog
        /// is cancelled. It then loads the online revisions in a Traitment and updates the rows
        /// when that ends.
        /// </summary>
        private void browse_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            List<string> uids = new List<string>();
            foreach (BListViewItem item in (ArrayList)browse.Items)
            {
                uids.Add((string)browse.GetCustomData(item, 3)); // get uid
            }

            if (LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("CUSTOM-REPORTS-EDITOR"))
            {
                if (_Licence == null)
                {
                    if (LicenceClient.UsernameAndPasswordOk())
                    {
                        _Licence = new LicenceClient();
                    }
                    else
                    {
                        CredentialsDialog d = new CredentialsDialog();
                        if (d.ShowDialog((VForm)this.FindForm()) == DialogResult.OK)
                        {
                            LicenceClient.SetCreds(d.Username, d.Password);
                            _Licence = new LicenceClient();
                        }
                        else
                            return;
                    }
                }

                // The cache is replaced before the Traitment runs, so a lookup made before that
                // work completes finds no entry for the uid.
                _InfosByUid = new Dictionary<string, List<FileDefRelease>>();

                Traitment t = new Traitment();
                t.OnDo((source, stats) =>
                {
                    // Results are regrouped by fd.uid, so a uid with several revisions gets one
                    // list holding all of them.
                    Dictionary<string, CustomReportEditor.FileDefRelease> infos = _Licence.GetFileInfosByUids(uids);
                    foreach (CustomReportEditor.FileDefRelease fd in infos.Values)
                    {
                        if (_InfosByUid.ContainsKey(fd.uid))
                        {
                            _InfosByUid[fd.uid].Add(fd);
                        }
                        else
                        {
                            var v = new List<FileDefRelease>();
                            v.Add(fd);
                            _InfosByUid.Add(fd.uid, v);
                        }
                    }
                });
                t.OnEnd((Traitment source, Exception Error, ref bool errorOk) =>
                {
                    // On error the rows and buttons are left as they were.
                    if (Error == null)
                    {
                        foreach (BListViewItem b in (ArrayList)browse.Items)
                        {
                            // Tag is reset first, so a row loses its publish flag when none of its
                            // revisions has pub "0".
                            b.Tag = false;
                            string uid = (string)browse.GetCustomData(b, 3); // get uid

                            if (_InfosByUid.ContainsKey(uid))
                            {
                                List<CustomReportEditor.FileDefRelease> defs = _InfosByUid[uid];
                                StringBuilder sbv = new StringBuilder();

                                foreach (CustomReportEditor.FileDefRelease d in defs)
                                {
                                    if (d.pub == "0")
                                        b.Tag = true;

                                    // Each revision adds one segment: revisions with rels 1/id 10
                                    // and rels 2/id 12 give "Version 1 = Revision 10 - Version 2 =
                                    // Revision 12 - ".
                                    sbv.Append(string.Format("Version {0} = Revision {1} - ", d.rels, d.id));
                                }

                                b.data[4] = new BListViewModule(sbv.ToString());
                            }
                            else
                                b.data[4] = new BListViewModule(LoadResources.LoadPack.Translate("Fichier inexistant en ligne"));
                        }
                        // Re-evaluates the buttons for the current selection now that the Tags are
                        // set; the handler ignores its arguments, so null is passed.
                        browse_SelectedIndexChanged(null, null);
                    }
                });
                t.BeginExecute(FindForm());
            }
        }
    }
}
