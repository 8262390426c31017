/*
 * Lets a user enter inventory counts per store and per size for one NoCritmod value in a tree
 * list, and hands saving and navigation to its host through events. ChangeCritmod builds SQL
 * queries tagged with numeric UIDs and runs them through an SQLReader.
 * loadSaisieDirecte_DatasTraitment fills one shared SaisiesDirectes accumulator from each result
 * set. loadSaisieDirecte_TraitmentComplete then rebuilds the size columns and adds one root line
 * per store, leaving child lines and cell Tags to ConstructMagLine handlers. Edits pass through
 * CanEditLine, SelectEdit and ValideEdit, which consult the host's events, and every accepted
 * value is totalled into column 1. Sauve collects the tagged cells, asks AvantSauvegarde whether
 * to save, runs Sauvegarde inside a Traitment, and only then calls the follow-up action: next,
 * previous or reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using Listes;
using norteRo.Utilitaire.Inventaires;
using MelnoBex;
using Parametre;
using LoadResources;
using LienSGBDM;
using TemplateObjet;
using DesignProgress;
using DalvaFen;
using AvTextBox;
using ExtractionWindow;
using RepGestionSQL;
namespace Inventaires
{
    public partial class ListeSaisieDirecte : MelnoBex.VUserControl
    {
        /// <summary>
        /// Inventory whose XMLFilter, NoInvent, Date and Ajust_NoEntMulti feed the queries in
        /// ChangeCritmod, so it must be set before a load reaches them.
        /// </summary>
        public Inventaire _Inventaire = null;
        /// <summary>
        /// Column of the first size enumerated during the last load, or -1 when no size was loaded.
        /// It becomes the selected column once loading completes.
        /// </summary>
        int _SaisieFirstEditableColumn = 0;
        /// <summary>
        /// Column of the last size enumerated during the last load.
        /// </summary>
        int _SaisieLastEditableColumn = 0;
        /// <summary>
        /// Row index selected after a load, just before the first cell is put into edit.
        /// </summary>
        int _EditableLine = 0;
        int _MinValue = 0;

        /// <summary>
        /// Key of the article set being shown. ChangeCritmod stores it even when the control is not
        /// yet on a form, so Reload and the Apply button reuse it later.
        /// </summary>
        string _NoCritmod = "";
        /// <summary>
        /// When true, and the inventory has a non-empty Ajust_NoEntMulti, each load adds the
        /// delivered-quantity query (UID 2) and the tax-rate query (UID 3).
        /// </summary>
        bool _LoadAjust = false;

        [Category("Comportement")]
        [Description("Valeur minimale des saisies")]
        public int MinValue
        {
            get { return _MinValue; }
            set { _MinValue = value; }
        }
        [Category("Comportement")]
        [Description("Index de la ligne qui est éditable")]
        public int EditableLine
        {
            get { return _EditableLine; }
            set { _EditableLine = value; }
        }

        /// <summary>
        /// Raised by NeedSaving with every tagged cell. NeedSaving starts false and only a handler
        /// can set it, so without a subscriber nothing is ever saved.
        /// </summary>
        [Category("Comportement")]
        [Description("Interroge pour savoir s'il est nécessaire de sauver les données")]
        public event AvantSauvegardeEventHandler AvantSauvegarde;
        public delegate void AvantSauvegardeEventHandler(ListeSaisieDirecte List, AvantSauvegardeEventArgs Args);
        public class AvantSauvegardeEventArgs
        {
            public SaisieDirecteInfos[] Saisies;
            public bool NeedSaving = false;
        }


        /// <summary>
        /// Raised once per store, after its root line is added. This class sets no row or cell Tag
        /// itself, so only lines whose Tags a handler sets can be edited.
        /// </summary>
        [Category("Comportement")]
        [Description("Etablissement ligne détail magasin")]
        public event ConstructMagLineEventHandler ConstructMagLine;
        public delegate void ConstructMagLineEventHandler(ListeSaisieDirecte List, ConstructMagLineEventArgs Args);
        public class ConstructMagLineEventArgs
        {
            public BListView TreeListView;
            public SaisiesDirectes Saisies;
            public SaisieDirecteEnteteInfos InfosMagasin;
            public BListViewItem LigneMagasin;
        }

        /// <summary>
        /// Raised inside the save Traitment with the collected cells and the running Traitment.
        /// Sauve skips saving entirely when nothing is subscribed.
        /// </summary>
        [Category("Comportement")]
        [Description("Il est temps de sauver les données")]
        public event SauvegardeEventHandler Sauvegarde;
        public delegate void SauvegardeEventHandler(ListeSaisieDirecte List, SauvegardeEventArgs Args);
        public class SauvegardeEventArgs
        {
            public SaisieDirecteInfos[] Saisies;
            public Traitment SavingTraitment;
        }

        /// <summary>
        /// Raised by Next, including after a save triggered by the Next button or F9.
        /// </summary>
        [Category("Comportement")]
        [Description("L'utilisateur veut passer à la référence suivante")]
        public event EventHandler NavNext;


        /// <summary>
        /// Raised by Previous, including after a save triggered by the Previous button.
        /// </summary>
        [Category("Comportement")]
        [Description("L'utilisateur veut passer à la référence précédente")]
        public event EventHandler NavPrevious;

        /// <summary>
        /// Raised when a tagged cell starts editing. The handler's ProposeValue becomes the
        /// editor's starting value, and the value is 0 when nothing is subscribed.
        /// </summary>
        [Category("Comportement")]
        [Description("Valeur a éditer")]
        public event SelectToEditEventHandler SelectToEdit;
        
        /// <summary>
        /// Raised when an edit is confirmed. The handler may change Value and must set Valid to
        /// true, because Valid starts false and an unaccepted edit is refused.
        /// </summary>
        [Category("Comportement")]
        [Description("Valeur a éditer")]
        public event ValideEditEventHandler ValideEdit;
        public delegate void SelectToEditEventHandler(ListeSaisieDirecte Liste, SelectToEditEventArgs Args);
        public delegate void ValideEditEventHandler(ListeSaisieDirecte Liste, ValideEditEventArgs Args);

        public class SelectToEditEventArgs
        {
            public SaisieDirecteInfos Infos;
            public int ProposeValue = 0;
        }
        public class ValideEditEventArgs
        {
            public SaisieDirecteInfos Infos;
            public int IndexLigne;
            public int Value;
            public bool Valid = false;
            public BListView TreeViewList = null;
        }
        public Inventaire Inventaire
        {
            get { return _Inventaire; }
            set { _Inventaire = value; }
        }


        public string NoCritmod
        {
            get { return _NoCritmod; }
            set { _NoCritmod = value; }
        }

        public bool LoadAjust
        {
            get { return _LoadAjust; }
            set { _LoadAjust = value; }
        }


        /// <summary>
        /// Adds a numeric editor bounded to plus or minus 9999999 to the list's input controls.
        /// </summary>
        public ListeSaisieDirecte()
        {
            InitializeComponent();
            AvRControlNumerique ctrlNumerique = new AvRControlNumerique();
            ctrlNumerique.AvNumerique.Maximum = 9999999;
            ctrlNumerique.AvNumerique.Minimum = -9999999;
            this.listeSaisie.ControlSaisies.Add(ctrlNumerique);
           
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside a quoted SQL literal. For example,
        /// l'été becomes l''été, and null is returned unchanged.
        /// </summary>
        private static string SqlEscape(string Valeur)
        {
            return Valeur == null ? null : Valeur.Replace("'", "''");
        }

        /// <summary>
        /// Prepositionne travels as the loader's ContextData and decides whether the list takes
        /// focus when loading ends. The early return is needed because the loader is started
        /// against the hosting form.
        /// </summary>
        public void ChangeCritmod(string NoCritmod, bool Prepositionne)
        {
            _NoCritmod = NoCritmod;
            if (FindForm() == null) return;
            StringBuilder SQLBuilder = new StringBuilder();
            StringBuilder SQLFilterBuilder = new StringBuilder();
            string SQLMagasinFilter;
            string[] ChampTable = { "mag" };
            FrontEndFilterComponent filter;

            // The store fields used to build display names are appended to both SELECTs and to the
            // GROUP BY. They follow the fixed columns, so ExtractObjects reads them from offset 1
            // in the store list and offset 10 in the article query.
            SQLMagasinFilter = ProcedureFormatage.ChampSqlMagasin(ChampTable);
            SQLFilterBuilder.AppendLine("SELECT mag.no_magasin, ");
            SQLFilterBuilder.AppendLine(SQLMagasinFilter);
            SQLFilterBuilder.AppendLine("FROM magasin AS mag ");
            // The filter component inspects the query text, and the inventory's XML filter then
            // yields an SQL condition. An empty condition adds no WHERE clause.
            filter = new FrontEndFilterComponent();
            filter.FilterQuery(SQLFilterBuilder.ToString());
            filter.XMLFilter = Inventaire.XMLFilter;
            if (filter.SQLFilter != "")
            {
                SQLFilterBuilder.AppendLine("WHERE ");
                SQLFilterBuilder.AppendLine(filter.SQLFilter);
            }

            // The UID 0 reader depends on this column order: 0 article, 1 store, 2 size order, 3
            // size label, 4 code, 5 size id, 6 to 8 prices, 9 stock, and 10 onward the store
            // fields.
            SQLBuilder.AppendLine("SELECT a.no_article, a.no_magasin, lt.ordre, lt.libelle, MIN(c.code) AS code, ");
            SQLBuilder.AppendLine("a.no_libtaille, a.pa, a.pa_hc, a.pva, a.stock, ");
            SQLBuilder.AppendLine( SQLMagasinFilter);
            SQLBuilder.AppendLine("FROM article AS a LEFT JOIN magasin AS mag ON (a.no_magasin = mag.no_magasin)");
            SQLBuilder.AppendLine("LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille)");
            SQLBuilder.AppendLine("LEFT JOIN critcode AS cc ON (cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille)");
            SQLBuilder.AppendLine("LEFT JOIN code AS c ON (c.no_code = cc.no_code)");
            // Keeps only articles of this NoCritmod that have a non-empty size label. Any filter
            // condition is ANDed on below.
            SQLBuilder.AppendLine(string.Format("WHERE a.no_critmod = '{0}' AND lt.libelle <> ''", SqlEscape(NoCritmod)));
            // The same filter object is reused. Running FilterQuery on the article query and
            // reassigning XMLFilter produces a condition that fits this query.
            filter.FilterQuery(SQLBuilder.ToString());
            filter.XMLFilter = Inventaire.XMLFilter;
            if (filter.SQLFilter != "")
            {
                SQLBuilder.AppendLine(" AND ");
                SQLBuilder.AppendLine(filter.SQLFilter);
            }
            SQLBuilder.AppendLine("GROUP BY a.no_article, a.no_magasin, lt.ordre, lt.libelle, a.no_libtaille, a.pa, a.pva, a.stock, a.pa_hc, ");
            SQLBuilder.AppendLine(SQLMagasinFilter);
            // MIN(c.code) keeps one code per article, and articles without any code are dropped.
            SQLBuilder.AppendLine("HAVING MIN(c.code) IS NOT NULL");
            // Rows arrive sorted by size order and then by store code, which sets the order in
            // which sizes and stores are first registered.
            SQLBuilder.AppendLine("ORDER BY lt.ordre, mag.code_magasin");


            // The UID tells the result handler how to read each result: 0 for articles, 99 for the
            // filtered store list, 1 for counts already stored for this inventory.
            SQLQuery[] Requetes = new SQLQuery[3];
            Requetes[0] = new SQLQuery(0, SQLBuilder.ToString());
            Requetes[1] = new SQLQuery(99, SQLFilterBuilder.ToString());
            // Columns: 0 store, 1 article, 2 qsi, 3 qsr, 4 qsb, 5 invarticle id. These are the
            // indexes the UID 1 reader uses.
            Requetes[2] = new SQLQuery(1, string.Format(
                "SELECT a.no_magasin, ia.no_article, ia.qsi, ia.qsr, ia.qsb, ia.no_invarticle " +
                "FROM invarticle AS ia LEFT JOIN article AS a ON (a.no_article = ia.no_article) " +
                "WHERE ia.no_invent = '{1}' AND a.no_critmod = '{0}'",
                SqlEscape(NoCritmod), SqlEscape(Inventaire.NoInvent)));

            SQLQuery[] Requetes2 = Requetes;
            // The adjustment queries are appended only in this case. Otherwise only the three base
            // queries run, and Taxe1, Taxe2 and QSA keep their defaults.
            if (_LoadAjust && Inventaire.Ajust_NoEntMulti != "")
            {
                
                List<SQLQuery> ListeRequetes = new List<SQLQuery>();
                ListeRequetes.AddRange(Requetes);
                // UID 2: delivered quantities for this NoCritmod in movements whose entmulti
                // equals Ajust_NoEntMulti, as store, article, quantity.
                ListeRequetes.Add(new SQLQuery(2, string.Format(
                    "SELECT e.no_magasin, d.no_article, d.qt_liv " +
                    "FROM detmvt AS d LEFT JOIN ligmvt AS l ON (l.no_ligmvt = d.no_ligmvt) LEFT JOIN entmvt AS e ON (e.no_entmvt = l.no_entmvt) " +
                    "WHERE l.no_critmod = '{0}' AND e.entmulti = '{1}'",
                    SqlEscape(NoCritmod), SqlEscape(Inventaire.Ajust_NoEntMulti)))
                    );
                // UID 3: for each store, the rates of taxes with ordre 1 and 10 from the model's
                // tax group in the store's country. Each uses the latest rate dated on or before
                // the inventory date, and COALESCE gives 0 when no rate exists.
                ListeRequetes.Add(new SQLQuery(3, string.Format(
                    "SELECT mag.no_magasin, COALESCE(tt1.taux,0), COALESCE(tt2.taux,0) " +
                    "FROM magasin AS mag LEFT JOIN critmod AS c ON(c.no_critmod = '{0}') " +
                    "LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) " +
                    "LEFT JOIN taxe AS t1 ON(m.no_groupe_taxe = t1.no_groupe_taxe AND t1.no_pays = mag.no_pays AND t1.ordre = 1) " +
                    "LEFT JOIN tauxtaxe AS tt1 ON(tt1.no_taxe = t1.no_taxe AND tt1.date IN (SELECT MAX(tt.date) FROM tauxtaxe AS tt WHERE tt.date <= '{1}' AND tt.no_taxe = t1.no_taxe AND tt.quarantaine = '{2}')) " +
                    "LEFT JOIN taxe AS t2 ON(m.no_groupe_taxe = t2.no_groupe_taxe AND t2.no_pays = mag.no_pays AND t2.ordre = 10) " +
                    "LEFT JOIN tauxtaxe AS tt2 ON(tt2.no_taxe = t2.no_taxe AND tt2.date IN (SELECT MAX(tt.date) FROM tauxtaxe AS tt WHERE tt.date <= '{1}' AND tt.no_taxe = t2.no_taxe AND tt.quarantaine = '{2}')) ",
                    SqlEscape(NoCritmod), StringSQL.FormatSQLDate(Inventaire.Date), 0))
                    );
                Requetes2 = ListeRequetes.ToArray();
            }
            
            // A fresh SaisiesDirectes in ContextReturnData is filled by every result set and read
            // by the completion handler. ContextData keeps the Prepositionne flag.
            SQLReader Loader = new SQLReader(Requetes2);
            Loader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(loadSaisieDirecte_DatasTraitment);
            Loader.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(loadSaisieDirecte_TraitmentComplete);
            Loader.ContextData = Prepositionne;
            Loader.ContextReturnData = new SaisiesDirectes();
            Loader.BeginExecute(FindForm());            
        }

        /// <summary>
        /// Dispatches on the query UID. UID 1 and 2 rows attach only to articles already registered
        /// by UID 0, and UID 3 rows only to stores already known, so rows for unknown stores or
        /// articles are ignored.
        /// </summary>
        private void loadSaisieDirecte_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            SaisiesDirectes Saisies = (SaisiesDirectes)Reader.ContextReturnData;

            switch (SqlDataResult.Query.UID)
            {
                // Registers every store that passes the filter, so a store with no matching
                // article still gets a line. Its display name comes from the fields starting at
                // column 1.
                case 99:
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        string NoMagasin = SqlDataResult.DataReader.GetString(0);
                       
                            if (!Saisies.Entetes.ContainsKey(NoMagasin))
                            {
                                SaisieDirecteEnteteInfos Entete = new SaisieDirecteEnteteInfos();
                                Entete.No_Magasin = NoMagasin;
                                Entete.Nom_Magasin = ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params,ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, 1, ProcedureFormatage.NbSqlField_Magasin));
                                Saisies.NoMagasins.Add(NoMagasin);
                                Saisies.Entetes.Add(NoMagasin, Entete);
                            }
                       
                    }
                    break;
                case 3:
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        string NoMagasin = SqlDataResult.DataReader.GetString(0);
                        if (Saisies.Entetes.ContainsKey(NoMagasin))
                        {
                            SaisieDirecteEnteteInfos Entete = Saisies.Entetes[NoMagasin];
                            // A rate r is stored as the multiplier 1 + r. For example, 0.2 gives
                            // 1.2, and 0 from COALESCE gives 1.
                            Entete.Taxe1 = 1 + SqlDataResult.DataReader.GetDecimal(1);
                            Entete.Taxe2 = 1 + SqlDataResult.DataReader.GetDecimal(2);
                        }
                    }
                    break;
                case 0:
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        SaisieDirecteEnteteInfos Entete = null;
                        string NoMagasin = SqlDataResult.DataReader.GetString(1);
                       
                            // Maps size order to label, keeping the first label seen for each
                            // order.
                            if (!Saisies.LibTailles.ContainsKey(SqlDataResult.DataReader.GetInt32(2))) Saisies.LibTailles.Add(SqlDataResult.DataReader.GetInt32(2), SqlDataResult.DataReader.GetString(3));
                            if (!Saisies.Entetes.ContainsKey(NoMagasin))
                            {
                                Entete = new SaisieDirecteEnteteInfos();
                                Entete.No_Magasin = NoMagasin;
                                // Store fields start at column 10 here, after the ten fixed
                                // article columns.
                                Entete.Nom_Magasin = ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params,ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, 10,ProcedureFormatage.NbSqlField_Magasin));
                                Saisies.NoMagasins.Add(NoMagasin);
                                Saisies.Entetes.Add(NoMagasin, Entete);
                            }
                            else Entete = Saisies.Entetes[NoMagasin];

                            // One cell object for each store and size order, linked to its store
                            // header.
                            SaisieDirecteInfos Infos = new SaisieDirecteInfos(Entete);
                            Infos.PositionGrilleTaille = SqlDataResult.DataReader.GetInt32(2);
                            Infos.No_Article = SqlDataResult.DataReader.GetString(0);
                            Infos.No_Magasin = NoMagasin;
                            Infos.Code_barres = SqlDataResult.DataReader.GetString(4).Trim();
                            Infos.PA = SqlDataResult.DataReader.GetDecimal(6);
                            Infos.PA_HC = SqlDataResult.DataReader.GetDecimal(7);
                            Infos.PV = SqlDataResult.DataReader.GetDecimal(8);
                            Infos.CurrentStock = SqlDataResult.DataReader.GetInt32(9);                           
                            Infos.No_LibTaille = SqlDataResult.DataReader.GetString(5);

                            // Lets UID 1 and 2 rows, which carry only store and article numbers,
                            // find their cell through the size order.
                            if (!Entete.NoArticle_PositionGr.ContainsKey(Infos.No_Article)) Entete.NoArticle_PositionGr.Add(Infos.No_Article, Infos.PositionGrilleTaille);
                            // Datas is keyed by size order. Dictionary.Add throws if one store
                            // returns two articles with the same order.
                            Entete.Datas.Add(Infos.PositionGrilleTaille, Infos);
                            // Keeps the first code seen for each size order, whichever store it
                            // came from.
                            if (!Saisies.CodesBarres.ContainsKey(Infos.PositionGrilleTaille)) Saisies.CodesBarres.Add(Infos.PositionGrilleTaille, Infos.Code_barres);
                    }
                    break;
                case 1:
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        string NoMagasin = SqlDataResult.DataReader.GetString(0);
                        string NoArticle = SqlDataResult.DataReader.GetString(1);
                        if (Saisies.Entetes.ContainsKey(NoMagasin))
                        {
                            if (Saisies.Entetes[NoMagasin].NoArticle_PositionGr.ContainsKey(NoArticle))
                            {
                                SaisieDirecteInfos Infos = Saisies.Entetes[NoMagasin].Datas[Saisies.Entetes[NoMagasin].NoArticle_PositionGr[NoArticle]];
                                Infos.No_InvArticle = SqlDataResult.DataReader.GetString(5);
                                // Quantities are added, so several invarticle rows for one article
                                // are summed. QSOI keeps the total as loaded.
                                Infos.QSI += SqlDataResult.DataReader.GetInt32(2);
                                Infos.QSOI = Infos.QSI;
                                Infos.QSR += SqlDataResult.DataReader.GetInt32(3);
                                Infos.QSB += SqlDataResult.DataReader.GetInt32(4);
                            }
                        }
                    }
                    break;
                case 2:
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        string NoMagasin = SqlDataResult.DataReader.GetString(0);
                        string NoArticle = SqlDataResult.DataReader.GetString(1);
                        if (Saisies.Entetes.ContainsKey(NoMagasin))
                        {
                            if (Saisies.Entetes[NoMagasin].NoArticle_PositionGr.ContainsKey(NoArticle))
                            {
                                SaisieDirecteInfos Infos = Saisies.Entetes[NoMagasin].Datas[Saisies.Entetes[NoMagasin].NoArticle_PositionGr[NoArticle]];
                                // Sums delivered quantities per cell, and QSOA keeps the total as
                                // loaded.
                                Infos.QSA += SqlDataResult.DataReader.GetInt32(2);
                                Infos.QSOA = Infos.QSA;
                            }
                        }
                    }
                    break;
            }

        }
        /// <summary>
        /// On error it returns early, yet the finally block still focuses the list when
        /// Prepositionne was true. Otherwise it rebuilds columns and root lines inside
        /// BeginUpdate/EndUpdate, then selects the first size column of EditableLine and starts
        /// editing. Any exception raised on the way is shown in a message box.
        /// </summary>
        private void loadSaisieDirecte_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            try
            {
                if (Error != null) return;
                try
                {
                    listeSaisie.BeginUpdate();
                    SaisiesDirectes Saisies = (SaisiesDirectes)Source.ContextReturnData;
                    // Grows the list to 2 + NombreMaxTaille columns: store name, total, then one
                    // column per possible size order. Columns are added here but never removed.
                    if (listeSaisie.Columns.Count < 2 + Parametre.CurrentUser.Params.Comportement.NombreMaxTaille)
                    {
                        for (int i = listeSaisie.Columns.Count; i < 2 + Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
                        {
                            BColumnHeader ColonneMagasin = new BColumnHeader();
                            ColonneMagasin.Width = Parametre.CurrentUser.Params.Comportement.TailleDefaut + 8;
                            ColonneMagasin.SauvWidth = ColonneMagasin.Width;
                            ColonneMagasin.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
                            // New size columns start read-only with a "." caption, and the loop
                            // below turns on those that have a size.
                            ColonneMagasin.Text = ".";
                            ColonneMagasin.FormatChamp = Listes.ColumnCasing.Entier;
                            ColonneMagasin.ColonneEdit = false;
                            ColonneMagasin.TypeSaisie = 1;
                            listeSaisie.Columns.Add(ColonneMagasin);
                        }
                    }
                    // Clears the edit flag and size Tag on every size column, so sizes from the
                    // previous NoCritmod do not stay editable.
                    for (int i = 2; i < 2 + Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
                    {
                        listeSaisie.Columns[i].ColonneEdit = false;
                        listeSaisie.Columns[i].Tag = null;
                    }
                    listeSaisie.Items.Clear();

                    _SaisieFirstEditableColumn = -1;

                    foreach (KeyValuePair<int, string> Taille in Saisies.LibTailles)
                    {
                        // Size order n goes to column n + 1: order 1 to column 2, order 4 to
                        // column 5. Only orders from 1 to NombreMaxTaille land on a size column.
                        int col = 2 + Taille.Key - 1;
                        if (_SaisieFirstEditableColumn < 0) _SaisieFirstEditableColumn = col;
                        _SaisieLastEditableColumn = col;
                        BColumnHeader TailleCol = listeSaisie.Columns[col];
                        TailleCol.Text = Taille.Value.ToUpper();
                        TailleCol.ColonneEdit = true;
                        // The Tag holds the size order. Columns left with a null Tag are hidden
                        // below and get the "." caption back.
                        TailleCol.Tag = Taille.Key;
                    }
                    for (int i = 2; i < 2 + Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
                    {
                        if (listeSaisie.Columns[i].Tag == null)
                        {
                            listeSaisie.Columns[i].Text = ".";
                            listeSaisie.Columns[i].Cacher();
                        }
                        else
                            listeSaisie.Columns[i].Montrer();
                    }
                    int ColonnesCount = listeSaisie.Columns.Count;
                    // One root line per store, in the order each store was first registered by the
                    // store-list or article rows.
                    foreach (string NoMagasin in Saisies.NoMagasins)
                    {
                        SaisieDirecteEnteteInfos InfosMag = Saisies.Entetes[NoMagasin];
                        BListViewItem LigneMagasin = new BListViewItem(ColonnesCount);
                        LigneMagasin.data[0].donnee = InfosMag.Nom_Magasin;
                        listeSaisie.Items.AddTree(LigneMagasin, null);
                        if (ConstructMagLine != null) 
                        {
                            ConstructMagLineEventArgs ConstructArgs = new ConstructMagLineEventArgs();
                            ConstructArgs.TreeListView = listeSaisie;
                            ConstructArgs.InfosMagasin = InfosMag;
                            ConstructArgs.LigneMagasin = LigneMagasin;
                            ConstructArgs.Saisies = Saisies;
                            ConstructMagLine(this, ConstructArgs);
                        }
                    }
                }
                finally
                {
                    listeSaisie.EndUpdate();
                }
                // With no size loaded, _SaisieFirstEditableColumn is still -1 at this point.
                listeSaisie.ColSelect = _SaisieFirstEditableColumn;
                listeSaisie.Selected = _EditableLine;
                listeSaisie.EditPremiereCase();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
            finally
            {
                // Runs after errors and early returns too. ContextData is the Prepositionne flag
                // set in ChangeCritmod.
                if ((bool)Source.ContextData)
                {
                    listeSaisie.Focus();
                }
            }
        }
        /// <summary>
        /// Sums every non-null cell from column 2 onward into column 1 of the row. For example,
        /// cells 3, null and 5 give a total of 8.
        /// </summary>
        private void SaisieTotalize(int Ligne)
        {
            int TotalLigne = 0;
            for (int i = 2; i < listeSaisie.Columns.Count; i++)
            {
                if (listeSaisie.Items[Ligne].data[i].donnee != null) TotalLigne += Convert.ToInt32(listeSaisie.Items[Ligne].data[i].donnee);
            }
            listeSaisie.Items[Ligne].data[1].donnee = TotalLigne;
        }

        /// <summary>
        /// Reloads the current NoCritmod without saving first, and focuses the list afterwards.
        /// </summary>
        public void Reload()
        {
            ChangeCritmod( NoCritmod,true);
        }

        /// <summary>
        /// A cell is editable only when both its row and the cell itself carry a Tag. A negative
        /// row or column is refused.
        /// </summary>
        private void listeSaisie_CanEditLine(object sender, EventArgsEdit e)
        {
            e.Valide = false;
            if (e.Ligne >= 0)
            {
                if (listeSaisie.Items[e.Ligne].Tag != null)
                {
                    if (e.Colonne >= 0)
                    {
                        if (listeSaisie.Items[e.Ligne].data[e.Colonne].Tag != null) e.Valide = true;
                    }
                }
            }
        }
        private void listeSaisie_ValideEdit(object sender, EventArgsEdit e)
        {
            // Nothing is stored unless the editor at ControlSaisies[1] accepts its input.
            if (listeSaisie.ControlSaisies[1].OnValidating())
            {
                if (listeSaisie.Items[e.Ligne].data[e.Colonne].Tag != null)
                {
                    SaisieDirecteInfos Infos = (SaisieDirecteInfos)listeSaisie.Items[e.Ligne].data[e.Colonne].Tag;
                    int Value = Convert.ToInt32(listeSaisie.ControlSaisies[1].Donnee);
                    if (Infos != null)
                    {
                        ValideEditEventArgs Args = new ValideEditEventArgs();
                        Args.IndexLigne = e.Ligne;
                        Args.Infos = Infos;
                        Args.Value = Value;
                        Args.TreeViewList = listeSaisie;
                        Args.Valid = false;

                        if (ValideEdit != null)
                        {
                            ValideEdit(this, Args);
                            // A handler may correct the value. The corrected value is written back
                            // to the editor and is what gets stored in the cell.
                            if (Args.Value != Value)
                            {
                                listeSaisie.ControlSaisies[1].Donnee = Args.Value;
                                Value = Args.Value;
                            }
                            // A refused value leaves both the cell and the row total unchanged.
                            if (!Args.Valid)
                            {
                                e.Valide = false;
                                return;
                            }
                        }

                    }
                    // With no ValideEdit subscriber, the typed value is accepted as it is.
                    listeSaisie.Items[e.Ligne].data[e.Colonne].donnee = Value;
                }

                else
                {
                    // A cell without a Tag receives 0 instead of the typed value.
                    listeSaisie.Items[e.Ligne].data[e.Colonne].donnee = 0;
                }

                // Recomputes the row total after every accepted edit.
                SaisieTotalize(e.Ligne);
                e.Valide = true;
            }
            else
            {
                e.Valide = false;
            }
        }
        /// <summary>
        /// Editing can start only on cells past the name and total columns (index 2 or higher) that
        /// have a Tag. The editor is preset to SelectToEdit's ProposeValue, or to 0.
        /// </summary>
        private void listeSaisie_SelectEdit(object sender, EventArgsEdit e)
        {
            e.Valide = false;
            if (e.Ligne >= 0 && e.Ligne < listeSaisie.Items.Count)
            {
                if (e.Colonne > 1 && e.Colonne < listeSaisie.Columns.Count)
                {
                    if (listeSaisie.Items[e.Ligne].data[e.Colonne].Tag != null)
                    {
                        e.Valide = true;
                        int ProposeValue = 0;
                        if (SelectToEdit != null)
                        {
                            SelectToEditEventArgs Args = new SelectToEditEventArgs();
                            Args.Infos = (SaisieDirecteInfos)listeSaisie.Items[e.Ligne].data[e.Colonne].Tag; 
                            SelectToEdit(this, Args);
                            ProposeValue = Args.ProposeValue;                           
                        }
                        listeSaisie.ControlSaisies[1].Donnee = ProposeValue;
                    }
                }
            }
        }
        private void vButtonPrevious_Click(object sender, EventArgs e)
        {
            SauveAndPrevious() ;
        }

        private void vButtonNext_Click(object sender, EventArgs e)
        {
            SauveAndNext() ;
        }

        private void vButtonApply_Click(object sender, EventArgs e)
        {
            // Saves, then reloads the same NoCritmod with Prepos false, so the list is not focused
            // after the reload.
            SauveAndLoad(NoCritmod,false);
        }

        /// <summary>
        /// Returns the Tag of every tagged cell from column 2 onward in each ListTree line, whether
        /// or not it was edited, so AvantSauvegarde decides what counts as changed. The array is
        /// empty when ListTree is null.
        /// </summary>
        private SaisieDirecteInfos[] GetModifiedData()
        {
            List<SaisieDirecteInfos> Datas = new List<SaisieDirecteInfos>();
            if (listeSaisie.Items.ListTree != null)
            {
                foreach (BListViewItem LigneBag in listeSaisie.Items.ListTree)
                {
                    for (int i = 2; i < listeSaisie.Columns.Count; i++)
                    {
                        if (LigneBag.data[i].Tag != null)
                        {
                            SaisieDirecteInfos Info = (SaisieDirecteInfos)LigneBag.data[i].Tag;
                            Datas.Add(Info);
                        }
                    }
                }
            }
            return Datas.ToArray();
        }

        private bool NeedSaving(SaisieDirecteInfos[] Saisies)
        {
            // Fresh arguments on each call, so NeedSaving stays false unless a handler sets it.
            AvantSauvegardeEventArgs Args = new AvantSauvegardeEventArgs();
            Args.Saisies = Saisies;
            if (AvantSauvegarde != null) AvantSauvegarde(this, Args);
            return Args.NeedSaving;
        }
        public bool NeedSaving()
        {
            return NeedSaving(GetModifiedData());
        }

        public void Next()
        {
            if (NavNext != null) NavNext(this, EventArgs.Empty);
        }

        public void Previous()
        {
            if (NavPrevious != null) NavPrevious(this, EventArgs.Empty);
        }

        /// <summary>
        /// ParameterizedThreadStart serves only as a delegate type here. Sauve or the save
        /// completion calls it directly, and no thread is started.
        /// </summary>
        public void SauveAndNext()
        {
            Sauve(new ParameterizedThreadStart(nextCallBack), null);
        }

        public void SauveAndPrevious()
        {
            Sauve(new ParameterizedThreadStart(prevCallBack), null);
        }

        public void SauveAndLoad(string NoCritmod, bool Prepos)
        {
            // The arguments are packed into an object array that loadCritCallBack unpacks in the
            // same order: NoCritmod, then Prepos.
            Sauve(new ParameterizedThreadStart(loadCritCallBack), new object[] { NoCritmod, Prepos });
        }

        private void loadCritCallBack(object args)
        {
            ChangeCritmod((string)((object[])args)[0], (bool)((object[])args)[1]);
        }

        private void nextCallBack(object args)
        {
            Next();
        }
        private void prevCallBack(object args)
        {
            Previous();
        }
        /// <summary>
        /// Saves with no follow-up action.
        /// </summary>
        public void Sauve()
        {
            Sauve(null, null);
        }
        /// <summary>
        /// When nobody handles Sauvegarde, or NeedSaving returns false, the callback runs at once.
        /// Otherwise it runs only from SaveTraitment_TraitmentComplete after the save finishes.
        /// </summary>
        public void Sauve(ParameterizedThreadStart CallBack, object CallBackArg)
        {
            bool CallBackSeul = false;
            // Moves focus from the list to the Apply button before the cells are collected.
            vButtonApply.Focus();
            if (Sauvegarde != null)
            {
                SaisieDirecteInfos[] Saisies = GetModifiedData();
                if (NeedSaving(Saisies))
                {
                    SauvegardeEventArgs Args = new SauvegardeEventArgs();
                    Args.Saisies = Saisies;
                    Traitment SaveTraitment = new Traitment();
                    Args.SavingTraitment = SaveTraitment;
                    SaveTraitment.Title = LoadPack.Translate("Sauvegarde des données");
                    // ContextData carries the arguments to the processing handler, and
                    // ContextReturnData carries the callback and its argument to the completion
                    // handler.
                    SaveTraitment.ContextData = Args;
                    SaveTraitment.ContextReturnData = new Object[] { CallBack, CallBackArg };
                    SaveTraitment.TraitmentProc += new Traitment.TraitmentEventHandler(SaveTraitment_TraitmentProc);
                    SaveTraitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(SaveTraitment_TraitmentComplete);
                    SaveTraitment.BeginExecute(FindForm());
                    // Marks the callback as deferred, so it is not also run immediately below.
                    CallBackSeul = true;
                }
            }
            if (!CallBackSeul && CallBack != null)
            {
                CallBack(CallBackArg);
            }
        }

        void SaveTraitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            if (Sauvegarde != null) Sauvegarde(this, (SauvegardeEventArgs)Source.ContextData);
        }
        /// <summary>
        /// Does not look at Error, so the list's AnnuleSaisie and the callback run after a failed
        /// save as well.
        /// </summary>
        void SaveTraitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            listeSaisie.AnnuleSaisie();
            // Reads back the callback and its argument stored by Sauve.
            ParameterizedThreadStart CallBack = (ParameterizedThreadStart)Source.ContextReturnDatas[0];
            object CallBackArg = Source.ContextReturnDatas[1];
            if (CallBack != null) CallBack(CallBackArg);
        }
        /// <summary>
        /// F9 in a key-down message (0x100, WM_KEYDOWN) clicks Next, which saves and then raises
        /// NavNext. The key still goes on to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 0x100)
            {
                if (keyData == Keys.F9)
                {
                     vButtonNext.PerformClick();
                }                
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // Classe interne pour représenter les informations de saisie
        public class SaisieDirecteInfos
        {
            /// <summary>
            /// Prices, stock, size id and code come from the UID 0 article row.
            /// PositionGrilleTaille is the size order, which fixes the cell's column.
            /// </summary>
            public decimal PA = 0;
            public decimal PA_HC = 0;
            public decimal PV = 0;
            public int PositionGrilleTaille = 0;
            public string No_Article = "";
            public string No_InvArticle = "";
            public string No_LibTaille = "";
            public string No_Magasin = "";
            public string Code_barres = "";
            /// <summary>
            /// Store header shared by all cells of that store, set once by the constructor.
            /// </summary>
            public readonly SaisieDirecteEnteteInfos Entete;
            /// <summary>
            /// QSB, QSR and QSI are summed from invarticle rows (UID 1), and QSOI keeps QSI as
            /// loaded.
            /// </summary>
            public int QSB = 0;
            public int QSR = 0;
            public int QSI = 0;
            public int QSOI = 0;
            /// <summary>
            /// QSA sums delivered quantities from adjustment movements (UID 2), and QSOA keeps the
            /// loaded total.
            /// </summary>
            public int QSA = 0;
            public int QSOA = 0;
            public int CurrentStock = 0;

            public SaisieDirecteInfos(SaisieDirecteEnteteInfos entete)
            {
                this.Entete = entete;
            }
        }
        //Infos ligne magasin
        public class SaisieDirecteEnteteInfos
        {
            /// <summary>
            /// Taxe1 and Taxe2 hold 1 + rate from UID 3, and stay 0 when the adjustment queries are
            /// not run.
            /// </summary>
            public string No_Magasin = "";
            public string Nom_Magasin = "";
            public decimal Taxe1 = 0;
            public decimal Taxe2 = 0;
            public string No_Monnaies = "";
            /// <summary>
            /// Datas maps size order to this store's cell, and NoArticle_PositionGr maps an article
            /// number to that order.
            /// </summary>
            public Dictionary<int, SaisieDirecteInfos> Datas = new Dictionary<int, SaisieDirecteInfos>();
            public Dictionary<string, int> NoArticle_PositionGr = new Dictionary<string, int>();
        }
        public class SaisiesDirectes
        {
            /// <summary>
            /// NoMagasins keeps store order for building lines, and Entetes gives lookup by store
            /// number. Both are filled together, so they hold the same stores.
            /// </summary>
            public List<string> NoMagasins = new List<string>();
            public Dictionary<string, SaisieDirecteEnteteInfos> Entetes = new Dictionary<string, SaisieDirecteEnteteInfos>();
            /// <summary>
            /// Size order to label, and size order to the first code seen for that order.
            /// </summary>
            public Dictionary<int, string> LibTailles = new Dictionary<int, string>();
            public Dictionary<int, string> CodesBarres = new Dictionary<int, string>();
        }
    }
}
