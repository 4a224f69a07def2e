// Namespaces that the files import (using) and take no type from: declared here, empty, so that
// those using directives resolve.
namespace AvSaisie { }
namespace BPlugins { }
namespace DalvaFen.DataIntegrite { }
namespace evroBex.Factures { }
namespace FiltersPiu { }
namespace FiltersTools { }
namespace piu_GestionStock.DAL { }
namespace PiuListesSyst { }
namespace RepGestionSQL.Field_Types { }
namespace RepGestionSQL.SQL_Objects { }
namespace RepGestionSQL.SQL_Parts { }
namespace VegaTools { }
