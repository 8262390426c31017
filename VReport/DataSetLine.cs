/*
 * Builds and processes a tree of report lines, each holding the aggregated column values for one
 * key at a grouping level (Childs) or at a detail depth (Details). AddData routes each input row
 * down the level tree by key, creating lines as needed, and MergeDatas folds the row into each
 * line it reaches according to each component's aggregation mode; AddDetails does the same along
 * the detail chain. Once loading is done, DataFinalize divides averages and evaluates dynamic
 * formulas, Relativize turns values into ratios against a base line, and Linearize flattens the
 * tree into publishing order. Every line shares its DataSet's column, level and detail definitions
 * and its slot counters, and several passes call its CancelCheck. Merging must come before
 * finalization, because FinalizeDataMerge sets ColumnsDividers to null and MergeDatas writes to
 * it.
 */
#region USINGS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using TemplateObjet;
using VReport.Configuration;
using VReport.Constantes;
using DynamicCodes;
using LoadResources;
using logger;
using System.Drawing.Printing;
using System.Drawing;
#endregion USINGS

namespace VReport
{
	namespace ReportDatas
	{
		/// <summary>
		/// Une ligne de donnée contient toutes les informations nécessaires à l'affichage
		/// d'une ligne dans le rapport
		/// </summary>
		public class DataSetLine : IAutoObject, ICloneable, IComparable, IDisposable
		{
			/// <summary>
			/// Caps how many distinct detail values one column gets its own slot block for. Once a
			/// column has 50, every further value is merged into one shared block keyed by "¤".
			/// </summary>
			public const int NbDetailedColumnMax = 50;

			/// <summary>
			/// GetKey makes each line's Key the lookup key, so AddData and AddDetails find an
			/// existing line with ContainsKey and the indexer and keep one line per key.
			/// </summary>
			public class DataSetResults : OrderedHashedList<DataSetLine>
			{
				protected override object GetKey(DataSetLine item)
				{
					return item.Key;
				}
			}

			public readonly DataSet Set;
			/// <summary>
			/// 0 for the grand total line; any other value is one more than its index in
			/// _LevelsDef.
			/// </summary>
			public readonly int Level;
			/// <summary>
			/// 0 for a level line; a detail line has the same Level as its owner and a DetailLevel
			/// one higher.
			/// </summary>
			public readonly int DetailLevel;
			public readonly object Key = null;
			/// <summary>
			/// One slot per data index, created as DataSize nulls. MergeDatas appends slots when a
			/// column's detail values need extended blocks.
			/// </summary>
			public readonly List<object> ColumnsDatas = null;
			/// <summary>
			/// Counts descendants through Childs only, never Details. Example: 2 children with 3
			/// children each gives 2 + 3 + 3 = 8.
			/// </summary>
			private int GetNbTotalChilds()
			{
				int total = 0;
				if (Childs != null)
				{
					total += Childs.Count;
					foreach (DataSetLine _l in Childs)
						total += _l.GetNbTotalChilds();
				}
				return total;
			}

			/// <summary>
			/// Convertit les valeurs en course en valeurs relatives (débarasé de la clause ReportRelativeOp)
			/// </summary>
			internal void Relativize()
			{
				// Descendants are converted before this line, so a child that reads Parent as its
				// base still sees the parent's raw value.
				Set._ComputeTraitment.CancelCheck();
				if (Details != null)
					foreach (DataSetLine l in Details)
						l.Relativize();
				if (Childs != null)
					foreach (DataSetLine l in Childs)
						l.Relativize();

				DataSetLine LigneBase;
				int index;
				foreach (ColumnParameter param in Set._ColumnsDef)
					if (
						param.Presentation == ReportRelativeOp.RelativeFromColumn
						|| param.Presentation == ReportRelativeOp.RelativeFromLevel
						|| param.Presentation == ReportRelativeOp.RelativeFromTotal
					)
					{
						// RelativeFromTotal uses the total line, RelativeFromLevel uses the parent
						// (or the total line when there is none), and RelativeFromColumn uses this
						// line itself.
						LigneBase = Set._TotalLevel;
						if (param.Presentation == ReportRelativeOp.RelativeFromLevel)
						{
							LigneBase = Parent;
							if (LigneBase == null)
								LigneBase = Set._TotalLevel;
						}
						else if (param.Presentation == ReportRelativeOp.RelativeFromColumn)
							LigneBase = this;

						index = param.DataStockIndex;
						object Donnee = LigneBase.ColumnsDatas[index];
						// A null base value leaves every slot of the column as it is.
						if (Donnee != null)
						{
							if (Donnee is decimal)
							{
								// With RelativeFromColumn the main slot is left alone, since it
								// would only be divided by itself.
								if (param.Presentation != ReportRelativeOp.RelativeFromColumn)
								{
									// Example: a value of 30 against a base of 120 becomes 0.25. A
									// zero base or a null value gives 0.
									if ((decimal)Donnee != 0 && ColumnsDatas[index] != null)
										ColumnsDatas[index] = (decimal)ColumnsDatas[index] / (decimal)Donnee;
									else
										ColumnsDatas[index] = (decimal)0;
								}

								if (param.DetailsElement != null)
								{
									int nbDataUsed = ColumnsDatas.Count;
									foreach (ColumnParameter.ExtendedInfo ex in param.ExDataInfos)
									{
										index = ex.DataIndex;
										if (index >= 0 && index < nbDataUsed)
										{
											// For RelativeFromColumn, Donnee keeps this line's own
											// main value, so each detail value becomes a share of
											// the line's total. Example: a total of 200 with
											// details 50 and 150 gives 0.25 and 0.75.
											if (param.Presentation != ReportRelativeOp.RelativeFromColumn)
												Donnee = LigneBase.ColumnsDatas[index];
											if (Donnee != null && (decimal)Donnee != 0 && ColumnsDatas[index] != null)
												ColumnsDatas[index] = (decimal)ColumnsDatas[index] / (decimal)Donnee;
											else
												ColumnsDatas[index] = (decimal)0;
										}
									}
								}
							}
							else
								param.Presentation = global::VReport.Constantes.ReportRelativeOp.Normal;
						}
					}
			}

