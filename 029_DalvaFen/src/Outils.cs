using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LoadResources;

namespace DalvaFen
{
    /// <summary>
    /// Read from enum fields by ReturnAttribute.
    /// </summary>
    public sealed class EtiquetteTypeAttribute : Attribute
    {
        public readonly string SQLField;
        public readonly string FilterName;
        public readonly string[] RootTables;
        public readonly string[] EtiqNames;
        /// <summary>
        /// Spécifie le comportement de génération d'etiquettes d'un Attribut.
        /// </summary>
        /// <param name="SqlField">Champ dans la BDD</param>
        /// <param name="FilterName">Condition a appliquer dans les requêtes SQL</param>
        /// <param name="RootTables">Table (ou vue) principalle</param>
        /// <param name="EtiqNames">Nom relatif au stockage (default si null)</param>
        public EtiquetteTypeAttribute(string SqlField, string FilterName, string[] RootTables, string[] EtiqNames)
        {
            this.SQLField = SqlField;
            this.RootTables = RootTables;
            this.FilterName = FilterName;
            this.EtiqNames = EtiqNames;
        }

        /// <summary>
        /// value must be an enum member. Anything else, or a member without the attribute, gives
        /// null.
        /// </summary>
        public static EtiquetteTypeAttribute ReturnAttribute(object value)
        {
            try
            {
                return (EtiquetteTypeAttribute)value.GetType().GetField(Enum.GetName(value.GetType(), value)).GetCustomAttributes(typeof(EtiquetteTypeAttribute), false)[0];
            }
            catch
            {
                return null;
            }
        }

    }

    #region API's Application

    public class DorrilixConfig : IAppConfig
    {
        public string Nom { get; set; }

        public bool ImportClients = true;
        public bool ExportClients = true;
        public bool ModifyClients = true;
        public bool ImportBons = true;
        public bool ExportBons = true;
        public string Prefix;
        public long NoMagasin;
    }

    public class WebConnectConfig : IAppConfig
    {
        public string Nom { get; set; }

        public long NoSite;
        public string Prefix;
        /// <summary>
        /// Seul les produits publiés disponibles pour le client seront envoyés sur le site de l'ecommerce,
        /// si cette valeur est false seul les produits publiés disponibles pour le client avec un prix > 0 seront envoyés
        /// </summary>
        public bool QueProduitsPublies = false;
        /// <summary>
        /// Autorise l'import des clients en Cashpresto
        /// </summary>
        public bool ImportClients = false;
        /// <summary>
        /// Autorise l'envoi des clients en Cashpresto
        /// </summary>
        public bool ExportClients = false;
        /// <summary>
        /// Autorise les modifications des clients en Cashpresto
        /// </summary>
        public bool ModifyClients = false;
        /// <summary>
        /// Autorise l'import des BL en Cashpresto
        /// </summary>
        public bool ImportBons = false;
        /// <summary>
        /// Autorise l'envoi des BL en Cashpresto
        /// </summary>
        public bool ExportBons = false;
        /// <summary>
        /// Autorise l'import des ventes en Cashpresto
        /// </summary>
        public bool ImportVentes = false;
        /// <summary>
        /// Autorise l'import des reporting en Cashpresto
        /// </summary>
        public bool ImportTransferts = false;
        public bool ImportVenteEnGros = false;
        public bool ImportReservations = false;
        /// <summary>
        /// Envoi des reservations d'articles dans le logiciel de caisse
        /// </summary>
        public bool ExportReservations = false;
        /// <summary>
        /// Several stores can be listed here. NoMagasin is a single catalogue filter, where 0 means
        /// no filter.
        /// </summary>
        public List<long> NoMagasins = new List<long>();
        /// <summary>
        /// Catalogue des articles à exporter, si à 0 aucun filtre n'est mit en place
        /// </summary>
        public long NoMagasin;
        /// <summary>
        /// code caissier par défaut
        /// </summary>
        public int CodeCaissier;
        /// <summary>
        /// code caisse par défaut
        /// </summary>
        public int CodeCaisse;
        /// <summary>
        /// export des prix avec la monnaie de prix d'achat si activé
        /// </summary>
        public bool ExportPA;
    }
    #endregion
}
