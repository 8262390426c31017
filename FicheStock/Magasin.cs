/*
 * Shows a per-store grid of quantities by size for the model selected in a parent browse, with up
 * to four lines per store (orders, receptions, stocks, sales) and four leading lines that add up
 * every store. ContextControlChanged builds the filter and UpdateData regenerates browse2. During
 * a generation, EventAvantGesliste clears the shared accumulators, FormatDetail reads the data
 * reader rows to fill the store lines and add per-size sums into four dictionaries, and
 * ApresConstructionListe turns those dictionaries into summary lines inserted at the top. Four
 * check boxes choose which lines appear; their state is loaded from and saved to user settings,
 * and changing one regenerates the list once a first build has finished.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Listes;
using System.Collections.Generic;
using MelnoBex;
using ObnoTor;
using Browse;
using TemplateObjet.ParamsControl;
using MelnoBex.Templates;
using TemplateObjet;
using TemplateObjet.API;
using Parametre;
using DalvaFen;
using LoadResources;
namespace FicheStock
{
	/// <summary>
	/// Tab form that can be docked or floating; the model information panel and the close button
	/// are shown only while it floats.
	/// </summary>
	internal class Magasin : ObnoTor.FormFlottante.TabForm
	{
		#region "Variables"
		/// <summary>
		/// Variable privée servant à gérer le test si gestion
		/// </summary>
		private bool _Test = false;
		#endregion "Variables"

		#region "controles d'affichage"
		private Browse.Browse browse2;
		private BStyle bStyle1;
		private BStyle bStyle2;
		public IModele infoModele1;
		private VPanel vPanel1;
		private VPanel vPanel2;
		private BrowseColumnHeader bMagasin;
		private BrowseColumnHeader bTag;
		private BrowseColumnHeader bTotal;
		private VCheckBox vCheckCde;
		private VCheckBox vCheckVte;
		private VCheckBox vCheckSto;
		private VCheckBox vCheckRec;
		private System.ComponentModel.Container components = null;
		#endregion "controles d'affichage"

		#region "Variable générées"
		/// <summary>
		/// Last filter passed to browse2 by UpdateData, so that showing the same model again does
		/// not reload the list.
		/// </summary>
		private string _cacheRef = "";
		private VButtonTemplate vButton1;
		/// <summary>
		/// Variable privée contenant la requête de base
		/// </summary>
		private string _baseQuery = "";
		#endregion "Variables générées"

		#region "Variables privées"
		/// <summary>
		/// Per-size sums over every store, keyed by the size column index (ordre + 2) computed in
		/// FormatDetail; ApresConstructionListe reads them to build the summary lines.
		/// </summary>
		private Dictionary<long, long> _Stocks = new Dictionary<long, long>();
		private Dictionary<long, long> _Ventes = new Dictionary<long, long>();
		private Dictionary<long, long> _Commande = new Dictionary<long, long>();
		private Dictionary<long, long> _Reception = new Dictionary<long, long>();
		/// <summary>
		/// Store number of the previous row seen by FormatDetail; a change starts a new group of
		/// lines, and it is reset to empty before each generation.
		/// </summary>
		private string _No_Magasin = "";
		#endregion "Variables privées"

		/// <summary>
		/// Constructeur
		/// </summary>
		public Magasin() : base()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			infoModele1 = new IModele();
			InitializeComponent();
			// The Magasin column is given a forced store format here, after the designer has
			// created the column.
			Browse.AutoFormat.ForceFormat(this.bMagasin, FormatHeaderType.Magasin, "m");

			// Hidden at start; Reception_EventFlotant shows it only when the form floats.
			this.vPanel1.Visible = false;
			this.vPanel1.Controls.Add(infoModele1);
			// The 4 extra pixels leave a margin under the model information control docked at the
			// top.
			this.vPanel1.Height = infoModele1.Height + 4;
			this.infoModele1.Dock = DockStyle.Top;
			// FormatDetail replaces the default row handling, so each reader row is spread over
			// the store's lines instead of giving one line.
			this.browse2.procGT = new Browse.PTransformeGT(this.FormatDetail);
			this.bMagasin.procStyle = new ProcedureFormatage.PTransform(this.PTransform);
			this.bTag.procStyle = new ProcedureFormatage.PTransform(this.PTransform2);
			// Overrides the designer value with a name derived from the runtime type, so each
			// subclass keeps its own saved layout.
			this.browse2.NomDeSauveGarde = "browse2" + this.GetType().ToString();
		}
		// Fonctions de formatage
		private string  PTransform(IParamsValues UserParams ,object[] Reader)
		{
			// The summary lines put a one-element array holding the " Total magasins" label in
			// column 0, so that label is returned as it is; store lines go through the store
			// formatter.
			if (Reader.Length == 1)  return (string)Reader[0];
			return ProcedureFormatage.PMagasin(UserParams,Reader);
		}
		//*******************************************
		//                    fonctions de formatage    
		//*******************************************
		private string  PTransform2(IParamsValues UserParams ,object[] Reader)
		{
			// Reader[1] is the label from the { order, label } pair set in column 1; index 0 holds
			// only the line order 0 to 3 (orders, receptions, stocks, sales).
			return FormatString.Style((string)Reader[1]);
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
		public override void ContextControlChanged(Control ContextControl, Boolean IsVisible)
		{
			// Runs only when the form becomes visible and the context is a browse on an FSMere
			// form; any other case just passes on to the base class.
			if (IsVisible)
            {
                if (ContextControl is Browse.Browse)
                {
                    Form frm = ContextControl.FindForm();
                    if (frm is FSMere)
                    {
                        FSMere frms = (frm as FSMere);
                        Browse.Browse brw = (ContextControl as Browse.Browse);
                        this.infoModele1.BrowseRef = ContextControl as Browse.Browse;
                        this.infoModele1.ModifInfo(frms.InfoCurrentModele);

                        this.browse2.Text = infoModele1.NomDuModele();
                        string crit = brw.ChampDeReference.ToString();

                        // An empty reference becomes "0", so the filter stays valid SQL and
                        // matches the "0" criterion.
                        if (crit == "") crit = "0";
                        // Single quotes are doubled so the value stays inside the quoted SQL
                        // literal.
                        crit = crit.Replace("'", "''");
                        // The same criterion filters the article rows (alias a) and, through
                        // SqlWhereGT, the size grid query (alias c on critmod), so the size
                        // columns match the selected model.
                        _baseQuery = string.Format("a.no_critmod  = '{0}'", crit);
						this.browse2.SqlWhereGT = string.Format("c.no_critmod = '{0}'", crit);

                        UpdateData();
                    }  
                }
            }

			base.ContextControlChanged(ContextControl, IsVisible);
		}
		/// <summary>
		/// Procedure recalculant le nombre d'éléments de la liste
		/// </summary>
		private void UpdateData()
		{
			string query = _baseQuery;
			// Skips regeneration when no criterion has been set yet or when the filter equals the
			// last one applied; the check boxes call GeneListe directly and do not pass through
			// this cache.
			if ( _baseQuery != "" && _cacheRef != query)

			{
				this.browse2.SqlAddWhere = query;
				_cacheRef = query;

				browse2.GeneListe();



			}
		}
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			bStyle1 = new Listes.BStyle();
			bStyle2 = new Listes.BStyle();
			this.browse2 = new Browse.Browse();
			this.bMagasin = new Browse.BrowseColumnHeader();
			this.bTag = new Browse.BrowseColumnHeader();
			this.bTotal = new BrowseColumnHeader();
			this.vPanel1 = new MelnoBex.VPanel();
			this.vPanel2 = new MelnoBex.VPanel();
			this.vCheckVte = new MelnoBex.VCheckBox();
			this.vCheckSto = new MelnoBex.VCheckBox();
			this.vCheckRec = new MelnoBex.VCheckBox();
			this.vCheckCde = new MelnoBex.VCheckBox();
			this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
			this.vPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// browse2
			// 
			this.browse2.ActiveLecture = false;
			this.browse2.AllowDrop = true;
			this.browse2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.browse2.BackColor_ligne1 = System.Drawing.Color.FromArgb(((byte)(220)), ((byte)(232)), ((byte)(255)));
			this.browse2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browse2.BCreer = null;
			this.browse2.BLien = null;
			this.browse2.BModifier = null;
			this.browse2.BSelect = null;
			this.browse2.BSupprimer = null;
			this.browse2.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse2.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse2.ColorGrille = System.Drawing.Color.LightGray;
			this.browse2.ColorPreSelectFond = System.Drawing.Color.FromArgb(((byte)(233)), ((byte)(242)), ((byte)(250)));
			this.browse2.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse2.ColorSelectFond = System.Drawing.Color.FromArgb(((byte)(189)), ((byte)(219)), ((byte)(248)));
			this.browse2.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse2.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bMagasin,
            this.bTag,
			this.bTotal});
			this.browse2.CreeGT = true;
			this.browse2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse2.FormatChamp = Listes.ColumnCasing.Normal;
			this.browse2.LinkedTabForms = null;
			this.browse2.Location = new System.Drawing.Point(0, 0);
			this.browse2.Name = "browse2";
			this.browse2.NomDeSauveGarde = "Fs Récaption détail";
			this.browse2.SelectNiveauTree = 0;
			this.browse2.Size = new System.Drawing.Size(488, 137);
			this.browse2.SqlAddColSelect = "a.stock, a.qvt, lt.ordre, a.cde, a.qlv";
			this.browse2.SqlAddOrder = "m.no_magasin, lt.ordre";
			this.browse2.SqlAddTable = "article AS a LEFT JOIN magasin AS m ON(a.no_magasin = m.no_magasin) LEFT JOIN libt" +
    "aille AS lt ON(lt.no_libtaille = a.no_libtaille)";
			this.browse2.SqlAddWhereAvancer = "";
			this.browse2.SqlChampDeReference = "m.no_magasin";
			this.browse2.SqlChampGT = "lt.libelle";
			this.browse2.SqlHavingFiltre = "";
			this.browse2.SQLLien = "";
			this.browse2.SqlNoGT = "lt.no_grille_taille";
			this.browse2.SqlOrderGT = "lt.ordre";
			this.browse2.SqlPosGT = "lt.ordre";
			this.browse2.SqlTableGT = "libtaille AS lt LEFT JOIN modele AS m ON (m.no_grille_taille = lt.no_grille_taille" +
    ") LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele)";
			this.browse2.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2});
			this.browse2.SupportLocalization = false;
			this.browse2.TabIndex = 0;
			this.browse2.TailleHeader = 20;
			this.browse2.Tailleligne = 18;
			this.browse2.TailleSupHeader = 20;
			this.vToolTip.SetToolTip(this.browse2, "");
			this.browse2.TreeColumn = null;
			this.browse2.TypeFormSaisie = "";
			this.browse2.EventAvantGesliste += new System.EventHandler(this.browse2_EventAvantGesliste);
			this.browse2.EventDataTotal += new Listes.PEventDataTotal(this.browse2_EventDataTotal);
			this.browse2.AvantAddColonneTaille += new Listes.PEventAddColonneTaille(this.browse2_AvantAddColonneTaille);
			this.browse2.ApresConstructionListe += new Listes.EventBrowse(this.browse2_ApresConstructionListe);
			// 
			// bMagasin
			// 
			this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.ColForeColor = System.Drawing.Color.Black;
			this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMagasin.IconPackImg = null;
			this.bMagasin.ImageIndex = 0;
			this.bMagasin.ListView = this.browse2;
			this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.Text = "Magasin";
			this.bMagasin.VideSiDouble = true;
			this.bMagasin.Width = 105;
			// 
			// bTag
			// 
			this.bTag.ChampSQL = "''";
			this.bTag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTag.ColForeColor = System.Drawing.Color.Black;
			this.bTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTag.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTag.FormatChamp = Listes.ColumnCasing.ProcString;
			this.bTag.IconPackImg = null;
			this.bTag.ImageIndex = 0;
			this.bTag.ListView = this.browse2;
			this.bTag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTotal.ChampSQL = "0";
			this.bTotal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTotal.ColForeColor = System.Drawing.Color.Black;
			this.bTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTotal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTotal.FormatChamp = Listes.ColumnCasing.Normal;
			this.bTotal.IconPackImg = null;
			this.bTotal.ListView = this.browse2;
			this.bTotal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTotal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTotal.Text = "Total";
			this.bTotal.Width = 60;
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.CadreColor = System.Drawing.Color.Black;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.EcritureStyleDefaut = false;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// vPanel1
			// 
			this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanel1.Location = new System.Drawing.Point(0, 0);
			this.vPanel1.Name = "vPanel1";
			this.vPanel1.Size = new System.Drawing.Size(488, 37);
			this.vPanel1.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vPanel1, "");
			// 
			// vPanel2
			// 
			this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel2.Controls.Add(this.vCheckVte);
			this.vPanel2.Controls.Add(this.vCheckSto);
			this.vPanel2.Controls.Add(this.vCheckRec);
			this.vPanel2.Controls.Add(this.vCheckCde);
			this.vPanel2.Controls.Add(this.vButton1);
			this.vPanel2.Controls.Add(this.browse2);
			this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPanel2.Location = new System.Drawing.Point(0, 37);
			this.vPanel2.Name = "vPanel2";
			this.vPanel2.Size = new System.Drawing.Size(488, 166);
			this.vPanel2.TabIndex = 4;
			this.vToolTip.SetToolTip(this.vPanel2, "");
			// 
			// vCheckVte
			// 
			this.vCheckVte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vCheckVte.AutoSize = true;
			this.vCheckVte.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckVte.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vCheckVte.ImageFromIconPack = null;
			this.vCheckVte.Location = new System.Drawing.Point(241, 146);
			this.vCheckVte.Name = "vCheckVte";
			this.vCheckVte.Size = new System.Drawing.Size(59, 17);
			this.vCheckVte.TabIndex = 7;
			this.vCheckVte.Text = "Ventes";
			this.vToolTip.SetToolTip(this.vCheckVte, "");
			this.vCheckVte.UseVisualStyleBackColor = false;
			this.vCheckVte.CheckedChanged += new System.EventHandler(this.vCheckVte_CheckedChanged);
			// 
			// vCheckSto
			// 
			this.vCheckSto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vCheckSto.AutoSize = true;
			this.vCheckSto.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckSto.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vCheckSto.ImageFromIconPack = null;
			this.vCheckSto.Location = new System.Drawing.Point(176, 146);
			this.vCheckSto.Name = "vCheckSto";
			this.vCheckSto.Size = new System.Drawing.Size(59, 17);
			this.vCheckSto.TabIndex = 6;
			this.vCheckSto.Text = "Stocks";
			this.vToolTip.SetToolTip(this.vCheckSto, "");
			this.vCheckSto.UseVisualStyleBackColor = false;
			this.vCheckSto.CheckedChanged += new System.EventHandler(this.vCheckSto_CheckedChanged);
			// 
			// vCheckRec
			// 
			this.vCheckRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vCheckRec.AutoSize = true;
			this.vCheckRec.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckRec.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vCheckRec.ImageFromIconPack = null;
			this.vCheckRec.Location = new System.Drawing.Point(90, 146);
			this.vCheckRec.Name = "vCheckRec";
			this.vCheckRec.Size = new System.Drawing.Size(80, 17);
			this.vCheckRec.TabIndex = 5;
			this.vCheckRec.Text = "Réceptions";
			this.vToolTip.SetToolTip(this.vCheckRec, "");
			this.vCheckRec.UseVisualStyleBackColor = false;
			this.vCheckRec.CheckedChanged += new System.EventHandler(this.vCheckRec_CheckedChanged);
			// 
			// vCheckCde
			// 
			this.vCheckCde.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vCheckCde.AutoSize = true;
			this.vCheckCde.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckCde.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vCheckCde.ImageFromIconPack = null;
			this.vCheckCde.Location = new System.Drawing.Point(0, 146);
			this.vCheckCde.Name = "vCheckCde";
			this.vCheckCde.Size = new System.Drawing.Size(84, 17);
			this.vCheckCde.TabIndex = 4;
			this.vCheckCde.Text = "Commandes";
			this.vToolTip.SetToolTip(this.vCheckCde, "");
			this.vCheckCde.UseVisualStyleBackColor = false;
			this.vCheckCde.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
			// 
			// vButton1
			// 
			this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButton1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
			this.vButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButton1.IconSize = 32;
			this.vButton1.Image = null;
			this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButton1.ImageFromIconPack = "Fermer";
			this.vButton1.Location = new System.Drawing.Point(413, 143);
			this.vButton1.MultiLineLabel = true;
			this.vButton1.Name = "vButton1";
			this.vButton1.Size = new System.Drawing.Size(75, 23);
			this.vButton1.TabIndex = 3;
			this.vButton1.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButton1, "Ferme la fenêtre");
			this.vButton1.UseVisualStyleBackColor = false;
			this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
			// 
			// Magasin
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.vPanel2);
			this.Controls.Add(this.vPanel1);
			this.FormHeight = 404;
			this.FormMinimumSize = new System.Drawing.Size(448, 404);
			this.FormSize = new System.Drawing.Size(448, 404);
			this.FormWidth = 448;
			this.Name = "Magasin";
			this.NomDeSauveGarde = "";
			this.Size = new System.Drawing.Size(488, 203);
			this.Titre = "Magasins";
			this.vToolTip.SetToolTip(this, "");
			this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Reception_EventFlotant);
			this.EvLoadConteneur += new System.EventHandler(this.Reception_Load);
			this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Reception_EventEncrage);
			this.vPanel2.ResumeLayout(false);
			this.vPanel2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion Code généré par le Concepteur Windows Form
		#region Initialisations des Controles
		#endregion Initialisations des Controles

		//******************************
		// Fermeture de la fenetre
		//******************************
		private void vButton1_Click(System.Object sender, EventArgs e)
		{
			this.CloseFlotante();
		}
		/// <summary>
		/// evenement survenant lorque le contrôle avMagasin change de code
		/// </summary>
		private void avMagasin1_ChangerCodeMag(object sender, System.EventArgs e)
		{
			// si la tabform concernée est visible
			if (this.IsVisible)
			{
				UpdateData();
			}
		}
		/// <summary>
		/// Evenement survenant lorsque l'index de la comboBox est changé
		/// </summary>
		private void vComboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.IsVisible)
			{
				UpdateData();
			}
		}
		#region Gestion des callbacks


		//------------------------------------------------
		//****************************************************
		//****    TRAITEMENT DES CHANGEMENTS D'ETAT   ********
		//****************************************************
		private void browse2_EventDataTotal(Object sender, Listes.EventDataTotalArgs e)
		{
			// Labels the Magasin cell of the browse's total line with the translated word "Total"
			// in place of a store value.
			e.LigneTotal.data[this.bMagasin.Index].Text = LoadPack.Translate("Total");
			e.LigneTotal.data[this.bMagasin.Index].Apparence = 3;
		}


		//****************************************************
		//****    TRAITEMENT DES CHANGEMENTS D'ETAT   ********
		//****************************************************
		public override void UpdateIU(UserConfort UserConfort)
		{
			// In design mode no user theme is applied.
			if (Params.DesignMode) return;
			base.UpdateIU(UserConfort);
			// bStyle2 is the bold cell style; its text color follows the current user's theme.
			bStyle2.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurEcriture;
		}
		#endregion "Gestion des callbacks"
		private void Reception_Load(object sender, EventArgs e)
		{
			// Each box takes its saved state, true by default; the CheckedChanged handlers run
			// here but do not regenerate, because _Test is still false before the first build.
			this.vCheckCde.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Affiche ligne", "Commande", true);
			this.vCheckRec.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Affiche ligne", "Reception", true);
			this.vCheckSto.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Affiche ligne", "Stock", true);
			this.vCheckVte.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Affiche ligne", "Vente", true);
		}
		private void Reception_EventEncrage(object sender, EventArgs e)
		{
			this.vPanel1.Visible = false;
			this.vButton1.Visible = false;
		}
		private void Reception_EventFlotant(object sender, EventArgs e)
		{
			this.vPanel1.Visible = true;
			this.vButton1.Visible = true;
		}
		private void browse2_AvantAddColonneTaille(object sender, BrowseEventColonnneTaille e)
		{
			// Right-aligns each size column that the browse adds for the size grid.
			e.ColonneTaille.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
		}
		private void FormatDetail(IDataReader Reader, int l,
			BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
		{
			// Reset on each call, so for a new store the first checked line type reuses the last
			// item in the list and each later checked type adds a new item.
			bool firstLine = false;
			BListViewItem CommandeItem = new BListViewItem(items[0].data.Length);
			BListViewItem RecuItem = new BListViewItem(items[0].data.Length);
			BListViewItem StockItem = new BListViewItem(items[0].data.Length);
			BListViewItem VenduItem = new BListViewItem(items[0].data.Length);
			int ParamsAffiche = 0;
			if (vCheckCde.Checked) { ParamsAffiche++; }
			if (vCheckRec.Checked) { ParamsAffiche++; }
			if (vCheckSto.Checked) { ParamsAffiche++; }
			if (vCheckVte.Checked) { ParamsAffiche++; }

			if (ParamsAffiche == 0)
			{

			}
			else
			{
				// A store number different from the previous row starts a new group: the lines are
				// set up in the order orders, receptions, stocks, sales, each carrying the store
				// value from the last item's column 0.
				if (_No_Magasin != Convert.ToString(Reader.GetValue(Reader.GetOrdinal("no_magasin"))))
				{
					object tmpmgs = items[items.Count - 1].data[0].donnee;
					if (vCheckCde.Checked)
					{
						if (firstLine)
						{
							CommandeItem = new BListViewItem(items[0].data.Length);
							items.Add(CommandeItem);
						}
						else CommandeItem = items[items.Count - 1];
						CommandeItem.data[1].donnee = new object[] { 0, LoadPack.Translate("Commandes") };
						CommandeItem.data[0].donnee = tmpmgs;
						CommandeItem.data[this.browse2.Columns.Count + 1].donnee = 0;//Pour le calcul des totaux
						firstLine = true;
					}
					if (vCheckRec.Checked)
					{
						if (firstLine)
						{
							RecuItem = new BListViewItem(items[0].data.Length);
							items.Add(RecuItem);
						}
						else RecuItem = items[items.Count - 1];
						RecuItem.data[1].donnee = new object[] { 1, LoadPack.Translate("Réceptions") };
						RecuItem.data[0].donnee = tmpmgs;
						RecuItem.data[this.browse2.Columns.Count + 1].donnee = 0; //Pour le calcul des totaux
						firstLine = true;
					}
					if (vCheckSto.Checked)
					{
						if (firstLine)
						{
							StockItem = new BListViewItem(items[0].data.Length);
							items.Add(StockItem);
						}
						else StockItem = items[items.Count - 1];
						StockItem.data[1].donnee = new object[] { 2, LoadPack.Translate("Stocks") };
						StockItem.data[0].donnee = tmpmgs;
						StockItem.data[this.browse2.Columns.Count + 1].donnee = 0; //Pour le calcul des totaux
						firstLine = true;
					}
					if (vCheckVte.Checked)
					{
						if (firstLine)
						{
							VenduItem = new BListViewItem(items[0].data.Length);
							items.Add(VenduItem);
						}
						else VenduItem = items[items.Count - 1];
						VenduItem.data[1].donnee = new object[] { 3, LoadPack.Translate("Ventes") };
						VenduItem.data[0].donnee = tmpmgs;
						VenduItem.data[this.browse2.Columns.Count + 1].donnee = 0; //Pour le calcul des totaux
						firstLine = true;
					}

				}
				else
				{
					// Same store as the previous row: the group's lines are found from the end of
					// the list in reverse order of addition. With all four boxes checked, Count-1
					// is sales, Count-2 stocks, Count-3 receptions and Count-4 orders.
					int ItemIndex = 1;

					if (vCheckVte.Checked) { VenduItem = items[items.Count - ItemIndex]; ItemIndex++; }
					if (vCheckSto.Checked) { StockItem = items[items.Count - ItemIndex]; ItemIndex++; }
					if (vCheckRec.Checked) { RecuItem = items[items.Count - ItemIndex]; ItemIndex++; }
					if (vCheckCde.Checked) { CommandeItem = items[items.Count - ItemIndex]; ItemIndex++; }
				}
				_No_Magasin = Convert.ToString(Reader.GetValue(Reader.GetOrdinal("no_magasin")));

				// The size's ordre is moved past column 0 (store), column 1 (label) and column 2
				// (total): ordre 1 goes to data[3], ordre 2 to data[4].
				long NolibTaille = BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("ordre"))) + 2;
				long qtelv = BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qlv")));
				long qtecde = BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("cde")));
				long qtevte = BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("qvt")));
				long qtestck = BListView.ConvertEntier(Reader.GetValue(Reader.GetOrdinal("stock")));

				if (vCheckCde.Checked)
				{
					CommandeItem.data[NolibTaille].donnee = qtecde;
					// Column 2 keeps the line's running total across the store's sizes, e.g.
					// orders of 3 then 5 give 8.
					CommandeItem.data[2].donnee = CommandeItem.data[2].Int64 + qtecde;
				}
				if (vCheckRec.Checked)
				{
					RecuItem.data[NolibTaille].donnee = qtelv;
					RecuItem.data[2].donnee = RecuItem.data[2].Int64 + qtelv;
				}
				if (vCheckSto.Checked)
				{
					StockItem.data[NolibTaille].donnee = qtestck;
					StockItem.data[2].donnee = StockItem.data[2].Int64 + qtestck;
				}
				if (vCheckVte.Checked)
				{
					VenduItem.data[NolibTaille].donnee = qtevte;
					VenduItem.data[2].donnee = VenduItem.data[2].Int64 + qtevte;
				}
				// The dictionaries always receive every quantity, whichever boxes are checked; the
				// summary lines only choose afterwards which ones to show.
				lock (this)
				{
					if (_Stocks.ContainsKey(NolibTaille)) _Stocks[NolibTaille] = _Stocks[NolibTaille] + qtestck;
					else _Stocks.Add(NolibTaille, qtestck);
					if (_Ventes.ContainsKey(NolibTaille)) _Ventes[NolibTaille] = _Ventes[NolibTaille] + qtevte;
					else _Ventes.Add(NolibTaille, qtevte);
					if (_Commande.ContainsKey(NolibTaille)) _Commande[NolibTaille] = _Commande[NolibTaille] + qtecde;
					else _Commande.Add(NolibTaille, qtecde);
					if (_Reception.ContainsKey(NolibTaille)) _Reception[NolibTaille] = _Reception[NolibTaille] + qtelv;
					else _Reception.Add(NolibTaille, qtelv);
				}
			}
		}
		private void browse2_EventAvantGesliste(object sender, EventArgs e)
		{
			// Runs before each generation, so the per-size sums and the store grouping start again
			// from empty; otherwise totals would pile up across regenerations.
			lock (this)
			{
				_Stocks.Clear();
				_Ventes.Clear();
				_Commande.Clear();
				_Reception.Clear();
				_No_Magasin = "";
			}
		}
		private void browse2_ApresConstructionListe(object sender, Listes.EventBrowseArgs e)
		{
			int ParamsAffiche = 0;
			if (vCheckCde.Checked) { ParamsAffiche++; }
			if (vCheckRec.Checked) { ParamsAffiche++; }
			if (vCheckSto.Checked) { ParamsAffiche++; }
			if (vCheckVte.Checked) { ParamsAffiche++; }

			// With no line type checked, the store rows are cleared and no summary line is added.
			if (ParamsAffiche == 0) this.browse2.Items.Clear();

			if (this.browse2.Items.Count > 0)
			{
				BListViewItem ItemPGcde = new BListViewItem(this.browse2.Items[0].data.Length);
				BListViewItem ItemPGquant = new BListViewItem(this.browse2.Items[0].data.Length);
				BListViewItem ItemPGassort = new BListViewItem(this.browse2.Items[0].data.Length);
				BListViewItem ItemPGvente = new BListViewItem(this.browse2.Items[0].data.Length);
				long TotalPGquant = 0;
				// Each summary line gets one cell per size key and their sum in column 2. For
				// example, _Stocks {3:5, 4:2} gives data[3]=5, data[4]=2 and data[2]=7.
				foreach (KeyValuePair<long, long> kvp in _Stocks)
				{
					TotalPGquant = TotalPGquant + kvp.Value;
					ItemPGquant.data[kvp.Key].donnee = kvp.Value;
				}
				ItemPGquant.data[2].donnee = TotalPGquant;
				long TotalPGvente = 0;
				foreach (KeyValuePair<long, long> kvp in _Ventes)
				{
					TotalPGvente = TotalPGvente + kvp.Value;
					ItemPGvente.data[kvp.Key].donnee = kvp.Value;
				}
				ItemPGvente.data[2].donnee = TotalPGvente;
				long TotalPGcde = 0;
				foreach (KeyValuePair<long, long> kvp in _Commande)
				{
					TotalPGcde = TotalPGcde + kvp.Value;
					ItemPGcde.data[kvp.Key].donnee = kvp.Value;
				}
				ItemPGcde.data[2].donnee = TotalPGcde;
				long TotalPGassort = 0;
				foreach (KeyValuePair<long, long> kvp in _Reception)
				{
					TotalPGassort = TotalPGassort + kvp.Value;
					ItemPGassort.data[kvp.Key].donnee = kvp.Value;
				}
				ItemPGassort.data[2].donnee = TotalPGassort;

				ItemPGquant.data[1].donnee = new object[] { 2, LoadPack.Translate("Stocks") };
				ItemPGvente.data[1].donnee = new object[] { 3, LoadPack.Translate("Ventes") };
				ItemPGcde.data[1].donnee = new object[] { 0, LoadPack.Translate("Commandes") };
				ItemPGassort.data[1].donnee = new object[] { 1, LoadPack.Translate("Réceptions") };
				ItemPGquant.data[0].donnee = new object[] { LoadPack.Translate(" Total magasins") };
				ItemPGvente.data[0].donnee = new object[] { LoadPack.Translate(" Total magasins") };
				ItemPGcde.data[0].donnee = new object[] { LoadPack.Translate(" Total magasins") };
				ItemPGassort.data[0].donnee = new object[] { LoadPack.Translate(" Total magasins") };

				// Each line is inserted at index 0 in the order sales, stocks, receptions, orders,
				// so the top of the list reads orders, receptions, stocks, sales, the same order
				// as each store group.
				if (vCheckVte.Checked)
				{
					ItemPGvente.data[this.browse2.Columns.Count + 1].donnee = 0;
					this.browse2.Items.Insert(0, ItemPGvente);

				}
				if (vCheckSto.Checked)
				{
					ItemPGquant.data[this.browse2.Columns.Count + 1].donnee = 0;
					this.browse2.Items.Insert(0, ItemPGquant);

				}
				if (vCheckRec.Checked)
				{
					ItemPGassort.data[this.browse2.Columns.Count + 1].donnee = 0;
					this.browse2.Items.Insert(0, ItemPGassort);

				}
				if (vCheckCde.Checked)
				{
					ItemPGcde.data[this.browse2.Columns.Count + 1].donnee = 0;
					this.browse2.Items.Insert(0, ItemPGcde);
				}
			}
			// Marks that a first list has been built; from then on the check boxes regenerate the
			// list when changed.
			_Test = true;
		}
		private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
		{
			// Regenerates so FormatDetail and the summary use the new set of lines, then saves the
			// choice under "Affiche ligne"/"Commande", the key that Reception_Load reads.
			if (_Test) this.browse2.GeneListe();
			Parametre.CurrentUser.ConfortParams.SetParam("Affiche ligne", "Commande", this.vCheckCde.Checked);
		}
		private void vCheckRec_CheckedChanged(object sender, EventArgs e)
		{
			if (_Test) this.browse2.GeneListe();
			Parametre.CurrentUser.ConfortParams.SetParam("Affiche ligne", "Reception", this.vCheckRec.Checked);
		}
		private void vCheckSto_CheckedChanged(object sender, EventArgs e)
		{
			if (_Test) this.browse2.GeneListe();
			Parametre.CurrentUser.ConfortParams.SetParam("Affiche ligne", "Stock", this.vCheckSto.Checked);
		}
		private void vCheckVte_CheckedChanged(object sender, EventArgs e)
		{
			if (_Test) this.browse2.GeneListe();
			Parametre.CurrentUser.ConfortParams.SetParam("Affiche ligne", "Vente", this.vCheckVte.Checked);
		}
	}
}
