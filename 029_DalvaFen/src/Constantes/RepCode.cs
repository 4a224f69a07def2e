namespace DalvaFen.Constantes
{
    /// <summary>
    /// The replicator's answer to a job that ran (DalvaFen.AnswerCode.Ok).
    /// </summary>
    public class RepCode
    {
        public const int JobCompleteOK = AnswerCode.Ok;
    }
}
