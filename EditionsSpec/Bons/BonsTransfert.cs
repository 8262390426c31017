/*
 * Builds the SQL pieces for transfer slips from the enttra header, ligtra line and dettra detail
 * tables. Each line names two stores (no_magasinc, no_magasind), and each detail carries c- and
 * d-suffixed articles, prices and taxes. Three public flags, read from user parameters in both
 * constructors, steer the price hooks. PrixReception picks the c-suffixed columns over the
 * d-suffixed ones, and PrixHT divides selling prices by the matching tax column.
 * PrixAchatsSurPreuveTransfert hides purchase prices on Reception slips. ConstructSqlQuery
 * retitles price columns after the base query is built. AddSomeColumns appends hidden
 * purchase-total and tax columns whose SQL follows the same side choice.
 */
using System;
using System.Linq;
using VReport;
using System.Data.OleDb;
using VReport.Configuration;
using Filters;
using DalvaFen;
using System.Globalization;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet.ParamsControl;
using VReport.Formaters;
namespace EditionsSpec.Bons
{
    public class BonsTransfert : Bons
    {
        #region implémentations de EditionBons

        /// <summary>
        /// When true, the price hooks, the tax columns and the mag join use the c-suffixed columns;
        /// otherwise they use the d-suffixed ones.
        /// </summary>
        public bool PrixReception ;
        /// <summary>
        /// When true, selling prices are divided by the matching tax column and the {PVU} and
        /// {PVTU} titles are changed.
        /// </summary>
        public bool PrixHT  ;
        /// <summary>
        /// Both constructors replace the initial true with the BTI_PAsurPreuve parameter. When it
        /// is false, CanShowPA returns false for Reception slips.
        /// </summary>
        public bool PrixAchatsSurPreuveTransfert = true; 
        /// <summary>
        /// Unlike the other slips, this query starts from ligtra and joins enttra onto it, giving
        /// one row per transfer line. Each row carries both stores, with their company and
        /// countries joined under separate aliases.
        /// </summary>
        protected override string GetEntInfos()
        {
            return @"e.code_ent AS code, e.libelle AS lib, coll.libelle AS collection, date_ent AS datetra, UPPER(e.lastmodif) AS lastmodif, e.maj AS maj, " +
                GenerateSQLForMag("magd", "socd", "paysd") + ", " +
                    GenerateSQLForSoc("socd", "payssd") + ", " +
                    GenerateSQLForMag("magc", "socc", "paysc") + ", " +
                    GenerateSQLForSoc("socc", "payssc") +
                   @" FROM ligtra AS l 
                    LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) 
                    LEFT JOIN magasin AS magd ON (magd.no_magasin = l.no_magasind) 
                    LEFT JOIN societe AS socd ON (socd.no_societe = magd.no_societe) 
                    LEFT JOIN pays AS paysd ON (paysd.no_pays = magd.no_pays)" +
                "LEFT JOIN pays AS payssd ON (payssd.no_pays = socd.no_pays)" +
                    @"LEFT JOIN magasin AS magc ON (magc.no_magasin = l.no_magasinc) 
                    LEFT JOIN societe AS socc ON (socc.no_societe = magc.no_societe) 
                    LEFT JOIN pays AS paysc ON (paysc.no_pays = magc.no_pays)" +
                "LEFT JOIN pays AS payssc ON (payssc.no_pays = socc.no_pays)" +
                    @"LEFT JOIN collection AS coll ON (coll.no_collection = e.no_collection)";
        }
        protected override string GetFromClause()
        {
            // The mag alias joins the store of the chosen side, so GetNoMonnaie's mag.no_monnaies
            // follows PrixReception too.
            String filterMag;
            if (PrixReception)
                filterMag = "l.no_magasinc";
            else
                filterMag = "l.no_magasind";
            // art comes from d.no_articled and artc from d.no_articlec. Size, critmod and modele
            // always follow art, whatever PrixReception holds.
            return @"enttra AS e 
                    LEFT JOIN ligtra AS l ON (e.no_enttra = l.no_enttra) 
                    LEFT JOIN magasin AS mag ON (mag.no_magasin = " + filterMag + @") 
                    LEFT JOIN dettra AS d ON (l.no_ligtra = d.no_ligtra) 
                    LEFT JOIN article AS art ON (art.no_article = d.no_articled) 
                    LEFT JOIN article AS artc ON (artc.no_article = d.no_articlec) 
                    LEFT JOIN libtaille AS taille ON (taille.no_libtaille = art.no_libtaille) 
                    LEFT JOIN critmod AS crit ON (crit.no_critmod = art.no_critmod) 
                    LEFT JOIN modele AS mod ON (mod.no_modele = crit.no_modele)";
        }
        protected override string GetNoEnt()
        {
            return "e.no_enttra";
        }
        protected override string GetNoLigne()
        {
            return "l.no_ligtra";
        }
        protected override string GetPV()
        {
            // Example with PrixReception and PrixHT set: d.PVC 120 and d.taxec1 1.2 give 120 / 1.2
            // = 100.
            if (PrixReception)
            {
                if (PrixHT)
                    return "(d.PVC / d.taxec1)";
                else
                    return "d.PVC";
            }
            else
            {
                if (PrixHT)
                    return "(d.PVD / d.taxed1)";
                else
                    return "d.PVD";
            }

        }
        protected override string GetPVS()
        {
            // Applies the same side and tax choice as GetPV to the RETURNSOLDE result for that
            // side's article at CURRENT_DATE.
            if (PrixReception)
            {
                if (PrixHT)
                    return "(RETURNSOLDE(d.no_articlec, CURRENT_DATE, true, true, true, true, '') / d.taxec1)";
                else
                    return "RETURNSOLDE(d.no_articlec, CURRENT_DATE, true, true, true, true, '')";
            }
            else
            {
                if (PrixHT)
                    return "(RETURNSOLDE(d.no_articled, CURRENT_DATE, true, true, true, true, '') / d.taxed1)";
                else
                    return "RETURNSOLDE(d.no_articled, CURRENT_DATE, true, true, true, true, '')";
            }
        }
        protected override string GetPA()
        {
            // PAMP comes from artc or art to match the side. Unlike the order and movement slips,
            // there is no second-currency branch here.
            if (PrixReception)
            {
                if ((Params & ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL) == ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL)
                    return "artc.pamp";
                return "d.PAC";
            }
            else
            {
                if ((Params & ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL) == ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL)
                    return "art.pamp";
                return "d.PAD";
            }
        }
        protected override string GetQte()
        {
            // Reliquats subtracts qt_t and qt_a from qt_d: with qt_d 10, qt_t 6 and qt_a 1 it
            // gives 3. Bon or any other type gives 10 - 1 = 9.
            switch (_TypeBon)
            {
                case CronArgsBon.TypeEditionBon.Annulation: return "d.qt_a";
                case CronArgsBon.TypeEditionBon.Reception: return "d.qt_t";
                case CronArgsBon.TypeEditionBon.Reliquats: return "(d.qt_d - d.qt_t - d.qt_a)";
                case CronArgsBon.TypeEditionBon.Bon:
                default:
                    return "(d.qt_d - d.qt_a)";
            }

        }
        protected override string GetTaille()
        {
            return "taille.ordre";
        }
        protected override string GetProduit()
        {
            return "art.no_critmod";
        }

