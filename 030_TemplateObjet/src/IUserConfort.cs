/*
 * Contract for objects exposing a read-only UserConfort instance.
 */
namespace TemplateObjet
{
    public interface IUserConfort
    {
        UserConfort UserConfort { get; }
    }
}
