/*
 * Renders stock slips as paginated PDF pages from a dataset where level-1 lines carry a currency
 * key, level-2 lines open each document and key its entry in `_bons.EntInfos`, and the deepest
 * level holds the article lines. `BeginRender` finds the first document, and `ControlDataLine`
 * then filters every line, switching `CurrentEntInfos`, the currency label and the saved total
 * references as it goes. `RenderLine` sends later separators to `EndEditionRender`, which draws
 * the previous document's total, and then forces a page break before the next article. The
 * first-page header stacks a title, an information block and two side-by-side address blocks.
 * Subclasses change the texts and blocks: the order-slip formatter adds delivery-date notices, and
 * the transfer formatter adds a VAT stub under the total.
 */
using System;
using System.Collections.Generic;
using VReport.Formaters.PrintableUtils.P;
using VReport.Formaters;
using DalvaFen;
using TemplateObjet;
using VReport.Formaters.PrintableUtils;
using VReport.ReportDatas;
using VReport.Constantes;
using LoadResources;
using TemplateObjet.API;
using System.Xml.Serialization;
using VReport.Configuration;

namespace EditionsSpec.Bons
{
    /// <summary>
    /// Classe d'édition des bons de réceptions, commandes et transferts.
    /// </summary>
    public class PFormatBon : PrintableFormater
    {
        /// <summary>
        /// Les infos de reporting de l'entité en cours.
        /// </summary>
        protected Dictionary<string, object> CurrentEntInfos;
        /// <summary>
        /// Le type de synchro de l'élément en cours.
        /// </summary>
        private OpMaj _CurrentMaj;
        /// <summary>
        /// Référence vers le total séparant les documents.
        /// </summary>
        protected DataSetLine _LastTotal;
        /// <summary>
        /// Référence vers le dernier total juste avant le total de fin de document.
        /// </summary>
        private DataSetLine _PreLastTotal;
        /// <summary>
        /// Premier séparateur (le premier document) à avoir été récupéré.
        /// </summary>
        private DataSetLine _FirstTotal;
        /// <summary>
        /// Le prochain rendu nécessitera le saut de page.
        /// </summary>
        private bool _NeedJumpNextPage;
        /// <summary>
        /// Référence vers le type de bons.
        /// </summary>
        protected Bons _bons;
        /// <summary>
        /// Monnaie en cours de rendu.
        /// </summary>
        private string _CurrentMonnaie = "";
        /// <summary>
        /// Colonnes cachées pour le total.
        /// </summary>
        private List<PColumn> cToHide = new List<PColumn>();
        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="bons">Bons</param>
        public PFormatBon(Bons bons)
        {
            // The bons object supplies the per-document dictionaries, the currencies, the `Params`
            // flags and `TypeBon`. Every rendering method reaches this data through it or through
            // `CurrentEntInfos`.
            _bons = bons;
        }

        /// <summary>
        /// Permet de récupérer la description du reporting.
        /// </summary>
        /// <returns>Bon(s) de réception.</returns>
        public override string ToString()
        {
            return LoadPack.Translate("Bon(s) de réception");
        }

        /// <summary>
        /// Demande l'affichage ou non de certaines colonnes de données.
        /// </summary>
        /// <param name="UID">Données</param>
        protected void AddColumnToHideForTotal(string UID)
        {
            // Only columns the schema actually returns are recorded, so an unknown UID is ignored.
            // Recorded columns are set with true here and flipped to false only while
            // `EndEditionRender` draws the document total line.
            PColumn Column = ColumnsSchema.SetVisibility(UID, true);
            if (Column != null)
                cToHide.Add(Column);
        }

        /// <summary>
        /// Rendu après changement de schéma de colonne.
        /// </summary>
        protected override void OnColumnsSchemaComputed()
        {
            // The base call runs first so that `ColumnsSchema` is rebuilt before the three column
            // UIDs below are looked up in it.
            base.OnColumnsSchemaComputed();
            // Colonnes à cacher sur les totaux

            AddColumnToHideForTotal("{NO_CRITMOD}");
            AddColumnToHideForTotal("{RFS}");
            AddColumnToHideForTotal("{MARQUE}");
        }

        /// <summary>
        /// Initialisation du rendu d'une série de données.
        /// </summary>
        public override void BeginRender()
        {
            try
            {
                // The option is OR-ed in, which keeps any options already set, and it is set
                // before `base.BeginRender` runs.
                Report.Options |= ReportOptions.Totals;

                // Recherche du premier total
                _FirstTotal = null;
                // The scan stops at the first level-2 line. Every level-1 line met before it
                // overwrites `_CurrentMonnaie`, so the currency kept is the last one heading the
                // first document.
                foreach (DataSetLine Line in DataSetLines)
                {
                    if (Line.Level == 2)
                    {
                        _FirstTotal = Line;
                        break;
                    }

                    if (Line.Level == 1)
                        _CurrentMonnaie = Convert.ToString(Line.Key);
                }
                // Seeding `_LastTotal` here keeps it non-null before any article line has copied
                // `_PreLastTotal` into it.
                _LastTotal = _FirstTotal;
                // If the dataset has no level-2 line, `_FirstTotal` is null and this access
                // throws. The empty catch then leaves `CurrentEntInfos` as it was (null on a fresh
                // formatter), so the header and end-of-document methods return 0. A key missing
                // from `EntInfos` ends the same way.
                CurrentEntInfos = _bons.EntInfos[_FirstTotal.Key];
                // Sets the currency caption from the name of the currency remembered during the
                // scan. `ControlDataLine` repeats this at every later document separator.
                ReportDataSet.SetLibelleMonnaie(TemplateObjet.API.FormatString.Style(_bons.GetMonnaie(_CurrentMonnaie).Nom));
            }
            catch { }

            // Runs whether or not the setup above succeeded.
            base.BeginRender();
        }

