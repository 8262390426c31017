/*
 * Shows where sales were made, as a map in an embedded browser and as a sorted histogram, grouped
 * by city, two-character department prefix, region or a typed postcode prefix. Load registers the
 * filter query, fills the region table and runs a first pass with no grouping. After that, the
 * grouping combo, the filter button and the debounced postcode box start further passes. Each pass
 * in _Generation probes the filter for model and client table use, then runs _GenereXML on a
 * background Traitment, which fills a city list and the _Xml field. The completion handler shows
 * the map and passes the same city list to _RempliGraphique.
 */
using System;
using System.Text;
using System.Windows.Forms;
using AvControl;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using ObnoTor;
using MelnoBex;
using MelnoBex.Templates;
using Browse;
using DesignProgress;
using norteRo.GeoLocalisation;
using VReport.Graphs;
using VReport.Graphs.TypeDonnees;
using GraphStat;
using ExtractionWindow;
using Port;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionSQL;
using LienSGBDM;
using DalvaFen;
using logger;

namespace GestionVteBis.GeoVentes
{
    public class GeoVentes : VForm
    {

        /// <summary>
        /// Complete FROM clause with every alias a filter may name (lv, ev, dv, c, m, ca, me).
        /// _Generation swaps in reduced versions to probe the filter and must restore this one
        /// afterwards, because the next probe compares against its filter length.
        /// </summary>
        private const string filterQuery = "FROM ligvte as lv " +
            "LEFT JOIN entvte as ev ON (lv.no_entvte = ev.no_entvte) " +
            "LEFT JOIN detvte AS dv ON (dv.no_ligvte = lv.no_ligvte) " +
            "LEFT JOIN critmod as c ON (dv.no_critmod = c.no_critmod) " +
            "LEFT JOIN modele as m ON (m.no_modele = c.no_modele) " +
            "LEFT JOIN carte AS ca ON (lv.no_carte=ca.no_carte) " +
            "LEFT JOIN membre AS me ON (ca.no_membre=me.no_membre) ";

        private MelnoBex.VWebBrowser vWebBrowserCarte;
        private GraphStat.Statistique statistiques;
        private ExtractionWindow.FiltreBouton filtre;
        private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
        private MelnoBex.VPanel vPanelRegroup;
        private MelnoBex.VLabel vLabelGroup;
        private MelnoBex.VTextBox vTextBoxCP;
        private MelnoBex.VTabControl vTabControl1;
        private MelnoBex.VTabPage tabPageCarte;
        private MelnoBex.VTabPage tabPageGraph;
        private MelnoBex.VLabel vLabelAccueil;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplateClose;
        private MelnoBex.AvComboBoxEnum vComboBoxRegroup;
        private MelnoBex.VTimer vTimer1;

        /// <summary>
        /// Maps "country-department" keys, such as "1949696-33", to their region; filled once in
        /// Load and read by getRegion and getPosRegion.
        /// </summary>
        private Dictionary<string, RegionPays> _DicoRegion = new Dictionary<string, RegionPays>();
        /// <summary>
        /// Serialized sales data, written by _GenereXML on the worker and read by the completion
        /// handler in _Generation, which appends it to the map page.
        /// </summary>
        private string _Xml = "";
        /// <summary>
        /// Grouping mode and postcode prefix of the last successful pass. They are set only in the
        /// completion handler, so _RempliGraphique groups with the same values the queries used.
        /// </summary>
        private TypeFiltreCodePostal _TypeGraph;
        private string _TexteCP = "";

        /// <summary>
        /// Set when the map connectivity check fails in Load; it stops the completion handler from
        /// replacing the error text with the map page.
        /// </summary>
        private bool deco = false;

        private System.ComponentModel.IContainer components = null;

        public GeoVentes()
        {
            InitializeComponent();
        }

