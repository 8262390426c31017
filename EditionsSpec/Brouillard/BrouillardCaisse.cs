/*
 * Builds the cash journal report on top of VReport and fills a BrouillardDataSet from SQL. OnBuild
 * declares the columns in consecutive sections and optionally loads a ZCaisse. It then runs the
 * queries from ConstructSqlQueries through an SQLDirectReader, whose DatasTraitment handler turns
 * each result into pages keyed by date, store and register. The BrouillardOptions flags decide
 * which queries exist. Field counts measured while composing the SQL are kept in fields and reused
 * to slice the same columns out of each row, so the query text and the reading code must stay
 * aligned, and ConstructSqlQueries must run before any row is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using TemplateObjet;

using static RepGestionBase.Utilitaire.TacheCron.CronArgsBrouillard;
using RepGestionSQL;
using Filters.Extractor;
using VReport.Constantes;
using VReport.Configuration;
using VReport.Formaters;
using VReport.ReportDatas;
using TemplateObjet.ParamsControl;

using LoadResources;

using DalvaFen;
using Filters;
using TemplateObjet.API;

namespace EditionsSpec.Brouillard
{
    /// <summary>
    /// Uses PFormatBrouillardCaisse as its default formatter. Its translated title serves both as
    /// ToString and inside the report name that OnBuild sets.
    /// </summary>
    public class BrouillardCaisse : VReport.VReport
    {
        //***************************************************************************
        #region Propriétés (XmlSave)

        public BrouillardOptions BrouillardOptions
        {
            get { return _BrouillardOptions; }
            set { _BrouillardOptions = value; }
        }
        /// <summary>
        /// Flags are tested with a bitwise AND in ConstructSqlQueries and OnBuild. With the default
        /// Details | ZA4, the build loads the Z, the per-register page list and the ticket and
        /// payment details. The Vendeurs and Comptable sections stay off until their flags are
        /// added.
        /// </summary>
        private BrouillardOptions _BrouillardOptions = (BrouillardOptions.Details | BrouillardOptions.ZA4);

        #endregion
        //***************************************************************************
        #region Accesseurs

        private int _nbDatasVendeur = 0;
        /// <summary>
        /// These counters, together with _nbDatasVendeur above, hold how many SQL fields each
        /// ProcedureFormatage expression expands to, computed as AnalytiqueVirgule + 1 when the
        /// query is composed. DataReader_DatasTraitment uses them to hand ExtractObjects the right
        /// slice and to step its column index past it, so ConstructSqlQueries must set them before
        /// rows are read.
        /// </summary>
        private int _nbDatasModele = 0;
        private int _nbDatasRFS = 0;
        private int _nbDatasMagasins = 0;
        private int _nbDatasClient = 0;

        /// <summary>
        /// Column counts of the seller, detail, total and accounting document sections, recorded by
        /// OnBuild as it adds each section's columns.
        /// </summary>
        private int _nbColsDetailsBrouillard = 0;
        private int _nbColsDetailsVendeur = 0;
        private int _nbColsTotalBrouillard = 0;
        private int _nbColsDocComptable = 0;
        /// <summary>
        /// Counts the DocumentComptable1 results the handler has finished. OnBuild resets it to
        /// zero before each Execute, and the adjustment between the two keyed details fires when it
        /// reaches 2.
        /// </summary>
        private int _nbResultatsDocComptable1 = 0;

        /// <summary>
        /// MasqueDetailComptable isolates the bits of reglement.flag that the five values below are
        /// compared against. The comparisons happen both in the WHERE clauses of the accounting
        /// document queries and in the DocumentComptable1 branch of the row handler. A flag matches
        /// by equality after masking, not by testing single bits.
        /// </summary>
        private const int MasqueDetailComptable = 133693440;
        private const int DetailComptableRemiseBq = 2097152;
        private const int DetailComptableRemiseAss = 524288;
        private const int DetailComptableRemisePublipostage = 7864320;
        private const int DetailComptableRbRemise = 5767168;
        private const int DetailComptableSoldes = 6815744;

        #endregion
        //***************************************************************************
        #region Variables publiques

        public FilterComponent Filters = null;

        #endregion
        //***************************************************************************
        #region Initialisation

        public BrouillardCaisse(IParamsValues UserParam)
            : base(UserParam)
        {
        }

        /// <summary>
        /// Translated report title; OnBuild also embeds it into the report name through SetName.
        /// </summary>
        public override string ToString()
        {
            return LoadPack.Translate("Brouillard de caisse");
        }

        /// <summary>
        /// Supplies a new PFormatBrouillardCaisse on each call.
        /// </summary>
        public override VReportFormater CreateDefaultFormater()
        {
            return new PFormatBrouillardCaisse();
        }

        #endregion
        //***************************************************************************
        #region Construction du brouillard

        public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
        {
            // Declares two progress steps, loading then formatting; OnBuild switches to step 0
            // when it starts.
            TraitmentToUpdate.Title = LoadPack.Translate("Edition du brouillard de caisse...");
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données"), LoadPack.Translate("Téléchargement des informations et construction du brouillard..."), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise en forme des données"), LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées..."), false));
        }

        /// <summary>
        /// Returns the queries for the enabled options, each tagged with a PK_Requetes UID that the
        /// row handler switches on. Besides producing the SQL, it sets the _nbDatas field counts
        /// and applies Filters to each query's own FROM text, so it has to run before the reader
        /// executes. The store reference and DatesCaisseMagasin queries are always included; the
        /// rest depend on BrouillardOptions.
        /// </summary>
        protected SQLQuery[] ConstructSqlQueries(CultureInfo Culture)
        {
            List<SQLQuery> queries = new List<SQLQuery>();

            // Passes the Magasin/entvte pairing to Filters before any FilterQuery call below.
            Filters.PreciseTableToUse("Magasin", "entvte");

            // The store fields start at column 2 of each row, after no_magasin and the currency
            // name, which is where the handler's ExtractObjects call begins.
            string s1 = ProcedureFormatage.ChampSqlMagasin("m", "s");
            _nbDatasMagasins = StringSQL.AnalytiqueVirgule(s1) + 1;
            // Unfiltered lookup of every store; the handler turns each row into a label stored in
            // dataset.Magasins.
            queries.Add(new SQLQuery((int)PK_Requetes.RefMagasin, "SELECT m.no_magasin, mon.nom, " + s1 + " FROM magasin AS m LEFT JOIN monnaies AS mon ON (mon.no_monnaies = m.no_monnaies) LEFT JOIN societe AS s ON (s.no_societe = m.no_societe)"));

            // Always added: lists each distinct date, store, register and libelle so the handler
            // can fill LibelleJournees.
            SQLSelectQuery query9999 = new SQLSelectQuery((int)PK_Requetes.DatesCaisseMagasin);
            query9999.AddSelectField("DISTINCT UPPER(e.date_vte)");
            query9999.AddSelectField("e.no_magasin");
            query9999.AddSelectField("e.caisse");
            query9999.AddSelectField("e.libelle");
            // The quarantine test sits in the RIGHT JOIN's ON clause. A quarantined detail
            // therefore survives the join, but with no ligvte and thus no entvte, so the
            // e.no_magasin IS NOT NULL condition drops it.
            query9999.FromClause = "ligvte AS l RIGHT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte AND d.quarantaine = 0) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN vendeur AS v ON (v.no_vendeur = d.no_vendeur)";
            query9999.WhereClause = "e.no_magasin is not null";
            if (Filters != null)
            {
                // Set on the shared Filters before its first FilterQuery call and not changed
                // again in this method.
                Filters.IncludeQuarantineDatas = global::Filters.Extractor.Filters.QuarantineState.No;
                // Each FilterQuery call works from the query's own FROM text. SQLFilter is read
                // right after it, before the next query calls FilterQuery again.
                Filters.FilterQuery("FROM " + query9999.FromClause);
                query9999.FiltersClause = Filters.SQLFilter;
            }
            queries.Add(query9999);

            SQLSelectQuery query;

            //Détail du vendeur
            if ((_BrouillardOptions & BrouillardOptions.Vendeurs) > 0)
            {
                // Seller totals: after date, store and register come the seller fields, then the
                // six aggregates that AddDetailsVendeur receives in this same order.
                query = new SQLSelectQuery((int)PK_Requetes.DetailVendeur);
                query.AddSelectField("UPPER(e.date_vte)");
                query.AddSelectField("e.no_magasin");
                query.AddSelectField("e.caisse");

                // Seller fields come right after the three key columns, which is where the
                // handler's ExtractObjects reads them.
                string s2 = ProcedureFormatage.ChampSqlVendeur("v");
                _nbDatasVendeur = StringSQL.AnalytiqueVirgule(s2) + 1;
                query.AddSelectField(s2);
                // Counts distinct tickets, since one ligvte can carry several detvte lines.
                query.AddSelectField("COUNT(DISTINCT d.no_ligvte)");
                // Quantities are split by sign. A detail with qt_vte = -2 adds 0 here and 2 to the
                // returned quantity on the next line.
                query.AddSelectField("SUM(CASE WHEN d.qt_vte >= 0 THEN (d.qt_vte) ELSE (0) END)");
                query.AddSelectField("SUM(CASE WHEN d.qt_vte < 0 THEN ABS(d.qt_vte) ELSE (0) END)");
                query.AddSelectField("SUM(d.qt_vte * d.pv)");
                // Price times quantity minus pvt: qt_vte 2, pv 50 and pvt 80 give 100 - 80 = 20.
                query.AddSelectField("SUM(d.qt_vte * d.pv - d.pvt)");
                query.AddSelectField("SUM(d.remise)");
                query.FromClause = "ligvte AS l RIGHT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN vendeur AS v ON (v.no_vendeur = d.no_vendeur)";
                // COALESCE makes a detail whose quarantaine is NULL count as not quarantined.
                query.WhereClause = "e.no_magasin is not null AND COALESCE(d.quarantaine, 0) = 0";
                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + query.FromClause);
                    query.FiltersClause = Filters.SQLFilter;
                }
                queries.Add(query);
            }

            //Détail des brouillards caissiers
            if ((_BrouillardOptions & BrouillardOptions.ZA4) > 0)
            {
                // Produces only the date/store/register keys. This lets the handler create a page
                // for every register that has sales, even when no detail section is requested.
                query = new SQLSelectQuery((int)PK_Requetes.NumeroBrouillards);
                query.AddSelectField("UPPER(e.date_vte)");
                query.AddSelectField("e.no_magasin");
                query.AddSelectField("e.caisse");
                query.FromClause = "ligvte AS l RIGHT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN vendeur AS v ON (v.no_vendeur = d.no_vendeur)";
                query.WhereClause = "e.no_magasin is not null AND COALESCE(d.quarantaine, 0) = 0";
                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + query.FromClause);
                    query.FiltersClause = Filters.SQLFilter;
                }
                queries.Add(query);
            }

            //Détail des brouillards
            if ((_BrouillardOptions & BrouillardOptions.Details) > 0)
            {

                // Ticket detail comes one row per detail line. The ticket number is first, then
                // ticket-level data (debit, cashier, client, card code, libelle, flag), then
                // article-level data. The handler reads the ticket part only the first time a
                // ticket number appears and skips 6 + _nbDatasClient columns otherwise.
                query = new SQLSelectQuery((int)PK_Requetes.InfoBrouillard);
                query.AddSelectField("UPPER(e.date_vte)");
                query.AddSelectField("e.no_magasin");
                query.AddSelectField("e.caisse");
                query.AddSelectField("l.no_ligvte");
                query.AddSelectField("l.n_debit");
                query.AddSelectField("v1.code_vendeur");

                // Client fields follow cli.no_membre, which is where the handler starts
                // ExtractObjects for PMembre.
                string s3 = ProcedureFormatage.ChampSqlMembre("cli");
                _nbDatasClient = StringSQL.AnalytiqueVirgule(s3) + 1;
                query.AddSelectField("cli.no_membre");
                query.AddSelectField(s3);

                // A card may be linked to several codes through codecarte. MAX keeps a single one,
                // and COALESCE yields an empty string when there is none.
                query.AddSelectField("MAX(COALESCE(cd.code, ''))");
                query.AddSelectField("COALESCE(l.libelle, '')");
                // Ticket flag: the handler reads bit 1 as DebitEnAttente and bit 2 as DebitAnnule.
                query.AddSelectField("COALESCE(l.flag, 0)");
                query.AddSelectField("v2.code_vendeur");

                query.AddSelectField("COALESCE(d.code, '')");
                // COALESCE defaults give a ticket without any detvte row an empty code, quantity 0
                // and zero amounts, and the handler then discards that row as a 0-quantity
                // article.
                query.AddSelectField("COALESCE(d.defectueux, false)");
                query.AddSelectField("c.no_critmod");
                // The model expression covers critmod, modele and the four niveau tables joined
                // below.
                string s6 = ProcedureFormatage.ChampModele("m", "c", "n1", "n2", "n3", "n4");
                _nbDatasModele = StringSQL.AnalytiqueVirgule(s6) + 1;
                query.AddSelectField(s6);
                query.AddSelectField("rfs.no_sous_famille");
                string s5 = ProcedureFormatage.ChampSqlSousFamille("rfs");
                _nbDatasRFS = StringSQL.AnalytiqueVirgule(s5) + 1;
                query.AddSelectField(s5);
                query.AddSelectField("COALESCE(lt.libelle, '')");
                query.AddSelectField("COALESCE(d.qt_vte, 0)");
                query.AddSelectField("COALESCE(d.pv * d.qt_vte, 0)");
                query.AddSelectField("COALESCE(((d.pv * d.qt_vte) - d.pvt), 0)");
                query.AddSelectField("COALESCE(d.remise, 0)");
                query.AddSelectField("COALESCE(d.no_detvte, 0)");

                // The LEFT JOIN from ligvte keeps tickets that have no detail line. The member
                // join filters quarantined members in its ON clause, so such tickets keep their
                // row with NULL member fields.
                query.FromClause = "ligvte AS l LEFT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN carte AS car ON (car.no_carte = l.no_carte) LEFT JOIN codecarte AS cc ON (cc.no_carte = car.no_carte) LEFT JOIN code AS cd ON (cc.no_code = cd.no_code) LEFT JOIN membre AS cli ON (cli.no_membre = car.no_membre AND cli.quarantaine = 0) LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN sous_famille AS rfs ON (rfs.no_sous_famille = d.no_sous_famille) LEFT JOIN vendeur AS v1 ON (v1.no_vendeur = l.no_vendeur) LEFT JOIN vendeur AS v2 ON (v2.no_vendeur = d.no_vendeur) ";
                query.WhereClause = "e.no_magasin is not null";
                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + query.FromClause);
                    query.FiltersClause = Filters.SQLFilter;
                }
                queries.Add(query);

                // Payments per ticket. After the key, the ticket number links each row to the
                // DataLine_Detail created by InfoBrouillard, followed by libelle, flag, voucher
                // code and the summed amount.
                query = new SQLSelectQuery((int)PK_Requetes.InfoReglements);
                query.AddSelectField("UPPER(e.date_vte)");
                query.AddSelectField("e.no_magasin");
                query.AddSelectField("e.caisse");
                query.AddSelectField("l.no_ligvte");

                query.AddSelectField("COALESCE(r.libelle, '')");
                query.AddSelectField("r.flag");
                query.AddSelectField("cd.code");
                query.AddSelectField("SUM(mr.rg)");
                // A bon row matches either by no_bon or by no_modreg.
                query.FromClause = "modreg AS mr LEFT JOIN reglement AS r ON (r.no_reglement = mr.no_reglement) LEFT JOIN ligvte AS l ON (mr.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN bon AS b ON (b.no_bon = mr.no_bon OR b.no_modreg = mr.no_modreg) LEFT JOIN code AS cd ON (cd.no_code = b.no_code) ";
                query.WhereClause = "e.no_magasin is not null AND COALESCE(mr.quarantaine, 0) = 0";
                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + query.FromClause);
                    query.FiltersClause = Filters.SQLFilter;
                }
                queries.Add(query);
            }

            //Détail des caisses
            if ((_BrouillardOptions & BrouillardOptions.Comptable) > 0)
            {
                // First form of the accounting document, restricted to flags whose masked value
                // differs from DetailComptableRemiseBq. For each payment type it returns the count
                // of payment rows and the positive and negative amounts, summed separately.
                query = new SQLSelectQuery((int)PK_Requetes.DocumentComptable1);
                query.AddSelectField("UPPER(e.date_vte)");
                query.AddSelectField("e.no_magasin");
                query.AddSelectField("e.caisse");
                query.AddSelectField("mr.no_reglement");
                query.AddSelectField("r.remiseaveugle");
                query.AddSelectField("r.flag");

                query.AddSelectField("COUNT(mr.no_modreg)");
                // Example: rows of +100 and -30 give entries of 100 and exits of -30; exits stay
                // negative.
                query.AddSelectField("SUM(CASE WHEN rg > 0 THEN rg ELSE 0 END)");
                query.AddSelectField("SUM(CASE WHEN rg < 0 THEN rg ELSE 0 END)");

                query.FromClause = "modreg AS mr LEFT JOIN ligvte AS l ON (mr.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN reglement AS r ON (r.no_reglement = mr.no_reglement)";
                query.WhereClause = String.Format("COALESCE(mr.quarantaine, 0) = 0 AND (r.flag & {0}) <> {1}", MasqueDetailComptable, DetailComptableRemiseBq);
                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + query.FromClause);
                    query.FiltersClause = Filters.SQLFilter;
                }
                queries.Add(query);

                    // Second form with the same UID, taking only flags whose masked value equals
                    // DetailComptableRemiseBq. The quantity is fixed at 1 and the net SUM goes
                    // wholly to entries or exits by its sign, so +100 and -30 give entries of 70
                    // and exits of 0.
                    query = new SQLSelectQuery((int)PK_Requetes.DocumentComptable1);
                    query.AddSelectField("UPPER(e.date_vte)");
                    query.AddSelectField("e.no_magasin");
                    query.AddSelectField("e.caisse");
                    query.AddSelectField("mr.no_reglement");
                    query.AddSelectField("r.remiseaveugle");
                    query.AddSelectField("r.flag");

                    query.AddSelectField("1");
                    query.AddSelectField("CASE WHEN SUM(rg) > 0 THEN SUM(rg) ELSE 0 END");
                    query.AddSelectField("CASE WHEN SUM(rg) < 0 THEN SUM(rg) ELSE 0 END");

                    // The handler stops reading after the exits column, so this column is never
                    // read.
                    query.AddSelectField("mr.no_ligvte");

                    query.FromClause = "modreg AS mr LEFT JOIN ligvte AS l ON (mr.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN reglement AS r ON (r.no_reglement = mr.no_reglement)";
                    query.WhereClause = String.Format("COALESCE(mr.quarantaine, 0) = 0 AND (r.flag & {0}) = {1}", MasqueDetailComptable, DetailComptableRemiseBq);
                    if (Filters != null)
                    {
                        Filters.FilterQuery("FROM " + query.FromClause);
                        query.FiltersClause = Filters.SQLFilter;
                    }
                    queries.Add(query);

                    // Reads summed remiseaveugle amounts with their payment type and flag. The
                    // handler adds each total to the RemiseBq of the matching detail. This query
                    // has no WHERE clause, only the filter clause.
                    query = new SQLSelectQuery((int)PK_Requetes.DocumentComptable2);
                    query.AddSelectField("UPPER(e.date_vte)");
                    query.AddSelectField("e.no_magasin");
                    query.AddSelectField("e.caisse");
                    query.AddSelectField("ra.no_reglement");
                    query.AddSelectField("r.flag");
                    query.AddSelectField("SUM(ra.montant)");
                    query.FromClause = "remiseaveugle AS ra LEFT JOIN entvte AS e ON (e.no_entvte = ra.no_entvte) LEFT JOIN reglement AS r ON (r.no_reglement = ra.no_reglement)";
                    if (Filters != null)
                    {
                        Filters.FilterQuery("FROM " + query.FromClause);
                        query.FiltersClause = Filters.SQLFilter;
                    }
                    queries.Add(query);
            }

            return queries.ToArray();
        }

        /// <summary>
        /// Declares every column, prepares the dataset and the optional Z, then streams the queries
        /// into the dataset, which is returned with all pages filled.
        /// </summary>
        protected override DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
        {
            BuildTraitment.Stats.ChangeToStep(0, 3);

            // The filter, header, footnote, first-page and numbering options are cleared before
            // any column is declared.
            Options &= ~ReportOptions.Filters;
            SetName(LoadPack.StringFormat("Edition des {0}", ToString()));
            this.Options &= ~ReportOptions.AddHeaders;
            this.Options &= ~ReportOptions.AddFootnotes;
            this.Options &= ~ReportOptions.AddAsFirstPage;
            this.Options &= ~ReportOptions.AddNumbers;

            // i is the column's position across the whole report and d the count within the
            // current section. Each section stores d into a _nbCols field, then resets it.
            int i = 0;
            int d = 0;

            // A UID starting with {REF opens a section, and the numbering loop after the columns
            // restarts DataStockIndex at 1 on it.
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "{REF.0}", LoadPack.Translate(RenderCulture, "Total par vendeur"), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Rep. C.A."), "", "", ElementFieldType.Percentage, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Nb. Tickets."), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Panier Moyen"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Q. Vts"), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Q. Retour"), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "C.A. Brut"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Solde"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Remise"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "C.A. Net"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            _nbColsDetailsVendeur = d;
            d = 0;

            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "{REF.1}", LoadPack.Translate(RenderCulture, "Débit"), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Vd."), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Code"), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
            d++;
            // This UID does not start with {REF, so the numbering continues through it instead of
            // restarting.
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "{REDIM.1}", LoadPack.Translate(RenderCulture, "Référence"), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Taille"), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Qté."), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "C.A. Brut"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Promo/Soldes"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Remises"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "C.A. Net"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Remise\nCaisse"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Mouvements\nCaisse"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Montant"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            _nbColsDetailsBrouillard = d;
            d = 0;

            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "{REF.2}", LoadPack.Translate(RenderCulture, "Z de caisse"), "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "  En +  "), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "  En -  "), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, ""), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Montant"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            _nbColsTotalBrouillard = d;
            d = 0;

            // The accounting document column is a Reference whose LibRequest is assigned before
            // param2.LoadAllRefs is called below; it is added to ColumnsDesc first, so later
            // changes still apply to the listed object.
            ColumnParameter param2 = new ColumnParameter(RenderCulture, i++, "{REF.3}", LoadPack.Translate(RenderCulture, "Document comptable"), "", "", ElementFieldType.Reference, VReportAgregatMode.Invariant);
            d++;
            ColumnsDesc.Add(param2);
            param2.LibRequest = "SELECT no_reglement, libelle, libelle FROM reglement";
            param2.TextTransformation = TextTransformations.None;

            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Répartition"), "", "", ElementFieldType.Percentage, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Qté."), "", "", ElementFieldType.Quantity, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Entrées"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Sorties"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Solde"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Remises en banque"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            d++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "", LoadPack.Translate(RenderCulture, "Différence"), "", "", ElementFieldType.Money, VReportAgregatMode.Invariant));
            // Marks the Différence column, the last one added so far.
            ColumnsDesc[ColumnsDesc.Count - 1].DataAreDiff = true;
            d++;
            _nbColsDocComptable = d;

            // Closing section marker with no header; the numbering loop gives it DataStockIndex 1.
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, i++, "{REF.X}", "", "", "", ElementFieldType.Texte, VReportAgregatMode.Invariant));

            BrouillardDataSet dataset = new BrouillardDataSet(BuildTraitment, SQLLink, this, RenderCulture);
            // Sized after the last column is added, so it holds one entry per column, including
            // the closing marker.
            dataset.MaxsDetail = new string[ColumnsDesc.Count];
            param2.LoadAllRefs(UserParams, SQLLink, dataset, BuildTraitment);

            // Numbers columns within their section from 1. {REF.0} gets 1 and the first C.A. Net
            // gets 10. {REF.1} restarts at 1 and Montant ends at 13, {REF.2} runs from 1 to 5,
            // {REF.3} from 1 to 8, and {REF.X} gets 1.
            int j = 1;
            foreach (ColumnParameter param in ColumnsDesc)
            {
                if (param.UID.StartsWith("{REF"))
                    j = 1;
                param.DataStockIndex = j++;
            }
            // Starts from an empty page map, so the handler's get-or-create logic begins fresh on
            // every build.
            dataset.BrouillardDatas.Clear();

            if ((_BrouillardOptions & BrouillardOptions.ZA4) > 0)
            {
                // The Z is created and loaded only with ZA4, before the SQL run, using the same
                // Filters; the RemiseBanque and Bons flags are passed as booleans.
                dataset.Z = new ZCaisse(UserParams, RenderCulture, Filters, true, (_BrouillardOptions & BrouillardOptions.RemiseBanque) > 0, (_BrouillardOptions & BrouillardOptions.Bons) > 0);
                dataset.Z.Load(BuildTraitment, SQLLink);

            }
            SQLDirectReader DataReader = new SQLDirectReader(SQLLink, ConstructSqlQueries(RenderCulture));
            // The handler receives the dataset and the culture through ContextData and
            // ContextReturnData, and casts them back.
            DataReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(DataReader_DatasTraitment);
            DataReader.ContextData = dataset;
            DataReader.ContextReturnData = RenderCulture;
            // Reset before Execute so the DocumentComptable1 count starts at zero on every build;
            // otherwise a second build would go past 2 and never meet the equality test.
            _nbResultatsDocComptable1 = 0;
            DataReader.Execute(BuildTraitment);
            return dataset;
        }

        /// <summary>
        /// Handles one query result. It loops over the rows and, according to the query UID, adds
        /// references, labels, seller totals, ticket and payment details, or accounting document
        /// lines to the dataset.
        /// </summary>
        void DataReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            BrouillardDataSet dataset = (BrouillardDataSet)Reader.ContextData;
            CultureInfo RenderCulture = (CultureInfo)Reader.ContextReturnData;

            int i;
            DateMagCaisseIndex idx;
            PageResult result;
            DataLine_Detail data;
            string s;
            DataLine_DetailArticle article;
            string s2;
            DataLine_DetailReg reg;
            object o;
            bool b;
            ComportementReglement comp;
            Detail_Comptable detail;
            object sref;
            ComportementReglement no_reglement;

            // The store reference rows lack the date/store/register prefix that the other queries
            // share, so they are read separately.
            if (SqlDataResult.Query.UID == (int)PK_Requetes.RefMagasin)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    // The label is the store text built from columns 2 onward, then a comma, "en"
                    // and the currency name from column 1; column 0 is the key.
                    dataset.StoreRef(dataset.Magasins, SqlDataResult.DataReader.GetString(0), LoadResources.LoadPack.StringFormat("{0}, en {1}", ProcedureFormatage.PMagasin(UserParams, ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, 2, _nbDatasMagasins)), SqlDataResult.DataReader.GetString(1)));
                }
            }
            else
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    //Récupère la date
                    i = 0;
                    // Every other query begins with date, store and register, which are parsed
                    // into the key that groups rows into pages; i is left on the first column
                    // after them.
                    idx = new DateMagCaisseIndex();
                    idx.date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(i++));
                    idx.no_magasin = SqlDataResult.DataReader.GetString(i++);
                    idx.no_caisse = SqlDataResult.DataReader.GetInt32(i++);

                    //Construit les données d'une ligne d'article/règlement
                    data = null;
                    // data starts null for each row. The InfoBrouillard and InfoReglements
                    // branches rely on this to tell a known ticket from an unknown one.
                    switch ((PK_Requetes)SqlDataResult.Query.UID)
                    {
                        case PK_Requetes.DatesCaisseMagasin://Date/Magasin/Caisse à afficher dans les filtres
                            // The first libelle read for a key is kept; later rows with the same
                            // date, store and register are ignored.
                            if (!dataset.LibelleJournees.ContainsKey(idx))
                                dataset.LibelleJournees.Add(idx, FormatString.Style(SqlDataResult.DataReader.GetString(i)));
                            break;

                        case PK_Requetes.DetailVendeur://Info sur le détail des vendeurs
                            // C# evaluates arguments left to right. ExtractObjects sees the first
                            // seller column, the next argument moves i past the seller fields to
                            // the ticket count, and each ++i steps to the following aggregate.
                            dataset.AddDetailsVendeur(RenderCulture, idx,
                                ProcedureFormatage.PVendeur(UserParams, ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, i, _nbDatasVendeur)),
                                SqlDataResult.DataReader.GetInt32(i += _nbDatasVendeur),
                                SqlDataResult.DataReader.GetInt32(++i),
                                SqlDataResult.DataReader.GetInt32(++i),
                                SqlDataResult.DataReader.GetDecimal(++i),
                                SqlDataResult.DataReader.GetDecimal(++i),
                                SqlDataResult.DataReader.GetDecimal(++i));
                            break;

                        case PK_Requetes.NumeroBrouillards:
                            // Adds a page only if none exists yet for this key, leaving any page
                            // created by another query untouched.
                            if (!dataset.BrouillardDatas.ContainsKey(idx))
                                dataset.BrouillardDatas.Add(idx, new PageResult(RenderCulture,idx));
                            break;

                        case PK_Requetes.InfoBrouillard://Info sur le détail des articles et la remise
                            // Gets or creates the page for this date, store and register; the same
                            // pattern opens the remaining cases.
                            if (dataset.BrouillardDatas.ContainsKey(idx))
                                result = dataset.BrouillardDatas[idx];
                            else
                            {
                                result = new PageResult(RenderCulture, idx);
                                dataset.BrouillardDatas.Add(idx, result);
                            }

                            // The ticket number keys the DataLine_Detail inside the page. Ticket
                            // fields are read only when the ticket is first seen, while every row
                            // adds one article.
                            s = SqlDataResult.DataReader.GetString(i++);
                            if (result.DetailsBrouillard.ContainsKey(s))
                                data = result.DetailsBrouillard[s];
                            if (data == null)
                            {
                                data = new DataLine_Detail();
                                result.DetailsBrouillard.Add(s, data);

                                // n_debit is read twice from the same column, once as a number and
                                // once as text formatted by PCode; i advances only on the second
                                // read.
                                data.nCodeDebit = SqlDataResult.DataReader.GetInt64(i);
                                data.CodeDebit = ProcedureFormatage.PCode(UserParams, SqlDataResult.DataReader.GetString(i++)).Trim();
                                data.CodeCaissier = SqlDataResult.DataReader.GetString(i++);
                                data.NoClient = SqlDataResult.DataReader.GetString(i++);
                                // When NoClient is null, the client reference is not stored, but i
                                // still moves past the client fields below.
                                if (data.NoClient == null)
                                    data.NoClient = "";//Pas de clients
                                else
                                    dataset.StoreRef(dataset.Clients, data.NoClient, ProcedureFormatage.PMembre(UserParams, ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, i, _nbDatasClient)));
                                i += _nbDatasClient;
                                data.CodeClient = SqlDataResult.DataReader.GetString(i++);
                                data.Motif = SqlDataResult.DataReader.GetString(i++);
                                data.DebitEnAttente = (SqlDataResult.DataReader.GetInt32(i) & 1) == 1;
                                data.DebitAnnule = (SqlDataResult.DataReader.GetInt32(i) & 2) == 2;
                                i++;
                            }
                            else
                                i += 6 + _nbDatasClient;

                            // Article fields follow the ticket part in the order of the
                            // InfoBrouillard select list. The StoreRef calls run only for non-null
                            // model and subfamily numbers, but i always moves past their fields.
                            article = new DataLine_DetailArticle();
                            article.code_vendeur = SqlDataResult.DataReader.GetString(i++);
                            article.code_barre = SqlDataResult.DataReader.GetString(i++).Trim();
                            article.retour_defectueux = SqlDataResult.DataReader.GetBoolean(i++);
                            article.no_critere = SqlDataResult.DataReader.GetString(i++);
                            if (article.no_critere != null)
                                dataset.StoreRef(dataset.Modeles, article.no_critere, ProcedureFormatage.PModele(UserParams, ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, i, _nbDatasModele)));
                            i += _nbDatasModele;
                            article.no_rfs = SqlDataResult.DataReader.GetString(i++);
                            if (article.no_rfs != null)
                                dataset.StoreRef(dataset.RFS, article.no_rfs, ProcedureFormatage.PSousFamille(UserParams, ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, i, _nbDatasRFS)));
                            i += _nbDatasRFS;
                            article.taille = SqlDataResult.DataReader.GetString(i++).ToUpper();
                            article.quantity = SqlDataResult.DataReader.GetInt32(i++);
                            article.Brut = SqlDataResult.DataReader.GetDecimal(i++);
                            article.Solde = SqlDataResult.DataReader.GetDecimal(i++);
                            article.Remise = SqlDataResult.DataReader.GetDecimal(i++);
                            article.no_detail_article = SqlDataResult.DataReader.GetInt64(i++);
                            // A ticket without detail lines arrives with quantity 0 from COALESCE,
                            // so it keeps its DataLine_Detail but receives no article.
                            if (article.quantity != 0)
                                data.DetailsArticle.Add(article);
                            break;

                        case PK_Requetes.InfoReglements://Info sur le détail des règlements 
                            if (dataset.BrouillardDatas.ContainsKey(idx))
                                result = dataset.BrouillardDatas[idx];
                            else
                            {
                                result = new PageResult(RenderCulture, idx);
                                dataset.BrouillardDatas.Add(idx, result);
                            }

                            // Ticket number that links the payment to a detail line created by
                            // InfoBrouillard.
                            s2 = SqlDataResult.DataReader.GetString(i++);
                            if (result.DetailsBrouillard.ContainsKey(s2))
                                data = result.DetailsBrouillard[s2];
                            // Payments for a ticket not present in the page are dropped, although
                            // the page itself has been created above.
                            if (data != null)
                            {
                                reg = new DataLine_DetailReg();
                                reg.Regl = FormatString.Style(SqlDataResult.DataReader.GetString(i++));
                                reg.Flags = (ComportementReglement)SqlDataResult.DataReader.GetInt32(i++);
                                reg.Code = SqlDataResult.DataReader.GetString(i++);
                                reg.Montant = SqlDataResult.DataReader.GetDecimal(i++);
                                // Payment rows whose summed amount is zero are not kept.
                                if (reg.Montant != 0)
                                    data.DetailsReglements.Add(reg);
                            }
                            break;

                        case PK_Requetes.DocumentComptable1://Info sur le Document Comptable
                            if (dataset.BrouillardDatas.ContainsKey(idx))
                                result = dataset.BrouillardDatas[idx];
                            else
                            {
                                result = new PageResult(RenderCulture, idx);
                                dataset.BrouillardDatas.Add(idx, result);
                            }
                            // The payment type number, remiseaveugle and flag identify the detail
                            // line through GetDetail.
                            o = SqlDataResult.DataReader.GetValue(i++);
                            b = SqlDataResult.DataReader.GetBoolean(i++);
                            comp = (ComportementReglement)SqlDataResult.DataReader.GetInt32(i++);
                            // Rows are dropped when the masked flag equals
                            // DetailComptableRemiseAss, DetailComptableRemisePublipostage or
                            // DetailComptableSoldes. A masked flag equal to
                            // DetailComptableRbRemise is dropped only if RbRemise is on and its
                            // activation date is on or before the page date. Example: with
                            // RbRemise on and activation after the page date, an RbRemise row is
                            // kept.
                            if ((((int)comp & MasqueDetailComptable) != DetailComptableRemiseAss)
                                && (((int)comp & MasqueDetailComptable) != DetailComptableRemisePublipostage)
                                && (!UserParams.Comportement.RbRemise || UserParams.Comportement.DateDActivation.Date > result.Key.date || ((int)comp & MasqueDetailComptable) != DetailComptableRbRemise)
                                && (((int)comp & MasqueDetailComptable) != DetailComptableSoldes))
                            {
                                detail = result.DocumentComptable.GetDetail(o, b, comp);
                                // Arguments are read left to right as quantity, entries and exits,
                                // matching both DocumentComptable1 select lists.
                                detail.AddInOut(SqlDataResult.DataReader.GetInt32(i++),SqlDataResult.DataReader.GetDecimal(i++),SqlDataResult.DataReader.GetDecimal(i++));
                            }
                            break;

                        case PK_Requetes.DocumentComptable2://Info sur le Document Comptable
                            if (dataset.BrouillardDatas.ContainsKey(idx))
                                result = dataset.BrouillardDatas[idx];
                            else
                            {
                                result = new PageResult(RenderCulture, idx);
                                dataset.BrouillardDatas.Add(idx, result);
                            }

                            sref = SqlDataResult.DataReader.GetValue(i++);
                            no_reglement = (ComportementReglement)SqlDataResult.DataReader.GetInt32(i++);
                            // GetDetail is called with remiseaveugle set to true, and the summed
                            // amount is added to that detail's RemiseBq.
                            result.DocumentComptable.GetDetail(sref, true, no_reglement).AddRemiseBq(SqlDataResult.DataReader.GetDecimal(i++));
                            break;
                    }
                }

                // Two queries share the DocumentComptable1 UID; the adjustment runs once, after
                // the rows of both have been read.
                if (SqlDataResult.Query.UID == (int)PK_Requetes.DocumentComptable1 && ++_nbResultatsDocComptable1 == 2)
                {
                    // Keys looked up with GetOrNull in each page's DocumentComptable.
                    long RemiseAveugle = 98304L;
                    long MoveCaisseOut = 212992L;

                    // For every page holding both details, the MoveCaisseOut figures are moved
                    // against the RemiseAveugle detail. Example: a MoveCaisseOut detail with Qte 2
                    // and In 150 leads to AddInOut(-2, 0, 150) on the other detail, plus
                    // AddRemiseBq with its RemiseBq negated.
                    foreach (PageResult res in dataset.BrouillardDatas.Values)
                    {
                        detail = res.DocumentComptable.GetOrNull(MoveCaisseOut);
                        if (detail != null)
                        {
                            // The page is left unchanged when either detail is missing.
                            Detail_Comptable detailra = res.DocumentComptable.GetOrNull(RemiseAveugle);
                            if (detailra != null)
                            {
                                detailra.AddInOut(-detail.Qte, 0, detail.In);
                                detailra.AddRemiseBq(-detail.RemiseBq);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