        /// <summary>
        /// Prend un nom et une adresse postale en entrée pour les formater dans un bloc semi-standardisé.
        /// </summary>
        /// <param name="Id">identifiant</param>
        /// <returns>Adresse formatée.</returns>
        protected string GetAddrBlock(string Id)
        {
            // Each field key is Id plus a suffix; for example, Id "fourn" reads "fournadr1". The
            // keys adr1, adr2, adr3, cp, city and country must exist and hold strings, or the
            // lookup or cast throws. Province is read only when country is non-empty. Empty fields
            // are skipped with their separators. Example: adr1 "1 Main St", adr2 and adr3 empty,
            // cp "75001", city empty, country "fr" gives "1 Main St\n75001 \nFR".
            string CompleteAddr = "";

            string Buffer = ((string)CurrentEntInfos[Id + "adr1"]).Trim();
            if (Buffer != "")
                CompleteAddr += (Buffer + "\n");
            Buffer = ((string)CurrentEntInfos[Id + "adr2"]).Trim();
            if (Buffer != "")
                CompleteAddr += (Buffer + "\n");
            Buffer = ((string)CurrentEntInfos[Id + "adr3"]).Trim();
            if (Buffer != "")
                CompleteAddr += (Buffer + "\n");

            Buffer = ((string)CurrentEntInfos[Id + "cp"]).Trim();
            if (Buffer != "")
                CompleteAddr += (Buffer + " ");
            Buffer = ((string)CurrentEntInfos[Id + "city"]).Trim();
            if (Buffer != "")
                CompleteAddr += Buffer.UcFirst();

            // The country line is added only when a country is present. The province, when
            // present, precedes it on the same line, separated by a comma.
            Buffer = ((string)CurrentEntInfos[Id + "country"]).Trim();
            if (Buffer != "")
            {
                CompleteAddr += "\n";
                Buffer = ((string)CurrentEntInfos[Id + "province"]).Trim();
                if (Buffer != "")
                    CompleteAddr += Buffer.UcFirst() + ", ";
                CompleteAddr += ((string)CurrentEntInfos[Id + "country"]).Trim().ToUpper();
            }

            return CompleteAddr;
        }

