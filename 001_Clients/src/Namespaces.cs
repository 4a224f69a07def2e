// Namespaces that the files import (using) and take no type from: declared here, empty, so that
// those using directives resolve.
namespace Browse.Requetage { }
namespace Clients.Fiche { }
namespace DalvaFen.Design { }
namespace ElneVel.Data { }
namespace evroBex.Remise { }
namespace evroBex.Ventes { }
namespace Factures { }
namespace GestionVte { }
namespace IOLicence.Modules.Clients { }
namespace LienSGBDM.SQLClasses { }
namespace Listes.ListeCommune { }
namespace LocalResources { }
namespace logger.Browse { }
namespace Parametrage.Controls { }
namespace RepGestionBase.Utilitaires { }
namespace Saisies { }
namespace TemplateObjet.PStructComponent { }
namespace torbeZo.Description { }
namespace torbeZo.vClients { }
namespace VegaControl.Scripting { }
namespace VegaControl.vInterChamps { }
namespace VRE { }
