/*
 * Loads the figures for a cash register closing report over a date range, a set of shops and a set
 * of registers. The results go into one overall PageResult and, when details are requested, into
 * one PageResult for each date, shop and register. Load builds ten select queries, each scoped by
 * the shared FilterComponent, and passes them to an SQLDirectReader whose DatasTraitment event
 * hands each query's rows to Read_DatasTraitment, which switches on the query number. Query 0
 * fills the shop table that every later handler indexes into, so its rows must be handled first.
 * The query 6 handler then runs Totalize on every page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RepGestionSQL;
using logger;
using TemplateObjet;
using DalvaFen;
using Filters;
using TemplateObjet.ParamsControl;
using System.Globalization;
using Filters.Extractor;
using LoadResources;
using TemplateObjet.API;

namespace EditionsSpec.Brouillard
{
    /// <summary>
    /// Gere la lecture des requetes pour le Z de caisse.
    /// </summary>
    public class ZCaisse
    {
        /// <summary>
        /// Lock object held for the whole of Load, so two loads on the same instance cannot
        /// interleave their clearing and their query building.
        /// </summary>
        private readonly Object _Mutex = new Object();

        //Paramètres Utilisateurs
        private IParamsValues _UserParams = null;
        /// <summary>
        /// Culture passed in by the constructors. Load assigns it again from the property, which
        /// reads this same field.
        /// </summary>
        private CultureInfo _RenderCulture = null;
        //Paramètres Filtres
        private FilterComponent _Filter = null;

        public CultureInfo RenderCulture { get { return _RenderCulture; } }
        public FilterComponent Filter { get { return _Filter; } }
        public IParamsValues UserParams { get { return _UserParams; } }

        /// <summary>
        /// Start of the "Date.Vte" range in the filter. Falls back to the current time when there
        /// is no filter or no such date entry; DateFin uses the same fallback.
        /// </summary>
        public DateTime DateDeb
        {
            get
            {
                if (_Filter == null)
                    return DateTime.Now;
                DateFilter dateFilter;
                // Load uses this same key, "Date.Vte", when it redirects the filter for query 3.
                dateFilter = _Filter.GetRawDateFilter("Date.Vte");
                if (dateFilter == null)
                    return DateTime.Now;
                return dateFilter.FirstDate;
            }
        }
        public DateTime DateFin
        {
            get
            {
                if (_Filter == null)
                    return DateTime.Now;
                DateFilter dateFilter;
                dateFilter = _Filter.GetRawDateFilter("Date.Vte");
                if (dateFilter == null)
                    return DateTime.Now;
                return dateFilter.LastDate;
            }
        }
        /// <summary>
        /// Report options. All three are set by the constructor. Only doDetails changes how Load
        /// accumulates: when it is false, no per-page results are built.
        /// </summary>
        public bool RemiseBanque;
        public bool Bons;
        public bool doDetails;

        /// <summary>
        /// Register bounds kept only by the second constructor. With the first constructor both
        /// stay 0, whatever the filter holds.
        /// </summary>
        int _caisse_deb = 0;
        public int CaisseDeb { get { return _caisse_deb; } }
        int _caisse_fin = 0;
        public int CaisseFin { get { return _caisse_fin; } }
        /// <summary>
        /// True when there is no filter, no "Caisse" entry, or a "Caisse" entry with no active
        /// criterion. Only in that last case does the answer come from the filter itself.
        /// </summary>
        public bool AllCaisse
        {
            get
            {
                if (_Filter == null)
                    return true;
                Filter filter;
                filter = _Filter.GetRawFilter("Caisse");
                if (filter == null)
                    return true;
                return !filter.HaveActiveFilter();
            }
        }

        //Magasins
        private readonly Dictionary<string, InfoMagasin> _Magasins = new Dictionary<string, InfoMagasin>();

        //Regle les résultats
        public string NomMonnaies = "";
        /// <summary>
        /// Grand total over every row read by Load. Handlers update it alongside the matching
        /// detail page.
        /// </summary>
        public readonly PageResult Totalisation = new PageResult();
        /// <summary>
        /// Detail pages keyed by date, shop number and register. They are filled only when
        /// doDetails is set, through GetPageResult.
        /// </summary>
        public readonly Dictionary<DateMagCaisseIndex, PageResult> Details = new Dictionary<DateMagCaisseIndex, PageResult>();

        /// <summary>
        /// Shop description built from the query 0 row: the formatted name, the second currency's
        /// name and symbol, and the currency numbers.
        /// </summary>
        public class InfoMagasin
        {
            public string Nom;
            public string NomMonnaies2 = "Inconnue";
            public string Symbole2 = "?";
            public string No_Monnaies = "";
            public string No_Double_Monnaie = " ";

            public InfoMagasin() { }

            /// <summary>
            /// A blank or null second-currency name or symbol keeps its placeholder default
            /// ("Inconnue" or "?"). The currency numbers are stored as given.
            /// </summary>
            public InfoMagasin(string Nom, string NomMonnaies2, string Symbole2, string No_Monnaies, string No_Double_Monnaie)
            {
                this.Nom = Nom;
                if (Symbole2 != null && Symbole2.Trim() != "")
                    this.Symbole2 = Symbole2;
                if (NomMonnaies2 != null && NomMonnaies2.Trim() != "")
                    this.NomMonnaies2 = NomMonnaies2;
                this.No_Monnaies = No_Monnaies;
                this.No_Double_Monnaie = No_Double_Monnaie;
            }
        }

        /// <summary>
        /// Running totals for one payment method on one page. Montant is in the main currency and
        /// Devise in the second. EnPlus and EnMoins count positive and negative movements, with
        /// EnMoins counted downward.
        /// </summary>
        public class InfoReglement
        {
            public decimal Montant = 0;
            public int EnPlus = 0;
            public int EnMoins = 0;
            public string NomMonnaie2;
            public decimal Devise;
            /// <summary>
            /// The default label is translated through LoadPack when the object is created. It is
            /// used only by the parameterless constructor.
            /// </summary>
            public string Libelle = LoadPack.Translate("Inconnue");
            public ComportementReglement Flag = 0;
            public string No_Monnaies;

            public InfoReglement() { }

            public InfoReglement(string Libelle, ComportementReglement Flag, string NomMonnaie2, string No_Monnaies)
            {
                this.Libelle = Libelle;
                this.Flag = Flag;
                this.NomMonnaie2 = NomMonnaie2;
                this.No_Monnaies = No_Monnaies;
            }
        }

        /// <summary>
        /// A single deferred, card or cheque payment as listed in the report: main amount,
        /// second-currency amount, date_dif and the shop's second symbol.
        /// </summary>
        public class InfoRemiseBanque
        {
            public decimal Montant = 0;
            public decimal Devise = 0;
            public DateTime DateRemise = DateTime.MinValue;
            public string Symbole2 = "?";

            public InfoRemiseBanque() { }

            public InfoRemiseBanque(decimal Montant, decimal Devise, DateTime DateRemise, string Symbole2)
            {
                this.DateRemise = DateRemise;
                this.Devise = Devise;
                this.Montant = Montant;
                if (Symbole2 != null && Symbole2.Trim() != "")
                    this.Symbole2 = Symbole2;
            }
        }

        /// <summary>
        /// Cash fund and cash deposit summed for one currency number, as reported by the
        /// gestioncaisse rows.
        /// </summary>
        public class InfoGestionCaisse
        {
            public decimal FondCaisse;
            public decimal RemiseBanque;

            public string No_Monnaies;
            public string Monnaies;

            public InfoGestionCaisse() { }

            public InfoGestionCaisse(decimal FondCaisse, decimal RemiseBanque, string No_Monnaies, string Monnaies)
            {
                this.FondCaisse = FondCaisse;
                this.RemiseBanque = RemiseBanque;
                this.No_Monnaies = No_Monnaies;
                this.Monnaies = Monnaies;
            }
        }

        /// <summary>
        /// Blind deposit total for one payment method, keyed by its no_reglement.
        /// </summary>
        public class InfoRemiseAveugle
        {
            public decimal Montant;
            public string Libelle;
            public string No_Reglement;

            public InfoRemiseAveugle() { }

            public InfoRemiseAveugle(decimal Montant, string Libelle, string No_Reglement)
            {
                this.Montant = Montant;
                this.Libelle = Libelle;
                this.No_Reglement = No_Reglement;
            }
        }

        /// <summary>
        /// Accumulated figures for one page. This is either the grand total or one date, shop and
        /// register.
        /// </summary>
        public class PageResult
        {
            public decimal TotalVtes = 0;
            public decimal TotalRetours = 0;
            public decimal TotalSoldes = 0;
            public decimal TotalPromo = 0;

            public int QteVte = 0;
            public int QteRet = 0;
            public int NbDebits = 0;

            /// <summary>
            /// FinDeJournee and Controle are assigned rather than summed, so each keeps the value
            /// from the last query 1 row that reached this page.
            /// </summary>
            public bool FinDeJournee = false;
            public string Controle = "";

            public decimal totalRemiseCaisse = 0;
            public decimal totalEspece = 0;
            public decimal totalFraisDeCaisse = 0;
            public decimal totalPassages = 0;

            public Dictionary<string, InfoReglement> Reglements = new Dictionary<string, InfoReglement>();

            public List<InfoRemiseBanque> listeCarte = new List<InfoRemiseBanque>();
            public List<InfoRemiseBanque> listeCheque = new List<InfoRemiseBanque>();
            public List<String> listeMonnaie = new List<string>();

            public List<Emission> ListAvoir = new List<Emission>();
            public List<Emission> ListAcompte = new List<Emission>();
            public List<Emission> ListArrhes = new List<Emission>();

            /// <summary>
            /// Sale-line number of the previous query 6 row on this page. It tells whether the
            /// current payment row belongs to the same sale line.
            /// </summary>
            public String oldno_ligvte = "";
            /// <summary>
            /// Running cash balance of the current sale line, used to count each line's net cash
            /// movement once in EnPlus or EnMoins.
            /// </summary>
            public decimal especedebit = 0;

            public List<InfoRemiseBanque> ListeRGDIF = new List<InfoRemiseBanque>();
            public Dictionary<string, InfoGestionCaisse> ListeGestionCaisse = new Dictionary<string, InfoGestionCaisse>();
            public Dictionary<string, InfoRemiseAveugle> ListeRemiseAveugle = new Dictionary<string, InfoRemiseAveugle>();

            /// <summary>
            /// Cash fund and bank deposit from the last query 6 row handled for this page. They are
            /// assigned, not summed.
            /// </summary>
            public decimal fontCaisse = 0;
            public decimal remiseBanque = 0;

            public Dictionary<string, InfoMagasin> Magasins = new Dictionary<string, InfoMagasin>();

            public int NombreDefectueux = 0;
            public readonly List<Defectueux> ListDefectueux = new List<Defectueux>();

            /// <summary>
            /// Resets the counters and lists. Reglements, listeMonnaie, Magasins, oldno_ligvte,
            /// fontCaisse, remiseBanque, FinDeJournee and Controle are left untouched, so Load
            /// resets some of them itself for the grand total.
            /// </summary>
            public void Clear()
            {
                TotalRetours =
                    TotalSoldes =
                    TotalPromo =
                    TotalVtes = 0;
                NbDebits = 0;
                ListAcompte.Clear();
                ListArrhes.Clear();
                ListAvoir.Clear();
                ListDefectueux.Clear();
                listeCarte.Clear();
                listeCheque.Clear();
                QteRet = QteVte = 0;
                NombreDefectueux = 0;
                especedebit = 0;
                ListeRGDIF.Clear();
                ListeGestionCaisse.Clear();
                ListeRemiseAveugle.Clear();
                totalRemiseCaisse = 0;
                totalEspece = 0;
                totalFraisDeCaisse = 0;
                totalPassages = 0;
            }

            /// <summary>
            /// Adds the fund and deposit amounts to the entry for this currency, creating it on
            /// first sight. The currency name is taken only from the first row. For example, rows
            /// of 100/20 then 50/0 for the same currency give a fund of 150 and a deposit of 20.
            /// </summary>
            public void UpdateGestionCaisse(string no_monnaie, string nom_monnaie, decimal fdc, decimal rbq)
            {
                if (ListeGestionCaisse.ContainsKey(no_monnaie))
                {
                    InfoGestionCaisse igc = ListeGestionCaisse[no_monnaie];
                    igc.FondCaisse += fdc;
                    igc.RemiseBanque += rbq;
                }
                else
                {
                    ListeGestionCaisse.Add(no_monnaie, new InfoGestionCaisse(fdc, rbq, no_monnaie, nom_monnaie));
                }
            }

            /// <summary>
            /// Sums blind deposit amounts per payment method. The label is kept from the first row
            /// seen for that method.
            /// </summary>
            public void UpdateRemiseAveugle(string no_reglement, decimal Montant, string Libelle)
            {
                if (ListeRemiseAveugle.ContainsKey(no_reglement))
                {
                    InfoRemiseAveugle ig = ListeRemiseAveugle[no_reglement];
                    ig.Montant += Montant;
                }
                else
                {
                    ListeRemiseAveugle.Add(no_reglement, new InfoRemiseAveugle(Montant, Libelle, no_reglement));
                }
            }

            /// <summary>
            /// Folds cash register fees into cash. totalEspece starts at the fee total, then adds
            /// each cash payment method's amount, and the fee total is also added to each cash
            /// method's Montant. With fees of 2 and cash methods of 100 and 30, totalEspece is 132
            /// and the methods become 102 and 32. Each call adds the fees again, so it runs once
            /// per load.
            /// </summary>
            public void Totalize()
            {
                totalEspece = totalFraisDeCaisse;

                foreach (var reg in Reglements.Values)
                {
                    // Only the type bits of the flag are compared, so other flag bits such as
                    // Virtuel or SDMonnaies do not stop a cash method from matching.
                    if ((reg.Flag & ComportementReglement.Type_Reglement) == ComportementReglement.Espece)
                    {
                        totalEspece += reg.Montant;
                        reg.Montant += totalFraisDeCaisse;
                    }
                }
            }

            /// <summary>
            /// One defective-article row: quantity, code (detail code or sub-family code) and total
            /// sold amount.
            /// </summary>
            public class Defectueux
            {
                public int Nombre = 0;
                public string Code = "";
                public decimal Amount = 0;
            }

            /// <summary>
            /// One issued voucher (credit note, deposit or down payment) with its code, amount and
            /// issue date.
            /// </summary>
            public class Emission
            {
                public string Code = "";
                public decimal Montant = 0;
                public DateTime Date = DateTime.Today;
            }
        }


        /// <summary>
        /// Stores the parameters and the filter that scopes every query. CaisseDeb and CaisseFin
        /// stay 0 here.
        /// </summary>
        public ZCaisse(IParamsValues UserParams, CultureInfo RenderCulture, FilterComponent Filter, bool Details,
            bool RemiseBanque, bool Bons)
        {
            _UserParams = UserParams;
            _RenderCulture = RenderCulture;
            _Filter = Filter;
            this.RemiseBanque = RemiseBanque;
            this.doDetails = Details;
            this.Bons = Bons;
        }

        /// <summary>
        /// Builds the filter from explicit dates, registers and shops through
        /// FilterComponent.CreateForEntvte, then keeps the register bounds for CaisseDeb and
        /// CaisseFin.
        /// </summary>
        public ZCaisse(ISqlConnectionsPool Lieur, IParamsValues UserParams, CultureInfo RenderCulture,
            bool Details, bool RemiseBanque, bool Bons, DateTime DateDeb, DateTime DateFin, bool AllCaisse,
            int CaisseDeb, int CaisseFin, IEnumerable<String> Mags)
            : this(UserParams, RenderCulture, FilterComponent.CreateForEntvte(Lieur, UserParams,
            DateDeb, DateFin, AllCaisse, CaisseDeb, CaisseFin, Mags), Details, RemiseBanque, Bons)
        {
            _caisse_deb = CaisseDeb;
            _caisse_fin = CaisseFin;
        }

        /// <summary>
        /// Resets all results, builds ten queries numbered 0 to 9, and runs them through the reader
        /// with Read_DatasTraitment as the row handler. The array order and the case numbers in the
        /// handler must stay aligned. Each query takes Filter.SQLFilter right after FilterQuery,
        /// and the table settings made with PreciseTableToUse stay on the shared filter until they
        /// are changed. Queries 5 to 9 therefore inherit the setting left by query 4.
        /// </summary>
        public void Load(ProgressTraitment LoadTraitment, ISqlConnectionsPool Lieur)
        {
            lock (_Mutex)
            {
                _UserParams = UserParams;
                _RenderCulture = RenderCulture;
                // Clear does not touch Reglements, listeMonnaie, oldno_ligvte, fontCaisse or
                // remiseBanque, so they are reset explicitly next. Without this, a second Load
                // would add to the previous payment totals.
                Totalisation.Clear();
                Totalisation.Reglements.Clear();
                Totalisation.listeMonnaie.Clear();
                Totalisation.oldno_ligvte = "";
                Totalisation.fontCaisse = 0;
                Totalisation.remiseBanque = 0;
                Details.Clear();

                // Lower bound for the deferred payment dates of query 3. A Monday start moves it
                // back one day, to the Sunday before. Every other query keeps the filter's own
                // range.
                DateTime date_depart = DateDeb;
                if(DateDeb.DayOfWeek == DayOfWeek.Monday)
                {
                    date_depart = date_depart.AddDays(-1);
                }

                //Shared
                var PSqlQuery = new SQLSelectQuery[] {
                new SQLSelectQuery (0),
                new SQLSelectQuery (1),
                new SQLSelectQuery (2),
                new SQLSelectQuery (3),
                new SQLSelectQuery (4),
                new SQLSelectQuery (5),
                new SQLSelectQuery (6),
                new SQLSelectQuery (7),
                new SQLSelectQuery (8),
                new SQLSelectQuery (9) };

                int i = 0;

                // Query 0 reads each shop with its main and second currency names and symbols, the
                // currency numbers, the fields needed to format the shop name, and the shop
                // number. The handler reads them in this exact column order.
                PSqlQuery[i].AddSelectField("m1.nom", "m1.symbole", "m2.nom", "m2.symbole",
                    "m.no_monnaies", "COALESCE(UPPER(m.no_double_monnaie), '')",
                    ProcedureFormatage.ChampSqlMagasin("m", "s"), "m.no_magasin");
                // The join with entvte lets the sales filter scope the shops, but it can repeat a
                // shop once per sale. The handler skips those repeats.
                PSqlQuery[i].FromClause = "magasin AS m " +
                    "LEFT JOIN societe AS s ON (m.no_societe = s.no_societe) " +
                    "LEFT JOIN monnaies AS m1 ON(m1.no_monnaies = m.no_monnaies) " +
                    "LEFT JOIN monnaies AS m2 ON(m2.no_monnaies = m.no_double_monnaie) " +
                    "LEFT JOIN entvte AS e ON(e.no_magasin = m.no_magasin) ";
                PSqlQuery[i].AddOrderByField("m.code_magasin");
                // Clears any table restriction left on the shared filter before this first query
                // takes its SQL.
                Filter.ResetPreciseTableToUse();
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i++].FiltersClause = Filter.SQLFilter;


                //Nombre de ligne vendue
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse",
                    "COUNT(l.no_ligvte)", "e.findejournee", "e.controle");
                PSqlQuery[i].FromClause = "ligvte AS l " +
                    "LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte)";
                // A line is excluded when any of its payments has type bits equal to FraisCaisse,
                // so register fees are not counted as sales. A line with no payment gives NULL
                // from the subquery, which COALESCE turns into false, so the line is kept.
                PSqlQuery[i].WhereClause = $"COALESCE( (SELECT BOOL_OR(COALESCE(r.flag & {(int)ComportementReglement.Type_Reglement}  = '{(int)ComportementReglement.FraisCaisse}', false)) FROM modreg AS mr LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) WHERE  mr.no_ligvte = l.no_ligvte), false) = false";

                Filter.PreciseTableToUse("magasin", "entvte");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i++].FiltersClause = Filter.SQLFilter;

                // Query 2 reads quantity, markdown (quantity times unit price minus line total),
                // line total, a sign test, the sale status and the header number for each sale
                // detail.
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "SUM(d.qt_vte)",
                      "SUM(d.qt_vte * d.pv - d.pvt)", "SUM(d.pvt)", "d.qt_vte > 0", "d.statutvte", "l.no_entvte");
                PSqlQuery[i].FromClause = "detvte As d " +
                    "LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) " +
                    "LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte)";


                Filter.PreciseTableToUse("magasin", "entvte");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i++].FiltersClause = Filter.SQLFilter;

                // Query 3 lists payments with their main and relative currency amounts and
                // deferred date, ordered by that date. The shop number is selected again at column
                // 6 so the handler can look up the shop's second symbol.
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "m.rg",
                    "m.valeurdevise", "m.date_dif", "e.no_magasin"); // La Devise Relative et la date d'enregistrement
                PSqlQuery[i].FromClause = "modreg AS m " +
                    "LEFT JOIN reglement AS r ON(r.no_reglement = m.no_reglement) " +
                    "LEFT JOIN ligvte AS l ON(m.no_ligvte = l.no_ligvte) " +
                    "LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte)";
                PSqlQuery[i].AddOrderByField("m.date_dif");
                // The deferred date range runs from date_depart to DateFin, so a Monday start also
                // takes in the previous day's deferred payments.
                PSqlQuery[i].WhereClause = string.Format("m.date_dif >= '{0}' AND m.date_dif <= '{1}'"
                    , StringSQL.FormatSQLDate(date_depart), StringSQL.FormatSQLDate(DateFin));

                // The "Date.Vte" entry is pointed elsewhere before filtering, so the sale-date
                // criterion does not bound this query the way it bounds the others. The explicit
                // date_dif range above does that instead.
                Filter.PreciseTableToUse("Date.Vte", "**aucunetable**");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i++].FiltersClause = Filter.SQLFilter;

                // Query 4 reads the cash fund and cash deposit per sale header and currency. The
                // amounts are coalesced to 0 and the currency name comes from monnaies.
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "COALESCE(gc.fondcaisse, 0)",
                    "COALESCE(gc.remiseespece, 0)", "gc.no_monnaies", "mo.nom");
                PSqlQuery[i].FromClause = "gestioncaisse AS gc " +
                    "LEFT JOIN entvte AS e ON(gc.no_entvte = e.no_entvte) " +
                    "LEFT JOIN magasin AS ma ON(ma.no_magasin = e.no_magasin) " +
                    "LEFT JOIN monnaies AS mo ON(gc.no_monnaies = mo.no_monnaies)";
                PSqlQuery[i].AddOrderByField("gc.no_monnaies");

                // Undoes query 3's redirection of "Date.Vte" before restoring the magasin and
                // entvte setting. This setting then stays in force for every later query.
                Filter.ResetPreciseTableToUse();
                Filter.PreciseTableToUse("magasin", "entvte");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i++].FiltersClause = Filter.SQLFilter;

                // Query 5 starts from every sale header. Headers without a blind deposit come back
                // with a null payment method, which the handler skips.
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse",
                    "COALESCE(ra.Montant, 0)", "r.libellecourt", "r.no_reglement");
                PSqlQuery[i].FromClause = "entvte AS e " +
                    "LEFT JOIN remiseaveugle AS ra ON(e.no_entvte = ra.no_entvte) " +
                    "LEFT JOIN reglement AS r ON(r.no_reglement = ra.no_reglement)";
                PSqlQuery[i].AddOrderByField("r.libelle");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i++].FiltersClause = Filter.SQLFilter;

                // Pour calculer le montant total des moyens de remises
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse",
                    "m.rg", "m.valeurdevise", "m.date_dif", "r.libellecourt", "r.flag", "m.no_reglement",
                    "COALESCE(gc.fondcaisse, 0)", "COALESCE(gc.remiseespece, 0)", "e.no_magasin", "l.no_ligvte", "COALESCE(UPPER(r.no_monnaies))",
                    $"''"
                    ); 
                PSqlQuery[i].FromClause = "modreg As m " +
                    "LEFT JOIN reglement AS r ON(r.no_reglement = m.no_reglement) " +
                    "LEFT JOIN ligvte AS l ON(m.no_ligvte = l.no_ligvte) " +
                    "LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                    "LEFT JOIN magasin AS ma ON(ma.no_magasin = e.no_magasin) " +
                    "LEFT JOIN gestioncaisse AS gc ON(ma.no_monnaies = gc.no_monnaies" +
                        " AND e.no_entvte = gc.no_entvte)";
                PSqlQuery[i].AddOrderByField("l.no_ligvte");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i++].FiltersClause = Filter.SQLFilter;


                // Champs requis pour compter les passages pour la qualif des bons
                PSqlQuery[i].AddSelectField("UPPER(cp.date)", "cp.no_magasin", "cp.sens", "cp.passage" );
                PSqlQuery[i].FromClause = "compterpassage AS cp " +
                    "LEFT JOIN entvte AS e ON(cp.date = e.date_vte AND cp.no_magasin = e.no_magasin)";
                PSqlQuery[i].AddOrderByField("cp.date");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i].FiltersClause = Filter.SQLFilter;
                i++;

                // Pour le calcul des articles defectueux
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse",
                            "COALESCE(d.code, sf.code_rfs)",  "SUM(d.qt_vte)", "SUM(d.pvt)" );
                PSqlQuery[i].FromClause = "detvte As d " +
                    "LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) " +
                    "LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                    "LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = d.no_sous_famille)";
               
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i].FiltersClause = Filter.SQLFilter;
                // The existing filter is wrapped in parentheses before the defect condition is
                // appended, so an OR inside it cannot escape. For example, "a OR b" becomes "(a OR
                // b) AND d.defectueux = true". An empty filter leaves only the defect condition.
                if(PSqlQuery[i].FiltersClause != "")
                    PSqlQuery[i].FiltersClause = "(" + PSqlQuery[i].FiltersClause + ") AND ";
                PSqlQuery[i].FiltersClause = PSqlQuery[i].FiltersClause + "d.defectueux = true";
                i++;

                // Requete pour calculer la liste des emissions de bons c'est à dire les avoirs, les acomptes et les arres
                PSqlQuery[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "b.Montant", "b.type_bon",
                            "c.code", "b.date_emis");
                PSqlQuery[i].FromClause =
                    "bon AS b " +
                    "LEFT JOIN modreg As m ON(b.no_modreg = m.no_modreg) " +
                    "LEFT JOIN reglement AS r ON(r.no_reglement = m.no_reglement) " +
                    "LEFT JOIN ligvte AS l ON(m.no_ligvte = l.no_ligvte) " +
                    "LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                    "LEFT JOIN code As c ON(b.no_code = c.no_code)";
                PSqlQuery[i].AddOrderByField("l.no_ligvte");
                Filter.FilterQuery(PSqlQuery[i].Query);
                PSqlQuery[i].FiltersClause = Filter.SQLFilter;
                if (PSqlQuery[i].FiltersClause != "")
                    PSqlQuery[i].FiltersClause = "(" + PSqlQuery[i].FiltersClause + ") AND ";
                PSqlQuery[i].FiltersClause = PSqlQuery[i].FiltersClause + "m.rg < 0";
                i++;


                // Execute runs all ten queries. Read_DatasTraitment receives the rows of each
                // query and tells them apart by the query's UID.
                SQLDirectReader Reader = new SQLDirectReader(Lieur, PSqlQuery);
                Reader.DatasTraitment += Read_DatasTraitment;
                Reader.Execute(LoadTraitment);
            }
        }

        /// <summary>
        /// Returns the detail page for a date, shop and register, creating it on first use, or null
        /// when details are off. Every call first adds the shop to the grand total's shop list,
        /// whether or not details are on. The shop must already be in _Magasins from query 0, or
        /// the dictionary lookup throws.
        /// </summary>
        private PageResult GetPageResult(DateTime date, string no_magasin, int no_caisse)
        {
            DateMagCaisseIndex indexmagcaisse = default(DateMagCaisseIndex);
            indexmagcaisse.date = date;
            indexmagcaisse.no_magasin = no_magasin;
            indexmagcaisse.no_caisse = Convert.ToInt32(no_caisse);

            if (!Totalisation.Magasins.ContainsKey(no_magasin))
                Totalisation.Magasins.Add(no_magasin,
                    _Magasins[no_magasin]);

            if (!doDetails)
                return null;

            if (Details.ContainsKey(indexmagcaisse))
                return Details[indexmagcaisse];

            var pageResult = new PageResult();
            pageResult.Magasins.Add(no_magasin, _Magasins[no_magasin]);
            Details.Add(indexmagcaisse, pageResult);
            return pageResult;
        }

        /// <summary>
        /// Collects the detail pages for one date and shop across all registers. It creates none,
        /// so only pages already made by earlier queries are found, and none at all when details
        /// are off.
        /// </summary>
        private PageResult[] GetPageResults(DateTime date, string no_magasin)
        {
            List<PageResult> AResults = new List<PageResult>();

            foreach (var obj in Details)
            {
                if (obj.Key.date == date && obj.Key.no_magasin == no_magasin)
                    AResults.Add(obj.Value);
            }

            return AResults.ToArray();
        }

        private void Read_DatasTraitment(
           SQLDirectReader Reader,
           SQLReaderResult SqlDataResult)
        {
            // Each case reads its query's columns by position, so a change to a select list in
            // Load must be matched here.
            switch (SqlDataResult.Query.UID)
            {
                case 0:
                    {
                        #region 0

                        // Name of the previous row's shop. Rows come ordered by shop code, so
                        // repeats caused by the entvte join are consecutive and are skipped by
                        // comparing names. A shop whose formatted name equals the one just before
                        // it is also not added.
                        String tmps = "";
                        _Magasins.Clear();
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            // NomMonnaies is overwritten on every row, so it ends up holding the
                            // main currency name of the last shop row read.
                            NomMonnaies = SqlDataResult.DataReader.GetString(0).Style();
                            string symbole1 = SqlDataResult.DataReader.GetString(1).Style();
                            string monnaies2 = SqlDataResult.DataReader.GetString(2).Style();
                            string symbole2 = SqlDataResult.DataReader.GetString(3).Style();
                            string no_monnaies = SqlDataResult.DataReader.GetString(4).Style();
                            string no_double_monnaie = SqlDataResult.DataReader.GetString(5).Style();
                            int pSqlPos = 6;

                            // The formatted shop name is built from the four columns starting at
                            // position 6. The shop number follows at position 10.
                            var name = ProcedureFormatage.PMagasin(UserParams, 
                                SqlDataResult.DataReader.GetValue(pSqlPos), 
                                SqlDataResult.DataReader.GetValue(pSqlPos + 1),
                                SqlDataResult.DataReader.GetValue(pSqlPos + 2), 
                                SqlDataResult.DataReader.GetValue(pSqlPos + 3));
                            var no_magasin = SqlDataResult.DataReader.GetString(pSqlPos + 4);

                            if (name != tmps)
                            {
                                if (!_Magasins.ContainsKey(no_magasin))
                                    _Magasins.Add(no_magasin, new InfoMagasin(name, monnaies2, symbole2,
                                        no_monnaies, no_double_monnaie));
                                tmps = name;
                            }
                        }

                        #endregion
                        break;
                    }
                case 1:
                    {
                        #region 1

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));

                            // The register is read as an integer and becomes part of the detail
                            // page key.
                            PageResult pageResult = GetPageResult(date, SqlDataResult.DataReader.GetString(1),
                                SqlDataResult.DataReader.GetInt32(2));

                            int nbLigne = SqlDataResult.DataReader.GetInt32(3);

                            // Line counts are summed, while the end-of-day flag and control value
                            // are simply replaced, so the grand total shows those of the last row
                            // read.
                            Totalisation.NbDebits += nbLigne;
                            Totalisation.FinDeJournee = SqlDataResult.DataReader.GetBoolean(4);
                            Totalisation.Controle = SqlDataResult.DataReader.GetString(5);

                            if (pageResult != null)
                            {
                                pageResult.NbDebits += nbLigne;
                                pageResult.FinDeJournee = SqlDataResult.DataReader.GetBoolean(4);
                                pageResult.Controle = SqlDataResult.DataReader.GetString(5);
                            }
                        }

                        #endregion
                        break;
                    }
                case 2:
                    {
                        #region 2

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));

                            PageResult pageResult = GetPageResult(date, SqlDataResult.DataReader.GetString(1),
                                SqlDataResult.DataReader.GetInt32(2));
                            // Column 4 is the markdown: quantity times unit price minus line
                            // total. It goes to TotalSoldes for status sv_Vente and to TotalPromo
                            // for status sv_Promo, and is ignored for any other status. For
                            // example, 2 items at 10 with a line total of 15 give 5.
                            var StatutVte = (StatutVte)SqlDataResult.DataReader.GetInt32(7);

                            int Qte = SqlDataResult.DataReader.GetInt32(3);
                            decimal totalpromo = 0, totalsoldes = 0;
                            if (StatutVte == StatutVte.sv_Vente) totalsoldes = SqlDataResult.DataReader.GetDecimal(4);
                            else if (StatutVte == StatutVte.sv_Promo) totalpromo = SqlDataResult.DataReader.GetDecimal(4);
                            decimal totalvente = SqlDataResult.DataReader.GetDecimal(5);

                            // A zero quantity counts as a sale. Negative quantities are returns
                            // and are added as negative numbers, so QteRet and TotalRetours grow
                            // below zero.
                            if (Qte >= 0)
                            {
                                Totalisation.QteVte += Qte;
                                Totalisation.TotalVtes += totalvente;

                                if (pageResult != null)
                                {
                                    pageResult.QteVte += Qte;
                                    pageResult.TotalVtes += totalvente;
                                }
                            }
                            else
                            {
                                Totalisation.QteRet += Qte;
                                Totalisation.TotalRetours += totalvente;

                                if (pageResult != null)
                                {
                                    pageResult.QteRet += Qte;
                                    pageResult.TotalRetours += totalvente;
                                }
                            }

                            Totalisation.TotalSoldes += totalsoldes;
                            if (pageResult != null) pageResult.TotalSoldes += totalsoldes;

                            Totalisation.TotalPromo += totalpromo;
                            if (pageResult != null) pageResult.TotalPromo += totalpromo;
                        }
                        #endregion
                        break;
                    }
                case 3:
                    {
                        #region 3

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));
                            PageResult pageResult = GetPageResult(date, SqlDataResult.DataReader.GetString(1),
                                SqlDataResult.DataReader.GetInt32(2));
                            decimal Montant_Monnaie1 = SqlDataResult.DataReader.GetDecimal(3),
                                    Montant_Monnaie2 = SqlDataResult.DataReader.GetDecimal(4);
                            // The deferred date column is read directly as a DateTime, and the
                            // shop number at column 6 selects the shop whose second symbol labels
                            // the entry.
                            DateTime DateRemise = SqlDataResult.DataReader.GetDateTime(5);
                            var no_magasin = SqlDataResult.DataReader.GetString(6);
                            var InfoMag = _Magasins[no_magasin];

                            Totalisation.ListeRGDIF.Add(new InfoRemiseBanque(Montant_Monnaie1,
                                Montant_Monnaie2, DateRemise, InfoMag.Symbole2));

                            if (pageResult != null)
                                pageResult.ListeRGDIF.Add(new InfoRemiseBanque(Montant_Monnaie1,
                                    Montant_Monnaie2, DateRemise, InfoMag.Symbole2));
                        }

                        #endregion
                        break;
                    }
                case 4:
                    {
                        #region 4

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            // Rows whose currency number comes back null are skipped before any
                            // page is created for them.
                            string no_monnaie = SqlDataResult.DataReader.GetString(5);

                            if (no_monnaie != null)
                            {
                                DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));

                                PageResult pageResult = GetPageResult(date,
                                    SqlDataResult.DataReader.GetString(1),
                                    SqlDataResult.DataReader.GetInt32(2));

                                // Column 6 is the currency name, 3 the cash fund and 4 the cash
                                // deposit.
                                Totalisation.UpdateGestionCaisse(no_monnaie,
                                    SqlDataResult.DataReader.GetString(6),
                                    SqlDataResult.DataReader.GetDecimal(3),
                                    SqlDataResult.DataReader.GetDecimal(4));

                                if (pageResult != null)
                                    pageResult.UpdateGestionCaisse(no_monnaie,
                                        SqlDataResult.DataReader.GetString(6),
                                        SqlDataResult.DataReader.GetDecimal(3),
                                        SqlDataResult.DataReader.GetDecimal(4));
                            }
                        }

                        #endregion
                        break;
                    }
                case 5:
                    {
                        #region 5

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            // A sale header with no blind deposit has no payment method and is
                            // skipped.
                            string no_reglement = SqlDataResult.DataReader.GetString(5);

                            if (no_reglement != null)
                            {
                                DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));

                                PageResult pageResult = GetPageResult(date,
                                    SqlDataResult.DataReader.GetString(1),
                                    SqlDataResult.DataReader.GetInt32(2));

                                Totalisation.UpdateRemiseAveugle(no_reglement,
                                    SqlDataResult.DataReader.GetDecimal(3),
                                    SqlDataResult.DataReader.GetString(4));

                                if (pageResult != null)
                                    pageResult.UpdateRemiseAveugle(no_reglement,
                                        SqlDataResult.DataReader.GetDecimal(3),
                                        SqlDataResult.DataReader.GetString(4));
                            }
                        }

                        #endregion
                        break;
                    }
                case 6:
                    {
                        #region 6
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            // Each row is applied first to the grand total and then, when details
                            // are on, to the row's detail page. That way both receive the same
                            // classification.
                            PageResult
                                currresult = Totalisation;

                            decimal
                              Montant_Monnaie1 = SqlDataResult.DataReader.GetDecimal(3),
                              Montant_Monnaie2 = SqlDataResult.DataReader.GetDecimal(4);
                            DateTime DateRemise = SqlDataResult.DataReader.GetDateTime(5);
                            string libelle = SqlDataResult.DataReader.GetString(6);
                            ComportementReglement Flag = (ComportementReglement)SqlDataResult.DataReader.GetInt32(7);
                            string no_reglement = SqlDataResult.DataReader.GetString(8);
                            String no_magasin = SqlDataResult.DataReader.GetString(11);
                            String no_ligvte = SqlDataResult.DataReader.GetString (12);
                            String no_monnaie = SqlDataResult.DataReader.GetString(13);
                            var InfoMag = _Magasins[no_magasin];

                            for(int loop = 0;
                                loop < 2;
                                loop++)
                            {
                                if (loop > 0)
                                {
                                    // The second pass is skipped when details are off, and also
                                    // when no page is returned.
                                    if (!doDetails)
                                        break;

                                    currresult = GetPageResult(
                                        StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0)),
                                            SqlDataResult.DataReader.GetString(1), SqlDataResult.DataReader.GetInt32(2));

                                    if (currresult == null)
                                        break;
                                }

                                // Cash fund and deposit are replaced on every row rather than
                                // summed, so each page shows the values of its last row.
                                currresult.fontCaisse = SqlDataResult.DataReader.GetDecimal(9);
                                currresult.remiseBanque = SqlDataResult.DataReader.GetDecimal(10);

                                // For gift vouchers treated as discounts, the date range must not
                                // straddle the activation date. If the activation day falls after
                                // DateDeb and on or before DateFin, the load stops with an
                                // exception, unless the range is a single day. For example, a
                                // range from day 1 to day 10 with activation on day 5 throws,
                                // while activation on day 1 passes.
                                if((Flag & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux &&
                                    UserParams.Comportement.RbRemise == true)
                                {
                                    bool gain = (UserParams.Comportement.DateDActivation.Date > DateDeb.Date && 
                                        UserParams.Comportement.DateDActivation.Date <= DateFin.Date) == false ||
                                        DateFin.Date == DateDeb.Date;
                            
                                    if (gain == false)
                                    {
                                        throw new UEG_Exception(150995022);
                                    }
                                }

                                // Payments flagged Virtuel are left out of every total.
                                if ((Flag & ComportementReglement.Virtuel) != 0)
                                {
                                    //Pas de traitement
                                }
                                else if ((Flag & ComportementReglement.Type_Reglement) == ComportementReglement.RemiseAuto ||
                                    (Flag & ComportementReglement.Type_Reglement) == ComportementReglement.Remisefidelite ||
                                    (Flag & ComportementReglement.Type_Reglement) == ComportementReglement.Remise ||
                                    ((Flag & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux
                                        && UserParams.Comportement.RbRemise == true &&
                                    UserParams.Comportement.DateDActivation.Date <= DateDeb.Date))
                                {
                                    //Gain ID, gain cartecadeau ou remise
                                    currresult.totalRemiseCaisse += Montant_Monnaie1;
                                    // A discount of 5 lowers TotalVtes by 5. A negative discount
                                    // of -3 raises the negative TotalRetours by 3, bringing it
                                    // closer to zero.
                                    if (Montant_Monnaie1 >= 0)
                                    {
                                        currresult.TotalVtes -= Montant_Monnaie1;
                                    }
                                    else
                                    {
                                        currresult.TotalRetours -= Montant_Monnaie1;
                                    }
                                }
                                else
                                {
                                    if ((Flag & ComportementReglement.Type_Reglement) ==
                                        ComportementReglement.FraisCaisse)
                                    {
                                        // Register fees are only summed here. Totalize later adds
                                        // them into cash.
                                        currresult.totalFraisDeCaisse += Montant_Monnaie1;
                                    }
                                    else
                                    {
                                        // Agrege les regs du meme type
                                        if ((Flag & ComportementReglement.SDMonnaies) != 0)
                                        {
                                            // Payment methods flagged SDMonnaies are stored under
                                            // "no_reglement-NomMonnaies2", so one method keeps a
                                            // separate entry per second currency. The currency
                                            // name is also added once to listeMonnaie.
                                            if (!currresult.Reglements.ContainsKey(no_reglement + '-' + InfoMag.NomMonnaies2))
                                            {
                                                InfoReglement storeInfoReglerment = new InfoReglement(libelle, Flag, InfoMag.NomMonnaies2, InfoMag.No_Double_Monnaie);

                                                currresult.Reglements.Add(no_reglement + '-' + InfoMag.NomMonnaies2, storeInfoReglerment);

                                                if (currresult.listeMonnaie.IndexOf(InfoMag.NomMonnaies2) < 0)
                                                {
                                                    currresult.listeMonnaie.Add(InfoMag.NomMonnaies2);
                                                }
                                            }
                                        }
                                        else if (!currresult.Reglements.ContainsKey(no_reglement))
                                        {
                                            // Other methods use the plain no_reglement key, and
                                            // keep the currency number from the row.
                                            InfoReglement storeInfoReglerment = new InfoReglement(libelle, Flag, InfoMag.NomMonnaies2, no_monnaie);

                                            currresult.Reglements.Add(no_reglement, storeInfoReglerment);
                                        }

                                        // Permet de traiter les espèce pour la monnaie principale et l'autre monnaie si importé
                                        InfoReglement infoReglerment = currresult.Reglements[no_reglement + (((Flag & ComportementReglement.SDMonnaies) != 0) ? ("-" + InfoMag.NomMonnaies2) : "")];

                                        infoReglerment.Montant += Montant_Monnaie1;
                                        infoReglerment.Devise += Montant_Monnaie2;

                                        // Pour calculer les totaux des especes deja pris en compte par la compta
                                        // Uniquement si les no_ligvte sont identique, sinon c'est un nouveau paiment et donc on initialise avec le montant minimaux comme maximum de gestion caisse
                                        if (currresult.oldno_ligvte == no_ligvte
                                            && (Flag & ComportementReglement.Type_Reglement) == ComportementReglement.Espece)
                                        {
                                            // Within one sale line, the previous balance's sign is
                                            // removed from the counters before adding this cash
                                            // amount, and the new balance's sign is then counted.
                                            // A line paid +50 in cash with -10 given back first
                                            // gives EnPlus 1 at balance 50. The second row undoes
                                            // that to 0, the balance becomes 40, and EnPlus
                                            // returns to 1, so the line counts once.
                                            if (currresult.especedebit > 0) infoReglerment.EnPlus--;
                                            else if (currresult.especedebit < 0) infoReglerment.EnMoins++;

                                            currresult.especedebit += Montant_Monnaie1;

                                            if (currresult.especedebit > 0) infoReglerment.EnPlus++;
                                            else if (currresult.especedebit < 0) infoReglerment.EnMoins--;
                                        }
                                        else
                                        {
                                            // A different sale line starts a fresh balance. Its
                                            // first row is counted on its own sign, and a cash
                                            // first row starts especedebit.
                                            currresult.especedebit = (Flag & ComportementReglement.Type_Reglement) == ComportementReglement.Espece ? Montant_Monnaie1 : 0;

                                            // Here the sign is counted for any payment type, not
                                            // only cash, and a zero amount counts in neither.
                                            if (Montant_Monnaie1 > 0) infoReglerment.EnPlus++;
                                            else if (Montant_Monnaie1 < 0) infoReglerment.EnMoins--;
                                        }
                                        // Remembered per page, so the grand total and each detail
                                        // page track sale lines separately.
                                        currresult.oldno_ligvte = no_ligvte;

                                        // mettre en memoire les cartes et les cheques
                                        if ((Flag & ComportementReglement.Type_Reglement) == ComportementReglement.CarteCredit)
                                        {
                                            currresult.listeCarte.Add(new InfoRemiseBanque(Montant_Monnaie1, Montant_Monnaie2,
                                            DateRemise, InfoMag.Symbole2));
                                        }
                                        else if ((Flag & ComportementReglement.Type_Reglement) == ComportementReglement.Cheque)
                                        {
                                            currresult.listeCheque.Add(new InfoRemiseBanque(Montant_Monnaie1, Montant_Monnaie2,
                                            DateRemise, InfoMag.Symbole2));
                                        }
                                    }
                                }
                            }
                        }
                        // Runs once, after all payment rows. Cash fees are then folded into cash
                        // on the grand total and on every detail page made so far.
                        Totalisation.Totalize();
                        foreach (var pageResult in Details.Values)
                            pageResult.Totalize();

                        #endregion
                        break;
                    }
                case 7:
                    {
                        #region 7

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));
                            string no_magasin = SqlDataResult.DataReader.GetString(1);
                            // Footfall has no register, so the count is added to every detail page
                            // for that date and shop, across all registers.
                            PageResult[] pageResults = GetPageResults(date, no_magasin);
                            int isens = SqlDataResult.DataReader.GetInt32(2);
                            int passage = SqlDataResult.DataReader.GetInt32(3);

                            // Only directions 0 and 1 are counted. Rows with any other direction
                            // value are ignored.
                            if (isens == 0 || isens == 1)
                                Totalisation.totalPassages += passage;

                            foreach (PageResult pageResult1 in pageResults)
                            {
                                if (isens == 0 || isens == 1)
                                    pageResult1.totalPassages += passage;
                            }
                        }
                        #endregion
                        break;
                    }
                case 8:
                    {
                        #region 8

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));
                            string no_magasin = SqlDataResult.DataReader.GetString(1);
                            PageResult pageResult = GetPageResult(date, no_magasin,
                                SqlDataResult.DataReader.GetInt32(2));

                            // Without details the row goes to the grand total. With details it
                            // goes only to the detail page, and the grand total's defect figures
                            // stay empty.
                            if (pageResult == null) pageResult = Totalisation;

                            PageResult.Defectueux d = new PageResult.Defectueux();
                            d.Code = SqlDataResult.DataReader.GetString(3);
                            // A null code becomes an empty string before trimming, so Trim cannot
                            // fail on a null.
                            if (d.Code == null) d.Code = "";
                            d.Code = d.Code.Trim();

                            d.Nombre = SqlDataResult.DataReader.GetInt32(4);
                            d.Amount = SqlDataResult.DataReader.GetDecimal(5);

                            pageResult.NombreDefectueux += d.Nombre;

                            pageResult.ListDefectueux.Add(d);
                        }

                        #endregion
                        break;
                    }
                case 9:
                    {
                        #region 9
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));
                            string no_magasin = SqlDataResult.DataReader.GetString(1);
                            PageResult pageResult = GetPageResult(date, no_magasin,
                                SqlDataResult.DataReader.GetInt32(2)) ;

                            // Same routing as query 8: vouchers reach the grand total only when
                            // details are off.
                            if (pageResult == null)
                                pageResult = Totalisation;

                            PageResult.Emission em = new PageResult.Emission();
                            em.Code = SqlDataResult.DataReader.GetString(5).Trim();
                            em.Montant = SqlDataResult.DataReader.GetDecimal(3);
                            em.Date = SqlDataResult.DataReader.GetDateTime(6);

                            // Only the credit note, down payment and deposit types are stored. A
                            // voucher of any other type is dropped.
                            switch ((TType_Bon)SqlDataResult.DataReader.GetInt32(4))
                            {
                                case TType_Bon.Avoirs:
                                    pageResult.ListAvoir.Add(em);
                                    break;
                                case TType_Bon.Arrhes:
                                    pageResult.ListArrhes.Add(em);
                                    break;
                                case TType_Bon.Acomptes:
                                    pageResult.ListAcompte.Add(em);
                                    break;
                            }
                        }
                        #endregion
                        break;
                    }
            }
        }
    }
}
