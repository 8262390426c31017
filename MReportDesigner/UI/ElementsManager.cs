/*
 * Shows a list window of report elements read from table mr_element and filters it by element
 * type: type '0' rows when the SQL flag is set, type '1' rows when the Calculs flag is set. Both
 * constructors fix TypeToShow before SetEnvironment runs, because SetEnvironment reads it to pick
 * the title, the edit form and the SQL filter. Selecting a row enables the buttons according to
 * CanModify, which also decides whether an opened edit form becomes read-only. SelectedElement
 * rebuilds an element object from the XML stored in the selected row. The two subclasses at the
 * end each lock the window to one type.
 */
using System;
using System.Windows.Forms;
using IOLicence;
using LienSGBDM;
using Listes;
using LoadResources;
using MelnoBex;
using ManagedReports.Elements;
using VReport.Constantes;
using MelnoBex.Templates;

namespace MReportDesigner.UI
{
	/// <summary>
	/// Fenêtre de gestion des éléments d'édition.
	/// </summary>
	public class ElementsManager : Templates.ManagingWindow
	{
		/// <summary>
		/// Types des éléments d'édition
		/// </summary>
		[Flags]public enum ElementsType { SQL = 1, Calculs = 2 }
		#region Composants
		private Browse.BrowseColumnHeader browseColumnHeader1;
		private Browse.BrowseColumnHeader browseColumnHeader2;
		private Browse.BrowseColumnHeader browseColumnHeader3;
		private Browse.BrowseColumnHeader browseColumnHeader4;
        /// <summary>
        /// The variant label and combo are created hidden and only appear through DisplayVariantes.
        /// </summary>
        private VLabel vLabelVariante;
        private AvComboBoxEnum avEnumVariante;
		#endregion
        /// <summary>
        /// Affiche ou non le menu de choix des variantes
        /// </summary>
        public bool DisplayVariantes
        {
            get { return vLabelVariante.Visible; }
            set 
            {
                vLabelVariante.Visible = value;
                avEnumVariante.Visible = value;
            }
        }
        /// <summary>
        /// Variante
        /// </summary>
		public VReportAgregatMode Variante
        {
            // The combo is filled from the VReportAgregatMode enumeration, so the cast holds; it
            // still returns Sum when the combo is hidden, because SetEnvironment preselects that
            // value.
            get { return (VReportAgregatMode)avEnumVariante.SelectedItem; }
        }
        /// <summary>
		/// élément actuellement sélectionné
		/// </summary>
		public EMElement SelectedElement
		{
			get
			{
				// No selection gives null instead of an exception.
				if(browse.Selected < 0)
					return null;
				EMElement e;
				// Custom data indexes 0, 1 and 2 are read in the same order as the extra columns
				// in SqlAddColSelect: xml_def, type_element and original.
				string s = browse.GetCustomData(browse.Selected, 0) as string;
				// Any type value other than SQLElement is parsed as an operation element. Each
				// read parses the XML again and returns a new object.
				if(((int)browse.GetCustomData(browse.Selected, 1)) == (int)EMElement.ElementType.SQLElement)
					e = EMSQLElement.FromXml(s);
				else
					e = EMOperationElement.FromXml(s);

				return e;
			}
		}
		/// <summary>
		/// type d'élément à afficher
		/// </summary>
		private readonly ElementsType TypeToShow = ElementsType.SQL | ElementsType.Calculs;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// concrétisation
		/// </summary>
		public ElementsManager()
		{
			SetEnvironment();
		}

		/// <summary>
		/// Concrétisation
		/// </summary>
		/// <param name="TypesToShow">type d'éléments à afficher</param>
		public ElementsManager(ElementsType TypesToShow)
		{
			// A readonly field may still be assigned here. The parameterless constructor keeps the
			// default, which combines both flags.
			TypeToShow = TypesToShow;
			SetEnvironment();
		}

