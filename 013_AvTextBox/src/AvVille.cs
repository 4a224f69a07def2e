/*
 * A composite control pairs a postal-code box with a city combo and a "?" button. Leaving the code
 * box, entering an empty combo, or changing NoPays while focused runs action. action clears the
 * combo and, when both a code and a country number are set, runs RechercheVille through
 * SGBDM.Action. It then fills the combo in the completion callback and drops it down when any city
 * came back. The button opens VerifCodesPostaux and copies its city and code back on OK. On load,
 * outside design mode, both max lengths come from the "adresses" schema.
 */
using Browse;
using DesignProgress;
using logger;
using LoadResources;
using DalvaFen;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using VegaControl;
using Parametre;
using TemplateObjet.API;

namespace AvTextBox
{
    public class AvVille : VUserControl
    {
        /// <summary>
        /// Country number that scopes the lookup; while it is null, action only empties the combo.
        /// </summary>
        private long? _No_Pays = null;
        private System.ComponentModel.IContainer components = null;
        private VComboBox vComboVille;
        private VTextBox vCodePostal;
        private VButton vButton1;
        private LienSGBDM.UIs.FileSchema fileSchema1;

        public AvVille()
        {
            InitializeComponent();
        }

        public long? NoPays
        {
            get { return _No_Pays; }
            set
            {
                // The lookup runs only when the control has focus; Init sets the same field
                // without any lookup.
                _No_Pays = value;
                if (ContainsFocus)
                {
                    action();
                }
            }
        }
        /// <summary>
        /// Initialisation des données à la création du control.
        /// Ne fait que l'affectation des variables sans actions.
        /// </summary>
        /// <param name="NoPays"></param>
        /// <returns>Rien</returns>
        public void Init(long? NoPays)
        {
            _No_Pays = NoPays;
        }

        public string CodePostal
        {
            get
            {
                return vCodePostal.Text;
            }
            set
            {
                // The value is trimmed, so it must not be null.
                vCodePostal.Text = value.Trim();
            }
        }
        public string Ville
        {
            get { return vComboVille.Text; }
            // Trimmed, then formatted by StylePrenom, the same formatting RechercheVille applies
            // to each query result.
            set { vComboVille.Text = TemplateObjet.API.FormatString.StylePrenom(value.Trim()); }
        }

        private void action()
        {
            string[] liste = null;
            string cp;
            // Cleared first, so an empty code or a null country leaves the combo empty.
            vComboVille.Items.Clear();

            if ((vCodePostal.Text != "") && (_No_Pays != null))
            {
                cp = vCodePostal.Text;
                // Starts as an empty array, so the callback's AddRange has an array even if the
                // query delegate never assigns one.
                liste = new string[0];
                SGBDM.Action(this.FindForm(),
                    c => { liste = RechercheVille(c, cp, (long)_No_Pays); },
                    (Traitment t) =>
                    {
                        // The callback clears again before adding, then drops the list down only
                        // when at least one city was found.
                        lock (vComboVille)
                        {
                            vComboVille.Items.Clear();
                            vComboVille.Items.AddRange(liste);
                            if (vComboVille.Items.Count > 0)
                            {
                                vComboVille.DroppedDown = true;
                            }
                        }
                    },
                                    null);
            }
        }

        private string[] RechercheVille(ContexteMetier ContexteMetier, string code_postal, long no_pays)
        {

            // Single quotes in the code are doubled, so L'A becomes 'L''A'. no_pays goes in as a
            // number, rows with quarantaine other than 0 are left out, and results are sorted by
            // ville.
            List<string> villes = ContexteMetier.SqlList<string>("SELECT ville FROM code_postal WHERE code_poste = '" + code_postal.Replace("'", "''") + "' and no_pays = " + no_pays + " and quarantaine = 0 ORDER BY ville");
            for (int b = 0; b < villes.Count; b++)
            {
                villes[b] = FormatString.StylePrenom(villes[b]);
            }
            return villes.ToArray();
        }

