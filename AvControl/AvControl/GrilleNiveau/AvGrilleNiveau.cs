/*
 * A button control that lets the user pick a level grid for one of four level tables and loads
 * that grid's ordered level entries into Liste. A click reads the user's recent grid labels from
 * ConfortParams, looks up the matching grids asynchronously and shows them in a popup, followed by
 * one extra entry for choosing another grid. Picking a recent grid loads it at once. The extra
 * entry opens a browse form created by reflection, and its selection loads the grid and puts its
 * label on the recent list, which is capped at five. The Grille setter must run before a click,
 * since it fills the query texts and the browse type name. The smaller classes hold the stored
 * recent list, a grid row, the popup's selection, one loaded level, and a one-column in-memory
 * browse of grids.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using MelnoBex;
using TemplateObjet;
using LienSGBDM;
using RepGestionSQL;
using DesignProgress;
using System.ComponentModel;
using Parametre;
using Listes;
using System.Drawing.Design;
using Templates;
using DalvaFen;
using LoadResources;
using utilitaires;


namespace AvControl.GrilleNiveau
{
    /// <summary>
    /// Uses the VButtonComboBox base as its own button (see Button), keeps the loaded grid in
    /// _Liste, and shows the recent-grid popup through popupWindowHelper.
    /// </summary>
    public class AvGrilleNiveau : VButtonComboBox
    {

        PopupWindowHelper popupWindowHelper = new PopupWindowHelper();

        TypeGrilleNiveau _Grille = TypeGrilleNiveau.Niveau1;

        /// <summary>
        /// {0} receives an IN list built from the recent labels.
        /// </summary>
        string _QueryRecherche = "";
        string _BaseModifier = "";
        /// <summary>
        /// {0} sits between single quotes and receives a grid number that _Lecture escapes first.
        /// Rows come back in g.ordre order with the columns level number, level label, order and
        /// grid label.
        /// </summary>
        string _QuerySelectGrille = "";

        /// <summary>
        /// Highest number of labels kept in the per-user recent list.
        /// </summary>
        const int _MaxRecant = 5;

        /// <summary>
        /// Cast to int, the level also names the ConfortParams section for the recent list, e.g.
        /// Niveau3 gives "GrilleNiveau2".
        /// </summary>
        public enum TypeGrilleNiveau : int
        {
            Niveau1 = 0,
            Niveau2 = 1,
            Niveau3 = 2,
            Niveau4 = 3,

        }


        /// <summary>
        /// Replaced by a new list, not cleared, on each successful load in
        /// readergrille_TraitmentComplete; read it from an EvChangement handler.
        /// </summary>
        List<GNiveau> _Liste = new List<GNiveau>();
        [Browsable(false)]
        public List<GNiveau> Liste
        {
            get
            {
                return _Liste;
            }

        }

        /// <summary>
        /// Raised only after a grid load ends without error, once _Liste and, when saving, the
        /// recent list have been updated.
        /// </summary>
        [Category("AvGrilleNiveau")]
        [Description("Ce produit quand le changement de la grille est termié")]
        [Browsable(true)]
        public event EventHandler EvChangement = null;

        /// <summary>
        /// Raised first in the click handler, before the recent list is read or any query starts.
        /// </summary>
        [Category("AvGrilleNiveau")]
        [Description("Ce produit Avant le clique")]
        [Browsable(true)]
        public event EventHandler EvClick = null;

        [Category("AvGrilleNiveau")]
        [Description("Type de grille de niveau")]
        [Browsable(true)]
        public TypeGrilleNiveau Grille
        {
            get
            {
                return _Grille;
            }
            set
            {
                _Grille = value;
                // Each level uses the same query shapes over its own numbered tables
                // (grilleniveauN, liengrilleniveauN, niveauN) and its own browse type.
                switch (_Grille)
                {
                    case TypeGrilleNiveau.Niveau1:
                        _QueryRecherche = "SELECT no_grilleniveau1, libelle FROM grilleniveau1 WHERE libelle IN({0})";
                        // Assembly-qualified name in the "type, assembly" form, resolved by
                        // Type.GetType when the user asks for another grid.
                        _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau1, BaseSetup";

                        _QuerySelectGrille = "SELECT g.no_niveau1, n.libelle, g.ordre, gr.libelle " +
                             " FROM liengrilleniveau1 AS g " +
                              " LEFT JOIN niveau1 AS n ON(g.no_niveau1 = n.no_niveau1)" +
                               " LEFT JOIN grilleniveau1 AS gr ON(g.no_grilleniveau1 = gr.no_grilleniveau1) " +
                                " WHERE g.no_grilleniveau1 = '{0}' ORDER BY g.ordre";
                        break;
                    case TypeGrilleNiveau.Niveau2:
                        _QueryRecherche = "SELECT no_grilleniveau2, libelle FROM grilleniveau2 WHERE libelle IN({0})";
                        _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau2, BaseSetup";

                        _QuerySelectGrille = "SELECT g.no_niveau2, n.libelle, g.ordre, gr.libelle " +
                             " FROM liengrilleniveau2 AS g " +
                              " LEFT JOIN niveau2 AS n ON(g.no_niveau2 = n.no_niveau2)" +
                               " LEFT JOIN grilleniveau2 AS gr ON(g.no_grilleniveau2 = gr.no_grilleniveau2) " +
                                " WHERE g.no_grilleniveau2 = '{0}' ORDER BY g.ordre";
                        break;
                    case TypeGrilleNiveau.Niveau3:
                        _QueryRecherche = "SELECT no_grilleniveau3, libelle FROM grilleniveau3 WHERE libelle IN({0})";
                        _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau3, BaseSetup";

                        _QuerySelectGrille = "SELECT g.no_niveau3, n.libelle, g.ordre, gr.libelle " +
                             " FROM liengrilleniveau3 AS g " +
                              " LEFT JOIN niveau3 AS n ON(g.no_niveau3 = n.no_niveau3)" +
                               " LEFT JOIN grilleniveau3 AS gr ON(g.no_grilleniveau3 = gr.no_grilleniveau3) " +
                                " WHERE g.no_grilleniveau3 = '{0}' ORDER BY g.ordre";
                        break;
                    case TypeGrilleNiveau.Niveau4:
                        _QueryRecherche = "SELECT no_grilleniveau4, libelle FROM grilleniveau4 WHERE libelle IN({0})";
                        _BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau4, BaseSetup";

                        _QuerySelectGrille = "SELECT g.no_niveau4, n.libelle, g.ordre, gr.libelle " +
                             " FROM liengrilleniveau4 AS g " +
                              " LEFT JOIN niveau4 AS n ON(g.no_niveau4 = n.no_niveau4)" +
                               " LEFT JOIN grilleniveau4 AS gr ON(g.no_grilleniveau4 = gr.no_grilleniveau4) " +
                                " WHERE g.no_grilleniveau4 = '{0}' ORDER BY g.ordre";
                        break;
                }
            }
        }



        // Propriétés par défaut
        [Category("AvGrilleNiveau")]
        [Description("Bouton")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public VButton Button
        {
            get
            {
                // Returns the control itself, so the designer serializes the button's own
                // properties under this entry.
                return this;
            }

        }


        public AvGrilleNiveau()
            : base()
        {
            // Together with TabStop = false below, this keeps focus off the control.
            this.SetStyle(ControlStyles.Selectable, false);

            InitializeComponent();
            this.Grille = _Grille;
            this.TabStop = false; // Le focus est mis uniquement le bouton à gauche et on se focus pas cette boite.
        }

        /// <summary>
        /// Wires Click to vButtonTree_Click, where the whole selection flow starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Click += new System.EventHandler(this.vButtonTree_Click);
            this.ResumeLayout(false);
        }



        private void vButtonTree_Click(object sender, EventArgs e)
        {
            if (EvClick != null) EvClick(this, EventArgs.Empty);

            // Recent labels are stored per level as XML under section "GrilleNiveau{n}" and key
            // "ListRecante". An empty string means no history yet, e.g. the user's first use.
            string lastrecante = (string)Parametre.CurrentUser.ConfortParams.GetParam("GrilleNiveau" + ((int)this._Grille).ToString(), "ListRecante", "");

            if (lastrecante != "")
            {
                List<string> list1 = ListRecante.LoadFromXML(lastrecante).Liste;
                // Stored labels are lower-case, so the IN list is lower-cased too. The query runs
                // asynchronously, and the popup opens from reader_TraitmentComplete, not here.
                SQLReader sqlr = new SQLReader(string.Format(_QueryRecherche, StringSQL.GenerationINCote(list1).ToLower()));
                sqlr.DatasReady += new SQLReader.DataReadyEventHandler(reader_DatasReady);
                sqlr.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(reader_TraitmentComplete);
                sqlr.BeginExecute(this.FindForm());
            }
            else
            {
                // With no history no query is needed, and the popup shows only the "other grid"
                // entry.
                List<GrilleNiveau> list2 = new List<GrilleNiveau>();
                _AffichePopUp(list2);

            }

        }



        void reader_TraitmentComplete(Traitment Source, System.Exception Error, ref bool ExceptionHandled)
        {
            // On error the popup is not shown and ExceptionHandled is left as it came.
            if (Error == null)
            {
                // ContextReturnData is the list built by reader_DatasReady.
                _AffichePopUp((List<GrilleNiveau>)Source.ContextReturnData);
            }

        }



        /// <summary>
        /// Runs during the asynchronous read and hands its grids back through ContextReturnData
        /// instead of touching the UI.
        /// </summary>
        void reader_DatasReady(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            List<GrilleNiveau> Liste = new List<GrilleNiveau>();

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                GrilleNiveau g = new GrilleNiveau();
                g.No_GrilleNiveau = SqlDataResult.DataReader.GetString(0);
                g.Libelle = SqlDataResult.DataReader.GetString(1);
                Liste.Add(g);
            }
            Reader.ContextReturnData = Liste;

        }

        /// <summary>
        /// Adds an entry to the list it is given before handing it to the popup.
        /// </summary>
        private void _AffichePopUp(List<GrilleNiveau> Liste)
        {
            // Marker entry: its No_GrilleNiveau stays "", which popGrilleNiveau_EvGrilleNiveau
            // treats as a request to browse all grids. Being added last, it appears after the
            // recent grids.
            GrilleNiveau lastrecante = new GrilleNiveau();
            lastrecante.Libelle = LoadPack.Translate("Sélectionner une autre grille");
            Liste.Add(lastrecante);

            PopGrilleNiveau popGrilleNiveau = new PopGrilleNiveau();
            popGrilleNiveau.Liste = Liste;
            popGrilleNiveau.EvGrilleNiveau += new EventHandler<EventArgsGrilleNiveau>(popGrilleNiveau_EvGrilleNiveau);

            // Bottom-left corner of the control in screen coordinates, so the popup opens just
            // under it.
            Point pt = this.PointToScreen(new Point(0, this.Height));

            popupWindowHelper.ShowPopup(this.FindForm(), popGrilleNiveau, pt);
        }

        void popGrilleNiveau_EvGrilleNiveau(object sender, EventArgsGrilleNiveau e)
        {
            // An empty number means the marker entry added by _AffichePopUp rather than a real
            // grid.
            if (e.GrilleNiveau.No_GrilleNiveau == "")
            {
               
                // _BaseModifier is an assembly-qualified type name that is filled only by the
                // Grille setter. The same applies to both queries. The constructor passes the
                // default value through the setter, so they are filled before the first click.
                Type t = Type.GetType(this._BaseModifier);
                // The created type must derive from ManagingParent or the cast throws. Its
                // selection comes back through myBox_OnSelect.
                ManagingParent mp = (ManagingParent)Activator.CreateInstance(t);
                mp.Owner = this.FindForm();
                mp.OnSelect += new ManagingParent.SelectEventHandler(myBox_OnSelect);
                mp.ShowOwned();
            }
            else
            {
                // A grid taken from the recent list is loaded with Sauve false, so the recent list
                // is not rewritten. Only a grid picked through the browse form is saved.
                _Lecture(e.GrilleNiveau.No_GrilleNiveau,false);
            }
            (((Form)sender)).Close();
        }

        private void myBox_OnSelect(object source, BrowseEventDataArgs e)
        {
            // ChampDeSelection is converted to a string and used as the grid number.
            string key = Convert.ToString(e.ChampDeSelection);

            _Lecture(key,true);
        }

        private void _Lecture(string no_grilleniveau, bool Sauve)
        {
            // Doubles single quotes because the number is placed inside quotes in
            // _QuerySelectGrille, e.g. A'1 becomes A''1. A null number stays null.
            string no_echappe = no_grilleniveau == null ? null : no_grilleniveau.Replace("'", "''");
            SQLReader sqlr = new SQLReader(string.Format(_QuerySelectGrille, no_echappe));

            sqlr.DatasTraitment += new SQLReader.DataTraitmentEventHandler(readergrille_DatasTraitment);
            sqlr.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(readergrille_TraitmentComplete);
            
            // Sauve travels with the read as context data, and readergrille_TraitmentComplete
            // tests it through ContextDatas[0].
            sqlr.BeginExecute(this.FindForm(), Sauve);
        }

        void readergrille_TraitmentComplete(Traitment Source, System.Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Indexes 0 and 1 match the two-element array built in
                // readergrille_DatasTraitment: the levels and the grid label.
                _Liste = (List<GNiveau>)Source.ContextReturnDatas[0];
                string lastrecante = (string)Source.ContextReturnDatas[1];

                if ((bool)Source.ContextDatas[0] == true)
                {
                    // Re-reads the stored list, so the update starts from the current saved value.
                    string r = (string)Parametre.CurrentUser.ConfortParams.GetParam("GrilleNiveau" + ((int)this._Grille).ToString(), "ListRecante", "");

                    List<string> list;
                    if (r != "")
                    {
                        list = ListRecante.LoadFromXML(r).Liste;
                    }
                    else 
                    {
                        list = new List<string>();

                    }

                    // Lower-cased to match how labels are stored and queried in vButtonTree_Click.
                    // Duplicates are detected in this form.
                    lastrecante = lastrecante.ToLower();

                    // A label already present keeps its position; only a new one goes to the
                    // front.
                    if (list.IndexOf(lastrecante) < 0)
                    {
                        list.Insert(0, lastrecante);
                    }

                    // Example: five stored labels plus a new one make six. The entry at index 5,
                    // the last one, is removed and five remain.
                    for (int n = 0; n < list.Count; n++)
                    {
                        if (n >= _MaxRecant)
                            list.RemoveAt(n);
                    }

                    ListRecante recant = new ListRecante();
                    recant.Liste = list;
                    
                    // Saved back as XML under the same section and key that vButtonTree_Click
                    // reads.
                    Parametre.CurrentUser.ConfortParams.SetParam("GrilleNiveau" + ((int)this._Grille).ToString(), "ListRecante", recant.ToXml());
                }

                if (EvChangement != null)
                {
                    EvChangement(this, EventArgs.Empty);
                }
            }
        }



        /// <summary>
        /// Runs during the read and builds the grid's levels in query order, leaving UI work to
        /// readergrille_TraitmentComplete.
        /// </summary>
        void readergrille_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {

            List<GNiveau> Liste = new List<GNiveau>();
            // Keeps column 3 of the last row read. With no rows, the level list is empty and the
            // label stays "".
            string grilleniveau_libelle = "";

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                GNiveau g = new GNiveau();
                g.No_Niveau = SqlDataResult.DataReader.GetString(0);
                g.Libelle = SqlDataResult.DataReader.GetString(1);
                Liste.Add(g);
                grilleniveau_libelle = SqlDataResult.DataReader.GetString(3);
            }

            // Two-element array: [0] is the ordered levels and [1] is the grid label.
            // readergrille_TraitmentComplete unpacks it by index.
            Reader.ContextReturnData = new object[] { Liste, grilleniveau_libelle };
        }

    }

    /// <summary>
    /// One-column in-memory browse of GrilleNiveau rows that shows each label under the header
    /// "Grille de niveau".
    /// </summary>
    public class BrowseRechercheRapide : BrowseMem<GrilleNiveau>
    {
        BColumnHeader bColumnHeader1;

        public BrowseRechercheRapide()
            : base()
        {
            bColumnHeader1 = new BColumnHeader();
            this.Columns.AddRange(new BColumnHeader[] { bColumnHeader1 });
            bColumnHeader1.AutoTrie = false;
            bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader1.ColForeColor = Color.Black;
            bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeader1.ForeColor = SystemColors.ControlText;
            bColumnHeader1.IconPackImg = null;
            bColumnHeader1.ListView = this;
            bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            bColumnHeader1.PosIndex = 0;
            bColumnHeader1.Text = "Grille de niveau";
            bColumnHeader1.Width = 200;

            // Called for each row to fill its cells.
            AppelLigneParLigne+=new TAppelLigneParLigne(_AppelLigneParLigne);
        }

        void _AppelLigneParLigne(List<GrilleNiveau> Liste, GrilleNiveau DonneeDansListe, BListViewItem Ligne)
        {

            Ligne.data[0].donnee = DonneeDansListe.Libelle;

            // data[1] carries the GrilleNiveau object itself next to the label shown in data[0].
            Ligne.data[1].donnee = DonneeDansListe;
 
        }

    }

    /// <summary>
    /// Recent-label list for one level, turned to and from XML through SerializableXml so it can be
    /// stored in ConfortParams.
    /// </summary>
    public class ListRecante : SerializableXml<ListRecante>
    {
        public List<string> Liste = new List<string>();
    }


    /// <summary>
    /// A grid as listed in the popup. An empty No_GrilleNiveau marks the "select another grid"
    /// entry.
    /// </summary>
    public class GrilleNiveau
    {
        public string Libelle = "";
        public string No_GrilleNiveau = "";
    }

    /// <summary>
    /// Carries the grid picked in the popup to popGrilleNiveau_EvGrilleNiveau.
    /// </summary>
    public class EventArgsGrilleNiveau : EventArgs
    {
        public GrilleNiveau GrilleNiveau;

        public EventArgsGrilleNiveau()
            : base()
        {
        }
        public EventArgsGrilleNiveau(GrilleNiveau GrilleNiveau) : base()
        {
            this.GrilleNiveau = GrilleNiveau;
        }
    }

    /// <summary>
    /// One level entry of a loaded grid, kept in the order given by g.ordre.
    /// </summary>
    public class GNiveau
    {
        public string No_Niveau = "";
        public string Libelle = "";
    }
}
