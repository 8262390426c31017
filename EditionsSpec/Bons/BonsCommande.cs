/*
 * Builds the SQL pieces for order slips from the entcde header, ligcde line and detcde detail
 * tables by overriding hooks of the Bons base class, which combines them into its query. The
 * quantity expression depends on the slip type held in _TypeBon. When the SECONDE_UNITE_MONETAIRE
 * flag is set, price columns switch to second-currency values row by row. MultiBonsCommande reuses
 * all of this but keys headers and lines on the entmulti and ligmulti columns, sorts on
 * {NO_CRITMOD} and prints "-" as each line code.
 */
using System;
using VReport;
using System.Data.OleDb;
using VReport.Configuration;
using System.Globalization;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet.ParamsControl;
using Filters;
using DalvaFen;
using VReport.Formaters;

namespace EditionsSpec.Bons
{
    public class BonsCommande : Bons
    {
        #region implémentations de EditionBons

        /// <summary>
        /// Returns the select list together with its FROM clause but without the SELECT keyword.
        /// Every join is a LEFT JOIN, so a header whose store, company, supplier or collection is
        /// missing still yields a row, with nulls in those columns.
        /// </summary>
        protected override string GetEntInfos()
        {
            return "e.code_ent AS code, e.libelle AS lib, e.flag_type AS type, e.maj AS maj, coll.libelle AS collection, date_ent AS datecde, UPPER(e.lastmodif) AS lastmodif, " +
                    GenerateSQLForMag("mag1", "soc1", "pays1") + ", " +
                    GenerateSQLForSoc("soc1", "pays2") + ", " +
                   @"fourn.nom AS fournnom, fourn.adresse1 AS fournadr1, fourn.adresse2 AS fournadr2, fourn.adresse3 AS fournadr3, fourn.code_postal AS fourncp, fourn.ville AS fourncity, 
                   paysf.province AS fournprovince, paysf.pays AS fourncountry, fourn.tel1 AS fourntel1, fourn.fax AS fournfax, fourn.mail_sc AS fournmail " +
                    @"FROM entcde AS e 
                    LEFT JOIN magasin AS mag1 ON (mag1.no_magasin = e.no_magasin) 
                    LEFT JOIN societe AS soc1 ON (soc1.no_societe = mag1.no_societe) 
                    LEFT JOIN pays AS pays1 ON (pays1.no_pays = mag1.no_pays)" +
                    "LEFT JOIN pays AS pays2 ON (pays2.no_pays = soc1.no_pays) " +
                   " LEFT JOIN fournisseur AS fourn ON (fourn.no_fournisseur = e.no_fournisseur) " +
                   "LEFT JOIN pays AS paysf ON (paysf.no_pays = fourn.no_pays) " +
                   "LEFT JOIN collection AS coll ON (coll.no_collection = e.no_collection)";
        }
        /// <summary>
        /// Walks from header to line, detail, article, size label, critmod and modele. Because
        /// these are LEFT JOINs, a header without lines still yields a row whose detail columns are
        /// null.
        /// </summary>
        protected override string GetFromClause()
        {
            return @"entcde AS e 
                    LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) 
                    LEFT JOIN ligcde AS l ON (e.no_entcde = l.no_entcde) 
                    LEFT JOIN detcde AS d ON (l.no_ligcde = d.no_ligcde) 
                    LEFT JOIN article AS art ON (art.no_article = d.no_article) 
                    LEFT JOIN libtaille AS taille ON (taille.no_libtaille = art.no_libtaille) 
                    LEFT JOIN critmod AS crit ON (crit.no_critmod = art.no_critmod) 
                    LEFT JOIN modele AS mod ON (mod.no_modele = crit.no_modele)";
        }
        protected override string GetNoEnt()
        {
            return "e.no_entcde";
        }
        protected override string GetNoLigne()
        {
            return "l.no_ligcde";
        }
        protected override string GetQte()
        {
            // Reliquats subtracts both qt_ann and qt_liv from qt_cde: with qt_cde 10, qt_ann 2 and
            // qt_liv 5 the expression gives 3. Bon and any other type give qt_cde minus qt_ann,
            // which is 8 here. The composite forms are parenthesised so they stay whole when
            // embedded in a larger expression.
            switch (_TypeBon)
            {
                case CronArgsBon.TypeEditionBon.Annulation: return "d.qt_ann";
                case CronArgsBon.TypeEditionBon.Reception : return "d.qt_liv";
                case CronArgsBon.TypeEditionBon.Reliquats: return "(d.qt_cde - d.qt_ann - d.qt_liv)";
                case CronArgsBon.TypeEditionBon.Bon:
                default:
                    return "(d.qt_cde - d.qt_ann)";
            }
        }
        protected override string GetTaille()
        {
            return "taille.ordre";
        }
        protected override string GetPV()
        {
            // The test requires every bit of the flag. The CASE then picks PV2 only for headers
            // with a no_double_monnaie, so one set of slips can mix second-currency and base
            // prices.
            if ((Params & ParamMvtEdition.SECONDE_UNITE_MONETAIRE) == ParamMvtEdition.SECONDE_UNITE_MONETAIRE)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PV2 ELSE d.PV END";
            return "d.PV";
        }
        protected override string GetProduit()
        {
            return "art.no_critmod";
        }
        protected override string GetPA()
        {
            // Applies the same per-row choice as GetPV to the purchase prices PA2 and PA.
            if ((Params & ParamMvtEdition.SECONDE_UNITE_MONETAIRE) == ParamMvtEdition.SECONDE_UNITE_MONETAIRE)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PA2 ELSE d.PA END";
            return "d.PA";
        }

