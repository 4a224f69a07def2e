/*
 * Merges one client member into another and manages a client's diffusion-list links. The diffusion
 * methods edit the "clidiffusionlien" child rows under the "membre" table of the loaded
 * _FamilleClient object. They restore or flag those rows instead of touching the database
 * directly. FusionUnClient first runs read queries through ContexteMetier, then collects every
 * change as replication instructions built by the private _Update, _Delete, UpdateDouble,
 * UpdateCarte and ReadSQL* helpers. It sends them in one batch inside a transaction and commits,
 * or rolls back on any exception.
 */
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TemplateObjet;
using static TemplateObjet.ProgressTraitment;

namespace torbeZo
{
    public partial class MetierClient : CMetier
    {
        #region Constructor

        private Boolean IsTypeInsWriteUI = false;
        /// <summary>
        /// Loaded family object; every diffusion-list method below reaches its links through its
        /// "membre" table and that table's "clidiffusionlien" rows.
        /// </summary>
        private TClassTable _FamilleClient;
        private TClassTable _Membre;
        #endregion
        public const Int32 MaxEntrance = 2;

        /// <summary>
        /// Cache filled by the first GetDiffusions(ContexteMetier) call on this instance and reused
        /// afterwards.
        /// </summary>
        private List<MetierClient.Diffusion> _ListDiffusion;

        public const string paysUE = "allemagne, autriche, belgique, bulgarie, chypre, croatie, danemark, espagne, estonie, finlande, france, grece, hongrie, irlande, italie, lettonie, lituanie, luxembourg, malte, pays-bas, pologne, portugal, republique tcheque, roumanie, slovaquie, slovenie, suede";

        #region Listes Dif
        /// <summary>
        /// Queries only while the cache is null, so later calls return the same list even when
        /// given another ContexteMetier, and diffusions added to the database later are not seen.
        /// </summary>
        public List<Diffusion> GetDiffusions(ContexteMetier ContexteMetier)
        {
            if (_ListDiffusion == null)
            {
                _ListDiffusion = GetDiffusions(ContexteMetier, this);
            }

            return _ListDiffusion;
        }

        /// <summary>
        /// Builds a fresh list on every call from the rows of clidiffusion whose quarantaine is 0,
        /// binding each Diffusion to the given MetierClient; an empty table yields an empty list,
        /// not null.
        /// </summary>
        public static List<Diffusion> GetDiffusions(ContexteMetier ContexteMetier, MetierClient MetierClient)
        {
            List<MetierClient.Diffusion> ListDiffusion = new List<MetierClient.Diffusion>();
            // Reads column 0 as the Int64 number and column 1 as the label, once per row returned.
            ContexteMetier.SQLReader("SELECT no_clidiffusion, libelle FROM clidiffusion WHERE quarantaine = 0", delegate (SQLReaderResult data)
            {
                ListDiffusion.Add(new MetierClient.Diffusion(MetierClient, data.DataReader.GetInt64(0), data.DataReader.GetString(1)));
            });
            return ListDiffusion;
        }

        /// <summary>
        /// Tells whether the member is linked to the given diffusion; a matching link row counts
        /// only while it is not flagged A_Supprimer, and no match at all gives false.
        /// </summary>
        public Boolean IsListeDiffusion(long No_CliDiffusion)
        {
            // Stops at the first link row whose number matches, so any later row with the same
            // number is never looked at.
            foreach (TClassTable tp_CliDiffusionLien in (TClassTable)_FamilleClient.GetTable("membre").GetTables("clidiffusionlien"))
            {
                if ((long)tp_CliDiffusionLien["no_clidiffusion"] == No_CliDiffusion)
                {
                    return !tp_CliDiffusionLien.A_Supprimer;
                }
            }

            return false;

        }

        /// <summary>
        /// Collects the number of every link row without checking A_Supprimer, unlike
        /// IsListeDiffusion.
        /// </summary>
        public List<long> GetListesDiffusion()
        {
            List<long> LS_ClidDiffusion = new List<long>();
            foreach (TClassTable tp_CliDiffusionLien in (TClassTable)_FamilleClient.GetTable("membre").GetTables("clidiffusionlien"))
            {
                LS_ClidDiffusion.Add((long)tp_CliDiffusionLien["no_clidiffusion"]);
            }

            return LS_ClidDiffusion;
        }

        /// <summary>
        /// Calls Delete on every link row matching the number, including duplicates; with no match
        /// nothing happens.
        /// </summary>
        public void RemoveListDiffustion(long No_CliDiffusion)
        {
            foreach (TClassTable tp_CliDiffusionLien in (TClassTable)_FamilleClient.GetTable("membre").GetTables("clidiffusionlien"))
            {
                if ((long)tp_CliDiffusionLien["no_clidiffusion"] == No_CliDiffusion)
                {
                    tp_CliDiffusionLien.Delete();
                }
            }
        }

