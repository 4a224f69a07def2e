/*
 * Base class for reports whose columns, details and levels come from an element library that the
 * constructor loads from the database. The builder methods find an element by UID and copy its
 * metadata, and each one sets visibility from the user rights captured at construction. OnBuild
 * asks the derived class for its SQL queries and runs them with SQLDirectReader. Each result's
 * rows are then added to a DataSet through EasyReadDatas.
 */
using System;
using System.Globalization;
using ManagedReports.Elements;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using IOLicence;
using VReport.Configuration;
using VReport.Constantes;
using ManagedReports;
using VReport.ReportDatas;
using LoadResources;

namespace EditionsSpec.Utils
{
	/// <summary>
	/// Simplify call of ManagedReports
	/// </summary>
	public abstract class EasyVReport : VReport.VReport
	{
		/// <summary>
		/// Loaded once in the constructor. Every lookup helper below depends on it.
		/// </summary>
		protected readonly EMElementLibrary Elements;

		private Rights _UserRights;

		/// <summary>
		/// Called from OnBuild with the context's progress tracker and connection pool. The
		/// returned queries are executed in order by the reader.
		/// </summary>
		protected abstract SQLQuery[] ConstructReport(ProgressTraitment ConstructTraitment, ISqlConnectionsPool SqlPool, CultureInfo RenderCulture);

		public EasyVReport(ContexteMetier ctx)
			: base(ctx)
		{
			Elements = EMElementLibrary.CreateFromBdd(ctx, false);
			_UserRights = ctx.Rights;
		}

		protected bool HaveRightsFor(string eltUID)
		{
			return HaveRightsFor(Elements[eltUID]);
		}

		/// <summary>
		/// Asks the library whether the rights captured at construction allow this element. The
		/// Visible flag of every column, detail and level comes from here.
		/// </summary>
		protected bool HaveRightsFor(EMElement elt)
		{
			return Elements.GetRight(_UserRights, elt, 1);
		}

		/// <summary>
		/// Throws when the library is not loaded. A missing element throws only when
		/// HandleException is true; otherwise null is returned.
		/// </summary>
		protected EMElement EasyFindElement(string ElementUID, bool HandleException)
		{
			if (Elements == null)
				throw new System.ArgumentException(LoadPack.Translate("La collection d'éléments n'est pas chargée, impossible de localiser les élements !"));

			EMElement MyElement = Elements[ElementUID];
			if ((MyElement == null) & HandleException)
				throw new System.ArgumentException(LoadPack.StringFormat("Impossible de trouver l'élément «{0}» !", ElementUID));

			return MyElement;
		}

		/// <summary>
		/// Returns the first label query whose UID matches. "auto" takes the element's first query
		/// whatever its UID. With no match, or no queries at all, it throws when HandleNotFound is
		/// true and otherwise returns null.
		/// </summary>
		protected string EasyFindLibRequest(EMElement Element, string ElementLibUID, bool HandleNotFound)
		{
			foreach (EMSQLQuery LibRequest in Element.SQLGetRowLibs)
			{
				if (LibRequest.UID == ElementLibUID || ElementLibUID == "auto")
					return LibRequest.SQLQuery;
			}
			if (HandleNotFound)
				throw new System.ArgumentException(LoadPack.StringFormat("Impossible de trouver le libellé d'élément «{0}» !", ElementLibUID));
			return null;
		}

		protected ColumnParameter EasyCreateColumn(CultureInfo RenderCulture, string ElementUID, string ElementLibUID)
		{
			return EasyCreateColumn(RenderCulture, ElementUID, ElementLibUID, VReportAgregatMode.Default);
		}

		/// <summary>
		/// Passes a null label UID, so a column built this way never gets a label query.
		/// </summary>
		protected ColumnParameter EasyCreateColumn(CultureInfo RenderCulture, string ElementUID, VReportAgregatMode Aggregat)
		{
			return EasyCreateColumn(RenderCulture, ElementUID, null, Aggregat);
		}

