/*
 * Holds the saved settings of a NextGenEDI and the small types stored in them. ParametreNextGenEDI
 * keeps four dictionaries for lookups and mirrors them in plain lists, which are the only form
 * written to XML, so any change meant to be saved must be in the dictionaries before ToXml runs.
 * TagOptions records an element's code and value. When the parameters give the element's short key
 * a column type, it also records the codes and values of the sibling elements that the type lists,
 * joined into Keys. Date2379 rewrites a date or time value as readable text according to a format
 * code.
 */
using LoadResources;
using logger;
using fenroLix.NextGenEDI.Structure;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.Linq;
using TemplateObjet;

namespace fenroLix.NextGenEDI {
    public partial class NextGenEDI {
        public int CptSegment;

        #region Param1
        /// <summary>
        /// The dictionaries are not serialised. ToXml copies them into the Sav lists, and LoadXML
        /// rebuilds them, keyed by KeyDic, Cle, Cle and Cle.
        /// </summary>
        public class ParametreNextGenEDI : SerializableXml<ParametreNextGenEDI>
        {
			public bool LigneEntete;
			public string DefautEntete = "";
			public readonly List<string> OrdreOriginal = new List<string>();
			[NonSerialized]
			[System.Xml.Serialization.XmlIgnore]
			public readonly DictionaryBis<string, TagOptions> Export = new DictionaryBis<string, TagOptions>();
			[NonSerialized]
			[System.Xml.Serialization.XmlIgnore]
			public readonly DictionaryBis<string, ListExport> ExportShort = new DictionaryBis<string, ListExport>();
			[NonSerialized]
			[System.Xml.Serialization.XmlIgnore]
			public readonly DictionaryBis<string, OrdreNewLigne> NewLigne = new DictionaryBis<string, OrdreNewLigne>();
			[NonSerialized]
			[System.Xml.Serialization.XmlIgnore]
			public readonly DictionaryBis<string, TypeColonne> NewTypeColonne = new DictionaryBis<string, TypeColonne>(); 
			/// <summary>
			/// These lists are written only by ToXml; after LoadXML they keep what was read, while
			/// the dictionaries hold the live state.
			/// </summary>
			public List<TagOptions> SavExport= new List<TagOptions>();
			public List<OrdreNewLigne> SavNewLigne = new List<OrdreNewLigne>();
			public List<TypeColonne> SavNewTypeColonne = new List<TypeColonne>();
			public List<ListExport> SavNewExportShort = new List<ListExport>();
			public override string ToXml()
			{
				SavExport= Export.ToList();
				SavNewLigne = NewLigne.ToList();
				SavNewTypeColonne = NewTypeColonne.ToList();
				SavNewExportShort = ExportShort.ToList();
				return base.ToXml();
			}

			public static ParametreNextGenEDI LoadXML(string DonneeXml)
			{
				// Each dictionary is rebuilt from a field of the item itself, so a saved item
				// comes back under the value of that field, whatever key it had in the dictionary
				// before saving.
				ParametreNextGenEDI Ret = LoadFromXML(DonneeXml);
				foreach (TagOptions D in Ret.SavExport)
				{
					Ret.Export.Add(D.KeyDic, D);
				}
				foreach (OrdreNewLigne D in Ret.SavNewLigne)
				{
					Ret.NewLigne.Add(D.Cle, D);
				}
				foreach (TypeColonne D in Ret.SavNewTypeColonne)
				{
					Ret.NewTypeColonne.Add(D.Cle, D);
				}
				foreach (ListExport D in Ret.SavNewExportShort)
				{
					Ret.ExportShort.Add(D.Cle, D);
				}
				return Ret;
			}
		}
		#endregion

		#region TypeColonne
		/// <summary>
		/// Maps an element short key, Cle, to Type, the ';'-separated list of element keys that
		/// SetKey reads.
		/// </summary>
		public class TypeColonne
		{
			/// <summary>
			/// The parameterless constructor lets XML deserialisation create the object.
			/// </summary>
			public TypeColonne() { }
			public TypeColonne(string Cle, string Type)
			{
				this.Cle = Cle;
				this.Type = Type;
			}
			public string Cle = "";
			public string Type = "";
		}
		#endregion

