/*
 * Edits the XML settings of a scheduled export task. LoadFromString deserializes a
 * CronArgsJaldadex, or creates a default one when the result is null, and copies its fields into
 * the check boxes, day counter, referencer chooser, shop list and sending control. SaveToString
 * reads these controls back into the same object and returns its XML. LoadFromString must run
 * first, because SaveToString writes into _OptionJaldadex without creating it.
 */
using ObnoTor;
using velleMex;
using System;
using System.Windows.Forms;
using TemplateObjet;

namespace Jaldadex
{
    public partial class ArgsJaldadex : VegaControl.VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
    {
        private ObnoTor.VCtrlHotSpot _VCtrlHotSpot1;
        private ObnoTor.VCtrlHotSpot _VCtrlHotSpot2;

        /// <summary>
        /// Settings object shared by load and save; fields with no control here keep their loaded
        /// values when the XML is written again.
        /// </summary>
        private CronArgsJaldadex _OptionJaldadex;

        public ArgsJaldadex()
        {
            InitializeComponent();
            sendWorkControl1.ConsiderOnly(RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.File
                | RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP
                | RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.Email);
        }

        #region Implementation de ICronConfControl

        public void LoadFromString(string XML)
        {
            _OptionJaldadex = SerializableXml<CronArgsJaldadex>.LoadFromXML(XML);
            // A null result falls back to default settings, so the control assignments below
            // always have an object to read.
            if (_OptionJaldadex == null)
            {
                _OptionJaldadex = new CronArgsJaldadex();
            }
            vVte.Checked = _OptionJaldadex.ExportVente;
            vCde.Checked = _OptionJaldadex.ExportCde;
            vStock.Checked = _OptionJaldadex.ExportStock;
            vReste.Checked = _OptionJaldadex.ExportReste;
            vMigration.Checked = _OptionJaldadex.ExportMigrate;
            avReferencier.Choix = _OptionJaldadex.No_Param_Referencier;
            vCheckCompta.Checked = _OptionJaldadex.Compta;
            avJour.Value = _OptionJaldadex.NJour;
            avMultiMagModele.IncludeListMags(_OptionJaldadex.ListMagasin);
            // Subscribed on every load; the handler removes itself after its first run.
            avMultiMagModele.BrowseGenerated += new EventHandler(avMultiMagModele_BrowseGenerated);


            sendWorkControl1.SetProtocol(_OptionJaldadex.URL, "", _OptionJaldadex.EmailAddress, _OptionJaldadex.EmailSubject, "");
            sendWorkControl1.Compression = _OptionJaldadex.Compression;

        }

        /// <summary>
        /// Applies the loaded shop list again once the shop browse has been generated, then
        /// unsubscribes so it runs only once per subscription.
        /// </summary>
        private void avMultiMagModele_BrowseGenerated(object sender, EventArgs e)
        {
            avMultiMagModele.IncludeListMags(_OptionJaldadex.ListMagasin);
            avMultiMagModele.BrowseGenerated -= avMultiMagModele_BrowseGenerated;
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            if (_VCtrlHotSpot1 != null)
                _VCtrlHotSpot1.Close();
            _VCtrlHotSpot1 = null;
            if (_VCtrlHotSpot2 != null)
                _VCtrlHotSpot2.Close();
            _VCtrlHotSpot2 = null;

            // If the shop list check returns true, an empty string is returned and no option is
            // saved.
            bool err = false;
            if (avMultiMagModele.ControlSaisie(true))
                err = true;

            if (err)
                return "";

            switch (sendWorkControl1.SelectedMethod)
            {
                // For file delivery only the protocol and path of the existing URL are replaced,
                // so URL must already be non-null. FTP and e-mail replace the whole URL with the
                // control's address. Any other method leaves URL as loaded.
                case RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.File:
                    _OptionJaldadex.URL.Protocol = "file";
                    _OptionJaldadex.URL.Path = sendWorkControl1.FilePath;
                    break;
                case RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP:
                    _OptionJaldadex.URL = sendWorkControl1.URLAddress;
                    break;
                case RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.Email:
                    _OptionJaldadex.URL = sendWorkControl1.URLAddress;
                    _OptionJaldadex.EmailAddress = sendWorkControl1.EMail;
                    _OptionJaldadex.EmailSubject = sendWorkControl1.Subject;
                    break;
            }

            _OptionJaldadex.ExportVente = vVte.Checked;
            _OptionJaldadex.ExportCde = vCde.Checked;
            _OptionJaldadex.ExportStock = vStock.Checked;
            _OptionJaldadex.ExportReste = vReste.Checked;
            _OptionJaldadex.ExportMigrate = vMigration.Checked;
            _OptionJaldadex.No_Param_Referencier = avReferencier.Choix;
            _OptionJaldadex.Compression = sendWorkControl1.Compression;
            // The day count is saved from the integer value of the numeric control.
            _OptionJaldadex.NJour = avJour.ValueInt;
            _OptionJaldadex.Compta = vCheckCompta.Checked;
            _OptionJaldadex.ListMagasin = avMultiMagModele.GetListMags();
            return _OptionJaldadex.ToXml();
        }

        #endregion
    }
}
