/*
 * A composite control that picks one collection, or all of them, from a checkbox, a lookup box and
 * previous/next arrow buttons. RemplissageTColl or RemplissageTCollNoThread runs a query that
 * fills a position-indexed list and a number-to-label dictionary, then sets the ready flag that
 * the arrow buttons need before they move. Checking the box saves the current choice, sets the
 * lookup to "-1" and shows the checkbox label in it. Unchecking restores the saved choice. Both
 * the checkbox and the lookup box route through avRechFileColl_DataValidated, which raises
 * DataChanged only when the choice differs from the last remembered one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using AvTextBox;

using DesignProgress;

using LoadResources;

using Parametre;

using VegaControl;

namespace AvTextBox
{
    public partial class AvCollection : VegaControl.VUserControl, IHotModifiableCtrl

    {
        /// <summary>
        /// Text shown both on the checkbox and in the lookup box while all collections are
        /// selected. Intitule puts the translated default back when it is given an empty string.
        /// </summary>
        private string _DefaultValue = LoadPack.Translate("Toutes les co&llections");
        /// <summary>
        /// Keys are consecutive positions 0..Count-1 in query order, so the previous/next buttons
        /// can step and wrap by index.
        /// </summary>
        private Dictionary<int, ShemaColl> HListeColl = new Dictionary<int, ShemaColl>();

        /// <summary>
        /// Maps collection number to label. When a number repeats, the first label read is kept.
        /// </summary>
        public readonly Dictionary<long, String> DicCollection = new Dictionary<long, string>();

        private bool _bHideCheckBox = false;
        /// <summary>
        /// Last non-null choice that raised DataChanged. DataValidated compares against it, and
        /// unchecking the box uses it as a fallback.
        /// </summary>
        private long? _old_choix;

        /// <summary>
        /// Choice saved when the box is checked, so it can be put back when the box is unchecked.
        /// </summary>
        private long? _avt_check;

        /// <summary>
        /// Indique si toutes les collections sont sélectionnées
        /// </summary>
        [Description("Retourne ou définit si toutes les collections sont sélectionnées")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return vCheckBox1.Checked;
            }
            set
            {
                vCheckBox1.Checked = value;
            }
        }

        /// <summary>
        /// Indique si le checkbox de sélection de toutes les collections est caché
        /// </summary>
        [Description("Retourne ou définit si le checkbox de sélection de toutes les collections doit être caché")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool HideCheckBox
        {
            get
            {
                return _bHideCheckBox;
            }
            set
            {
                _bHideCheckBox = value;
                // A hidden checkbox is laid out as width 0, which moves the lookup box to x = 0.
                if (_bHideCheckBox)
                {
                    vCheckBox1.Hide();
                    ResizeFromCheckBox(0);
                }
                else
                {
                    vCheckBox1.Show();
                    ResizeFromCheckBox(vCheckBox1.Width);
                }
                // While the checkbox is hidden, UpdateUI keeps the lookup and arrows enabled even
                // if Checked is true.
                UpdateUI();
            }
        }

        /// <summary>
        /// Renseigne l'intitulé
        /// </summary>
        [Description("Retourne ou définit l'intitulé du checkbox")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue("Toutes les collections")]
        public string Intitule
        {
            get
            {
                return vCheckBox1.Text;
            }

            set
            {
                // Réaffecter la valeur par défaut si vide
                if(value=="")
                {
                    _DefaultValue = LoadPack.Translate("Toutes les co&llections");
                }
                else
                {
                    _DefaultValue = value;
                }
                vCheckBox1.Text = _DefaultValue;
                // The lookup box only shows the label while checked; otherwise it holds a real
                // collection and is left alone.
                if (vCheckBox1.Checked)
                    avRechFileColl.Text = TemplateObjet.API.FormatString.FiltreEtCommercial(_DefaultValue);
            }
        }

        /// <summary>
        /// Longueur de l'intitullé du checkbox
        /// </summary>
        [Description("Retourne ou définit la longueur de l'intitulé du checkbox (en px)")]
        [Category("Base")]
        [Browsable(true)]
        [DefaultValue(124)]
        public int LongueurIntitule
        {
            get
            {
                return vCheckBox1.Width;
            }

            set
            {
                // Widths below 143 px are raised to it; for example, 100 becomes 143.
                if (value < 143) value = 143;
                vCheckBox1.Width = value;
                ResizeFromCheckBox(value);
            }
        }

        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String Choix
        {
            get
            {
                return avRechFileColl.Choix;
            }

            set
            {
                avRechFileColl.Choix = value;
            }
        }

        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String Libelle
        {
            get
            {
                return (avRechFileColl.Text);
            }
        }

        [Description("Evénement produit lors du changement de la sélection")]
        [Category("Polaris Event")]
        [Browsable(true)]

        public event EventHandler DataChanged;

        public AvCollection()
        {
            InitializeComponent();

            // Fixed height and width styles stop automatic scaling from changing the control's
            // size.
            SetStyle(ControlStyles.FixedHeight | ControlStyles.FixedWidth, true);
        }

        /// <summary>
        /// Lays the children out from the right edge. With the designer sizes (Width 309, buttons
        /// 21), Suivant goes to x 288 and Precedent to x 267. When larg is 0, the lookup box starts
        /// at x 0 with width 265.
        /// </summary>
        private void ResizeFromCheckBox(int larg)
        {
            if (larg == 0)
            {
                int i = Width;
                i -= vSuivant.Width;
                vSuivant.Location = new Point(i, vSuivant.Location.Y);
                i -= vPrecedent.Width;
                vPrecedent.Location = new Point(i, vPrecedent.Location.Y);

                i -= 2;
                avRechFileColl.Location = new Point(0, avRechFileColl.Location.Y);
                avRechFileColl.Width = i;
            }
            else
            {
                // Minimum width needed for the checkbox, both buttons and margins. With larg 153
                // this gives c = 207 and l = 102, so the lookup box is 112 wide at x 153.
                int c = 10 + larg + vPrecedent.Width + vSuivant.Width + 2;
                int l = Width - c;
                MinimumSize = new Size(c, MinimumSize.Height);
                vCheckBox1.Width = larg;
                int i = Width;
                i -= vSuivant.Width;
                vSuivant.Location = new Point(i, vSuivant.Location.Y);
                i -= vPrecedent.Width;
                vPrecedent.Location = new Point(i, vPrecedent.Location.Y);

                i -= 2;
                avRechFileColl.Location = new Point(larg, avRechFileColl.Location.Y);
                avRechFileColl.Width = l + 10;
            }
        }

        /// <summary>
        /// Met à jour l'état des flèches en fonction de l'état de la checkbox
        /// et du nombre de collections
        /// </summary>
        private void UpdateUI()
        {
            try
            {
                // The try/finally ensures ResumeLayout runs even if setting Enabled throws.
                SuspendLayout();
                // The lookup box and arrows are usable whenever a single collection can be chosen,
                // that is when the checkbox is hidden or unchecked.
                bool bEnabled = (_bHideCheckBox || !vCheckBox1.Checked);
                avRechFileColl.Enabled = bEnabled;
                vPrecedent.Enabled = bEnabled;
                vSuivant.Enabled = bEnabled;
            }
            finally
            {
                ResumeLayout();
            }
        }



        public void RemplissageTColl(Form windows)
        {
            Traitment RemplissageTCollThreaded = new Traitment();
            // The fill runs inside the Traitment started on the given form, which passes itself to
            // RemplissageTCollNoThread.
            RemplissageTCollThreaded.TraitmentProc += delegate (DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                RemplissageTCollNoThread(Source);
            };
            RemplissageTCollThreaded.BeginExecute(windows);
        }


        public void RemplissageTCollNoThread(Traitment InitTraitment)
        {
            RepGestionSQL.SQLDirectReader SqlDirectReader = InitTraitmentRemplissage();
            // Set before Execute so the read runs with ThrowErrors enabled on this Traitment.
            InitTraitment.ThrowErrors = true;
            SqlDirectReader.Execute(InitTraitment);
        }


        RepGestionSQL.SQLDirectReader InitTraitmentRemplissage()
        {
            // Ordering by date_debut gives the positions in HListeColl, so previous/next move
            // through collections by start date.
            RepGestionSQL.SQLDirectReader SqlGridLineReader = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, LoadPack.Translate("Récupération de la liste des collections"), "SELECT no_collection, libelle FROM collection ORDER BY date_debut");

            // The read result is consumed by RemplissageTColl_DatasTraitment, which fills both
            // collections.
            SqlGridLineReader.DatasTraitment += RemplissageTColl_DatasTraitment;

            return (SqlGridLineReader);
        }

        private void RemplissageTColl_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            int n = 0;
            // Both collections are cleared first, so a reload replaces the data instead of adding
            // to it.
            HListeColl.Clear();
            DicCollection.Clear();

            while (SqlDataResult.DataReader.Read())
            {
                // CancelCheck on every row lets a cancelled Traitment stop the loop.
                Reader.CancelCheck();
                ShemaColl shColl = new ShemaColl();
                shColl.No_Collection = SqlDataResult.DataReader.GetString(0);
                shColl.Nom_Collection = SqlDataResult.DataReader.GetString(1);
                HListeColl.Add(n, shColl);
                n = (n + 1);
                // The number read as a string is converted to long for the key, so a non-numeric
                // no_collection throws here.
                if (!DicCollection.ContainsKey(Convert.ToInt64(shColl.No_Collection)))
                {
                    DicCollection.Add(Convert.ToInt64(shColl.No_Collection), shColl.Nom_Collection);
                }

            }
            // Set only after every row has been read, so the arrow buttons never move through a
            // partially filled list.
            _TableauCollPret = true;
        }

        public bool _TableauCollPret;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TableauCollPret
        {
            get
            {
                return _TableauCollPret;
            }
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
            if (!Params.DesignMode)
            {

                if (vCheckBox1.Checked)
                {
                    // The current choice is saved before "-1" replaces it, so unchecking can
                    // restore it.
                    _avt_check = avRechFileColl.NextGenChoix;
                    avRechFileColl.Choix = "-1";
                    avRechFileColl.Text = TemplateObjet.API.FormatString.FiltreEtCommercial(_DefaultValue);
                }
                else
                {
                    avRechFileColl.InitText("");
                    // If nothing was saved when checking, the last choice that raised DataChanged
                    // is used instead.
                    if (_avt_check == null)
                        _avt_check = _old_choix;
                    avRechFileColl.NextGenChoix = _avt_check;
                    avRechFileColl.SelectAll();
                    // Cleared so the restored choice compares as a change in the DataValidated
                    // call below.
                    _old_choix = null;
                }
                // Called directly so toggling the checkbox raises DataChanged through the same
                // comparison as an edit in the lookup box.
                avRechFileColl_DataValidated(avRechFileColl, EventArgs.Empty);
            }
        }

        private void vPrecedent_Click(object sender, EventArgs e)
        {
            if (_TableauCollPret)
            {
                // Si pas de collection
                if (HListeColl.Count == 0)
                    return;

                // Recherche de la collection en cours
                int n = 0;
                // Finds the position whose number matches Choix as a string. If nothing matches, n
                // stays 0.
                foreach (var item in HListeColl)
                {
                    if (item.Value.No_Collection == avRechFileColl.Choix)
                    {
                        n = item.Key;
                        break;
                    }
                }
                // Collection précédente
                if (n == 0)
                    n = HListeColl.Count - 1;
                else
                    n--;
                avRechFileColl.Choix = HListeColl[n].No_Collection;
            }
        }

        private void vSuivant_Click(object sender, EventArgs e)
        {
            if (_TableauCollPret)
            {
                // Si pas de collection
                if (HListeColl.Count == 0)
                    return;

                // Recherche de la collection en cours
                int n = 0;
                // Same search as vPrecedent_Click. If nothing matches, n stays 0, so the step
                // lands on position 1.
                foreach (var item in HListeColl)
                {
                    if (item.Value.No_Collection == avRechFileColl.Choix)
                    {
                        n = item.Key;
                        break;
                    }
                }
                // Collection suivante
                if (n == HListeColl.Count - 1)
                    n = 0;
                else
                    n++;
                avRechFileColl.Choix = HListeColl[n].No_Collection;
            }
        }

        /// <summary>
        /// Sélectionne le texte afin d'aider le programmeur
        /// </summary>
        public void SelectToCorrect()
        {
            avRechFileColl.SelectToCorrect();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys are only handled while a single collection can be chosen. Returning true
            // consumes the key so it does not reach the child controls.
            if (!vCheckBox1.Checked)
            {
                switch (keyData)
                {
                    case Keys.Home:
                        // Home and End check only that the list has entries, not the ready flag.
                        if (HListeColl.Count > 0)
                        {
                            avRechFileColl.Choix = HListeColl[0].No_Collection;
                        }
                        return (true);
                    case Keys.End:
                        if (HListeColl.Count > 0)
                        {
                            avRechFileColl.Choix = HListeColl[HListeColl.Count - 1].No_Collection;
                        }
                        return (true);
                    // PageDown steps back and PageUp steps forward, through the buttons' click
                    // handlers and their ready-flag check.
                    case Keys.PageDown:
                        vPrecedent.PerformClick();
                        return (true);
                    case Keys.PageUp:
                        vSuivant.PerformClick();
                        return (true);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void avRechFileColl_DataValidated(object sender, EventArgs e)
        {
            // Compares nullable longs. A null choice raises the event but is not remembered: with
            // _old_choix at 5, two null choices in a row each raise DataChanged.
            if(_old_choix != avRechFileColl.NextGenChoix)
            {
                DataChanged?.Invoke(this, EventArgs.Empty);
                avRechFileColl.SelectAll();
                if (avRechFileColl.NextGenChoix != null)
                    _old_choix = avRechFileColl.NextGenChoix;
            }
        }

        /// <summary>
        /// Demande le déclenchement de l'évenement datachanged
        /// </summary>
        public void OnDataChanged ()
        {
            // Raises the event unconditionally, without comparing to or updating _old_choix.
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both fields hold strings. The number is compared with Choix as text and converted to
        /// long only for DicCollection.
        /// </summary>
        public struct ShemaColl
        {
            public string No_Collection;
            public string Nom_Collection;
        }
    }
}
#pragma warning restore CS1591
#pragma warning restore SA1404
#pragma warning restore SA1503
#pragma warning restore SA1507
#pragma warning restore SA1649
