/*
 * Serves rows held in an in-memory list through the generic connector interface. Callers fill the
 * list with Add and empty it with ClearData. Each such change, and each new sort request through
 * OnSort, clears a flag, so the next OnFetchDatas sorts the whole list once before copying out the
 * requested page. All list and flag access happens under a lock on the list, which Sort re-enters
 * from inside OnFetchDatas.
 */
using System;
using System.Collections.Generic;
using ManagedReports.Elements;
using RepMetier;
using RepGestionBase;
using VReport.Constantes;
using web_ui.Base;

namespace web_ui.Connectors
{
    public class MemConnector : GenericConnector
    {
        /// <summary>
        /// Counts every stored row, not just the fetched page.
        /// </summary>
        public override int TotalRows { get { return _Datas.Count; } }

        /// <summary>
        /// Takes the business context, element library and rights from the HTTP context and its
        /// session, then defers to the other constructor.
        /// </summary>
        public MemConnector(HTTPContext httpContext, ConnectorDesc listDescription)
            : this(httpContext.MetierEnv, httpContext.Session.ElementsLibrary, httpContext.ElementRights, listDescription)
        {
        }

        private readonly List<MetierData> _Datas = new List<MetierData>();
        /// <summary>
        /// True only while the list order matches the current sort fields; any add, clear or sort
        /// request sets it back to false.
        /// </summary>
        private bool _Sorted = false;
        public MemConnector(ContexteMetier context, EMElementLibrary library, EMElementsRightsCatalog.EMElementsRights libraryRights, ConnectorDesc listDescription)
            : base(context, library, libraryRights, listDescription)
        {
        }

        protected override void OnSort(EMElementLibrary library, SComputedField[] sortElements)
        {
            lock (_Datas)
            {
                base.OnSort(library, sortElements);
                // Sorting is lazy: marking the list unsorted makes the next page fetch apply the
                // new order.
                _Sorted = false;
            }
        }

        protected override MetierData OnFetchTotal(ContexteMetier context)
        {
            // This connector supplies no totals row.
            return null;
        }

        private void Sort(ContexteMetier context)
        {
            lock (_Datas)
            {
                if (SortingFields != null)
                {
                    // Compares field by field in SortingFields order, where the first field on
                    // which two rows differ decides and 0 means all fields tie. List.Sort is not
                    // stable, so tied rows may change relative order.
                    _Datas.Sort((md1, md2) =>
                    {
                        if (SortingFields != null)
                        {
                            foreach (var sc in SortingFields)
                            {
                                // A descending field flips the sign of its result.
                                int orderMul = 1;
                                if (!sc.Ascending)
                                    orderMul = -1;

                                object v1 = md1.GetElement(sc.Element.UID, sc.Element.SQLField.SQLField);
                                object v2 = md2.GetElement(sc.Element.UID, sc.Element.SQLField.SQLField);
                                // A row with a value sorts before one without, so nulls come last
                                // ascending and first descending; two nulls tie and fall through
                                // to the next field.
                                if (v1 != null && v2 == null)
                                    return -1 * orderMul;
                                else if (v2 != null && v1 == null)
                                    return 1 * orderMul;
                                else if (v1 != null && v2 != null)
                                {
                                    int cr = 0;
                                    if (sc.LibQuerySelected != null)
                                    {
                                    }
                                    else
                                    {
                                        switch (sc.Element.Type)
                                        {
                                            // Numeric field types compare as decimals, so 9 sorts
                                            // before 10; other types compare as strings, where
                                            // "10" sorts before "9".
                                            case ElementFieldType.UnitPrice:
                                            case ElementFieldType.Quantity:
                                            case ElementFieldType.Multiplic:
                                            case ElementFieldType.Money:
                                            case ElementFieldType.Percentage:
                                                cr = Convert.ToDecimal(v1).CompareTo(Convert.ToDecimal(v2));
                                                break;
                                            default:
                                                cr = Convert.ToString(v1).CompareTo(Convert.ToString(v2));
                                                break;
                                        }
                                    }

                                    if (cr != 0)
                                        return cr * orderMul;
                                }
                            }
                        }

                        return 0;
                    });
                }

                _Sorted = true;
            }
        }

        protected override List<MetierData> OnFetchDatas(ContexteMetier context, int start, int len)
        {
            List<MetierData> dl = new List<MetierData>();
            lock (_Datas)
            {
                if (!_Sorted) Sort(context);

                // Clamps the page to the list end, and a negative len returns everything from
                // start. Example: with 10 rows, start 4 and len 3 give rows 4 to 6, while start 8
                // and len 5 give rows 8 and 9.
                int end = _Datas.Count;
                if (len >= 0 && end > start + len)
                    end = start + len;

                for (int i = start; i < end; i++)
                    dl.Add(_Datas[i]);
            }

            return dl;
        }

        public void ClearData()
        {
            lock (_Datas)
            {
                _Datas.Clear();
                _Sorted = false;
            }
        }

        public void Add(params MetierData[] datas)
        {
            // Forwards to the enumerable overload so both share one locked path.
            Add((IEnumerable<MetierData>)datas);
        }

        public void Add(IEnumerable<MetierData> datas)
        {
            lock (_Datas)
            {
                foreach (var md in datas)
                    _Datas.Add(md);

                // Appended rows break the order, so the next fetch sorts again.
                _Sorted = false;
            }
        }
    }
}
