/*
 * Contract for an item with a fixed id and image, an editable title and an optional category path,
 * enabled or not by the given Rights.
 */
using IOLicence;
using System.Drawing;

namespace TemplateObjet.Interfaces
{
    public interface ICategorizableItem
    {
        string Id { get; }
        string Titre { get; set; }
        string Image { get; }
        string? CategoryPath { get; set; }
        bool IsEditable { get; }
        bool IsEnabled(IOLicence.Rights Rights);
    }
}
