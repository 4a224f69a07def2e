/*
 * Prints a bank-deposit report that starts a new group on each data line at level 1. BeginRender
 * finds the first such line and loads its deposit details from the RemiseEnBanque lookup.
 * ControlDataLine reloads those details for each later group and sets a flag. RenderLine then
 * reads that flag once to return an oversized height for the next line. The first-page header uses
 * the current details to print the title, bank name, bank address and account as label/value rows.
 */
using System;
using System.Drawing;
using LoadResources;
using InfosReaders;
using TemplateObjet.API;
using VReport.ReportDatas;
using VReport.Formaters;
using Font = PdfSharp.Drawing.XFont;
using PdfSharp.Drawing;
using VReport.Formaters.PrintableUtils;

namespace EditionsSpec.RemisesBanque
{
	public class PFormatRemiseEnBanque : PrintableFormater
	{
		/// <summary>
		/// Data lines at this level start a new deposit group. All three overrides compare Level
		/// against it.
		/// </summary>
		const int _RupturePosition = 1;
		/// <summary>
		/// Details of the deposit being printed, replaced at each group line. The header returns
		/// early while it is null.
		/// </summary>
		private InfosRemiseEnBanque _CurrentEntInfos;
		private RemiseEnBanque _RemiseEnBanque;
		/// <summary>
		/// First group line in the data set. ControlDataLine compares against it so that the first
		/// group does not set the jump flag.
		/// </summary>
		private DataSetLine _Rupture;
		/// <summary>
		/// Set by ControlDataLine for every group after the first, and cleared by the next
		/// RenderLine call on a line below the group level.
		/// </summary>
		private bool _NeedJumpNextPage = false;

		public PFormatRemiseEnBanque(RemiseEnBanque rbanque)
		{
			_RemiseEnBanque = rbanque;
		}

		public override void BeginRender()
		{
			try
			{
				_Rupture = null;
				foreach (DataSetLine dsl in DataSetLines)
				{
					if (dsl.Level == _RupturePosition)
					{
						_Rupture = dsl;
						break;
					}
				}

				if (_Rupture != null)
					_CurrentEntInfos = _RemiseEnBanque._Infos[Convert.ToString(_Rupture.Key)];
				else
					_CurrentEntInfos = InfosReaders.InfosRemiseEnBanque.Empty;
			}
			catch
			{
			}

			base.BeginRender();
		}

		/// <summary>
		/// For a group line this resets the survey state and loads the details keyed by the line's
		/// Key before anything else. The first group line returns false without reaching the base
		/// class.
		/// </summary>
		protected override bool ControlDataLine(DataSetLine DataLine)
		{
			if (DataLine.Level == _RupturePosition)
			{
				SurveyReset();
				_CurrentEntInfos = _RemiseEnBanque._Infos[Convert.ToString(DataLine.Key)];

				if (DataLine == _Rupture)
					return false;
				else
				{
					_NeedJumpNextPage = true;
					return base.ControlDataLine(DataLine);
				}
			}
			return base.ControlDataLine(DataLine);
		}

		/// <summary>
		/// Group lines take no height. After a later group, the first other line returns the page
		/// size plus one, so its height is larger than a whole page.
		/// </summary>
		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			if (Data.Level == _RupturePosition)
				return 0;
			else if (_NeedJumpNextPage)
			{
				_NeedJumpNextPage = false;
				_NoPage = 0;
				return GetPageSize() + 1;
			}
			else
				return base.RenderLine(Position, Data, Evaluate);
		}

