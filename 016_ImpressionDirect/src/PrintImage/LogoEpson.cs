/*
 * Loads a store's logo photo from the database, turns it into a dithered black-and-white picture
 * sized for the ticket printer, and hands it to a CodePos as a byte grid. Print calls
 * CalculBuffeur, which fills the static LogoTicket cache. CalculBuffeur then chains ImgTicket
 * (grayscale, scaling, dithering to a 1bpp bitmap) and ImgTicketEpson (packing each group of 8
 * rows into one byte per column). LogoTicket and No_Magasin are static and shared by every
 * instance, so all access goes through the _Mutex lock. An empty 0x0 array is the value for "no
 * logo".
 */
using RepGestionBase;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using TemplateObjet.API.ToolBox;
using TemplateObjet.API;
using System.Drawing.Imaging;
using DalvaFen;
using norroZo.Utilitaire;

namespace ImpressionDirect.PrintImage
{
    public class LogoEpson
    {
        /// <summary>
        /// Pixel holder; after the grayscale matrix in ImgTicket every color channel carries the
        /// same level, so ImgTicket fills Rouge only.
        /// </summary>
        private class RGB
        {
            public byte Rouge;
            public byte Vert;
            public byte Bleu;
            public byte Alpha;
        }

        /// <summary>
        /// Lock object guarding the static LogoTicket and No_Magasin across all instances and
        /// threads.
        /// </summary>
        private static readonly object _Mutex = new object();
        /// <summary>
        /// Cached logo: first index is a band of 8 pixel rows, second is the pixel column, and each
        /// byte holds the 8 vertical dots of that band, top dot in bit 7. A 0x0 array means there
        /// is nothing to print.
        /// </summary>
        public static byte[,] LogoTicket = null;
        public static string No_Magasin = "";
        /// <summary>
        /// Gray thresholds for the dither: n1 = 64, n2 = 128, n4 = 255 - 63 = 192; below 64 is
        /// solid black, 64-127 a checkerboard, 128-191 a sparse pattern, 192 and above white.
        /// </summary>
        private const Int32 n1 = 256 >> 2;
        private const Int32 n2 = 256 >> 1;
        private const Int32 n4 = 255 - (255 >> 2);

        //
        // Résumé :
        //     Méthode qui imprime le logo du ticket
        //
        // Paramètres :
        //   ContexteMetier:
        //         Le contexte métier
        //
        //   no_magasin:
        //         Le numero du magasin
        //
        //   CodePos:
        //         Le codepos sur lequelle opérer
        public void Print(ContexteMetier ContexteMetier, string no_magasin, CodePos CodePos)
        {
            // Monitor locks are reentrant, so the nested lock taken inside CalculBuffeur on the
            // same object does not block this thread.
            lock (_Mutex)
            {
                CalculBuffeur(ContexteMetier, no_magasin, CodePos);
                // CalculBuffeur always leaves LogoTicket non-null, and a 0x0 array has Length 0,
                // so a store without a usable logo sends nothing to the printer.
                if(LogoTicket.Length > 0)
                    CodePos.PrintLogo(LogoTicket);
            }
        }

