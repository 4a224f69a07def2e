namespace DalvaFen.Constantes
{
    /// <summary>
    /// The replicator's answer to an operation without error (DalvaFen.AnswerCode.Ok).
    /// </summary>
    public class ReturnCode
    {
        public const int FENBEZO_NO_ERROR = AnswerCode.Ok;
    }
}