        /// <summary>
        /// Prend les coordonnées postales/téléphoniques en entrée pour les formater dans un bloc semi-standardisé.
        /// </summary>
        /// <param name="Id">identifiant</param>
        /// <returns>Adresse formatée.</returns>
        protected string GetTelBlock(string Id)
        {
            // Phone and fax share one line, each formatted through `DisplayNumber` and followed by
            // a space. The mail goes on its own line, so with no phone and no fax the block starts
            // with a newline. The tel1, fax and mail keys must exist as strings.
            string CompleteTel = "";

            string Buffer = ((string)CurrentEntInfos[Id + "tel1"]).Trim();
            if (Buffer != "")
                CompleteTel += (LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Tel.: {0}", ProcedureFormatage.DisplayNumber(Report.UserParams, null, Buffer)) + " ");
            Buffer = ((string)CurrentEntInfos[Id + "fax"]).Trim();
            if (Buffer != "")
                CompleteTel += (LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Fax.: {0}", ProcedureFormatage.DisplayNumber(Report.UserParams, null, Buffer)) + " ");

            Buffer = ((string)CurrentEntInfos[Id + "mail"]).Trim();
            if (Buffer != "")
                CompleteTel += ("\n" + Buffer);

            return CompleteTel;
        }

        protected string FormatMag(string Id)
        {
            // Builds the store label from the code, nom, city and soc entries under the prefix and
            // uppercases the result. The code entry goes through `ToString`, so it may be a
            // non-string value.
            return ProcedureFormatage.NomMagasin(Report.UserParams, null, CurrentEntInfos[Id + "code"].ToString(), (string)CurrentEntInfos[Id + "nom"], (string)CurrentEntInfos[Id + "city"], (string)CurrentEntInfos[Id + "soc"]).ToUpper();
        }

        /// <summary>
        /// Bloc de placement d'information en tête.
        /// </summary>
        /// <param name="Evaluate">Evalue la position.</param>
        /// <param name="Name">Nom du bloc</param>
        /// <param name="Addr">Adresse</param>
        /// <param name="Tel">Téléphone</param>
        /// <param name="XPos">X de position</param>
        /// <param name="Position">Position Y</param>
        /// <param name="WidthBlock">Largeur du bloc</param>
        /// <returns>La taille verticale du bloc.</returns>
        protected double HeaderBlocPut(bool Evaluate, string Name, string Addr, string Tel, double XPos, double Position, double WidthBlock)
        {
            // Computes the same height whether drawing or not, so pagination can measure the block
            // first and then draw it at the measured place. The height is the padded title, plus
            // the address block and a tenth of its height, plus the phone block.
            double VTaken = 0;
            double FontScale = 1;
            // A shrunk schema ratio enlarges the fonts by its inverse: `GRatio` 0.8 gives a factor
            // of 1.25. A ratio of 0 or of at least 1 leaves the factor at 1.
            if (ColumnsSchema.GRatio < 1 && ColumnsSchema.GRatio != 0)
                FontScale = 1 / ColumnsSchema.GRatio;
            // The configured address font size is clamped to at least 1. The factor is then scaled
            // by that size relative to the base font size.
            int fs = Report.UserParams.GetInt32("BI_ADRESSE_FONTSIZE");
            if (fs < 1)
                fs = 1;
            FontScale *= fs / Styles.BaseFont.Size;
            PrintableFontStyle.FontData StdFont = Styles.GetFont(new PFontModifier(FontScale));
            // The block title uses a bold font at 90% of the scaled size. Address and phone use
            // the plain scaled font.
            PrintableFontStyle.FontData UnderFont = Styles.GetFont(new PFontModifier(FontScale * 0.9, XFontStyle.Bold));

            PdfSharp.Drawing.XStringFormat AlignLeft = new PdfSharp.Drawing.XStringFormat();
            AlignLeft.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
            AlignLeft.Alignment = PdfSharp.Drawing.XStringAlignment.Near;
            PdfSharp.Drawing.XSize TSize = Renderer.MeasureString(Name, UnderFont.Font, AlignLeft);
            // The title height is padded by one vertical spacing above and below.
            TSize.Height += Styles.VConvSpace * 2;
            if (!Evaluate)
                AdvancedDrawString(Styles, Renderer, Name, UnderFont.Font, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(XPos, Position, WidthBlock, TSize.Height), AlignLeft);
            VTaken += TSize.Height;
            TSize = CorrectSizeWithMultilines(Addr, StdFont.Font, AlignLeft, WidthBlock);
            if (!Evaluate)
                AdvancedMLDrawString(Styles, Renderer, Addr, StdFont.Font, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(XPos, Position + VTaken, WidthBlock, TSize.Height), AlignLeft);
            // The gap after the address is a tenth of its height: an address 40 units high
            // advances the block by 44.
            VTaken += TSize.Height + (TSize.Height / 10);
            TSize = CorrectSizeWithMultilines(Tel, StdFont.Font, AlignLeft, WidthBlock);
            if (!Evaluate)
                AdvancedMLDrawString(Styles, Renderer, Tel, StdFont.Font, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(XPos, Position + VTaken, WidthBlock, TSize.Height), AlignLeft);
            VTaken += TSize.Height;

            return VTaken;
        }

        /// <summary>
        /// Rendu du bloc magasins.
        /// </summary>
        /// <param name="Evaluate">Evalue la position.</param>
        /// <param name="Position">Position verticale</param>
        /// <returns>La taille verticale du bloc.</returns>
        protected virtual double MagasinsHook(bool Evaluate, double Position)
        {
            // Each block takes a quarter of the page width, rounded to a whole unit: width 595
            // gives 148.75, stored as 149. The left block sits on the left edge and the right
            // block ends on the right edge.
            double BlockWidth = System.Convert.ToInt32(PageBounds.Width / 4);
            double VTaken = 0;
            string TitleT;
            // The Entreprise flag switches the left block from the store to the company and
            // changes the captions to match.
            if ((_bons.Params & Bons.TBonsParam.Entreprise) == 0)
            {
                TitleT = LoadPack.Translate("Magasin:");
            }
            else
            {
                TitleT = LoadPack.Translate("Société:");
            }

            PdfSharp.Drawing.XFont MagTitleFont = Styles.GetFont(new PFontModifier(0.8, XFontStyle.Bold)).Font;
            PdfSharp.Drawing.XStringFormat AlignLeft = new PdfSharp.Drawing.XStringFormat();
            AlignLeft.Alignment = PdfSharp.Drawing.XStringAlignment.Near;
            AlignLeft.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
            PdfSharp.Drawing.XSize magTitleTSize = Renderer.MeasureString(TitleT, MagTitleFont, AlignLeft);
            if (!Evaluate)
            {
                AdvancedDrawString(Styles, Renderer, TitleT, MagTitleFont, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.Left, PageBounds.Top, BlockWidth, magTitleTSize.Height), AlignLeft);
                // The supplier caption is drawn only when the supplier name is non-empty. The
                // supplier block below is still measured and drawn, possibly with an empty name.
                if (((string)CurrentEntInfos["fournnom"]).ToUpper() != "")
                    AdvancedDrawString(Styles, Renderer, LoadPack.Translate("Fournisseur:"), MagTitleFont, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.Right - BlockWidth, PageBounds.Top, BlockWidth, magTitleTSize.Height), AlignLeft);
            }
            // Both blocks start one title height plus one vertical spacing below the page top.
            VTaken += magTitleTSize.Height + Styles.VConvSpace;

            // Rendu Magasin/Société - Fournisseur

            double BlockSize1, BlockSize2;
            if ((_bons.Params & Bons.TBonsParam.Entreprise) == 0)
            {
                // The store title comes from `FormatMag` on the "mag1" prefix. The company variant
                // uses the "soc1" entries and "soc1nom".
                BlockSize1 = HeaderBlocPut(Evaluate, FormatMag("mag1").ToUpper(), GetAddrBlock("mag1"), GetTelBlock("mag1"), PageBounds.Left, PageBounds.Top + VTaken, BlockWidth);
            }
            else
            {
                BlockSize1 = HeaderBlocPut(Evaluate, ((string)CurrentEntInfos["soc1nom"]).ToUpper(), GetAddrBlock("soc1"), GetTelBlock("soc1"), PageBounds.Left, PageBounds.Top + VTaken, BlockWidth);
            }

            // The right-hand block always shows the supplier, from the "fourn" entries.
            BlockSize2 = HeaderBlocPut(Evaluate, ((string)CurrentEntInfos["fournnom"]).ToUpper(), GetAddrBlock("fourn"), GetTelBlock("fourn"), PageBounds.Right - BlockWidth, PageBounds.Top + VTaken, BlockWidth);

            // The taller of the two blocks sets the height, so the following content clears both.
            if (BlockSize1 < BlockSize2)
                BlockSize1 = BlockSize2;

            // The height is measured from `PageBounds.Top`, not from `Position`, because both
            // blocks are drawn at the top of the page. The caller adds it to `PageBounds.Top` for
            // this reason.
            return VTaken + BlockSize1;
        }

