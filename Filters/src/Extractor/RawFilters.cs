using System;
using System.Collections.Generic;
using global::Filters.Extractor.Filters;

namespace Filters.Extractor
{
    /// <summary>
    /// Les choix de l'utilisateur, par identifiant de catégorie (sans tenir compte de la casse).
    /// </summary>
    public class RawFilters : Dictionary<string, Filter>
    {
        readonly Func<string, Filter> _Create;

        /// <summary>
        /// Méthode de quarantaine appliquée par le composant (IncludeQuarantineDatas).
        /// </summary>
        public QuarantineState QuarantineMethod = QuarantineState.NoQuarantine;
        /// <summary>
        /// Choix de l'utilisateur, lu quand QuarantineMethod vaut Combobox ; il est enregistré dans le XML.
        /// </summary>
        public QuarantineState UserQuarantine = QuarantineState.NoQuarantine;

        public RawFilters(Func<string, Filter> Create) : base(StringComparer.OrdinalIgnoreCase)
        {
            _Create = Create;
        }

        public Filter GetOrCreateFilter(string Id)
        {
            Filter filter;
            if (!TryGetValue(Id, out filter))
            {
                filter = _Create(Id);
                Add(Id, filter);
            }
            return filter;
        }

        public QuarantineState EffectiveQuarantine
        {
            get { return QuarantineMethod == QuarantineState.Combobox ? UserQuarantine : QuarantineMethod; }
        }
    }
}
