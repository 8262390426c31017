/*
 * Builds the SQL pieces for movement slips from the entmvt header, ligmvt line and detmvt detail
 * tables, overriding the same Bons hooks as the order slips. The quantity is always d.qt_liv. The
 * purchase price is chosen by priority: second-currency values first, then PAMP, then the detail
 * value. ForceParams always adds DISTINCT_ENT. MultiBonsLivraison adds GENERER_DEPUIS_ENTMULTI on
 * top, keys on entmulti and ligmulti, and shows "-" as the line code.
 */
using System;
using VReport;
using System.Data.OleDb;
using VReport.Configuration;
using Filters;
using DalvaFen;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet.ParamsControl;

namespace EditionsSpec.Bons
{
    public class BonsLivraison : Bons
    {
        #region implémentations de EditionBons

        /// <summary>
        /// Works like the order header query but over entmvt, adding frais and returning date_ent
        /// as dateliv. The LEFT JOINs keep headers whose store, supplier or collection is missing.
        /// </summary>
        protected override string GetEntInfos()
        {
            return "e.code_ent AS code, e.libelle AS lib, e.flag_type AS type, e.maj AS maj, coll.libelle AS collection, date_ent AS dateliv, frais AS frais, UPPER(e.lastmodif) AS lastmodif, " +
                    GenerateSQLForMag("mag1", "soc1", "pays1") + ", " +
                    GenerateSQLForSoc("soc1", "pays2") + ", " +
                   @"fourn.nom AS fournnom, fourn.adresse1 AS fournadr1, fourn.adresse2 AS fournadr2, fourn.adresse3 AS fournadr3, fourn.code_postal AS fourncp, fourn.ville AS fourncity, 
                   paysf.province AS fournprovince, paysf.pays AS fourncountry, fourn.tel1 AS fourntel1, fourn.fax AS fournfax, fourn.mail_sc AS fournmail " +
                    @"FROM entmvt AS e 
                    LEFT JOIN magasin AS mag1 ON (mag1.no_magasin = e.no_magasin) 
                    LEFT JOIN societe AS soc1 ON (soc1.no_societe = mag1.no_societe) 
                    LEFT JOIN pays AS pays1 ON (pays1.no_pays = mag1.no_pays)" +
                     "LEFT JOIN pays AS pays2 ON (pays2.no_pays = soc1.no_pays)" +
                    @"LEFT JOIN fournisseur AS fourn ON (fourn.no_fournisseur = e.no_fournisseur) 
                    LEFT JOIN pays AS paysf ON (paysf.no_pays = fourn.no_pays) 
                    LEFT JOIN collection AS coll ON (coll.no_collection = e.no_collection)";
        }
        /// <summary>
        /// Detail rows reach the article through detmvt.no_article, then the size label, critmod
        /// and modele. A header without lines still yields one row with null detail values.
        /// </summary>
        protected override string GetFromClause()
        {
            return @"entmvt AS e 
                    LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) 
                    LEFT JOIN ligmvt AS l ON (l.no_entmvt = e.no_entmvt) 
                    LEFT JOIN detmvt AS d ON (l.no_ligmvt = d.no_ligmvt) 
                    LEFT JOIN article AS art ON (art.no_article = d.no_article) 
                    LEFT JOIN libtaille AS taille ON (taille.no_libtaille = art.no_libtaille) 
                    LEFT JOIN critmod AS crit ON (crit.no_critmod = art.no_critmod) 
                    LEFT JOIN modele AS mod ON (mod.no_modele = crit.no_modele)";
        }
        protected override string GetNoEnt()
        {
            return "e.no_entmvt";
        }
        protected override string GetNoLigne()
        {
            return "l.no_ligmvt";
        }
        protected override string GetTaille()
        {
            return "taille.ordre";
        }
        /// <summary>
        /// The sub-family comes from the modele reached through critmod, so it is null when the
        /// article has no critmod.
        /// </summary>
        protected override string GetRFS()
        {
            return "mod.no_sous_famille";
        }
        protected override string GetQte()
        {
            // Returns the same expression whatever _TypeBon holds; unlike the order and transfer
            // slips, there is no type switch here.
            return "d.qt_liv";
        }
        /// <summary>
        /// Returns a condition that holds only for headers whose flag_type is one of the two listed
        /// values, with StringSQL.GenerationIN producing the IN list.
        /// </summary>
        protected override string DoNotFilterQtyOnFlag()
        {
            return string.Format("e.flag_type IN ({0})",
                StringSQL.GenerationIN(new int[] { 257, 256 }));
        }
        protected override string GetPV()
        {
            // Picks PV2 per row when the flag is fully set and the header has a no_double_monnaie.
            if ((Params & ParamMvtEdition.SECONDE_UNITE_MONETAIRE) == ParamMvtEdition.SECONDE_UNITE_MONETAIRE)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PV2 ELSE d.PV END";
            return "d.PV";
        }
        /// <summary>
        /// The selling price comes from RETURNSOLDE for the article at CURRENT_DATE.
        /// </summary>
        protected override string GetPVS()
        {
            return "RETURNSOLDE(art.no_article, CURRENT_DATE, true, true, true, true, '')";
        }
        protected override string GetProduit()
        {
            return "art.no_critmod";
        }
        protected override string GetPA()
        {
            // The order of the tests matters. With both SECONDE_UNITE_MONETAIRE and
            // REPORTER_PAMP_SUR_DETAIL set, the second-currency CASE wins and art.PAMP is not
            // used. PAMP replaces d.PA only when the currency flag is off.
            if ((Params & ParamMvtEdition.SECONDE_UNITE_MONETAIRE) == ParamMvtEdition.SECONDE_UNITE_MONETAIRE)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PA2 ELSE d.PA END";
            else if ((Params & ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL) == ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL)
                return "art.PAMP";
            return "d.PA";
        }