        private void GeoVentes_Load(object sender, EventArgs e)
        {
            // The filter query and handler are registered before the first pass, so _Generation
            // reads SQLFilter against the full FROM clause.
            frontEndFilterComponent1.FilterQuery(GeoVentes.filterQuery);
            filtre.SelectedFilter += new EventHandler(filtre_SelectedFilter);

            // Each constructor call registers the region in _DicoRegion under every listed
            // department; the object itself is not kept. The table must be filled before
            // _Generation, because its worker calls getRegion.
            new RegionPays(_DicoRegion, "aquitaine", "1949696", new Pos(44.587729m, -0.044861m), "64", "40", "47", "33", "24");
            new RegionPays(_DicoRegion, "alsace", "1949696", new Pos(48.074409m, 7.393799m), "67", "68");
            // "15" is listed twice here: the constructor adds it to this region's Departements
            // list twice but to _DicoRegion only once.
            new RegionPays(_DicoRegion, "auvergne", "1949696", new Pos(45.73686m, 3.186035m), "03", "63", "15", "43", "15");
            new RegionPays(_DicoRegion, "bourgogne", "1949696", new Pos(47.441261m, 4.114962m), "21", "58", "71", "89");
            new RegionPays(_DicoRegion, "centre", "1949696", new Pos(47.505077m, 1.667314m), "18", "28", "36", "37", "41", "45");
            new RegionPays(_DicoRegion, "champagne-ardenne", "1949696", new Pos(48.660454m, 4.3735m), "08", "10", "51", "52");
            // Department codes are matched against the first two characters of a postcode, so
            // alphanumeric codes such as "2A" are looked up the same way as numeric ones.
            new RegionPays(_DicoRegion, "corse", "1949696", new Pos(42.114471m, 9.073816m), "2A", "2B");
            new RegionPays(_DicoRegion, "franche-comté", "1949696", new Pos(47.198769m, 6.210039m), "25", "39", "70", "90");
            new RegionPays(_DicoRegion, "île-de-france", "1949696", new Pos(48.761868m, 2.510576m), "75", "91", "92", "93", "94", "95", "77", "78");
            new RegionPays(_DicoRegion, "languedoc-roussillon", "1949696", new Pos(43.59639m, 3.618702m), "66", "11", "34", "30", "48");
            new RegionPays(_DicoRegion, "limousin", "1949696", new Pos(45.728306m, 1.751637m), "19", "23", "87");
            new RegionPays(_DicoRegion, "lorraine", "1949696", new Pos(48.816128m, 6.144255m), "54", "55", "57", "88");
            new RegionPays(_DicoRegion, "midi-pyrénnées", "1949696", new Pos(43.804413m, 1.690727m), "65", "31", "09", "32", "82", "81", "12", "46");
            new RegionPays(_DicoRegion, "nord-pas-de-calais", "1949696", new Pos(50.42186m, 2.835845m), "59", "62");
            new RegionPays(_DicoRegion, "basse-normandie", "1949696", new Pos(48.90971m, -0.419296m), "14", "50", "61");
            new RegionPays(_DicoRegion, "haute-normandie", "1949696", new Pos(49.390224m, 1.036133m), "27", "76");
            new RegionPays(_DicoRegion, "pays de la loire", "1949696", new Pos(47.481346m, -0.590831m), "44", "49", "53", "72", "85");
            new RegionPays(_DicoRegion, "picardie", "1949696", new Pos(49.556202m, 2.850648m), "02", "60", "80");
            new RegionPays(_DicoRegion, "poitou-charentes", "1949696", new Pos(46.101921m, -0.034724m), "16", "17", "79", "86");
            new RegionPays(_DicoRegion, "provence-alpes-côte d'azur", "1949696", new Pos(43.822575m, 6.403137m), "13", "84", "06", "04", "05");
            new RegionPays(_DicoRegion, "rhône-alpes", "1949696", new Pos(45.467648m, 5.603057m), "42", "69", "01", "74", "73", "38", "07", "26");
            
            // First pass with no grouping, so each postcode appears as its own city.
            _Generation(TypeFiltreCodePostal.Aucun);

            // If the map cannot be reached with the user's setting, the browser shows a message
            // and deco keeps later passes from loading the map page; the chart is still filled.
            if (!GeoLocalisation.CheckConnexionMaps(Parametre.CurrentUser.Params.GetString(GeoLocalisation.Reglage)))
            {
                vWebBrowserCarte.DocumentText = "<p>Google Maps est injoignable ! Vérifiez votre connexion internet puis relancez cette fenêtre.</p>";
                deco = true;
            }
        }
        
        /// <summary>
        /// Orders chart data by descending Valeur: x comes first when its value is larger, so
        /// values 3, 9, 5 sort to 9, 5, 3. Equal values compare as 0.
        /// </summary>
        public class TrieurDonnees : IComparer<Donnee>
        {
            #region IComparer<Donnee> Membres

