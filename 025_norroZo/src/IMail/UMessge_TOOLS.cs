/*
 * Declares the abstract base every message processor derives from, plus the exception for which
 * UMessageMAIL bounces a whole batch with the flag set to false.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Utilitaire.IMessage;


namespace norroZo.IMail
{
    // Helpers pour UMessage

    public abstract class UMessageProcessor : UMessageHandler
    {
        public abstract void Process(RepGestionBase.ContexteReplicateur ctx, UMessage msg, IEnumerable<string> recipients, List<UMessage.Bouncing> bouncingList);
    }

    public class UMessagePermanentException : Exception
    {
        public UMessagePermanentException(string msg)
            : base(msg)
        {
        }
    }
}
