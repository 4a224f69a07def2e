using System;
using System.Data.Common;

namespace RepGestionSQL
{
    /// <summary>
    /// Résultat d'une requête remis au traitement des données : le lecteur ouvert (GetString rend aussi les
    /// colonnes non texte en texte) et la requête qui l'a produit.
    /// </summary>
    public class SQLReaderResult
    {
        bool _ScalarLu;
        object _Scalar;

        public SQLQuery Query { get; private set; }
        public DbDataReader DataReader { get; private set; }

        public SQLReaderResult(SQLQuery Query, DbDataReader DataReader)
        {
            this.Query = Query;
            this.DataReader = new SQLTexteDataReader(DataReader);
        }

        /// <summary>
        /// Première colonne de la première ligne (null sans ligne ou pour NULL) ; lit cette ligne au premier appel.
        /// </summary>
        public object ScalarResult
        {
            get
            {
                if (!_ScalarLu)
                {
                    _ScalarLu = true;
                    if (DataReader.Read())
                    {
                        object v = DataReader.GetValue(0);
                        _Scalar = v is DBNull ? null : v;
                    }
                }
                return _Scalar;
            }
        }
    }
}
