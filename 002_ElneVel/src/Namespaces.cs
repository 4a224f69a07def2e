// Namespaces that the files import (using) and take no type from: declared here, empty, so that
// those using directives resolve.
namespace Avancees { }
namespace DalvaFen.Erreurs { }
namespace ManagedReports.Design { }
namespace Parametrage { }
namespace piu_EditionsSpec { }
namespace RepClient.Clients { }
namespace RepGestionBase.Generique { }
namespace RepGestionBase.Graphismes { }
namespace RepGestionBase.Personnalisation { }
namespace RepMetier.Templates { }