		/// <summary>
		/// configure l'environement en fonction du type d'élément demandé
		/// </summary>
		private void SetEnvironment()
		{
			//
			// Requis pour la prise en charge du concepteur
			//
			InitializeComponent();
            // Must come after InitializeComponent, because the combo does not exist before it
            // runs.
            avEnumVariante.SelectedItem = VReportAgregatMode.Sum;

			// The combined value SQL | Calculs (3) matches neither case and falls to default. That
			// gives a browse-only window with no edit form and no create, modify or delete
			// buttons.
			switch(TypeToShow)
			{
				case ElementsType.Calculs:
					Text = LoadPack.Translate("Fenêtre des calculs d'édition");
					vLabelTxt.Text = LoadPack.Translate("Un calcul d'édition est une brique spéciale qui vous permet d'ajouter des données issues de calculs depuis les données élémentaires de la base.");
					browse.TypeFormSaisie = "MReportDesigner.UI.OperationElementsModif, MReportDesigner";
					// In single-type mode the list is no longer tied to the Select button.
					browse.BSelect = null;
					break;
				case ElementsType.SQL:
					Text = LoadPack.Translate("Fenêtre des briques élémentaires d'édition");
					vLabelTxt.Text = LoadPack.Translate("Une brique élémentaire est un élément constitutif des éditions qui vous permet d'afficher une donnée de la base.");
					browse.TypeFormSaisie = "MReportDesigner.UI.SQLElementsModif, MReportDesigner";
					browse.BSelect = null;
					break;
				default:
					Text = LoadPack.Translate("Fenêtre des éléments d'édition");
					vLabelTxt.Text = LoadPack.Translate("Un élément d'édition vous permet de construire vos éditions sur mesure.");
					browse.TypeFormSaisie = "";
                    vButtonCreate.Visible = false;
                    vButtonDelete.Visible = false;
					vButtonModify.Visible = false;
					browse.BModifier = null;
					browse.BSupprimer = null;
					browse.BCreer = null;
					break;
			}

			// With both flags the filter becomes "OR e.type_element = '0'OR e.type_element = '1'",
			// and Substring(3) strips the leading "OR ". With SQL alone the result is
			// "e.type_element = '0'". This assumes SqlAddWhere is empty before these lines run.
			if((TypeToShow & ElementsType.SQL) > 0) browse.SqlAddWhere += "OR e.type_element = '0'";
			if((TypeToShow & ElementsType.Calculs) > 0) browse.SqlAddWhere += "OR e.type_element = '1'";
			if(browse.SqlAddWhere.Length > 0) browse.SqlAddWhere = browse.SqlAddWhere.Substring(3);

			// Runs once an edit form has been built, so that form can be switched to read-only.
			browse.EventApresModification += new PEventArpreConstructeur(browse_EventApresModification);
		}
		/// <summary>
		/// gestion du mode readonly
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void browse_EventApresModification(object sender, EventRecord e)
		{
			// Both known edit form types are locked when the row cannot be modified; any other
			// control is left as it is.
			if(!CanModify())
			{
				if(e.CtrlModif is SQLElementsModif)
					((SQLElementsModif)e.CtrlModif).SetReadOnly();
				else if(e.CtrlModif is OperationElementsModif)
					((OperationElementsModif)e.CtrlModif).SetReadOnly();
			}
		}

		/// <summary>
		/// importe un element
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vButtonImport_Click(object sender, EventArgs e)
		{
			ElementImportForm f = new ElementImportForm();
			f.Owner = this;
			// The list is regenerated when the import form hands control back to this window.
			f.ApresParentReactive += new EventHandler(Import_ImportFini);
			f.ShowOwned();			
		}

		/// <summary>
		/// apres import regénération de la liste
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Import_ImportFini(object sender, EventArgs e)
		{
			browse.GeneListe();
		}

		/// <summary>
		/// Peut-on modifier le champ sélectionné ?
		/// </summary>
		/// <returns></returns>
		private bool CanModify()
		{
			// A row is editable only when its third custom column is 0 and the current rights
			// contain ManagedReport_ManageReportElements.
			if(browse.SelectValide())
				return Convert.ToInt32(browse.GetCustomData(2)) == 0 && SGBDM.Replicateur.CurrentRights.ContainsAll(
					CSTRights.ManagedReport_ManageReportElements);
			else
				return false;
		}

