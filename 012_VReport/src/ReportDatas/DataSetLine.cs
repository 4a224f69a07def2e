using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LoadResources;
using logger;
using TemplateObjet;
using DynamicCodes;

using VReport.Configuration;
using VReport.Constantes;

namespace VReport.ReportDatas
{
	/// <summary>
	/// Les collections ici ne sont pas des collections simples, 
	/// chaque ligne a la capacité de gérer son contenu sous forme de sous-ensembles.
	/// Le mode d'édition indique donc éventuellement que la valeur s'il n'a pas de valeur
	/// est remplacée par la valeur d'un sous-ensemble.
	/// </summary>
	public class DataSetLine : IAutoObject, ICloneable, IComparable, IDisposable
	{
		/// <summary>
		/// Si plus d'un ce chiffre de valeurs multiples doivent être reçues pour une colonne
		/// en mode détail, elles sont toutes mergées dans la dernière colonne de type détail.
		/// </summary>
		public const int NbDetailedColumnMax = 50;

		public class DataSetResults : OrderedHashedList<DataSetLine>
		{
			#region implementation de HashedList abstrate
			// administration de l'index, la classe descendante retourne juste un embryon de code.
			protected override object GetKey(DataSetLine item) { return item.Key; }
			#endregion
		}

		public readonly DataSet Set;
		public readonly int Level;
		public readonly int DetailLevel;
		public readonly object Key;
		public readonly List<object> ColumnsDatas;
		public List<decimal> ColumnsDividers = null;
		private List<object> _ColumnsOriginalDatas = null;
		public DataSetResults Childs = null;
		public DataSetResults Details = null;
		public DataSetLine Parent;

		/// <summary>
		/// Nombre de lignes nécessaires pour dessiner cette ligne.
		/// </summary>
		public int NbLinesToDraw = 2;

		/// <summary>
		/// Donne une valeur par défaut non nulle pour les types valeur
		/// </summary>
		/// <param name="Type">Type pour lequel on cherche une valeur</param>
		/// <returns>Renvoie null si le type n'est pas une valeur, 
		/// une valeur par défaut sinon</returns>
		public static Object GetTransformedNullObject(ElementFieldType Type)
		{
			// Numeric types map to a decimal 0 and Bool maps to false, so formula inputs are never
			// null for value types. Other types return null.
			switch (Type)
			{
				case ElementFieldType.UInt:
				case ElementFieldType.Int:
				case ElementFieldType.Long:
				case ElementFieldType.Decimal:
					return (decimal)0;
				case ElementFieldType.Bool:
					return (bool)false;
			}

			return null;
		}

		// Nombre total de descendant de cette ligne.
		private int GetNbTotalChilds()
		{
			// This counts every descendant through Childs, at every depth. Detail lines are not
			// included.
			int result = 0;

			if (Childs != null)
			{
				result += Childs.Count;

				foreach (DataSetLine DSL in Childs)
					result += DSL.GetNbTotalChilds();
			}

			return result;
		}

		// Rend les nombres relatifs à une composante de la DataSet
		internal void Relativize()
		{
			// Children are processed before this line. Their ratios divide by this line's or the
			// total's values, which must still be absolute when the children read them.
			Set._ComputeTraitment.CancelCheck();

			// Il faut faire le filles d'abord
			if (Details != null)
			{
				foreach (DataSetLine DSLElement in Details)
					DSLElement.Relativize();
			}

			if (Childs != null)
			{
				foreach (DataSetLine DSLElement in Childs)
					DSLElement.Relativize();
			}

			foreach (ColumnParameter FieldDesc in Set._ColumnsDef)
			{
				if (FieldDesc.Presentation == ReportRelativeOp.RelativeFromColumn
					|| FieldDesc.Presentation == ReportRelativeOp.RelativeFromLevel
					|| FieldDesc.Presentation == ReportRelativeOp.RelativeFromTotal)
				{
					int DIndex;
					//On lit en premier les valeurs qui nous sert de base de calcul, on récupère le total d'où on approche l'objet
					DataSetLine SToUse = Set._TotalLevel;
					if (FieldDesc.Presentation == ReportRelativeOp.RelativeFromLevel)
					{
						SToUse = Parent;
						if (SToUse == null)
							SToUse = Set._TotalLevel;
					}
					else if (FieldDesc.Presentation == ReportRelativeOp.RelativeFromColumn)
						SToUse = this;
					DIndex = FieldDesc.DataStockIndex;
					Object UData = SToUse.ColumnsDatas[DIndex];

					// S'il n'y a pas de données alors le calcul est impossible.
					if (UData != null)
					{
						if (UData is decimal)
						{
							// Example: a value of 50 under a base of 200 becomes 0.25. A zero base
							// or a missing value gives 0 rather than a division error.
							if (FieldDesc.Presentation != ReportRelativeOp.RelativeFromColumn)
							{
								if (((decimal)UData != (decimal)0) && (ColumnsDatas[DIndex] != null))
									ColumnsDatas[DIndex] =
										(decimal)ColumnsDatas[DIndex] / (decimal)UData;
								else
									ColumnsDatas[DIndex] = (decimal)0;
							}

							//Renormalisation des données
							if (FieldDesc.DetailsElement != null)
							{
								int columnsCount = ColumnsDatas.Count;

								foreach (ColumnParameter.ExtendedInfo ExDataInfo in FieldDesc.ExDataInfos)
								{
									DIndex = ExDataInfo.DataIndex;
									if (DIndex >= 0 && DIndex < columnsCount)
									{
										// For RelativeFromColumn, each detail value is divided by
										// this line's main column value. For example, detail 30
										// with a main value of 120 gives 0.25. The other modes
										// divide by the matching detail slot of the base line.
										if (FieldDesc.Presentation != ReportRelativeOp.RelativeFromColumn)
											UData = SToUse.ColumnsDatas[DIndex];

										if (UData != null
											&& ((decimal)UData != (decimal)0)
											&& (ColumnsDatas[DIndex] != null))
											ColumnsDatas[DIndex] =
												(decimal)ColumnsDatas[DIndex] / (decimal)UData;
										else
											ColumnsDatas[DIndex] = (decimal)0;
									}
								}
							}
						}
						else
						{
							//Si ce n'est pas un nombre on n'évalue pas
							FieldDesc.Presentation = ReportRelativeOp.Normal;
						}
					}
				}
			}
		}

