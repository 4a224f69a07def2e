namespace TemplateObjet.Traitements
{
    /// <summary>
    /// Codes d'erreur FENBEZO nommés des traitements (leurs textes sont dans le catalogue
    /// d'erreurs).
    /// </summary>
    public static class ErrorList
    {
        public static class CodeError
        {
            /// <summary>
            /// Une tâche planifiée n'est pas autorisée par la licence ou les droits du service.
            /// </summary>
            public const int REP_DAEMON_CRON_TACHE_UNAUTHORIZED = 0x020000C0;
            /// <summary>
            /// Les fichiers résultats et leurs noms définitifs ne sont pas en même nombre.
            /// </summary>
            public const int COMPTA_NOMBRE_RESULTAT_DIFFERENT_NOMBRE_NOM = 0x020000C1;
        }
    }
}
