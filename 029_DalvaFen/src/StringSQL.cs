/*
 * Provides static helpers that turn .NET values into SQL text and back for a PostgreSQL back end,
 * plus a few display conversions. CreateConnection builds an Npgsql connection from the parts of a
 * VNWURL. The GetSqlCommonError overloads funnel an exception or a connection down to one table
 * that maps SQLSTATE codes to SqlCommonError. Literal helpers escape quotes, write dates, times
 * and numbers in fixed, culture-independent layouts, and assemble IN lists that fall back to 0
 * when empty. Images travel as base64 strings, with scaling helpers that fit a size inside a box,
 * and no state is shared apart from the static arrays and constants.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Globalization;
using System.ComponentModel;
using LoadResources;
using Npgsql;
using System.Data.Common;
using TemplateObjet.API;
using NetworkLayer.Utilitaires;

namespace DalvaFen
{
    public class StringSQL
    {
        /// <summary>
        /// The Description attributes hold display names. GetConnectionType maps protocol names
        /// onto these values, but CreateConnection can open only the PostgreSQL8 kind.
        /// </summary>
        public enum BaseType
        {
            [Description("PostgreSQL")]
            PostgreSQL8           ,
            [Description("Oracle")]
            Oracle9     ,        
            [Description("MySQL")]
            MySQL5      ,
            [Description("Microsoft SQL Server")]
            MSSqlServer ,
            [Description("Inconnue")]
            Unknown      ,
            // A full database server (statistics of 031 need one): PostgreSQL here.
            Full = PostgreSQL8
        }
        /// <summary>
        /// Returns the provider's schema collections for the connection; a null connection throws a
        /// translated "not supported" message rather than a NullReferenceException.
        /// </summary>
        public static DataTable GetSchema(DbConnection Connector)
        {
            if (Connector != null)
            {
                return Connector.GetSchema();
            }
            else
            {
                throw new Exception(LoadPack.Translate("Base de données non supportée (GetSchema)"));
            }
        }

        /// <summary>
        /// Property is passed to DbConnection.GetSchema as the name of the metadata collection; a
        /// null connection is handled as in the overload above.
        /// </summary>
        public static DataTable GetSchema(DbConnection Connector, string Property)
        {
            if (Connector != null)
            {
                return Connector.GetSchema(Property);
            }
            else
            {
                throw new Exception(LoadPack.Translate("Base de données non supportée (GetSchema)"));
            }
        }

        /// <summary>
        /// Protocol comparison ignores case and surrounding spaces, so " PgSQL" maps to
        /// PostgreSQL8; any protocol not listed gives Unknown rather than throwing.
        /// </summary>
        public static BaseType GetConnectionType(VNWURL Url)
        {
            string s = Url.Protocol.ToLower().Trim();
            switch (s)
            {
                case "postgresql":
                case "pgsql":
                case "pgsql-uni":
                case "npgsql":
                case "npgsql-uni":
                    return BaseType.PostgreSQL8;
                case "oracle":
                    return BaseType.Oracle9;
                case "mssql":
                    return BaseType.MSSqlServer;
                case "mysql":
                    return BaseType.MySQL5;
                default:
                    return BaseType.Unknown;
            }
        }

        /// <summary>
        /// User, password and host come from the URL, and Path is used as the database name; Port
        /// is added only when positive, so 0 or a negative value leaves the provider default. Only
        /// the PostgreSQL aliases that GetConnectionType accepts can be opened here; every other
        /// protocol, Oracle and MySQL included, throws ArgumentException. The connection is
        /// returned unopened.
        /// </summary>
        public static DbConnection CreateConnection(VNWURL Url)
        {
            String connectionString
            = String.Format
            (
                "User Id={0};Password={1};Host={2};Database={3};",
                Url.User, Url.Password, Url.Host, Url.Path
            );
            if (Url.Port > 0)
                connectionString += String.Format("Port={0};", Url.Port);

            DbConnection connexion = null;


            string s = Url.Protocol.ToLower().Trim();
            switch (s)
            {
                case "postgresql":
                case "pgsql":
                case "pgsql-uni":
                case "npgsql":
                case "npgsql-uni":
                    connexion = new NpgsqlConnection();
                    // Disables pooling and sets a 120-second command timeout on every PostgreSQL
                    // connection built here.
                    connectionString += "Pooling=false;" + ";CommandTimeout=120;";
                    break;
                default:
                    throw new ArgumentException(LoadPack.StringFormat("Le protocole de base de données «{0}» est inconnu !", Url.Protocol));
            }
            connexion.ConnectionString = connectionString;
            return connexion;
        }

        /// <summary>
        /// Only Npgsql exceptions are recognised; any other DbException throws
        /// NotImplementedException.
        /// </summary>
        public static SqlSGBDM GetSqlSGBDMFromDbException(DbException Exception)
        {
            if (Exception is NpgsqlException)
                return SqlSGBDM.PostgreSQL;
            throw new NotImplementedException(LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetSqlSGBDMFromDbException(DbException) !"));
        }

        public static SqlCommonError GetSqlCommonError(DbConnection SqlConnection, string Errcode)
        {
            if (SqlConnection is NpgsqlConnection)
                return GetSqlCommonError(SqlSGBDM.PostgreSQL, Errcode);
            throw new NotImplementedException(LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetCommonError(DbException, string) !"));
        }

        /// <summary>
        /// Discards the extracted error code; use the overload with the out parameter when the
        /// caller needs the code itself.
        /// </summary>
        public static SqlCommonError GetSqlCommonError(DbException SqlException)
        {
            string erreurcode = "";
            return GetSqlCommonError(SqlException, out erreurcode);
        }
        /// <summary>
        /// ErrCode is assigned only for Npgsql exceptions; for any other exception, the method
        /// throws before returning.
        /// </summary>
        public static SqlCommonError GetSqlCommonError(DbException SqlException, out string ErrCode)
        {
            if (SqlException is NpgsqlException)
            {
                ErrCode = DataVega.CodeErreur(SqlException);
                return GetSqlCommonError(SqlSGBDM.PostgreSQL, ErrCode);
            }
            throw new NotImplementedException(LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetCommonError(DbException, string) !"));
        }

        /// <summary>
        /// A null code gives NotSpecified before the SGBDM is even checked. Codes are upper-cased
        /// first, so "22p02" also matches. A code outside the table maps to NotSpecified, while an
        /// SGBDM other than PostgreSQL throws.
        /// </summary>
        public static SqlCommonError GetSqlCommonError(SqlSGBDM TypeSGBDM, string Errcode)
        {
            if (Errcode == null)
                return SqlCommonError.NotSpecified;
            if (TypeSGBDM == SqlSGBDM.PostgreSQL)
                switch (Errcode.ToUpper())
                {

                    case "22P02"://invalid_text_representation
                        return SqlCommonError.InvalidTextRepresentation;
                    case "23001"://restrict_violation
                        return SqlCommonError.RestrictViolation;
                    case "23502"://not_null_violation
                        return SqlCommonError.NotNullViolation;
                    case "23503"://foreign_key_violation
                        return SqlCommonError.ForeignKeyViolation;
                    case "23505"://unique_violation
                        return SqlCommonError.UniqueViolation;
                    case "23514"://check_violation
                        return SqlCommonError.CheckViolation;
                    case "42P01": //undefined_table (relation non définie)
                        return SqlCommonError.UndefinedTable;
                    case "42P07": //duplicate_table (relation_already_exist)
                        return SqlCommonError.RelationAlreadyExist;
                    case "42703": //undefined_column
                        return SqlCommonError.UndefinedColumn;
                    case "57014":  //query_canceled (annulation)
                        return SqlCommonError.UserCancel;
                    default:
                        return SqlCommonError.NotSpecified;
                }
            throw new NotImplementedException(LoadPack.Translate("Le type de bases de données n'est pas géré par cette version de la fonction StringSQL.GetCommonError(SqlSGBDM, string) !"));
        }
        public enum SqlSGBDM
        {
            PostgreSQL,
        }
        /// <summary>
        /// Most values carry a Description with user-facing text; InvalidTextRepresentation,
        /// RestrictViolation and CheckViolation have none.
        /// </summary>
        public enum SqlCommonError
        {
            [Description("Erreur SQL non répertoriée !")]
            NotSpecified,
            InvalidTextRepresentation,
            RestrictViolation,
            [Description("Un champ n'a pas été renseigné !")]
            NotNullViolation,
            [Description("La clé étrangère n'a pas pu être trouvée !")]
            ForeignKeyViolation,
            [Description("Cet élément existe déjà dans la base de données." +
    " Si l'élément n'est pas dans votre liste, il doit certainement être filtré par vos paramètres de sélection ou en quarantaine.")]
            UniqueViolation,
            CheckViolation,
            [Description("La table spécifiée n'existe pas !")]
            UndefinedTable,
            [Description("La colonne spécifiée n'existe pas !")]
            UndefinedColumn,
            [Description("Annulation par l'utilisateur")]
            UserCancel,
            [Description("La relation existe déjà")]
            RelationAlreadyExist
        }
        
        public static string[] SQLAggregatFunc =new string[]{"AVG","COUNT","MAX","MIN","STDDEV","SUM","VARIANCE"};

        public const string Null = "%nil%";
        public const string Now = "%now%";

        /// <summary>
        /// These are the column names that LangTransformField suffixes with a language code,
        /// matched after lowercasing.
        /// </summary>
        public static string[] LangSqlFieldTriggers = new string[]{"libelle","description"};

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal: l'eau becomes
        /// l''eau. A null argument passes through as null.
        /// </summary>
        public static string AddSlash(string donnee)
        {
            if (donnee == null)
                return null;
            return donnee.Replace("'", "''");
        }
        /// <summary>
        /// Replaces single quotes with a marker string, which DecoSlash turns back into quotes; a
        /// null argument throws NullReferenceException.
        /// </summary>
        public static string EncodeSlash(string donnee)
        {
            return donnee.Replace("'", "&~/:60");
        }
        /// <summary>
        /// Counts the commas outside parentheses: "a, f(b,c), d" gives 2, since the comma inside f(
        /// ) is at depth 1. An unmatched ")" makes the depth negative, and commas are not counted
        /// again until the depth returns to 0.
        /// </summary>
        public static int AnalytiqueVirgule(string AnalyseString)
        {
            int retour = 0;
            int para = 0;
            for (int i = 0; i < AnalyseString.Length; i++)
            {
                if (AnalyseString[i] == '(')
                    para++;
                if (AnalyseString[i] == ')')
                    para--;
                if (AnalyseString[i] == ',' && para==0)
                    retour++;
            }
            return retour;
        }

        /// <summary>
        /// Splits at the same top-level commas and keeps the surrounding spaces: "a, f(b,c), d"
        /// gives "a", " f(b,c)" and " d". A trailing comma adds no empty last piece and an empty
        /// string gives an empty array, but empty pieces in the middle, as in "a,,b", are kept.
        /// </summary>
        public static string[] GetAnalytiqueVirgule(string AnalyseString)
        {
            List<string> retour = new List<string>();
            int para = 0;
            int start = 0;
            for (int i = 0; i < AnalyseString.Length; i++)
            {
                if (AnalyseString[i] == '(')
                    para++;
                if (AnalyseString[i] == ')')
                    para--;
                if (AnalyseString[i] == ',' && para==0)
                {
                    retour.Add(AnalyseString.Substring(start, i - start));
                    start = i + 1;
                }
            }
            if (start < AnalyseString.Length)
                retour.Add(AnalyseString.Substring(start, AnalyseString.Length - start));
            return retour.ToArray();
        }

        public static string DecoSlash(string donnee)
        {
            return donnee.Replace("&~/:60", "'");
        }

        /// <summary>
        /// Zero-pads the numeric parts to yyyy-MM-dd, so the result does not depend on the current
        /// culture; year 7, month 3, day 5 gives "0007-03-05".
        /// </summary>
        public static string FormatSQLDate(DateTime date)
        {
            string s = Null;
            s = string.Format("{0:0000}-{1:00}-{2:00}", date.Year, date.Month, date.Day);
            return s;
        }
        /// <summary>
        /// Uses the 24-hour clock with zero padding and drops fractions of a second, so 9:05:07.800
        /// gives "09:05:07".
        /// </summary>
        public static string FormatSQLTime(DateTime date)
        {
            string s = Null;
            s = string.Format("{0:00}:{1:00}:{2:00}", date.Hour, date.Minute, date.Second);
            return s;
        }

        /// <summary>
        /// Formats the hours, minutes and seconds of Time, counted from midnight.
        /// </summary>
        public static string FormatSQLTime(TimeSpan Time)
        {
            // Adding the span to today's midnight keeps only the time of day, so 25 h 30 min wraps
            // to "01:30:00" and a span of -1 h gives "23:00:00" on the previous day.
            DateTime date = DateTime.Today;
            date = date.Add(Time);
            string s = Null;
            s = string.Format("{0:00}:{1:00}:{2:00}", date.Hour, date.Minute, date.Second);
            return s;
        }

        /// <summary>
        /// Joins the date and the time with one space, giving the form "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static string FormatSQLDateTime(DateTime date)
        {
            string s = Null;
            s = FormatSQLDate(date) + " " + FormatSQLTime(date);
            return s;
        }

        /// <summary>
        /// Converts to UTC first: a DateTime of Local or Unspecified kind is treated as local time,
        /// while one of Utc kind is left unchanged.
        /// </summary>
        public static string FormatSQLUDateTime(DateTime date)
        {
            return FormatSQLDateTime(date.ToUniversalTime());
        }

        /// <summary>
        /// "{1, 2, 3}" is PostgreSQL array-literal syntax. Elements are written with the invariant
        /// culture, and a null element throws.
        /// </summary>
        public static string FormatSQLNumericArray(Array Tableau)
        {
            StringBuilder output = new StringBuilder();
            output.Append("{");
            foreach (object val in Tableau)
            {
                // The length test skips the separator before the first element, because at that
                // point the buffer holds only "{".
                if(output.Length > 1)
                    output.Append(", ");
                output.Append(Convert.ToString(val ?? val.ToString(), CultureInfo.InvariantCulture));
            }
            output.Append("}");
            return output.ToString();
        }
        /// <summary>
        /// An empty string gives DateTime's default value (year 1, midnight); any other text is
        /// parsed by Convert.ToDateTime using the current culture.
        /// </summary>
        public static DateTime FromSQLDateTime(string SqlResult)
        {
            if (SqlResult != "")
                return Convert.ToDateTime(SqlResult);
            return new DateTime();
        }

        /// <summary>
        /// Parsed text normally has Unspecified kind, which ToLocalTime treats as UTC, so a time
        /// stored in UTC comes back as local time; FormatSQLUDateTime is the matching writer.
        /// </summary>
        public static DateTime FromSQLUDateTime(string SqlResult)
        {
            return FromSQLDateTime(SqlResult).ToLocalTime();
        }

        /// <summary>
        /// Returns whole seconds since the Unix epoch in UTC; the input is converted to UTC first,
        /// and any fraction of a second is truncated toward zero.
        /// </summary>
        public static long ToTimeStamp(DateTime date_time_convert)
        {
            DateTime origine = new DateTime(1970, 1, 1, 0, 0, 0, 0); 
            return (long)(date_time_convert.ToUniversalTime() - origine).TotalSeconds;
        }

        /// <summary>
        /// This is the inverse of ToTimeStamp: ToLocalTime treats the Unspecified-kind origin as
        /// UTC, so the result is in local time, and 0 gives the epoch expressed in the local zone.
        /// </summary>
        public static DateTime FromTimeStamp(long timeStamp)
        {
            DateTime origine = new DateTime(1970, 1, 1, 0, 0, 0, 0); 
            origine = origine.AddSeconds(timeStamp);
            return origine.ToLocalTime();
        }

        /// <summary>
        /// en-GB formatting gives a dot as the decimal separator whatever the current culture, so
        /// 1234.5 is written "1234.5" and never "1234,5".
        /// </summary>
        public static string FormatSQLDouble(double nombre)
        {
                IFormatProvider ENculture = new System.Globalization.CultureInfo("en-GB", true);
                return nombre.ToString(ENculture);
        }

        /// <summary>
        /// Parses with en-GB rules, so "1234.5" reads as 1234.5, and a comma counts as a group
        /// separator, not a decimal point ("1,5" reads as 15); null gives 0.
        /// </summary>
        public static double SQLToDouble(string NombreSQL)
        {
                IFormatProvider ENculture = new System.Globalization.CultureInfo("en-GB", true);
                return Convert.ToDouble(NombreSQL, ENculture);
        }
        /// <summary>
        /// Uses the same culture as FormatSQLDouble; a decimal keeps the trailing zeros of its
        /// scale, so 1.50m is written "1.50".
        /// </summary>
        public static string FormatSQLDecimal(decimal nombre)
        {
            IFormatProvider ENculture = new System.Globalization.CultureInfo("en-GB", true);
            return nombre.ToString(ENculture);
        }

        /// <summary>
        /// Applies the same en-GB parsing as SQLToDouble, but produces a decimal.
        /// </summary>
        public static decimal SQLToDecimal(string NombreSQL)
        {
            IFormatProvider ENculture = new System.Globalization.CultureInfo("en-GB", true);
            return Convert.ToDecimal(NombreSQL, ENculture);
        }

        /// <summary>
        /// Empty or null input gives null. The decoded image is drawn onto a new Bitmap so that
        /// both the stream and the decoded image can be disposed here, because an Image from
        /// Image.FromStream needs its stream open for its whole life. The caller owns the returned
        /// Bitmap.
        /// </summary>
        public static Image ImgFromBase64(string SQLEncoding)
        {
            if (SQLEncoding == "" || SQLEncoding == null)
                return null;
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(SQLEncoding)))
            using (Image img = Image.FromStream(ms))
            {
                Bitmap dupBmp = new Bitmap(img.Width, img.Height);
                // copy resolution info over
                dupBmp.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                // draw the original onto the copy
                using (Graphics graphics = Graphics.FromImage(dupBmp))
                    graphics.DrawImageUnscaled(img, new Point(0, 0));
                return dupBmp;
            }
        }
        /// <summary>
        /// Splits the number into its low 14 bits (mask 16383) and the bits above them, and prints
        /// them as low-high with the high part padded to six digits: 16385 gives "1-000001". An
        /// empty string gives "", and non-numeric text throws from Convert.ToInt64.
        /// </summary>
        public static string FormatNoInterne(string No_Interne)
        {
            string temp = No_Interne;
            if (temp == "")
                return "";
            long my_Int = Convert.ToInt64(temp);
            return string.Format("{0}-{1:000000}", (my_Int & 16383), (my_Int >> 14));
        }

        /// <summary>
        /// Keeps GIF, PNG and icon images in their own format and writes every other format, BMP
        /// and TIFF included, as JPEG; a null image gives "".
        /// </summary>
        public static string ImgToSQL(Image ImgToEncode)
        {
            if (ImgToEncode == null)
                return "";
            ImageFormat format = ImageFormat.Jpeg;
            if (ImgToEncode.RawFormat.Guid == ImageFormat.Gif.Guid ||
                ImgToEncode.RawFormat.Guid == ImageFormat.Png.Guid ||
                ImgToEncode.RawFormat.Guid == ImageFormat.Icon.Guid)
                format = ImgToEncode.RawFormat;
            return ImgToSQL(ImgToEncode, format);
        }

        /// <summary>
        /// Fits ImgSize inside MaxSize while keeping the width-to-height ratio, scaling up or down
        /// as needed. Example: 400×200 into 100×100 takes the full width and gives 100×50. The
        /// second test in each branch shrinks the result again when the first choice overflows the
        /// other side: 400×200 into 100×40 first gives 100×50, then 80×40. A portrait 200×400 into
        /// 100×80 gives 40×80.
        /// </summary>
        public static SizeF ImgScale(SizeF ImgSize, SizeF MaxSize)
        {
            float ImgScale = (float)ImgSize.Width / (float)ImgSize.Height;
            float newW;
            float newH;
            if (ImgScale > 1.0)
            {
                newW = MaxSize.Width;
                newH = newW / ImgScale;
                if (newH > MaxSize.Height)
                {
                    newH = MaxSize.Height;
                    newW = newH * ImgScale;
                }
            }
            else
            {
                newH = MaxSize.Height;
                newW = newH * ImgScale;
                if (newW > MaxSize.Width)
                {
                    newW = MaxSize.Width;
                    newH = newW / ImgScale;
                }
            }
            return new SizeF(newW, newH);
        }

        /// <summary>
        /// Performs the same calculation as the SizeF version, with the result rounded to whole
        /// pixels.
        /// </summary>
        public static Size ImgScale(Size ImgSize, Size MaxSize)
        {
            float ImgScale = (float)ImgSize.Width / (float)ImgSize.Height;
            float newW;
            float newH;
            if (ImgScale > 1.0)
            {
                newW = MaxSize.Width;
                newH = newW / ImgScale;
                if (newH > MaxSize.Height)
                {
                    newH = MaxSize.Height;
                    newW = newH * ImgScale;
                }
            }
            else
            {
                newH = MaxSize.Height;
                newW = newH * ImgScale;
                if (newW > MaxSize.Width)
                {
                    newW = MaxSize.Width;
                    newH = newW / ImgScale;
                }
            }
            return new Size((int)Math.Round(newW),(int)Math.Round(newH));
        }

        /// <summary>
        /// MaxSize goes in as the box and comes back as the fitted image size. When SQLEncoding is
        /// empty, the image is null and reading its Size throws inside the try, so MaxSize comes
        /// back unchanged along with null.
        /// </summary>
        public static Image ImgFromBase64(string SQLEncoding, ref SizeF MaxSize)
        {
            Image img = ImgFromBase64(SQLEncoding);
            try
            {
                MaxSize = ImgScale(img.Size, MaxSize);
            }
            catch { }
            return img;
        }

        /// <summary>
        /// Returns the base64 text of the bytes that LoadPack.HiResSaveImg produces for the
        /// requested format.
        /// </summary>
        public static string ImgToSQL(Image ImgToEncode, ImageFormat Format)
        {
            return Convert.ToBase64String(LoadPack.HiResSaveImg(ImgToEncode, Format, (ImageFormat)null));
        }

        public static string PhoneNumberToSQL(string PhoneNumber)
        {
            return FormatString.PhoneNumberToSQL(PhoneNumber);
        }

        /// <summary>
        /// French needs no change. For any other language, "libelle", "description" and any name
        /// starting with "loc_" get the two-letter language code appended in lower case, so
        /// "Libelle" with English gives "libelle_en"; other names are returned with their original
        /// case.
        /// </summary>
        public static string LangTransformField(CultureInfo Culture, string Field)
        {
            string LangISO = Culture.TwoLetterISOLanguageName;
            if (LangISO == "fr")
                return Field;
            string Field2 = Field.ToLower();
            foreach (string trig in LangSqlFieldTriggers)
            {
                if (Field2 == trig)
                    return Field2 + "_" + LangISO;
            }
            if (Field2.StartsWith("loc_"))
                return Field2 + "_" + LangISO;
            return Field;
        }

        /// <summary>
        /// Null items are skipped, and with cote each item is quoted and its quotes doubled through
        /// AddSlash: {1, null, "l'a"} gives '1', 'l''a'. When nothing remains, the list becomes an
        /// unquoted 0 even when cote is set, since an empty IN list is not valid SQL; parenthesis
        /// wraps either result in brackets.
        /// </summary>
        public static string GenerationIN(IEnumerable<object> list, bool cote = false, bool parenthesis = false)
        {
            StringBuilder builder = new StringBuilder();
            foreach (object val in list)
            {
                if (val != null)
                {
                    builder.Append(", ");
                    if (cote) builder.Append("'");
                    if(cote)
                        builder.Append(StringSQL.AddSlash(val.ToString()));
                    else
                        builder.Append(val);
                    if (cote) builder.Append("'");
                }
            }
            // Removes the leading ", " that was added before the first item.
            if (builder.Length > 0)
                builder.Remove(0, 2);
            else
                builder.Append("0");
            if (parenthesis)
            {
                builder.Insert(0, "(");
                builder.Append(")");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Items are inserted as given, with no quoting or escaping; empty and null strings are
        /// skipped, and an empty result gives "0".
        /// </summary>
        public static string GenerationIN(IEnumerable<string> ListNo_Interne)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string val in ListNo_Interne)
            {
                if (val != "" && val != null)
                {
                    builder.Append(", ");
                    builder.Append(val);
                }
            }
            if (builder.Length > 0)
            {
                builder.Remove(0, 2);
                return builder.ToString();
            }
            return "0";
        }

        /// <summary>
        /// Works like GenerationIN(IEnumerable&lt;string&gt;), except that items are joined with
        /// "," and no space.
        /// </summary>
        public static string GenerationINSansEspace(IEnumerable<string> ListNo_Interne)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string val in ListNo_Interne)
            {
                if (val != "" && val != null)
                {
                    builder.Append(",");
                    builder.Append(val);
                }
            }
            if (builder.Length > 0)
            {
                builder.Remove(0, 1);
                return builder.ToString();
            }
            return "0";
        }

        public static string GenerationIN(IEnumerable<int> ListNo_Interne)
        {
            StringBuilder builder = new StringBuilder();
            foreach (int val in ListNo_Interne)
            {
                builder.Append(", ");
                builder.Append(val.ToString());
            }
            if (builder.Length > 0)
            {
                builder.Remove(0, 2);
                return builder.ToString();
            }
            return "0";
        }

        /// <summary>
        /// Each item is quoted and escaped through AddSlash. Unlike the other overloads, null and
        /// empty items are not skipped, so a null item becomes ''; an empty sequence gives the
        /// quoted '0'.
        /// </summary>
        public static string GenerationINCote(IEnumerable<string> ListNo_Interne)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string val in ListNo_Interne)
            {
                builder.Append(", '");
                builder.Append(StringSQL.AddSlash(val));
                builder.Append("'");
            }
            if (builder.Length > 0)
            {
                builder.Remove(0, 2);
                return builder.ToString();
            }
            return "'0'";
        }

        public static string GenerationIN(IEnumerable<long> ListNo_Interne)
        {
            StringBuilder builder = new StringBuilder();
            foreach (long val in ListNo_Interne)
            {
                builder.Append(", ");
                builder.Append(val.ToString());
            }
            if (builder.Length > 0)
            {
                builder.Remove(0, 2);
                return builder.ToString();
            }
            return "0";
        }

        /// <summary>
        /// Null elements are skipped.
        /// </summary>
        public static string GenerationIN(IEnumerable<long?> ListNo_Interne)
        {
            StringBuilder builder = new StringBuilder();
            foreach (long? val in ListNo_Interne)
            {
                if (!val.HasValue)
                    continue;
                builder.Append(", ");
                builder.Append(val.ToString());
            }
            if (builder.Length > 0)
            {
                builder.Remove(0, 2);
                return builder.ToString();
            }
            return "0";
        }

        public static string GenerationIN(IEnumerable<ulong> ListNo_Interne)
        {
            StringBuilder builder = new StringBuilder();
            foreach (ulong val in ListNo_Interne)
            {
                builder.Append(", ");
                builder.Append(val.ToString());
            }
            if (builder.Length > 0)
            {
                builder.Remove(0, 2);
                return builder.ToString();
            }
            return "0";
        }

        /// <summary>
        /// Writes each channel as two hex digits in lower case and ignores alpha: R 255, G 0, B 128
        /// gives "#ff0080".
        /// </summary>
        public static string getHTMLColorCode(Color rgb)
        {
            string s = "#" + string.Format("{0,2:X2}", rgb.R) + string.Format("{0,2:X2}", rgb.G) + string.Format("{0,2:X2}", rgb.B);
            return s.ToLower();
        }

        /// <summary>
        /// Expects "#rrggbb": the first character is skipped and three two-digit hex pairs are
        /// read, so "#ff0080" gives 255, 0, 128 with full alpha, and any characters after the sixth
        /// are ignored. Null gives black, and a short or non-hex string throws ArgumentException
        /// with no message.
        /// </summary>
        public static Color FromHTMLColorCode(string CodeRGB)
        {
            Color col = Color.Black;
            try
            {
                if (CodeRGB != null)
                    col = Color.FromArgb(Convert.ToInt32(CodeRGB.Substring(1, 2), 16), Convert.ToInt32(CodeRGB.Substring(3, 2), 16), Convert.ToInt32(CodeRGB.Substring(5, 2), 16));
            }
            catch
            {
                throw new ArgumentException();
            }
            return col;
        }
        /// <summary>
        /// Numbers run from 0 for Sunday to 6 for Saturday, the same numbering as DayOfWeek, so
        /// (int)date.DayOfWeek can be passed directly; any other value gives "".
        /// </summary>
        public static string Jour(int j)
        {
            switch (j)
            {
                case 0:
                    return LoadPack.Translate("Dimanche");
                case 1:
                    return LoadPack.Translate("Lundi");
                case 2:
                    return LoadPack.Translate("Mardi");
                case 3:
                    return LoadPack.Translate("Mercredi");
                case 4:
                    return LoadPack.Translate("Jeudi");
                case 5:
                    return LoadPack.Translate("Vendredi");
                case 6:
                    return LoadPack.Translate("Samedi");
            }
            return "";
        }
    }
}
