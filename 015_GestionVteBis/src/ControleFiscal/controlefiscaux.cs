/*
 * Builds a tax audit export: the dialog takes a company, a date range and a destination folder,
 * then writes a set of database tables as semicolon-separated CSV entries into one zip, together
 * with an embedded PDF. vOk_Click checks the inputs and runs Export inside SGBDM.Action with a
 * business context. It then copies the temporary zip into the chosen folder under a descriptive
 * name. Export calls Table once per table in a fixed order. Each call opens a new zip entry,
 * builds a WHERE clause from the date and company filters, and streams the query rows through
 * SQLReader, using the Get* helpers to format each value.
 */
namespace GestionVteBis.ControleFiscal
{
    using ObnoTor;
    using AvTextBox;
    using DesignProgress;
    using ICSharpCode.SharpZipLib.Zip;
    using EmbeddedHttpServer.Utils;
    using LoadResources;
    using NetworkLayer.Utilitaires;
    using DalvaFen;
    using RepGestionBase;
    using RepGestionSQL;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using TemplateObjet.ParamsControl;
    using VegaControl;
    using VegaControl.Templates;
    using LienSGBDM;

    /// <summary>
    /// Modal dialog whose OK button drives the whole export.
    /// </summary>
    public class controleFiscaux : VForm
    {
        private IContainer components;
        private VButtonTemplate vAnnuler;
        private VButtonTemplate vOk;
        private AvRechFile avRechFile1;
        private AvDate avDate1;
        private AvDate avDate2;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private VLabel vLabel3;
        private AvRepertoire avRepertoire1;
        private VLabel vLabel4;

