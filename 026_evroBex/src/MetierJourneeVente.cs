/*
 * Loads, creates, checks and closes a till's sales day: one entvte row with one gestioncaisse
 * child row per currency. It also caches the reference data its debits use: shops, currencies,
 * parities, payment types, tax groups, card parameters and card types. The constructor fills the
 * shop, currency and payment caches and wires the save and load events; ComplementDeLecture loads
 * the rest once a shop and date are known, either from the factories or from the EvApresLoad
 * handler. A day that refuses entries is replaced by one whose till number moves 100 further from
 * zero, repeatedly. Cloture totals the period, verifies line signatures and sends grand-total and
 * archive instructions to the replicator, while a static registry keyed by day number holds paused
 * debits across instances.
 */
using logger;
using norroZo;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using RepMetier.MsgLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using LoadResources;
using TemplateObjet.API;
using System.ComponentModel;
using torbeZo;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.BaseSetup;
using static piu_GestionStock.QueVeuxTu;
using IOLicence;
using DalvaFen.Constantes;
using TemplateObjet.ParamsControl;
using static ralrifen_GestionStock.Metier.Vente.MetierTicketService;
using System.Globalization;

namespace evroBex
{

    /// <summary>
    /// Classe métier d'une journée de vente
    /// </summary>
    public class MetierJourneeVente : CMetier
    {

        /// <summary>
        /// Caches the result of ReturnParamPlug after its first call; it stays null until then.
        /// </summary>
        internal List<ParamPlugRecherche> _ListParam;
        public string AutoDebitAnnuleCodeTicket;


        /// <summary>
        /// Flat view of a day for API callers, built by GetJournee; the Description attributes
        /// carry a label for each field.
        /// </summary>
        public class JourneeApi
        {
            [Description("Libellé de la vente")]
            public string Libelle;
            /// <summary>
            /// Nom du magasin
            /// </summary>
            [Description("Libellé du magasin")]
            public string Magasin;
            /// <summary>
            /// Numéro de caisse
            /// </summary>
            [Description("Caisse")]
            public int? Caisse;
            /// <summary>
            /// Numéro de magasin
            /// </summary>
            [Description("Numéro du magasin")]
            public long? NoMagasin;
            /// <summary>
            /// Numéro d'entête de vente
            /// </summary>
            [Description("Numéro de la journée de vente")]
            public long? NoEntVte;
            /// <summary>
            /// Valeur du mode école
            /// </summary>
            [Description("Mode Ecole activé")]
            public bool ModeEcole;
        }

        /// <summary>
        /// Etat d'autorisation de saisie sur la journée de vente
        /// </summary>
        public enum EtatVente : int
        {
            /// <summary>
            /// Negative values block entry, and callers of IsAutoriseSaisie test for a result below
            /// zero. IsAutoriseSaisie returns only the six values from InterditCloture to Ok.
            /// </summary>
            InterditCloture = -4,
            InterditFinDeJournee = -3,
            InterditModeEcole = -2,
            InterditNUR = -1,
            Warning = 0,
            Ok = 1,
            /// <summary>
            /// The names below are aliases sharing values: Saisie and NonGere equal Warning, the
            /// next four equal the four blocking states, and PasAPasModeNormal equals Ok.
            /// </summary>
            Saisie = Warning,
            // Names of the sale sheet (031 OVentesNF525).
            VenteTerminee = InterditFinDeJournee,
            PasAPasEcole = InterditModeEcole,
            ModificationInterdite = InterditNUR,
            Cloture = InterditCloture,
            NonGere = Warning,
            PasAPasModeNormal = Ok,
            /// <summary>
            /// The only value above Ok; IsAutoriseSaisie never returns it.
            /// </summary>
            PasAPasModeNormalPeutInterrompre = 2,
        }

        /// <summary>
        /// Codes rendus par Cloture.
        /// </summary>
        public enum TErreurCloture : int
        {
            /// <summary>
            /// Cloture returns a plain int rather than this enum: 0 for success (the same value as
            /// Ok), or 1, 11 or 12, which DescriptionErreurCloture turns into text.
            /// </summary>
            Ok = 0,
        }

        /// <summary>
        /// Retourne la vente courante
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <returns></returns>
        public static MetierJourneeVente LoadEntVteAPI(ContexteMetier ContexteMetier)
        {
            

            // The till number comes from the user parameter "paramsnocaisse", not from
            // ContexteMetier.RepCaisse as in the other entry points.
            int caisse = ContexteMetier.UserParams.GetInt32("paramsnocaisse");

            // Looks up today's day for the context shop. In school mode the till is negated, so
            // till 3 is searched as -3.
            var vte = _LoadEntVteAPI(ContexteMetier, DateTime.Now.Date, Convert.ToInt64(ContexteMetier.RepNoMagasin), ContexteMetier.ModeEcoleCaisse ?-caisse:caisse);
            // _LoadEntVteAPI can hand back a new, unsaved day built by AutoCreateVente. The
            // IsCreation test filters that case too, so the result is either null or a day that
            // was loaded.
            if(vte == null || vte.IsCreation())
                return null;

            return vte;
        }

        /// <summary>
        /// Loads the day that matches an exact date, till and shop, and returns null when no row
        /// exists. When IsAutoriseSaisie gives a negative state, the day is replaced by the result
        /// of AutoCreateVente on the till shifted by 100, with VteExterieur and Importation both
        /// false.
        /// </summary>
        private static MetierJourneeVente _LoadEntVteAPI(ContexteMetier ContexteMetier, DateTime dateVte, long no_magasin, int caisse) 
        {

            // Starts as a non-external, non-import, non-recovery day; Load then fills the row.
            var vte = new MetierJourneeVente(ContexteMetier, false, false, false);
            // The filter is built by string formatting around StringSQL.FormatSQLDate. All three
            // values must match the stored row exactly, so asking for till 3 does not find a
            // shifted day stored as 103.
            vte.Load(ContexteMetier, new ChampWhere("entvte", string.Format("entvte.date_vte = '{0}' and entvte.caisse = {1} AND entvte.no_magasin = {2}" ,StringSQL.FormatSQLDate(dateVte), caisse, no_magasin), "", ""));
            if (vte.IsCreation())
                return null;

            if (vte.IsAutoriseSaisie(ContexteMetier, dateVte, no_magasin, caisse) < 0) 
            {
                // The ±30000 bound keeps the shifted value inside the short range. Till 3 becomes
                // 103 and -3 becomes -103, and each further blocked day adds another 100 until the
                // bound is reached.
                if (caisse < 30000 && caisse > -30000)
                {
                    return AutoCreateVente(ContexteMetier, dateVte, no_magasin, ((caisse >= 0) ? (short)(caisse + 100) : (short)(caisse - 100)),false,false);
                } 
                else 
                {
                    // Raised once the till number reaches the bound without a usable day being
                    // found.
                    throw new FENBEZO_Exception(16777394); ;
                }
            }

            return vte;
        }

        public JourneeApi GetJournee(ContexteMetier ContexteMetier)
        {
            // A day that was never saved has no no_entvte, so no API view is built for it.
            if(!GetEntVteNoEntVte().HasValue)
                return null;
            
            JourneeApi journee = new JourneeApi();
            journee.Libelle = GetEntVteLibelle();
            // The shop label is formatted from the code, name, town and company that _GetMagasin
            // takes from the cached shop row.
            journee.Magasin = ProcedureFormatage.NomMagasin(_ParamsValues, null, _GetMagasin());
            journee.Caisse = GetEntVteCaisse();
            journee.NoMagasin = GetEntVteNoMagasin();
            journee.NoEntVte = GetEntVteNoEntVte();
            // Copies the caller's school mode setting, not the modeecole column of the row.
            journee.ModeEcole = ContexteMetier.ModeEcoleCaisse;
            return journee;
        }

        /// <summary>
        /// Controle si on peut faire une vente
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <param name="DateVte"></param>
        /// <param name="No_Magasin"></param>
        /// <param name="CodeCaisse"></param>
        /// <returns></returns>
        public EtatVente IsAutoriseSaisie(ContexteMetier ContexteMetier, DateTime DateVte, long No_Magasin, int CodeCaisse)
        {
            // The checks run in a fixed order and the first failure wins: closed, end of day, NUR,
            // school mode, then the soft Warning checks. A closed day therefore reports
            // InterditCloture even when its NUR also differs.
            if (IsCloture)
                return EtatVente.InterditCloture;
            if (IsFinDeJournee)
                return EtatVente.InterditFinDeJournee;

            //controle NUR
            if (GetEntVteNoEntVte() != null && ContexteMetier.NUR != (GetEntVteNoEntVte() & 16383))
                return EtatVente.InterditNUR;

            //controle du mode école
            if ((Boolean)_EntVte["modeecole"] != ContexteMetier.ModeEcoleCaisse)
                return EtatVente.InterditModeEcole;

            bool diffcaisse = false; 
            if (ContexteMetier.ModeEcoleCaisse)
            {
                // In school mode only the sign is tested. A stored till of -3 gives -3 % 100 = -3,
                // which is below zero, so diffcaisse is true.
                diffcaisse = (this.GetEntVteCaisse() % 100 < 0);
            }
            else
            {
                // Only the last two digits are compared. A shifted day stored as 103, checked
                // against CodeCaisse 3, gives 3 = 3 and counts as the same till; 104 against 3
                // differs.
                diffcaisse = (this.GetEntVteCaisse() % 100 != (CodeCaisse % 100));
            }


            // The Warning checks need a sale date; a day without one is reported Ok.
            if (_EntVte["date_vte"] != null)
            {
                //controle Warning !!
                if (GetEntVteDateVte() != DateTime.Today.Date || diffcaisse || No_Magasin != GetEntVteNoMagasin())
                {
                    // A day for another date than today, another till or another shop gives
                    // Warning (0), which callers that test for a negative value still accept.
                    return EtatVente.Warning;
                }
            }

            return EtatVente.Ok;
        }

        /// <summary>
        /// Controle si on peut faire une vente
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <returns></returns>
        /// <summary>An existing day being changed, not one being created.</summary>
        public bool IsModification()
        {
            return !IsCreation();
        }

        /// <summary>
        /// Runs the same checks with today's date, the context till RepCaisse and the context shop
        /// RepNoMagasin.
        /// </summary>
        public EtatVente IsAutoriseSaisie(ContexteMetier ContexteMetier)
        {
            int CodeCaisse = ContexteMetier.RepCaisse;
            long No_Magasin = Convert.ToInt64(ContexteMetier.RepNoMagasin);
            return IsAutoriseSaisie(ContexteMetier, DateTime.Today.Date, No_Magasin, CodeCaisse);
        }

        /// <summary>
        /// Retourne le date et heure d'ouverture de la journée de vente
        /// Return the open hour of the sale
        /// </summary>
        /// <returns></returns>
        public DateTime? GetEntVteOuverture()
        {
            // Null until the first save of a new day, when EvAvantSauvegarde stamps ouverture with
            // local time.
            return (DateTime?)_EntVte["ouverture"];
        }

        /// <summary>
        /// Retourne le date et heure de fermeture de la journée de vente
        /// Return the close hour of the sale
        /// </summary>
        /// <returns></returns>
        public DateTime? GetEntVteFermeture()
        {
            // Cloture fills this with the UTC closing time if it is still empty; it is null while
            // the day is open.
            return (DateTime?)_EntVte["fermeture"];
        }