		internal void GetDifferentValuesOnColumn(int DataStockIndex, Dictionary<object, bool> list)
		{
			Object StockedValue = ColumnsDatas[DataStockIndex];

			if (StockedValue != null)
			{
				// List values built by the list merge mode contribute each element separately, and
				// duplicates are kept only once.
				if (StockedValue is List<object>)
				{
					foreach (object StockedValueElem in (List<object>)StockedValue)
						if (!list.ContainsKey(StockedValueElem))
							list.Add(StockedValueElem, true);
				}
				else
				{
					if (!list.ContainsKey(StockedValue))
						list.Add(StockedValue, true);
				}
			}

			// Il faut faire le filles d'abord
			if (Details != null)
			{
				foreach (DataSetLine DSLElement in Details)
					DSLElement.GetDifferentValuesOnColumn(DataStockIndex, list);
			}

			if (Childs != null)
			{
				foreach (DataSetLine DSLElement in Childs)
					DSLElement.GetDifferentValuesOnColumn(DataStockIndex, list);
			}
		}

		internal void GetDifferentValuesOnLevel(int LevelIndex, Dictionary<object, bool> list)
		{
			// The search does not go below the requested level, since deeper lines cannot match
			// it.
			if (Level == LevelIndex)
			{
				object data = Key;

				if (data != null && !list.ContainsKey(data))
					list.Add(data, true);
			}
			else
			{
				if (Childs != null)
				{
					foreach (DataSetLine DSLElement in Childs)
						DSLElement.GetDifferentValuesOnLevel(LevelIndex, list);
				}
			}
		}

		internal void GetDifferentValuesOnDetail(int DetailIndex, Dictionary<object, bool> list)
		{
			if (DetailLevel == DetailIndex)
			{
				object data = Key;

				if (data != null && !list.ContainsKey(data))
					list.Add(data, true);
			}
			else
			{
				if (Details != null)
				{
					foreach (DataSetLine DSLElement in Details)
						DSLElement.GetDifferentValuesOnDetail(DetailIndex, list);
				}
			}

			// Detail lines exist under every level, so the search continues through all children
			// after checking this line's own details.
			if (Childs != null)
			{
				foreach (DataSetLine DSLElement in Childs)
					DSLElement.GetDifferentValuesOnDetail(DetailIndex, list);
			}
		}

		// Normalise les nombres pour qu'ils soient utilisables quel que soit la situation
		internal void DataFinalize()
		{
			Set._ComputeTraitment.CancelCheck();

			FinalizeDataMerge();

			// Il faut faire le filles d'abord
			if (Details != null)
			{
				foreach (DataSetLine DSLElement in Details)
					DSLElement.DataFinalize();
			}

			if (Childs != null)
			{
				foreach (DataSetLine DSLElement in Childs)
					DSLElement.DataFinalize();
			}
		}

