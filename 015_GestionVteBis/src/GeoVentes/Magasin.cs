/*
 * XML-serializable store record: a name, an address line, a city, a postal code and decimal
 * coordinates, empty or zero by default.
 */
using LoadResources;
using TemplateObjet;

namespace GestionVteBis.GeoVentes
{
public class Magasin : SerializableXml<Magasin>
{
    public string Nom = "";
    public decimal Lat = 0;
    public decimal Lng = 0;
    public string Adresse1 = "";
    public string Ville = "";
    public string Code_postal = "";
}

}
