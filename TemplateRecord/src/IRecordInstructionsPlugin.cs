using DesignProgress;
using RepGestionBase.Replication;

namespace TemplateRecord
{
    /// <summary>
    /// Add-on of a record window that adds its own instructions to the batch a record sends.
    /// </summary>
    public interface IRecordInstructionsPlugin
    {
        void OnInstructionsDelete(RecordObjectControl Source, Traitment DeleteTraitment, object[] reference, Instructions Instructions);
    }
}