			/// <summary>
			/// Collects the distinct values of one slot across the whole subtree, with the
			/// dictionary used as a set. List values built by list aggregation are flattened into
			/// their elements.
			/// </summary>
			internal void GetDifferentValuesOnColumn(int DataStockIndex, Dictionary<object, bool> list)
			{
				object value = ColumnsDatas[DataStockIndex];
				if (value != null)
				{
					if (value is List<object>)
					{
						foreach (object ob in (List<object>)value)
							if (!list.ContainsKey(ob))
								list.Add(ob, true);
					}
					else
					{
						if (!list.ContainsKey(value))
							list.Add(value, true);
					}
				}

				if (Details != null)
					foreach (DataSetLine l in Details)
						l.GetDifferentValuesOnColumn(DataStockIndex, list);

				if (Childs != null)
					foreach (DataSetLine l in Childs)
						l.GetDifferentValuesOnColumn(DataStockIndex, list);

			}

			/// <summary>
			/// Collects the keys of lines at the given level. It stops descending once that level
			/// is reached and never visits Details.
			/// </summary>
			internal void GetDifferentValuesOnLevel(int LevelIndex, Dictionary<object, bool> list)
			{
				if (Level == LevelIndex)
				{
					Object value = Key;
					if (value != null)
					{
						if (!list.ContainsKey(value))
							list.Add(value, true);
					}
				}
				else
				{
					if (Childs != null)
						foreach (DataSetLine l in Childs)
							l.GetDifferentValuesOnLevel(LevelIndex, list);
				}
			}

			internal void GetDifferentValuesOnDetail(int DetailIndex, Dictionary<object, bool> list) {
                // Si nous sommes au niveau du détail choisi, on récupère l'ensemble des valeurs
                if (DetailLevel == DetailIndex)
                {
                    Object value = Key;
                    if (value != null)
                        if (!list.ContainsKey(value))
                            list.Add(value, true);
                }
                else
                {
                    if (Details != null)
                        foreach (DataSetLine l in Details)
                            l.GetDifferentValuesOnDetail(DetailIndex, list);
                }

                // On recommence avec les enfants
                if (Childs != null)
                    foreach (DataSetLine l in Childs)
                        l.GetDifferentValuesOnDetail(DetailIndex, list);
            }

			/// <summary>
			/// Finalise les valeurs des colonnes par evaluation des expressions dynamiques
			/// </summary>
			internal void DataFinalize()
			{
				// Pre-order: each line finalizes only its own slots, so the order between parent
				// and children does not matter here.
				Set._ComputeTraitment.CancelCheck();
				FinalizeDataMerge();

				if (Details != null)
					foreach (DataSetLine l in Details)
						l.DataFinalize();
				if (Childs != null)
					foreach (DataSetLine l in Childs)
						l.DataFinalize();
			}

