using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using TemplateObjet;
using LoadResources;
using System.ComponentModel;
using System.IO;
using VReport.Constantes;
using System.Collections;
using TemplateObjet.ParamsControl;
using TemplateObjet.Interfaces;
using ManagedReports.Constantes;

namespace ManagedReports.Elements
{
    /// <summary>
    /// Brique d'analyse déclaré dans la collection
    /// </summary>
    public abstract class EMElement : IAutoObject, ICloneable, IComparable, IRemoteFileDesc
    {
        /// <summary>
        /// Catégories des briques dans la table definitions : briques SQL et calculs.
        /// </summary>
        public enum Category
        {
            TOP = (int)piu_GestionStock.Metier.BaseSetup.MetierDefinitions.Category.EletmentRapport,
            Operation = (int)piu_GestionStock.Metier.BaseSetup.MetierDefinitions.Category.ElementRapportLocal
        }
        /// <summary>
        /// Identifiant associé.
        /// </summary>
        public string UID;
        /// <summary>
        /// L'interne Nomenclature associée aux évènements produits.
        /// </summary>
        [NonSerialized, XmlIgnore]
        public string InternalNo = "";
        /// <summary>
        /// Nom associé à l'élément.
        /// </summary>
        public LocalizableString Name = new LocalizableString();
        /// <summary>
        /// Titre standard.
        /// </summary>
        public LocalizableString Title = new LocalizableString();
        /// <summary>
        /// Légende associée aux résultats.
        /// </summary>
        public LocalizableString Legend = new LocalizableString();
        /// <summary>
        /// La requête servant à déterminer le quantitatif associé.
        /// </summary>
        [DefaultValue("")]
        public string QuaRequest = "";
        /// <summary>
        /// Le type énumération le cas échéant.
        /// </summary>
        [DefaultValue("")]
        public string EnumCodedType = "";
        /// <summary>
        /// Mode d'emploi préférentiel de cet élément.
        /// </summary>
        [DefaultValue(EMElementUsingMode.All)]
        public EMElementUsingMode PreferedUsing = EMElementUsingMode.All;
        /// <summary>
        /// Type de données associées à l'élément.
        /// </summary>
        [DefaultValue(ElementFieldType.Texte)]
        public ElementFieldType Type = ElementFieldType.Texte;
        /// <summary>
        /// Une catégorie particulière d'éléments.
        /// </summary>
        [DefaultValue(EMElementClass.Misc)]
        public EMElementClass ElementClass = EMElementClass.Misc;
        /// <summary>
        /// Les requêtes visant à obtenir les libellés associés.
        /// </summary>
        public EMSQLQuery[] SQLGetRowLibs = new EMSQLQuery[0];
        /// <summary>
        /// Indique le niveau de droit nécessaire pour accéder à cet élément.
        /// </summary>
        [DefaultValue(EMElementRight.Aucun)]
        public EMElementRight RightNeeded = EMElementRight.Aucun;
        /// <summary>
        /// Indique si cet élément est d'origine.
        /// </summary>
        /// <remarks>
        /// Permet d'identifier comme faisant partie du core ou obsolète.
        /// </remarks>
        [DefaultValue(false)]
        public bool Original = false;

        /// <summary>
        /// Mapping d'une table.
        /// </summary>
        abstract public string[] Tables { get; }

        /// <summary>
        /// The special elements enum type.
        /// </summary>
        /// <value>The type of the enum.</value>
        [XmlIgnore]
        public Type EnumType
        {
            get
            {
                if (EnumCodedType == null || EnumCodedType == "")
                {
                    return null;
                }
                // Returns null when the stored name can't be resolved in the loaded assemblies.
                return System.Type.GetType(EnumCodedType);
            }
            set
            {
                // Stores the assembly-qualified name so the type can be found again with
                // Type.GetType; a null value throws here.
                EnumCodedType = value.AssemblyQualifiedName;
            }
        }
        /// <summary>
        /// Get the prototype SQL select for this data source.
        /// </summary>
        abstract public EMSQLField[] SqlFields { get; }

