/*
 * Abstract base for XML-serialisable queued jobs. A subclass supplies a title and Run, and may
 * override OnEnqueue, which accepts by default, the per-type process limit, which defaults to 1,
 * and the type key, which defaults to the full class name.
 */
namespace DalvaFen
{
    using NetworkLayer.Comm;
    using System.Data.Common;
    using System.Xml.Serialization;
    using System; using System.Collections.Generic;
    using System.Data.SqlTypes;
    using System.Xml.Schema;

    using TemplateObjet;
    using TemplateObjet.Interfaces;

    using LoadResources;

    public abstract class RepQueuedWork : SerializableXml<RepQueuedWork>
    {
        protected long _NoWork = 0;
        protected DateTime _ExecutionDate;

        /// <summary>
        /// Both values are set only through SetFromBase and are left out of the XML. Until
        /// SetFromBase is called they read 0 and DateTime.MinValue, including after
        /// deserialisation.
        /// </summary>
        [XmlIgnore]
        public long NoWork
        {
            get
            {
                return this._NoWork;
            }
        }

        [XmlIgnore]
        public DateTime ExecutionDate
        {
            get
            {
                return this._ExecutionDate;
            }
        }

        public virtual int MaxProcessOfThisType { get { return 1; } }

        public virtual string ProcessType { get { return this.GetType().ToString(); } }

        public void SetFromBase(long NoWork, DateTime ExecutionDate)
        {
            this._NoWork = NoWork;
            this._ExecutionDate = ExecutionDate;
        }

        public virtual bool OnEnqueue(ProgressTraitment traitment, DbConnection SqlConnection, VNWDaemon daemon)
        {
            return true; //good to go
        }

        public abstract string GetWorkTitle();
        public abstract void Run(ProgressTraitment traitment, VNWDaemon daemon, DateTime ExecutionDate);
    }
}