        protected virtual string GetInfosTag()
        {
            // For a null "lib" entry, `Convert.ToString` returns an empty string, so no comment
            // line is appended. A non-empty comment is put on its own line at the end of the text.
            string comments = System.Convert.ToString(CurrentEntInfos["lib"]);
            if (comments != "")
                comments = "\n" + comments;

            // "dateliv" must hold a boxed `DateTime`. "lastmodif" is a string parsed with the
            // current culture, while the output dates use the render culture.
            DateTime print = (DateTime)CurrentEntInfos["dateliv"];
            DateTime lastModif = DateTime.Parse((string)CurrentEntInfos["lastmodif"]);
            // The fee format is built from the configured number of decimals: `TailleDecimal` 2
            // gives "{2:n2}", so a fee of 1234.5 prints with group separators and two decimals.
            // The multi-document prefix from `GetSpecialInfos` comes first.
            return GetSpecialInfos() +
                LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Collection {0}, Livraison en date du {1}, Frais : {2:n" +
                Report.UserParams.LocalComportement.TailleDecimal.ToString() + "},\ndernière modification sur cette livraison le {3} à {4}",
                CurrentEntInfos["collection"],
                print.ToString("d", ReportDataSet.RenderCulture),
                CurrentEntInfos["frais"],
                lastModif.ToString("d", ReportDataSet.RenderCulture),
                lastModif.ToString("T", ReportDataSet.RenderCulture)) + comments;
        }

        protected virtual double InfosHook(bool Evaluate, double Position)
        {
            // The information block is 40% of the page width, centred: on a page 500 wide it is
            // 200 wide and starts 150 from the left bound.
            double BlockWidth = PageBounds.Width / 2.5;

            // Rendu des informations particulières : lib + datecom + datelastmodif
            string comments = GetInfosTag();

            PdfSharp.Drawing.XStringFormat CenterMulti = new PdfSharp.Drawing.XStringFormat();
            CenterMulti.Alignment = PdfSharp.Drawing.XStringAlignment.Center;
            CenterMulti.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;

            double FontScale = 1;
            if (ColumnsSchema.GRatio < 1 && ColumnsSchema.GRatio != 0)
                FontScale = 1 / ColumnsSchema.GRatio;
            int fs = Report.UserParams.GetInt32("BI_ADRESSE_FONTSIZE");
            if (fs < 1)
                fs = 1;
            FontScale *= fs / Styles.BaseFont.Size;
            PrintableFontStyle.FontData MagInfoFont = Styles.GetFont(new PFontModifier(FontScale));
            // The text is measured with the same scaled font and centred format used for drawing,
            // so the returned height matches the drawn block.
            PdfSharp.Drawing.XSize commentsTSize = CorrectSizeWithMultilines(comments, MagInfoFont.Font, CenterMulti, BlockWidth, Styles.HConvSpace * 2);
            // Unlike the store blocks, this block is placed at the given `Position`, which the
            // caller sets just below the title.
            if (!Evaluate)
                AdvancedMLDrawString(Styles, Renderer, comments, MagInfoFont.Font, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.X + ((PageBounds.Width - BlockWidth) / 2), Position, BlockWidth, commentsTSize.Height), CenterMulti);

            return commentsTSize.Height;
        }

        /// <summary>
        /// Rend le header du document.
        /// </summary>
        /// <param name="Evaluate"> Détermine la taille</param>
        /// <param name="Position"> à la position Y</param>
        /// <returns>La taille calculée.</returns>
        protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            // A null `CurrentEntInfos` means no document was loaded (see `BeginRender`), so the
            // header takes no space.
            if (CurrentEntInfos == null)
                return 0;

            // The "maj" entry is optional. Without it, the state is iNull, which does not suppress
            // the draft watermark in `OnPrintedPageEnded`.
            if (CurrentEntInfos.ContainsKey("maj"))
                _CurrentMaj = (OpMaj)Convert.ToInt32(CurrentEntInfos["maj"]);
            else
                _CurrentMaj = OpMaj.iNull;

            double OldPos = Position;

