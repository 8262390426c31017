/*
 * Provides a list window for mapping tables, in which each row pairs a code held in a supplier's
 * referencier with a local record, along with one subclass per mapped table. The base RefMappage
 * sets up a four-column browse (supplier, referencier, code, local value). On UpdateIU it calls
 * SetHandledCategorySpecifics, which each subclass overrides to set the SQL joins, the key column,
 * the code column and the DataRef field names. Filtre limits the rows to one referencier number
 * and stores it. The create, modify and delete events then pass the shared DataRef to the
 * SaisieRef entry form as the browse context, so Filtre should run before those events.
 */
using System;
using IOLicence;
using Parametre;
using Listes;
using Browse;
using ObnoTor;
using RepClient;
using LoadResources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RepGestionSQL;
using MelnoBex;
using AvControl;
using DalvaFen;
using InfosReaders;
using AvTextBox;
using TemplateRecord;
using NetworkLayer;
using LienSGBDM;
using Templates;
using TemplateObjet;

namespace Referencier.TableRef
{
	/// <summary>
	/// Describes the mapping being edited, for the entry form: the mapping table, its code and id
	/// column names, the search table, and the current referencier number. Every field stays empty
	/// or None until a subclass hook and Filtre fill it.
	/// </summary>
	public class DataRef
	{
		public string No_Referencier = "";
		public string Table = "";
		public AvRechFile.table TableRecherche = AvRechFile.table.None;
		public string Code = "";
		public string IdTable = "";
	}

	/// <summary>
	/// Base window for all mapping lists. On its own it sets no table query, so a subclass must
	/// override SetHandledCategorySpecifics.
	/// </summary>
	public class RefMappage : ManagingWindow
	{
		protected Browse.BrowseColumnHeader bFournisseur;
		protected Browse.BrowseColumnHeader bReferencier;
		protected Browse.BrowseColumnHeader bChamp;
		protected Browse.BrowseColumnHeader bRef;
		/// <summary>
		/// The last non-null filter value, copied into _DataRef each time a browse event fires.
		/// </summary>
		private string _No_Param_Referencier = "";
		/// <summary>
		/// A single instance for the whole window. The same object is handed to every create,
		/// modify or delete event.
		/// </summary>
		protected DataRef _DataRef = new DataRef();

		private System.ComponentModel.IContainer components = null;
	
		public RefMappage()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}

		/// <summary>
		/// Left empty here. Subclasses set the window text, the browse query and the _DataRef
		/// fields in it.
		/// </summary>
		protected virtual void SetHandledCategorySpecifics()
		{
		}

		public override void UpdateIU(UserConfort UserConfort)
		{
			// When the designer hosts the form, this returns before both the base refresh and the
			// subclass setup, so the designer runs no translation or query configuration.
			if (Parametre.Params.DesignMode) return;
			base.UpdateIU(UserConfort);
			// Runs after base.UpdateIU, so the values set by the subclass are the last ones
			// applied.
			SetHandledCategorySpecifics();
		}

		/// <summary>
		/// Wired to the creation, modification and deletion events alike. If Filtre has never
		/// received a value, No_Referencier is passed as an empty string.
		/// </summary>
		private void browse_EventCreation(object sender, Listes.BrowseEventDataArgs e)
		{
			_DataRef.No_Referencier = _No_Param_Referencier;
			e.BrowseContext = _DataRef;
		}

		public override void Filtre(object Filtre) 
		{
			// A null filter leaves both the previous where clause and the stored number unchanged.
			// A non-null value that is not a string throws InvalidCastException at the cast.
			if(Filtre!=null) 
			{
				// Single quotes are doubled so the value stays inside the SQL literal. For
				// example, AB'1 gives r.no_param_referencier = 'AB''1'. The "r" alias must match
				// the alias each subclass gives its mapping table.
				browse.SqlAddWhere=string.Format("r.no_param_referencier = '{0}'", ((string)Filtre).Replace("'", "''"));
                _DataRef.No_Referencier = (string)Filtre;
                _No_Param_Referencier = _DataRef.No_Referencier;
			}	
		}