        //
        // Résumé :
        //     Méthode qui calcule le tableau pour imprimer le logo du ticket
        //
        // Paramètres :
        //   ContexteMetier:
        //         Le contexte métier
        //
        //   no_magasin:
        //         Le numero du magasin
        //
        //   CodePos:
        //         Le codepos sur lequelle opérer
        public void CalculBuffeur(ContexteMetier ContexteMetier, string no_magasin, CodePos CodePos)
        {
            lock (_Mutex)
            {
                // Rebuilds only when nothing is cached yet or when No_Magasin differs from the
                // requested store number.
                if (LogoTicket == null || No_Magasin != no_magasin)
                {
                    string noPhoto = null;
                    // Quotes are doubled because the value is embedded inside a quoted SQL
                    // literal.
                    string noMagasinSql = no_magasin == null ? null : no_magasin.Replace("'", "''");
                    // Reset before the lookup so that a missing photo, or a failure further down,
                    // leaves an empty logo rather than the previous one.
                    LogoTicket = new byte[0, 0];
                    // Takes the photo at index 0 of the store's logo photo sequence; the callback
                    // copies column 0 of the row it receives into noPhoto.
                    ContexteMetier.SQLReader(string.Format("SELECT l.no_photo FROM magasinphoto AS mp LEFT JOIN listesequencephoto AS l ON(l.no_sequencephoto = mp.no_sequencephoto AND l.index = 0) WHERE mp.no_magasin ='{0}' AND mp.type = '{1}'", noMagasinSql, (int)DocumentPhotoType.Logo), data =>
                    {
                        noPhoto = data.DataReader.GetString(0);
                    });
                    // A null or empty photo number means the store has no logo.
                    if (noPhoto != null && noPhoto != "")
                    {
                        Image monLogoImpressionDirect = MetierSequencePhoto.GetPhotoImage(ContexteMetier, noPhoto, PhotoSize.Small);
                        if (monLogoImpressionDirect != null)
                        {
                            // Scales the image to the configured pixel width, then stretches its
                            // height by RapportImpression.
                            Bitmap bmpLocal = ImgTicket(monLogoImpressionDirect, ParamIDirect.OptionIDirect.InformationEpson.LargeurPixel, ParamIDirect.OptionIDirect.InformationEpson.RapportImpression);
                            try
                            {
                                // Any exception here leaves the empty logo. This includes the one
                                // raised when ImgTicket returns null for a zero-height image.
                                LogoTicket = ImgTicketEpson(bmpLocal);
                            }
                            catch
                            {
                                LogoTicket = new byte[0,0];
                            }
                        }
                    }
                    else
                    {
                        LogoTicket = new byte[0, 0];
                    }
                }
            }
        }

        //
        // Résumé :
        //     Méthode qui convertit l'image pour l'écriture dans le ticket
        //
        // Paramètres :
        //   bitmap:
        //         l'image bitmap
        //
        // Retourne :
        //         le tableau de l'image
        private Byte[,] ImgTicketEpson(Bitmap bitmap)
        {
            // Band count is the height divided by 8, rounded up. Example: height 20 gives 2 + 1 =
            // 3 bands, and the last band uses only its top 4 bits.
            int nbrl = bitmap.Height / 8;
            if (bitmap.Height % 8 != 0)
                nbrl += 1;

            // The new array starts at zero. Each bit is added exactly once, so += acts like a
            // bitwise OR.
            Byte[,] datas = new Byte[nbrl, bitmap.Width];

            BitmapData mapData = null;
            try
            {
                // In the 1bpp data from ImgTicket, a set bit means white and the leftmost pixel of
                // each byte is the most significant bit.
                mapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);

                int posImage = 0;
                byte pixelmonochrome = 0;

                //Parcourt des données de l'image sur les lignes
                for (int heightImage = 0; heightImage < bitmap.Height; heightImage++)
                {
                    // Bit position of this row inside its band, top row in bit 7. Example: row 10
                    // goes to band 1, bit 5.
                    int increment = 7 - (heightImage % 8);
                    int li = heightImage / 8;

                    // Each row starts at a multiple of Stride, because rows can be padded beyond
                    // Width/8 bytes.
                    posImage = heightImage * mapData.Stride;

                    //Parcourt des données de l'image sur les colonnes
                    for (int widthImage = 0; widthImage < bitmap.Width; widthImage++)
                    {
                        // One source byte covers 8 columns, so a new byte is read at columns 0, 8,
                        // 16, and so on.
                        if (widthImage % 8 == 0)
                        {
                            //On rempli le pixel avec 8 information dans le flux prise sur les 8 derniere colonnes
                            pixelmonochrome = Marshal.ReadByte(mapData.Scan0, posImage);
                            // Inverted so that 1 means a printed (black) dot, the reverse of the
                            // bitmap's convention.
                            pixelmonochrome = (Byte)~pixelmonochrome;
                            posImage++;
                        }
                        // Picks this column's bit from the byte, leftmost first. Example: column 9
                        // reads bit 6 of the second byte.
                        int increment2 = 7 - (widthImage % 8);
                        datas[li,widthImage] += (Byte)(((pixelmonochrome >> increment2) & 1) << increment);
                    }
                }
            }
            finally
            {
                // Unlocks even when reading fails, so the bitmap is not left locked.
                if (mapData != null)
                    bitmap.UnlockBits(mapData);
            }
            return datas;
        }