        /// <summary>
        ///  retourne la description de l'erreur
        /// </summary>
        /// <param name="erreur">erreur</param>
        /// <returns></returns>
        public static string DescriptionErreurCloture(int erreur)
        {
            // Maps the codes returned by Cloture to translated texts. Only 1, 11 and 12 have a
            // text; every other code, including success 0, gives an empty string.
            switch(erreur)
            {
                case 1:
                    return LoadPack.Translate("10 : La journée est déjà clôturé");
                case 11:
                    return LoadPack.Translate("11 : La journée précédente sur le poste n'est pas clôturée");
                case 12:
                    return LoadPack.Translate("12 : La fin de journée ne peut être réalisée que sur la caisse de la vente. Faite une clôture sinon");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Effectue la clôture de journée de vente
        /// </summary>
        /// <param name="ContexteMetier">Métier</param>
        public int Cloture(ContexteMetier ContexteMetier)
        {
            // Cloture reads its guard flags from the database, not from the loaded row, so a close
            // made from another instance is seen. An already closed day returns 1 and nothing is
            // changed.
            if ((bool)ContexteMetier.SQLReader(String.Format("SELECT cloture FROM entvte WHERE no_entvte = {0}", GetEntVteNoEntVte()))) //Integrity control
                return 1;
            // A day that was never opened (ouverture null) is marked both closed and finished in
            // one replicated update, with no totals or signatures, and the call returns 0.
            if ((bool)ContexteMetier.SQLReader(String.Format("SELECT ouverture is null FROM entvte WHERE no_entvte = {0}", GetEntVteNoEntVte()))) //Integrity control
            {
                ContexteMetier.SendToReplicateur(new InsUpdateConditionMagic("entvte", new Field[] { new Field("cloture", true), new Field("findejournee", true) }, string.Format("no_entvte = {0}", GetEntVteNoEntVte())), Constantes.RepPriorities.RepPrioritySynchroFrom, Constantes.JobTypes.RepJobSynchroFrom, new string[] { "" + GetEntVteNoMagasin() });
                return 0;
            }
            // Only the till that owns the day may run the full close: the low 14 bits of no_entvte
            // must equal NUR, otherwise the result is 12.
            if ((GetEntVteNoEntVte() & 16383) != ContexteMetier.NUR)
                return 12;
            // Finds the earliest creation date among the opened, not yet closed days of this NUR.
            // If this day was created after that date, an older day is still open and the close
            // returns 11 before anything is written.
            DateTime? OldDatevte = (DateTime?)ContexteMetier.SQLReader(String.Format("SELECT min(datecreate) FROM entvte WHERE ouverture is not null and not COALESCE(cloture, false) and no_entvte & 16383 = {0}", ContexteMetier.NUR, StringSQL.FormatSQLDate(GetEntVteDateSaisie())));

            if(OldDatevte.HasValue)
            {
                DateTime datecreate = (DateTime)_EntVte["datecreate"];
                if(datecreate > OldDatevte)
                    return 11;
            }
            // datecreate holds a midnight date. A day created on date D is therefore audited when
            // it is closed later than 00:00 on D + 1, since more than 1440 minutes have passed by
            // then.
            if(((TimeSpan)(DateTime.Now - (DateTime)_EntVte["datecreate"])).TotalMinutes > (60d * 24d))
                ContexteMetier.Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.Audit130_CloturePeriodeJour);
                
            // Each paused debit of this day gets PauseLog, and then all of them are dropped from
            // the static registry before the close goes on.
            ClearPauseDebit();

            // The result of the controlevente SQL function is stored unchanged in the day's
            // controle column.
            string sql = String.Format("SELECT controlevente({0})", GetEntVteNoEntVte());
            ContexteMetier.ProgressTraitment.Logs.Info(LoadPack.StringFormat("Clôture de la journée du {0:d} du magasin {1} de la caisse {2}, créée le {3:d}", GetEntVteDateVte(), GetCodeMagasin(), GetEntVteCaisse(), GetEntVteDateSaisie()));
            ContexteMetier.Logs.NF525.Audit330_InitialisationPeriode(LoadPack.StringFormat("Clôture de la journée du {0:d} du magasin {1} de la caisse {2}, créée le {3:d}", GetEntVteDateVte(), GetCodeMagasin(), GetEntVteCaisse(), GetEntVteDateSaisie()));
            string controlevente = (string)ContexteMetier.SQLReader(sql);
            // One UTC instant is used for fermeture and for both heurecloture writes, so the day
            // and the grand total row carry the same closing time.
            DateTime closedate = DateTime.UtcNow;
            List<Field> new_Fields = new List<Field>();
            // fermeture is written only when it is empty, so a closing time recorded earlier is
            // kept.
            if ((bool)ContexteMetier.SQLReader(String.Format("SELECT fermeture is null FROM entvte WHERE no_entvte = {0}", GetEntVteNoEntVte())))
                new_Fields.Add(new Field("fermeture", StringSQL.FormatSQLDateTime(closedate)));
            new_Fields.Add(new Field("controle", controlevente));
            new_Fields.Add(new Field("findejournee", true));
            new_Fields.Add(new Field("heurecloture", StringSQL.FormatSQLDateTime(closedate)));
            
            // Counts the opened, unfinished days that share this creation date and NUR. With two
            // of them, such as till 3 and its shifted 103, the first close only marks its own day
            // as finished. The period totals are built when the last one closes, with count 1.
            long count = (long)ContexteMetier.SQLReader(String.Format("SELECT count(*) FROM entvte WHERE datecreate = '{0}' and no_entvte & 16383 = {1} and findejournee = false and ouverture is not null", StringSQL.FormatSQLDate(GetEntVteDateSaisie()), ContexteMetier.NUR));
            if(count <= 1)
            {

                Instructions instrcutions = new Instructions();

                // count is 1 when this day is the last unfinished one; it then gets its end-of-day
                // fields in the same batch. With count 0 the entvte update is skipped and only the
                // grand total is written.
                if(count == 1)
                {
                    instrcutions.Add(new InsUpdateMagic("entvte", new_Fields.ToArray(), GetEntVteNoEntVte()));
                }

                // new_Fields now collects the grandtotal row; the entvte update above already took
                // its own copy through ToArray.
                new_Fields = new List<Field>();

                
                ContexteMetier.Logs.NF525.Audit50_CloturePeriode(LoadPack.StringFormat("Période journalière saisie le {0} NUR {1}", string.Format("{0:yyyyMMdd}",GetEntVteDateSaisie()), ContexteMetier.NUR));
                // Running totals for the period: gt is the signed sum, gtmaxp the sum of absolute
                // amounts, and gtmaxr the signed sum again, which feeds the perpetual total.
                decimal gt = 0;
                decimal gtmaxp = 0;
                decimal gtmaxr = 0;
                StringBuilder montantpartva = new StringBuilder();

                // Reads one row per tax rate from the sale lines of all opened days with this
                // creation date and NUR. Each row appends "rate:amount|" and adds to the totals.
                // For example, rows (rate A, 100, 120) and (rate B, -20, 20) give gt 80, gtmaxr 80
                // and gtmaxp 140.
                ContexteMetier.SQLReader(String.Format("SELECT tv.taxe1, sum(tv.pvtttc), sum(abs(tv.pvtttc)) FROM detvte as tv LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte USING(no_entvte) WHERE entvte.datecreate = '{0}' and (entvte.no_entvte & 16383) = {1} and ouverture is not null GROUP BY tv.taxe1 ORDER BY tv.taxe1", StringSQL.FormatSQLDate(GetEntVteDateSaisie()), ContexteMetier.NUR), (Action<SQLReaderResult>)((data) =>
                {
                    montantpartva.AppendFormat("{0}:{1}|", Signature.FormatNF525DocumentTaxe(data.DataReader.GetDecimal(0)), Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(1)));
                    gt += data.DataReader.GetDecimal(1);
                    gtmaxp += Math.Abs(data.DataReader.GetDecimal(2));
                    gtmaxr += data.DataReader.GetDecimal(1);
                }));
                // The trailing separator is trimmed, so two rates give "a:x|b:y" and a period with
                // no sales gives an empty string.
                new_Fields.Add(new Field("montantpartaux", montantpartva.ToString().TrimEnd(new char[] { '|' })));
                new_Fields.Add(new Field("gt", gt));
                decimal gt_fac = 0;
                decimal gtmaxp_fac = 0;
                decimal gtmaxr_fac = 0;
                StringBuilder montantpartva_fac = new StringBuilder();

                // Same aggregation for invoice lines, chosen by invoice creation date and by the
                // low 14 bits of no_facture against NUR; the results go into the _fac columns.
                ContexteMetier.SQLReader(string.Format("SELECT tv.taxe1, sum(tv.pvtttc), sum(abs(tv.pvtttc)) FROM facturelig as tv " +
                                                       "LEFT JOIN facturelien USING(no_facturelien) " +
                                                       "LEFT JOIN facture USING(no_facture) " +
                                                       "WHERE facture.datecreation = '{0}' and (facture.no_facture & 16383) = {1} " +
                                                       "GROUP BY tv.taxe1 ORDER BY tv.taxe1", StringSQL.FormatSQLDate(GetEntVteDateSaisie()), ContexteMetier.NUR),
                                                        (Action<SQLReaderResult>)((data) =>
                                                        {
                                                           montantpartva_fac.AppendFormat("{0}:{1}|", Signature.FormatNF525DocumentTaxe(data.DataReader.GetDecimal(0)), Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(1)));
                                                           gt_fac += data.DataReader.GetDecimal(1);
                                                           gtmaxp_fac += Math.Abs(data.DataReader.GetDecimal(2));
                                                           gtmaxr_fac += data.DataReader.GetDecimal(1);
                                                        }));
                new_Fields.Add(new Field("montantpartaux_fac", montantpartva_fac.ToString().TrimEnd(new char[] { '|' })));
                new_Fields.Add(new Field("gt_fac", gt_fac));

                new_Fields.Add(new Field("heurecloture", StringSQL.FormatSQLDateTime(closedate)));
                List<KeyValuePair<Int64, String>> list = new List<KeyValuePair<Int64, string>>();

                // Collects the signature of every sale line in the period, ordered by the low 14
                // bits of no_ligvte and then by the bits above them.
                ContexteMetier.SQLReader(String.Format("SELECT no_ligvte, signature FROM ligvte LEFT JOIN entvte USING(no_entvte) WHERE datecreate = '{0}' and (entvte.no_entvte & 16383) = {1}  and ouverture is not null ORDER BY no_ligvte & 16383, no_ligvte >> 14", StringSQL.FormatSQLDate(GetEntVteDateSaisie()), ContexteMetier.NUR), (data) =>
                    {
                        // A missing or empty signature becomes three '#' fields, so splitting on
                        // tabs still yields an index 2.
                        var signature = "#\t#\t#";
                        if (!data.DataReader.IsDBNull(1))
                        {
                            signature = data.DataReader.GetString(1);
                        }
                        if (signature == "")
                        {
                            signature = "#\t#\t#";
                        }
                        list.Add(new KeyValuePair<Int64, String>(data.DataReader.GetInt64(0), signature));
                    });

                foreach (KeyValuePair<Int64, String> kvp in list)
                {
                    // The third tab-separated field is checked against the string Signature
                    // rebuilds for the line. A mismatch is logged as an integrity fault on that
                    // ticket, and the close continues.
                    if(!Crypte.Verifier(Signature.GetChaineVenteASigner(ContexteMetier, kvp.Key), kvp.Value.Split(new char[] { '\t' })[2]))
                    {
                        ContexteMetier.Logs.NF525.Audit90_DefautIntegrite(string.Format("Sur le ticket {0}", Signature.FormatNF525DocumentNoInterne(kvp.Key)));
                    }
                }

                // The archive code is the creation date as yyyyMMdd followed by NUR, so NUR 5
                // appends "5" after the eight date digits. The same code identifies the grandtotal
                // row, its signature and the archive.
                string journeecodearchive = string.Format("{0:yyyyMMdd}{1}", GetEntVteDateSaisie(), ContexteMetier.NUR);
                decimal oldgtp = 0;
                decimal oldgtr = 0;
                decimal oldgtp_fac = 0;
                decimal oldgtr_fac = 0;
                Int32 version = 0;
                bool? oldterminer = null;

                // Reads the latest grandtotal row of this NUR other than the current period. With
                // no such row, version stays 0 and oldterminer stays null.
                ContexteMetier.SQLReader(String.Format("SELECT gtp, terminer, gtr, version, gtp_fac, gtr_fac FROM grandtotal WHERE no_grandtotal IN(SELECT max(no_grandtotal) FROM grandtotal WHERE code_grandtotal <> '{0:yyyyMMdd}{1}') and (no_grandtotal & 16383) = {1}", GetEntVteDateSaisie(), ContexteMetier.NUR), (data) =>
                {
                    oldterminer = data.DataReader.GetBoolean(1);
                    oldgtp = data.DataReader.GetDecimal(0);
                    oldgtr = data.DataReader.GetDecimal(2);
                    version = data.DataReader.GetInt32(3);
                    oldgtp_fac = data.DataReader.GetDecimal(4);
                    oldgtr_fac = data.DataReader.GetDecimal(5);
                });

                // A previous row at version 6 restarts the perpetual totals at zero when every
                // ticket of this period is at version 8 or above. The minimum ticket version
                // defaults to 6 when there are no tickets. The reset is logged and the version
                // moves to the running product major version.
                if(version == 6)
                {
                    if(Convert.ToInt32(ContexteMetier.SQLReader(String.Format("SELECT COALESCE(min(gt.version), 6) FROM grandticket as gt LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte USING(no_entvte) WHERE datecreate = '{0}' and no_entvte & 16383 = {1}", StringSQL.FormatSQLDate(GetEntVteDateSaisie()), ContexteMetier.NUR))) >= 8)
                    {
                        version = LoadPack.ProductVersion.Major;
                        ContexteMetier.Logs.NF525.Audit270_ModificationParametre("Reset du compteur 'Cumul grand total perpétuel en valeur absolue' des archives 'Grand total période journalière' suite au passage en version 8+ sur le NUR" + ContexteMetier.NUR, "L'ancienne valeur était de  " + oldgtp, "0");
                        oldgtp = 0;
                        oldgtr = 0;
                    }
                }
                else if(version == 0)
                {
                    // With no earlier grand total, the period starts at the running product major
                    // version.
                    version = LoadPack.ProductVersion.Major;
                }

                // The perpetual totals carry forward: a previous gtp of 1000 plus today's absolute
                // sum of 140 gives 1140, and gtr adds the signed sum the same way.
                oldgtp += gtmaxp;
                oldgtr += gtmaxr;

                oldgtp_fac += gtmaxp_fac;
                oldgtr_fac += gtmaxr_fac;

                // The previous period must be terminated (terminer true) or absent. Otherwise the
                // close returns 11 and none of the instructions built so far are sent, including
                // this day's end-of-day update.
                if(!oldterminer.HasValue || oldterminer.Value == true)
                {
                    new_Fields.Add(new Field("gtp", InsArchive.MaxGTP(oldgtp)));
                    new_Fields.Add(new Field("gtr", InsArchive.MaxGTP(oldgtr)));
                    new_Fields.Add(new Field("gtp_fac", InsArchive.MaxGTP(oldgtp_fac)));
                    new_Fields.Add(new Field("gtr_fac", InsArchive.MaxGTP(oldgtr_fac)));
                }
                else
                {
                    return 11;
                }
                new_Fields.Add(new Field("version", version));
                new_Fields.Add(new Field("code_grandtotal", journeecodearchive));
                // Queues the grandtotal row with every collected field, including its version and
                // archive code.
                InstInsertToUpdateMagic fields = new InstInsertToUpdateMagic("grandtotal", new_Fields.ToArray());

                instrcutions.Add(fields);
                // Signing instruction for the grandtotal row found by its archive code, with a
                // fresh magic number.
                instrcutions.Add(new InsSignerVente("grandtotal", new MagicField("code_grandtotal", journeecodearchive, MagicNumber.CreateMagic())));

                // First batch to this shop's replicator: the day's end-of-day fields when count
                // was 1, then the grandtotal row and its signature.
                ContexteMetier.SendToReplicateur(instrcutions, Constantes.RepPriorities.RepPrioritySynchroFrom, Constantes.JobTypes.RepJobSynchroFrom, new string[] { "" + GetEntVteNoMagasin() });

                instrcutions = new Instructions();
                // Second batch: the end-of-day archive for the period, then terminer set on the
                // grandtotal row, which the next period's close checks, then cloture set on every
                // finished, opened day of this date and NUR.
                instrcutions.Add(new InsArchive(GetEntVteDateSaisie(), journeecodearchive, InsArchive.TypeGeneneration.EndOfDay));
                
                instrcutions.Add(new InsUpdateConditionMagic("grandtotal", new[] { new Field("terminer", true) }, string.Format("code_grandtotal = {0}", journeecodearchive)));
                instrcutions.Add(new InsUpdateConditionMagic("entvte", new[] { new Field("cloture", true) }, string.Format("datecreate = '{0}' and no_entvte & 16383 = {1}  and ouverture is not null and findejournee = true", StringSQL.FormatSQLDate(GetEntVteDateSaisie()), ContexteMetier.NUR)));
                ContexteMetier.SendToReplicateur(instrcutions, Constantes.RepPriorities.RepPrioritySynchroFrom, Constantes.JobTypes.RepJobSynchroFrom, new string[] { "" + GetEntVteNoMagasin() }); 
                
            }
            else
            {
                // Another day of the period is still unfinished, so only this day's end-of-day
                // fields are replicated; cloture stays false until the last day closes.
                Instructions instrcutions = new Instructions();

                instrcutions.Add(new InsUpdateMagic("entvte", new_Fields.ToArray(), GetEntVteNoEntVte()));

                ContexteMetier.SendToReplicateur(instrcutions, Constantes.RepPriorities.RepPrioritySynchroFrom, Constantes.JobTypes.RepJobSynchroFrom, new string[] { "" + GetEntVteNoMagasin() });
            }

            // Success, the same value as TErreurCloture.Ok.
            return 0;
        }

        private void LoadCarteCPParams(ContexteMetier ContexteMetier)
        {
            // Rebuilds the card parameter maps under a lock on this instance. The join on
            // cp_magasin filters nothing, so every cp_param with quarantaine 0 is loaded.
            lock (this)
            {
                _DicCritModParam.Clear();
                StringBuilder sql = new StringBuilder();
                sql.Append("SELECT distinct p.no_cp_param ");
                sql.Append("FROM cp_param AS p ");
                sql.Append("LEFT JOIN cp_magasin AS m ON(p.no_cp_param = m.no_cp_param) ");
                sql.AppendFormat("WHERE p.quarantaine = 0");
                List<long> cpparam = new List<long>();
                ContexteMetier.SQLReader(sql.ToString(), (data) =>
                {
                    cpparam.Add(data.DataReader.GetInt64(0));
                });
                foreach (long no_cp_param in cpparam)
                {
                    MetierCPParam mcp = MetierCPParam.LoadFromCPParam(ContexteMetier, no_cp_param);
                    // Several parameters can share one critmod. The first one loaded keeps the
                    // _DicCritModParam entry, while _DicParam holds each parameter under its own
                    // number.
                    if (!_DicCritModParam.ContainsKey(mcp.GetCPParamNoCritMod()))
                    {
                        _DicCritModParam.Add(mcp.GetCPParamNoCritMod(), mcp);
                    }
                    _DicParam.Add(mcp.GetCPParamNoCPParam(), mcp);
                }
            }
        }

        public List<ParamPlugRecherche> ReturnParamPlug()
        {
            // The list is built once and cached in _ListParam; later changes to _DicCritModParam
            // do not show in it.
            if (_ListParam != null)
                return _ListParam;

            List<ParamPlugRecherche> liste = new List<ParamPlugRecherche>();
            foreach (MetierCPParam mcp in _DicCritModParam.Values)
            {
                OptionCP option = mcp.OptionCP;
                // Only parameters with CodePre set produce a search entry, and each entry names
                // the plugin "PluginCodeCarteInterne" with the recognition code and both numbers.
                if (option.CodePre)
                {
                    RechercheCode rechercheCode = new RechercheCode();
                    rechercheCode.RCode = option.CodeDeReconnaissance;
                    rechercheCode.No_CritMod = mcp.GetCPParamNoCritMod();
                    rechercheCode.No_CP_Param = mcp.GetCPParamNoCPParam();
                    ParamPlugRecherche param = new ParamPlugRecherche();
                    param.TypeName = "PluginCodeCarteInterne";
                    param.Params = rechercheCode;
                    liste.Add(param);
                }
            }
            _ListParam = liste;
            return liste;
        }

        public UMsgLogEntVte GetUMsgLogEntVte()
        {
            // Modification is true once the row exists, so the message says creation only for a
            // new day.
            return new UMsgLogEntVte(_ULog, GetEntVteDateVte(), GetCodeMagasin(), GetEntVteCaisse(), !_EntVte.IsCreation);
        }

        public static void CptOpenTiroir(ContexteMetier ContexteMetier)
        {
            if (ContexteMetier.macHash == "")
            {
                new FENBEZO_Exception(16777392);
            }
            Instructions instructions = new Instructions();
            // Adds 1 to the drawer counter in this machine's caisses_log row and stamps today's
            // date. The update is sent as a reverse synchronisation job with no shop target.
            instructions.Add(new InsUpdateConditionMagic("caisses_log", new Field[] { new UField("tiroir", 1, "+", ""), new Field("datetiroir", StringSQL.FormatSQLDate(DateTime.Now.Date)) }, string.Format("caisses_log.macHash = '{0}'", ContexteMetier.macHash)));
            ContexteMetier.SendToReplicateur(instructions, Constantes.RepPriorities.RepPrioritySynchroFrom, Constantes.JobTypes.RepJobSynchroReverse, (string[])null);

            int? cpt = null;
            // Reads the counter back so the audit line shows the running number of drawer
            // openings.
            ContexteMetier.SQLReader(string.Format("SELECT tiroir FROM caisses_log where macHash = '{0}'", ContexteMetier.macHash), (data) =>
            {
                cpt = data.DataReader.GetInt32(0);
            });
            if (!cpt.HasValue)
            {
                new FENBEZO_Exception(16777392);
            }
            ContexteMetier.Logs.Audit(string.Format("{0} ouverture(s) du tiroir le {1:d}", cpt, DateTime.Now));
        }

