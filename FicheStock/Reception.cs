/*
 * Lists reception movement lines for the model selected in a parent FSMere form's browse, filtered
 * by that form's current store choice. ContextControlChanged reads the store checkbox and choice,
 * subscribes once to its change event, and builds a base where clause from the browse's reference
 * value. UpdateData then appends the store filter and reloads browse2 only when the resulting
 * clause differs from the last one sent. The model info panel and close button are shown only
 * while the tab floats.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

using ObnoTor.FormFlottante;

using TelleLio.Lieur;

using Parametre;
using Browse;
using MelnoBex;
using Listes;
using MelnoBex.Templates;
using Port;
using LoadResources;


namespace FicheStock
{
	internal class Reception : ObnoTor.FormFlottante.TabForm
	{
		private Browse.Browse browse2;
		private Browse.BrowseColumnHeader browseColumnHeader1;
		private Browse.BrowseColumnHeader bEnt;
		private Browse.BrowseColumnHeader browseColumnHeader3;
		private Browse.BrowseColumnHeader browseColumnHeader4;
		private Browse.BrowseColumnHeader bLigne;
		private Browse.BrowseColumnHeader browseColumnHeader6;
		private Browse.BrowseColumnHeader browseColumnHeader8;
		private Listes.BStyle bStyle1;
		private Listes.BStyle bStyle2;
		private MelnoBex.VPanel vPanel1;
		private MelnoBex.VPanel vPanel2;
		private MelnoBex.Templates.VButtonTemplate vButton1;
		/// <summary>
		/// Last where clause sent to browse2; UpdateData compares against it to skip redundant
		/// GeneListe calls.
		/// </summary>
		private string _cacheRef = "";
		/// <summary>
		/// Stays empty until a visible FSMere browse supplies a reference; while empty, UpdateData
		/// never loads data.
		/// </summary>
		private string _baseQuery = "";
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public Reception()
		{
			infoModele1 = new IModele();
			InitializeComponent();

			// Each column is bound to a format type and a table alias, e.g. the store column to
			// "mag" and the entry column to "e".
			Browse.AutoFormat.ForceFormat(browseColumnHeader4, Browse.FormatHeaderType.Magasin, new string[] { "mag" });
			Browse.AutoFormat.ForceFormat(browseColumnHeader3, Browse.FormatHeaderType.TypeRecep, new string[] { "e" });
			Browse.AutoFormat.ForceFormat(browseColumnHeader1, Browse.FormatHeaderType.Collection, new string[] { "col" });
			Browse.AutoFormat.ForceFormat(bLigne, Browse.FormatHeaderType.Code_Ligne, new string[] { "l" });
			Browse.AutoFormat.ForceFormat(bEnt, Browse.FormatHeaderType.Code_Ent, new string[] { "e" });

			// Hidden while docked; Reception_EventFlotant shows it again.
			this.vPanel1.Visible = false;
			this.vPanel1.Controls.Add(infoModele1);
			// Panel is the info control's height plus 4 pixels, e.g. 33 gives 37.
			vPanel1.Height = infoModele1.Height + 4;
			infoModele1.Dock = DockStyle.Top;

			_LieurMouvements = new LieurMouvements(browse2, TypeMouvement.Reception, -1);
			// Replaces the designer save name with one suffixed by the runtime type name.
			browse2.NomDeSauveGarde =  "browse2" + this.GetType().ToString();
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

		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			if ((ContextControl is Browse.Browse) && (ContextControl.FindForm() is FSMere))
			{
				Form f = ContextControl.FindForm();
				FSMere fs = f as FSMere;

				AvTextBox.AvMagasin cm = fs.CurrentMagasin;
				// _No_Magasin is "" only before the first call because it is set to "0" right
				// after, so the handler is subscribed once.
				if (_No_Magasin == "") cm.DataChanged += new EventHandler(CurrentMagasin_DataChanged);
				_No_Magasin = "0";
				// Checked means all stores, in which case the store number stays "0".
				_AllMag = cm.Checked;
				if (!(_AllMag)) _No_Magasin = cm.Choix;

				if ((f is FSMere) && IsVisible)
				{
					Browse.Browse br = ContextControl as Browse.Browse;
					infoModele1.BrowseRef = ContextControl as Browse.Browse;
					infoModele1.ModifInfo(fs.InfoCurrentModele);

					this.browse2.Text = infoModele1.NomDuModele();
					string sRef = br.ChampDeReference.ToString();
					// An empty reference becomes "0", e.g. the clause reads l.no_critmod = '0'.
					if (sRef == "") sRef = "0";
					_baseQuery = string.Format("l.no_critmod  = '{0}'", SqlEscape(sRef));
					// The same reference filters the lines through alias l and the size grid
					// through alias c.
					browse2.SqlWhereGT = string.Format("c.no_critmod = '{0}'", SqlEscape(sRef));
					UpdateData();
				}
			}
			base.ContextControlChanged(ContextControl, IsVisible);
		}

		/// <summary>
		/// Doubles single quotes so values stay inside the literal, e.g. O'Neil becomes O''Neil;
		/// null yields "".
		/// </summary>
		private static string SqlEscape(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		#region Code généré par le Concepteur de composants
		private LieurMouvements _LieurMouvements = null;
		private void UpdateData()
		{
			// Example: base l.no_critmod = '12' with store "3" gives l.no_critmod = '12' and
			// e.no_magasin = '3'.
			string sWhere = _baseQuery;
			if (!(_AllMag)) sWhere += string.Format(" and e.no_magasin = '{0}'", SqlEscape(_No_Magasin));

			// The movement binder receives "0" when every store is selected.
			if (_AllMag) _LieurMouvements.MagFilter = "0";
			else _LieurMouvements.MagFilter = _No_Magasin;

			// Reload only once a reference is known and the clause actually changed.
			if ((_baseQuery != "") && (_cacheRef != sWhere))
			{
				browse2.SqlAddWhere = sWhere;
				_cacheRef = sWhere;
				browse2.GeneListe();
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Reception));
			this.browse2 = new Browse.Browse();
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.bEnt = new Browse.BrowseColumnHeader();
			this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
			this.bLigne = new Browse.BrowseColumnHeader();
			this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader8 = new Browse.BrowseColumnHeader();
			this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
			this.vPanel1 = new MelnoBex.VPanel();
			this.vPanel2 = new MelnoBex.VPanel();
			this.bStyle1 = new Listes.BStyle();
			this.bStyle2 = new Listes.BStyle();
			this.vPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// browse2
			// 
			this.browse2.ActiveLecture = false;
			this.browse2.AllowDrop = true;
			this.browse2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.browse2.AutoGT = true;
			this.browse2.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.browse2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browse2.BCreer = null;
            this.browse2.BLien = null;
            this.browse2.BModifier = null;
            this.browse2.BSelect = null;
            this.browse2.BSupprimer = null;
			this.browse2.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse2.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse2.ColorGrille = System.Drawing.Color.LightGray;
			this.browse2.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.browse2.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse2.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.browse2.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse2.Columns.AddRange(new Listes.BColumnHeader[] {
																		 this.browseColumnHeader1,
																		 this.bEnt,
																		 this.browseColumnHeader3,
																		 this.browseColumnHeader4,
																		 this.bLigne,
																		 this.browseColumnHeader6,
																		 this.browseColumnHeader8});
			this.browse2.CreeGT = true;
			this.browse2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse2.FormatChamp = Listes.ColumnCasing.Normal;
			this.browse2.LigneTotal = true;
			this.browse2.LinkedTabForms = null;
			this.browse2.Location = new System.Drawing.Point(0, 0);
			this.browse2.Metro = false;
			this.browse2.Name = "browse2";
			this.browse2.NomDeSauveGarde = "Fs Récaption détail";
			this.browse2.SelectNiveauTree = 0;
			this.browse2.Size = new System.Drawing.Size(488, 137);
			this.browse2.SqlAddOrder = "l.no_ligmvt";
			this.browse2.SqlAddTable = resources.GetString("browse2.SqlAddTable");
			this.browse2.SqlAddWhereAvancer = "";
			this.browse2.SqlChampDeReference = "l.no_ligmvt";
			this.browse2.SqlChampDonneeGT = "d.qt_liv";
			this.browse2.SqlChampGT = "lt.libelle";
			this.browse2.SqlHavingFiltre = "";
			this.browse2.SQLLien = "";
			this.browse2.SqlNoGT = "lt.no_grille_taille";
			this.browse2.SqlOrderGT = "lt.ordre";
			this.browse2.SqlPosGT = "lt.ordre";
			this.browse2.SqlTableGT = "libtaille AS lt LEFT JOIN modele AS m ON (m.no_grille_taille = lt.no_grille_taille) LEFT " +
				"JOIN critmod AS c ON (c.no_modele = m.no_modele)";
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
            this.browse2.EventDataTotal += new PEventDataTotal(this.browse2_EventDataTotal);
			this.browse2.AvantAddColonneTaille += new PEventAddColonneTaille(this.browse2_AvantAddColonneTaille);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "col.libelle";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse2;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Collections";
            this.browseColumnHeader1.Width = 37;
            // 
            // bEnt
            // 
            this.bEnt.ChampSQL = "e.code_ent";
            this.bEnt.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bEnt.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bEnt.ColForeColor = System.Drawing.Color.Black;
            this.bEnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bEnt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bEnt.FormatChamp = Listes.ColumnCasing.Normal;
            this.bEnt.IconPackImg = null;
            this.bEnt.InfoToolTip = "Numéro des entêtes";
            this.bEnt.ListView = this.browse2;
            this.bEnt.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bEnt.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bEnt.Text = "Entêtes";
            this.bEnt.Width = 55;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "e.flag_type";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.FormatChamp = Listes.ColumnCasing.Normal;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.InfoToolTip = "Types de Receptions";
            this.browseColumnHeader3.ListView = this.browse2;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Types";
            this.browseColumnHeader3.Width = 39;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ImageIndex = 0;
            this.browseColumnHeader4.ListView = this.browse2;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Magasins";
            this.browseColumnHeader4.Width = 74;
            // 
            // bLigne
            // 
            this.bLigne.ChampSQL = "l.code_ligne";
            this.bLigne.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bLigne.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bLigne.ColForeColor = System.Drawing.Color.Black;
            this.bLigne.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLigne.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bLigne.FormatChamp = Listes.ColumnCasing.Normal;
            this.bLigne.IconPackImg = null;
            this.bLigne.InfoToolTip = "Lignes de réceptions";
            this.bLigne.ListView = this.browse2;
            this.bLigne.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bLigne.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLigne.Text = "Lignes";
            this.bLigne.Width = 47;
            // 
            // browseColumnHeader6
            // 
            this.browseColumnHeader6.ChampSQL = "e.date_ent";
            this.browseColumnHeader6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader6.FormatChamp = Listes.ColumnCasing.Date;
            this.browseColumnHeader6.IconPackImg = null;
            this.browseColumnHeader6.ListView = this.browse2;
            this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.Text = "Dates de réceptions";
            this.browseColumnHeader6.Width = 74;
            // 
            // browseColumnHeader8
            // 
            this.browseColumnHeader8.AutoTotal = true;
            this.browseColumnHeader8.ChampSQL = "d.qt_liv";
            this.browseColumnHeader8.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.browseColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader8.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader8.FormatChamp = Listes.ColumnCasing.Normal;
            this.browseColumnHeader8.IconPackImg = null;
            this.browseColumnHeader8.InfoToolTip = "Total reçu";
            this.browseColumnHeader8.ListView = this.browse2;
            this.browseColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.Text = "Total";
            this.browseColumnHeader8.Width = 44;
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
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
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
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
            this.vPanel2.Controls.Add(this.vButton1);
            this.vPanel2.Controls.Add(this.browse2);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel2.Location = new System.Drawing.Point(0, 37);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(488, 166);
            this.vPanel2.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vPanel2, "");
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
            // Reception
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.vPanel2);
            this.Controls.Add(this.vPanel1);
            this.FormHeight = 404;
            this.FormMinimumSize = new System.Drawing.Size(448, 404);
            this.FormSize = new System.Drawing.Size(448, 404);
            this.FormWidth = 448;
            this.Name = "Reception";
            this.NomDeSauveGarde = "";
            this.Size = new System.Drawing.Size(488, 203);
            this.Titre = "Réceptions";
            this.vToolTip.SetToolTip(this, "");
            this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Reception_EventEncrage);
            this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Reception_EventFlotant);
            this.vPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void vButton1_Click(object sender, System.EventArgs e)
		{
			CloseFlotante();
		}

		public IModele infoModele1;

		private bool _AllMag = false;
		private string _No_Magasin = "";
		private void CurrentMagasin_DataChanged(object sender, EventArgs e)
		{
			// State is updated even while hidden; the list reloads on the next visible context
			// change.
			_AllMag = (sender as AvTextBox.AvMagasin).Checked;
			if (!(_AllMag)) _No_Magasin = (sender as AvTextBox.AvMagasin).Choix;
			if (this.Visible) UpdateData();
		}

		private void vComboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (IsVisible)
			{
				UpdateData();
			}
		}

		private void browse2_EventDataTotal(object sender, EventDataTotalArgs e)
		{
			// The total row's label is written into the store column, using appearance 3.
			e.LigneTotal.data[browseColumnHeader4.Index].Text = LoadPack.Translate("Total");
			e.LigneTotal.data[browseColumnHeader4.Index].Apparence = 3;
		}

		public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
		{
            // Nothing is themed in design mode, not even the base class.
            if (Params.DesignMode) return;

			base.UpdateIU (UserConfort);

			bStyle2.ForeColor = CurrentUser.Params.Theme.ParamsCouleurEcriture;
			browseColumnHeader3.ColForeColor = CurrentUser.Params.Theme.ParamsCouleurImportant3;
		}

		/// <summary>
		/// Docked: hide the info panel and close button.
		/// </summary>
		private void Reception_EventEncrage(object sender, EventArgs e)
		{
			this.vPanel1.Visible = false;
			vButton1.Visible = false;
		}

		private void Reception_EventFlotant(object sender, EventArgs e)
		{
			this.vPanel1.Visible = true;
			vButton1.Visible = true;
		}
		private void browse2_AvantAddColonneTaille(object sender, BrowseEventColonnneTaille e)
		{
			// Size columns added by the browse are right-aligned like the other numeric columns.
			e.ColonneTaille.ColAlign = ContentAlignment.MiddleRight;
		}
	}
}
