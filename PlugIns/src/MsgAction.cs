namespace PlugIns
{
    /// <summary>
    /// Fin du traitement d'une action demandée par un message
    /// </summary>
    public delegate void MsgActionEndCallback(MsgActionEndCallbackArgs Args);

    public class MsgActionEndCallbackArgs
    {
        public readonly bool Succes;

        public MsgActionEndCallbackArgs(bool Succes)
        {
            this.Succes = Succes;
        }
    }
}
