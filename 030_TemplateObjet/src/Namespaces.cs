// Namespaces named by using directives of this part whose types are not used here.
namespace ErrorManager { }
namespace ImpressionsDossier { }
namespace TemplateObjet.Editors { }
namespace TemplateObjet.GestionDesDroits { }
namespace TemplateObjet.ParamsControl.TypeParametre.Options { }
