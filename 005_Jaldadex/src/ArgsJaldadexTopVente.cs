/*
 * Edits a scheduled task's arguments through two send-work controls, each limited to file or FTP
 * delivery, which show and collect the destinations URL and URL2 of an XML-backed arguments
 * object. LoadFromString must run before SaveToString, because saving writes into the object that
 * loading creates, then serializes it back to XML.
 */
using RepGestionBase.Utilitaire.TacheCron;
using System.IO;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using VegaControl.VPlugin;

namespace Jaldadex
{
    public partial class ArgsJaldadexTopVente : VUserControl, ICronConfControl
    {
        /// <summary>
        /// Kept between LoadFromString and SaveToString, so edits made in the controls are written
        /// onto the loaded settings.
        /// </summary>
        private velleMex.CronArgsJaldadexTopVente _CronArgsJaldadexTopVente = null;
        public ArgsJaldadexTopVente()
        {
            InitializeComponent();
            // On n'autrorise pas le remplace profil par profil
            sendWorkControl1.ConsiderOnly(SendWorkMethods.File | SendWorkMethods.FTP);
            sendWorkControl2.ConsiderOnly(SendWorkMethods.File | SendWorkMethods.FTP);
        }

        public void LoadFromString(string XML)
        {

            _CronArgsJaldadexTopVente = SerializableXml<velleMex.CronArgsJaldadexTopVente>.LoadFromXML(XML);
                    // A null result from the XML load is replaced by default arguments, so both
                    // controls still receive a URL.
                    if (_CronArgsJaldadexTopVente == null)
            {
                _CronArgsJaldadexTopVente = new velleMex.CronArgsJaldadexTopVente();
            }
            // The first control edits URL and the second edits URL2.
            sendWorkControl1.SetProtocol(_CronArgsJaldadexTopVente.URL, "", "", "", "");
            sendWorkControl2.SetProtocol(_CronArgsJaldadexTopVente.URL2, "", "", "", "");

        }

        public void PostData(string NoProfil)
        {

        }

        public string SaveToString()
        {
            {
                switch (sendWorkControl1.SelectedMethod)
                {
                    // For a file target the existing URL object is kept and only its protocol and
                    // path change, whereas FTP replaces the whole URL with the control's address;
                    // any other method leaves URL as loaded.
                    case SendWorkMethods.File:
                        _CronArgsJaldadexTopVente.URL.Protocol = "file";
                        _CronArgsJaldadexTopVente.URL.Path = sendWorkControl1.FilePath;
                        break;
                    case SendWorkMethods.FTP:
                        _CronArgsJaldadexTopVente.URL = sendWorkControl1.URLAddress;
                        break;
                }
            }
            {
                switch (sendWorkControl2.SelectedMethod)
                {
                    case SendWorkMethods.File:
                        _CronArgsJaldadexTopVente.URL2.Protocol = "file";
                        _CronArgsJaldadexTopVente.URL2.Path = sendWorkControl2.FilePath;
                        break;
                    case SendWorkMethods.FTP:
                        _CronArgsJaldadexTopVente.URL2 = sendWorkControl2.URLAddress;
                        break;
                }
            }
            return _CronArgsJaldadexTopVente.ToXml();
        }


    }
}