			internal void Linearize(List<DataSetLine> PublishingList)
			{
				Set._ComputeTraitment.CancelCheck();
				// The level-0 total line is always treated as Haut and is placed before everything
				// under it.
				PositionTotal positionTotalThisLevel = PositionTotal.Haut;
				if (Level > 0)
					positionTotalThisLevel = Set._LevelsDef[Level - 1].PositionTotal;

				if (positionTotalThisLevel == PositionTotal.Haut || positionTotalThisLevel == PositionTotal.LesDeux)
					PublishingList.Add(this);

				if (Details != null)
				{
					// Details are sorted only when their depth has a definition. The NoSort option
					// skips both sorts and keeps insertion order.
					if (DetailLevel < Set._DetailsDef.Length)
					{
						if ((Set._parentReport.Options & ReportOptions.NoSort) == 0)
							Details.Sort(Set._DetailsDef[DetailLevel].SortDescription.Sorter);
					}
					foreach (DataSetLine l in Details)
						l.Linearize(PublishingList);
				}
				if (Childs != null)
				{
					if ((Set._parentReport.Options & ReportOptions.NoSort) == 0)
						if (Level < Set._LevelsDef.Length)
							Childs.Sort(Set._LevelsDef[Level].SortDescription.Sorter);
					foreach (DataSetLine l in Childs)
						l.Linearize(PublishingList);
				}
				// Lines at the deepest level are added at most once, even when
				// the position is LesDeux.
				if (Level != Set._LevelsDef.Length || positionTotalThisLevel == PositionTotal.Bas)
					if (positionTotalThisLevel == PositionTotal.Bas || positionTotalThisLevel == PositionTotal.LesDeux)
						PublishingList.Add(this);
			}

			/// <summary>
			/// Détermine si la ligne doit être montrée d'après ses conditions
			/// </summary>
			/// <returns>true si la ligne doit etre montrée, false sinon</returns>
			public bool IsShown()
			{
				// The grand total line (Level 0, DetailLevel 0) is always shown. Detail lines
				// under it skip the level condition and face only the empty-line check.
				if (Level > 0 || DetailLevel > 0)
				{
					if (Level > 0)
					{
						LevelParameter LevelPara = Set._LevelsDef[Level - 1];
						//Verification de la condition
						if (LevelPara.ShowCondition.IsActive)
							if (LevelPara.ShowCondition.Evaluate(this) == ElementCondition.ConditionResult.isFalse)
								return false;
					}
					// With ClearEmptyLines, the line is kept as soon as any visible column's main
					// or detail value is a nonzero decimal, long or ulong, or a non-blank string.
					// Example: visible values 0 and "  " hide the line. Other types, such as dates
					// or lists, never keep a line visible.
					if ((Set.Report.Options & ReportOptions.ClearEmptyLines) > 0)
					{
						object value;
						foreach (ColumnParameter param in Set._ColumnsDef)
							if (param.Visible)
							{
								value = ColumnsDatas[param.DataStockIndex];
								if (value != null && ((value is decimal && (decimal)value != 0) || (value is long && (long)value != 0)
									|| (value is ulong && (ulong)value != 0) || (value is string && ((string)value).Trim() != "")))
									return true;
								if (param.DetailsElement != null)
								{
									int indexData;
									foreach (Object o in param.ExDataInfosSortedKeys)
									{
										indexData = ((param.ExDataInfos[o]).DataIndex);
										if (indexData >= 0 && indexData < ColumnsDatas.Count)
											value = ColumnsDatas[indexData];
										else
											value = null;
										if (value != null && ((value is decimal && (decimal)value != 0) || (value is long && (long)value != 0)
											|| (value is ulong && (ulong)value != 0) || (value is string && ((string)value).Trim() != "")))
											return true;
									}
								}

							}
						return false;// On n'a rien trouvé on masque la ligne
					}
				}
				return true; //Lignes de totaux toujours montrées
			}

			/// <summary>
			/// Childs and Details stay null until the first sub-line is added.
			/// </summary>
			public DataSetLine.DataSetResults Childs = null;
			public DataSetLine.DataSetResults Details = null;
			/// <summary>
			/// Per-slot count of values summed in Average mode. 0 means no division, and
			/// FinalizeDataMerge sets the list to null.
			/// </summary>
			public List<decimal> ColumnsDividers = null;
			public DataSetLine Parent = null;
			/// <summary>
			/// Replaced by InitBiggestValue, which starts from 1.
			/// </summary>
			public int NbLinesToDraw = 2;

			public DataSetLine(DataSet Set, DataSetLine Parent, int Level, int DetailLevel, object Key, int DataSize)
			{
				this.Set = Set;
				this.Level = Level;
				this.Parent = Parent;
				this.DetailLevel = DetailLevel;
				this.Key = Key;
				// Both lists are pre-filled to DataSize, so slots can be indexed directly.
				this.ColumnsDatas = new List<object>(DataSize);
				this.ColumnsDividers = new List<decimal>(DataSize);
				for (int i = 0; i < DataSize; i++)
				{
					this.ColumnsDatas.Add(null);
					this.ColumnsDividers.Add(0);
				}

			}

