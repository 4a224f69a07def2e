/*
 * Declares one parameterless hook, OnXmlLoad, that returns nothing.
 */
namespace TemplateObjet
{
    public interface IOperationAfterXmlLoad
    {
        void OnXmlLoad();
    }
}
