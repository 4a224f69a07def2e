/*
 * Exports data from the local database to semicolon-separated CSV files, one file per store and
 * per kind, and mails them. Run executes up to four independent queries (open orders, sales,
 * stock, remaining order quantities), each turned on by its own switch in _Configuration. Each
 * query is read through a SQLDirectReader handler that starts a new temporary file whenever the
 * store code changes, and records rows it cannot map as error text written once per key. After all
 * queries, the temporary files are moved into the JaldadexExp folder and everything in that folder
 * is mailed; on success the transaction is committed and those folder files are deleted. The order
 * export also queues replicator instructions that tag each exported order, and the sales export
 * advances a stored date so later runs read only newer sales.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.NF525;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ProfilsUser;
using LoadResources;
using norroZo.Outils;
using NetworkLayer.Comm;
using System.Net.Mail;
using System.IO;
using RepGestionBase.SQLCore;
using norroZo.Smtp;
using norroZo.Win;
using TemplateObjet.Datas;
using ICSharpCode.SharpZipLib.Zip;

namespace velleMex
{
	/// <summary>
	/// Scheduled task taking CronArgsJaldadex arguments. The _Configuration object read throughout
	/// Run comes from the base class and holds the export switches, the store list, the
	/// param_referencier number, the day count, the mail address and subject, and the Compta and
	/// ExportMigrate flags.
	/// </summary>
	public class TacheJaldadex: norroZo.Utilitaire.CronTacheWithArgs<CronArgsJaldadex>
	{
		private Dictionary<string, string> _DicLibelle = new Dictionary<string, string>();

		public TacheJaldadex():base()
		{
		}

		#region protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)

		//-------------------------------------------------------------------------------
		/// <summary>Execution de la tâche d'exportation des commandes, ventes, stocks et restes en commande</summary>
		/// <param name="ctx">Contexte de l'application, avec ce contexte il est possible d'envoyer des messages à d'autres procesuss via la variable 'ctx.Daemon'</param>
		/// <param name="OutArgs">Informations d'execution</param>
		protected override void Run(ContexteReplicateur ctx, norroZo.Utilitaire.CronTache.CronTacheRunOutArgs OutArgs)
		{
            // Keys already reported. The set is shared by all four exports, so a missing store
            // code or size mapping goes into serreur once per run even if it appears in several
            // exports. Keys come in three shapes: model-and-size-label pairs, collection labels
            // and local store codes.
            HashSet<string> herr = new HashSet<string>();
            // Accumulated error text. The finally block turns a non-empty value into
            // OutArgs.IsError and OutArgs.Message, so a run with unmapped rows still exports,
            // mails and commits, but is reported as failed.
            StringBuilder serreur = new StringBuilder();
            // Reset first; only the finally block sets it again, and only from serreur.
            OutArgs.IsError = false;
            // Parallel to listeFile: entry i is the temporary path whose content becomes
            // listeFile[i] in JaldadexExp. After the move step, both lists are rebuilt from the
            // folder contents, and on success the finally block deletes every path this list then
            // holds.
            List<string> listeTmpFilename = new List<string>();
			// All work runs in this context transaction. The catch block rolls it back and the
			// finally block commits it.
			ctx.Transaction(true);
			try
			{
                // Final file names, one per temporary file and in the same order, such as a
                // CDEORD-, VENSUI-, STOSUI- or RALSUI- name for one store.
                List<string> listeFile = new List<string>();

                // Plain concatenation, so TmpExePath must end with a directory separator for the
                // folder to sit inside it.
                string repexp = ctx.Daemon.Config.TmpExePath + "JaldadexExp";
                DirectoryInfo direxp = null;
                // direxp is needed later to list the folder for the mail. CreateDirectory returns
                // the DirectoryInfo of the new folder, so either branch leaves it set.
                if (Directory.Exists(repexp))
                {
                    direxp = new DirectoryInfo(repexp);
                }
                else
                {
                    direxp = Directory.CreateDirectory(repexp);
                }
                // Each export is gated by its own switch and writes its own files. All four share
                // herr, serreur and the two file lists.
                if (_Configuration.ExportCde)
                { 
                // Open order lines: one row per order detail whose remaining quantity (ordered
                // minus delivered minus cancelled) is above zero. The ref_magasin, ref_collection
                // and ref_taille joins map the local store, collection and size to the export
                // codes for the configured param_referencier.
                StringBuilder sql = new StringBuilder();
                sql.Append("SELECT ");
                sql.Append(" e.no_entcde, e.date_ent, rm.code_magasin, rc.code_collection, mo.code_modele, substr(rt.code_taille, 5, 3) , e.date_ent, d.qt_cde - d.qt_liv - d.qt_ann, a.no_magasin, ma.code_magasin, col.libelle, lt.libelle ");
                sql.Append("FROM detcde AS d ");
                sql.Append("LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) ");
                sql.Append("LEFT JOIN entcde AS e ON(l.no_entcde = e.no_entcde) ");
                sql.Append("LEFT JOIN collection AS col ON(col.no_collection = e.no_collection) ");
                sql.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                sql.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                sql.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                sql.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                sql.Append("LEFT JOIN modele as mo ON (mo.no_modele = cm.no_modele) ");
                sql.Append("LEFT JOIN param_referencier as pr ON (pr.no_fournisseur = e.no_fournisseur) ");
                sql.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = e.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");
                sql.Append("LEFT JOIN ref_collection as rc ON (rc.no_collection = e.no_collection AND rc.no_param_referencier = pr.no_param_referencier) ");
                // The size mapping matches on the size label and on the model criterion tag as
                // grid code. Column 5 takes three characters from position 5 of code_taille:
                // 'ABCD123X' gives '123'.
                sql.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");
                // Because the quarantaine tests sit in WHERE, a row whose LEFT JOIN to
                // ref_magasin, ref_collection or ref_taille found nothing has NULL there and is
                // dropped, as are quarantined mappings. e.tag = '' keeps only orders not yet
                // tagged, and the interval keeps orders entered within the last NJour days.
                // (flag_type & 3) being 0 or 1 excludes rows whose two low bits are 2 or 3.
                sql.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND e.no_magasin IN({2}) AND (d.qt_cde - d.qt_liv - d.qt_ann) > 0 AND maj = 2 AND ((flag_type & 3) = 0 OR (flag_type & 3) = 1) and (e.date_ent + interval '{1} day' >= now() and e.tag = '') AND rm.quarantaine = 0 AND rc.quarantaine = 0 AND rt.quarantaine = 0 ", EchapperSQL(_Configuration.No_Param_Referencier), EchapperSQL(_Configuration.NJour), StringSQL.GenerationIN(_Configuration.ListMagasin.AsEnumerable()));
                // Sorting by store code and then by order keeps each store's rows together, so
                // each store gets a single file. It also keeps each order's lines adjacent, which
                // the tag reset relies on.
                sql.Append("ORDER BY rm.code_magasin, e.no_entcde, l.no_ligcde, d.no_detcde ");

                // State carried across rows by the handler: the current store code, the current
                // order number and its tag, and the open writer.
                string oldmagasin = "";
                long oldentcde = 0;
                string tag = "";
                StreamWriter flux = null;
                // Tag updates grouped by the article's store number (column 8). They are sent in
                // batches only after all rows have been read.
                Dictionary<string, Instructions> dicins = new Dictionary<string, Instructions>();
                SQLDirectReader g = new SQLDirectReader(ctx.Pool, sql.ToString());
                // The handler receives the reader and its result and consumes every row itself,
                // updating the writer and order state captured from the enclosing method.
                g.DatasTraitment += (Reader, SqlDataResult) =>
                    {
                        try
                        {
                            // Each row first calls CancelCheck on the reader cast to
                            // ProgressTraitment, so cancellation is checked between rows.
                            while (SqlDataResult.DataReader.Read())
                            {
                                ((ProgressTraitment)Reader).CancelCheck();


                                // Column 2 is the mapped store code. An empty code goes to the
                                // error branch, keyed by the local store code in column 9.
                                string magasin = SqlDataResult.DataReader.GetString(2);
                                if (magasin != "" && magasin != null)
                                {
                                    // Despite its name, modele holds column 5, the size code cut
                                    // from ref_taille. An empty value means the size has no usable
                                    // mapping and is reported once per model code and size label.
                                    string modele = SqlDataResult.DataReader.GetString(5);
                                    if (modele == "" || modele == null)
                                    {
                                        string cle = string.Format("{0}-{1}", SqlDataResult.DataReader.GetString(4), SqlDataResult.DataReader.GetString(11));
                                        if (!herr.Contains(cle))
                                        {
                                            serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", SqlDataResult.DataReader.GetString(4), SqlDataResult.DataReader.GetString(11));
                                            herr.Add(cle);
                                        }
                                    }
                                    else
                                    {
                                        // Column 3 is the mapped collection code, written as the
                                        // season field. An empty one is reported once per
                                        // collection label from column 10.
                                        string saison = SqlDataResult.DataReader.GetString(3);
                                        if (saison == "" || saison == null)
                                        {
                                            if (!herr.Contains(SqlDataResult.DataReader.GetString(10)))
                                            {
                                                serreur.AppendFormat("Code de saison Jaldadex inconnue pour la collection{0}\n", SqlDataResult.DataReader.GetString(10));
                                                herr.Add(SqlDataResult.DataReader.GetString(10));
                                            }
                                        }
                                        else
                                        {
                                            // A new order number clears the tag, so the first line
                                            // of each order computes and queues a new one.
                                            long entcde = SqlDataResult.DataReader.GetInt64(0);
                                            if (entcde != oldentcde)
                                            {
                                                tag = "";
                                                oldentcde = entcde;
                                            }
                                            // A change of store code closes the previous writer
                                            // and starts a new temporary file. The final name is
                                            // recorded at the same index for the later move.
                                            if (oldmagasin != magasin)
                                            {
                                                // On ferme le fichier precedent
                                                if (flux != null) flux.Close();
                                                // The order export takes its temporary name from the
                                                // daemon, while the other three exports use
                                                // ctx.GetTempFilename.
                                                string tmpfilename = ((NetworkLayer.Comm.VNWDaemon)ctx.Daemon).GetNewTmpFilename();
                                                // The name is the prefix (CDERAL when ExportMigrate
                                                // is set, otherwise CDEORD), the store code as five
                                                // digits, and the current time to the minute. Store
                                                // '42' gives 'CDEORD-00042-' followed by
                                                // yyyyMMddHHmm and '.csv'. Convert.ToInt32 throws
                                                // FormatException on a non-numeric store code.
                                                string filename = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", _Configuration.ExportMigrate ? "CDERAL" : "CDEORD", Convert.ToInt32(magasin.Trim()), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                                                listeTmpFilename.Add(tmpfilename);
                                                listeFile.Add(filename);
                                                oldmagasin = magasin;
                                                // Encoding.ASCII writes any non-ASCII character as
                                                // '?'.
                                                flux = new StreamWriter(tmpfilename, false, Encoding.ASCII);
                                                // One NF525 audit entry per file created.
                                                ctx.Logs.NF525.Audit110_ExportationDonnees($"Exportation commande Jaldadex dans le fichier : {filename}");
                                            }

                                            DateTime dateent = SqlDataResult.DataReader.GetDateTime(1);
                                            // Column 6 is e.date_ent again, so both date fields of
                                            // the line carry the order entry date.
                                            DateTime lastmodif = SqlDataResult.DataReader.GetDateTime(6);
                                            // Only the first line of each order computes the tag
                                            // and queues the database update.
                                            if (tag == "")
                                            {
                                                // The CSV uses the tag as RetourHex returns it, with
                                                // upper-case hex digits, while the update stores it
                                                // lower-cased in entcde.tag. Once that value is
                                                // present, the e.tag = '' filter excludes the order
                                                // from later runs.
                                                tag = RetourHex(entcde);
                                                // The key is column 8, the article's store number
                                                // read as text. Its instructions go to the
                                                // replicator addressed to that key.
                                                string codemagasin = SqlDataResult.DataReader.GetString(8);
                                                if (!dicins.ContainsKey(codemagasin))
                                                    dicins.Add(codemagasin, new Instructions());
                                                dicins[codemagasin].Add(new InsUpdateMagic("entcde", new Field("tag", tag.ToLower()), entcde.ToString()));
                                            }
                                            // Line layout, separated by ';': '00', tag padded
                                            // right to 10, entry date, five-digit store,
                                            // upper-cased season, model code, size, date,
                                            // remaining quantity.
                                            StringBuilder row = new StringBuilder();
                                            row.Append("00");
                                            row.Append(";");
                                            row.Append(tag.PadRight(10));
                                            row.Append(";");
                                            // '00' pads only to a minimum of two digits, so the
                                            // year keeps all four: day 5 and month 3 give '05/03/'
                                            // followed by the full year.
                                            row.AppendFormat("{0:00}/{1:00}/{2:00}", dateent.Day, dateent.Month, dateent.Year);
                                            row.Append(";");
                                            row.AppendFormat("{0:00000}", Convert.ToInt32(magasin.Trim()));
                                            row.Append(";");
                                            row.Append(saison.Trim().ToUpper());
                                            row.Append(";");
                                            row.Append(SqlDataResult.DataReader.GetString(4).Trim());
                                            row.Append(";");
                                            row.Append(modele.Trim());
                                            row.Append(";");
                                            row.AppendFormat("{0:00}/{1:00}/{2:00}", lastmodif.Day, lastmodif.Month, lastmodif.Year);
                                            row.Append(";");
                                            // At least three digits: 7 gives '007', while 1234
                                            // stays '1234'.
                                            row.AppendFormat("{0:000}", SqlDataResult.DataReader.GetInt32(7));
                                            flux.WriteLine(row.ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    // Reported once per local store code from column 9.
                                    if (!herr.Contains(SqlDataResult.DataReader.GetString(9)))
                                    {
                                        serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", SqlDataResult.DataReader.GetString(9));
                                        herr.Add(SqlDataResult.DataReader.GetString(9));
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs even when a row throws, so the last file is closed. Earlier
                            // files were closed on each store change.
                            if (flux != null) flux.Close();
                        }
                        // Runs after all rows are read, and only when the reading loop ended
                        // without an exception.
                        foreach (KeyValuePair<string, Instructions> kvp in dicins)
                        {
                            Instructions ins = new Instructions();
                            foreach (Instruction value in kvp.Value)
                            {
                                ins.Add(value);
                                // The check follows Add, so full batches hold 41 instructions: 100
                                // queued updates go out as 41, 41 and 18.
                                if (ins.Count > 40)
                                {
                                    ctx.SendToReplicateur(ins, RepPriorities.InternalPriorite, JobTypes.UpdateMagasin, new string[] { kvp.Key }, false, false);
                                    ins.Clear();
                                }
                            }
                            // Sends what is left of each store's list.
                            if (ins.Count > 0)
                            {
                                ctx.SendToReplicateur(ins, RepPriorities.InternalPriorite, JobTypes.UpdateMagasin, new string[] { kvp.Key }, false, false);
                                ins.Clear();
                            }
                        }
                    };
                g.Execute(ctx.ProgressTraitment);
                }
                // Newest t_lastmodif among the sales lines written. It stays MinValue when no
                // sales line is written, and the stored date is then left as it was.
                DateTime t_lastmodif = DateTime.MinValue;
                if (_Configuration.ExportVente)
                {
                    // Sales lines. GROUP BY includes no_entvte, no_ligvte and no_detvte, so each
                    // group is one detail line and the sums are that line's quantity, quantity
                    // times unit price, and pvt. param_referencier is reached through the model's
                    // brand via lienfourmarque, not through a header.
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT ");
                    sql.Append(" e.date_vte, rm.code_magasin, mo.code_modele, substr(rt.code_taille, 5, 3), sum(d.qt_vte), sum(d.qt_vte * d.pv) , sum(d.pvt), ma.code_magasin, lt.libelle, e.t_lastmodif ");
                    sql.Append("FROM detvte AS d ");
                    sql.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
                    sql.Append("LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) ");
                    sql.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                    sql.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                    sql.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                    sql.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                    sql.Append("LEFT JOIN modele as mo ON (mo.no_modele = cm.no_modele) ");
                    sql.Append("LEFT JOIN lienfourmarque as lfm ON (lfm.no_marque = mo.no_marque) ");
                    sql.Append("LEFT JOIN param_referencier as pr ON (pr.no_fournisseur = lfm.no_fournisseur) ");
                    sql.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = e.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");                    
                    sql.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");
                    // e.{2} tests the boolean column compta or cloture, depending on
                    // _Configuration.Compta. The lower bound is the user parameter datevteeram, or
                    // a fixed early timestamp when it is empty, so the first run reads all past
                    // sales. This query has no ref_collection join.
                    sql.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND e.no_magasin IN({3}) AND d.qt_vte <> 0 and e.{2} AND e.t_lastmodif >= '{1}' AND rm.quarantaine = 0 AND rt.quarantaine = 0 ", EchapperSQL(_Configuration.No_Param_Referencier), ctx.UserParams.GetString("datevteeram") == "" ? StringSQL.FormatSQLDateTime(new DateTime(1990, 1, 1, 1, 1, 1)) : EchapperSQL(ctx.UserParams.GetString("datevteeram")), _Configuration.Compta ? "compta" : "cloture", StringSQL.GenerationIN(_Configuration.ListMagasin.AsEnumerable()));
                    sql.Append("GROUP BY e.date_vte, rm.code_magasin,  mo.code_modele, substr(rt.code_taille, 5, 3), e.no_entvte, l.no_ligvte, d.no_detvte, ma.code_magasin, lt.libelle ");
                    // Sorting by store code keeps each store's rows together, giving one file per
                    // store.
                    sql.Append("ORDER BY rm.code_magasin, e.no_entvte, l.no_ligvte, d.no_detvte ");

                    string oldmagasin = "";
                    StreamWriter flux = null;
                    Instructions ins = new Instructions();
                    SQLDirectReader g = new SQLDirectReader(ctx.Pool, sql.ToString());
                    // Same handler shape as the order export, without tags or replicator
                    // instructions.
                    g.DatasTraitment += (Reader, SqlDataResult) =>
                    {
                        try
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                ((ProgressTraitment)Reader).CancelCheck();


                                // Column 1 is the mapped store code; an empty one is reported by
                                // the local code in column 7.
                                string magasin = SqlDataResult.DataReader.GetString(1);
                                if (magasin != "" && magasin != null)
                                {
                                    // Column 3 is the size code. An empty one is reported once per
                                    // model code and size label.
                                    string modele = SqlDataResult.DataReader.GetString(3);
                                    if (modele == "" || modele == null)
                                    {
                                        string cle = string.Format("{0}-{1}", SqlDataResult.DataReader.GetString(2), SqlDataResult.DataReader.GetString(8));
                                        if (!herr.Contains(cle))
                                        {
                                            serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", SqlDataResult.DataReader.GetString(2), SqlDataResult.DataReader.GetString(8));
                                            herr.Add(cle);
                                        }
                                    }
                                    else
                                    {
                                        // Only lines that pass the store and size checks move the
                                        // bound. Skipped sales whose t_lastmodif falls below the
                                        // stored bound are not read again.
                                        if (t_lastmodif < SqlDataResult.DataReader.GetDateTime(9))
                                            t_lastmodif = SqlDataResult.DataReader.GetDateTime(9);
                                        if (oldmagasin != magasin)
                                        {
                                            // On ferme le fichier precedent
                                            if (flux != null) flux.Close();
                                            // Temporary name from the context, moved into
                                            // JaldadexExp later.
                                            string tmpfilename = ctx.GetTempFilename();
                                            // Same name pattern as the order files, with the
                                            // VENSUI prefix.
                                            string filename = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "VENSUI", Convert.ToInt32(magasin.Trim()), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                                            listeTmpFilename.Add(tmpfilename);
                                            listeFile.Add(filename);
                                            oldmagasin = magasin;
                                            flux = new StreamWriter(tmpfilename, false, Encoding.ASCII);
                                            ctx.Logs.NF525.Audit110_ExportationDonnees($"Exportation vente Jaldadex dans le fichier : {filename}");
                                        }

                                        // Line layout, separated by ';': '00', store, sale date,
                                        // model code, size, signed quantity, then two signed
                                        // amounts in hundredths.
                                        DateTime datevte = SqlDataResult.DataReader.GetDateTime(0);

                                        StringBuilder row = new StringBuilder();
                                        row.Append("00");
                                        row.Append(";");
                                        row.AppendFormat("{0:00000}", Convert.ToInt32(magasin.Trim()));
                                        row.Append(";");
                                        row.AppendFormat("{0:00}/{1:00}/{2:00}", datevte.Day, datevte.Month, datevte.Year);
                                        row.Append(";");
                                        row.Append(SqlDataResult.DataReader.GetString(2).Trim());
                                        row.Append(";");
                                        row.Append(modele.Trim());
                                        row.Append(";");
                                        // The sign is always written: 3 gives '+00003', -2 gives
                                        // '-00002', and zero gives '+00000'.
                                        row.AppendFormat("{0:+00000;-00000;+00000}", SqlDataResult.DataReader.GetInt32(4));
                                        row.Append(";");
                                        // Amounts are multiplied by 100 and written as signed
                                        // ten-digit integers: 12.34 gives '+0000001234', and -5.5
                                        // gives '-0000000550'.
                                        row.AppendFormat("{0:+0000000000;-0000000000;+0000000000}", SqlDataResult.DataReader.GetDecimal(5) * 100);
                                        row.Append(";");
                                        // Column 6, the sum of pvt, uses the same encoding.
                                        row.AppendFormat("{0:+0000000000;-0000000000;+0000000000}", SqlDataResult.DataReader.GetDecimal(6) * 100);
                                        flux.WriteLine(row.ToString());
                                    }
                                }
                                else
                                {
                                    // Reported once per local store code.
                                    if (!herr.Contains(SqlDataResult.DataReader.GetString(7)))
                                    {
                                        serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", SqlDataResult.DataReader.GetString(7));
                                        herr.Add(SqlDataResult.DataReader.GetString(7));
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Closes the last store's file, even when a row throws.
                            if (flux != null) flux.Close();
                        }
                    };
                    g.Execute(ctx.ProgressTraitment);
                }
                if (_Configuration.ExportStock)
                {
                    // Current stock per article with stock above zero, for the listed stores. The
                    // store filter and the ref_magasin join use the article's own store, since no
                    // order or sale header is involved.
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT ");
                    sql.Append(" rm.code_magasin,  mo.code_modele, substr(rt.code_taille, 5, 3), a.stock, ma.code_magasin, lt.libelle ");
                    sql.Append("FROM article AS a  ");
                    sql.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                    sql.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                    sql.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                    sql.Append("LEFT JOIN modele as mo ON (mo.no_modele = cm.no_modele) ");
                    sql.Append("LEFT JOIN lienfourmarque as lfm ON (lfm.no_marque = mo.no_marque) ");
                    sql.Append("LEFT JOIN param_referencier as pr ON (pr.no_fournisseur = lfm.no_fournisseur) ");
                    sql.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = a.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");
                    sql.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");
                    sql.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND ma.no_magasin IN({1}) AND  a.stock > 0  AND rm.quarantaine = 0 AND rt.quarantaine = 0 ", EchapperSQL(_Configuration.No_Param_Referencier), StringSQL.GenerationIN(_Configuration.ListMagasin.AsEnumerable()));
                    // Sorting by store code gives one file per store.
                    sql.Append("ORDER BY rm.code_magasin");

                    string oldmagasin = "";
                    StreamWriter flux = null;
                    Instructions ins = new Instructions();
                    SQLDirectReader g = new SQLDirectReader(ctx.Pool, sql.ToString());
                    // Same handler shape, one line per article.
                    g.DatasTraitment += (Reader, SqlDataResult) =>
                    {
                        try
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                ((ProgressTraitment)Reader).CancelCheck();


                                // Column 0 is the mapped store code and column 2 the size code;
                                // empty values are reported through columns 4, 1 and 5.
                                string magasin = SqlDataResult.DataReader.GetString(0);
                                if (magasin != "" && magasin != null)
                                {
                                    string modele = SqlDataResult.DataReader.GetString(2);
                                    if (modele == "" || modele == null)
                                    {
                                        string cle = string.Format("{0}-{1}", SqlDataResult.DataReader.GetString(1), SqlDataResult.DataReader.GetString(5));
                                        if (!herr.Contains(cle))
                                        {
                                            serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", SqlDataResult.DataReader.GetString(1), SqlDataResult.DataReader.GetString(5));
                                            herr.Add(cle);
                                        }
                                    }
                                    else
                                    {
                                        if (oldmagasin != magasin)
                                        {
                                            // On ferme le fichier precedent
                                            if (flux != null) flux.Close();
                                            string tmpfilename = ctx.GetTempFilename();
                                            // Same name pattern, with the STOSUI prefix.
                                            string filename = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "STOSUI", Convert.ToInt32(magasin.Trim()), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                                            listeTmpFilename.Add(tmpfilename);
                                            listeFile.Add(filename);
                                            oldmagasin = magasin;
                                            flux = new StreamWriter(tmpfilename, false, Encoding.ASCII);
                                            ctx.Logs.NF525.Audit110_ExportationDonnees($"Exportation stock Jaldadex dans le fichier : {filename}");
                                        }


                                        // Line layout, separated by ';': '00', store, run date,
                                        // model code, size, stock.
                                        StringBuilder row = new StringBuilder();
                                        row.Append("00");
                                        row.Append(";");
                                        // No Trim here; Convert.ToInt32 still accepts surrounding
                                        // white space.
                                        row.AppendFormat("{0:00000}", Convert.ToInt32(magasin));
                                        row.Append(";");
                                        // The date field is the day of the run, not a value from
                                        // the database.
                                        row.AppendFormat("{0:00}/{1:00}/{2:00}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
                                        row.Append(";");
                                        row.Append(SqlDataResult.DataReader.GetString(1).Trim());
                                        row.Append(";");
                                        row.Append(modele.Trim());
                                        row.Append(";");
                                        // Stock is above zero by the WHERE clause, so the field
                                        // always starts with '+': 12 gives '+00012'.
                                        row.AppendFormat("{0:+00000;-00000;+00000}", SqlDataResult.DataReader.GetInt32(3));
                                        flux.WriteLine(row.ToString());
                                    }
                                }
                                else
                                {
                                    if (!herr.Contains(SqlDataResult.DataReader.GetString(4)))
                                    {
                                        serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", SqlDataResult.DataReader.GetString(4));
                                        herr.Add(SqlDataResult.DataReader.GetString(4));
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (flux != null) flux.Close();
                        }
                    };
                    g.Execute(ctx.ProgressTraitment);
                }
                if (_Configuration.ExportReste)
                {
                    // Remaining quantities summed per store, collection, model and size.
                    // rc.code_collection is in GROUP BY but not selected, so the same model and
                    // size in two collections gives two lines. Unlike the order export, there is
                    // no entry-date window and no e.tag filter.
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT ");
                    sql.Append(" rm.code_magasin, mo.code_modele, substr(rt.code_taille, 5, 3), SUM(d.qt_cde - d.qt_liv - d.qt_ann), ma.code_magasin, lt.libelle ");
                    sql.Append("FROM detcde AS d ");
                    sql.Append("LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) ");
                    sql.Append("LEFT JOIN entcde AS e ON(l.no_entcde = e.no_entcde) ");
                    sql.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                    sql.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                    sql.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                    sql.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                    sql.Append("LEFT JOIN modele as mo ON (mo.no_modele = cm.no_modele) ");
                    sql.Append("LEFT JOIN param_referencier as pr ON (pr.no_fournisseur = e.no_fournisseur) ");
                    sql.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = e.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");
                    sql.Append("LEFT JOIN ref_collection as rc ON (rc.no_collection = e.no_collection AND rc.no_param_referencier = pr.no_param_referencier) ");
                    sql.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");
                    // The same row filters as the order export, minus the date window and the tag
                    // test, so already-tagged orders still count here.
                    sql.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND e.no_magasin IN({1}) AND (d.qt_cde - d.qt_liv - d.qt_ann) > 0 AND maj = 2 AND ((flag_type & 3) = 0 OR (flag_type & 3) = 1) AND rm.quarantaine = 0 AND rc.quarantaine = 0 AND rt.quarantaine = 0 ", EchapperSQL(_Configuration.No_Param_Referencier), StringSQL.GenerationIN(_Configuration.ListMagasin.AsEnumerable()));
                    sql.Append("GROUP BY rm.code_magasin, rc.code_collection, mo.code_modele, substr(rt.code_taille, 5, 3), ma.code_magasin, lt.libelle  ");
                    sql.Append("ORDER BY rm.code_magasin ");

                    string oldmagasin = "";
                    StreamWriter flux = null;
                    Instructions ins = new Instructions();
                    SQLDirectReader g = new SQLDirectReader(ctx.Pool, sql.ToString());
                    g.DatasTraitment += (Reader, SqlDataResult) =>
                    {
                        try
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                ((ProgressTraitment)Reader).CancelCheck();


                                string magasin = SqlDataResult.DataReader.GetString(0);
                                if (magasin != "" && magasin != null)
                                {
                                    string modele = SqlDataResult.DataReader.GetString(2);
                                    if (modele == "" || modele == null)
                                    {
                                        string cle = string.Format("{0}-{1}", SqlDataResult.DataReader.GetString(1), SqlDataResult.DataReader.GetString(5));
                                        if (!herr.Contains(cle))
                                        {
                                            serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", SqlDataResult.DataReader.GetString(1), SqlDataResult.DataReader.GetString(5));
                                            herr.Add(cle);
                                        }
                                    }
                                    else
                                    {
                                        // A new file is started whenever the store code changes.
                                        if (oldmagasin != magasin)
                                        {
                                            // On ferme le fichier precedent
                                            if (flux != null) flux.Close();
                                            string tmpfilename = ctx.GetTempFilename();
                                            // Same name pattern, with the RALSUI prefix.
                                            string filename = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "RALSUI", Convert.ToInt32(magasin.Trim()), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                                            listeTmpFilename.Add(tmpfilename);
                                            listeFile.Add(filename);
                                            oldmagasin = magasin;
                                            flux = new StreamWriter(tmpfilename, false, Encoding.ASCII);
                                            ctx.Logs.NF525.Audit110_ExportationDonnees($"Exportation des restes en commande Jaldadex dans le fichier : {filename}");

                                        }

                                        // Line layout, separated by ';': '00', store, run date,
                                        // model code, size, remaining quantity.
                                        StringBuilder row = new StringBuilder();
                                        row.Append("00");
                                        row.Append(";");
                                        row.AppendFormat("{0:00000}", Convert.ToInt32(magasin.Trim()));
                                        row.Append(";");
                                        row.AppendFormat("{0:00}/{1:00}/{2:00}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
                                        row.Append(";");
                                        row.Append(SqlDataResult.DataReader.GetString(1).Trim());
                                        row.Append(";");
                                        row.Append(modele.Trim());
                                        row.Append(";");
                                        // With two sections, zero would use the first and print
                                        // '+00000', but each sum is above zero because every
                                        // summed row is: 4 gives '+00004'.
                                        row.AppendFormat("{0:+00000;-00000}", SqlDataResult.DataReader.GetInt32(3));
                                        flux.WriteLine(row.ToString());
                                    }
                                }
                                else
                                {
                                    if (!herr.Contains(SqlDataResult.DataReader.GetString(4)))
                                    {
                                        serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", SqlDataResult.DataReader.GetString(4));
                                        herr.Add(SqlDataResult.DataReader.GetString(4));
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Closes the last store's file, even when a row throws.
                            if (flux != null) flux.Close();
                        }
                    };
                    g.Execute(ctx.ProgressTraitment);
                }
                // Files are first written to temporary names and moved into JaldadexExp only after
                // every export has finished. A failure mid-run therefore leaves no partial file in
                // the folder.
                for (int index = 0; index < listeTmpFilename.Count; index++)
                {
                    string sourceFileName = listeTmpFilename[index];
                    string destFileName = repexp + Path.DirectorySeparatorChar + listeFile[index];
                    // File.Move throws IOException when the destination already exists, such as a
                    // file with the same prefix, store and minute still in the folder.
                    File.Move(sourceFileName, destFileName);
                }
                // The mail attaches every file present in JaldadexExp, including files left from
                // earlier runs, not only the ones produced now.
                FileInfo[] lfi = direxp.GetFiles();
                // Both lists are reused as the attachment list: full path and bare name of each
                // folder file. From here on, the finally block deletes these folder files rather
                // than the temporary ones.
                listeTmpFilename.Clear();
                listeFile.Clear();
                foreach (FileInfo fi in lfi)
                {
                    listeTmpFilename.Add(fi.FullName);
                    listeFile.Add(fi.Name);
                }
                 // HTML body, with each text passed through LoadPack for translation.
                 StringBuilder body = new StringBuilder();
                body.AppendLine("<p class=\"hello\">");
                body.AppendLine(LoadPack.Translate("Bonjour,"));
                body.AppendLine("</p>");
                body.AppendLine("<p>");
                body.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
                body.AppendLine("</p>");
                body.AppendLine("<p>");
                body.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                body.AppendLine("</p>");
                body.AppendLine("<p class=\"sign\">");
                body.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
                body.AppendLine("</p>");
                string subject = _Configuration.EmailSubject;
                // A configured subject is used as it is; only an empty one is replaced by the
                // default.
                if (subject == string.Empty)
                    subject = LoadPack.Translate("Exportation de données Polaris terminée");
                // Called even when the folder holds no file. Paths and display names are passed as
                // parallel arrays in the same order.
                SendFiles(ctx, _Configuration.URL, _Configuration.EmailAddress, base.NoProfil, "", subject, body.ToString(), listeTmpFilename.ToArray(), listeFile.ToArray(), true, false);

                
                // Runs only after SendFiles returns, so an exception while mailing leaves
                // datevteeram unchanged. One second is added because the next query uses >=: a
                // newest value T is stored as T plus one second.
                if (t_lastmodif != DateTime.MinValue)
                {
                    ctx.UserParams.SetValue("datevteeram", StringSQL.FormatSQLDateTime(t_lastmodif.AddSeconds(1)));
                    ctx.UserParams.Sauvegarde(ctx);
                }
				return;
			}
			catch
			{
				// Rolls back the context transaction before the exception is rethrown.
				ctx.RollBack();
				// Clearing ctx makes the finally block skip both Commit and the file deletion.
				// After a failure, any files already moved stay in JaldadexExp and are attached to
				// the next run's mail.
				ctx = null;
				throw ;
			}
			finally
			{
				// ctx is still set here only on the success path.
				if (ctx != null)
				{
					ctx.Commit();
                    // listeTmpFilename now holds the JaldadexExp files that were mailed, so the
                    // folder is emptied of them.
                    foreach (string file in listeTmpFilename)
                        File.Delete(file);
				}
                // Checked on both paths, so collected mapping errors are reported even while an
                // exception is being rethrown.
                if (serreur.Length > 0)
                {
                    OutArgs.IsError = true;
                    OutArgs.Message = serreur.ToString();
                }
            }
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal; null gives an
		/// empty string. It is used for the param_referencier number, for the day count inside the
		/// interval literal, and for the stored datevteeram.
		/// </summary>
		private static string EchapperSQL(object valeur)
		{
			if (valeur == null) return "";
			string texte = valeur.ToString();
			return texte == null ? "" : texte.Replace("'", "''");
		}

		/// <summary>
		/// Builds an order tag from an order number, with the low part first, so tags do not sort
		/// in numeric order. For numbers below 2^40 the ten digits keep every bit; higher bits fall
		/// outside the seven digits kept for the upper part.
		/// </summary>
		private string RetourHex(long Code)
		{
			// The mask keeps the low 12 bits, so hexa1 is at most 0xFFF (3 hex digits).
			string hexa1 = ChaineHexa(Code & 0b00000000111111111111);
			string hexa2 = ChaineHexa(Code >> 12);
			// Keeps the last 3 hex digits of the low 12 bits and the last 7 hex digits of the
			// rest, each left-padded with '0', so the tag is always 10 characters. Example: Code
			// 20000 gives low bits 3616 = "E20" and 20000 >> 12 = 4 = "0000004", so the tag is
			// "E200000004".
			return hexa1.Substring(Math.Max(0, hexa1.Length - 3), Math.Min(hexa1.Length, 3)).PadLeft(3, '0') + hexa2.Substring(Math.Max(0, hexa2.Length - 7), Math.Min(hexa2.Length, 7)).PadLeft(7, '0');
		}

		/// <summary>
		/// Upper-case hexadecimal with no padding; RetourHex adds the padding.
		/// </summary>
		private string ChaineHexa(long Code)
		{
			return String.Format("{0:X}", Code);
		}

		#endregion

	}
}