		#region ListExport
		public class ListExport
		{
			public ListExport() { }
			public ListExport(string Cle)
			{
				this.Cle = Cle;
			}
			public string Cle = "";
			public List<string> Export = new List<string>();
		}
		#endregion

		public class TagOptions
		{
			/// <summary>
			/// A code and value pair, used both for the element itself and for each related
			/// element.
			/// </summary>
			public class Infos
			{
				public Infos() { }
				public Infos(string Code, string Valeur)
				{
					this.Code = Code;
					this.Valeur = Valeur;
				}
				public string Code = "";
				public string Valeur = "";
			}
			/// <summary>
			/// Formats a date value according to its format qualifier as yyyy-MM-dd and HH:mm:ss.
			/// Two-digit years of 50 and above fall in the 1900s, and the others in the 2000s.
			/// Example: "2" with "311299" gives 1999-12-31. A zero part is left out. When nothing
			/// is recognised, the value comes back unchanged. A parse error returns a translated
			/// message.
			/// </summary>
			public string Date2379(string Param, string Value)
			{
				try
				{
					int Y = 0;
					int M = 0;
					int D = 0;
					int h = 0;
					int m = 0;
					int s = 0;
					int Y1 = 0;
					int M1 = 0;
					int D1 = 0;
					int h1 = 0;
					int m1 = 0;
					int s1 = 0;
					switch (Param)
					{
						case "2":
							Y = Convert.ToInt32(Value.Substring(4, 2));
							Y = (Y >= 50) ? (Y + 1900) : (Y + 2000);
							M = Convert.ToInt32(Value.Substring(2, 2));
							D = Convert.ToInt32(Value.Substring(0, 2));
							break;
						// Year, month and day with a two-digit year, which the 50 cut-off turns
						// into a full year.
						case "101":
							Y = Convert.ToInt32(Value.Substring(0, 2));
							Y = (Y >= 50) ? (Y + 1900) : (Y + 2000);
							M = Convert.ToInt32(Value.Substring(2, 2));
							D = Convert.ToInt32(Value.Substring(4, 2));
							break;
						// Four-digit year, month and day, eight characters in all.
						case "102":
							Y = Convert.ToInt32(Value.Substring(0, 4));
							M = Convert.ToInt32(Value.Substring(4, 2));
							D = Convert.ToInt32(Value.Substring(6, 2));
							break;
						// Two-digit year, month, day, hour and minute, ten characters in all; the
						// seconds stay 0.
						case "201":
							Y = Convert.ToInt32(Value.Substring(0, 2));
							Y = (Y >= 50) ? (Y + 1900) : (Y + 2000);
							M = Convert.ToInt32(Value.Substring(2, 2));
							D = Convert.ToInt32(Value.Substring(4, 2));
							h = Convert.ToInt32(Value.Substring(6, 2));
							m = Convert.ToInt32(Value.Substring(8, 2));
							break;
						// Four-digit year, month, day, hour and minute, twelve characters.
						case "203":
							Y = Convert.ToInt32(Value.Substring(0, 4));
							M = Convert.ToInt32(Value.Substring(4, 2));
							D = Convert.ToInt32(Value.Substring(6, 2));
							h = Convert.ToInt32(Value.Substring(8, 2));
							m = Convert.ToInt32(Value.Substring(10, 2));
							break;
						// As 203 with seconds added, fourteen characters.
						case "204":
							Y = Convert.ToInt32(Value.Substring(0, 4));
							M = Convert.ToInt32(Value.Substring(4, 2));
							D = Convert.ToInt32(Value.Substring(6, 2));
							h = Convert.ToInt32(Value.Substring(8, 2));
							m = Convert.ToInt32(Value.Substring(10, 2));
							s = Convert.ToInt32(Value.Substring(12, 2));
							break;
						// Hour and minute only: "1430" gives 14:30:00.
						case "401":
							h = Convert.ToInt32(Value.Substring(0, 2));
							m = Convert.ToInt32(Value.Substring(2, 2));
							break;
						// Two hour-minute times back to back: "08001200" gives 08:00:00 12:00:00.
						case "501":
							h = Convert.ToInt32(Value.Substring(0, 2));
							m = Convert.ToInt32(Value.Substring(2, 2));
							h1 = Convert.ToInt32(Value.Substring(4, 2));
							m1 = Convert.ToInt32(Value.Substring(6, 2));
							break;
						// Two hour-minute-second times with one character between them, at index
						// 6, which is skipped.
						case "502":
							h = Convert.ToInt32(Value.Substring(0, 2));
							m = Convert.ToInt32(Value.Substring(2, 2));
							s = Convert.ToInt32(Value.Substring(4, 2));
							h1 = Convert.ToInt32(Value.Substring(7, 2));
							m1 = Convert.ToInt32(Value.Substring(9, 2));
							s1 = Convert.ToInt32(Value.Substring(11, 2));
							break;
						// Year and month with a two-digit year; the result has no day.
						case "609":
							Y = Convert.ToInt32(Value.Substring(0, 2));
							Y = (Y >= 50) ? (Y + 1900) : (Y + 2000);
							M = Convert.ToInt32(Value.Substring(2, 2));
							break;
						// Four-digit year and month; the result has no day.
						case "610":
							Y = Convert.ToInt32(Value.Substring(0, 4));
							M = Convert.ToInt32(Value.Substring(4, 2));
							break;
						// Two six-character dates with a two-digit year, separated by one skipped
						// character at index 6.
						case "717":
							Y = Convert.ToInt32(Value.Substring(0, 2));
							Y = (Y >= 50) ? (Y + 1900) : (Y + 2000);
							M = Convert.ToInt32(Value.Substring(2, 2));
							D = Convert.ToInt32(Value.Substring(4, 2));
							Y1 = Convert.ToInt32(Value.Substring(7, 2));
							Y1 = (Y1 >= 50) ? (Y1 + 1900) : (Y1 + 2000);
							M1 = Convert.ToInt32(Value.Substring(9, 2));
							D1 = Convert.ToInt32(Value.Substring(11, 2));
							break;
						// Two eight-character dates with a four-digit year, separated by one
						// skipped character at index 8.
						case "718":
							Y = Convert.ToInt32(Value.Substring(0, 4));
							M = Convert.ToInt32(Value.Substring(4, 2));
							D = Convert.ToInt32(Value.Substring(6, 2));
							Y1 = Convert.ToInt32(Value.Substring(9, 4));
							M1 = Convert.ToInt32(Value.Substring(13, 2));
							D1 = Convert.ToInt32(Value.Substring(15, 2));
							break;
						// Two fourteen-character date-times, separated by one skipped character at
						// index 14.
						case "20E":
							Y = Convert.ToInt32(Value.Substring(0, 4));
							M = Convert.ToInt32(Value.Substring(4, 2));
							D = Convert.ToInt32(Value.Substring(6, 2));
							h = Convert.ToInt32(Value.Substring(8, 2));
							m = Convert.ToInt32(Value.Substring(10, 2));
							s = Convert.ToInt32(Value.Substring(12, 2));
							Y1 = Convert.ToInt32(Value.Substring(15, 4));
							M1 = Convert.ToInt32(Value.Substring(19, 2));
							D1 = Convert.ToInt32(Value.Substring(21, 2));
							h1 = Convert.ToInt32(Value.Substring(23, 2));
							m1 = Convert.ToInt32(Value.Substring(25, 2));
							s1 = Convert.ToInt32(Value.Substring(27, 2));
							break;
					}
					string Ret = "";
					if (Y != 0)
					{
						Ret += string.Format("{0:0000}-{1:00}", Y, M);
						if (D != 0)
						{
							Ret += string.Format("-{0:00}", D);
						}
					}
					// The time is written only when the hour is not zero: with "401", "0030"
					// leaves the result empty, so the value comes back unchanged.
					if (h != 0)
					{
						if (Ret != "")
						{
							Ret += " ";
						}
						Ret += string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
					}
					if (Y1 != 0)
					{
						if (Ret != "")
						{
							Ret += " ";
						}
						if (Ret != "")
						{
							Ret += string.Format("{0:0000}-{1:00}", Y1, M1);
						}
						if (D1 != 0)
						{
							Ret += string.Format("-{0:00}", D1);
						}
					}
					if (h1 != 0)
					{
						if (Ret != "")
						{
							Ret += " ";
						}
						Ret += string.Format("{0:00}:{1:00}:{2:00}", h1, m1, s1);
					}
					if (Ret != "")
					{
						return Ret;
					}
					return Value;
				}
				catch
				{
					// Reached when Value is too short for its code or holds non-digits: with
					// "102", a six-character value fails when Substring asks for characters 6 and
					// 7.
					return LoadPack.StringFormat("{0} : Erreur de date paramètre {1}", Value, Param);
				}
			}
			/// <summary>
			/// _SousOrdre is internal and SousOrdre has no setter, so only code in this assembly
			/// sets it, and XML serialisation does not save it.
			/// </summary>
			internal int _SousOrdre;

