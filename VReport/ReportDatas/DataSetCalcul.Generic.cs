/*
 * Computes per-column results over report data-set lines, and subclasses supply the actual
 * computation through the two abstract hooks. Lines are grouped by level and detail level, and by
 * detail key when the detail level is above zero. For every group, OnDataSetCalculInit creates a
 * context and a pass count, and each matching line is then fed to OnDataSetCalculPass once per
 * pass. Both entry points repeat this for the column's main data index and for each extended data
 * index that is not negative.
 */
using System.Collections;
using System.Collections.Generic;

using VReport.Configuration;
using TemplateObjet;

namespace VReport.ReportDatas {
	/// <summary>
	/// T is the per-group context that the init hook creates and every pass of that group receives.
	/// </summary>
	public abstract class DataSetCalcul<T> : DataSetCalcul {
		public DataSetCalcul (DataSet set, ColumnParameter column) : base (set, column) {}

		public override void CalculOnSameContext (ProgressTraitment CalculTraitment, List<DataSetLine> publishingList) {
			_CalculOnSameContext (CalculTraitment, publishingList, _Column.DataStockIndex);
			if (_Column.DetailsElement != null) {
				foreach (ColumnParameter.ExtendedInfo info in _Column.ExDataInfos) {
					if (info.DataIndex < 0) continue;
					_CalculOnSameContext (CalculTraitment, publishingList, info.DataIndex);
				}
			}
		}

		void _CalculOnSameContext (ProgressTraitment CalculTraitment, IEnumerable publishingList, int dataStockIndex) {
			if (publishingList == null)
				return;

			int iLevel;
			// Levels and detail levels are walked from the highest index down to zero, so with two
			// level definitions the outer loop visits 2, 1, then 0.
			for (iLevel = _Set._LevelsDef.Length; iLevel >= 0; iLevel--) {
				int iDetailLevel;
				for (iDetailLevel = _Set._DetailsDef.Length; iDetailLevel >= 0; iDetailLevel--) {
					if (iDetailLevel != 0) {
						// Each detail key of the total level starts its own group; keys are typed
						// object, so the key test below matches by reference.
						foreach (DataSetLine keyLine in _Set._TotalLevel.Details) {
							if (keyLine.DetailLevel != iDetailLevel) continue;
							object currentKey = keyLine.Key;
							T contextData;
							int dataStockCount = OnDataSetCalculInit (out contextData);
							int noPass;
							// A pass count of zero or less from the init hook means no line of the
							// group is visited.
							for (noPass = 1; noPass <= dataStockCount; noPass++) {
								int pass = noPass;
								foreach (DataSetLine line in publishingList) {
									CalculTraitment.CancelCheck ();
									object data = line.ColumnsDatas [dataStockIndex];
									if (line.Level != iLevel) continue;
									if (line.DetailLevel != iDetailLevel) continue;
									if (line.Key != currentKey) continue;
									OnDataSetCalculPass (line, dataStockIndex, contextData, noPass);
								}
							}
						}
					} else {
						T contextData;
						int dataStockCount = OnDataSetCalculInit (out contextData);
						int noPass;
						for (noPass = 1; noPass <= dataStockCount; noPass++) {
							int pass = noPass;
							foreach (DataSetLine line in publishingList) {
								CalculTraitment.CancelCheck ();
								object data = line.ColumnsDatas [dataStockIndex];
								if (line.Level != iLevel) continue;
								if (line.DetailLevel != iDetailLevel) continue;
								if (iDetailLevel == 0)
									OnDataSetCalculPass (line, dataStockIndex, contextData, noPass);
							}
						}
					}

				}
			}
		}



		public override void CalculOnLevelContext (ProgressTraitment CalculTraitment, List<DataSetLine> publishingList) {
			if (publishingList == null || publishingList.Count < 1) return;
			// Only the first line is taken as the root; deeper lines are reached by recursing into
			// Childs.
			_CalculOnLevelContext (CalculTraitment, new DataSetLine [] { publishingList [0] }, _Column.DataStockIndex);
			if (_Column.DetailsElement != null) {
				foreach (ColumnParameter.ExtendedInfo info in _Column.ExDataInfos) {
					if (info.DataIndex < 0) continue;
					_CalculOnLevelContext (CalculTraitment, new DataSetLine [] { publishingList [0] }, info.DataIndex);
				}
			}
		}

		void _CalculOnLevelContext (ProgressTraitment CalculTraitment, IEnumerable publishingList, int dataStockIndex) {
			if (publishingList == null)
				return;
			// Each list of sibling lines is calculated as its own context before descending, so
			// one group never mixes lines from different parents.
			_CalculOnSameContext (CalculTraitment, publishingList, dataStockIndex);
			foreach (DataSetLine line in publishingList)
				if (line.Childs != null)
					_CalculOnLevelContext (CalculTraitment, line.Childs, dataStockIndex);
		}


		/// <summary>
		/// Returns the number of passes and creates the context shared by all passes of one group.
		/// </summary>
		protected abstract int OnDataSetCalculInit (out T contextData);
		protected abstract void OnDataSetCalculPass (DataSetLine dataLine, int dataStockIndex, T contextData, int noPass);
	}
}
