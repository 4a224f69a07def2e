/*
 * Describes searches and sorts on list columns. OInfoRecherche is a component holding a value, a
 * ColumnCasing (default Normal) and an ascending flag (default true). ORecherche pairs a
 * ColonneTri with an ascending flag. OInfoRecherches and ORecherches are plain lists of these, and
 * ORecherches also stores its parent BListView.
 */
using System;
using System.Collections.Generic;
using DalvaFen;

namespace Listes
{
	public class OInfoRecherches : List<OInfoRecherche>
	{
		public OInfoRecherches()
			: base()
		{
		}
	}

	public class OInfoRecherche : System.ComponentModel.Component
	{
		private ColumnCasing _ColumnCasing = ColumnCasing.Normal;
		public ColumnCasing ColumnCasing
		{
			get { return _ColumnCasing; }
			set { _ColumnCasing = value; }
		}
		/// <summary>
		/// Only code in this assembly or subclasses can set this value, normally through the
		/// internal constructor.
		/// </summary>
		protected internal Object Donnee;
		private bool _OrdreCroissant = true;
		public bool OrdreCroissant
		{
			get { return _OrdreCroissant; }
			set { _OrdreCroissant = value; }
		}
		public OInfoRecherche()
			: base()
		{
		}
		protected internal OInfoRecherche(Object Donnee, ColumnCasing ColumnCasing, bool OrdreCroissant)
			: base()
		{
			this._ColumnCasing = ColumnCasing;
			this.Donnee = Donnee;
			this._OrdreCroissant = OrdreCroissant;
		}
	}

	public class ORecherches : List<ORecherche>
	{
		private BListView _Parent;
		public ORecherches(BListView Parent)
			: base()
		{
			_Parent = Parent;
		}
		/// <summary>
		/// Hides List.Add with the same behaviour; a call made through a List&lt;ORecherche&gt;
		/// reference reaches the base method.
		/// </summary>
		public new void Add(ORecherche item)
		{
			base.Add(item);
		}
	}

	public class ORecherche
	{
		private BListView.myReverserClass.ColonneTri _ColonneRecherche;
		public BListView.myReverserClass.ColonneTri ColonneRecherche
		{
			get { return _ColonneRecherche; }
			set { _ColonneRecherche = value; }
		}
		private bool _OrdreCroissant = true;
		public bool OrdreCroissant
		{
			get { return _OrdreCroissant; }
			set { _OrdreCroissant = value; }
		}
		public ORecherche() : base()
		{ }
		public ORecherche(BListView.myReverserClass.ColonneTri ColonneRecherche, bool OrdreCroissant) : base()
		{
			this._ColonneRecherche = ColonneRecherche;
			this._OrdreCroissant = OrdreCroissant;
		}
	}
}