        public controleFiscaux()
        {
            this.InitializeComponent();
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Runs the export in two callbacks: the first builds the zip through a business context,
        /// the second copies it and closes the dialog.
        /// </summary>
        private void vOk_Click(object sender, EventArgs e)
        {
            if (!this.avRechFile1.CheckMustExist(true))
            {
                return;
            }
            // An empty or missing folder highlights the folder control and stops before any
            // database work.
            if ((this.avRepertoire1.Repertoire == "") || !Directory.Exists(this.avRepertoire1.Repertoire))
            {
                new VCtrlHotSpot(this.avRepertoire1, 0x8fc0001);
                return;
            }
            // The time of day is dropped, so both bounds are midnight values when they are
            // formatted into the SQL filter.
            DateTime RefDate1 = this.avDate1.Date.Date;
            DateTime RefDate2 = this.avDate2.Date.Date;
            long? no_societe = this.avRechFile1.NextGenChoix;
            string societe = this.avRechFile1.Text.ToLower();
            // Captured by both callbacks: the export callback assigns the temp path and the
            // completion callback copies from it.
            string file = "";
            string dossier = this.avRepertoire1.Repertoire;
            SGBDM.Action(base.FindForm(), ctx =>
            {
                List<long> no_societes = new List<long>();
                // The single chosen company is wrapped in a list because Export and Table accept
                // several company ids.
                no_societes.Add(no_societe.Value);
                file = this.Export(ctx, RefDate1, RefDate2, no_societes);
            }, t =>
            {
                // Trailing slashes are trimmed before '/' is appended, so "C:\Exports\" and
                // "C:\Exports" give the same path. Colons in the timestamp become a look-alike
                // character because ':' is not allowed in Windows file names, and the dots in the
                // version become underscores.
                File.Copy(file, dossier.TrimEnd(new char[] { '/', '\\' }) + @"/" + $"Fichier de contrôle fiscal {societe} {StringSQL.FormatSQLDate(RefDate1)} au {StringSQL.FormatSQLDate(RefDate2)} ({StringSQL.FormatSQLDateTime(DateTime.Now).Replace(':', '꞉')}) version ꞉ Polaris {LoadResources.LoadPack.ProductVersionToString().Replace(".", "_")}.zip");
                MessageBox.Show(base.FindForm(), LoadResources.LoadPack.Translate("Exportations terminées"));
                base.Close();
            }, null);
        }

        /// <summary>
        /// Writes everything to a temp file from the context and returns its path only after both
        /// streams are disposed, so the zip's central directory has been written by then.
        /// </summary>
        private string Export(ContexteMetier ctx, DateTime RefDate1, DateTime RefDate2, List<long> no_societes)
        {
            string filename = ctx.GetTempFilename();
            using (FileStream fileStream = new FileStream(filename, FileMode.Create))
            {
                using (ZipOutputStream zip = new ZipOutputStream(fileStream))
                {
                    // Reference tables are exported whole: full is true and the company filter is
                    // off, so the WHERE part is empty and the query is just "SELECT * FROM
                    // classification ".
                    this.Table(ctx, zip, "classification", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "libtaille", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "collection", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "fournisseur", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "marque", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "niveau1", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "niveau2", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "niveau3", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "niveau4", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "saison", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "reglement", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "rev_reglement", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "rev_user", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "magasin", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "rev_entite", true, false, null, null, null, "SELECT * FROM {0} {1}", "");
                    // Articles are filtered by company only. The critmod and modele queries nest
                    // the same article filter, so they export only rows reached from this
                    // company's articles.
                    this.Table(ctx, zip, "article", true, true, null, null, no_societes, "SELECT * FROM {0} {1}", "");
                    this.Table(ctx, zip, "critmod", true, true, null, null, no_societes, "SELECT * FROM critmod WHERE no_critmod IN(SELECT distinct no_critmod FROM article {1})", "");
                    this.Table(ctx, zip, "modele", true, true, null, null, no_societes, "SELECT * FROM modele WHERE no_modele IN(SELECT distinct no_modele FROM critmod WHERE no_critmod IN(SELECT distinct no_critmod FROM article {1}))", "");
                    // Movement tables use both filters. The date prefix "flag_type < 256 and
                    // date_ent" makes the clause read "flag_type < 256 and date_ent between ...
                    // AND no_magasin IN(...)". numbl joins the low 14 bits of code_ent with the
                    // remaining bits padded to 6 digits. For example, code_ent 81923 (5*16384+3)
                    // gives "3-000005".
                    this.Table(ctx, zip, "entmvt", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT UPPER(e.code_ent & 16383) || '-' || LPAD(UPPER(e.code_ent >> 14),6, '0') as numbl, * FROM entmvt as e {1}", "flag_type < 256 and date_ent");
                    this.Table(ctx, zip, "ligmvt", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM ligmvt WHERE no_entmvt IN(SELECT no_entmvt FROM entmvt {1})", "flag_type < 256 and date_ent");
                    this.Table(ctx, zip, "detmvt", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM detmvt WHERE no_ligmvt in(SELECT no_ligmvt FROM ligmvt WHERE no_entmvt IN(SELECT no_entmvt FROM entmvt {1}))", "flag_type < 256 and date_ent");
                    // Sale header, lines, details, payments and VAT rows all select through the
                    // same date_vte and company filter on entvte, so children match their exported
                    // headers.
                    this.Table(ctx, zip, "entvte", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM entvte {1}", "date_vte");
                    // NumTicket uses the same bit split without a dash and with 9-digit padding.
                    // For example, no_ligvte 196615 (12*16384+7) gives "7000000012".
                    this.Table(ctx, zip, "ligvte", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT UPPER(l.n_debit & 16383) || '-' || LPAD(UPPER(l.n_debit >> 14),6, '0') as numDebit, UPPER(l.no_ligvte & 16383) || LPAD(UPPER(l.no_ligvte >> 14),9, '0') as NumTicket, * FROM ligvte as l WHERE no_entvte in(SELECT no_entvte FROM entvte {1})", "date_vte");
                    this.Table(ctx, zip, "detvte", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM detvte WHERE no_ligvte in(SELECT no_ligvte FROM ligvte WHERE no_entvte in(SELECT no_entvte FROM entvte {1}))", "date_vte");
                    this.Table(ctx, zip, "modreg", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM modreg WHERE no_ligvte in(SELECT no_ligvte FROM ligvte WHERE no_entvte in(SELECT no_entvte FROM entvte {1}))", "date_vte");
                    this.Table(ctx, zip, "tvavte", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM tvavte WHERE no_ligvte in(SELECT no_ligvte FROM ligvte WHERE no_entvte in(SELECT no_entvte FROM entvte {1}))", "date_vte");
                    // Inventory rows filter on the "date" column of invent joined to invmagasin;
                    // the store filter applies to the joined invmagasin rows.
                    this.Table(ctx, zip, "invent", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM invent LEFT JOIN invmagasin USING(no_invent) {1}", "date");
                    this.Table(ctx, zip, "invnewarticle", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM invnewarticle WHERE no_invmagasin IN(SELECT no_invmagasin FROM invent LEFT JOIN invmagasin USING(no_invent) {1})", "date");
                    this.Table(ctx, zip, "invnewcritmod", false, true, new DateTime?(RefDate1), new DateTime?(RefDate2), no_societes, "SELECT * FROM invnewcritmod WHERE no_invent IN(SELECT no_invent FROM invent LEFT JOIN invmagasin USING(no_invent) {1})", "date");
                    // Copies the embedded PDF in 512-byte blocks. ReadBytes returns a short block
                    // only at end of stream, which ends the loop; a length that is an exact
                    // multiple of 512 ends on an empty read that writes nothing.
                    using (BinaryReader reader = new BinaryReader(Assembly.Load("GestionVteBis").GetManifestResourceStream("GestionVteBis.Documentation.pdf")))
                    {
                        zip.PutNextEntry(new ZipEntry("Documentation.pdf"));
                        using (BinaryWriter writter = new BinaryWriter(new NonClosingStream(zip)))
                        {
                            while (true)
                            {
                                byte[] bytes = reader.ReadBytes(0x200);
                                if (bytes.Length != 0)
                                {
                                    writter.Write(bytes);
                                }
                                if (bytes.Length < 0x200)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return filename;
        }

        /// <summary>
        /// Null maps to "false"; otherwise it gives "true" or "false" in lower case.
        /// </summary>
        private string GetBoolean(bool? b)
        {
            if (b == null)
            {
                return "false";
            }
            return b.ToString().ToLower();
        }

        /// <summary>
        /// Null becomes an empty string. The value is trimmed, inner quotes are backslash-escaped
        /// and the result is wrapped in quotes, so ` a"b ` becomes "a\"b".
        /// </summary>
        private string GetChaine(string chaine)
        {
            if (chaine == null)
            {
                chaine = "";
            }
            return ('"' + chaine.Trim().Replace("\"", "\\\"") + '"');
        }

        /// <summary>
        /// Returns the configured name of the classification level at index niveau, or "" when the
        /// user parameters define fewer levels.
        /// </summary>
        private string GetClassification(ContexteMetier ContexteMetier, int niveau)
        {
            PClassifications pclassifications = PClassifications.GetParametreClassification(ContexteMetier.UserParams);
            if (pclassifications.ParametreClassification.Length > niveau)
            {
                return pclassifications.ParametreClassification[niveau].Nom;
            }
            return "";
        }

        /// <summary>
        /// Day-first date with no time, for example 05/03/2024.
        /// </summary>
        private string GetDate(DateTime date)
        {
            return string.Format("{0:dd/MM/yyyy}", date);
        }

        private string GetDateHeure(DateTime date)
        {
            return string.Format("{0:dd/MM/yyyy HH:mm:ss}", date);
        }

        private string GetHeure(DateTime date)
        {
            return string.Format("{0:HH:mm:ss}", date);
        }

        /// <summary>
        /// Uses en-GB with the group separator removed, so 1234.5 gives "1234.50": a dot decimal
        /// and no thousands comma, whatever the machine's culture.
        /// </summary>
        private string GetMontant(decimal montant)
        {
            string cultureName = "en-GB";
            NumberFormatInfo providerFormat = new CultureInfo(cultureName).NumberFormat;
            providerFormat.NumberGroupSeparator = "";
            return string.Format((IFormatProvider)providerFormat, "{0:n2}", montant);
        }

        /// <summary>
        /// Same formatting with four decimals: 1234.5 gives "1234.5000". Table uses this for every
        /// decimal column.
        /// </summary>
        private string GetMontantTVA(decimal montant)
        {
            string cultureName = "en-GB";
            NumberFormatInfo providerFormat = new CultureInfo(cultureName).NumberFormat;
            providerFormat.NumberGroupSeparator = "";
            return string.Format((IFormatProvider)providerFormat, "{0:n4}", montant);
        }

        /// <summary>
        /// "article" gives "article.csv"; passing zip true gives "article.zip".
        /// </summary>
        private string GetNameFile(string type, bool zip = false)
        {
            return string.Format("{0}.{1}", type, zip ? "zip" : "csv");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. AcceptButton and CancelButton make Enter and Escape trigger OK and
        /// Cancel, and avDate2.DateMin is linked to avDate1 for the end date's lower bound.
        /// </summary>
        private void InitializeComponent()
        {
            this.vAnnuler = new VButtonTemplate();
            this.vOk = new VButtonTemplate();
            this.avRechFile1 = new AvRechFile();
            this.avDate1 = new AvDate();
            this.avDate2 = new AvDate();
            this.vLabel1 = new VLabel();
            this.vLabel2 = new VLabel();
            this.vLabel3 = new VLabel();
            this.avRepertoire1 = new AvRepertoire();
            this.vLabel4 = new VLabel();
            base.SuspendLayout();
            this.vAnnuler.ButtonTemplate = VButtonTemplateType.Grey;
            this.vAnnuler.Location = new Point(0x182, 0x76);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vAnnuler, "");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new EventHandler(this.vAnnuler_Click);
            this.vOk.ButtonTemplate = VButtonTemplateType.Legend;
            this.vOk.Location = new Point(0x131, 0x76);
            this.vOk.Name = "vOk";
            this.vOk.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vOk, "");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new EventHandler(this.vOk_Click);
            this.avRechFile1.BackColor = SystemColors.Control;
            this.avRechFile1.TableToUse = AvRechFile.table.Societe;
            this.avRechFile1.FormSize = new Size(0, 0);
            this.avRechFile1.IgnoreRef = "";
            this.avRechFile1.Location = new Point(0xc9, 0x18);
            this.avRechFile1.MaxLength = 0x7fff;
            this.avRechFile1.Name = "avRechFile1";
            this.avRechFile1.Size = new Size(0xfa, 0x17);
            this.avRechFile1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.avRechFile1, "");
            this.avDate1.BackColor = SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Location = new Point(0xc9, 0x35);
            this.avDate1.MinimumSize = new Size(0, 0x16);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new Size(0x65, 0x16);
            this.avDate1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.avDate1, "");
            this.avDate2.BackColor = SystemColors.Control;
            this.avDate2.DateMin = this.avDate1;
            this.avDate2.Location = new Point(350, 0x35);
            this.avDate2.MinimumSize = new Size(0, 0x16);
            this.avDate2.Name = "avDate2";
            this.avDate2.Size = new Size(0x65, 0x16);
            this.avDate2.TabIndex = 4;
            this.vToolTip.SetToolTip(this.avDate2, "");
            this.vLabel1.Location = new Point(0x20, 0x18);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(0xa3, 0x17);
            this.vLabel1.TabIndex = 5;
            this.vLabel1.Text = "Société";
            this.vLabel1.TextAlign = ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            this.vLabel2.Location = new Point(0x20, 0x35);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new Size(0x77, 0x16);
            this.vLabel2.TabIndex = 6;
            this.vLabel2.Text = "Date d'exportation";
            this.vLabel2.TextAlign = ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel2, "");
            this.vLabel3.Location = new Point(0x134, 50);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new Size(0x24, 0x19);
            this.vLabel3.TabIndex = 7;
            this.vLabel3.Text = "au";
            this.vLabel3.TextAlign = ContentAlignment.MiddleCenter;
            this.vToolTip.SetToolTip(this.vLabel3, "");
            this.avRepertoire1.BackColor = SystemColors.Control;
            this.avRepertoire1.Location = new Point(0xc9, 0x51);
            this.avRepertoire1.Name = "avRepertoire1";
            this.avRepertoire1.Repertoire = "";
            this.avRepertoire1.Size = new Size(250, 20);
            this.avRepertoire1.TabIndex = 9;
            this.vToolTip.SetToolTip(this.avRepertoire1, "");
            this.vLabel4.Location = new Point(0x20, 0x51);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new Size(0x77, 20);
            this.vLabel4.TabIndex = 10;
            this.vLabel4.Text = "Dossier exportation";
            this.vLabel4.TextAlign = ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel4, "");
            base.AcceptButton = this.vOk;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.vAnnuler;
            base.ClientSize = new Size(0x1d9, 0x99);
            base.Controls.Add(this.vLabel4);
            base.Controls.Add(this.avRepertoire1);
            base.Controls.Add(this.vLabel3);
            base.Controls.Add(this.vLabel2);
            base.Controls.Add(this.vLabel1);
            base.Controls.Add(this.avDate2);
            base.Controls.Add(this.avDate1);
            base.Controls.Add(this.avRechFile1);
            base.Controls.Add(this.vOk);
            base.Controls.Add(this.vAnnuler);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "controleFiscaux";
            this.Text = "Exportation des données pour les contrôles fiscaux";
            this.vToolTip.SetToolTip(this, "");
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Writes one table as a CSV zip entry. The query is formatted with {0} as the table name
        /// and {1} as the WHERE clause built here; queries that name their tables directly ignore
        /// {0}.
        /// </summary>
        private void Table(ContexteMetier ctx, ZipOutputStream zip, string table, bool full = true, bool filtreSociete = false, DateTime? RefDate1 = null, DateTime? RefDate2 = null, List<long> no_societes = null, string query = "SELECT * FROM {0} {1}", string filtreDate = "")
        {
            zip.PutNextEntry(new ZipEntry(this.GetNameFile(table, false)));
            using (StreamWriter file = new StreamWriter(new NonClosingStream(zip), Encoding.UTF8, 0x200))
            {
                bool oneligne = true;
                string whereTable = "";
                // Builds the clause in pieces. With both filters it reads "WHERE <filtreDate>
                // between 'd1' AND 'd2' AND no_magasin IN(...)"; with only one filter it is just
                // that part; with neither it stays empty.
                if (!full || filtreSociete)
                {
                    whereTable = "WHERE ";
                }
                if (!full)
                {
                    // The casts require RefDate1 and RefDate2 whenever full is false; every such
                    // call in Export passes both.
                    whereTable = whereTable + string.Format("{0} between '{1}' AND '{2}'", filtreDate, StringSQL.FormatSQLDateTime((DateTime)RefDate1), StringSQL.FormatSQLDateTime((DateTime)RefDate2));
                }
                if (!full && filtreSociete)
                {
                    whereTable = whereTable + " AND ";
                }
                if (filtreSociete)
                {
                    // Limits rows to stores whose company is in no_societes, through the magasin
                    // table.
                    whereTable = whereTable + string.Format("no_magasin IN(SELECT no_magasin FROM magasin WHERE no_societe IN({0}))", StringSQL.GenerationIN(no_societes));
                }
                ctx.SQLReader(string.Format(query, table, whereTable), (Action<SQLReaderResult>)(data =>
                {
                    // The header is built from the first row's column names, so a query returning
                    // no rows leaves the entry empty with no header line.
                    if (oneligne)
                    {
                        StringBuilder entete = new StringBuilder();
                        // Each column name is followed by ';', including the last one, matching
                        // the trailing separator on data lines.
                        for (int i = 0; i < data.DataReader.FieldCount; i++)
                        {
                            entete.Append(data.DataReader.GetName(i));
                            entete.Append(';');
                        }
                        file.WriteLine(entete.ToString());
                        oneligne = false;
                    }
                    StringBuilder ligne = new StringBuilder();
                    for (int i = 0; i < data.DataReader.FieldCount; i++)
                    {
                        object obj = data.DataReader.GetValue(i);
                        // SQL NULL comes back as DBNull.Value rather than null, so it falls to the
                        // final branch; DBNull's ToString is empty, which leaves an empty field.
                        if (obj != null)
                        {
                            if (obj is string)
                            {
                                ligne.Append(this.GetChaine((string)obj));
                            }
                            else if (obj is bool)
                            {
                                ligne.Append(this.GetBoolean((bool?)obj));
                            }
                            else if (((obj is long) || (obj is int)) || (obj is short))
                            {
                                ligne.Append(obj.ToString());
                            }
                            else if (obj is DateTime)
                            {
                                // Every DateTime is written day-first with seconds, whether the
                                // column holds a date or a timestamp.
                                ligne.Append(this.GetDateHeure((DateTime)obj));
                            }
                            else if (obj is decimal)
                            {
                                ligne.Append(this.GetMontantTVA((decimal)obj));
                            }
                            else
                            {
                                // Any other type uses its own ToString under the current culture.
                                ligne.Append(obj.ToString());
                            }
                        }
                        // A separator follows every field, including empty ones, so each line has
                        // as many ';' as the header.
                        ligne.Append(';');
                    }
                    file.WriteLine(ligne.ToString());
                }));
            }
        }
    }
}
