/*
 * Edits the settings of an export task and turns them into XML through ExportCronArgs.
 * SaveToString checks the fields, fills _data from the controls, recomputes the table filter and
 * serializes it. LoadFromString does the reverse, pushing a parsed ExportCronArgs back into the
 * controls. The export and import buttons round-trip the same object through a file, and the query
 * list's events keep the filter component in step with the tables its queries use.
 */
using EditionsSpec.Cron;
using Filters;
using Filters.Extractor;
using IOLicence.Distribution;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RepGestionBase.Utilitaire.TacheCron;
using System.Windows.Forms;
using TemplateObjet;
using ExtractionWindow;
using DalvaFen;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsExportConf : VegaControl.VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
    {
        /// <summary>
        /// The send control is limited to WebEtFichier. Without the "SQL" licence specific, the
        /// query list, the free SQL box and the export button are all locked, so such a user can
        /// only import configurations.
        /// </summary>
        public ArgsExportConf()
        {
            InitializeComponent();

            sendWorkControl1.ConsiderOnly(RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.WebEtFichier);

            if (!LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("SQL"))
            {
                bListRequete.AutorisationDeModification = false;
                vTextBoxSQLNext.Enabled = false;
                vButtonExport.Enabled = false;
            }
        }

        /// <summary>
        /// Holds the arguments last built by SaveToString or last loaded by LoadFromString; each
        /// call replaces it with a new object.
        /// </summary>
        private ExportCronArgs _data;

        #region ICronConfControl Membres
        public void PostData(string NoProfil)
        {

        }
        /// <summary>
        /// Every check runs before returning, so each empty field gets its own hotspot in one pass.
        /// Invalid input yields "" rather than an exception, and callers must treat "" as a
        /// refusal.
        /// </summary>
        public string SaveToString()
        {
            _data = new ExportCronArgs();

            // Vérification des données
            bool valid = true;

            if (vTextBoxEncap.Text == "")
            {
                new ObnoTor.VCtrlHotSpot(vTextBoxEncap, 150994945/*Ce champ doit obligatoirement être renseigné*/);
                valid = false;
            }
            if (vTextBoxSep.Text == "")
            {
                new ObnoTor.VCtrlHotSpot(vTextBoxSep, 150994945/*Ce champ doit obligatoirement être renseigné*/);
                valid = false;
            }

            // Vérification du choix d'envoi
            if (sendWorkControl1.CheckData() == false)
                valid = false;

            if (!valid)
                //toutes les infos n'étaient pas remplies...
                return "";
            
            //Préparation de l'objet ExportCronArgs pour le travail d'exportation
            _data.ListRequet = bListRequete.Liste;
            _data.OptionEOF = vCheckBoxEOF.Checked;
            // Only the first character is kept.
            _data.Encapsulateur = Convert.ToChar(vTextBoxEncap.Text.Substring(0, 1));
            _data.Separateur = vTextBoxSep.Text;
            _data.TypeEncapsulation = (ExportTypeEncapsulationChamps)avComboBoxEnumEncapsulation.SelectedItem;
            _data.Encodage = (ExportEncodage)avComboBoxEnumEncodage.SelectedItem;
            _data.SansBuffer = vSansBuffer.Checked;
            // The free SQL text is stored as Base64 of its UTF-8 bytes, for example "A" becomes
            // "QQ==". LoadFromString decodes it with the same pair.
            _data.b64SqlQueryUnion = Convert.ToBase64String(Encoding.UTF8.GetBytes(vTextBoxSQLNext.Text));
            switch (sendWorkControl1.SelectedMethod)
            {
                // For File, only the protocol and path of the existing FTP_URL are overwritten.
                // FTP and Email replace the whole address. Any other method leaves FTP_URL as
                // constructed.
                case SendWorkMethods.File: _data.FTP_URL.Protocol = "file"; _data.FTP_URL.Path = sendWorkControl1.FilePath; break;
                case SendWorkMethods.FTP: _data.FTP_URL = sendWorkControl1.URLAddress; break;
                case SendWorkMethods.Email:
                    _data.FTP_URL = sendWorkControl1.URLAddress;
                    _data.EmailAddress = sendWorkControl1.EMail;
                    _data.EmailSubject = sendWorkControl1.Subject;
                    break;
            }
            _data.Name = sendWorkControl1.Filename;
            _data.Compression = sendWorkControl1.Compression;
            _data.UseDate = avDateNull1.IsUsed;
            _data.Date = avDateNull1.Date;
            // This must run before XMLFilter is read, so that the stored filter matches the tables
            // of the current query list.
            _CalculFiltre();
            _data.Filters = frontEndFilterComponent1.XMLFilter;

            return _data.ToXml();
        }

        /// <summary>
        /// Decodes each block's Base64 join clause and prefixes it with " FROM " so the table
        /// extractor can parse it. The tables found are collected, duplicates included, and the
        /// filter component is then restricted to them through an IN list.
        /// </summary>
        private void _CalculFiltre()
        {
            List<string> alist = new List<string>();

            foreach(var block in bListRequete.Liste)
            {
                var filter = Filters.FilterComponent.ExtractTablesFromQuery(" FROM " + Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryJoin)));

                foreach (var t in filter)
                    alist.Add(t.Table);
            }

            frontEndFilterComponent1.FilterQuery("FROM " + StringSQL.GenerationIN(alist));
        }

        /// <summary>
        /// An empty string, or XML that LoadFromXML cannot turn into an object, both fall back to
        /// default arguments.
        /// </summary>
        public void LoadFromString(string XML)
        {
            if (XML != "")
            {
                _data = ExportCronArgs.LoadFromXML(XML);

                if (_data == null)
                {
                    _data = new ExportCronArgs();
                }
            }
            else
            {
                _data = new ExportCronArgs();
            }
         
            vTextBoxEncap.Text = _data.Encapsulateur.ToString();

            // A numeric separator is read as a character code. For example, "59" becomes ';' and
            // "9" becomes a tab. Text that is not a number, or that is out of Int16 range, throws
            // inside the try and is kept unchanged.
            try
            {
                int c = Convert.ToInt16(_data.Separateur);
                _data.Separateur = ((char)c).ToString();
            }
            catch { }

            vSansBuffer.Checked = _data.SansBuffer;

            vTextBoxSep.Text = _data.Separateur;
            avComboBoxEnumEncapsulation.SelectedItem = _data.TypeEncapsulation;
            avComboBoxEnumEncodage.SelectedItem = _data.Encodage;
            vCheckBoxEOF.Checked = _data.OptionEOF;
            // The decoded text is split on '\n' to fill the multiline box.
            vTextBoxSQLNext.Lines = Encoding.UTF8.GetString(Convert.FromBase64String(_data.b64SqlQueryUnion)).Split('\n');

            bListRequete.Liste = _data.ListRequet;
            bListRequete.GeneListeNonThread();
            frontEndFilterComponent1.XMLFilter = _data.Filters;

            sendWorkControl1.SetProtocol(_data.FTP_URL, _data.Name, _data.EmailAddress, _data.EmailSubject, "");

            sendWorkControl1.Compression = _data.Compression;

            avDateNull1.IsUsed = _data.UseDate;
            // When the forced date is not used, the picker shows today instead of the stored date.
            if (avDateNull1.IsUsed)
                avDateNull1.Date = _data.Date;
            else
                avDateNull1.Date = DateTime.Today;
        }

        #endregion

        /// <summary>
        /// The current settings pass through SaveToString and are parsed again before being wrapped
        /// and saved. Errors are only logged.
        /// </summary>
        private void vButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                    return;

                new DistributionFile<ExportCronArgs>(ExportCronArgs.LoadFromXML(SaveToString()))
                        .Save(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                logger.ULog.AppLog.Error(ex);
            }
        }

        /// <summary>
        /// A plain XML file is tried first and is accepted only with the "SQL" licence specific.
        /// Otherwise the file is read as a signed archive, which a user without that specific may
        /// load only if it is authenticated. A file matching neither format throws, and like every
        /// failure here it is only logged.
        /// </summary>
        private void vButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                    return;

                ExportCronArgs data_in = null;

                using (StreamReader reader = new StreamReader(openFileDialog1.FileName))
                {
                    string xml = reader.ReadToEnd();
                    data_in = ExportCronArgs.LoadFromXML(xml);
                    if (data_in != null)
                    {
                        if (!LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("SQL"))
                        {
                            throw new Exception("Vous n'avez pas l'autorisation de lire ce type de fichier !");
                        }

                        LoadFromString(xml);
                    }
                }

                // Reached when the file did not parse as plain ExportCronArgs XML.
                if (data_in == null)
                {
                    var df = DistributionFile<ExportCronArgs>.ImportFromStdAuthArchiveXml(openFileDialog1.FileName);
                    if (df != null)
                    {
                        data_in = df.Data;

                        //Si la licence existe, tout est ok
                        if (!LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("SQL"))
                        {
                            //Si la licence n'existe pas, c'est le tout pour faire un import de requete
                            if (!df.IsAuthentified)
                            {
                                throw new SignatureException();
                            }
                        }

                        if (data_in != null)
                            LoadFromString(data_in.ToXml());
                    }
                }

                if (data_in == null)
                    throw new Exception(LoadResources.LoadPack.Translate("Le fichier que vous essayez d'importer n'est pas au bon format !"));
            }
            catch (Exception ex)
            {
                logger.ULog.AppLog.Error(ex);
            }
        }

        /// <summary>
        /// Shared by the creation, modification, deletion and selection events, it hands the input
        /// form the list being edited.
        /// </summary>
        private void listeAvecBouton1_EventCreation(object sender, Listes.BrowseEventDataArgs e)
        {
            e.BrowseContext = bListRequete.Liste;
        }

        /// <summary>
        /// Recomputes the table filter whenever the query list is rebuilt, so the filter button
        /// reflects the queries' tables.
        /// </summary>
        private void bListRequete_ApresConstructionListe(object sender, Listes.EventBrowseArgs e)
        {
            _CalculFiltre();
        }


    }
}
