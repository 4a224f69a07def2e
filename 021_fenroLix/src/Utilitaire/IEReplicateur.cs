/*
 * Builds a non-graphical extractor for replication. Its import options come either from an XML
 * resource embedded in an assembly or from a param_referencier row. The public constructor wraps
 * the progress tracker, environment and connection in a ContexteReplicateur and delegates to the
 * context-based constructor. That constructor loads OptionImp and NomImportation and takes the
 * schema and temp path from the context. The environment and connection are kept so
 * CreateContexteMetier can build fresh contexts later.
 */
namespace fenroLix.Utilitaire
{
    using System;
    using TemplateObjet;
    using RepGestionBase;
    using DalvaFen;
    using System.IO;
    using System.Reflection;
    using fenroLix.Common;
    public class IEReplicateur : IExtracteur
    {
        private InfoTables _InfoTables = null;
        public Common.OptionImp OptionImp { get; private set; }
        private RepEnvironment _RepEnvironment;
        private System.Data.Common.DbConnection _SqlConnection;
        public IEReplicateur(ProgressTraitment CronTraitment, System.Data.Common.DbConnection SqlConnection, RepEnvironment RepEnvironment, string No_Param_Referencier)
            : this(new ContexteReplicateur(CronTraitment, RepEnvironment, SqlConnection), No_Param_Referencier)
        {
            // These fields are assigned only after the chained constructor has run, so that
            // constructor cannot read them; only CreateContexteMetier relies on them.
            this._RepEnvironment = RepEnvironment;
            this._SqlConnection = SqlConnection;
        }
        public override ContexteMetier CreateContexteMetier(ProgressTraitment CronTraitment) => new ContexteReplicateur(CronTraitment, this._RepEnvironment, this._SqlConnection);
        public IEReplicateur(ContexteMetier ContexteMetier, string No_Param_Referencier)
        {
            if (No_Param_Referencier != null && No_Param_Referencier.StartsWith("res://"))
            {
                string Path = No_Param_Referencier.Substring(6);
                using (Stream Stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Path))
                    OptionImp = SerializableXml<Common.OptionImp>.LoadFromXML(Stream);
                this.NomImportation = "Mode Urgence";
            }
            else if (No_Param_Referencier != "" && No_Param_Referencier != null)
            {
                // Quotes are doubled for the quoted SQL literal, and the escaped value serves both
                // queries.
                string NoParamSql = No_Param_Referencier.Replace("'", "''");
                string Xml = (string)ContexteMetier.SQLReader(string.Format("SELECT donneexml FROM param_referencier WHERE no_param_referencier = '{0}'", NoParamSql));
                this.OptionImp = SerializableXml<Common.OptionImp>.LoadFromXML(Xml);
                NomImportation = (string)ContexteMetier.SQLReader(string.Format("SELECT libelle FROM param_referencier WHERE no_param_referencier = '{0}'", NoParamSql));
            }
            // Runs for every id; with a null or empty one neither branch loads options, so
            // OptionImp stays null until SetOption supplies it.
            this._InfoTables = ContexteMetier.Pool.BaseSchema;
            this._TmpPath = ContexteMetier.TmpExePath;
        }
        public override bool Graphique { get { return false; } }
        public override DalvaFen.InfoTables InfoTables { get { return this._InfoTables; } }
        public void SetOption(Common.OptionImp OptionImp)
        {
            this.OptionImp = OptionImp;
        }
        private string _TmpPath = "";
        public override string TmpPath { get { return _TmpPath; } }
    }
}
