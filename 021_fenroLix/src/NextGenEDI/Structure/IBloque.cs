/*
 * Block contract exposing a short key and a long key as strings.
 */
namespace fenroLix.NextGenEDI.Structure
{
    public interface IBloque
    {
        string GetKeyShort();
        string GetKeyLong();
    }
}
