/*
 * Defines the abstract base shared by extractors. It holds an optional ULog with pass-through
 * logging helpers, plus abstract members through which each extractor supplies its schema, temp
 * path, display mode and context creation.
 */
using System;
using TemplateObjet.API;
using logger;

namespace fenroLix.Utilitaire
{
    public abstract class IExtracteur
    {
        /// <summary>
        /// Null until SetLog is called, and the logging helpers below dereference it directly, so
        /// callers check IsLog before logging.
        /// </summary>
        internal ULog _ULog = null;
        public void SetLog(ULog ULog)
        {
            this._ULog = ULog;
        }
        public ULog GetLog()
        {
            return this._ULog;
        }
        public bool IsLog()
        {
            return this._ULog != null;
        }
        public ULogInfo GetULogInfo()
        {
            return SUlogInfo.GetUlogInfo(this._ULog);
        }
        public abstract bool Graphique { get; }
        public abstract DalvaFen.InfoTables InfoTables { get; }
        public abstract string TmpPath { get; }
        public abstract RepGestionBase.ContexteMetier CreateContexteMetier(TemplateObjet.ProgressTraitment CronTraitment);
        public string NomImportation = "";
        public IExtracteur()
        {
        }
        public void Message(string Msg)
        {
            this._ULog.Info(Msg);
        }
        public void Warning(string Msg)
        {
            this._ULog.Warning(Msg);
        }
        public void Debug(string Msg)
        {
            this._ULog.Debug(Msg);
        }
        public void Erreur(string Msg)
        {
            this._ULog.Warning(Msg);
        }
        public void WriteException(System.Exception e)
        {
            WriteException(this._ULog, e);
        }
        /// <summary>
        /// Walks the exception and each InnerException in turn, writing one warning per level.
        /// Newlines become &lt;br/&gt; and source plus stack trace are set in italics, so the log
        /// renders as HTML.
        /// </summary>
        public static void WriteException(ULog ULog, System.Exception e)
        {
            for (; e != null; e = e.InnerException)
                ULog.Warning(
                    e.Message.Replace("\n", "<br/>")
                    + "<br/><br/><i>"
                    + e.Source.Replace("\n", "<br/>")
                    + e.StackTrace.Replace("\n", "<br/>")
                    + "</i>"
                    );
        }
    }
}