        /// <summary>
        /// Unlike the price hooks, this test enables the survey when DateLiv shares any bit with
        /// Params (&gt; 0).
        /// </summary>
        protected override  void GetOtherSurvey(CultureInfo Culture, ref string Query, Elements<SurveyParameter> Surveys)
        {
            // Expected delivery dates are only surveyed when the slip presents them; the
            // matching column is appended to the query.
            if ((Params & ParamMvtEdition.DateLiv) > 0)
            {
                Surveys.Add(new SurveyDateLiv());
                // Query is passed by ref, so the appended expression, with its leading comma, ends
                // up in the caller's query string.
                Query += ", UPPER(l.date_liv)";
            }
        }
        #endregion 

        #region constructeurs 
        /// <summary>
        /// Selects slips of a collection through code ranges; the other constructor takes explicit
        /// slip numbers. Both only forward to the base class.
        /// </summary>
        public BonsCommande(IParamsValues UserParam, FilterComponent Filter, string no_collection, params CronArgsBon.PlageBon[] CodeBons)
            : base(UserParam, Filter, no_collection, CodeBons)
        {

        }
        public BonsCommande(IParamsValues UserParam, FilterComponent Filter, params string[] NoBons)
            : base(UserParam, Filter, NoBons)
        {

        }
        #endregion

        public override string ToString()
        {
            // Appends the translated word "commande" to the base class name.
            return base.ToString()+ " " + LoadPack.Translate("commande");
        }

        public override VReportFormater CreateDefaultFormater()
        {
            // Binds the PFormatBonCde layout to this instance.
            return new PFormatBonCde(this);
        }
    }
    /// <summary>
    /// Keeps the order-slip tables and the quantity and price rules, but groups on the entmulti and
    /// ligmulti columns instead of the per-slip numbers.
    /// </summary>
    public class MultiBonsCommande : BonsCommande
    {
        #region implémentations de ParamMvtEdition

        protected override void ForceParams()
        {
            // Only this flag is OR-ed in; base.ForceParams is not called in this override.
            this.Params |= ParamMvtEdition.GENERER_DEPUIS_ENTMULTI;
        }
        protected override string GetNoEnt()
        {
            return "e.entmulti";
        }
        protected override string GetNoLigne()
        {
            return "l.ligmulti";
        }
        /// <summary>
        /// The line code reuses the line key l.ligmulti rather than a separate code column.
        /// </summary>
        protected override string GetCodeLigne()
        {
            return GetNoLigne();
        }

        protected override string GetPVS()
        {
            // The selling price comes from the database function RETURNSOLDE for the article at
            // CURRENT_DATE rather than from the detail row.
            return "RETURNSOLDE(art.no_article, CURRENT_DATE, true, true, true, true, '')";
        }
        protected override DataSetSorter GetSort()
        {
            // Sorts rows ascending on the {NO_CRITMOD} field.
            return new DataSetSorter(new DataSetSorter.Descriptor("{NO_CRITMOD}", VReport.Constantes.ReportSortOrder.Ascending));
        }
        #endregion

        #region constructeur
        public MultiBonsCommande(IParamsValues UserParam, FilterComponent Filter, params string[] NoBons)
            : base(UserParam, Filter, NoBons)
        {

        }
        #endregion

        #region implémentations de JasperBon

        /// <summary>
        /// Types the line-code level as text and hooks its label handler, so every label reads "-".
        /// </summary>
        protected override void FinishCodeLigneLevel(LevelParameter level)
        {
            level.Type = VReport.Constantes.ElementFieldType.Texte;
            level.GetLibelle += new ElementParameter.GetLibelleHandler(level_GetLibelle);
        }

        void level_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            // Every call sets the same label, built from 0 and "-", whatever Source or Data hold.
            Libelle = new ElementParameter.ElementLib(0, "-");
        }

        #endregion
    }
}
