/*
 * Lays report content out over a growing list of pages, keeping a current page and its index in
 * `_Pages`. Content is first tried on the current page. When it does not fit, the pending group
 * footer is drawn, the layout moves to the next page and the content is placed there. The next
 * page is either a new one or, after `SetCurrentLocation` rewound to an earlier page, one already
 * laid out. A stored group footer keeps its height reserved at the bottom of each page. `AddTo`
 * hands the non-empty pages to the caller with their numbering filled in.
 */
using System.Collections.Generic;
using CustomReports.Description;
using CustomReports.Data;
using PdfSharp.Drawing;


namespace CustomReports.Drawing
{
	class CustomReportDrawing
	{
		#region SaveLocationPoint

		/// <summary>
		/// A layout position (page index plus point) captured by `GetCurrentLocation` and restored
		/// by `SetCurrentLocation`.
		/// </summary>
		public class SaveLocationPoint
		{
			public int Page;
			public XPoint Location;

			/// <summary>
			/// Orders positions by page, then by Y, then by X, so a later page always wins whatever
			/// its coordinates. Any point is greater than null, and equal points give false.
			/// Example: page 2 Y 10 against page 2 Y 40 returns false at the Y step.
			/// </summary>
			public bool GreaterThan(SaveLocationPoint otherSlp)
			{
				if (otherSlp == null)
					return true;

				if (this.Page > otherSlp.Page) return true;
				if (this.Page < otherSlp.Page) return false;

				if (this.Location.Y > otherSlp.Location.Y) return true;
				if (this.Location.Y < otherSlp.Location.Y) return false;

				if (this.Location.X > otherSlp.Location.X) return true;

				return false;
			}
		}

		public SaveLocationPoint GetCurrentLocation()
		{
			SaveLocationPoint slp = new SaveLocationPoint();
			slp.Page = this._CurrentPageIndex;
			// The page returns a point below its current line (line height already added), so
			// restoring this position resumes on a fresh line.
			slp.Location = this._CurrentPage.GetCurrentLocation();
			return slp;
		}

		public void SetCurrentLocation(SaveLocationPoint slp)
        {
			// An index outside `_Pages` is ignored and the current page and cursor stay as they
			// were.
			if (slp.Page >= 0 && slp.Page < this._Pages.Count)
			{
				_CurrentPageIndex = slp.Page;
				_CurrentPage = _Pages[slp.Page];
				_CurrentPage.InjectCurrentLocation(slp.Location);
			}
        }

		#endregion

		#region Fields


		/// <summary>
		/// Pages in creation order. `_CurrentPage` is kept equal to `_Pages[_CurrentPageIndex]` by
		/// the constructor (index 0), `SetCurrentLocation` and `AddContentOnNewPage`.
		/// </summary>
		private List<CustomReportDrawingPage> _Pages = new List<CustomReportDrawingPage>();
		private CustomReportDrawingPage _CurrentPage;
        public CustomReportDrawingPage CurrentPage { get { return _CurrentPage; } }
        private int _CurrentPageIndex;
        private XRect _PageBounds;
		private CustomReportDesc _Desc;
		private CustomReportGroupDesc _Headers;
		private CustomReportData _HeadersData;
		/// <summary>
		/// Footer drawn before each page break. While set, its block height is reserved at the
		/// bottom of the current page; null when there is none.
		/// </summary>
		private CustomReportDrawingContent _GroupFooter;
		#endregion

		#region Constructors

		public CustomReportDrawing(XRect pageBounds, CustomReportDesc desc, CustomReportGroupDesc headers, CustomReportDataSet dataSet, CustomReportData data)
		{
			this._PageBounds = pageBounds;
			this._Headers = headers;
			this._HeadersData = data;
			this._Desc = desc;
			// Only the first page passes `firstPage` true, letting the header description choose a
			// different head block for it.
			this._CurrentPage = CustomReportDrawingPage.CreateNewPage(dataSet, this._PageBounds, this._Desc, this._Headers, this._HeadersData, true);
			this._Pages.Add(this._CurrentPage);
		}
		#endregion

		/// <summary>
		/// Empty pages are skipped and the kept ones are numbered from 1. Example: three pages with
		/// the second empty give PageNo 1 and 2, both with PageCount 2.
		/// </summary>
		public void AddTo(List<CustomReportDrawingPage> pages)
		{
			List<CustomReportDrawingPage> lstTempPages = new List<CustomReportDrawingPage>();
			foreach (var page in this._Pages)
			{
				if (!page.IsEmpty)
					lstTempPages.Add(page);
			}

			int dexPage = 1;
			foreach (var page in lstTempPages)
			{
				page.PageNo = dexPage++;
				page.PageCount = lstTempPages.Count;
				pages.Add(page);
			}
		}

