/*
 * Builds CSV rows from an analysed EDI tree using the export configuration in _Parametre. It picks
 * which data elements become columns (Export, grouped by short key in ExportShort, ordered by
 * OrdreOriginal) and which segments start or continue a row (NewLigne). CalculCSV first runs
 * _CalculOrdre to give each exported key a column index and compute the row width, then walks the
 * tree depth-first: NewLigne decides when a row enters the output and _CalculCSVElement fills
 * cells. Rows are added by reference, so cells written after a row is added still land in it.
 */
using fenroLix.NextGenEDI.Structure;
using RepGestionBase;
using System;
using System.Collections.Generic;
using TemplateObjet;

namespace fenroLix.NextGenEDI
{
    public partial class NextGenEDI
    {
		/// <summary>
		/// Sorts new-line entries by their EDI order so _CalculOrdre handles them in file order.
		/// </summary>
		private class _SortNewligne : IComparer<OrdreNewLigne>
		{
			public int Compare(OrdreNewLigne x, OrdreNewLigne y)
			{
				return x.Ordre.CompareTo(y.Ordre);
			}
		}

		/// <summary>
		/// Row being filled: cells of the export width, the count of data cells written, and First,
		/// which NewLigne uses to decide whether the row still has to be added.
		/// </summary>
		private class LigneEncours
		{
			public string[] NewLigneEnCours;
			public int NbDonnee;
			public bool First = true;
			public LigneEncours(int Max, string Default)
			{
				NewLigneEnCours = new string[Max];
				if ((Default != "") && (Max > 0))
				{
					NewLigneEnCours[0] = Default;
				}
			}
		}

		public bool IsExport(Element ElementDonnee)
		{
			string Cle = ElementDonnee.GetKeyLong();
			return _Parametre.Export.ContainsKey(Cle);
		}

		/// <summary>
		/// Toggles an element in the export: removal drops the long key from all three collections;
		/// adding registers it under its short key and appends it to the end of the column order.
		/// </summary>
		public void AddRemoveDonnee(Element ElementDonnee)
		{
			string Cle = ElementDonnee.GetKeyLong();
			string ShortCle = ElementDonnee.GetKeyShort();

			if (_Parametre.Export.ContainsKey(Cle))
			{
				_Parametre.ExportShort[ShortCle].Export.Remove(Cle);
				_Parametre.Export.Remove(Cle);
				_Parametre.OrdreOriginal.Remove(Cle);
			}
			else
			{
				TagOptions Info = new TagOptions(ElementDonnee);
				Info.KeyDic = Cle;
				_Parametre.Export.Add(Cle, Info);
				if (!_Parametre.ExportShort.ContainsKey(ShortCle))
				{
					_Parametre.ExportShort.Add(ShortCle, new ListExport(ShortCle));
				}
				_Parametre.ExportShort[ShortCle].Export.Add(Cle);
				_Parametre.OrdreOriginal.Add(Cle);
			}
		}

		/// <summary>
		/// Cycles a segment's new-line setting: absent becomes present, present without RetLigne
		/// gets RetLigne, and RetLigne is removed. Key and order come from the block's first
		/// segment; an empty block does nothing.
		/// </summary>
		public void AddRemoveNewLigne(BloqueSegment BloqueSegment, string Champ)
		{
			if (BloqueSegment.Segments.Count > 0)
			{
				string Cle = BloqueSegment.Segments[0].GetKeyShort();
				int Ordre = ((Segment)BloqueSegment.Segments[0]).OrdreEDI;
				if (_Parametre.NewLigne.ContainsKey(Cle))
				{
					if (_Parametre.NewLigne[Cle].RetLigne)
					{
						_Parametre.NewLigne.Remove(Cle);
					}
					else
					{
						_Parametre.NewLigne[Cle].RetLigne = true;
					}
				}
				else
				{
					_Parametre.NewLigne.Add(Cle, new OrdreNewLigne(Ordre, Cle, Champ == null ? "" : Champ));
				}
			}
		}

