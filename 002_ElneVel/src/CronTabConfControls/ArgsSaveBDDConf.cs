/*
 * Edits a database-backup cron task. A content selector and a send-work control map to a
 * CronArgsSaveBDD that is stored as XML. Its destination is held in FTP_URL, whose protocol is
 * "file" for a local path.
 */
using VegaControl;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using ElneVel.LocalControls;

namespace ElneVel.CronTabConfControls
{
    public partial class ArgsSaveBDDConf : VUserControl, ICronConfControl
    {
        private CronArgsSaveBDD _data;

        #region Constructeur

        public ArgsSaveBDDConf()
        {
            InitializeComponent();
            // Only file and FTP destinations are offered. FTP is preselected and a default file
            // name pattern is filled in.
            sendWorkControl1.ConsiderOnly(SendWorkMethods.File | SendWorkMethods.FTP);
            sendWorkControl1.SelectedMethod = SendWorkMethods.FTP;
            sendWorkControl1.Filename = "database-{j}";
        }
        #endregion
        #region Iface

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            // If the send-work control rejects its input, an empty string is returned instead of
            // XML.
            if (!sendWorkControl1.CheckData())
                return "";
            _data = new CronArgsSaveBDD();
            switch (sendWorkControl1.SelectedMethod)
            {
                // For a local file, only the protocol and the path are set on the FTP_URL of the
                // new object. FTP and HTTP POST replace the whole URL with the control's address.
                case SendWorkMethods.File:
                    _data.FTP_URL.Protocol = "file";
                    _data.FTP_URL.Path = sendWorkControl1.FilePath;
                    break;
                case SendWorkMethods.FTP:
                case SendWorkMethods.HTTP_POST:
                    _data.FTP_URL = sendWorkControl1.URLAddress;
                    break;
            }
            _data.Name = sendWorkControl1.Filename;
            _data.SaveCfg =  saveContents.Value;

            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            if (XML != "")
            {
                _data = CronArgsSaveBDD.LoadFromXML(XML);
                if (_data == null)
                    _data = new CronArgsSaveBDD();
            }
            else
            {
                _data = new CronArgsSaveBDD();
            }
            saveContents.Value = _data.SaveCfg;
            // The destination URL and the file name are pushed back into the send-work control,
            // which restores its own display from them.
            sendWorkControl1.SetProtocol(_data.FTP_URL, _data.Name, "", "", "");
        }
        #endregion
    }
}