		// Construit une liste linéaire des composantes de la Dataset à partir d'un DSLElement
		// Le dataset aura été défini de façon à calculer déjà les éléments qui permettent d'afficher le détail.
		internal void Linearize(List<DataSetLine> PublishingList)
		{
			Set._ComputeTraitment.CancelCheck();
			// The root line uses Haut, so the grand total always comes before its contents. Other
			// lines use the total position of their own level.
			PositionTotal Position = PositionTotal.Haut;

			if (Level > 0)
				Position = Set._LevelsDef[Level - 1].PositionTotal;
			if (Position == PositionTotal.Haut ||
				Position == PositionTotal.LesDeux)
				PublishingList.Add(this);

			if (Details != null)
			{
				// Details and children are sorted in place before being emitted, unless the report
				// has the NoSort option.
				if (DetailLevel < Set._DetailsDef.Length
					&& (Set._parentReport.Options & ReportOptions.NoSort) == 0)
					Details.Sort(Set._DetailsDef[DetailLevel].SortDescription.Sorter);

				foreach (DataSetLine DSLElement in Details)
					DSLElement.Linearize(PublishingList);
			}

			if (Childs != null)
			{
				if ((Set._parentReport.Options & ReportOptions.NoSort) == 0
					&& Level<Set._LevelsDef.Length)
					Childs.Sort(Set._LevelsDef[Level].SortDescription.Sorter);

				foreach (DataSetLine DSLElement in Childs)
					DSLElement.Linearize(PublishingList);
			}

			// Lines at the deepest level are added at most once, even when their level is set to
			// LesDeux.
			if (Level != Set._LevelsDef.Length || Position == PositionTotal.Bas)
				if (Position == PositionTotal.Bas ||
					Position == PositionTotal.LesDeux)
					PublishingList.Add(this);
		}

