/*
 * A lookup text box built on AvRecherche that is bound to one of a fixed list of database tables.
 * Assigning TableToUse runs Init, which calls ResetTable and then fills in the hidden base
 * settings for the chosen table: the displayed field, the reference column, the table expression,
 * and for some tables extra browse columns, SQL additions or a formatting procedure. Because the
 * setter always calls Init, anything written directly to Champ, Table and the like before
 * TableToUse is set is overwritten. When the control loads at run time for stores, suppliers or
 * brands, a background query counts the rows that pass the front-end filter. If there is exactly
 * one, the control selects it and locks text entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using ExtractionWindow;
using DesignProgress;

namespace AvTextBox
{
	/// <summary>
	/// The base AvRecherche class does the searching. This subclass only picks which table it
	/// searches and how the results are shown.
	/// </summary>
	public class AvRechFile : AvRecherche
	{
		/// <summary>
		/// None is explicitly -1, so Catégorie1 is 0 and each later member is one more than the one
		/// before it. Inserting a member shifts the numbers of everything after it. None has no
		/// case in Init, so choosing it applies only the reset.
		/// </summary>
		public enum table
		{
			None = -1,
			Catégorie1, 
			Catégorie2,
			Catégorie3,
			Catégorie4,
			Collection,
			Etiquette,
			EtiquetteClient,
			Fournisseur,
			Groupe_Magasins,
			Grille_tailles,
			Groupe_tailles,
			GroupeTaxes,
			Inventaire,
			Marque,
			Magasin,
			Membre,
			Monnaie,
			Mouvement,
			Niveau1,
			Niveau2,
			Niveau3,
			Niveau4,
			Pays,
			Reglement,
			Saison,
			SecteurCom,
			Société,
			Sous_famille,
			Thème,
			TypeClaviers,
			Vendeur,
			TypeCarte,
			ClaviersTactiles,
			Replicateurs,
			Profils,
			PlanSolde,
			GrilleNiveau1,
			GrilleNiveau2,
			GrilleNiveau3,
			GrilleNiveau4,
			Mailing,
			PlanAchat,
			SitesInternet,
			Referencier,
			Modele,
			Canevas,
			LibTaille,
			Transporteurs,
			MagasinTrac,
			MagasinTrad,
			Banque,
			CompteBanque,
			FamilleClient,
			TypeReglementEcheancier,
			TypeCartePrePayee,
			Alerte,
		}

		/// <summary>
		/// Utilisation de la propriété TableToUse 
		/// </summary>
		[DefaultValue(table.None)]
		[Browsable(true)]
		[Category("Données")]
		[Description("Renseigne la table sur laquelle travailler.")]
		public table TableToUse
		{
			// Returns the stored choice only. The table settings it stands for live in the base
			// properties that Init filled in.
			get { return _TableToUse;}
			set {
				_TableToUse = value;
				// Init runs on every assignment, including a repeat of the same value and the
				// assignment the designer writes when a form loads.
				Init(); 
			}
		}
		/// <summary>
		/// The initial value matches the DefaultValue attribute, so the designer does not serialize
		/// a control that was left at None.
		/// </summary>
		private table _TableToUse = table.None ;

		#region Gestion des propriétés

		/// <summary>
		/// Renseigne la variable du BaseModifier.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string BaseModifier
		{
			// This property hides the base one with new, only so it can be taken off the property
			// grid and kept out of designer code. Its value comes from Init through TableToUse.
			get { return base.BaseModifier; }
			set { base.BaseModifier = value; }
		}

		/// <summary>
		/// Renseigne la variable du Champ.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Champ
		{
			// Hidden from the designer for the same reason as BaseModifier. Init sets it from the
			// table choice.
			get { return base.Champ; }
			set { base.Champ = value; }
		}

		/// <summary>
		/// Renseigne la variable du RefInterne.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string RefInterne
		{
			// Hidden from the designer. Init sets it to the key column that identifies the chosen
			// row.
			get { return base.RefInterne; }
			set { base.RefInterne = value; }
		}

		/// <summary>
		/// Renseigne la variable du Table.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Table
		{
			// Hidden from the designer. Init sets it, and in some cases it is a full table
			// expression with an alias or a join, not a bare table name.
			get { return base.Table; }
			set { base.Table = value; }
		}
		#endregion

		/// <summary>
		/// Only the designer-style initialization runs here. Table settings are applied later, when
		/// TableToUse is assigned.
		/// </summary>
		public AvRechFile()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets the colours of the inherited search button and text field and hooks the Load
		/// handler that does the single-row auto-selection.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AvRechFile
			//
			this.vBRecherche.ForeColor = SystemColors.WindowText;
			this.vSaisieText.BackColor_ligne2 = Color.White;
			this.vSaisieText.ForeColor = SystemColors.WindowText;
			this.Name = "AvRechFile";
			this.Load += new EventHandler(this.AvRechFile_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Applies the settings for _TableToUse. Most cases set four values: BaseModifier, Champ,
		/// RefInterne and Table. Cases that browse without a BaseModifier also add their own
		/// columns and set SqlAddTable and SqlChampDeReference.
		/// </summary>
		private void Init()
		{
			// The reset comes first, so each case starts from base defaults and not from the
			// previous table's values.
			this.ResetTable();
			switch (_TableToUse)
			{
				// Alerte is the only case that sets both a BaseModifier and SqlAddTable.
				case table.Alerte:
					BaseModifier = "StockIdeal.Alertes, StockIdeal";
					Champ = "libelle";
					RefInterne = "no_alerte";
					SqlAddTable = "alerte";
					Table = "alerte";
					break;
				case table.Catégorie1:
					this.BaseModifier = "BaseSetup.ParamCategorie1,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_categorie1";
					this.Table = "categorie1";
					break;
				case table.Catégorie2:
					this.BaseModifier = "BaseSetup.ParamCategorie2,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_categorie2";
					this.Table = "categorie2";
					break;
				case table.Catégorie3:
					this.BaseModifier = "BaseSetup.ParamCategorie3,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_categorie3";
					this.Table = "categorie3";
					break;
				case table.Catégorie4:
					this.BaseModifier = "BaseSetup.ParamCategorie4,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_categorie4";
					this.Table = "categorie4";
					break;
				case table.ClaviersTactiles:	
					Champ = "libelle";
					BaseModifier = "GestionVte.Tactile.ClaviersTactile, GestionVte";
					RefInterne = "no_clavierstactile";
					Table = "clavierstactile";
					break;
				case table.Collection:
					this.BaseModifier = "BaseSetup.ParamCollections,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_collection";
					this.Table = "collection";
					break;
				case table.Etiquette:
					this.BaseModifier = "BaseSetup.ParamEtiquettes,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_etiquette";
					this.Table = "etiquette";
					// The enum value is turned into its integer and quoted as a string. For an
					// enum value n this gives "AND TypeEtiquette = 'n'", which restricts the
					// shared etiquette table to article labels.
					this.SQLAddCondition = string.Format("AND TypeEtiquette = '{0}'", Convert.ToInt32(TypeEtiquette.Article).ToString());
					break;
				// Uses the same table, fields and BaseModifier as Etiquette. Only the
				// TypeEtiquette condition differs, which keeps client labels separate from article
				// labels.
				case table.EtiquetteClient:
					this.BaseModifier = "BaseSetup.ParamEtiquettes,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_etiquette";
					this.Table = "etiquette";
					this.SQLAddCondition = string.Format("AND TypeEtiquette = '{0}'", Convert.ToInt32(TypeEtiquette.Client).ToString());
					break;
				case table.Fournisseur:
					this.BaseModifier = "BaseSetup.ParamFournisseurs,BaseSetup";
					// The field and key are prefixed with the table name, which keeps them
					// unambiguous when other SQL is joined to the table.
					this.Champ = "fournisseur.nom";
					this.RefInterne = "fournisseur.no_fournisseur";
					this.Table = "fournisseur";
					break;
				case table.Grille_tailles:
					BaseModifier = "BaseSetup.ParamGT,BaseSetup";
					Champ = "libelle";
					RefInterne = "no_grille_taille";
					Table = "grille_taille";
					break;
				case table.Groupe_Magasins:
					// With BaseModifier left empty, this case describes its own browse list: one
					// "Libellé" column 140 wide, read from the libelle field.
					Browse.BrowseColumnHeader cBC = new Browse.BrowseColumnHeader();
					cBC.Text = "Libellé";
					cBC.Width = 140;
					cBC.ChampSQL = "libelle";
					this.Columns.Add(cBC);
					SqlAddTable = "groupe_magasins";
					SqlChampDeReference = "no_groupe_magasins";
					BaseModifier = "";
					Champ = "libelle";
					RefInterne = "no_groupe_magasins";
					Table = "groupe_magasins";
					break;
				case table.GrilleNiveau1:
					this.Champ = "libelle";
					this.BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau1, BaseSetup";
					this.RefInterne = "no_grilleniveau1";
					this.Table = "grilleniveau1";
					break;
				case table.GrilleNiveau2:
					this.Champ = "libelle";
					this.BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau2, BaseSetup";
					this.RefInterne = "no_grilleniveau2";
					this.Table = "grilleniveau2";
					break;
				case table.GrilleNiveau3:
					this.Champ = "libelle";
					this.BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau3, BaseSetup";
					this.RefInterne = "no_grilleniveau3";
					this.Table = "grilleniveau3";
					break;
				case table.GrilleNiveau4:
					this.Champ = "libelle";
					this.BaseModifier = "BaseSetup.AideSaisie.GrilleNiveau4, BaseSetup";
					this.RefInterne = "no_grilleniveau4";
					this.Table = "grilleniveau4";
					break;
				case table.Groupe_tailles:
					BaseModifier = "BaseSetup.ParamGroupeTaille, BaseSetup";
					Champ = "libelle";
					RefInterne = "no_groupe_taille";
					Table = "groupe_taille";
					break;
				case table.GroupeTaxes:
					BaseModifier = "BaseSetup.ParamTaxes, BaseSetup"; 
					Champ = "libelle"; 
					RefInterne = "no_groupe_taxe"; 
					Table = "groupe_taxe";
					break;
				case table.Inventaire:
					// The inventory list shows a date column, formatted as a date, before the
					// label.
					Browse.BrowseColumnHeader cBCDate = new Browse.BrowseColumnHeader();
					cBCDate.Text = "Date";
					cBCDate.Width = 100;
					cBCDate.ChampSQL = "date";
					cBCDate.FormatChamp = Listes.ColumnCasing.Date;
					this.Columns.Add(cBCDate);
					Browse.BrowseColumnHeader cBCLibelle = new Browse.BrowseColumnHeader();
					cBCLibelle.Text = "Libellé";
					cBCLibelle.Width = 140;
					cBCLibelle.ChampSQL = "libelle";
					this.Columns.Add(cBCLibelle);
					SqlAddTable = "invent";
					SqlChampDeReference = "no_invent";
					// The COMMITED enum is cast to int and inserted unquoted. For a value n this
					// gives "state <> n", so committed inventories are left out of the list.
					SqlAddWhere = string.Format("state <> {0}", (int)InventaireStates.COMMITED);
					BaseModifier = ""; 
					Champ = "libelle"; 
					RefInterne = "no_invent";
					Table = "invent";
					break;
				case table.LibTaille:
					Browse.BrowseColumnHeader cBCTaille = new Browse.BrowseColumnHeader();
					cBCTaille.Text = "Taille";
					cBCTaille.Width = 100;
					// This column reads two fields, ordre and libelle, and PTaille formats them.
					// SqlAddOrder below sorts the rows by ordre rather than by label.
					cBCTaille.ChampSQL = "ordre, libelle";
					cBCTaille.FormatChamp = Listes.ColumnCasing.StringOrdre;
					cBCTaille.procStyle = new DalvaFen.ProcedureFormatage.PTransform(ProcedureFormatage.PTaille);
					this.Columns.Add(cBCTaille);
					SqlAddTable = "libtaille";
					SqlChampDeReference = "no_libtaille";
					BaseModifier = "";
					Champ = "libelle";
					RefInterne = "no_libtaille";
					Table = "libtaille";
					SqlAddOrder = "ordre";
					break;
				case table.Banque:
					// The table is aliased b, so the field and key must carry the same prefix.
					Champ = "b.nom";
					BaseModifier = "BaseSetup.ParamBanque, BaseSetup";
					RefInterne = "b.no_banque";
					Table = "banque AS b";
					break;
				case table.CompteBanque:
					Champ = "cb.nom"; 
					BaseModifier = "BaseSetup.ParamCompteBanque, BaseSetup";
					RefInterne = "cb.no_comptebanque";
					Table = "comptebanque AS cb";
					break;
				case table.MagasinTrac:
					// The store field list is built for the alias "mag". Every occurrence of the
					// text "no_magasin" is then replaced with "no_magasinc", so the list matches
					// the key column of the view used here.
					Champ = ProcedureFormatage.ChampSqlMagasin("mag"); Champ = Champ.Replace("no_magasin", "no_magasinc");
					ProStyle = new DalvaFen.ProcedureFormatage.PTransform(ProcedureFormatage.PMagasin);
					BaseModifier = "BaseSetup.ParamMagasinsc, BaseSetup";
					RefInterne = "mag.no_magasinc";
					Table = "_view_magasinc AS mag";
					break;
				case table.MagasinTrad:
					// Same as MagasinTrac, but every "no_magasin" becomes "no_magasind" to match
					// the other view.
					Champ = ProcedureFormatage.ChampSqlMagasin("mag"); Champ = Champ.Replace("no_magasin", "no_magasind");
					ProStyle = new DalvaFen.ProcedureFormatage.PTransform(ProcedureFormatage.PMagasin);
					BaseModifier = "BaseSetup.ParamMagasinsd, BaseSetup";
					RefInterne = "mag.no_magasind";
					Table = "_view_magasind AS mag";
					break;
				case table.Magasin:
					// Unlike the two views above, the plain store table keeps the generated field
					// list unchanged.
					Champ = ProcedureFormatage.ChampSqlMagasin("mag");
					ProStyle = new DalvaFen.ProcedureFormatage.PTransform(ProcedureFormatage.PMagasin);
					BaseModifier = "BaseSetup.ParamMagasins, BaseSetup";
					RefInterne = "mag.no_magasin";
					Table = "magasin AS mag ";
					break;
				case table.Mailing:
					this.Champ = "libelle";
					this.BaseModifier = "Mailing.ListeMailing, Mailing";
					this.RefInterne = "no_entmail";
					this.Table = "entmail";
					break;
				case table.Marque:
					this.BaseModifier = "BaseSetup.ParamMarques,BaseSetup";
					this.Champ = "marque.nom";
					this.RefInterne = "marque.no_marque";
					this.Table = "marque";
					break;
				case table.Membre:
					// Turns on the base control's pre-search and gives it the field, link column,
					// SQL name and table it uses.
					this.PreActiveRechereche = true;
					this.PreChampRecherche = "champ";
					this.PreLienRecherche = "no_membre";
					this.PreSQLRecherche = "membre";
					this.PreTableRecherche = "re_client";					
					// Two fields are read, and PMembre formats them into one displayed name.
					this.Champ = "nom, prenom";
					this.ProStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PMembre);
					this.BaseModifier = "Clients.ListeClients,Clients";
					this.RefInterne = "no_membre";
					this.Table = "membre";
					// Joins the family table under the alias f, so the conditions and formatting
					// for members can use family columns.
					this.SQLAddJointure = "LEFT JOIN familleclient AS f ON(membre.no_familleclient = f.no_familleclient)";
					break;
				case table.FamilleClient:
					// Shows the family through its members. The join keeps only the member flagged
					// chef, so the nom and prenom come from that member.
					this.Champ = "m.nom, m.prenom";
					this.ProStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PMembre);
					this.BaseModifier = "Clients.ListeClients, Clients";
					this.RefInterne = "f.no_familleclient";
					this.Table = "familleclient AS f LEFT JOIN membre AS m ON(m.no_familleclient = f.no_familleclient AND m.chef)";
					// Filtre is given as a two-item array: the number 0 and the text "chef".
					this.Filtre = new object[2] {0, "chef"};
					break;	
				// BaseModifier is empty, so the two browse columns below define the list: the
				// model code, shown with image 0, and the label.
				case table.Modele:
					BaseModifier = "";
					Champ = "code_modele, libelle";
					RefInterne = "no_modele";
					Table = "modele";
					SqlAddTable = "modele";
					SqlChampDeReference = "no_modele";
					ProStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PModeleOnly);
					Browse.BrowseColumnHeader cBCCodeModele = new Browse.BrowseColumnHeader();
					cBCCodeModele.Text = "Code Modèle";
					cBCCodeModele.Width = 140;
					cBCCodeModele.ChampSQL = "code_modele";
					cBCCodeModele.ImageIndex = 0;
					this.Columns.Add(cBCCodeModele);
					Browse.BrowseColumnHeader cBCLibelleModele = new Browse.BrowseColumnHeader();
					cBCLibelleModele.Text = "Libellé";
					cBCLibelleModele.Width = 140;
					cBCLibelleModele.ChampSQL = "libelle";
					this.Columns.Add(cBCLibelleModele);
					break;
				case table.Monnaie:
					this.BaseModifier = "BaseSetup.ParamMonnaies,BaseSetup";
					this.Champ = "nom";
					this.RefInterne = "no_monnaies";
					this.Table = "monnaies";
					break;
				// Only BaseModifier, RefInterne and Table are set here. Champ stays at whatever
				// ResetTable leaves.
				case table.Mouvement:
					this.BaseModifier = "Mouvements.ListeMouvements,Mouvements";
					this.RefInterne = "no_entcde";
					this.Table = "entcde";
					break;
				case table.Niveau1:
					this.BaseModifier = "BaseSetup.ParamNiveau1,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_niveau1";
					this.Table = "niveau1";
					break;
				case table.Niveau2:
					this.BaseModifier = "BaseSetup.ParamNiveau2,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_niveau2";
					this.Table = "niveau2";
					break;
				case table.Niveau3:
					this.BaseModifier = "BaseSetup.ParamNiveau3,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_niveau3";
					this.Table = "niveau3";
					break;
				case table.Niveau4:
					this.BaseModifier = "BaseSetup.ParamNiveau4,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_niveau4";
					this.Table = "niveau4";
					break;
				case table.Pays:
					Browse.BrowseColumnHeader cBCPays = new Browse.BrowseColumnHeader();
					// ForceFormat fills in the country column header. Its SQL field and formatting
					// procedure are then copied, so the text box shows the same thing as a browse
					// column.
					AutoFormat.ForceFormat(cBCPays, Browse.FormatHeaderType.Pays, "");
					this.Champ = cBCPays.ChampSQL;
					this.ProStyle = cBCPays.procStyle;
					this.BaseModifier = "BaseSetup.ParamPays,BaseSetup";
					this.RefInterne = "no_pays";
					this.Table = "pays";
					break;
				case table.PlanAchat:
					Champ = "libelle";
					BaseModifier = "PlanAchat.PlanDAchat, PlanAchat";
					RefInterne = "no_entplan";
					Table = "entplan";
					break;
				case table.PlanSolde:
					// The sales-plan list shows the label followed by start and end date columns,
					// both formatted as dates.
					Browse.BrowseColumnHeader cBCLibellePlanS = new Browse.BrowseColumnHeader();
					cBCLibellePlanS.Text = "Libellé";
					cBCLibellePlanS.Width = 140;
					cBCLibellePlanS.ChampSQL = "libelle";
					this.Columns.Add(cBCLibellePlanS);
					Browse.BrowseColumnHeader cBCDeb = new Browse.BrowseColumnHeader();
					cBCDeb.Text = "Date de début";
					cBCDeb.Width = 100;
					cBCDeb.ChampSQL = "date_debut";
					cBCDeb.FormatChamp = Listes.ColumnCasing.Date;
					this.Columns.Add(cBCDeb);
					Browse.BrowseColumnHeader cBCFin = new Browse.BrowseColumnHeader();
					cBCFin.Text = "Date de fin";
					cBCFin.Width = 100;
					cBCFin.ChampSQL = "date_fin";
					cBCFin.FormatChamp = Listes.ColumnCasing.Date;
					this.Columns.Add(cBCFin);
					SqlAddTable = "soldeentete";
					SqlChampDeReference = "no_soldeentete";
					BaseModifier = "";
					Champ = "libelle";
					RefInterne = "no_soldeentete";
					Table = "soldeentete";
					break;
				case table.Profils:
					// Profiles are listed and shown by the utilisateur field in a single narrow
					// column.
					Browse.BrowseColumnHeader cBCUtilisateurs = new Browse.BrowseColumnHeader();
					Champ = "utilisateur";
					BaseModifier = "";
					SqlChampDeReference = "no_profil";
					cBCUtilisateurs.Text = "Utilisateur";
					cBCUtilisateurs.Width = 90;
					cBCUtilisateurs.ChampSQL = "utilisateur";
					this.Columns.Add(cBCUtilisateurs);
					SqlAddTable = "profil";
					RefInterne = "no_profil";
					Table = "profil";
					break;
				case table.Referencier:
					Champ = "libelle";
					BaseModifier = "Referencier.Parametrages.ListeReferencier, Referencier";
					RefInterne = "no_param_referencier";
					Table = "param_referencier";
					break;
				case table.Reglement:
					Browse.BrowseColumnHeader cBCReg = new Browse.BrowseColumnHeader();
					// The header is used only for its formatting procedure. Champ is set
					// explicitly to three fields, and the flag field is uppercased in SQL.
					AutoFormat.ForceFormat(cBCReg, Browse.FormatHeaderType.TypeReglement, "");
					Champ = "type_reg, libelle, UPPER(flag)";
					ProStyle = cBCReg.procStyle;
					BaseModifier = "BaseSetup.ParamModeRegl,BaseSetup";
					RefInterne = "no_reglement";
					Table = "reglement";
					break;
				case table.Replicateurs:
					Champ = "url,port";
					BaseModifier = "";
					SqlChampDeReference = "no_rep_replicateur";
					// This case adds to ProStyle with += rather than replacing it. The added
					// delegate passes Datas as the format arguments. For example, {"host", 8080}
					// gives "host:8080", and fewer than two items makes string.Format throw a
					// FormatException.
					ProStyle += new ProcedureFormatage.PTransform(delegate(IParamsValues UserParams, object[] Datas) 
					{ 
						return string.Format("{0}:{1}", Datas); 	
					});
					Browse.BrowseColumnHeader cBCUrl = new Browse.BrowseColumnHeader();
					cBCUrl.Text = "Hôte de connexion"; cBCUrl.Width = 90; cBCUrl.ChampSQL = "url";
					this.Columns.Add(cBCUrl);
					// The variable is pointed at a new header instance, so the URL column already
					// added is left as it was.
					cBCUrl = new Browse.BrowseColumnHeader();
					cBCUrl.Text = "Port"; cBCUrl.Width = 60; cBCUrl.ChampSQL = "port";
					this.Columns.Add(cBCUrl);
					SqlAddTable = "rep_replicateur";
					RefInterne = "no_rep_replicateur";
					Table = "rep_replicateur";
					break;
				case table.Saison:
					this.BaseModifier = "BaseSetup.ParamSaisons,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_saison";
					this.Table = "saison";
					break;
				case table.SecteurCom:
					this.BaseModifier = "BaseSetup.ParamSecteurCom,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_secteurcom";
					this.Table = "secteurcom";
					break;
				case table.SitesInternet:
					this.BaseModifier = "iCatalog.ManageWebsites.WebsitesList,iCatalog";
					this.Champ = "libelle";
					this.RefInterne = "no_si_site";
					this.Table = "si_site";
					break;
				case table.Canevas:
					this.BaseModifier = "iCatalog.WindowsAdded.TemplatesList,iCatalog";
					this.Champ = "libelle";
					this.RefInterne = "no_si_template";
					this.Table = "si_template";
					break;
				case table.Société:
					this.BaseModifier = "BaseSetup.ParamSocietes,BaseSetup";
					this.Champ = "nom";
					this.RefInterne = "no_societe";
					this.Table = "societe";
					break;
				case table.Sous_famille:
					Browse.BrowseColumnHeader cBCSousFamille = new Browse.BrowseColumnHeader();
					// The alias "sf" given to ForceFormat matches the alias in Table, so the
					// generated field list refers to the right table.
					AutoFormat.ForceFormat(cBCSousFamille, Browse.FormatHeaderType.Sous_famille, "sf");
					Champ = cBCSousFamille.ChampSQL;
					ProStyle = cBCSousFamille.procStyle;
					BaseModifier = "BaseSetup.ParamRFS, BaseSetup";
					RefInterne = "sf.no_sous_famille";
					Table = "sous_famille AS sf";
					break;
				case table.Thème:
					BaseModifier = "BaseSetup.ParamThemes,BaseSetup";
					Champ = "libelle";
					RefInterne = "no_theme";
					Table = "theme";
					break;
				case table.Transporteurs:
					BaseModifier = "iCatalog.ManageWebsites.TransporteursList,iCatalog";
					Champ = "nom";
					RefInterne = "no_si_transporteur";
					Table = "si_transporteur";
					break;
				case table.TypeCarte:
					Champ = "libelle";
					BaseModifier = "Clients.Carte.ParamTypeCarte,Clients";
					RefInterne = "no_typecarte";
					Table = "typecarte";
					break;
				case table.TypeCartePrePayee:
					BaseModifier = "GestionVteBis.Cartepaiement.TCartePaiement, GestionVteBis";
					Champ = "libelle";
					RefInterne = "no_cp_param";
					Table = "cp_param";
					break;
				case table.TypeClaviers:
					BaseModifier = "BaseSetup.ListeClavier,BaseSetup";
					Champ = "Libelle";
					RefInterne = "no_TypeClaviers";
					Table = "TypeClaviers";
					break;
				case table.TypeReglementEcheancier:
					this.BaseModifier = "BaseSetup.ParamTypeReglEcheancier,BaseSetup";
					this.Champ = "libelle";
					this.RefInterne = "no_regech";
					this.Table = "regech";
					break;
				case table.Vendeur:
					// The vendor field list is built for the alias "v", to match the table
					// expression below. RefInterne stays unqualified.
					this.Champ = ProcedureFormatage.ChampSqlVendeur("v");
					this.ProStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PVendeur);
					this.BaseModifier = "BaseSetup.ParamVendeurs,BaseSetup";
					this.RefInterne = "no_vendeur";
					this.Table = "vendeur AS v";
					break;
			}
		}

		/// <summary>
		/// When the control loads, it looks for a single possible choice for stores, suppliers or
		/// brands and, if there is exactly one, selects it.
		/// </summary>
		private void AvRechFile_Load(Object sender, EventArgs e)
		{
			// Nothing runs in the designer, so no query reaches the database while a form is being
			// edited.
			if (! Parametre.Params.DesignMode)
			{
				if (_TableToUse == table.Fournisseur || _TableToUse == table.Marque || _TableToUse == table.Magasin)
				{
					// The switch covers exactly the three tables the test above lets through, so
					// the query is never left empty.
					string query = "";
					switch (_TableToUse)
					{
						case table.Magasin :
							// The query returns the smallest key, or '0' when no row matches, and
							// the row count. Column 0 is later read as a string and column 1 as an
							// Int32.
							query = "SELECT COALESCE(MIN(no_magasin), '0'), count(*) FROM magasin";
							break;
						case table.Fournisseur :
							// count(*) counts joined rows. A supplier with two rows in
							// lienfourmarque counts as 2, so it is not treated as the single
							// choice.
							query = "SELECT COALESCE(MIN(t1.no_fournisseur), '0'), count(*) FROM fournisseur AS t1 LEFT JOIN lienfourmarque AS t2 ON(t1.no_fournisseur = t2.no_fournisseur)";
							break;
						case table.Marque :
							query = "SELECT COALESCE(MIN(t1.no_marque), '0'), count(*) FROM marque AS t1 LEFT JOIN lienfourmarque AS t2 ON(t1.no_marque = t2.no_marque)";
							break;
					}
					// The filter component reads the query and produces a SQL condition. Appending
					// it as a WHERE clause after the FROM and join restricts both the minimum and
					// the count. An empty filter leaves the query unchanged.
					FrontEndFilterComponent filterComponent = new FrontEndFilterComponent(query);
					filterComponent.FilterQuery(query);
					string filter = filterComponent.SQLFilter;
					if (filter != "") query += " WHERE " + filter;

					// The query runs inside a Traitment. Its procedure stores a result, and the
					// completion handler acts on that result afterwards.
					Traitment Trait = new Traitment();
					Trait.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
					{
						SQLDirectReader SqlDatas = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, query);
						SqlDatas.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
						{
							// Only the first row is taken: the loop breaks after one pass. The
							// aggregate query returns a single row anyway.
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();
								// The order is reversed from the SELECT: index 0 holds the count
								// and index 1 holds the key as a string.
								Reader.ContextReturnData = new object[] { SqlDataResult.DataReader.GetInt32(1), SqlDataResult.DataReader.GetString(0) };
								break;
							}
						};
						SqlDatas.Execute(Source);
						// The reader's result is copied onto the Traitment, because the completion
						// handler receives only the Traitment.
						Source.ContextReturnData = SqlDatas.ContextReturnData;
					};
					Trait.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
					{
						// Nothing happens if the query failed or produced no row.
						if (Error == null && Source.ContextReturnData != null)
						{
							// Exactly one row means there is only one possible choice. For
							// example, a single store with key 5 returns {1, "5"}, and Choix
							// becomes "5".
							if ((int)Source.ContextReturnDatas[0] == 1)
							{
								// An existing choice reference is not overwritten, but text entry
								// is disabled either way.
								if (__Choixref == "") Choix = (string)Source.ContextReturnDatas[1];
								vSaisieText.Enabled = false;
							}
						}
					};
					// The form that contains the control is passed in along with the query text.
					Trait.BeginExecute(this.FindForm(), query);
				}
			}
		}
	}
}
