/*
 * Wraps a provider DbDataReader and forwards almost every member to it unchanged, overriding only
 * the typed reads. GetString turns any non-text column into invariant-culture text, and the
 * numeric, boolean and date getters pass the raw value through Convert, so a column whose provider
 * type differs from the one asked for is converted instead of rejected. Row movement, schema,
 * streams and closing all act on the inner reader, which this wrapper owns.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RepGestionSQL
{
    /// <summary>
    /// Lecteur remis par SQLReaderResult : tout passe au lecteur du fournisseur, sauf GetString qui rend aussi
    /// les colonnes non texte (numéros no_x, montants...) sous forme de texte, et null pour NULL (les appelants le testent) ;
    /// GetDateTime rend DateTime.MinValue pour NULL (une date de différé absente), GetInt32 et GetInt64 0 (un code
    /// sans article d'une jointure externe) ; les lectures typées
    /// convertissent la valeur (un smallint lu en int...), qu'elle vienne du fournisseur ou de lignes déjà lues.
    /// </summary>
    internal sealed class SQLTexteDataReader : DbDataReader
    {
        /// <summary>
        /// The only state; every call reads from it and Dispose disposes it.
        /// </summary>
        readonly DbDataReader _Reader;

        public SQLTexteDataReader(DbDataReader Reader)
        {
            _Reader = Reader;
        }

        public override string GetString(int ordinal)
        {
            // NULL is tested first, so no conversion ever sees DBNull here.
            if (_Reader.IsDBNull(ordinal))
                return null;
            // Text columns are read directly with no conversion.
            if (_Reader.GetFieldType(ordinal) == typeof(string))
                return _Reader.GetString(ordinal);
            // Invariant culture keeps numbers the same everywhere: a decimal 12.5 gives "12.5"
            // under any culture.
            return Convert.ToString(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The indexers give the raw provider value, DBNull included, with no conversion.
        /// </summary>
        public override object this[int ordinal] => _Reader[ordinal];
        public override object this[string name] => _Reader[name];
        public override int Depth => _Reader.Depth;
        public override int FieldCount => _Reader.FieldCount;
        public override int VisibleFieldCount => _Reader.VisibleFieldCount;
        public override bool HasRows => _Reader.HasRows;
        public override bool IsClosed => _Reader.IsClosed;
        public override int RecordsAffected => _Reader.RecordsAffected;

        /// <summary>
        /// Unlike GetInt32, GetInt64 and GetDateTime, this getter and the other Convert-based
        /// getters have no NULL test, and Convert throws InvalidCastException on DBNull.
        /// </summary>
        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        /// <summary>
        /// Convert checks range: a value of 300 throws OverflowException.
        /// </summary>
        public override byte GetByte(int ordinal) => Convert.ToByte(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _Reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        /// <summary>
        /// GetChar and GetGuid go straight to the provider, with no conversion.
        /// </summary>
        public override char GetChar(int ordinal) => _Reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _Reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => _Reader.GetDataTypeName(ordinal);
        /// <summary>
        /// NULL gives DateTime.MinValue; a text value is parsed with the invariant culture.
        /// </summary>
        public override DateTime GetDateTime(int ordinal) => _Reader.IsDBNull(ordinal) ? DateTime.MinValue : Convert.ToDateTime(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        public override double GetDouble(int ordinal) => Convert.ToDouble(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        public override IEnumerator GetEnumerator() => _Reader.GetEnumerator();
        public override Type GetFieldType(int ordinal) => _Reader.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => Convert.ToSingle(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        public override Guid GetGuid(int ordinal) => _Reader.GetGuid(ordinal);
        /// <summary>
        /// A value outside the short range throws OverflowException.
        /// </summary>
        public override short GetInt16(int ordinal) => Convert.ToInt16(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        /// <summary>
        /// NULL gives 0; a decimal is rounded to the nearest even integer, so 2.5 gives 2 and 3.5
        /// gives 4, and a value beyond int range throws OverflowException.
        /// </summary>
        public override int GetInt32(int ordinal) => _Reader.IsDBNull(ordinal) ? 0 : Convert.ToInt32(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetInt64(int ordinal) => _Reader.IsDBNull(ordinal) ? 0 : Convert.ToInt64(_Reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        public override string GetName(int ordinal) => _Reader.GetName(ordinal);
        public override int GetOrdinal(string name) => _Reader.GetOrdinal(name);
        /// <summary>
        /// GetValue returns the raw value, DBNull included.
        /// </summary>
        public override object GetValue(int ordinal) => _Reader.GetValue(ordinal);
        public override int GetValues(object[] values) => _Reader.GetValues(values);
        public override bool IsDBNull(int ordinal) => _Reader.IsDBNull(ordinal);
        public override Task<bool> IsDBNullAsync(int ordinal, CancellationToken cancellationToken) => _Reader.IsDBNullAsync(ordinal, cancellationToken);
        /// <summary>
        /// Generic reads take the provider's own conversions and none of the ones above.
        /// </summary>
        public override T GetFieldValue<T>(int ordinal) => _Reader.GetFieldValue<T>(ordinal);
        public override Task<T> GetFieldValueAsync<T>(int ordinal, CancellationToken cancellationToken) => _Reader.GetFieldValueAsync<T>(ordinal, cancellationToken);
        public override Type GetProviderSpecificFieldType(int ordinal) => _Reader.GetProviderSpecificFieldType(ordinal);
        public override object GetProviderSpecificValue(int ordinal) => _Reader.GetProviderSpecificValue(ordinal);
        public override int GetProviderSpecificValues(object[] values) => _Reader.GetProviderSpecificValues(values);
        public override Stream GetStream(int ordinal) => _Reader.GetStream(ordinal);
        public override TextReader GetTextReader(int ordinal) => _Reader.GetTextReader(ordinal);
        /// <summary>
        /// A nested reader comes back unwrapped, so it has the provider's GetString and none of
        /// these conversions.
        /// </summary>
        protected override DbDataReader GetDbDataReader(int ordinal) => _Reader.GetData(ordinal);
        public override DataTable GetSchemaTable() => _Reader.GetSchemaTable();

        public override bool Read() => _Reader.Read();
        public override Task<bool> ReadAsync(CancellationToken cancellationToken) => _Reader.ReadAsync(cancellationToken);
        public override bool NextResult() => _Reader.NextResult();
        public override Task<bool> NextResultAsync(CancellationToken cancellationToken) => _Reader.NextResultAsync(cancellationToken);
        public override void Close() => _Reader.Close();

        /// <summary>
        /// The inner reader is disposed only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Reader.Dispose();
            base.Dispose(disposing);
        }
    }
}
