/*
 * Holds one record form, returned by GetContain, plus a title and a settable get-back flag.
 */
namespace Listes
{
   public interface IBrowseRecordFormTemplateContainer
    {
        IBrowseRecordFormTemplate GetContain();
        void SetTitle(string Title);
        void SetCanGetBack(bool Value);
        bool GetCanGetBack();
        void InitGetBack();
    }

}
