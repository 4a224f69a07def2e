/*
 * Edits the arguments of a scheduled task as a CronArgsBon object serialized to XML, split between
 * a bons editor and a report output configuration. LoadFromString parses the XML, or starts from a
 * default object, and pushes it into both child controls; SaveToString builds a new object from
 * those controls each time.
 */
using System.Windows.Forms;
using RepGestionBase.Utilitaire.TacheCron;
using VegaControl;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsBonsConf : VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
    {
        private ralrifen_GestionStock.Metier.CronArgsBon _data = null;

        public ArgsBonsConf()
        {
            InitializeComponent();
            bonsEditConfiguration1.CronTaskMode();
        }

        public void PostData(string NoProfil)
        {
            cronReportConfig1.PostData(NoProfil);
        }


        public string SaveToString()
        {
            _data = new ralrifen_GestionStock.Metier.CronArgsBon();
            // The report filter is made to match the filter selected in the bons editor before the
            // report options are read from cronReportConfig1.
            cronReportConfig1.GetFilterComponent().MakeSameExtractionThan(bonsEditConfiguration1.GetSelectedFilter());
            _data.ReportOptions = cronReportConfig1.Value;
            bonsEditConfiguration1.SaveTo(_data);
            
            // Without report options the task is saved as an empty string, which LoadFromString
            // turns back into a default object.
            if (_data.ReportOptions == null)
                return "";
            else
                return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            if (XML != "")
            {
                _data = TemplateObjet.SerializableXml<ralrifen_GestionStock.Metier.CronArgsBon>.LoadFromXML(XML);
                
                // A parse that yields null falls back to a default object, so both child controls
                // below always receive a non-null instance.
                if (_data == null) _data = new ralrifen_GestionStock.Metier.CronArgsBon();
            }
            else
            {
                _data = new ralrifen_GestionStock.Metier.CronArgsBon();
            }

            cronReportConfig1.Value = _data.ReportOptions;
            bonsEditConfiguration1.LoadFrom(_data);
            
        }
    }
}
