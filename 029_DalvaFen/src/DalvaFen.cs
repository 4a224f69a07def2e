/*
 * Turns exceptions into a chain of serializable error records that tell database errors apart from
 * others, and builds a catalogue of column descriptions, keyed by table and then by column, from
 * table metadata. RepError walks an exception's inner chain and puts the first DbException, or the
 * outer exception if there is none, in the top record. It then hangs a nested record for every
 * exception in the chain below it, and GetFormated renders the records recursively with growing
 * indentation. ListeTable.Generation builds one TClassChampStruct per column under a static lock,
 * and CloneChamp hands out deep copies of one table's columns under the same lock.
 * TClassChampStruct maps a database type name onto TypeDeChamps, limits the rights of columns
 * named with a "t_" prefix, and parses the stored default-value text each time it is read.
 */
using LoadResources;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using TemplateObjet;

namespace DalvaFen
{
    public class RepError : SerializableXml<RepError>
    {
        /// <summary>
        /// True only when the record was filled from a DbException; GetFormated uses it to choose
        /// between the database layout and the short standard layout.
        /// </summary>
        public bool BaseError = false;
        public StringSQL.SqlCommonError BaseTypeError;
        public string BaseStringError => BaseTypeError.ReturnDescription();
        /// <summary>
        /// Filled through the out parameter of StringSQL.GetSqlCommonError for database errors, and
        /// reset to "" otherwise.
        /// </summary>
        public string BaseTypeRawError = "";
        public string BaseStringRawError = "";
        public string CallStack = "";
        /// <summary>
        /// Next record in the chain, or null at the end; GetFormated recurses into it.
        /// </summary>
        public RepError InnerError;
        /// <summary>
        /// Set only on the database path of FillErrorWithException; for other errors it keeps the
        /// value the record already had.
        /// </summary>
        public StringSQL.SqlSGBDM TypeSGBDM;
        public RepError()
        {
        }

        /// <summary>
        /// Example: an Exception wrapping a DbException gives a top record describing the
        /// DbException, then InnerError for the outer Exception, then InnerError for the
        /// DbException again. The top record is a summary, and the nested chain always restarts
        /// from e itself.
        /// </summary>
        public RepError(Exception e)
        {
            Exception TestException = e;
            while (TestException != null)
            {
                if (TestException is DbException)
                    break;
                TestException = TestException.InnerException;
            }
            // No DbException anywhere in the chain, so the top record describes e, which then
            // appears again as the first nested record.
            if (TestException == null)
                TestException = e;
            FillErrorWithException(this, TestException);
            var TestError = this;
            TestException = e;
            while (TestException != null)
            {
                TestError.InnerError = new RepError();
                TestError = TestError.InnerError;
                FillErrorWithException(TestError, TestException);
                TestException = TestException.InnerException;
            }
        }

        private static void FillErrorWithException(RepError RepError, Exception e)
        {
            if (e is DbException)
            {
                RepError.BaseError = true;
                // The out argument writes the raw code straight into the field of the record being
                // filled.
                RepError.BaseTypeError = StringSQL.GetSqlCommonError((DbException)e, out RepError.BaseTypeRawError);
                RepError.BaseStringRawError = e.Message;
                RepError.CallStack = e.StackTrace;
                RepError.TypeSGBDM = StringSQL.GetSqlSGBDMFromDbException((DbException)e);
                return;
            }
            // Every field except TypeSGBDM is overwritten here, so a record refilled on this path
            // keeps no stale database details.
            RepError.BaseError = false;
            RepError.BaseTypeError = StringSQL.SqlCommonError.NotSpecified;
            RepError.BaseTypeRawError = "";
            RepError.BaseStringRawError = e.Message;
            RepError.CallStack = e.StackTrace;
        }

