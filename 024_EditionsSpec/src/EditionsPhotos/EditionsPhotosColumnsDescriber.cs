/*
 * Registers a fixed set of optional report columns, each null until assigned, into a report's
 * column list. AddToReport adds only the non-null columns, in a fixed order from RFS to EAN13. It
 * gives each one consecutive data indexes, so a column's position in the result data depends on
 * which earlier columns are present. The EAN13 column is switched to the human text transformation
 * when it is present.
 */
using VReport.Configuration;
using VReport.Constantes;

namespace EditionsSpec.EditionsPhotos
{
	class EditionsPhotosColumnsDescriber
	{
		public ColumnParameter RFS = null;
		public ColumnParameter Collection = null;
		public ColumnParameter Marque = null;
		public ColumnParameter Saison = null;
		public ColumnParameter Categorie1 = null;
		public ColumnParameter Categorie2 = null;
		public ColumnParameter Categorie3 = null;
		public ColumnParameter Categorie4 = null;
		public ColumnParameter Criteres = null;
		public ColumnParameter CodeModele = null;
		public ColumnParameter LibelleModele = null;
		public ColumnParameter Themes = null;
		public ColumnParameter Photo = null;
		public ColumnParameter PA = null;
		public ColumnParameter PV = null;
		public ColumnParameter PVS = null;
		public ColumnParameter Taille = null;
		public ColumnParameter EAN13 = null;

		/// <summary>
		/// Running data index. AddToReport resets it to 0 and AddColumn advances it, so indexes
		/// restart for each report.
		/// </summary>
		private int _DataIndex;

		protected void AddColumn(VReport.VReport Report, ColumnParameter Column)
		{
			if (Column != null)
			{
				// The details element takes the index before its column. Example: RFS null and
				// Collection with a details element gives the details 0, Collection 1, then Marque
				// 2.
				if (Column.DetailsElement != null)
					Column.DetailsElement.DataIndex = this._DataIndex++;
				Column.DataIndex = this._DataIndex++;
				Report.ColumnsDesc.Add(Column);
			}
		}

		public virtual void AddToReport(VReport.VReport Report)
		{
			this._DataIndex = 0;

			AddColumn(Report, RFS);
			AddColumn(Report, Collection);
			AddColumn(Report, Marque);
			AddColumn(Report, Saison);
			AddColumn(Report, Categorie1);
			AddColumn(Report, Categorie2);
			AddColumn(Report, Categorie3);
			AddColumn(Report, Categorie4);
			AddColumn(Report, Criteres);
			AddColumn(Report, CodeModele);
			AddColumn(Report, LibelleModele);
			AddColumn(Report, Themes);
			AddColumn(Report, Photo);
			AddColumn(Report, PA);
			AddColumn(Report, PV);
			AddColumn(Report, PVS);
			AddColumn(Report, Taille);
			AddColumn(Report, EAN13);

			// Only done when an EAN13 column is configured, so a null column is never touched.
			if (EAN13 != null)
				EAN13.TextTransformation = TextTransformations.Human;
		}
	}
}
