using System;

namespace AvTextBox
{
    /// <summary>
    /// Contrôle dont la saisie n'est prise en compte qu'une fois validée (Validated), et non à chaque frappe.
    /// </summary>
    public interface INonHotModifiableCtrl
    {
        event EventHandler Validated;
    }
}
