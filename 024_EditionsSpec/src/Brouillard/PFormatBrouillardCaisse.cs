/*
 * Lays out a cash-register draft report, or a daily Z report when the Z_JOURNALIER option is set,
 * in manual mode by walking BDataSet.BrouillardLines with the _IndexRender cursor.
 * ComputeColumnsSchema splits Report.ColumnsDesc at each "{REF." column into one column schema per
 * line type, and gives every schema the same page bounds and scale ratio. The first data value of
 * each line (its type) then picks the schema. ManualMoveNextLine flags a change of type or of
 * date/store/till key. ManualRenderLine answers that flag with twice the page height so the line
 * cannot fit on the current page, and BeginPageDrawFirstPageHeader draws the title and column
 * header for the next block. Types 0 to 3 get extra rules, total rows and per-till headers, and Z
 * reports close with a generation note from EndEditionRender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using PdfSharp.Drawing;

using VReport.Configuration;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using PrintableUtils = VReport.Formaters.PrintableUtils;
using VReport.Formaters.PrintableUtils.C;
using VReport.Formaters.PrintableUtils.P;
using VReport.ReportDatas;
using VReport.Utilitaires;

using LoadResources;

namespace EditionsSpec.Brouillard
{
	/// <summary>
	/// Relies on the base PrintableFormater for Styles, Renderer, PageBounds, RenderLine and the
	/// NoLineInLastBlock count; the cursor fields below are reset by BeginRender.
	/// </summary>
	public class PFormatBrouillardCaisse : PrintableFormater
	{
		/// <summary>
		/// Every access casts ReportDataSet, so the report must supply a BrouillardDataSet or an
		/// InvalidCastException is thrown.
		/// </summary>
		private BrouillardDataSet BDataSet => (BrouillardDataSet)ReportDataSet;

		/// <summary>
		/// Names the type values stored as the first item of each line's ColumnsDatas (Principale =
		/// 0 to UnknowBegin = 5); the same number indexes _MultiSchema. Only Tiers and
		/// DocumentComptable are used by name, and the render switch tests the raw values 0 to 3.
		/// </summary>
		private enum LType
		{
			Principale, Tiers, Total, DocumentComptable, DetailVendeurs, UnknowBegin
		}

		/// <summary>
		/// Upper-cased translation of "Total" in the default language; a type 2 line whose label
		/// starts with it resets NoLineInLastBlock to 0.
		/// </summary>
		string _TotalTag = LoadPack.Translate("Total").ToUpper();
		/// <summary>
		/// The same word translated for RenderCulture and filled in ComputeColumnsSchema; a type 0
		/// line whose label equals it exactly gets a full-width rule.
		/// </summary>
		string _TOTALVendeurRef;

		/// <summary>
		/// Date/store/till key of the current line; headers print its fields, and
		/// ManualMoveNextLine compares it with the next key to detect a new block.
		/// </summary>
		DateMagCaisseIndex _NextIndex;

		/// <summary>
		/// One schema per {REF. column group, indexed by line type.
		/// </summary>
		PrintableUtils.P.PSchema[] _MultiSchema;

		/// <summary>
		/// Type value of the current block, -1 until a line has been read.
		/// </summary>
		int _oldType;
		/// <summary>
		/// Set when the next line starts a new block; ManualRenderLine consumes it.
		/// </summary>
		bool _Changed;
		/// <summary>
		/// Cursor into BrouillardLines shared by the manual callbacks and the header code.
		/// </summary>
		int _IndexRender;


		public PFormatBrouillardCaisse()
		{
			_ManualMode = true;
		}

		public override string ToString()
		{
			return LoadPack.Translate("Brouillard(s) de caisse");
		}

		/// <summary>
		/// Primes _NextIndex and _oldType from the first line so the first page header can print
		/// the block key.
		/// </summary>
		public override void BeginRender()
		{
			base.BeginRender();
			_IndexRender = 0;
			_oldType = -1;
			_Changed = false;
			if (_IndexRender < BDataSet.BrouillardLines.Count)
			{
				_NextIndex = (DateMagCaisseIndex)BDataSet.BrouillardLines[_IndexRender].Key;
				_oldType = (int)((List<object>)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas)[0];
			}
		}

		/// <summary>
		/// Z reports reserve no height at the page end; other modes use the base footer.
		/// </summary>
		protected override double EndPage(bool Evaluate)
		{
			if ((((BrouillardCaisse)Report).BrouillardOptions & BrouillardCaisse.OPTIONS.Z_JOURNALIER) ==
			    BrouillardCaisse.OPTIONS.Z_JOURNALIER)
				return 0d;
			return base.EndPage(Evaluate);
		}

		protected override bool ComputeColumnsSchema()
		{
			//On précise les fontes utilisées
			Styles.BaseFont = new PFont("Arial", 10);
			Styles.TitleFont = new PFont("Arial", 12);
			Styles.BigMama = Styles.BaseFont.AddStyle(XFontStyle.BoldItalic);
			Styles.HLLSpace = 0;
			Styles.RoundedAlternateLine = false;
			double ratio = 1;

			// SearchBounds keeps the bounds from before any extension; each new group starts from
			// them.
			PdfSharp.Drawing.XRect SearchBounds = PageBounds;
			_TOTALVendeurRef = LoadPack.Translate(RenderCulture, "Total").ToUpper();

			List<CSchema> ctrSchemaList = new List<CSchema>();
			List<double> ratioList = new List<double>();

			List<XRect> PageBoundsList = new List<XRect>();
			List<PSchema> MultiSchema = new List<PSchema>();

			bool isZ = (((BrouillardCaisse)Report).BrouillardOptions & BrouillardCaisse.OPTIONS.Z_JOURNALIER) ==
			           BrouillardCaisse.OPTIONS.Z_JOURNALIER;

			// BestIndex is the slot a closing group competes with: slot 0 outside Z mode, so slot
			// 0 ends with the smallest ratio seen; in Z mode it follows the newest group, so each
			// group keeps its own ratio.
			int BestIndex = 0;
			XRect lastbounds = PageBounds;
			foreach (ColumnParameter col in Report.ColumnsDesc)
			{
				// A {REF. column closes the previous group and opens a new one. Example:
				// {REF.0},a,b,{REF.1},c,{REF.2},d gives three groups. A column before the first
				// marker would get offset -1, so the list has to open with one.
				if (col.UID.StartsWith("{REF."))
				{
					if (ctrSchemaList.Count - 1 >= 0)
					{
						// The column to stretch is the first whose UID starts with {REDIM.; if
						// there is none, the group's first column is used.
						CColumn RediMColumn = ctrSchemaList[ctrSchemaList.Count - 1].Columns[0];
						foreach (CSingleColumn sc in ctrSchemaList[ctrSchemaList.Count - 1].Columns)
							if (sc.Cells[0].ReportColumn.UID.StartsWith("{REDIM."))
							{
								RediMColumn = sc;
								break;
							}
						// The ratio is measured at scale 1 against lastbounds, which is never
						// reassigned and stays the initial PageBounds.
						this.ComputeBounds(1);
						double newRatio = this.ExtendToPageBounds(ctrSchemaList[ctrSchemaList.Count - 1], RediMColumn,
							lastbounds);
						this.ComputePageBounds(newRatio);
						// Keeps the smaller ratio together with the bounds it produced. Outside Z
						// mode, groups closing at 0.8, 0.9 and then 0.7 leave slot 0 at 0.8, then
						// unchanged, then 0.7. Only a group followed by another {REF. column is
						// measured here.
						if (newRatio < ratioList[BestIndex])
						{
							ratioList[BestIndex] = newRatio;
							PageBoundsList[BestIndex] = PageBounds;
						}
					}

					// Each new group starts at ratio 1 with the unextended bounds.
					ctrSchemaList.Add(new CSchema(Styles, Renderer, ReportDataSet));
					ratio = 1;
					ratioList.Add(ratio);
					PageBoundsList.Add(SearchBounds);
					if (isZ)
						BestIndex = ctrSchemaList.Count - 1;
				}

				int offset = ctrSchemaList.Count - 1;
				PrintableConditionStyle styles = Styles.GetStyleForColumn(col);
				// The {REF.2} marker column is right-aligned; the style object is changed in
				// place.
				if (col.UID == "{REF.2}")
					styles.Normal.StringFormat.Alignment = XStringAlignment.Far;
				ctrSchemaList[offset].Columns.Add(new CSingleColumn(ctrSchemaList[offset], styles, col, null));
			}

			// In Z mode the third group's bounds and ratio replace slot 0, so at least three
			// groups must exist.
			if (isZ)
			{
				PageBoundsList[0] = PageBoundsList[2];
				ratioList[0] = ratioList[2];
			}

			// Every schema is extended against the same slot-0 bounds and given the same ratio, so
			// rows of different types share one width and scale.
			foreach (CSchema cs in ctrSchemaList)
			{
				CColumn RediMColumn = cs.Columns[0];
				foreach (CSingleColumn sc in cs.Columns)
					if (sc.Cells[0].ReportColumn.UID.StartsWith("{REDIM."))
					{
						RediMColumn = sc;
						break;
					}
				PageBounds = PageBoundsList[0];
				double newRatio = this.ExtendToPageBounds(cs, RediMColumn, PageBounds);
				this.ComputePageBounds(newRatio);
				MultiSchema.Add(new PSchema(ReportDataSet, cs, PageBoundsList[0]));
				MultiSchema[MultiSchema.Count - 1].GRatio = ratioList[0];
			}

			PageBounds = PageBoundsList[0];

			_MultiSchema = MultiSchema.ToArray();

			// While lines remain, the active schema is picked from _MultiSchema by an int read
			// from the current line. With no lines, an empty schema with the shared ratio is used
			// instead.
			if (_IndexRender < BDataSet.BrouillardLines.Count)
			{
				_oldType = (int)((List<object>)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas)[_IndexRender];
				ColumnsSchema = _MultiSchema[_oldType];
			}
			else
			{
				ColumnsSchema = new PSchema(ReportDataSet, new CSchema(Styles, Renderer, ReportDataSet), PageBounds);
				ColumnsSchema.GRatio = ratioList[0];
			}

			return false;
		}

		/// <summary>
		/// True while the cursor is on a line.
		/// </summary>
		protected override bool ManualMoveCurrentLine()
		{
			if (_IndexRender < BDataSet.BrouillardLines.Count)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Advances the cursor, then compares the new line with the previous one to decide whether
		/// a new block begins.
		/// </summary>
		protected override void ManualMoveNextLine()
		{
			_IndexRender++;
			if (_IndexRender < BDataSet.BrouillardLines.Count)
			{
				DateMagCaisseIndex lastindex = _NextIndex;
				_NextIndex = (DateMagCaisseIndex)BDataSet.BrouillardLines[_IndexRender].Key;
				int newtype = (int)((List<object>)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas)[0];
				// Example: two type 0 lines for the same day, store and till leave _Changed false.
				// A type 1 line or a new till sets it and restarts the block line count at 0.
				if (_oldType != newtype || lastindex.CompareTo(_NextIndex) != 0)
				{
					_oldType = newtype;
					_Changed = true;
					NoLineInLastBlock = 0;
				}
				else
					_Changed = false;
			}
		}

		/// <summary>
		/// Returns the height used by the line at the cursor; with Simulate true, only the height
		/// is computed.
		/// </summary>
		protected override double ManualRenderLine(double Position, bool Simulate)
		{
			double ret = Position;

			DataSetLine line = BDataSet.BrouillardLines[_IndexRender];

			// On a block change the line is not drawn, and twice the page height is returned so it
			// cannot fit on this page. _Changed is cleared and the cursor is not moved.
			if (_Changed)
			{
				_Changed = false;
				return GetPageSize() * 2;
			}

			switch ((int)((List<object>)line.ColumnsDatas)[0])
			{
				case 0: //lignes des ventes
					//movment, date, vendeur, prix ttc, hors taxe, paiemnent
					if (!Simulate)
						NoLineInLastBlock++;
					// The count is raised only in real rendering, so simulation passes leave
					// NoLineInLastBlock unchanged.
					Position += this.RenderLine(Position, line, Simulate);
					// A vendor total row gets a light rule across the page width, drawn just above
					// the new position so it sits on the row's bottom edge.
					if (!Simulate && (string)((List<object>)line.ColumnsDatas)[1] == _TOTALVendeurRef)
					{
						PColumn lastcolumn = ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1];
						this.Renderer.DrawLine(Styles.PenLight, PageBounds.X, Position - Styles.PenLight.Width,
							PageBounds.X + PageBounds.Width, Position - Styles.PenLight.Width);
					}
					break;
				// A Tiers line with a label counts toward the block and gets a solid rule from
				// column 1's left gap to the last column's right edge. With an empty label it gets
				// a dotted rule only when the next line is also type 1 with a non-empty third
				// value.
				case 1:
					if (!Simulate && (string)((List<object>)line.ColumnsDatas)[1] != "")
						NoLineInLastBlock++;
					Position += this.RenderLine(Position, line, Simulate);
					if (!Simulate)
						if ((string)((List<object>)line.ColumnsDatas)[1] != "")
						{
							PColumn lastcolumn = ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1];
							this.Renderer.DrawLine(Styles.PenLight,
								ColumnsSchema.Columns[1].PosX - Styles.HConvSpace / 2, Position - Styles.PenLight.Width,
								lastcolumn.PosX + lastcolumn.Width, Position - Styles.PenLight.Width);
						}
						else
						{
							bool needLine = false;
							// The bound check is needed because the last line has no successor.
							if (_IndexRender + 1 < BDataSet.BrouillardLines.Count)
							{
								DataSetLine linen = BDataSet.BrouillardLines[_IndexRender + 1];
								needLine = ((int)((List<object>)linen.ColumnsDatas)[0] == (int)LType.Tiers &&
								            (string)((List<object>)linen.ColumnsDatas)[2] != "");
							}

							if (needLine)
							{
								PColumn lastcolumn = ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1];
								// A new pen is built so the dot style does not alter
								// Styles.PenLight.
								XPen p = new XPen(Styles.PenLight.Color, Styles.PenLight.Width);
								p.DashStyle = XDashStyle.Dot;
								this.Renderer.DrawLine(p, ColumnsSchema.Columns[1].PosX - Styles.HConvSpace / 2,
									Position - p.Width, lastcolumn.PosX + lastcolumn.Width, Position - p.Width);
							}
						}

					break;
				// On total rows, a label starting with the total tag sets the block count to 0 and
				// any other label sets it to 1.
				case 2:
					double hcs = Styles.VConvSpace;
					if (((string)((List<object>)line.ColumnsDatas)[1]).ToUpper().StartsWith(_TotalTag))
						NoLineInLastBlock = 0;
					else
						NoLineInLastBlock = 1;
					// "-" and "--" are markers rather than text. "-" rules the last column only
					// and "--" rules from column 0 to the last column's right edge; both take
					// VConvSpace of height with the rule at its middle.
					if ((string)((List<object>)line.ColumnsDatas)[1] == "-")
					{
						//ligne de fin de page
						if (!Simulate)
							this.Renderer.DrawLine(Styles.PenLight, ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX,
								Position + hcs / 2,
								ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX +
								ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width, Position + hcs / 2);
						Position += hcs;
					}
					else if ((string)((List<object>)line.ColumnsDatas)[1] == "--")
					{
						//ligne de fin de page total pour tout

						if (!Simulate)
							this.Renderer.DrawLine(Styles.PenLight, ColumnsSchema.Columns[0].PosX, Position + hcs / 2,
								ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX +
								ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width, Position + hcs / 2);
						Position += hcs;
					}
					else
						Position += this.RenderLine(Position, line, Simulate);

					break;
				// A string in the second value is a code handled by DrawDocComptableHeader, which
				// gets Simulate as its Evaluate flag; any other value renders as an ordinary line.
				case 3:
					if (!Simulate)
						NoLineInLastBlock++;
					object arg1 = ((List<object>)line.ColumnsDatas)[1];
					if (arg1 is string)
						Position += DrawDocComptableHeader(Simulate, Position, line, arg1.ToString());
					else
						Position += this.RenderLine(Position, line, Simulate);
					break;
				// Types 4 and 5, and any other value, render plainly and are not counted.
				default:
					Position += this.RenderLine(Position, line, Simulate);
					break;
			}

			// The height consumed is the final position minus the starting one.
			return Position - ret;
		}

		/// <summary>
		/// Only Z reports get a closing note with the user, licence, date, time and product
		/// version. The time is UTC when the VReport_UniDateTime user parameter is set.
		/// </summary>
		protected override double EndEditionRender(double Position, bool Simulate)
		{
			if ((((BrouillardCaisse)Report).BrouillardOptions & BrouillardCaisse.OPTIONS.Z_JOURNALIER) ==
			    BrouillardCaisse.OPTIONS.Z_JOURNALIER)
			{
				string reper = null;
				string monn = BDataSet.LibelleMonnaie;
				DateTime dateTime = Report.UserParams.GetBool("VReport_UniDateTime")
					? DateTime.Now.ToUniversalTime()
					: DateTime.Now;
				// Without a licence, a shorter wording leaves out the user and licence.
				if (Report.UserParams.Licence != null)
					reper = LoadPack.StringLangFormat(BDataSet.RenderCulture,
						"Analyse générée pour {0} ({1} - {2}), \nle {3} à {4} par {5} v.{6}",
						Report.UserParams.Username,
						Report.UserParams.Licence.LicenceID, Report.UserParams.Licence.Name,
						dateTime.ToString("d", BDataSet.RenderCulture), dateTime.ToString("t", BDataSet.RenderCulture), LoadPack.ProductName,
						Assembly.GetExecutingAssembly().GetName().Version.ToString(),
						monn);
				else
					reper = LoadPack.StringLangFormat(BDataSet.RenderCulture,
						"Analyse générée le {0} à {1} \npar {2} v.{3}", dateTime.ToString("d", BDataSet.RenderCulture),
						dateTime.ToString("t", BDataSet.RenderCulture), LoadPack.ProductName,
						Assembly.GetExecutingAssembly().GetName().Version.ToString(), monn);

				// The note is measured wrapped to the page width, then widened by one horizontal
				// gap on each side.
				PrintableUtils.PrintableFontStyle.FontData fd = Styles.GetFont(Styles.Headers.FontModifier);
				XSize size = this.CorrectSizeWithMultilines(reper, fd.Font, Styles.Headers.StringFormat, PageBounds.Width, 0);
				size.Width += Styles.HConvSpace * 2;

				// vstep is half a header line plus two vertical gaps; the text starts that far
				// below Position.
				double vstep = fd.BaseLineHeight(Renderer) / 2 + Styles.VConvSpace * 2;

				if (!Simulate)
				{
					XStringFormat sf = new XStringFormat();
					sf.Alignment = XStringAlignment.Near;
					double X = PageBounds.Left;
					AdvancedMLDrawString(Styles, Renderer, reper, fd.Font, Styles.Headers.BrushForeground,
						new XRect(new XPoint(X, Position + vstep), size), sf);
				}

				Position += size.Height + vstep;
			}

			// Returns a fixed 0.01 in every mode.
			return 0.01;
		}


		/// <summary>
		/// Every page gets the full title and column header, so each new block's page shows its own
		/// title.
		/// </summary>
		protected override double BeginPageDrawHeader(bool Evaluate, double Position)
		{
			return BeginPageDrawFirstPageHeader(Evaluate, Position);
		}

		/// <summary>
		/// Draws a type 3 line whose second value is a string code. "-2" and "-3" render the line
		/// as a framed total row with a fixed label in column 0. "-1" or any other text retitles
		/// column 0 (all tills, or the named till) and draws the column header. Each branch adds
		/// two vertical gaps above and below.
		/// </summary>
		protected double DrawDocComptableHeader(bool Evaluate, double Position, DataSetLine line, string NoTotal)
		{
			if (!Evaluate)
				RenderHSep();

			double newPosition;

			// The override handler is attached only around this RenderLine call and detached
			// afterwards, so later lines keep their own text.
			if (NoTotal == "-2") //generate Total
			{
				newPosition = Position + Styles.VConvSpace * 2;
				// _StartBlockPosition and _LastBlockPosition bracket the total row for the
				// RenderHSep call and are then reset to 0.
				if (!Evaluate)
					_StartBlockPosition = newPosition;
				((PSchema)ColumnsSchema).RenderCellOverriding = true;
				((PSchema)ColumnsSchema).OverrideRenderCell += new PSchema.OverrideRenderCellEventHandler(ColumnsSchema_OverrideRenderCell);
				newPosition += this.RenderLine(newPosition, line, Evaluate);
				if (!Evaluate)
				{
					_LastBlockPosition = newPosition;
					RenderHSep();
					_StartBlockPosition = 0;
					_LastBlockPosition = 0;
				}

				((PSchema)ColumnsSchema).OverrideRenderCell -=
					new PSchema.OverrideRenderCellEventHandler(ColumnsSchema_OverrideRenderCell);
				((PSchema)ColumnsSchema).RenderCellOverriding = false;
				newPosition += Styles.VConvSpace * 2;
				return newPosition - Position;
			}

			// Same as the "-2" branch, but the net turnover label replaces column 0.
			if (NoTotal == "-3") //generate Total
			{
				newPosition = Position + Styles.VConvSpace * 2;
				if (!Evaluate)
					_StartBlockPosition = newPosition;
				((PSchema)ColumnsSchema).RenderCellOverriding = true;
				((PSchema)ColumnsSchema).OverrideRenderCell += new PSchema.OverrideRenderCellEventHandler(ColumnsSchema_OverrideRenderCell2);
				newPosition += this.RenderLine(newPosition, line, Evaluate);
				if (!Evaluate)
				{
					_LastBlockPosition = newPosition;
					RenderHSep();
					_StartBlockPosition = 0;
					_LastBlockPosition = 0;
				}

				((PSchema)ColumnsSchema).OverrideRenderCell -=
					new PSchema.OverrideRenderCellEventHandler(ColumnsSchema_OverrideRenderCell2);
				((PSchema)ColumnsSchema).RenderCellOverriding = false;
				newPosition += Styles.VConvSpace * 2;
				return newPosition - Position;
			}


			// For "-1" the title is the all-tills total; otherwise NoTotal is the till name shown
			// between «».
			newPosition = Position + Styles.VConvSpace * 2;
			//on change le nom des colonnes
			if (NoTotal == "-1")
				ColumnsSchema.Columns[0].Title =
					new PrintableString(LoadPack.StringLangFormat(RenderCulture, "Total des caisses"));
			else
				ColumnsSchema.Columns[0].Title = new PrintableString(LoadPack.StringLangFormat(RenderCulture, "Caisse «{0}»", NoTotal));
			if (!Evaluate)
			{
				_StartBlockPosition = 0;
				_LastBlockPosition = 0;
			}

			newPosition += this.RenderColumnsHeader(newPosition, Evaluate);
			newPosition += Styles.VConvSpace * 2;
			return newPosition - Position;
		}

		/// <summary>
		/// Replaces only column 0's text for this cell, draws it normally, then sets Text back to
		/// null so the label does not stay on the cell.
		/// </summary>
		void ColumnsSchema_OverrideRenderCell(PSchema Schema, PSchema.OverrideRenderCellEventArgs Args)
		{
			if (Args.Cell.BaseColumn == ColumnsSchema.Columns[0])
				Args.Cell.Text = LoadPack.Translate(RenderCulture, "Total des paiements");
			Args.Cell.RenderNormal(Args.StartPosition, Args.DataLine, Args.Simulate,
				false, false);
			Args.Cell.Text = null;
		}
		/// <summary>
		/// Same as the handler above with the net turnover label.
		/// </summary>
		void ColumnsSchema_OverrideRenderCell2(PSchema Schema, PSchema.OverrideRenderCellEventArgs Args)
		{
			if (Args.Cell.BaseColumn == ColumnsSchema.Columns[0])
				Args.Cell.Text = LoadPack.Translate(RenderCulture, "C.A. NET");
			Args.Cell.RenderNormal(Args.StartPosition, Args.DataLine, Args.Simulate,
				false, false);
			Args.Cell.Text = null;
		}


		/// <summary>
		/// Sets the schema for the next line's type before drawing, so the header and the rows
		/// below use the layout of the block they start.
		/// </summary>
		protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
		{
			BrouillardCaisse breport = (BrouillardCaisse)Report;
			bool isZ = (breport.BrouillardOptions & BrouillardCaisse.OPTIONS.Z_JOURNALIER) ==
			           BrouillardCaisse.OPTIONS.Z_JOURNALIER;
			bool forcetype = (breport.BrouillardOptions & BrouillardCaisse.OPTIONS.FORCE_TYPE_RENDERER) ==
			                 BrouillardCaisse.OPTIONS.FORCE_TYPE_RENDERER;
			bool doitInter = true; //Intiteule

			if (_IndexRender < BDataSet.BrouillardLines.Count)
			{
				int nextType = (int)((List<object>)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas)[0];
				// A document-accounting block in a PASSWORD_EDITION report gets the special title
				// with no column header.
				if (nextType == (int)LType.DocumentComptable && (((BrouillardCaisse)BaseReport).BrouillardOptions &
				    BrouillardCaisse.OPTIONS.PASSWORD_EDITION) ==
				    BrouillardCaisse.OPTIONS.PASSWORD_EDITION)
					doitInter = false;
				ColumnsSchema = _MultiSchema[nextType];
				// The schema's renderer is replaced when it is not the current one.
				if (ColumnsSchema.Renderer != Renderer)
					ColumnsSchema.Renderer = Renderer;
			}

			//Intiteulé
			if (doitInter)
			{
				PrintableUtils.PrintableFontStyle.FontData fd = Styles.GetFont(Styles.MainTitle.FontModifier);

				// Z titles take four lines of height because their format puts the store and the
				// till on extra lines. With a line height of 12 and VConvSpace 2, a normal title
				// is 12*2 + 8 = 32 and a Z title 56.
				double TitleHeight = fd.BaseLineHeight(Renderer) * (isZ ? 4 : 2) + Styles.VConvSpace * 4;

				string form = "Brouillard de caisse du {0}\nPour le magasin «{1}» - caisse {2}";
				if (isZ)
					form = "Z de caisse du {0}\nPour le magasin \n«{1}» - \ncaisse {2}";
				       
				string dime = "";
				
				// With FORCE_TYPE_RENDERER in Z mode the title covers the whole requested range:
				// the date span (one date when DateMin equals DateMax), the store or list of
				// stores, and the till or till range.
				if (isZ && forcetype)
				{
					if (breport.DateMin != breport.DateMax)
						dime += LoadPack.StringLangFormat(RenderCulture, "Z de caisse du {0} au {1}",
							breport.DateMin.ToString("dddd") + " " + breport.DateMin.ToShortDateString(),
							breport.DateMax.ToString("dddd") + " " + breport.DateMax.ToShortDateString());
					else
						dime = LoadPack.StringLangFormat(RenderCulture, "Z de caisse du {0}",
							breport.DateMin.ToString("dddd") + " " + breport.DateMin.ToShortDateString());
					if (breport.ListMagasin.Count == 1)
						dime += LoadPack.StringLangFormat(RenderCulture, "\nPour le magasin \n«{0}»",
							BDataSet.GetRef(BDataSet.Magasins, breport.ListMagasin[0]));
					else
					{
						dime += LoadPack.StringLangFormat(RenderCulture, "\nPour les magasins");
						foreach (string str in breport.ListMagasin)
							dime += LoadPack.StringLangFormat(RenderCulture, "\n«{0}»", BDataSet.GetRef(BDataSet.Magasins, str));
					}

					if (breport.CaisseMin == breport.CaisseMax)
						dime += LoadPack.StringLangFormat(RenderCulture, "\n de la caisse : {0}", breport.CaisseMin);
					else
						dime += LoadPack.StringLangFormat(RenderCulture, "\n des caisses : {0} à {1}", breport.CaisseMin,
							breport.CaisseMax);
				}
				else
				{
					// Otherwise the title describes the current block's key, with the format in
					// upper case.
					dime = LoadPack.StringLangFormat(RenderCulture, form.ToUpper(),
						_NextIndex.date.ToString("dddd") + " " + _NextIndex.date.ToShortDateString(),
						BDataSet.GetRef(BDataSet.Magasins, _NextIndex.no_magasin), _NextIndex.caisse);
				}

				// A non-empty day label is appended in parentheses and adds one line of height, or
				// two in Z mode; with a 12-point line, 32 becomes 44.
				if (BDataSet.LibelleJournees.ContainsKey(_NextIndex))
				{
					string libj = BDataSet.LibelleJournees[_NextIndex] as string;
					if (libj != "")
					{
						dime = dime + "\n(" + libj + ")";
						TitleHeight += fd.BaseLineHeight(Renderer) * (isZ ? 2 : 1);
					}
				}

				XRect titlerec = new XRect(PageBounds.X, PageBounds.Y, PageBounds.Width, TitleHeight);

				if (!Evaluate)
				{
					if (Styles.MainTitle.BrushBackground != null)
						Renderer.DrawRoundedRectangle(Styles.MainTitle.BrushBackground, titlerec, Styles.BoundsForRectangle);
					Renderer.DrawRoundedRectangle(Styles.PenFat, titlerec, Styles.BoundsForRectangle);

					AdvancedDrawString(Styles, Renderer, dime, fd.Font, Styles.MainTitle.BrushForeground,
						titlerec, Styles.MainTitle.StringFormat);
				}

				// The column header starts one VConvSpace below the title, while the returned
				// height counts two, leaving one gap under the header.
				return titlerec.Height + Styles.VConvSpace * 2 +
				       this.RenderColumnsHeader(PageBounds.Y + titlerec.Height + Styles.VConvSpace, Evaluate);
			}
			else
			{
				//Initiluté spéciale
				PrintableUtils.PrintableFontStyle.FontData fd = Styles.GetFont(Styles.MainTitle.FontModifier);

				// The special title has two lines of height and no column header.
				double TitleHeight = fd.BaseLineHeight(Renderer) * 2 + Styles.VConvSpace * 4;

				string form = "Document comptable au {0}\nPour le magasin «{1}»";

				string dime = LoadPack.StringLangFormat(RenderCulture, form.ToUpper(),
					_NextIndex.date.ToString("dddd") + " " + _NextIndex.date.ToShortDateString(),
					BDataSet.GetRef(BDataSet.Magasins, _NextIndex.no_magasin), _NextIndex.caisse);

				if (BDataSet.LibelleJournees.ContainsKey(_NextIndex))
				{
					string libj = BDataSet.LibelleJournees[_NextIndex] as string;
					if (libj != "")
					{
						dime = dime + "\n(" + libj + ")";
						TitleHeight += fd.BaseLineHeight(Renderer);
					}
				}

				XRect titlerec = new XRect(PageBounds.X, PageBounds.Y, PageBounds.Width, TitleHeight);

				if (!Evaluate)
				{
					if (Styles.MainTitle.BrushBackground != null)
						Renderer.DrawRoundedRectangle(Styles.MainTitle.BrushBackground, titlerec, Styles.BoundsForRectangle);
					Renderer.DrawRoundedRectangle(Styles.PenFat, titlerec, Styles.BoundsForRectangle);

					AdvancedDrawString(Styles, Renderer, dime, fd.Font, Styles.MainTitle.BrushForeground,
						titlerec, Styles.MainTitle.StringFormat);
				}

				// Only the title and two vertical gaps are counted.
				return titlerec.Height + Styles.VConvSpace * 2;
			}
		}
	}
}
