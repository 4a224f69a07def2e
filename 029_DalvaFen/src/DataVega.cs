/*
 * Wraps a DbDataReader behind IDataReader and forwards each member to it, changing only how values
 * are read. Most typed getters turn a database NULL into a default value (false,
 * DateTime.MinValue, 0 or null) instead of failing. GetBoolean, GetDateTime, GetDecimal and the
 * integer getters also convert from other column types, and the generic Get overloads fall back on
 * a TypeConverter. CodeErreur extracts the SQLSTATE code of a PostgreSQL error raised through
 * Npgsql.
 */
namespace DalvaFen
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Text;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;

    using TemplateObjet;
    using TemplateObjet.Interfaces;


    using LoadResources;

    public class DataVega : IDataReader, IDataRecord
    {
        /// <summary>
        /// This is the only state, and every member goes through it.
        /// </summary>
        DbDataReader _DataReader;

        public DataVega(DbDataReader IDataReader)
        {
            this._DataReader = IDataReader;
        }


        #region IDataReader Membres

        /// <summary>
        /// Unlike GetValue, the indexers pass a NULL through as the provider returns it. The name
        /// indexer does not lowercase the name as GetOrdinal does.
        /// </summary>
        public object this[string name]
        {
            get
            {
                return this._DataReader[name];
            }
        }

        public object this[int i]
        {
            get
            {
                return this._DataReader[i];
            }
        }

        public int Depth
        {
            get
            {
                return this._DataReader.Depth;
            }
        }

        public int FieldCount
        {
            get
            {
                return this._DataReader.FieldCount;
            }
        }

        public bool IsClosed
        {
            get
            {
                return this._DataReader.IsClosed;
            }
        }

        public int RecordsAffected
        {
            get
            {
                return this._DataReader.RecordsAffected;
            }
        }

        #endregion

        #region IDataReader Membres

        public void Close()
        {
            this._DataReader.Close();
        }

        /// <summary>
        /// Clearing the field means the wrapper cannot be reused: any member called after Dispose
        /// throws NullReferenceException, including Dispose itself.
        /// </summary>
        public void Dispose()
        {
            this._DataReader.Dispose();
            this._DataReader = null;
        }

        #endregion

        #region IDataRecord Membres

        public bool GetBoolean(int i)
        {
            // Return false if null data is found 

            if (this._DataReader.IsDBNull(i))
            {
                return false;
            }

            // A null from GetValue is also read as false.
            object Valeur = _DataReader.GetValue(i);
            if (null == Valeur)
            {
                return false;
            }

            // The as-cast to bool? succeeds only for a boxed bool, and those values go straight to
            // the reader's own GetBoolean.
            if (false == ((Valeur as bool?).HasValue))
            {
                try
                {
                    // The strings "true" and "false" match in any case. Any other value must
                    // convert to a decimal, and only positive numbers mean true: 1 and "2" give
                    // true, 0 and -3 give false. Text such as "yes" fails that conversion and is
                    // rethrown as LException, with the value in the message.
                    if (Valeur is string)
                    {
                        string str = (Valeur as string).ToLower();
                        if (str == "true")
                        {
                            return true;
                        }
                        if (str == "false")
                        {
                            return false;
                        }
                    }
                    if (Convert.ToDecimal(Valeur) > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                catch//pas numeric !
                {
                    throw new LException("Impossible de convertir «{0}» en booléen", Valeur);
                }

            }

            return this._DataReader.GetBoolean(i);
        }

        public byte GetByte(int i)
        {
            return this._DataReader.GetByte(i);
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return this._DataReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }

        public char GetChar(int i)
        {
            return this._DataReader.GetChar(i);
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            return this._DataReader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        }

        public IDataReader GetData(int i)
        {
            return this._DataReader.GetData(i);
        }

        public string GetDataTypeName(int i)
        {
            return this._DataReader.GetDataTypeName(i);
        }

        public DateTime GetDateTime(int i)
        {
            // Return DateTime.MinValue if null data is found 

            if (this._DataReader.IsDBNull(i))
            {
                return DateTime.MinValue;
            }

            // A DateTime column is read directly. Any other type goes through GetString and is
            // parsed by Convert.ToDateTime in the current culture, so a text column holding a date
            // works, while non-date text throws FormatException.
            if (this._DataReader.GetFieldType(i).Equals(typeof(DateTime)))
                return this._DataReader.GetDateTime(i);

            else
                return System.Convert.ToDateTime(this.GetString(i));
        }



        public decimal GetDecimal(int i)
        {
            // Return 0 if null data is found 

            if (this._DataReader.IsDBNull(i))
            {
                return 0;
            }

            // The invariant culture means a text column such as "1.5" reads as 1.5 on any machine,
            // and numeric columns of any type widen to decimal.
            return System.Convert.ToDecimal(_DataReader.GetValue(i),
                        System.Globalization.CultureInfo.InvariantCulture);
        }

        public double GetDouble(int i)
        {
            // Return 0 if null data is found

            if (this._DataReader.IsDBNull(i))
            {
                return 0;
            }

            // Unlike GetDecimal, no conversion happens here: after the NULL check the provider's
            // own GetDouble decides, and GetFloat below works the same way.
            return this._DataReader.GetDouble(i);
        }

        public Type GetFieldType(int i)
        {
            return this._DataReader.GetFieldType(i);
        }

        public float GetFloat(int i)
        {
            // Return 0 if null data is found

            if (this._DataReader.IsDBNull(i))
            {
                return 0;
            }

            return this._DataReader.GetFloat(i);
        }

        /// <summary>
        /// There is no NULL mapping here, nor in GetByte and GetChar, so a NULL column is handled
        /// by the provider.
        /// </summary>
        public Guid GetGuid(int i)
        {

            return this._DataReader.GetGuid(i);
        }

        public short GetInt16(int i)
        {
            // Return 0 if null data is found

            if (this._DataReader.IsDBNull(i))
            {
                return 0;
            }

            // Convert.ToInt16 accepts other numeric and string values, but throws
            // OverflowException when the value does not fit, as for 40000.
            return System.Convert.ToInt16(_DataReader.GetValue(i));
        }

        public int GetInt32(int i)
        {
            // Return 0 if null data is found 

            if (this._DataReader.IsDBNull(i))
            {
                return 0;
            }

            return System.Convert.ToInt32(_DataReader.GetValue(i));
        }

        public long GetInt64(int i)
        {
            // Return 0 if null data is found

            if (this._DataReader.IsDBNull(i))
            {
                return 0;
            }

            return System.Convert.ToInt64(_DataReader.GetValue(i));
        }

        public string GetName(int i)
        {
            return this._DataReader.GetName(i);
        }

        /// <summary>
        /// The name is lowercased before the lookup, so "NoClient" finds a column named noclient.
        /// </summary>
        public int GetOrdinal(string name)
        {
            return this._DataReader.GetOrdinal(name.ToLower());
        }

        public DataTable GetSchemaTable()
        {
            return this._DataReader.GetSchemaTable();
        }

        /// <summary>
        /// NULL gives null rather than an empty string. Any other value goes through ToString, so
        /// numbers and dates follow the current culture.
        /// </summary>
        public string GetString(int i)
        {
            // Return NULL if null data is found 

            if (this._DataReader.IsDBNull(i))
            {
                return null;
            }

            return this._DataReader.GetValue(i).ToString();
        }

        public object GetValue(int i)
        {
            // Return NULL if null data is found 

            if (this._DataReader.IsDBNull(i))
            {
                return null;
            }

            return this._DataReader.GetValue(i);
        }

        public int GetValues(object[] values)
        {
            return this._DataReader.GetValues(values);
        }

        public bool IsDBNull(int i)
        {
            return this._DataReader.IsDBNull(i);
        }

        #endregion

        #region IDataReader Membres

        public bool NextResult()
        {
            return this._DataReader.NextResult();

        }

        #endregion

        #region IDataReader Membres

        public bool Read()
        {
            return (this._DataReader.Read());
        }
        #endregion

        public async Task<bool> NextResultAsync(CancellationToken ct)
        {
            return await _DataReader.NextResultAsync(ct);

        }
        public async Task<bool> ReadAsync(CancellationToken ct)
        {
            return (await _DataReader.ReadAsync(ct));
        }

        #region TypesHandler

        /// <summary>
        /// Get value by ordinal
        /// </summary>
        /// <param name="ordinal"></param>
        public T Get<T>(int ordinal)
        {
            // The checks run in order. NULL gives default(T). A value whose runtime type equals T,
            // or the type underlying a Nullable T, is cast directly, so an int column read with
            // Get<int?> returns the int. Otherwise the value's TypeConverter is asked for the
            // target type, and if it cannot convert, default(T) comes back silently, as 0 or null.
            if (_DataReader.IsDBNull(ordinal)) return default(T);
            object o = _DataReader[ordinal];

            if (null != o)
            {
                Type cible = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (o.GetType() == cible) return (T)o;

                TypeConverter converter = TypeDescriptor.GetConverter(o);
                if (null != converter)
                    if (converter.CanConvertTo(cible)) return (T)converter.ConvertTo(o, cible);
            }
            return default(T);
        }

        /// <summary>
        /// Get value by column name
        /// </summary>
        /// <param name="column">Name of column in db</param>
        public T Get<T>(string column)
        {
            // This follows the same steps as the ordinal overload, but the name goes to the inner
            // reader unchanged, without the lowercasing done by GetOrdinal.
            if (_DataReader.IsDBNull(_DataReader.GetOrdinal(column))) return default(T);
            object o = _DataReader[column];

            if (null != o)
            {
                Type cible = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (o.GetType() == cible) return (T)o;

                TypeConverter converter = TypeDescriptor.GetConverter(o);
                if (null != converter)
                    if (converter.CanConvertTo(cible)) return (T)converter.ConvertTo(o, cible);
            }
            return default(T);
        }
        #endregion

        #region Utilitaire

        /// <summary>
        /// A PostgresException gives its SQLSTATE code as a string, and any other exception, or
        /// null, gives "".
        /// </summary>
        public static string CodeErreur(Exception e)
        {
            if (e is Npgsql.PostgresException)//Si exception Postgresql
                return (e as Npgsql.PostgresException).Code.ToString();
            else
                return "";
        }

        #endregion
    }
}
