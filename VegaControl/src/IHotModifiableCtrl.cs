using System;

namespace VegaControl
{
    /// <summary>
    /// A control whose data the user edits in place: it says when its data changes and can put the
    /// user back on the value to correct.
    /// </summary>
    public interface IHotModifiableCtrl
    {
        event EventHandler DataChanged;

        void SelectToCorrect();
    }
}
