/*
 * Shows the stock card: a list of model colours at the top and, below it, a tab container linked
 * to the list through LinkedTabForms. The list is built on Load, either from a no_critmod passed
 * as a string ParamPlug or from the whole table, and a plugin parameter array carrying a
 * FilterComponent applies that component's filter. Changing the store raises a static event that
 * reaches every subscriber, whichever card raised it.
 */
using System;
using System.Windows.Forms;
using AvTextBox;
using Browse;
using Filters;
using Listes;
using ObnoTor;
using ObnoTor.FormFlottante;
using PlugIns;

namespace FicheStock
{
	/// <summary>
	/// Fiche stock : la liste des modèles (un coloris par ligne) et, en dessous, les onglets que les
	/// plugins insèrent dans conteneurTabForm1 (stock par magasin, détail, ventes, réceptions...).
	/// Chaque onglet reçoit la liste des modèles à chaque changement de ligne (ContextControlChanged)
	/// et lit ici le magasin choisi et le modèle en cours. Données de la ligne (GetCustomData) : 0 la
	/// grille de tailles, 1 le numéro du modèle.
	/// </summary>
	public class FSMere : VForm
	{
		/// <summary>
		/// Nom du conteneur où les plugins insèrent leurs onglets
		/// </summary>
		public const string Tab1ControlName = "conteneurTabForm1";

		/// <summary>
		/// Se produit quand le choix du magasin change dans une fiche stock
		/// </summary>
		public static event EventHandler EvModificationDesMagasins;

		public FSMere()
		{
			InitializeComponent();
			EvPlugIn += FSMere_EvPlugIn;
			avMagasin1.DataChanged += avMagasin1_DataChanged;
			Load += FSMere_Load;
		}

		/// <summary>
		/// Magasin (ou tous les magasins) dont les onglets montrent les chiffres
		/// </summary>
		public AvMagasin CurrentMagasin
		{
			get { return avMagasin1; }
		}

		/// <summary>
		/// Ligne du modèle choisi dans la liste, null sans choix
		/// </summary>
		public BListViewItem InfoCurrentModele
		{
			get { return browse1.SelectedItem; }
		}

		/// <summary>
		/// Numéro (no_critmod) du modèle choisi, vide sans choix
		/// </summary>
		public string GetSelectedModele()
		{
			// Convert.ToString turns a null reference value into "", which is how the empty result
			// for no selection arises.
			return Convert.ToString(browse1.ChampDeReference);
		}

		/// <summary>
		/// Lancée d'une sélection, la fiche prend son filtre ; lancée d'une fiche (un no_critmod),
		/// elle se place sur ce modèle.
		/// </summary>
		private void FSMere_EvPlugIn(object sender, EventArgs e)
		{
			// Only an array whose second element is a FilterComponent is used; any other parameter
			// leaves the filter untouched.
			if (ParamPlug is object[])
			{
				object[] data = (object[])ParamPlug;
				if (data.Length > 1 && data[1] is FilterComponent)
				{
					browse1.SauveFiltre = false;
					browse1.SetFilters(((FilterComponent)data[1]).XMLFilter);
				}
			}
		}

		private void FSMere_Load(object sender, EventArgs e)
		{
			// A string parameter goes to GeneListe as the model to start on; anything else,
			// including an array handled in FSMere_EvPlugIn, builds the plain list.
			if (ParamPlug is string) browse1.GeneListe(ParamPlug);
			else browse1.GeneListe();
		}

		private void avMagasin1_DataChanged(object sender, EventArgs e)
		{
			// The event is static, so handlers from every open card receive it; sender is this
			// card so they can tell which one changed.
			if (EvModificationDesMagasins != null) EvModificationDesMagasins(this, EventArgs.Empty);
		}

		private void vButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// « Modifier » : la fiche du modèle de la ligne choisie
		/// </summary>
		private void vButtonModele_Click(object sender, EventArgs e)
		{
			// Nothing opens without a valid selected line; custom data 1 is the model number taken
			// from m.no_modele.
			if (browse1.SelectValide())
				new ParamModeleModif { ParamPlug = Convert.ToString(browse1.GetCustomData(1)) }.ShowOwned(this);
		}

		#region Code généré par le Concepteur

