/*
 * Contract for an object exposing one read-only Tag of any type.
 */
namespace TemplateObjet
{
    public interface IAttributeEnum
    {
        object Tag { get; }
    }

}
