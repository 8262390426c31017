/*
 * Finds reference prices and tax factors for an article whose price must be guessed. GuessPrice
 * first reads the articles of the given critmod in the given store, taking the one whose size
 * order is nearest to the requested libtaille; if that yields no usable price, it widens to all
 * critmods of the same modele across stores. Both reads share ReadPrix_DatasTraitment, which hands
 * an InfoArticle back through the reader's ContextReturnData. GuessPrice runs on the inherited
 * _SqlConnection.
 */
using System;
using System.Text;
using System.Data;

using LoadResources;

using TemplateObjet;

using DalvaFen;
using RepGestionSQL;

namespace RepGestionBase.Utilitaire
{
    public abstract class MAJGenericPrix: MAJGeneric
    {
        #region InfoArticle

        /// <summary>
        /// Price set for one article; ReadPrix_DatasTraitment always sets pa2, pahc2 and pv2 to
        /// zero, and taxe1 and taxe2 hold multipliers rather than rates.
        /// </summary>
        protected class InfoArticle
        {
            public String no_article;
            public decimal pa;
            public decimal pahc;
            public decimal pa2;
            public decimal pahc2;
            public decimal pva;
            public decimal pvb;
            public decimal pvc;
            public decimal pvd;
            public decimal pve;
            public decimal pvf;
            public decimal pv2;
            public decimal taxe1;
            public decimal taxe2;

            public InfoArticle()
            {
            }
        }

        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; null comes back as
        /// null, which AppendFormat writes as empty text.
        /// </summary>
        private static string EchappeSQL(string Valeur)
        {
            if (Valeur == null)
                return null;
            return Valeur.Replace("'", "''");
        }

        /// <summary>
        /// Returns the closest matching price set for the critmod, store and size, with tax factors
        /// in force on DatesTaxes.
        /// </summary>
        protected InfoArticle GuessPrice(String No_Critmod, string No_Magasin, string No_LibTaille, DateTime DatesTaxes)
        {
            StringBuilder SqlTxt = new StringBuilder();

            //On récupère les infos du critmod passé en parametre
            SqlTxt.Append("SELECT a.no_article, a.no_magasin, a.no_critmod, t.ordre, a.pa, a.pa_hc, a.pva, a.pvb, a.pvc, a.pvd, a.pve, a.pvf, 1 + COALESCE(tt1.taux, 0), 1 + COALESCE(tt2.taux, 0) ");
            // Columns 12 and 13 are 1 plus the rate in force on DatesTaxes for tax order 1 and 10
            // of the model's tax group in the store's country; with no matching rate the factor is
            // 1, and a rate of 0.2 gives 1.2.
            SqlTxt.Append("FROM article AS a LEFT JOIN libtaille AS t ON (t.no_libtaille = a.no_libtaille) ");
            SqlTxt.AppendFormat("LEFT JOIN libtaille AS ot ON (ot.no_libtaille = '{0}') ", EchappeSQL(No_LibTaille));
            SqlTxt.Append("LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ");
            SqlTxt.Append("LEFT JOIN modele AS mod ON (mod.no_modele = c.no_modele) ");
            SqlTxt.Append("LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin) ");
            SqlTxt.Append("LEFT JOIN taxe AS t1 ON (t1.no_groupe_taxe = mod.no_groupe_taxe AND t1.no_pays = mag.no_pays AND t1.ordre = 1) ");
            SqlTxt.Append("LEFT JOIN taxe AS t2 ON (t2.no_groupe_taxe = mod.no_groupe_taxe AND t2.no_pays = mag.no_pays AND t2.ordre = 10) ");
            SqlTxt.AppendFormat("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = t1.no_taxe AND tt1.date_debut <= '{0}' AND tt1.date_fin > '{0}') ", StringSQL.FormatSQLDate(DatesTaxes));
            SqlTxt.AppendFormat("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = t2.no_taxe AND tt2.date_debut <= '{0}' AND tt2.date_fin > '{0}') ", StringSQL.FormatSQLDate(DatesTaxes));
            // Sorting by distance of size order puts the nearest size first: for a requested order
            // 3 and rows with orders 1, 4 and 5 the distances are 2, 1 and 2, so the order-4 row
            // comes first.
            SqlTxt.AppendFormat("WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}' ORDER BY ABS(t.ordre - ot.ordre)", EchappeSQL(No_Critmod), EchappeSQL(No_Magasin));

            SQLDirectReader ReadMat = new SQLDirectReader(this._SqlConnection, SqlTxt.ToString());
            ReadMat.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.ReadPrix_DatasTraitment);
            ReadMat.Execute();
            // The handler stores its result in ContextReturnData during Execute.
            InfoArticle Info = (InfoArticle)ReadMat.ContextReturnData;

