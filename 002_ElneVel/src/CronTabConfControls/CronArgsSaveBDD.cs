using NetworkLayer.Utilitaires;
using RepClient.Constantes;
using TemplateObjet;

namespace ElneVel.CronTabConfControls
{
    /// <summary>
    /// Arguments de la tâche de sauvegarde de la base : destination (dossier local en "file" ou FTP),
    /// nom du fichier et contenu sauvegardé.
    /// </summary>
    public class CronArgsSaveBDD : SerializableXml<CronArgsSaveBDD>
    {
        public VNWURL FTP_URL = new VNWURL();
        public string Name = "";
        public SauvegardeConfig SaveCfg;
    }
}
