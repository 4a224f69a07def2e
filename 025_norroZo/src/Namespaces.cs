// Namespaces named by using directives of this part whose types are not used here.
namespace TemplateObjet.Stockv2 { }
namespace TemplateObjet.CBO { }
namespace TemplateObjet.Bonification { }
namespace TemplateObjet.GestionCommerciale { }
namespace RepGestionBase.RefTable { }
namespace RepClient.Entreprises { }
namespace RepClient.Utilitaires { }
