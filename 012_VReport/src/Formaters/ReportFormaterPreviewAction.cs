/*
 * Holds a named preview action whose value lives outside it. SetValue and GetValue only raise
 * events, and subscribers store the value or report it back through ValueEventArgs. TestMethod is
 * an optional check supplied at construction.
 */
using System;

namespace VReport.Formaters
{
	public class ReportFormaterPreviewAction
	{
		public string Name = "";
		public TypeAction Action;
		public enum TypeAction : Int32
		{
			Integer,
			/// <summary>
			/// Alias that shares the value of Integer.
			/// </summary>
			IntStepper = Integer,
		}
		public class ValueEventArgs
		{
			public object Value = 0;
			public ValueEventArgs(object Value)
			{
				this.Value = Value;
			}
		}
		public event ValueEventHandler? SetValueEvent;
		public event ValueEventHandler? GetValueEvent;
		public delegate void ValueEventHandler(ReportFormaterPreviewAction Source, ValueEventArgs Args);
		public delegate bool TestEventHandler();
		public TestEventHandler? TestMethod;
		public ReportFormaterPreviewAction(string Name, TypeAction Action, TestEventHandler? TestAction = null)
		{
			this.Name = Name;
			this.Action = Action;
			TestMethod = TestAction;
		}
		public void SetValue(object Value)
		{
			if (SetValueEvent != null)
			{
				SetValueEvent.Invoke(this, new ValueEventArgs(Value));
			}
		}
		public object GetValue()
		{
			// The args start out null, so with no GetValueEvent subscriber the result is null; a
			// handler answers by setting Value.
			var e = new ValueEventArgs(null);
			if (GetValueEvent != null)
			{
				GetValueEvent.Invoke(this, e);
			}
			return e.Value;
		}
	}
}
