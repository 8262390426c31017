/*
 * Shows, for the article model selected in a parent browse, aggregated stock, sales, transfer and
 * price figures per store, with a total line. ContextControlChanged turns the context browse's
 * reference value into a base WHERE filter and calls UpdateData. UpdateData regenerates the list
 * only when that filter has changed. After the list is built, browse2_ApresConstructionListe
 * styles cells and fills the total-line values that are not plain sums. browse2_EventDataTotal
 * labels the total row and recomputes the performance ratio. Docking and floating toggle the model
 * header and close button, and Resize lays them out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using AvTextBox;
using Browse;
using DesignProgress;
using LienSGBDM;
using Listes;
using LoadResources;
using GestionBase;
using Parametre;
using Port;
using TemplateObjet;
using logger;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using MelnoBex;
using ObnoTor.FormFlottante;

namespace FicheStock
{
	/// <summary>
	/// Description résumée de donneesmagasins.
	/// </summary>
	internal class GeneralMagasin : TabForm
	{
		#region declaration

		private Browse.Browse        browse2;
		private BrowseColumnHeader     bMagasin;
		private BrowseColumnHeader     bStock;
		private BrowseColumnHeader     browseColumnHeader15;
		private BrowseColumnHeader     browseColumnHeader16;
		private BrowseColumnHeader     browseColumnHeader17;
		private BrowseColumnHeader     bVte;
		private BrowseColumnHeader     browseColumnHeader19;
		private BrowseColumnHeader     browseColumnHeader20;
		private BrowseColumnHeader     browseColumnHeader21;
		private BrowseColumnHeader     browseColumnHeader22;
		private BrowseColumnHeader     browseColumnHeader23;
		private BrowseColumnHeader     bPaMin;
		private BrowseColumnHeader     bPaU;
		private BrowseColumnHeader     bStockPa;
		private BrowseColumnHeader     bMulti;
		private BrowseColumnHeader     bPerf;
		private VButton vButton1;
		private BStyle bStyle1;
		private BStyle bStyle2;
		private BStyle bStyle3;
		private BStyle bStyle4;
		public IModele infoModele1;
		/// <summary>
		/// Holds the last filter sent to browse2, so UpdateData skips a reload when the same model
		/// is shown again.
		/// </summary>
		private string _cacheRef = "";
		private string _baseQuery = "";
		private BrowseColumnHeader bCoefPerf;
		private BrowseColumnHeader bSolde;
		private System.ComponentModel.Container components = null;




		#endregion

		#region Contructeur--Destructeur


		public GeneralMagasin()
		{
			infoModele1 = new IModele();

			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			this.bMagasin.ForceFormat(FormatHeaderType.Magasin,"mag");
			this.bPaMin.ForceFormat(FormatHeaderType.AddSymboleMonnaies,"mag");
			this.bPaU.ForceFormat(FormatHeaderType.AddSymboleMonnaies,"mag");
			this.bStockPa.ForceFormat(FormatHeaderType.AddSymboleMonnaies, "mag");
			// bSolde uses the ProcString format, so its cell text comes from PTransform, fed with
			// the two values in its ChampSQL.
			bSolde.procStyle = this.PTransform;
			infoModele1.Visible = false;
			this.Controls.Add(infoModele1);
			// Replaces the designer's save key with one that includes the runtime type name.
			browse2.NomDeSauveGarde = "browse2"+this.GetType().ToString();



		}

		/// <summary>
		/// Reader holds net sales and theoretical sales, in the order of bSolde's ChampSQL. For 80
		/// and 100 the result is 1 - 0.8 = 0.2, formatted as a percentage. A zero theoretical value
		/// gives empty text instead of a division by zero.
		/// </summary>
		private string PTransform(TemplateObjet.ParamsControl.IParamsValues UserParams,object[] Reader)
		{
			decimal coefA = Convert.ToDecimal(Reader[0]);
			decimal coefB = Convert.ToDecimal(Reader[1]);
			if (coefB != 0)
				return string.Format("{0:p}", 1 - (coefA / coefB));
			return "";
		}

		/// <summary>
		/// Redéfinition du ContextControlChanged
		/// </summary>
		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			// Reacts only when a Browse becomes visible inside an FSMere form; every other case
			// goes straight to the base call.
			if (IsVisible && ContextControl is Browse.Browse)
			{
				Form f = ContextControl.FindForm();
				if (f is FSMere)
				{
					FSMere frmMere = (FSMere)f;
					Browse.Browse b = (Browse.Browse)ContextControl;
					
					infoModele1.BrowseRef = (Browse.Browse)ContextControl;
					infoModele1.ModifInfo(frmMere.InfoCurrentModele);
					browse2.Text = infoModele1.NomDuModele();

					string ramo = b.ChampDeReference.ToString();
					// An empty reference becomes "0", which keeps the quoted comparison in the
					// filter well formed.
					if (ramo == "")
						ramo = "0";
					// Single quotes are doubled before embedding. Only articles of this model with
					// at least one nonzero counter are kept.
					_baseQuery = string.Format("art.no_critmod  = '{0}' AND (art.cde <> 0 or art.std <> 0 or art.qlv <> 0 or art.qrc <> 0 or art.qrd <> 0 or art.qvt <> 0 or art.qvs <> 0 or art.qsm <> 0 or art.qrev <> 0)", ramo.Replace("'", "''"));
					UpdateData();
				}
				
			}
			base.ContextControlChanged(ContextControl, IsVisible);
		}

		void UpdateData()
		{
			string q = _baseQuery;


			// An empty base query means no context has been received yet, so nothing is loaded.
			if (_baseQuery != "" && _cacheRef != q)
			{
				browse2.SqlAddWhere = q;
				_cacheRef = q;
				browse2.GeneListe();
			}


		}

		
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Code généré par le Concepteur de composant
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.browse2 = new Browse.Browse();
			this.bMagasin = new Browse.BrowseColumnHeader();
			this.bStock = new Browse.BrowseColumnHeader();
			this.bPerf = new Browse.BrowseColumnHeader();
			this.bMulti = new Browse.BrowseColumnHeader();
			this.bCoefPerf = new Browse.BrowseColumnHeader();
			this.bSolde = new Browse.BrowseColumnHeader();
			this.browseColumnHeader15 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader16 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader17 = new Browse.BrowseColumnHeader();
			this.bVte = new Browse.BrowseColumnHeader();
			this.browseColumnHeader19 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader20 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader21 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader22 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader23 = new Browse.BrowseColumnHeader();
			this.bPaMin = new Browse.BrowseColumnHeader();
			this.bPaU = new Browse.BrowseColumnHeader();
			this.bStockPa = new Browse.BrowseColumnHeader();
			this.bStyle1 = new Listes.BStyle();
			this.bStyle2 = new Listes.BStyle();
			this.bStyle3 = new Listes.BStyle();
			this.bStyle4 = new Listes.BStyle();
			this.vButton1 = new MelnoBex.VButton();
			this.SuspendLayout();
			// 
			// browse2
			// 
			this.browse2.ActiveGroupeBy = true;
			this.browse2.ActiveLecture = false;
			this.browse2.AllowDrop = true;
			this.browse2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            this.bMagasin,
            this.bStock,
            this.bPerf,
            this.bMulti,
            this.bCoefPerf,
            this.bSolde,
            this.browseColumnHeader15,
            this.browseColumnHeader16,
            this.browseColumnHeader17,
            this.bVte,
            this.browseColumnHeader19,
            this.browseColumnHeader20,
            this.browseColumnHeader21,
            this.browseColumnHeader22,
            this.browseColumnHeader23,
            this.bPaMin,
            this.bPaU,
            this.bStockPa});
			this.browse2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse2.LigneTotal = true;
			this.browse2.LinkedTabForms = null;
			this.browse2.Location = new System.Drawing.Point(0, 0);
			this.browse2.Metro = false;
			this.browse2.Name = "browse2";
			this.browse2.NomDeSauveGarde = "Fsgeneraldetail";
			this.browse2.SelectNiveauTree = 0;
			this.browse2.Size = new System.Drawing.Size(751, 190);
			this.browse2.SqlAddColSelect = "Count(art.qsm>(art.stock) OR NULL), COALESCE(SUM(art.canet), 0), COALESCE(SUM(art" +
    ".paht), 0),  COALESCE(SUM(art.catheo), 0)";
			this.browse2.SqlAddTable = "article AS art LEFT JOIN magasin AS mag ON (art.no_magasin=mag.no_magasin) ";
			this.browse2.SqlAddWhereAvancer = "";
			this.browse2.SqlChampDeReference = "mag.no_magasin";
			this.browse2.SqlHavingFiltre = "";
			this.browse2.SQLLien = "";
			this.browse2.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2,
            this.bStyle3,
            this.bStyle4});
			this.browse2.SupportLocalization = false;
			this.browse2.TabIndex = 0;
			this.browse2.TailleHeader = 20;
			this.browse2.Tailleligne = 18;
			this.browse2.TailleSupHeader = 20;
			this.browse2.Text = "browse2";
			this.vToolTip.SetToolTip(this.browse2, "");
			this.browse2.TreeColumn = null;
			this.browse2.TypeFormSaisie = "";
			this.browse2.UneLigneSur_2 = true;
			this.browse2.EventDataTotal += new Listes.PEventDataTotal(this.browse2_EventDataTotal);
			this.browse2.ApresConstructionListe += new Listes.EventBrowse(this.browse2_ApresConstructionListe);
			// 
			// bMagasin
			// 
			this.bMagasin.ChampSQL = "mag.code_magasin";
			this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMagasin.ColForeColor = System.Drawing.Color.Black;
			this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMagasin.IconPackImg = null;
			this.bMagasin.ImageIndex = 0;
			this.bMagasin.ListView = this.browse2;
			this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMagasin.Text = "Magasin";
			this.bMagasin.Width = 120;
			// 
			// bStock
			// 
			this.bStock.AutoTotal = true;
			this.bStock.ChampSQL = "SUM(art.stock)";
			this.bStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStock.ColForeColor = System.Drawing.Color.Black;
			this.bStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStock.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStock.FormatChamp = Listes.ColumnCasing.Entier;
			this.bStock.IconPackImg = null;
			this.bStock.ListView = this.browse2;
			this.bStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStock.Text = "Stock";
			this.bStock.Width = 60;
			// 
			// bPerf
			// 
			this.bPerf.ChampSQL = "SDIV(SUM(art.qvt),SUM(art.stock) + SUM(art.qvt))";
			this.bPerf.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPerf.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPerf.ColForeColor = System.Drawing.Color.Black;
			this.bPerf.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPerf.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPerf.FormatChamp = Listes.ColumnCasing.Pourcentage;
			this.bPerf.IconPackImg = null;
			this.bPerf.InfoToolTip = "Quantité vendue / (quantité en stock + quantité vendue)";
			this.bPerf.ListView = this.browse2;
			this.bPerf.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPerf.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPerf.Text = "Performances";
			this.bPerf.Width = 60;
			// 
			// bMulti
			// 
			this.bMulti.ChampSQL = "SDIV(MIN(art.pva),MIN(art.pa))";
			this.bMulti.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bMulti.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMulti.ColForeColor = System.Drawing.Color.Black;
			this.bMulti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMulti.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMulti.FormatChamp = Listes.ColumnCasing.Numeric;
			this.bMulti.IconPackImg = null;
			this.bMulti.ListView = this.browse2;
			this.bMulti.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMulti.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMulti.Text = "Multiplicateur";
			this.bMulti.Width = 45;
			// 
			// bCoefPerf
			// 
			this.bCoefPerf.ChampSQL = "SDIV(COALESCE(SUM(art.canet), 0), COALESCE(SUM(art.paht), 0))";
			this.bCoefPerf.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCoefPerf.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCoefPerf.ColForeColor = System.Drawing.Color.Black;
			this.bCoefPerf.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCoefPerf.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCoefPerf.FormatChamp = Listes.ColumnCasing.Numeric;
			this.bCoefPerf.IconPackImg = null;
			this.bCoefPerf.InfoToolTip = "CA Net TTC / PA HT";
			this.bCoefPerf.ListView = this.browse2;
			this.bCoefPerf.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCoefPerf.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCoefPerf.Text = "Coefficient de sortie";
			this.bCoefPerf.Width = 60;
			// 
			// bSolde
			// 
			this.bSolde.ChampSQL = "COALESCE(SUM(art.canet), 0), COALESCE(SUM(art.catheo), 0)";
			this.bSolde.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bSolde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bSolde.ColForeColor = System.Drawing.Color.Black;
			this.bSolde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bSolde.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bSolde.FormatChamp = Listes.ColumnCasing.ProcString;
			this.bSolde.IconPackImg = null;
			this.bSolde.InfoToolTip = "Ce pourcentage tient compte des soldes, des promos et de remise caisse";
			this.bSolde.ListView = this.browse2;
			this.bSolde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bSolde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bSolde.Text = "Pourcentage de soldes";
			this.bSolde.Width = 60;
			// 
			// browseColumnHeader15
			// 
			this.browseColumnHeader15.AutoTotal = true;
			this.browseColumnHeader15.ChampSQL = "SUM(art.cde)";
			this.browseColumnHeader15.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader15.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader15.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader15.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader15.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader15.IconPackImg = null;
			this.browseColumnHeader15.ListView = this.browse2;
			this.browseColumnHeader15.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader15.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader15.Text = "Commandes";
			this.browseColumnHeader15.Width = 50;
			// 
			// browseColumnHeader16
			// 
			this.browseColumnHeader16.AutoTotal = true;
			this.browseColumnHeader16.ChampSQL = "SUM(art.std)";
			this.browseColumnHeader16.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader16.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader16.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader16.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader16.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader16.IconPackImg = null;
			this.browseColumnHeader16.ListView = this.browse2;
			this.browseColumnHeader16.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader16.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader16.Text = "Stocks débuts";
			this.browseColumnHeader16.Width = 50;
			// 
			// browseColumnHeader17
			// 
			this.browseColumnHeader17.AutoTotal = true;
			this.browseColumnHeader17.ChampSQL = "SUM(art.qlv)";
			this.browseColumnHeader17.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader17.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader17.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader17.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader17.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader17.IconPackImg = null;
			this.browseColumnHeader17.ListView = this.browse2;
			this.browseColumnHeader17.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader17.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader17.Text = "Réceptions";
			this.browseColumnHeader17.Width = 50;
			// 
			// bVte
			// 
			this.bVte.AutoTotal = true;
			this.bVte.ChampSQL = "SUM(art.qvt)";
			this.bVte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bVte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bVte.ColForeColor = System.Drawing.Color.Black;
			this.bVte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bVte.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bVte.FormatChamp = Listes.ColumnCasing.Entier;
			this.bVte.IconPackImg = null;
			this.bVte.ListView = this.browse2;
			this.bVte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bVte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bVte.Text = "Ventes";
			this.bVte.Width = 50;
			// 
			// browseColumnHeader19
			// 
			this.browseColumnHeader19.AutoTotal = true;
			this.browseColumnHeader19.ChampSQL = "SUM(art.qvs)";
			this.browseColumnHeader19.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader19.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader19.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader19.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader19.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader19.IconPackImg = null;
			this.browseColumnHeader19.ListView = this.browse2;
			this.browseColumnHeader19.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader19.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader19.Text = "Ventes soldées";
			this.browseColumnHeader19.Width = 50;
			// 
			// browseColumnHeader20
			// 
			this.browseColumnHeader20.ChampSQL = "SUM(art.qrc)";
			this.browseColumnHeader20.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader20.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader20.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader20.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader20.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader20.IconPackImg = null;
			this.browseColumnHeader20.InfoToolTip = "Quantité créditée par les transferts dans le magasin";
			this.browseColumnHeader20.ListView = this.browse2;
			this.browseColumnHeader20.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader20.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader20.Text = "Tra +";
			this.browseColumnHeader20.Width = 50;
			// 
			// browseColumnHeader21
			// 
			this.browseColumnHeader21.ChampSQL = "SUM(art.qrd)";
			this.browseColumnHeader21.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader21.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader21.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader21.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader21.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader21.IconPackImg = null;
			this.browseColumnHeader21.InfoToolTip = "Quantité débitée par les transferts dans le magasin";
			this.browseColumnHeader21.ListView = this.browse2;
			this.browseColumnHeader21.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader21.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader21.Text = "Tra -";
			this.browseColumnHeader21.Width = 50;
			// 
			// browseColumnHeader22
			// 
			this.browseColumnHeader22.ChampSQL = "MAX(art.Derniere_Date_Vte)";
			this.browseColumnHeader22.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader22.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader22.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader22.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader22.FormatChamp = Listes.ColumnCasing.Date;
			this.browseColumnHeader22.IconPackImg = null;
			this.browseColumnHeader22.ListView = this.browse2;
			this.browseColumnHeader22.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader22.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader22.Text = "Dernière date de vente";
			this.browseColumnHeader22.Width = 79;
			// 
			// browseColumnHeader23
			// 
			this.browseColumnHeader23.AutoTotal = true;
			this.browseColumnHeader23.ChampSQL = "SUM(art.qsm)";
			this.browseColumnHeader23.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeader23.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader23.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader23.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader23.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader23.IconPackImg = null;
			this.browseColumnHeader23.ListView = this.browse2;
			this.browseColumnHeader23.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader23.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader23.Text = "Stock d\'alerte";
			this.browseColumnHeader23.Width = 50;
			// 
			// bPaMin
			// 
			this.bPaMin.ChampSQL = "MIN(art.pa)";
			this.bPaMin.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPaMin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPaMin.ColForeColor = System.Drawing.Color.Black;
			this.bPaMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPaMin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPaMin.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bPaMin.IconPackImg = null;
			this.bPaMin.InfoToolTip = "Plus petit prix d\'achat d\'une taille";
			this.bPaMin.ListView = this.browse2;
			this.bPaMin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPaMin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPaMin.Text = "P.A.HT";
			this.bPaMin.Width = 50;
			// 
			// bPaU
			// 
			this.bPaU.ChampSQL = "MIN(art.pva)";
			this.bPaU.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPaU.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPaU.ColForeColor = System.Drawing.Color.Black;
			this.bPaU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPaU.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPaU.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bPaU.IconPackImg = null;
			this.bPaU.InfoToolTip = "Plus petit prix de vente d\'une taille";
			this.bPaU.ListView = this.browse2;
			this.bPaU.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPaU.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bPaU.Text = "P.V.TTC";
			this.bPaU.Width = 50;
			// 
			// bStockPa
			// 
			this.bStockPa.AutoTotal = true;
			this.bStockPa.ChampSQL = "SUM(art.stock*art.pa)";
			this.bStockPa.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bStockPa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStockPa.ColForeColor = System.Drawing.Color.Black;
			this.bStockPa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStockPa.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStockPa.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bStockPa.IconPackImg = null;
			this.bStockPa.ListView = this.browse2;
			this.bStockPa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bStockPa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStockPa.Text = "P.A.HT du stock";
			this.bStockPa.Width = 60;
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
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.EcritureStyleDefaut = false;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStyle2.ForeColor = System.Drawing.Color.RoyalBlue;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStyle2.SelectForeColor = System.Drawing.Color.RoyalBlue;
			// 
			// bStyle3
			// 
			this.bStyle3.BackColor = System.Drawing.Color.White;
			this.bStyle3.CadreColor = System.Drawing.Color.Black;
			this.bStyle3.EcritureStyleDefaut = false;
			this.bStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStyle3.ForeColor = System.Drawing.Color.IndianRed;
			this.bStyle3.IconPackImg = null;
			this.bStyle3.IconSize = 32;
			this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStyle3.SelectForeColor = System.Drawing.Color.IndianRed;
			// 
			// bStyle4
			// 
			this.bStyle4.BackColor = System.Drawing.Color.White;
			this.bStyle4.CadreColor = System.Drawing.Color.Black;
			this.bStyle4.EcritureStyleDefaut = false;
			this.bStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.bStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle4.IconPackImg = null;
			this.bStyle4.IconSize = 32;
			this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// vButton1
			// 
			this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButton1.IconSize = 32;
			this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButton1.ImageFromIconPack = "Fermer";
			this.vButton1.Location = new System.Drawing.Point(676, 196);
			this.vButton1.MultiLineLabel = true;
			this.vButton1.Name = "vButton1";
			this.vButton1.Size = new System.Drawing.Size(75, 23);
			this.vButton1.TabIndex = 1;
			this.vButton1.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButton1, "");
			this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
			// 
			// GeneralMagasin
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vButton1);
			this.Controls.Add(this.browse2);
			this.FormHeight = 300;
			this.FormMinimumSize = new System.Drawing.Size(318, 300);
			this.FormSize = new System.Drawing.Size(318, 300);
			this.FormWidth = 318;
			this.Name = "GeneralMagasin";
			this.NomDeSauveGarde = "";
			this.Size = new System.Drawing.Size(751, 219);
			this.Titre = "Général";
			this.vToolTip.SetToolTip(this, "");
			this.EvLoadConteneur += new System.EventHandler(this.GeneralMagasin_Load);
			this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.GeneralMagasin_EventEncrage);
			this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.GeneralMagasin_EventFlotant);
			this.Resize += new System.EventHandler(this.GeneralMagasin_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		private void vButton1_Click(object sender, EventArgs e)
		{
			CloseFlotante();
		}

		private void browse2_EventDataTotal(object sender, EventDataTotalArgs e)
		{
			e.LigneTotal.data[0].Text = LoadPack.Translate("Total");
			e.LigneTotal.data[0].Apparence = browse2.StyleCase.IndexOf(bStyle4);


			// The total ratio is recomputed from the summed stock and sales rather than by summing
			// row ratios. For example, stock 30 and sales 10 give 10 / 40 = 0.25; a zero
			// denominator gives 0.
			if (e.DataTotal[this.bStock.Index] + e.DataTotal[this.bVte.Index] != 0)
				e.LigneTotal.data[this.bPerf.Index].Donnee = e.DataTotal[this.bVte.Index] / (e.DataTotal[this.bStock.Index] + e.DataTotal[this.bVte.Index]);
			else
				e.LigneTotal.data[this.bPerf.Index].Donnee = 0.0;
		}

		private void browse2_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			double maxi = 0.0;
			double pos = 0.0;
			int i = 0;
			// Despite its name, this tracks the row with the highest performance. Ties keep the
			// first row, and it stays -1 when no value exceeds 0.
			int indexMini = -1;
			decimal total = 0.0M, totalPerf = 0.0M, totalA = 0.0M, totalB = 0.0M;

			foreach (BListViewItem lvi in e.Items)
			{
				pos = (double)lvi.data[this.bPerf.Index].Double;
				if (maxi < pos)
				{
					maxi = pos;
					indexMini = i;
				}
				i++;

				// Reads an extra value stored after the declared columns. A positive value shows
				// the alert-stock cell in bStyle3; otherwise it uses bStyle1.
				if ((Int64)lvi.data[this.browse2.Columns.Count + 2].Donnee > 0)
				{
					lvi.data[this.browseColumnHeader23.Index].Apparence = browse2.StyleCase.IndexOf(bStyle3);
				}
				else
					lvi.data[this.browseColumnHeader23.Index].Apparence = browse2.StyleCase.IndexOf(bStyle1);

				total += lvi.data[this.bMulti.Index].Decimal;
				// Custom values 1 to 3 are summed across rows to build the coefficient and
				// discount totals below.
				totalPerf += Convert.ToDecimal(this.browse2.GetCustomData(lvi, 1));
				totalA += Convert.ToDecimal(this.browse2.GetCustomData(lvi, 2));
				totalB += Convert.ToDecimal(this.browse2.GetCustomData(lvi, 3));
			}


			if (indexMini != -1)
				e.Items[indexMini].data[this.bPerf.Index].Apparence = browse2.StyleCase.IndexOf(bStyle4);

			// The multiplier total is an unweighted mean of the row values; an empty list gives 0.
			if (e.Items.Count > 0)
				this.browse2.donneeTotal.data[this.bMulti.Index].Donnee = total / e.Items.Count;
			else
				this.browse2.donneeTotal.data[this.bMulti.Index].Donnee = 0.0;


			// Divides summed net sales by summed purchase cost, matching bCoefPerf's SQL; a zero
			// cost gives 0.
			if (totalA != 0)
				this.browse2.donneeTotal.data[this.bCoefPerf.Index].Donnee = totalPerf / totalA;
			else
				this.browse2.donneeTotal.data[this.bCoefPerf.Index].Donnee = 0.0;

			// Uses the same two-value shape that PTransform reads, so the total cell is formatted
			// like the rows.
			this.browse2.donneeTotal.data[this.bSolde.Index].Donnee = new object[]{totalPerf, totalB};


		}


		/// <summary>
		/// Ecoute le lorsqu'une couleur doit être mise à jour
		/// </summary>		
		public override void UpdateIU(UserConfort UserConfort)
		{
			//Arrête l'update lorsque le DesignMode est actif.
			if (Params.DesignMode)
				return;
			base.UpdateIU(UserConfort);

			// Theme colours are applied after the base update so the custom cell styles follow the
			// user's theme.
			this.bStyle4.ForeColor = CurrentUser.Params.Theme.ParamsCouleurEcriture;
			this.bStyle2.ForeColor = CurrentUser.Params.Theme.ParamsCouleurImportant1;
			this.bStyle3.ForeColor = CurrentUser.Params.Theme.ParamsCouleurImportant2;
			
		}


		private void GeneralMagasin_Load(object sender, EventArgs e)
		{
			// Without the PaFicheST right, the purchase-price columns and the multiplier are
			// hidden.
			if (!SGBDM.Replicateur.CurrentRights.ContainsAll(new[] { IOLicence.CSTRights.PaFicheST }))
			{
				this.bPaMin.NonVisible = true;
				this.bStockPa.NonVisible = true;
				this.bMulti.NonVisible = true;
			}

		}

		private void GeneralMagasin_Resize(object sender, System.EventArgs e)
		{
			// When docked, the list fills the whole area. When floating, the header sits at the
			// top and the button at the bottom right.
			if (!ModeFenetre)
			{
				browse2.SetBounds(0 ,0, this.Width, this.Height);
			}
			else
			{
				infoModele1.SetBounds(0, 0, Width, infoModele1.Height);
				
				this.vButton1.Top = Height - vButton1.Height;
				this.vButton1.Left = Width - vButton1.Width;

				Point point = this.PointToScreen(new Point(0, this.vButton1.Top));
				Point point2 = this.PointToScreen(new Point(0,0));
				// The list height is the space from the header down to the button, less the
				// 4-pixel gaps on each side. With the button top at 196 and header height h, the
				// height is 196 - 8 - h.
				browse2.SetBounds(0,4 + infoModele1.Height, this.Width, (point.Y - point2.Y) - 4 - (4 + infoModele1.Height));
			}
		}	

		/// <summary>
		/// Docked mode hides the model header and the close button; EventFlotant shows them again.
		/// </summary>
		private void GeneralMagasin_EventEncrage(object sender, System.EventArgs e)
		{
			this.infoModele1.Visible = false;
			this.vButton1.Visible = false;
		}

		private void GeneralMagasin_EventFlotant(object sender, System.EventArgs e)
		{
			this.vButton1.Visible = true;
			this.infoModele1.Visible = true;
		}		
	}
}
