/*
 * Lays out a daily sheet report. For each level-1 data line it looks up that day's extra data. As
 * lines arrive it draws a four-block summary at level 2, a ticket header with its payments at
 * level 3, and colored article lines at level 4 through the base renderer. _CurrentJournee is the
 * shared state: BeginRender seeds it from the first level-1 line, ControlDataLine replaces it at
 * each later level-1 line, and the page headers, DrawBlocks and RenderDebit all read it. Every
 * drawing method takes an Evaluate flag and a start Position and returns the height it used; with
 * Evaluate true it only measures, so both passes must add the same heights.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using VReport;
using VReport.ReportDatas;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using PdfSharp.Drawing;
using VReport.Configuration;
using VReport.Constantes;
using LoadResources;
using DalvaFen;
using TemplateObjet.API;

namespace EditionsSpec.FeuilleJournee
{
    /// <summary>
    /// Un formater pour le printable pour l'état Feuille de journée.
    /// </summary>
    internal class FeuilleJourneeFormater : PrintableFormater
    {
        #region Variables privées

        /// <summary>
        /// Closing-behaviour values used as they stand. The first four are compared with a
        /// behaviour masked by FermetureTypeMask; FermetureCateg0_Virtuel and
        /// FermetureCateg3_5EtudeStat are tested as bit flags in DrawBlocks when deciding which
        /// payments count as cashed.
        /// </summary>
        private const ComportementReglement FermetureTypeAutreMethode = (ComportementReglement)3145728;
        private const ComportementReglement FermetureTypeVirtuel = (ComportementReglement)8912896;
        private const ComportementReglement FermetureTypeDiffere = (ComportementReglement)2621440;
        private const ComportementReglement FermetureTypeHorsEncaisse = (ComportementReglement)5767168;
        private const ComportementReglement FermetureCateg0_Virtuel = (ComportementReglement)32;
        private const ComportementReglement FermetureCateg3_5EtudeStat = (ComportementReglement)4096;

        /// <summary>
        /// Foreground brushes chosen per article line type in RenderLine;
        /// InitBrushesStylesAndColors sets them all to the default foreground when the
        /// SansCaractereSpecial option is on.
        /// </summary>
        private XBrush _ClrNormal;
        private XBrush _ClrGratuit;
        private XBrush _ClrRetour;
        private XBrush _ClrAnnule;
        private XBrush _ClrDefectueux;
        /// <summary>
        /// Brush for the payment lines listed under each ticket in RenderDebit.
        /// </summary>
        private XBrush _ClrReglement;

        /// <summary>
        /// Right-aligned format (Far), used for amounts and for headers pushed against their value.
        /// </summary>
        private XStringFormat _FormatReglement;
        /// <summary>
        /// Left-aligned format (Near), used for header texts and for measuring.
        /// </summary>
        private XStringFormat _FormatNormal;

        /// <summary>
        /// Extra data of the day being rendered; stays null when the level-1 key has no entry in
        /// _JourneeExtraDatas, and every header and block method then draws nothing.
        /// </summary>
        private FeuilleJourneeJourneeData _CurrentJournee;
        /// <summary>
        /// Ticket being rendered, set at each level-3 line from the day's Debits; null when the key
        /// is unknown, which makes RenderDebit return zero height.
        /// </summary>
        private FeuilleJourneeDebitData _CurrentDebit;

        #endregion

        #region Constructeur

        /// <summary>
        /// Constructeur du formater
        /// </summary>
        public FeuilleJourneeFormater()
        {
        }

        #endregion

        #region Propriétés redéfinies

        /// <summary>
        /// Le nom du formater, utilisé dans la liste des formaters
        /// </summary>
        /// <returns>Le nom du formater</returns>
        public override string ToString()
        {
            // Translated through LoadPack so the formater list shows the report name in the user's
            // language.
            return LoadPack.Translate("Feuille de journée");
        }

        /// <summary>
        /// Builds the styles first, because the brushes below read Styles.DefaultStyle; the string
        /// formats are created here so every render reuses them.
        /// </summary>
        protected override void InitBrushesStylesAndColors()
        {
            base.InitBrushesStylesAndColors();

            Styles = new PrintableFormaterStyles(Report, 10);
            // Only when the SansCaractereSpecial flag is absent do line types get their own
            // colors; otherwise every brush is the default foreground, so all types print alike.
            if ((Report.Options & ReportOptions.SansCaractereSpecial) == 0)
            {
                _ClrNormal = Styles.DefaultStyle.BrushForeground;
                _ClrGratuit = XBrushes.DarkGreen;
                _ClrRetour = XBrushes.DarkOrange;
                _ClrDefectueux = XBrushes.Crimson;
                _ClrAnnule = XBrushes.DarkGray;
                _ClrReglement = XBrushes.RoyalBlue;
            }
            else
            {
                _ClrNormal = Styles.DefaultStyle.BrushForeground;
                _ClrGratuit = _ClrNormal;
                _ClrRetour = _ClrNormal;
                _ClrDefectueux = _ClrNormal;
                _ClrAnnule = _ClrNormal;
                _ClrReglement = _ClrNormal;
            }

            _FormatReglement = new XStringFormat();
            _FormatReglement.Alignment = XStringAlignment.Far;

            _FormatNormal = new XStringFormat();
            _FormatNormal.Alignment = XStringAlignment.Near;
        }

        /// <summary>
        /// Returns the columns in print order; the order of this array sets the column indexes that
        /// RenderDebit uses directly (0 for the time, 1 for the ticket, 2 and 3 for the client, and
        /// the last one for amounts).
        /// </summary>
        protected override ColumnParameter[] GetColumnsToCompose()
        {
            FeuilleJournee desc = (FeuilleJournee)Report;

            // Registers a sample "Ticket 999-999999" text as the widest value of Marque, the
            // second column, so its width is computed for the ticket label RenderDebit writes
            // there and not only for the brand values.
            desc._ColumnsDescriber.Marque.BiggestValue.Add(desc._ColumnsDescriber.Marque, LoadPack.StringLangFormat(RenderCulture, "Ticket {0}", "999-999999"));

            return new ColumnParameter[] { desc._ColumnsDescriber.Vendeur, desc._ColumnsDescriber.Marque, desc._ColumnsDescriber.RFS, desc._ColumnsDescriber.Critere, desc._ColumnsDescriber.Taille, desc._ColumnsDescriber.Qte, desc._ColumnsDescriber.PrixTheorique, desc._ColumnsDescriber.PrixVente, desc._ColumnsDescriber.Ecart, desc._ColumnsDescriber.NatureVente, desc._ColumnsDescriber.MontantReglement };
        }

        /// <summary>
        /// Méthode à redéfinir appelée au départ du rendering, pour que le formater puisse
        /// initialiser le nécessaire pour la génération d'un état is besoin.
        /// </summary>
        public override void BeginRender()
        {
            // Resets the per-render state so a new render does not reuse the day or ticket left
            // from a previous one.
            base.BeginRender();

            _CurrentJournee = null;
            _CurrentDebit = null;

            FeuilleJournee desc = (FeuilleJournee)Report;
            // Scans for the first level-1 line only, so _CurrentJournee already holds the first
            // day's data when rendering starts; if that key has no extra data the loop stops and
            // the field stays null.
            foreach (DataSetLine l in ReportDataSet)
            {
                if (l.Level == 1)
                {
                    if (!desc._JourneeExtraDatas.ContainsKey(l.Key))
                        break;
                    _CurrentJournee = (FeuilleJourneeJourneeData)(desc._JourneeExtraDatas[l.Key]);
                    break;
                }
            }
        }

        /// <summary>
        /// Draws the first-page header: a framed title box at the top right, then up to three
        /// left-aligned lines (store, date and till, currency and label) starting from the same
        /// top, each in a smaller font. Returns zero when no day data is set.
        /// </summary>
        protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            if (_CurrentJournee == null)
                return 0;

            double basePosition = Position;
            XFont fHeaders = Styles.GetFont(Styles.Headers.FontModifier).Font;

            PrintableFormaterStyle hWatermark;
            string txWatermark;
            float marginWatermarkText = 1;
            XFont wmText;
            XSize szwmText;
            double marginWatermark;
            XRect rectWmText;

            hWatermark = Styles.MainTitle;
            // The title is the localized report name, trimmed and upper-cased, measured within a
            // share of the page width; the minimum width below keeps a short title from making a
            // narrow box.
            txWatermark = ReportLocalizedName.Trim().ToUpper();
            wmText = Styles.FontCollection.Get(hWatermark.FontModifier.GetPFont(Styles.TitleFont));
            szwmText = CorrectSizeWithMultilines(txWatermark, wmText, hWatermark.StringFormat, PageBounds.Width * _TitlePageRelativeMaxSize, 10);
            double minSize = PageBounds.Width * _TitlePageRelativeMinSize;
            if (szwmText.Width < minSize)
                szwmText.Width = minSize;
            marginWatermarkText = 1;
            // Vertical padding is 10% of the text height on each side, so a 20-point-high title
            // gives a box 24 points high.
            marginWatermark = szwmText.Height * 0.1;
            rectWmText = new XRect(PageBounds.Right - szwmText.Width - marginWatermarkText, Position + marginWatermarkText, szwmText.Width, szwmText.Height + 2 * marginWatermark);
            if (!Evaluate)
            {
                if (hWatermark.BrushBackground != null)
                {
                    // A black rounded rectangle drawn first, then the same rectangle shifted
                    // up-left by one unit in the background brush, gives a drop-shadow effect;
                    // without a background brush only the shift is applied so the frame position
                    // stays the same.
                    Renderer.DrawRoundedRectangle(XBrushes.Black, rectWmText, Styles.BoundsForRectangle);
                    rectWmText.X -= marginWatermarkText;
                    rectWmText.Y -= marginWatermarkText;
                    Renderer.DrawRoundedRectangle(hWatermark.BrushBackground, rectWmText, Styles.BoundsForRectangle);
                }
                else
                {
                    rectWmText.X -= marginWatermarkText;
                    rectWmText.Y -= marginWatermarkText;
                }
                Renderer.DrawRoundedRectangle(Styles.PenLight, rectWmText, Styles.BoundsForRectangle);
                // Moves the text down by the top padding so it sits centered in the padded box.
                rectWmText.Y += marginWatermark;
                AdvancedMLDrawString(Styles, Renderer, txWatermark, wmText, hWatermark.BrushForeground, rectWmText, hWatermark.StringFormat);
            }

            // Restores Position so the left-hand lines start at the top of the title box instead
            // of below it.
            Position = basePosition;
            double stepFactor = 1;
            // The font scale shrinks per line: 0.8 for the store, 0.64 for the date line and 0.576
            // for the currency line.
            stepFactor *= 0.8;

            // The store line is skipped when the day has no store, and Position then does not move
            // for it.
            if (_CurrentJournee.Magasin != null)
            {
                wmText = Styles.FontCollection.Get(hWatermark.FontModifier.MergeWith(new PFontModifier(stepFactor, XFontStyle.Bold)).GetPFont(Styles.TitleFont));
                txWatermark = LoadPack.StringLangFormat(RenderCulture, "Magasin {0}", _CurrentJournee.Magasin.ToString(Report.UserParams));
                szwmText = Renderer.MeasureString(txWatermark, wmText);
                if (!Evaluate)
                    AdvancedDrawString(Styles, Renderer, txWatermark, wmText, hWatermark.BrushForeground, new XRect(PageBounds.Left, Position, PageBounds.Width, szwmText.Height), _FormatNormal);
                Position += szwmText.Height;
            }
            stepFactor *= 0.8;

            wmText = Styles.FontCollection.Get(hWatermark.FontModifier.MergeWith(new PFontModifier(stepFactor, XFontStyle.Bold)).GetPFont(Styles.TitleFont));
            // Date in the long "D" pattern of the render culture, followed by the till number.
            txWatermark = LoadPack.StringLangFormat(RenderCulture, "{0}, caisse {1}", _CurrentJournee.Date.ToString("D", RenderCulture), _CurrentJournee.NoCaisse);
            szwmText = Renderer.MeasureString(txWatermark, wmText);
            if (!Evaluate)
                AdvancedDrawString(Styles, Renderer, txWatermark, wmText, hWatermark.BrushForeground, new XRect(PageBounds.Left, Position, PageBounds.Width, szwmText.Height), _FormatNormal);
            Position += szwmText.Height;

            stepFactor *= 0.9;

            wmText = Styles.FontCollection.Get(hWatermark.FontModifier.MergeWith(new PFontModifier(stepFactor, XFontStyle.Bold)).GetPFont(Styles.TitleFont));
            // With a store, the currency name of that store is prefixed to the day's label;
            // without one only the label is shown.
            if (_CurrentJournee.Magasin != null)
                txWatermark = LoadPack.StringLangFormat(RenderCulture, "En {0}, {1}", _CurrentJournee.Magasin.Monnaie.Nom, _CurrentJournee.Libelle);
            else
                txWatermark = _CurrentJournee.Libelle;
            szwmText = Renderer.MeasureString(txWatermark, wmText);
            if (!Evaluate)
                AdvancedDrawString(Styles, Renderer, txWatermark, wmText, hWatermark.BrushForeground, new XRect(PageBounds.Left, Position, PageBounds.Width, szwmText.Height), _FormatNormal);
            Position += szwmText.Height;

            // The returned height covers the left-hand lines plus twelve vertical units of
            // spacing, measured from the starting Position.
            Position += Styles.VConvSpace * 12;

            return Position - basePosition;
        }

        /// <summary>
        /// Draws the running page header on one line, or wrapped lines if needed; the text includes
        /// the store and currency only when the day has a store. Returns zero when no day data is
        /// set.
        /// </summary>
        protected override double BeginPageDrawHeader(bool Evaluate, double Position)
        {
            if (_CurrentJournee == null)
                return 0;

            string RH_Title;
            if (_CurrentJournee.Magasin != null)
                RH_Title = LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Feuille de journée du {0} pour le magasin {1}, caisse {2}, en {3}", _CurrentJournee.Date.ToString("D", RenderCulture), _CurrentJournee.Magasin.ToString(Report.UserParams), _CurrentJournee.NoCaisse, _CurrentJournee.Magasin.Monnaie.Nom);
            else
                RH_Title = LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0}, caisse {1}", _CurrentJournee.Date.ToString("D", RenderCulture), _CurrentJournee.NoCaisse);
            XFont fHeaders = Styles.GetFont(Styles.Headers.FontModifier).Font;

            // Measured with the full page width and two horizontal units of margin, so the
            // returned height matches what the drawing pass uses.
            XSize szTitle = CorrectSizeWithMultilines(RH_Title, fHeaders, Styles.Headers.StringFormat, PageBounds.Width, Styles.HConvSpace * 2);

            if (!Evaluate)
            {
                double positionTitle = PageBounds.X;
                XStringFormat sfTitle = new XStringFormat();
                sfTitle.LineAlignment = XLineAlignment.Center;
                sfTitle.Alignment = XStringAlignment.Near;
                // Odd page numbers put the title against the right edge, even ones against the
                // left. _NoPage is reset to 0 by RenderLine at each level-2 line, so numbering
                // restarts for each day.
                if ((_NoPage % 2) == 1)
                {
                    positionTitle = PageBounds.Right - szTitle.Width;
                    sfTitle.Alignment = XStringAlignment.Far;
                }
                AdvancedMLDrawString(Styles, Renderer, RH_Title, fHeaders, Styles.Headers.BrushForeground, new XRect(positionTitle, Position, szTitle.Width, szTitle.Height), sfTitle);
            }

            return szTitle.Height;
        }

        /// <summary>
        /// Returns zero height and draws nothing at this point of the page.
        /// </summary>
        protected override double LastRefMessage(double Position, bool Evaluate)
        {
            return 0;
        }

        /// <summary>
        /// Before the base control, tracks the day: each level-1 line replaces _CurrentJournee with
        /// that key's extra data, or null when none exists, so later headers and blocks describe
        /// the right day.
        /// </summary>
        protected override bool ControlDataLine(DataSetLine DataLine)
        {
            FeuilleJournee desc = (FeuilleJournee)BaseReport;

            if (DataLine.Level == 1)
            {
                if (desc._JourneeExtraDatas.ContainsKey(DataLine.Key))
                    _CurrentJournee = (FeuilleJourneeJourneeData)(desc._JourneeExtraDatas[DataLine.Key]);
                else
                    _CurrentJournee = null;
            }

            return base.ControlDataLine(DataLine);
        }

        /// <summary>
        /// Returns zero height and draws nothing at the end of the edition.
        /// </summary>
        protected override double EndEditionRender(double Position, bool Evaluate)
        {
            return 0;
        }

        /// <summary>
        /// Draws the four summary blocks side by side: statistics, payment modes, turnover, and
        /// till movements. Each block restarts at titlePosition in its own column, and blockHeight
        /// keeps the tallest one. Titles and frames are drawn last because the frame height is
        /// known only after all four blocks are laid out. Callers must check that _CurrentJournee
        /// is not null.
        /// </summary>
        double DrawBlocks(double Position, bool Evaluate)
        {
            FeuilleJournee desc = (FeuilleJournee)BaseReport;
            double marginVBlocksTitle = Styles.VConvSpace * 4;
            Position += marginVBlocksTitle;
            double realStart = Position;

            double titlePosition = Position;
            double blockHeight = 0;
            XFont fTitle = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;
            XSize szTitle = Renderer.MeasureString("Yy", fTitle);
            // Block content starts below a title band sized from "Yy" in the column-header font
            // plus six vertical units; the band itself is drawn four units high, leaving two units
            // of gap.
            titlePosition += szTitle.Height + 6 * Styles.VConvSpace;

            int posLeftIndex = 0;

            #region Bloc de gauche

            Position = titlePosition;
            XRect blockRect = GetBlockPosition(posLeftIndex, Styles.HConvSpace * 2);

            // These averages are computed in double. With no purchasing ticket or nothing sold,
            // the division gives infinity or NaN, and DrawBlockLine prints 0 instead. Example: 30
            // items over 12 tickets shows 2.5.
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Qté. moyenne"), null, (double)Convert.ToDouble((double)_CurrentJournee.NbVendus / (double)_CurrentJournee.DebitsAvecAchat.Count));
            // Average basket counts the normal, promotion, sale and discount turnover only;
            // returns and defective items are left out, unlike Total CA in the right block.
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Panier moyen"), null, (double)((double)(_CurrentJournee.CA_Normal + _CurrentJournee.CA_Promotion + _CurrentJournee.CA_Solde + _CurrentJournee.CA_Remise) / _CurrentJournee.DebitsAvecAchat.Count));
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Vente moyenne"), null, (double)((double)(_CurrentJournee.CA_Normal + _CurrentJournee.CA_Promotion + _CurrentJournee.CA_Solde + _CurrentJournee.CA_Remise) / _CurrentJournee.NbVendus));
            if (!Evaluate)
                Renderer.DrawLine(Styles.PenSeparator, blockRect.Left, Position - Styles.VConvSpace, blockRect.Right, Position - Styles.VConvSpace);
            Position += Styles.VConvSpace;

            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Qté. vendues"), null, _CurrentJournee.NbVendus);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Qté. retours"), null, _CurrentJournee.NbRetours);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Dont défectueux"), null, _CurrentJournee.NbDefectueux);
            if (!Evaluate)
                Renderer.DrawLine(Styles.PenSeparator, blockRect.Left, Position - Styles.VConvSpace, blockRect.Right, Position - Styles.VConvSpace);
            Position += Styles.VConvSpace;

            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Nombre de clients différents"), null, _CurrentJournee.ClientsAvecAchat.Count);

            // The left block sets the first candidate height; the later blocks raise it only if
            // they are taller.
            blockHeight = Position - realStart;
            posLeftIndex++;
            #endregion

            Position = titlePosition;
            blockRect = GetBlockPosition(posLeftIndex, Styles.HConvSpace * 2);

            #region Bloc du milieu

            // Frais-type payments are not listed on their own. Their total is folded into the cash
            // payment line, and their count of non-zero entries is taken off that line's quantity.
            decimal totalCaisse = 0;
            decimal totalEncaisse = 0;
            decimal totalEncaisseEspeces = 0;
            decimal totalEncaisseEspecesEffectif = 0;
            int nbReglementRenduMonnaie = 0;
            // Default cash identifier when no payment has the cash-encashable type; otherwise it
            // becomes the key of the last such payment met in the dictionary's enumeration.
            object idReglementEspece = (long)98304;

            // Parcours des réglements pour calculer les frais
            foreach (KeyValuePair<object, FeuilleJourneeJourneeData.Reglement> p in _CurrentJournee.Reglements)
            {
                // Payments without a description get behaviour 0, so they are neither frais nor
                // cash in this first pass.
                ComportementReglement type = 0;
                FeuilleJournee.ReglementDesc reglementDesc = desc.GetReglementDesc(p.Key);
                if (reglementDesc != null)
                    type = reglementDesc.Comportement;

                if ((type & ComportementReglement.FermetureTypeMask) == ComportementReglement.FermetureTypeFraisDebit)
                {
                    // Les frais sont ajoutés à l'encaissement espèce
                    totalEncaisseEspecesEffectif += p.Value.Amount;
                    if (p.Value.Amount != 0)
                        nbReglementRenduMonnaie++;
                }
                else if ((type & ComportementReglement.FermetureTypeMask) == ComportementReglement.FermetureTypeEncaissableEnEspeces)
                {
                    totalEncaisseEspeces += p.Value.Amount;
                    idReglementEspece = p.Key;
                }
            }

            // Parcours des réglements
            List<object> orderedRegs = new List<object>();
            // Keys are sorted by their string form, so "10" comes before "9"; when either key is
            // null the comparer calls them equal.
            orderedRegs.AddRange(_CurrentJournee.Reglements.Keys);
            orderedRegs.Sort(delegate (object o1, object o2)
            {
                if (o1 == null || o2 == null)
                    return 0;
                return Convert.ToString(o1).CompareTo(Convert.ToString(o2));
            });
            foreach (object id in orderedRegs)
            {
                FeuilleJourneeJourneeData.Reglement description = _CurrentJournee.Reglements[id];
                FeuilleJournee.ReglementDesc reglementDescription = desc.GetReglementDesc(id);
                ComportementReglement comportement = reglementDescription != null ? reglementDescription.Comportement : (ComportementReglement)0;
                string libelle = reglementDescription != null ? reglementDescription.Libelle : "";

                decimal amount = description.Amount;
                int qty = description.Qty;

                // Ajout des frais à l'encaissement espèce
                if (Convert.ToInt64(id) == Convert.ToInt64(idReglementEspece))
                {
                    amount += totalEncaisseEspecesEffectif;
                    qty -= nbReglementRenduMonnaie;
                }

                // Every payment except frais is drawn with its quantity and added to Total
                // règlements.
                if ((comportement & ComportementReglement.FermetureTypeMask) != ComportementReglement.FermetureTypeFraisDebit)
                {
                    Position += DrawBlockLine(Position, posLeftIndex, Evaluate, libelle, (int)qty, (object)amount);
                    totalCaisse += amount;

                    // Counts toward Total encaissé when the masked type is cash, one of the three
                    // local types, or zero, or when the Categ0 bit is set. The inner test then
                    // drops amounts with the Categ3_5 bit or the hors-encaisse type.
                    if ((comportement & ComportementReglement.FermetureTypeMask) == ComportementReglement.FermetureTypeEncaissableEnEspeces ||
                        (comportement & ComportementReglement.FermetureTypeMask) == FermetureTypeAutreMethode ||
                        (comportement & ComportementReglement.FermetureTypeMask) == FermetureTypeVirtuel ||
                        (comportement & ComportementReglement.FermetureTypeMask) == FermetureTypeDiffere ||
                        (comportement & FermetureCateg0_Virtuel) == FermetureCateg0_Virtuel ||
                        (comportement & ComportementReglement.FermetureTypeMask) == 0)
                    {
                        if ((comportement & FermetureCateg3_5EtudeStat) != FermetureCateg3_5EtudeStat &&
                            (comportement & ComportementReglement.FermetureTypeMask) != FermetureTypeHorsEncaisse)
                            totalEncaisse += amount;
                    }
                }
            }

            Position += Styles.VConvSpace * 4;
            Position += DrawBlockTotalLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Total règlements : "), totalCaisse);
            if (!Evaluate)
                Renderer.DrawLine(Styles.PenSeparator, blockRect.Left, Position - Styles.VConvSpace, blockRect.Right, Position - Styles.VConvSpace);
            Position += DrawBlockTotalLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Total encaissé : "), totalEncaisse);
            Position += Styles.VConvSpace * 4;
            // Height is measured from realStart, the same origin as the other blocks, so the
            // frames drawn later line up.
            if ((Position - realStart) > blockHeight)
                blockHeight = (Position - realStart);
            posLeftIndex++;
            #endregion

            Position = titlePosition;
            blockRect = GetBlockPosition(posLeftIndex, Styles.HConvSpace * 2);

            #region Bloc de droite

            // Total CA adds all six turnover parts, including returns and defective items.
            Position += DrawBlockTotalLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Total CA : "), _CurrentJournee.CA_Normal + _CurrentJournee.CA_Promotion + _CurrentJournee.CA_Solde + _CurrentJournee.CA_Defectueux + _CurrentJournee.CA_Retour + _CurrentJournee.CA_Remise);
            if (!Evaluate)
                Renderer.DrawLine(Styles.PenSeparator, blockRect.Left, Position - Styles.VConvSpace, blockRect.Right, Position - Styles.VConvSpace);
            Position += Styles.VConvSpace * 4;

            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "dont CA Normal"), null, _CurrentJournee.CA_Normal);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "dont CA Soldes"), null, _CurrentJournee.CA_Solde);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "dont CA Promotions"), null, _CurrentJournee.CA_Promotion);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "dont CA Remise article"), null, _CurrentJournee.CA_Remise);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "dont CA Retours"), null, _CurrentJournee.CA_Retour);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "dont CA Défectueux"), null, _CurrentJournee.CA_Defectueux);
            Position += Styles.VConvSpace * 4;
            if (!Evaluate)
                Renderer.DrawLine(Styles.PenSeparator, blockRect.Left, Position - Styles.VConvSpace, blockRect.Right, Position - Styles.VConvSpace);
            Position += Styles.VConvSpace * 4;

            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Mtt. RFS"), null, _CurrentJournee.Amount_RFS);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Mtt. Gratuits"), null, _CurrentJournee.Amount_Gratuit);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Mtt. Soldes"), null, _CurrentJournee.Amount_Solde);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Mtt. Promotions"), null, _CurrentJournee.Amount_Promo);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Mtt. Remises"), null, _CurrentJournee.Amount_Remises);
            if ((Position - realStart) > blockHeight)
                blockHeight = (Position - realStart);
            posLeftIndex++;
            #endregion

            Position = titlePosition;
            blockRect = GetBlockPosition(posLeftIndex, Styles.HConvSpace * 2);

            #region Bloc REDRESSE a Droite

            // Frais is the folded frais total and the cash line is cash plus frais, matching the
            // cash line in the middle block.
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Ancien fonds de caisse"), null, _CurrentJournee.FondCaisseInitial);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Frais"), null, totalEncaisseEspecesEffectif);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Encaissement espèces"), null, totalEncaisseEspeces + totalEncaisseEspecesEffectif);
            Position += DrawBlockLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Remise en banque"), null, _CurrentJournee.RemiseEnBanqueEspece);
            Position += Styles.VConvSpace * 4;
            if (!Evaluate)
                Renderer.DrawLine(Styles.PenSeparator, blockRect.Left, Position - Styles.VConvSpace, blockRect.Right, Position - Styles.VConvSpace);
            Position += Styles.VConvSpace;
            // The new float is the old float plus cash minus the bank deposit, floored at zero;
            // frais are not included. Example: 100 + 250 − 300 = 50; with a 400 deposit the result
            // is −50, shown as 0.
            Position += DrawBlockTotalLine(Position, posLeftIndex, Evaluate, LoadPack.Translate(RenderCulture, "Nouveau fonds de caisse"), (decimal)Math.Max(_CurrentJournee.FondCaisseInitial + totalEncaisseEspeces - _CurrentJournee.RemiseEnBanqueEspece, 0));
            if ((Position - realStart) > blockHeight)
                blockHeight = (Position - realStart);
            #endregion

            #region Titres
            if (!Evaluate)
            {
                // The four indexes match the block order above: 0 statistics, 1 payment modes, 2
                // turnover, 3 till movements.
                for (int posIndex = 0; posIndex < 4; posIndex++)
                {
                    string txt;
                    switch (posIndex)
                    {
                        case 0:
                            txt = LoadPack.Translate(RenderCulture, "Statistiques");
                            break;
                        case 1:
                            txt = LoadPack.Translate(RenderCulture, "Modes de règlements");
                            break;
                        case 2:
                            txt = LoadPack.Translate(RenderCulture, "Chiffres d'affaires");
                            break;
                        case 3:
                            txt = LoadPack.Translate(RenderCulture, "Mouvements de caisse");
                            break;
                        default:
                            txt = "";
                            break;
                    }
                    XRect r;
                    // Margin 0 gives the full column width for the frame, while block contents use
                    // a two-unit inner margin.
                    r = GetBlockPosition(posIndex, 0);
                    XRect blockTR = new XRect(r.Left, realStart, r.Width, szTitle.Height + 4 * Styles.VConvSpace);
                    if (Styles.ColumnHeaders.BrushBackground != null)
                        Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, blockTR);
                    // Each frame runs from realStart down by blockHeight, so all four share the
                    // height of the tallest block.
                    Renderer.DrawRectangle(Styles.PenFat, new XRect(r.Left, realStart, r.Width, blockHeight));
                    Renderer.DrawLine(Styles.PenFat, blockTR.Left, blockTR.Bottom, blockTR.Right, blockTR.Bottom);
                    AdvancedDrawString(Styles, Renderer, txt, fTitle, Styles.ColumnHeaders.BrushForeground, blockTR, Styles.ColumnHeaders.StringFormat);
                }
            }
            #endregion

            // The space added before the blocks is counted in the returned height so the caller's
            // Position moves past everything drawn.
            return marginVBlocksTitle + blockHeight;
        }

        /// <summary>
        /// Gives the horizontal span of column hIndex (0 to 3); Y and height are left at 0 because
        /// callers only use X and width. Four columns share the page width minus three gaps of
        /// three horizontal units. Example: width 600 and unit 2 give gaps of 6 and columns of
        /// 145.5; column 2 with Margin 4 starts at left + 307 and is 137.5 wide.
        /// </summary>
        XRect GetBlockPosition(int hIndex, double Margin)
        {
            double hMargin = Styles.HConvSpace * 3;
            double wBlocks = (PageBounds.Width - hMargin * 3) / 4;
            return new XRect(PageBounds.Left + hIndex * wBlocks + hIndex * hMargin + Margin, 0, wBlocks - 2 * Margin, 0);
        }

        /// <summary>
        /// Draws a total row in a block: the value, right-aligned in the column-header font, and
        /// the header, right-aligned just left of it. Returns one text height plus a vertical unit,
        /// in both passes.
        /// </summary>
        double DrawBlockTotalLine(double Position, int hIndex, bool Evaluate, string Header, object Value1)
        {
            double hMargin = Styles.HConvSpace * 2;
            XRect blockRect = GetBlockPosition(hIndex, hMargin);
            XFont fBlocksValues = Styles.GetFont(Styles.DefaultStyle.FontModifier).Font;
            XFont fBlocksTotalValues = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;

            string txt1;
            // Decimals and doubles use the user's decimal count; for example, with two decimals
            // 1234.5 prints "1234.50". Other values use ToString, so Value1 must not be null.
            if (Value1 is decimal || Value1 is double)
                txt1 = string.Format("{0:F" + Report.UserParams.LocalComportement.TailleDecimal.ToString() + "}", Value1);
            else
                txt1 = Value1.ToString();

            XSize ssize = Renderer.MeasureString(txt1, fBlocksTotalValues, _FormatNormal);
            if (!Evaluate)
            {
                // The header rectangle is narrowed by the value width plus four horizontal units
                // so its right-aligned text ends before the value.
                AdvancedDrawString(Styles, Renderer, Header, fBlocksValues, Styles.DefaultStyle.BrushForeground, new XRect(blockRect.X, Position, (blockRect.Width) - ssize.Width - 4 * Styles.HConvSpace, ssize.Height), _FormatReglement);
                AdvancedDrawString(Styles, Renderer, txt1, fBlocksTotalValues, Styles.DefaultStyle.BrushForeground, new XRect(blockRect.X, Position, blockRect.Width, ssize.Height), _FormatReglement);
            }

            return ssize.Height + Styles.VConvSpace;
        }

        /// <summary>
        /// Draws a block row: Value2 right-aligned, then the header left-aligned, with an optional
        /// "(xN)" quantity from Value1. The header is shortened until it fits beside the value.
        /// Returns the measured height plus a vertical unit.
        /// </summary>
        double DrawBlockLine(double Position, int hIndex, bool Evaluate, string Header, object Value1, object Value2)
        {
            double hMargin = Styles.HConvSpace * 2;
            XRect blockRect = GetBlockPosition(hIndex, hMargin);
            double wText = blockRect.Width;

            string txt2;
            if (Value2 is double)
            {
                double d = (double)Value2;
                // Infinite or NaN doubles, such as averages over zero tickets, are printed as 0
                // with the user's decimal count.
                if (double.IsInfinity(d) || double.IsNaN(d) || double.IsNegativeInfinity(d) || double.IsPositiveInfinity(d))
                    txt2 = string.Format("{0:F" + Report.UserParams.LocalComportement.TailleDecimal.ToString() + "}", 0);
                else
                    txt2 = string.Format("{0:F" + Report.UserParams.LocalComportement.TailleDecimal.ToString() + "}", Value2);
            }
            else if (Value2 is decimal)
                txt2 = string.Format("{0:F" + Report.UserParams.LocalComportement.TailleDecimal.ToString() + "}", Value2);
            else
                txt2 = Value2.ToString();

            XFont fBlocksValues = Styles.GetFont(Styles.DefaultStyle.FontModifier).Font;
            XSize ssize = Renderer.MeasureString(txt2, fBlocksValues, _FormatNormal);
            // The room left for the header is the block width minus the width of the formatted
            // value.
            wText -= ssize.Width;

            if (!Evaluate)
                AdvancedDrawString(Styles, Renderer, txt2, fBlocksValues, Styles.DefaultStyle.BrushForeground, new XRect(blockRect.X, Position, blockRect.Width, ssize.Height), _FormatReglement);

            // Value1 is the payment count; for example, a quantity of 3 appends "  (x3)".
            string sufix = "";
            if (Value1 != null)
                sufix = "  (x" + Value1.ToString() + ")";
            string txt1 = Header;
            // Shortens the header one character at a time with TruncateWithGlyph until header plus
            // suffix fits, stopping at two characters; the suffix is never cut.
            while (txt1.Length > 2)
            {
                ssize = Renderer.MeasureString(txt1 + sufix, fBlocksValues, _FormatNormal);
                if (ssize.Width <= wText)
                    break;
                txt1 = FormatString.TruncateWithGlyph(txt1, txt1.Length - 1);
            }

            if (!Evaluate)
                AdvancedDrawString(Styles, Renderer, txt1 + sufix, fBlocksValues, Styles.DefaultStyle.BrushForeground, new XRect(blockRect.X, Position, blockRect.Width, ssize.Height), _FormatNormal);

            return ssize.Height + Styles.VConvSpace;
        }

        /// <summary>
        /// Renders one data line by level: level 0 gives nothing, level 2 draws the day's summary
        /// blocks, level 3 the ticket header and payments, and level 4 an article line through the
        /// base renderer in a color that depends on its type.
        /// </summary>
        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            // Set before each line; the flag is inherited from the base formater.
            _LastAlternateLine = true;
            double basePosition = Position;

            if (Data.Level == 0)
                return 0;

            #region Rendu en fonction de si on saute de palier ou non (en gros)
            // Levels below 4 start a new group, so any open article block gets its closing
            // separator and the block positions are cleared.
            if (Data.Level < 4)	// Saute de palier
            {
                if (_StartBlockPosition != 0)
                {
                    RenderHSep();
                    _StartBlockPosition = 0;
                    _LastBlockPosition = 0;
                }
            }
            #endregion

            #region Rendu propre au niveau
            if (Data.Level == 2)
            {
                if (_CurrentJournee != null)
                    Position += DrawBlocks(Position, Evaluate);
                // Resets page numbering for the new day, which the alternating header alignment in
                // BeginPageDrawHeader reads.
                _NoPage = 0;
            }
            else if (Data.Level == 3)
            {
                if (_CurrentJournee != null && _CurrentJournee.Debits.ContainsKey(Data.Key))
                    _CurrentDebit = _CurrentJournee.Debits[Data.Key];
                else
                    _CurrentDebit = null;
                Position += RenderDebit(Position, Evaluate);
            }
            else if (Data.Level == 4)
            {
                FeuilleJournee desc = (FeuilleJournee)BaseReport;
                // The line type is read from the row's data at the NatureVente column's stock
                // index, so that column must be part of the data.
                FeuilleJourneeTypeLigne loctype = (FeuilleJourneeTypeLigne)(((List<object>)Data.ColumnsDatas)[desc._ColumnsDescriber.NatureVente.DataStockIndex]);
                switch (loctype)
                {
                    case FeuilleJourneeTypeLigne.Defectueux:
                        // Changes the shared style of the last level. The default branch restores
                        // the normal color, so every article line sets its own color and none
                        // inherits the previous line's.
                        Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrDefectueux;
                        break;
                    case FeuilleJourneeTypeLigne.Gratuit:
                        Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrGratuit;
                        break;
                    case FeuilleJourneeTypeLigne.Retour:
                        Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrRetour;
                        break;
                    case FeuilleJourneeTypeLigne.Annule:
                        Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrAnnule;
                        break;
                    default:
                        Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrNormal;
                        break;
                }
                Position += base.RenderLine(Position, Data, Evaluate);
            }
            #endregion

            return Position - basePosition;
        }

        /// <summary>
        /// Draws a ticket header: time in column 0, ticket number with cancel or external notes in
        /// column 1, the client across columns 2 and 3, an optional label line, then one row per
        /// payment. A thin line goes at the top and a thick one at the bottom.
        /// </summary>
        double RenderDebit(double Position, bool Evaluate)
        {
            if (_CurrentDebit == null)
                return 0;

            FeuilleJournee desc = (FeuilleJournee)BaseReport;

            double hStartPosition = Position;
            Position += Styles.VConvSpace;

            // Debut calcul et rendering
            XFont fDebilNormal = Styles.FontCollection.Get(Styles.BaseFont);
            XFont fDebilGros = Styles.FontCollection.Get(Styles.BaseFont.AddStyle(XFontStyle.Italic));
            XSize ssize = Renderer.MeasureString("Wy", fDebilNormal, Styles.DefaultStyle.StringFormat);
            // When only measuring, the label line still adds its height in the else branch, so
            // both passes return the same height.
            if (!Evaluate)
            {
                AdvancedDrawString(Styles, Renderer, _CurrentDebit.HeureDebit, fDebilNormal, Styles.DefaultStyle.BrushForeground, new XRect(ColumnsSchema.Columns[0].PosX, Position, ColumnsSchema.Columns[0].Width, ssize.Height), _FormatNormal);
                string noTicket = LoadPack.StringLangFormat(RenderCulture, "Ticket {0}", _CurrentDebit.NoDebit);
                // An external ticket that is a cancellation or was cancelled gets "(Ann + Ext)";
                // the check below then also appends "(Extérieur)" to every external ticket.
                if (_CurrentDebit.Exterieur && _CurrentDebit.Annulation)
                    noTicket += LoadPack.Translate(" \n(Ann + Ext)");
                else if (_CurrentDebit.Exterieur && _CurrentDebit.DebitAnnule)
                    noTicket += LoadPack.Translate(" \n(Ann + Ext)");
                else if (_CurrentDebit.Annulation)
                    noTicket += LoadPack.Translate(" \n(Annulation)");
                else if (_CurrentDebit.DebitAnnule)
                    noTicket += LoadPack.Translate(" \n(Annulé)");
                if (_CurrentDebit.Exterieur)
                    noTicket += LoadPack.Translate(" \n(Extérieur)");
                AdvancedDrawString(Styles, Renderer, noTicket, fDebilNormal, Styles.DefaultStyle.BrushForeground, new XRect(ColumnsSchema.Columns[1].PosX, Position, ColumnsSchema.Columns[1].Width, ssize.Height), _FormatNormal);
                if (_CurrentDebit.ClientNomPrenom != "")
                    AdvancedDrawString(Styles, Renderer, LoadPack.StringLangFormat(RenderCulture, "Client {0}", _CurrentDebit.ClientNomPrenom), fDebilGros, Styles.DefaultStyle.BrushForeground, new XRect(ColumnsSchema.Columns[2].PosX, Position, ColumnsSchema.Columns[2].Width + ColumnsSchema.Columns[3].Width, ssize.Height), _FormatNormal);
                if (_CurrentDebit.Libelle != "")
                {
                    Position += ssize.Height;
                    // The label spans from column 3 to the right edge of the last column.
                    AdvancedDrawString(Styles, Renderer, _CurrentDebit.Libelle, fDebilNormal, Styles.DefaultStyle.BrushForeground, new XRect(ColumnsSchema.Columns[3].PosX, Position, (ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX + ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width) - ColumnsSchema.Columns[3].PosX, ssize.Height), _FormatNormal);
                }
            }
            else if (_CurrentDebit.Libelle != "")
                Position += ssize.Height;

            Position += ssize.Height;
            // Each payment row takes one text height, measured in both passes; the label is
            // right-aligned across columns 3 to the second-to-last, and the amount sits in the
            // last column.
            foreach (KeyValuePair<object, FeuilleJourneeJourneeData.Reglement> p in _CurrentDebit.Reglements)
            {
                if (!Evaluate)
                {
                    string lib = "";
                    FeuilleJournee.ReglementDesc desc2 = desc.GetReglementDesc(p.Key);
                    if (desc2 != null)
                        lib = desc2.Libelle;
                    AdvancedDrawString(Styles, Renderer, lib, fDebilNormal, _ClrReglement, new XRect(ColumnsSchema.Columns[3].PosX, Position, (ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 2].PosX + ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 2].Width) - ColumnsSchema.Columns[3].PosX, ssize.Height), _FormatReglement);
                    AdvancedDrawString(Styles, Renderer, String.Format("{0:F" + Report.UserParams.LocalComportement.TailleDecimal.ToString() + "}", p.Value.Amount), fDebilNormal, _ClrReglement, new XRect(ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX, Position, ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width, ssize.Height), _FormatReglement);
                }

                Position += ssize.Height;
            }

            Position += Styles.VConvSpace;

            if (!Evaluate)
            {
                // The separator is drawn at the start position, above the ticket, once the final
                // height is known.
                Renderer.DrawLine(Styles.PenSeparator, PageBounds.Left, hStartPosition, PageBounds.Right, hStartPosition);

                Renderer.DrawLine(Styles.PenFat, PageBounds.Left, Position, PageBounds.Right, Position);
            }

            // One extra vertical unit is returned beyond the bottom line, leaving space before the
            // next line.
            return Position - hStartPosition + Styles.VConvSpace;
        }

        #endregion
    }
}