        protected override void ForceParams()
        {
            // DISTINCT_ENT is added before the base class runs its own ForceParams, so any
            // subclass that calls this chain also gets it.
            this.Params |= ParamMvtEdition.DISTINCT_ENT;
            base.ForceParams();
        }
        #endregion

        #region constructeurs

        public BonsLivraison(IParamsValues UserParam, FilterComponent Filter, params string[] NoBons)
            : base(UserParam, Filter, NoBons) 
        {
        }

        public BonsLivraison(IParamsValues UserParam, FilterComponent Filter, string no_collection, params CronArgsBon.PlageBon[] CodeBons)
            : base(UserParam, Filter, no_collection, CodeBons)
        {

        }
        #endregion

        public override string ToString()
        {
            // Returns a fixed translated name; unlike the order slips, it does not include
            // base.ToString().
            return LoadPack.Translate("Bons de mouvement");
        }
    }

    /// <summary>
    /// Groups movement slips on entmulti and ligmulti while keeping the delivered quantities and
    /// price rules of BonsLivraison.
    /// </summary>
    public class MultiBonsLivraison : BonsLivraison
    {
        #region implémentations de ParamMvtEdition

        protected override void ForceParams()
        {
            this.Params |= ParamMvtEdition.GENERER_DEPUIS_ENTMULTI;
            // base.ForceParams here is BonsLivraison's, so DISTINCT_ENT is added as well.
            base.ForceParams();
        }
        protected override string GetNoEnt()
        {
            return "e.entmulti";
        }
        protected override string GetNoLigne()
        {
            return "l.ligmulti";
        }
        protected override string GetCodeLigne()
        {
            // The line code equals the line key l.ligmulti.
            return GetNoLigne();
        }
        protected override DataSetSorter GetSort()
        {
            // Sorts rows ascending on the {NO_CRITMOD} field.
            return new DataSetSorter(new DataSetSorter.Descriptor("{NO_CRITMOD}", VReport.Constantes.ReportSortOrder.Ascending));
        }
        #endregion

        #region constructeur
        public MultiBonsLivraison(IParamsValues UserParam, FilterComponent Filter, params string[] NoBons)
            : base(UserParam, Filter, NoBons)
        {

        }
        #endregion

        #region implémentations de JasperBon

        protected override void FinishCodeLigneLevel(LevelParameter level)
        {
            // Types the level as text and hooks a label handler that turns each line code into
            // "-".
            level.Type = VReport.Constantes.ElementFieldType.Texte;
            level.GetLibelle += new ElementParameter.GetLibelleHandler(level_GetLibelle);
        }

        void level_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            // Sets the same fixed label for any Source or Data.
            Libelle = new ElementParameter.ElementLib(0, "-");
        }

        #endregion
    }
}