			public int SousOrdre
			{
				get
				{
					return _SousOrdre;
				}
			}

			public Infos Donnee = new Infos();
			public List<Infos> InfoTags = new List<Infos>();
			public string Keys = "";
            /// <summary>
            /// KeyDic is the key under which LoadXML files this option in Export; SetKey does not
            /// set it.
            /// </summary>
            public string KeyDic = "";
			/// <summary>
			/// Reaches the column types through Element.Segment.NextGenEDI._Parametre, so the
			/// element must belong to a segment of a NextGenEDI whose parameters are loaded. Keys
			/// and InfoTags are cleared first, so calling it again replaces them rather than adding
			/// to them.
			/// </summary>
			public void SetKey( Element Element)
			{
				string Colonne = "";
				Segment Segment = Element.Segment;
				// Without a column type for the element's short key, Colonne stays empty and only
				// Donnee is filled.
				if (Segment.NextGenEDI._Parametre.NewTypeColonne.ContainsKey(Element.GetKeyShort()))
				{
					Colonne = Segment.NextGenEDI._Parametre.NewTypeColonne[Element.GetKeyShort()].Type;
				}
				Donnee.Code = Element.Code;
				Donnee.Valeur = Element.Valeur;
				Keys = "";
				InfoTags.Clear();
				if ( Colonne != "")
				{
					// The column type lists element keys separated by ';'. A key with no part
					// number gets "-1" added. Example: "C506-1154" becomes "C506-1154-1".
					string[] T = Colonne.Split(';');
					foreach (string Val in T)
					{
						string[] I = Val.Split('-');
						string LClefDico = "";
						if (I.Length == 1)
						{
							LClefDico = Val+"-1";
						} else
						{
							// A three-part key is kept as it is; a two-part key is kept when its
							// second part has at most two characters, as in "C506-2", and gets
							// "-1" otherwise.
							if ((I.Length == 3) || (I[1].Length <= 2))
							{
								LClefDico = Val;
							} else
							{
								LClefDico = Val + "-1";
							}
						}
						// A listed key with no element in the segment is skipped without error.
						if (Segment.DicSElements.ContainsKey(LClefDico))
						{
							Element Element1 = Segment.DicSElements[LClefDico];
							InfoTags.Add(new Infos(Element1.Code, Element1.Valeur));
							// Each found element adds "-code-value": elements A with x and B with
							// y give "-A-x-B-y", which loses its leading dash below to become
							// "A-x-B-y".
							Keys += string.Format("-{0}-{1}", Element1.Code, Element1.Valeur);
						}
					}
					if (Keys.Length > 0)
					{
						Keys = Keys.Substring(1);
					}

				}
			}
			/// <summary>
			/// Returns Keys as the last SetKey call left it.
			/// </summary>
			internal string GetKey()
			{
				return Keys;
			}
			public TagOptions() { }
			/// <summary>
			/// Builds Donnee, InfoTags and Keys at once from the element.
			/// </summary>
			public TagOptions(Element Element)
			{
				SetKey(Element);
			}
		}

		#region Message

		public class OrdreNewLigne
		{
			public OrdreNewLigne() { }

			public OrdreNewLigne( int Ordre, string Cle, string Champ)
			{
				this.Ordre = Ordre;
				this.Cle = Cle;
				this.Champ = Champ;
			}
			private string _Champ = "";

			public string Champ
			{
				get
				{
					return _Champ;
				}
				set
				{
					// A null value is stored as an empty string, so Champ never returns null.
					_Champ = value == null ? "" : value;
				}
			}

			public int Ordre;
			public string Cle = "";

			public readonly List<string> Cles = new List<string>();
			public bool RetLigne;
		}

		#endregion
	}
}
