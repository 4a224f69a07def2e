namespace DalvaFen
{
    /// <summary>
    /// The replicator's answer when an operation ran (RepClient.RepAnswerCode.OK), under the names the callers give it.
    /// </summary>
    public class AnswerCode
    {
        public const int Ok = 250;
        public const int RepAnswer_OK = Ok;
        public const int _OperationOk = Ok;
        public const int Information = Ok;
    }
}