		/// <summary>
		/// Measures the label in labelWidth, and the value with an extra "W" in the rest of the
		/// page width minus four horizontal spaces. It draws both only when Evaluate is false. It
		/// returns the taller height plus one vertical space, e.g. heights 12 and 30 return 30 +
		/// VConvSpace.
		/// </summary>
		protected double PrintLabelValue(bool Evaluate, double Position, double labelWidth, string Label, string Value)
		{
			var format = new XStringFormat();
			format.Alignment = XStringAlignment.Near;
			format.LineAlignment = XLineAlignment.Center;

			PFontModifier fm = new PFontModifier(1);
			Font AFont = Styles.GetFont(fm).Font;

			XSize size1 = CorrectSizeWithMultilines(Label, AFont, format, labelWidth, Styles.HConvSpace * 2);
			XSize size2 = CorrectSizeWithMultilines("W" + Value, AFont, format, PageBounds.Width - labelWidth - Styles.HConvSpace * 4, Styles.HConvSpace * 2);

			if (!Evaluate)
			{
				AdvancedMLDrawString(Styles, Renderer, Label, AFont, Styles.Headers.BrushForeground, new XRect(PageBounds.X, Position, labelWidth, size1.Height), format);
				AdvancedMLDrawString(Styles, Renderer, Value, AFont, Styles.Headers.BrushForeground, new XRect(PageBounds.X + labelWidth + Styles.HConvSpace * 4, Position, PageBounds.Width - labelWidth, size2.Height), format);
			}

			if (size1.Height < size2.Height)
				return size2.Height + Styles.VConvSpace;
			else
				return size1.Height + Styles.VConvSpace;
		}

		/// <summary>
		/// Joins two strings with a newline and drops an empty part: ("A","B") gives "A\nB",
		/// ("","B") gives "B" and ("A","") gives "A".
		/// </summary>
		private string AddIfDefined(string chaine, string ajout)
		{
			if (ajout != "")
			{
				if (chaine != "")
					return chaine + Environment.NewLine + ajout;
				else
					return ajout;
			}
			else
				return chaine;
		}

		protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
		{
			if (_CurrentEntInfos == null)
				return 0.1;

			var ySave = Position;
			_TitlePageRelativeMaxSize = _TitlePageRelativeMinSize = 0.7f;
			ReportLocalizedName = LoadPack.StringLangFormat(RenderCulture, "Remise en banque {0} du {1}", _CurrentEntInfos.CodeRemise, _CurrentEntInfos.Date.ToString("d", RenderCulture));
			InvalidateReportSubName();
			Position += base.BeginPageDrawFirstPageHeader(Evaluate, Position);
			double labelWidth = PageBounds.Width / 6;

			Position += PrintLabelValue(Evaluate, Position, labelWidth, "Libellé de la remise", _CurrentEntInfos.Libelle.Style());
			Position += PrintLabelValue(Evaluate, Position, labelWidth, "Nom de la banque de remise", _CurrentEntInfos.CompteBancaire.Banque.Nom.ToUpper());
			// The nested calls build the address lines from Adresse1 down to the country name,
			// skipping every empty one.
			Position += PrintLabelValue(Evaluate, Position, labelWidth, "Adresse de la banque", AddIfDefined(
																								_CurrentEntInfos.CompteBancaire.Banque.Adresse1, AddIfDefined(
																								_CurrentEntInfos.CompteBancaire.Banque.Adresse2, AddIfDefined(
																								_CurrentEntInfos.CompteBancaire.Banque.Adresse3, AddIfDefined(
																								_CurrentEntInfos.CompteBancaire.Banque.CP.ToUpper(), AddIfDefined(
																								_CurrentEntInfos.CompteBancaire.Banque.Ville.StylePrenom(), _CurrentEntInfos.CompteBancaire.Banque.Pays.Nom.ToUpper()))))));

			Position += Styles.VConvSpace * 4;

			// The account row is printed only when the RIB is not blank after trimming.
			if (_CurrentEntInfos.CompteBancaire.RIB.Trim() != "")
				Position += PrintLabelValue(Evaluate, Position, labelWidth, "Compte", _CurrentEntInfos.CompteBancaire.RIB);

			// Height used by the header, measured from the starting position.
			return Position - ySave;
		}
	}
}