        /// <summary>
        /// Calls Delete on every link row whatever its number.
        /// </summary>
        public void RemoveListDiffustionAll()
        {
            foreach (TClassTable tp_CliDiffusionLien in (TClassTable)_FamilleClient.GetTable("membre").GetTables("clidiffusionlien"))
            {
                tp_CliDiffusionLien.Delete();
            }
        }

        /// <summary>
        /// Reuses an existing link row when one matches, so calling this twice for the same number
        /// does not create a second row.
        /// </summary>
        public void AddListDiffusion(long No_CliDiffusion)
        {
            foreach (TClassTable tp_CliDiffusionLien in (TClassTable)_FamilleClient.GetTable("membre").GetTables("clidiffusionlien"))
            {
                if ((long)tp_CliDiffusionLien["no_clidiffusion"] == No_CliDiffusion)
                {
                    // Restore is called on the first match and the method returns at once, whether
                    // or not that row had been deleted.
                    tp_CliDiffusionLien.Restore();
                    return;
                }
            }

            {
                // No row matched, so a new child row is added under the same "clidiffusionlien"
                // collection the loops above read.
                var withBlock = (TClassTable)_FamilleClient.GetTable("membre").GetTables("clidiffusionlien").AddNewClassTable();
                withBlock["no_clidiffusion"] = No_CliDiffusion;
                // Entry date is today's date taken in UTC, with the time part cut off.
                withBlock["dateentrer"] = DateTime.UtcNow.Date;
            }
        }

        /// <summary>
        /// Makes the member's links equal to the given set: null removes every link; an empty list
        /// also ends with every link deleted, because the first loop deletes them all and the
        /// second adds none.
        /// </summary>
        public void SetListDiffustion(List<long> No_CliDiffusions)
        {
            if (No_CliDiffusions == null)
            {
                RemoveListDiffustionAll();
                return;
            }

            // Deletes first the rows whose number is not wanted, so the adds below only restore or
            // create the wanted ones.
            foreach (TClassTable tp_CliDiffusionLien in (TClassTable)_FamilleClient.GetTable("membre").GetTables("clidiffusionlien"))
            {
                if (!No_CliDiffusions.Contains((long)tp_CliDiffusionLien["no_clidiffusion"]))
                {
                    tp_CliDiffusionLien.Delete();
                }
            }

            // AddListDiffusion restores rows already present, so duplicated numbers in the input
            // lead to one row each.
            foreach (long No_CliDiffusion in No_CliDiffusions)
            {
                AddListDiffusion(No_CliDiffusion);
            }
        }
        #endregion

        #region Fusions


        /// <summary>
        /// Values: 1 &lt;&lt; 14 = 16384, 1 &lt;&lt; 15 = 32768, 3 &lt;&lt; 14 = 49152 (bits 14 and
        /// 15 both set), 5 &lt;&lt; 14 = 81920 (bits 14 and 16), 1 &lt;&lt; 16 = 65536.
        /// </summary>
        public const Int64 MailingParCourrier = 1 << 14;
        public const Int64 MailingParMail = 1 << 15;
        public const Int64 MailingParSMS = 3 << 14;
        public const Int64 MailingParTel = 5 << 14;
        public const Int64 TicketParMail = 1 << 16;
        public const Int32 MaxDay = 31;
        public const Int32 MaxMonth = 12;
        public const Int32 MinYear = 1850;

