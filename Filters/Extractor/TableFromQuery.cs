/*
 * A table found in a query: its lower-cased name, its alias and its position, shown as "name AS
 * alias".
 */
using System;

namespace Filters.Extractor
{
    public class TableFromQuery
    {
        public readonly string Table;
        public string Alias;
        public readonly int Order;

        internal TableFromQuery(string t, string a, int o)
        {
            Table = t.ToLower();
            Alias = a;
            Order = o;
        }

        public override string ToString()
        {
            return Table + " AS " + Alias;
        }
    }

}
