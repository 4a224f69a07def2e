using System;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepGestionSQL.AutoSql;

namespace norroZo.Utilitaire
{
    /// <summary>
    /// Persisted through AutoSql: each property's attribute names the crontab column it maps to,
    /// and No is the primary key.
    /// </summary>
    public class CronTaskDefinition : IAutoSql
    {
        /// <summary>
        /// Numéro de la tâche.
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.no_crontab", "Numéro d'identification de la tâche (unique)", PK=true)]
        public long No { get; set; }

        /// <summary>
        /// Numéro de profil avec lequel la tâche sera lancée.
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.no_profil", "Identifiant de l'utilisateur sous lequel la tâche est lancée")]
        public long NoProfil { get; set; }

        /// <summary>
        /// Numéro du replicateur sur laquelle la tâche sera lancée.
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.no_rep_replicateur", "Identifiant du service de réplication sur lequel la tâche est lancée")]
        public long NoReplicateur { get; set; }

        /// <summary>
        /// Libelle de la tâche.
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.libelle", "Libellé de la tâche")]
        public string Libelle { get; set; }

        /// <summary>
        /// Identifie la tâche que doit éxécuter le service lors de son Job.
        /// </summary>
        [AutoSqlAttribute("{crontab}.operation", "Type de la tâche à lancer")]
        public string Operation { get; set; }

        /// <summary>
        /// Paramètre de configuration de la tâche à éxécuter lors du job.
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.args", "Paramètres sérialisés de la tâche à lancer")]
        public string Configuration { get; set; }

        /// <summary>
        /// Profils à avertir de l'exécution de la tâche
        /// </summary>
        [AutoSqlAttribute("{crontab}.send_report_to", "Envoyer un rapport d'éxécution à ce profil ou à ce mail")]
        public string ControlUser { get; set; }
        
        /// <summary>
        /// Stored in the options column and converted to CronTabOptions by AutoSql; the conversion
        /// rules live with that type.
        /// </summary>
        [AutoSqlAttribute("{crontab}.options", "Options de la tâche")]
        public CronTabOptions Options { get; set; }

        /// <summary>
        /// Graphe d'éxécution de la tâche
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.minutes || ' ' || {crontab}.heures || ' ' || {crontab}.jom || ' ' || {crontab}.mois || ' ' || {crontab}.annee || ' ' || {crontab}.jos", "Plan d'éxécution")]
        public string ExecutionPlan { get; set; }

        /// <summary>
        /// Dernière exécution (nulle si jamais lancée)
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.lastexecution", "Date de dernière éxécution de cette tâche")]
        public DateTime LastExecution { get; set; }

        /// <summary>
        /// Dernière exécution sans erreur (nulle si jamais lancée)
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.lastexecution_we", "Date de dernière éxécution sans erreur")]
        public DateTime LastExecutionWithoutError { get; set; }

        /// <summary>
        /// Prochaine exécution précise calculée à partir du graphe d'éxécution.
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.nextexecution", "Date de prochaine éxécution de cette tâche")]
        public DateTime NextExecution { get; set; }

        /// <summary>
        /// Quarantaine and DerniereModification are public fields, not properties, yet they carry
        /// AutoSql attributes like the rest.
        /// </summary>
        [AutoSqlAttribute("{crontab}.quarantaine", "Vrai si la tâche n'est plus utilisée et sera supprimée à terme")]
        public Boolean Quarantaine;

        /// <summary>
        /// Date de dernière modification de la tâche.
        /// Compatible avec AutoSql.
        /// </summary>
        [AutoSqlAttribute("{crontab}.t_lastmodif", "Date de la dernière modification de cette tâche")]
        public DateTime DerniereModification;
    }
}