		/// <summary>
		/// Indique si la ligne doit être affichée.
		/// </summary>
		/// <returns>True si la ligne est affichée</returns>
		public bool IsShown()
		{
			// The root line is always shown. Other lines can be hidden by their level's show
			// condition or by NotEmptyRows.
			if (Level > 0 || DetailLevel > 0)
			{
				if (Level > 0)
				{
					LevelParameter ShownLevel = Set._LevelsDef[Level - 1];
					if (ShownLevel.ShowCondition.IsActive)
						if (ShownLevel.ShowCondition.Evaluate(this)
							== ElementCondition.ConditionResult.isFalse)
							return false;
				}
				// With NotEmptyRows, a line is shown only when some visible column, or one of its
				// detail slots, holds a non-zero number or a non-blank string. A line with only
				// nulls or zeros is hidden.
				if ((Set.Report.Options & ReportOptions.ClearEmptyLines) != 0)
				{
					foreach (ColumnParameter ColDesc in Set._ColumnsDef)
					{
						//Si la colonne n'est pas masquée
						if (ColDesc.Visible)
						{
							object ColumnValue = ColumnsDatas[ColDesc.DataStockIndex];
							if (ColumnValue != null)
							{
								if(ColumnValue is decimal && (decimal)ColumnValue != (decimal)0
									|| ColumnValue is long && (long)ColumnValue != (long)0
									|| ColumnValue is ulong && (ulong)ColumnValue != (ulong)0
									|| ColumnValue is string && ((string)ColumnValue).Trim() != "")
									return true;
							}
							if (ColDesc.DetailsElement != null)
							{
								foreach (object Detail in ColDesc.ExDataInfosSortedKeys)
								{
									int DIndex = ColDesc.ExDataInfos[Detail].DataIndex;
									if (DIndex >= 0 && DIndex < ColumnsDatas.Count)
										ColumnValue = ColumnsDatas[DIndex];
									else
										ColumnValue = null;
									if (ColumnValue != null)
									{
										if (ColumnValue is decimal && (decimal)ColumnValue != (decimal)0
											|| ColumnValue is long && (long)ColumnValue != (long)0
											|| ColumnValue is ulong && (ulong)ColumnValue != (ulong)0
											|| ColumnValue is string && ((string)ColumnValue).Trim() != "")
											return true;
									}
								}
							}
						}
					}
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Constructeur unique
		/// </summary>
		/// <param name="Set">Défini de quel ensemble la ligne fait partie</param>
		/// <param name="Parent">Défini de quel ensemble parent la ligne fait partie</param>
		/// <param name="Level">Défini le niveau de la ligne (Calculé et vérifié)</param>
		/// <param name="DetailLevel">Défini le sous-niveau de la ligne (Calculé et vérifié)</param>
		/// <param name="Key">Défini la clé de la ligne, celle ci ne peut être nulle.</param>
		/// <param name="DataSize">Nombre de données initiales de la ligne</param>
		public DataSetLine(DataSet Set, DataSetLine Parent,
			int Level, int DetailLevel,
			object Key,
			int DataSize)
		{
			this.Set = Set;
			this.Level = Level;
			this.Parent = Parent;
			this.DetailLevel = DetailLevel;
			this.Key = Key;
			// Every slot starts as null with a zero divider, so any index below DataSize is valid
			// right after construction.
			ColumnsDatas = new List<object>(DataSize);
			ColumnsDividers = new List<decimal>(DataSize);
			for (int I = 0; I < DataSize; I++)
			{
				ColumnsDatas.Add(null);
				ColumnsDividers.Add(0);
			}
		}

		/// <summary>
		/// Calcule le nombre de lignes nécessaires pour dessiner la ligne
		/// en fonction des plus grandes valeurs du niveau et des colonnes.
		/// </summary>
		public void InitBiggestValue()
		{
			// A line needs at least one drawing line. The level key and each column's largest
			// value can raise that number.
			NbLinesToDraw = 1;
			bool globalBool;
			if (Level > 0)
			{
				globalBool = Set.Report.LevelsDesc[Level - 1].ProvideTotal;
				if (globalBool)
				{
					int Nb;
					LevelParameter LevelStatistic;

					LevelStatistic = Set._LevelsDef[Level - 1];
					if (DetailLevel == 0)
						Nb = LevelStatistic.BiggestValue.Add(LevelStatistic, Key);
					else
						Nb = LevelStatistic.BiggestValue.Add(Set._DetailsDef[DetailLevel - 1], Key);

					if (Nb > NbLinesToDraw)
						NbLinesToDraw = Nb;
				}
			}
			else
				globalBool = (Set.Report.Options & ReportOptions.NoMainTotalLine) == 0;

			if (globalBool)
			{
				foreach (ColumnParameter Statistic in Set._ColumnsDef)
				{
					int Ev = Statistic.SearchBiggestValue(ColumnsDatas, Statistic.DataStockIndex);
					if (Ev > NbLinesToDraw)
						NbLinesToDraw = Ev;
				}
			}
		}

		private void SafeSetOriginalData(int index, object value)
		{
			if (_ColumnsOriginalDatas == null)
				_ColumnsOriginalDatas = new List<object>();

			int OrIndex = Set.AssureExistsAndGetOriginalDataIndex(index);
			// The list grows with nulls up to the index returned by Set, so any index it hands out
			// can be written.
			if (_ColumnsOriginalDatas.Count <= OrIndex)
				for (int I = _ColumnsOriginalDatas.Count; I <= OrIndex; I++)
					_ColumnsOriginalDatas.Add(null);
			_ColumnsOriginalDatas[OrIndex] = value;
		}
		public object SafeGetOriginalData(int index)
		{
			if (_ColumnsOriginalDatas == null)
				return null;

			// This check runs first, so reading an unknown index returns null instead of
			// registering a new one.
			if (!Set.OriginalDataIndexExists(index))
				return null;

			int OrIndex = Set.AssureExistsAndGetOriginalDataIndex(index);
			if (_ColumnsOriginalDatas.Count <= OrIndex)
				return null;
			return _ColumnsOriginalDatas[OrIndex];
		}

		/// <summary>
		/// Termine le traitement des données mergées sous forme de moyenne ou en évaluant
		/// les valeurs calculées qui dépendent d'autres valeurs.
		/// </summary>
		public void FinalizeDataMerge()
		{
			// Average columns hold a running sum until this point. Dividing by the sample count
			// gives the mean, for example 10 + 20 + 30 with a divider of 3 gives 20. This must
			// happen before formulas run, because formulas read the averaged values.
			if (ColumnsDividers != null)
				for (int I = 0; I < ColumnsDatas.Count; I++)
					if (ColumnsDividers[I] != 0 && ColumnsDatas[I] != null)
						ColumnsDatas[I] = (decimal)ColumnsDatas[I] / ColumnsDividers[I];

			foreach (ColumnParameter FieldDesc in Set._ColumnsDef)
			{
				try
				{
					int DIndex = FieldDesc.DataStockIndex;

					//Cas des colonnes calculées
					if (FieldDesc.DynFormula != null)
					{
						bool AtLeastOneNotNull = false;
						// A formula reads NbDataUsed consecutive slots starting at DataStockIndex
						// and writes its result over the first of those slots.
						object[] Parameters = new object[FieldDesc.NbDataUsed];
						DIndex = FieldDesc.DataStockIndex;
						for (int I = 0; I < FieldDesc.NbDataUsed; I++)
						{
							Parameters[I] = ColumnsDatas[DIndex + I];
							if (Parameters[I] != null)
								AtLeastOneNotNull = true;
							// Les types valeurs de références sont recopiés par default.
							// dans le cas où on veut an accepter les valeurs nulles, il faut
							// ne pas produire une valeur "défaut" pour que cela reste des
							// valeurs NULL.
							else if (!FieldDesc.FormulaHandleNull)
								Parameters[I] = GetTransformedNullObject(FieldDesc.Type);
						}

						// When every input is null, the formula is not evaluated and the slot
						// stays null.
						if (AtLeastOneNotNull)
							ColumnsDatas[DIndex] = FieldDesc.DynFormula.Evaluate(FieldDesc, Parameters);

						// La formule pour les valeurs Détail
						if (FieldDesc.DetailsElement != null)
						{
							int columnsCount = ColumnsDatas.Count;
							foreach (ColumnParameter.ExtendedInfo ExDataInfo in FieldDesc.ExDataInfos)
							{
								DIndex = ExDataInfo.DataIndex;
								if (DIndex >= 0 && DIndex < columnsCount)
								{
									AtLeastOneNotNull = false;
									for (int I = 0; I < FieldDesc.NbDataUsed; I++)
									{
										Parameters[I] = ColumnsDatas[DIndex + I];
										if (Parameters[I] != null)
											AtLeastOneNotNull = true;
										else if (!FieldDesc.FormulaHandleNull)
											Parameters[I] = GetTransformedNullObject(FieldDesc.Type);

									}
									if (AtLeastOneNotNull)
										ColumnsDatas[DIndex] = FieldDesc.DynFormula.Evaluate(FieldDesc, Parameters);
								}
							}
						}
					}

					// The finished value, after averaging and formula evaluation, is saved so
					// RepopulateOriginalData can restore it later.
					if (FieldDesc.resolvedNeedOriginalData)
					{
						//  Les données orignales en 2 temps et conservées.
						DIndex = FieldDesc.DataStockIndex;
						SafeSetOriginalData(DIndex, ColumnsDatas[DIndex]);

						// La formule pour les valeurs Détail
						if (FieldDesc.DetailsElement != null)
						{
							int columnsCount = ColumnsDatas.Count;
							foreach (ColumnParameter.ExtendedInfo ExDataInfo in FieldDesc.ExDataInfos)
							{
								DIndex = ExDataInfo.DataIndex;
								if (DIndex >= 0 && DIndex < columnsCount)
									SafeSetOriginalData(DIndex, ColumnsDatas[DIndex]);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure is rethrown with the column's name, keeping the original
					// exception as the inner one.
					throw new Exception(LoadPack.StringFormat("Erreur à la finalisation de la colonne «{0}»", FieldDesc.ToString()), ex);
				}
			}
			// Dropping the dividers makes a second call skip the division, so averages are never
			// divided twice.
			ColumnsDividers = null; // Il n'y en a plus besoin.
		}

		/// <summary>
		/// RepopulateOriginalData redistribue les valeurs originales conservées dans les différentes
		/// élément de l'arbre. Ces valeurs sont conservées pour permettre de calculer les totaux en 
		/// moyenne pondérée lorsque le calcul est paramétré de la sorte.
		/// </summary>
		public void RepopulateOriginalData()
		{
			Set._ComputeTraitment.CancelCheck();

			foreach (ColumnParameter FieldDesc in Set._ColumnsDef)
			{
				try
				{
					if (FieldDesc.resolvedNeedOriginalData)
					{
						int DIndex = FieldDesc.DataStockIndex;
						// Restores the values saved by FinalizeDataMerge, overwriting anything
						// computed from them since then. A line without saved data gets null.
						ColumnsDatas[DIndex] = SafeGetOriginalData(DIndex);

						if (FieldDesc.DetailsElement != null)
						{
							int columnsCount = ColumnsDatas.Count;
							foreach (ColumnParameter.ExtendedInfo ExDataInfo in FieldDesc.ExDataInfos)
							{
								DIndex = ExDataInfo.DataIndex;
								if (DIndex >= 0 && DIndex < columnsCount)
									ColumnsDatas[DIndex] = SafeGetOriginalData(DIndex);
							}
						}
					}
				}
				catch (Exception ex)
				{
					throw new Exception(LoadPack.StringFormat("Erreur à la redistribution de la colonne «{0}»", FieldDesc.ToString()), ex);
				}
			}

			if (Details != null)
			{
				foreach (DataSetLine DSLElement in Details)
					DSLElement.RepopulateOriginalData();
			}

			if (Childs != null)
			{
				foreach (DataSetLine DSLElement in Childs)
					DSLElement.RepopulateOriginalData();
			}
		}

		/// <summary>
		/// Retourne un texte préparé pour l'ajout des données provenant du DataProvider
		/// </summary>
		/// <param name="Format">True pour produire une version formatée.</param>
		/// <returns>L'objet sous forme de texte</returns>
		public string ToString(bool Format)
		{
			CultureInfo Culture = LoadPack.CurrentCulture;

			string ColumnsText;
			string result;
			string KeyTxt = Key.ToString();
			if (DetailLevel != 0)
				KeyTxt = KeyTxt.Replace("\r", "/");

			string Indent = "";
			if (Format)
			{
				// The indentation is 6 spaces per level plus 3 per detail level. For example,
				// level 2 at detail level 1 gives 15 spaces.
				for (int II = Level * 6 + DetailLevel * 3; II > 0; II--)
					Indent += " ";
			}
			result = LoadPack.StringFormat(
				"{3}( Niveau {0}, Sous-Niveau {1} ) Clé [{2}] : ", Level, DetailLevel, KeyTxt, Indent);

			List<object> CD = ColumnsDatas;
			int i = 0;
			foreach (ColumnParameter FieldDesc in Set._ColumnsDef)
			{
				object Donnee = CD[i++];
				ColumnsText = FieldDesc.Title.ToString();
				if(FieldDesc.DetailsElement != null)
					ColumnsText += " (Total";

				ColumnsText += string.Format(" [{0}] : ", FieldDesc.Format(Donnee));

				if (FieldDesc.DetailsElement != null)
				{
					foreach (object Detail in FieldDesc.ExDataInfosSortedKeys)
					{
						int detailIndex = FieldDesc.ExDataInfos[Detail].DataIndex;
						if (detailIndex >= 0 && detailIndex < CD.Count)
							Donnee = CD[detailIndex];
						else
							Donnee = null;
						ColumnsText +=
							FieldDesc.DetailsElement.Format(Detail) + string.Format(" [{0}] : ", FieldDesc.Format(Donnee));
					}
					// This removes the trailing " : " from the last detail and closes the total's
					// parenthesis.
					ColumnsText = ColumnsText.Substring(0, ColumnsText.Length - 3) + ") : ";
				}

				result += ColumnsText;
			}
			// This removes the " : " separator after the last column.
			return result.Substring(0, result.Length - 3);
		}

		#region Implementation de l'interface IDisposable

		public void Dispose()
		{
		}
		#endregion

		/// <summary>
		/// Remplacement de la fonction de base
		/// </summary>
		/// <returns>Renvoie la version textuelle de l'objet sans formatage des donnees entrantes</returns>
		public override string ToString()
		{
			return ToString(false);
		}

		~DataSetLine()
		{
			Dispose();
		}

		/// <summary>
		/// Renvoie un clone de l'objet en cours
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return AutoObject.StaticClone(this);
		}

		/// <summary>
		/// Compare le contenu d'un élément à l'autre
		/// </summary>
		/// <param name="obj">élément à comparer</param>
		/// <returns>0 si les éléments sont égaux,
		/// -1 si l'élément est plus petit
		/// 1 s'il est plus grand</returns>
		public int CompareTo(object obj)
		{
			// The key is compared by its string form.
			return this.Key.ToString().CompareTo((obj as DataSetLine).Key.ToString());
		}

		/// <summary>
		/// Renvoie un clone de l'objet en cours
		/// </summary>
		/// <param name="Analyse">Table des objets déjà analysés par Auto</param>
		/// <returns></returns>
		public object Clone(Hashtable Analyse)
		{
			return AutoObject.StaticClone(Analyse, this);
		}

		/// <summary>
		/// Compare le contenu d'un élément à l'autre
		/// </summary>
		/// <param name="obj">élément à comparer</param>
		/// <param name="Analyse">Table des objets déjà analysés par Auto</param>
		/// <returns>0 si les éléments sont égaux,
		/// -1 si l'élément est plus petit
		/// 1 s'il est plus grand</returns>
		public int CompareTo(Hashtable Analyse, object obj)
		{
			return AutoObject.StaticCompareTo(Analyse, this, obj);
		}

		/// <summary>
		/// Fonction utilise pour donner une idée du type d'objet
		/// </summary>
		/// <param name="Data"> L'objet traité </param>
		/// <returns>Renvoie le type associé</returns>
		private string MergeDataIdentifier(Object Data)
		{
			if (Data != null)
				return Data.GetType().ToString() + "[" + Data.ToString() + "]";
			else
				return "null";
		}

		/// <summary>
		/// Fonction récursive pour la fusion des valeurs en liste
		/// </summary>
		/// <param name="DataToMerge">La donnée a fusionner</param>
		/// <param name="lIndex">L'index ou fusionner la donnée</param>
		private void _MergeDataEnListe(Object DataToMerge, int lIndex)
		{
			//Si ce n'est pas un tableau
			if (!(DataToMerge is Array))
			{
				//On s'assure que le champs est correcte
				if (ColumnsDatas[lIndex] != null)
				{
					//On ne met pas une valeur que l'on a déjà vu
					if (!ColumnsDatas[lIndex].Equals(DataToMerge))
					{
						//Sur le premier niveau ont ne merge pas
						if (this.Level != Set._nbLevels)
						{
							ColumnsDatas[lIndex] = "-";
						}
						else
						{
							//Si ce n'est pas une liste on le transforme en liste
							if (!(ColumnsDatas[lIndex] is List<object>))
								ColumnsDatas[lIndex] = new List<object>(new object[] { ColumnsDatas[lIndex] });
							//Si elle ne contient pas la donnée on la rajoute:
							if (!((List<object>)ColumnsDatas[lIndex]).Contains(DataToMerge))
								((List<object>)ColumnsDatas[lIndex]).Add(DataToMerge);
						}
					}
				}
				else
					ColumnsDatas[lIndex] = DataToMerge;
			}
			else
			{
				//Pour les tableaux on fait une copie récursive
				foreach (Object obj in ((System.Array)DataToMerge))
				{
					if (obj != null)
						_MergeDataEnListe(obj, lIndex);
				}
			}
		}

		/// <summary>
		/// Fusionne les données reçues dans la ligne
		/// </summary>
		/// <param name="Datas">Les donnée a fusionner</param>
		private void MergeDatas(Object[] Datas)
		{
			foreach (SurveyParameter SurveyInfo in Set._SurveysDef)
			{
				object data = Datas[SurveyInfo.DataIndex];
				if (data != null)
					ColumnsDatas[SurveyInfo.DataStockIndex] = data;
			}

			//On parcourt les colonnes
			foreach (ColumnParameter FieldDesc in Set._ColumnsDef)
			{
				//Cas normal
				int Count = 1;
				if (FieldDesc.DetailsElement != null)
					Count = 2;

				bool DataExists = false;
				for (int J = 0; J < Count; J++)
				{
					int DIndex = FieldDesc.DataStockIndex;
					//Cas avec détails
					if (J == 1)
					{
						// The detail value for a column is expected in the input slot just before
						// the column's own data.
						object Detail = Datas[(FieldDesc.DataIndex - 1)];
						// Detail slots are filled only when the base pass (J == 0) received at
						// least one non-null value.
						if (Detail != null && DataExists)
						{
							if (!FieldDesc.ExDataInfos.ContainsKey(Detail))
							{
								if (FieldDesc.ExDataInfos.Count < NbDetailedColumnMax)
								{
									FieldDesc.ExDataInfos.Add(
										new ColumnParameter.ExtendedInfo(Set._nbDatas + Set._nbExtendedDatas, Detail));
									Set._nbExtendedDatas += FieldDesc.NbDataUsed;
								}
								else
								{
									Detail = "¤";
									// After NbDetailedColumnMax distinct detail values, every
									// further value is pooled under the single "¤" key. This caps
									// the extended slots added per column at (NbDetailedColumnMax
									// + 1) × NbDataUsed.
									if (!FieldDesc.ExDataInfos.ContainsKey(Detail))
									{
										FieldDesc.ExDataInfos.Add(
											new ColumnParameter.ExtendedInfo(Set._nbDatas + Set._nbExtendedDatas, Detail));
										Set._nbExtendedDatas += FieldDesc.NbDataUsed;
									}
								}
							}

							DIndex = FieldDesc.ExDataInfos[Detail].DataIndex;
							if (DIndex >= 0)
							{
								// Lines created before this detail value was first seen are
								// shorter, so they are padded with null data and zero dividers up
								// to the new slots.
								int reqSize = DIndex + FieldDesc.NbDataUsed;
								while (ColumnsDatas.Count < reqSize)
								{
									ColumnsDatas.Add(null);
									ColumnsDividers.Add(0);
								}
							}
						}
						else
							//Il n'y a rien a faire pour ces champs-là si il n'y a pas de données détail.
							Count -= 1;
					}

					// ce test peut devenir faux dans la condition précédente.
					if (J < Count)
					{
						for (int I = 0; I < FieldDesc.NbDataUsed; I++)
						{
							Object NewData = Datas[FieldDesc.DataIndex + I];
							int DIndexLoc = DIndex + I;
							VReportAgregatMode ColMode;

							if (NewData != null)
							{
								DataExists = true;
								ColMode = FieldDesc.Composantes[I].AgregatMode.Base();
								//Si le champs n'est pas null
								if (ColumnsDatas[DIndexLoc] != null)
								{
									switch (ColMode)
									{
										case VReportAgregatMode.Invariant:
											//Si c'est identique le resultat est identique
											if (!ColumnsDatas[DIndexLoc].Equals(NewData))
											{
												//Sinon, il n'y a pas de solution
												ColumnsDatas[DIndexLoc] = "-";
											}
											break;
										case VReportAgregatMode.List:
											//C'est le comportement par défaut
											_MergeDataEnListe(NewData, DIndexLoc);
											break;
										case VReportAgregatMode.Average:
											//Rajouter dans les parametre
											if (NewData is decimal)
											{
												ColumnsDatas[DIndexLoc] = (decimal)ColumnsDatas[DIndexLoc] + (decimal)NewData;
												ColumnsDividers[DIndexLoc] = ColumnsDividers[DIndexLoc] + 1;
											}
											else
												throw new FENBEZO_Exception(
													(uint)VRptErrorCode.UnableToMergeValue,
													MergeDataIdentifier(NewData),
													TemplateObjet.EnumDescription.ReturnDescription(ColMode),
													FieldDesc.Title.ToString());
											break;
										case VReportAgregatMode.Maximum:
											if (NewData is IComparable)
											{
												if (((IComparable)NewData).CompareTo(
													(IComparable)ColumnsDatas[DIndexLoc]) > 0)
													ColumnsDatas[DIndexLoc] = NewData;
											}
											else
												throw new FENBEZO_Exception(
													(uint)VRptErrorCode.UnableToMergeValue,
													MergeDataIdentifier(NewData),
													TemplateObjet.EnumDescription.ReturnDescription(ColMode),
													FieldDesc.Title.ToString());
											break;
										case VReportAgregatMode.Minimum:
											if (NewData is IComparable)
											{
												if (((IComparable)NewData).CompareTo(
													(IComparable)ColumnsDatas[DIndexLoc]) < 0)
													ColumnsDatas[DIndexLoc] = NewData;
											}
											else
												throw new FENBEZO_Exception(
													(uint)VRptErrorCode.UnableToMergeValue,
													MergeDataIdentifier(NewData),
													TemplateObjet.EnumDescription.ReturnDescription(ColMode),
													FieldDesc.Title.ToString());
											break;
										case VReportAgregatMode.Sum:
											if (NewData is decimal)
											{
												ColumnsDatas[DIndexLoc] = (decimal)ColumnsDatas[DIndexLoc] + (decimal)NewData;
											}
											else
												throw new FENBEZO_Exception(
													(uint)VRptErrorCode.UnableToMergeValue,
													MergeDataIdentifier(NewData),
													TemplateObjet.EnumDescription.ReturnDescription(ColMode),
													FieldDesc.Title.ToString());
											break;
									}
								}
								else
								{// Sinon on la recopie ou on la transforme comme il le faut
									// S'il s'agit d'une moyenne pondérée il faut rajouter
									// un diviseur
									if (ColMode == VReportAgregatMode.Average)
										ColumnsDividers[DIndexLoc] = 1;

									//Si c'est un tableau on utilisze la copie récursive comme pour liste
									if (NewData == null || !(NewData is System.Array))
									{
										ColumnsDatas[DIndexLoc] = NewData;
									}
									else
									{
										_MergeDataEnListe(NewData, DIndexLoc);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// remplissage des dataset pour les détails
		/// </summary>
		/// <param name="Datas"></param>
		private void AddDetails(Object[] Datas)
		{
			// Detail keys sit in the input at _indexDetails + DetailLevel. A null detail key stops
			// the descent at this depth.
			Object Keyd = Datas[Set._indexDetails + DetailLevel];
			if (Keyd != null)
			{
				DataSetLine DSLElement;

				if (Details != null && Details.ContainsKey((object)Keyd))
				{
					DSLElement = Details[(object)Keyd];
				}
				else
				{
					DSLElement = new DataSetLine(
						Set, this, Level, DetailLevel + 1, Keyd, Set._nbDatas);
					if (Details == null) Details = new DataSetResults();
					Details.Add(DSLElement);
					Set._nbApproxRow++;
				}

				DSLElement.MergeDatas(Datas);
				// Recursion stops at the last detail level defined by Set._nbDetails.
				if (DetailLevel < (Set._nbDetails - 1))
					DSLElement.AddDetails(Datas);
			}
		}

		/// <summary>
		/// Surcharge de la méthodes AddDatas, écoutée par le
		/// surveyor du DataProvider du composant chargé de calculé
		/// </summary>
		/// <param name="Datas">Les objets a traiter</param>
		/// <param name="Mode">Le mode a appliquer</param>
		internal bool AddData(Object[] Datas, DataRelevance Mode)
		{
			bool AllNull = false;
			#region Gere les sous-structures
			//On ajoute des nouveaux dataset correspondant aux niveaux
			if (Set._nbLevels > Level)
			{
				Object Keys = Datas[Set._indexLevels + Level];
				// A row with no key at this level is applied to every existing child as Primary,
				// so it feeds all their totals. It never creates a child.
				if (Keys == null)
				{
					//Si la clé est vide pour les totaux: on répercute la donnée
					if (Childs != null)
						foreach (DataSetLine DSLElement in Childs)
							DSLElement.AddData(Datas, DataRelevance.Primary);
				}
				//Si ce n'est pas un tableau (ou collection) on peut simplement insérer la donnée
				else if (!(Keys is System.Array))
				{
					Object NewKey = Keys;
					if (Childs != null && Childs.ContainsKey((object)NewKey))
					{
						AllNull |= Childs[(object)NewKey].AddData(Datas, Mode);
					}
					else
					{
						// AllNull becomes true when a key has no matching child line. The caller
						// then merges the row into its own line even in a non-Primary mode.
						AllNull = true;
						// Only Primary rows create new child lines. Other modes merge into lines
						// that already exist.
						if (Mode == DataRelevance.Primary)
						{
							DataSetLine DSLElement = new DataSetLine(Set, this, Level + 1, 0, NewKey, Set._nbDatas);
							if (Childs == null) Childs = new DataSetResults();
							Childs.Add(DSLElement);
							Set._nbApproxRow++;
							DSLElement.AddData(Datas, Mode);
						}
					}
				}
				//Pour les tableaux on insère par récursion
				else
				{
					// An array key places the same row under several children, one per element.
					foreach (Object Key in (System.Array)Keys)
					{
						if (Childs != null && Childs.ContainsKey((object)Key))
						{
							AllNull |= Childs[(object)Key].AddData(Datas, Mode);
						}
						else
						{
							AllNull = true;
							if (Mode == DataRelevance.Primary)
							{
								DataSetLine DSLElement = new DataSetLine(Set, this, Level + 1, 0, Key, Set._nbDatas);
								if (Childs == null) Childs = new DataSetResults();
								Childs.Add(DSLElement);
								Set._nbApproxRow++;
								DSLElement.AddData(Datas, Mode);
							}
						}
					}
				}
			}
			#endregion

			#region Merge des données
			// The row is merged into every line along its path, so each level accumulates its own
			// total.
			if ((Mode == DataRelevance.Primary)
				|| (Mode == DataRelevance.PropertiesOnTotal)
				|| AllNull)
			{
				MergeDatas(Datas);
				if (Set._nbDetails > 0)
					AddDetails(Datas);
			}
			#endregion
			return AllNull;
		}
	}
}
