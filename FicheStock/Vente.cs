/*
 * Shows the sales rows for the model selected in a parent FSMere form, in a Browse grid that
 * breaks quantities out by size. ContextControlChanged reads the parent's store selector and
 * selected model, then builds a model filter in _baseQuery and calls UpdateData. UpdateData adds
 * the store filter and regenerates the list only when the combined WHERE clause has changed. While
 * rows load, DonneeDeLArbre gives the debit cell a status style and FormatDeSoldes builds the Type
 * text. Switching between floating and docked shows or hides the model info panel and the close
 * button.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Browse;
using MelnoBex;
using Listes;
using ObnoTor.FormFlottante;
using MelnoBex.Templates;
using System.Data;
using System.Data.SqlClient;
using TemplateObjet.ParamsControl;
using AvTextBox;
using DalvaFen;

namespace FicheStock
{
	internal class Vente : TabForm
	{
		/// <summary>
		/// Positions of bOk, bErr and bAtt in browse2.StyleCase, found once in the constructor and
		/// assigned to cells by DonneeDeLArbre.
		/// </summary>
		private readonly int _IndexStyleOK, _IndexStyleErr, _IndexDEnAttente;
		/// <summary>
		/// Last WHERE clause sent to browse2, so UpdateData skips reloading an unchanged query.
		/// </summary>
		private string _cacheRef = "";

		/// <summary>
		/// Stays empty until ContextControlChanged runs with the form visible, and UpdateData does
		/// nothing while it is empty.
		/// </summary>
		private string _baseQuery = "";
		private bool _AllMag = false;
		/// <summary>
		/// Also serves as a flag: an empty value means the DataChanged handler is not subscribed
		/// yet.
		/// </summary>
		private string _No_Magasin = "";

        public IModele infoModele1;
		private VPanel vPanel1;
		private VPanel vPanel2;
		private Browse.Browse browse2;
		private VButtonTemplate vButton1;
		private BrowseColumnHeader browseColumnHeader1;
		private BrowseColumnHeader bMagasin;
		private BrowseColumnHeader browseColumnHeader3;
        private BrowseColumnHeader bCodedebit;
		private System.Windows.Forms.ImageList imageList;
		private BStyle bErr;
		private BStyle bOk;
		private BStyle bAtt;
        private BrowseColumnHeader bPv;
        private BrowseColumnHeader bType;
        private BrowseColumnHeader browseColumnHeader7;
        private BrowseColumnHeader browseColumnHeader8;
        private BrowseColumnHeader bVendeur;

		public Vente()
		{
			InitializeComponent();

			bType.procStyle = FormatDeSoldes;
            bType.InfoToolTip = LoadResources.LoadPack.Translate("S = Solde\nP = Promotion\nD = Défectueux");

            AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.Magasin, "mag");
            AutoFormat.ForceFormat(bPv, Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            AutoFormat.ForceFormat(bCodedebit, Browse.FormatHeaderType.N_Debit, "l");
			AutoFormat.ForceFormat(bVendeur, Browse.FormatHeaderType.Vendeur, "v");
			bCodedebit.ChampSQL = "l.n_debit";

			infoModele1 = new IModele();
			vPanel1.Visible = false;
			vPanel1.Controls.Add(infoModele1);
			vPanel1.Height = infoModele1.Height + 4;
			infoModele1.Dock = DockStyle.Top;

			browse2.CurrentFilter.FixExcludeTable("achats", "membre");

            // The images are added in the order OK, Err, EnAttente, giving indexes 0, 1 and 2,
            // which match the ImageIndex values of bOk, bErr and bAtt.
            imageList.Images.Add(LoadResources.LoadPack.Images("MiseJourOK"));
            imageList.Images.Add(LoadResources.LoadPack.Images("MiseJourErr"));
            imageList.Images.Add(LoadResources.LoadPack.Images("EnAttente"));

            bCodedebit.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<MiseJourOK> Débit mise à jour sans erreur\n?IMG<MiseJourErr> Débit avec au moins une erreur de mise à jour\n?IMG<EnAttente> Débit en attente");

			browse2.StyleCase.Add(bOk);
			browse2.StyleCase.Add(bErr);
            browse2.StyleCase.Add(bAtt);
			_IndexStyleOK = browse2.StyleCase.IndexOf(bOk);
			_IndexStyleErr = browse2.StyleCase.IndexOf(bErr);
            _IndexDEnAttente = browse2.StyleCase.IndexOf(bAtt);
			browse2.procGT = DonneeDeLArbre;

			// Gives a key unique to the concrete type, e.g. "browse2FicheStock.Vente".
			browse2.NomDeSauveGarde = "browse2" + GetType().ToString();
		}

        /// <summary>
        /// Runs for each loaded row and styles the last item in items, which is the row just added,
        /// from the maj and flag columns that SqlAddColSelect adds. The Attente bit takes priority,
        /// so a row with that bit set and maj equal to TraiteCorrectement still shows as pending.
        /// Any other maj value shows as an error.
        /// </summary>
        private void DonneeDeLArbre(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            BListViewItem pItem = items[items.Count - 1];
            int Maj = Reader.GetInt32(Reader.GetOrdinal("maj"));
            int Flag = Reader.GetInt32(Reader.GetOrdinal("flag"));

            if ((Flag & (int)RepGestionBase.GestionModif.MajFlag.Attente) == (int)RepGestionBase.GestionModif.MajFlag.Attente)
                pItem.data[bCodedebit.Index].Apparence = _IndexDEnAttente;
            else if (Maj == (int)DalvaFen.OpMaj.TraiteCorrectement)
                pItem.data[bCodedebit.Index].Apparence = _IndexStyleOK;
            else
                pItem.data[bCodedebit.Index].Apparence = _IndexStyleErr;
        }
        
        /// <summary>
        /// Reader holds the two bType.ChampSQL fields in order: statutvte, then defectueux. A promo
        /// sale marked defective gives "PD", and any other status without the defect flag gives "".
        /// </summary>
        public string FormatDeSoldes(IParamsValues UserParam, object[] Reader)
        {
            string Retour = "";

            switch ((StatutVte)Reader[0])
            {
                case StatutVte.Soldes: Retour = "S"; break;
                case StatutVte.Promo: Retour = "P"; break;
            }

            if ((bool)Reader[1]) Retour += "D";

            return Retour;
        }

        void CurrentMagasin_DataChanged(object sender, EventArgs e)
        {
            // When Checked is true, every store is shown and Choix is ignored.
            _AllMag = (sender as AvMagasin).Checked;
            if (!_AllMag) _No_Magasin = (sender as AvMagasin).Choix;
            if (Visible) UpdateData();
        }

		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
             if (ContextControl is Browse.Browse && ContextControl.FindForm() is FSMere)
             {
                 Control frm = ContextControl.FindForm();
                 FSMere tFSMere = frm as FSMere;
                 AvMagasin CurrentMagasin = tFSMere.CurrentMagasin;

                 // Subscribes only on the first call, because the next line sets _No_Magasin to a
                 // non-empty value.
                 if (_No_Magasin == "")
                     CurrentMagasin.DataChanged += CurrentMagasin_DataChanged;

                 _No_Magasin = "0";

                 _AllMag = CurrentMagasin.Checked;
                 if (!_AllMag) _No_Magasin = CurrentMagasin.Choix;

                 if (IsVisible && frm is FSMere)
                 {
                     Browse.Browse ctl = ContextControl as Browse.Browse;

                     infoModele1.BrowseRef = ContextControl as Browse.Browse;
                     infoModele1.ModifInfo(tFSMere.InfoCurrentModele);
                     browse2.Text = infoModele1.NomDuModele();

                     // An empty reference becomes "0", and quotes are doubled. For example, "12"
                     // gives "d.no_critmod = '12'" for the list and the same value with alias c
                     // for the size grid.
                     string no_categ = ctl.ChampDeReference.ToString();
                     if (no_categ == "") no_categ = "0";
                     _baseQuery = string.Format("d.no_critmod = '{0}'", no_categ.Replace("'", "''"));
                     browse2.SqlWhereGT = string.Format("c.no_critmod = '{0}'", no_categ.Replace("'", "''"));

                     UpdateData();
                }
			}
			base.ContextControlChanged(ContextControl, IsVisible);
		}

        private void UpdateData()
        {
            string Query = _baseQuery;

            // With _baseQuery "d.no_critmod = '12'" and store "3", the query becomes "d.no_critmod
            // = '12' AND e.no_magasin = '3'".
            if (!_AllMag) Query += string.Format(" AND e.no_magasin = '{0}'", (_No_Magasin ?? "").Replace("'", "''"));

            // No reload happens before a model is known or when the filter matches the last one
            // applied.
            if (_baseQuery != "" && _cacheRef != Query)
            {
                browse2.SqlAddWhere = Query;
                _cacheRef = Query;
                browse2.GeneListe();
            }
        }

		private void vButton1_Click(object sender, EventArgs e)
		{
			CloseFlotante();
		}

		/// <summary>
		/// Docked: the model info panel and the close button are hidden.
		/// </summary>
		private void Transfert_EventEncrage(object sender, EventArgs e)
		{
			vPanel1.Visible = false;
			vButton1.Visible = false;
		}

		/// <summary>
		/// Floating: the model info panel and the close button are shown.
		/// </summary>
		private void Transfert_EventFlotant(object sender, EventArgs e)
		{
			vPanel1.Visible = true;
			vButton1.Visible = true;
		}

		private void browse2_AvantAddColonneTaille(object sender, BrowseEventColonnneTaille e)
		{
			// Right-aligns each size column as browse2 creates it.
			e.ColonneTaille.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
		}
		#region Code généré par le Concepteur de composants

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Vente));
        this.vPanel1 = new MelnoBex.VPanel();
        this.vPanel2 = new MelnoBex.VPanel();
        this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
        this.browse2 = new Browse.Browse();
        this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
        this.bMagasin = new Browse.BrowseColumnHeader();
        this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
        this.bCodedebit = new Browse.BrowseColumnHeader();
        this.bPv = new Browse.BrowseColumnHeader();
        this.bType = new Browse.BrowseColumnHeader();
        this.browseColumnHeader7 = new Browse.BrowseColumnHeader();
        this.browseColumnHeader8 = new Browse.BrowseColumnHeader();
        this.bVendeur = new Browse.BrowseColumnHeader();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.bErr = new Listes.BStyle();
        this.bOk = new Listes.BStyle();
        this.bAtt = new Listes.BStyle();
        this.vPanel2.SuspendLayout();
        this.SuspendLayout();
        // 
        // vPanel1
        // 
        this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
        this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.vPanel1.Location = new System.Drawing.Point(0, 0);
        this.vPanel1.Name = "vPanel1";
        this.vPanel1.Size = new System.Drawing.Size(545, 25);
        this.vPanel1.TabIndex = 0;
        this.vToolTip.SetToolTip(this.vPanel1, "");
        // 
        // vPanel2
        // 
        this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
        this.vPanel2.Controls.Add(this.vButton1);
        this.vPanel2.Controls.Add(this.browse2);
        this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
        this.vPanel2.Location = new System.Drawing.Point(0, 25);
        this.vPanel2.Name = "vPanel2";
        this.vPanel2.Size = new System.Drawing.Size(545, 182);
        this.vPanel2.TabIndex = 2;
        this.vToolTip.SetToolTip(this.vPanel2, "");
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
        this.vButton1.Location = new System.Drawing.Point(470, 158);
        this.vButton1.MultiLineLabel = true;
        this.vButton1.Name = "vButton1";
        this.vButton1.Size = new System.Drawing.Size(75, 23);
        this.vButton1.TabIndex = 3;
        this.vButton1.Text = "&Fermer";
        this.vToolTip.SetToolTip(this.vButton1, "Ferme la fenêtre");
        this.vButton1.UseVisualStyleBackColor = false;
        this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
        // 
        // browse2
        // 
        this.browse2.ActiveLecture = false;
        this.browse2.AllowDrop = true;
        this.browse2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.browse2.AutoGT = true;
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
            this.bMagasin,
            this.browseColumnHeader3,
            this.bCodedebit,
            this.bPv,
            this.bType,
            this.browseColumnHeader7,
            this.browseColumnHeader8,
            this.bVendeur});
        this.browse2.CreeGT = true;
        this.browse2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
        this.browse2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
        this.browse2.FormatChamp = Listes.ColumnCasing.Normal;
        this.browse2.Join_collapse_limit = ((short)(10));
        this.browse2.LigneTotal = true;
        this.browse2.LinkedTabForms = null;
        this.browse2.Location = new System.Drawing.Point(0, 0);
        this.browse2.Metro = false;
        this.browse2.Name = "browse2";
        this.browse2.SelectNiveauTree = 0;
        this.browse2.Size = new System.Drawing.Size(545, 152);
        this.browse2.SmallImageList = this.imageList;
        this.browse2.SqlAddColSelect = "d.maj, l.flag";
        this.browse2.SqlAddOrder = "l.no_ligvte";
        this.browse2.SqlAddTable = resources.GetString("browse2.SqlAddTable");
        this.browse2.SqlAddWhereAvancer = "";
        this.browse2.SqlChampDeReference = "d.no_detvte";
        this.browse2.SqlChampDonneeGT = "d.qt_vte";
        this.browse2.SqlChampGT = "lt.libelle";
        this.browse2.SqlHavingFiltre = "";
        this.browse2.SQLLien = "";
        this.browse2.SqlNoGT = "lt.no_grille_taille";
        this.browse2.SqlOrderGT = "lt.ordre";
        this.browse2.SqlPosGT = "lt.ordre";
        this.browse2.SqlTableGT = "libtaille AS lt LEFT JOIN modele AS m ON (m.no_grille_taille = lt.no_grille_taille)" +
   " LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele)";
        this.browse2.SupportLocalization = false;
        this.browse2.TabIndex = 0;
        this.browse2.TailleHeader = 20;
        this.browse2.Tailleligne = 18;
        this.browse2.TailleSupHeader = 20;
        this.vToolTip.SetToolTip(this.browse2, "");
        this.browse2.TreeColumn = null;
        this.browse2.TypeFormSaisie = "";
        this.browse2.AvantAddColonneTaille += new Listes.PEventAddColonneTaille(this.browse2_AvantAddColonneTaille);
        // 
        // browseColumnHeader1
        // 
        this.browseColumnHeader1.ChampSQL = "e.date_vte";
        this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
        this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
        this.browseColumnHeader1.FormatChamp = Listes.ColumnCasing.SelonType;
        this.browseColumnHeader1.IconPackImg = null;
        this.browseColumnHeader1.ImageIndex = 1;
        this.browseColumnHeader1.InfoToolTip = "Date de la vente";
        this.browseColumnHeader1.ListView = this.browse2;
        this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader1.Text = "Date";
        this.browseColumnHeader1.Width = 75;
        // 
        // bMagasin
        // 
        this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bMagasin.ColForeColor = System.Drawing.Color.Black;
        this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bMagasin.IconPackImg = null;
        this.bMagasin.ListView = this.browse2;
        this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bMagasin.Text = "Magasin";
        this.bMagasin.Width = 95;
        // 
        // browseColumnHeader3
        // 
        this.browseColumnHeader3.ChampSQL = "e.caisse";
        this.browseColumnHeader3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
        this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
        this.browseColumnHeader3.FormatChamp = Listes.ColumnCasing.Normal;
        this.browseColumnHeader3.IconPackImg = null;
        this.browseColumnHeader3.ListView = this.browse2;
        this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader3.Text = "Caisse";
        this.browseColumnHeader3.Width = 55;
        // 
        // bCodedebit
        // 
        this.bCodedebit.ChampSQL = "l.n_debit";
        this.bCodedebit.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.bCodedebit.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bCodedebit.ColForeColor = System.Drawing.Color.Black;
        this.bCodedebit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bCodedebit.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bCodedebit.FormatChamp = Listes.ColumnCasing.Normal;
        this.bCodedebit.IconPackImg = null;
        this.bCodedebit.ListView = this.browse2;
        this.bCodedebit.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bCodedebit.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bCodedebit.Text = "Débit";
        this.bCodedebit.Width = 60;
        // 
        // bPv
        // 
        this.bPv.AutoTotal = true;
        this.bPv.ChampSQL = "d.pvt";
        this.bPv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.bPv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bPv.ColForeColor = System.Drawing.Color.Black;
        this.bPv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bPv.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bPv.FormatChamp = Listes.ColumnCasing.Numeric;
        this.bPv.IconPackImg = null;
        this.bPv.InfoToolTip = "Prix de vente total";
        this.bPv.ListView = this.browse2;
        this.bPv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bPv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bPv.Text = "PV Total";
        this.bPv.Width = 60;
        // 
        // bType
        // 
        this.bType.ChampSQL = "d.statutvte, d.defectueux";
        this.bType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bType.ColForeColor = System.Drawing.Color.Black;
        this.bType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bType.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bType.FormatChamp = Listes.ColumnCasing.ProcString;
        this.bType.IconPackImg = null;
        this.bType.ListView = this.browse2;
        this.bType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bType.Text = "Type";
        this.bType.Width = 40;
        // 
        // browseColumnHeader7
        // 
        this.browseColumnHeader7.ChampSQL = "m.nom";
        this.browseColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader7.ColForeColor = System.Drawing.Color.Black;
        this.browseColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
        this.browseColumnHeader7.IconPackImg = null;
        this.browseColumnHeader7.InfoToolTip = "Nom du client";
        this.browseColumnHeader7.ListView = this.browse2;
        this.browseColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.browseColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader7.Text = "Nom";
        this.browseColumnHeader7.Width = 75;
        // 
        // browseColumnHeader8
        // 
        this.browseColumnHeader8.ChampSQL = "m.prenom";
        this.browseColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader8.ColForeColor = System.Drawing.Color.Black;
        this.browseColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
        this.browseColumnHeader8.IconPackImg = null;
        this.browseColumnHeader8.InfoToolTip = "Prénom du client";
        this.browseColumnHeader8.ListView = this.browse2;
        this.browseColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.browseColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseColumnHeader8.Text = "Prénom";
        this.browseColumnHeader8.Width = 75;
        // 
        // bVendeur
        // 
        this.bVendeur.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bVendeur.ColForeColor = System.Drawing.Color.Black;
        this.bVendeur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bVendeur.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bVendeur.IconPackImg = null;
        this.bVendeur.ListView = this.browse2;
        this.bVendeur.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        this.bVendeur.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bVendeur.Text = "Vendeur";
        this.bVendeur.Width = 60;
        // 
        // imageList
        // 
        this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
        this.imageList.ImageSize = new System.Drawing.Size(32, 32);
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // bErr
        // 
        this.bErr.BackColor = System.Drawing.Color.White;
        this.bErr.CadreColor = System.Drawing.Color.Black;
        this.bErr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bErr.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bErr.IconPackImg = null;
        this.bErr.IconSize = 32;
        this.bErr.ImageIndex = 1;
        this.bErr.SelectBackColor = System.Drawing.SystemColors.Highlight;
        this.bErr.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bErr.SelectForeColor = System.Drawing.SystemColors.ControlText;
        // 
        // bOk
        // 
        this.bOk.BackColor = System.Drawing.Color.White;
        this.bOk.CadreColor = System.Drawing.Color.Black;
        this.bOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bOk.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bOk.IconPackImg = null;
        this.bOk.IconSize = 32;
        this.bOk.ImageIndex = 0;
        this.bOk.SelectBackColor = System.Drawing.SystemColors.Highlight;
        this.bOk.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bOk.SelectForeColor = System.Drawing.SystemColors.ControlText;
        // 
        // bAtt
        // 
        this.bAtt.BackColor = System.Drawing.Color.White;
        this.bAtt.CadreColor = System.Drawing.Color.Black;
        this.bAtt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bAtt.ForeColor = System.Drawing.SystemColors.ControlText;
        this.bAtt.IconPackImg = null;
        this.bAtt.IconSize = 32;
        this.bAtt.ImageIndex = 2;
        this.bAtt.SelectBackColor = System.Drawing.SystemColors.Highlight;
        this.bAtt.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.bAtt.SelectForeColor = System.Drawing.SystemColors.ControlText;
        // 
        // Vente
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoScroll = true;
        this.AutoScrollMinSize = new System.Drawing.Size(200, 200);
        this.Controls.Add(this.vPanel2);
        this.Controls.Add(this.vPanel1);
        this.FormHeight = 300;
        this.FormMinimumSize = new System.Drawing.Size(624, 300);
        this.FormSize = new System.Drawing.Size(624, 300);
        this.FormWidth = 624;
        this.Name = "Vente";
        this.NomDeSauveGarde = "";
        this.Size = new System.Drawing.Size(545, 207);
        this.Titre = "Ventes";
        this.vToolTip.SetToolTip(this, "");
        this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventEncrage);
        this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventFlotant);
        this.vPanel2.ResumeLayout(false);
        this.ResumeLayout(false);
        }
        #endregion
	}
}
