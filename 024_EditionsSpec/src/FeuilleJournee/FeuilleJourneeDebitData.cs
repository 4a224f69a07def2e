/*
 * Holds the per-debit details read from the debit query: display number, label, client name, time
 * and flags. Each instance sits in a journée's Debits dictionary, keyed by debit number, and
 * Reglements keeps FeuilleJourneeJourneeData.Reglement entries keyed by object.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using InfosReaders;
using RepGestionBase;
using Stock;
using VReport.Configuration;
using VReport.ReportDatas;

namespace EditionsSpec.FeuilleJournee
{
    /// <summary>
    /// Information supplémentaire concernant le débit
    /// </summary>
    class FeuilleJourneeDebitData
    {
        public bool Annulation = false;
        public bool DebitAnnule = false;
        public bool Exterieur = false;
        public string NoDebit = "";
        public string ClientNomPrenom = "";
        public string HeureDebit = "";
        public string Libelle = "";
        /// <summary>
        /// Les reglements
        /// </summary>
        public Dictionary<Object, FeuilleJourneeJourneeData.Reglement> Reglements = new Dictionary<Object, FeuilleJourneeJourneeData.Reglement>();
    }
}
