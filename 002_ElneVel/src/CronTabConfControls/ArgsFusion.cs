/*
 * Edits a customer-merge cron task. Three checkboxes map to three boolean fields of a
 * CronArgsFusion that is stored as XML. SaveToString writes the boxes into the object that
 * LoadFromString created, so LoadFromString must run first.
 */
using VegaControl;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using torbeZo;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsFusion : VUserControl, ICronConfControl
    {
        private CronArgsFusion _data;

        #region Constructeur

        public ArgsFusion()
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
            // Updates the loaded object rather than a new one, so any other fields it holds stay
            // in the saved XML.
            _data.Email = vCheckEmail.Checked;
            _data.NomPrenonTel = vCheckNPT.Checked;
            _data.NomTel = vCheckNT.Checked;
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = CronArgsFusion.LoadFromXML(XML);
            if (_data == null)
                _data = new CronArgsFusion();
            vCheckEmail.Checked = _data.Email;
            vCheckNPT.Checked = _data.NomPrenonTel;
            vCheckNT.Checked = _data.NomTel;
        }
        #endregion

    }
}