        //
        // Résumé :
        //     Méthode qui crée un bitmap monochrome de taille maxWidth
        //
        // Paramètres :
        //   image:
        //         l'image source
        //
        //   MaxWidth:
        //         la taille de l'image créer
        //
        //   Rapport:
        //         le rapport pour modifier la taille de l'image
        //
        // Retourne :
        //         l'image bitmap convertit
        private Bitmap ImgTicket(Image image, int MaxWidth, decimal Rapport)
        {
            // Returns null for a missing image or one with no rows; CalculBuffeur then ends with
            // an empty logo through its catch.
            if (image == null || image.Height < 1)
                return null;

            ImageAttributes imageAttributes = new ImageAttributes();

            // Each output color channel becomes 0.299 R + 0.587 G + 0.114 B, the usual luminance
            // weights. Alpha is kept unchanged.
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(new float[][]{ new float[] { 0.299f, 0.299f,0.299f, 0.0f, 0.0f},
                new float[]{ 0.587f, 0.587f, 0.587f, 0.0f, 0.0f },
                new float[]{ 0.114f, 0.114f, 0.114f, 0.0f, 0.0f},
                new float[]{ 0.0f, 0.0f, 0.0f, 1.0f, 0.0f},
                new float[]{ 0.0f, 0.0f, 0.0f, 0.0f, 1.0f}});

            imageAttributes.SetColorMatrix(colorMatrix);

            // The output width is always MaxWidth; a narrower source is centered in it rather than
            // enlarged.
            int maxWidth = MaxWidth;
            int maxHeight = image.Height;

            if (MaxWidth > 0)
            {
                // Width-to-height ratio used to keep proportions when shrinking. Example: a
                // 1000x500 source with MaxWidth 500 gives a ratio of 2 and a height of 250.
                double rape = (double)image.Width / (double)image.Height;
                //Si l'image est plus grand que le maxWidth, on redimensionne l'image en conservant son ratio
                if (image.Width > MaxWidth)
                {
                    maxHeight = (int)(MaxWidth / rape);
                }
            }

            // Rapport scales the height alone, truncated. Example: 250 x 0.5 gives 125 rows.
            maxHeight = (int)(maxHeight * Rapport);

            // construction du bitmap 32 couleurs à partir de l'image
            Bitmap bitmap32 = new Bitmap(maxWidth, maxHeight, PixelFormat.Format32bppRgb);
            Rectangle rc;
            Graphics g = Graphics.FromImage(bitmap32);
            try
            {
                // White background, so margins left by centering print as blank paper.
                g.Clear(Color.White);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                rc = new Rectangle(0, 0, maxWidth, maxHeight);
                // These three points are the upper-left, upper-right and lower-left corners of the
                // destination. The X offset centers a narrower source: a 300-wide image on 500
                // starts at x = 100. A wider source gets offset 0 and is squeezed to the full
                // width. rc.X is 0, so the lower-left Y equals the height.
                Point[] destinationPoints ={
                                              new Point(rc.X + Math.Max((rc.Width - image.Width) / 2, 0), rc.Y),
                                              new Point(rc.X + Math.Max((rc.Width - image.Width) / 2, 0) + Math.Min(image.Width, rc.Width), rc.Y),
                                              new Point(rc.X + Math.Max((rc.Width - image.Width) / 2, 0), rc.X + rc.Height)
                                              };
                // Draws the whole source through imageAttributes, so the result is already
                // grayscale.
                g.DrawImage(image, destinationPoints, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, imageAttributes);
            }
            finally
            {
                g.Dispose();
            }

            // transform bitmap 32 couleurs en bitmap monochrome avec effet de trame
            Bitmap bitmap1bpp = new Bitmap(maxWidth, maxHeight, PixelFormat.Format1bppIndexed);
            BitmapData mapData32 = null;
            BitmapData mapData1bpp = null;
            try
            {
                mapData32 = bitmap32.LockBits(rc, ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
                mapData1bpp = bitmap1bpp.LockBits(rc, ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
                // Read offset advanced by 4 bytes per pixel without using Stride. For 32bpp rows
                // that is width x 4, with no padding.
                int posBitmap32 = 0;
                RGB rvbTmp = new RGB();

                // Byte offset of the next output byte in the 1bpp buffer, restarted at each row's
                // Stride multiple.
                int linePosBit1bpp = 0;
                //rayon 0=nb de bits pour 8 pixels monochrome - initialisé à 7 pour 0 colonne
                int bit1bpp = 7;
                byte bitRempliMono = 0;
                for (int heightBitmap32 = 0; heightBitmap32 < maxHeight; heightBitmap32++)
                {
                    bit1bpp = 7;
                    bitRempliMono = (Byte)0x00;
                    linePosBit1bpp = heightBitmap32 * mapData1bpp.Stride;

                    for (int widthBitmap32 = 0; widthBitmap32 < maxWidth; widthBitmap32++)
                    {
                        int pixel32 = Marshal.ReadInt32(mapData32.Scan0, posBitmap32);
                        // Only the low byte of the pixel is kept. It is enough because all color
                        // channels hold the same gray level.
                        rvbTmp.Rouge = (byte)(pixel32 & 0xFF);
                        posBitmap32 += 4;

                        byte pixelgris = rvbTmp.Rouge;
                        bool blackpixel = false;
                        // Ordered dither by gray level. Example: 100 falls in 64-127 and blackens
                        // odd columns on even rows and even columns on odd rows, about half the
                        // dots. 150 falls in 128-191 and blackens column 3 mod 4 on rows 0 mod 4
                        // and column 1 mod 4 on rows 2 mod 4, 2 dots in 16.
                        if (pixelgris < n1)
                        {
                            blackpixel = true;
                        }
                        else if (pixelgris < n2) // => n1 <= pixelgris < n2
                        {
                            switch (heightBitmap32 % 2)
                            {
                                case 0:
                                    if ((widthBitmap32 % 2) == 1)
                                        blackpixel = true;
                                    break;
                                case 1:
                                    if ((widthBitmap32 % 2) == 0)
                                        blackpixel = true;
                                    break;
                            }
                        }
                        else if (pixelgris < n4) // => n2 <= pixelgris < n4
                        {
                            switch (heightBitmap32 % 4)
                            {
                                case 0:
                                    if ((widthBitmap32 % 4) == 3)
                                        blackpixel = true;
                                    break;
                                case 2:
                                    if ((widthBitmap32 % 4) == 1)
                                        blackpixel = true;
                                    break;
                            }
                        }
                        // White pixels get a 1 bit; ImgTicketEpson inverts this later.
                        if (!blackpixel)
                        {
                            bitRempliMono += (Byte)(1 << bit1bpp);
                        }

                        //Remplissage d'un octet (8 pixels du logo)
                        bit1bpp -= 1;
                        // After 8 pixels the byte is full: it is written and a fresh one starts.
                        if (bit1bpp < 0)
                        {
                            Marshal.WriteByte(mapData1bpp.Scan0, linePosBit1bpp, bitRempliMono);
                            bit1bpp = 7;
                            bitRempliMono = (Byte)0x00;
                            linePosBit1bpp++;
                        }
                    }
                    // Flushes a partial last byte when the width is not a multiple of 8. Example:
                    // width 500 gives 62 full bytes plus 4 bits written here; ImgTicketEpson stops
                    // at Width and never reads the unused bits.
                    if (bit1bpp < 7)
                    {
                        Marshal.WriteByte(mapData1bpp.Scan0, linePosBit1bpp, bitRempliMono);
                    }
                }
            }
            finally
            {
                // Both locks are released even if the loop throws.
                if (mapData32 != null)
                    bitmap32.UnlockBits(mapData32);
                if (mapData1bpp != null)
                    bitmap1bpp.UnlockBits(mapData1bpp);
            }
            return bitmap1bpp;
        }
    }
}
