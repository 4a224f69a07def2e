/*
 * Loads and saves the settings of a scheduled sales-update task. LoadFromString turns a
 * CronArgsMajVente XML string into the state of the store selector, the cash register range, the
 * all-registers box and the NF525 correction panel. SaveToString checks those controls, writes
 * their values back into the same ParameCaisse object and serializes it again. An empty string
 * from SaveToString means the input was rejected. Under a licence for at most one store, both
 * directions select every store in avMagasin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ObnoTor;
using LienSGBDM;
using LienSGBDM.UIs;
using Ventes.Statistiques;
using VegaControl;
using evroBex;
using TemplateObjet;
using DalvaFen;
using RepMetier;

namespace Ventes
{
	public class ArgsMajVente : VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
	{
		private IContainer components = null;

		private AvControl.AvMultiMag avMagasin;

		private SchemaNumericUpDown vCaisseFin;

		private SchemaNumericUpDown vCaisseDeb;

		private VLabel vLabel2;

		private VLabel vLabel3;

		private VLabel vLabel4;

		private VCheckBox vAllCaisse;

		private VGroupBox vGroupBox1;

		private ControlCorrectionNF525 controlCorrection1;

        #region ICronConfControl
        /// <summary>
        /// Shared by load, save and the BrowseGenerated handler. SaveToString changes its
        /// ParameCaisse in place, so any field the controls do not set keeps the value that was
        /// loaded.
        /// </summary>
        private CronArgsMajVente _CronArgsMajVente = new CronArgsMajVente();

        public ArgsMajVente()
        {
            InitializeComponent();
        }

        public void LoadFromString(String XML)
        {
            // A null result is replaced with a default instance just below. Both GeneListe calls
            // run before any saved values are pushed into the controls.
            this._CronArgsMajVente = SerializableXml<CronArgsMajVente>.LoadFromXML(XML);
            controlCorrection1.GeneListe();
            avMagasin.GeneListe();
            if (_CronArgsMajVente == null)
                _CronArgsMajVente = new CronArgsMajVente();
            var _ParameCaisse = _CronArgsMajVente.ParameCaisse;
            if (_ParameCaisse.ListMagasin != null)
                avMagasin.IncludeListMags(_ParameCaisse.ListMagasin);
            vCaisseDeb.ValueInt = _ParameCaisse.CaisseDeb;
            vCaisseFin.ValueInt = _ParameCaisse.CaisseFin;
            vAllCaisse.Checked = _ParameCaisse.AllCaisse;
            if (LienSGBDM.SGBDM.Replicateur.CurrentLicence.Magasins <= 1)
                avMagasin.SelectTousMagasin();
            controlCorrection1.OptionAuto = _ParameCaisse.OptionAuto;
            // A non-empty sub-family code turns CheckRFS on. A null or "" code turns it off and
            // clears the code, so the box and the code stay consistent.
            if(_ParameCaisse.No_SousFamille != "" && _ParameCaisse.No_SousFamille != null)
            {
                controlCorrection1.No_Sous_Famille = _ParameCaisse.No_SousFamille;
                controlCorrection1.CheckRFS = true;
            }
            else
            {
                controlCorrection1.CheckRFS = false;
                controlCorrection1.No_Sous_Famille = "";
            }

            // Each saved store code becomes an entry flagged true (checked). A null list leaves
            // the correction panel with an empty list.
            List<AvControl.AvMagOrdre.DonneeMag> lsMag = new List<AvControl.AvMagOrdre.DonneeMag>();
            if (_ParameCaisse.ListMagasinTra != null)
            {
                foreach (int l in _ParameCaisse.ListMagasinTra)
                {
                    lsMag.Add(new AvControl.AvMagOrdre.DonneeMag(l, true));
                }
            }
            controlCorrection1.ListMagasin = lsMag;
            controlCorrection1.CheckCloture = _ParameCaisse.Cloture;
        }

        public void PostData(String NoProfil)
        {

        }

        public String SaveToString()
        {
            Boolean Valide = true;
            // The register bounds are checked only when all registers is unchecked. Each bound
            // must lie in 0..9999 and the end must not be below the start. For example, start 5
            // and end 3 marks both controls. Every failed check marks its control and carries on,
            // so all errors show together.
            if (vAllCaisse.Checked == false)
            {
                if (vCaisseDeb.ValueInt < 0 || vCaisseDeb.ValueInt > 9999)
                {
                    new VCtrlHotSpot(vCaisseDeb, 150994945);
                    Valide = false;
                }
                if (vCaisseFin.ValueInt < 0 || vCaisseFin.ValueInt > 9999)
                {
                    new VCtrlHotSpot(vCaisseFin, 150994945);
                    Valide = false;
                }
                if (vCaisseFin.ValueInt < vCaisseDeb.ValueInt)
                {
                    new VCtrlHotSpot(vCaisseDeb, 150994945);
                    new VCtrlHotSpot(vCaisseFin, 150994945);
                    Valide = false;
                }
            }
            if (LienSGBDM.SGBDM.Replicateur.CurrentLicence.Magasins <= 1)
                avMagasin.SelectTousMagasin();
            // A true return from ControlSaisie(false) counts as invalid input here.
            if (avMagasin.ControlSaisie(false))
                Valide = false;
            // When input is rejected, nothing is written into _CronArgsMajVente.
            if (Valide == false)
                return "";
            var _ParameCaisse = _CronArgsMajVente.ParameCaisse;
            // Both dates are set to the current time; the form's label says the sale dates are
            // chosen automatically.
            _ParameCaisse.DateDeb = DateTime.Now;
            _ParameCaisse.DateFin = DateTime.Now;
            _ParameCaisse.ListMagasin = avMagasin.GetListMags();
            _ParameCaisse.CaisseDeb = vCaisseDeb.ValueInt;
            _ParameCaisse.CaisseFin = vCaisseFin.ValueInt;
            _ParameCaisse.AllCaisse = vAllCaisse.Checked;
            _ParameCaisse.OptionAuto = controlCorrection1.OptionAuto;
            if (controlCorrection1.CheckRFS)
                _ParameCaisse.No_SousFamille = controlCorrection1.No_Sous_Famille;
            else
                _ParameCaisse.No_SousFamille = "";
            
            var ltraMag = new List<int>();
            
            // Only checked stores are kept. Under a single-store licence, store code 1 is also
            // kept even when unchecked.
            foreach(var l in controlCorrection1.ListMagasin)
            {
                if (l.Check || (LienSGBDM.SGBDM.Replicateur.CurrentLicence.Magasins <= 1 && l.Code_Magasin == 1 ))
                    ltraMag.Add(l.Code_Magasin);
            }
            _ParameCaisse.ListMagasinTra =  ltraMag;
            _ParameCaisse.Cloture = controlCorrection1.CheckCloture;

            return _CronArgsMajVente.ToXml();
        }
        #endregion


        /// <summary>
        /// Reapplies the saved store list each time the selector rebuilds its list, so the loaded
        /// selection is not lost.
        /// </summary>
        void avMagasin_BrowseGenerated(object sender, EventArgs e)
        {
            var _ParameCaisse = _CronArgsMajVente.ParameCaisse;
            if (_ParameCaisse.ListMagasin != null)
                avMagasin.IncludeListMags(_ParameCaisse.ListMagasin);
        }
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		
		private void InitializeComponent()
		{
			this.avMagasin = new AvControl.AvMultiMag();
			this.vCaisseFin = new LienSGBDM.UIs.SchemaNumericUpDown();
			this.vCaisseDeb = new LienSGBDM.UIs.SchemaNumericUpDown();
			this.vLabel2 = new VegaControl.VLabel();
			this.vLabel3 = new VegaControl.VLabel();
			this.vLabel4 = new VegaControl.VLabel();
			this.vAllCaisse = new VegaControl.VCheckBox();
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.controlCorrection1 = new Ventes.Statistiques.ControlCorrectionNF525();
			this.vGroupBox1.SuspendLayout();
			base.SuspendLayout();
			this.avMagasin.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.avMagasin.BackColor = System.Drawing.SystemColors.Control;
			this.avMagasin.Location = new System.Drawing.Point(6, 43);
			this.avMagasin.Name = "avMagasin";
			this.avMagasin.Size = new System.Drawing.Size(686, 188);
			this.avMagasin.TabIndex = 4;
			this.avMagasin.BrowseGenerated += new EventHandler(this.avMagasin_BrowseGenerated);
			this.vCaisseFin.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.vCaisseFin.BackColor = System.Drawing.SystemColors.Window;
			this.vCaisseFin.Champs = "caisse";
			this.vCaisseFin.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vCaisseFin.Location = new System.Drawing.Point(498, 237);
			this.vCaisseFin.Name = "vCaisseFin";
			this.vCaisseFin.Size = new System.Drawing.Size(63, 20);
			this.vCaisseFin.TabIndex = 9;
			this.vCaisseDeb.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.vCaisseDeb.BackColor = System.Drawing.SystemColors.Window;
			this.vCaisseDeb.Champs = "caisse";
			this.vCaisseDeb.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vCaisseDeb.Location = new System.Drawing.Point(345, 237);
			this.vCaisseDeb.Name = "vCaisseDeb";
			this.vCaisseDeb.Size = new System.Drawing.Size(60, 20);
			this.vCaisseDeb.TabIndex = 7;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(3, 16);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(689, 20);
			this.vLabel2.TabIndex = 0;
			this.vLabel2.Text = "Les dates de ventes sont sélectionnées automatiquement";
			this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vLabel3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(411, 237);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(81, 20);
			this.vLabel3.TabIndex = 8;
			this.vLabel3.Text = "Caisse de fin";
			this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vLabel4.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel4.Location = new System.Drawing.Point(239, 237);
			this.vLabel4.Name = "vLabel4";
			this.vLabel4.Size = new System.Drawing.Size(100, 20);
			this.vLabel4.TabIndex = 6;
			this.vLabel4.Text = "Caisse de début";
			this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vAllCaisse.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.vAllCaisse.BackColor = System.Drawing.SystemColors.Control;
			this.vAllCaisse.ImageFromIconPack = null;
			this.vAllCaisse.Location = new System.Drawing.Point(6, 240);
			this.vAllCaisse.Name = "vAllCaisse";
			this.vAllCaisse.Size = new System.Drawing.Size(206, 17);
			this.vAllCaisse.TabIndex = 5;
			this.vAllCaisse.Text = "&Sélectionner toutes les caisses";
			this.vAllCaisse.UseVisualStyleBackColor = true;
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.vAllCaisse);
			this.vGroupBox1.Controls.Add(this.vLabel4);
			this.vGroupBox1.Controls.Add(this.vLabel3);
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vCaisseDeb);
			this.vGroupBox1.Controls.Add(this.vCaisseFin);
			this.vGroupBox1.Controls.Add(this.avMagasin);
			this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(698, 263);
			this.vGroupBox1.TabIndex = 3;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Critères de recherche";
			this.controlCorrection1.BackColor = System.Drawing.SystemColors.Control;
			this.controlCorrection1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.controlCorrection1.Location = new System.Drawing.Point(0, 263);
			this.controlCorrection1.Name = "controlCorrection1";
			this.controlCorrection1.Size = new System.Drawing.Size(698, 293);
			this.controlCorrection1.TabIndex = 4;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.controlCorrection1);
			base.Controls.Add(this.vGroupBox1);
			base.Name = "ArgsMajVente";
			base.Size = new System.Drawing.Size(698, 556);
			this.vGroupBox1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