		/// <summary>
		/// Disposes the designer container before the base class cleans up the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.bFournisseur = new Browse.BrowseColumnHeader();
			this.bReferencier = new Browse.BrowseColumnHeader();
			this.bChamp = new Browse.BrowseColumnHeader();
			this.bRef = new Browse.BrowseColumnHeader();
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
			this.vTabControl.SuspendLayout();
			this.vTabPageMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// vSeparator1
			// 
			this.vSeparator1.Size = new System.Drawing.Size(454, 16);
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vSeparator2
			// 
			this.vSeparator2.Size = new System.Drawing.Size(510, 16);
			this.vToolTip.SetToolTip(this.vSeparator2, "");
			// 
			// vLabelTxt
			// 
			this.vLabelTxt.Size = new System.Drawing.Size(446, 40);
			this.vLabelTxt.Text = "";
			this.vToolTip.SetToolTip(this.vLabelTxt, "");
			// 
			// vButtonClose
			// 
			this.vButtonClose.Location = new System.Drawing.Point(443, 249);
			this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
			// 
			// vButtonSelect
			// 
			this.vButtonSelect.Location = new System.Drawing.Point(346, 249);
			this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l'élément");
			// 
			// btnCreate
			// 
			this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
			// 
			// btnModify
			// 
			this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l'enregistrement actuellement sélectionné");
			// 
			// btnDelete
			// 
			this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l'enregistrement actuellement sélectionné");
			// 
			// vPictureBox
			// 
			this.vPictureBox.ImageFromIconPack = "ParamCategorie";
			this.vToolTip.SetToolTip(this.vPictureBox, "");
			// 
			// vTabControl
			// 
			this.vTabControl.Size = new System.Drawing.Size(510, 177);
			this.vToolTip.SetToolTip(this.vTabControl, "");
			// 
			// vTabPageMain
			// 
			this.vTabPageMain.Size = new System.Drawing.Size(502, 151);
			this.vToolTip.SetToolTip(this.vTabPageMain, "");
			// 
			// browse
			// 
			this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bFournisseur,
            this.bReferencier,
            this.bChamp,
            this.bRef});
			this.browse.Rights = IOLicence.CSTRights.Ref_Importation;
			this.browse.Size = new System.Drawing.Size(502, 151);
			this.browse.TailleHeader = 20;
			this.browse.Tailleligne = 18;
			this.browse.TailleSupHeader = 20;
			this.vToolTip.SetToolTip(this.browse, "");
			this.browse.TypeFormSaisie = "Referencier.TableRef.SaisieRef, Referencier";
			this.browse.EventModification += new Listes.EventData(this.browse_EventCreation);
			this.browse.EventCreation += new Listes.EventData(this.browse_EventCreation);
			this.browse.EventSuppression += new Listes.EventData(this.browse_EventCreation);
			// 
			// bFournisseur
			// 
			this.bFournisseur.ChampSQL = "f.nom";
			this.bFournisseur.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bFournisseur.ColForeColor = System.Drawing.Color.Black;
			this.bFournisseur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bFournisseur.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bFournisseur.IconPackImg = null;
			this.bFournisseur.ListView = this.browse;
			this.bFournisseur.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bFournisseur.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bFournisseur.Text = "Founisseurs";
			this.bFournisseur.Width = 90;
			// 
			// bReferencier
			// 
			this.bReferencier.ChampSQL = "pr.libelle";
			this.bReferencier.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReferencier.ColForeColor = System.Drawing.Color.Black;
			this.bReferencier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReferencier.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bReferencier.IconPackImg = null;
			this.bReferencier.ListView = this.browse;
			this.bReferencier.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bReferencier.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReferencier.Text = "Référenciers";
			this.bReferencier.Width = 90;
			// 
			// bChamp
			// 
			this.bChamp.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bChamp.ColForeColor = System.Drawing.Color.Black;
			this.bChamp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bChamp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bChamp.IconPackImg = null;
			this.bChamp.ListView = this.browse;
			this.bChamp.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bChamp.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bChamp.Text = "Champs dans le référencier";
			this.bChamp.Width = 157;
			// 
			// bRef
			// 
			this.bRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bRef.ColForeColor = System.Drawing.Color.Black;
			this.bRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bRef.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bRef.IconPackImg = null;
			this.bRef.ListView = this.browse;
			this.bRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bRef.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bRef.Width = 102;
			// 
			// RefMappage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(526, 286);
			this.Intro = "";
			this.Name = "RefMappage";
			this.Picture = "ParamCategorie";
			this.Rights = IOLicence.CSTRights.Ref_Write;
			this.Text = "RefMappage";
			this.vToolTip.SetToolTip(this, "");
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
			this.vTabControl.ResumeLayout(false);
			this.vTabPageMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Mapping window for the ref_categorie1 table, linked to categorie1 records.
	/// </summary>
	public class RefCategorie1 : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			// All four category windows share this title, and only the Intro names the configured
			// category.
			this.Text = LoadPack.Translate("Mappage des catégories");
			Intro = LoadPack.StringFormat("Gérer ici les mappages des catégories '{0}'.", CurrentUser.Params.Comportement.Categorie1);
			// The aliases are fixed: "r" is used by Filtre and bChamp, while "pr" and "f" match
			// the ChampSQL set in the designer for the referencier and supplier columns. The left
			// joins keep a mapping row even when its referencier, supplier or category is missing.
			browse.SqlAddTable = "ref_categorie1 AS r " + 
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN categorie1 AS c ON(r.no_categorie1 = c.no_categorie1)";
			// Names the row key, the same column stored below in _DataRef.IdTable.
			browse.SqlChampDeReference = "no_ref_categorie1";
			bChamp.ChampSQL = "r.code_categorie1";
			// The alias array must name the join alias of the local table ("c"), so that bRef
			// formats the category columns from that table.
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Categorie1, new string[]{"c"});
			// Code, Table and IdTable must name the columns of the same table used in SqlAddTable,
			// because the entry form receives them through _DataRef.
			_DataRef.Code = "code_categorie1";
			_DataRef.Table = "ref_categorie1";
			_DataRef.TableRecherche = AvRechFile.table.Catégorie1;
			_DataRef.IdTable = "no_ref_categorie1";
		}
	} // class

	/// <summary>
	/// Same setup as RefCategorie1, applied to ref_categorie2 and categorie2.
	/// </summary>
	public class RefCategorie2 : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			this.Text = LoadPack.Translate("Mappage des catégories");
			// The Categorie2 name is read when UpdateIU runs, so each refresh picks up any change
			// to it.
			Intro = LoadPack.StringFormat("Gérer ici les mappages des catégories '{0}'.", CurrentUser.Params.Comportement.Categorie2);
			browse.SqlAddTable = "ref_categorie2 AS r " + 
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN categorie2 AS c ON(r.no_categorie2 = c.no_categorie2)";
			browse.SqlChampDeReference = "no_ref_categorie2";
			bChamp.ChampSQL = "r.code_categorie2";
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Categorie2, new string[]{"c"});
			_DataRef.Code = "code_categorie2";
			_DataRef.Table = "ref_categorie2";
			_DataRef.TableRecherche = AvRechFile.table.Catégorie2;
			_DataRef.IdTable = "no_ref_categorie2";
		}
	} // class

	/// <summary>
	/// Same setup for ref_categorie3 and categorie3.
	/// </summary>
	public class RefCategorie3 : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			this.Text = LoadPack.Translate("Mappage des catégories");
			Intro = LoadPack.StringFormat("Gérer ici les mappages des catégories '{0}'.", CurrentUser.Params.Comportement.Categorie3);
			browse.SqlAddTable = "ref_categorie3 AS r " + 
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN categorie3 AS c ON(r.no_categorie3 = c.no_categorie3)";
			browse.SqlChampDeReference = "no_ref_categorie3";
			bChamp.ChampSQL = "r.code_categorie3";
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Categorie3, new string[]{"c"});
			_DataRef.Code = "code_categorie3";
			_DataRef.Table = "ref_categorie3";
			_DataRef.TableRecherche = AvRechFile.table.Catégorie3;
			_DataRef.IdTable = "no_ref_categorie3";
		}
	} // class

	/// <summary>
	/// Same setup for ref_categorie4 and categorie4.
	/// </summary>
	public class RefCategorie4 : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			this.Text = LoadPack.Translate("Mappage des catégories");
			Intro = LoadPack.StringFormat("Gérer ici les mappages des catégories '{0}'.", CurrentUser.Params.Comportement.Categorie4);
			browse.SqlAddTable = "ref_categorie4 AS r " + 
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN categorie4 AS c ON(r.no_categorie4 = c.no_categorie4)";
			browse.SqlChampDeReference = "no_ref_categorie4";
			bChamp.ChampSQL = "r.code_categorie4";
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Categorie4, new string[]{"c"});
			_DataRef.Code = "code_categorie4";
			_DataRef.Table = "ref_categorie4";
			_DataRef.TableRecherche = AvRechFile.table.Catégorie4;
			_DataRef.IdTable = "no_ref_categorie4";
		}
	} // class

	/// <summary>
	/// Maps referencier codes to collection records. The Intro is a fixed translated text with no
	/// configured name.
	/// </summary>
	public class RefCollection : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			this.Text = LoadPack.Translate("Mappage des collections");
			Intro = LoadPack.Translate("Gérer ici les mappages des collections.");
			browse.SqlAddTable = "ref_collection AS r " + 
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN collection AS c ON(r.no_collection = c.no_collection)";
			browse.SqlChampDeReference = "no_ref_collection";
			bChamp.ChampSQL = "r.code_collection";
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Collection, new string[]{"c"});
			_DataRef.Code = "code_collection";
			_DataRef.Table = "ref_collection";
			_DataRef.TableRecherche = AvRechFile.table.Collection;
			_DataRef.IdTable = "no_ref_collection";
		}
	} // class

	/// <summary>
	/// Maps referencier codes to magasin records.
	/// </summary>
	public class RefMagasin : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			this.Text = LoadPack.Translate("Mappage des magasins");
			Intro = LoadPack.Translate("Gérer ici les mappages des magasins.");
			// Unlike the other windows, this one aliases the local table "mag", so the alias array
			// passed to ForceFormat below is "mag" as well.
			browse.SqlAddTable = "ref_magasin AS r " +
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN magasin AS mag ON(r.no_magasin = mag.no_magasin)";
			browse.SqlChampDeReference = "no_ref_magasin";
			bChamp.ChampSQL = "r.code_magasin";
			// The alias array must stay in step with the "mag" alias in SqlAddTable, otherwise
			// bRef would refer to an alias the query does not define.
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Magasin, new string[] { "mag" });
			_DataRef.Code = "code_magasin";
			_DataRef.Table = "ref_magasin";
			_DataRef.TableRecherche = AvRechFile.table.Magasin;
			_DataRef.IdTable = "no_ref_magasin";
		}
	} // class

	/// <summary>
	/// Maps referencier codes to marque records, following the category pattern with the alias "c".
	/// </summary>
	public class RefMarque : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			this.Text = LoadPack.Translate("Mappage des marques");
			Intro = LoadPack.Translate("Gérer ici les mappages des marques.");
			browse.SqlAddTable = "ref_marque AS r " +
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN marque AS c ON(r.no_marque = c.no_marque)";
			browse.SqlChampDeReference = "no_ref_marque";
			bChamp.ChampSQL = "r.code_marque";
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Marque, new string[]{"c"});
			_DataRef.Code = "code_marque";
			_DataRef.Table = "ref_marque";
			_DataRef.TableRecherche = AvRechFile.table.Marque;
			_DataRef.IdTable = "no_ref_marque";
		}
	} // class

	/// <summary>
	/// Maps referencier codes to sous_famille records.
	/// </summary>
	public class RefRFS : RefMappage
	{
		protected override void SetHandledCategorySpecifics()
		{
			this.Text = LoadPack.Translate("Mappage des sous-familles");
			Intro = LoadPack.Translate("Gérer ici les mappages des sous-familles.");
			// The mapping table is ref_sous_famille, and the same prefix is used for the key, the
			// code column and the _DataRef fields below.
			browse.SqlAddTable = "ref_sous_famille AS r " +
				"LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) " +
				"LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) " +
				"LEFT JOIN sous_famille AS c ON(r.no_sous_famille = c.no_sous_famille)";
			browse.SqlChampDeReference = "no_ref_sous_famille";
			bChamp.ChampSQL = "r.code_sous_famille";
			// Formats bRef as a sous-famille column taken from the alias "c".
			AutoFormat.ForceFormat(bRef, FormatHeaderType.Sous_famille, new string[]{"c"});
			_DataRef.Code = "code_sous_famille";
			_DataRef.Table = "ref_sous_famille";
			_DataRef.TableRecherche = AvRechFile.table.Sous_famille;
			_DataRef.IdTable = "no_ref_sous_famille";
		}
	} // class

} // Namespace
