/*
 * Runs a batch update of cash-register sales for a date range, a set of stores and optionally a
 * range of registers, logging each step to a replication log. MettreAJour sets shared state first:
 * the register filter in _WhereCaisse and, when an automatic option is chosen, the correction
 * structure. It then calls the steps in a fixed order: a pending-debit check, a per-store detail
 * update queued to the replicator, optional closure of sales days, then optional stock transfers
 * and adjustments. The transfer step pairs each negative-stock article with positive stock of the
 * same model and size label held by the configured donor stores.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using RepGestionBase.Replication;
using DalvaFen;
using logger;
using LoadResources;
using TemplateObjet.API;
using ralrifen_GestionStock.Metier.Mouvement;
using norroZo.Parametre;

namespace evroBex
{
    public class MAJJourneeNF525
    {
        /// <summary>
        /// Built only when an automatic option is selected and then attached to every detail
        /// correction queued by _QteVte; it stays null otherwise.
        /// </summary>
        private InstMajDetvteMagic.StuctureCorrection _StuctureCorrection;
        private ParameCaisse _ParameCaisse;
        private logger.ULog _Ulog;
        /// <summary>
        /// SQL fragment appended to the sales queries of _QteVte, _DebitEnAttente and _Cloture; the
        /// empty default applies no register filter, and it is only filled when AllCaisse is false.
        /// </summary>
        private string _WhereCaisse = "";
        public MAJJourneeNF525(ParameCaisse ParameCaisse)
        {
            _ParameCaisse = ParameCaisse;
        }

        /// <summary>
        /// Returns the log summary built from the entries written during the run; errors from the
        /// transfer and adjustment steps are logged rather than thrown, while failures in earlier
        /// steps propagate to the caller.
        /// </summary>
        public ULogInfo MettreAJour(RepGestionBase.ContexteReplicateur contextereplicateur)
        { 
            // The exercise date read here limits _QteVte and _Cloture to sales records created
            // after it.
            DateTime datedernierexercice = MetierParametre.DateExercice(contextereplicateur);
            using (contextereplicateur.UseLog("MAJ-VTE"))
            {
                _Ulog = contextereplicateur.Logs;
                _Ulog.Info(LoadPack.StringFormat("Début des mises à jour des ventes du {0:d} au {1:d}", _ParameCaisse.DateDeb, _ParameCaisse.DateFin));
                _Ulog.Info(LoadPack.StringFormat("Date de fin d'exercice de référence pour les mises à jours : {0:d}", datedernierexercice));
                List<string> listmag = new List<string>();
                foreach (string no_magasin in _ParameCaisse.ListMagasin)
                {
                    // The log uses store names, while _QteVte and _Cloture log store codes for the
                    // same list.
                    listmag.Add(contextereplicateur.UserParams.SystemCache.Magasins.GetByNo(no_magasin).Nom.ToString());
                }
                if (listmag.Count > 0)
                {
                    _Ulog.Info(LoadPack.StringFormat("Mise à jour de(s) magasin(s) : {0}", StringSQL.GenerationIN(listmag)));
                }
                if (!_ParameCaisse.AllCaisse)
                {
                    // Both bounds pass through _LitteralSQL so a quote in a register value cannot
                    // end the SQL string literal.
                    _WhereCaisse = String.Format(" AND e.caisse >= '{0}' AND e.caisse <= '{1}'", _LitteralSQL(_ParameCaisse.CaisseDeb), _LitteralSQL(_ParameCaisse.CaisseFin));
                    _Ulog.Info(LoadPack.StringFormat("Mise à jour de la caisse {0} à la caisse {1}", _ParameCaisse.CaisseDeb, _ParameCaisse.CaisseFin));
                }
                else _Ulog.Info(LoadPack.StringFormat("Mise à jour de toutes les caisses"));
                // Only logs an error; the run continues, and transfer lines later take the default
                // collection number from the same local settings.
                if (contextereplicateur.UserParams.LocalComportement.CollectionDefaut == "")
                {
                    _Ulog.Error(LoadPack.Translate("Attention la collection par défaut n'est pas saisie"));
                }

                // Runs before any correction so that lines flagged as pending debits are reported
                // for the whole range and every selected store.
                _DebitEnAttente(contextereplicateur);
                // Must run before the _QteVte loop, because each queued correction copies the
                // reference held in _StuctureCorrection at the time it is created.
                if (_ParameCaisse.OptionAuto != ParameCaisse.TOptionAuto.Aucun)
                {
                    _StuctureCorrection = new InstMajDetvteMagic.StuctureCorrection();
                    _StuctureCorrection.No_Sous_Famille = _ParameCaisse.No_SousFamille;
                    _StuctureCorrection.Actif = true;
                }
                foreach (string no_magasin in _ParameCaisse.ListMagasin)
                {
                    _QteVte(contextereplicateur,no_magasin,datedernierexercice);
                }
                // Closure happens after the detail corrections have been queued and before any
                // transfer or adjustment.
                if (_ParameCaisse.Cloture)
                {
                    _Cloture(contextereplicateur,_ParameCaisse.ListMagasin, datedernierexercice);
                }
                try
                {
                    if (_ParameCaisse.OptionAuto != ParameCaisse.TOptionAuto.Aucun)
                    {
                        // TransfertEtAjustement satisfies both tests, so transfers are created
                        // first and adjustments follow for each store.
                        if (_ParameCaisse.OptionAuto == ParameCaisse.TOptionAuto.Transfert || _ParameCaisse.OptionAuto == ParameCaisse.TOptionAuto.TransfertEtAjustement)
                        {
                            _Transfert(contextereplicateur, _ParameCaisse.ListMagasin);
                        }
                        if (_ParameCaisse.OptionAuto == ParameCaisse.TOptionAuto.Ajustement || _ParameCaisse.OptionAuto == ParameCaisse.TOptionAuto.TransfertEtAjustement)
                        {
                            foreach (string no_magasin in _ParameCaisse.ListMagasin)
                            {
                                _Ajustement(contextereplicateur, no_magasin);
                            }
                        }
                    }
                }
                catch (Exception erreur)
                {
                    // Walks the inner-exception chain so every nested cause is logged, with
                    // newlines turned into <br/> for the HTML log view.
                    while (erreur != null)
                    {
                        _Ulog.Error(erreur.Message.Replace("\n", "<br/>") + "<br/><br/><i>" + erreur.Source.Replace("\n", "<br/>") + erreur.StackTrace.Replace("\n", "<br/>") + "</i>");
                        erreur = erreur.InnerException;
                    }
                }
                _Ulog.Info(LoadPack.StringFormat("Fin des mises à jour"));
                return SUlogInfo.GetUlogInfo(_Ulog);
            }

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string _LitteralSQL(object valeur)
        {
            return Convert.ToString(valeur).Replace("'", "''");
        }

        /// <summary>
        /// Selects sale details of one store in the date range whose maj column is not 2 and whose
        /// line flag has bit 1 clear, limited to sales created after the exercise date. It wraps
        /// each one in an InstMajDetvteMagic and sends the batch to the replicator for that store
        /// only.
        /// </summary>
        private void _QteVte(RepGestionBase.ContexteReplicateur contextereplicateur,string No_Magasin, DateTime dateexercice)
        {
            Instructions inst = new Instructions();
            List<string> listmag = new List<string>();
            // The log line lists the codes of every selected store, not only No_Magasin.
            foreach (string no_magasin in _ParameCaisse.ListMagasin)
            {
                listmag.Add(contextereplicateur.UserParams.SystemCache.Magasins.GetByNo(no_magasin).Code.ToString());
            }
            _Ulog.Info(LoadPack.StringFormat("Mise à jour des articles du magasin : {0}", StringSQL.GenerationIN(listmag)));
            // Placeholders are out of positional order: {3} is the register filter, {4} is the maj
            // value 2 and {5} is the flag mask 1.
            string sql = String.Format("SELECT d.no_detvte FROM detvte AS d LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.date_vte >= '{0}' AND e.date_vte <= '{1}'{3} AND e.no_magasin = '{2}' AND d.maj <> '{4}' AND (l.flag & {5}) = 0 and e.datecreate > '{6}'", StringSQL.FormatSQLDate(_ParameCaisse.DateDeb), StringSQL.FormatSQLDate(_ParameCaisse.DateFin), No_Magasin, _WhereCaisse, 2, 1, StringSQL.FormatSQLDate(dateexercice));
            contextereplicateur.SQLReader(sql, delegate (RepGestionSQL.SQLReaderResult data)
            {
                InstMajDetvteMagic correction = new InstMajDetvteMagic(data.DataReader.GetInt64(0));
                // All corrections share the same structure instance rather than copies.
                if (_StuctureCorrection != null) { correction._StuctureCorrection = _StuctureCorrection; }
                inst.Add(correction);
            });
            // The instructions are queued for the store given in the last argument, with normal
            // priority and as-soon-as-possible scheduling.
            contextereplicateur.SendToReplicateur(100,inst, Constantes.RepPriorities.Normal, Constantes.JobTypes.AsSoonAsPossible, new string[] { No_Magasin });
        }

        /// <summary>
        /// Only reports: every sale line in range whose flag has bit 1 set is logged as a warning
        /// with its date, register, store and formatted debit code; nothing is modified.
        /// </summary>
        private void _DebitEnAttente(RepGestionBase.ContexteReplicateur contextereplicateur)
        {
            _Ulog.Info(LoadPack.Translate("Vérification des débits en attente (pour compatibilité)"));
            string sql = String.Format("SELECT l.no_ligvte, e.date_vte, e.caisse, e.no_magasin, l.n_debit FROM ligvte AS l LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.date_vte >= '{0}' AND e.date_vte <= '{1}'{3} AND e.no_magasin IN ({2}) AND (l.flag & {5}) <> 0", StringSQL.FormatSQLDate(_ParameCaisse.DateDeb), StringSQL.FormatSQLDate(_ParameCaisse.DateFin), StringSQL.GenerationIN(_ParameCaisse.ListMagasin), _WhereCaisse, 2, 1);
             contextereplicateur.SQLReader(sql, delegate (RepGestionSQL.SQLReaderResult data)
             {
                 _Ulog.Warning(LoadPack.StringFormat("{0:d} {1} caisse {2} débit {3} : Débit en attente", data.DataReader.GetDateTime(1), data.DataReader.GetInt32(2), contextereplicateur.UserParams.SystemCache.Magasins.GetByNo(data.DataReader.GetString(3)), ProcedureFormatage.PCode(contextereplicateur.UserParams, null, data.DataReader.GetInt64(4))));
             });
        }
        
        /// <summary>
        /// Groups donor articles that share a model (no_critmod) and a size label (no_libtaille),
        /// keyed in _Transfert as "critmod-libtaille".
        /// </summary>
        public class InfoTraCrit
        {
            public string No_Critmod = "";
            public string No_LibTaille = "";
            public List<InfoTra> ListArtMag = new List<InfoTra>();
            /// <summary>
            /// Orders donor articles by the position of their store code in the configured donor
            /// list, so the first listed store is drawn on first.
            /// </summary>
            public class SortTra : Comparer<InfoTra>
            {
                private List<int> _ListMag;
                public SortTra(List<int> ListMag)
                {
                    _ListMag = ListMag;
                }
                public override int Compare(InfoTra x, InfoTra y)
                {
                    // IndexOf gives -1 for a code absent from the list, so such articles sort
                    // ahead of every listed store.
                    return _ListMag.IndexOf(x.Code_Magasin).CompareTo(_ListMag.IndexOf(y.Code_Magasin));
                }
            }
        }
        /// <summary>
        /// One donor article; _Transfert fills only the article, store, stock and store-code
        /// fields, and lowers Stock as quantities are taken from it.
        /// </summary>
        public class InfoTra
        {
            public string No_Article = "";
            public string No_Magasin = "";
            public decimal Pa;
            public int Stock;
            public decimal Pv;
            public decimal Taux1;
            public decimal Taux2;
            public int Code_Magasin;
        }
        /// <summary>
        /// Builds inter-store transfers that cover negative stock in the target stores from
        /// positive stock in donor stores, then creates them through MetierMvt.ImportationTransfert
        /// and logs each created transfer. Any exception is rethrown wrapped with the last SQL text
        /// assigned.
        /// </summary>
        private void _Transfert(RepGestionBase.ContexteReplicateur contextereplicateur,List<string> no_magasins)
        {
            _Ulog.Info(LoadPack.Translate("Correction par transfert"));
            string sql = "";
            Dictionary<string, MetierMvt> ListMvt = new Dictionary<string, MetierMvt>();
            try
            {
                // Donors are articles with stock above zero in stores whose code is in
                // ListMagasinTra and whose size label appears on at least one negative-stock
                // article of the target stores.
                sql = String.Format("SELECT a.no_critmod, a.no_libtaille, a.no_article, a.no_magasin, a.stock, ma.code_magasin FROM article AS a LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin)  WHERE a.no_libtaille IN (SELECT DISTINCT no_libtaille FROM article WHERE article.stock < 0 and article.no_magasin IN({0})) AND a.no_magasin IN(SELECT no_magasin FROM magasin WHERE code_magasin IN({1})) and a.stock > 0 ORDER BY a.no_critmod, a.no_libtaille", StringSQL.GenerationIN(no_magasins), StringSQL.GenerationIN(_ParameCaisse.ListMagasinTra));
                Dictionary<string, InfoTraCrit> listArtTra = new Dictionary<string, InfoTraCrit>();
                contextereplicateur.SQLReader(sql, delegate(RepGestionSQL.SQLReaderResult data)
                {
                    string no_critmod = data.DataReader.GetString(0);
                    string no_libtaille = data.DataReader.GetString(1);
                    string es_critmodlib = $"{no_critmod}-{no_libtaille}";
                    InfoTraCrit infoTraCrit = new InfoTraCrit();
                    if (!listArtTra.ContainsKey(es_critmodlib))
                    {
                        infoTraCrit = new InfoTraCrit();
                        infoTraCrit.No_Critmod = no_critmod;
                        infoTraCrit.No_LibTaille =  no_libtaille;
                        listArtTra.Add(es_critmodlib, infoTraCrit);
                    }
                    else
                        infoTraCrit = listArtTra[es_critmodlib];
                    InfoTra item = new InfoTra();
                    item.No_Article = data.DataReader.GetString(2);
                    item.No_Magasin = data.DataReader.GetString(3);
                    item.Stock = data.DataReader.GetInt32(4);
                    item.Code_Magasin = data.DataReader.GetInt32(5);
                    infoTraCrit.ListArtMag.Add(item);
                });
                // Receivers are the negative-stock articles of the target stores, read in model
                // order, then size order (libtaille.ordre), then store.
                sql = String.Format("SELECT a.no_critmod, a.no_libtaille, a.no_article, a.no_magasin, lt.ordre, a.stock FROM article AS a LEFT JOIN libtaille As lt ON(lt.no_libtaille = a.no_libtaille) WHERE a.stock < 0 and a.no_magasin IN({0}) ORDER BY a.no_critmod, lt.ordre, a.no_magasin",StringSQL.GenerationIN(no_magasins));
                InfoTraCrit.SortTra sort = new InfoTraCrit.SortTra(_ParameCaisse.ListMagasinTra);
                string Titre = "";
                // With a single day the title shows one date plus today's date; otherwise it shows
                // both bounds and today's date.
                if(_ParameCaisse.DateDeb == _ParameCaisse.DateFin)
                {
                    Titre= LoadPack.StringFormat("Du {0:d} fait le {1:d}", _ParameCaisse.DateDeb, DateTime.Today);
                }
                else
                {
                    Titre = LoadPack.StringFormat("Du {0:d} au {1:d} fait le {2:d}", _ParameCaisse.DateDeb,_ParameCaisse.DateFin, DateTime.Today);
                }
                // One transfer line per model, receiving store and emitting store, keyed
                // "critmod-receiver-emitter"; each line collects per-size quantities.
                Dictionary <string, ralrifen_GestionStock.Metier.Mouvement.MetierMvt.LigneTra > dicLignes = new Dictionary<string, ralrifen_GestionStock.Metier.Mouvement.MetierMvt.LigneTra>();
                contextereplicateur.SQLReader(sql, delegate (RepGestionSQL.SQLReaderResult data)
                {
                    string no_critmod = data.DataReader.GetString(0);
                    string no_libtaille = data.DataReader.GetString(1);
                    string libkey = $"{no_critmod}-{no_libtaille}";
                    // A receiving article whose model and size label has no donor group is
                    // skipped.
                    if(listArtTra.ContainsKey(libkey))
                    {
                        InfoTraCrit infoTraCrit = listArtTra[libkey];
                        // The group is re-sorted on every receiving row; donors keep the stock
                        // reduced by earlier rows, so later rows take from what remains.
                        infoTraCrit.ListArtMag.Sort(sort);
                        string no_articlerp = data.DataReader.GetString(2);
                        string no_magasinrp = data.DataReader.GetString(3);
                        int ordre = data.DataReader.GetInt32(4);
                        // Stock is negative here, so negating it gives the quantity needed; for
                        // example a stock of -4 needs 4 units.
                        int qtestockrp = -data.DataReader.GetInt32(5);
                        foreach (InfoTra info in infoTraCrit.ListArtMag)
                        {
                            int qte = qtestockrp;
                            // Once the need reaches zero this return ends the callback for the
                            // current row, so no further donor is visited for it.
                            if (qte <= 0){return;}
                            // A donor in the same store as the receiver is never used, so stock is
                            // not transferred from a store to itself.
                            if (info.Stock > 0 && info.No_Magasin != no_magasinrp)
                            {
                                string key = $"{no_critmod}-{no_magasinrp}-{info.No_Magasin}";
                                // Takes the smaller of need and donor stock: needing 5 with donors
                                // holding 3 then 4 takes 3 from the first and 2 from the second,
                                // leaving that donor at 2.
                                int qterendacc = qte;
                                // Qté à prendre
                                if (qterendacc > info.Stock) { qterendacc = info.Stock; }
                                if (!dicLignes.ContainsKey(key))
                                {
                                    // Première ligne
                                    ralrifen_GestionStock.Metier.Mouvement.MetierMvt.LigneTra ligne = new ralrifen_GestionStock.Metier.Mouvement.MetierMvt.LigneTra();
                                    // The donor store is the emitting side (E) and the
                                    // negative-stock store the receiving side (R); the transfer is
                                    // dated on the first day of the range.
                                    ligne.No_MagasinE = Convert.ToInt64(info.No_Magasin);
                                    ligne.No_MagasinR = Convert.ToInt64(no_magasinrp);
                                    ligne.No_CritMod = Convert.ToInt64(no_critmod);
                                    ligne.DateTra = _ParameCaisse.DateDeb;
                                    ligne.No_Collection = contextereplicateur.UserParams.LocalComportement.NoCollectionDefaut;
                                    dicLignes.Add(key, ligne);
                                }
                                ralrifen_GestionStock.Metier.Mouvement.MetierMvt.LigneTra.CTailles cTailles = new ralrifen_GestionStock.Metier.Mouvement.MetierMvt.LigneTra.CTailles(ordre);
                                cTailles.Qte = qterendacc;
                                cTailles.No_LibTaille = Convert.ToInt64(no_libtaille);
                                // Size entries are keyed by the receiving article number.
                                dicLignes[key].Tailles.Add(no_articlerp, cTailles);
                                qtestockrp -= qterendacc;
                                info.Stock -= qterendacc;
                            }
                        }
                    }
                });
                // Nothing is imported when no donor could cover any negative stock.
                if (dicLignes.Count > 0)
                {
                    ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt options = ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.NoOptions;
                    // Options switch to TRApplyCoefAll only when the local setting asks for it.
                    if (contextereplicateur.UserParams.LocalComportement.OptionsCoefAll) { options = ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.TRApplyCoefAll; }
                    // Fills ListMvt with the movements created; the saisie-policy flags are
                    // combined with a bitwise OR.
                    ralrifen_GestionStock.Metier.Mouvement.MetierMvt.ImportationTransfert(contextereplicateur, dicLignes, ListMvt, Titre, 1, options, ralrifen_GestionStock.Metier.Mouvement.MetierMvt.PolitiqueDeSaisie.Separation | ralrifen_GestionStock.Metier.Mouvement.MetierMvt.PolitiqueDeSaisie.StrictFromStock | ralrifen_GestionStock.Metier.Mouvement.MetierMvt.PolitiqueDeSaisie.GestionCollection, null, _Ulog, true, true, null);
                    if (ListMvt.Count > 0)
                    {
                        Dictionary<long, string> dicCollection = new Dictionary<long, string>();
                        foreach (MetierMvt metiermvt in ListMvt.Values)
                        {
                            foreach (long logcodeent in metiermvt.GetListCodeEnt())
                            {
                                // Each collection label is read once per collection number and
                                // reused for later log lines.
                                if (!dicCollection.ContainsKey(metiermvt.GetMvtEntNoCollection()))
                                {
                                    dicCollection.Add(metiermvt.GetMvtEntNoCollection(), contextereplicateur.SQLReader(string.Format("SELECT libelle FROM collection WHERE no_collection = {0}", metiermvt.GetMvtEntNoCollection())).ToString());
                                }
                                _Ulog.Info(LoadPack.StringFormat("Création du transfert {0} dans la collection {1}", ProcedureFormatage.PCode(contextereplicateur.UserParams, null, logcodeent), dicCollection[metiermvt.GetMvtEntNoCollection()]));
                            }
                        }
                    }
                }
            }
            catch(Exception except)
            {
                throw new FENBEZO_Exception(except, 16777270, sql);
            }
        }
        /// <summary>
        /// Delegates to MetierEntrer.AjustementSurVente for one store, converting the store number
        /// to long, over the same date range.
        /// </summary>
        private void _Ajustement(RepGestionBase.ContexteReplicateur contextereplicateur, string no_magasin)
        {
            MetierEntrer.AjustementSurVente(contextereplicateur, Convert.ToInt64(no_magasin), _ParameCaisse.DateDeb,_ParameCaisse.DateFin);
        }
        /// <summary>
        /// Closes the unclosed sales days of the selected stores within the range and register
        /// filter, created after the exercise date, reading them through a separate connection
        /// disposed at the end. Closure errors are logged as warnings and do not stop the loop.
        /// </summary>
        private void _Cloture(RepGestionBase.ContexteReplicateur contextereplicateur, List< string> No_Magasins,DateTime dateexercice)
        {
            using (ContexteMetier ctx = contextereplicateur.GetNewConnexion())
            {
                List<string> listmag = new List<string>();
                foreach (string no_magasin in No_Magasins)
                {
                    listmag.Add(contextereplicateur.UserParams.SystemCache.Magasins.GetByNo(no_magasin).Code.ToString());
                }
                _Ulog.Info(LoadPack.StringFormat("Clôture des journées de ventes du magasin : {0}", StringSQL.GenerationIN(listmag)));
                _Ulog.Info(LoadPack.StringFormat("Date de fin d'exercice de référence pour les clôtures : {0:d}", dateexercice));
                // Orders by the low 14 bits of no_entvte, then by the bits above them; for example
                // 16384*5+7 sorts by 7 and then by 5.
                string sql = String.Format("SELECT e.no_entvte FROM entvte AS e WHERE e.date_vte >= '{0}' AND e.date_vte <= '{1}'{3} AND e.no_magasin in({2}) AND e.cloture = false and e.datecreate > '{4}' ORDER BY no_entvte & 16383 , no_entvte >> 14 ", StringSQL.FormatSQLDate(_ParameCaisse.DateDeb), StringSQL.FormatSQLDate(_ParameCaisse.DateFin), StringSQL.GenerationIN(No_Magasins), _WhereCaisse, StringSQL.FormatSQLDate(dateexercice));
                ctx.SQLReader(sql, delegate (RepGestionSQL.SQLReaderResult data)
                {
                    var codeent = data.DataReader.GetInt64(0);
                    MetierJourneeVente metierJourneeVente = MetierJourneeVente.LoadEntVte(contextereplicateur, data.DataReader.GetInt64(0), true,true,false);
                    // Closes directly when the low 14 bits of the day number equal the
                    // replicator's NUR.
                    if ((codeent & 16383L) == contextereplicateur.NUR)
                    {
                        int errcloture = metierJourneeVente.Cloture(contextereplicateur);
                        if(errcloture != (int)MetierJourneeVente.TErreurCloture.Ok)
                        {
                            _Ulog.Warning(MetierJourneeVente.DescriptionErreurCloture(errcloture));
                        }
                    }
                    else if (metierJourneeVente.GetEntVteOuverture().HasValue)
                    {
                        _Ulog.Info(LoadPack.StringFormat("NUR incorrect pour la journée du : {0:d} magasin {2} caisse {1}",metierJourneeVente.GetEntVteDateVte(), metierJourneeVente.GetEntVteCaisse(), metierJourneeVente.GetCodeMagasin()));
                    }
                    else
                    {
                        int errcloture = metierJourneeVente.Cloture(contextereplicateur);
                        if (errcloture != (int)MetierJourneeVente.TErreurCloture.Ok)
                        {
                            _Ulog.Warning(MetierJourneeVente.DescriptionErreurCloture(errcloture));
                        }
                    }
                });
            }
        }
    }

}
