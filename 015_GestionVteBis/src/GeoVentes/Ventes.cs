/*
 * XML-serializable sales map description: a type, a path and map coordinates kept as strings, plus
 * arrays of Magasin and Ville entries that stay null until assigned.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using LoadResources;
using TemplateObjet;
using LienSGBDM;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepGestionSQL.SQL_Objects;
using RepGestionSQL.SQL_Parts;
using RepGestionSQL.Field_Types;
using ObnoTor;
using logger;
namespace GestionVteBis.GeoVentes
{
    /// <summary>
    /// Description résumée de Ventes.
    /// </summary>
    public class Ventes : SerializableXml<Ventes>
	{
        public string Type = "";
        public string Path = "";
        public string MapLAT = "";
		public string MapLNG = "";
        public Magasin[] Magasins = null;
        public Ville[] VillesVentes = null;
	}
}
