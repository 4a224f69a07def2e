/*
 * Defines event-argument classes that pass a browse selection, a totals row, list items or an edit
 * control to handlers, and an abstract record-form base whose interface members do nothing or
 * return fixed values. BrowseEventDataArgs keeps a single selected value and an array of selected
 * values in step. In the base form, only DeleteRecord has an effect: it runs the callback it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;

namespace Listes
{
	public class BrowseEventDataArgs : EventArgs
	{
		public bool Cancel; 
		/// <summary>
		/// Defaults to an empty string so that Reference is not null when no selection is supplied.
		/// </summary>
		public object ChampDeSelection = "";
		public object[] ChampsDeSelection;
		public object[] Quarantaines;
		public object BrowseContext;
		/// <summary>The record chosen, converted by the reader into the type it expects.</summary>
		public dynamic Reference { get { return ChampDeSelection; } }

		public BrowseEventDataArgs()
    {
    }
		public BrowseEventDataArgs(bool cancel, object champDeSelection)
		{
			Cancel = cancel;
			ChampDeSelection = champDeSelection;
			// Wraps the single value so that code reading the array sees one element.
			ChampsDeSelection = new object[] { champDeSelection };
    }

    public BrowseEventDataArgs(bool cancel, object[] champsDeSelection)
    {
      Cancel = cancel;
      if (champsDeSelection != null && champsDeSelection.Length > 0)
      {
        ChampsDeSelection = champsDeSelection;
        // The single value is the last element: {10, 20, 30} gives 30. A null or empty array
        // leaves ChampsDeSelection null and ChampDeSelection at its "" default.
        ChampDeSelection = champsDeSelection[champsDeSelection.Length - 1];
      }
    }
		public BrowseEventDataArgs(bool cancel, object[] champsDeSelection, object[] quarantaines) : this(cancel, champsDeSelection)
    {
			Cancel = cancel;
			Quarantaines = quarantaines;
		}
	}

  public class EventDataTotalArgs : EventArgs
  {
    public double[] DataTotal;
    public BListViewItem LigneTotal;
    public BListViewItemCollection Items;

    public EventDataTotalArgs()
    { }
    public EventDataTotalArgs(double[] dataTotal, BListViewItem ligneTotal, BListViewItemCollection Items)
    {
      DataTotal = dataTotal;
      LigneTotal = ligneTotal;
      this.Items = Items;
    }
  }

  public class EventBrowseArgs : EventArgs
  {
    public BListViewItemCollection Items;

    public EventBrowseArgs()
    { }
    public EventBrowseArgs(BListViewItemCollection Items)
    {
      this.Items = Items;
    }
  }
  
  public class EventRecord : EventArgs
  {
    public IBrowseRecordFormTemplate CtrlModif;

    public EventRecord() { }
    public EventRecord(IBrowseRecordFormTemplate CtrlModif)
    {
      this.CtrlModif = CtrlModif;
    }
  }

	public abstract class BrowseDeleteFormTemplate : IBrowseRecordFormTemplate
	{
    /// <summary>
    /// Created once and never replaced, so callers change the selected ids in place through
    /// TagSelect.
    /// </summary>
    private List<long> _TagSelect = new List<long>();
    
    public List<long> TagSelect
    {
      get { return _TagSelect; }
    }
    public VForm CreateRecordWindow(Form Parent)
    {
      return null;
    }
    public VForm GetWindow()
    {
      return null;
    }
    public void LoadData(object Reference, bool Clone = false, string NamePluginsAddons = "")
    {
    }
    public bool GetIfRecordValidated()
    {
      return true;
    }
    public bool GetIfWantToBeRecalled()
    {
      return false;
    }
    public object GetActiveReference()
    {
      return null;
    }
    public void SetAgainFlag(bool Value)
    {
    }

    /// <summary>
    /// This is a no-op hook that derived forms can override to receive browse context.
    /// </summary>
    public virtual void SetBrowseContext(object Data)
    {
      
    }

		/// <summary>
		/// The base ignores both arrays and calls the callback at once, with a null sender.
		/// Overrides must still call WhenFinishCall, or callers are never told the delete finished.
		/// </summary>
		public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
		{
			if (WhenFinishCall != null)
      {
        WhenFinishCall(null, EventArgs.Empty);
      }
		}

		public virtual string[] No_Magasins
		{
			get { return null; }
		}
	}
}
