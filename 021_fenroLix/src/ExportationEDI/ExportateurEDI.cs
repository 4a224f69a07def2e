/*
 * Builds EDIFACT interchanges from the rows of a subclass's SQL query and writes each one to a
 * temporary ASCII file. The constructor fixes the reference date and collects the active stores
 * and brands into lists and lookup tables, which subclasses use in Query and Enregistrement.
 * Export runs the query, opens a first UNB through InitEDI, and lets the subclass fill it or add
 * more UNBs to the shared list. It then writes each UNB whose counter is nonzero: the UNA and UNB
 * segments, the UNG groups, and the UNH messages with their nested segments and trailers. InitEDI
 * raises EvUNB on every header it creates, so subclasses can adjust it.
 */
using fenroLix.EDI.Block;
using RepClient;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using DalvaFen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NetworkLayer.Comm;
using fenroLix.TacheCron;

namespace fenroLix.ExportationEDI
{
    abstract class ExportateurEDI
    {
        protected ParamExportEdi _ParamExportEdi;
        protected DateTime? _DateTache;
        public abstract string NameFile(params object[] infos);
        protected abstract void Enregistrement(ContexteMetier ContexteMetier, Block.UNB UNB, List<Block.UNB> UNBs, List<object[]> ListDonnee);
        protected abstract string Query();

        /// <summary>
        /// Default reference date; the constructor always replaces it, in UTC or local time
        /// depending on the OneInsert mode.
        /// </summary>
        protected DateTime _Date = DateTime.UtcNow;
        protected List<long?> _Magasin = new List<long?>();
        protected List<long?> _Marque = new List<long?>();
        /// <summary>
        /// Active stores keyed by store number; subclasses read their EDI identifiers from it.
        /// </summary>
        protected DictionaryNo<CronArgsExportEDI.DonneParMagasin> _DMagasin = new DictionaryNo<CronArgsExportEDI.DonneParMagasin>();
        protected DictionaryNo<CronArgsExportEDI.DonneParMarque> _DMarque = new DictionaryNo<CronArgsExportEDI.DonneParMarque>();
        /// <summary>
        /// Par numéro, lu aussi par le numéro écrit en texte.
        /// </summary>
        protected class DictionaryNo<T> : Dictionary<long?, T>
        {
            /// <summary>
            /// Converts the text to a number first, so non-numeric text throws, and a number that
            /// is not an active store throws on lookup.
            /// </summary>
            public T this[string No] { get { return this[(long?)Convert.ToInt64(No)]; } }
        }
        /// <summary>
        /// When false, segments are written one after another with no line breaks.
        /// </summary>
        public bool RetourAlaLigne = true;
        public ExportateurEDI(ParamExportEdi ParamExportEdi, DateTime? DateTache)
        {
            _ParamExportEdi = ParamExportEdi;
            _DateTache = DateTache;
            // A missing task date becomes 1900-01-01, so the task date always has a value below.
            if (!_DateTache.HasValue) _DateTache = new DateTime(1900, 1, 1);
            
            if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
            {
                // If the date template contains "<date>", the task date is used in UTC; otherwise
                // the template text is parsed, and a parse failure falls back to UTC now.
                if (ParamExportEdi.CronArgsExportEDI.Date.ToLower().IndexOf("<date>") >= 0)
                    _Date = _DateTache?.ToUniversalTime() ?? _Date;
                else
                {
                    string Texte = ParamExportEdi.CronArgsExportEDI.Date.ToLower();
                    try
                    {
                        _Date = TemplateObjet.API.FormatDate.GetDate(Texte).ToUniversalTime();
                    }
                    catch
                    {
                        _Date = DateTime.UtcNow;
                    }
                }
            }
            else
            {
                // This mode puts today's local short date in place of "<date>" and keeps the
                // parsed value in local time; on failure it uses local now.
                string Texte = ParamExportEdi.CronArgsExportEDI.Date.ToLower().Replace("<date>", DateTime.Now.ToString("d"));
                try
                {
                    _Date = TemplateObjet.API.FormatDate.GetDate(Texte);
                }
                catch
                {
                    _Date = DateTime.Now;
                }
            }
            
            // Only active entries are kept; a store number repeated among active stores makes
            // Dictionary.Add throw.
            foreach (var Magasin in _ParamExportEdi.CronArgsExportEDI.Magasins)
            {
                if (Magasin.Actif)
                {
                    _Magasin.Add(Magasin.No_Magasin);

                    _DMagasin.Add(Magasin.No_Magasin, Magasin);
                }
            }
            foreach (var Marque in _ParamExportEdi.CronArgsExportEDI.Marques)
            {
                if (Marque.Actif)
                {
                    _Marque.Add(Marque.No_Marque);
                    _DMarque.Add(Marque.No_Marque, Marque);
                }
            }
        }

        /// <summary>
        /// Raised by InitEDI after the defaults are set and before the header is returned.
        /// </summary>
        protected event EventHandler<UNBEventArgs> EvUNB;
        public class UNBEventArgs : EventArgs
        {
            public UNB UNB;
            public UNBEventArgs(UNB UNB)
            {
                this.UNB = UNB;
            }
        }

