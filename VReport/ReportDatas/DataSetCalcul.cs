/*
 * Abstract base for column calculations over a data set: it holds the set and column given at
 * construction, and subclasses calculate over a list of lines, in the same context or per level.
 */
namespace VReport.ReportDatas
{
    using System.Collections.Generic;
    using global::VReport.Configuration;
    using TemplateObjet;

    public abstract class DataSetCalcul
    {
        protected readonly DataSet _Set = null;
        protected readonly ColumnParameter _Column = null;

        public DataSetCalcul(DataSet set, ColumnParameter column)
        {
            this._Set = set;
            this._Column = column;
        }

        public abstract void CalculOnSameContext(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList);

        public abstract void CalculOnLevelContext(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList);
    }
}