        public abstract int GetBaseType();

        /// <summary>
        /// Collects the UIDs of the elements this element depends on.
        /// </summary>
        public abstract List<string> CollectDependencyUID();

        /// <summary>
        /// Constructeur vide.
        /// </summary>
        public EMElement()
        {
            UID = Guid.NewGuid().ToString("B");
        }
        /// <summary>
        /// Exportation de cet objet en chaîne d'échange XML.
        /// </summary>
        /// <returns>La chaîne XML associée.</returns>
        public virtual string ExportToXml()
        {
            StringWriter sw = new StringWriter();
            try
            {
                XmlSerializer xs = new XmlSerializer(GetType());
                xs.Serialize(sw, this);
                return sw.ToString();
            }
            finally
            {
                sw.Close();
            }
        }
        /// <summary>
        /// Adds a library query.
        /// </summary>
        /// <param name="Query">The query.</param>
        public void AddLibQuery(EMSQLQuery Query)
        {
            // The array is replaced, not grown in place, so code reading the old array sees a
            // stable copy.
            lock (this)
            {
                EMSQLQuery[] Queries = new EMSQLQuery[SQLGetRowLibs.Length + 1];
                for (int i = 0; i < SQLGetRowLibs.Length; i++)
                {
                    Queries[i] = SQLGetRowLibs[i];
                }
                Queries[SQLGetRowLibs.Length] = Query;
                SQLGetRowLibs = Queries;
            }
        }
        /// <summary>
        /// Deletes the library query.
        /// </summary>
        /// <param name="Query">The query.</param>
        public void DeleteLibQuery(EMSQLQuery Query)
        {
            lock (this)
            {
                int i = 0;
                // The array shrinks by exactly one; the query must be present exactly once or the
                // copy runs out of room.
                EMSQLQuery[] Queries = new EMSQLQuery[SQLGetRowLibs.Length - 1];
                foreach (EMSQLQuery EQ in SQLGetRowLibs)
                {
                    if (EQ != Query)
                    {
                        Queries[i++] = EQ;
                    }
                }
                SQLGetRowLibs = Queries;
            }
        }
        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <param name="UID">The UID.</param>
        /// <returns>The matching query, or null.</returns>
        public EMSQLQuery GetQuery(string UID)
        {
            foreach (EMSQLQuery EQ in SQLGetRowLibs)
            {
                if (EQ.UID == UID)
                {
                    // Newlines in the found query are replaced by spaces and the stored query
                    // itself is changed, not just the returned value.
                    EQ.SQLQuery = EQ.SQLQuery.Replace("\n", " ").Replace("\r", " ").Trim();
                    return EQ;
                }
            }
            return null;
        }
        /// <summary>
        /// Remplace le nom et le titre par la valeur du paramètre indiqué.
        /// </summary>
        /// <param name="userParams">Les paramètres utilisateur.</param>
        /// <param name="paramName">Le nom du paramètre.</param>
        private void SwitchCatNivName(IParamsValues userParams, string paramName)
        {
            string value = userParams.GetString(paramName);
            // An empty or blank parameter leaves the current name and title unchanged.
            if (value.Trim() != "")
            {
                this.Title = new LocalizableString(value);
                this.Name = new LocalizableString(value);
            }
        }
        /// <summary>
        /// Transforms to local.
        /// </summary>
        /// <param name="userParams">The user params.</param>
        public void TransformToLocal(IParamsValues userParams)
        {
            // Only these fixed category and level bricks are renamed from user parameters; any
            // other UID is left as is.
            switch (UID)
            {
                // PLACES CATEGORIES ET NIVEAUX
                case "{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}": this.SwitchCatNivName(userParams, "ParamsClassNameCat1"); break;
                case "{5c7af48a-3dde-4d10-8252-51a26c4c062a}": this.SwitchCatNivName(userParams, "ParamsClassNameCat2"); break;
                case "{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}": this.SwitchCatNivName(userParams, "ParamsClassNameCat3"); break;
                case "{73495368-4b9f-4765-85ef-7f14b39b47e9}": this.SwitchCatNivName(userParams, "ParamsClassNameCat4"); break;
                case "{e5ae923a-8147-4d92-b17c-ff9c473101e0}": this.SwitchCatNivName(userParams, "ParamsClassNameNiv1"); break;
                case "{ef472a80-7ed6-476e-babf-38dbc73217d8}": this.SwitchCatNivName(userParams, "ParamsClassNameNiv2"); break;
                case "{8e944546-9542-4fcc-81ab-d4207393eb19}": this.SwitchCatNivName(userParams, "ParamsClassNameNiv3"); break;
                case "{4d7b4c4c-1cc7-4ec7-b4f9-374c9cbe7fd1}": this.SwitchCatNivName(userParams, "ParamsClassNameNiv4"); break;
            }
        }
        #region Métodes d'affichage

