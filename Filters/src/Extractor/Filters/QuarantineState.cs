namespace Filters.Extractor.Filters
{
    /// <summary>
    /// Place des données en quarantaine (temporaires, colonne quarantaine non nulle) dans le filtre.
    /// Les appelants nomment chaque état de plusieurs façons.
    /// </summary>
    public enum QuarantineState
    {
        /// <summary>Les données en quarantaine sont écartées (COALESCE(t.quarantaine, 0) = 0).</summary>
        NoQuarantine = 0,
        None = NoQuarantine,
        Exclude = NoQuarantine,
        Excluded = NoQuarantine,
        exclure = NoQuarantine,
        NO_INCLUDE = NoQuarantine,
        WithoutQuarantineData = NoQuarantine,
        IgnorerLesDonnneesTemporaires = NoQuarantine,

        /// <summary>Aucune condition de quarantaine : toutes les données.</summary>
        WithQuarantineDatas = 1,
        Include = WithQuarantineDatas,
        Included = WithQuarantineDatas,
        IncludeBoth = WithQuarantineDatas,
        IncludeAllDatas = WithQuarantineDatas,
        AllDatas = WithQuarantineDatas,
        QS_QUARANTINE = WithQuarantineDatas,
        ConsiderInvalid = WithQuarantineDatas,
        UndefinedIncludePurged = WithQuarantineDatas,
        IgnoreQuarantine = WithQuarantineDatas,
        NoQuarantineSeek = WithQuarantineDatas,

        /// <summary>Le choix enregistré par l'utilisateur dans le filtre (XMLFilter) s'applique.</summary>
        Combobox = 2
    }
}