			/// <summary>
			/// Cherche la plus grosse valeur (en nombre de lignes nécessaires) de la ligne pour
			/// savoir combien de lignes doit compre la ligne à l'affichage
			/// </summary>
			public void InitBiggestValue()
			{
				// The height is computed only when the line provides a total: the level's
				// ProvideTotal, or for the level-0 line, NoMainTotalLine being unset. Otherwise it
				// stays at 1. The result is the largest of the key's height and each column's
				// height.
				NbLinesToDraw = 1;
				bool determine;
				int count;
				if (Level > 0)
					determine = Set.Report.LevelsDesc[Level - 1].ProvideTotal;
				else
					determine = (Set.Report.Options & ReportOptions.NoMainTotalLine) == 0;
				if (determine)
				{
					if (Level > 0)
					{
						LevelParameter levelPara = Set._LevelsDef[Level - 1];
						// A level line measures its key with the level definition, while a detail
						// line uses the definition of its own detail depth.
						if (DetailLevel == 0)
							count = levelPara.BiggestValue.Add(levelPara, Key);
						else
							count = levelPara.BiggestValue.Add(Set._DetailsDef[DetailLevel - 1], Key);
						if (count > NbLinesToDraw)
							NbLinesToDraw = count;
					}
					foreach (ColumnParameter param in Set._ColumnsDef)
					{
						count = param.SearchBiggestValue(ColumnsDatas, param.DataStockIndex);
						if (count > NbLinesToDraw)
							NbLinesToDraw = count;
					}
				}
			}

			/// <summary>
			/// Neutral value handed to a formula in place of null: false for Bool, 0 for the
			/// numeric types, and null for everything else.
			/// </summary>
			public static object GetTransformedNullObject(ElementFieldType Type)
			{
				switch (Type)
				{
					case ElementFieldType.Bool:
						return false;
					case ElementFieldType.Money:
					case ElementFieldType.UnitPrice:
					case ElementFieldType.Quantity:
					case ElementFieldType.Percentage:
					case ElementFieldType.Multiplic:
						return (decimal)0;
					default:
						return null;
				}
			}

			/// <summary>
			/// Copies are stored at the index mapped by the set. The list is padded with nulls up
			/// to that index; for example, mapped index 3 on an empty list gives 4 entries with the
			/// value in the last one.
			/// </summary>
			private void SafeSetOriginalData(int index, object value)
			{
				if (_ColumnsOriginalDatas == null)
					_ColumnsOriginalDatas = new List<object>();
				int modifiedIndex = Set.AssureExistsAndGetOriginalDataIndex(index);
				if (_ColumnsOriginalDatas.Count <= modifiedIndex)
				{
					for (int i = _ColumnsOriginalDatas.Count; i <= modifiedIndex; i++)
						_ColumnsOriginalDatas.Add(null);
				}
				_ColumnsOriginalDatas[modifiedIndex] = value;
			}

			/// <summary>
			/// Returns null when nothing was saved, when the index was never registered with the
			/// set, or when this line's list is too short.
			/// </summary>
			public object SafeGetOriginalData(int index)
			{
				if (_ColumnsOriginalDatas == null)
					return null;
				if (!Set.OriginalDataIndexExists(index))
					return null;
				int modifiedIndex = Set.AssureExistsAndGetOriginalDataIndex(index);
				if (_ColumnsOriginalDatas.Count <= modifiedIndex)
					return null;
				return _ColumnsOriginalDatas[modifiedIndex];
			}

			private List<object> _ColumnsOriginalDatas = null;