		protected ColumnParameter EasyCreateColumn(CultureInfo RenderCulture, string ElementUID, string ElementLibUID, VReportAgregatMode Aggregat)
		{
			ColumnParameter ReportColumn;
			EMElement MyElement;

			MyElement = EasyFindElement(ElementUID, true);
			ReportColumn = new ColumnParameter();
			// The column's type comes from this call, built from the element type and aggregate
			// mode. The label check below reads that result.
			ReportColumn.CreateNoFormulaColumns(MyElement.Type, Aggregat);
			ReportColumn.UID = MyElement.UID;
			ReportColumn.Title = MyElement.Title;
			ReportColumn.Name = MyElement.Name;
			ReportColumn.Legend = MyElement.Legend;
			ReportColumn.RenderCulture = RenderCulture;
			ReportColumn.Visible = HaveRightsFor(MyElement);
            if (ReportColumn.Type == ElementFieldType.Lib)
            {
                if (! string.IsNullOrEmpty(ElementLibUID))
                {
                    ReportColumn.LibRequest = EasyFindLibRequest(MyElement, ElementLibUID, true);
                }
            }

			return ReportColumn;
		}

		protected DetailParameter EasyCreateDetail(CultureInfo RenderCulture, string ElementUID, string ElementLibUID)
		{
			DetailParameter ReportDetail;
			EMElement MyElement;

			MyElement = EasyFindElement(ElementUID, true);
			ReportDetail = new DetailParameter();
			ReportDetail.UID = MyElement.UID;
			ReportDetail.Title = MyElement.Title;
			ReportDetail.Name = MyElement.Name;
			ReportDetail.Legend = MyElement.Legend;
			ReportDetail.RenderCulture = RenderCulture;
			ReportDetail.Visible = HaveRightsFor(MyElement);
			// Only a label element with a label UID given takes the element's type and its label
			// query; any other detail keeps the default type DetailParameter gives it.
			if (MyElement.Type == ElementFieldType.Lib && ElementLibUID != null && ElementLibUID != "")
			{
				ReportDetail.Type = MyElement.Type;
				ReportDetail.LibRequest = EasyFindLibRequest(MyElement, ElementLibUID, true);
			}
			return ReportDetail;
		}

		/// <summary>
		/// Unlike a detail, a level always takes the element's type. Only its label query depends
		/// on the label UID.
		/// </summary>
		protected LevelParameter EasyCreateLevel(CultureInfo RenderCulture, string ElementUID, string ElementLibUID)
		{
			LevelParameter ReportLevel;
			EMElement MyElement;

			MyElement = EasyFindElement(ElementUID, true);
			ReportLevel = new LevelParameter();
			ReportLevel.UID = MyElement.UID;
			ReportLevel.Title = MyElement.Title;
			ReportLevel.Name = MyElement.Name;
			ReportLevel.Legend = MyElement.Legend;
			ReportLevel.RenderCulture = RenderCulture;
			ReportLevel.Type = MyElement.Type;
			ReportLevel.Visible = HaveRightsFor(MyElement);
			if (ReportLevel.Type == ElementFieldType.Lib && ElementLibUID != null && ElementLibUID != "")
				ReportLevel.LibRequest = EasyFindLibRequest(MyElement, ElementLibUID, true);
			return ReportLevel;
		}

		/// <summary>
		/// The queries are built before the DataSet exists. The DataSet is then filled by the
		/// reader's event as each query result arrives.
		/// </summary>
		protected override DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
		{
			SQLQuery[] Querries = ConstructReport(ctx.ProgressTraitment, ctx.Pool, RenderCulture);
			DataSet V_Datas = new DataSet(ctx, this, RenderCulture);
			SQLDirectReader SqlReader = new SQLDirectReader(ctx.Pool, Querries);

			// The DataSet travels as ContextData so the event handler, which receives only the
			// reader and the result, can reach it.
			SqlReader.ContextData = V_Datas;
			SqlReader.DatasTraitment += EasyReadDatas;
			SqlReader.Execute(ctx.ProgressTraitment);

			return V_Datas;
		}

		private void EasyReadDatas(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			DataSet tmpDataSet = (DataSet)Reader.ContextData;
			EasyReadDatas(Reader, tmpDataSet, SqlDataResult);
		}

		/// <summary>
		/// The buffer is sized to the number of values the DataSet expects, and the same array is
		/// reused for every row. GetValues copies at most as many fields as the array holds.
		/// CancelCheck runs once per row, so a cancel takes effect between rows.
		/// </summary>
		protected virtual void EasyReadDatas(SQLDirectReader Reader, DataSet DataSet, SQLReaderResult SqlDataResult)
		{
			object[] SqlLineDatas = new object[DataSet.NbDataWaited];

			System.Data.Common.DbDataReader LineDataReader = SqlDataResult.DataReader;
			while (LineDataReader.Read())
			{
				Reader.CancelCheck();
				LineDataReader.GetValues(SqlLineDatas);
				DataSet.AddData(SqlLineDatas);
			}
		}
	}
}