        protected override string SpecialRegroupEnt()
        {
            // Uses ADDSTR with '-' separators to build a key from the header number and both store
            // numbers of the line. Lines of one transfer with different store pairs therefore get
            // different keys.
            return "ADDSTR(" + GetNoEnt() + ", '-', ADDSTR(l.no_magasinc, '-', l.no_magasind))";
        }
        #endregion

        #region constructeurs

        public BonsTransfert(IParamsValues UserParam, FilterComponent Filter, string no_collection, params CronArgsBon.PlageBon[] CodeBons)
            : base(UserParam, Filter, no_collection, CodeBons)
        {
            // Both constructors read the three flags from the same user-parameter keys.
            PrixReception = UserParam.GetBool("BTI_PrixRec");
            PrixHT = UserParam.GetBool("BTI_MPPV");
            PrixAchatsSurPreuveTransfert = UserParam.GetBool("BTI_PAsurPreuve");
        }
        public BonsTransfert(IParamsValues UserParam, FilterComponent Filter, params string[] NoBons)
            : base(UserParam, Filter, NoBons)
        {
            PrixReception = UserParam.GetBool("BTI_PrixRec");
            PrixHT = UserParam.GetBool("BTI_MPPV");
            PrixAchatsSurPreuveTransfert = UserParam.GetBool("BTI_PAsurPreuve");
        }

