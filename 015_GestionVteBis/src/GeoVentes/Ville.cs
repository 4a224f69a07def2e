/*
 * XML-serializable city entry: a Ventes string, a name, a postal code and a country, with decimal
 * coordinates defaulting to zero.
 */
using LoadResources;
using TemplateObjet;

namespace GestionVteBis.GeoVentes
{
public class Ville : SerializableXml<Ville>
{
	
	public  string Ventes = "";
	public  string Nom = "";
	public  string Code_postal = "";
	public  string Pays = "";
	public  decimal Lat = 0;
	public  decimal Lng = 0;
	
}

}