        /// <summary>
        /// Moves everything owned by no_membreAFusionner onto no_membreConserver. The SQL reads
        /// below all come before the single SendToReplicateur call at the end, so they see the data
        /// as it was before the merge. Equal numbers are ignored.
        /// </summary>
        public static void FusionUnClient(ContexteMetier ContexteMetier, long no_membreConserver, long no_membreAFusionner)
        {
            Instructions Instructions = new Instructions();
            #region Controle
            // Merging a member into itself would delete or quarantine the very member meant to be
            // kept.
            if (no_membreConserver == no_membreAFusionner)
            {
                return;
            }
            #endregion

            // The whole merge runs inside this log switch, so the messages below and any logged by
            // the helpers are grouped under "Fusion Client".
            using (LogSwitch LogSwitch = ContexteMetier.UseLog("Fusion Client", true, true))
            {
                #region Lecture
                // Both members are loaded only so their ToString text can be logged.
                MetierClient MetierClientE = MetierClient.LoadFromClient(ContexteMetier, no_membreAFusionner);
                MetierClient MetierClientR = MetierClient.LoadFromClient(ContexteMetier, no_membreConserver);

                ContexteMetier.Logs.Info("Fusion de : " + MetierClientE.ToString());
                ContexteMetier.Logs.Info("vers : " + MetierClientR.ToString());
                #endregion

                // Everything from here to Commit is one transaction, so the queued instructions
                // and the card history sends are committed or rolled back together.
                ContexteMetier.Transaction(true);
                try
                {
                    #region Update Clients
                    // Each _Update rewrites no_membre from the absorbed number to the kept one in
                    // a table where the member number is a plain reference with no uniqueness
                    // issue.
                    Instructions.Add(_Update("bon", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("facture", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("si_entcdecli", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("ts_suivis", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("mvtent", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("adresses", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("cp_carte", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("cachemembre", "no_membre", no_membreConserver, no_membreAFusionner));
                    Instructions.Add(_Update("dorrilix", "no_membre", no_membreConserver, no_membreAFusionner));
                    // For tables where a (mailing, member) or (account, member) pair must stay
                    // unique, UpdateDouble first drops the absorbed member's rows that would
                    // collide and then reassigns the rest.
                    Instructions.Add(UpdateDouble(ContexteMetier, "mailingmembre", "no_mailing", "membre", no_membreConserver, no_membreAFusionner));
                    // Rows in membrenotdouble that name the absorbed member on either side are
                    // removed rather than moved.
                    Instructions.Add(_Delete("membrenotdouble", "no_membre", no_membreAFusionner));
                    Instructions.Add(_Delete("membrenotdouble", "no_membredouble", no_membreAFusionner));
                    Instructions.Add(UpdateDouble(ContexteMetier, "cpt_compte", "compte", "membre", no_membreConserver, no_membreAFusionner));
                    #endregion

                    #region Update/Delete Cartes
                    // Cards are merged per card type so the kept member does not end up with two
                    // cards of one type.
                    Instructions.Add(UpdateCarte(ContexteMetier, no_membreConserver, no_membreAFusionner));
                    #endregion

                    #region gestion du client
                    // The absorbed member's re_client rows are deleted, not transferred.
                    Instructions.Add(_Delete("re_client", "no_membre", no_membreAFusionner));
                    #endregion

                    #region SQL

                    // Set by ReadSQLMembre to true when the absorbed member's motdepasse is not
                    // empty; it then decides whether that member, and its address, are quarantined
                    // instead of deleted.
                    Boolean mail = false;
                    // Queues the update of the kept member's own row: contact fields filled from
                    // the absorbed member where the kept one is empty, totals added.
                    Instructions.Add(ReadSQLMembre(ContexteMetier, no_membreConserver, no_membreAFusionner, ref mail));

                    // Counts the members in the absorbed member's family; a result of 1 means the
                    // absorbed member is alone there, so the family and its address can be merged
                    // as well.
                    Int64 nbNoMembreMemeFamille = ReadSQL(ContexteMetier, string.Format("SELECT Count(*) FROM membre WHERE no_familleclient IN(SELECT no_familleclient FROM membre WHERE no_membre = {0})", no_membreAFusionner));

                    Int64 no_familleClientConserver = ReadSQL(ContexteMetier, string.Format("SELECT no_familleclient FROM membre WHERE no_membre = {0}", no_membreConserver));
                    Int64 no_familleClientAFusionner = ReadSQL(ContexteMetier, string.Format("SELECT no_familleclient FROM membre WHERE no_membre = {0}", no_membreAFusionner));
                    // With other members still in the family, the family and its address are left
                    // in place and only the member is merged.
                    if (nbNoMembreMemeFamille == 1)
                    {
                        Instructions.Add(ReadSQLFamille(ContexteMetier, no_familleClientConserver, no_familleClientAFusionner));
                    }

                    if (nbNoMembreMemeFamille == 1)
                    {
                        // Each family points to one address row through no_adresses, read here for
                        // both families.
                        Int64 no_AdressesConserver = ReadSQL(ContexteMetier, string.Format("SELECT no_adresses FROM familleclient WHERE no_familleclient = {0}", no_familleClientConserver));
                        Int64 no_AdressestAFusionner = ReadSQL(ContexteMetier, string.Format("SELECT no_adresses FROM familleclient WHERE no_familleclient = {0}", no_familleClientAFusionner));

                        // Je ne fait pas d'update adresses table le membre sera supprimer
                        Instructions.Add(_Update("facture", "no_familleclient", no_familleClientConserver, no_familleClientAFusionner));
                        // Accounts linked to the family get the same collision-safe treatment as
                        // those linked to the member.
                        Instructions.Add(UpdateDouble(ContexteMetier, "cpt_compte", "compte", "familleclient", no_familleClientConserver, no_familleClientAFusionner));

                        // Parcels and order addresses pointing at the absorbed family's address
                        // are redirected to the kept address.
                        Instructions.Add(_Update("si_colis", "no_adresses", no_AdressesConserver, no_AdressestAFusionner));
                        Instructions.Add(_Update("si_entcde_adr_liv", "no_adresses", no_AdressesConserver, no_AdressestAFusionner));
                        Instructions.Add(_Update("si_entcdecli", "no_adresses", no_AdressesConserver, no_AdressestAFusionner));

                        Instructions.Add(ReadSQLAdresses(ContexteMetier, no_AdressesConserver, no_AdressestAFusionner));

                        // An absorbed member with a password keeps its address row, quarantined;
                        // otherwise the row is deleted.
                        if (mail)
                        {
                            Instructions.Add(new InstructionUpdate("adresses", new[] { new Field("quarantaine", 1) }, no_AdressestAFusionner.ToString()));
                        }
                        else
                        {
                            Instructions.Add(_Delete("adresses", no_AdressestAFusionner));
                        }
                        // Each mapping records absorbed number → kept number for the table, so
                        // later references to the old number can be resolved.
                        Instructions.Add(_InsertMappage("adresses", no_AdressesConserver, no_AdressestAFusionner));
                    }


                    // A member with a password is quarantined with its mail replaced by a value
                    // built from its number; without one it is deleted.
                    if (mail)
                    {
                        Instructions.Add(new InstructionUpdate("membre", new[] { new Field("quarantaine", 1), new Field("mail", string.Format("{0}@xxx.x", no_membreAFusionner)) }, no_membreAFusionner.ToString()));
                    }
                    else
                    {
                        Instructions.Add(_Delete("membre", no_membreAFusionner));
                    }
                    // The member mapping is queued in both branches, so a quarantined member is
                    // mapped to the kept one as well.
                    Instructions.Add(_InsertMappage("membre", no_membreConserver, no_membreAFusionner));

                    //reparation famille do-not-touch
                    if (nbNoMembreMemeFamille == 1 && !mail)
                    {
                        // The family is removed only when the absorbed member was its sole member
                        // and that member was deleted, not quarantined.
                        Instructions.Add(_Delete("familleclient", no_familleClientAFusionner));
                        Instructions.Add(_InsertMappage("familleclient", no_familleClientConserver, no_familleClientAFusionner));
                    }

                    #endregion

                    #region History Cards

                    // Loads the kept member's cards to note each card type it already holds, then
                    // sends each of them to the replicator as the kept side of the merge.
                    IEnumerable<MetierCarteClient> LMetierCarteClientsCourante = MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, no_membreConserver, null, null, null);
                    HashSet<long> LcarteClientAdded = new HashSet<long>();
                    foreach (MetierCarteClient TmpCarteClient in LMetierCarteClientsCourante)
                    {
                        LcarteClientAdded.Add(TmpCarteClient.GetCarteClientNoTypeCarte());
                        TmpCarteClient.SendToReplicateurHisCarte(ContexteMetier, MetierCarteClient.TypeModification.FixeFusionConserver);
                    }

                    // The absorbed member's cards are still attached to it, because the queued
                    // instructions have not been sent yet. A card whose type the kept member holds
                    // is sent as merged away; any other card is sent as a plain update, since
                    // UpdateCarte just reassigns it.
                    foreach (MetierCarteClient TmpCarteClient in MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, no_membreAFusionner, null, null, null))
                    {
                        TmpCarteClient.SendToReplicateurHisCarte(ContexteMetier, LcarteClientAdded.Contains(TmpCarteClient.GetCarteClientNoTypeCarte()) ? MetierCarteClient.TypeModification.FusionAFusionner : MetierCarteClient.TypeModification.Update);
                    }

                    #endregion

                    #region Send
                    // Touches t_lastmaj of the kept member with local time as the last instruction
                    // of the batch.
                    Instructions.Add(new InsUpdateMagic("membre", new[] { new Field("t_lastmaj", DateTime.Now) }, no_membreConserver));

                    // All queued instructions go to the replicator in one call, in the order they
                    // were added.
                    ContexteMetier.SendToReplicateur(Instructions);
                    ContexteMetier.Commit();
                    #endregion
                }
                catch (CancelException)
                {
                    // A CancelException rolls back and ends the merge without an error reaching
                    // the caller.
                    ContexteMetier.RollBack();
                }
                catch
                {
                    // Any other exception rolls back and is rethrown unchanged.
                    ContexteMetier.RollBack();
                    throw;
                }
            }
        }

        /// <summary>
        /// Finds the RefKey values that occur more than once across both owners, deletes the
        /// absorbed owner's row for each, then moves its remaining rows. Example with tableDouble
        /// "mailingmembre", RefKey "no_mailing", tableFusion "membre": kept member 10 has mailing
        /// 5, absorbed member 20 has mailings 5 and 7. Mailing 5 counts 2, so the row (5, 20) is
        /// deleted, then (7, 20) becomes (7, 10).
        /// </summary>
        private static Instructions UpdateDouble(ContexteMetier ContexteMetier, string tableDouble, string RefKey, string tableFusion, long no_Conserver, long no_AFusionner)
        {
            Instructions Instructions = new Instructions();
            // The words tableFusion, tableDouble and RefKey in the template are replaced
            // textually; tableFusion goes first because its text contains tableDouble's name part
            // only as a different word, and the column becomes no_ followed by the table name.
            foreach (long Refs in ReadSQLliste(ContexteMetier, string.Format("SELECT RefKey, Count(*) FROM tableDouble WHERE no_tableFusion = {0} or  no_tableFusion = {1} GROUP BY RefKey HAVING Count(*) > 1".Replace("tableFusion", tableFusion).Replace("tableDouble", tableDouble).Replace("RefKey", RefKey), no_Conserver, no_AFusionner)))
            {
                // Deletes only the absorbed owner's row for that reference, keeping the kept
                // owner's row.
                Instructions.Add(_Delete(tableDouble, "no_" + tableFusion, RefKey, no_AFusionner, Refs));
            }

            // Queued after the deletes, so only the rows that no longer collide are moved.
            Instructions.Add(_Update(tableDouble, "no_" + tableFusion, no_Conserver, no_AFusionner));

            return Instructions;
        }

        /// <summary>
        /// For each card type both members hold, moves the absorbed card's child rows and counters
        /// to the kept card, deletes the absorbed card and records the mapping; afterwards every
        /// card still on the absorbed member is reassigned.
        /// </summary>
        private static Instructions UpdateCarte(ContexteMetier ContexteMetier, long no_membreConserver, long no_membreAFusionner)
        {
            Instructions Instructions = new Instructions();

            // Groups both members' cards by type; a type with a count above 1 is one both hold, or
            // one member holds twice.
            foreach (long no_TypeCarte in ReadSQLliste(ContexteMetier, string.Format("SELECT no_typecarte, Count(*) FROM carte WHERE no_membre = {0} or  no_membre = {1} GROUP BY no_typecarte HAVING Count(*) > 1", no_membreConserver, no_membreAFusionner)))
            {
                // ReadSQL takes a single value, so if a member held two cards of the type only the
                // first returned is used.
                Int64 no_carteConserver = ReadSQL(ContexteMetier, string.Format("SELECT no_carte FROM carte WHERE no_membre = {0} and no_typecarte = {1}", no_membreConserver, no_TypeCarte));
                Int64 no_carteAFusionner = ReadSQL(ContexteMetier, string.Format("SELECT no_carte FROM carte WHERE no_membre = {0} and no_typecarte = {1}", no_membreAFusionner, no_TypeCarte));

                Instructions.Add(_Update("codecarte", "no_carte", no_carteConserver, no_carteAFusionner));
                Instructions.Add(_Update("ligvte", "no_carte", no_carteConserver, no_carteAFusionner));
                Instructions.Add(_Update("cartepointflottant", "no_carte", no_carteConserver, no_carteAFusionner));
                Instructions.Add(_Update("his_carte", "no_carte", no_carteConserver, no_carteAFusionner));

                // Combines counters and dates into the kept card before the absorbed card's delete
                // is queued.
                Instructions.Add(ReadSQLCarte(ContexteMetier, no_carteConserver, no_carteAFusionner));
                // Deletes by member and type, not by card number, so every absorbed card of that
                // type is removed.
                Instructions.Add(_Delete("carte", "no_membre", "no_typecarte", no_membreAFusionner, no_TypeCarte));
                Instructions.Add(_InsertMappage("carte", no_carteConserver, no_carteAFusionner));
            }

            // Cards whose type the kept member lacks just change owner.
            Instructions.Add(_Update("carte", "no_membre", no_membreConserver, no_membreAFusionner));

            return Instructions;
        }


        /// <summary>
        /// Unboxes the first value the query returns as long, so the query must produce a 64-bit
        /// integer.
        /// </summary>
        private static long ReadSQL(ContexteMetier ContexteMetier, string Query)
        {
            return (long)ContexteMetier.SQLReader(Query);
        }

        /// <summary>
        /// Callers pass two-column GROUP BY queries and use the returned values as the grouped
        /// keys.
        /// </summary>
        private static List<long> ReadSQLliste(ContexteMetier ContexteMetier, string Query)
        {
            return ContexteMetier.SqlList<long>(Query);

        }

        /// <summary>
        /// Builds the update of the kept card from the absorbed card's row; returns null if that
        /// row is not found, because the delegate never runs.
        /// </summary>
        private static Instruction ReadSQLCarte(ContexteMetier ContexteMetier, long no_carteConserver, long no_carteAFusionner)
        {
            Instruction Instruction = null;
            // Last passage and validity dates take the later of both cards, the emission date the
            // earlier one; {0} is the absorbed card and {1} the kept one.
            ContexteMetier.SQLReader(string.Format("SELECT n_article, vente, n_passage, montant_cadeaux, total_vente, total_article, total_passage, n_point,  GREATEST (date_passage, (SELECT date_passage FROM carte WHERE no_carte = {1})), LEAST (date_emit, (SELECT date_emit FROM carte WHERE no_carte = {1})), GREATEST (date_validite, (SELECT date_validite FROM carte WHERE no_carte = {1})), '{2}' FROM carte WHERE no_carte = {0}", no_carteAFusionner, no_carteConserver, "%nil%"), delegate (SQLReaderResult data)
            {
                // A NULL validity date in column 10 is written as the literal "%nil%" instead of a
                // date.
                Field FieldtDateExpire = new Field("date_validite", "%nil%");
                if (!data.DataReader.IsDBNull(10))
                {
                    FieldtDateExpire = new Field("date_validite", data.DataReader.GetDateTime(10));
                }
                // Counters are passed as UField with "+", while the dates are plain Field values
                // set on the kept card.
                Instruction = new InstructionUpdate("carte", new[]
                {
                    new UField("n_article", data.DataReader.GetInt32(0), "+"),
                    new UField("vente", data.DataReader.GetDecimal(1), "+"),
                    new UField("n_passage", data.DataReader.GetInt32(2), "+"),
                    new UField("montant_cadeaux", data.DataReader.GetDecimal(3), "+"),
                    new UField("total_vente", data.DataReader.GetDecimal(4), "+"),
                    new UField("total_article", data.DataReader.GetInt32(5), "+"),
                    new UField("total_passage", data.DataReader.GetInt32(6), "+"),
                    new UField("n_point", data.DataReader.GetInt32(7), "+"),
                    new Field("date_passage", data.DataReader.GetDateTime(8)),
                    new Field("date_emit", data.DataReader.GetDateTime(9)),
                    FieldtDateExpire
                }, no_carteConserver.ToString());
            });

            return Instruction;
        }


        /// <summary>
        /// Reads the absorbed member's row, with subqueries on the kept member, and builds the kept
        /// member's update. It reports through ips whether the absorbed member has a non-empty
        /// password.
        /// </summary>
        private static Instruction ReadSQLMembre(ContexteMetier ContexteMetier, long no_membreConserver, long no_membreAFusionner, ref Boolean ips)
        {
            Instruction Instruction = null;
            Boolean ips2 = false;
            // COALESCE(NULLIF(kept, ''), absorbed) keeps the kept member's value unless it is
            // empty, and NULLIF(…, 0) does the same for zero. Example: kept tel1 '' and absorbed
            // tel1 '0601' give '0601'. Column 26 is the absorbed member's own comptedepart.
            ContexteMetier.SQLReader(string.Format("SELECT COALESCE (NULLIF((SELECT tel1 FROM membre WHERE no_membre = {1}), ''), tel1), t_totalavoir, t_totalcredit, t_totalarrhes, t_totalacompte, t_totalboncad, t_totalchcad, COALESCE (NULLIF((SELECT tel2 FROM membre WHERE no_membre = {1}), ''), tel2), COALESCE (NULLIF((SELECT mail FROM membre WHERE no_membre = {1}), ''), mail), COALESCE (NULLIF((SELECT memo FROM membre WHERE no_membre = {1}), ''), memo), COALESCE (NULLIF((SELECT motdepasse FROM membre WHERE no_membre = {1}), ''), motdepasse), '' , COALESCE (NULLIF((SELECT jj1 FROM membre WHERE no_membre = {1}), 0), jj1), COALESCE (NULLIF((SELECT jj2 FROM membre WHERE no_membre = {1}), 0), jj2), COALESCE (NULLIF((SELECT jj3 FROM membre WHERE no_membre = {1}), 0), jj3), COALESCE (NULLIF((SELECT mm1 FROM membre WHERE no_membre = {1}), 0), mm1), COALESCE (NULLIF((SELECT mm2 FROM membre WHERE no_membre = {1}), 0), mm2), COALESCE (NULLIF((SELECT mm3 FROM membre WHERE no_membre = {1}), 0), mm3), COALESCE (NULLIF((SELECT aa1 FROM membre WHERE no_membre = {1}), 0), aa1), COALESCE (NULLIF((SELECT aa2 FROM membre WHERE no_membre = {1}), 0), aa2), COALESCE (NULLIF((SELECT aa3 FROM membre WHERE no_membre = {1}), 0), aa3), COALESCE (NULLIF((SELECT crit1 FROM membre WHERE no_membre = {1}), 0), crit1), COALESCE (NULLIF((SELECT crit2 FROM membre WHERE no_membre = {1}), 0), crit2), COALESCE (NULLIF((SELECT crit3 FROM membre WHERE no_membre = {1}), 0), crit3), COALESCE (NULLIF((SELECT motdepasse FROM membre WHERE no_membre = {1}), ''), motdepasse), motdepasse, (SELECT comptedepart FROM membre WHERE no_membre = {0}), COALESCE (NULLIF((SELECT tva_intra FROM membre WHERE no_membre = {1}), ''),tva_intra), COALESCE (NULLIF((SELECT code_naf FROM membre WHERE no_membre = {1}), ''),code_naf), COALESCE (NULLIF((SELECT raisonsociale FROM membre WHERE no_membre = {1}), ''),raisonsociale), COALESCE (NULLIF((SELECT siret FROM membre WHERE no_membre = {1}), ''),siret) FROM membre WHERE no_membre = {0} ", no_membreAFusionner, no_membreConserver, "%nil%"), delegate (SQLReaderResult data)
            {
                // Column 11 is not read, and motdepasse is listed twice with the same preference
                // rule (columns 10 and 24).
                Instruction = new InstructionUpdate("membre", new[]
                {
                    new Field("tel1", data.DataReader.GetString(0)),
                    new UField("t_totalavoir", data.DataReader.GetDecimal(1), "+"),
                    new UField("t_totalcredit", data.DataReader.GetDecimal(2), "+"),
                    new UField("t_totalarrhes", data.DataReader.GetDecimal(3), "+"),
                    new UField("t_totalacompte", data.DataReader.GetDecimal(4), "+"),
                    new UField("t_totalboncad", data.DataReader.GetDecimal(5), "+"),
                    new UField("t_totalchcad", data.DataReader.GetDecimal(6), "+"),
                    new Field("tel2", data.DataReader.GetString(7)),
                    new Field("mail", data.DataReader.GetString(8)),
                    new Field("memo", data.DataReader.GetString(9)),
                    new Field("motdepasse", data.DataReader.GetString(10)),
                    new Field("jj1", data.DataReader.GetString(12)),
                    new Field("jj2", data.DataReader.GetString(13)),
                    new Field("jj3", data.DataReader.GetString(14)),
                    new Field("mm1", data.DataReader.GetString(15)),
                    new Field("mm2", data.DataReader.GetString(16)),
                    new Field("mm3", data.DataReader.GetString(17)),
                    new Field("aa1", data.DataReader.GetString(18)),
                    new Field("aa2", data.DataReader.GetString(19)),
                    new Field("aa3", data.DataReader.GetString(20)),
                    new Field("crit1", data.DataReader.GetString(21)),
                    new Field("crit2", data.DataReader.GetString(22)),
                    new Field("crit3", data.DataReader.GetString(23)),
                    new Field("motdepasse", data.DataReader.GetString(24)),
                    new UField("comptedepart", data.DataReader.GetDecimal(26), "+"),
                    new Field("tva_intra", data.DataReader.GetString(27)),
                    new Field("code_naf", data.DataReader.GetString(28)),
                    new Field("raisonsociale", data.DataReader.GetString(29)),
                    new Field("siret", data.DataReader.GetString(30))
                }, no_membreConserver.ToString());
                // Column 25 is the absorbed member's own motdepasse with no fallback, so only that
                // member's password decides the flag.
                ips2 = data.DataReader.GetString(25) != "";
            });
            // Copied out after the reader returns, since a ref parameter cannot be captured by the
            // anonymous delegate.
            ips = ips2;


            return Instruction;
        }



        /// <summary>
        /// Keeps the earlier creation date of the two families and passes the absorbed family's
        /// totals with "+" onto the kept family.
        /// </summary>
        private static Instruction ReadSQLFamille(ContexteMetier ContexteMetier, long no_familleClientConserver, long no_familleClientAFusionner)
        {
            Instruction Instruction = null;
            // {0} is the absorbed family and {1} the kept one; LEAST picks the earlier
            // date_create.
            ContexteMetier.SQLReader(string.Format("SELECT LEAST (date_create, (SELECT date_create FROM familleclient WHERE no_familleclient = {1})), t_totalavoir, t_totalcredit, t_totalarrhes, t_totalacompte, t_totalboncad, t_totalchcad FROM familleclient WHERE no_familleclient = {0}", no_familleClientAFusionner, no_familleClientConserver), delegate (SQLReaderResult data)
            {
                Instruction = new InstructionUpdate("familleclient", new[]
                {
                    new Field("date_create", data.DataReader.GetDateTime(0)),
                    new UField("t_totalavoir", data.DataReader.GetDecimal(1), "+"),
                    new UField("t_totalcredit", data.DataReader.GetDecimal(2), "+"),
                    new UField("t_totalarrhes", data.DataReader.GetDecimal(3), "+"),
                    new UField("t_totalacompte", data.DataReader.GetDecimal(4), "+"),
                    new UField("t_totalboncad", data.DataReader.GetDecimal(5), "+"),
                    new UField("t_totalchcad", data.DataReader.GetDecimal(6), "+")
                }, no_familleClientConserver.ToString());
            });

            return Instruction;
        }

        /// <summary>
        /// Builds the kept address's update: tel1 and fax prefer the kept values unless empty. The
        /// postal lines come as a block from the kept address when its code_postal is not empty,
        /// else all from the absorbed address.
        /// </summary>
        private static Instruction ReadSQLAdresses(ContexteMetier ContexteMetier, long no_AdressesConserver, long no_AdressestAFusionner)
        {
            Instruction Instruction = null;
            // Tying the five postal columns to one code_postal test keeps an address from mixing
            // lines of both rows.
            ContexteMetier.SQLReader(string.Format(@"SELECT COALESCE (NULLIF((SELECT tel1 FROM adresses WHERE no_adresses = {1}), ''), tel1),
COALESCE (NULLIF((SELECT fax FROM adresses WHERE no_adresses = {1}), ''), fax), 
CASE WHEN (SELECT code_postal FROM adresses WHERE no_adresses = {1}) <> '' THEN (SELECT adresse1 FROM adresses WHERE no_adresses = {1}) ELSE adresse1 END, 
CASE WHEN (SELECT code_postal FROM adresses WHERE no_adresses = {1}) <> '' THEN (SELECT adresse2 FROM adresses WHERE no_adresses = {1}) ELSE adresse2 END, 
CASE WHEN (SELECT code_postal FROM adresses WHERE no_adresses = {1}) <> '' THEN (SELECT adresse3 FROM adresses WHERE no_adresses = {1}) ELSE adresse3 END, 
CASE WHEN (SELECT code_postal FROM adresses WHERE no_adresses = {1}) <> '' THEN (SELECT code_postal FROM adresses WHERE no_adresses = {1}) ELSE code_postal END, 
CASE WHEN (SELECT code_postal FROM adresses WHERE no_adresses = {1}) <> '' THEN (SELECT ville FROM adresses WHERE no_adresses = {1}) ELSE ville END  
FROM adresses WHERE no_adresses = {0} ", no_AdressestAFusionner, no_AdressesConserver), delegate (SQLReaderResult data)
            {
                Instruction = new InstructionUpdate("adresses", new[]
                {
                    new Field("tel1", data.DataReader.GetString(0)),
                    new Field("fax", data.DataReader.GetString(1)),
                    new Field("adresse1", data.DataReader.GetString(2)),
                    new Field("adresse2", data.DataReader.GetString(3)),
                    new Field("adresse3", data.DataReader.GetString(4)),
                    new Field("code_postal", data.DataReader.GetString(5)),
                    new Field("ville", data.DataReader.GetString(6))
                }, no_AdressesConserver.ToString());
            });

            return Instruction;
        }

        /// <summary>
        /// Queues "UPDATE Table SET No_Nom = NewNo WHERE No_Nom = OldNo". Example: _Update("bon",
        /// "no_membre", 10, 20) gives the condition "no_membre = {0}" with the field no_membre =
        /// 20, and sets no_membre to 10.
        /// </summary>
        private static Instruction _Update(string Table, string No_Nom, long NewNo, long OldNo)
        {
            // The second format argument is the literal "{0}", so the condition keeps a slot
            // filled from the condition field array.
            InstructionUpdateWithCondition LocalInstruction = new InstructionUpdateWithCondition(Table, new[] { new Field(No_Nom, NewNo) }, string.Format("{0} = {1}", No_Nom, "{0}"), new[] { new Field(No_Nom, OldNo) });
            LocalInstruction.Erreur = false;
            return LocalInstruction;
        }

        /// <summary>
        /// Stores the old number as vno_interne and the new one as rno_interne, with the table
        /// name.
        /// </summary>
        private static Instruction _InsertMappage(string Table, long NewNo, long OldNo)
        {
            return new InstMappage(new[] { new Field("vno_interne", OldNo), new Field("rno_interne", NewNo), new Field("nomtable", Table) });
        }

        /// <summary>
        /// Deletes a row by its number, with Erreur set to false like every other helper
        /// instruction here.
        /// </summary>
        private static Instruction _Delete(string Table, long OldNo)
        {
            InstructionDelete LocalInstruction = new InstructionDelete(Table, OldNo.ToString());
            LocalInstruction.Erreur = false;
            return LocalInstruction;
        }

        /// <summary>
        /// Deletes every row whose No_Nom column equals OldNo.
        /// </summary>
        private static Instruction _Delete(string Table, string No_Nom, long OldNo)
        {
            InstructionDeleteWithCondition LocalInstruction = new InstructionDeleteWithCondition(Table, string.Format("{0} = {1}", No_Nom, "{0}"), new[] { new RepGestionBase.Replication.Field(No_Nom, OldNo) });
            LocalInstruction.Erreur = false;
            return LocalInstruction;
        }

        /// <summary>
        /// Deletes the rows matching both columns, e.g. no_membre = 20 AND no_mailing = 5; "{0}"
        /// and "{1}" stand for the two condition fields in order.
        /// </summary>
        private static Instruction _Delete(string Table, string No_Nom1, string No_Nom2, long OldNo, long Ref)
        {
            InstructionDeleteWithCondition LocalInstruction = new InstructionDeleteWithCondition(Table, string.Format("{0} = {1} AND {2} = {3}", No_Nom1, "{0}", No_Nom2, "{1}"), new[] { new Field(No_Nom1, OldNo), new Field(No_Nom2, Ref) });
            LocalInstruction.Erreur = false;
            return LocalInstruction;
        }

        #endregion


    }

}
