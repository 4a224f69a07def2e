/*
 * Collects the photo report's column parameters and adds the non-null ones to a report's
 * ColumnsDesc in a fixed order. It numbers their data indexes through _DataIndex, which
 * AddToReport resets to 0 on each pass.
 */
using VReport;
using VReport.Configuration;

namespace velleMex
{
	internal class EditionsPhotosColumnsDescriber
	{
		public ColumnParameter CodeModele;
		public ColumnParameter Photo;
		public ColumnParameter PV;
		public ColumnParameter Position;
		public ColumnParameter DateDispo;
		public ColumnParameter MinDispo;
		public ColumnParameter MaxDispo;
		public ColumnParameter Countarticle;
		public ColumnParameter Info1;
		public ColumnParameter Info2;

		private int _DataIndex;
		protected void AddColumn(VReport.VReport Report, ColumnParameter Column)
		{
			// A null column is skipped and takes no index. A column with a DetailsElement takes
			// two consecutive indexes, details first: if Info1 has one, its details get 0, Info1
			// gets 1 and Info2 starts at 2.
			if (Column!=null)
			{
				if (Column.DetailsElement!=null)
					Column.DetailsElement.DataIndex = _DataIndex++;	
				Column.DataIndex = _DataIndex++;
				Report.ColumnsDesc.Add(Column);
			}
		}
		public virtual void AddToReport(VReport.VReport Report)
		{

			_DataIndex = 0;
			AddColumn(Report, Info1);
			AddColumn(Report, Info2);
			AddColumn(Report, CodeModele);
			AddColumn(Report, Photo);
			AddColumn(Report, Position);	
			AddColumn(Report, PV);	
			AddColumn(Report, DateDispo);	
			AddColumn(Report, MinDispo);	
			AddColumn(Report, MaxDispo);	
			AddColumn(Report, Countarticle);		
		}
	}
}