            public int Compare(Donnee x, Donnee y)
            {
                if (x.Valeur > y.Valeur)
                    return -1;
                else
                {
                    if (x.Valeur == y.Valeur)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Builds the single "Ventes" histogram series from the city list, in the order _GenereXML
        /// added the cities. In the department and region modes it sums runs of consecutive entries
        /// that share a key and writes a run's total when the key changes, so entries with the same
        /// key are merged only when they are adjacent. The series is sorted in descending order
        /// before it is added.
        /// </summary>
        private void _RempliGraphique(Dictionary<string, Ville> _resolutionCP, List<Ville> _villesMag)
        {
            // EndGraph sits in finally so it still runs when parsing Ventes throws.
            statistiques.BeginGraph();
            try
            {
                statistiques.Stat.Clear();

                Serie s = new Serie("Ventes", "#0", TypeGraphSerie.Histogramme);
                // c is the running total of the current run, iName and pays hold the previous
                // entry's postcode and country, and DicoDonnees maps a city name to its index in
                // the series.
                long c = 0;

                string iName = "";
                string pays = "";
                Dictionary<string, int> DicoDonnees = new Dictionary<string, int>();

                foreach (Ville v in _villesMag)
                {
                    switch (_TypeGraph)
                    {
                        // Same-named cities from different postcodes are merged: the first adds a
                        // point and later ones add their count to that point by index. Example:
                        // two entries named "X" with 4 and 2 give one point of 6.
                        case TypeFiltreCodePostal.Aucun:
                            // Regrouper par ville
                            if (DicoDonnees.ContainsKey(v.Nom))
                            {
                                s[DicoDonnees[v.Nom]].Valeur += decimal.Parse(v.Ventes);
                            }
                            else
                            {
                                s.Add(v.Nom, decimal.Parse(v.Ventes));
                                DicoDonnees.Add(v.Nom, s.Count - 1);
                            }
                            break;
                        // Example: entries 33:5, 33:3, 40:2 give c=5, then 8. At 40 the prefix
                        // differs from 33, so "33"=8 is written and c restarts at 2, which the
                        // flush after the loop writes as "40".
                        case TypeFiltreCodePostal.Departement:
                            // Regrouper par département
                            if (c > 0)
                            {
                                if (v.Code_postal.Substring(0, 2) != iName.Substring(0, 2))
                                {
                                    s.Add(iName.Substring(0, 2), c);
                                    c = 0;
                                }
                            }
                            c += long.Parse(v.Ventes);
                            break;
                        // The previous entry's region is looked up from pays and iName. Entries
                        // whose department is not in _DicoRegion get an empty region name and so
                        // form one run together.
                        case TypeFiltreCodePostal.Region:
                            // Regrouper par région                            
                            if (c > 0)
                            {                                
                                string jName = getRegion(pays, iName);
                                if (getRegion(v.Pays, v.Code_postal) != jName)
                                {                                    
                                    s.Add(jName, c);
                                    c = 0;
                                }
                            }
                            c += long.Parse(v.Ventes);
                            break;
                        case TypeFiltreCodePostal.CodePostal:
                            // Regrouper par code postal                            
                            if (iName != "")
                            {
                                if( iName.Substring(0, _TexteCP.Length) != v.Code_postal )
                                {
                                    if (c != 0)
                                    {
                                        c = 0;
                                        String cp = iName.PadRight(5, '0');
                                        _resolutionCP.Add(cp, v);  
                                        s.Add(iName.Substring(0, _TexteCP.Length), c);
                                    }
                                }                                
                            }
                            // Only entries whose postcode starts with the typed prefix add to the
                            // running total.
                            if(_TexteCP == v.Code_postal.Substring(0, _TexteCP.Length))
                            {
                                c += long.Parse(v.Ventes); 
                            }
                            break;
                    }
                    // The key fields are updated after the switch, so each branch compares the
                    // current entry with the previous one.
                    iName = v.Code_postal;
                    pays = v.Pays;
                }

                // A run is written only when the key changes, so the last run is written here. The
                // city mode needs no flush because it adds points directly.
                switch (_TypeGraph)
                {
                    case TypeFiltreCodePostal.Departement:
                        if (iName != "")
                            s.Add(iName.Substring(0, 2), c);
                        break;
                    case TypeFiltreCodePostal.Region:
                        if (iName != "")
                            s.Add(getRegion(pays, iName), c);
                        break;
                    case TypeFiltreCodePostal.CodePostal:
                        if (iName != "" && _TexteCP == iName.Substring(0, _TexteCP.Length))
                            s.Add(iName.Substring(0, _TexteCP.Length), c);
                        break;
                }
                TrieurDonnees trieur = new TrieurDonnees();
                s.Sort(trieur);
                statistiques.Stat.Add("Ventes", s);
            }
            finally
            {
                statistiques.EndGraph();
            }
        }

        /// <summary>
        /// Returns the styled region name for a country and postcode by looking up "country-first
        /// two characters" in _DicoRegion. It returns an empty string when the postcode is shorter
        /// than two characters or the key is unknown.
        /// </summary>
        private string getRegion(string NoPays, string CodePostal)
        {
            if (CodePostal.Length < 2) return "";
            string dpt = CodePostal.Substring(0, Math.Min(2, CodePostal.Length));
            string cle = string.Format("{0}-{1}", NoPays, dpt);
            if (_DicoRegion.ContainsKey(cle))
                return FormatString.Style(_DicoRegion[cle].NomRegion);
            return "";
        }

        /// <summary>
        /// Same lookup as getRegion, but returns the region's stored position, or a Pos at 0, 0
        /// when the postcode is too short or the key is unknown.
        /// </summary>
        private Pos getPosRegion(string NoPays, string CodePostal)
        {
            if (CodePostal.Length < 2) return new Pos();
            string dpt = CodePostal.Substring(0, Math.Min(2, CodePostal.Length));
            string cle = string.Format("{0}-{1}", NoPays, dpt);
            if (_DicoRegion.ContainsKey(cle))
                return _DicoRegion[cle].PosRegion;
            return new Pos();
        }
        
        /// <summary>
        /// Latitude and longitude pair; the parameterless constructor leaves both at 0, which
        /// getPosRegion returns as the not-found position.
        /// </summary>
        private class Pos
        {
            public decimal lat = 0;
            public decimal lng = 0;

            public Pos(decimal lat, decimal lng)
            {
                this.lat = lat;
                this.lng = lng;
            }

            public Pos()
            {
                
            }
        }

        /// <summary>
        /// Region with its name, country key, position and department list. Constructing one
        /// registers it in the shared dictionary under "Pays-dpt" for each department. A key that
        /// is already present keeps its first region, so an overlapping list never replaces an
        /// earlier entry.
        /// </summary>
        private class RegionPays
        {
            public readonly string NomRegion;
            public readonly Pos PosRegion;
            public readonly string Pays;
            public readonly List<string> Departements = new List<string>();

            public RegionPays(Dictionary<string, RegionPays> DicoRegion,
                string NomRegion, string Pays, Pos PosRegion, params string[] Departements)
            {
                this.NomRegion = NomRegion;
                this.PosRegion = PosRegion;
                this.Pays = Pays;
                foreach (string dpt in Departements)
                {
                    this.Departements.Add(dpt);
                    string cle = string.Format("{0}-{1}", Pays, dpt);
                    if (!DicoRegion.ContainsKey(cle))
                        DicoRegion.Add(cle, this);
                }
            }
        }

        /// <summary>
        /// Builds the joins for the sales queries. Sale details, sale headers and the postcode
        /// table are always joined; model and client tables are joined only when the flags say the
        /// filter uses them. The aliases match filterQuery, so the filter's SQL text resolves
        /// against the same names.
        /// </summary>
        private String _JointureFiltre( bool detailsModeles, bool detailsClients )
        {            
            StringBuilder s = new StringBuilder();
            s.Append("LEFT JOIN detvte AS dv ON (dv.no_ligvte = lv.no_ligvte) ");
            s.Append("LEFT JOIN entvte AS ev ON (ev.no_entvte=lv.no_entvte) ");
            s.Append("LEFT JOIN code_postal AS cp ON (cp.code_poste=lv.code_postal) ");
            if (detailsModeles)
            {
                s.Append("LEFT JOIN critmod as c ON (dv.no_critmod = c.no_critmod) ");
                s.Append("LEFT JOIN modele as m ON (m.no_modele = c.no_modele) ");
            }
            if (detailsClients)
            {
                s.Append("LEFT JOIN carte AS ca ON (lv.no_carte=ca.no_carte) LEFT JOIN membre AS me ON (ca.no_membre=me.no_membre) ");
            }
            return s.ToString();
        }

        /// <summary>
        /// Runs on the Traitment worker. It counts sales per grouping key into VillesMag, reads the
        /// store list, picks a map centre and serializes everything to _Xml. Both readers run one
        /// after the other on Source and call CancelCheck for each row, so a cancelled pass stops
        /// between rows.
        /// </summary>
        private void _GenereXML(Traitment Source, Dictionary<String, Ville> ResolutionCP, List<Ville> VillesMag, TypeFiltreCodePostal type,
            Boolean DetailsModeles, Boolean DetailsClients, String SQLFilter)
        {

            // Calcul des villes
            StringBuilder bSQL = new StringBuilder();

            // Calcul du nombre de ventes par code postal
            switch (type)
            {                
                    // Dans le cas où on ne crée pas une représentation par code postal
                case TypeFiltreCodePostal.Aucun:
                    // COUNT(DISTINCT) counts each sale line once, although the detail join gives
                    // one row per detail. The subquery in WHERE keeps a single non-quarantined
                    // code_postal row per postcode, so a postcode shared by several cities is not
                    // counted in several city groups.
                    bSQL.Append("SELECT COUNT(DISTINCT lv.no_ligvte), cp.lat, cp.lng, cp.ville, lv.code_postal, cp.no_pays FROM ligvte AS lv ");
                    bSQL.Append(_JointureFiltre(DetailsModeles, DetailsClients));
                    bSQL.Append("WHERE cp.no_code_postal = (SELECT no_code_postal FROM code_postal AS cp WHERE code_poste=lv.code_postal AND cp.quarantaine=0 LIMIT 1) ");
                    bSQL.Append("AND lv.code_postal <> '' ");
                    // The status flag test and the modreg subquery are added only when a filter is
                    // set; the filter text itself comes from the SQLFilter argument.
                    if (frontEndFilterComponent1.SQLFilter != "")
                        bSQL.AppendFormat("AND {0} AND lv.flag & 3 = 0 " +
                                    "AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) " +
                                    "WHERE mo.no_ligvte = lv.no_ligvte AND (r.Flag & {1} = {2} OR r.Flag & {1} = {3} OR r.Flag & {1} = {4}) AND mo.quarantaine = 0) = 0 ",
                                    SQLFilter, 133693440, 1048576, 4718592, 5242880);
                    bSQL.Append("GROUP BY lv.code_postal, cp.ville, cp.lat, cp.lng, cp.no_pays ");
                    break;
                    // Pour les autres cas, on crée une représentation par code postal
                case TypeFiltreCodePostal.Departement:
                case TypeFiltreCodePostal.Region:
                    // The department and region modes share one query, grouped by the first two
                    // postcode characters and the country, with averaged coordinates and an empty
                    // city column. Regions are merged afterwards in the reader.
                    bSQL.Append("SELECT COUNT(DISTINCT lv.no_ligvte), AVG(cp.lat), AVG(cp.lng), '', SUBSTRING(lv.code_postal,1,2), cp.no_pays FROM ligvte AS lv ");
                    bSQL.Append(_JointureFiltre(DetailsModeles, DetailsClients));
                    bSQL.Append("WHERE cp.no_code_postal = (SELECT no_code_postal FROM code_postal AS cp WHERE code_poste=lv.code_postal AND cp.quarantaine=0 LIMIT 1) AND char_length(lv.code_postal) >= 2 ");
                    if (frontEndFilterComponent1.SQLFilter != "")
                        bSQL.AppendFormat("AND {0} AND lv.flag & 3 = 0 " +
                                    "AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) " +
                                    "WHERE mo.no_ligvte = lv.no_ligvte AND (r.Flag & {1} = {2} OR r.Flag & {1} = {3} OR r.Flag & {1} = {4}) AND mo.quarantaine = 0) = 0 ",
                                    SQLFilter, 133693440, 1048576, 4718592, 5242880);
                    bSQL.Append("GROUP BY SUBSTRING(lv.code_postal,1,2), cp.no_pays ");
                    break;
                case TypeFiltreCodePostal.CodePostal:
                    // len is the typed prefix length. With "640", the query keeps postcodes of at
                    // least 3 characters that start with "640" and groups them by that prefix. The
                    // text is escaped with StringSQL.AddSlash before it is placed in the quotes.
                    int len = vTextBoxCP.Text.Length;
                    bSQL.AppendFormat("SELECT COUNT(DISTINCT lv.no_ligvte), AVG(cp.lat), AVG(cp.lng), '', SUBSTRING(lv.code_postal, 1, {0}), cp.no_pays FROM ligvte AS lv ", len);                                        
                    bSQL.Append(_JointureFiltre(DetailsModeles, DetailsClients));
                    bSQL.Append("WHERE cp.no_code_postal = (SELECT no_code_postal FROM code_postal AS cp WHERE code_poste=lv.code_postal AND cp.quarantaine=0 LIMIT 1) AND char_length(lv.code_postal) >= ");                    
                    bSQL.Append(len);
                    bSQL.AppendFormat(" AND SUBSTRING(lv.code_postal, 1, {0}) = '{1}' ", len,
                        StringSQL.AddSlash(vTextBoxCP.Text));
                    if (frontEndFilterComponent1.SQLFilter != "")
                        bSQL.AppendFormat("AND {0} AND lv.flag & 3 = 0 " +
                                    "AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) " +
                                    "WHERE mo.no_ligvte = lv.no_ligvte AND (r.Flag & {1} = {2} OR r.Flag & {1} = {3} OR r.Flag & {1} = {4}) AND mo.quarantaine = 0) = 0 ",
                                    SQLFilter, 133693440, 1048576, 4718592, 5242880);
                    bSQL.AppendFormat("GROUP BY SUBSTRING(lv.code_postal, 1, {0}), cp.no_pays ", len);                    
                    break;
            }

            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, bSQL.ToString());
            reader.DatasTraitment += delegate(SQLDirectReader s, SQLReaderResult result)
            {
                while (result.DataReader.Read())
                {                    
                    s.CancelCheck();
                    // Column indexes follow the SELECT lists above: 0 count, 1 latitude, 2
                    // longitude, 3 city, 4 postcode or prefix, 5 country.
                    string cp = result.DataReader.GetString(4);
                    string pays = result.DataReader.GetString(5);
                    Ville v = new Ville();
                    v.Ventes = result.DataReader.GetString(0);
                    v.Lat = result.DataReader.GetDecimal(1);
                    v.Lng = result.DataReader.GetDecimal(2);
                    v.Nom = FormatString.Style(result.DataReader.GetString(3));
                    v.Pays = pays;
                    v.Code_postal = cp;
                    switch (type)
                    {
                        case TypeFiltreCodePostal.Aucun:
                            if (v.Nom == "" || v.Nom == null)
                                v.Nom = v.Code_postal;
                            ajouteVille(v, VillesMag);
                            break;
                        case TypeFiltreCodePostal.CodePostal:
                            v.Nom = vTextBoxCP.Text;
                            ajouteVille(v, VillesMag);
                            break;
                        case TypeFiltreCodePostal.Departement:
                            v.Nom = v.Code_postal;
                            ajouteVille(v, VillesMag);
                            break;
                        // Rows of the same region are merged into the first entry: counts are
                        // summed and each coordinate is averaged with the new row. Example:
                        // latitudes 44, 46 then 48 give 45, then 46.5, so earlier rows weigh less
                        // than later ones.
                        case TypeFiltreCodePostal.Region:
                            v.Nom = getRegion(pays, v.Code_postal);
                            bool trouve = false;
                            foreach( Ville f in VillesMag )
                            {
                                if (f.Nom == v.Nom)
                                {
                                    f.Ventes = (Convert.ToInt32(f.Ventes) + Convert.ToInt32(v.Ventes)).ToString();
                                    f.Lat = (f.Lat + v.Lat) / 2;
                                    f.Lng = (f.Lng + v.Lng) / 2;
                                    trouve = true;
                                    break;
                                }
                            }
                            if( !trouve )
                                ajouteVille(v, VillesMag);
                            break;
                    }                    
                }
            };
            reader.Execute(Source);

            // Récupération des magasins
            List<Magasin> magasins = new List<Magasin>();
            // Stores are joined to code_postal on both postcode and city, so each store gets the
            // coordinates of its own city.
            StringBuilder ClauseSQL = new StringBuilder("SELECT nom, cp.lat, cp.lng, adresse1, code_postal, m.ville, no_magasin ");
            ClauseSQL.Append("FROM magasin AS m LEFT JOIN code_postal as cp ON (m.code_postal = cp.code_poste AND m.ville = cp.ville)");
            SQLDirectReader readerMag = new SQLDirectReader(SGBDM.ListeConnexions, ClauseSQL.ToString());
            // Lecture...
            readerMag.DatasTraitment += delegate(SQLDirectReader s, SQLReaderResult result)
            {
                while (result.DataReader.Read())
                {
                    s.CancelCheck();
                    string no = result.DataReader.GetString(6);
                    Magasin m = new Magasin();
                    m.Nom = FormatString.Style(result.DataReader.GetString(0));
                    m.Lat = result.DataReader.GetDecimal(1);
                    m.Lng = result.DataReader.GetDecimal(2);
                    m.Adresse1 = FormatString.Style(result.DataReader.GetString(3));
                    m.Code_postal = result.DataReader.GetString(4);
                    m.Ville = FormatString.Style(result.DataReader.GetString(5));
                    magasins.Add(m);
                }
            };
            readerMag.Execute(Source);

            Ventes ventes = new Ventes();
            ventes.Type = type.ToString();
            ventes.Path = Directory.GetCurrentDirectory();
            ventes.Magasins = magasins.ToArray();
            ventes.VillesVentes = VillesMag.ToArray();
            // The centre is the city with the highest count. The strict comparison keeps the first
            // city among ties, and a city with a zero count never sets it. Coordinates are written
            // with the invariant culture, so the decimal separator is a dot.
            int ivmax = 0;
            foreach (Ville v in VillesMag)
            {
                int iv = Convert.ToInt32(v.Ventes);
                if (iv > ivmax)
                {
                    ventes.MapLAT = v.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    ventes.MapLNG = v.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    ivmax = iv;
                }
            }
            // When no city set the centre, the first store with a non-zero latitude is used, and
            // if there is none, 0, 0.
            if (ventes.MapLAT == "")
            {
                foreach (Magasin m in ventes.Magasins)
                {
                    if (m.Lat != 0)
                    {
                        ventes.MapLAT = m.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        ventes.MapLNG = m.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    }
                }
            }
            if (ventes.MapLAT == "")
            {
                ventes.MapLAT = "0";
                ventes.MapLNG = "0";
            }            

            // Construction du document XML des villes de vente
            _Xml = ventes.ToXml();
        }

        /// <summary>
        /// Single point where every grouping mode appends a city to the list.
        /// </summary>
        private void ajouteVille(Ville v, List<Ville> VillesMag)
        {
            VillesMag.Add(v);
        }

        /// <summary>
        /// A new filter selection reruns the pass with the grouping currently chosen in the combo.
        /// </summary>
        private void filtre_SelectedFilter(object sender, EventArgs e)
        {
            _Generation((TypeFiltreCodePostal)vComboBoxRegroup.SelectedIndex);
        }

        /// <summary>
        /// Restarting the 500 ms timer on every keystroke delays the pass until typing pauses.
        /// </summary>
        private void vTextBoxCP_TextChanged(object sender, EventArgs e)
        {
            vTimer1.Stop();
            vTimer1.Start();
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which restarts the timer. Index 3 shows the
        /// postcode box and leaves the pass to the timer, which waits for at least two characters;
        /// any other entry hides the box and reruns at once. The cast takes the combo index as the
        /// enumeration value.
        /// </summary>
        private void vComboBoxRegroup_SelectedValueChanged(object sender, EventArgs e)
        {
            vTextBoxCP.Text = "";
            if (vComboBoxRegroup.SelectedIndex == 3)
            {
                vTextBoxCP.Visible = true;
            }
            else
            {
                vTextBoxCP.Visible = false;
                _Generation((TypeFiltreCodePostal)vComboBoxRegroup.SelectedIndex);
            }
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Detects which tables the current filter relies on by reading the SQLFilter length with
        /// the full clause, then with the model joins removed, then with the client joins removed.
        /// A length change once the model joins are removed sets detailsModeles, and a change once
        /// the client joins are removed sets detailsClients.
        /// </summary>
        private void _Generation(TypeFiltreCodePostal type)
        {
            int filtreOld = frontEndFilterComponent1.SQLFilter.Length;
            frontEndFilterComponent1.FilterQuery("FROM ligvte as lv " +
            "LEFT JOIN entvte as ev ON (lv.no_entvte = ev.no_entvte) " +            
            "LEFT JOIN carte AS ca ON (lv.no_carte=ca.no_carte) " +
            "LEFT JOIN membre AS me ON (ca.no_membre=me.no_membre)");
            int filtreCarte = frontEndFilterComponent1.SQLFilter.Length;
            bool detailsModeles = false;
            if (filtreOld != filtreCarte)
                detailsModeles = true;
            else detailsModeles = false;

            frontEndFilterComponent1.FilterQuery("FROM ligvte as lv " +
            "LEFT JOIN entvte as ev ON (lv.no_entvte = ev.no_entvte) " +
            "LEFT JOIN detvte AS dv ON (dv.no_ligvte = lv.no_ligvte) " +
            "LEFT JOIN critmod as c ON (dv.no_critmod = c.no_critmod) " +
            "LEFT JOIN modele as m ON (m.no_modele = c.no_modele) ");
            int filtreModele = frontEndFilterComponent1.SQLFilter.Length;
            bool detailsClients = false;
            if (filtreOld != filtreModele)
                detailsClients = true;
            else detailsClients = false;

            // Restoring the full clause keeps the filter working on all tables and gives the next
            // pass its reference length.
            frontEndFilterComponent1.FilterQuery(GeoVentes.filterQuery);

            // resolutionCP and villesMag are new for each pass and shared by the worker and the
            // completion handler. texteCP is read here, on the calling thread, so the chart uses
            // the same text the query used.
            Traitment taitement = new Traitment();
            Dictionary<String, Ville> resolutionCP = new Dictionary<string, Ville>();
            List<Ville> villesMag = new List<Ville>();
            string texteCP = vTextBoxCP.Text;

            taitement.TraitmentProc += delegate(Traitment Source,
                TemplateObjet.ProgressStats Stats)
            {
                _GenereXML(Source, resolutionCP, villesMag, type, detailsModeles, detailsClients, frontEndFilterComponent1.SQLFilter);
            };
            taitement.TraitmentComplete += delegate(Traitment Source,
                Exception Error, ref Boolean ExceptionHandled)
            {

                String pathCarte = "GestionVteBis.Resources.GeoVentes.html";
                // When the pass failed, nothing is changed, so the previous map and chart stay on
                // screen.
                if (Error == null)
                {

                    #region Affichage de la carte
                    if(!deco)
                    {
                        vWebBrowserCarte.Refresh();

                        // The page is an embedded resource, and the sales XML is appended after it
                        // in a hidden paragraph. A missing resource raises UEG_Exception with the
                        // resource name.
                        Stream streamBody = Assembly.GetExecutingAssembly().GetManifestResourceStream(pathCarte);
                        if (streamBody == null)
                            throw new UEG_Exception(33554499, pathCarte);
                        try
                        {
                            
                            StreamReader stream = new StreamReader(streamBody);
                            string BODY = stream.ReadToEnd();

                            vWebBrowserCarte.DocumentText = BODY + "<p style='display:none'>" + _Xml + "</p>";
                        }
                        finally
                        {
                            streamBody.Close();
                        }
                    }
                    #endregion

                    // The mode and prefix are stored only on success, just before the chart is
                    // rebuilt from this pass's city list.
                    _TypeGraph = type;
                    _TexteCP = texteCP;
                    _RempliGraphique(resolutionCP, villesMag);
                }
            };
            taitement.BeginExecute(this);
        }

        /// <summary>
        /// Runs a pass once the postcode box holds at least two characters, then stops the timer.
        /// With fewer characters the timer keeps running and checks again on the next tick.
        /// </summary>
        private void vTimer1_Tick(object sender, EventArgs e)
        {
            if (vTextBoxCP.Text.Length > 1)
            {
                _Generation((TypeFiltreCodePostal)vComboBoxRegroup.SelectedIndex);
                vTimer1.Stop();
            }
        }

        /// <summary>
        /// The chart control's BrowseGenListe is called each time the chart tab is selected.
        /// </summary>
        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (vTabControl1.SelectedTab == tabPageGraph)
            {
                statistiques.BrowseGenListe();
            }
        }

        /// <summary>
        /// vTimer1 is created outside the components container, so it is stopped here on its own
        /// before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (vTimer1 != null))
            {
                vTimer1.Stop();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring: the postcode box accepts up to 8 characters and starts
        /// hidden, the timer ticks every 500 ms, the combo lists TypeFiltreCodePostal, and the
        /// Close button is also the form's cancel button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vWebBrowserCarte = new MelnoBex.VWebBrowser();
            this.filtre = new ExtractionWindow.FiltreBouton();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vPanelRegroup = new MelnoBex.VPanel();
            this.vTextBoxCP = new MelnoBex.VTextBox();
            this.vLabelGroup = new MelnoBex.VLabel();
            this.vTabControl1 = new MelnoBex.VTabControl();
            this.tabPageCarte = new MelnoBex.VTabPage();
            this.tabPageGraph = new MelnoBex.VTabPage();
            this.vLabelAccueil = new MelnoBex.VLabel();
            this.vButtonTemplateClose = new MelnoBex.Templates.VButtonTemplate();
            this.vTimer1 = new MelnoBex.VTimer();
            this.statistiques = new GraphStat.Statistique();
            this.vComboBoxRegroup = new MelnoBex.AvComboBoxEnum();
            this.vPanelRegroup.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.tabPageCarte.SuspendLayout();
            this.tabPageGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // vWebBrowserCarte
            // 
            this.vWebBrowserCarte.AllowNavigation = false;
            this.vWebBrowserCarte.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vWebBrowserCarte.IsWebBrowserContextMenuEnabled = false;
            this.vWebBrowserCarte.Location = new System.Drawing.Point(3, 3);
            this.vWebBrowserCarte.MinimumSize = new System.Drawing.Size(20, 20);
            this.vWebBrowserCarte.Name = "vWebBrowserCarte";
            this.vWebBrowserCarte.Size = new System.Drawing.Size(1001, 372);
            this.vWebBrowserCarte.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vWebBrowserCarte, "");
            this.vWebBrowserCarte.Url = new System.Uri("", System.UriKind.Relative);
            this.vWebBrowserCarte.WebBrowserShortcutsEnabled = false;
            // 
            // filtre
            // 
            this.filtre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.filtre.BackColor = System.Drawing.SystemColors.Control;
            this.filtre.ButtonType = default(ExtractionWindow.FiltreBouton.FilterButtonType);
            this.filtre.FilterComponent = this.frontEndFilterComponent1;
            this.filtre.Location = new System.Drawing.Point(938, 7);
            this.filtre.Name = "filtre";
            this.filtre.Size = new System.Drawing.Size(97, 33);
            this.filtre.TabIndex = 2;
            this.vToolTip.SetToolTip(this.filtre, "");
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = default(Filters.Extractor.Filters.QuarantineState);
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vPanelRegroup
            // 
            this.vPanelRegroup.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelRegroup.Controls.Add(this.vComboBoxRegroup);
            this.vPanelRegroup.Controls.Add(this.vTextBoxCP);
            this.vPanelRegroup.Controls.Add(this.vLabelGroup);
            this.vPanelRegroup.Location = new System.Drawing.Point(2, 34);
            this.vPanelRegroup.Name = "vPanelRegroup";
            this.vPanelRegroup.Size = new System.Drawing.Size(323, 49);
            this.vPanelRegroup.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanelRegroup, "");
            // 
            // vTextBoxCP
            // 
            this.vTextBoxCP.ForceColor = false;
            this.vTextBoxCP.Location = new System.Drawing.Point(246, 25);
            this.vTextBoxCP.MaxLength = 8;
            this.vTextBoxCP.Name = "vTextBoxCP";
            this.vTextBoxCP.Size = new System.Drawing.Size(45, 20);
            this.vTextBoxCP.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vTextBoxCP, "");
            this.vTextBoxCP.Visible = false;
            this.vTextBoxCP.TextChanged += new System.EventHandler(this.vTextBoxCP_TextChanged);
            // 
            // vLabelGroup
            // 
            this.vLabelGroup.AutoSize = true;
            this.vLabelGroup.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelGroup.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelGroup.Location = new System.Drawing.Point(6, 6);
            this.vLabelGroup.Name = "vLabelGroup";
            this.vLabelGroup.Size = new System.Drawing.Size(166, 13);
            this.vLabelGroup.TabIndex = 0;
            this.vLabelGroup.Text = "Regrouper ou filtrer les ventes par";
            this.vToolTip.SetToolTip(this.vLabelGroup, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.tabPageCarte);
            this.vTabControl1.Controls.Add(this.tabPageGraph);
            this.vTabControl1.Location = new System.Drawing.Point(12, 89);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(1015, 404);
            this.vTabControl1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
            // 
            // tabPageCarte
            // 
            this.tabPageCarte.Controls.Add(this.vWebBrowserCarte);
            this.tabPageCarte.Location = new System.Drawing.Point(4, 22);
            this.tabPageCarte.Name = "tabPageCarte";
            this.tabPageCarte.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCarte.Size = new System.Drawing.Size(1007, 378);
            this.tabPageCarte.TabIndex = 0;
            this.tabPageCarte.Text = "Carte";
            this.vToolTip.SetToolTip(this.tabPageCarte, "");
            this.tabPageCarte.UseVisualStyleBackColor = true;
            // 
            // tabPageGraph
            // 
            this.tabPageGraph.Controls.Add(this.statistiques);
            this.tabPageGraph.Location = new System.Drawing.Point(4, 22);
            this.tabPageGraph.Name = "tabPageGraph";
            this.tabPageGraph.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGraph.Size = new System.Drawing.Size(1007, 378);
            this.tabPageGraph.TabIndex = 1;
            this.tabPageGraph.Text = "Graphique";
            this.vToolTip.SetToolTip(this.tabPageGraph, "");
            this.tabPageGraph.UseVisualStyleBackColor = true;
            // 
            // vLabelAccueil
            // 
            this.vLabelAccueil.AutoSize = true;
            this.vLabelAccueil.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAccueil.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAccueil.Location = new System.Drawing.Point(9, 18);
            this.vLabelAccueil.Name = "vLabelAccueil";
            this.vLabelAccueil.Size = new System.Drawing.Size(342, 13);
            this.vLabelAccueil.TabIndex = 0;
            this.vLabelAccueil.Text = "Vous pouvez ici consulter les statistiques de géolocalisation des ventes";
            this.vToolTip.SetToolTip(this.vLabelAccueil, "");
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateClose.IconSize = 32;
            this.vButtonTemplateClose.Image = null;
            this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateClose.ImageFromIconPack = "Fermer";
            this.vButtonTemplateClose.Location = new System.Drawing.Point(952, 500);
            this.vButtonTemplateClose.MultiLineLabel = true;
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateClose.TabIndex = 4;
            this.vButtonTemplateClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // vTimer1
            // 
            this.vTimer1.Interval = 500;
            this.vTimer1.Tick += new System.EventHandler(this.vTimer1_Tick);
            // 
            // statistiques
            // 
            this.statistiques.BackColor = System.Drawing.SystemColors.Control;
            this.statistiques.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statistiques.Location = new System.Drawing.Point(3, 3);
            this.statistiques.Name = "statistiques";
            this.statistiques.Size = new System.Drawing.Size(1001, 372);
            this.statistiques.TabIndex = 0;
            this.vToolTip.SetToolTip(this.statistiques, "");
            // 
            // vComboBoxRegroup
            // 
            this.vComboBoxRegroup.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxRegroup.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxRegroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxRegroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxRegroup.DropDownWidth = 144;
            this.vComboBoxRegroup.Enumeration = "GestionVteBis.GeoVentes.TypeFiltreCodePostal";
            this.vComboBoxRegroup.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxRegroup.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxRegroup.FormattingEnabled = true;
            this.vComboBoxRegroup.Location = new System.Drawing.Point(9, 25);
            this.vComboBoxRegroup.Name = "vComboBoxRegroup";
            this.vComboBoxRegroup.Size = new System.Drawing.Size(221, 21);
            this.vComboBoxRegroup.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vComboBoxRegroup, "");
            this.vComboBoxRegroup.SelectedValueChanged += new System.EventHandler(this.vComboBoxRegroup_SelectedValueChanged);
            // 
            // GeoVentes
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonTemplateClose;
            this.ClientSize = new System.Drawing.Size(1038, 533);
            this.Controls.Add(this.vPanelRegroup);
            this.Controls.Add(this.vButtonTemplateClose);
            this.Controls.Add(this.vLabelAccueil);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.filtre);
            this.MinimumSize = new System.Drawing.Size(870, 478);
            this.Name = "GeoVentes";
            this.Text = "Géolocalisation des ventes";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.GeoVentes_Load);
            this.vPanelRegroup.ResumeLayout(false);
            this.vPanelRegroup.PerformLayout();
            this.vTabControl1.ResumeLayout(false);
            this.tabPageCarte.ResumeLayout(false);
            this.tabPageGraph.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