            // Falls back when there is no result or when pa or pva is zero; a read with no rows
            // still yields an InfoArticle whose fields are all zero, so it falls back too.
            if ((Info == null) || (Info.pa == 0) || (Info.pva == 0))
            {
                SqlTxt = new StringBuilder();

                //On récupère les infos des critmods du même modèle
                SqlTxt.Append("SELECT a.no_article, a.no_magasin, a.no_critmod, t.ordre, a.pa, a.pa_hc, a.pva, a.pvb, a.pvc, a.pvd, a.pve, a.pvf, 1 + COALESCE(tt1.taux, 0), 1 + COALESCE(tt2.taux, 0) ");
                SqlTxt.Append("FROM article AS a LEFT JOIN libtaille AS t ON (t.no_libtaille = a.no_libtaille) ");
                SqlTxt.Append("LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ");
                SqlTxt.Append("LEFT JOIN modele AS mod ON (mod.no_modele = c.no_modele) ");
                SqlTxt.Append("LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin) ");
                SqlTxt.Append("LEFT JOIN taxe AS t1 ON (t1.no_groupe_taxe = mod.no_groupe_taxe AND t1.no_pays = mag.no_pays AND t1.ordre = 1) ");
                SqlTxt.Append("LEFT JOIN taxe AS t2 ON (t2.no_groupe_taxe = mod.no_groupe_taxe AND t2.no_pays = mag.no_pays AND t2.ordre = 10) ");
                SqlTxt.AppendFormat("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = t1.no_taxe AND tt1.date_debut <= '{0}' AND tt1.date_fin > '{0}') ", StringSQL.FormatSQLDate(DatesTaxes));
                SqlTxt.AppendFormat("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = t2.no_taxe AND tt2.date_debut <= '{0}' AND tt2.date_fin > '{0}') ", StringSQL.FormatSQLDate(DatesTaxes));
                SqlTxt.AppendFormat("LEFT JOIN libtaille AS ot ON (ot.no_libtaille = '{0}') ", EchappeSQL(No_LibTaille));
                // Widens to every critmod of the same modele in any store, ranked by nearest store
                // number, then nearest size order, then nearest critmod number. This second result
                // is returned even if its prices are zero.
                SqlTxt.AppendFormat("WHERE c.no_modele IN (SELECT m.no_modele FROM critmod AS m WHERE m.no_critmod = '{0}') ORDER BY ABS(a.no_magasin - '{1}'), ABS(t.ordre - ot.ordre), ABS(a.no_critmod - '{0}')", EchappeSQL(No_Critmod), EchappeSQL(No_Magasin));

                ReadMat = new SQLDirectReader(this._SqlConnection, SqlTxt.ToString());
                ReadMat.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.ReadPrix_DatasTraitment);
                ReadMat.Execute();
                Info = (InfoArticle)ReadMat.ContextReturnData;
            }

            return Info;
        }

        /// <summary>
        /// Only the first row is read because of the break, so the ORDER BY ranking decides which
        /// article is used. A new InfoArticle is stored in every case, even when there are no rows.
        /// </summary>
        private void ReadPrix_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            InfoArticle Info = new InfoArticle();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                Info.pa = SqlDataResult.DataReader.GetDecimal(4);
                Info.pahc = SqlDataResult.DataReader.GetDecimal(5);
                Info.pva = SqlDataResult.DataReader.GetDecimal(6);
                Info.pvb = SqlDataResult.DataReader.GetDecimal(7);
                Info.pvc = SqlDataResult.DataReader.GetDecimal(8);
                Info.pvd = SqlDataResult.DataReader.GetDecimal(9);
                Info.pve = SqlDataResult.DataReader.GetDecimal(10);
                Info.pvf = SqlDataResult.DataReader.GetDecimal(11);
                Info.pa2 = 0;
                Info.pahc2 = 0;
                Info.pv2 = 0;
                Info.taxe1 = SqlDataResult.DataReader.GetDecimal(12);
                Info.taxe2 = SqlDataResult.DataReader.GetDecimal(13);
                break;
            }

            Reader.ContextReturnData = Info;
        }
    }
}