		/// <summary>
		/// Returns 0 when the block's first segment has no new-line entry, 1 for an entry without
		/// RetLigne and 2 with it; Champ receives the entry's text or empty.
		/// </summary>
		public int IsNewLigne(BloqueSegment BloqueSegment, ref string Champ)
		{
			Champ = "";
			if (BloqueSegment.Segments.Count > 0)
			{
				string Cle = BloqueSegment.Segments[0].GetKeyShort();
				int Ordre = ((Segment)BloqueSegment.Segments[0]).OrdreEDI;
				if (_Parametre.NewLigne.ContainsKey(Cle))
				{
					Champ = _Parametre.NewLigne[Cle].Champ;
					if (_Parametre.NewLigne[Cle].RetLigne)
					{
						return 2;
					}
					else
					{
						return 1;
					}
				}
			}
			return 0;
		}

		public void SetChampNewLigne(BloqueSegment BloqueSegment, string Champ)
		{
			if (BloqueSegment.Segments.Count > 0)
			{
				if (Champ == null)
				{
					Champ = "";
				}
				string Cle = BloqueSegment.Segments[0].GetKeyShort();
				int Ordre = ((Segment)BloqueSegment.Segments[0]).OrdreEDI;
				if (_Parametre.NewLigne.ContainsKey(Cle))
				{
					_Parametre.NewLigne[Cle].Champ = Champ;
				}
			}
		}

		/// <summary>
		/// A non-blank type is stored uppercase and drops the exported long keys of this short key,
		/// returning true only when the element's options have no Keys; a blank type removes the
		/// type and its short-key group.
		/// </summary>
		public bool SetChampNewTypeColonne(Element Element, string Champ)
		{
			string Cle = Element.GetKeyShort();
			if (Champ == null)
			{
				Champ = "";
			}
			if (Champ.Trim() != "")
			{
				if (!_Parametre.NewTypeColonne.ContainsKey(Cle))
				{
					_Parametre.NewTypeColonne.Add(Cle, new TypeColonne(Cle, ""));
				}
				_Parametre.NewTypeColonne[Cle].Type = Champ.ToUpper();
				_ClearNewTypeColonne(Cle);
				if (new TagOptions(Element).Keys == "")
				{
					return true;
				}
			}
			else
			{
				if (_Parametre.NewTypeColonne.ContainsKey(Cle))
				{
					_ClearNewTypeColonne(Cle);
					_Parametre.ExportShort.Remove(Cle);
					_Parametre.NewTypeColonne.Remove(Cle);
				}
			}
			return false;
		}

		public string IsChampNewTypeColonne(Element Element)
		{
			string Cle = Element.GetKeyShort();
			if (_Parametre.NewTypeColonne.ContainsKey(Cle))
			{
				return _Parametre.NewTypeColonne[Cle].Type;
			}
			return "";
		}

		void _ClearNewTypeColonne(string Cle)
		{
			if (_Parametre.ExportShort.ContainsKey(Cle))
			{
				foreach (string CleLoc in _Parametre.ExportShort[Cle].Export)
				{
					_Parametre.Export.Remove(CleLoc);
					_Parametre.OrdreOriginal.Remove(CleLoc);
				}
			}
		}

		public void SetChampNewLigneDefaut(string Champ)
		{
			_Parametre.DefautEntete = Champ;
		}

		public int GetCountExport()
		{
			return _MaxCount;
		}

		public int GetOrdreExport( Element ElementDonnee)
		{
			string Cle = ElementDonnee.GetKeyLong();
			return _Parametre.Export[Cle]._SousOrdre;
		}

		public TagOptions GetTagOptions(string cle)
		{
			if (_Parametre.Export.ContainsKey(cle))
			{
				return _Parametre.Export[cle];
			}
			return null;
		}

		public TagOptions GetTagOptions(Element ElementDonnee)
		{
			string Cle = ElementDonnee.GetKeyLong();
			if (_Parametre.Export.ContainsKey(Cle))
			{
				return _Parametre.Export[Cle];
			}
			return null;
		}

