/*
 * Turns report lines into label data and hands them out one copy at a time. ConstructMappage must
 * run before rendering: it builds the field-ID-to-slot map that PrepareEtiquetteWithData and
 * NextResult use to fill each label's value array. DeleteDuplicate hashes the same prepared values
 * to mark repeated detail lines, writing 1 or 0 into their first column. A cursor made of
 * _CurrentNoLine and _CurrentQte walks the lines: Read peeks at the label under the cursor, and
 * Next counts printed copies and moves on once the line's quantity is reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VReport.ReportDatas;
using RepGestionBase;
using VReport.Configuration;
using System.Drawing;
using System.Security.Cryptography;
using System.IO;
using VReport.Constantes;
using System.Globalization;

namespace VReport.Etiquette
{
    public class PlancheEtiquettesDataSet : DataSet
    {
        public readonly Etiquette Etiquette;

        /// <summary>
        /// Maps an EtiquetteField ID to the slot of the label value array that holds its value;
        /// filled by ConstructMappage and passed with every main label's data.
        /// </summary>
        private Dictionary<int, int> _GlobalMap;
        /// <summary>
        /// When true, RenderPage of the formater draws corner cut marks around each label it
        /// places.
        /// </summary>
        public bool ShowMarquee = false;

        /// <summary>
        /// <para>Pour la spéciale étiquette, cette propriété donne le nom de colonne permettant de fixer un Page Break, 
        /// donc d'utiliser la disposition au millier pour les étiquettes</para>
        /// </summary>
        public string PageBreakOn = "";

        /// <summary>
        /// Column whose formatted text, uppercased, becomes the money symbol for fields in
        /// Principal mode; located by its fixed UID in the constructor, null when the report lacks
        /// it.
        /// </summary>
        private ColumnParameter _SymbMonnaie1Column;
        /// <summary>
        /// Same role for fields in Secondaire mode.
        /// </summary>
        private ColumnParameter _SymbMonnaie2Column;

        /// <summary>
        /// Separator label template printed for group lines; while it is null, NextResult skips
        /// group lines entirely.
        /// </summary>
        internal Etiquette _EtiquetteIntercalaire;
        /// <summary>
        /// Map for the separator's only field: ID 0 to slot 0, the one element of the array
        /// NextResult builds for a group line.
        /// </summary>
        private Dictionary<int, int> _MappageIntercalaireID_NoColumn;


        public PlancheEtiquettesDataSet(ContexteMetier ctx, VReport ParentReport, Etiquette Etiquette, CultureInfo Culture)
            : base(ctx, ParentReport, Culture)
        {
            this.Etiquette = Etiquette;

            // Rechercher au sein des colonnes celle permet de définir le symbole de la monnaie pour toutes les autres colonnes
            for (int i = 0; i < ParentReport.ColumnsDesc.Count; i++)
            {
                // The match is on fixed UIDs; a report without these columns leaves both symbols
                // empty.
                switch (ParentReport.ColumnsDesc[i].UID)
                {
                    case "{5f546330-d907-4227-9ba5-1980110f9a88}": _SymbMonnaie1Column = ParentReport.ColumnsDesc[i]; break;
                    case "{15e2e0de-7562-40b4-a1c2-85ad5ead2109}": _SymbMonnaie2Column = ParentReport.ColumnsDesc[i]; break;
                }

                // Vérifier que la colonne du Page Break est bien présente
                if (ParentReport.ColumnsDesc[i].UID == this.PageBreakOn)
                {
                    // PageBreakOn still holds its empty default at this point, so ConstructMappage
                    // repeats this lookup once the caller has set it.
                    _PageBreakColumnIndex = ParentReport.ColumnsDesc[i].DataStockIndex;
                }
            }
        }

        /// <summary>
        /// <para>Cette méthode doit être appelé avant tout BeginRender pour spécifier le mappage des colonnes</para>
        /// </summary>
        public void ConstructMappage()
        {
            // Rebuilt on each call, so the map follows the current column list.
            _GlobalMap = new Dictionary<int, int>();

            // Slots start at 1 and count every column, tagged or not. Example: columns A (field ID
            // 7), B (untagged), C (field ID 9) give {7:1, 9:3}.
            int column_index = 1;
            foreach (ColumnParameter column in this.Report.ColumnsDesc)
            {
                // When two columns carry fields with the same ID, the first column keeps the slot.
                if (column.Tag != null && !_GlobalMap.ContainsKey(((EtiquetteField)column.Tag).ID))
                {
                    _GlobalMap.Add(((EtiquetteField)column.Tag).ID, column_index);
                }

                if (column.UID == this.PageBreakOn)
                {
                    _PageBreakColumnIndex = column.DataStockIndex;
                }

                column_index++;
            }

        }

        public void DeactiveEtiquetteIntercalaire()
        {
            _EtiquetteIntercalaire = null;
            _MappageIntercalaireID_NoColumn = null;
        }

        public void ActiveEtiquetteIntercalaire()
        {
            // The separator's data array has a single element, so its one field reads slot 0.
            _MappageIntercalaireID_NoColumn = new Dictionary<int, int>();
            _MappageIntercalaireID_NoColumn.Add(0, 0);

            // Cloned so sizes and margins follow the main template while its fields are replaced
            // by the single text field below.
            _EtiquetteIntercalaire = (Etiquette)TemplateObjet.AutoObject.StaticClone(Etiquette);

            _EtiquetteIntercalaire._Fields.Clear();

            EtiquetteField field = new EtiquetteField();
            // The field spans the whole label and is framed, so the group text sits centred in a
            // box.
            field.Bounds = new RectangleF(new PointF(0, 0), _EtiquetteIntercalaire.EtiquetteSize);
            field.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
            field.Alignment = PdfSharp.Drawing.XStringAlignment.Center;
            field.Font = new PdfSharp.Drawing.XFont("arial", 10, PdfSharp.Drawing.XFontStyleEx.Bold);
            field.FrameWidth = .5f;
            field.FieldUID = "{INFOS}";
            _EtiquetteIntercalaire._Fields.Add(field);
        }

        internal void BeginRender()
        {
            // Both templates are begun because NextResult can return either of them.
            this.Etiquette.BeginRender();
            if (_EtiquetteIntercalaire != null) _EtiquetteIntercalaire.BeginRender();
        }
        internal void EndRender()
        {
            this.Etiquette.EndRender();
            if (_EtiquetteIntercalaire != null) _EtiquetteIntercalaire.EndRender();
        }

        /// <summary>
        /// Formatted images cached by file path, so a picture shared by many lines is loaded once
        /// per dataset.
        /// </summary>
        Dictionary<string, Image> _ImgBuffer = new Dictionary<string, Image>();
        /// <summary>
        /// <para> Cherche les infos associé à la remontée de ligne pour remplir d'infos le tableau etqData
        /// <para> avec exclusion possible de plusieurs valeurs d'id</para>
        /// </summary>
        /// <param name="line"></param>
        /// <param name="etqData"></param>
        /// <param name="Excludes"></param>
        private void PrepareEtiquetteWithData(DataSetLine line, object[] etqData, StreamWriter hashStream = null, params string[] Excludes)
        {
            // Symbols are read from the current line, so each line can carry its own currency.
            // They go first into the hash, so lines differing only in currency count as different
            // labels.
            string symboleMoney1 = _SymbMonnaie1Column != null ? _SymbMonnaie1Column.Format(line.ColumnsDatas[_SymbMonnaie1Column.DataStockIndex]).Text.ToUpper() : "";
            string symboleMoney2 = _SymbMonnaie2Column != null ? _SymbMonnaie2Column.Format(line.ColumnsDatas[_SymbMonnaie2Column.DataStockIndex]).Text.ToUpper() : "";

            if (hashStream != null)
            {
                hashStream.WriteLine(symboleMoney1);
                hashStream.WriteLine(symboleMoney2);
            }

            foreach (ColumnParameter column in this.Report.ColumnsDesc)
            {
                // Columns without an EtiquetteField keep slot 0, so their value lands in the
                // shared first slot.
                int column_index = 0;

                EtiquetteField field = column.Tag as EtiquetteField;
                if (field != null)
                {
                    column_index = _GlobalMap[field.ID];

                    bool flagSkip = false;
                    // Exclusion applies only to tagged columns; an excluded field is neither
                    // filled nor hashed.
                    foreach (string uid in Excludes)
                    {
                        if (field.FieldUID == uid)
                        {
                            flagSkip = true;
                            break;
                        }
                    }
                    if (flagSkip)
                        continue;


                }

                if (column.Type == ElementFieldType.RefPhoto)
                {
                    //une image

                    object obj = line.ColumnsDatas[column.DataStockIndex];


                    if (obj != null)
                    {
                        string filepath = obj.ToString();
                        if (!_ImgBuffer.ContainsKey(filepath))
                            _ImgBuffer.Add(filepath, column.FormatImage(filepath));

                        etqData[column_index] = _ImgBuffer[filepath];
                        // Only paths of tagged columns feed the hash.
                        if (hashStream != null && field != null && filepath != null)
                            hashStream.WriteLine(filepath);
                    }
                }
                else
                {
                    bool formatDone = false;
                    if (column.Type == ElementFieldType.Money
                        || column.Type == ElementFieldType.UnitPrice)
                    {
                        if (column.TextTransformation != TextTransformations.EncodedPrice)
                        {
                            // The cast relies on money and unit price columns carrying an
                            // EtiquetteField in Tag.
                            switch (((EtiquetteField)column.Tag).Symbole)
                            {
                                case EtiquetteMoneyMode.Principal: column.SetMoneySymbole(symboleMoney1); break;
                                case EtiquetteMoneyMode.Secondaire: column.SetMoneySymbole(symboleMoney2); break;
                            }

                            // Shortest format drops decimals on whole amounts: 12.00 equals
                            // Convert.ToInt32 of itself and is formatted with 0 decimal digits,
                            // while 12.50 rounds to 12, differs, and keeps the culture's digit
                            // count.
                            if (column.LibFormat == ReportLibFormat.Shortest && column.MoneyCulture != null)
                            {
                                formatDone = true;
                                try
                                {
                                    Decimal value = Convert.ToDecimal(line.ColumnsDatas[column.DataStockIndex]);
                                    // The culture object belongs to the column and serves later
                                    // values, so the digit count is restored in the finally block.
                                    int backup_nbdecimals = column.MoneyCulture.NumberFormat.CurrencyDecimalDigits;
                                    try
                                    {
                                        if (value == (Decimal)Convert.ToInt32(value))
                                            column.MoneyCulture.NumberFormat.CurrencyDecimalDigits = 0;

                                        etqData[column_index] = column.Format(line.ColumnsDatas[column.DataStockIndex]);
                                    }
                                    finally
                                    {
                                        column.MoneyCulture.NumberFormat.CurrencyDecimalDigits = backup_nbdecimals;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    // Reached by every non-image column that the Shortest path did not format.
                    if (!formatDone)
                        etqData[column_index] = column.Format(line.ColumnsDatas[column.DataStockIndex]);

                    // Untagged columns never feed the hash, so their values in slot 0 do not
                    // affect duplicate detection.
                    if (hashStream != null && field != null && etqData[column_index] != null)
                        hashStream.WriteLine(etqData[column_index].ToString());
                }
            }
        }
        /// <summary>
        /// <para>Lance une recherche pour éliminer les doublons – si deux étiquettes contiennent exactement les mêmes informations, seule la première
        /// est considéré comme valide – résultat est enregistré en retour au sein la valeur Datas[].ColsData[0] (1 pour l'étiquette à conserver, 0 pour
        /// celle à supprimer - 
        /// <para> les propriété sont les id de l'étiquette à exclure de cette recherche.</para></para>
        /// </summary>
        /// <param name="Excludes"></param>
        public void DeleteDuplicate(params string[] Excludes)
        {
            // Keys of labels already met, in line order; the first line with a given key is the
            // one kept.
            HashSet<string> Etiquettes_découvertes = new HashSet<string>();

            // Reused for every line, since only what is written to the hash stream matters here.
            object[] data = new object[1 + Report.ColumnsDesc.Count];
            foreach (DataSetLine line in Datas)
            {
                // Only detail lines, at the deepest level, are labels; group lines are left alone.
                if (line.Level == _LevelsDef.Length)
                {
                    int istest = 0;
                    if (line.ColumnsDatas[0] != null)
                        istest = Convert.ToInt32(line.ColumnsDatas[0]);

                    // Lines whose first column is null or not positive keep their value and take
                    // no part in the search.
                    if (istest > 0)
                    {
                        var md5 = new MD5CryptoServiceProvider();
                        using (CounterStream cs = new CounterStream())
                        {
                            // The writer and crypto stream are disposed before md5.Hash is read:
                            // disposal flushes the final block, and the hash only exists after
                            // that.
                            using (CryptoStream crypt = new CryptoStream(cs, md5, CryptoStreamMode.Write))
                            using (StreamWriter writer = new StreamWriter(crypt))
                                PrepareEtiquetteWithData(line, data, writer, Excludes);

                            // The key joins the byte count reported by CounterStream with the
                            // Base64 digest.
                            string key = cs.Length.ToString() + "-" + Convert.ToBase64String(md5.Hash);

                            if (Etiquettes_découvertes.Contains(key))
                            {
                                line.ColumnsDatas[0] = 0;       // Etiquette à exclure de l'édition
                                continue;
                            }

                            // A kept line's quantity is replaced by 1, so each distinct label
                            // prints once.
                            Etiquettes_découvertes.Add(key);
                            line.ColumnsDatas[0] = 1;       // Etiquette à conserver pour l'édition
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs the template to draw with its values; Etiquette is either the main template or the
        /// separator.
        /// </summary>
        public class CoupleEtiquetteData
        {
            public Etiquette Etiquette;
            public EtiquetteData Data;
        }


        #region Interface d'enumération de données
        /// <summary>
        /// Adds one to NoLine before reading, so on entry NoLine is the index of the previous line
        /// and on return the index of the line used. Returns null once past the last line.
        /// </summary>
        public PlancheEtiquettesDataSet.CoupleEtiquetteData NextResult(ref int NoLine)
        {
            PlancheEtiquettesDataSet.CoupleEtiquetteData result = new CoupleEtiquetteData();

            DataSetLine element = null;
            while (element == null)
            {
                NoLine++;
                if (NoLine >= this.Datas.Count) return null;

                // A level equal to the number of level definitions marks a detail line.
                if (this.Datas[NoLine].Level == _LevelsDef.Length)
                {
                    result.Etiquette = this.Etiquette;
                    element = this.Datas[NoLine];
                }
                else
                {
                    if (_EtiquetteIntercalaire != null)
                    {
                        result.Etiquette = _EtiquetteIntercalaire;

                        string formatage = "";
                        // A handler may set formatage; otherwise the group key is formatted by its
                        // level definition, Level 1 using _LevelsDef[0].
                        if (FormatEtiqIntercalaire != null)
                            FormatEtiqIntercalaire(this, Datas[NoLine], ref formatage);
                        else
                            formatage = _LevelsDef[Datas[NoLine].Level - 1].Format(Datas[NoLine].Key).Text;

                        // A separator always has quantity 1, so Next moves past it after one copy.
                        result.Data = new EtiquetteData(_MappageIntercalaireID_NoColumn, new object[] { formatage }, null, 1);
                        return result;
                    }
                }
            }



            object[] data = new object[1 + this.Report.ColumnsDesc.Count];
            // The first column holds the copy count, possibly rewritten to 0 or 1 by
            // DeleteDuplicate.
            int qty = Convert.ToInt32(element.ColumnsDatas[0]);
            PrepareEtiquetteWithData(element, data);

            // RuptureData is the page-break column's value when it is a string, else null; null as
            // well when no page-break column was found.
            result.Data = new EtiquetteData(_GlobalMap, data, _PageBreakColumnIndex < 0 ? null : element.ColumnsDatas[_PageBreakColumnIndex] as string, qty);
            return result;



        }


        /// <summary>
        /// Réinitialise l'énumérateur à sa position initiale. 
        /// Permet d'utiliser ensuite les méthodes Read et Next
        /// </summary>
        public void Rewind()
        {
            _CurrentNoLine = 0;
            _CurrentQte = 0;
        }

        /// <summary>
        /// Lit la ligne courante, à utiliser directement sans appel à Next avant
        /// </summary>
        /// <param name="NextIndex"></param>
        /// <returns></returns>
        public PlancheEtiquettesDataSet.CoupleEtiquetteData Read(out int NextIndex)
        {
            // NextIndex receives the index of the line returned, which Next stores to advance the
            // cursor.
            NextIndex = _CurrentNoLine;

            return NextResult(ref NextIndex);
        }
        /// <summary>
        /// Peeks without moving the cursor; repeated calls return the same label.
        /// </summary>
        public PlancheEtiquettesDataSet.CoupleEtiquetteData Read()
        {
            int unused = _CurrentNoLine;

            return NextResult(ref unused);
        }

        /// <summary>
        /// Counts one printed copy and moves to the next line once the count reaches the line's
        /// quantity, or at once when ignoreQty is true. Example: quantity 3 keeps the cursor for
        /// two calls and moves on the third; quantity 0 moves on at the first call.
        /// </summary>
        public bool Next(bool ignoreQty = false)
        {
            int next;
            CoupleEtiquetteData unused = Read(out next);
            if (unused == null) return false;

            _CurrentQte++;
            if (_CurrentQte >= unused.Data.Qty || ignoreQty)
            {
                _CurrentQte = 0;
                _CurrentNoLine = next;
            }

            // _CurrentNoLine is the last line consumed; with no line after it, nothing remains to
            // read.
            if (_CurrentNoLine + 1 >= this.Datas.Count) return false;
            return true;
        }
        #endregion Interface d'enumération de données

        public delegate void FormatEtiqIntercalaireEventHandler(PlancheEtiquettesDataSet DataSet, DataSetLine ResultLine, ref string Formatage);
        /// <summary>
        /// Lets the caller supply the separator text for a group line instead of the level
        /// definition's format.
        /// </summary>
        public event FormatEtiqIntercalaireEventHandler FormatEtiqIntercalaire;
        private int _CurrentNoLine;
        private int _CurrentQte;
        /// <summary>
        /// -1 means no page-break column was found; RuptureData is then null.
        /// </summary>
        private int _PageBreakColumnIndex = -1;
    }
}
