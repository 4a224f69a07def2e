/*
 * Event argument types for the list view: cell edit validation, column change, level change and
 * checkbox changes. TPourcent and TMonnaie convert any object once to a double through
 * BListView.ConvertDouble and format it in ToString as a percentage or as money.
 */
using System;
using System.Collections.Generic;

namespace Listes
{
	/// <summary>
	/// Description résumée de EventArgsEdit.
	/// </summary>
	public class EventArgsEdit : EventArgs
	{
		/// <summary>
		/// Direction in which an edit is validated: none, next or back.
		/// </summary>
		public enum SensValidation { Aucun, Suivant, Retour }
		public readonly int Colonne;
		public readonly int Ligne;
		public readonly SensValidation SensDeLaValidation;
		public ControlSaisie ControlSaisie;
		private int _NoError;
		public readonly BColumnHeader Column;
		/// <summary>
		/// Any assignment, even 0, also sets Valide to false, so a handler rejects an edit by
		/// setting an error number.
		/// </summary>
		public int NoError
		{
			get { return _NoError; }
			set { _NoError = value; Valide = false; }
		}
		public int Positionrelative { get; set; }
		/// <summary>
		/// Edits count as valid unless a handler clears this or sets NoError.
		/// </summary>
		public bool Valide = true;
		public EventArgsEdit(SensValidation SensSaisie, int Colonne, int Ligne, ControlSaisie ControlSaisie, BColumnHeader Column)
		{
			this.SensDeLaValidation = SensSaisie;
			this.Colonne = Colonne;
			this.Ligne = Ligne;
			this.ControlSaisie = ControlSaisie;
			this.Column = Column;
		}
	}

	/// <summary>
	/// Description résumée de EventArgsColonneChange.
	/// </summary>
	public class EventArgsColonneChange : EventArgs
	{
		public int Colonne;
		/// <summary>
		/// Constructeur de la classe
		/// </summary>
		public EventArgsColonneChange() : base() { }
		/// <summary>
		/// Constructeur de la classe
		/// </summary>
		public EventArgsColonneChange(int colonne)
		{
			this.Colonne = colonne;
		}
	}

	/// <summary>
	/// Description résumée de EventArgsNiveauChange.
	/// </summary>
	public class EventArgsNiveauChange : EventArgs
	{
		/// <summary>
		/// Constructeur de la classe
		/// </summary>
		public EventArgsNiveauChange() : base() { }
	}

	/// <summary>
	/// Description résumée de EventArgsCheckBox.
	/// </summary>
	public class EventArgsCheckBox : EventArgs
	{
		public readonly System.Collections.Generic.List<BListViewItem> Items;
		public readonly BColumnHeader Column;

		/// <summary>
		/// Keeps the caller's list itself, so later changes the caller makes to it show through.
		/// </summary>
		public EventArgsCheckBox(System.Collections.Generic.List<BListViewItem> Items, BColumnHeader Column)
		{
			this.Items = Items;
			this.Column = Column;
		}
		/// <summary>
		/// Copies each item into a new list, so the arguments are independent of the collection.
		/// </summary>
		public EventArgsCheckBox(BListViewItemCollection Items, BColumnHeader Column)
		{
			this.Items = new System.Collections.Generic.List<BListViewItem>();
			this.Column = Column;
			foreach (BListViewItem LVItem in Items)
			{
				this.Items.Add(LVItem);
			}
		}

		/// <summary>
		/// Wraps the single item in a one-element list so handlers always read a list.
		/// </summary>
		public EventArgsCheckBox(BListViewItem Item, BColumnHeader Column)
		{
			this.Items = new List<BListViewItem>();
			this.Column = Column;
			Items.Add(Item);
		}
	}

	public class TPourcent
	{
		public double donnee;
		/// <summary>
		/// The conversion happens once here; ToString formats the stored double.
		/// </summary>
		public TPourcent(object o)
		{
			donnee = BListView.ConvertDouble(o);
		}
		public override string ToString()
		{
			return BListView.ReturnPourcentage(donnee);
		}
	}
	public class TMonnaie
	{
		public double donnee;
		public TMonnaie(object o)
		{
			donnee = BListView.ConvertDouble(o);
		}
		public override string ToString()
		{
			return BListView.ReturnMonetaire(donnee);
		}
	}
}
