/*
 * Shows a per-size stock breakdown and the average purchase and sale prices for the criterion
 * selected in a parent browse. ContextControlChanged builds a filter on no_critmod, plus the store
 * unless all stores are checked, and UpdateData hands it to browse2. As browse2 reads each
 * database row it calls FormatDetail, which on the first row adds the summary rows and then adds
 * each row's quantities into its size column and its prices into _DicPrix, keyed by currency
 * symbol. browse2_ApresConstructionListe then computes totals, stock and performance percentages,
 * and fills Browse1 with one price row per symbol. _BaseQuery must be set before UpdateData does
 * anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AvTextBox;

using ObnoTor.FormFlottante;
using Parametre;
using TemplateObjet;
using utilitaires;
using Browse;
using LienSGBDM;
using LoadResources;
using Listes;
using IOLicence;

namespace FicheStock
{
	internal class Detail : TabForm
    {
        public MelnoBex.Templates.VButtonTemplate vButton1;
        private Browse.Browse browse2;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private Listes.BStyle bStyle1;
        private Listes.BStyle bStyle2;
        private Listes.BStyle bStyle3;
        private Browse.Browse Browse1;
        private Browse.BrowseColumnHeader bPa;
        private Browse.BrowseColumnHeader bPamp;
        private Browse.BrowseColumnHeader bPva;
        private Browse.BrowseColumnHeader bPaStock;
        private Browse.BrowseColumnHeader bDate2;
        private Listes.BStyle bStyle4;
        private Listes.BStyle bStyle5;
        /// <summary>
        /// Last filter sent to browse2; UpdateData compares against it so an unchanged criterion
        /// and store do not rebuild the list.
        /// </summary>
        string _CacheRef = ""; // Dernière requête type
        /// <summary>
        /// Filter on the selected criterion alone, without the store clause; stays empty until a
        /// context browse has been seen, which keeps UpdateData idle.
        /// </summary>
        string _BaseQuery = ""; // Requête type
        /// <summary>
        /// Price sums per currency symbol, cleared on the first row of each build and read
        /// afterwards to fill Browse1; both users lock it.
        /// </summary>
        private Dictionary<string, DonneePrix> _DicPrix = new Dictionary<string, DonneePrix>();
        public IModele infoModele1;
        /// <summary>
        /// Becomes true once a criterion has been loaded, so a currency change only regenerates the
        /// list when there is something to show.
        /// </summary>
        bool _PreLec = false;
        private MelnoBex.VPanel vPanel1;
        private MelnoBex.VPanel vPanel2;
        private MelnoBex.VPanel vPanel3;
        private Browse.BrowseColumnHeader bPa_HC;
        private Browse.BrowseColumnHeader bDate1;
        /// <summary>
        /// First and last reception dates, taken from the first row read and copied into every
        /// Browse1 row.
        /// </summary>
        DateTime _Date1 = DateTime.MinValue;
        DateTime _Date2 = DateTime.MinValue;

        /// <summary>
        /// Mirrors the store selector's check box; when true the store clause is left out of the
        /// filter.
        /// </summary>
        bool _AllMag = false;
        /// <summary>
        /// Empty only before the first context change, which is how the store-change handler gets
        /// subscribed exactly once; "0" stands for no specific store.
        /// </summary>
        string _No_Magasin = ""; // Sauvegarde de la valeur pour le changement d'onglet

        /// <summary>
        /// Table clause shared by browse2; {0} is filled with the chosen purchase currency, so the
        /// pamonnaies join only brings back prices in that currency (0 when none is chosen).
        /// </summary>
        string _SQL = "article AS a" + // Article
                      " LEFT JOIN critmod AS c ON (a.no_critmod=c.no_critmod)" + // Critères
                      " LEFT JOIN modele AS m ON (c.no_modele = m.no_modele)" + // Modèle
                      " LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille)" + // Libellé de tailles
                      " LEFT JOIN magasin AS mag ON (a.no_magasin=mag.no_magasin)" + // Magasin
                      " LEFT JOIN pamonnaies AS pa ON(pa.no_article = a.no_article AND pa.no_monnaies = '{0}')" + // Pa devise
                      " LEFT JOIN monnaies AS mo ON(pa.no_monnaies = mo.no_monnaies)" +  // Devise achat
                      "  LEFT JOIN monnaies AS mon ON(mon.no_monnaies = mag.no_monnaies)";  // Devise Magasin
        private Browse.BrowseColumnHeader bPre_Pa2;
        private Browse.BrowseColumnHeader bPa2;
        private Browse.BrowseColumnHeader bPamp2;
        private FicheStock.TabForms.MonnaiesAchat monnaiesAchat1;
        private System.ComponentModel.Container components = null;

        public Detail()
        {

            InitializeComponent();
            // Routes every row read by browse2 through FormatDetail, which builds the summary rows
            // instead of one row per record.
            browse2.procGT = new Browse.PTransformeGT(FormatDetail);
            this.infoModele1 = new IModele();
            // Initialisation de l'entête
            vPanel1.Visible = false;
            // The model header sits in vPanel1, which is shown only when the form floats.
            vPanel1.Controls.Add(infoModele1);
            vPanel1.Height = infoModele1.Height + 4;
            infoModele1.Dock = DockStyle.Top;
            bPa2.NonVisible = true;
            bPamp2.NonVisible = true;
            bPre_Pa2.NonVisible = true;

            // Secondary-currency columns start hidden and use an empty-price style until a
            // purchase currency is checked.
            bPamp2.procStyle = DalvaFen.ProcedureFormatage.PPrixVide;
            bPa2.procStyle = DalvaFen.ProcedureFormatage.PPrixVide; 
            bPre_Pa2.procStyle = DalvaFen.ProcedureFormatage.PPrixVide;
            // Default join uses currency 0 until the saved or chosen currency replaces it.
            browse2.SqlAddTable = String.Format(_SQL,0);
            // Restores the currency check and choice saved under "Detail SF" by Detail_Close.
            this.monnaiesAchat1.Check = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Detail SF", "monnaiesAchat1.Check", false);
            this.monnaiesAchat1.Choix = (string)Parametre.CurrentUser.ConfortParams.GetParam("Detail SF", "monnaiesAchat1.Choix", "");
            // Grouping by criterion and size order keeps two models with identical criteria, or
            // sizes with the same label, from merging into one row.
            this.browse2.SqlManualGroupBy = "c.no_critmod, qcdeint, c.Premiere_Date_Liv, c.Derniere_Date_Liv, lt.ordre, COALESCE(mo.Symbole, '')";// obligatoire car les critères peuvent être identiques pour 2 modèles différents ; même principe pourlibtaille (P14_2355)
            // Price columns are forced to price format; bPva also takes the "a" and "mo" aliases
            // as format arguments.
            Browse.AutoFormat.ForceFormat(bPa, Browse.FormatHeaderType.Prix, new string[] { "" });
            Browse.AutoFormat.ForceFormat(bPa_HC, Browse.FormatHeaderType.Prix, new string[] { "" });
            Browse.AutoFormat.ForceFormat(bPamp, Browse.FormatHeaderType.Prix, new string[] { "" });
            Browse.AutoFormat.ForceFormat(bPaStock, Browse.FormatHeaderType.Prix, new string[] { "" });
            Browse.AutoFormat.ForceFormat(bPva, Browse.FormatHeaderType.Prix, new string[] { "a", "mo" });
            // Save name includes the runtime type, so the saved column layout is kept per form
            // type.
            browse2.NomDeSauveGarde = "browse2" + this.GetType().ToString();
        }


		/// <summary>
		/// Evènement de changement du contexte de l'onglet : on modifie le libellé de l'onglet en fonction du modèle sélectionné
		/// </summary>
		/// <param name="ContextControl">Control appelant</param>
		/// <param name="IsVisible">true si le form est en visible</param>
		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			// Only a browse as context carries the selected criterion; any other control just goes
			// to the base handler.
			if (ContextControl is Browse.Browse)
			{
				Form TmpForm = ContextControl.FindForm();
				FSMere tmp = TmpForm as FSMere;
				if (tmp != null)
				{
				AvTextBox.AvMagasin InpMag = tmp.CurrentMagasin;
                // Subscribes the store handler the first time only, since _No_Magasin is set to
                // "0" right after and never returns to empty.
                if (_No_Magasin == "") InpMag.DataChanged += new EventHandler(CurrentMagasin_DataChanged);
                _No_Magasin = "0";
                // When all stores are checked the store stays "0" and the clause is dropped in
                // UpdateData.
                _AllMag = InpMag.Checked;
                if (!_AllMag) _No_Magasin = InpMag.Choix;
				}

                // Licence
                if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.PaFicheST))
                {
                    bPa.NonVisible = true;
                    bPamp.NonVisible = true;
                    bPaStock.NonVisible = true;
                    bPa_HC.NonVisible = true;
                }


                // Refreshes only when visible, so hidden tabs keep their last filter until shown.
                if (TmpForm is FSMere && IsVisible)
				{
					Browse.Browse tmpB = ContextControl as Browse.Browse;
					this.infoModele1.BrowseRef = ContextControl as Browse.Browse;
					this.infoModele1.ModifInfo(tmp.InfoCurrentModele);
					this.browse2.Text = this.infoModele1.NomDuModele();
					// Recherche sur la requête dans l'arborescence TT
					string noCritere = (tmpB.ChampDeReference).ToString();
					// An empty reference becomes "0" so the filter stays valid SQL and simply
					// matches no criterion 0 rows.
					if (noCritere == "") noCritere = "0";
					// Article rows are filtered through a.no_critmod, while the size grid (GT)
					// uses c.no_critmod from its own table clause.
					_BaseQuery = String.Format("a.no_critmod  = '{0}'", EchapperSql(noCritere));
					browse2.SqlWhereGT = String.Format("c.no_critmod = '{0}'", EchapperSql(noCritere));
					// Marks that a criterion is loaded, enabling regeneration from the currency
					// selector.
					_PreLec = true;
					this.UpdateData();
				}
			}
            base.ContextControlChanged(ContextControl, IsVisible);
		}

		/// <summary>
		/// Adds the store clause to the base filter and regenerates browse2 only when the result
		/// differs from the last one sent; for example, criterion 12 in store 3 gives "a.no_critmod
		/// = '12' and a.no_magasin = '3'", and the same pair again does nothing.
		/// </summary>
		private void UpdateData()
		{
			string newRequete;
			newRequete = _BaseQuery;
			// Pour performance, partie droite (modèle/critères) se focalise sur le magasin en cours
            if (!_AllMag) 
                newRequete += String.Format(" and a.no_magasin = '{0}'", EchapperSql(_No_Magasin));
			// An empty base query means no criterion yet, so nothing is built.
			if (_BaseQuery != "" && _CacheRef != newRequete)
			{
				// Requête de sélection
				browse2.SqlAddWhere = newRequete;
				// On sauvegarde la requête de type
				_CacheRef = newRequete;
				// On construit la liste
                browse2.GeneListe();
			}
		}

		/// <summary>
		/// Doubles single quotes so a value stays inside its SQL string literal; "a'b" becomes
		/// "a''b", and null becomes an empty string.
		/// </summary>
		private static string EchapperSql(string valeur)
		{
			return valeur == null ? "" : valeur.Replace("'", "''");
		}


		#region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: browse2 holds the size columns, Browse1 the single price row, and the
        /// three panels stack header, prices and detail; it also wires the event handlers.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Detail));
            this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
            this.browse2 = new Browse.Browse();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.bStyle3 = new Listes.BStyle();
            this.bStyle4 = new Listes.BStyle();
            this.bStyle5 = new Listes.BStyle();
            this.Browse1 = new Browse.Browse();
            this.bPa_HC = new Browse.BrowseColumnHeader();
            this.bPa = new Browse.BrowseColumnHeader();
            this.bPamp = new Browse.BrowseColumnHeader();
            this.bPva = new Browse.BrowseColumnHeader();
            this.bPaStock = new Browse.BrowseColumnHeader();
            this.bDate1 = new Browse.BrowseColumnHeader();
            this.bDate2 = new Browse.BrowseColumnHeader();
            this.bPre_Pa2 = new Browse.BrowseColumnHeader();
            this.bPa2 = new Browse.BrowseColumnHeader();
            this.bPamp2 = new Browse.BrowseColumnHeader();
            this.vPanel1 = new MelnoBex.VPanel();
            this.vPanel2 = new MelnoBex.VPanel();
            this.vPanel3 = new MelnoBex.VPanel();
            this.monnaiesAchat1 = new FicheStock.TabForms.MonnaiesAchat();
            this.vPanel2.SuspendLayout();
            this.vPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButton1.IconSize = 32;
            this.vButton1.Image = null;
            this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "Fermer";
            this.vButton1.Location = new System.Drawing.Point(869, 140);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(75, 23);
            this.vButton1.TabIndex = 2;
            this.vButton1.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButton1, "Ferme la fenêtre");
            this.vButton1.UseVisualStyleBackColor = false;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // browse2
            // 
            this.browse2.ActiveGroupeBy = true;
            this.browse2.ActiveLecture = false;
            this.browse2.ActiveSelection = false;
            this.browse2.AllowDrop = true;
            this.browse2.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.browse2.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browse2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browse2.BCreer = null;
            this.browse2.BLien = null;
            this.browse2.BModifier = null;
            this.browse2.BSelect = null;
            this.browse2.BSupprimer = null;
            this.browse2.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browse2.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browse2.ColorGrille = System.Drawing.Color.LightGray;
            this.browse2.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browse2.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browse2.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browse2.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browse2.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2});
            this.browse2.CreeGT = true;
            this.browse2.FenetrePop = false;
            this.browse2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.browse2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browse2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browse2.LinkedTabForms = null;
            this.browse2.Location = new System.Drawing.Point(0, 3);
            this.browse2.Metro = false;
            this.browse2.Name = "browse2";
            this.browse2.NomDeSauveGarde = "Fs Critère détail";
            this.browse2.SelectNiveauTree = 0;
            this.browse2.Size = new System.Drawing.Size(944, 131);
            this.browse2.SqlAddColSelect = ((string)(resources.GetObject("browse2.SqlAddColSelect")));
            this.browse2.SqlAddWhereAvancer = "";
            this.browse2.SqlChampDeReference = "c.no_critmod";
            this.browse2.SqlChampGT = "lt.libelle";
            this.browse2.SqlHavingFiltre = "";
            this.browse2.SQLLien = "";
            this.browse2.SqlNoGT = "lt.no_grille_taille";
            this.browse2.SqlOrderGT = "lt.ordre";
            this.browse2.SqlTableGT = "libtaille AS lt" + ' ' +
    "LEFT JOIN modele AS m ON (m.no_grille_taille = lt.no_grille_taille)" + ' ' +
    "LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele)";
            this.browse2.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2,
            this.bStyle3,
            this.bStyle4,
            this.bStyle5});
            this.browse2.SupportLocalization = false;
            this.browse2.TabIndex = 0;
            this.browse2.TailleHeader = 20;
            this.browse2.Tailleligne = 18;
            this.browse2.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse2, "");
            this.browse2.TreeColumn = null;
            this.browse2.TypeFormSaisie = "";
            this.browse2.AvantAddColonneTaille += new Listes.PEventAddColonneTaille(this.browse2_AvantAddColonneTaille);
            this.browse2.ApresConstructionListe += new Listes.EventBrowse(this.browse2_ApresConstructionListe);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoTrie = false;
            this.browseColumnHeader1.ChampSQL = "\'\'";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.ColorFix = true;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse2;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.Text = "Taille";
            this.browseColumnHeader1.Width = 88;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.AutoTrie = false;
            this.browseColumnHeader2.ChampSQL = "\'\'";
            this.browseColumnHeader2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.FormatChamp = Listes.ColumnCasing.Entier;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse2;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.Text = "Total";
            this.browseColumnHeader2.Width = 50;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.ColorStyleDefaut = false;
            this.bStyle2.EcritureStyleDefaut = false;
            this.bStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle3
            // 
            this.bStyle3.BackColor = System.Drawing.Color.White;
            this.bStyle3.CadreColor = System.Drawing.Color.Black;
            this.bStyle3.ColorStyleDefaut = false;
            this.bStyle3.EcritureStyleDefaut = false;
            this.bStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.bStyle3.ForeColor = System.Drawing.Color.MediumVioletRed;
            this.bStyle3.IconPackImg = null;
            this.bStyle3.IconSize = 32;
            this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle3.SelectForeColor = System.Drawing.Color.Black;
            this.bStyle3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bStyle4
            // 
            this.bStyle4.BackColor = System.Drawing.Color.White;
            this.bStyle4.CadreColor = System.Drawing.Color.Black;
            this.bStyle4.ColorStyleDefaut = false;
            this.bStyle4.EcritureStyleDefaut = false;
            this.bStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle4.IconPackImg = null;
            this.bStyle4.IconSize = 32;
            this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle5
            // 
            this.bStyle5.BackColor = System.Drawing.Color.White;
            this.bStyle5.CadreColor = System.Drawing.Color.Black;
            this.bStyle5.ColorStyleDefaut = false;
            this.bStyle5.EcritureStyleDefaut = false;
            this.bStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle5.IconPackImg = null;
            this.bStyle5.IconSize = 32;
            this.bStyle5.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle5.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle5.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // Browse1
            // 
            this.Browse1.ActiveLecture = false;
            this.Browse1.ActiveSelection = false;
            this.Browse1.AllowDrop = true;
            this.Browse1.BackColor_ligne1 = System.Drawing.Color.White;
            this.Browse1.BackColor_ligne2 = System.Drawing.Color.White;
            this.Browse1.BCreer = null;
            this.Browse1.BLien = null;
            this.Browse1.BModifier = null;
            this.Browse1.BSelect = null;
            this.Browse1.BSupprimer = null;
            this.Browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.Browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.Browse1.ColorGrille = System.Drawing.Color.LightGray;
            this.Browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.Browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.Browse1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.Browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.Browse1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bPa_HC,
            this.bPa,
            this.bPamp,
            this.bPva,
            this.bPaStock,
            this.bDate1,
            this.bDate2,
            this.bPre_Pa2,
            this.bPa2,
            this.bPamp2});
            this.Browse1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browse1.FenetrePop = false;
            this.Browse1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.Browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.Browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.Browse1.LigneColorFix = true;
            this.Browse1.LinkedTabForms = null;
            this.Browse1.Location = new System.Drawing.Point(0, 0);
            this.Browse1.Metro = false;
            this.Browse1.Name = "Browse1";
            this.Browse1.NomDeSauveGarde = "Fs Critère total";
            this.Browse1.SelectNiveauTree = 0;
            this.Browse1.Size = new System.Drawing.Size(944, 51);
            this.Browse1.SqlAddWhereAvancer = "";
            this.Browse1.SqlHavingFiltre = "";
            this.Browse1.SQLLien = "";
            this.Browse1.SupportLocalization = false;
            this.Browse1.TabIndex = 0;
            this.Browse1.TabStop = false;
            this.Browse1.TailleHeader = 20;
            this.Browse1.Tailleligne = 18;
            this.Browse1.TailleSupHeader = 20;
            this.Browse1.Text = "Browse1";
            this.vToolTip.SetToolTip(this.Browse1, "");
            this.Browse1.TreeColumn = null;
            this.Browse1.TypeFormSaisie = "";
            this.Browse1.ApresRestaureColonnes += new System.EventHandler(this.browse1_ApresRestaureColonnes);
            this.Browse1.ChangeVisibleHScrollbar += new System.EventHandler(this.browse1_ChangeVisibleHScrollbar);
            // 
            // bPa_HC
            // 
            this.bPa_HC.AutoTrie = false;
            this.bPa_HC.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPa_HC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa_HC.ColForeColor = System.Drawing.Color.Black;
            this.bPa_HC.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPa_HC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa_HC.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPa_HC.IconPackImg = null;
            this.bPa_HC.InfoToolTip = "Prix catalogue fournisseur";
            this.bPa_HC.ListView = this.Browse1;
            this.bPa_HC.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa_HC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa_HC.Text = "P.C.F.H.T.";
            this.bPa_HC.Width = 90;
            // 
            // bPa
            // 
            this.bPa.AutoTrie = false;
            this.bPa.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa.ColForeColor = System.Drawing.Color.Black;
            this.bPa.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPa.IconPackImg = null;
            this.bPa.InfoToolTip = "Prix d\'achat avec coefficient";
            this.bPa.ListView = this.Browse1;
            this.bPa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa.Text = "P.A.H.T.";
            this.bPa.Width = 115;
            // 
            // bPamp
            // 
            this.bPamp.AutoTrie = false;
            this.bPamp.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPamp.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp.ColForeColor = System.Drawing.Color.Black;
            this.bPamp.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPamp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPamp.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPamp.IconPackImg = null;
            this.bPamp.InfoToolTip = "Prix d\'achat moyen pondéré H.T. Calcul sur le prix de revient";
            this.bPamp.ListView = this.Browse1;
            this.bPamp.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPamp.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp.Text = "P.A.M.P.";
            this.bPamp.Width = 91;
            // 
            // bPva
            // 
            this.bPva.AutoTrie = false;
            this.bPva.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPva.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPva.ColForeColor = System.Drawing.Color.Black;
            this.bPva.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPva.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPva.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPva.IconPackImg = null;
            this.bPva.InfoToolTip = "Prix de vente unitaire moyen T.T.C.";
            this.bPva.ListView = this.Browse1;
            this.bPva.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPva.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPva.Text = "Prix de vente";
            this.bPva.Width = 105;
            // 
            // bPaStock
            // 
            this.bPaStock.AutoTrie = false;
            this.bPaStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPaStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPaStock.ColForeColor = System.Drawing.Color.Black;
            this.bPaStock.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPaStock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPaStock.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPaStock.IconPackImg = null;
            this.bPaStock.InfoToolTip = "Prix d\'achat du stock H.T.";
            this.bPaStock.ListView = this.Browse1;
            this.bPaStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPaStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPaStock.Text = "P.A. du Stock";
            this.bPaStock.Width = 119;
            // 
            // bDate1
            // 
            this.bDate1.AutoTrie = false;
            this.bDate1.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bDate1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDate1.ColForeColor = System.Drawing.Color.Black;
            this.bDate1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bDate1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate1.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate1.IconPackImg = null;
            this.bDate1.ListView = this.Browse1;
            this.bDate1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDate1.Text = "Première date de réception";
            this.bDate1.Width = 101;
            // 
            // bDate2
            // 
            this.bDate2.AutoTrie = false;
            this.bDate2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bDate2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDate2.ColForeColor = System.Drawing.Color.Black;
            this.bDate2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bDate2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate2.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate2.IconPackImg = null;
            this.bDate2.ListView = this.Browse1;
            this.bDate2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDate2.Text = "Dernière date de réception";
            this.bDate2.VideSiDouble = true;
            this.bDate2.Width = 101;
            // 
            // bPre_Pa2
            // 
            this.bPre_Pa2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPre_Pa2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPre_Pa2.ColForeColor = System.Drawing.Color.Black;
            this.bPre_Pa2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPre_Pa2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPre_Pa2.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPre_Pa2.IconPackImg = null;
            this.bPre_Pa2.InfoToolTip = "Premier prix d\'achat en monnaie d\'achat";
            this.bPre_Pa2.ListView = this.Browse1;
            this.bPre_Pa2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPre_Pa2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPre_Pa2.Text = "Premier prix d\'achat";
            this.bPre_Pa2.VideSiDouble = true;
            this.bPre_Pa2.Width = 90;
            // 
            // bPa2
            // 
            this.bPa2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPa2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa2.ColForeColor = System.Drawing.Color.Black;
            this.bPa2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPa2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa2.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPa2.IconPackImg = null;
            this.bPa2.InfoToolTip = "Prix d\'achat en cours en monnaie d\'achat";
            this.bPa2.ListView = this.Browse1;
            this.bPa2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa2.Text = "Prix d\'achat en cours";
            this.bPa2.Width = 90;
            // 
            // bPamp2
            // 
            this.bPamp2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPamp2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp2.ColForeColor = System.Drawing.Color.Black;
            this.bPamp2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPamp2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPamp2.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPamp2.IconPackImg = null;
            this.bPamp2.InfoToolTip = "Prix d\'achat moyen pondéré H.T. Calcul sur le prix d\'achat hors coefficient de la m" +
    "onnaie d\'achat";
            this.bPamp2.ListView = this.Browse1;
            this.bPamp2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPamp2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp2.Text = "PA.Moy";
            this.bPamp2.Width = 90;
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(0, 0);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(944, 37);
            this.vPanel1.TabIndex = 7;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            this.vPanel1.Visible = false;
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel2.Controls.Add(this.Browse1);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel2.Location = new System.Drawing.Point(0, 37);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(944, 51);
            this.vPanel2.TabIndex = 8;
            this.vToolTip.SetToolTip(this.vPanel2, "");
            // 
            // vPanel3
            // 
            this.vPanel3.AutoScroll = true;
            this.vPanel3.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel3.Controls.Add(this.monnaiesAchat1);
            this.vPanel3.Controls.Add(this.browse2);
            this.vPanel3.Controls.Add(this.vButton1);
            this.vPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel3.Location = new System.Drawing.Point(0, 88);
            this.vPanel3.Name = "vPanel3";
            this.vPanel3.Size = new System.Drawing.Size(944, 163);
            this.vPanel3.TabIndex = 9;
            this.vToolTip.SetToolTip(this.vPanel3, "");
            // 
            // monnaiesAchat1
            // 
            this.monnaiesAchat1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.monnaiesAchat1.BackColor = System.Drawing.SystemColors.Control;
            this.monnaiesAchat1.Check = false;
            this.monnaiesAchat1.Choix = "";
            this.monnaiesAchat1.Location = new System.Drawing.Point(0, 142);
            this.monnaiesAchat1.Name = "monnaiesAchat1";
            this.monnaiesAchat1.Size = new System.Drawing.Size(305, 21);
            this.monnaiesAchat1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.monnaiesAchat1, "");
            this.monnaiesAchat1.EvChangement += new System.EventHandler(this.monnaiesAchat1_EvChangement);
            // 
            // Detail
            // 
            this.Controls.Add(this.vPanel3);
            this.Controls.Add(this.vPanel2);
            this.Controls.Add(this.vPanel1);
            this.FormHeight = 300;
            this.FormMinimumSize = new System.Drawing.Size(554, 300);
            this.FormSize = new System.Drawing.Size(554, 300);
            this.FormWidth = 554;
            this.Name = "Detail";
            this.NomDeSauveGarde = "";
            this.Size = new System.Drawing.Size(944, 251);
            this.Titre = "Détail";
            this.vToolTip.SetToolTip(this, "");
            this.Close += new System.EventHandler(this.Detail_Close);
            this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Detail_EventEncrage);
            this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Detail_EventFlotant);
            this.vPanel2.ResumeLayout(false);
            this.vPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion


        /// <summary>
        /// Closes the floating window; the button is only visible while floating.
        /// </summary>
        private void vButton1_Click(object sender, System.EventArgs e)
        {
            CloseFlotante();
        }


        // Au premier enregistrement, on crée les valeurs de totaux dans la première colonne et les 12 premières lignes
        void FormatDetail(IDataReader Reader, int l, Browse.BrowseColumnHeader[] TmpTableColAdd, Listes.BListViewItemCollection items, Listes.BListViewItem Item)
        {
            // Row callback for browse2, called once per record read; items[0] is the row browse2
            // created for the first record, so items.Count == 1 marks the start of a build.
            int n;
            Listes.BListViewItem TmpBlv;
            string tmpSym;
            int tmpOrdre;
            int tmpColumn;
            lock (_DicPrix)
            {
                if (items.Count == 1)
                {
                    // Adds twelve rows below the first, so each summary label has its own row.
                    for (n = 0; n < 12; n++)
                    {
                        TmpBlv = new Listes.BListViewItem();
                        TmpBlv.data = new Listes.BListViewModule[items[0].data.Length];
                        // Copies the cell just past the visible columns from the first row, so
                        // every added row carries the same trailing value.
                        TmpBlv.data[browse2.Columns.Count].Donnee = items[0].data[browse2.Columns.Count].Donnee;
                        // Alternates appearance 5 and 6 in the total column: n=0 gives 5, n=1
                        // gives 6, and so on; the first row is set to 6 below.
                        TmpBlv.data[1].Apparence = 5 + (n & 1);
                        items.Add(TmpBlv);
                    }
                    items[0].data[1].Apparence = 6;
                    items[0].data[0].Text = LoadPack.Translate("Stock début");
                    items[1].data[0].Text = LoadPack.Translate("Commandes");
                    items[2].data[0].Text = LoadPack.Translate("Réceptions");
                    items[3].data[0].Text = LoadPack.Translate("Transferts +");
                    items[4].data[0].Text = LoadPack.Translate("Transferts -");
                    items[5].data[0].Text = LoadPack.Translate("Ventes");
                    items[6].data[0].Text = LoadPack.Translate("Ventes en solde");
                    items[7].data[0].Text = LoadPack.Translate("Stocks");
                    items[8].data[0].Text = LoadPack.Translate("Performance");
                    items[9].data[0].Text = LoadPack.Translate("Performance des ventes");
                    items[10].data[0].Text = LoadPack.Translate("Stocks d'alerte");
                    items[11].data[0].Text = LoadPack.Translate("Commandes client en cours");
                    // Price sums from the previous build are dropped here, at the first record,
                    // rather than when the filter changes.
                    _DicPrix.Clear();
                    // Dates are read from the first record only.
                    _Date1 = Reader.GetDateTime(Reader.GetOrdinal("premiere_date_liv"));
                    _Date2 = Reader.GetDateTime(Reader.GetOrdinal("derniere_date_liv"));
                }
                // Records are grouped by currency symbol; each new symbol gets its own accumulator
                // and later its own Browse1 row.
                tmpSym = Reader.GetString(Reader.GetOrdinal("symbole"));
                if (!_DicPrix.ContainsKey(tmpSym))
                {
                    _DicPrix.Add(tmpSym, new DonneePrix());
                }
                _DicPrix[tmpSym]._SumPahc += Reader.GetDecimal(Reader.GetOrdinal("pa_hc"));
                _DicPrix[tmpSym]._SumPa += Reader.GetDecimal(Reader.GetOrdinal("pa"));
                _DicPrix[tmpSym]._SumPamp += Reader.GetDecimal(Reader.GetOrdinal("pampm"));
                _DicPrix[tmpSym]._SumPv += Reader.GetDecimal(Reader.GetOrdinal("pv"));
                _DicPrix[tmpSym]._SumPast += Reader.GetDecimal(Reader.GetOrdinal("past"));
                _DicPrix[tmpSym]._SumPre_Pa2 += Reader.GetDecimal(Reader.GetOrdinal("pre_pa2"));
                _DicPrix[tmpSym]._SumPa_HC2 += Reader.GetDecimal(Reader.GetOrdinal("pa_hc2"));
                _DicPrix[tmpSym]._SumPamp2 += Reader.GetDecimal(Reader.GetOrdinal("pamp2"));
                // Sym and Symbole are overwritten by each record, so the last record for a symbol
                // sets them.
                _DicPrix[tmpSym]._Sym = Reader.GetString(Reader.GetOrdinal("sym"));
                _DicPrix[tmpSym]._Symbole = Reader.GetString(Reader.GetOrdinal("symbole"));
                // Counts records per symbol; the averages in browse2_ApresConstructionListe divide
                // by this count.
                _DicPrix[tmpSym]._SumTaille++;
                // Size order is 1-based; order 1 maps to slot 0 of the size column table.
                tmpOrdre = Reader.GetInt32(Reader.GetOrdinal("ordre")) - 1;
                // A size with no column leaves its quantities out, but its prices have already
                // been added above.
                if (TmpTableColAdd[tmpOrdre] != null)
                {
                    tmpColumn = TmpTableColAdd[tmpOrdre].Index;
                    items[0].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("std")));
                    items[1].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("cde")));
                    items[2].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qlv")));
                    items[3].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qrc")));
                    items[4].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qrd")));
                    items[5].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qvt")));
                    items[6].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qvs")));
                    items[10].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qsm")));
                    items[11].data[tmpColumn].Int64 += Listes.BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qrev")));
                }
            }
        }


        /// <summary>
        /// Runs after browse2 is built. Column 0 holds labels, column 1 the totals, and columns
        /// from 2 on hold the sizes, so each loop offsets by 2.
        /// </summary>
        private void browse2_ApresConstructionListe(object sender, Listes.EventBrowseArgs e)
        {
            // An empty list has no summary rows to index, so nothing is computed.
            if (e.Items.Count <= 0)
                return;
            long TotalStockDebit = 0;
            long TotalQventes = 0;
            long TotalTransferts = 0;
            long TotalTransferts_moins = 0;
            long TotalQrc = 0;
            long TotalQvt = 0;
            long TotalQvs = 0;
            long TotalQsm = 0;
            long TotalQrev = 0;
            long TotalLieu = 0;
            // Per-size work arrays are sized by the configured maximum number of sizes.
            long[] ColTotalStockDebut = new long[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
            long[] ColTotalventes = new long[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
            long[] ColTotalReserve = new long[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
            int n;
            for (n = 2; n < browse2.Columns.Count; n++)
            {
                TotalTransferts += e.Items[3].data[n].Int64;
                TotalQventes += e.Items[1].data[n].Int64;
                TotalStockDebit += e.Items[0].data[n].Int64;
                TotalTransferts_moins += e.Items[4].data[n].Int64;
                TotalQrc += e.Items[2].data[n].Int64;
                TotalQvt += e.Items[5].data[n].Int64;
                TotalQvs += e.Items[6].data[n].Int64;
                TotalQsm += e.Items[10].data[n].Int64;
                TotalQrev += e.Items[11].data[n].Int64;
                // Computed stock per size is start + receptions + transfers in − transfers out −
                // sales; for example 10 + 5 + 2 − 1 − 4 = 12.
                ColTotalStockDebut[n - 2] = e.Items[0].data[n].Int64 + e.Items[2].data[n].Int64 + e.Items[3].data[n].Int64 - e.Items[4].data[n].Int64 - e.Items[5].data[n].Int64;
                ColTotalventes[n - 2] = e.Items[5].data[n].Int64;
                ColTotalReserve[n - 2] = e.Items[11].data[n].Int64;
            }
            // Row 1's total column receives the sum of row 1's size cells.
            e.Items[0].data[1].Donnee = TotalStockDebit;
            e.Items[1].data[1].Donnee = TotalQventes;
            e.Items[2].data[1].Donnee = TotalQrc;
            e.Items[3].data[1].Donnee = TotalTransferts;
            e.Items[4].data[1].Donnee = TotalTransferts_moins;
            e.Items[5].data[1].Donnee = TotalQvt;
            e.Items[6].data[1].Donnee = TotalQvs;
            e.Items[10].data[1].Donnee = TotalQsm;
            e.Items[11].data[1].Donnee = TotalQrev;
            for (n = 0; n < Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; n++)
            {
                // Stops at the last size column when fewer sizes are shown than the configured
                // maximum.
                if (n + 2 >= browse2.Columns.Count)
                {
                    break;
                }
                TotalLieu += ColTotalStockDebut[n];
                e.Items[7].data[n + 2].Donnee = ColTotalStockDebut[n];
                e.Items[7].data[n + 2].Apparence = 4;
                // Performance is sales over (stock + sales); with 4 sold and 12 left this gives 4
                // / 16 = 25 %. The guard skips sizes where both are zero.
                if (ColTotalStockDebut[n] + ColTotalventes[n] != 0)
                    e.Items[8].data[n + 2].Donnee = new TPourcent(ColTotalventes[n] / (double)(ColTotalStockDebut[n] + ColTotalventes[n]));
                // Sales share of each size over total sales; skipped when nothing was sold.
                if (TotalQvt != 0)
                    e.Items[9].data[n + 2].Donnee = new TPourcent(ColTotalventes[n] / (double)TotalQvt);
            }
            e.Items[7].data[1].Donnee = TotalLieu;
            e.Items[7].data[0].Apparence = 3;
            e.Items[7].data[1].Apparence = 4;
            // The overall performance uses the total stock and total sales in the same formula as
            // per size.
            if (TotalLieu + TotalQvt != 0)
                e.Items[8].data[1].Donnee = new TPourcent(TotalQvt / (double)(TotalLieu + TotalQvt));
            Listes.BListViewItem TmpBlv;
            lock (_DicPrix)
            {
                // BeginUpdate/EndUpdate, with the finally block, keep Browse1 from redrawing for
                // each added row, even if filling throws.
                Browse1.BeginUpdate();
                Browse1.Items.Clear();
                try
                {
                    foreach (DonneePrix _ConversionPrixDevise in _DicPrix.Values)
                    {
                        TmpBlv = new Listes.BListViewItem();
                        // Cell indexes follow Browse1's column order: 0 PCF, 1 PA, 2 PAMP, 3 sale
                        // price, 4 stock PA, 5–6 dates, 7–9 secondary-currency prices.
                        TmpBlv.data = new Listes.BListViewModule[Browse1.Columns.Count];
                        TmpBlv.data[bDate1.Index].donnee = _Date1;
                        TmpBlv.data[bDate2.Index].donnee = _Date2;
                        // Price cells hold {value, symbol} pairs and are averages of the sums over
                        // the record count; sums of 30 over 3 records show 10.
                        if (_ConversionPrixDevise._SumTaille != 0)
                        {
                            TmpBlv.data[0].Donnee = new object[] { _ConversionPrixDevise._SumPahc / _ConversionPrixDevise._SumTaille, _ConversionPrixDevise._Symbole };
                            TmpBlv.data[1].Donnee = new object[] { _ConversionPrixDevise._SumPa / _ConversionPrixDevise._SumTaille, _ConversionPrixDevise._Symbole };
                            TmpBlv.data[3].Donnee = new object[] { _ConversionPrixDevise._SumPv / _ConversionPrixDevise._SumTaille, _ConversionPrixDevise._Symbole };  
                            TmpBlv.data[7].Donnee = new object[] { _ConversionPrixDevise._SumPre_Pa2 / _ConversionPrixDevise._SumTaille, _ConversionPrixDevise._Sym };
                            TmpBlv.data[8].Donnee = new object[] { _ConversionPrixDevise._SumPa_HC2 / _ConversionPrixDevise._SumTaille, _ConversionPrixDevise._Sym };
                            TmpBlv.data[9].Donnee = new object[] { _ConversionPrixDevise._SumPamp2 / _ConversionPrixDevise._SumTaille, _ConversionPrixDevise._Sym };
                        }
                        if (TotalLieu != 0)
                        {
                            // PAMP is divided by the total computed stock, not by the record
                            // count; with no stock it shows 0.
                            TmpBlv.data[2].Donnee = new object[] { _ConversionPrixDevise._SumPamp / TotalLieu, _ConversionPrixDevise._Symbole };
                        }
                        else
                        {
                            TmpBlv.data[2].Donnee = new object[] { 0, _ConversionPrixDevise._Symbole };
                        }
                        // Stock purchase value is shown as the raw sum, not averaged.
                        TmpBlv.data[4].Donnee = new object[] { _ConversionPrixDevise._SumPast, _ConversionPrixDevise._Symbole };
                        Browse1.Items.Add(TmpBlv);
                    }
                }
                finally
                {
                    Browse1.EndUpdate();
                }
            }
            // Re-sizes after filling, since the new row count may bring in the horizontal
            // scrollbar.
            Resize_Browse();
            Browse1.Invalidate();

        }


        private void avMagasin1_ChangerCodeMag(object sender, System.EventArgs e)
        {
            // Refreshes only while visible; UpdateData itself skips an unchanged filter.
            if (this.IsVisible) this.UpdateData();
        }
        /// <summary>
        /// Sizes vPanel2 to fit exactly the header and one row; with header 20 and row 18 this is
        /// 38 + twice the border distance + the scrollbar height, or + 2 without a scrollbar.
        /// </summary>
        void Resize_Browse()
        {
            // Permet de gérer la visualisation de la ligne du browse, qui est cachée par la scrollbar horizontale
            if (Browse1.IsHScrollVisible())
                vPanel2.Height = Browse1.TailleHeader + Browse1.Tailleligne + Browse1.DistanceAvecleBord * 2 + Browse1.HauteurScrollBarH;
            else
                vPanel2.Height = Browse1.TailleHeader + Browse1.Tailleligne + Browse1.DistanceAvecleBord * 2 + 2;
            // Browse1 takes the panel's height so its single row is not clipped.
            Browse1.Height = vPanel2.Height;
            Browse1.Invalidate();
        }


        public override void UpdateIU(UserConfort UserConfort)
        {
            // Designer mode has no user theme to read, so the styles are left as designed.
            if (Parametre.Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);
            // Copies the theme's total colours and row font into styles 2 to 5.
            this.bStyle5.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurTextTotal;
            this.bStyle4.BackColor = Drawsplus.HLSSelect(Parametre.CurrentUser.Params.Theme.ParamsCouleurFondTotal);
            this.bStyle4.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurTextTotal;
            this.bStyle5.BackColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurFondTotal;
            this.bStyle3.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurTextTotal;
            this.bStyle3.BackColor = Drawsplus.HLSSelect(Parametre.CurrentUser.Params.Theme.ParamsCouleurFondTotal);
            this.bStyle2.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurEcriture;
            this.bStyle2.BackColor = Drawsplus.HLSSelect(Parametre.CurrentUser.Params.Theme.ParamsCouleurFondTotal);
            this.bStyle5.Font = Parametre.CurrentUser.Params.Theme.ParamsFontLigne;
            this.bStyle4.Font = Parametre.CurrentUser.Params.Theme.ParamsFontLigne;
            this.bStyle3.Font = Parametre.CurrentUser.Params.Theme.ParamsFontLigne;
            this.bStyle2.Font = Parametre.CurrentUser.Params.Theme.ParamsFontLigne;
            this.Resize_Browse();
        }

        /// <summary>
        /// Store selector handler subscribed in ContextControlChanged; it keeps _No_Magasin from
        /// the last specific store when all stores are checked.
        /// </summary>
        private void CurrentMagasin_DataChanged(object sender, EventArgs e)
        {
            _AllMag = (sender as AvMagasin).Checked;
            if (!_AllMag) _No_Magasin = (sender as AvMagasin).Choix;
            if (this.Visible) this.UpdateData();
        }

        /// <summary>
        /// Docked: the header and close button are hidden and the price strip re-sized.
        /// </summary>
        private void Detail_EventEncrage(object sender, EventArgs e)
        {
            vPanel1.Visible = false;
            vButton1.Visible = false;
            Resize_Browse();
        }

        /// <summary>
        /// Floating: the model header and close button are shown.
        /// </summary>
        private void Detail_EventFlotant(object sender, EventArgs e)
        {
            vButton1.Visible = true;
            vPanel1.Visible = true;
            Resize_Browse();
        }
        void browse1_ChangeVisibleHScrollbar(object sender, EventArgs e)
        {
            Resize_Browse();
        }
        void browse1_ApresRestaureColonnes(object sender, EventArgs e)
        {
            Resize_Browse();
        }
        private void browse2_AvantAddColonneTaille(object sender, BrowseEventColonnneTaille e)
        {
            // Size columns are right-aligned so their quantities line up.
            e.ColonneTaille.ColAlign = ContentAlignment.MiddleRight;
        }
        #region Gestion des PA devise
        /// <summary>
        /// A checked currency shows the three secondary-currency columns and rebuilds the join for
        /// that currency; the list is regenerated only once a criterion has been loaded.
        /// </summary>
        private void monnaiesAchat1_EvChangement(object sender, EventArgs e)
        {
            if (monnaiesAchat1.Check)
            {
                bPa2.NonVisible = false;
                bPamp2.NonVisible = false;
                bPre_Pa2.NonVisible = false;
                // The choice is quote-escaped because it goes into the '{0}' literal of the join.
                browse2.SqlAddTable = String.Format(_SQL, EchapperSql(monnaiesAchat1.Choix));
                if(_PreLec) browse2.GeneListe();
                Browse1.RefreshColumns();
                Resize_Browse();
            }
            else 
            {
                // Unchecking puts back currency 0 and hides the secondary columns.
                browse2.SqlAddTable = String.Format(_SQL, 0);
                bPa2.NonVisible = true;
                bPamp2.NonVisible = true;
                bPre_Pa2.NonVisible = true;
                Browse1.RefreshColumns();
                Resize_Browse();
            }
        }

        private void Detail_Close(object sender, EventArgs e)
        {
            // Saves the currency check and choice read back by the constructor.
            Parametre.CurrentUser.ConfortParams.SetParam("Detail SF", "monnaiesAchat1.Check", monnaiesAchat1.Check);
            Parametre.CurrentUser.ConfortParams.SetParam("Detail SF", "monnaiesAchat1.Choix", monnaiesAchat1.Choix);
        }

        #endregion
        /// <summary>
        /// Per-symbol accumulator filled by FormatDetail: decimal sums of each price column, the
        /// two symbol strings, and the number of records that added to them.
        /// </summary>
        private class DonneePrix
        {
            public decimal _SumPamp = 0;
            public decimal _SumPa = 0;
            public decimal _SumPv = 0;
            public decimal _SumPast = 0;
            public decimal _SumPahc = 0;
            public decimal _SumPre_Pa2 = 0;
            public decimal _SumPa_HC2 = 0;
            public decimal _SumPamp2 = 0;
            public string _Sym = "";
            public string _Symbole = "";
            public int _SumTaille = 0;
        }
    }
}
