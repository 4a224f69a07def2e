/*
 * Closes sales periods into signed grand-total records, one per month and one per fiscal year, and
 * exports those records as comma-separated lines. ArchivageAuto finds the month after the last
 * finished period for the current NUR. For each whole month before the current one, it calls
 * CalulGrandTotalPeriode and then CalulGrandTotalPeriodeExercice, which both hand off to the
 * private GenerationArchive. Each calculation checks that the period is over and not yet finished,
 * sums ticket and invoice amounts per tax rate, and carries forward the perpetual totals of the
 * previous record. It then sends replication instructions that write, sign and archive the row and
 * set its terminer flag. A period is refused when the previous record exists but is unsigned, so
 * months must be processed in chronological order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DalvaFen;
using RepMetier;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepGestionBase.Extension;
using norroZo.Utilitaire;
using static norroZo.Utilitaire.CronTache;
using System.IO;
using logger;
using LoadResources;
using static evroBex.MetierJourneeVente;
using norroZo.Parametre;

namespace evroBex
{
    public class MetierGrandTotalPeriode : CMetier
    {
        /// <summary>
        /// Table reference bound to the grandtotalperiode table name; it adds no columns or
        /// behaviour of its own.
        /// </summary>
        private class Ref_GrandTotalPeriode : TRefTable
        {

            public Ref_GrandTotalPeriode()
                : base("grandtotalperiode")
            {
                // The construction handler is attached but has an empty body, so constructing the
                // reference triggers no extra work here.
                this.EvConstruction += new EventHandler<EventArgsConstruction>((sender, e) =>
                {
                });
            }
        }

        /// <summary>
        /// Set by NewClass; holds the table class built for grandtotalperiode within the parent
        /// context.
        /// </summary>
        TClassTable _GrandTotalPeriode;

        /// <summary>
        /// Private constructor: callers use the static members of this class rather than creating
        /// instances directly.
        /// </summary>
        private MetierGrandTotalPeriode()
        {
        }




        /// <summary>
        /// Builds the single table class for grandtotalperiode, keeps it in _GrandTotalPeriode and
        /// returns it as the only element of the array.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _GrandTotalPeriode = new TClassTables(Parent, new Ref_GrandTotalPeriode(), ContexteCMetier);
            return new TClassTable[] { _GrandTotalPeriode };
        }

        /// <summary>
        /// No data checks are defined for this business object; the list is always returned empty.
        /// </summary>
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> VList = new List<int>();
            return VList;
        }

        /// <summary>
        /// Entry point for the monthly close; a fresh GenerationArchive is created per call, so no
        /// state carries over between months.
        /// </summary>
        public static int CalulGrandTotalPeriode(RepGestionBase.ContexteReplicateur ContexteMetier, DateTime DateTraitement, bool Signe)
        {
            GenerationArchive req = new GenerationArchive();
            return req.CalulGrandTotalPeriode(ContexteMetier, DateTraitement, Signe);
        }

        /// <summary>
        /// Entry point for the fiscal-year close; like the monthly one, each call works on its own
        /// GenerationArchive instance.
        /// </summary>
        public static int CalulGrandTotalPeriodeExercice(RepGestionBase.ContexteReplicateur ContexteMetier, DateTime DateTraitement, bool Signe)
        {
            GenerationArchive req = new GenerationArchive();
            return req.CalulGrandTotalPeriodeExercice(ContexteMetier, DateTraitement, Signe);
        }

        /// <summary>
        ///  Vérification Grand total période mensuelle
        /// </summary>
        /// <param name="NameFile"></param>
        /// <returns></returns>
        public static bool VerificationGrandTotalPeriode(string NameFile)
        {
            // Verification is done entirely by InsArchive; this wrapper passes the file name
            // through unchanged and returns its result.
            return InsArchive.VerificationGrandTotalPeriode(NameFile);
        }

        /// <summary>
        ///  Vérification Grand total période exercice
        /// </summary>
        /// <param name="NameFile"></param>
        /// <returns></returns>
        public static bool VerificationGrandTotalPeriodeExercice(string NameFile)
        {
            return InsArchive.VerificationGrandTotalPeriodeExercice(NameFile);
        }

        /// <summary>
        /// Appel par Cron dans le service ou en manuel sur l'application pour Archivage les grand totaux
        /// </summary>
        /// <param name="ctx"></param>
        public static void ArchivageAuto(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs =null)
        {
            // A default argument object lets the manual call path omit OutArgs; the IsError flags
            // set below are then simply discarded.
            if (OutArgs == null)
                OutArgs = new CronTacheRunOutArgs(); 

            
            // Moves back to the first day of the current month. For example, on 17 March,
            // AddDays(-17 + 1) gives 1 March, and Date drops the time, so DateEnCourt is midnight
            // on 1 March. Only months strictly before it are closed.
            DateTime Jour = DateTime.Now;
            Jour = Jour.AddDays(-DateTime.Now.Day+1);
            DateTime DateEnCourt = Jour.Date;
            // Everything logged inside this block goes to the Archivages log scope, including the
            // closing "Fin du traitement" line.
            using (ctx.UseLog("Archivages"))
            {
                ctx.Logs.Info("Début du traitement");
                // Among finished monthly records, SQL substring from position 7 keeps what follows
                // the six yyyyMM characters and compares it with the NUR. MAX on the upper-cased
                // code then picks the latest month. The outer query drops a null MAX, so no
                // finished month leaves DernierGrandTotal null.
                string DernierGrandTotal = (string)ctx.SQLReader(string.Format(@"SELECT code_grandtotalperiode FROM (
SELECT upper(MAX(code_grandtotalperiode)) as code_grandtotalperiode, 2 as type FROM grandtotalperiode WHERE terminer
and substring(upper(code_grandtotalperiode), 7) = '{0}') as aa where code_grandtotalperiode is not null  ORDER BY type LIMIT 1", ctx.NUR));
                DateTime? Jourpasse;
                // With no finished month yet, the start point is the oldest opened sales day for
                // this NUR. Its day of month is kept, but each calculation moves back to the first
                // of that month anyway.
                if (DernierGrandTotal == null)
                {
                    // The mask keeps the low 14 bits of no_entvte and compares them with the NUR,
                    // the same filter used by every query in this file.
                    Jourpasse = (DateTime?)ctx.SQLReader(string.Format("SELECT MIN(datecreate) FROM entvte WHERE ouverture is not null and no_entvte & 16383 = {0}", ctx.NUR));
                    if (Jourpasse == null)
                    {
                        ctx.Logs.Warning(LoadPack.Translate("Il n'y a rien à faire"));
                        return;
                    }
                }
                else
                {
                    // The stored code starts with yyyyMM, so its first six characters give the
                    // year and month of the last closed period. For example, "2023041" with NUR 1
                    // restarts at 2023-05-01, the month after the last closed one.
                    Jourpasse = new DateTime(Convert.ToInt32(DernierGrandTotal.Substring(0, 4)), Convert.ToInt32(DernierGrandTotal.Substring(4, 2)), 1).AddMonths(1);
                }
                // Only logs; in this case the while loop below does not run, and the method still
                // ends by logging the end of processing.
                if (Jourpasse >= DateEnCourt)
                {
                    ctx.Logs.Info("Aucune donnée à archiver au {0:yyyyMM}", Jourpasse.Value);
                }
                // The finally block guarantees the end-of-processing log line even when a month
                // returns early or a calculation throws.
                try
                {
                    // Processes one month per iteration. For example, with last finished month
                    // March and a run in June, April and May are handled and June is left open.
                    while (Jourpasse< DateEnCourt)
                    {
                        ctx.Logs.Info("Traitement du {0:yyyyMM}", Jourpasse.Value);
                        // Result 0 and PasAEmetreDonclap match no case and pass silently. The
                        // other listed errors set IsError but let the loop go on to the next
                        // month.
                        switch (CalulGrandTotalPeriode(ctx, Jourpasse.Value, true))
                        {
                            case (int)ErreurCloturePeriode.GrandTicketNonRemi:
                                ctx.Logs.Warning(LoadPack.StringFormat("3 : Il n'est pas possible de clôturer le mois de : {0:yyyyMM}", Jourpasse.Value));
                                OutArgs.IsError = true;
                                break;
                            // Activation stops the whole run at once, because later months could
                            // not be closed before this one anyway.
                            case (int)ErreurCloturePeriode.Activation:
                                ctx.Logs.Warning(LoadPack.StringFormat("8 : Nous attendons le 6 pour forcer la clôture du mois : {0:yyyyMM}", Jourpasse.Value));
                                OutArgs.IsError = true;
                                return;
                            // MoisCloture and MoisPasseNonCloture only log and flag the error; the
                            // loop still tries the following months.
                            case (int)ErreurCloturePeriode.MoisCloture:
                                ctx.Logs.Warning(LoadPack.Translate("10 : le mois est déjà clôturé"));
                                OutArgs.IsError = true;
                                break;
                            case (int)ErreurCloturePeriode.MoisPasseNonCloture:
                                ctx.Logs.Warning(LoadPack.Translate("11 : le mois précédent n'est pas clôturé"));
                                OutArgs.IsError = true;
                                break;
                        }

                        // The fiscal-year close is attempted after every month. It returns
                        // PasAEmetreDonclap, which is handled by an empty case, until the month
                        // being processed reaches the fiscal-year end month.
                        switch (CalulGrandTotalPeriodeExercice(ctx, Jourpasse.Value, true))
                        {
                            // For the fiscal-year close, GrandTicketNonRemi is logged only; unlike
                            // the other cases, it leaves OutArgs.IsError unchanged.
                            case (int)ErreurCloturePeriode.GrandTicketNonRemi:
                                ctx.Logs.Warning(LoadPack.StringFormat("3 : Il n'est pas possible de clôturer l'exercice en : {0:yyyyMM}", Jourpasse.Value));
                                break;
                            case (int)ErreurCloturePeriode.MoisCloture:
                                ctx.Logs.Warning(LoadPack.Translate("10 : l'exercice est déjà clôturé"));
                                OutArgs.IsError = true;
                                break;
                            case (int)ErreurCloturePeriode.MoisPasseNonCloture:
                                ctx.Logs.Warning(LoadPack.Translate("11 : l'exercice précédent n'est pas clôturé"));
                                OutArgs.IsError = true;
                                break;
                            case (int)ErreurCloturePeriode.PasAEmetreDonclap:
                                break;
                        }
                        // Jourpasse is never null inside the loop, so this steps exactly one
                        // calendar month ahead.
                        Jourpasse = Jourpasse == null ? (DateTime?)null : Jourpasse.Value.AddMonths(1);
                    }
                }
                finally
                {
                    ctx.Logs.Info("Fin du traitement");
                }
                
            }
        }

        /// <summary>
        /// Export des archives
        /// </summary>
        /// <param name="contexteMetier"></param>
        /// <param name="FileName"></param>
        /// <param name="nur"></param>
        /// <param name="datedeb"></param>
        /// <param name="datefin"></param>
        public static void Export(ContexteMetier contexteMetier, string FileName, int nur, DateTime datedeb, DateTime datefin)
        {
            // The file is created or overwritten (append false) in UTF-8, and is closed in the
            // finally block even if a query fails.
            StreamWriter f = new System.IO.StreamWriter(FileName, false, Encoding.UTF8);
            try
            {
                // Makes the end date inclusive. For example, datefin 31 January becomes 1
                // February, and the filters below keep heurecloture < '1 February'.
                datefin = datefin.AddDays(1);
                // First section: one line per grandticket row of this NUR closed in the range,
                // ordered by number.
                contexteMetier.SQLReader(string.Format(@"SELECT no_grandticket, no_ligvte, montantpartaux, gt, gtr, gtp, heurecloture, signature FROM grandticket WHERE no_grandticket & 16383 = {0} and heurecloture >= '{1}' and heurecloture < '{2}'"
                    + " ORDER BY no_grandticket", nur, StringSQL.FormatSQLDate(datedeb), StringSQL.FormatSQLDate(datefin))
                    , (SQLReaderResult data) =>
                    {
                        // The index starts at -1 so that each ++i reads the next selected column
                        // in SELECT order. Appends must therefore stay in the same order as the
                        // column list.
                        int i = -1;
                        StringBuilder br = new StringBuilder();
                        br.Append(Signature.FormatNF525DocumentNoInterne(data.DataReader.GetInt64(++i)));
                        br.Append("\t");
                        br.Append("grandticket");
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentNoInterne(data.DataReader.GetInt64(++i)));
                        br.Append("\t");
                        // montantpartaux is written as stored; any commas it holds are turned into
                        // semicolons by the Replace below.
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal((data.DataReader.GetDecimal(++i))));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentGDH(data.DataReader.GetDateTime(++i)));
                        br.Append("\t");
                        // Before the signature is appended, every comma already in the line is
                        // turned into ';', because the tabs become the field separators next. The
                        // signature is appended afterwards, so it keeps its own characters.
                        br.Replace(',', ';');
                        br.Append(data.DataReader.GetString(++i));
                        // Tabs become commas, so every line holds nine comma-separated fields, the
                        // last of which is the signature.
                        br.Replace('\t', ',');
                        f.WriteLine(br.ToString());
                    });
                // Daily grand totals for tickets. The code column is selected twice: once as the
                // identifier and once as the source of the period field.
                contexteMetier.SQLReader(string.Format(@"SELECT code_grandtotal, code_grandtotal, montantpartaux, gt, gtr, gtp, heurecloture, signature FROM grandtotal WHERE no_grandtotal & 16383 = {0} and heurecloture >= '{1}' and heurecloture < '{2}'"
                    + " ORDER BY code_grandtotal", nur, StringSQL.FormatSQLDate(datedeb), StringSQL.FormatSQLDate(datefin))
                    , (SQLReaderResult data) =>
                    {
                        int i = -1;
                        StringBuilder br = new StringBuilder();
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append("periodejournalière ticket");
                        br.Append("\t");
                        // The period field is the first eight characters of the daily code; a code
                        // shorter than eight characters would make Substring throw.
                        br.Append(data.DataReader.GetString(++i).Substring(0, 8));
                        br.Append("\t");
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal((data.DataReader.GetDecimal(++i))));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentGDH(data.DataReader.GetDateTime(++i)));
                        br.Append("\t");
                        br.Replace(',', ';');
                        br.Append(data.DataReader.GetString(++i));
                        br.Replace('\t', ',');
                        f.WriteLine(br.ToString());
                    });
                // Monthly grand totals for tickets, whose codes follow the yyyyMM-then-NUR layout
                // built in GenerationArchive.
                contexteMetier.SQLReader(string.Format(@"SELECT code_grandtotalperiode, code_grandtotalperiode, montantpartaux, gt, gtr, gtp, heurecloture, signature FROM grandtotalperiode WHERE no_grandtotalperiode & 16383 = {0} and heurecloture >= '{1}' and heurecloture < '{2}'"
                    + " ORDER BY code_grandtotalperiode", nur, StringSQL.FormatSQLDate(datedeb), StringSQL.FormatSQLDate(datefin))
                    , (SQLReaderResult data) =>
                    {
                        int i = -1;
                        StringBuilder br = new StringBuilder();
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append("periodemensuel ticket");
                        br.Append("\t");
                        // The first six characters of a monthly code give its yyyyMM period.
                        br.Append(data.DataReader.GetString(++i).Substring(0, 6));
                        br.Append("\t");
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal((data.DataReader.GetDecimal(++i))));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentGDH(data.DataReader.GetDateTime(++i)));
                        br.Append("\t");
                        br.Replace(',', ';');
                        br.Append(data.DataReader.GetString(++i));
                        br.Replace('\t', ',');
                        f.WriteLine(br.ToString());
                    });
                // Fiscal-year grand totals for tickets, matched on their own number column and
                // closing time.
                contexteMetier.SQLReader(string.Format(@"SELECT code_grandtotalperiodeexercice, code_grandtotalperiodeexercice, montantpartaux, gt, gtr, gtp, heurecloture, signature FROM grandtotalperiodeexercice WHERE no_grandtotalperiodeexercice & 16383 = {0} and heurecloture >= '{1}' and heurecloture < '{2}'"
                   + " ORDER BY code_grandtotalperiodeexercice", nur, StringSQL.FormatSQLDate(datedeb), StringSQL.FormatSQLDate(datefin))
                   , (SQLReaderResult data) =>
                   {
                       int i = -1;
                       StringBuilder br = new StringBuilder();
                       br.Append(data.DataReader.GetString(++i));
                       br.Append("\t");
                       br.Append("periodeexercice ticket");
                       br.Append("\t");
                       // The first four characters of a fiscal-year code give the year of its end
                       // month.
                       br.Append(data.DataReader.GetString(++i).Substring(0, 4));
                       br.Append("\t");
                       br.Append(data.DataReader.GetString(++i));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentDecimal((data.DataReader.GetDecimal(++i))));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentGDH(data.DataReader.GetDateTime(++i)));
                       br.Append("\t");
                       br.Replace(',', ';');
                       br.Append(data.DataReader.GetString(++i));
                       br.Replace('\t', ',');
                       f.WriteLine(br.ToString());
                   });

                //factures

                contexteMetier.SQLReader(string.Format(@"SELECT code_grandtotal, code_grandtotal, montantpartaux_fac, gt_fac, gtr_fac, gtp_fac, heurecloture, signature_fac FROM grandtotal WHERE no_grandtotal & 16383 = {0} and heurecloture >= '{1}' and heurecloture < '{2}'"
                    + " ORDER BY code_grandtotal", nur, StringSQL.FormatSQLDate(datedeb), StringSQL.FormatSQLDate(datefin))
                    , (SQLReaderResult data) =>
                    {
                        int i = -1;
                        StringBuilder br = new StringBuilder();
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append("periodejournalière facture");
                        br.Append("\t");
                        br.Append(data.DataReader.GetString(++i).Substring(0, 8));
                        br.Append("\t");
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal((data.DataReader.GetDecimal(++i))));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentGDH(data.DataReader.GetDateTime(++i)));
                        br.Append("\t");
                        br.Replace(',', ';');
                        br.Append(data.DataReader.GetString(++i));
                        br.Replace('\t', ',');
                        f.WriteLine(br.ToString());
                    });
                // Monthly invoice totals; the period field is again the yyyyMM prefix of the code.
                contexteMetier.SQLReader(string.Format(@"SELECT code_grandtotalperiode, code_grandtotalperiode, montantpartaux_fac, gt_fac, gtr_fac, gtp_fac, heurecloture, signature_fac FROM grandtotalperiode WHERE no_grandtotalperiode & 16383 = {0} and heurecloture >= '{1}' and heurecloture < '{2}'"
                    + " ORDER BY code_grandtotalperiode", nur, StringSQL.FormatSQLDate(datedeb), StringSQL.FormatSQLDate(datefin))
                    , (SQLReaderResult data) =>
                    {
                        int i = -1;
                        StringBuilder br = new StringBuilder();
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append("periodemensuel facture");
                        br.Append("\t");
                        br.Append(data.DataReader.GetString(++i).Substring(0, 6));
                        br.Append("\t");
                        br.Append(data.DataReader.GetString(++i));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentDecimal((data.DataReader.GetDecimal(++i))));
                        br.Append("\t");
                        br.Append(Signature.FormatNF525DocumentGDH(data.DataReader.GetDateTime(++i)));
                        br.Append("\t");
                        br.Replace(',', ';');
                        br.Append(data.DataReader.GetString(++i));
                        br.Replace('\t', ',');
                        f.WriteLine(br.ToString());
                    });
                // Fiscal-year invoice totals; the period field is the four-character year prefix.
                contexteMetier.SQLReader(string.Format(@"SELECT code_grandtotalperiodeexercice, code_grandtotalperiodeexercice, montantpartaux_fac, gt_fac, gtr_fac, gtp_fac, heurecloture, signature_fac FROM grandtotalperiodeexercice WHERE no_grandtotalperiodeexercice & 16383 = {0} and heurecloture >= '{1}' and heurecloture < '{2}'"
                   + " ORDER BY code_grandtotalperiodeexercice", nur, StringSQL.FormatSQLDate(datedeb), StringSQL.FormatSQLDate(datefin))
                   , (SQLReaderResult data) =>
                   {
                       int i = -1;
                       StringBuilder br = new StringBuilder();
                       br.Append(data.DataReader.GetString(++i));
                       br.Append("\t");
                       br.Append("periodeexercice facture");
                       br.Append("\t");
                       br.Append(data.DataReader.GetString(++i).Substring(0, 4));
                       br.Append("\t");
                       br.Append(data.DataReader.GetString(++i));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(++i)));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentDecimal((data.DataReader.GetDecimal(++i))));
                       br.Append("\t");
                       br.Append(Signature.FormatNF525DocumentGDH(data.DataReader.GetDateTime(++i)));
                       br.Append("\t");
                       br.Replace(',', ';');
                       br.Append(data.DataReader.GetString(++i));
                       br.Replace('\t', ',');
                       f.WriteLine(br.ToString());
                   });
            }
            finally
            {
                // Closing flushes the buffered lines; without it, part of the export could be
                // lost.
                f.Close();
            }

        }

        /// <summary>
        /// Class de générations des grands totaux
        /// </summary>
        private class GenerationArchive
        {
            /// <summary>
            /// No state: each calculation method gets everything it needs from its parameters and
            /// the database.
            /// </summary>
            public GenerationArchive()
            {
            }

            /// <summary>
            /// Calcul des grand totaux périodiques
            /// </summary>
            /// <param name="ContexteMetier"></param>
            /// <param name="DateTraitement"></param>
            public int CalulGrandTotalPeriode(ContexteReplicateur ContexteMetier, DateTime DateTraitement, bool Signe)
            {
                // Returns 0 on success or an ErreurCloturePeriode code. It returns early, before
                // writing anything, when the month is not over, has open sales days that cannot be
                // closed, is already finished, or follows an unsigned month. The fields collected
                // in var form the grandtotalperiode row.
                List<Field> var = new List<Field>();
                // DateDeb is the first of the month being processed, and DateFin is the first of
                // the next month. For example, 15 April 2023 gives 1 April to 1 May.
                DateTime DateDeb = DateTraitement.AddDays(-(DateTraitement.Day-1));
                DateTime DateFin = DateDeb.AddMonths(1);
                // A month cannot be closed before it has ended; today must be on or after DateFin.
                if (DateTime.Now.Date < DateFin.Date)
                {
                    return (int)ErreurCloturePeriode.PasAEmetreDonclap;
                }
                // Counts opened but not-closed sales days created before the end of the month. A
                // positive count means some of them must be closed before the month total can be
                // computed.
                if ((long)ContexteMetier.SQLReader(string.Format("SELECT count(*) FROM entvte WHERE ouverture is not null and (cloture = false or cloture  is null) and no_entvte & 16383 = {0} and datecreate < '{1}'", ContexteMetier.NUR, StringSQL.FormatSQLDate(DateFin))) > 0)
                {
                    // During the first five days of a month, the open days are not forced closed.
                    // For example, on 3 May for April, 3 April >= 1 April, so Activation is
                    // returned and ArchivageAuto stops.
                    if (DateTime.Now.Day <=5 && DateTime.Now.Date.AddMonths(-1) >= DateDeb.Date)
                    {
                        return (int)ErreurCloturePeriode.Activation;
                    }
                    // Loads each day that is not yet ended or not yet closed. The days are ordered
                    // by the low 14 bits and then by the remaining high bits of the number, so
                    // each NUR's days are closed in sequence.
                    foreach (long journée in ContexteMetier.SqlList<long>(string.Format("SELECT no_entvte FROM entvte WHERE "
                        + " ouverture is not null and (findejournee = false or findejournee  is null or cloture = false or cloture  is null) and no_entvte & 16383 = {0} and "
                        + " datecreate < '{1}' ORDER BY no_entvte & 16383 , no_entvte >> 14"
                        , ContexteMetier.NUR, StringSQL.FormatSQLDate(DateFin))))
                    {
                        MetierJourneeVente j = MetierJourneeVente.LoadEntVte(ContexteMetier, journée,true,true,false);
                        int CodeErreur = j.Cloture(ContexteMetier);
                        // Close codes 0 and 1 are accepted. Any higher code is logged with its
                        // description, and the month is refused as GrandTicketNonRemi, so the days
                        // after it are not attempted.
                        if (CodeErreur > 1)
                        {
                            ContexteMetier.Logs.Warning(LoadPack.StringFormat("La journée du : {0:d} magasin {2} caisse {1} : {3}", j.GetEntVteDateVte(), j.GetEntVteCaisse(), j.GetCodeMagasin(), DescriptionErreurCloture(CodeErreur)));
                            return (int)ErreurCloturePeriode.GrandTicketNonRemi;
                        }
                    }
                }
                bool? cloture = null;
                // The monthly code is the yyyyMM of DateDeb followed by the NUR. For example,
                // April 2023 with NUR 12 gives "20230412".
                string code_grandtotalperiode = string.Format("{0:yyyyMM}{1}", DateDeb, ContexteMetier.NUR);
                // cloture is set only if a row with this code exists. It is true only when
                // terminer is set and true, and a missing row leaves it null.
                ContexteMetier.SQLReader(string.Format("SELECT terminer is not null and terminer FROM grandtotalperiode WHERE code_grandtotalperiode = {0}", code_grandtotalperiode)
                 , (SQLReaderResult data) => { cloture = data.DataReader.GetBoolean(0); });
                if (cloture == true)
                {
                    return (int)ErreurCloturePeriode.MoisCloture;
                }
                // The period-initialisation audit is always written; the close audit below is
                // written only when the result is to be signed.
                ContexteMetier.Logs.NF525.Audit330_InitialisationPeriode(LoadPack.StringFormat("Clôture mensuel : {0:yyyyMM}-{1}", DateDeb, ContexteMetier.NUR));
                if (Signe)
                    ContexteMetier.Logs.NF525.Audit50_CloturePeriode(LoadPack.StringFormat("Période mensuel {0} NUR {1}", string.Format("{0:yyyyMM}", DateDeb), ContexteMetier.NUR));
                // cloture is reset so that the previous-month query below starts from null, and a
                // missing previous row can be told apart from an existing one.
                cloture = null;
                //Les instructions sur les periodes
                //ticket
                decimal gt = 0;
                // gt and gtmaxr both sum the signed totals per rate, and gtmaxp sums the absolute
                // totals. For example, rate A with 100 signed and 120 absolute, and rate B with
                // -10 and 30, give gt = 90, gtmaxr = 90 and gtmaxp = 150.
                decimal gtmaxp = 0;
                decimal gtmaxr = 0;
                StringBuilder montantpartva = new StringBuilder();
                // LEFT JOINs reach the sales day of each detail line; the filters on e.datecreate
                // and the NUR then restrict the rows to days created in the month. One row is
                // returned per tax rate.
                ContexteMetier.SQLReader(string.Format(@"SELECT tv.taxe1, sum(tv.pvtttc), sum(abs(tv.pvtttc))
                        FROM detvte as tv 
                        LEFT JOIN ligvte USING(no_ligvte) 
                        LEFT JOIN entvte as e USING(no_entvte)
                        WHERE e.datecreate >= '{0}' and e.datecreate < '{1}' and (no_entvte & 16383) = {2} GROUP BY tv.taxe1 ORDER BY tv.taxe1"
                        , StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin), ContexteMetier.NUR)
                        , (SQLReaderResult data) =>
                        {
                            // Builds a "rate:amount|" list in rate order. The trailing '|' is
                            // trimmed when the field is added, and with no sales the field is an
                            // empty string.
                            montantpartva.AppendFormat("{0}:{1}|", Signature.FormatNF525DocumentTaxe(data.DataReader.GetDecimal(0)), Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(1)));
                            gt += data.DataReader.GetDecimal(1);
                            gtmaxp += Math.Abs(data.DataReader.GetDecimal(2));
                            gtmaxr += data.DataReader.GetDecimal(1);
                        });
                var.Add(new Field("montantpartaux", montantpartva.ToString().TrimEnd('|')));
                var.Add(new Field("gt", gt));
                var.Add(new Field("code_grandtotalperiode", code_grandtotalperiode));
                // Zero gtp/gtr values are always added. When Signe is false, they are the only
                // gtp/gtr values sent; when it is true, the perpetual values are appended later.
                var.Add(new Field("gtp", decimal.Zero));
                var.Add(new Field("gtr", decimal.Zero));
                //facture
                decimal gt_fac = 0;
                // Invoice totals are computed in the same way as the ticket ones, from invoice
                // lines grouped by rate over invoices created in the month.
                decimal gtmaxp_fac = 0;
                decimal gtmaxr_fac = 0;
                StringBuilder montantpartva_fac = new StringBuilder();
                // Invoices are filtered on facture.datecreation and on the low 14 bits of
                // no_facture matching the NUR.
                ContexteMetier.SQLReader(string.Format(@"SELECT tv.taxe1, sum(tv.pvtttc), sum(abs(tv.pvtttc))
                        FROM facturelig as tv 
                        LEFT JOIN facturelien USING(no_facturelien) 
                        LEFT JOIN facture as e USING(no_facture)
                        WHERE e.datecreation >= '{0}' and e.datecreation < '{1}' and (no_facture & 16383) = {2} GROUP BY tv.taxe1 ORDER BY tv.taxe1"
                        , StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin), ContexteMetier.NUR)
                        , (SQLReaderResult data) =>
                        {
                            montantpartva_fac.AppendFormat("{0}:{1}|", Signature.FormatNF525DocumentTaxe(data.DataReader.GetDecimal(0)), Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(1)));
                            gt_fac += data.DataReader.GetDecimal(1);
                            gtmaxp_fac += Math.Abs(data.DataReader.GetDecimal(2));
                            gtmaxr_fac += data.DataReader.GetDecimal(1);
                        });
                // The invoice part mirrors the ticket fields under _fac names, again with zero
                // gtp_fac/gtr_fac placeholders.
                var.Add(new Field("montantpartaux_fac", montantpartva_fac.ToString().TrimEnd('|')));
                var.Add(new Field("gt_fac", gt_fac));
                var.Add(new Field("gtp_fac", decimal.Zero));
                var.Add(new Field("gtr_fac", decimal.Zero));
                // Only a signed close extends the perpetual totals and records the closing time
                // and version.
                if (Signe)
                {
                    decimal gtp = 0;
                    decimal gtr = 0;
                    decimal gtp_fac = 0;
                    decimal gtr_fac = 0;
                    // Reads the previous month's record, one month before DateDeb under the same
                    // NUR. Its signature state decides whether this month may close, and its
                    // perpetual totals are the starting point.
                    ContexteMetier.SQLReader(string.Format(@"SELECT signature is not null, gtp, gtr, gtp_fac, gtr_fac, version FROM grandtotalperiode WHERE code_grandtotalperiode = {0}", string.Format("{0:yyyyMM}{1}", DateDeb.AddMonths(-1), ContexteMetier.NUR))
                        , data => {
                            cloture = data.DataReader.GetBoolean(0);
                            gtp = data.DataReader.GetDecimal(1);
                            gtr = data.DataReader.GetDecimal(2);
                            gtp_fac = data.DataReader.GetDecimal(3);
                            gtr_fac = data.DataReader.GetDecimal(4);
                            // A previous record written below version 8 has its four perpetual
                            // counters restarted at zero, and the reset is written to the NF525
                            // audit log with the old gtp value.
                            if (data.DataReader.GetInt32(5) < 8)
                            {
                                ContexteMetier.Logs.NF525.Audit270_ModificationParametre("Reset du compteur 'Cumul grand total perpétuel en valeur absolue' des archives 'Grand total période mensuel' suite au passage en version 8+ sur le NUR" + ContexteMetier.NUR, "L'ancienne valeur était de  " + gtp, "0");
                                gtp = 0;
                                gtr = 0;
                                gtp_fac = 0;
                                gtr_fac = 0;
                            }
                        });
                    // Perpetual totals are the previous values plus this month's. For example, a
                    // previous gtp of 1000 plus a gtmaxp of 150 gives 1150 before MaxGTP is
                    // applied.
                    gtp += gtmaxp;
                    gtr += gtmaxr;
                    gtp_fac += gtmaxp_fac;
                    gtr_fac += gtmaxr_fac;
                    // No previous record, for example the first month ever closed, is accepted. A
                    // previous record that exists but is unsigned refuses this month, and nothing
                    // is written.
                    if (!cloture.HasValue || cloture == true)
                    {
                        var.Add(new Field("gtp", InsArchive.MaxGTP(gtp)));
                        var.Add(new Field("gtr", InsArchive.MaxGTP(gtr)));
                        var.Add(new Field("gtp_fac", InsArchive.MaxGTP(gtp_fac)));
                        var.Add(new Field("gtr_fac", InsArchive.MaxGTP(gtr_fac)));
                    }
                    else
                    {
                        return (int)ErreurCloturePeriode.MoisPasseNonCloture;
                    }
                    // The closing time is stored in UTC, formatted for SQL.
                    var.Add(new Field("heurecloture", StringSQL.FormatSQLDateTime(DateTime.UtcNow)));
                    // The record keeps the major product version; this is the value checked
                    // against 8 when the next month reads it.
                    var.Add(new Field("version", LoadPack.ProductVersion.Major));
                }
                // The row is sent first on its own, together with its signature instruction.
                // Archive generation and the terminer flag follow in a second send, so they act on
                // a row that is already signed.
                Instructions insts = new Instructions();
                var newTable = new InstInsertToUpdateMagic("grandtotalperiode", var.ToArray());
                insts.Add(newTable);
                if (Signe)
                {
                    // The signature targets the row by its monthly code, with a new magic number
                    // for this operation.
                    insts.Add(new InsSignerVente("grandtotalperiode", new MagicField("code_grandtotalperiode", code_grandtotalperiode, MagicNumber.CreateMagic())));
                    ContexteMetier.SendToReplicateur(insts);
                    insts.Clear();
                    // The monthly archive is generated from the first day of the month and the
                    // record's code.
                    insts.Add(new InsArchive(DateDeb, code_grandtotalperiode, InsArchive.TypeGeneneration.PeriodeMensuel));
                    // terminer is set only here. ArchivageAuto and the already-closed check both
                    // rely on this flag to treat the month as finished.
                    insts.Add(new InsUpdateConditionMagic("grandtotalperiode", new Field[] { new Field("terminer", true) }, string.Format("code_grandtotalperiode = {0}", code_grandtotalperiode)));
                }
                // When Signe is false, this send holds only the row write: no signature, no
                // archive and no terminer flag.
                ContexteMetier.SendToReplicateur(insts);
                // After a signed close, the user parameters receive DateFin, the first day after
                // the closed month, as their limit date.
                if (Signe)
                {
                    ((MetierParametre)ContexteMetier.UserParams).SetDateLimite(ContexteMetier, DateFin);
                }
                // 0 tells ArchivageAuto that the month closed normally; it matches none of its
                // error cases.
                return 0;
            }

            /// <summary>
            /// Calcul des grand totaux périodiques d'exercice
            /// </summary>
            /// <param name="ContexteMetier"></param>
            /// <param name="DateTraitement"></param>
            public int CalulGrandTotalPeriodeExercice(ContexteReplicateur ContexteMetier, DateTime DateTraitement, bool Signe)
            {
                // The fiscal-year end month comes from every societe row with quarantaine = 0, and
                // a null date counts as December. If the rows disagree on the month, December is
                // used. With no such row, moiref stays null and moiref.Value below throws.
                int? moiref = null;
                ContexteMetier.SQLReader(@"SELECT COALESCE(date_exercice, '2019-12-31'::date) FROM societe WHERE quarantaine = 0"
                    , (SQLReaderResult data) =>
                    {
                        if (moiref == null)
                            moiref = data.DataReader.GetDateTime(0).Month;
                        else
                        {
                            if (moiref.Value != data.DataReader.GetDateTime(0).Month)
                                moiref = 12;
                        }
                    });




                // As in the monthly close, var gathers the fields of the record to be written.
                List<Field> var = new List<Field>();
                // DateDeb is first the first day of the month being processed; it is only used for
                // the checks below before being replaced.
                DateTime DateDeb = DateTraitement.AddDays(-(DateTraitement.Day - 1));


                // Finds the latest finished fiscal-year record for this NUR. Its first four
                // characters give the year of the last closed fiscal year.
                string codeperiodecompta = ContexteMetier.SQLReader(string.Format(@"SELECT max(code_grandtotalperiodeexercice) FROM grandtotalperiodeexercice WHERE no_grandtotalperiodeexercice & 16383 = {0} and terminer is not null and terminer", ContexteMetier.NUR))?.ToString();
                DateTime DateFinExercice;
                // With no closed fiscal year, the first year to close is the year of the oldest
                // ended sales day. If there is no such day, or it falls before 2020, the year is
                // 2019.
                if (codeperiodecompta == null)
                {
                    DateTime? min = (DateTime?)ContexteMetier.SQLReader(string.Format("SELECT min(date_vte) FROM entvte WHERE no_entvte & 16383 = {0} and ouverture is not null  and findejournee ", ContexteMetier.NUR));
                    if (min == null || min.Value.Date < new DateTime(2020, 1, 1).Date)
                    {
                        codeperiodecompta = "2019";
                    }
                    else
                    {
                        codeperiodecompta = min.Value.Year.ToString();
                    }
                }
                else
                {
                    // Otherwise the next year is closed. For example, a last code starting "2022"
                    // gives 2023.
                    codeperiodecompta = (Convert.ToInt32(codeperiodecompta.Substring(0, 4)) + 1).ToString();
                }
                // The fiscal-year end is the first of the moiref month in that year. For example,
                // 2023 with month 12 gives 1 December 2023.
                DateFinExercice = new DateTime(Convert.ToInt32(codeperiodecompta), moiref.Value, 1);


                // Closing waits until the month after the end month has started, and until the
                // processed month has reached the end month. For example, with end 1 December
                // 2023, nothing happens before 1 January 2024. Months before 2019 are also
                // skipped.
                if (DateTime.Now.Date < DateFinExercice.AddMonths(1).Date || DateDeb.Date < DateFinExercice.Date || DateDeb.Date < new DateTime(2019, 1, 1))
                {
                    return (int)ErreurCloturePeriode.PasAEmetreDonclap;
                }
                // From here on, DateDeb is the fiscal-year end month; the processed month only
                // decided whether to run.
                DateDeb = DateFinExercice;

                // The fiscal-year code uses the same yyyyMM-then-NUR layout. For example, December
                // 2023 with NUR 1 gives "2023121".
                string code_grandtotalperiodeexercice = string.Format("{0:yyyyMM}{1}", DateDeb, ContexteMetier.NUR);




                // The audited range runs from eleven months before the end month to the end month,
                // for example 202301-202312.
                ContexteMetier.Logs.NF525.Audit330_InitialisationPeriode(LoadPack.StringFormat("Clôture exercice ou annuelle : {0:yyyyMM}-{1:yyyyMM}-{2}", DateDeb.AddMonths(-11), DateDeb, ContexteMetier.NUR));

                bool? cloture = null;
                // As in the monthly close, cloture stays null when no record exists and is true
                // only for a finished record.
                ContexteMetier.SQLReader(string.Format("SELECT terminer is not null and terminer FROM grandtotalperiodeexercice WHERE code_grandtotalperiodeexercice = {0}", code_grandtotalperiodeexercice)
                 , (SQLReaderResult data) => { cloture = data.DataReader.GetBoolean(0); });
                if (cloture == true)
                {
                    return (int)ErreurCloturePeriode.MoisCloture;
                }

                // The fiscal-year close audit is written only for a signed close, while the
                // initialisation audit above is always written.
                if (Signe)
                    ContexteMetier.Logs.NF525.Audit60_ClotureExercice(LoadPack.StringFormat("Période exercice ou annuelle {0:yyyyMM}-{1:yyyyMM} NUR {2}", DateDeb.AddMonths(-11), DateDeb, ContexteMetier.NUR));
                // Reset so that the previous-record lookup below starts from null.
                cloture = null;
                //Les instructions sur les periodes
                decimal gt = 0;
                decimal gtmaxp = 0;
                decimal gtmaxr = 0;
                StringBuilder montantpartva = new StringBuilder();
                // The summed range is twelve whole months: from DateDeb minus 11 months up to, but
                // not including, DateDeb plus 1 month. For example, 1 January 2023 to 1 January
                // 2024.
                ContexteMetier.SQLReader(string.Format(@"SELECT tv.taxe1, sum(tv.pvtttc), sum(abs(tv.pvtttc))
                        FROM detvte as tv 
                        LEFT JOIN ligvte USING(no_ligvte) 
                        LEFT JOIN entvte as e USING(no_entvte)
                        WHERE e.datecreate >= '{0}' and e.datecreate < '{1}' and (no_entvte & 16383) = {2} GROUP BY tv.taxe1 ORDER BY tv.taxe1"
                        , StringSQL.FormatSQLDate(DateDeb.AddMonths(-11)), StringSQL.FormatSQLDate(DateDeb.AddMonths(1)), ContexteMetier.NUR)
                        , (SQLReaderResult data) =>
                        {
                            montantpartva.AppendFormat("{0}:{1}|", Signature.FormatNF525DocumentTaxe(data.DataReader.GetDecimal(0)), Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(1)));
                            gt += data.DataReader.GetDecimal(1);
                            gtmaxp += Math.Abs(data.DataReader.GetDecimal(2));
                            gtmaxr += data.DataReader.GetDecimal(1);
                        });
                // The fields use the same layout as the monthly record, under the fiscal-year code
                // column.
                var.Add(new Field("montantpartaux", montantpartva.ToString().TrimEnd('|')));
                var.Add(new Field("gt", gt));
                var.Add(new Field("code_grandtotalperiodeexercice", code_grandtotalperiodeexercice));
                var.Add(new Field("gtp", decimal.Zero));
                var.Add(new Field("gtr", decimal.Zero));

                decimal gt_fac = 0;
                decimal gtmaxp_fac = 0;
                decimal gtmaxr_fac = 0;
                StringBuilder montantpartva_fac = new StringBuilder();
                // Invoices over the same twelve-month range, grouped by tax rate.
                ContexteMetier.SQLReader(string.Format(@"SELECT tv.taxe1, sum(tv.pvtttc), sum(abs(tv.pvtttc))
                        FROM facturelig as tv 
                        LEFT JOIN facturelien USING(no_facturelien) 
                        LEFT JOIN facture as e USING(no_facture)
                        WHERE e.datecreation >= '{0}' and e.datecreation < '{1}' and (no_facture & 16383) = {2} GROUP BY tv.taxe1 ORDER BY tv.taxe1"
                        , StringSQL.FormatSQLDate(DateDeb.AddMonths(-11)), StringSQL.FormatSQLDate(DateDeb.AddMonths(1)), ContexteMetier.NUR)
                        , (SQLReaderResult data) =>
                        {
                            montantpartva_fac.AppendFormat("{0}:{1}|", Signature.FormatNF525DocumentTaxe(data.DataReader.GetDecimal(0)), Signature.FormatNF525DocumentDecimal(data.DataReader.GetDecimal(1)));
                            gt_fac += data.DataReader.GetDecimal(1);
                            gtmaxp_fac += Math.Abs(data.DataReader.GetDecimal(2));
                            gtmaxr_fac += data.DataReader.GetDecimal(1);
                        });
                var.Add(new Field("montantpartaux_fac", montantpartva_fac.ToString().TrimEnd('|')));
                var.Add(new Field("gt_fac", gt_fac));
                var.Add(new Field("gtp_fac", decimal.Zero));
                var.Add(new Field("gtr_fac", decimal.Zero));
                // The signed path carries forward the perpetual totals exactly as in the monthly
                // close.
                if (Signe)
                {
                    decimal gtp = 0;
                    decimal gtr = 0;
                    decimal gtp_fac = 0;
                    decimal gtr_fac = 0;
                    // The previous fiscal-year record is the greatest code below the current one
                    // for this NUR. The codes are compared as strings, which follows their
                    // yyyyMM-then-NUR order within a single NUR.
                    ContexteMetier.SQLReader(string.Format(@"SELECT signature is not null, gtp, gtr, gtp_fac, gtr_fac, version FROM grandtotalperiodeexercice WHERE code_grandtotalperiodeexercice = (SELECT MAX(code_grandtotalperiodeexercice) FROM grandtotalperiodeexercice WHERE code_grandtotalperiodeexercice < '{0:yyyyMM}{1}' and no_grandtotalperiodeexercice & 16383 = {1})", DateDeb, ContexteMetier.NUR)
                        , data =>
                        {
                            cloture = data.DataReader.GetBoolean(0);
                            gtp = data.DataReader.GetDecimal(1);
                            gtr = data.DataReader.GetDecimal(2);
                            gtp_fac = data.DataReader.GetDecimal(3);
                            gtr_fac = data.DataReader.GetDecimal(4);
                            // The same version-8 reset as for monthly records, logged against the
                            // fiscal-year archives.
                            if (data.DataReader.GetInt32(5) < 8)
                            {
                                ContexteMetier.Logs.NF525.Audit270_ModificationParametre("Reset du compteur 'Cumul grand total perpétuel en valeur absolue' des archives 'Grand total période exercice' suite au passage en version 8+ sur le NUR" + ContexteMetier.NUR, "L'ancienne valeur était de  " + gtp, "0");
                                gtp = 0;
                                gtr = 0;
                                gtp_fac = 0;
                                gtr_fac = 0;
                            }
                        });
                    gtp += gtmaxp;
                    gtr += gtmaxr;
                    gtp_fac += gtmaxp_fac;
                    gtr_fac += gtmaxr_fac;
                    // As in the monthly close, a missing previous record is accepted and an
                    // unsigned one refuses the close.
                    if (!cloture.HasValue || cloture == true)
                    {
                        var.Add(new Field("gtp", InsArchive.MaxGTP(gtp)));
                        var.Add(new Field("gtr", InsArchive.MaxGTP(gtr)));
                        var.Add(new Field("gtp_fac", InsArchive.MaxGTP(gtp_fac)));
                        var.Add(new Field("gtr_fac", InsArchive.MaxGTP(gtr_fac)));
                    }
                    else
                    {
                        return (int)ErreurCloturePeriode.MoisPasseNonCloture;
                    }

                    // Closing time in UTC and the product major version, which the next fiscal
                    // year's version check reads.
                    var.Add(new Field("heurecloture", StringSQL.FormatSQLDateTime(DateTime.UtcNow)));
                    var.Add(new Field("version", LoadPack.ProductVersion.Major));
                }

                // The same two-step send as the monthly close: the row and its signature first,
                // then the archive and the terminer flag.
                Instructions insts = new Instructions();
                var newTable = new InstInsertToUpdateMagic("grandtotalperiodeexercice", var.ToArray());
                insts.Add(newTable);
                if (Signe)
                {
                    // The signature targets the fiscal-year row by its code, with a new magic
                    // number.
                    insts.Add(new InsSignerVente("grandtotalperiodeexercice", new MagicField("code_grandtotalperiodeexercice", code_grandtotalperiodeexercice, MagicNumber.CreateMagic())));
                    ContexteMetier.SendToReplicateur(insts);
                    insts.Clear();
                    // The fiscal-year archive is built from the fiscal-year end month.
                    insts.Add(new InsArchive(DateDeb, code_grandtotalperiodeexercice, InsArchive.TypeGeneneration.PeriodeExercice));
                    insts.Add(new InsUpdateConditionMagic("grandtotalperiodeexercice", new Field[] { new Field("terminer", true) }, string.Format("code_grandtotalperiodeexercice = {0}", code_grandtotalperiodeexercice)));
                }
                // Unlike the monthly close, no limit date is updated after a fiscal-year close.
                ContexteMetier.SendToReplicateur(insts);
                // 0 means success; ArchivageAuto ignores it and moves on to the next month.
                return 0;
            }
        }
    }
}
