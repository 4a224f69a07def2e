/*
 * Groups the progress tracker, database connection, scheduled-task arguments, environment and
 * replicator that an EDI exporter receives as one object.
 */
using RepGestionBase;
using System.Data.Common;
using TemplateObjet;

namespace mellaNia.ExportationEDI
{
    class ParamExportEdi
    {
        public ProgressTraitment CronTraitment;
        public DbConnection SqlConnection;
        public mellaNia.TacheCron.CronArgsExportEDI CronArgsExportEDI;
        public RepEnvironment RepEnvironment;
        public  Utilitaire.IEReplicateur IEReplicateur;
    }
}
