/*
 * Edits a message cron task. A multiline text box and a checkbox map to the Message and
 * SendToAllNetwork fields of a CronArgsMessage that is stored as XML.
 */
using System;
using VegaControl;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsMessageConf : VUserControl, ICronConfControl
    {
        private CronArgsMessage _data;

        #region Constructeur

        public ArgsMessageConf()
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
            // A new object is built on every save, so saving does not depend on LoadFromString
            // having run.
            _data = new CronArgsMessage();
            _data.Message = vTextBox1.Text;
            _data.SendToAllNetwork = vCheckBox1.Checked;
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            // An empty string and unparseable XML both lead to a default object, so the controls
            // below always have values to show.
            if (XML != "")
            {
                _data = CronArgsMessage.LoadFromXML(XML);
                if (_data == null)
                    _data = new CronArgsMessage();
            }
            else
            {
                _data = new CronArgsMessage();
            }
            vCheckBox1.Checked = _data.SendToAllNetwork;
            // Splitting on '\n' gives the text box one line per segment of the stored text.
            vTextBox1.Lines = _data.Message.Split('\n');
        }
        #endregion


    }
}
