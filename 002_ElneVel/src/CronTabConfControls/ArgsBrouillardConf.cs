/*
 * Edits the arguments of a scheduled task as a CronArgsBrouillard object serialized to XML: report
 * output settings, their XML filters, the brouillard options and a choice between two radio
 * buttons. LoadFromString fills the controls and SaveToString builds a new object from them.
 * UpdateUI disables the brouillard options while "Feuille de journée" is chosen.
 */
using System;
using System.Windows.Forms;
using RepGestionBase.Utilitaire.TacheCron;
using VegaControl;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsBrouillardConf : VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
    {
        private ManagedReports.Cron.CronArgsBrouillard _data = null;

        public ArgsBrouillardConf()
        {
            InitializeComponent();
            // Points the report filter component at a query over entvte, so the date, store and
            // till bounds chosen there apply to that table.
            cronReportConfig1.ChangeFilterQuery("FROM entvte");
        }

        public void PostData(string NoProfil)
        {
            cronReportConfig1.PostData(NoProfil);
        }

        public string SaveToString()
        {
            _data = new ManagedReports.Cron.CronArgsBrouillard();

            _data.Options = brouillardCaisseParam1.Options;
            _data.XMLFilters = cronReportConfig1.GetFilterComponent().XMLFilter;
            _data.ReportOptions = cronReportConfig1.Value;
            // Only the FJ state is stored; the Brouillard button is derived from it on load.
            _data.FeuilleJournee = vRadioButtonFJ.Checked;

            // Missing report options give an empty string, which LoadFromString maps back to a
            // default object.
            if (_data.ReportOptions == null)
                return "";
            else
                return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            if (XML != "")
            {
                _data = TemplateObjet.SerializableXml<ManagedReports.Cron.CronArgsBrouillard>.LoadFromXML(XML);
                if (_data == null) _data = new ManagedReports.Cron.CronArgsBrouillard();
            }
            else
            {
                _data = new ManagedReports.Cron.CronArgsBrouillard();
            }

            brouillardCaisseParam1.Options = _data.Options;
            cronReportConfig1.Value = _data.ReportOptions;
            cronReportConfig1.GetFilterComponent().XMLFilter = _data.XMLFilters;

            vRadioButtonFJ.Checked = _data.FeuilleJournee;
            // Both buttons are set explicitly so that one choice is selected whichever value was
            // loaded.
            vRadioButtonBrouillard.Checked = !(vRadioButtonFJ.Checked);
            // Called directly because CheckedChanged does not fire when the loaded state equals
            // the current one.
            UpdateUI();
        }

        private void UpdateUI()
        {
            if(vRadioButtonFJ.Checked)
            {
                brouillardCaisseParam1.Enabled = false;
            } else
            {
                brouillardCaisseParam1.Enabled = true;
            }
            return;
        }

        private void vRadioButtonBrouillard_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void vRadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }
}
