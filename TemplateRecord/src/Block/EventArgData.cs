using System;

namespace TemplateRecord.Block
{
    /// <summary>
    /// Données d'un événement de fiche : l'objet métier créé ou lu.
    /// </summary>
    public class EventArgData : EventArgs
    {
        public readonly object Data;

        public EventArgData(object Data)
        {
            this.Data = Data;
        }
    }
}
