/*
 * Links a category to the SQL expression that selects its field in a query, with the table
 * replaced by its alias when one is given. Instances sort by the category's localized title.
 */
using System;
using System.Collections.Generic;

namespace Filters.Extractor
{
    public class SQLExtractedCategory : System.IComparable
    {
        public readonly TemplateObjet.ParamsControl.IParamsValues UserParams = null;
        public readonly string SQLQualifiedName = "";
        public readonly ExtractCategory Category = null;
        public readonly string MappedBySubQuery = null;

        public SQLExtractedCategory(TemplateObjet.ParamsControl.IParamsValues UserParams, ExtractCategory BaseCategory, Dictionary<string, string> SQLAlias, string QueryTable, ExtractFieldInfos Field)
        {
            this.UserParams = UserParams;
            Category = BaseCategory;

            string a;

            if (SQLAlias != null && SQLAlias.ContainsKey(QueryTable))
               a = SQLAlias[QueryTable];
            else
               a = QueryTable;

            // Example: table "vente" with alias "v" gives "v.montant" for field "montant". With
            // ExField "year([table].date)" it gives "(year(v.date))", since both the table prefix
            // and "[table]." are replaced by the alias.
            if (Field.ExField == "")
               SQLQualifiedName = a + '.' + Field.Field;
            else
            {
                SQLQualifiedName = '(' + Field.ExField.Replace(QueryTable + ".", a + ".").Replace("[table].", a + ".") + ')';
            }

            MappedBySubQuery = Field.MappedBySubQuery;
        }

        #region IComparable Membres

        /// <summary>
        /// Compares the localized titles with culture-sensitive string ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            return ToString().CompareTo(obj.ToString());
        }

        #endregion

        public override string ToString()
        {
            return Category.ExtractInfos.GetLocalizedTitle(UserParams);
        }
    }
}