			public void FinalizeDataMerge()
			{
				//Ramener les données par leur diviseurs
				if (ColumnsDividers != null)
					for (int i = 0; i < ColumnsDatas.Count; i++)
						if (ColumnsDividers[i] != 0 && ColumnsDatas[i] != null)
							ColumnsDatas[i] = (decimal)ColumnsDatas[i] / ColumnsDividers[i];

				//Traiter les colonnes dynamiques
				int indexfirst;
				bool somedata;
				object[] passed;
				int MaxLength;

				foreach (ColumnParameter param in Set._ColumnsDef)
				{
					try
					{
						indexfirst = param.DataStockIndex;
						// A formula reads the column's NbDataUsed consecutive slots from
						// DataStockIndex and writes its result over the first one. If all inputs
						// are null, the slot is left untouched. Null inputs get the neutral value
						// unless FormulaHandleNull is set.
						if (param.DynFormula != null)
						{
							somedata = false;
							passed = new object[param.NbDataUsed];
							indexfirst = param.DataStockIndex;
							for (int dataIndex = 0; dataIndex < param.NbDataUsed; dataIndex++)
							{
								passed[dataIndex] = ColumnsDatas[indexfirst + dataIndex];
								if (passed[dataIndex] != null)
									somedata = true;
								else
									if (!param.FormulaHandleNull)
										passed[dataIndex] = GetTransformedNullObject(param.Type);
							}
							if (somedata)
								ColumnsDatas[indexfirst] = param.DynFormula.Evaluate(param, passed);

							if (param.DetailsElement != null)
							{
								MaxLength = ColumnsDatas.Count;
								// Each detail value's block gets the same formula. The passed
								// array is reused and overwritten for each block.
								foreach (ColumnParameter.ExtendedInfo ex in param.ExDataInfos)
								{
									indexfirst = ex.DataIndex;
									if (indexfirst >= 0 && indexfirst < MaxLength)
									{
										somedata = false;
										for (int dataIndex = 0; dataIndex < param.NbDataUsed; dataIndex++)
										{
											passed[dataIndex] = ColumnsDatas[indexfirst + dataIndex];
											if (passed[dataIndex] != null)
												somedata = true;
											else
												passed[dataIndex] = GetTransformedNullObject(param.Type);
										}
										if (somedata)
											ColumnsDatas[indexfirst] = param.DynFormula.Evaluate(param, passed);
									}
								}
							}
						}
						// Saves the value after the formula, so RepopulateOriginalData can later
						// undo changes such as Relativize.
						if (param.resolvedNeedOriginalData)
						{
							indexfirst = param.DataStockIndex;
							SafeSetOriginalData(indexfirst, ColumnsDatas[indexfirst]);
							if (param.DetailsElement != null)
							{
								MaxLength = ColumnsDatas.Count;
								foreach (ColumnParameter.ExtendedInfo ex in param.ExDataInfos)
								{
									indexfirst = ex.DataIndex;
									if (indexfirst >= 0 && indexfirst < MaxLength)
										SafeSetOriginalData(indexfirst, ColumnsDatas[indexfirst]);
								}
							}
						}

					}
					catch (Exception ex)
					{
						// Wraps any failure with the column's name and keeps the original
						// exception as the inner one.
						throw new Exception(LoadPack.StringFormat("Erreur à la finalisation de la colonne «{0}»", new object[] { param.ToString() }), ex);
					}
				}
				// Pour libérer de la mémoire
				ColumnsDividers = null;
			}

			/// <summary>
			/// Restores every saved column slot over the whole subtree. A slot that was never saved
			/// comes back null.
			/// </summary>
			public void RepopulateOriginalData()
			{
				Set._ComputeTraitment.CancelCheck();
				int indexfirst, MaxLength;
				foreach (ColumnParameter param in Set._ColumnsDef)
				{
					try
					{
						if (param.resolvedNeedOriginalData)
						{
							indexfirst = param.DataStockIndex;
							ColumnsDatas[indexfirst] = SafeGetOriginalData(indexfirst);
							if (param.DetailsElement != null)
							{
								MaxLength = ColumnsDatas.Count;
								foreach (ColumnParameter.ExtendedInfo ex in param.ExDataInfos)
								{
									indexfirst = ex.DataIndex;
									if (indexfirst >= 0 && indexfirst < MaxLength)
										ColumnsDatas[indexfirst] = SafeGetOriginalData(indexfirst);
								}
							}
						}
					}
					catch (Exception ex)
					{
						throw new Exception(LoadPack.StringFormat("Erreur à la redistribution de la colonne «{0}»", new object[] { param.ToString() }), ex);
					}
				}
				// On continue avec les enfants
				if (Details != null)
				{
					foreach (DataSetLine dsl in Details)
						dsl.RepopulateOriginalData();
				}
				if (Childs != null)
				{
					foreach (DataSetLine dsl in Childs)
						dsl.RepopulateOriginalData();
				}
			}

