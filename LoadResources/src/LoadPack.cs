/*
 * Shared localisation and media helpers. Translations live in a dictionary keyed by two-letter
 * language, then by source text. Every Translate and StringFormat call looks there and falls back
 * to the text itself. Images come from a per-name-and-size cache of blank bitmaps, which RetailImg
 * scales and SaveImage encodes. The version helpers read the entry assembly's version and pack it
 * into one long, and GetVersion unpacks it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace LoadResources
{
    /// <summary>
    /// Texts, formats, images and product identity shared by every part.
    /// Translate gives back the text itself unless a translation was added for the culture.
    /// </summary>
    public static class LoadPack
    {
        /// <summary>
        /// Two-letter language code → (source text → translated text); written only under a lock in
        /// AddTranslation.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> _Translations = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Cache keyed "name/size"; entries are handed out only as clones.
        /// </summary>
        private static readonly Dictionary<string, Image> _Images = new Dictionary<string, Image>();

        public static CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentUICulture;

        public static CultureInfo[] NeutralCultures { get; } = new CultureInfo[] { new CultureInfo("fr"), new CultureInfo("en") };

        public static string ProductName = "Polaris";
        public static string Nomlogiciel = ProductName;
        public static string PublisherName = "Polaris";
        public static string SupportEmail = "support@localhost";
        public static string Categorie = "";
        public static string Certificat = "";
        public static bool Beta = false;

        public static Version ProductVersion
        {
            // Falls back to this library's assembly when there is no entry assembly.
            get { return (Assembly.GetEntryAssembly() ?? typeof(LoadPack).Assembly).GetName().Version; }
        }

        public static string ProductVersionToString()
        {
            return VersionToString(ProductVersion);
        }

        public static string VersionToString(Version version)
        {
            if (version == null) return "";
            // Minor is padded to two digits and a missing Build shows as 0: version 3.5.12 gives
            // "3.05.12", version 3.5 gives "3.05.0".
            return String.Format("{0}.{1:00}.{2}", version.Major, version.Minor, version.Build < 0 ? 0 : version.Build);
        }

        /// <summary>The version packed in one number (16 bits a field), as stored with a sale line.</summary>
        public static long GetVersionLong()
        {
            Version v = ProductVersion;
            return ((long)v.Major << 48) | ((long)v.Minor << 32) | ((long)Math.Max(v.Build, 0) << 16) | (long)Math.Max(v.Revision, 0);
        }

        public static Version GetVersion(long version)
        {
            // Reverses GetVersionLong field by field, so unset Build and Revision come back as 0
            // rather than -1.
            return new Version((int)((version >> 48) & 0xFFFF), (int)((version >> 32) & 0xFFFF), (int)((version >> 16) & 0xFFFF), (int)(version & 0xFFFF));
        }

        public static string Translate(string text)
        {
            return Translate(CurrentCulture, text);
        }

        public static string Translate(CultureInfo culture, string text)
        {
            if (text == null) return null;
            Dictionary<string, string> lang;
            string translated;
            // The lookup uses the two-letter language only, so fr-FR and fr-CA share one table. A
            // null culture, an unknown language or a missing entry gives back the text unchanged.
            if (culture != null && _Translations.TryGetValue(culture.TwoLetterISOLanguageName, out lang) && lang.TryGetValue(text, out translated))
                return translated;
            return text;
        }

        /// <summary>Adds the translation of a text for a culture.</summary>
        public static void AddTranslation(CultureInfo culture, string text, string translation)
        {
            lock (_Translations)
            {
                Dictionary<string, string> lang;
                // The language table is created on the first translation added for it; a later
                // call with the same text replaces the translation.
                if (!_Translations.TryGetValue(culture.TwoLetterISOLanguageName, out lang))
                    _Translations[culture.TwoLetterISOLanguageName] = lang = new Dictionary<string, string>();
                lang[text] = translation;
            }
        }

        /// <summary>Marks a text for translation and gives it back translated.</summary>
        public static string AddTranslation(string text)
        {
            // Only translates; nothing is recorded.
            return Translate(text);
        }

        /// <summary>Marks a text for translation; it is translated where it is used.</summary>
        public static string MarkForTranslation(string text)
        {
            return text;
        }

        public static string StringFormat(string format, params object[] args)
        {
            return StringLangFormat(CurrentCulture, format, args);
        }

        /// <summary>
        /// Texte traduit, mis en forme avec le format de nombres donné (symbole monétaire...).
        /// </summary>
        public static string StringFormat(IFormatProvider provider, string format, params object[] args)
        {
            // Unlike StringLangFormat, this formats even without arguments, so literal braces in
            // the format must be doubled.
            return String.Format(provider, Translate(format), args);
        }

        public static string StringLangFormat(CultureInfo culture, string format, params object[] args)
        {
            // Without arguments the text is a free text (a journal line...) and may hold braces.
            if (args == null || args.Length == 0)
                return Translate(culture, format);
            // The culture is used both to choose the translation and to format numbers and dates
            // in the arguments.
            return String.Format(culture, Translate(culture, format), args);
        }

        public static string FormatDuration(TimeSpan duration)
        {
            // Picks the largest unit below which the duration falls: 90 s is not under a minute
            // but is under an hour, so it gives "1 min 30 s". From one day up, whole days and the
            // remaining hours are shown.
            if (duration.TotalSeconds < 1) return StringFormat("{0} ms", (int)duration.TotalMilliseconds);
            if (duration.TotalMinutes < 1) return StringFormat("{0} s", duration.Seconds);
            if (duration.TotalHours < 1) return StringFormat("{0} min {1} s", duration.Minutes, duration.Seconds);
            if (duration.TotalDays < 1) return StringFormat("{0} h {1} min", duration.Hours, duration.Minutes);
            return StringFormat("{0} j {1} h", (int)duration.TotalDays, duration.Hours);
        }

        /// <summary>An image of the pack; the pack ships blank placeholders.</summary>
        public static Image Images(string name)
        {
            return Images(name, 16);
        }

        public static Image Images(string name, int size)
        {
            lock (_Images)
            {
                // Two sizes of the same name are cached separately, e.g. "x/16" and "x/32".
                string key = name + "/" + size;
                Image img;
                if (!_Images.TryGetValue(key, out img))
                    _Images[key] = img = new Bitmap(size, size);
                // Each caller gets its own clone and may dispose it without harming the cached
                // image.
                return (Image)img.Clone();
            }
        }

        public static Image GetImage(string name)
        {
            return Images(name, 32);
        }

        public static Icon Icons(string name)
        {
            // The icon is built from a bitmap copy of a 32-pixel image.
            using (Bitmap bmp = new Bitmap(Images(name, 32)))
                return Icon.FromHandle(bmp.GetHicon());
        }

        /// <summary>Scales an image down to fit a square of maxSize pixels.</summary>
        public static Image RetailImg(this Image img, int maxSize)
        {
            // An image that already fits is returned as the same instance, not a copy, so callers
            // must not dispose it on the assumption it is new.
            if (img.Width <= maxSize && img.Height <= maxSize) return img;
            // Example: 400×200 with maxSize 100 gives ratio 0.25 and a 100×50 result. Sizes are
            // floored, but never below 1.
            double ratio = Math.Min((double)maxSize / img.Width, (double)maxSize / img.Height);
            // The target is exactly the fitted size, so strict adds no margin.
            return RetailImg(img, Math.Max(1, (int)(img.Width * ratio)), Math.Max(1, (int)(img.Height * ratio)), true, Color.White);
        }

        /// <summary>Scales an image to width x height; not strict keeps its ratio, strict fills the rest with the background.</summary>
        public static Image RetailImg(Image img, int width, int height, bool strict, Color background)
        {
            // The smaller ratio keeps the aspect. Example: 200×100 into 50×50 gives ratio 0.25, so
            // the image is drawn at 50×25. Strict makes a 50×50 canvas with the picture at y = 12;
            // not strict makes a 50×25 canvas.
            double ratio = Math.Min((double)width / img.Width, (double)height / img.Height);
            int w = Math.Max(1, (int)(img.Width * ratio)), h = Math.Max(1, (int)(img.Height * ratio));
            Bitmap res = strict ? new Bitmap(width, height) : new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(res))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // The background shows only in the margins that strict mode leaves, and behind
                // transparent pixels.
                g.Clear(background);
                g.DrawImage(img, (res.Width - w) / 2, (res.Height - h) / 2, w, h);
            }
            return res;
        }

        /// <summary>Saves an image in its format (or the forced one) and gives back its bytes.</summary>
        public static byte[] HiResSaveImg(this Image img, ImageFormat format, ImageFormat forcedFormat)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                SaveImage(img, format, ms, forcedFormat);
                return ms.ToArray();
            }
        }

        public static void HiResSaveImg(Image img, ImageFormat format, Stream output, ImageFormat forcedFormat)
        {
            SaveImage(img, format, output, forcedFormat);
        }

        public static void SaveImage(Image img, ImageFormat format, Stream output, ImageFormat forcedFormat)
        {
            // A forced format overrides the given one. With neither given, or with an in-memory
            // bitmap format, PNG is used.
            ImageFormat fmt = forcedFormat ?? format;
            if (fmt == null || fmt.Guid == ImageFormat.MemoryBmp.Guid) fmt = ImageFormat.Png;
            if (fmt.Guid == ImageFormat.Jpeg.Guid)
            {
                // JPEG is written through the JPEG encoder with quality 95 instead of the default
                // settings.
                ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                EncoderParameters prms = new EncoderParameters(1);
                prms.Param[0] = new EncoderParameter(Encoder.Quality, 95L);
                img.Save(output, codec, prms);
            }
            else img.Save(output, fmt);
        }
    }
}