        #endregion
        protected override string ConstructSqlQuery(TemplateObjet.ProgressTraitment LoadTraitment, System.Globalization.CultureInfo Culture)
        {
            // The base query is built first, and the column titles are changed afterwards on
            // ColumnsDesc as it stands then. The query string itself is returned unchanged.
            string s = base.ConstructSqlQuery(LoadTraitment, Culture);
            if (PrixHT)
            {
                foreach (ColumnParameter c in ColumnsDesc)
                {
                    if (c.UID == "{PVU}")
                        c.Title[LoadPack.CurrentCulture] = LoadPack.Translate(Culture, "PVHT\nUnitaire");
                    else if (c.UID == "{PVTU}")
                        c.Title[LoadPack.CurrentCulture] = LoadPack.Translate(Culture, "PVHT\nTotal");

                }
            }
            return s;

        }
        protected override bool CanShowPA()
        {
            // PrixAchatsSurPreuveTransfert affects only Reception slips; every other case defers
            // to base.CanShowPA.
            if (_TypeBon == CronArgsBon.TypeEditionBon.Reception && ! PrixAchatsSurPreuveTransfert)
                  return false;
            return base.CanShowPA();
        }
        #region implémentations de JasperBon

        protected override string GetNoMonnaie()
        {
            // The currency comes from the store joined as mag, which is the side chosen by
            // PrixReception.
            return "mag.no_monnaies";
        }

        /// <summary>
        /// Each SQL fragment begins with a comma, and the fragments are produced in the same order
        /// as the two columns added to Edition.ColumnsDesc. An empty string is returned when
        /// purchase prices are hidden.
        /// </summary>
        protected override string AddSomeColumns(ref int Order, CultureInfo Culture, VReport.VReport Edition)
        {
            string SqlExtraInfo = "";
            if (CanShowPA())
            {
                // A hidden money column summed over rows. Its SQL multiplies the side's purchase
                // price by GetQte, e.g. d.PAD * (d.qt_d - d.qt_a) for a Bon slip; GetQte's
                // parentheses keep the quantity whole.
                ColumnParameter pahttaxe = NewColumn(Culture, ref Order, LoadPack.Translate(Culture, "PAHT Total"), VReport.Constantes.ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Sum);
                pahttaxe.UID = "{PAHT_PR_TAXE}";
                pahttaxe.Visible = false;
                Edition.ColumnsDesc.Add(pahttaxe);
                if (PrixReception)
                    SqlExtraInfo += ", d.PAC * " + GetQte();
                else
                    SqlExtraInfo += ", d.PAD * " + GetQte();
                // A hidden percentage column with the Invariant aggregate, fed by the side's tax
                // column.
                ColumnParameter taux = NewColumn(Culture, ref Order, LoadPack.Translate(Culture, "Taxe"), VReport.Constantes.ElementFieldType.Percentage, VReport.Constantes.VReportAgregatMode.Invariant);
                taux.UID = "{TAUX_TAXE}";
                taux.Visible = false;
                Edition.ColumnsDesc.Add(taux);
                if (PrixReception)
                    SqlExtraInfo += ", d.taxec1 ";
                else
                    SqlExtraInfo += ", d.taxed1 ";

            }

            return SqlExtraInfo;
        }
        #endregion 
        public override string ToString()
        {
            var name = LoadPack.Translate("Bon de transfert");
            // Switches on TypeBon, not _TypeBon. Bon and any unlisted type fall through to the
            // generic name.
            switch (TypeBon)
            {
                case CronArgsBon.TypeEditionBon.Annulation: return LoadPack.Translate("Qtés. Annulées du transfert");
                case CronArgsBon.TypeEditionBon.Reception: return LoadPack.Translate("Preuve de transfert");
                case CronArgsBon.TypeEditionBon.Reliquats: return LoadPack.Translate("Reliquats de transfert");
            }
            return name;
        }

        public override VReportFormater CreateDefaultFormater()
        {
            // Binds the PFormatBonTransfert layout to this instance.
            return new PFormatBonTransfert(this);
        }
    }
}
