// Namespaces named by using directives of this part whose types are not used here.
namespace TemplateObjet.Data.BaseDonnees { }
namespace TemplateObjet.Interfaces.XmlIO { }