        /// <summary>
        /// Each call consumes a new control reference from CalCulNoEdi, so every UNB gets its own
        /// number. Date and time come from _Date as yyMMdd and HHmm.
        /// </summary>
        public UNB InitEDI(ContexteMetier ContexteMetier)
        {
            // Instancier l'en-tête
            UNB UNB = new UNB(new UNA());
            UNB.IdentifiantDeSyntaxe = "UNOA";
            UNB.NumeroDeLaVersion = "3";
            UNB.S002.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            UNB.S002.QualifiantDuCodeIdentificationEmetteur = "14";
            UNB.S003.IdentificationDuDestinataire = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            UNB.S003.QualifiantDuCodeIdentificationDestinataire = "14";
            UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);
            UNB.ReferenceDeControleDeLInterchange = CalCulNoEdi(ContexteMetier);

            EvUNB?.Invoke(this, new UNBEventArgs(UNB));
            return UNB;
        }

        /// <summary>
        /// Order matters: the query rows exist before the first UNB is created, and Enregistrement
        /// may add further UNBs to UNBs before any writing starts.
        /// </summary>
        public void Export(ContexteReplicateur ContexteReplicateur, List<string> listeTmpFilename, List<string> listeFile)
        {
            var ListDonnee = RechercheInformation(ContexteReplicateur);
            List<UNB> UNBs = new List<UNB>();
            UNB UNB = InitEDI(ContexteReplicateur);
            UNBs.Add(UNB);

            Enregistrement(ContexteReplicateur, UNB, UNBs, ListDonnee);

            foreach (var unb in UNBs)
            {
                // A UNB whose counter is still zero gets no file.
                if (unb.Cpt != 0)
                {
                    int Cpt = 0;
                    var NameTmp = ((VNWDaemon)(ContexteReplicateur.Daemon)).GetNewTmpFilename();

                    using (StreamWriter File = new StreamWriter(NameTmp, false, Encoding.ASCII))
                    {
                        _Writer(File, unb.UNA.WriteEDI());
                        _Writer(File, unb.WriteEDI());

                        // UNG
                        foreach (var ung in unb.UNGs)
                        {
                            // The UNG envelope and its trailer are written only when the
                            // interchange has more than one group.
                            if (unb.UNGs.Count > 1)
                                _Writer(File, ung.WriteEDI());

                            // UNH
                            foreach (var unh in ung.UNHs)
                            {
                                _Writer(File, unh.WriteEDI());
                                _WriterMessageEDI(File, unh.WriteEDIs);
                                // Counts only each message's top-level segments, not their nested
                                // children.
                                Cpt += unh.WriteEDIs.Count;
                                _Writer(File, unh.FinUN());
                            }
                            if (unb.UNGs.Count > 1)
                                _Writer(File, ung.FinUN());
                        }
                        _Writer(File, unb.FinUN());
                    }
                    // A file is listed only if its messages held at least one segment; NameFile
                    // receives the values the subclass put in the UNB's infos.
                    if (Cpt > 0)
                    {
                        // Ajout du fichier à la liste des fichiers exportés
                        listeTmpFilename.Add(NameTmp);
                        listeFile.Add(NameFile(unb.infos.ToArray()));
                    }
                }
            }
        }

        /// <summary>
        /// Null segment text is skipped.
        /// </summary>
        void _Writer(StreamWriter File, string Ligne)
        {
            if (Ligne != null)
            {
                if (RetourAlaLigne)
                    File.WriteLine(Ligne);
                else
                    File.Write(Ligne);
            }
        }

        /// <summary>
        /// Depth-first: each segment is written, then its own children, before its next sibling.
        /// </summary>
        void _WriterMessageEDI(StreamWriter File, ListUNA<IWriteEDIs> List)
        {
            foreach (var data in List)
            {
                _Writer(File, data.WriteEDI());
                _WriterMessageEDI(File, data.WriteEDIs);
            }
        }

        /// <summary>
        /// Each row becomes an array of all its columns in query order; no rows give an empty list.
        /// </summary>
        public List<object[]> RechercheInformation(ContexteMetier ContexteMetier)
        {
            List<object[]> listDonnee = new List<object[]>();
            ContexteMetier.SQLReader(Query(), (data) =>
            {
                object[] value = new object[data.DataReader.FieldCount];
                data.DataReader.GetValues(value);
                listDonnee.Add(value);
            });
            return listDonnee;
        }

        

        protected string CalCulNoEdi()
        {
            return CalCulNoEdi(_ParamExportEdi.ContexteMetier);
        }
        /// <summary>
        /// Inserts an empty row into "refedi" through the replicator and returns the internal
        /// number it generates, so each call yields a new reference.
        /// </summary>
        protected string CalCulNoEdi(ContexteMetier ContexteMetier)
        {
            InstructionInsert Instruction = new InstructionInsert("refedi", new Field[0]);
            return ContexteMetier.SendToReplicateur(Instruction, RepPriorities.Interactive, JobTypes.Unit).ReturnNo_Interne("refedi");
        }
    }
}
