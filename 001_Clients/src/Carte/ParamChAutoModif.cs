/*
 * Edits one row of the paramchauto table through a MetierParamCHAuto business object, which is
 * loaded by ModificationMetier or created by CreationMetier. When the host form is shown, _Affecte
 * copies the object's options, dates, stores and tiers into the tab controls. _ControlAffichage
 * then enables, disables, relabels or removes controls according to the selected generation type
 * and the filter checkbox. PrepareData copies everything back, and CheckData turns the object's
 * error codes into hotspot markers on the matching controls. The _lecture flag keeps change events
 * from re-running the layout until that first fill is done.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using AvForm.VirtualForms;
using AvTextBox;
using Clients.Carte;
using ExtractionWindow;
using Filters;
using Listes;
using LoadResources;
using LienSGBDM;
using LienSGBDM.UIs;
using logger;
using Parametrage.Controls;
using Parametre;
using torbeZo;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateRecord;
using VegaControl;

namespace Clients.Carte
{
    public partial class ParamChAutoModif : RecordMetier
    {
        /// <summary>
        /// Set by ModificationMetier or CreationMetier; every other method reads it, so one of
        /// those must have run first.
        /// </summary>
        private MetierParamCHAuto _MetierParamCHAuto;
        /// <summary>
        /// Stays false until the Shown handler has filled the controls, so events raised while
        /// filling them are ignored by _DataChanged.
        /// </summary>
        private bool _lecture;
        /// <summary>
        /// Holds the hotspot markers added for error codes 3 and 4 so that _SuppErreur can close
        /// them before the next check.
        /// </summary>
        List<VCtrlHotSpot> _ListeErreur = new List<VCtrlHotSpot>();

        public ParamChAutoModif()
        {
            InitializeComponent();
            // Adds a numeric entry control to the tier list, whose Seuil and Remise columns are
            // marked editable in the designer.
            ListeChAutoSeuil.ControlSaisies.Add(new AvRControlNumerique());
            // Limits the filter component's query to critmod joined with modele on no_modele.
            extractComponent1.FilterQuery("FROM critmod AS c LEFT JOIN modele AS m USING(no_modele)");
        }

        protected override RepMetier.CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Loads the existing record whose key is _Reference converted to a string.
            _MetierParamCHAuto = MetierParamCHAuto.LoadFromParamCHAuto(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
            return _MetierParamCHAuto;
        }

        protected override RepMetier.CMetier CreationMetier()
        {
            _MetierParamCHAuto = new MetierParamCHAuto();
            return _MetierParamCHAuto;
        }

        protected override string GetSQLTableName()
        {
            return "paramchauto";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création bons de remise automatique en fin de ticket");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification bons de remise automatique en fin de ticket");
        }

        protected override bool CheckData()
        {
            // Closes the markers left by the previous check before new ones are placed.
            _SuppErreur();
            // The business object reports each error through the delegate with a code. 1 marks the
            // name box, 2 the tier count, 3 the tier list and 4 the type combo; any other code
            // gets no marker.
            return _MetierParamCHAuto.CheckData(new ContexteFrontEnd(new ProgressTraitment()), delegate (object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    case (1):
                        {
                            new VCtrlHotSpot(vLibelle, 150994945);
                            break;
                        }
                    case (2):
                        {
                            new VCtrlHotSpot(vChAutoPaliers, 150994945);
                            break;
                        }
                    case (3):
                        {
                            _ListeErreur.Add(new VCtrlHotSpot(ListeChAutoSeuil, 150994977));
                            break;
                        }
                    case (4):
                        {
                            _ListeErreur.Add(new VCtrlHotSpot(avAction, 150994977));
                            break;
                        }
                }
            });
        }

        protected override void DataLoaded(object LoadedData)
        {
            // The order matters: _ControlAffichage reads the type that _Affecte has just selected
            // in avAction.
            _Affecte();
            _ControlAffichage();
        }

        private void _Affecte()
        {
            // In the designer there is no business object to read, so nothing is filled.
            if (Params.DesignMode)
            {
                return;
            }

            vLibelle.Text = _MetierParamCHAuto.GetParamCHAutoLibelle();
            avDateNulldeb.DateNext = _MetierParamCHAuto.GetDateDebut();
            avDateNullfin.DateNext = _MetierParamCHAuto.GetDateFin();
            var option = _MetierParamCHAuto.OptionChAuto;
            extractComponent1.XMLFilter = option.DonneeFiltre;
            vCheckFiltre.Checked = option.Filtre;
            vChAutoPaliers.ValueInt = option.NbPalier;
            vChAutoRepate.Checked = option.Repeat;
            vSansRemise.Checked = option.SansRemise;
            vSansFedilisation.Checked = option.SansFidelite;
            vCheckArtErr.Checked = option.ArtErr;
            avAction.SelectedItem = option.TypeChAuto;
            avOptionCalcul.SelectedItem = option.CalculChAuto;

            vDDxjour.Checked = option.DDEnJour;
            vDDDatefixe.Checked = !option.DDEnJour;
            vDDNjour.ValueInt = option.DDNJour;
            avDDDatefixe.Date = option.DDDateFixe;

            vDFxjour.Checked = option.DFEnJour;
            vDFDatefixe.Checked = !option.DFEnJour;
            vDFNjour.ValueInt = option.DFNJour;
            avDFDatefixe.Date = option.DFDateFixe;

            // Arrondi is read and written under the same lock on controlArrondi1, here and in
            // PrepareData.
            lock (controlArrondi1)
            {
                controlArrondi1.Arrondi = option.Arrondi;
            }

            // Rebuilds the rows from the stored tiers, numbered from 1, then pads or trims them to
            // the tier count.
            ListeChAutoSeuil.Items.Clear();
            for (int i = 0; i < option.Paliers.Count; i++)
            {
                ListeChAutoSeuil.Items.Add(new BListViewItem(new object[] { i + 1, option.Paliers[i].Seuil, option.Paliers[i].Remise }));
            }
            _Controle_listeChAuto(ListeChAutoSeuil);
        }

        /// <summary>
        /// Makes the row count equal the value of vChAutoPaliers by removing rows from the end or
        /// adding rows with seuil 0 and remise 0. For example, 2 rows and a value of 4 adds rows 3
        /// and 4. A value of 1 keeps only row 1, and 0 empties the list.
        /// </summary>
        private void _Controle_listeChAuto(BListView liste)
        {
            if (liste.Items.Count > vChAutoPaliers.ValueInt)
            {
                while (liste.Items.Count > vChAutoPaliers.ValueInt)
                {
                    liste.Items.RemoveAt(liste.Items.Count - 1);
                }
            }
            else if (liste.Items.Count < vChAutoPaliers.ValueInt)
            {
                while (liste.Items.Count < vChAutoPaliers.ValueInt)
                {
                    liste.Items.Add(new BListViewItem(new object[] { liste.Items.Count + 1, 0, 0 }));
                }
            }
        }

        protected override void PrepareData()
        {
            base.PrepareData();

            var option = _MetierParamCHAuto.OptionChAuto;
            option.DonneeFiltre = extractComponent1.XMLFilter;
            option.Filtre = vCheckFiltre.Checked;
            option.NbPalier = vChAutoPaliers.ValueInt;
            option.Repeat = vChAutoRepate.Checked;
            option.SansRemise = vSansRemise.Checked;
            option.SansFidelite = vSansFedilisation.Checked;
            option.ArtErr = vCheckArtErr.Checked;
            // Both combos must hold a value of their enum here, or the casts throw.
            option.TypeChAuto = (TypeChAuto)avAction.SelectedItem;
            option.CalculChAuto = (CalculChAuto)avOptionCalcul.SelectedItem;

            option.DDEnJour = vDDxjour.Checked;
            option.DDNJour = vDDNjour.ValueInt;
            // Only the date part is kept; any time of day is dropped.
            option.DDDateFixe = avDDDatefixe.Date.Date;

            option.DFEnJour = vDFxjour.Checked;
            option.DFNJour = vDFNjour.ValueInt;
            option.DFDateFixe = avDFDatefixe.Date.Date;

            lock (controlArrondi1)
            {
                option.Arrondi = controlArrondi1.Arrondi;
            }

            // Tiers are rebuilt in row order from columns 1 and 2 converted to decimal. The row
            // number in column 0 is not stored.
            option.Paliers.Clear();
            for (int i = 0; i < ListeChAutoSeuil.Items.Count; i++)
            {
                option.Paliers.Add(new TOptionChAuto.TPaliers(Convert.ToDecimal(ListeChAutoSeuil.Items[i].data[1].donnee), Convert.ToDecimal(ListeChAutoSeuil.Items[i].data[2].donnee)));
            }

            _MetierParamCHAuto.SetParamCHAutoLibelle(vLibelle.Text);
            // Stores are taken from the multi-store control's current selection.
            _MetierParamCHAuto.SetMagasin(avMultiMagasin.GetListMags());
            _MetierParamCHAuto.SetDateDebut(avDateNulldeb.DateNext);
            _MetierParamCHAuto.SetDateFin(avDateNullfin.DateNext);
        }

        private void _ControlAffichage()
        {
            if (Params.DesignMode)
            {
                return;
            }
            // With type aucun, the calculation options and all tier controls are disabled and the
            // Arrondi tab is removed.
            if (((TypeChAuto)avAction.SelectedItem) == TypeChAuto.aucun)
            {
                avOptionCalcul.Enabled = false;
                vSansFedilisation.Enabled = false;
                vSansRemise.Enabled = false;
                vChAutoPaliers.Enabled = false;
                vChAutoRepate.Enabled = false;
                ListeChAutoSeuil.Enabled = false;

                if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
                {
                    vTabTypeCarte.TabPages.Remove(vTArrondi);
                }
            }
            else
            {
                avOptionCalcul.Enabled = true;
                vSansFedilisation.Enabled = true;
                vSansRemise.Enabled = true;
                vChAutoPaliers.Enabled = true;
                vChAutoRepate.Enabled = true;
                ListeChAutoSeuil.Enabled = true;
            }

            // For remiseva the second tier column reads Remise and Arrondi is hidden. For remisepr
            // and remise999 the column reads as a percentage and Arrondi is shown. Other types
            // leave the column and tab as they were.
            if (((TypeChAuto)avAction.SelectedItem) == TypeChAuto.remiseva)
            {
                bChPalier.Montrer();
                bChPalier.Text = LoadPack.Translate("Remise");

                if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
                {
                    vTabTypeCarte.TabPages.Remove(vTArrondi);
                }
                // Invalidate redraws the list so the new column header text appears.
                ListeChAutoSeuil.Invalidate();
            }
            else if (((TypeChAuto)avAction.SelectedItem) == TypeChAuto.remisepr
                || ((TypeChAuto)avAction.SelectedItem) == TypeChAuto.remise999)
            {
                bChPalier.Montrer();
                bChPalier.Text = LoadPack.Translate("Pourcentage de remise");

                // The IndexOf check keeps the tab from being added twice; when added again, it
                // goes at the end of the tab strip.
                if (vTabTypeCarte.TabPages.IndexOf(vTArrondi) < 0)
                {
                    vTabTypeCarte.TabPages.Add(vTArrondi);
                }

                ListeChAutoSeuil.Invalidate();
            }

            // The filter editor and the erroneous-articles option are usable only while the filter
            // checkbox is ticked.
            if (vCheckFiltre.Checked)
            {
                filters.Enabled = true;
                vCheckArtErr.Enabled = true;
            }
            else
            {
                filters.Enabled = false;
                vCheckArtErr.Enabled = false;
            }
        }

        private void _DataChanged(object sender, EventArgs e)
        {
            // Before the first fill, changes come from code rather than the user, so the layout is
            // left alone.
            if (_lecture)
            {
                _ControlAffichage();
            }
        }

        private void avMultiMagasin_BrowseGenerated(object sender, EventArgs e)
        {
            if (Params.DesignMode)
            {
                return;
            }
            // A new record starts with every store selected. An existing one preselects the stores
            // stored on the business object.
            if (IsInCreation)
            {
                avMultiMagasin.SelectTousMagasin();
            }
            else
            {
                List<string> listMag = new List<string>();
                foreach (string mag in _MetierParamCHAuto.GetSMagasins())
                    listMag.Add(mag);

                avMultiMagasin.IncludeListMags(listMag);
            }
        }

        private void vChAutoPaliers_DataChanged(object sender, EventArgs e)
        {
            // Keeps the tier rows in step with the tier count as the user changes it.
            _Controle_listeChAuto(ListeChAutoSeuil);
        }

        private void _SuppErreur()
        {
            // Entries are never removed from the list, so markers closed earlier stay in it and
            // are skipped by the Closed check.
            foreach (VCtrlHotSpot alerte in _ListeErreur)
            {
                if ((alerte != null) && !(alerte.Closed))
                {
                    alerte.Close();
                }
            }
        }

        private void ParamChAutoModif_Load(object sender, EventArgs e)
        {
            // Filling is deferred until the host form is shown, so FindForm must return a form at
            // Load. _lecture is set last, so the fill itself does not trigger _DataChanged.
            FindForm().Shown += delegate (object sender2, EventArgs e2)
              {
                  _Affecte();
                  _ControlAffichage();
                  vLibelle.Focus();
                  _lecture = true;
              };
        }

        private void vDDxjour_CheckedChanged(object sender, EventArgs e)
        {
            // Only one of the two inputs is usable at a time: the day count when the X-days option
            // is checked, the fixed date otherwise. The same holds for the end date below.
            vDDNjour.Enabled = vDDxjour.Checked;
            avDDDatefixe.Enabled = !vDDxjour.Checked;
        }

        private void vDFxjour_CheckedChanged(object sender, EventArgs e)
        {
            vDFNjour.Enabled = vDFxjour.Checked;
            avDFDatefixe.Enabled = !vDFxjour.Checked;
        }
    }
}
