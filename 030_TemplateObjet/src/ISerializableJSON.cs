/*
 * Contract for objects that return their own JSON text.
 */
namespace TemplateObjet
{
    //
    // JSON
    //

    public interface ISerializableJSON
    {
        string ToJSON();
    }
}
