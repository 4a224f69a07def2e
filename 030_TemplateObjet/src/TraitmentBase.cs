namespace TemplateObjet
{
    /// <summary>
    /// Traitement exécuté comme étape d'un traitement parent, qui lui transmet son annulation et son journal.
    /// </summary>
    public abstract class TraitmentBase : ProgressTraitment, TemplateObjet.Progression.ICancelable
    {
        public object[] ContextDatas { get { return ContextData as object[]; } }
        public object[] ContextReturnDatas { get { return ContextReturnData as object[]; } }

        protected TraitmentBase() : base() { }

        public abstract void Execute(ProgressTraitment ParentTraitment);

        /// <summary>
        /// Rattache ce traitement au parent : son annulation s'étend à celui-ci et ses journaux y sont écrits.
        /// </summary>
        protected void Attach(ProgressTraitment ParentTraitment)
        {
            Parent = ParentTraitment;
            if (ParentTraitment != null)
                UseLog(ParentTraitment.Logs, true);
        }

        /// <summary>
        /// Lève CancelException si ce traitement ou son parent est annulé.
        /// </summary>
        public new void CancelCheck()
        {
            base.CancelCheck();
            Parent?.CancelCheck();
        }
    }
}
