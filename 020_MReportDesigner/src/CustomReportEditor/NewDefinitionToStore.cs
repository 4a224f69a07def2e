/*
 * Lets the user publish a definition of a given remote file type to a store through a
 * LicenceClient: choose an existing category or type a new one, set a title, and optionally change
 * the uid. On load, a Traitment job fetches the categories and adds them to the combo after a
 * "new" sentinel entry whose id is "-1". Selecting that entry enables the free-text category box.
 * OK runs a second Traitment that calls InsertDef; on success it exposes the result in NewDef and
 * closes with OK, and on failure it resets NewDef to null and shows the error.
 */
using ObnoTor;
using DesignProgress;
using LoadResources;
using DalvaFen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;

namespace MReportDesigner.CustomReportEditor
{
    /// <summary>
    /// Permet d'exporter une définition de fichier dans un magasin de fichier
    /// </summary>
    public partial class NewDefinitionToStore : VForm
    {
        private LicenceClient _Client;
        private string _Uid;
        private TypeRemoteFile _Type;
        private string _Title;
        /// <summary>
        /// The caller reads this after an OK close; it is null when the insert failed and unset if
        /// the dialog was cancelled.
        /// </summary>
        public FileDefInfos NewDef;

        public NewDefinitionToStore(LicenceClient Client, TypeRemoteFile Type, string Uid, string Title)
        {
            InitializeComponent();
            _Client = Client;
            _Type = Type;
            _Uid = Uid;
            _Title = Title;

            // Prefills the uid box; its TextChanged handler keeps _Uid in sync, so any edit
            // replaces the value passed in.
            vTextBoxUid.Text = _Uid;
            vTextBoxTitle.Text = _Title;
            vLabelTitre.Text = LoadPack.StringFormat("Exporter un(e) {0} sur le magasin de fichiers", EnumDescription.ReturnDescription(Type).ToLower());
        }

        private void NewDefToStore_Load(object sender, EventArgs e)
        {
            var TraitmentClass = new Traitment();
            List<FileCatInfo> Cats = new List<FileCatInfo>();

            // Cats is a captured local: the work step replaces it with the client's list and the
            // completion step reads it. With no client it stays the empty list.
            TraitmentClass.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                if (_Client != null)
                    Cats = _Client.GetCats();
            };

            TraitmentClass.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // The sentinel is added before the fetched categories, so it is always at index 0
                // and present even when the fetch returns null or nothing.
                FileCatInfo newCat = new FileCatInfo();
                newCat.id = "-1";
                newCat.title = LoadPack.Translate("Nouvelle...");
                vComboBoxCats.Items.Add(newCat);

                // Liste des catégories
                if (Cats != null && Cats.Count > 0)
                    vComboBoxCats.Items.AddRange(Cats.ToArray());
            };

            TraitmentClass.BeginExecute(this);
        }

        /// <summary>
        /// Button Annuler
        /// </summary>
        private void vButtonClose_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Abort;
            Close();
        }

        /// <summary>
        /// Sélection d'une catégorie
        /// </summary>
        private void vComboBoxCats_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When nothing is selected, the new-category box keeps its current enabled state.
            if (vComboBoxCats.SelectedItem != null)
                if (((FileCatInfo)vComboBoxCats.SelectedItem).id == "-1")
                {
                    vTextBoxNewCat.Enabled = true;
                }
                else
                {
                    vTextBoxNewCat.Enabled = false;
                }
        }

        /// <summary>
        /// Bouton Ok
        /// </summary>
        private void vButtonOk_Click(object sender, EventArgs e)
        {
            string cat = "";
            // The enabled state of the new-category box, set by the selection handler, decides
            // where the category comes from; for an existing category its title, not its id, is
            // sent.
            if (vTextBoxNewCat.Enabled)
            {
                cat = vTextBoxNewCat.Text;
            }
            else
            {
                cat = ((FileCatInfo)vComboBoxCats.SelectedItem).title;
            }

            _Title = vTextBoxTitle.Text;
            // An empty title just returns, leaving the dialog open with no message.
            if (_Title == "")
                return;

            var TraitmentClass = new Traitment();

            TraitmentClass.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                NewDef = new FileDefInfos();
                NewDef.cat = cat;
                NewDef.title = _Title;
                NewDef.uid = _Uid;
                // The other fields are set before InsertDef runs, so id is the only field that
                // depends on the call succeeding; on error the completion step discards the whole
                // object.
                NewDef.id = _Client.InsertDef(_Uid, _Title, cat, _Type);
            };

            TraitmentClass.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    NewDef = null;
                    MessageBox.Show(this, LoadPack.Translate("Erreur lors de l'insertion de la définition de fichier : " + Error.Message));
                }
            };

            TraitmentClass.BeginExecute(FindForm());
        }

        /// <summary>
        /// Changement d'UID
        /// </summary>
        private void vTextBoxUid_TextChanged(object sender, EventArgs e)
        {
            _Uid = vTextBoxUid.Text;
        }
    }
}