		#region Ordre
		public IEnumerable<List<string>> GetEnumerableOrdre()
		{
			return _OrdreCalculer;
		}

		public IEnumerable<string> GetEnumerableOrdreOriginal()
		{
			return _Parametre.OrdreOriginal;
		}

		/// <summary>
		/// Moves a key to Index in the column order; an absent key is simply inserted. Index must
		/// lie within the list after removal, or Insert throws.
		/// </summary>
		public void SerOrdre(string Cle, int Index)
		{
			_Parametre.OrdreOriginal.Remove(Cle);
			_Parametre.OrdreOriginal.Insert(Index, Cle);
		}
		#endregion

		#region Save
		/// <summary>
		/// Both overloads analyse without empty segments or sub-segments; this one returns the tree
		/// and leaves progress steps untouched, the other sets them up.
		/// </summary>
		public List<string[]> CalculCSV(ContexteMetier ContexteMetier, string FileName, out List<BloqueSegment> ListSeg)
		{
			ListSeg = Analyse(ContexteMetier, FileName, true, true, false);
			return CalculCSV(ListSeg);
		}

		public List<string[]> CalculCSV(ContexteMetier ContexteMetier, string FileName)
		{
			return CalculCSV(Analyse(ContexteMetier, FileName, true, true, true));
		}

		public List<string[]> CalculCSV(List<BloqueSegment> ListeAnalyse)
		{
			_CalculOrdre();
			LigneEncours LigneEncours = new LigneEncours(GetCountExport(), _Parametre.DefautEntete);
			List<string[]> ListeCsv = new List<string[]>();
			int Cpt = 0;
			foreach (BloqueSegment BloqueSegment in ListeAnalyse)
			{
				// Each UNH after the first starts a row cloned from the current one, so values
				// carry into the next message while rows already added stay unchanged.
				if (BloqueSegment.Code == "UNH")
				{
					if( Cpt > 0) {
						LigneEncours = new LigneEncours(GetCountExport(), _Parametre.DefautEntete) { NewLigneEnCours = (string[])LigneEncours.NewLigneEnCours.Clone() };
						LigneEncours.First = true;
					}
					Cpt++;
				}
				_CalculCSVSegment(BloqueSegment, ListeCsv, ref LigneEncours);
			}
			return ListeCsv;
		}

		void _CalculOrdre()
		{
			_OrdreNewLigne.Clear();
			_OrdreNewLigne.AddRange(_Parametre.NewLigne.Values);
			_OrdreNewLigne.Sort(new _SortNewligne());
			// Column 0 is reserved for header text when a default header exists or any new-line
			// entry has its own Champ.
			_Parametre.LigneEntete = _Parametre.DefautEntete != "";
			foreach (OrdreNewLigne ONL in _OrdreNewLigne)
			{
				ONL.Cles.Clear();
				if (ONL.Champ != "")
				{
					_Parametre.LigneEntete = true;
				}
			}


			List<string> ListOrigin = new List<string>();
			ListOrigin.AddRange( _Parametre.OrdreOriginal);

			// From the highest order down, each entry claims the still-unclaimed keys that start
			// with its key, so with overlapping prefixes the entry later in EDI order wins.
			for (int Cpt = _OrdreNewLigne.Count-1;Cpt >= 0; Cpt--)
			{
				List<string> LocList = new List<string>();
				foreach (string Val in ListOrigin)
				{
					if (Val.IndexOf(_OrdreNewLigne[Cpt].Cle) == 0)
					{
						_OrdreNewLigne[Cpt].Cles.Add(Val);
						LocList.Add(Val);
					}
				}
				foreach (string Val in LocList)
				{
					ListOrigin.Remove(Val);
				}
			}

			int Cpt1 = _Parametre.LigneEntete ? 1 : 0;
			int MaxCpt1 = 0;
			_OrdreCalculer.Clear();
			// Unclaimed keys form the first group; with none, a first entry without RetLigne still
			// needs a group to append to.
			if (ListOrigin.Count > 0)
			{
				_OrdreCalculer.Add(new List<string>());
				foreach (string Val in ListOrigin)
				{
					_Parametre.Export[Val]._SousOrdre = Cpt1++;
					_OrdreCalculer[_OrdreCalculer.Count - 1].Add(Val);
				}
			} else {
				if( ( _OrdreNewLigne.Count > 0) && ! _OrdreNewLigne[0].RetLigne) {
					_OrdreCalculer.Add(new List<string>());
				}
			}
			if ( MaxCpt1 < Cpt1) {
				MaxCpt1 = Cpt1;
			}

			// RetLigne opens a new group and restarts numbering; other entries continue the
			// current one. With a header column, two unclaimed keys get 1 and 2, a following plain
			// entry's key gets 3, then a RetLigne entry's two keys get 1 and 2; the width is 4.
			foreach (OrdreNewLigne ONL in _OrdreNewLigne)
			{
				if (ONL.RetLigne)
				{
					Cpt1 = _Parametre.LigneEntete ? 1 : 0;
					_OrdreCalculer.Add(new List<string>());
				}
				foreach (string Val in ONL.Cles)
				{
					_Parametre.Export[Val]._SousOrdre = Cpt1++;
					_OrdreCalculer[_OrdreCalculer.Count - 1].Add(Val);
				}
				if (MaxCpt1 < Cpt1)
				{
					MaxCpt1 = Cpt1;
				}
			}

			_MaxCount = MaxCpt1;
		}