			public string ToString(bool Format)
			{
				System.Globalization.CultureInfo culture = LoadPack.CurrentCulture;
				// Detail keys have carriage returns shown as "/".
				string displayKey = Key.ToString();
				if (DetailLevel != 0)
					displayKey = displayKey.Replace("\r", "/");
				string level = "";
				if (Format)
					for (int i = Level * 6 + DetailLevel * 3; i > 0; i--)
						level += " ";
				string st = LoadPack.StringFormat("{3}( Niveau {0}, Sous-Niveau {1} ) Clé [{2}] : ",
					new object[] { Level,
					DetailLevel,
					displayKey, level });
				List<object> l = ColumnsDatas;
				object value;
				foreach (ColumnParameter param in Set._ColumnsDef)
				{
					value = l[param.DataStockIndex];
					st += param.Title.ToString();
					if (param.DetailsElement != null)
						st += " (Total";
					st += String.Format(CultureInfo.InvariantCulture, " [{0}] : ", param.Format(value));
					if (param.DetailsElement != null)
					{
						int indexData;
						foreach (object o in param.ExDataInfosSortedKeys)
						{
							indexData = ((param.ExDataInfos[o]).DataIndex);
							if (indexData >= 0 && indexData < l.Count)
								value = l[indexData];
							else
								value = null;
							st += param.DetailsElement.Format(o) + String.Format(CultureInfo.InvariantCulture, " [{0}] : ", param.Format(value));
						}
						// Replaces the trailing " : " of the last detail entry with the closing ")
						// : ".
						st = st.Substring(0, st.Length - 3) + ") : ";
					}
				}

				// Drops the final " : " separator.
				return st.Substring(0, st.Length - 3);
			}

			public override string ToString()
			{
				return ToString(false);
			}

			#region ICloneable
			public object Clone()
			{
				return AutoObject.StaticClone(this);
			}

			public int CompareTo(object obj)
			{
				DataSetLine Ligne = obj as DataSetLine;
				// Compares the keys' string forms, so numeric keys order as text. Example: "10"
				// sorts before "9".
				return Key.ToString().CompareTo(Ligne.Key.ToString());
			}
			#endregion ICloneable

			#region AutoStocker
			public object Clone(Hashtable Analyse)
			{
				return AutoObject.StaticClone(Analyse, this);
			}

			public int CompareTo(Hashtable Analyse, object obj)
			{
				return AutoObject.StaticCompareTo(Analyse, this, obj);
			}
			#endregion AutoStocker

			/// <summary>
			/// Builds the value description used in aggregation error messages, for example
			/// "System.String[abc]".
			/// </summary>
			private string MergeDataIdentifier(object Data)
			{
				if (Data != null)
					return Data.GetType().ToString() + "[" + Data.ToString() + "]";
				else
					return "null";
			}

			/// <summary>
			/// Ajoute une donnée à la ligne suivant le mode de stockage des données spécifiées
			/// </summary>
			/// <param name="DataToMerge"></param>
			/// <param name="lIndex"></param>
			private void _MergeDataEnListe(object DataToMerge, int lIndex)
			{
				// List aggregation: the first value is stored as it is. At the deepest level,
				// differing values are gathered into a List<object> without duplicates; at higher
				// levels any difference collapses the slot to "-". Arrays are flattened and their
				// null elements skipped. Example: "A", "B", then "A" at the deepest level gives a
				// list of A and B.
				if (!(DataToMerge is Array))
				{
					if (ColumnsDatas[lIndex] != null)
					{
						if (!ColumnsDatas[lIndex].Equals(DataToMerge))
						{
							if (Level == Set._nbLevels)
							{
								if (!(ColumnsDatas[lIndex] is List<Object>))
									ColumnsDatas[lIndex] = new List<Object>(new object[] { ColumnsDatas[lIndex] });
								if (!((List<Object>)ColumnsDatas[lIndex]).Contains(DataToMerge))
									((List<Object>)ColumnsDatas[lIndex]).Add(DataToMerge);
							}
							else
								ColumnsDatas[lIndex] = "-";
						}
					}
					else
						ColumnsDatas[lIndex] = DataToMerge;
				}
				else
				{
					foreach (object obj in (Array)DataToMerge)
						if (obj != null)
							_MergeDataEnListe(obj, lIndex);
				}
			}

