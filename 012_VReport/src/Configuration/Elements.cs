#region Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;
using TemplateObjet;
using TemplateObjet.Comparing;
using VReport.Constantes;
#endregion

namespace VReport.Configuration
{
	/// <summary>
	/// Contient l'ensemble des éléments qui composent le rapport
	/// </summary>
	[Serializable]
	public class Elements<T> : ListeClone<T> where T : TemplateObjet.IAutoObject
	{

	}

	/// <summary>
	/// Définit le style d'affichage du texte d'une cellule du tableau
	/// </summary>
	[Serializable]
	public class ElementStyle
	{

		/// <summary>
		/// Définit le style de la fonte utilisé pour écrire le texte
		/// </summary>
		[DefaultValue(FontStyle.Regular)]
		public FontStyle TextStyle;

		/// <summary>
		/// Color cannot be written by XmlSerializer, so it is stored as a string through the Color
		/// TypeConverter, which turns named colors into names such as "Black".
		/// </summary>
		private string ColorToString(Color Color)
		{
			return TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(Color);
		}

		private Color StringToColor(string Color)
		{
			// ConvertFromString throws on text the Color converter cannot parse, so a bad color
			// string in a loaded template fails the whole deserialization.
			return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(Color);
		}

		/// <summary>
		/// Définit la couleur d'écriture, sous forme d'une chaine de caractères (à des fins de sérialisation)
		/// </summary>
		[DefaultValue("Black")]
		public string StrTextColor
		{
			// This property is serialized in place of the XmlIgnore'd TextColor; its DefaultValue
			// "Black" matches the field initializer, so an unchanged color is left out of the XML.
			get { return ColorToString(TextColor); }
			set { TextColor = StringToColor(value); }
		}

		/// <summary>
		/// Définit la couleur de fond, sous forme d'une chaine de caractères (à des fins de sérialisation)
		/// </summary>
		[DefaultValue("White")]
		public string StrBackColor
		{
			// Same scheme as StrTextColor; "White" matches the BackColor initializer.
			get { return ColorToString(BackColor); }
			set { BackColor = StringToColor(value); }
		}

		/// <summary>
		/// Définit la couleur d'écriture
		/// </summary>
		[XmlIgnore]
		public Color TextColor = Color.Black;

		/// <summary>
		/// Définit la couleur de fond
		/// </summary>
		[XmlIgnore]
		public Color BackColor = Color.White;

		/// <summary>
		/// Indique si ce styles est similaire à celui passé en paramètre
		/// </summary>
		/// <param name="Style">Style à contrôler</param>
		/// <returns></returns>
		public bool IsSame(ElementStyle Style)
		{
			// Color equality also compares how the color was made, so Color.Black and
			// Color.FromArgb(0, 0, 0) are not the same style here. A null Style throws.
			if ((TextColor == Style.TextColor) &&
				(BackColor == Style.BackColor) &&
				(TextStyle == Style.TextStyle))
			{
				return true;
			}

			return false;
		}

		public override string ToString()
		{
			// Same Color equality rule: only the named Black on named White with Regular text
			// reads as "normal".
			if ((TextColor == Color.Black) && (BackColor == Color.White) && (TextStyle == FontStyle.Regular))
				return "normal";
			else
				return TextStyle.ToString() + " " + TextColor.ToString() + "/" + BackColor.ToString();
		}
	}

	/// <summary>
	/// Paramètres associés à un niveau.
	/// Chaque niveau est symbolisé par une ligne dans le tableau de sortie
	/// </summary>
	[Serializable]
	public class LevelParameter : VisualElementParameter
	{
		/// <summary>
		/// Saut de page?
		/// </summary>
		public bool BreakPage = false;

		/// <summary>
		/// Position des totaux.
		/// </summary>
		public PositionTotal PositionTotal;

		/// <summary>
		/// Nombre maximum de résultats (0 = Pas de limite).
		/// </summary>
		public int LimitResults = 0;

		/// <summary>
		/// Condition supplémentaire pour l'affichage ou non de l'élément.
		/// </summary>
		public ElementCondition ShowCondition = new ElementCondition();

		/// <summary>
		/// Critères de tri des résultats sur ce niveau
		/// </summary>
		public DataSetSorter SortDescription = new DataSetSorter(new DataSetSorter.Descriptor[] { new DataSetSorter.Descriptor("", ReportSortOrder.Ascending) });

		public LevelParameter()
			: base()
		{
		}

		public LevelParameter(ElementFieldType Type)
			: base(Type)
		{

		}

		public LevelParameter(
			System.Globalization.CultureInfo Culture,
			int Order,
			string UID,
			string Title,
			string Name,
			string Legend,
			ElementFieldType DataType)
			: base(Culture, Order, UID, Title, Name, Legend, DataType)
		{
		}