		/// <summary>
		/// Depth-first: a segment first lets NewLigne open or push a row, then writes its own
		/// elements, then its children in order.
		/// </summary>
		void _CalculCSVSegment( BloqueSegment BloqueSegment, List<string[]> Liste, ref LigneEncours LigneEncours)
		{
			if (BloqueSegment is Segment)
			{
				Segment Segment = (Segment)BloqueSegment;				
				LigneEncours = NewLigne(Liste, Segment, ref LigneEncours);
				foreach (CodeUtilise CodeUtilise in Segment.SousSegments)
				{
					_CalculCSVCodeUtilise(CodeUtilise, Liste, Segment, ref LigneEncours);
				}
			}
			foreach (BloqueSegment BS in BloqueSegment.Segments)
			{
				_CalculCSVSegment( BS, Liste, ref LigneEncours);
			}
		}

		void _CalculCSVCodeUtilise( CodeUtilise CodeUtilise, List<string[]> Liste, Segment Segment, ref LigneEncours LigneEncours)
		{
			if(CodeUtilise is SousSegment)
			{
				_CalculCSVSousSegment((SousSegment)CodeUtilise, Liste, Segment, ref LigneEncours);
				return;
			}
			if(CodeUtilise is Element)
			{
				_CalculCSVElement((Element)CodeUtilise, Liste, Segment, ref LigneEncours);
				return;
			}
		}

		void _CalculCSVSousSegment( SousSegment SousSegment, List<string[]> Liste, Segment Segment, ref LigneEncours LigneEncours)
		{
			foreach (Element Element in SousSegment.Elements)
			{
				_CalculCSVElement(Element, Liste, Segment, ref LigneEncours);
			}
		}
		void _CalculCSVElement( Element Element, List<string[]> Liste, Segment Segment, ref LigneEncours LigneEncours)
		{
			// Only exported data elements are written, at the column from _CalculOrdre; NbDonnee
			// counts cells for the flush test in NewLigne.
			if (Element.Donnee && IsExport(Element))
			{
				int IndexColone = GetOrdreExport(Element);
				LigneEncours.NewLigneEnCours[IndexColone] = "";
				if (_Parametre.Export.ContainsKey(Element.GetKeyLong()))
				{
					TagOptions Option = _Parametre.Export[Element.GetKeyLong()];
					LigneEncours.NewLigneEnCours[IndexColone] = Element.Valeur;
					LigneEncours.NbDonnee++;
				}

			}
		}

