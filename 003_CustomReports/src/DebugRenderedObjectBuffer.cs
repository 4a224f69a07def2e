/*
 * Captures, page by page, the bounds and rotation of rendered elements and blocks, together with
 * each page's size. SetDebugPage selects the page that CurrentPage returns, and callers then add
 * entries through CurrentPage.AddElement or AddBlock.
 */
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CustomReports
{
	public class DebugRenderedObject
	{
		public RectangleF Bounds;
		public double Rotation;
		public object RenderedElements;

		public DebugRenderedObject() { }
		public DebugRenderedObject (object element, XRect bounds, double rotation)
		{
			// Bounds are narrowed from the double-based XRect to the float-based RectangleF.
			Bounds = bounds.ToRectangleF();
			Rotation = rotation;
			RenderedElements = element;
		}
	}

	public class DebugRenderedPage
	{
		public List<DebugRenderedObject> Objects = new List<DebugRenderedObject>();
		public List<DebugRenderedObject> Blocks = new List<DebugRenderedObject>();

		public void AddElement (Description.CRElement element, XRect bounds, double rotation)
		{
			Objects.Add(new DebugRenderedObject(element, bounds, rotation));
		}

		public void AddBlock(object element, XRect bounds, double rotation)
		{
			Blocks.Add(new DebugRenderedObject(element, bounds, rotation));
		}

		public double PageWidth;
		public double PageHeight;
	}

	public class DebugRenderedObjectBuffer
	{
		public List<DebugRenderedPage> Pages = new List<DebugRenderedPage>();
		/// <summary>
		/// Starts at -1, so reading CurrentPage before any SetDebugPage call throws an out-of-range
		/// exception.
		/// </summary>
		public int CurrentPageIndex = -1;
		public DebugRenderedPage CurrentPage
		{
			get
			{
				return Pages[CurrentPageIndex];
			}
		}

		public void SetDebugPage(int pageIndex, XSize pageSize)
		{
			// Pads the list with empty pages so any index can be selected, e.g. with no pages and
			// pageIndex 2, pages 0, 1 and 2 are added.
			while (Pages.Count <= pageIndex)
			{
				Pages.Add(new DebugRenderedPage());
			}
			CurrentPageIndex = pageIndex;
			CurrentPage.PageWidth = pageSize.Width;
			CurrentPage.PageHeight = pageSize.Height;

		}

		/// <summary>
		/// CurrentPageIndex is left unchanged, so CurrentPage throws until SetDebugPage is called
		/// again.
		/// </summary>
		public void Clean()
		{
			Pages.Clear();
		}
	}
}