		private void browse_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!browse.SelectValide())
			{
				vButtonModify.Enabled = false;
				vButtonDelete.Enabled = false;
			}
			else
			{
				// Modify stays enabled even for protected rows, so they can still be opened for
				// viewing.
				vButtonModify.Enabled = true;
				if(this.CanModify())
				{
					vButtonModify.ButtonTemplate = VButtonTemplateType.Modify;
					vButtonDelete.Enabled = true;
				}
				else
				{
					// The same button opens the form in See mode, and the read-only switch in
					// browse_EventApresModification applies.
					vButtonModify.ButtonTemplate = VButtonTemplateType.See;
					vButtonDelete.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only during an explicit dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne pas modifier
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Listes.ORecherche oRecherche1 = new Listes.ORecherche();
			this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.vLabelVariante = new MelnoBex.VLabel();
            this.avEnumVariante = new AvComboBoxEnum();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(528, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Location = new System.Drawing.Point(8, 252);
            this.vSeparator2.Size = new System.Drawing.Size(584, 10);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(528, 40);
            this.vLabelTxt.Text = "Un élément d\'édition est une \"brique\" qui vous permet de construire une édition su" +
                "r-mesure à partir des données de la base.";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(517, 266);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(420, 266);
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.Location = new System.Drawing.Point(7, 266);
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vButtonModify.Location = new System.Drawing.Point(88, 266);
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Location = new System.Drawing.Point(169, 266);
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "EditionType";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(584, 194);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(576, 168);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.BSelect = this.vButtonSelect;
            oRecherche1.ColonneRecherche = this.browseColumnHeader2;
            oRecherche1.OrdreCroissant = false;
            this.browse.ColonnesRecherche.Add(oRecherche1);
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader2,
            this.browseColumnHeader4,
            this.browseColumnHeader1,
            this.browseColumnHeader3});
            this.browse.SauveIcone = true;
            this.browse.Size = new System.Drawing.Size(576, 168);
            this.browse.SqlAddColSelect = "e.xml_def, e.type_element, e.original";
            this.browse.SqlAddTable = "mr_element AS e";
            this.browse.SqlChampDeReference = "e.no_mr_element";
            this.browse.SupportLocalization = true;
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "MReportDesigner.UI.SQLElementsModif, MReportDesigner";
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "libelle";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ImageIndex = 1;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Nom de la donnée";
            this.browseColumnHeader2.Width = 200;
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "loc_titre";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.FormatChamp = Listes.ColumnCasing.Upper;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Abréviation";
            this.browseColumnHeader1.Width = 100;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "loc_legend";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Légende";
            this.browseColumnHeader3.Width = 400;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ChampSQL = "uid";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader4.FormatChamp = Listes.ColumnCasing.Normal;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.InfoToolTip = "Numéro d\'identification unique";
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "GUID";
            this.browseColumnHeader4.Width = 0;
            // 
            // vLabelVariante
            // 
            this.vLabelVariante.AutoSize = true;
            this.vLabelVariante.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelVariante.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelVariante.Location = new System.Drawing.Point(142, 56);
            this.vLabelVariante.Name = "vLabelVariante";
            this.vLabelVariante.Size = new System.Drawing.Size(55, 13);
            this.vLabelVariante.TabIndex = 1;
            this.vLabelVariante.Text = "Variante : ";
            this.vToolTip.SetToolTip(this.vLabelVariante, "");
            this.vLabelVariante.Visible = false;
            // 
            // avEnumVariante
            // 
            this.avEnumVariante.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avEnumVariante.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avEnumVariante.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avEnumVariante.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avEnumVariante.DropDownWidth = 150;
            this.avEnumVariante.Enumeration = "VReport.Constantes.VReportAgregatMode, VReport";
            this.avEnumVariante.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avEnumVariante.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avEnumVariante.FormattingEnabled = true;
            this.avEnumVariante.Location = new System.Drawing.Point(204, 52);
            this.avEnumVariante.Name = "avEnumVariante";
            this.avEnumVariante.Size = new System.Drawing.Size(169, 21);
            this.avEnumVariante.TabIndex = 6010;
            this.vToolTip.SetToolTip(this.avEnumVariante, "");
            this.avEnumVariante.Visible = false;
            // 
            // ElementsManager
            // 
            this.ClientSize = new System.Drawing.Size(600, 301);
            this.Controls.Add(this.avEnumVariante);
            this.Controls.Add(this.vLabelVariante);
            this.Intro = "Un élément d\'édition est une \"brique\" qui vous permet de construire une édition su" +
                "r-mesure à partir des données de la base.";
            this.MinimumSize = new System.Drawing.Size(608, 325);
            this.Name = "ElementsManager";
            this.Picture = "EditionType";
            this.Rights = IOLicence.CSTRights.ManagedReport_ManageReportElements;
            this.Text = "Fenêtre des éléments d\'édition";
            this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.Controls.SetChildIndex(this.vButtonModify, 0);
            this.Controls.SetChildIndex(this.vButtonDelete, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vTabControl, 0);
            this.Controls.SetChildIndex(this.vLabelVariante, 0);
            this.Controls.SetChildIndex(this.avEnumVariante, 0);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}

	/// <summary>
	/// Fenêtre des éléments SQL
	/// </summary>
	public class SQLElementsManager : ElementsManager
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public SQLElementsManager() : base(ElementsType.SQL)
		{
			
		}
	}

	/// <summary>
	/// Fenêtre des éléments de calcul
	/// </summary>
	public class OperationElementsManager : ElementsManager
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public OperationElementsManager() : base(ElementsType.Calculs)
		{
			
		}
	}
}