			private void MergeDatas(object[] Datas)
			{
				// Récupérer les données des options des colonnes avant tout
				foreach (SurveyParameter param in Set._SurveysDef)
				{
					object MergedData = Datas[param.DataIndex];
					if (MergedData != null)
						ColumnsDatas[param.DataStockIndex] = MergedData;
				}

				foreach (ColumnParameter param in Set._ColumnsDef)
				{
					// Ligne d'optimisation pour ne pas faire les colonnes avec détails si non nécessaire
					int pass = 1;
					if (param.DetailsElement != null)
						pass = 2;

					bool someData = false;
					for (int k = 0; k < pass; k++)			//Passe de totaux/Passe de détails
					{
						int indexfirst = param.DataStockIndex;
						if (k == 1) //Détail demandé
						{
							// The detail value sits just before the column's first data. The
							// detail pass runs only if that value is non-null and pass 0 merged
							// something.
							object exData = Datas[param.DataIndex - 1];
							if (exData != null && someData)
							{
								if (!param.ExDataInfos.ContainsKey(exData))
								{
									if (param.ExDataInfos.Count < NbDetailedColumnMax)
									{
										// Each new detail value gets the next free block after all
										// the base data, shared by every line. Example: with
										// _nbDatas 10, no extended data yet and NbDataUsed 2, the
										// first value gets slots 10-11 and the next 12-13.
										param.ExDataInfos.Add(new ColumnParameter.ExtendedInfo(Set._nbDatas + Set._nbExtendedDatas, exData));
										Set._nbExtendedDatas += param.NbDataUsed;
									}
									else
									{
										exData = "¤";
										if (!param.ExDataInfos.ContainsKey(exData))
										{
											param.ExDataInfos.Add(new ColumnParameter.ExtendedInfo(Set._nbDatas + Set._nbExtendedDatas, exData));
											Set._nbExtendedDatas += param.NbDataUsed;
										}
									}
								}
								indexfirst = (param.ExDataInfos[exData]).DataIndex;
								if (indexfirst >= 0)
								{
									int max = indexfirst + param.NbDataUsed;
									// This line's lists are grown to cover the block, since they
									// were sized before the block existed.
									while (ColumnsDatas.Count < max)
									{
										ColumnsDatas.Add(null);
										ColumnsDividers.Add(0);
									}
								}
							}
							else
								pass--; // Pas de données pour les détail on arrête l'envoi
						}

						if (k < pass)
							for (int dataIndex = 0; dataIndex < param.NbDataUsed; dataIndex++)
							{
								object Data = Datas[param.DataIndex + dataIndex];
								int indexsecond = indexfirst + dataIndex;
								if (Data != null)
								{
									someData = true;
									VReportAgregatMode agMode = param.Composantes[dataIndex].AgregatMode;
									if (ColumnsDatas[indexsecond] != null)
									{
										switch (agMode)
										{
											// Invariant keeps the value only while every row
											// agrees, and "-" marks a conflict.
											case VReportAgregatMode.Invariant:
												if (!ColumnsDatas[indexsecond].Equals(Data))
													ColumnsDatas[indexsecond] = "-";
												break;
											case VReportAgregatMode.List:
												_MergeDataEnListe(Data, indexsecond);
												break;
											case VReportAgregatMode.Average:
												// Sum, Average, Maximum and Minimum accept only the
												// listed types; any other type throws with the
												// value, the mode and the column title.
												if (Data is decimal)
													ColumnsDatas[indexsecond] = (decimal)ColumnsDatas[indexsecond] + (decimal)Data;
												else
													throw new UEG_Exception(33554568, MergeDataIdentifier(Data), EnumDescription.ReturnDescription(agMode), param.Title.ToString());
												++ColumnsDividers[indexsecond];
												break;
											case VReportAgregatMode.Maximum:
												if (Data is decimal)
												{
													if ((decimal)Data > (decimal)ColumnsDatas[indexsecond])
														ColumnsDatas[indexsecond] = Datas[param.DataIndex + dataIndex];
												}
												else if (Data is string)
												{
													if (((string)ColumnsDatas[indexsecond]).CompareTo((string)Data) < 0)
														ColumnsDatas[indexsecond] = Data;
												}
												else if (Data is DateTime)
												{
													if (((DateTime)ColumnsDatas[indexsecond]).CompareTo((DateTime)Data) < 0)
														ColumnsDatas[indexsecond] = Data;
												}
												else
													throw new UEG_Exception(33554568, MergeDataIdentifier(Data), EnumDescription.ReturnDescription(agMode), param.Title.ToString());
												break;
											case VReportAgregatMode.Minimum:
												if (Data is decimal)
												{
													if ((decimal)Data < (decimal)ColumnsDatas[indexsecond])
														ColumnsDatas[indexsecond] = Data;
												}
												else if (Data is string)
												{
													if (((string)Data).CompareTo((string)ColumnsDatas[indexsecond]) < 0)
														ColumnsDatas[indexsecond] = Data;
												}
												else if (Data is DateTime)
												{
													if (((DateTime)Data).CompareTo((DateTime)ColumnsDatas[indexsecond]) < 0)
														ColumnsDatas[indexsecond] = Data;
												}
												else
													throw new UEG_Exception(33554568, MergeDataIdentifier(Data), EnumDescription.ReturnDescription(agMode), param.Title.ToString());
												break;
											case VReportAgregatMode.Sum:
												if (Data is decimal)
													ColumnsDatas[indexsecond] = (decimal)ColumnsDatas[indexsecond] + (decimal)Data;
												else
													throw new UEG_Exception(33554568, MergeDataIdentifier(Data), EnumDescription.ReturnDescription(agMode), param.Title.ToString());
												break;
										}
									}
									else
									{
										// The first value is taken as it is, and an Average slot
										// starts its count at 1. Arrays go through list merging
										// whatever the mode.
										switch (agMode) //S'il n'y a pas de données prendre juste celles-ci
										{
											case VReportAgregatMode.Average:
												ColumnsDividers[indexsecond] = 1;
												break;
										}
										if (Data != null && Data is Array)
											_MergeDataEnListe(Data, indexsecond);
										else
											ColumnsDatas[indexsecond] = Data;
									}
								}
							}
					}
				}
			}


