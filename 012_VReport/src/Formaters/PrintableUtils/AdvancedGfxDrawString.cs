/*
 * Fits text into a width and an optional height by wrapping and truncating it, then measures or
 * draws the result with PdfSharp. AutoAdaptText is the core step, and the two public helpers call
 * it before they do their own work. MeasureText wraps the text to a width and measures the whole
 * result. DrawText wraps the text and clips it to a rectangle, then places each line itself. Every
 * path rejects text longer than MaxStringChars.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;
using LoadResources;

namespace VReport.Formaters.PrintableUtils
{
    public static class AdvancedGfxDrawString
    {
        /// <summary>
        /// Upper bound on input length. AutoAdaptText and MeasureText both throw once the text
        /// exceeds 20000 characters.
        /// </summary>
        private const int MaxStringChars = 20000;
        /// <summary>
        /// Extra gap added to each line height, in the height budget and in DrawText's vertical
        /// placement. It is currently 0.
        /// </summary>
        const double LineSpace = 0;

        // h4ck de rigueur : permet de récupérer le plus grand mot
        // possible pour permettre une coupure plus correcte
        // C'est pas top.. mais bon, tant que personne ne décide
        // de s'intéresser au coréen / chinois / japonais, on est bon
        private static string NextWord(StringBuilder text, int startFrom = 0)
        {
            // Returns the characters from startFrom up to and including the first separator listed
            // below, or up to the end if none follows. For "hello world" from 0 it returns "hello
            // " (6 chars). If the first character is itself a separator, only that one character
            // is returned. Below the end, the result always holds at least one character.
            if (startFrom >= text.Length)
                return "";

            int i = startFrom;
            bool IsSeparator = true;

            // IsSeparator is true while still scanning and turns false once a separator has been
            // consumed. The loop therefore stops just after that character.
            while (i < text.Length & IsSeparator)
            {
                switch (text[i++])
                {
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                    case '!':
                    case '"':
                    case '#':
                    case '&':
                    case '\'':
                    case '(':
                    case '+':
                    case ',':
                    case '-':
                    case '/':
                    case ':':
                    case ';':
                    case '=':
                    case '[':
                    case '\\':
                    case '{':
                        IsSeparator = false;
                        break;
                }
            }

            // i was post-incremented, so nbChars counts the separator itself.
            int nbChars = (i - startFrom);
            // L'utilisation de Substring sur un gros texte avec peu de séparateurs
            // est TRES LONGUE, ce qui explique l'adoption des char[]
            char[] Ret = new char[nbChars];
            text.CopyTo(startFrom, Ret, 0, nbChars);
            return new string(Ret);
        }

        /// <summary>
        /// Returns text whose lines fit maxWidth. With AutoReturn, each source line is first
        /// wrapped word by word, splitting a word into characters when it is too wide alone, and
        /// output stops with "…" once maxHeight is exceeded. A second pass then cuts any line still
        /// too wide and ends it with "…". Without AutoReturn, only the second pass applies. A
        /// maxHeight of zero or less means no height limit.
        /// </summary>
        public static string AutoAdaptText(this XGraphics gfx, string text, XFont font, double maxWidth, double maxHeight = -1, XStringFormat stringFormat = null, DrawTextOptions opts = DrawTextOptions.None)
        {
            // Counts how many times a word is split character by character. After 200 the rest of
            // the line is dropped, so that a font too wide for one character cannot loop forever.
            int nbtotal = 0; // sécurité
            // Null or empty input returns "" before any measurement.
            if (text == null || text == "") return "";
            if (stringFormat == null)
                stringFormat = new XStringFormat();
            if (text.Length > MaxStringChars)
                throw new Exception(LoadPack.StringFormat("Impossible de mesurer les chaînes de plus de {0} caractères", MaxStringChars));

            StringBuilder build = new StringBuilder();

            if ((opts & DrawTextOptions.AutoReturn) > 0)
            {
                double lineHeight = font.GetHeight();
                double totalSize = 0;
                // Removing \r first means both CRLF and LF line endings split the same way.
                foreach (string line in text.ToString().Replace("\r", "").Split('\n'))
                {
                    // Empty lines and lines that already fit skip wrapping and go to the else
                    // branch unchanged.
                    if (line != "" && gfx.MeasureString(line, font, stringFormat).Width > maxWidth)
                    {
                        if (line.Length == 0)
                            return "";
                        StringBuilder ToMeasure = new StringBuilder(line);
                        int i = 0;
                        // Each pass of this loop builds one output line. previousI marks where
                        // that line starts in the source line.
                        do
                        {
                            StringBuilder NewLine = new StringBuilder();
                            int previousI = i;
                            bool LongWord = false;

                            while (i < ToMeasure.Length)
                            {
                                string Word;
                                // In long-word mode the line grows one character at a time,
                                // because even the first word did not fit alone.
                                if (LongWord)
                                    Word = ToMeasure[i].ToString();
                                else
                                    Word = NextWord(ToMeasure, i);

                                // Trim is used only for measuring, so leading or trailing spaces
                                // at a break do not count. NewLine itself keeps the word as read.
                                string NewL = (NewLine.ToString() + Word).Trim();
                                if (NewL != "" && gfx.MeasureString(NewL, font, stringFormat).Width > maxWidth)
                                {
                                    // The first word of an output line is too wide on its own.
                                    // Setting Word to "" keeps i in place, so the same position is
                                    // retried as a single character. A single character that never
                                    // fits loops back here each time, and nbtotal ends that after
                                    // 200 tries.
                                    if (Word.Length > 0 && previousI == i)
                                    {
                                        LongWord = true;
                                        Word = "";
                                        nbtotal++;
                                        if (nbtotal > 200)
                                            break;
                                    }
                                    else
                                        break; // to next line
                                }
                                else
                                    NewLine.Append(Word);

                                // Advances past what was appended. In long-word mode this is one
                                // character.
                                i += Word.Length;
                            }
                            // Height budget. With lineHeight 12 and maxHeight 30, the third line
                            // brings totalSize to 36 > 30, so "…" is added to the end of the
                            // second line instead.
                            totalSize += lineHeight + LineSpace;
                            if (maxHeight > 0 && totalSize > maxHeight)
                            {
                                // "…" is appended without a line break, so it ends the last line
                                // already written.
                                build.Append("…");
                                break;
                            }
                            else
                            {
                                if (build.Length > 0)
                                    build.AppendLine();
                                build.Append(NewLine);
                            }
                        }
                        while (i < ToMeasure.Length && nbtotal <= 200);
                    }
                    else
                    {
                        totalSize += lineHeight + LineSpace;
                        if (maxHeight > 0 && totalSize > maxHeight)
                        {
                            // This break leaves the foreach, so all remaining source lines are
                            // dropped.
                            build.Append("…");
                            // fin
                            break;
                        }
                        else
                        {
                            if (build.Length > 0)
                                build.AppendLine();
                            build.Append(line);
                        }
                    }
                }
            }
            else
                build.Append(text);

            // Second pass: any line still wider than maxWidth is cut. This covers text given
            // without AutoReturn and overflow left by the 200-try limit.
            StringBuilder finalLines = new StringBuilder();
            foreach (string l2 in build.ToString().Replace("\r", "").Split('\n'))
            {
                string line = l2;
                if (line != "" && gfx.MeasureString(line, font, stringFormat).Width > maxWidth)
                {
                    if (line.Length == 0)
                        return "";
                    // One character is always dropped, then more are dropped until the line plus
                    // "…" fits. If "abcde…" fits but "abcdef" does not, "abcdefgh" becomes
                    // "abcde…". If nothing fits beside "…", the whole result is "".
                    line = line.Substring(0, line.Length - 1);
                    while ((gfx.MeasureString(line + "…", font, stringFormat).Width > maxWidth))
                    {
                        if (line.Length == 0)
                            return "";
                        line = line.Substring(0, line.Length - 1);
                    }
                    line += "…";
                }
                if (finalLines.Length > 0)
                    finalLines.AppendLine();
                finalLines.Append(line);
            }
            return finalLines.ToString();
        }

        /// <summary>
        /// Returns the size of the text as PdfSharp measures it. The text is first wrapped with
        /// AutoAdaptText when maxWidth is positive, and null counts as empty.
        /// </summary>
        public static XSize MeasureText(this XGraphics gfx, string text, XFont font, double maxWidth = -1, XStringFormat stringFormat = null, DrawTextOptions opts = DrawTextOptions.None)
        {
            if (text == null)
                text = "";
            if (stringFormat == null)
                stringFormat = new XStringFormat();
            if (text.Length > MaxStringChars)
                throw new Exception(LoadPack.StringFormat("Impossible de mesurer les chaînes de plus de {0} caractères", MaxStringChars));
            // Wrapping here has no height limit (-1), so every wrapped line is measured.
            if (maxWidth > 0)
                text = gfx.AutoAdaptText(text, font, maxWidth, -1, stringFormat, opts);
            double lineHeight = font.GetHeight();
            XSize rx = gfx.MeasureString(text, font, stringFormat);
            // Both dimensions get 0.8 units of padding on top of the measured size.
            rx.Height += 0.8;
            rx.Width += 0.8;
            return rx;
        }

        /// <summary>
        /// Draws text into area, line by line. The text is wrapped and height-clipped to the area
        /// first. Vertical and horizontal alignment are taken from stringFormat but computed here
        /// for each line. A null brush falls back to black.
        /// </summary>
        public static void DrawText(this XGraphics gfx, string text, XRect area, XFont font, XBrush foreColor = null, XStringFormat stringFormat = null, DrawTextOptions opts = DrawTextOptions.None)
        {
            if (text == "" || text == null) return;
            if (foreColor == null)
                foreColor = XBrushes.Black;
            if (stringFormat == null)
                stringFormat = new XStringFormat();
            text = gfx.AutoAdaptText(text, font, area.Width, area.Height, stringFormat, opts);

            double lineHeight = font.GetHeight();
            double Y = area.Top;

            string[] lines = text.Replace("\r", "").Split('\n');
            // Start Y for the block of n lines. With Center, a height of 100 and 3 lines of 12, Y
            // = Top + (100 - 36) / 2 = Top + 32. With Far, the block ends at Bottom. Otherwise it
            // starts at Top.
            switch (stringFormat.LineAlignment)
            {
                case XLineAlignment.Center:
                    Y = area.Top + ((area.Height - (((double)lines.Length) * (lineHeight + LineSpace))) / 2);
                    break;
                case XLineAlignment.Far:
                    Y = area.Bottom - (((double)lines.Length) * (lineHeight + LineSpace));
                    break;
                default:
                    break;
            }

            // Drawing always uses Near line alignment, so Y is the top of the current line. The
            // caller's alignment has already been applied through Y and X.
            XStringFormat XSF = new XStringFormat();
            XSF.LineAlignment = XLineAlignment.Near;

            foreach (string line in lines)
            {
                // Empty lines draw nothing but still advance Y below, so blank lines keep their
                // height.
                if (line != "")
                {
                    double X = area.Left;
                    switch (stringFormat.Alignment)
                    {
                        case XStringAlignment.Center:
                            double lineWidth = gfx.MeasureString(line, font, XSF).Width;
                            X = area.Left + ((area.Width - lineWidth) / 2);
                            break;
                        case XStringAlignment.Far:
                            lineWidth = gfx.MeasureString(line, font, XSF).Width;
                            X = area.Right - lineWidth;
                            break;
                        default:
                            break;
                    }
                    try
                    {
                        gfx.DrawString(line, font, foreColor, X, Y, XSF);
                    }
                    catch
                    {
                        throw;
                    }
                }
                Y += lineHeight;
            }
        }
    }
}