		public LevelParameter(
			System.Globalization.CultureInfo Culture,
			int Order,
			string UID,
			string Title,
			string Name,
			string Legend,
			ElementFieldType DataType,
			string LibRequest)
			: base(Culture, Order, UID, Title, Name, Legend, DataType, LibRequest)
		{

		}
	}

	/// <summary>
	/// Paramètres associés à une colonne.
	/// Chaque colonne est un type de donnée à afficher.
	/// </summary>
	[Serializable]
	public class ColumnComposanteParameter : ElementParameter
	{
		/// <summary>
		/// Type d'aggregat à appliquer sur le résultat.
		/// </summary>
		public VReportAgregatMode AgregatMode = VReportAgregatMode.Sum;

		public ColumnComposanteParameter()
			: base()
		{

		}

		/// <summary>
		/// Réduit le champ AgregatMode en fonction du type de donnée utilisé.
		/// </summary>
		public void RestrictAgregat()
		{
			// Money, UnitPrice, Quantity, Percentage, Multiplic and Decimal have no case, so they
			// keep any mode. Every other listed type is limited to its allowed set, and a mode
			// outside it is replaced, e.g. Sum on an Image becomes Invariant.
			switch (Type)
			{
				case ElementFieldType.Image:
					if (AgregatMode != VReportAgregatMode.Invariant)
						AgregatMode = VReportAgregatMode.Invariant;
					break;
				case ElementFieldType.RefPhoto:
					// A photo reference allows only Invariant or Minimum; anything else falls back
					// to Minimum, not Invariant.
					if ((AgregatMode != VReportAgregatMode.Invariant) && 
						(AgregatMode != VReportAgregatMode.Minimum))
						AgregatMode = VReportAgregatMode.Minimum;
					break;
				case ElementFieldType.Date:
				case ElementFieldType.Semaine:
				case ElementFieldType.Quinzaine:
				case ElementFieldType.Mois:
				case ElementFieldType.Trimestre:
				case ElementFieldType.Heure:
					if ((AgregatMode != VReportAgregatMode.Invariant) &&
						(AgregatMode != VReportAgregatMode.List) &&
						(AgregatMode != VReportAgregatMode.Maximum) &&
						(AgregatMode != VReportAgregatMode.Minimum))
						AgregatMode = VReportAgregatMode.Invariant;
					break;
				case ElementFieldType.Reference:
				case ElementFieldType.Texte:
				case ElementFieldType.Bool:
				case ElementFieldType.CodeBon:
				case ElementFieldType.Enum:
					if ((AgregatMode != VReportAgregatMode.Invariant) &&
						(AgregatMode != VReportAgregatMode.List))
						AgregatMode = VReportAgregatMode.Invariant;
					break;
			}
		}

		/// <summary>
		/// Indique la valeur par défaut pour un type donné
		/// </summary>
		/// <param name="Type">Type de colonne</param>
		/// <returns></returns>
		public static VReportAgregatMode GetDefaultValue(ElementFieldType Type)
		{
			// These defaults each lie inside the set RestrictAgregat allows for the type, e.g.
			// UnitPrice gives Average and Money gives Sum. A type added to the enum falls to Sum.
			switch (Type)
			{
				case ElementFieldType.Reference:
				case ElementFieldType.Texte:
				case ElementFieldType.Bool:
				case ElementFieldType.CodeBon:
				case ElementFieldType.Enum:
					return VReportAgregatMode.Invariant;
				case ElementFieldType.Image:
					return VReportAgregatMode.Invariant;
				case ElementFieldType.RefPhoto:
					return VReportAgregatMode.Minimum;
				case ElementFieldType.Date:
				case ElementFieldType.Semaine:
				case ElementFieldType.Quinzaine:
				case ElementFieldType.Mois:
				case ElementFieldType.Trimestre:
				case ElementFieldType.Heure:
					return VReportAgregatMode.Invariant;
				case ElementFieldType.UnitPrice:
					return VReportAgregatMode.Average;
				default:
					return VReportAgregatMode.Sum;
			}
		}

		/// <summary>
		/// Saisi une valeur par défaut suivant le type de données
		/// </summary>
		public void SetDefaultAgregate()
		{
			// Restricting after setting the default keeps the mode valid even if the default table
			// and the allowed sets drift apart.
			AgregatMode = GetDefaultValue(Type);

			RestrictAgregat();
		}

		public ColumnComposanteParameter(ElementFieldType Type)
			: base(Type)
		{
			// Only this constructor derives the mode from the type; the parameterless one, used
			// for deserialization, keeps the Sum initializer.
			SetDefaultAgregate();
		}
	}

}