			private void AddDetails(object[] Datas)
			{
				// Reads this depth's detail key. A null key stops the chain.
				object detail = Datas[Set._indexDetails + DetailLevel];
				if (detail != null)
				{
					// Ajout des détails
					DataSetLine sousLigne;
					if (Details != null && Details.ContainsKey(detail))
						sousLigne = Details[detail];
					else
					{
						// A detail line keeps the owner's Level and has its depth raised by one.
						// Every created line adds to the set's approximate row count.
						sousLigne = new DataSetLine(Set, this, Level, DetailLevel + 1, detail, Set._nbDatas);
						if (Details == null)
							Details = new DataSetLine.DataSetResults();
						Details.Add(sousLigne);
						Set._nbApproxRow++;
					}
					sousLigne.MergeDatas(Datas);
					// Recurses until the last detail depth. Example: with _nbDetails 2, a line at
					// depth 0 fills depth 1, which fills depth 2 and stops because 1 < 1 is false.
					if (DetailLevel < Set._nbDetails - 1)
						sousLigne.AddDetails(Datas);
				}
			}

			/// <summary>
			/// Ajoute une ligne de donnée dans la liste
			/// </summary>
			/// <param name="Datas">Tableau des colonnes de la ligne complète</param>
			internal bool AddData(object[] Datas, DataRelevance Mode)
			{
				// Returns true when some key along the row's path had no existing line, whether or
				// not one was then created.
				bool val = false;
				if (Set._nbLevels > Level)
				{
					//===On s'occupe des subdivisions
					object NiveauData = Datas[Set._indexLevels + Level];
					// A null key sends the row as Primary into every existing child, whatever the
					// mode, and leaves the return value false.
					if (NiveauData == null)
					{
						if (Childs != null)
							foreach (DataSetLine sousLigne in Childs)
								sousLigne.AddData(Datas, DataRelevance.Primary);
					}
					else
					{
						if (!(NiveauData is Array))
						{
							object LigneSuivante = NiveauData;
							if (Childs != null && Childs.ContainsKey(LigneSuivante))
								val |= Childs[LigneSuivante].AddData(Datas, Mode);
							else
							{
								val = true;
								// Only Primary rows create lines. Other modes just report the
								// missing key through val.
								if (Mode == DataRelevance.Primary)
								{
									DataSetLine nouvelleLigne = new DataSetLine(Set, this, Level + 1, 0, LigneSuivante, Set._nbDatas);
									if (Childs == null)
										Childs = new DataSetLine.DataSetResults();
									Childs.Add(nouvelleLigne);
									Set._nbApproxRow++;
									//Le traitement des données est fait depuis la nouvelle ligne
									//Effectuer un retour incantatoire
									nouvelleLigne.AddData(Datas, Mode);
								}
							}
						}
						else
						{
							// An array key routes the row into one child per element, so the row
							// counts in several groups.
							foreach (object LigneSuivante in (Array)NiveauData)
							{
								if (Childs != null && Childs.ContainsKey(LigneSuivante))
									val |= Childs[LigneSuivante].AddData(Datas, Mode);
								else
								{
									val = true;
									if (Mode == DataRelevance.Primary)
									{
										DataSetLine nouvelleLigne = new DataSetLine(Set, this, Level + 1, 0, LigneSuivante, Set._nbDatas);
										if (Childs == null)
											Childs = new DataSetLine.DataSetResults();
										Childs.Add(nouvelleLigne);
										Set._nbApproxRow++;
										//Le traitement des données est fait depuis la nouvelle ligne
										//Effectuer un retour incantatoire
										nouvelleLigne.AddData(Datas, Mode);
									}
								}
							}
						}
					}

				}
				// Primary and PropertiesOnTotal rows are always merged here. Other modes merge
				// only when every key below already had a line. Example: for path A/B with B
				// missing under A, neither A nor its parent merges the row.
				if (Mode == DataRelevance.Primary || Mode == DataRelevance.PropertiesOnTotal || !val)
				{
					//===Traitement des données actuelles
					MergeDatas(Datas);

					//===Appel récursif sur les premiers détails
					if (Set._nbDetails > 0)
						AddDetails(Datas);
				}
				return val;
			}

			~DataSetLine()
			{
				Dispose();
			}

			public void Dispose()
			{

			}
		}
	}
}
