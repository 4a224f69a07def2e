/*
 * Declares what a record form must offer a list: its window, loading a reference, validation and
 * recall queries, and deletion of records with a completion handler.
 */
using ObnoTor;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Listes
{
    public interface IBrowseRecordFormTemplate
    {
        List<long> TagSelect { get; }
        VForm CreateRecordWindow(Form Parent);
        VForm GetWindow();
        /// <summary>
        /// Clone and NamePluginsAddons are optional, so callers may pass only the reference.
        /// </summary>
        void LoadData(object Reference, bool Clone = false,string NamePluginsAddons = "");
        bool GetIfRecordValidated();
        bool GetIfWantToBeRecalled();
        object GetActiveReference();
        void SetAgainFlag(bool Value);
        void SetBrowseContext(object Data);

        void DeleteRecord(object[] reference, object[] Quarantaine, System.EventHandler WhenFinishCall);
        string[] No_Magasins { get; }
    }
}
