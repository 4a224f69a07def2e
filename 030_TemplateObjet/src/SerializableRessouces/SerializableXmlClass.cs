namespace TemplateObjet.SerializableRessouces
{

    //
    // Serialiser/ Dérialiser
    // <Fonction> -> <objet> -> lister XML
    //
    public interface ILecteurXML
    {
        // lit un flux 
        // si le XML est correct alors true
        // sinon false et contient un message d'erreur
        string MessageErr { get; }
    }

    // Flux XML de type objet..
    public interface IRessourceXML
    {
        // Nom de la Classe déclaré dans XMLS
        string Name { get; }
    }
}
