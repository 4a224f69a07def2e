/*
 * Declares an internal interface with one read-write boolean, OpenSaisie.
 */
namespace SaisieCodeBarres
{
    interface IEntBar
    {
        bool OpenSaisie { get; set; }
    }
}
