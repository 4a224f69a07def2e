// Namespaces named by using directives of this part whose types are not used here.
namespace AvalonWindows { }
namespace Civil { }
namespace Constantes { }
namespace Convertion { }
namespace Filtre { }
namespace ToolTipT { }
namespace utilitaires.IncidentLog { }

namespace Listes
{
    /// <summary>
    /// Named by a using static of BrowseTri; none of its members is used.
    /// </summary>
    public static class BrowseEventColChecked { }
}