		/// <summary>
		/// `ForceAddContent` places the footer without checking the page bottom, relying on the
		/// space reserved for it. A fresh content is then built for the next page so the drawn one
		/// keeps its bounds. `Create` returns null for a disabled block, which would leave no
		/// footer.
		/// </summary>
		public void RenderGroupFooter(CustomReportFormater CustomReportFormate)
		{
			if (this._GroupFooter != null)
			{
				this._CurrentPage.ForceAddContent(CustomReportFormate, this._GroupFooter);
				CustomReportDrawingContent footer = CustomReportDrawingContent.Create(this._GroupFooter.Group, this._GroupFooter.Block, this._GroupFooter.Data, this._GroupFooter.RowIndex, this._GroupFooter.Rank);
				this._GroupFooter = footer;
			}
		}

		/// <summary>
		/// First gives back the height reserved by the previous footer (a negative reservation
		/// grows the bounds), then reserves for the new one. Only a footer whose block has at least
		/// one object is stored and reserved.
		/// </summary>
		public void SetGroupFooter(CustomReportDrawingContent footer)
		{
			if (_GroupFooter != null)
				this._CurrentPage.ReservePageSpace(false, -this._GroupFooter.Block._Height);
			if (footer == null)
				this._GroupFooter = null;
			else if (footer != null && footer.Block != null && footer.Block._Objects != null && footer.Block._Objects.Length > 0)
			{
				this._GroupFooter = footer;
				this._CurrentPage.ReservePageSpace(false, this._GroupFooter.Block._Height);
			}
		}

		public void AddContentOnNewPage(CustomReportDataSet dataSet, CustomReportFormater CustomReportFormate, params CustomReportDrawingContent[] contents)
		{
			// The footer goes on the page being left, before the index moves on.
			RenderGroupFooter(CustomReportFormate);

			this._CurrentPageIndex++;
			// A page already laid out (after SetCurrentLocation went back) is reused from its
			// start.
			if (_CurrentPageIndex < this._Pages.Count)
			{
				// A page already laid out is reused from its top; its earlier contents stay in its
				// list.
				this._CurrentPage = this._Pages[_CurrentPageIndex];
				this._CurrentPage.GoToStart();
			}
			else
			{
				this._CurrentPage = CustomReportDrawingPage.CreateNewPage(dataSet, this._PageBounds, this._Desc, this._Headers, this._HeadersData);
				this._Pages.Add(this._CurrentPage);
				// Each new page reserves the footer height again, since reservations shrink only
				// that page's bounds.
				if (this._GroupFooter != null)
					this._CurrentPage.ReservePageSpace(false, this._GroupFooter.Block._Height);
			}

			// If the contents fail even at the top of a page, no page can hold them, so an
			// exception carrying the contents is thrown.
			if (!this._CurrentPage.TryAddContent(CustomReportFormate, contents))
				throw new LoadResources.LException(@"Impossible de rendre le groupe {0} : trop volumineux pour être contenu dans une seule page !!", contents);
        }

		/// <summary>
		/// Null or empty contents do nothing. When a page break is needed, `onNewPageAddContents`
		/// are placed before the contents on the new page. Both are copied first, so the originals
		/// keep their bounds, and null entries are dropped.
		/// </summary>
		public void AddContent(CustomReportDataSet dataSet, CustomReportFormater CustomReportFormate, CustomReportDrawingContent[] onNewPageAddContents = null, params CustomReportDrawingContent[] contents)
		{
			if (contents == null)
				return;
			if (contents.Length == 0)
				return;

			if (!this._CurrentPage.TryAddContent(CustomReportFormate, contents))
			{
				CustomReportDrawingContent[] lst = contents;
				if (onNewPageAddContents != null)
				{
					List<CustomReportDrawingContent> lstTemp = new List<CustomReportDrawingContent>();
					foreach (var elt in onNewPageAddContents)
					{
						if (elt != null) lstTemp.Add(elt.Copy());
					}

					foreach (var elt in contents)
					{
						if (elt != null) lstTemp.Add(elt.Copy());
					}

					lst = lstTemp.ToArray();
				}


				this.AddContentOnNewPage(dataSet, CustomReportFormate, lst);
			}
		}
	}
}