		private System.ComponentModel.IContainer components = null;
		private MelnoBex.VSplitContainer vSplitContainer1;
		private MelnoBex.VPanel vPanelHaut;
		private AvMagasin avMagasin1;
		private MelnoBex.Templates.VButtonTemplate vButtonClose, vButtonModele;
		private Browse.Browse browse1;
		private BrowseColumnHeader bCode;
		private BrowseColumnHeader bLibelle;
		private BrowseColumnHeader bColoris;
		private BrowseColumnHeader bMarque;
		private ConteneurTabForm conteneurTabForm1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// SqlAddColSelect lists m.no_grille_taille, then m.no_modele, which is the order that row
		/// custom data 0 and 1 rely on; c.no_critmod, set as SqlChampDeReference, is what
		/// GetSelectedModele reads.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.vPanelHaut = new MelnoBex.VPanel();
			this.avMagasin1 = new AvTextBox.AvMagasin();
			this.vButtonClose = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonModele = new MelnoBex.Templates.VButtonTemplate();
			this.browse1 = new Browse.Browse();
			this.bCode = new Browse.BrowseColumnHeader();
			this.bLibelle = new Browse.BrowseColumnHeader();
			this.bColoris = new Browse.BrowseColumnHeader();
			this.bMarque = new Browse.BrowseColumnHeader();
			this.conteneurTabForm1 = new ObnoTor.FormFlottante.ConteneurTabForm();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.vPanelHaut.SuspendLayout();
			this.SuspendLayout();
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.vSplitContainer1.Panel1.Controls.Add(this.browse1);
			this.vSplitContainer1.Panel1.Controls.Add(this.vPanelHaut);
			this.vSplitContainer1.Panel2.Controls.Add(this.conteneurTabForm1);
			this.vSplitContainer1.Size = new System.Drawing.Size(760, 560);
			this.vSplitContainer1.SplitterDistance = 220;
			this.vSplitContainer1.TabIndex = 0;
			// 
			// vPanelHaut
			// 
			this.vPanelHaut.Controls.Add(this.avMagasin1);
			this.vPanelHaut.Controls.Add(this.vButtonClose);
			this.vPanelHaut.Controls.Add(this.vButtonModele);
			this.vPanelHaut.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanelHaut.Location = new System.Drawing.Point(0, 0);
			this.vPanelHaut.Name = "vPanelHaut";
			this.vPanelHaut.Size = new System.Drawing.Size(760, 28);
			this.vPanelHaut.TabIndex = 0;
			// 
			// avMagasin1
			// 
			this.avMagasin1.Location = new System.Drawing.Point(2, 2);
			this.avMagasin1.Name = "avMagasin1";
			this.avMagasin1.Size = new System.Drawing.Size(500, 24);
			this.avMagasin1.TabIndex = 0;
			// 
			// vButtonClose
			// 
			this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButtonClose.ImageFromIconPack = "Fermer";
			this.vButtonClose.Location = new System.Drawing.Point(683, 2);
			this.vButtonClose.Name = "vButtonClose";
			this.vButtonClose.Size = new System.Drawing.Size(75, 23);
			this.vButtonClose.TabIndex = 1;
			this.vButtonClose.Text = "&Fermer";
			this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
			// 
			// vButtonModele
			// 
			this.vButtonModele.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonModele.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
			this.vButtonModele.Location = new System.Drawing.Point(583, 2);
			this.vButtonModele.Name = "vButtonModele";
			this.vButtonModele.Size = new System.Drawing.Size(95, 23);
			this.vButtonModele.TabIndex = 2;
			this.vButtonModele.Click += new System.EventHandler(this.vButtonModele_Click);
			// 
			// browse1
			// 
			this.browse1.Columns.AddRange(new Listes.BColumnHeader[] {
				this.bCode,
				this.bLibelle,
				this.bColoris,
				this.bMarque});
			this.browse1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.browse1.LinkedTabForms = this.conteneurTabForm1;
			this.browse1.Location = new System.Drawing.Point(0, 28);
			this.browse1.Name = "browse1";
			this.browse1.Size = new System.Drawing.Size(760, 192);
			this.browse1.SqlAddTable = "critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN marque AS ma ON (ma.no_marque = m.no_marque)";
			this.browse1.SqlAddColSelect = "m.no_grille_taille, m.no_modele";
			this.browse1.SqlAddOrder = "m.code_modele, c.libelle";
			this.browse1.SqlChampDeReference = "c.no_critmod";
			this.browse1.TabIndex = 1;
			// 
			// bCode
			// 
			this.bCode.ChampSQL = "m.code_modele";
			this.bCode.ListView = this.browse1;
			this.bCode.Text = "Code";
			this.bCode.Width = 100;
			// 
			// bLibelle
			// 
			this.bLibelle.ChampSQL = "m.libelle";
			this.bLibelle.ListView = this.browse1;
			this.bLibelle.Text = "Libellé";
			this.bLibelle.Width = 220;
			// 
			// bColoris
			// 
			this.bColoris.ChampSQL = "c.libelle";
			this.bColoris.ListView = this.browse1;
			this.bColoris.Text = "Coloris";
			this.bColoris.Width = 120;
			// 
			// bMarque
			// 
			this.bMarque.ChampSQL = "ma.nom";
			this.bMarque.ListView = this.browse1;
			this.bMarque.Text = "Marque";
			this.bMarque.Width = 150;
			// 
			// conteneurTabForm1
			// 
			this.conteneurTabForm1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.conteneurTabForm1.Location = new System.Drawing.Point(0, 0);
			this.conteneurTabForm1.Name = "conteneurTabForm1";
			this.conteneurTabForm1.SelectedIndex = 0;
			this.conteneurTabForm1.Size = new System.Drawing.Size(760, 336);
			this.conteneurTabForm1.TabIndex = 0;
			// 
			// FSMere
			// 
			this.ClientSize = new System.Drawing.Size(760, 560);
			this.Controls.Add(this.vSplitContainer1);
			this.Name = "FSMere";
			this.Text = "Fiche Stock";
			this.vPanelHaut.ResumeLayout(false);
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
			this.vSplitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