        /// <summary>
        /// Every line starts with StartOfEachLine. Nested errors get two more spaces per level, so
        /// a chain of three exceptions under a top record is indented by 2, 4 and 6 spaces.
        /// </summary>
        public string GetFormated(string StartOfEachLine)
        {
            var resultat = new StringBuilder();
            resultat.Append(StartOfEachLine);
            resultat.Append("Type d'erreur : ".Translate());
            if (BaseError)
            {
                resultat.AppendLine("Erreur de base de données".Translate());
                resultat.Append(StartOfEachLine);
                resultat.AppendLine("Erreur SQL : {0}".StringFormat(BaseTypeRawError));
                resultat.Append(StartOfEachLine);
                resultat.AppendLine("Erreur SQL identifiée : {0}".StringFormat(BaseTypeError.ToString()));
                resultat.Append(StartOfEachLine);
                resultat.AppendLine("Sur SGBD de type : {0}".StringFormat(TypeSGBDM.ReturnDescription()));
                resultat.Append(StartOfEachLine);
                resultat.AppendLine("Libellé complet : {0}".StringFormat(BaseStringRawError));
            }
            else
            {
                resultat.AppendLine("Erreur standard".Translate());
                resultat.Append(StartOfEachLine);
                resultat.AppendLine("Libellé : {0}".StringFormat(BaseStringRawError));
            }
            // Continuation lines of the call stack are padded with one space per character of the
            // translated label, so they line up under the first stack line. With the untranslated
            // label of 15 characters, the padding is 15 spaces.
            var StackStart = StartOfEachLine;
            var s1 = "Pile d'appel : ".Translate();
            for (int I = 0; I < s1.Length; ++I)
                StackStart += " ";
            resultat.Append(StartOfEachLine);
            resultat.Append(s1);
            // CallStack may be null. It comes from Exception.StackTrace, which is null for an
            // exception that was never thrown, and is then shown as empty.
            resultat.AppendLine((CallStack ?? "").Replace("\n", "\n" + StackStart));
            if (InnerError != null)
            {
                resultat.Append(StartOfEachLine);
                resultat.AppendLine("Générée depuis : ".Translate());
                // The nested text already ends with a line break, so AppendLine adds an empty line
                // after each nested block.
                resultat.AppendLine(InnerError.GetFormated(StartOfEachLine + "  "));
            }
            return resultat.ToString();
        }
    }

    /// <summary>
    /// Outer key is the table name and inner key the column name.
    /// </summary>
    public class ListeTable : Dictionary<string, Dictionary<string, TClassChampStruct>>
    {
        /// <summary>
        /// Static, so Generation and CloneChamp on every instance share one lock.
        /// </summary>
        private static readonly object _Mutex = new object();

