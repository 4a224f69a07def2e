/*
 * Edits a recalculation cron task. Four checkboxes map to boolean fields of a ParametrePATemporel
 * that is stored as XML. The start date typed in the text box is stored apart from that XML, in
 * the database through CronTache under the key "PATemporel". SaveToString writes that date first
 * and builds the XML only afterwards. LoadFromString fills the boxes and reads the date back.
 */
using System;
using System.Diagnostics;
using VegaControl;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using piu_GestionStock.Utilitaire;
using ObnoTor;
using LienSGBDM;
using DesignProgress;
using RepGestionBase;
using norroZo;
using norroZo.Utilitaire;
using RepGestionSQL;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsPaTemporel : VUserControl, ICronConfControl
    {
        private ParametrePATemporel _data;

        #region Constructeur

        public ArgsPaTemporel()
        {
            InitializeComponent();
        }
        #endregion
        #region Iface

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            // When the box is empty, no date is written, so any date stored earlier is left as it
            // is.
            if (vTextBox1.Text != "")
            {
                try
                {
                    DateTime dtref = Convert.ToDateTime(vTextBox1.Text.Trim());
                    SGBDM.Action(this.FindForm(), p => { CronTache.InserDateRef(p, "PATemporel", dtref); }, null, null);
                }
                catch (Exception)
                {
                    // If the text cannot be converted to a date, the box is marked with a hotspot
                    // and an empty string is returned instead of XML, so the checkbox settings are
                    // not produced either.
                    new VCtrlHotSpot(vTextBox1, 150994952);
                    return "";
                }
            }

            _data = new ParametrePATemporel();
            _data.recalculRF = vCheckBox1.Checked;
            _data.reclaculTransfertFull = vCheckBox2.Checked;
            _data.modifFinExercice = vFinExec.Checked;
            _data.calDoublemonnaies = vCheckDoublemonnaie.Checked;
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            if (XML != "")
            {
                _data = ParametrePATemporel.LoadFromXML(XML);
                if (_data == null)
                    _data = new ParametrePATemporel();
            }
            else
            {
                _data = new ParametrePATemporel();
            }
            vCheckBox1.Checked = _data.recalculRF;
            vCheckBox2.Checked = _data.reclaculTransfertFull;
            vCheckDoublemonnaie.Checked = _data.calDoublemonnaies;
            vFinExec.Checked = _data.modifFinExercice;
            DateTime? dt = null;
            // The first callback reads the stored date. The second copies it into the text box
            // only if a date exists and falls after a fixed cutoff, so a missing or default date
            // leaves the box unchanged.
            SGBDM.Action(this.FindForm(), p => { dt = CronTache.GetDateRef(p, "PATemporel", false); }, t => {
                if (dt.HasValue && dt.Value > new DateTime(2000, 1, 1))
                {
                    vTextBox1.Text = dt.ToString();
                }
            }, null);
        }
        #endregion

        private void vLinkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://docs.example/NF17041_%E2%80%94_T%C3%A2che_automatis%C3%A9e_%27Recalcul_PAMP_temporel%27");
        }
    }
}