        internal bool VteExterieur
        {
            get
            {
                // A day counts as external when its shop is flagged exterior, when its sale date
                // is not today, or when it is an import or recovery. Otherwise the flag given to
                // the constructor decides.
                if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()) && _DicMagasin[GetEntVteNoMagasin()].Exterieur)
                    return true;
                if (_EntVte["date_vte"] != null)
                {
                    if (GetEntVteDateVte().Date != DateTime.Now.Date)
                        return true;
                }
                if (Importation)
                    return true;
                return _VteExterieur;
            }
        }

        /// <summary>
        /// Card parameters keyed by critmod number (the first one per critmod is kept) and by their
        /// own cp_param number; LoadCarteCPParams fills both.
        /// </summary>
        internal Dictionary<long, MetierCPParam> _DicCritModParam = new Dictionary<long, MetierCPParam>();
        internal Dictionary<long, MetierCPParam> _DicParam = new Dictionary<long, MetierCPParam>();

        /// <summary>
        /// Card types keyed by each of their up to three critmod numbers, filled by
        /// ComplementDeLecture. A critmod may appear only once across card types, since Add rejects
        /// a duplicate key.
        /// </summary>
        internal Dictionary<long, MetierTypeCarteClient> _DicCritModTypeCarteClient = new Dictionary<long, MetierTypeCarteClient>();

        /// <summary>
        /// Static list shared by every instance; it is cleared and refilled under its own lock each
        /// time a day completes its reading.
        /// </summary>
        public static List<MetierTypeCarteClient> MetierTypeCarteClients = new List<MetierTypeCarteClient>();

        /// <summary>
        /// gestioncaisse child rows keyed by no_monnaies, at most one per currency. The after-load
        /// handler and AddGestionCaisse fill it, and it is cleared when a new day's shop changes.
        /// </summary>
        private Dictionary<long, RepMetier.TClassTable> _DicGestionCaisse = new Dictionary<long, RepMetier.TClassTable>();
        private Dictionary<long, String> _Monnaies = new Dictionary<long, string>();

        internal IFid _IFid;
        internal RepMetier.TClassTable _EntVte;
        internal readonly IParamsValues _ParamsValues;
        /// <summary>
        /// Operation log "Vte" created in the constructor; creation messages and fund messages go
        /// through it.
        /// </summary>
        ULog _ULog;

        internal MetierPays _MetierPays;
        internal MetierMagasin _MetierMagasin;
        internal IParamsValues UserParams;
        internal MetierParamCHAuto _MetierParamCHAuto;
        internal GestionVente _MetierTicketServiceGestionVente;

        /// <summary>
        /// User name read from the profile table in the constructor.
        /// </summary>
        String _Utilisateur = "";

        bool _VteExterieur = true;
        bool _Importation = false;
        bool _Recuperation = false;
        /// <summary>
        /// Guards ComplementDeLecture so the reference loading runs only once per instance.
        /// </summary>
        bool _Lecture;

        internal Dictionary<long, MetierDebit.Vendeur> _DicVendeur = new Dictionary<long, MetierDebit.Vendeur>();

        /// <summary>
        /// All shops with quarantaine 0, keyed by no_magasin. Lookups that index it directly throw
        /// when the day's shop is missing; only the getters that test ContainsKey fall back.
        /// </summary>
        private Dictionary<long, InfoMagasin> _DicMagasin = new Dictionary<long, InfoMagasin>();
        private Dictionary<long, InfoMonnaies> _DicMonnaies = new Dictionary<long, InfoMonnaies>();
        /// <summary>
        /// Parity of every listed currency at the sale date, filled by LoadParite. MonnaiesMagasin
        /// and MonnaiesSDMagasin point at the shop's main and secondary entries.
        /// </summary>
        internal Dictionary<long, MetierMonnaiesParites> DicParite = new Dictionary<long, MetierMonnaiesParites>();
        internal MetierMonnaiesParites MonnaiesMagasin;
        internal MetierMonnaiesParites MonnaiesSDMagasin;

        /// <summary>
        /// Payment types indexed three ways by LoadReglement: by number, by masked behaviour flags
        /// and by type_reg.
        /// </summary>
        internal Dictionary<long, RepMetier.TClassTable> DicNoReglement = new Dictionary<long, RepMetier.TClassTable>();
        internal Dictionary<ComportementReglement, RepMetier.TClassTable> DicCReglement = new Dictionary<ComportementReglement, RepMetier.TClassTable>();
        internal Dictionary<string, RepMetier.TClassTable> DicTypeReglement = new Dictionary<string, RepMetier.TClassTable>();


        /// <summary>
        /// Rounding settings read lazily from the user parameters. Import days set them to empty
        /// values, so the parameters are never read for them.
        /// </summary>
        TemplateObjet.ParamsControl.TypeParametre.Arrondi _ArrondiSolde;
        TemplateObjet.ParamsControl.TypeParametre.Arrondi _ArrondiRemise;

        private Dictionary<long, MetierGroupeTaxe> _DicTaxes = new Dictionary<long, MetierGroupeTaxe>();

        /// <summary>
        /// Counter for temporary debit numbers, shared by all instances in the process.
        /// </summary>
        static long CptTmp = 0;
        /// <summary>
        /// Paused debits are static, keyed first by no_entvte and then by debit magic or by vendor.
        /// They therefore outlive the instance that paused them and are seen by any instance loaded
        /// for the same day.
        /// </summary>
        static Dictionary<long, Dictionary<uint, MetierDebit>> _DicIDDebitPause = new Dictionary<long, Dictionary<uint,MetierDebit>>();
        static Dictionary<long, Dictionary<long, HashSet<MetierDebit>>> _DicVendeurDebitPause = new Dictionary<long, Dictionary<long, HashSet<MetierDebit>>>();

        /// <summary>
        /// Promotion engine that every loaded or created debit is attached to through InitDebit;
        /// import days use an empty one.
        /// </summary>
        internal PromoNF525 _Promo;

        /// <summary>
        /// Builds the day object before any row is loaded. It reads the user name, the shop and
        /// currency caches and the payment types, sets the replication priority and flags, then
        /// wires the save and load handlers. Shop, till and date are set later by the factories or
        /// by Load.
        /// </summary>
        internal MetierJourneeVente(ContexteMetier ContexteMetier, bool VteExterieur, bool Importation, bool Recuperation)
        {
            
            UserParams = ContexteMetier.UserParams;
            _ULog = ContexteMetier.Logs.CreateLogOperation("Vte");
            _ULog.Propagate = true;

            string number = ContexteMetier.UserParams.No_Profil;
            // An empty profile number falls back to profile 16384 for the user name lookup.
            if (number == "") //Pour le redémarrage
                number = "16384";
            ContexteMetier.SQLReader(String.Format("SELECT utilisateur FROM profil WHERE no_profil = {0}", number), (data) =>
                {
                    _Utilisateur = data.DataReader.GetString(0);
                });
            TransactionClient = true;

            RepPriorities = Constantes.RepPriorities.RepPrioritySynchroFrom;

            SegmentationMagasin = true;
            _DicMagasin = GetNomMagasin(ContexteMetier);
            _DicMonnaies = GetNomMonnaies(ContexteMetier);
            LoadReglement(ContexteMetier);
            _ParamsValues = ContexteMetier.UserParams;
            _VteExterieur = VteExterieur;
            _Importation = Importation;
            // Recovery implies import, so Importation reports true in both cases.
            if (Recuperation)
            {
                _Recuperation = Recuperation;
                _Importation = true;
            }
            _MetierTicketServiceGestionVente = new GestionVente();
            _MetierTicketServiceGestionVente.Load(ContexteMetier);

            // Instructions shared by the two save handlers: filled before saving and sent before
            // commit.
            Instructions ins = new Instructions();
            EvAvantSauvegarde += (sender, e) =>
                {
                    
                    // For an existing day the identity fields are frozen. School mode, till, date
                    // and shop must equal their loaded values, or the save is rejected with an
                    // exception.
                    if (!IsCreation())
                    {
                        if ((Boolean)_EntVte["modeecole"] != e.ContexteMetier.ModeEcoleCaisse)
                            throw new FENBEZO_Exception(150995097);
                        if (this.GetEntVteCaisse() != (Int16)_EntVte.GetOldValue("caisse"))
                            throw new FENBEZO_Exception(16777378, LoadPack.Translate("Il n'est pas possible de change la caisse d'une journée de vente"));
                        if (this.GetEntVteDateVte() != (DateTime)_EntVte.GetOldValue("date_vte"))
                            throw new FENBEZO_Exception(16777378, LoadPack.Translate("Il n'est pas possible de change la date d'une journée de vente"));
                        if (this.GetEntVteNoMagasin() != (Int64)_EntVte.GetOldValue("no_magasin"))
                            throw new FENBEZO_Exception(16777378, LoadPack.Translate("Il n'est pas possible de change le magasin d'une journée de vente"));
                    }
                    else
                    {
                        // A new day records the caller's school mode. In school mode the till
                        // becomes negative: 4 becomes -4, and 0 becomes -1 because -0 would stay
                        // 0.
                        _EntVte["modeecole"] = e.ContexteMetier.ModeEcoleCaisse;

                        if (e.ContexteMetier.ModeEcoleCaisse == true && this.GetEntVteCaisse() > 0)
                        {
                            this.SetEntVteCaisse((Int16)(-this.GetEntVteCaisse()));
                        }
                        else if (e.ContexteMetier.ModeEcoleCaisse == true && this.GetEntVteCaisse() == 0)
                        {
                            this.SetEntVteCaisse(-1);
                        }


                        bool test = false;
                        do
                        {
                            // When a finished day already holds the same shop, date and till, the
                            // new day moves 100 away from zero: 4 becomes 104 and -4 becomes -104.
                            e.ContexteMetier.SQLReader(String.Format("SELECT findejournee FROM entvte WHERE no_magasin = {0} and date_vte = '{1}' and caisse = {2}", GetEntVteNoMagasin(), StringSQL.FormatSQLDate(GetEntVteDateVte()), GetEntVteCaisse()), (data) =>
                                {
                                    if (data.DataReader.GetBoolean(0))
                                    {
                                        _ULog.Info(LoadPack.StringFormat("La journée de vente du {0:d} {1} {2} {3} {4} {5} est cloturée", GetEntVteDateVte(), _DicMagasin[GetEntVteNoMagasin()].Code_Magasin, _DicMagasin[GetEntVteNoMagasin()].NomMagasin, _DicMagasin[GetEntVteNoMagasin()].Ville, _DicMagasin[GetEntVteNoMagasin()].Societe, GetEntVteCaisse()));
                                        if (GetEntVteCaisse() >= 0)
                                        {
                                            SetEntVteCaisse((Int16)(GetEntVteCaisse() + 100));
                                        }
                                        else
                                        {
                                            SetEntVteCaisse((Int16)(GetEntVteCaisse() - 100));
                                        }

                                    }
                                    
                                });
                        } while (test);
                        _ULog.Info(LoadPack.StringFormat("Création de l'entête de vente du {0:d} {1} {2} {3} {4} {5} ", GetEntVteDateVte(), _DicMagasin[GetEntVteNoMagasin()].Code_Magasin, _DicMagasin[GetEntVteNoMagasin()].NomMagasin, _DicMagasin[GetEntVteNoMagasin()].Ville, _DicMagasin[GetEntVteNoMagasin()].Societe, GetEntVteCaisse()));
                        // Copies the shop's no_rev_entite onto the day.
                        e.ContexteMetier.SQLReader(String.Format("SELECT no_rev_entite FROM magasin WHERE no_magasin = {0}", GetEntVteNoMagasin()), (data) =>
                        {
                            _EntVte["no_rev_entite"] = data.DataReader.GetInt64(0);
                        });
                        // The opening time is stamped with local time at the first save; Cloture
                        // treats a null ouverture as a day that was never opened.
                        _EntVte["ouverture"] = DateTime.Now;
                    }

                    // Cleared at every save so that history from an earlier save is not sent
                    // twice.
                    ins.Clear();
                    // Shifted days (till above 99 or below -99, such as 104) drop all their
                    // gestioncaisse rows before saving, so no float is stored for them.
                    if (GetEntVteCaisse() > 99 || GetEntVteCaisse() < -99)
                    {
                        _EntVte.GetTables("gestioncaisse").RemoveAll();
                    }

                    // Each remaining currency row queues a his_gestioncaisse record when its float
                    // or cash deposit changed.
                    foreach (GestionCaisse gc in GetGestionCaisses())
                    {
                        ins.Add(gc.ControlLog(e.ContexteMetier, this));
                    }
                };

            EvApresSauvegardeAvantCommit += (sender, e) =>
                {
                    // The queued history is sent before commit, with the day's replication
                    // priority and this shop as target.
                    if (ins.Count > 0)
                        e.ContexteMetier.SendToReplicateur(ins, RepPriorities, Constantes.JobTypes.RepJobSynchroFrom, new string[] { "" + GetEntVteNoMagasin() });
                };

            EvApresSauvegarde += (sender, e) =>
                {
                    // After a save, a day that was just created gets its reference data completed;
                    // later saves find _Lecture set and ComplementDeLecture does nothing.
                    ComplementDeLecture(e.ContexteMetier);
                };
            EvApresLoad += (sender, e) =>
                {
                    // Indexes the loaded gestioncaisse rows by currency, keeping the first row for
                    // each, then completes the reference data.
                    foreach (RepMetier.TClassTable rtc in (TClassTable)_EntVte.GetTables("gestioncaisse"))
                    {
                        Int64 no_monnaies = (Int64)rtc["no_monnaies"];
                        if (_DicGestionCaisse.ContainsKey(no_monnaies) == false)
                            _DicGestionCaisse.Add(no_monnaies, rtc);
                    }
                    ComplementDeLecture(e.ContexteMetier);
                };

            EvMiseAjourVariable += (sender, e) =>
                {
                    // Writes each currency's coin details back into its row, and its totals where
                    // needed, through GestionCaisse.Sauve.
                    foreach (GestionCaisse gc in GetGestionCaisses())
                    {
                        gc.Sauve();
                    }
                };
        }

        internal bool Importation
        {
            get
            {
                // True for both import and recovery, since recovery also sets _Importation.
                return _Importation || _Recuperation;
            }
        }

        internal bool Recuperation
        {
            get
            {
                return _Recuperation;
            }
        }

        /// <summary>
        /// Retourn bool si mode école
        /// </summary>
        public Boolean? ModeEcole
        {
            get
            {
                // Null until the row has a modeecole value.
                return (Boolean?)(_EntVte["modeecole"]);
            }
        }

        void ComplementDeLecture(ContexteMetier ContexteMetier)
        {
            // Runs once per instance. The shop and sale date must already be set, and the shop
            // must be in _DicMagasin, or the lookups below throw.
            if (_Lecture == false)
            {
                LoadParite(ContexteMetier);
                // Import days get an empty PromoNF525 without loading promotions; other days load
                // them once through LoadPromo.
                if (Importation)
                {
                    _Promo = new PromoNF525(this, "");
                }
                else
                    LoadPromo(ContexteMetier);
                LoadCarteCPParams(ContexteMetier);
                // Tax groups, country, shop and automatic parameters are all resolved for the
                // shop's country and the sale date as they stand at this first read.
                LoadTaxes(ContexteMetier, _DicMagasin[GetEntVteNoMagasin()].No_Pays, GetEntVteDateVte());
                _MetierPays = MetierPays.LoadFromPays(ContexteMetier, _DicMagasin[GetEntVteNoMagasin()].No_Pays);
                _MetierMagasin = MetierMagasin.LoadFromMagasin(ContexteMetier, GetEntVteNoMagasin());
                _MetierParamCHAuto = MetierParamCHAuto.LoadFromParamCHAuto(ContexteMetier, GetEntVteNoMagasin(), GetEntVteDateVte());

                // Only card types with quarantaine 0 are listed; each is loaded and indexed under
                // every critmod number its options declare.
                var listNoTypeCarte = ContexteMetier.SqlList<long>("SELECT no_typecarte FROM typecarte WHERE quarantaine = 0 ");

                lock (MetierTypeCarteClients)
                {
                    MetierTypeCarteClients.Clear();
                    foreach (var itNoTypeCarte in listNoTypeCarte)
                    {
                        var mtc = MetierTypeCarteClient.LoadFromTypeCarteClient(ContexteMetier, itNoTypeCarte, null);
                        MetierTypeCarteClients.Add(mtc);

                        var opt = mtc.GetOptionCarte();
                        if (opt.NoCritmod1.HasValue)
                            _DicCritModTypeCarteClient.Add(opt.NoCritmod1.Value, mtc);
                        if (opt.NoCritmod2.HasValue)
                            _DicCritModTypeCarteClient.Add(opt.NoCritmod2.Value, mtc);
                        if (opt.NoCritmod3.HasValue)
                            _DicCritModTypeCarteClient.Add(opt.NoCritmod3.Value, mtc);

                    }
                }

                _Lecture = true;

                // Import days use empty rounding rules, so GetArrondiSolde and GetArrondiRemise
                // never read the parameters for them.
                if (this.Importation)
                {
                    _ArrondiRemise = TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty();
                    _ArrondiSolde = TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty();
                }
            }
        }

        /// <summary>
        /// New day for the given profile's shop, today's date and the context till, negated in
        /// school mode (0 becomes -1). The float is computed before ComplementDeLecture, and
        /// nothing is saved here.
        /// </summary>
        public static MetierJourneeVente CreateMetierJourneeVente(ContexteMetier ContexteMetier, long no_profil, bool VteExterieur = true, bool Importation = true, bool Recuperation = false)
        {
            var no_magasin = (Int64)ContexteMetier.SQLReader(string.Format("SELECT no_magasin FROM profil WHERE no_profil = {0}", no_profil));
            MetierJourneeVente jv = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, Recuperation);

            if (ContexteMetier.ModeEcoleCaisse == true)
            {
                if (ContexteMetier.RepCaisse == 0)
                {
                    jv.SetEntVteCaisse(-1);
                }
                else
                {
                    jv.SetEntVteCaisse((Int16)(-ContexteMetier.RepCaisse));
                } 
            }
            else
            {
                jv.SetEntVteCaisse((Int16)ContexteMetier.RepCaisse);
            }
            jv.SetEntVteDateVte(DateTime.Now);
            jv.SetEntVteNoMagasin(no_magasin);

            jv.CalCulFondDeCaisse(ContexteMetier);
            jv._EntVte["modeecole"] = ContexteMetier.ModeEcoleCaisse;
            jv._EntVte["datecreate"] = DateTime.Now.Date;
            jv.ComplementDeLecture(ContexteMetier);
            return jv;
        }

        /// <summary>
        /// Same as the profile variant, but the shop is the context's RepNoMagasin.
        /// </summary>
        public static MetierJourneeVente CreateMetierJourneeVente(ContexteMetier ContexteMetier, bool VteExterieur = true, bool Importation = true, bool Recuperation = false)
        {
            MetierJourneeVente jv = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, Recuperation);

            if (ContexteMetier.ModeEcoleCaisse == true)
            {
                if (ContexteMetier.RepCaisse == 0)
                {
                    jv.SetEntVteCaisse(-1);
                }
                else
                {
                    jv.SetEntVteCaisse((Int16)(-ContexteMetier.RepCaisse));
                }
            }
            else
            {
                jv.SetEntVteCaisse((Int16)ContexteMetier.RepCaisse);
            }
            jv.SetEntVteDateVte(DateTime.Now);
            jv.SetEntVteNoMagasin(Convert.ToInt64(ContexteMetier.RepNoMagasin));
            
            jv.CalCulFondDeCaisse(ContexteMetier);
            jv._EntVte["modeecole"] = ContexteMetier.ModeEcoleCaisse;
            jv._EntVte["datecreate"] = DateTime.Now.Date;
            jv.ComplementDeLecture(ContexteMetier);
            return jv;
        }

        /// <summary>
        /// New day with the given date, shop and till, taken as is with no school mode sign change.
        /// The float is computed only when AutoCalculFondCaisse is true.
        /// </summary>
        public static MetierJourneeVente CreateMetierJourneeVente(ContexteMetier ContexteMetier, DateTime dateVte, long no_magasin, short caisse, bool VteExterieur = true, bool Importation = true, bool AutoCalculFondCaisse = false, bool Recuperation = false)
        {
            MetierJourneeVente result = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, Recuperation);
            result.SetEntVteCaisse(caisse);
            result.SetEntVteDateVte(dateVte);
            result.SetEntVteNoMagasin(no_magasin);


            result._EntVte["modeecole"] = ContexteMetier.ModeEcoleCaisse;
            result._EntVte["datecreate"] = DateTime.Now.Date;

            if (AutoCalculFondCaisse)
            {
                result.CalCulFondDeCaisse(ContexteMetier);
            }

            result.ComplementDeLecture(ContexteMetier);
            return result;
        }

        [ErreurAttribut(@"1 : le magasin n'est pas définie
                         2 : La caisse n'est pas définie
                         3 : La date de vente n'est pas définie
                         4 : La date est verrouillée, elle trop petit ou trop grand
                         5 : Date supérieure à la date du jour non autorisée
                         6 : La fin de journée est réalisé
                         7 : Vous devez clôturer la journée précédente")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            // Returns every error code that applies, not only the first: a day with no shop and no
            // till gives 1 and 2.
            List<int> liste = new List<int>();
            if (_EntVte["no_magasin"] == null)
                liste.Add(1);
            if (_EntVte["caisse"] == null)
                liste.Add(2);
            if (_EntVte["date_vte"] == null)
                liste.Add(3);
            else
            {
                DateTime date_vte = (DateTime)_EntVte["date_vte"];
                DateTime limitedate = ContexteMetier.UserParams.LimitDate;
                // A sale date more than one month before LimitDate gives 4 unless importing. With
                // LimitDate on the 15th, any date before the 15th of the previous month is
                // refused.
                if (date_vte < limitedate.AddMonths(-1) && !this.Importation)
                {
                    liste.Add(4);
                }
                else if (!_EntVte.IsPrimaryKey)
                {
                    
                    // For an unsaved day whose date is within the limit, its creation date must
                    // not be earlier than the latest creation date of any opened day of this NUR;
                    // otherwise it also gets 4.
                    DateTime? maxdate = (DateTime?)ContexteMetier.SQLReader(string.Format("SELECT Max(datecreate) FROM entvte WHERE ouverture is not null  and no_entvte & 16383 = {0}", ContexteMetier.NUR));
                    if(maxdate.HasValue)
                    {
                        limitedate = (DateTime)_EntVte["datecreate"];
                        if(limitedate < maxdate)
                            liste.Add(4);
                    }
                }
                // Any sale date after today gives 5.
                if ((DateTime)_EntVte["date_vte"] > DateTime.Now.Date)
                {
                    liste.Add(5);
                }
            }

            // A new day that is not external gets 7 while an opened, unclosed day of this NUR
            // created earlier still exists.
            if(!VteExterieur && !_EntVte.IsPrimaryKey && ContexteMetier.SqlList<long>(string.Format("SELECT no_entvte FROM entvte WHERE ouverture is not null and NOT COALESCE(cloture, false) and no_entvte & 16383 = {0} and datecreate < '{1}'", ContexteMetier.NUR, StringSQL.FormatSQLDate(GetEntVteDateSaisie()))).Count > 0)
            {
                liste.Add(7);
            }


            return liste;
        }

        /// <summary>
        /// Retourne toutes les tables
        /// </summary>
        /// <param name="Parent"></param>
        /// <param name="ContexteCMetier"></param>
        /// <returns></returns>
        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, RepMetier.CMetier.ContexteCMetier ContexteCMetier)
        {
            // _EntVte is the root table, and every getter and setter of the day reads or writes
            // through it.
            _EntVte = new RepMetier.TClassTable(Parent, new Ref_EntVte(), ContexteCMetier);
            return new RepMetier.TClassTable[] { _EntVte };
        }

        /// <summary>
        /// Describes the entvte row. quarantaine gets no read or write access, a gestioncaisse
        /// child collection and a read-only rev_entite child are attached, and libelle, cloture and
        /// findejournee get the defaults "", false and false.
        /// </summary>
        private class Ref_EntVte : RepMetier.TRefTable
        {
            public Ref_EntVte()
                : base("entvte")
            {
                base.EvConstruction += (sender, e) =>
                    {
                        e.Parent.Comportement.Force(TypeRW.None, "quarantaine");
                        new RepMetier.TClassTables(e.Parent, new Ref_GestionCaisse());
                        new RepMetier.TClassTable(e.Parent, new MetierDebit.Ref_Rev_Entite(TypeRW.Read));
                        e.Parent.SetLecture("libelle", "");
                        e.Parent.SetLecture("cloture", false);
                        e.Parent.SetLecture("findejournee", false);
                    };
            }
        }

        /// <summary>
        /// gestioncaisse rows give fondcaisse and remiseespece a default of 0M; GetEntVteFondCaisse
        /// and GetEntVteRemiseEspece cast these columns to decimal.
        /// </summary>
        internal class Ref_GestionCaisse : RepMetier.TRefTable
        {
            public Ref_GestionCaisse()
                : base("gestioncaisse")
            {
                base.EvConstruction += (sender, e) =>
                    {
                        e.Parent.SetLecture("fondcaisse", 0M);
                        e.Parent.SetLecture("remiseespece", 0M);
                    };
                
            }
        }

        /// <summary>
        /// Loads by date, till and shop code, with the shop number resolved by a subquery. When
        /// nothing matches, the returned object is still a new day in creation, so callers must
        /// test IsCreation.
        /// </summary>
        public static MetierJourneeVente LoadEntVte(ContexteMetier ContexteMetier, DateTime date_vte, int Code_Magasin, int Caisse, bool VteExterieur = true, bool Importation = true, bool Recuperation = false)
        {
            MetierJourneeVente jv = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, Recuperation);
            jv.Load(ContexteMetier, new ChampWhere("entvte", String.Format("entvte.date_vte = '{0}' and entvte.caisse = {1} AND entvte.no_magasin = (SELECT no_magasin FROM magasin WHERE code_magasin = {2})", StringSQL.FormatSQLDate(date_vte), Caisse, Code_Magasin), "", ""));
            return jv;
        }

        /// <summary>
        /// Loads by day number, with the same behaviour when nothing is found.
        /// </summary>
        public static MetierJourneeVente LoadEntVte(ContexteMetier ContexteMetier, long No_EntVte , bool VteExterieur = true, bool Importation = true, bool Recuperation = false)
        {
            MetierJourneeVente jv = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, Recuperation);
            jv.Load(ContexteMetier, new ChampWhere("entvte", String.Format("entvte.no_entvte = {0}", No_EntVte), "", ""));
            return jv;
        }

        /// <summary>
        /// The text form is parsed with Convert.ToInt64, which throws on text that is not a number.
        /// </summary>
        public static MetierJourneeVente LoadEntVte(ContexteMetier ContexteMetier, string No_EntVte, bool VteExterieur = true, bool Importation = true, bool Recuperation = false)
        {
            return MetierJourneeVente.LoadEntVte(ContexteMetier, Convert.ToInt64(No_EntVte), VteExterieur,Importation,Recuperation);
        }

        /// <summary>
        /// Loads the day that owns a given sale line, found through ligvte.
        /// </summary>
        public static MetierJourneeVente LoadLigVte(ContexteMetier ContexteMetier, long No_LigVte, bool VteExterieur = true, bool Importation = true)
        {
            MetierJourneeVente jv = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, false);
            jv.Load(ContexteMetier, new ChampWhere("entvte", String.Format("entvte.no_entvte IN(SELECT no_entvte FROM ligvte WHERE no_ligvte = {0})", No_LigVte), "", ""));
            return jv;
        }

        public static MetierJourneeVente LoadLigVte(ContexteMetier ContexteMetier, string No_LigVte, bool VteExterieur = true, bool Importation = true)
        {
            return MetierJourneeVente.LoadLigVte(ContexteMetier, Convert.ToInt64(No_LigVte), VteExterieur, Importation);
        }

        /// <summary>
        /// Cancels a sale line: loads its day and its debit, lets Annulation build the cancelling
        /// debit, then saves it with the software name. A null result saves nothing.
        /// </summary>
        public static void AnnuleLigVte(ContexteMetier ContexteMetier, long No_LigVte, bool VteExterieur, bool Importation, string libelle, string nomLogiciel)
        {
            
            MetierDebit md = MetierJourneeVente.LoadLigVte(ContexteMetier, No_LigVte, VteExterieur, Importation).LoadDebit(ContexteMetier, No_LigVte);
            md = md.Annulation(ContexteMetier, libelle);
            if (md != null)
            {
                md.SetNomLogiciel(nomLogiciel);
                md.Sauvegarde(ContexteMetier);
            }
        }

        /// <summary>
        /// Profile variant: the shop comes from the profile, the date is today and the context till
        /// is negated in school mode; the work is done by _AutoCreateVente.
        /// </summary>
        public static MetierJourneeVente AutoCreateVente(ContexteMetier ContexteMetier, long no_profil, bool VteExterieur = true, bool Importation = true)
        {
            var no_magasin = (Int64)ContexteMetier.SQLReader(string.Format("SELECT no_magasin FROM profil WHERE no_profil = {0}", no_profil));
            MetierJourneeVente mjv = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, false);


            return AutoCreateVente(ContexteMetier, DateTime.Now, no_magasin, ContexteMetier.ModeEcoleCaisse ? (Int16)(-ContexteMetier.RepCaisse) : (Int16)ContexteMetier.RepCaisse, VteExterieur, Importation);
        }

        public static MetierJourneeVente AutoCreateVente(ContexteMetier ContexteMetier, bool VteExterieur = true, bool Importation = true)
        {
            // Uses the current user's profile; the till is passed as is, with no school mode sign
            // change.
            var no_magasin = (Int64)ContexteMetier.SQLReader(string.Format("SELECT no_magasin FROM profil WHERE no_profil = {0}", ContexteMetier.UserParams.No_Profil));
            MetierJourneeVente mjv = new MetierJourneeVente(ContexteMetier, VteExterieur, Importation, false);
            return MetierJourneeVente._AutoCreateVente(ContexteMetier, DateTime.Now, no_magasin, (Int16)ContexteMetier.RepCaisse, VteExterieur, Importation);
        }

        public static MetierJourneeVente _AutoCreateVente(ContexteMetier ContexteMetier, DateTime dateVte, long no_magasin, short caisse, bool VteExterieur = true, bool Importation = true)
        {
            // Finds the day for this date, till and shop. It loads the day if found, or builds a
            // new unsaved one with its float computed. If the result is blocked, the search
            // restarts 100 further from zero, 3 → 103 → 203, until a usable day is found or the
            // bound is reached.
            long no_entvte = 0;
            // no_entvte stays 0 when no row matches; if several rows match, the last one read
            // wins.
            ContexteMetier.SQLReader(String.Format("SELECT e.no_entvte FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE e.date_vte = '{0}' AND e.caisse ='{1}' AND e.no_magasin = '{2}'", StringSQL.FormatSQLDate(dateVte), caisse, no_magasin), (SQLData) => no_entvte = SQLData.DataReader.GetInt64(0));
            MetierJourneeVente jv = null;
            if (no_entvte != 0)
                jv = MetierJourneeVente.LoadEntVte(ContexteMetier, no_entvte.ToString(), VteExterieur, Importation);
            else
            {
                jv = MetierJourneeVente.CreateMetierJourneeVente(ContexteMetier, dateVte, no_magasin, caisse, VteExterieur, Importation, true);
            }
            
            if (jv.IsAutoriseSaisie(ContexteMetier, dateVte, no_magasin, caisse) < 0) //Si on peut pas se servir de la vente
            {
                if (caisse < 30000 && caisse > -30000)
                {
                    return MetierJourneeVente.AutoCreateVente(ContexteMetier, dateVte, no_magasin, ((caisse >= 0) ? (Int16)(caisse + 100) : (Int16)(caisse - 100)), VteExterieur, Importation);
                }
                else
                {
                    throw new FENBEZO_Exception(16777394); ;
                }
            }

            return jv;
        }

        public static MetierJourneeVente AutoCreateVente(ContexteMetier ContexteMetier, DateTime dateVte, long no_magasin, short caisse, bool VteExterieur = true, bool Importation = true)
        {
            return _AutoCreateVente(ContexteMetier, dateVte, no_magasin, caisse, VteExterieur, Importation);

        }

        /// <summary>
        /// Retourne la date de vente
        /// Return the sale date
        /// </summary>
        /// <returns></returns>
        public DateTime GetEntVteDateVte()
        {
            // Unboxes the column, so a day with no sale date throws here.
            return (DateTime)_EntVte["date_vte"];
        }

        /// <summary>
        /// Défini la date de vente
        /// Define the sale date
        /// </summary>
        public DateTime? DateVte
        {
            get
            {
                // Unlike SetEntVteDateVte, this setter also writes on existing days and keeps the
                // time part.
                return (DateTime?)_EntVte["date_vte"];
            }
            set
            {
                _EntVte["date_vte"] = value;
            }
        }

        /// <summary>
        /// Retourne la date de création de l'entête de vente
        /// Return the date of creation of the header of sale
        /// </summary>
        /// <returns></returns>
        public DateTime GetEntVteDateSaisie()
        {
            // The CreateMetierJourneeVente factories set this to today's date at midnight; loaded
            // days bring their own value.
            return (DateTime)_EntVte["datecreate"];
        }

        /// <summary>
        /// Retourne le no de magasin de vente
        /// Return the number of shop vente
        /// </summary>
        /// <returns></returns>
        public long GetEntVteNoMagasin()
        {
            return (long)_EntVte["no_magasin"];
        }

        /// <summary>
        /// Retourne le numéro d'entête de vente
        /// Return the number of the header sale
        /// </summary>
        /// <returns></returns>
        public long? GetEntVteNoEntVte()
        {
            // Null until the first save assigns a number.
            return (long?)_EntVte["no_entvte"];
        }
        
        /// <summary>
        /// Retourne la caisse
        /// Return the cash
        /// </summary>
        /// <returns></returns>
        public short GetEntVteCaisse()
        {
            return (short)_EntVte["caisse"];
        }

        /// <summary>
        /// Retourne le libellé
        /// Return the label
        /// </summary>
        /// <returns></returns>
        public string GetEntVteLibelle()
        {
            return (String)_EntVte["libelle"];
        }

        /// <summary>
        /// Retourne le type de la monnaie du magasin
        /// Return the type of money of the store
        /// </summary>
        /// <returns></returns>
        public long? GetNoMonnaies()
        {
            // Null when the shop is unset or is not among the cached shops.
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
            {
                return _DicMagasin[GetEntVteNoMagasin()].No_Monnaies;
            }
            return null;
        }

        /// <summary>
        /// Retourne le type de la monnaie secondaire du magasin
        /// Return the type of secondary money of the store
        /// </summary>
        /// <returns></returns>
        public long? GetSecondNoMonnaies()
        {
            // Also null when the shop has no secondary currency.
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
            {
                return _DicMagasin[GetEntVteNoMagasin()].No_double_Monnaie;
            }
            return null;
        }
        /// <summary>
        /// Défini la date de vente
        /// Define the sale date
        /// </summary>
        /// <param name="DateVte">Date de vente</param>
        /// <returns></returns>
        public void SetEntVteDateVte(DateTime DateVte)
        {
            // Ignored for an existing day. The time part is dropped, so a call at any hour stores
            // midnight.
            if (IsCreation())
                _EntVte["date_vte"] = DateVte.Date;
        }

        /// <summary>
        /// Défini le no de magasin de vente
        /// Define the number of shop vente
        /// </summary>
        /// <param name="No_Magasin">No de magasin</param>
        public void SetEntVteNoMagasin(long No_Magasin)
        {
            if (IsCreation())
            {
                // Changing the shop of a new day, including the first assignment from null, drops
                // every gestioncaisse row and the index, so any float set before must be set
                // again.
                if (((long?)(_EntVte["no_magasin"])) != No_Magasin)
                {
                    _EntVte.GetTables("gestioncaisse").RemoveAll();
                    _DicGestionCaisse.Clear();
                }
                _EntVte["no_magasin"] = No_Magasin;
            }
        }

        /// <summary>
        /// Défini la caisse
        /// Define the cash
        /// </summary>
        /// <param name="Caisse">caisse</param>
        public void SetEntVteCaisse(Int16 Caisse)
        {
            // Ignored for an existing day; EvAvantSauvegarde also rejects a till change when
            // saving.
            if (IsCreation())
            {
                _EntVte["caisse"] = Caisse;
            }
        }

        /// <summary>
        /// Défini le libellé
        /// Define the label
        /// </summary>
        /// <param name="Libelle">libellé</param>
        public void SetEntVteLibelle(String Libelle)
        {
            // Stored trimmed and lower-cased, so "  Soldes " becomes "soldes"; a null label
            // throws.
            _EntVte["libelle"] = Libelle.Trim().ToLower();
        }

        /// <summary>
        /// Si la vente est clôturée
        /// If the sale is closed
        /// </summary>
        public bool IsCloture
        {
            get
            {
                // A new day is never closed; for a loaded day the cloture column is unboxed.
                if (IsCreation())
                    return false;
                return (Boolean)_EntVte["cloture"];
            }
        }

        /// <summary>
        /// Si la journée de vente en cours de fin de journée
        /// If the day of sale under end of day
        /// </summary>
        public bool IsFinDeJournee
        {
            get
            {
                if (IsCreation() == false)
                {
                    // True if either the loaded value or the current in-memory value of
                    // findejournee is true, so setting it in memory and loading it as true both
                    // block entry.
                    if (((Boolean?)_EntVte.GetOldValue("findejournee")) == true
                        || ((Boolean?)_EntVte["findejournee"]) == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        String[] _GetMagasin()
        {

            // Noms holds ordermagasin, code, name, town and company. The code at index 1 is
            // converted to text, and ordermagasin is left out.
            object[] objet = _DicMagasin[GetEntVteNoMagasin()].Noms;
            return new string[4] { Convert.ToString(objet[1]), (String)objet[2], (String)objet[3], (String)objet[4] };
        }

        /// <summary>
        /// Retourne le titre de la fenêtre
        /// Return the title of window
        /// </summary>
        /// <returns></returns>
        public string GetTitre()
        {
            // ModeEcole.Value throws when the row has no modeecole value.
            return LoadPack.StringFormat("Journée de vente du {0:d} dans caisse {1} du magasin {2} {3}",
                                                    GetEntVteDateVte(),
                                                    GetEntVteCaisse(),
                                                    ProcedureFormatage.NomMagasin(_ParamsValues, null, _GetMagasin()),
                                                    ModeEcole.Value?LoadPack.Translate("Mode Ecole"):"");
        }

        /// <summary>
        /// Ajoute une fonction au ajout de ligne 
        /// Add a function to addition of line 
        /// </summary>
        /// <param name="AddVente"></param>
        public void AddFiledeAddDetVte(EventHandler<AddVenteEventArgs> AddVente)
        {
        }

        /// <summary>
        /// Charge le débit
        /// </summary>
        /// <param name="ContexteMetier">controle</param>
        /// <param name="No_Ligvte">No de ligvte</param>
        public MetierDebit LoadDebit(ContexteMetier ContexteMetier, long No_Ligvte)
        {
            // The filter also requires the line to belong to this day. Unlike LoadNDebit, a
            // missing line still returns the debit object, attached to the promotion engine.
            MetierDebit md = new MetierDebit(this);
            md.Load(ContexteMetier, new ChampWhere("ligvte", String.Format("ligvte.no_ligvte = {0} and ligvte.no_entvte = {1}", No_Ligvte, GetEntVteNoEntVte()), "", ""));
            InitDebit(md);
            return md;
        }

        internal MetierDebit LoadAnnulationDebit(ContexteMetier ContexteMetier, long No_Ligvte)
        {
            MetierDebit md = new MetierDebit(this);
            // Annulation mode is set before Load, and this debit is not attached to the promotion
            // engine.
            md.SetAnnulation(true);
            md.Load(ContexteMetier, new ChampWhere("ligvte", String.Format("ligvte.no_ligvte = {0} and ligvte.no_entvte = {1}", No_Ligvte, GetEntVteNoEntVte()), "", ""));
            return md;
        }

        public MetierDebit LoadCloneDebit(ContexteMetier ContexteMetier, long No_Ligvte, bool Clone, string libelle)
        {
            // Loads a line and, when Clone is set, copies it as a new debit, on this day or on a
            // replacement day.
            MetierDebit md = LoadDebit(ContexteMetier, No_Ligvte);
            MetierJourneeVente jv = md.MetierJourneeVente;
            //On controle que si la date n'est pas valide  nous la remplaçons par la date le plus grand en date entre le jour même le LimitDate-1M et l'avant journée de vente avec limit
            if (jv.IsAutoriseSaisie(ContexteMetier) < 0 & Clone)
            {
                // When this day is blocked, the clone goes to another day. The date is raised to
                // at least one month before LimitDate, and the day is marked external if the date
                // moved or is not today.
                DateTime? date = new DateTime?(md.MetierJourneeVente.GetEntVteDateVte());
                bool ext = md.MetierJourneeVente.VteExterieur;
                if (date < ContexteMetier.UserParams.LimitDate.AddMonths(-1))
                {
                    date = ContexteMetier.UserParams.LimitDate.AddMonths(-1);
                }
                if (date != md.MetierJourneeVente.GetEntVteDateVte() || md.MetierJourneeVente.GetEntVteDateVte() != DateTime.Now.Date)
                {
                    ext = true;
                }
                // The target till keeps the last two digits plus 100 away from zero: 205 gives
                // 105, 3 gives 103 and -3 gives -103. That day is saved before the clone is
                // attached to it.
                jv = AutoCreateVente(ContexteMetier, date.Value, md.MetierJourneeVente.GetEntVteNoMagasin(), jv.GetEntVteCaisse() >= 0 ? (Int16)(jv.GetEntVteCaisse() % 100 + 100) : (Int16)(jv.GetEntVteCaisse() % 100 - 100), ext, false);
                jv.Sauvegarde(ContexteMetier, true);
                md = jv.CreateCloneDebit(ContexteMetier, md, libelle);
            }
            else if (Clone) md.CloneNew(ContexteMetier, libelle);
            // Applied to every debit returned, cloned or not.
            md.ValidePromo(false);
            return md;
        }

        /// <summary>
        /// Charge le débit
        /// </summary>
        /// <param name="ContexteMetier">controle</param>
        /// <param name="NDebit">No de débit</param>
        public MetierDebit LoadNDebit(ContexteMetier ContexteMetier, long NDebit)
        {
            MetierDebit md = new MetierDebit(this);
            md.Load(ContexteMetier, new ChampWhere("ligvte", String.Format("ligvte.n_debit = {0} and ligvte.no_entvte = {1}", NDebit, GetEntVteNoEntVte()), "", ""));
            // Returns null when no line in this day has this debit number; the promotion engine is
            // attached only when a line is found.
            if (!md.IsPrimaryKey)
                return null;
            InitDebit(md);
            return md;
        }

        internal MetierDebit CreateCloneDebit(ContexteMetier ContexteMetier, MetierDebit MetierDebit, string Libelle = null)
        {
            // Without a label the plain CloneNew is used. The same debit object is then moved to
            // this day, with this day's external flag and, once saved, its number.
            if (Libelle == null)
                MetierDebit.CloneNew();
            else
                MetierDebit.CloneNew(ContexteMetier, Libelle);

            MetierDebit res = MetierDebit;
            res.MetierJourneeVente = this;
            res.SetLigVteExterieur(VteExterieur);

            if (GetEntVteNoEntVte().HasValue)
                res.SetLigVteNoEntVte(GetEntVteNoEntVte().Value);
            return res;
        }

        /// <summary>
        /// retourne un métier débit initisé
        /// return a métier debit initialized
        /// </summary>
        /// <param name="No_Caissier">Numéro de caissier</param>
        /// <returns></returns>
        public MetierDebit CreateDebit(ContexteMetier ContexteMetier, long No_Caissier , bool MetaFonction = false)
        {
            // Needs a saved day: GetEntVteNoEntVte().Value throws for a day still in creation.
            MetierDebit md = new MetierDebit(this);
            md.MetaFonction = MetaFonction;
            lock (this)
            {
                // Temporary number from the static counter; the third debit created in the process
                // gets 3.
                md.NumeroTmp = ++CptTmp;
            }
            md.SetLigVteNoEntVte(GetEntVteNoEntVte().Value);
            InitDebit(md);
            md.SetCaissier(ContexteMetier, No_Caissier);
            // Prepares two cash payment rows. The first also carries the Rendu flag and is
            // recalculated through RfCalcul on EvRg; the second lacks Rendu. Both start with
            // TagValide false.
            MetierDebit.ModReg mr = md.AddModReg((ComportementReglement)(ComportementReglement.ReglementPreDefini |
                                                                        ComportementReglement.SommeReglement |
                                                                        ComportementReglement.Espece |
                                                                        ComportementReglement.Monnaie |
                                                                        ComportementReglement.Rendu), null, null, null);
            mr.TagValide = false;
            mr.EvRg += MetierDebit.RfCalcul;
            MetierDebit.ModReg mr2 = md.AddModReg((ComportementReglement)(ComportementReglement.ReglementPreDefini |
                                                                        ComportementReglement.SommeReglement |
                                                                        ComportementReglement.Espece |
                                                                        ComportementReglement.Monnaie), null, null, null);
            mr2.TagValide = false;
            md.SetLigVteExterieur(VteExterieur);
            return md;
        }

        public long CalculMaxDebit(ContexteMetier ContexteMetier)
        {
            

            // Computes the next debit number whose low 14 bits equal NUR. With NUR 5 and existing
            // numbers 16389 and 32773, the highest upper part is 32773 & ~16383 = 32768, and
            // adding 16384 + 5 gives 49157. With no lines the default 16389 is returned.
            long result = 16384 + ContexteMetier.NUR;
            ContexteMetier.SQLReader(String.Format("SELECT CASE WHEN max(l.n_debit & ~{0}) + {2} is null THEN {1} ELSE max(l.n_debit & ~{0})+ {1} END FROM ligvte AS l WHERE (l.n_debit & {0} = {2}) AND l.no_entvte = {3}", 16383, 16384 + ContexteMetier.NUR, ContexteMetier.NUR, GetEntVteNoEntVte()), (data) =>
            {
                result = data.DataReader.GetInt64(0);
            });
            return result;
        }

        internal void InitDebit(MetierDebit MetierDebit)
        {
            // Attaches the debit to the promotion engine; DebitPause passes null here.
            _Promo.SetDebit(MetierDebit);
        }

        /// <summary>
        /// retourne l'état de la caisse
        /// return the status of the case
        /// </summary>
        /// <returns></returns>
        public decimal GetEntVteFondCaisse(long? no_monnaies = null)
        {
            // Defaults to the shop's main currency. A currency without a gestioncaisse row gives
            // 0, and an unknown shop makes .Value throw.
            if (!no_monnaies.HasValue)
            {
                no_monnaies = GetNoMonnaies();
            }

            if (_DicGestionCaisse.ContainsKey(no_monnaies.Value))
            {
                return (decimal)_DicGestionCaisse[no_monnaies.Value]["fondcaisse"];

            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// retourne l'état de la caisse
        /// return the status of the case
        /// </summary>
        /// <returns></returns>
        public decimal GetEntVteRemiseEspece(long? no_monnaies = null)
        {
            if (!no_monnaies.HasValue)
            {
                no_monnaies = GetNoMonnaies();
            }

            // Same lookup as for the float, but reading the cash deposit column.
            if (_DicGestionCaisse.ContainsKey(no_monnaies.Value))
            {
                return (decimal)_DicGestionCaisse[no_monnaies.Value]["remiseespece"];

            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Défini l'état de la caisse avec le détail
        /// </summary>
        /// <returns></returns>
        public void SetEntVteFondCaisse(DetailMonnaies FondCaisse, long? no_monnaies = null)
        {
            if (!no_monnaies.HasValue)
            {
                no_monnaies = GetNoMonnaies();
            }

            // The detail's total becomes the amount, and the detail is stored as XML; two 20 notes
            // and one 2 coin give 42.
            AddGestionCaisse(no_monnaies.Value, FondCaisse.Total(), null, FondCaisse, null);
        }

        /// <summary>
        /// Défini l'état de la caisse
        /// Define the state of the case
        /// </summary>
        /// <param name="FondCaisse">Fond de caisse</param>
        /// <returns></returns>
        public void SetEntVteFondCaisse(decimal FondCaisse, long? no_monnaies = null)
        {
            if (!no_monnaies.HasValue)
            {
                no_monnaies = GetNoMonnaies();
            }
            // Writes the amount only; the detail XML is left as it was.
            AddGestionCaisse(no_monnaies.Value, FondCaisse, null, null, null);
        }

        /// <summary>
        /// Défini l'état de la caisse avec le détail
        /// </summary>
        /// <returns></returns>
        public void SetEntVteRemiseEspece(DetailMonnaies RemiseEspece, long? no_monnaies = null)
        {
            if (!no_monnaies.HasValue)
            {
                no_monnaies = GetNoMonnaies();
            }

            // Same as the detailed float variant, but writing remiseespece and detailre.
            AddGestionCaisse(no_monnaies.Value, null, RemiseEspece.Total(), null, RemiseEspece);
        }

        /// <summary>
        /// Défini l'état de la caisse
        /// </summary>
        /// <param name="RemiseEspece"></param>
        /// <returns></returns>
        public void SetEntVteRemiseEspece(decimal RemiseEspece, long? no_monnaies = null)
        {

            if (!no_monnaies.HasValue)
            {
                no_monnaies = GetNoMonnaies();
            }

            AddGestionCaisse(no_monnaies.Value, null, RemiseEspece, null, null);
        }

        /// <summary>
        /// Ajoute une clé au gestioncaisse, du fond de caisse par monnaies 
        /// </summary>
        public MagicNumber AddGestionCaisse(long No_Monnaies, decimal? FondCaisse = null, decimal? RemiseEspece = null, DetailMonnaies DetailFondCaisse = null, DetailMonnaies DetailRemiseEspece = null, decimal? TotalCulcul = null)
        {
            // Inserts or updates the row for a currency, writing only the arguments that are not
            // null. A call with just No_Monnaies creates a row with default zero amounts, or
            // leaves an existing row untouched. The row's MagicNumber is returned in both cases.
            RepMetier.TClassTables ctc = _EntVte.GetTables("gestioncaisse");
            if (_DicGestionCaisse.ContainsKey(No_Monnaies))
            {
                if (FondCaisse != null)
                {
                    _DicGestionCaisse[No_Monnaies]["fondcaisse"] = FondCaisse;
                }
                if (DetailFondCaisse != null)
                {
                    _DicGestionCaisse[No_Monnaies]["detailfc"] = DetailFondCaisse.ToXml();
                }
                if (RemiseEspece != null)
                {
                    _DicGestionCaisse[No_Monnaies]["remiseespece"] = RemiseEspece;
                }
                if (DetailRemiseEspece != null)
                {
                    _DicGestionCaisse[No_Monnaies]["detailre"] = DetailRemiseEspece.ToXml();
                }
                if (TotalCulcul != null)
                {
                    _DicGestionCaisse[No_Monnaies]["totalculcul"] = TotalCulcul;
                }
                return _DicGestionCaisse[No_Monnaies].MagicNumber;
            }
            else
            {
                RepMetier.TClassTable ct = ctc.AddNewClassTable();
                ct["no_monnaies"] = No_Monnaies;
                _DicGestionCaisse.Add(No_Monnaies, ct);
                if (FondCaisse != null)
                {
                    _DicGestionCaisse[No_Monnaies]["fondcaisse"] = FondCaisse;
                }
                if (DetailFondCaisse != null)
                {
                    _DicGestionCaisse[No_Monnaies]["detailfc"] = DetailFondCaisse.ToXml();
                }
                if (RemiseEspece != null)
                {
                    _DicGestionCaisse[No_Monnaies]["remiseespece"] = RemiseEspece;
                }
                if (DetailRemiseEspece != null)
                {
                    _DicGestionCaisse[No_Monnaies]["detailre"] = DetailRemiseEspece.ToXml();
                }
                if (TotalCulcul != null)
                {
                    _DicGestionCaisse[No_Monnaies]["totalculcul"] = TotalCulcul;
                }
                return ct.MagicNumber;
            }
        }

        public GestionCaisse GetGestionCaisse(long? No_Monnaies = null)
        {
            if (!No_Monnaies.HasValue)
            {
                No_Monnaies = GetNoMonnaies();
            }
            // The currency must be in the currency cache or the lookup throws; a row is created
            // for it if missing.
            InfoMonnaies im = _DicMonnaies[No_Monnaies.Value];
            AddGestionCaisse(im.No_Monnaies);
            return new GestionCaisse(_DicGestionCaisse[im.No_Monnaies], this);
        }

        public List<GestionCaisse> GetGestionCaisses()
        {
            // One wrapper per gestioncaisse row of the table, read directly rather than through
            // _DicGestionCaisse.
            List<GestionCaisse> lgc = new List<GestionCaisse>();
            foreach (RepMetier.TClassTable ctc in (TClassTable)_EntVte.GetTables("gestioncaisse"))
            {
                lgc.Add(new GestionCaisse(ctc, this));
            }
            return lgc;
        }

        /// <summary>
        /// Calcul du fond de caisse
        /// </summary>
        /// <param name="ContexteMetier">Contexte</param>
        public void CalCulFondDeCaisse(ContexteMetier ContexteMetier)
        {
            // Computes the opening float, only for a new day and only when float management or
            // float identification is enabled. The instance stays locked while the rows are read
            // and written.
            if (!IsCreation())
                return;

            if (!(ContexteMetier.UserParams.LocalComportement.OptionVente.GestionFondCaisse || ContexteMetier.UserParams.LocalComportement.OptionVente.IdentFondCaisse))
                return;

            lock (this)
            {
                DateTime date_vte = GetEntVteDateVte();
                Int16 caisse = GetEntVteCaisse();
                long no_magasin = GetEntVteNoMagasin();

                //Calcul du fond de caisse
                //Calculation of the funds
                string sql = string.Format(@"SELECT e.no_entvte, m.no_monnaies 
                                            FROM entvte AS e 
                                            LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) 
                                            WHERE e.no_magasin = '{0}' AND e.caisse % 100 = {1} AND e.date_vte IN 
                                                (
                                                    SELECT MAX(ee.date_vte) 
                                                    FROM entvte AS ee WHERE ee.no_magasin = '{0}' AND ee.caisse % 100 = '{1}' AND ee.date_vte < '{2}'
                                                )", no_magasin, (caisse % 100), StringSQL.FormatSQLDate(date_vte));
                // The previous days are those of the same shop whose till has the same last two
                // digits (3, 103, 203 for till 3), at the latest sale date before this one. Their
                // ids feed every query that follows.
                long no_monnaies = 0;
                List<Int64> no_entvtes = new List<Int64>();

                ContexteMetier.SQLReader(sql, (data) =>
                {
                    no_monnaies = data.DataReader.GetInt64(1);
                    no_entvtes.Add(data.DataReader.GetInt64(0));
                });
                //Si on trouve rien pour SDMonnaies on prend celui du magasin
                //If nothing found for SDMonnaies we take the one of the store
                if (no_monnaies == 0)
                {
                    // With no previous day, the shop's main currency is used.
                    no_monnaies = GetNoMonnaies().Value;
                }

                // A zero float row is created for that currency before any total is known.
                AddGestionCaisse(no_monnaies, 0);

                // Union of three per-currency sums over the previous days: payments in the shop
                // currency (rg) chosen by flag, foreign-currency payments in the secondary
                // currency (valeurdevise), and payments whose payment type has its own currency.
                sql = string.Format(@"SELECT SUM(mr.rg), m.no_monnaies 
                                            FROM modreg AS mr 
                                            LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) 
                                            LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) 
                                            LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) 
                                            LEFT JOIN magasin AS m ON(e.no_magasin = m.no_magasin) 
                                            WHERE e.no_entvte in({0}) AND r.flag & {2} = '{1}' 
                                            GROUP BY m.no_monnaies", DalvaFen.StringSQL.GenerationIN(no_entvtes), 2097152, 133693440);
                sql += " UNION ";
                // Retours et remises après encaissement
                sql += string.Format(@"SELECT SUM(mr.valeurdevise), COALESCE(m.no_double_monnaie,0) 
                                            FROM modreg AS mr LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) 
                                            LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) 
                                            LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) 
                                            LEFT JOIN magasin AS m ON(e.no_magasin = m.no_magasin) 
                                            WHERE e.no_entvte IN({0}) AND r.flag & {1} <> 0 AND (r.flag & {4} = '{2}' OR r.flag & {4} = '{3}') 
                                            GROUP BY COALESCE(m.no_double_monnaie,0)", DalvaFen.StringSQL.GenerationIN(no_entvtes), 0x00000100, 3145728, 2621440, 133693440);
                sql += " UNION ";
                //Frais de caisse
                sql += string.Format(@"SELECT SUM(mr.valeurdevise), r.no_monnaies 
                                            FROM modreg AS mr 
                                            LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) 
                                            LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) 
                                            WHERE l.no_entvte IN({0}) AND r.no_monnaies IS NOT NULL 
                                            GROUP BY r.no_monnaies", DalvaFen.StringSQL.GenerationIN(no_entvtes));

                // Adds up the union's rows per currency. Rows with currency 0 are skipped, and
                // each currency seen gets a gestioncaisse row.
                Dictionary<long, decimal> listereglement = new Dictionary<long, decimal>();
                ContexteMetier.SQLReader(sql, (data) =>
                {
                    Int64 no_type_monnaie = data.DataReader.GetInt64(1);
                    //Ne doit plus arriver
                    if (no_type_monnaie == 0)
                    {
                        return;
                    }
                    if (listereglement.ContainsKey(no_type_monnaie))
                    {
                        listereglement[no_type_monnaie] += data.DataReader.GetDecimal(0);
                    }
                    else
                    {
                        listereglement.Add(no_type_monnaie, data.DataReader.GetDecimal(0));
                    }
                    AddGestionCaisse(no_type_monnaie);
                });


                // Previous float and cash deposit per currency, over the same previous days.
                string sql2 = string.Format(@"SELECT SUM(COALESCE(g.fondcaisse, 0)), SUM(COALESCE(g.remiseespece, 0)), m.no_monnaies 
                                            FROM monnaies As m
                                            FULL JOIN gestioncaisse AS g ON(m.no_monnaies = g.no_monnaies) 
                                            LEFT JOIN entvte AS e ON(e.no_entvte = g.no_entvte)
                                            WHERE e.no_entvte IN({0}) GROUP BY  m.no_monnaies ", DalvaFen.StringSQL.GenerationIN(no_entvtes));
                ContexteMetier.SQLReader(sql2, (data) =>
                {
                    Int64 no_type_monnaie = data.DataReader.GetInt64(2);
                    decimal reglementvalue = 0;
                    if (listereglement.ContainsKey(no_type_monnaie))
                    {
                        reglementvalue = listereglement[no_type_monnaie];
                    }


                    // Under float management, new float = payments + previous float - deposit.
                    // With payments 350, float 150 and deposit 400 the result is 100; a deposit of
                    // 600 gives -100, which is clamped to 0.
                    if (ContexteMetier.UserParams.LocalComportement.OptionVente.GestionFondCaisse)
                    {
                        reglementvalue += data.DataReader.GetDecimal(0) - data.DataReader.GetDecimal(1);
                    }
                    else if(ContexteMetier.UserParams.LocalComportement.OptionVente.IdentFondCaisse)
                    {
                       // Under float identification, the previous float is carried over alone and
                       // the payments are ignored.
                       reglementvalue = data.DataReader.GetDecimal(0);
                    }



                    if (reglementvalue < 0)
                    {
                        reglementvalue = 0;
                    }

                    // The value is written both as fondcaisse and as totalculcul, which
                    // TotalCalCulFondCaisse reads even after the float is edited.
                    AddGestionCaisse(no_type_monnaie, reglementvalue, null, null, null, reglementvalue);
                });

            }
        }


        /// <summary>
        /// Computes the same previous-day totals for any date, shop and till and returns them
        /// instead of writing them. Each currency gets payments + float - deposit, with no clamping
        /// to 0, no regard to the float options and no rows created.
        /// </summary>
        public static Dictionary<long, decimal> CalCulFondDeCaisse(ContexteMetier ContexteMetier, DateTime date_vte, long no_magasin, int caisse)
        {
            //Calcul du fond de caisse
            //Calculation of the funds
            string sql = string.Format(@"SELECT e.no_entvte, m.no_monnaies 
                                            FROM entvte AS e 
                                            LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) 
                                            WHERE e.no_magasin = '{0}' AND e.caisse % 100 = {1} AND e.date_vte IN 
                                                (
                                                    SELECT MAX(ee.date_vte) 
                                                    FROM entvte AS ee WHERE ee.no_magasin = '{0}' AND ee.caisse % 100 = '{1}' AND ee.date_vte < '{2}'
                                                )", no_magasin, (caisse % 100), StringSQL.FormatSQLDate(date_vte));
            long no_monnaies = 0;
            List<Int64> no_entvtes = new List<Int64>();

            ContexteMetier.SQLReader(sql, (data) =>
            {
                no_monnaies = data.DataReader.GetInt64(1);
                no_entvtes.Add(data.DataReader.GetInt64(0));
            });

            sql = string.Format(@"SELECT SUM(mr.rg), m.no_monnaies 
                                            FROM modreg AS mr 
                                            LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) 
                                            LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) 
                                            LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) 
                                            LEFT JOIN magasin AS m ON(e.no_magasin = m.no_magasin) 
                                            WHERE e.no_entvte in({0}) AND r.flag & {2} = '{1}' 
                                            GROUP BY m.no_monnaies", DalvaFen.StringSQL.GenerationIN(no_entvtes), 2097152, 133693440);
            sql += " UNION ";
            // Retours et remises après encaissement
            sql += string.Format(@"SELECT SUM(mr.valeurdevise), COALESCE(m.no_double_monnaie,0) 
                                            FROM modreg AS mr LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) 
                                            LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) 
                                            LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) 
                                            LEFT JOIN magasin AS m ON(e.no_magasin = m.no_magasin) 
                                            WHERE e.no_entvte IN({0}) AND r.flag & {1} <> 0 AND (r.flag & {4} = '{2}' OR r.flag & {4} = '{3}') 
                                            GROUP BY COALESCE(m.no_double_monnaie,0)", DalvaFen.StringSQL.GenerationIN(no_entvtes), 0x00000100, 3145728, 2621440, 133693440);
            sql += " UNION ";
            //Frais de caisse
            sql += string.Format(@"SELECT SUM(mr.valeurdevise), r.no_monnaies 
                                            FROM modreg AS mr 
                                            LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) 
                                            LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) 
                                            WHERE l.no_entvte IN({0}) AND r.no_monnaies IS NOT NULL 
                                            GROUP BY r.no_monnaies", DalvaFen.StringSQL.GenerationIN(no_entvtes));

            Dictionary<long, decimal> listereglement = new Dictionary<long, decimal>();
            ContexteMetier.SQLReader(sql, (data) =>
            {
                Int64 no_type_monnaie = data.DataReader.GetInt64(1);
                //Ne doit plus arriver
                if (no_type_monnaie == 0)
                {
                    return;
                }
                if (listereglement.ContainsKey(no_type_monnaie))
                {
                    listereglement[no_type_monnaie] += data.DataReader.GetDecimal(0);
                }
                else
                {
                    listereglement.Add(no_type_monnaie, data.DataReader.GetDecimal(0));
                }
            });


            string sql2 = string.Format(@"SELECT SUM(COALESCE(g.fondcaisse, 0)), SUM(COALESCE(g.remiseespece, 0)), m.no_monnaies 
                                            FROM monnaies As m
                                            FULL JOIN gestioncaisse AS g ON(m.no_monnaies = g.no_monnaies) 
                                            LEFT JOIN entvte AS e ON(e.no_entvte = g.no_entvte)
                                            WHERE e.no_entvte IN({0}) GROUP BY  m.no_monnaies ", DalvaFen.StringSQL.GenerationIN(no_entvtes));
            ContexteMetier.SQLReader(sql2, (data) =>
            {
                // Currencies that have only a float row still get an entry.
                Int64 no_type_monnaie = data.DataReader.GetInt64(2);

                if (listereglement.ContainsKey(no_type_monnaie))
                {
                    listereglement[no_type_monnaie] += data.DataReader.GetDecimal(0) - data.DataReader.GetDecimal(1);
                }
                else
                {
                    listereglement.Add(no_type_monnaie, data.DataReader.GetDecimal(0) - data.DataReader.GetDecimal(1));
                }

            });

            return listereglement;
        }

        public List<UMsgLogFondCaisse> GetMessageImpression()
        {
            // Logs a fund message for each row whose float differs from its loaded value, or for
            // every row of a new day. GetCodeMagasin must return a code, since its .Value is read.
            List<UMsgLogFondCaisse> messages = new List<UMsgLogFondCaisse>();
            foreach (RepMetier.TClassTable gc in (TClassTable)_EntVte.GetTables("gestioncaisse"))
            {
                if ((decimal)gc["fondcaisse"] != (decimal)gc.GetOldValue("fondcaisse") || IsCreation())
                {
                    ((UMsgLog)new UMsgLogFondCaisse(_ULog, GetEntVteDateVte(), GetCodeMagasin().Value, GetEntVteCaisse(), IsCreation(), (decimal)gc["fondcaisse"], (decimal)gc.GetOldValue("fondcaisse"), _DicMonnaies[(long)gc["no_monnaies"]].Symbole)).InsertLog();
                }
            }
            return messages;
        }

        public DonneesRemiseBanque CalCulRemiseEnBanque(ContexteMetier ContexteMetier, GestionCaisse GestionCaisse, long? No_Monnaies = null)
        {
            if (!No_Monnaies.HasValue)
            {
                No_Monnaies = GetNoMonnaies();
            }
            // Makes sure a row exists for the currency; its float goes into the result.
            GestionCaisse gestion = GetGestionCaisse(No_Monnaies);
            decimal totales = 0;
            decimal totalfc = 0;

            // For the main currency, totalfc and totales are sums of rg over every day of this
            // shop and date whose till shares the last two digits, so days 3 and 103 count
            // together. totales leaves out lines with bit 1 of typevente set.
            if (No_Monnaies == GetNoMonnaies())
            {
                ContexteMetier.SQLReader(string.Format("SELECT sum(rg) FROM modreg \r\n" +
                                                       "LEFT JOIN ligvte USING(no_ligvte)\r\n" +
                                                       "LEFT JOIN entvte as e USING(no_entvte)\r\n" +
                                                       "LEFT JOIN reglement as r USING(no_reglement) \r\n" +
                                                       "WHERE e.no_magasin = {2} AND e.caisse % 100 = {3} AND e.date_vte = '{4}' and  r.flag & {0} = {1} ",
                                                       133693440, 1048576, GetEntVteNoMagasin(), GetEntVteCaisse() % 100, StringSQL.FormatSQLDate(GetEntVteDateVte())), (data) =>
                {
                    totalfc = data.DataReader.IsDBNull(0) ? 0 : data.DataReader.GetDecimal(0);
                });
                ContexteMetier.SQLReader(string.Format("SELECT sum(rg) FROM modreg \r\n" +
                                                       "LEFT JOIN ligvte USING(no_ligvte)\r\n" +
                                                       "LEFT JOIN entvte as e USING(no_entvte)\r\n" +
                                                       "LEFT JOIN reglement as r USING(no_reglement) \r\n" +
                                                       "WHERE e.no_magasin = {2} AND e.caisse % 100 = {3} AND e.date_vte = '{4}' and  r.flag & {0} = {1} and  (ligvte.typevente & {5}) <> {5}",
                                                       133693440, 2097152, GetEntVteNoMagasin(), GetEntVteCaisse() % 100, StringSQL.FormatSQLDate(GetEntVteDateVte()), 1), (data) =>
                {
                    totales = data.DataReader.IsDBNull(0) ? 0 : data.DataReader.GetDecimal(0);
                });
            }
            else
            {
                // For the secondary currency, totales starts with valeurdevise sums chosen by
                // flag. Every currency other than the main one then adds the payments whose
                // payment type carries that currency.
                if (No_Monnaies == GetSecondNoMonnaies())
                {
                    ContexteMetier.SQLReader(string.Format("SELECT sum(valeurdevise) FROM modreg \r\n" +
                                                           "LEFT JOIN ligvte USING(no_ligvte)\r\n" +
                                                           "LEFT JOIN entvte as e USING(no_entvte)\r\n" +
                                                           "LEFT JOIN reglement as r USING(no_reglement) \r\n" +
                                                           "WHERE e.no_magasin = {2} AND e.caisse % 100 = {3}  AND e.date_vte = '{4}' and  r.flag & {1} = {1} and NOT (r.flag & {0} = {5} OR r.flag & {0} = {6}) ",
                                                           133693440, 256, GetEntVteNoMagasin(), GetEntVteCaisse() % 100, StringSQL.FormatSQLDate(GetEntVteDateVte()), 3145728, 2621440), (data) =>
                    {
                        totales = data.DataReader.IsDBNull(0) ? 0 : data.DataReader.GetDecimal(0);
                    });
                }
                ContexteMetier.SQLReader(string.Format("SELECT sum(valeurdevise) FROM modreg \r\n" +
                                                       "LEFT JOIN ligvte USING(no_ligvte)\r\n" +
                                                       "LEFT JOIN entvte as e USING(no_entvte)\r\n" +
                                                       "LEFT JOIN reglement as r USING(no_reglement) \r\n" +
                                                       "WHERE e.no_magasin = {2} AND e.caisse % 100 = {3}  AND e.date_vte = '{4}' and r.no_monnaies = {1} and  NOT (r.flag & {0} = {5} OR r.flag & {6} = {6})  ",
                                                       133693440, No_Monnaies, GetEntVteNoMagasin(), GetEntVteCaisse() % 100, StringSQL.FormatSQLDate(GetEntVteDateVte()), 3145728, 4096), (data) =>
                {
                    totales += data.DataReader.IsDBNull(0) ? 0 : data.DataReader.GetDecimal(0);
                });
            }

            // The clamped difference is written to the GestionCaisse passed in, while the result
            // keeps the raw totals and the float of the row for No_Monnaies. For example, totales
            // 500 and totalfc 30 give 470.
            GestionCaisse.TotalCalCulRemiseBanque = totales - totalfc;
            if (GestionCaisse.TotalCalCulRemiseBanque < 0)
            {
                GestionCaisse.TotalCalCulRemiseBanque = 0;
            }
            return new DonneesRemiseBanque(No_Monnaies.Value, gestion.FondCaisse, totales, totalfc);
        }

        public MetierRBAvengle CreateMetierRBAvengle(ContexteMetier ContextMetier)
        {
            // Builds the blind deposit object from this day.
            MetierRBAvengle rbAveugle = new MetierRBAvengle();
            rbAveugle.LoadRBAvengle(ContextMetier, this);
            return rbAveugle;
        }


        /// <summary>
        /// Audit message for a day: the base text, then the date as yyyy:MM:dd, shop code, till and
        /// Creation or Modification, separated by spaces. A missing value leaves two spaces side by
        /// side.
        /// </summary>
        public class UMsgLogEntVte : UMsgLogCSTRights
        {
            public bool Modification;
            public DateTime? Date;
            public int? CodeMagasin;
            public int? Caisse;

            public UMsgLogEntVte(ULog Logs) : base(Logs)
            { }
            public UMsgLogEntVte(ULog Logs, DateTime? Date, int? CodeMagasin, int? Caisse, bool Modification) : base(Logs)
            {
                this.Date = Date;
                this.CodeMagasin = CodeMagasin;
                this.Caisse = Caisse;
                this.Modification = Modification;
            }

            protected override void GenerationString()
            {
                base.GenerationString();
                _Log.Append(" ");
                if (Date.HasValue)
                    _Log.Append(string.Format("{0:yyyy:MM:dd}", Date.Value));
                _Log.Append(" ");
                if (CodeMagasin.HasValue)
                    _Log.Append(CodeMagasin);
                _Log.Append(" ");
                if (Caisse.HasValue)
                    _Log.Append(Caisse);
                _Log.Append(" ");
                _Log.Append(Modification ? LoadPack.Translate("Modification") : LoadPack.Translate("Création"));
            }
        }

        public class UMsgFinJournnee : UMsgLogEntVte
        {
            public UMsgFinJournnee(ULog Logs) : base(Logs)
            { }
            /// <summary>
            /// The Nofication argument is passed on as Modification.
            /// </summary>
            public UMsgFinJournnee(ULog Logs, DateTime Date, int CodeMagasin, int Caisse, bool Nofication) : base(Logs, Date, CodeMagasin, Caisse, Nofication)
            {}

            
        }

        public class UMsgLogRemiseBanque : UMsgFinJournnee
        {
            public decimal NewRemiseBanque;
            public decimal OldRemiseBanque;

            public string SymboleMonnaire;

            public UMsgLogRemiseBanque(ULog Logs) : base(Logs)
            { }
            public UMsgLogRemiseBanque(ULog Logs, DateTime Date, int CodeMagasin, int Caisse, bool Nofication,
                                       decimal NewRemiseBanque, decimal OldRemiseBanque, string SymboleMonnaire) : base(Logs, Date, CodeMagasin, Caisse, Nofication)
            {
                this.NewRemiseBanque = NewRemiseBanque;
                this.OldRemiseBanque = OldRemiseBanque;
                this.SymboleMonnaire = SymboleMonnaire;
            }

            /// <summary>
            /// Amounts are formatted as currency with the upper-cased symbol and no group
            /// separator. When the old amount is 0, only the new one is shown.
            /// </summary>
            protected override void GenerationString()
            {
                base.GenerationString();
                NumberFormatInfo nfi = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                nfi.CurrencySymbol = String.Format("{0}", SymboleMonnaire.ToUpper());
                nfi.CurrencyGroupSeparator = "";
                _Log.Append(" ");

                if (OldRemiseBanque != 0)
                    _Log.Append(LoadPack.StringFormat(nfi, "Changement de la remise en banque de {0:c} vers {1:c}", OldRemiseBanque, NewRemiseBanque));
                else
                    _Log.Append(LoadPack.StringFormat(nfi, "Remise en banque définie à : {1:c}", OldRemiseBanque, NewRemiseBanque));
            }
        }

        public class UMsgLogFondCaisse : UMsgFinJournnee
        {
            public decimal NewFondCaisse;
            public decimal OldFondCaisse;

            public string SymboleMonnaire;
            
            public UMsgLogFondCaisse(ULog Logs) : base(Logs)
            {}

            public UMsgLogFondCaisse(ULog Logs, DateTime Date, int CodeMagasin, int Caisse, bool Nofication,
                                     decimal NewFondCaisse, decimal OldFondCaisse, string SymboleMonnaire) : base(Logs, Date, CodeMagasin, Caisse, Nofication)
            {
                this.NewFondCaisse = NewFondCaisse;
                this.OldFondCaisse = OldFondCaisse;
                this.SymboleMonnaire = SymboleMonnaire;
            }

            
            /// <summary>
            /// Same layout for the float. The amounts are formatted with nfi first and inserted as
            /// text, and the message ends with a line break tag.
            /// </summary>
            protected override void GenerationString()
            {
                base.GenerationString();
                NumberFormatInfo nfi = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                nfi.CurrencySymbol = String.Format("{0}", SymboleMonnaire.ToUpper());
                nfi.CurrencyGroupSeparator = "";
                _Log.Append(" ");
                if (OldFondCaisse != 0)
                    _Log.Append(LoadPack.StringFormat("Changement du fonds de caisse de {0} vers {1}<br/>", string.Format(nfi, "{0:c}", OldFondCaisse), string.Format(nfi, "{0:c}", NewFondCaisse)));
                else
                    _Log.Append(LoadPack.StringFormat("fonds de caisse défini à : {1}<br/>", OldFondCaisse, string.Format(nfi, "{0:c}", NewFondCaisse)));
            }
        }

        public class UMsgLogEnAveugle : UMsgFinJournnee
        {
            public decimal NewRemiseBanque;
            public decimal OldRemiseBanque;
            public string SymboleMonnaire;
            public string Reglement;
            public UMsgLogEnAveugle(ULog Logs) : base(Logs)
            { }
            public UMsgLogEnAveugle(ULog Logs, DateTime Date, int CodeMagasin, int Caisse, bool Nofication,
            decimal NewRemiseBanque, decimal OldRemiseBanque, string SymboleMonnaire, string Reglement) : base(Logs, Date, CodeMagasin, Caisse, Nofication)
            {
                this.NewRemiseBanque = NewRemiseBanque;
                this.OldRemiseBanque = OldRemiseBanque;
                this.SymboleMonnaire = SymboleMonnaire;
                this.Reglement = Reglement;
            }
            /// <summary>
            /// Like the deposit message, with the payment type label added.
            /// </summary>
            protected override void GenerationString()
            {
                base.GenerationString();
                NumberFormatInfo nfi = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                nfi.CurrencySymbol = String.Format("{0}", SymboleMonnaire.ToUpper());
                nfi.CurrencyGroupSeparator = "";
                _Log.Append(" ");

                if (OldRemiseBanque != 0)
                    _Log.Append(LoadPack.StringFormat(nfi, "Changement de la remise en banque du règlement {2} de {0:c} vers {1:c}", OldRemiseBanque, NewRemiseBanque, Reglement.Style()));
                else
                    _Log.Append(LoadPack.StringFormat(nfi, "Remise en banque du règlement {2} définie à : {1:c}", OldRemiseBanque, NewRemiseBanque, Reglement.Style()));
            }
        }

        public class UMsgLogErreurEnAveugle : UMsgFinJournnee
        {
            public int Cpt;
            public UMsgLogErreurEnAveugle(ULog Log) : base(Log)
            { }
            public UMsgLogErreurEnAveugle(ULog Log, DateTime Date, int CodeMagasin, int Caisse, bool Nofication, int Cpt) : base(Log, Date, CodeMagasin, Caisse, Nofication)
            { 
                this.Cpt = Cpt; 
            }

            /// <summary>
            /// Appends the number of wrong deposit entries.
            /// </summary>
            protected override void GenerationString()
            {
                base.GenerationString();
                _Log.Append(" ");
                _Log.Append(LoadPack.StringFormat("Nombre d'erreur de saisie de remise en banque : {0}", Cpt));
            }
        }

        /// <summary>
        /// Holds the count of each note and coin in a cash float or deposit and can be serialised
        /// to XML; Total turns the counts into an amount.
        /// </summary>
        public class DetailMonnaies : TemplateObjet.SerializableXml<DetailMonnaies>
        {
            public bool Modification;
            private event EventHandler EvModifDetailMonnaies;
            /// <summary>
            /// Starts unmodified. Any setter that changes a count raises the private event, whose
            /// handler sets Modification to true.
            /// </summary>
            public DetailMonnaies()
            {
                EvModifDetailMonnaies += (sender, e) =>
                {
                    Modification = true;
                };
                Modification = false;
            }

            #region Billet de banques
            /// <summary>
            /// Each count setter ignores a value equal to the current one, stores a negative value
            /// as 0, then signals the change; the setters from B200 to PC01 below follow the same
            /// pattern.
            /// </summary>
            int b500;
            public int B500
            {
                get
                {
                    return b500;
                }
                set
                {
                    if (b500 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        b500 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int b200;
            public int B200
            {
                get
                {
                    return b200;
                }
                set
                {
                    if (b200 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        b200 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int b100;
            public int B100
            {
                get
                {
                    return b100;
                }
                set
                {
                    if (b100 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        b100 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int b050;
            public int B050
            {
                get
                {
                    return b050;
                }
                set
                {
                    if (b050 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        b050 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int b020;
            public int B020
            {
                get
                {
                    return b020;
                }
                set
                {
                    if (b020 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        b020 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int b010;
            public int B010
            {
                get
                {
                    return b010;
                }
                set
                {
                    if (b010 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        b010 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int b005;
            public int B005
            {
                get
                {
                    return b005;
                }
                set
                {
                    if (b005 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        b005 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            #endregion

            #region Piece de monnaie
            /// <summary>
            /// Coin counts start with the 25-unit coin; PC50 to PC01 hold the fractional coins.
            /// </summary>
            int p025;
            public int P025
            {
                get
                {
                    return p025;
                }
                set
                {
                    if (p025 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        p025 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int p010;
            public int P010
            {
                get
                {
                    return p010;
                }
                set
                {
                    if (p010 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        p010 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int p005;
            public int P005
            {
                get
                {
                    return p005;
                }
                set
                {
                    if (p005 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        p005 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int p002;
            public int P002
            {
                get
                {
                    return p002;
                }
                set
                {
                    if (p002 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        p002 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int p001;
            public int P001
            {
                get
                {
                    return p001;
                }
                set
                {
                    if (p001 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        p001 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int pC50;

            public int PC50
            {
                get
                {
                    return pC50;
                }
                set
                {
                    if (pC50 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        pC50 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int pC20;
            public int PC20
            {
                get
                {
                    return pC20;
                }
                set
                {
                    if (pC20 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        pC20 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int pC10;

            public int PC10
            {
                get
                {
                    return pC10;
                }
                set
                {
                    if (pC10 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        pC10 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int pC05;
            public int PC05
            {
                get
                {
                    return pC05;
                }
                set
                {
                    if (pC05 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        pC05 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int pC02;

            public int PC02
            {
                get
                {
                    return pC02;
                }
                set
                {
                    if (pC02 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        pC02 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            int pC01;
            public int PC01
            {
                get
                {
                    return pC01;
                }
                set
                {
                    if (pC01 != value)
                    {
                        if (value < 0)
                        {
                            value = 0;
                        }
                        pC01 = value;
                        EvModifDetailMonnaies?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            #endregion

            /// <summary>
            /// Weights each count by its face value: B020 = 2, P002 = 3 and PC50 = 1 give 40 + 6 +
            /// 0.50 = 46.50.
            /// </summary>
            public decimal Total()
            {
                return PC01 * 0.01M + PC02 * 0.02M + PC05 * 0.05M + PC10 * 0.10M + PC20 * 0.20M + PC50 * 0.50M
                        + P001 + P002 * 2M + P005 * 5M + P010 * 10M + P025 * 25M
                        + B005 * 5M + B010 * 10M + B020 * 20M + B050 * 50M + B100 * 100M + B200 * 200M + B500 * 500M;
            }
        }

        /// <summary>
        /// Wraps one gestioncaisse row. Its two DetailMonnaies objects are kept in the row's
        /// tempsdetailfc and tempsdetailre columns, so every wrapper made on the same row shares
        /// them.
        /// </summary>
        public class GestionCaisse : RepMetier.MetierData
        {
            readonly RepMetier.TClassTable _GestionCaisse;

            #region Propriétés Fond de caisse

            public decimal FondCaisse
            {
                get
                {
                    // With no stored float, the total of the coin detail is used instead.
                    if (_GestionCaisse["fondcaisse"] == null)
                    {
                        return MonnaiesFondCaisse.Total();
                    }
                    else
                    {
                        return (decimal)_GestionCaisse["fondcaisse"];
                    }
                }
                set
                {
                    // A negative amount becomes 0. The detail is marked unmodified, so Sauve keeps
                    // the typed amount instead of the detail total, and the detail XML is stored
                    // with it.
                    if (value < 0)
                    {
                        value = 0;
                    }
                    _GestionCaisse["fondcaisse"] = value;

                    MonnaiesFondCaisse.Modification = false;

                    _GestionCaisse["detailfc"] = MonnaiesFondCaisse.ToXml();
                }
            }

            /// <summary>
            /// Returns the amount and the currency symbol; a null float throws on the cast.
            /// </summary>
            public object[] GetFondCaisse()
            {
                return new object[] { (decimal)_GestionCaisse["fondcaisse"], _Symbole };
            }


            public decimal RemiseBanque
            {
                get
                {
                    // Same fallback to the detail total, for the cash deposit.
                    if (_GestionCaisse["remiseespece"] == null)
                    {
                        return MonnaiesRemiseBanque.Total();
                    }
                    else
                    {
                        return (decimal)_GestionCaisse["remiseespece"];
                    }
                }
                set
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    _GestionCaisse["remiseespece"] = value;
                    MonnaiesRemiseBanque.Modification = false;

                    _GestionCaisse["detailre"] = MonnaiesRemiseBanque.ToXml();
                }
            }

            /// <summary>
            /// Float computed by CalCulFondDeCaisse; null when that method did not write it.
            /// </summary>
            public decimal? TotalCalCulFondCaisse
            {
                get
                {
                    return (decimal?)_GestionCaisse["totalculcul"];
                }
            }


            /// <summary>
            /// Deposit figure written by CalCulRemiseEnBanque.
            /// </summary>
            public decimal? TotalCalCulRemiseBanque
            {
                get
                {
                    return (decimal?)_GestionCaisse["remisebanquetotalculcul"];
                }
                internal set
                {
                    _GestionCaisse["remisebanquetotalculcul"] = value;
                }
            }

            public object[] GetRemiseBanque()
            {
                return new object[] { (decimal)_GestionCaisse["remiseespece"], _Symbole };
            }


            #endregion

            public DetailMonnaies MonnaiesFondCaisse
            {
                get
                {
                    return (DetailMonnaies)_GestionCaisse["tempsdetailfc"];

                }
            }
            public DetailMonnaies MonnaiesRemiseBanque
            {
                get
                {
                    return (DetailMonnaies)_GestionCaisse["tempsdetailre"];

                }
            }
            private string _Symbole;
            private string _Monnaies;
            public string Monnaies
            {
                get
                {
                    return _Monnaies;
                }
            }
            public long No_Monnaies
            {
                get
                {
                    return (long)_GestionCaisse["no_monnaies"];
                }

            }
            public MagicNumber MagicNumber
            {
                get
                {
                    return _GestionCaisse.MagicNumber;

                }
            }

            /// <summary>
            /// The row's currency must be in the currency cache. The detail objects are parsed from
            /// XML only the first time a wrapper is made on the row.
            /// </summary>
            public GestionCaisse(TClassTable gestioncaisse, MetierJourneeVente _MetierJourneeVente) : base(gestioncaisse)
            {
                this._GestionCaisse = gestioncaisse;
                _Monnaies = _MetierJourneeVente._DicMonnaies[No_Monnaies].Nom;
                _Symbole = _MetierJourneeVente._DicMonnaies[No_Monnaies].Symbole;

                if (gestioncaisse["tempsdetailfc"] == null)
                    gestioncaisse["tempsdetailfc"] = LoadDetailMonnaies("detailfc");
                if (gestioncaisse["tempsdetailre"] == null)
                    gestioncaisse["tempsdetailre"] = LoadDetailMonnaies("detailre");
            }

            private DetailMonnaies LoadDetailMonnaies(string Nom)
            {
                // Null or empty XML gives an empty detail.
                string detail = (string)_GestionCaisse[Nom];
                if (detail != null && detail != "")
                    return DetailMonnaies.LoadFromXML(detail);
                return new DetailMonnaies();
            }

            internal void Sauve()
            {
                // The detail XML is always rewritten. Each amount is replaced by its detail total
                // only when it is empty or when the detail changed after the last direct amount
                // entry: typing 200 keeps 200, but changing a coin count afterwards replaces it
                // with the total.
                _GestionCaisse["detailfc"] = MonnaiesFondCaisse.ToXml();
                _GestionCaisse["detailre"] = MonnaiesRemiseBanque.ToXml();

                if (_GestionCaisse["remiseespece"] == null || MonnaiesRemiseBanque.Modification)
                    _GestionCaisse["remiseespece"] = MonnaiesRemiseBanque.Total();

                if (_GestionCaisse["fondcaisse"] == null || MonnaiesFondCaisse.Modification)
                    _GestionCaisse["fondcaisse"] = MonnaiesFondCaisse.Total();
            }

            internal Instructions ControlLog(ContexteMetier ContexteMetier, MetierJourneeVente MetierJourneeVente)
            {
                Instructions Instructions = new Instructions();
                bool trouvelog = false;

                // Each changed amount writes an audit line; for a new day the float line carries
                // no previous value.
                if (_GestionCaisse.GetIsModifDonnee("fondcaisse"))
                {
                    decimal? oldvalue = (decimal?)_GestionCaisse.GetOldValue("fondcaisse");

                    if (MetierJourneeVente.IsCreation())
                        ContexteMetier.Logs.NF525.Audit170_TraitementFondDeCaisse(LoadPack.StringFormat(MetierJourneeVente.GetNumberFormatInfo(No_Monnaies), "Fonds de caisse est de {0:c}", (decimal?)_GestionCaisse.GetValue("fondcaisse")));
                    else
                        ContexteMetier.Logs.NF525.Audit170_TraitementFondDeCaisse(LoadPack.StringFormat(MetierJourneeVente.GetNumberFormatInfo(No_Monnaies), "Fonds de caisse est de {0:c}, ancien fonds de caisse était de {1:c}", (decimal?)_GestionCaisse.GetValue("fondcaisse"), oldvalue));
                    trouvelog = true;
                }

                if (_GestionCaisse.GetIsModifDonnee("remiseespece"))
                {
                    decimal? oldvalue = (decimal?)_GestionCaisse.GetOldValue("remiseespece");
                    if (!oldvalue.HasValue)
                        ContexteMetier.Logs.NF525.Audit170_TraitementFondDeCaisse(LoadPack.StringFormat(MetierJourneeVente.GetNumberFormatInfo(No_Monnaies), "La remise espèces est de {0:c}", (decimal?)_GestionCaisse.GetValue("remiseespece")));
                    else
                        ContexteMetier.Logs.NF525.Audit170_TraitementFondDeCaisse(LoadPack.StringFormat(MetierJourneeVente.GetNumberFormatInfo(No_Monnaies), "La remise espèces est de {0:c}, ancienne remise espèces était de {1:c}", (decimal?)_GestionCaisse.GetValue("remiseespece"), oldvalue));
                    trouvelog = true;
                }
                
                if (trouvelog)
                {
                    // When anything changed, one history row is queued. It holds both current
                    // amounts (null as 0), the day's date and shop, the till reduced to its last
                    // two digits (103 gives 3), the currency and UTC time. It also holds 1 for
                    // creation or 2 for modification, and the rev_user number of the profile.
                    long no_rev_user = (long)ContexteMetier.SQLReader(string.Format("SELECT no_rev_user FROM rev_user WHERE no_profil = {0}" ,ContexteMetier.UserParams.No_Profil));
                    List<Field> FieldHisGestionCaisse = new List<Field>();
                    decimal? remiseespece = (decimal?)_GestionCaisse.GetValue("remiseespece");
                    decimal? fondcaisse = (decimal?)_GestionCaisse.GetValue("fondcaisse");
                    FieldHisGestionCaisse.Add(new Field("remiseespece", remiseespece.HasValue ? remiseespece.Value : 0));
                    FieldHisGestionCaisse.Add(new Field("fondcaisse", fondcaisse.HasValue ? fondcaisse.Value : 0));
                    FieldHisGestionCaisse.Add(new Field("date_vte", MetierJourneeVente.GetEntVteDateVte()));
                    FieldHisGestionCaisse.Add(new Field("no_magasin", MetierJourneeVente.GetEntVteNoMagasin()));
                    FieldHisGestionCaisse.Add(new Field("caisse", MetierJourneeVente.GetEntVteCaisse()%100));
                    FieldHisGestionCaisse.Add(new Field("no_monnaies", No_Monnaies));
                    FieldHisGestionCaisse.Add(new Field("heure", StringSQL.FormatSQLDateTime(DateTime.UtcNow)));
                    FieldHisGestionCaisse.Add(new Field("typemodif", MetierJourneeVente.IsCreation() ? 1 : 2));
                    FieldHisGestionCaisse.Add(new Field("no_rev_user", no_rev_user));
                    InsInsertMagic ii = new InsInsertMagic("his_gestioncaisse", FieldHisGestionCaisse.ToArray());
                    Instructions.Add(ii);
                }
                return Instructions;
            }
        }

        /// <summary>
        /// Deposit figures: the float, the cash taken and the fees, as computed by
        /// CalCulRemiseEnBanque.
        /// </summary>
        public class DonneesRemiseBanque
        {
            public readonly long No_Monnaies;
            public readonly decimal FondDeCaisse;
            public readonly decimal TotalEspece;
            public readonly decimal TotalFraisDeCaisse;

            public decimal EspeseEnCaisse
            {
                get
                {
                    // Cash in the drawer: float 150 + cash 500 - fees 30 = 620.
                    return FondDeCaisse + TotalEspece - TotalFraisDeCaisse;
                }
            }

            internal DonneesRemiseBanque(long No_Monnaies, decimal FondDeCaisse, decimal TotalEspece, decimal TotalFraisDeCaisse)
            {
                this.No_Monnaies = No_Monnaies;
                this.FondDeCaisse = FondDeCaisse;
                this.TotalEspece = TotalEspece;
                this.TotalFraisDeCaisse = TotalFraisDeCaisse;
            }

            public decimal GetNewFond(decimal RemiseBanque)
            {
                // Float left after a deposit, never below zero: 620 - 500 = 120, while a deposit
                // of 700 gives 0.
                decimal fondcaisse = EspeseEnCaisse - RemiseBanque;
                if (fondcaisse < 0)
                {
                    fondcaisse = 0;
                }
                return fondcaisse;
            }
        }

        /// <summary>
        /// Cached shop row built by GetNomMagasin. Noms holds ordermagasin, code, name, town and
        /// company in that order, which NomMagasin, Ville and Societe read by index.
        /// </summary>
        public class InfoMagasin : IMetierData
        {
            public object[] Noms;
            public String Symbole = "";
            public String OrdreCheque = "";
            public long No_Monnaies;
            public long No_Magasin;
            public int Code_Magasin;
            public long? No_MagasinDepot;
            public long? No_double_Monnaie;
            public long No_Pays;
            public bool Exterieur;
            public string NomMagasin
            {
                get
                {
                    return (string)Noms[2];
                }
            }

            public string Societe
            {
                get
                {
                    return (string)Noms[4];
                }
            }

            public string Ville
            {
                get
                {
                    return (string)Noms[3];
                }
            }

            public Boolean IsDepot(Object No_Magasin, long No_Monnaies)
            {
                // True only when the depot shop equals the given value and the currency matches.
                // The object must be a boxed long; a boxed int with the same value does not
                // compare equal.
                if (this.No_MagasinDepot != null && No_Magasin != null && this.No_Monnaies == No_Monnaies && this.No_MagasinDepot.Equals(No_Magasin))
                    return true;
                return false;
            }
        }

        public class InfoMonnaies : IMetierData
        {
            public String Nom = "";
            public String Symbole = "";
            public long No_Monnaies;
            /// <summary>
            /// Cached name, number and symbol of one currency.
            /// </summary>
            public InfoMonnaies(String Nom, long No_Monnaies, String Symbole)
            {
                this.Nom  = Nom;
                this.No_Monnaies = No_Monnaies;
                this.Symbole = Symbole;
            }
        }

        public class Reglement : RepMetier.MetierData
        {
            internal readonly RepMetier.TClassTable _Reglement;

            /// <summary>
            /// Read-only view over a payment type row.
            /// </summary>
            public Reglement(RepMetier.TClassTable reglement) : base(reglement)
            {
                this._Reglement = reglement;
            }

            public long No_Reglement
            {
                get
                {
                    return (long)_Reglement["no_reglement"];
                }
            }

            public string Type_Reg
            {
                get
                {
                    return (string)_Reglement["type_reg"];
                }
            }

            public ComportementReglement ComportementReglement
            {
                get
                {
                    return (ComportementReglement)_Reglement["flag"];
                }
            }

            public ComportementReglement TypeReglement
            {
                get
                {
                    // Keeps only the four behaviour bits ReglementPreDefini, SommeReglement,
                    // Espece and Monnaie of the row's flag.
                    return ComportementReglement & (ComportementReglement.ReglementPreDefini |
                                                    ComportementReglement.SommeReglement |
                                                    ComportementReglement.Espece |
                                                    ComportementReglement.Monnaie);
                }
            }

            public Boolean IsComportementReglement(ComportementReglement ComportementReglement)
            {
                // Tests for an exact match on those four bits, so an argument with any other bit
                // set never matches.
                return ((ComportementReglement & (ComportementReglement.ReglementPreDefini |
                                                        ComportementReglement.SommeReglement |
                                                        ComportementReglement.Espece |
                                                        ComportementReglement.Monnaie)) == ComportementReglement);
            }
        }

        void LoadPromo(ContexteMetier ContexteMetier)
        {
            // Loads promotions once per instance.
            if (_Promo == null)
            {
                _Promo = new PromoNF525(this, "");
                _Promo.Load(ContexteMetier);
            }
        }

        private void LoadTaxes(ContexteMetier ContexteMetier, long no_pays, DateTime date_vte)
        {
            List<Int64> listetaxe = new List<Int64>();

            // Every tax group is loaded for the shop's country and the sale date and kept under
            // its group number.
            ContexteMetier.SQLReader("SELECT no_groupe_taxe FROM groupe_taxe", (data) => listetaxe.Add(data.DataReader.GetInt64(0)));
            foreach (long groupetaxe in listetaxe)
            {
                MetierGroupeTaxe mgt = MetierGroupeTaxe.LoadFromGroupeTaxe(ContexteMetier, groupetaxe, no_pays, date_vte);
                _DicTaxes.Add(groupetaxe, mgt);
            }
        }

        internal decimal GetTaxe(long No_GroupTaxe)
        {
            // Combines both rates into one factor: if GetTaxe1 gives 1.20 and GetTaxe1_2 gives
            // 1.05, the result is 1.25.
            return this.GetTaxe1(No_GroupTaxe) + this.GetTaxe1_2(No_GroupTaxe) - 1;
        }

        internal decimal GetTaxe1(long No_GroupTaxe)
        {
            // Computed for the shop's country and the sale date. A group that was not loaded
            // raises an exception here and in the three lookups below.
            if (_DicTaxes.ContainsKey(No_GroupTaxe))
                return _DicTaxes[No_GroupTaxe].CalculTTC(this._DicMagasin[GetEntVteNoMagasin()].No_Pays, GetEntVteDateVte(), 1, 5);
            else
                throw new FENBEZO_Exception(16777391);
        }

        internal decimal GetTaxe1_2(long No_GroupTaxe)
        {
            if (_DicTaxes.ContainsKey(No_GroupTaxe))
                return _DicTaxes[No_GroupTaxe].CalculTTC2(this._DicMagasin[GetEntVteNoMagasin()].No_Pays, GetEntVteDateVte(), 1, 5);
            else
                throw new FENBEZO_Exception(16777391);
        }

        internal int GetCodeTva(long No_GroupTaxe)
        {
            if (_DicTaxes.ContainsKey(No_GroupTaxe))
                return _DicTaxes[No_GroupTaxe].GetGroupeTaxeCodeTVA();
            else
                throw new FENBEZO_Exception(16777391);
        }


        internal decimal GetTaxe2(long No_GroupTaxe)
        {
            if (_DicTaxes.ContainsKey(No_GroupTaxe))
                return _DicTaxes[No_GroupTaxe].CalculFederale(this._DicMagasin[GetEntVteNoMagasin()].No_Pays, GetEntVteDateVte(), 1, 5);
            else
                throw new FENBEZO_Exception(16777391);
        }

        private void LoadReglement(ContexteMetier ContexteMetier)
        {
            // Loads every payment type once per instance and indexes it by number, by type_reg and
            // under two masked flag combinations, keeping the first row for each combination.
            lock (DicNoReglement)
            {
                RepMetier.TClassTable Reglement = (RepMetier.TClassTable)new RepMetier.TClassTables(new MetierDebit.Ref_Reglement(DalvaFen.TypeRW.Read), new ContexteCMetier());
                Reglement.Read(ContexteMetier);
                foreach (RepMetier.TClassTable Ct in Reglement)
                {
                    DicNoReglement.Add((long)Ct["no_reglement"], Ct);
                    // Errors while converting the flag are swallowed, so the row still reaches the
                    // number and type maps; a duplicate number or type_reg throws from Add.
                    try
                    {
                        ComportementReglement cr = (ComportementReglement)Ct["flag"] & (ComportementReglement.ReglementPreDefini |
                                                    ComportementReglement.SommeReglement |
                                                    ComportementReglement.Espece |
                                                    ComportementReglement.Monnaie);
                        if (!DicCReglement.ContainsKey(cr))
                        {
                            DicCReglement.Add(cr, Ct);
                        }

                        cr = (ComportementReglement)Ct["flag"] & (ComportementReglement.EspeceMonnaie | ComportementReglement.Rendu);
                        if (!DicCReglement.ContainsKey(cr))
                        {
                            DicCReglement.Add(cr, Ct);
                        }
                    }
                    catch { }
                    DicTypeReglement.Add((String)Ct["type_reg"], Ct);
                }
            }
        }

        internal RepMetier.TClassTable TGetReglement(long No_Reglement)
        {
            lock (DicNoReglement)
            {
                if (DicNoReglement.ContainsKey(No_Reglement))
                {
                    return DicNoReglement[No_Reglement];
                }
                return null;
            }
        }

        internal RepMetier.TClassTable TGetReglement(ComportementReglement ComportementReglement)
        {
            lock (DicNoReglement)
            {
                // Lookup order: EspeceMonnaie with Rendu, then EspeceMonnaie alone, then the four
                // behaviour bits; null when none of them matches.
                if (DicCReglement.ContainsKey(ComportementReglement & (ComportementReglement.EspeceMonnaie | ComportementReglement.Rendu)))
                {
                    return DicCReglement[ComportementReglement & (ComportementReglement.EspeceMonnaie | ComportementReglement.Rendu)];
                }
                if (DicCReglement.ContainsKey(ComportementReglement & ComportementReglement.EspeceMonnaie))
                {
                    return DicCReglement[ComportementReglement & ComportementReglement.EspeceMonnaie];
                }
                if (DicCReglement.ContainsKey(ComportementReglement & (ComportementReglement.ReglementPreDefini |
                                                      ComportementReglement.SommeReglement |
                                                      ComportementReglement.Espece |
                                                      ComportementReglement.Monnaie)))
                {
                    return DicCReglement[ComportementReglement & (ComportementReglement.ReglementPreDefini |
                                                                  ComportementReglement.SommeReglement |
                                                                  ComportementReglement.Espece |
                                                                  ComportementReglement.Monnaie)];
                }
                return null;
            }
        }

        internal RepMetier.TClassTable TGetReglement(string Type_Reg)
        {
            lock (DicNoReglement)
            {
                if (DicTypeReglement.ContainsKey(Type_Reg))
                {
                    return DicTypeReglement[Type_Reg];
                }
                return null;
            }
        }

        public Reglement GetReglement(long No_Reglement)
        {
            // The three GetReglement overloads wrap the matching row, or return null when there is
            // none.
            RepMetier.TClassTable tableReglement = TGetReglement(No_Reglement);
            if (tableReglement != null)
            {
                
                return new Reglement(tableReglement);
            }
            return null;
        }

        public Reglement GetReglement(ComportementReglement ComportementReglement)
        {
            RepMetier.TClassTable tableReglement = TGetReglement(ComportementReglement);
            if (tableReglement != null)
            {

                return new Reglement(tableReglement);
            }
            return null;
        }

        public Reglement GetReglement(String Type_Reg)
        {
            RepMetier.TClassTable tableReglement = TGetReglement(Type_Reg);
            if (tableReglement != null)
            {

                return new Reglement(tableReglement);
            }
            return null;
        }

        void LoadParite(ContexteMetier ContexteMetier)
        {
            // Runs once: a set MonnaiesMagasin means the parities are already loaded. Every listed
            // currency gets its parity at the sale date, then the shop's main and optional
            // secondary currencies are picked out.
            if (MonnaiesMagasin == null)
            {
                foreach (InfoMonnaies im in _DicMonnaies.Values)
                {
                    MetierMonnaiesParites mmp = MetierMonnaiesParites.LoadFromParite(ContexteMetier, im.No_Monnaies, GetEntVteDateVte());
                    DicParite.Add(im.No_Monnaies, mmp);
                }
                InfoMagasin im1 = _DicMagasin[GetEntVteNoMagasin()];
                InfoMonnaies im2 = _DicMonnaies[im1.No_Monnaies];
                MonnaiesMagasin = DicParite[im2.No_Monnaies];
                if (im1.No_double_Monnaie != null)
                {
                    im2 = _DicMonnaies[im1.No_double_Monnaie.Value];
                    MonnaiesSDMagasin = DicParite[im2.No_Monnaies];
                }
            }
        }

        public TemplateObjet.ParamsControl.TypeParametre.Arrondi GetArrondiSolde()
        {
            if (_ArrondiSolde == null)
            {
                // Read from the ParamsArrondiSolde parameter on first use and then cached;
                // GetArrondiRemise does the same with ParamsArrondiRemise.
                _ArrondiSolde = (TemplateObjet.ParamsControl.TypeParametre.Arrondi)_ParamsValues.GetValue("ParamsArrondiSolde");
            }
            return _ArrondiSolde;
        }

        public TemplateObjet.ParamsControl.TypeParametre.Arrondi GetArrondiRemise()
        {
            if (_ArrondiRemise == null)
            {
                _ArrondiRemise = (TemplateObjet.ParamsControl.TypeParametre.Arrondi)_ParamsValues.GetValue("ParamsArrondiRemise");
            }
            return _ArrondiRemise;
        }

        private static Dictionary<long, InfoMagasin> GetNomMagasin(ContexteMetier Contexte)
        {
            Dictionary<long, InfoMagasin> dicnommagasins = new Dictionary<long, InfoMagasin>();
            StringBuilder sql = new StringBuilder();
            // Column order matters: indexes 0 to 4 become Noms, and the later columns fill the
            // other fields. code_depot and no_double_monnaie may be NULL, while t_symbole and
            // ordrecheque are read as text and exterieur as a boolean.
            sql.Append("SELECT m.ordermagasin, m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.no_magasin, m.no_monnaies, m.t_symbole, m.code_depot, m.no_double_monnaie, m.no_pays, s.ordrecheque, m.exterieur ");
            sql.Append("FROM magasin AS m ");
            sql.Append("LEFT JOIN societe AS s USING(no_societe) ");
            sql.Append("WHERE m.quarantaine = 0");
            Contexte.SQLReader(sql.ToString(), (SqlDataResult) =>
                {
                    object[] complements = new Object[] { SqlDataResult.DataReader.GetValue(0), 
                                                          SqlDataResult.DataReader.GetValue(1), 
                                                          SqlDataResult.DataReader.GetValue(2), 
                                                          SqlDataResult.DataReader.GetValue(3), 
                                                          SqlDataResult.DataReader.GetValue(4) };
                    InfoMagasin im = new InfoMagasin();
                    im.Noms = complements;
                    im.No_Magasin = SqlDataResult.DataReader.GetInt64(5);
                    im.Code_Magasin = SqlDataResult.DataReader.GetInt32(1);
                    im.No_Monnaies = SqlDataResult.DataReader.GetInt64(6);
                    im.Symbole = SqlDataResult.DataReader.GetString(7);
                    if (!SqlDataResult.DataReader.IsDBNull(8)) im.No_MagasinDepot = SqlDataResult.DataReader.GetInt64(8);
                    if (!SqlDataResult.DataReader.IsDBNull(9)) im.No_double_Monnaie = SqlDataResult.DataReader.GetInt64(9);
                    im.No_Pays = SqlDataResult.DataReader.GetInt64(10);
                    im.OrdreCheque = SqlDataResult.DataReader.GetString(11);
                    im.Exterieur = SqlDataResult.DataReader.GetBoolean(12);
                    dicnommagasins.Add(SqlDataResult.DataReader.GetInt64(5), im);
                });
            return dicnommagasins;
        }

        private static Dictionary<long, InfoMonnaies> GetNomMonnaies(ContexteMetier ContexteMetier)
        {
            Dictionary<long, InfoMonnaies> dicmonnaies = new Dictionary<long, InfoMonnaies>();
            // Currencies with quarantaine 0, keyed by number.
            ContexteMetier.SQLReader("SELECT nom, no_monnaies, symbole FROM monnaies WHERE quarantaine = 0", (data) =>
            {
                InfoMonnaies im = new InfoMonnaies(data.DataReader.GetString(0), data.DataReader.GetInt64(1), data.DataReader.GetString(2));
                dicmonnaies.Add(im.No_Monnaies, im);
            });
            return dicmonnaies;
        }

        public Int32? GetCodeMagasin()
        {
            // Prefers code_entite from the attached rev_entite row, then the cached shop code, and
            // gives null when neither is available.
            RepMetier.TClassTable trtm = _EntVte.GetTable("rev_entite");
            if (trtm["code_entite"] != null)
                return (int?)trtm["code_entite"];

            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
                return _DicMagasin[GetEntVteNoMagasin()].Code_Magasin;
            return null;
        }

        public String GetOrdreCheque()
        {
            
            // Empty text when the shop is unknown; the name, town and company getters below return
            // null instead.
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
                return _DicMagasin[GetEntVteNoMagasin()].OrdreCheque;
            return "";
        }

        public String GetNomMagasin()
        {
            
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
                return Convert.ToString(_DicMagasin[GetEntVteNoMagasin()].NomMagasin);
            return null;
        }

        public String GetVilleMagasin()
        {
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
                return Convert.ToString(_DicMagasin[GetEntVteNoMagasin()].Ville);
            return null;
        }

        public long? GetPaysMagasin()
        {
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
                return _DicMagasin[GetEntVteNoMagasin()].No_Pays;
            return null;
        }

        public String GetNomSociete()
        {
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
                return Convert.ToString(_DicMagasin[GetEntVteNoMagasin()].Societe);
            return null;
        }

        /// <summary>
        /// Retourne le symbole monnaie du magasin code_monnaies
        /// </summary>
        /// <returns></returns>
        public String GetSymboleMonnaire()
        {

            
            // "?" marks an unknown shop or currency in the symbol getters.
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
                return _DicMagasin[GetEntVteNoMagasin()].Symbole;
            return "?";
        }

        public String GetSymboleMonnaire(long? No_Monnaies)
        {

            if (No_Monnaies.HasValue && _DicMonnaies.ContainsKey(No_Monnaies.Value))
                return _DicMonnaies[No_Monnaies.Value].Symbole;
            return "?";
        }

        /// <summary>
        /// Retourne le symbole monnaie secondaire du magasin code_monnaies
        /// </summary>
        /// <returns></returns>
        public String GetSecondeSymboleMonnaire()
        {
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
            {
                var no_monnaie = _DicMagasin[GetEntVteNoMagasin()].No_double_Monnaie;
                if (no_monnaie.HasValue)
                    return _DicMonnaies[no_monnaie.Value].Symbole;
            }
            return "?";
        }

        /// <summary>
        /// Retourne le nom de la monnaie principal
        /// Return the name of the main currency
        /// </summary>
        /// <returns></returns>
        public String GetNomMonnaire()
        {
            // Falls back to the translated "Inconnue" when the shop is unknown.
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
            {
                var no_monnaie = new Nullable<long>(_DicMagasin[GetEntVteNoMagasin()].No_Monnaies);
                if (no_monnaie.HasValue)
                    return _DicMonnaies[no_monnaie.Value].Nom;
            }
            return LoadPack.Translate("Inconnue");
        }

        /// <summary>
        /// Retourne le nom de la monnaie secondaire
        /// Return the name of the second currency
        /// </summary>
        /// <returns></returns>
        public String GetSecondeNomMonnaire()
        {
            if (_EntVte["no_magasin"] != null && _DicMagasin.ContainsKey(GetEntVteNoMagasin()))
            {
                var no_monnaie = _DicMagasin[GetEntVteNoMagasin()].No_double_Monnaie;
                if (no_monnaie.HasValue)
                    return _DicMonnaies[no_monnaie.Value].Nom;
            }
            return LoadPack.Translate("Inconnue");
        }

        public NumberFormatInfo GetNumberFormatInfo(long? No_Monnaies = null)
        {
            // Copies the current culture's number format. The symbol is the shop's or the given
            // currency's, trimmed; the decimal count comes from TailleDecimal and the group
            // separator is a space. With TailleDecimal 2, 1234.5 shows as 1 234.50, with the
            // symbol placed by the culture.
            NumberFormatInfo nfi = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            if (No_Monnaies == null)
                nfi.CurrencySymbol = GetSymboleMonnaire().Trim();
            else
                nfi.CurrencySymbol = _DicMonnaies[No_Monnaies.Value].Symbole.Trim();
            nfi.CurrencyDecimalDigits = _ParamsValues.LocalComportement.TailleDecimal;
            nfi.CurrencyGroupSeparator = " ";
            return nfi; 
        }

        public static void DeconnexteDebitAll()
        {
            // Calls PauseLog on every paused debit of every day in the registry;
            // ReConnexteDebitAll below does the same with RecupeLog.
            if (_DicIDDebitPause.Count != 0)
            {
                foreach (var pair in _DicIDDebitPause)
                {
                    foreach (var p in pair.Value)
                    {
                        p.Value.PauseLog();
                    }
                }
            }
        }
        public static void ReConnexteDebitAll()
        {
            if (_DicIDDebitPause.Count != 0)
            {
                foreach (var pair in _DicIDDebitPause)
                {
                    foreach (var p in pair.Value)
                    {
                        p.Value.RecupeLog();
                    }
                }
            }
        }

        internal void DebitPause(MetierDebit MetierDebit)
        {
            // The debit must belong to this day. It is registered once by magic number and once
            // under its cashier's vendor number, with no duplicates. Two audit lines follow, then
            // SetMemAttente(true), and the promotion engine is detached.
            long noentvte = this.GetEntVteNoEntVte().Value;
            if (noentvte != MetierDebit.MetierJourneeVente.GetEntVteNoEntVte())
                throw new FENBEZO_Exception(16777219, "Le débit n'appartient pas à la journée de vente");
            // je met en pause le débit sur la caisse
            if (_DicIDDebitPause.ContainsKey(noentvte) == false)
            {
                _DicIDDebitPause.Add(noentvte, new Dictionary<uint, MetierDebit>());
            }

            if (_DicVendeurDebitPause.ContainsKey(noentvte) == false)
            {
                _DicVendeurDebitPause.Add(noentvte, new Dictionary<long, HashSet<MetierDebit>>());
            }

            if (_DicIDDebitPause[noentvte].ContainsKey(MetierDebit.MagicNumber.Magic) == false)
            {
                _DicIDDebitPause[noentvte].Add(MetierDebit.MagicNumber.Magic, MetierDebit);
            }

            if (_DicVendeurDebitPause[noentvte].ContainsKey(MetierDebit.GetCaissier().No_Vendeur) == false)
            {
                _DicVendeurDebitPause[noentvte].Add(MetierDebit.GetCaissier().No_Vendeur, new HashSet<MetierDebit>());

            }

            if (_DicVendeurDebitPause[noentvte][MetierDebit.GetCaissier().No_Vendeur].Contains(MetierDebit) == false)
            {
                _DicVendeurDebitPause[noentvte][MetierDebit.GetCaissier().No_Vendeur].Add(MetierDebit);

            }

            this.Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.Audit50_MiseEnAttenteDebit, string.Format("Total du nombre de débits en attente  sur la caisse : {0}", _DicIDDebitPause[noentvte].Count.ToString()));
            this.Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.Audit50_MiseEnAttenteDebit, MetierDebit.InfoVente().ToString());

            MetierDebit.SetMemAttente(true);
            InitDebit(null);
        }

        public MetierDebit GetMetierDebit(long? No_Vendeur, ref int Cpt)
        {
            // Without a vendor nothing is returned and Cpt is left unchanged.
            if (!No_Vendeur.HasValue)
                return null;

            long noentvte = this.GetEntVteNoEntVte().Value;

            if (_DicIDDebitPause.ContainsKey(noentvte) == false)
            {
                _DicIDDebitPause.Add(noentvte, new Dictionary<uint, MetierDebit>());
            }

            if (_DicVendeurDebitPause.ContainsKey(noentvte) == false)
            {
                _DicVendeurDebitPause.Add(noentvte, new Dictionary<long, HashSet<MetierDebit>>());
            }


            // Cpt receives the vendor's number of paused debits, but a debit is returned only when
            // there is exactly one: two paused debits give Cpt 2 and null. A vendor with none
            // leaves Cpt unchanged.
            if (_DicVendeurDebitPause[noentvte].ContainsKey(No_Vendeur.Value))
            {
                HashSet<MetierDebit> listemetier = _DicVendeurDebitPause[noentvte][No_Vendeur.Value];
                Cpt = listemetier.Count;
                if (listemetier.Count == 1)
                {
                    return listemetier.First();
                }
            }
            return null;
        }

        public void RepriseDebit(ContexteMetier ContexteMetier, MetierDebit MetierDebit)
        {
            // Reverses DebitPause. The debit is reattached to the promotion engine and removed
            // from both maps, and the vendor entry goes once it is empty. SetMemAttente(false) and
            // SuppressionRegClient(true) follow, a card debit reloads its card from the database,
            // and the remaining count is audited.
            long noentvte = this.GetEntVteNoEntVte().Value;
            if (noentvte != MetierDebit.MetierJourneeVente.GetEntVteNoEntVte())
                throw new FENBEZO_Exception(16777219, "Le débit n'appartien pas à la journée de vente");
            InitDebit(MetierDebit);

            if (_DicIDDebitPause.ContainsKey(noentvte) == false)
            {
                _DicIDDebitPause.Add(noentvte, new Dictionary<uint, MetierDebit>());
            }

            if (_DicVendeurDebitPause.ContainsKey(noentvte) == false)
            {
                _DicVendeurDebitPause.Add(noentvte, new Dictionary<long, HashSet<MetierDebit>>());
            }

            if (_DicVendeurDebitPause[noentvte].ContainsKey(MetierDebit.GetCaissier().No_Vendeur))
            {
                if (_DicVendeurDebitPause[noentvte][MetierDebit.GetCaissier().No_Vendeur].Contains(MetierDebit))
                {
                    _DicVendeurDebitPause[noentvte][MetierDebit.GetCaissier().No_Vendeur].Remove(MetierDebit);
                }
                //Si plus dans le vendeur on le supprime
                if (_DicVendeurDebitPause[noentvte][MetierDebit.GetCaissier().No_Vendeur].Count == 0)
                {
                    _DicVendeurDebitPause[noentvte].Remove(MetierDebit.GetCaissier().No_Vendeur);
                }
            }

            if (_DicIDDebitPause[noentvte].ContainsKey(MetierDebit.MagicNumber.Magic))
            {
                _DicIDDebitPause[noentvte].Remove(MetierDebit.MagicNumber.Magic);
            }
            MetierDebit.SetMemAttente(false);
            MetierDebit.SuppressionRegClient(true);
            if (MetierDebit.IsCarte())
                MetierDebit.AddCarte(ContexteMetier, MetierCarteClient.LoadFromCarteClient(ContexteMetier, MetierDebit.MetierCarteClient.GetCarteNoCarte()));

            ContexteMetier.Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.Audit60_RepriseDebit, string.Format("Total du nombre de débits en attente sur la caisse : {0}", _DicIDDebitPause[noentvte].Count.ToString()));
            ContexteMetier.Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.Audit60_RepriseDebit, MetierDebit.InfoVente().ToString());
        }

        public List<MetierDebit> GetDebitPause()
        {
            // Returns a copy of this day's paused debits, so changing the list does not touch the
            // registry; the day must be saved.
            long noentvte = this.GetEntVteNoEntVte().Value;
            if (_DicIDDebitPause.ContainsKey(noentvte) == false)
            {
                _DicIDDebitPause.Add(noentvte, new Dictionary<uint, MetierDebit>());
            }

            if (_DicVendeurDebitPause.ContainsKey(noentvte) == false)
            {
                _DicVendeurDebitPause.Add(noentvte, new Dictionary<long, HashSet<MetierDebit>>());
            }


            List<MetierDebit> retour = new List<MetierDebit>();            
            retour.AddRange(_DicIDDebitPause[noentvte].Values);
            return retour;
        }

        public void ClearPauseDebit()
        {
            // Called by Cloture: runs PauseLog on each paused debit of this day, then empties both
            // maps for the day.
            long noentvte = this.GetEntVteNoEntVte().Value;
            if (_DicIDDebitPause.ContainsKey(noentvte) == false)
            {
                _DicIDDebitPause.Add(noentvte, new Dictionary<uint, MetierDebit>());
            }

            if (_DicVendeurDebitPause.ContainsKey(noentvte) == false)
            {
                _DicVendeurDebitPause.Add(noentvte, new Dictionary<long, HashSet<MetierDebit>>());
            }

            foreach (var k in _DicIDDebitPause[noentvte])
            {
                k.Value.PauseLog();
            }

            _DicIDDebitPause[noentvte].Clear();
            _DicVendeurDebitPause[noentvte].Clear();
        }
    }
}
