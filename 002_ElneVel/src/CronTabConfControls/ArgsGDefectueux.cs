/*
 * Keeps the settings of a cron task as a ParametreDefectueux but offers no controls to edit them.
 * LoadFromString parses the XML and falls back to a new default object when parsing gives null.
 * SaveToString writes that object back unchanged, so it must follow LoadFromString.
 */
using VegaControl;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using piu_GestionStock.Utilitaire;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsGDefectueux : VUserControl, ICronConfControl
    {
        #region Constructeur

        ParametreDefectueux _data;

        public ArgsGDefectueux()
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
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = ParametreDefectueux.LoadFromXML(XML);
            if (_data == null)
                _data = new ParametreDefectueux();
        }
        #endregion


    }
}