		LigneEncours NewLigne(List<string[]> Liste, Segment Segment, ref LigneEncours LigneEncours)
		{
			if (_Parametre.NewLigne.ContainsKey(Segment.Cle))
			{
				bool RetLigne = false;
				if (_Parametre.NewLigne.ContainsKey(Segment.Cle) && _Parametre.NewLigne[Segment.Cle].RetLigne)
				{
					RetLigne = true;
				}
				int Index = _OrdreNewLigne.IndexOf(_Parametre.NewLigne[Segment.Cle]);
				bool Value = _CalculFirst(Index);
				// A pending row with data is pushed and a fresh row starts; if no nested entry
				// follows, it enters the output at once.
				if (RetLigne)
				{
					if (LigneEncours.First && (LigneEncours.NbDonnee > 0))
					{
						Liste.Add(LigneEncours.NewLigneEnCours);
					}
					LigneEncours = new LigneEncours(GetCountExport(), _Parametre.DefautEntete);
					LigneEncours.First = Value;
					if ( ! LigneEncours.First)
					{
						Liste.Add(LigneEncours.NewLigneEnCours);
					}
				}
				else
				{
					// A pending row stays pending while a nested entry follows; once none does, it
					// is added.
					if( LigneEncours.First)
					{
						LigneEncours.First = Value;
						if (! LigneEncours.First)
						{
							Liste.Add(LigneEncours.NewLigneEnCours);
						}
					} else
					{
						// After an added row, a new row copies the last output row and blanks the
						// columns owned by this entry, so repeated segments give rows sharing the
						// other values.
						if ( ! LigneEncours.First)
						{
							LigneEncours = new LigneEncours(GetCountExport(), _Parametre.DefautEntete);
							LigneEncours.First = false;
							if (Liste.Count > 0) {
								if( ! RetLigne) {
									string[] OldLigne = Liste[Liste.Count - 1];
									for (int Cpt = 0; Cpt < OldLigne.Length; Cpt++)
									{
										LigneEncours.NewLigneEnCours[Cpt] = OldLigne[Cpt];
									}
									foreach (string Val in _Parametre.NewLigne[Segment.Cle].Cles)
									{
										if (Val.IndexOf(_Parametre.NewLigne[Segment.Cle].Cle) >= 0)
										{
											LigneEncours.NewLigneEnCours[_Parametre.Export[Val]._SousOrdre] = "";
										}
									}
								}
							}
							Liste.Add(LigneEncours.NewLigneEnCours);
						}
					}
				}
				if (_Parametre.NewLigne[Segment.Cle].Champ != "")
				{
					LigneEncours.NewLigneEnCours[0] = _Parametre.NewLigne[Segment.Cle].Champ;
				}
			}
			else
			{
				// Without any new-line entry, the single row is added at the first segment reached
				// after data was written; later cells still fill it.
				if ((_Parametre.NewLigne.Count == 0) && (Liste.Count == 0) && (LigneEncours.NbDonnee > 0))
				{
					Liste.Add(LigneEncours.NewLigneEnCours);
				}
			}
			return LigneEncours;
		}

		/// <summary>
		/// True when the next entry has a key starting with this one's key and no RetLigne, e.g. AB
		/// followed by ABC; the row then waits for the nested entry.
		/// </summary>
		bool _CalculFirst(int Index)
		{
			bool Ret = false;
			if ((_OrdreNewLigne.Count > (Index + 1)) && (_OrdreNewLigne[Index + 1].Cle.IndexOf(_OrdreNewLigne[Index].Cle) == 0) && ( ! _OrdreNewLigne[Index+1].RetLigne))
			{
				Ret = true;
			}
			return Ret;
		}

		public string SaveParamXml()
		{
			return _Parametre.ToXml();
		}

		/// <summary>
		/// Replaces the whole configuration; column indexes are valid only after _CalculOrdre runs
		/// again, as CalculCSV does.
		/// </summary>
		public void LoadParamXml(string ParamXml)
		{
			_Parametre = ParametreNextGenEDI.LoadXML(ParamXml);
		}
		#endregion
	}
}
