/*
 * Wraps one data row for label printing: a map from field ID to column index, the row's values,
 * and how many labels the row asks for. GetData throws for an unknown ID, while SecureGetData
 * returns an empty string, which is the call Etiquette.Render uses.
 */
using System;
using System.Collections.Generic;

namespace VReport.Etiquette
{
    public class EtiquetteData
    {
        private Dictionary<int, int> _MappageID_NoColumn = null;
        private Object[] _Results = null;

        /// <summary>
        /// Returns a new empty instance each time, with no map and Qty 0; IsNone detects it by the
        /// missing map.
        /// </summary>
        public static EtiquetteData None
        {
            get { return new EtiquetteData(null, null, 0); }
        }
        public readonly int Qty = 1;
        public bool IsNone
        {
            get { return _MappageID_NoColumn == null; }
        }

        public EtiquetteData(Dictionary<int, int> MapDictionnary, Object[] Results, int Qty)
        {
            _MappageID_NoColumn = MapDictionnary;
            _Results = Results;
            this.Qty = Qty;
        }

        public Object GetData(int IDColumn)
        {
            if (this._MappageID_NoColumn == null || !this._MappageID_NoColumn.ContainsKey(IDColumn))
                throw new KeyNotFoundException();
            return this._Results[this._MappageID_NoColumn[IDColumn]];
        }

        /// <summary>
        /// Reads by raw column index without going through the ID map.
        /// </summary>
        public Object GetResultData(int DataIndex)
        {
            return this._Results[DataIndex];
        }

        /// <summary>
        /// Same lookup as GetData, but a missing map or ID yields "" instead of an exception.
        /// </summary>
        public Object SecureGetData(int IDColumn)
        {
            if (this._MappageID_NoColumn == null || !this._MappageID_NoColumn.ContainsKey(IDColumn))
                return "";
            return this._Results[this._MappageID_NoColumn[IDColumn]];
        }
    }
}
