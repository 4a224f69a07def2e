/*
 * Runs a configured data export. It builds SQL text from the configured query blocks, runs that
 * SQL and writes each row as a delimited text line to a temporary file. It then sends the files by
 * FTP or email through SendFiles and deletes them. When the configured file name contains a {mag:
 * token, the run first reads the store list through the same user filter. It then produces one
 * file per store, restricting the filter to that store each time; otherwise it produces a single
 * file with no store restriction. Format and Encapsulate turn each field into text according to
 * the encapsulation mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norroZo.Utilitaire;
using norroZo;
using logger;
using RepGestionBase;
using LoadResources;
using System.IO;
using NetworkLayer;
using NetworkLayer.Utilitaires;
using RepGestionSQL;
using TemplateObjet;

namespace EditionsSpec.Cron
{
    /// <summary>
    /// Settings come from _Configuration, an ExportCronArgs. The separateur field is set at the
    /// start of Run and then read by the row writer.
    /// </summary>
    public class Export : CronTacheWithArgs<ExportCronArgs>
    {
        /// <summary>
        /// Raised right after the configured XML filter is loaded. It fires once for the store
        /// query when one runs and again for the export queries, so a subscriber can adjust the
        /// filter before SQL is generated from it.
        /// </summary>
        public delegate void FilterEventHandler(Export Source, Filters.FilterComponent GeneratedFilter);

        public event FilterEventHandler AfterFilterCreated;

        /// <summary>
        /// Converts one field value to text with the invariant culture, so 3.5 stays 3.5 whatever
        /// the server locale, and null becomes an empty string. In Auto mode only string values
        /// have the encapsulator doubled. In Always mode every value's text has it doubled, so with
        /// '"' the value a"b becomes a""b. Never leaves the text as is.
        /// </summary>
        private string Format(object Data)
        {
            switch (_Configuration.TypeEncapsulation)
            {
                case ExportTypeEncapsulationChamps.Auto: if (Data != null) { if (Data is string) { return Convert.ToString(Data, System.Globalization.CultureInfo.InvariantCulture).Replace(_Configuration.Encapsulateur.ToString(), _Configuration.Encapsulateur.ToString() + _Configuration.Encapsulateur.ToString()); } else return Convert.ToString(Data, System.Globalization.CultureInfo.InvariantCulture); } else return "";
                case ExportTypeEncapsulationChamps.Always: if (Data == null) Data = ""; return Convert.ToString(Data, System.Globalization.CultureInfo.InvariantCulture).Replace(_Configuration.Encapsulateur.ToString(), _Configuration.Encapsulateur.ToString() + _Configuration.Encapsulateur.ToString());
                case ExportTypeEncapsulationChamps.Never: if (Data == null) Data = ""; return Convert.ToString(Data, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    throw new NotSupportedException(LoadPack.StringFormat("La méthode d'encapsulation «{0}» n'est pas gérée par le système !", _Configuration.TypeEncapsulation));
            }
        }

        /// <summary>
        /// Wraps the result of Format in the encapsulator. Auto wraps only strings, so a number or
        /// a null is written bare. Always wraps every field, including null, which gives an empty
        /// pair such as "". Never wraps nothing. An unknown mode throws NotSupportedException from
        /// both methods.
        /// </summary>
        private string Encapsulate(object Data)
        {
            switch (_Configuration.TypeEncapsulation)
            {
                case ExportTypeEncapsulationChamps.Auto: if (Data is string) return _Configuration.Encapsulateur.ToString() + Format(Data) + _Configuration.Encapsulateur.ToString(); else return Format(Data);
                case ExportTypeEncapsulationChamps.Always: return _Configuration.Encapsulateur.ToString() + Format(Data) + _Configuration.Encapsulateur.ToString();
                case ExportTypeEncapsulationChamps.Never: return Format(Data);
                default:
                    throw new NotSupportedException(LoadPack.StringFormat("La méthode d'encapsulation «{0}» n'est pas gérée par le système !", _Configuration.TypeEncapsulation));
            }
        }

        /// <summary>
        /// The field separator actually written between columns. Run resolves it from the
        /// configuration before any row is written.
        /// </summary>
        string separateur = "";



        protected override void Run(ContexteReplicateur ctx, CronTache.CronTacheRunOutArgs OutArgs)
        {
            // The configured separator may be given as a character code: "59" parses as a short
            // and becomes ';'. A non-numeric value such as ";" makes the conversion throw; that
            // exception is ignored and the text is kept as is.
            separateur = _Configuration.Separateur.Trim();
            try
            {
                int num = Convert.ToInt16(separateur);
                separateur = ((char)((short)num)).ToString();
            }
            catch
            {

            }
            // The word tab, in any letter case, stands for the tab character, code 9.
            if (separateur.ToLower() == "tab") separateur = ((char)9).ToString();
            OutArgs.IsError = false;
            OutArgs.Message = "";
            try
            {
                System.Text.Encoding MyTextEncoding = null;
                // An unknown encoding value throws here, before any file is created.
                switch (_Configuration.Encodage)
                {
                    case ExportEncodage.UTF8: MyTextEncoding = Encoding.UTF8; break;
                    case ExportEncodage.ANSI: MyTextEncoding = Encoding.Default; break;
                    case ExportEncodage.ASCII: MyTextEncoding = Encoding.ASCII; break;
                    case ExportEncodage.UTF16: MyTextEncoding = Encoding.Unicode; break;
                    case ExportEncodage.UTF32: MyTextEncoding = Encoding.UTF32; break;
                    case ExportEncodage.UTF7: MyTextEncoding = Encoding.UTF7; break;
                    default:
                        throw new NotSupportedException(LoadPack.StringFormat("L'encodage «{0}» n'est pas géré par ce système d'exportation!", _Configuration.Encodage));
                }

                // One filter object serves the store query and all the export queries. Its XML is
                // reloaded from the configuration at each stage.
                Filters.UserFilterComponent flt = ctx.CreateFilter("");

                global::System.Collections.Generic.Dictionary<string, int> exportpars = null;
                // A {mag: token in the name means one file per store. The store list is read with
                // the user filter applied, and readmagasin_DatasTraitment returns it as a
                // dictionary.
                if (_Configuration.Name.ToLower().IndexOf("{mag:") >= 0)
                {
                    string sqlper = "SELECT m.no_magasin, m.code_magasin FROM magasin AS m";
                    flt.FilterQuery(sqlper);
                    flt.XMLFilter = _Configuration.Filters;
                    if (AfterFilterCreated != null)
                    {
                        AfterFilterCreated(this, flt);
                    }
                    if (flt.SQLFilter != "")
                    {
                        sqlper += " WHERE " + flt.SQLFilter;
                    }
                    SQLDirectReader reader = new SQLDirectReader(ctx.Pool, sqlper);
                    reader.DatasTraitment += readmagasin_DatasTraitment;
                    reader.Execute(ctx.ProgressTraitment);
                    exportpars = (global::System.Collections.Generic.Dictionary<string, int>)reader.ContextReturnData;
                }
                if (exportpars == null)
                {
                    exportpars = new global::System.Collections.Generic.Dictionary<string, int>();
                }
                // Without a store split, or when no store passes the filter, a single empty key
                // stands for one export with no store restriction. Its {mag:n} tokens are then
                // filled with code 0.
                if (exportpars.Count == 0)
                {
                    exportpars.Add("", 0);
                }
                // The filter is reloaded from the configuration, and subscribers are notified
                // again, before it is used for the export queries.
                flt.XMLFilter = _Configuration.Filters;
                if (AfterFilterCreated != null)
                {
                    AfterFilterCreated(this, flt);
                }
                // Fichiers holds the temporary paths and NomFichiers the names they are sent
                // under. Both get one entry per key, at the same index.
                List<string> Fichiers = new List<string>();
                List<string> NomFichiers = new List<string>();
                try
                {
                    foreach (string Deviceclef in exportpars.Keys)
                    {
                        // For a store key, every store is excluded and only that one is included
                        // again. The restriction from the previous iteration is therefore replaced
                        // rather than added to.
                        if (Deviceclef != "")
                        {
                            flt.ExcludeAll("Magasin");
                            flt.Include("Magasin", Deviceclef);
                        }
                        string MySQL = "";
                        // Each block's fields, joins, where clause and trailing part are stored as
                        // base64 and decoded as UTF-8. The block's where clause and the filter's
                        // SQL are combined with AND, each in parentheses: a=1 and b=2 give (a=1)
                        // AND (b=2). Either one alone is used bare, and with neither no WHERE is
                        // added. A configuration with no block throws, and the outer catch wraps
                        // that exception.
                        if (_Configuration.ListRequet.Count >= 1)
                        {
                            int count = 0;
                            foreach (var block in _Configuration.ListRequet)
                            {
                                count++;
                                string sqldelit = "SELECT " + Encoding.UTF8.GetString(System.Convert.FromBase64String(block.b64SqlQueryFields)) + " FROM " + Encoding.UTF8.GetString(System.Convert.FromBase64String(block.b64SqlQueryJoin));
                                // FilterQuery is given the block's SELECT before SQLFilter is
                                // read, so the filter SQL is produced for that query.
                                flt.FilterQuery(sqldelit);
                                string mywheresql = Encoding.UTF8.GetString(System.Convert.FromBase64String(block.b64SqlQueryWhere));
                                if (flt.SQLFilter != "")
                                {
                                    if (mywheresql != "") mywheresql = "(" + mywheresql + ") AND (" + flt.SQLFilter + ")"; else mywheresql = flt.SQLFilter;
                                }
                                if (mywheresql != "")
                                {
                                    sqldelit += " WHERE " + mywheresql;
                                }
                                // The trailing part is appended with no added space, so any needed
                                // space has to come from the decoded text itself.
                                sqldelit += Encoding.UTF8.GetString(System.Convert.FromBase64String(block.b64SqlQueryNext));
                                // Between blocks, but not after the last, the block's Ensemble
                                // description is inserted on its own line to join it to the next
                                // SELECT.
                                if (count != _Configuration.ListRequet.Count)
                                {
                                    sqldelit += $" \n{block.Ensemble.ReturnDescription()} \n";
                                }
                                MySQL += sqldelit;
                            }
                        }
                        else throw new FENBEZO_Exception((int)FENBEZO_GEN.SQL_ARGU_OPE, new string[] { });
                        // With two or more blocks and a non-empty union suffix, the whole joined
                        // text is put in parentheses and followed by that suffix.
                        if (_Configuration.ListRequet.Count > 1)
                        {
                            if (_Configuration.b64SqlQueryUnion != "")
                            {
                                MySQL = string.Format("({0}) {1}", MySQL, Encoding.UTF8.GetString(System.Convert.FromBase64String(_Configuration.b64SqlQueryUnion)));
                            }
                        }
                        // Every <date> placeholder is replaced by the configured date when UseDate
                        // is set, otherwise by today's date, using the SQL date format from
                        // StringSQL.
                        if (_Configuration.UseDate) MySQL = MySQL.Replace("<date>", DalvaFen.StringSQL.FormatSQLDate(_Configuration.Date)); else MySQL = MySQL.Replace("<date>", DalvaFen.StringSQL.FormatSQLDate(DateTime.Today));

                        string tmpfilename = ctx.Daemon.GetNewTmpFilename();
                        // The path is recorded before the file is opened, so the finally block
                        // further down deletes it even if writing fails.
                        Fichiers.Add(tmpfilename);
                        StreamWriter flux = new StreamWriter(tmpfilename, false, MyTextEncoding);
                        try
                        {
                            SQLDirectReader reader = new SQLDirectReader(ctx.Pool, MySQL);
                            // Called for each result set. It moves progress to a three-step stage
                            // and counts one step, then writes one line per row.
                            reader.DatasTraitment += (Reader, SqlDataResult) =>
                            {
                                // Each progression for readins needs.
                                ctx.ProgressTraitment.Stats.ChangeToStep(0, 3);
                                ctx.ProgressTraitment.Stats.CurrentNbMade++;
                                while (SqlDataResult.DataReader.Read())
                                {
                                    Reader.CancelCheck();
                                    // on lit toutes les valeurs dans un tableau d'oebjt
                                    object[] values = new object[SqlDataResult.DataReader.FieldCount];
                                    SqlDataResult.DataReader.GetValues(values);

                                    StringBuilder line = new StringBuilder();
                                    for (int i = 0; i < values.Length; i++)
                                    {
                                        var o = values[i];
                                        // on arrête la ligne si la procédure a déclaré une fin prématurée grâce au %nil%
                                        if (o is string s && s == "%nil%") break;
                                        // on mets le séparateur entre chaque champs à part le premier
                                        if (i != 0) line.Append(separateur);
                                        //on encapsule les champs en "" et si c'est un string on protège les caractère " dans la string
                                        line.Append(Encapsulate(o));
                                    }
                                    // Each row ends with the writer's newline. A row whose first
                                    // value is %nil% still produces an empty line.
                                    flux.WriteLine(line.ToString());
                                }
                            };
                            reader.Execute(ctx.ProgressTraitment);
                            // The EOF marker line is written only after the query has finished
                            // without throwing.
                            if (_Configuration.OptionEOF)
                            {
                                flux.WriteLine("EOF");
                            }
                        }
                        finally
                        {
                            // Closing in finally flushes and releases the file even when the query
                            // fails, so the later File.Delete can remove it.
                            flux.Close();
                        }

                        // on récupère le nom du fichier
                        NomFichiers.Add(_Configuration.FileName(exportpars[Deviceclef]));
                        // Each produced file is logged in the NF525 audit trail with its send name
                        // and the export name. The file name is computed again here from the
                        // current time.
                        ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation {1} dans le fichier {0}", _Configuration.FileName(exportpars[Deviceclef]), _Configuration.Name));
                    }

                    // Builds the HTML body of the notification; each text is passed through
                    // LoadPack for translation.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(@"<p class=""hello"">");
                    sb.AppendLine(LoadPack.Translate("Bonjour,"));
                    sb.AppendLine("</p>");
                    sb.AppendLine("<p>");
                    sb.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
                    sb.AppendLine("</p>");
                    sb.AppendLine("<p>");
                    sb.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                    sb.AppendLine("</p>");
                    sb.AppendLine(@"<p class=""sign"">");
                    sb.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
                    sb.AppendLine("</p>");
                    // The export counts as the first third of progress, and upload progress fills
                    // the rest. An upload at 50% gives 33 + 33 = 66, and at 100% gives 33 + 67 =
                    // 100.
                    ctx.ProgressTraitment.Stats.ChangeToStep(0, 100, 33);
                    UploadProgress += (Tache, e) =>
                    {
                        ctx.ProgressTraitment.Stats.CurrentNbMade = 33 + Convert.ToInt32((2 / 3.0) * e.PercentProgress);
                    };
                    // An empty configured subject falls back to a translated default.
                    string subject = _Configuration.EmailSubject;
                    if (subject == string.Empty) subject = LoadPack.Translate("Exportation de données Polaris terminée");
                    // SansBuffer is copied to the task's own property before SendFiles is called.
                    // SendFiles receives the FTP address, email address, temporary paths, send
                    // names and the compression flag.
                    SansBuffer = _Configuration.SansBuffer;
                    SendFiles(ctx, _Configuration.FTP_URL, _Configuration.EmailAddress, NoProfil, "", subject,
                        sb.ToString(),
                        Fichiers.ToArray(), NomFichiers.ToArray(), true, _Configuration.Compression);

                }
                finally
                {
                    // Temporary files are deleted whether sending succeeded or not.
                    foreach (string filename in Fichiers) File.Delete(filename);
                }

            }
            catch (Exception ex)
            {
                // Every failure is rethrown under one translated message, with the original
                // exception kept as the inner exception.
                throw new Exception(LoadPack.Translate("Erreur lors du calcul de l'exportation..."), ex);
            }
        }

        /// <summary>
        /// Runs on the store query's result. It collects each row's text column 0 as key and
        /// integer column 1 as value, then hands the dictionary back through ContextReturnData,
        /// which Run reads after Execute. A repeated key makes Dictionary.Add throw.
        /// </summary>
        void readmagasin_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            global::System.Collections.Generic.Dictionary<string, int> items = new global::System.Collections.Generic.Dictionary<string, int>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                items.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetInt32(1));
            }
            Reader.ContextReturnData = items;
        }
    }
}
