/*
 * Orders the tables so that each one follows the tables its upward relations point to, then sorts
 * the collection by that order. The order is built in rounds. A round places every table whose
 * referenced tables are already listed and carries the rest into the next round. Trie then ranks
 * tables by their position in the list.
 */
using System;
using System.Collections.Generic;

namespace DalvaFen
{
    partial class InfoTables
    {
        /// <summary>
        /// Names starting with '_' all get rank Count, after every listed table; with the list [a,
        /// b, c], a=0, c=2 and any "_x"=3.
        /// </summary>
        class Trie : System.Collections.IComparer
        {
            Dictionary<String, Int32> _DicTable = new Dictionary<String, Int32>();

            public Trie(List<String> ListTable)
            {
                int Cnt = 0;
                foreach (String S in ListTable)
                {
                    _DicTable.Add(S, Cnt);
                    Cnt++;
                }
            }

            public Int32 Compare(InfoTable x, InfoTable y)
            {
                int ix = _DicTable.Count, iy = _DicTable.Count;
                if (x.Table[0] != '_') ix = _DicTable[x.Table];
                if (y.Table[0] != '_') iy = _DicTable[y.Table];
                return ix.CompareTo(iy);
            }
            #region IComparer Members

            public Int32 Compare(Object x, Object y)
            {
                return Compare((InfoTable)x, (InfoTable)y);
            }
            #endregion
        }

        public override void Sort()
        {
            List<String> ListTableSort = new List<string>();

            InfoTables CopyCategorieLiens = this;

            // copycount0 holds the leftover count from two rounds back. When it equals the current
            // count, the previous round placed nothing, and the current round becomes relaxed.
            int copycount1 = 0;
            int copycount0 = 0;
            do
            {
                InfoTables BackBackup = new InfoTables();
                foreach (InfoTable X in CopyCategorieLiens)
                {
                    if (X.TypeTable == TypeTable.View) continue;

                    Int32 idx = 0;
                    foreach (DescriptionRelation Y in X.RelationMontante)
                    {
                        // Self-references and links to names starting with '_' never hold a table
                        // back.
                        if (Y.ForeignTable[0] == '_' ||
                            Y.ForeignTable == X.Table)
                            continue;

                        // In a relaxed round, a link whose first local column is nullable is
                        // ignored.
                        if (copycount0 == CopyCategorieLiens.Count)
                        {
                            bool NotNull = X.Champs[Y.Index[0]].NotNull;
                            if (!NotNull) continue;
                        }

                        // idx starts at 0, so a table with no counted link is placed. Tables
                        // placed earlier in the same round already count.
                        idx = ListTableSort.IndexOf(Y.ForeignTable);
                        if (idx < 0)
                        {
                            BackBackup.Add(X);
                            break;
                        }
                    }
                    if (idx >= 0)
                    {
                        ListTableSort.Add(X.Table);
                    }
                }
                if (copycount0 == CopyCategorieLiens.Count && BackBackup.Count == CopyCategorieLiens.Count)
                {
                    foreach (InfoTable X in BackBackup)
                        ListTableSort.Add(X.Table);
                    break;
                }
                CopyCategorieLiens = BackBackup;
                copycount0 = copycount1;
                copycount1 = CopyCategorieLiens.Count;

            } while (CopyCategorieLiens.Count != 0);

            // A cycle made only of NOT NULL links is placed as it stands once no round can place
            // anything more.
            base.Sort(new Trie(ListTableSort));
        }

    }
}
