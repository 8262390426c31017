/*
 * Loads the article rows of one critmod and turns each into an InfosArticle tied to its size, its
 * store and that store's country taxes. Either CreateFromBase overload builds the query and
 * registers loadFromNo_DatasTraitment on the reader. It then passes the result list, critmod,
 * stores, size grid and taxes as context, and the handler reads them back by position. ToRArticle
 * turns a loaded article back into a write object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using InfosReaders;
using GestionBase.ClassWrite;
using System.Data;
using RepGestionSQL;
using TemplateObjet;

namespace zenbeVex
{
    public class InfosArticle
    {
        public string No_Article;
        public TLibTaille Taille;
        public SCritMod Critmod;
        public InfosMagasin Magasin;
        public int QteEnStock;
        public int QteVendue;
        public decimal PA;
        public decimal PAHC;
        public decimal Pamp;
        public LTaxes Taxes;
        public decimal PV = 0;

        /// <summary>
        /// Each column gets the alias as a prefix, so these fields can sit beside other tables'
        /// columns. For example, "art" gives art_no_article and art_pv, with pva read as _pv.
        /// CreateFromDataReader looks columns up by these exact names, so the two methods must
        /// change together.
        /// </summary>
        public static string GetSqlFields(string article_alias)
        {
            return String.Format("{0}.no_article AS {0}_no_article, {0}.no_magasin AS {0}_no_magasin, {0}.no_libtaille AS {0}_no_libtaille, {0}.no_critmod AS {0}_no_critmod, {0}.qvt AS {0}_qvt, {0}.stock AS {0}_stock, {0}.pa AS {0}_pa, {0}.pa_hc AS {0}_pa_hc, {0}.pamp AS {0}_pamp, {0}.pva AS {0}_pv ", article_alias);
        }
        private static string _GetQuery(string No_Critmod)
        {
            StringBuilder sRetour = new StringBuilder();
            sRetour.AppendFormat("SELECT {0} ", GetSqlFields("art"));

            sRetour.Append("FROM article AS art ");

            // Single quotes are doubled to keep the value inside the SQL literal. A null critmod
            // formats as an empty string, giving no_critmod = ''.
            sRetour.AppendFormat("WHERE art.no_critmod = '{0}'", No_Critmod == null ? null : No_Critmod.Replace("'", "''"));

            return sRetour.ToString();
        }

        public static InfosArticle[] CreateFromBase(ProgressTraitment LoadingTraitment, RepGestionSQL.ISqlConnectionsPool SqlPool, SCritMod Critmod, IEnumerable<InfosMagasin> Magasins, IEnumerable<LTaxes> taxes, TGrille_Taille Grille_Tailles, string NoTarification)
        {
            SQLDirectReader qDataMAJ = new SQLDirectReader(SqlPool, _GetQuery(Critmod.No_Interne));
            List<InfosArticle> Retour = new List<InfosArticle>();
            qDataMAJ.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            // The handler reads ContextDatas[0] to [4] as list, critmod, stores, grid and taxes,
            // so this argument order must not change.
            qDataMAJ.Execute(LoadingTraitment, Retour, Critmod, Magasins, Grille_Tailles, taxes);
            return Retour.ToArray();
        }
        public static InfosArticle[] CreateFromBase(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, SCritMod Critmod, IEnumerable<InfosMagasin> Magasins, IEnumerable<LTaxes> taxes, TGrille_Taille Grille_Tailles)
        {
            SQLDirectReader qDataMAJ = new SQLDirectReader(SqlConnection, _GetQuery(Critmod.No_Interne));
            List<InfosArticle> Retour = new List<InfosArticle>();
            qDataMAJ.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            qDataMAJ.Execute(LoadingTraitment, Retour, Critmod, Magasins, Grille_Tailles, taxes);
            return Retour.ToArray();
        }

        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosArticle> Retour = (List<InfosArticle>)Reader.ContextDatas[0];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                InfosArticle NewInfosArticle = CreateFromDataReader("art", "ptar", (IEnumerable<InfosMagasin>)Reader.ContextDatas[2], (TGrille_Taille)Reader.ContextDatas[3], (IEnumerable<LTaxes>)Reader.ContextDatas[4] , SqlDataResult.DataReader);
                // Critmod is set here, not in CreateFromDataReader. Articles built by calling that
                // method directly keep a null Critmod, and ToRArticle then fails on
                // Critmod.No_Interne.
                NewInfosArticle.Critmod = (SCritMod)Reader.ContextDatas[1];
                Retour.Add(NewInfosArticle);
            }
        }
        public static InfosArticle CreateFromDataReader(string article_alias, string prixtarification_alias, IEnumerable<InfosMagasin> Magasins, TGrille_Taille Grille_Tailles, IEnumerable<LTaxes> listeTaxes, IDataReader DataReader)
        {
            InfosArticle Retour = new InfosArticle();
            Retour.No_Article = DataReader.GetString(DataReader.GetOrdinal(article_alias + "_no_article"));
            Retour.PA = DataReader.GetDecimal(DataReader.GetOrdinal(article_alias + "_pa"));
            Retour.PAHC = DataReader.GetDecimal(DataReader.GetOrdinal(article_alias + "_pa_hc"));
            Retour.Pamp = DataReader.GetDecimal(DataReader.GetOrdinal(article_alias + "_pamp"));
            Retour.QteEnStock = DataReader.GetInt32(DataReader.GetOrdinal(article_alias + "_stock"));
            Retour.QteVendue = DataReader.GetInt32(DataReader.GetOrdinal(article_alias + "_qvt"));
            Retour.PV = DataReader.GetDecimal(DataReader.GetOrdinal(article_alias + "_pv"));
            // The size is resolved through the grid's LibTailles by the row's no_libtaille.
            Retour.Taille = Grille_Tailles.LibTailles.RetClassWrite(DataReader.GetString(DataReader.GetOrdinal(article_alias + "_no_libtaille")));

            string NoMagasin = DataReader.GetString(DataReader.GetOrdinal(article_alias + "_no_magasin"));
            // The first store whose NoMagasin equals the row's store is used. Magasins must
            // contain it, because the tax lookup below reads Magasin.Pays.
            foreach (InfosMagasin mag in Magasins)
            {
                if (mag.NoMagasin == NoMagasin)
                {
                    Retour.Magasin = mag;
                    break;
                }
            }
            //retrouver les taxes, si il y a
            Retour.Taxes = new LTaxes();
            // Taxes default to an empty LTaxes. The first entry whose Pays_Ref matches the store's
            // country replaces it.
            foreach (LTaxes tax in listeTaxes)
            {
                if (tax.Pays_Ref == Retour.Magasin.Pays.NoPays)
                {
                    Retour.Taxes = tax;
                    break;
                }
            }
            return Retour;
        }

        /// <summary>
        /// Copies the article number, size, critmod and store numbers plus PA, PA_HC and PVA.
        /// ForceNew is called after the keys are set. Pamp, stock, quantity sold and taxes are not
        /// carried over.
        /// </summary>
        public RArticle ToRArticle()
        {
            RArticle Retour = new RArticle();
            Retour.SetNoArticle(No_Article);
            Retour.No_LibTaille = Taille.No_Interne;
            Retour.No_Critmod = Critmod.No_Interne;
            Retour.No_Magasin = Magasin.NoMagasin;
            Retour.ForceNew();
            Retour.PA = PA;
            Retour.PA_HC = PAHC;
            Retour.PVA = PV;
            return Retour;
        }
    }
}