        /// <summary>
        /// Wired to Leave, not Validated, so leaving the box always reruns the lookup.
        /// </summary>
        private void vCodePostal_Validated(object sender, EventArgs e)
        {
            action();
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // The button does nothing while no country is set.
            if (NoPays != null)
            {
                VerifCodesPostaux x = new VerifCodesPostaux(CodePostal, Ville, (long)NoPays);
                x.ApresParentReactive += delegate (object sender2, EventArgs e2)
                {
                    // On OK both controls are written directly, skipping the Trim and StylePrenom
                    // done by the CodePostal and Ville setters.
                    if (x.DialogResult == DialogResult.OK)
                    {
                        vComboVille.Text = x.VilleToSend;
                        vCodePostal.Text = x.CPtoSend;
                    }
                };
                x.ShowOwned(this.FindForm());
            }
        }

        private void vComboVille_Enter(object sender, EventArgs e)
        {
            // A filled list is not queried again on each entry.
            if (vComboVille.Items.Count == 0)
            {
                action();
            }
        }

        private void AvVille_Load(object sender, EventArgs e)
        {
            if (!Parametre.Params.DesignMode)
            {
                DescriptionChamp current = fileSchema1.InfoTable.Champs.ReturnObject("ville");
                if (current == null)
                {
                    // A missing column stops loading with an exception instead of leaving
                    // MaxLength unset.
                    throw new FENBEZO_Exception(16777219, LoadPack.StringFormat("Le champ \"Ville\" n'existe pas dans la table Adresses"));
                }
                vComboVille.MaxLength = (int)current.Taille;

                DescriptionChamp current2 = fileSchema1.InfoTable.Champs.ReturnObject("code_postal");
                if (current2 == null)
                {
                    throw new FENBEZO_Exception(16777219, LoadPack.StringFormat("Le champ \"code_postal\" n'existe pas dans la table Adresses"));
                }
                vCodePostal.MaxLength = (int)current2.Taille;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vComboVille = new VComboBox();
            this.vCodePostal = new VTextBox();
            this.vButton1 = new VButton();
            this.fileSchema1 = new LienSGBDM.UIs.FileSchema(this.components);
            this.SuspendLayout();
            // 
            // vComboVille
            // 
            this.vComboVille.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vComboVille.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.vComboVille.BackColor_ligne2 = SystemColors.Window;
            this.vComboVille.DrawMode = DrawMode.OwnerDrawFixed;
            this.vComboVille.ForeColor_ligne1 = SystemColors.WindowText;
            this.vComboVille.ForeColor_ligne2 = SystemColors.WindowText;
            this.vComboVille.FormattingEnabled = true;
            this.vComboVille.Location = new Point(66, 0);
            this.vComboVille.Name = "vComboVille";
            this.vComboVille.Size = new Size(220, 21);
            this.vComboVille.TabIndex = 1;
            this.vComboVille.Enter += new EventHandler(this.vComboVille_Enter);
            // 
            // vCodePostal
            // 
            this.vCodePostal.ForceColor = false;
            this.vCodePostal.Location = new Point(0, 0);
            this.vCodePostal.Name = "vCodePostal";
            this.vCodePostal.Size = new Size(60, 20);
            this.vCodePostal.SupportTransparency = false;
            this.vCodePostal.TabIndex = 0;
            this.vCodePostal.TextInterieur = "";
            this.vCodePostal.Leave += new EventHandler(this.vCodePostal_Validated);
            // 
            // vButton1
            // 
            this.vButton1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vButton1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = null;
            this.vButton1.Location = new Point(287, 0);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new Size(21, 21);
            this.vButton1.TabIndex = 2;
            this.vButton1.TabStop = false;
            this.vButton1.Text = "?";
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new EventHandler(this.vButton1_Click);
            // 
            // fileSchema1
            // 
            this.fileSchema1.Table = "adresses";
            // 
            // AvVille
            // 
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vComboVille);
            this.Controls.Add(this.vCodePostal);
            this.Name = "AvVille";
            this.Size = new Size(308, 21);
            this.Load += new EventHandler(this.AvVille_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
