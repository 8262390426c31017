using System;
using System.Collections.Generic;

namespace VReport.Configuration
{
	/// <summary>
	/// Paramètres de tri des données sources du report
	/// </summary>
    [Serializable]
	public class DataSetSorter
	{
		#region Public Members
		/// <summary>
		/// Descripteurs de tri à utiliser
		/// </summary>
		public Descriptor[] SortInformation
		{
			get
			{
				// The getter hands out a copy, so changing the returned array does not touch
				// ToSort; the setter replaces the whole list.
				Descriptor[] d = new Descriptor[ToSort.Count];
				ToSort.CopyTo(d); return d;
			}
			set
			{
				ToSort.Clear();
				// AddRange throws on a null array, so the setter expects an array, which may be
				// empty.
				ToSort.AddRange(value);
			}
		}

		/// <summary>
		/// Descripteurs de tri.
		/// </summary>
		/// <remarks>
		/// En cas d'égalité le second descripteur de list serait pris en compte et ainsi de suite 
		/// </remarks>
		[System.Xml.Serialization.XmlIgnore]
		public readonly List<Descriptor> ToSort = new List<Descriptor>();
		#endregion


		#region Private Members
		/// <summary>
		/// Report sur lequel on se base.
		/// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private ReportDatas.DataSet ParentReportDS = null; 
		#endregion


		#region Construction
		/// <summary>
		/// Constructeur
		/// </summary>
		public DataSetSorter() { }
		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="SortDescriptors"></param>
		public DataSetSorter(params Descriptor[] SortDescriptors)
		{
			ToSort.AddRange(SortDescriptors);
		} 
		#endregion


		#region Public Members
        /// <summary>
        /// Retourne le descripteur de tri associé à une colonne, si celui ci nexiste pas renvoi un Sorter non trié.
        /// </summary>
        /// <param name="UID"></param>
        /// <returns></returns>
        public Descriptor FindDescriptor(string UID)
        {
            // An unknown UID returns a new NotSorted descriptor that is not added to ToSort, so
            // changing it has no effect on sorting.
            foreach (Descriptor desc in ToSort)
            {
                if (desc.ColumnUID == UID)
                    return desc;
            }
            Descriptor d = new Descriptor();
            d.ColumnUID = UID;
            return d;
        }
        /// <summary>
        /// Retourne le descripteur de tri associé à une colonne, si celui ci nexiste pas renvoi un Sorter non trié.
        /// </summary>
        /// <param name="Column"></param>
        /// <returns></returns>
        public Descriptor FindDescriptor(ColumnParameter Column)
        {
            return FindDescriptor(Column.UID);
        }
        /// <summary>
        /// Prépare le Sorter à l'utilisation.
        /// </summary>
        /// <remarks>
        /// Cette fonction doit être appelée après le Report.Init.
        /// </remarks>
        /// <param name="ReportDataSet"></param>
        public void PrepareSort(ReportDatas.DataSet ReportDataSet)
		{
			// Column links are rebuilt from scratch each time; a UID with no matching column
			// leaves Column null, and Sorter then skips that descriptor.
			ParentReportDS = ReportDataSet;			
			foreach (Descriptor sort_descriptor in ToSort)
			{
				sort_descriptor.Column = null;
				if (sort_descriptor.ColumnUID != "")
				{
					foreach (ColumnParameter cd in ParentReportDS._ColumnsDef)
					{
						if (cd.UID == sort_descriptor.ColumnUID)
						{
							sort_descriptor.Column = cd;
							break;
						}
					}
				}
			}
		}

        /// <summary>
        /// Comparison delegate: descriptors are applied in list order and the first non-zero result
        /// wins; 0 when all are equal, skipped or unsorted.
        /// </summary>
        public int Sorter(ReportDatas.DataSetLine Line1, ReportDatas.DataSetLine Line2)
		{
			foreach (Descriptor sort_descriptor in ToSort)
			{
                if (sort_descriptor.Order != Constantes.ReportSortOrder.NotSorted)
				{
					int r = 0;
					if (sort_descriptor.ColumnUID == "")
					{
                        // An empty ColumnUID means "sort on the line key" instead of a column.
                        r = InternalSorterOnKey(sort_descriptor, Line1, Line2);
					}
					else
					{
						// On vire les colonnes inactives
						if (sort_descriptor.Column != null)
						{
                            r = InternalSorter(sort_descriptor, Line1, Line2);
						}
					}
					if (r != 0) return r;
				}
			}
			return 0;
		}
		#endregion