        public static ListeTable Generation(InfoTables InfoTables)
        {
            lock (_Mutex)
            {
                var Resultat = new ListeTable();
                foreach (var Info in InfoTables)
                {
                    // Tables whose name starts with "_view" are left out of the catalogue.
                    if (Info.Table.IndexOf("_view") == 0)
                        continue;
                    try
                    {
                        // Thrown inside the try, so the caller receives it wrapped with the table
                        // name.
                        if (Info.ClePrimaire.Index == null)
                            throw new Exception("Clé primaire manquante !".StringFormat());
                        var ClePrimaire = "";
                        // Only a single-column primary key is recorded by name; for a multi-column
                        // key the name stays empty, and the primary-key flag of each column is
                        // compared against that.
                        if (Info.ClePrimaire.Index.Length == 1)
                            ClePrimaire = Info.Champs[Info.ClePrimaire.Index[0]].Nom;
                        var ChampStruct = new Dictionary<string, TClassChampStruct>();
                        // The table is added before its columns are read, and a duplicate table
                        // name makes Add throw, which ends up in the table-level wrapper.
                        Resultat.Add(Info.Table, ChampStruct);
                        foreach (var Champ in Info.Champs)
                        {
                            try
                            {
                                var UsedInUniq = false;
                                // A column counts as used in a unique key if it is the entry
                                // referenced by any unique index that has a non-empty column list.
                                if (Info.Index != null)
                                    foreach (var Cle in Info.Index)
                                    {
                                        if (Cle.Unique && Cle.Index != null && Cle.Index.Length != 0)
                                            foreach (var IdxC in Cle.Index)
                                            {
                                                if (Champ == Info.Champs[IdxC])
                                                    UsedInUniq = true;
                                            }
                                    }
                                var Champs = new TClassChampStruct(Champ.Nom, Info.Table, ClePrimaire == Champ.Nom, UsedInUniq, Champ.TypeChamp, Champ.Taille, Champ.NotNull, Champ.DefaultValue);
                                // A duplicate column name throws here. The exception reaches the
                                // caller wrapped twice: first with the column name, then with the
                                // table name.
                                ChampStruct.Add(Champ.Nom, Champs);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Erreur lors de l\'inspection du champs «{0}»".StringFormat(Champ.Nom), ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Erreur lors de l\'inspection de la structure sur la table «{0}»".StringFormat(Info.Table), ex);
                    }
                }
                return Resultat;
            }
        }

        /// <summary>
        /// Shared static catalogue, null until something assigns it.
        /// </summary>
        public static ListeTable TableRefGeneral = null;

        /// <summary>
        ///     Retourne un CLONE des champs de cette table
        /// </summary>
        /// <param name="Table">table a retourner</param>
        public Dictionary<string, TClassChampStruct> CloneChamp(string Table)
        {
            // Any failure, including a table name that is not a key, is turned into a
            // FENBEZO_Exception stating that the table does not exist, with the original as inner
            // exception.
            lock (_Mutex)
            {
                try
                {
                    var Src = this[Table];
                    var Resultat = new Dictionary<string, TClassChampStruct>();
                    foreach (var Champ in Src.Values)
                        Resultat.Add(Champ.Champ, (TClassChampStruct)Champ.Clone());
                    return Resultat;
                }
                catch (Exception ex)
                {
                    throw new logger.FENBEZO_Exception(ex, 16777379, "la table {0} n\'existe pas".StringFormat(Table));
                }
            }
        }
    }
    
/// <summary>
/// Describes one column: its coordinates, key flags, mapped type, size, nullability, access rights
/// and default value.
/// </summary>
public class TClassChampStruct : ICloneable
    {
        public enum TypeDeChamps
        {
            Inconnue,
            Int,
            Numeric,
            Date,
            Bool,
            String,
            Timestamp,
            Double,
            NumericArray
        }

        public readonly bool ClePrimaire;
        public readonly bool UseCleUnique;
        public readonly TypeDeChamps Type;
        public readonly decimal Taille;
        public readonly bool NotNull;
        /// <summary>
        /// Set only by the string-typed constructor (from the name prefix) and by the copy
        /// constructor.
        /// </summary>
        public readonly bool IsVarTrigger;
        /// <summary>
        /// For trigger columns the setter keeps only the bits the value shares with TypeRW.Read, so
        /// a trigger column cannot be given rights beyond that.
        /// </summary>
        public TypeRW TypeChamp
        {
            get { return _TypeChamp; }
            set
            {
                if (IsVarTrigger)
                {
                    _TypeChamp = value & TypeRW.Read;
                    return;
                }
                _TypeChamp = value;
            }
        }
        /// <summary>
        ///     Coordonnées du champ
        /// </summary>
        public readonly string Champ = "";
        /// <summary>
        ///     Coordonnées du champ
        /// </summary>
        public readonly string Table = "";
        /// <summary>
        ///     Valeur par defaut
        /// </summary>
        private readonly string _DefaultValue;

        /// <summary>
        /// Every column starts with TypeRW.ReadWrite, unless the string-typed constructor marks it
        /// as a trigger column.
        /// </summary>
        private TypeRW _TypeChamp = TypeRW.ReadWrite;

        private TClassChampStruct()
        {
        }

        /// <summary>
        /// The chained enum-typed constructor does not set IsVarTrigger, so the flag and the rights
        /// are copied afterwards, bypassing the TypeChamp setter.
        /// </summary>
        private TClassChampStruct(TClassChampStruct Src)
            : this(Src.Champ, Src.Table, Src.ClePrimaire, Src.UseCleUnique, Src.Type, Src.Taille, Src.NotNull, Src._DefaultValue)
        {
            IsVarTrigger = Src.IsVarTrigger;
            _TypeChamp = Src._TypeChamp;
        }

        /// <summary>
        /// The chained constructor leaves IsVarTrigger false, so the setter stores TypeChamp
        /// unchanged here.
        /// </summary>
        public TClassChampStruct(string Champ, string Table, bool ClePrimaire, bool UseCleUnique, TypeDeChamps Type, decimal Taille, bool NotNull, string DefaultValue, TypeRW TypeChamp)
            : this(Champ, Table, ClePrimaire, UseCleUnique, Type, Taille, NotNull, DefaultValue)
        {
            this.TypeChamp = TypeChamp;
        }
        public TClassChampStruct(string Champ, string Table, bool ClePrimaire, bool UseCleUnique, string Type, decimal Taille, bool NotNull, string DefaultValue)
        {
            _DefaultValue = DefaultValue;
            this.Champ = Champ;
            this.Table = Table;
            this.ClePrimaire = ClePrimaire;
            this.UseCleUnique = UseCleUnique;
            this.NotNull = NotNull;
            // Names shorter than two characters skip the prefix test, which would otherwise make
            // Substring throw; the test ignores case, so "T_x" counts too.
            if (Champ.Length >= 2)
            {
                IsVarTrigger = Champ.Substring(0, 2).ToLower() == "t_";
                if (IsVarTrigger)
                    _TypeChamp = TypeRW.Read;
            }
            // Tested before lowercasing and case-sensitive, so "_int4" maps to NumericArray but
            // "_INT4" falls through to the switch and becomes Inconnue.
            if (Type.StartsWith("_int"))
                this.Type = TypeDeChamps.NumericArray;
            else switch (Type.ToLower())
                {
                    // "array" leaves Type at its default value, Inconnue.
                    case "array":
                        break;
                    case "int8":
                    case "int4":
                    case "int2":
                        this.Type = TypeDeChamps.Int;
                        break;
                    case "float4":
                    case "float8":
                        this.Type = TypeDeChamps.Double;
                        break;
                    case "numeric":
                        this.Type = TypeDeChamps.Numeric;
                        break;
                    case "date":
                        this.Type = TypeDeChamps.Date;
                        break;
                    case "timestamp":
                    case "time":
                        this.Type = TypeDeChamps.Timestamp;
                        break;
                    case "bool":
                        this.Type = TypeDeChamps.Bool;
                        break;
                    case "double precision":
                        this.Type = TypeDeChamps.Double;
                        break;
                    case "bpchar":
                    case "char":
                    case "varchar":
                    case "text":
                        this.Type = TypeDeChamps.String;
                        break;
                    default:
                        this.Type = TypeDeChamps.Inconnue;
                        break;
                }
            this.Taille = Taille;
        }

        /// <summary>
        /// Takes the type as given, derives nothing from the name, and leaves IsVarTrigger false
        /// and the rights ReadWrite.
        /// </summary>
        public TClassChampStruct(string Champ, string Table, bool ClePrimaire, bool UseCleUnique, TypeDeChamps Type, decimal Taille, bool NotNull, string DefaultValue)
        {
            _DefaultValue = DefaultValue;
            this.Champ = Champ;
            this.Table = Table;
            this.ClePrimaire = ClePrimaire;
            this.UseCleUnique = UseCleUnique;
            this.NotNull = NotNull;
            this.Type = Type;
            this.Taille = Taille;
        }

        /// <summary>
        ///     Recuperation de la valeur par defaut
        /// </summary>
        public object DefaultValue
        {
            // Recomputed on every read, so values based on "now" give the current time of each
            // call. Null or empty text gives null.
            get
            {
                object ValeurDefaut = null;
                if (_DefaultValue == null || _DefaultValue == "")
                    return ValeurDefaut;
                switch (Type)
                {
                    case TypeDeChamps.Bool:
                        // Only the exact text "false" gives false; any other text, such as "FALSE"
                        // or "0", gives true.
                        if (_DefaultValue == "false")
                            ValeurDefaut = false;
                        else
                            ValeurDefaut = true;
                        break;
                    case TypeDeChamps.Date:
                        // Only the exact text "now()" gives a value; any other default for a date
                        // column gives null.
                        if (_DefaultValue != "" && _DefaultValue == "now()")
                            ValeurDefaut = DateTime.Now;
                        break;
                    case TypeDeChamps.Double:
                        // Parsed with the invariant culture; text that is not a number throws a
                        // FormatException to the caller.
                        ValeurDefaut = double.Parse(_DefaultValue, CultureInfo.InvariantCulture);
                        break;
                    case TypeDeChamps.Int:
                        // "(5)" is cut to "(5", then to "5", and gives the decimal 5. Text
                        // containing ")" that does not start with "(" gives null. Text without ")"
                        // is parsed as an int with the current culture.
                        if (_DefaultValue.Contains(")"))
                        {
                            var tmp = _DefaultValue.Substring(0, _DefaultValue.IndexOf(')'));
                            if (tmp.IndexOf("(") == 0)
                            {
                                tmp = tmp.Substring(1);
                                ValeurDefaut = decimal.Parse(tmp);
                            }
                        }
                        else
                            ValeurDefaut = int.Parse(_DefaultValue);
                        break;
                    // Format PostgreSQL pour les valeurs par Defaut numériques :        ('1234'::numeric)
                    case TypeDeChamps.Numeric:
                        // "('1234'::numeric)" is cut before "::" to "('1234'", trimmed of
                        // parentheses, spaces and quotes to "1234", and gives 1234m.
                        if (_DefaultValue.Contains("::"))
                            ValeurDefaut = decimal.Parse(_DefaultValue.Substring(0, _DefaultValue.IndexOf("::")).Trim('(', ' ', '\''), CultureInfo.InvariantCulture);
                        else
                            ValeurDefaut = decimal.Parse(_DefaultValue, CultureInfo.InvariantCulture);
                        break;
                    case TypeDeChamps.NumericArray:
                        throw new NotImplementedException("???");
                    // Cuts before the last quote and drops the first character, so "'abc'::text"
                    // gives "abc".
                    case TypeDeChamps.String:
                        // Format PostgreSQL pour les valeurs par Defaut alpha :             ('1234'::character varying)
                        if (_DefaultValue.Contains("::"))
                            ValeurDefaut = _DefaultValue.Substring(0, _DefaultValue.LastIndexOf('\'')).Substring(1);
                        else
                            ValeurDefaut = _DefaultValue;
                        break;
                    case TypeDeChamps.Timestamp:
                        // Any text containing "now" gives the current time; a "::" form is cut the
                        // same way as strings before conversion by StringSQL.FromSQLDateTime.
                        if (_DefaultValue.Contains("now"))
                            ValeurDefaut = DateTime.Now;
                        else if (_DefaultValue.Contains("::"))
                            ValeurDefaut = StringSQL.FromSQLDateTime(_DefaultValue.Substring(0, _DefaultValue.LastIndexOf('\'')).Substring(1));
                        else
                            ValeurDefaut = StringSQL.FromSQLDateTime(_DefaultValue);
                        break;
                    case TypeDeChamps.Inconnue:
                        break;
                }
                return ValeurDefaut;
            }
        }

        /// <summary>
        /// Returns object, so callers such as CloneChamp cast the result back to TClassChampStruct.
        /// </summary>
        public object Clone()
        {
            // The rights and the trigger flag are copied, so a clone gets the same rights and
            // restrictions as the source.
            return new TClassChampStruct(this);
        }
    }
}