        /// <summary>
        /// Affiche le nom de l'élément à la place.
        /// </summary>
        /// <returns>Le nom de l'élément.</returns>
        public override string ToString()
        {
            return Name.ToString();
        }
        #endregion

        #region Clonage
        /// <summary>
        /// Compare les éléments par titre pour le tri.
        /// </summary>
        /// <param name="x">Element du premier élément.</param>
        /// <param name="y">Element du second élément.</param>
        /// <returns>-1,0,1 si inférieur,égal,supérieur.</returns>
        public static int ComparisonByTitle(EMElement x, EMElement y)
        {
            // Uses the culture-sensitive string comparison of the title text.
            return x.Title.ToString().CompareTo(y.Title.ToString());
        }
        /// <summary>
        /// Compare les éléments par nom d'activité pour le tri.
        /// </summary>
        /// <param name="x">Element du premier élément.</param>
        /// <param name="y">Element du second élément.</param>
        /// <returns>-1,0,1 si inférieur,égal,supérieur.</returns>
        public static int ComparisonByName(EMElement x, EMElement y)
        {
            return x.Name.ToString().CompareTo(y.Name.ToString());
        }
        /// <summary>
        /// Clone cet objet.
        /// </summary>
        /// <returns>Un clone de cet objet.</returns>
        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }
        /// <summary>
        /// Comparaison d'un autre objet avec celui ci.
        /// </summary>
        /// <param name="obj">Le second objet pour la comparaison.</param>
        /// <returns>-1,0,1 si inférieur,égal ou supérieur.</returns>
        public int CompareTo(Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(Analyse, this, obj);
        }
        /// <summary>
        /// Clone cet objet.
        /// </summary>
        /// <returns>Un clone de cet objet.</returns>
        public object Clone()
        {
            return AutoObject.StaticClone(this);
        }
        /// <summary>
        /// Comparaison d'un autre objet avec celui ci.
        /// </summary>
        /// <param name="obj">Le second objet pour la comparaison.</param>
        /// <returns>-1,0,1 si inférieur,égal ou supérieur.</returns>
        public int CompareTo(object obj)
        {
            return AutoObject.StaticCompareTo(this, obj);
        }
        /// <summary>
        /// Get an EMElement from an Xml String.
        /// </summary>
        /// <param name="Xml">The xml.</param>
        /// <returns>The deserialized element.</returns>
        public static EMElement FromXml(string Xml)
        {
            StringReader sr = new StringReader(Xml);
            try
            {
                // Deserializes against the abstract base type, so the XML must match how that base
                // type is serialized.
                XmlSerializer xs = new XmlSerializer(typeof(EMElement));
                return xs.Deserialize(sr) as EMElement;
            }
            finally
            {
                sr.Close();
            }
        }
        #endregion
    }
}