            try
            {
                // The title is set and the sub-name is invalidated before
                // `base.BeginPageDrawFirstPageHeader`, so the base draws this document's title and
                // not the previous one's.
                _TitlePageRelativeMaxSize = _TitlePageRelativeMinSize = (float)0.45;
                ReportLocalizedName = GetTitle();                
                InvalidateReportSubName();

                // The base draws the title first, and the information block goes directly below
                // it.
                double TitleSize = base.BeginPageDrawFirstPageHeader(Evaluate, Position);
                double Block1Size = Position + TitleSize + InfosHook(Evaluate, Position + TitleSize);
                // The store/supplier blocks are measured from the page top, independently of the
                // title column.
                double Block2Size = PageBounds.Top + MagasinsHook(Evaluate, Position);

                // The lower bottom edge wins. Example: with `Position` 40, title 30 and
                // information 50, the title side ends at 120. With top 40 and store blocks 100,
                // that side ends at 140, so the header returns 100.
                if (Block2Size > Block1Size)
                    return (Block2Size - OldPos);
                else
                    return (Block1Size - OldPos);
            }
            catch
            {
                // Any exception in the header, such as a missing or mistyped entry, yields a
                // zero-height header.
                return 0;
            }
        }

        /// <summary>
        /// Fin de bloc dans une pagination.
        /// </summary>
        /// <param name="Position">Position</param>
        /// <param name="Evaluate">Evalue la position.</param>
        /// <returns>Position suivante.</returns>
        protected override double OnPrintedPageEnded(double Position, bool Evaluate)
        {
            // The draft watermark is drawn only in draw mode, only when `DisplayBestCopies` is
            // off, and only when the document's state is not iStandBy.
            if (!Evaluate && (Report.Options & ReportOptions.DisplayBestCopies) == 0 && _CurrentMaj != OpMaj.iStandBy)
            {
                PdfSharp.Drawing.XStringFormat Center = new PdfSharp.Drawing.XStringFormat();
                Center.Alignment = PdfSharp.Drawing.XStringAlignment.Center;
                Center.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
                PdfSharp.Drawing.XFont BroufFont = new PdfSharp.Drawing.XFont("arial", PageBounds.Width * 0.8 / 10, XFontStyle.Bold);

                // The graphics state is saved and restored around the rotation, so later drawing
                // on the page is not rotated.
                PdfSharp.Drawing.XGraphicsState State = Renderer.Save();
                try
                {
                    PdfSharp.Drawing.XGraphicsPath Path = new PdfSharp.Drawing.XGraphicsPath();
                    String Message = LoadPack.Translate("BROUILLON");
                    Path.AddString
                    (
                        Message,
                        new PdfSharp.Drawing.XFontFamily("arial"),
                        XFontStyle.Bold, 48,
                        PageBounds,
                        Center
                    );

                    // The angle follows the page diagonal, negated. On an 842 by 595 page,
                    // atan2(842, 595) is about 54.8 degrees, so the text turns by about -54.8
                    // degrees.
                    double ang = Math.Atan2(PageBounds.Height, PageBounds.Width) * -180 / Math.PI;

                    // Rotating around the centre of the page bounds keeps the centred text on the
                    // page centre.
                    Renderer.RotateAtTransform(ang, new PdfSharp.Drawing.XPoint(PageBounds.Width / 2 + PageBounds.X, PageBounds.Height / 2 + PageBounds.Y));
                    Renderer.DrawPath(new PdfSharp.Drawing.XPen(PdfSharp.Drawing.XColors.Crimson), Path);
                }
                finally
                {
                    Renderer.Restore(State);
                }
            }

            return base.OnPrintedPageEnded(Position, Evaluate);
        }

        /// <summary>
        /// Fin du rendu du document.
        /// </summary>
        /// <param name="Position">Position Y</param>
        /// <param name="Simulate">Simulation de la taille</param>
        /// <returns>Taille calculée.</returns>
        protected override double EndEditionRender(double Position, bool Simulate)
        {
            // With no document loaded, no total is drawn and no height is claimed.
            if (CurrentEntInfos == null)
                return 0;

            double OldPos = Position;

            // TOTAL LINE
            PrintableFontStyle.FontData StdFont = Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
            // The caption band is one base line of the level-0 font plus a vertical spacing above
            // and below.
            double TSize = StdFont.BaseLineHeight(Renderer) + 2 * Styles.VConvSpace;
            if (!Simulate)
            {
                // In draw mode, the band starts one vertical spacing below `Position`.
                Position += Styles.VConvSpace;
                PdfSharp.Drawing.XRect TLine = new PdfSharp.Drawing.XRect(PageBounds.Left, Position, PageBounds.Width, TSize);
                // Background
                if (Styles.ColumnHeaders.BrushBackground != null)
                    Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, TLine);
                // Border
                Renderer.DrawRectangle(Styles.PenFat, TLine);

                // Text
                AdvancedDrawString(Styles, Renderer, LoadPack.Translate(ReportDataSet.RenderCulture, "TOTAUX DU BON"), StdFont.Font, Styles.ColumnHeaders.BrushForeground, TLine, Styles.ColumnHeaders.StringFormat);
            }
            // The total line is rendered directly under the caption band.
            Position += TSize;

            // On met à Faux les colonnes de référence pour déclencher l'affichage pour le total
            // On crée la ligne de total

            ColumnsSchema.SetRefVisibility(false);

            // On affiche complètement les colonnes autorisées
            foreach (PColumn Current in cToHide)
                Current.SetVisibility(Current.DataUID, false);

            // `base.RenderLine` is called, not the override, because the override would send this
            // level-2 line back into `EndEditionRender`. `_LastTotal` still holds the separator of
            // the document being closed.
            Position += base.RenderLine(Position, _LastTotal, Simulate);

            // Reference visibility and the recorded columns are restored right away, so article
            // lines of the next document use the normal column layout.
            ColumnsSchema.SetRefVisibility(true);

            foreach (PColumn Current in cToHide)
                Current.SetVisibility(Current.DataUID, true);

            // The optional comment box goes after the total and is reserved as empty space with
            // only a caption.
            if (BaseReport.UserParams.GetBool("BI_COMMENTS"))
            {
                Position += (Styles.VConvSpace * 2);
                // The box height is a number of base lines from the settings, at least 2. A
                // setting of 0 or 1 still reserves two lines.
                int RelSize = BaseReport.UserParams.GetInt32("BI_COMMENTS_SIZE");
                if (RelSize < 2)
                    RelSize = 2;
                // The box covers the right half of the page.
                PdfSharp.Drawing.XRect comTitle = new PdfSharp.Drawing.XRect(PageBounds.Right - (PageBounds.Width / 2), Position, PageBounds.Width / 2, StdFont.BaseLineHeight(Renderer) * RelSize);

                // Rendu d'un block de commentaire
                if (!Simulate)
                {
                    PdfSharp.Drawing.XStringFormat LeftTop = new PdfSharp.Drawing.XStringFormat();
                    LeftTop.Alignment = PdfSharp.Drawing.XStringAlignment.Near;
                    LeftTop.LineAlignment = PdfSharp.Drawing.XLineAlignment.Near;
                    Renderer.DrawRectangle(Styles.PenLight, comTitle);
                    // The caption rectangle is inset by one spacing on each side inside the drawn
                    // border.
                    comTitle.Width -= (Styles.HConvSpace * 2);
                    comTitle.X += Styles.HConvSpace;
                    comTitle.Y += Styles.VConvSpace;
                    comTitle.Height -= (Styles.VConvSpace * 2);
                    AdvancedDrawString(Styles, Renderer, LoadPack.Translate(ReportDataSet.RenderCulture, "Commentaires"), Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font, Styles.ColumnHeaders.BrushForeground, comTitle, LeftTop);
                }
                Position += comTitle.Height;
            }

            // The returned height includes the band, the total line and the optional comment box.
            return Position - OldPos;
        }

        /// <summary>
        /// It might be a Total.
        /// </summary>
        /// <param name="DataLine">A Data line.</param>
        /// <returns>Display as needed.</returns>
        protected override bool ControlDataLine(DataSetLine DataLine)
        {
            // Level-2 lines separate documents. Each one resets the survey state, becomes
            // `_PreLastTotal` and makes its `EntInfos` entry current for the header of the
            // document it opens.
            if (DataLine.Level == 2) // total de bon
            {
                // Mise à zéro du drapeau d'alerte
                SurveyReset();
                _PreLastTotal = DataLine;

                // Définition du commentaire
                CurrentEntInfos = _bons.EntInfos[DataLine.Key];
                // The caption uses `_CurrentMonnaie` as left by the level-1 lines read so far.
                ReportDataSet.SetLibelleMonnaie(TemplateObjet.API.FormatString.Style(_bons.GetMonnaie(_CurrentMonnaie).Nom));

                // Le premier total ouvre le document donc pas de rendu du séparateur de pages
                if (DataLine == _FirstTotal)
                    return false;

                // Marquage du drapeau pour demander un saut de page au prochain rendu.
                _NeedJumpNextPage = true;
                // Returning true sends this separator to `RenderLine`, which draws the previous
                // document's total through `EndEditionRender`. It also arms the page break for the
                // next article line.
                return true;
            }
            if (DataLine.Level == 1)
            {
                // Level-1 lines only update the currency. They then fall through to the level
                // check below, which hides them.
                _CurrentMonnaie = Convert.ToString(DataLine.Key);
            }

            // Chaque ligne montre le total (on fait les totaux en fin de bon)
            if (DataLine.Level != _nbLevels)
                return false;

            // Each article line copies the current separator into `_LastTotal`. The total drawn
            // when the next separator arrives therefore belongs to the document these articles
            // were in.
            _LastTotal = _PreLastTotal;

            // Only lines at the deepest level reach the base filter.
            return base.ControlDataLine(DataLine);
        }

        /// <summary>
        /// Rend une ligne.
        /// </summary>
        /// <param name="Position">Position</param>
        /// <param name="Data">Ligne de l'ensemble de données.</param>
        /// <param name="Evaluate">Evalue la taille.</param>
        /// <returns>Taille calculée.</returns>
        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            // Routing: level-1 lines take no space, and level-2 lines draw the closing total.
            // After a separator, the next line sets `_NoPage` to 0 and returns more than a page
            // height without drawing anything, which forces pagination onto a new page. Any other
            // line is drawn by the base.
            if (Data.Level == 1)
            {
                return 0;
            }

            // TOTAL LINE (Fin de document)
            if (Data.Level == 2)
                return EndEditionRender(Position, Evaluate);

            // Saut de ligne brut
            if (_NeedJumpNextPage)
            {
                // Le drapeau est invalidé
                _NeedJumpNextPage = false;

                // Saut brutal de page (mais après rendu du total de document)
                _NoPage = 0;

                // Forcez une cassure de page, pour forcer la pagination à passer à la page suivante
                return (this.GetPageSize() + 1);
            }

            return base.RenderLine(Position, Data, Evaluate);
        }

        protected virtual string GetSpecialInfos()
        {
            // A code containing a comma marks a grouped document. A prefix line listing the codes
            // is added in front of the information text.
            if (((string)CurrentEntInfos["code"]).IndexOf(',') >= 0)
                return "Multi-bons regroupant : " + (string)CurrentEntInfos["code"] + "\n";
            else
                return "";
        }

        protected virtual string GetTitle()
        {
            if (CurrentEntInfos != null)
            {
                // The "type" entry is converted to an int and cast to `TypeMvt`.
                TypeMvt MvtType = (TypeMvt)Convert.ToInt32(CurrentEntInfos["type"]);
                // The first five characters of the enum description are dropped. A description
                // shorter than five characters makes `Substring` throw, which the header's catch
                // turns into a zero-height header.
                string TypeString = TemplateObjet.EnumDescription.ReturnDescription(ReportDataSet.RenderCulture, MvtType).Substring(5); // "Type de ";

                // The title is the shortened type followed by the document code.
                string TitleText = LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0} n° {1}", TypeString, CurrentEntInfos["code"]);
                return TitleText;
            }

            // With no document loaded, the title is empty.
            return "";
        }
    }

    /// <summary>
    /// Classe d'édition des bons de commande.
    /// </summary>
    public class PFormatBonCde : PFormatBon
    {
        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="bons">Bons</param>
        public PFormatBonCde(BonsCommande bons)
             : base(bons)
        {
            // The alert handler lets order slips draw an extra notice line when a delivery-date
            // survey fires during article rendering.
            SurveyAlert += new VReportFormater.SurveyAlertEventHandler(PFormatBonCde_SurveyAlert);
        }

        public override string ToString()
        {
            return LoadPack.Translate("Bon(s) de commande");
        }

        private void PFormatBonCde_SurveyAlert(VReportFormater Source, VReportFormater.SurveyAlertEventArgs Args)
        {
            // Only `SurveyDateLiv` alerts are handled. Other surveys leave `Args.Position`
            // unchanged.
            if (Args.Survey is Bons.SurveyDateLiv)
            {
                PrintableFormaterStyle Level;

                Level = Styles.Levels[0].Normal; // de l'entete (0)

                // The notice uses the normal font and format of level 0.
                PrintableFontStyle.FontData SlimFont = Styles.GetFont(Level.FontModifier);

                if (!Args.Simulate)
                {
                    // The text starts one vertical spacing below the alert position.
                    double TabPos = Args.Position + +Styles.VConvSpace;

                    System.Drawing.StringFormat MyBF = new System.Drawing.StringFormat();
                    MyBF.Alignment = System.Drawing.StringAlignment.Near;
                    MyBF.LineAlignment = System.Drawing.StringAlignment.Center;

                    // The date comes from the alerted line's column data at the survey's index. It
                    // must be a SQL date-time string, and it is printed in short-date form in the
                    // render culture.
                    AdvancedDrawString(
                        Styles,
                        Renderer,
                        LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Date de livraison prévisionnelle des articles suivants : {0}", DalvaFen.StringSQL.FromSQLDateTime((string)((List<object>)Args.Line.ColumnsDatas)[Args.Survey.DataStockIndex]).ToString("d", ReportDataSet.RenderCulture)),
                        SlimFont.Font,
                        Level.BrushForeground,
                        new PdfSharp.Drawing.XRect(PageBounds.Left, TabPos, PageBounds.Width, SlimFont.BaseLineHeight(Renderer)),
                        Level.StringFormat
                    );
                }
                // The position advances by one line plus two spacings in both modes, so simulation
                // and drawing reserve the same space.
                Args.Position += SlimFont.BaseLineHeight(Renderer) + Styles.VConvSpace * 2;
            }
        }

        protected override string GetInfosTag()
        {
            string comments = System.Convert.ToString(CurrentEntInfos["lib"]);
            if (comments != "")
                comments = "\n" + comments;

            // The order date comes from "datecde", which must hold a boxed `DateTime`. The rest
            // follows the base text without the fee.
            DateTime date = (DateTime)CurrentEntInfos["datecde"];
            DateTime lastModif = DateTime.Parse((string)CurrentEntInfos["lastmodif"]);
            return GetSpecialInfos() +
                LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Collection {0}, Commande du {1}, \ndernière modification sur cette commande le {2} à {3}",
                CurrentEntInfos["collection"],
                date.ToString("d", ReportDataSet.RenderCulture),
                lastModif.ToString("d", ReportDataSet.RenderCulture),
                lastModif.ToString("T", ReportDataSet.RenderCulture)) + comments;
        }

        protected override string GetTitle()
        {
            if (CurrentEntInfos != null)
            {
                // The slip type chooses the wrapper around the order-type text. Any other type
                // uses "{0}", which leaves the text unchanged.
                ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon TypeBon = _bons.TypeBon;
                string BonTitle;
                switch (TypeBon)
                {
                    case ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.Annulation: BonTitle = LoadPack.Translate("Qtés. Annulées de {0}"); break;
                    case ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.Commande: BonTitle = LoadPack.Translate("Réception de {0}"); break;
                    case ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.Reliquat: BonTitle = LoadPack.Translate("Reliquats de {0}"); break;
                    default: BonTitle = "{0}"; break;
                }

                TypeCde CommandType = (TypeCde)Convert.ToInt32(CurrentEntInfos["type"]);
                // The first six characters of the order-type description are dropped, and the rest
                // is placed in the wrapper. For a Reliquat slip this gives "Reliquats de "
                // followed by the shortened description.
                string TypeString = string.Format(BonTitle, TemplateObjet.EnumDescription.ReturnDescription(ReportDataSet.RenderCulture, CommandType).Substring(6));

                string TitleText = LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0} n° {1}", TypeString, CurrentEntInfos["code"]);
                return TitleText;
            }

            return "";
        }
    }

    /// <summary>
    /// Classe d'édition des bons de transfert.
    /// </summary>
    public class PFormatBonTransfert : PFormatBon
    {
        /// <summary>
        /// Gère l'affichage du talon TVA sur les transferts.
        /// </summary>
        private VReport.Utilitaires.TalonTVA TalonTVA;

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="bons">Bons</param>
        public PFormatBonTransfert(BonsTransfert bons)
             : base(bons)
        {
            // The VAT stub is built on three column UIDs of this report. It is drawn only in
            // `EndEditionRender`.
            TalonTVA = new VReport.Utilitaires.TalonTVA(this, "{NO_BON}", "{TAUX_TAXE}", "{PAHT_PR_TAXE}");
        }

        /// <summary>
        /// Récupère la description du reporting.
        /// </summary>
        /// <returns>Bon(s) de transfert.</returns>
        public override string ToString()
        {
            return LoadPack.Translate("Bon(s) de transfert");
        }

        protected override string GetInfosTag()
        {
            string comments = System.Convert.ToString(CurrentEntInfos["lib"]);
            if (comments != "")
                comments = "\n" + comments;

            // The transfer date comes from "datetra", which must hold a boxed `DateTime`.
            DateTime print = (DateTime)CurrentEntInfos["datetra"];
            DateTime lastModif = DateTime.Parse((string)CurrentEntInfos["lastmodif"]);
            return GetSpecialInfos() + LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                "Collection {0}, Transfert du {1}, \ndernière modification sur ce transfert le {2} à {3}",
                CurrentEntInfos["collection"],
                print.ToString("d", ReportDataSet.RenderCulture),
                lastModif.ToString("d", ReportDataSet.RenderCulture),
                lastModif.ToString("T", ReportDataSet.RenderCulture)) + comments;
        }


        protected override double MagasinsHook(bool Evaluate, double Position)
        {
            // Same quarter-width layout as the base version, but both captions are always drawn,
            // with sender on the left and receiver on the right.
            double BlockWidth = System.Convert.ToInt32(PageBounds.Width / 4);
            double VTaken = 0;
            string TitleT;
            string TitleT2;
            if ((_bons.Params & Bons.TBonsParam.Entreprise) == 0)
            {
                TitleT = LoadPack.Translate("Magasin émetteur:");
                TitleT2 = LoadPack.Translate("Magasin récepteur:");
            }
            else
            {
                TitleT = LoadPack.Translate("Société émettrice:");
                TitleT2 = LoadPack.Translate("Société réceptrice:");
            }

            PdfSharp.Drawing.XFont MagTitleFont = Styles.GetFont(new PFontModifier(0.8, XFontStyle.Bold)).Font;
            PdfSharp.Drawing.XStringFormat AlignLeft = new PdfSharp.Drawing.XStringFormat();
            AlignLeft.Alignment = PdfSharp.Drawing.XStringAlignment.Near;
            AlignLeft.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
            PdfSharp.Drawing.XSize magTitleTSize = Renderer.MeasureString(TitleT, MagTitleFont, AlignLeft);
            // The caption height here is padded by two vertical spacings before it is used.
            magTitleTSize.Height += Styles.VConvSpace * 2;
            if (!Evaluate)
            {
                AdvancedDrawString(Styles, Renderer, TitleT, MagTitleFont, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.Left, PageBounds.Top, BlockWidth, magTitleTSize.Height), AlignLeft);
                AdvancedDrawString(Styles, Renderer, TitleT2, MagTitleFont, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.Right - BlockWidth, PageBounds.Top, BlockWidth, magTitleTSize.Height), AlignLeft);
            }
            // The blocks start at 1.25 times the padded caption height: a caption 12 high with
            // spacing 2 becomes 16, so the blocks start 20 below the top.
            VTaken += magTitleTSize.Height + (magTitleTSize.Height / 4);

            // Rendu Magasin émetteur/société émettrice - Magasin récepteur / Société réceptrice

            double BlockSize1, BlockSize2;
            if ((_bons.Params & Bons.TBonsParam.Entreprise) == 0)
            {

                // Store mode uses the "magd" and "magc" prefixes for sender and receiver. Company
                // mode uses "socd" and "socc" with their "nom" entries.
                BlockSize1 = HeaderBlocPut(Evaluate, FormatMag("magd"), GetAddrBlock("magd"), GetTelBlock("magd"), PageBounds.Left, PageBounds.Top + VTaken, BlockWidth);
                BlockSize2 = HeaderBlocPut(Evaluate, FormatMag("magc"), GetAddrBlock("magc"), GetTelBlock("magc"), PageBounds.Right - BlockWidth, PageBounds.Top + VTaken, BlockWidth);
            }
            else
            {
                BlockSize1 = HeaderBlocPut(Evaluate, ((string)CurrentEntInfos["socdnom"]).ToUpper(), GetAddrBlock("socd"), GetTelBlock("socd"), PageBounds.Left, PageBounds.Top + VTaken, BlockWidth);
                BlockSize2 = HeaderBlocPut(Evaluate, ((string)CurrentEntInfos["soccnom"]).ToUpper(), GetAddrBlock("socc"), GetTelBlock("socc"), PageBounds.Right - BlockWidth, PageBounds.Top + VTaken, BlockWidth);
            }

            // The taller block sets the returned height, measured from the page top as in the base
            // version.
            if (BlockSize1 < BlockSize2)
                BlockSize1 = BlockSize2;

            return VTaken + BlockSize1;
        }

        protected override string GetTitle()
        {
            if (CurrentEntInfos != null)
            {
                ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon TypeBon = _bons.TypeBon;
                string BonTitle;
                switch (TypeBon)
                {
                    // Each slip type gets its own fixed title, and unknown types fall back to a
                    // generic transfer title. The title is not derived from the "type" entry.
                    case ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.Annulation: BonTitle = LoadPack.Translate("Qtés. Annulées du transfert"); break; // Annulation
                    case ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.Commande: BonTitle = LoadPack.Translate("Preuve de transfert"); break; // Commande
                    case ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.Reliquat: BonTitle = LoadPack.Translate("Reliquats de transfert"); break; // Reliquat
                    default: BonTitle = LoadPack.Translate("Bon de transfert"); break;
                }

                // The document code is appended after the title, as in the other formatters.
                string TitleTextm = LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0} n° {1}", BonTitle, CurrentEntInfos["code"]);
                return TitleTextm;
            }

            return "";
        }

        /// <summary>
        /// Fin du rendu du document.
        /// </summary>
        /// <param name="vPosition">Position du haut</param>
        /// <param name="Simulate">Simulation de la taille</param>
        /// <returns>Taille calculée.</returns>
        protected override double EndEditionRender(double vPosition, bool Simulate)
        {
            // The base draws the total and the optional comment box. It returns their height,
            // which is used here as the offset for the VAT stub.
            double OldPos = base.EndEditionRender(vPosition, Simulate);

            double HTVA = 0;
            // The stub is drawn only when a closing total exists and the Exp flag is set in
            // `Params`.
            if (_LastTotal != null && ((_bons.Params & Bons.TBonsParam.Exp) > 0))
            {
                // The stub is placed directly under the base output and keyed by the closing
                // document's separator key.
                HTVA = TalonTVA.Render(PageBounds.Left, vPosition + OldPos, _LastTotal.Key, Renderer, this, Simulate, Report.UserParams);
            }
            // The returned height covers the base block plus the stub, or the base block alone
            // when no stub was drawn.
            return OldPos + HTVA;
        }
    }
}