		#region Internal Members
        /// <summary>
        /// The level or detail definition is chosen from Line1 only, so both lines are expected to
        /// belong to the same level.
        /// </summary>
        internal int InternalSorterOnKey(Descriptor sort_descriptor, ReportDatas.DataSetLine Line1, ReportDatas.DataSetLine Line2)
		{
            // En cas de niveau de détail, on ignore la valeur clé étant donné qu'elle est tout le temps différente
            int r = 0;
            // DetailLevel and Level are 1-based; index 0 of each definition array is level 1.
            if (Line1.DetailLevel > 0)
            {
                DetailParameter PDetail = ParentReportDS._DetailsDef[Line1.DetailLevel - 1];
                if (sort_descriptor.Order != Constantes.ReportSortOrder.NotSorted)
                {
                    object i1, i2;
                    if (sort_descriptor.Order == Constantes.ReportSortOrder.Ascending)
                    {
                        // Descending order is done by swapping the operands, not by negating the
                        // result.
                        i1 = Line1.Key; i2 = Line2.Key;
                    }
                    else
                    {
                        i2 = Line1.Key; i1 = Line2.Key;
                    }
                    // Null and DBNull sort first in ascending order and last in descending order.
                    if (i1 == null || i1 is DBNull)
                    {
                        if (i2 == null || i2 is DBNull)
                            return 0;
                        else
                            return -1;
                    }
                    if (i2 == null || i2 is DBNull)
                    {
                        if (i1 == null || i1 is DBNull)
                            return 0;
                        else
                            return 1;
                    }

                    // Reference, CodeBon and Enum keys are compared through OrderKey instead of
                    // their raw value.
                    if (PDetail.Type == Constantes.ElementFieldType.Reference || PDetail.Type == Constantes.ElementFieldType.CodeBon || PDetail.Type == Constantes.ElementFieldType.Enum)
                    {
                        i1 = PDetail.OrderKey(i1);
                        i2 = PDetail.OrderKey(i2);
                    }

                    // Both keys must be IComparable of compatible types, otherwise CompareTo
                    // throws.
                    r = ((IComparable)i1).CompareTo((IComparable)i2);
                    if (r != 0)
                        return r;
                }
            }
            else
            {
                LevelParameter Level = ParentReportDS._LevelsDef[Line1.Level - 1];
                if (sort_descriptor.Order != Constantes.ReportSortOrder.NotSorted)
                {
                    object i1, i2;
                    if (sort_descriptor.Order == Constantes.ReportSortOrder.Ascending)
                    {
                        i1 = Line1.Key; i2 = Line2.Key;
                    }
                    else
                    {
                        i2 = Line1.Key; i1 = Line2.Key;
                    }
                    if (i1 == null || i1 is DBNull)
                    {
                        if (i2 == null || i2 is DBNull)
                            return 0;
                        else
                            return -1;
                    }
                    if (i2 == null || i2 is DBNull)
                    {
                        if (i1 == null || i1 is DBNull)
                            return 0;
                        else
                            return 1;
                    }

                    if (Level.Type == Constantes.ElementFieldType.Reference || Level.Type == Constantes.ElementFieldType.CodeBon || Level.Type == Constantes.ElementFieldType.Enum)
                    {
                        i1 = Level.OrderKey(i1);
                        i2 = Level.OrderKey(i2);
                    }

                    r = ((IComparable)i1).CompareTo((IComparable)i2);
                    if (r != 0)
                        return r;
                }
            }
			return 0;
		}

        internal int InternalSorter(Descriptor sort_descriptor, ReportDatas.DataSetLine Line1, ReportDatas.DataSetLine Line2)
		{
			int r = 0;
			ColumnParameter Column = sort_descriptor.Column;
            Constantes.ReportSortOrder Order = sort_descriptor.Order;
            if (Order != Constantes.ReportSortOrder.NotSorted)
			{
				object i1, i2;
                if (Order == Constantes.ReportSortOrder.Ascending)
                {
                    // Column values are read by the column's DataStockIndex in ColumnsDatas.
                    i1 = Line1.ColumnsDatas[Column.DataStockIndex]; i2 = Line2.ColumnsDatas[Column.DataStockIndex];
                }
                else
                {
                    i2 = Line1.ColumnsDatas[Column.DataStockIndex]; i1 = Line2.ColumnsDatas[Column.DataStockIndex];
                }

				if (i1 == null || i1 is DBNull)
				{
					if (i2 == null || i2 is DBNull)
						return 0;
					else
						return -1;
				}
				if (i2 == null || i2 is DBNull)
				{
					if (i1 == null || i1 is DBNull)
						return 0;
					else
						return 1;
				}

				// Same null and OrderKey rules as key sorting, applied to column values.
				if(Column.Type == Constantes.ElementFieldType.Reference || Column.Type == Constantes.ElementFieldType.CodeBon || Column.Type == Constantes.ElementFieldType.Enum)
				{
					i1 = Column.OrderKey(i1);
					i2 = Column.OrderKey(i2);
				}

				r = ((IComparable)i1).CompareTo((IComparable)i2);
				if (r != 0)
					return r;
			}
			return 0;
		}
        #endregion


		#region Helpers Classes / Structures
		/// <summary>
		/// Descripteur de tri d'une colonne
		/// </summary>
        [Serializable]
		public class Descriptor
		{
            /// <summary>
            /// Ordre de tri
            /// </summary>
			public Constantes.ReportSortOrder Order = Constantes.ReportSortOrder.NotSorted;
            /// <summary>
            /// UID de la colonne
            /// </summary>
			public string ColumnUID = "";
            /// <summary>
            /// Colonne
            /// </summary>
			internal ColumnParameter Column = null;
            /// <summary>
            /// Constructeur
            /// </summary>
            /// <param name="UID">UID de la colonne</param>
            /// <param name="Order">ordre de tri</param>
            public Descriptor(string UID, Constantes.ReportSortOrder Order)
            {
				this.Order = Order;
				this.ColumnUID = UID;
            }
            /// <summary>
            /// Constructeur
            /// </summary>
            public Descriptor()
            {
				// Empty Constructor  
            }
        }
        #endregion
    }

}
