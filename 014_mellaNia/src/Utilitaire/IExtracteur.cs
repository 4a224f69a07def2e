/*
 * Base for extractors that holds a database connection, a progress tracker and an optional log. It
 * offers a single-value SQL lookup and logging helpers that forward to the log. It also declares
 * the replication, schema and context members that subclasses implement. The log is attached
 * separately through SetLog, and the logging helpers depend on it being set first.
 */
using logger;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Data.Common;
using TemplateObjet;
using TemplateObjet.API;

namespace mellaNia.Utilitaire
{
    public abstract class IExtracteur
    {
        protected DbConnection _SqlConnection;
        protected ProgressTraitment _CronTraitment;
        /// <summary>
        /// Null until SetLog is called; IsLog reports whether a log has been attached.
        /// </summary>
        internal ULog _ULog;
        public string NomImportation = "";

        public IExtracteur(ProgressTraitment CronTraitment, DbConnection SqlConnection)
        {
            this._SqlConnection = SqlConnection;
            this._CronTraitment = CronTraitment;
        }

        /// <summary>
        /// Runs the query and returns the first column of the first row as text. It returns "" when
        /// no row comes back and "%nil%" when the value is SQL NULL, so callers can tell the two
        /// cases apart.
        /// </summary>
        public string DonneeMoiLeNoDe(ProgressTraitment Source, string SQL)
        {
            SQLDirectReader sqlDirectReader = new SQLDirectReader(_SqlConnection, SQL);
            sqlDirectReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.reader_DatasTraitment);
            sqlDirectReader.Execute(Source);
            return (string)sqlDirectReader.ContextReturnData;
        }

        /// <summary>
        /// Reads only the first row and ignores any further rows.
        /// </summary>
        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            if (SqlDataResult.DataReader.Read())
            {
                if (SqlDataResult.DataReader.IsDBNull(0))
                    Reader.ContextReturnData = "%nil%";
                else
                    Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
            }
            else
                Reader.ContextReturnData = "";
        }

        public void Message(string Msg) => this._ULog.Info(Msg);

        public void Warning(string Msg) => this._ULog.Warning(Msg);

        public void Debug(string Msg) => _ULog.Debug(Msg);

        /// <summary>
        /// Errors are logged at warning level, the same as Warning.
        /// </summary>
        public void Erreur(string Msg) => this._ULog.Warning(Msg);

        /// <summary>
        /// Walks the exception chain from outermost to innermost and logs one warning per exception
        /// with its message, source and stack trace. Newlines become &lt;br/&gt;, and the source
        /// and trace are set in italics.
        /// </summary>
        public void WriteException(Exception e)
        {
            for (; e != null; e = e.InnerException)
                this._ULog.Warning(e.Message.Replace("\n", "<br/>") + "<br/><br/><i>" + e.Source.Replace("\n", "<br/>") + e.StackTrace.Replace("\n", "<br/>") + "</i>");
        }

        public void SetLog(ULog ULog) => this._ULog = ULog;

        public ULog GetLog() => this._ULog;

        public bool IsLog() => this._ULog != null;

        /// <summary>
        /// Builds the log info from whatever log is currently attached.
        /// </summary>
        public ULogInfo GetULogInfo() => SUlogInfo.GetUlogInfo(this._ULog);

        /// <summary>
        /// Replacing the connection changes the one used by later lookups and by subclass calls
        /// that read _SqlConnection.
        /// </summary>
        public DbConnection SqlConnection
        {
            get => this._SqlConnection;
            set => this._SqlConnection = value;
        }

        public abstract NoReturns SendToReplicateur(ProgressTraitment Source, Instructions Instructions);

        public abstract NoReturns SendToReplicateur(
          ProgressTraitment Source,
          Instruction Instruction);

        public abstract ULogInfo SendToReplicateur(
          RepGestionBase.ContexteMetier ContexteMetier,
          string Commande,
          object donnee);

        public abstract NoReturns SendToReplicateur(
          ProgressTraitment Source,
          Instruction Instruction,
          DalvaFen.Constantes.RepPriorities RepPriorities);

        public abstract NoReturns SendToReplicateur(
          ProgressTraitment Source,
          Instructions Instructions,
          DalvaFen.Constantes.RepPriorities RepPriorities);

        public abstract bool Graphique { get; }

        public abstract DalvaFen.InfoTables InfoTables { get; }

        public abstract int ID { get; }

        public abstract string No_Profil { get; }

        public abstract string TmpPath { get; }

        public abstract RepGestionBase.ContexteMetier CreateContexteMetier();

        public abstract RepGestionBase.ContexteMetier CreateContexteMetier(
          TemplateObjet.ProgressTraitment CronTraitment);
    }
}
