/*
 * Groups report lines by size grid. It defaults to a reference element with a label query, repeats
 * on each new page and prefers the listed levels. SurveyInit reloads every size label into a
 * dictionary keyed by grid number and position, and GetTailleTitle looks labels up using the last
 * grid value seen. OnInitBiggestValue widens the detail sub-columns of columns detailed by the
 * size-grid UID using a sample value per data type. The derived variant reads two data slots: it
 * watches the first for changes at one specific parent level and reads the grid from the second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using VReport;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using VReport.Constantes;
using VReport.ReportDatas;
using VReport.Utilitaires;

namespace VReport.Configuration
{
    [Serializable]
    public class GrTaillesSurveyParameter : SurveyParameter
    {
        /// <summary>
        /// Compared with each visible column's DetailsElement.UID in OnInitBiggestValue.
        /// </summary>
        public const string GrTailleUID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";

        [XmlIgnore]
        [NonClone]
        private Dictionary<TailleGrKey, string> _Titles = new Dictionary<TailleGrKey, String>();

        public GrTaillesSurveyParameter()
        {
            UID = "GRTAILLE";
            Type = ElementFieldType.Reference;
            LibRequest = "SELECT no_grille_taille, '', libelle FROM grille_taille";

            LastLevelOnly = true;
            PreferedLevels = new string[]{ "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}",
                                           "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}",
                                           "{91ea9c59-b680-4d8d-8fa1-953ab63f7ee5}"
                                         };

            RepeatOnNewPage = true;
        }


        private struct TailleGrKey
        {
            public object No_Grille;
            public object Ordre;

            public TailleGrKey(object No_Grille, object Ordre)
            {
                this.No_Grille = No_Grille;
                this.Ordre = Ordre;
            }
        }


        public override void SurveyInit(CultureInfo RenderCulture, ContexteMetier ctx, int DataIndex, int DataStockIndex)
        {
            base.SurveyInit(RenderCulture, ctx, DataIndex, DataStockIndex);
            // Clearing before the reload stops repeated initializations from adding the same keys
            // twice. A query failure is logged and leaves the labels empty or partly filled.
            _Titles.Clear();

            try
            {

                SQLDirectReader LibReader = new SQLDirectReader(ctx.Pool, "SELECT no_grille_taille, ordre, libelle FROM libtaille");
                // Attachment of the treatment method
                LibReader.DatasTraitment += LibReader_DatasTraitment;

                LibReader.Execute(ctx.ProgressTraitment);
            }
            catch (System.Exception err)
            {
                ctx.Logs.Warning(err, "Erreur lors de la rétribution des tailles, vous n'aurez aucun libellés !");
            }
        }

        public virtual object GetGrTaille(DataSetLine Line)
        {
            return Line.ColumnsDatas[DataStockIndex];
        }



        void LibReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Reads every row, checking for cancellation on each one, and stores the label
            // upper-cased. Dictionary.Add throws if a grid and position pair appears twice.
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                _Titles.Add(new TailleGrKey(SqlDataResult.DataReader.GetValue(0), SqlDataResult.DataReader.GetValue(1)), SqlDataResult.DataReader.GetString(2).ToUpper());
            }
        }


        public string GetTailleTitle(object Position)
        {
            // Uses the last accepted survey value as the grid number; a pair that is not found
            // gives an empty title.
            TailleGrKey key = new TailleGrKey(this._LastDataValue, Position);

            if (this._Titles.ContainsKey(key))
                return this._Titles[key];
            else
                return "";
        }


        /// <summary>
        /// Initializes the biggest value of visible columns.
        /// </summary>
        public override void OnInitBiggestValue(DataSet Set)
        {
            base.OnInitBiggestValue(Set);

            // For each visible column detailed by size grid, every entry with a non-negative index
            // receives a sample value sized to its type: the current date, the text "9999", 99.99,
            // 999.99 or 9999.
            foreach (ColumnParameter column in Set._ColumnsDef)
            {
                if (column.Visible && column.DetailsElement != null && column.DetailsElement.UID == GrTailleUID)
                {
                    foreach (ColumnParameter.ExtendedInfo info in column.ExDataInfos)
                    {
                        if (info.DataIndex >= 0)
                        {
                            switch (column.Type)
                            {
                                case ElementFieldType.Date:
                                    info.BiggestValue.AddDetailed(column, DateTime.Now);
                                    break;

                                case ElementFieldType.Texte:
                                    info.BiggestValue.AddDetailed(column, "9999");
                                    break;

                                case ElementFieldType.Multiplic:
                                    info.BiggestValue.AddDetailed(column, 99.99);
                                    break;

                                case ElementFieldType.Percentage:
                                    info.BiggestValue.AddDetailed(column, 999.99);
                                    break;

                                default:
                                    info.BiggestValue.AddDetailed(column, 9999);
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Survey for block «With Rupture For Survey»
    /// </summary>
    [Serializable]
    public class WithRFSGrTaillesSurveyParameter : GrTaillesSurveyParameter
    {
        public WithRFSGrTaillesSurveyParameter()
            : base() { }


        /// <summary>
        /// Uses two slots: DataStockIndex for the grouped value and the next slot for the grid.
        /// </summary>
        public override int NbDataUsed { get { return 2; } }


        public override bool Check(DataSetLine Line, bool FirstLine)
        {
            // Level-0 lines never pass. At the watched parent level, a changed value is accepted
            // and remembered, and an unchanged value is accepted again only on a page's first line
            // when RepeatOnNewPage is set. Other levels use the base check.
            if (Line.Level < 1)
                return false;

            if (Line.Set._LevelsDef[Line.Level - 1].UID == "{c89dca8f-b44e-46be-ac46-c83b59352965}")
            {
                IComparable data = (IComparable)Line.ColumnsDatas[DataStockIndex];

                if (data.CompareTo(_LastDataValue) != 0)
                {
                    _LastDataValue = data;
                    _AcceptingValue = true;

                    return true;
                }
                else if (RepeatOnNewPage && FirstLine)
                {
                    _AcceptingValue = true;
                    return true;
                }
                else
                {
                    _AcceptingValue = false;
                    return false;
                }
            }
            else
                return base.Check(Line, FirstLine);
        }



        public override object GetGrTaille(DataSetLine Line)
        {
            // The grid is read from the slot after the grouped value.
            return Line.ColumnsDatas[DataStockIndex + 1];
        }
    }
}
