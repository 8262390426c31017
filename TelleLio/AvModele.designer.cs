using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Browse;
using LoadResources;
using Listes;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using MelnoBex;
using ObnoTor;
using ObnoTor.FormFlottante;
using LectureCodeBarres;

using Parametrage;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using SqlPhotosCollection;
using SqlPhotosCollection.MiniPhoto;
using LienSGBDM;
using DesignProgress;
using RepClient;
using AvTextBox;
using TelleLio.Lieur;

namespace TelleLio
{
	/// <summary>
	/// Outil de saisie des modèles avec ou sans prix
	/// </summary>
	public class AvModele : VUserControl
	{
		#region Variables
		
		/// <summary>
		/// Pour la lecture du Reader
		/// Présume que toute les colonnes seront lues
		/// </summary>
		bool _Lecture = false;
		/// <summary>
		/// Colonne d'ordre
		/// </summary>
		int _IndexOrdre = 0;
		/// <summary>
		/// Stock par Colonne
		/// </summary>
		int _IndexStock = 0;
		/// <summary>
		/// Vente par Colonne
		/// </summary>
		int _IndexVte = 0;
		int _IndexVts = 0;
		int _IndexCde = 0;
		/// <summary>
		/// Performances ventes Par colonnes
		/// </summary>
		int[] _Stocks = new int[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
		int[] _cdes = new int[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
		int[] _vtes = new int[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
		int[] _vtss = new int[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
		
		GenericLieurFiche _GenericLieurFiche = null;
		
		VButton _BPrecedant = null;
		VButton _BSuivant = null;
		VButton _BEnregistrement = null;
		
		AvRControlP100 _AvRControlP100 = new AvRControlP100();
		AvRControlMonetaire _AvRControlMonetaire = new AvRControlMonetaire();
		
		private string _SqlAddTablePlus = "";
		/// <summary>
		/// Champs SQl d'attribution du montant
		/// </summary>
		private string _PvRemise = "";
		
		/// <summary>
		/// Saisie modifiée et non enregistrée
		/// </summary>
		private bool _Modif = false;
		/// <summary>
		/// Valeur actuelle du magasin
		/// </summary>
		private string _No_Ent = "";
		/// <summary>
		/// Table d'enregistrement
		/// </summary>
		private string _Table = "";
		/// <summary>
		/// Champs de lien
		/// </summary>
		private string _ChampsLien = "";
		
		#endregion
		#region Propriétés
        /// <summary>
        /// Evennement AvantSelectedIndexChanged
        /// </summary>
        [Category("BListView.Comportement")]
        [Description("Se produit avant que l'index de sélection ne change")]
        [Browsable(true)]
        public event EventHandler<CancelEventArgs> EvAvantSelectedIndexChanged;
        /// <summary>
        /// Evennement avant enregistrement, permet de mettre à jour les champs qui seront ensuite enregistrés automatiquement
        /// eg modif le remise "Offre spéciale"
        /// </summary>
        [Category("AvModele")]
        [Description("Evénement avant l'enregistrement")]
        [Browsable(true)]
        public event EventHandler AvantEnregistrement;

        /// <summary>
        /// Evénement permette d'ajout d'élémenet field au instructions
        /// </summary>
        [Category("AvModele")]
        [Description("Evénement d'ajourd d'élément field au l'instructions")]
        [Browsable(true)]
        public event EventHandler<EventFieldArgs> AddField;

		/// <summary>
		/// Pourcentage inversé, si true 0% correspond a 100% de PV, et 100% corresponds à 0% de PV
		/// </summary>
        [Category("AvModele")]
        [Description("Inverse pourcentage")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool InvP100
        {
        	get { return _InvP100; }
        	set 
        	{ 
        		_InvP100 = value;
        		if (_InvP100)
        		{
        			bpRemise.Text = LoadPack.Translate("Prix de ventes soldés");
        		}
        		else
        		{
        			bpRemise.Text = LoadPack.Translate("Remise");
        		}
        	}
        }
        
        /// <summary>
        /// Nombre de modèle
        /// </summary>
        [Browsable(false)]
        public long CountModele
        {
        	get { return browseModele.Items.Count; }
        }
        
        /// <summary>
        /// Saisie en cours
        /// </summary>
        [Browsable(false)]
        public bool ModeSaisie
        {
        	get { return browseSaisie.CaseEditActivate; }
        }

        /// <summary>
        /// Position de la colonne de saisie remise
        /// </summary>
        [Browsable(false)]
        public int PosColonneSaisie
        {
        	get { return bpRemise.Index; }
        }

        /// <summary>
        /// Valeur actuelle du magasin
        /// </summary>
        [Browsable(false)]
        public string No_Ent
        {
        	get { return _No_Ent; }
        	set { _No_Ent = value; }
        }
        
        /// <summary>
        /// Case "Tous les magasins" cochée
        /// </summary>
        [Browsable(false)]
        public bool AllMagasin
        {
        	get { return vCheckMag.Checked; }
        }
        
        /// <summary>
        /// Case "Tous les critères" cochée
        /// </summary>
        [Browsable(false)]
        public bool AllCritMod
        {
        	get { return vCheckCritere.Checked; }
        }
        
        /// <summary>
        /// Collection des magasins
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BListViewItemCollection Items
        {
        	get { return browseSaisie.Items; }
        }

		
		[Browsable(false)]
		public bool Modif
		{
			get { return _Modif; }
		}
		
		[Browsable(true)]
		[DefaultValue("")]
        [Description("Table")]
        [Category("AvModele")]
		public string Table
		{
			get { return _Table; }
			set { _Table = value; }
		}

        [Description("Champs de lien")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("AvModele")]
        public string ChampsLien
        {
        	get { return _ChampsLien; }
        	set { _ChampsLien = value; }
        }
        
        /// <summary>
        /// Prix de la remise fixe
        /// eg " (pvt-prix) / prix <-- Ceci sera ajouté à une procedure de formatage
        /// </summary>
        [Description("Prix de la remise fixe")]
        [DefaultValue("")]
        [Category("AvModele")]
        [Browsable(true)]
        public string PvRemise
        {
        	get { return _PvRemise; }
        	set { _PvRemise = value; }
        }
        
        [Description("Ajouter à la jointure")]
        [Browsable(true)]
        [DefaultValue("")]
        [Category("AvModele")]
        public string SqlAddTablePlus
        {
        	get { return _SqlAddTablePlus; }
        	set { _SqlAddTablePlus = value; }
        }
        
        [Description("Colonne du Browse de saisie")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("AvModele")]
		public Listes.ListColumnHeader ColumnBrowseSaisie
		{
			get { return browseSaisie.Columns; }
		}
        
        [Description("Bouton enregistrement")]
        [Browsable(true)]
        [Category("AvModele")]
        public VButton BEnregistrement
        {
        	get { return _BEnregistrement; }
        	set
        	{
        		if (_BEnregistrement != value) 
        		{
        			if(_BEnregistrement != null){ _BEnregistrement.Click -= new EventHandler(_BEnregistrement_Click); }
        			_BEnregistrement = value;
        			if(value != null){ _BEnregistrement.Click += new EventHandler(_BEnregistrement_Click); }
        		}
        	}
        }
        
        [Description("Bouton suivant")]
        [Browsable(true)]
        [Category("AvModele")]
        public VButton BSuivant
        {
        	get { return _BSuivant; }
        	set
        	{
        		if (_BSuivant != value) 
        		{
        			if(_BSuivant != null){ _BSuivant.Click -= new EventHandler(_BSuivant_Click); }
        			_BSuivant = value;
        			if(value != null){ _BSuivant.Click += new EventHandler(_BSuivant_Click); }
        		}
        	}
        }
        
        [Description("Bouton précédent")]
        [Browsable(true)]
        [Category("AvModele")]
        public VButton BPrecedant
        {
        	get { return _BPrecedant; }
        	set
        	{
        		if (_BPrecedant != value) 
        		{
        			if(_BPrecedant != null){ _BPrecedant.Click -= new EventHandler(_BPrecedant_Click); }
        			_BPrecedant = value;
        			if(value != null){ _BPrecedant.Click += new EventHandler(_BPrecedant_Click); }
        		}
        	}
        }
        
        [Description("Lecture automatique")]
        [Browsable(true)]
        [Category("AvModele")]
        [DefaultValue(true)]
		public bool ListAutomatique
		{
        	get { return browseModele.ActiveLecture; }
        	set { browseModele.ActiveLecture = value; }
		}
		#endregion
		#region Gestion des pourcentages
		
		private bool _InvP100 = false;
		#endregion
		#region Gestion de la mémoire
		
		/// <summary>
		/// Index du modèle sélectionné avant le changement de sélection
		/// </summary>
		int _OldIndex = -1;
		#endregion
		#region Main
        /// <summary>
        /// Constructeur
        /// </summary>
		public AvModele()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			AutoFormat.ForceFormat(bRFS, FormatHeaderType.Sous_famille, new string[]{""});
			AutoFormat.ForceFormat(bCategorie1, FormatHeaderType.Categorie1, new string[]{""});
			AutoFormat.ForceFormat(bCategorie2, FormatHeaderType.Categorie2, new string[]{""});
			AutoFormat.ForceFormat(bCategorie3, FormatHeaderType.Categorie3, new string[]{""});
			AutoFormat.ForceFormat(bCategorie4, FormatHeaderType.Categorie4, new string[]{""});
			AutoFormat.ForceFormat(bModLib, FormatHeaderType.Modele, new string[]{""});
			AutoFormat.ForceFormat(bSaison, FormatHeaderType.Saison, new string[]{""});
			AutoFormat.ForceFormat(bNiveau1, FormatHeaderType.Niveau1, new string[]{""});
			AutoFormat.ForceFormat(bNiveau2, FormatHeaderType.Niveau2, new string[]{""});
			AutoFormat.ForceFormat(bNiveau3, FormatHeaderType.Niveau3, new string[]{""});
			AutoFormat.ForceFormat(bNiveau4, FormatHeaderType.Niveau4, new string[]{""});
			AutoFormat.ForceFormat(bCritLib, FormatHeaderType.Critere, new string[]{""});
			AutoFormat.ForceFormat(bTTaille, FormatHeaderType.Taille, new string[]{"lt"});
			AutoFormat.ForceFormat(bMagasin, FormatHeaderType.Magasin, new string[]{"mag"});
			AutoFormat.ForceFormat(bTMagasin, FormatHeaderType.Magasin, new string[]{"mag"});
			
			bPa.procStyle = ProcedureFormatage.PPrix;
			bPv.procStyle = ProcedureFormatage.PPrix;
			bpRemise.procStyle = ProcedureFormatage.PPrix;

			
			bMagasin.FormatChamp = ColumnCasing.Upper;
            bTotal.FormatChamp = ColumnCasing.ProcNumeric;
            bTotal.procStyle = _Transform;
            
            _GenericLieurFiche = new GenericLieurFiche(browseModele);
            browseInfo.TreeFormat = _Param_TreeFormat;
            browseInfo.procGT = _FormatDetail;

            
            browseSaisie.ControlSaisies.Add(_AvRControlP100);
            browseSaisie.ControlSaisies.Add(_AvRControlMonetaire);
            browseSaisie.procGT = _TransformeSaisie;
            
            
            // Bug WinForms : Ne peut pas assigner une valeure en desigin c'est limité à 25!
            this.vSplitModele.Panel2MinSize = 100;
            
            vArrondie.Arrondi = TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty();
            avTypeSaisie.Enumeration = "TelleLio.TypeSaisie,TelleLio";
            
            //laisser le focus sur la liste
            browseSaisie.ActiveFocus = false;
		}
		#endregion
		#region Chargement du Browse modèles
		/// <summary>
		/// Changement de ligne
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void browseModele_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Si il y a eu modification l'enregistrer
			if(_Modif)
			{
				if(vEng.Checked)
				{
					_Enregistrement(_Reload_GraphicProc);
				}
				else
				{
					switch(System.Windows.Forms.MessageBox.Show(FindForm(), LoadPack.Translate("Les éléments en cours de saisie ne sont pas enregistrés. Voulez-vous les enregistrer maintenant ?"), LoadPack.Translate("Saisie interrompue"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))
					{
						case DialogResult.Yes:
							_Enregistrement(_Reload_GraphicProc);
							break;
							
						case DialogResult.No:
							_Modif = false;
							_Reload();
							break;
							
					}
				}
			}
			else
			{
				_Reload();
			}
			_OldIndex = browseModele.Selected;
		}
        /// <summary>
        /// Rechancer les infos tarifs
        /// </summary>
		/// <param name="Source"></param>
		/// <param name="Stats"></param>
		private void _Reload_GraphicProc (DesignProgress.Traitment Source, ProgressStats Stats)
		{
			_Reload();
		}
        /// <summary>
        /// Rechancer les infos tarifs
        /// </summary>
		private void _Reload()
		{
			if (browseModele.SelectValide())
            {
                browseSaisie.ControlSaisies.SetVisibleFalse();

                browseSaisie.Selected = -1;
                SqlPhotosCollection.MiniPhoto.MiniPhoto.ChangePhotos(Convert.ToString(browseModele.ChampDeReference));
                browseInfo.SqlWhereGT = string.Format("c.no_critmod = '{0}'", _EchapperSql(browseModele.ChampDeReference));
                browseInfo.SqlAddWhere = string.Format("a.no_critmod = '{0}'", _EchapperSql(browseModele.ChampDeReference));
                browseInfo.ActiveFocus = false;
                browseInfo.GeneListe();
                if (!(bool)browseModele.GetCustomData(1))
                {
					bTTaille.Cacher();
                    bTTaille.ChampSQL = "0, ''";
                    browseSaisie.SqlAddOrder = "mag.code_magasin";
                    browseSaisie.SqlAddColSelect = "0, mo.no_monnaies, mag.no_magasin, '0'";
                }
                else
                {
					bTTaille.Montrer();
                    AutoFormat.ForceFormat(bTTaille, FormatHeaderType.Taille, new string[] { "lt" });
                    browseSaisie.SqlAddOrder = "mag.code_magasin, lt.ordre";
                    browseSaisie.SqlAddColSelect = "lt.ordre, mo.no_monnaies, mag.no_magasin, a.no_libtaille";
                }

                bpRemise.ChampSQL = string.Format("{0} AS pr, mo.symbole", _PvRemise);
                browseSaisie.SqlAddTable = string.Format("article AS a LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) LEFT JOIN magasin AS mag ON(a.no_magasin = mag.no_magasin) ", 0, _No_Ent) + " " + string.Format(_SqlAddTablePlus, 0, _No_Ent);
                browseSaisie.SqlAddWhere = string.Format("a.no_critmod = '{0}'", _EchapperSql(browseModele.ChampDeReference));
                browseSaisie.GeneListe();
            }
            else
            {
                browseInfo.Items.Clear();
                browseInfo.Invalidate();
                browseSaisie.AnnuleSaisie();
                browseSaisie.Items.Clear();
                browseSaisie.Invalidate();
            }
		}

		/// <summary>
		/// Double les apostrophes d'une valeur insérée dans une requête SQL
		/// </summary>
		/// <param name="valeur"></param>
		/// <returns></returns>
		private static string _EchapperSql(object valeur)
		{
			return valeur == null ? "" : valeur.ToString().Replace("'", "''");
		}

		#endregion
		#region Code barres
		private void vCodeBarre_EvRechercheTerminee(object sender, EventArgsSelect e)
		{
			QueVeuxTu.RetourArticle retour = (QueVeuxTu.RetourArticle)e.Parametre;

			int IndexG = browseModele.IndexReference(retour.No_CritMod);

			if (IndexG < 0)
			{
				browseModele.CurrentFilter.ResetFilter();
				browseModele.UpdateForFilter();

				browseModele.ActiveFocus = true;
				browseModele.GeneListe(retour.No_CritMod);
			}
			else
			{
				browseModele.Selected = IndexG;
				browseModele.Focus();
			}
		}
		#endregion
		#region Evennements du browse Modèle
		#region Tarifs du modèle

		#region Affichage des détails tarifs
		/// <summary>
		/// Procédure de recherche de la Treeview pour le produit spécifié
		/// </summary>
		/// <param name="sender">C'est moi!</param>
		/// <param name="Champ">Colonne perdue dans le vide!</param>
		/// <param name="Reftree">Rien</param>
		/// <returns></returns>
		object[] _Param_TreeFormat(object sender, object[] Champ, out object[] Reftree, out object[] Quarantaine)
		{
			object[] Tempo = new string[1], TmpChp;

			TmpChp = new string[1];
			TmpChp[0] = "";
			Quarantaine = new string[1];
			Quarantaine[0] = "0";

			Tempo[0] = ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, Champ);
			Reftree = TmpChp;

			return Tempo;
		}


		/// <summary>
		/// Permet de calculer la performance des ventes par taille
		/// </summary>
		/// <param name="Reader">Reader passé au génèrer GT</param>
		/// <param name="TmpTableColAdd">Rien</param>
		/// <param name="items">Items en cours de construction</param>
		/// <param name="Item">Item de base que l'on écrase pas</param>
		private void _FormatDetail(System.Data.IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, Listes.BListViewItemCollection items, BListViewItem Item)
		{
			if (!_Lecture)
			{
				_IndexOrdre = Reader.GetOrdinal("ordre");
				_IndexStock = Reader.GetOrdinal("stock");
				_IndexVte = Reader.GetOrdinal("qvt");
				_IndexVts = Reader.GetOrdinal("qvs");
				_IndexCde = Reader.GetOrdinal("cde");
				_Lecture = true;
			}

			if (items[items.Count-1].NiveauAbs <= 1)
			{
				Listes.BListViewItem Pitem = items[items.Count-1];
				items.AddTree(new BListViewItem(Pitem.data.Length), Pitem);
				//Stock
				items[items.Count-1].data[0].donnee = LoadPack.Translate("Stocks");

				//Commandes
				items.AddTree(new BListViewItem(Pitem.data.Length), Pitem);
				items[items.Count-1].data[0].donnee = LoadPack.Translate("Commandes");
				
				//Vte
				items.AddTree(new BListViewItem(Pitem.data.Length), Pitem);
				items[items.Count-1].data[0].donnee = LoadPack.Translate("Ventes");

				//Vts
				items.AddTree(new BListViewItem(Pitem.data.Length), Pitem);
				items[items.Count-1].data[0].donnee = LoadPack.Translate("Ventes soldées");

				//Perf
				items.AddTree(new BListViewItem(Pitem.data.Length), Pitem);
				items[items.Count-1].data[0].donnee = LoadPack.Translate("Performance des ventes");
			}
			
			int Ordre = Reader.GetInt32(_IndexOrdre),
				Stock = Reader.GetInt32(_IndexStock),
				cde = Reader.GetInt32(_IndexCde),
				Vte = Reader.GetInt32(_IndexVte),
				Vts = Reader.GetInt32(_IndexVts);
			
			
			items[items.Count-5].data[Ordre+1].donnee = new object[] {Stock};
			items[items.Count-4].data[Ordre+1].donnee = new object[] {cde};
			items[items.Count-3].data[Ordre+1].donnee = new object[] {Vte};
			items[items.Count-2].data[Ordre+1].donnee = new object[] {Vts};

			_Stocks[Ordre-1] += Stock;
			_cdes[Ordre-1] += cde;
			_vtes[Ordre-1] += Vte;
			_vtss[Ordre-1] += Vts;

			if((Stock+Vte) != 0)
			{
				items[items.Count-1].data[Ordre+1].donnee = new object[] { (decimal)Vte / (decimal)(Stock + Vte)};
			}
			else
			{
				items[items.Count-1].data[Ordre+1].donnee = new object[] { 0 };
			}
			
			//Totaux
			if (items[items.Count-5].data[1].Donnee is object[])
			{
				items[items.Count-5].data[1].Donnee = new object[] {(int)((object[]) items[items.Count-5].data[1].Donnees)[0] + Stock };
				items[items.Count-4].data[1].Donnee = new object[] {(int)((object[]) items[items.Count-4].data[1].Donnees)[0] + cde };
				items[items.Count-3].data[1].Donnee = new object[] {(int)((object[]) items[items.Count-3].data[1].Donnees)[0] + Vte };
				items[items.Count-2].data[1].Donnee = new object[] {(int)((object[]) items[items.Count-2].data[1].Donnees)[0] + Vts };
			}
			else
			{
				items[items.Count-5].data[1].Donnee = new object[] {Stock};
				items[items.Count-4].data[1].Donnee = new object[] {cde};
				items[items.Count-3].data[1].Donnee = new object[] {Vte};
				items[items.Count-2].data[1].Donnee = new object[] {Vts};
			}

			int IStocks = (int)((object[])items[items.Count-5].data[1].Donnees)[0],
				IVte = (int)((object[])items[items.Count-3].data[1].Donnees)[0];


			//Performance vente
			if((IStocks+IVte) != 0)
			{
				items[items.Count-1].data[1].donnee = new object[] { (decimal)IVte / (decimal)(IStocks + IVte)};
			}
			else
			{
				items[items.Count-1].data[1].donnee = new object[] { 0 };
			}
		}
		#endregion
		#region Affichage des totaux

		/// <summary>
		/// Mise en forme des colonnes de tailles ajoutées
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void browseInfo_AvantAddColonneTaille(object sender, BrowseEventColonnneTaille e)
		{
			e.ColonneTaille.ColAlign = ContentAlignment.MiddleRight;
			e.ColonneTaille.FormatChamp = ColumnCasing.ProcNumeric;
			e.ColonneTaille.procStyle = _Transform;
		}
		/// <summary>
		/// Procédure de transformation de totaux
		/// </summary>
		/// <param name="UserParams"></param>
		/// <param name="Reader"></param>
		/// <returns></returns>
		string _Transform(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
		{
			if (Reader[0] is decimal)
			{
				if ((decimal)Reader[0] != 0)
					return string.Format("{0:p}", Reader[0]);
			}
			else if ((int)Reader[0] != 0)
				return string.Format("{0:n0}", Reader[0]);
			return "";
		}

		/// <summary>
		/// Permet de faire le total des stocks, commandes, ventes et ventes soldées à partir des colonnes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void browseInfo_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			BListViewItem Total = new BListViewItem(browseInfo.Columns.Count+1); //1 pour le libelle
			BListViewItem Strah1 = new BListViewItem(Total.data.Length);
			BListViewItem Strah2 = new BListViewItem(Total.data.Length);
			BListViewItem Strah3 = new BListViewItem(Total.data.Length);
			BListViewItem Strah4 = new BListViewItem(Total.data.Length);
			BListViewItem Strah5 = new BListViewItem(Total.data.Length);

			BListViewItemCollection Newitems = new BListViewItemCollection();

			Total.data[0].donnee = LoadPack.Translate("Total");
			Newitems.AddTree(Total,null);
			Newitems.AddTree(Strah1,Total);
			Newitems.AddTree(Strah2,Total);
			Newitems.AddTree(Strah3,Total);
			Newitems.AddTree(Strah4,Total);
			Newitems.AddTree(Strah5,Total);

			Strah1.data[0].donnee = LoadPack.Translate("Stocks");
			Strah2.data[0].donnee = LoadPack.Translate("Commandes");
			Strah3.data[0].donnee = LoadPack.Translate("Ventes");
			Strah4.data[0].donnee = LoadPack.Translate("Ventes soldées");
			Strah5.data[0].donnee = LoadPack.Translate("Performance des ventes");


			int IStock = 0, ICde = 0, IVte = 0, IVs = 0;
			for (int i = 0; i < Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
			{
				IStock += _Stocks[i];
				ICde += _cdes[i];
				IVte += _vtes[i];
				IVs += _vtss[i];

				Strah1.data[i+2].donnee = new object[] {_Stocks[i] };
				Strah2.data[i+2].donnee = new object[] {_cdes[i] };
				Strah3.data[i+2].donnee = new object[] {_vtes[i] };
				Strah4.data[i+2].donnee = new object[] {_vtss[i] };

				if ((_vtes[i]+_Stocks[i]) != 0)
				{
					Strah5.data[i+2].donnee = new object[] { (decimal) _vtes[i] / (decimal) (_vtes[i]+_Stocks[i]) };
				}
				else
				{
					Strah5.data[i+2].donnee = new object[] {0 };
				}
			}
			
			Strah1.data[1].donnee = new object[] {IStock};
			Strah2.data[1].donnee = new object[] {ICde};
			Strah3.data[1].donnee = new object[] {IVte};
			Strah4.data[1].donnee = new object[] {IVs};

			if ((IStock + IVte) != 0)
			{
				Strah5.data[1].donnee = new object[] { (decimal) IVte / (decimal) (IVte+IStock)};
			}
			else
			{
				Strah5.data[1].donnee = new object[] {0 };
			}

			e.Items.InsertRangeTree(Newitems, null, 0, true);
		}
		
		/// <summary>
		/// Evennement déclenchant libèrer les totaux
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void browseInfo_ApresGenerationList(object sender, EventArgs e)
		{
			//Désalocation des totaux
			for (int i=0; i < Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
			{
				_Stocks[i] = 0;
				_vtes[i] = 0;
				_vtss[i] = 0;
				_cdes[i] = 0;
			}
		}
		#endregion
		#endregion
		#endregion
		#region Mouvement du browse modèle
        /// <summary>
        /// Evennement suivant
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _BSuivant_Click(object sender, EventArgs e)
		{
			browseSaisie.ActiveFocus = true;
			if(_Modif)
			{
				CancelEventArgs cancel = new CancelEventArgs();
				if(EvAvantSelectedIndexChanged != null)
				{
					EvAvantSelectedIndexChanged(sender, cancel);
				}
				
				if(cancel.Cancel)
				{
					return;
				}
				
				if(vEng.Checked)
				{
					_Enregistrement(_Suivant_GraphicProc);
				}
				else
				{
					switch(System.Windows.Forms.MessageBox.Show(FindForm(), LoadPack.Translate("Les éléments en cours de saisie ne sont pas enregistrés. Voulez-vous les enregistrer maintenant ?"), LoadPack.Translate("Saisie interrompue"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))
					{
						case DialogResult.Yes:
							_Enregistrement(_Suivant_GraphicProc);
							break;
							
						case DialogResult.No:
							_Modif = false;
							_Suivant();
							break;
							
					}
				}
			}
			else
			{
				_Suivant();
			}
		}
		
        /// <summary>
        /// Evennement précédent
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _BPrecedant_Click(object sender, EventArgs e)
		{
			if(_Modif)
			{
				CancelEventArgs cancel = new CancelEventArgs();
				if(EvAvantSelectedIndexChanged != null)
				{
					EvAvantSelectedIndexChanged(sender, cancel);
				}
				
				if(cancel.Cancel)
				{
					return;
				}
				
				if(vEng.Checked)
				{
					_Enregistrement(_Precedant_GraphicProc);
				}
				else
				{
					switch(System.Windows.Forms.MessageBox.Show(FindForm(), LoadPack.Translate("Les éléments en cours de saisie ne sont pas enregistrés. Voulez-vous les enregistrer maintenant ?"), LoadPack.Translate("Saisie interrompue"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))
					{
						case DialogResult.Yes:
							_Enregistrement(_Precedant_GraphicProc);
							break;
							
						case DialogResult.No:
							_Modif = false;
							_Precedant();
							break;
							
					}
				}
				
				
			}
			else
			{
				_Precedant();
			}
		}
		
        /// <summary>
        /// Sélection du modèle précédent
        /// </summary>
		private void _Precedant()
		{
			browseSaisie.ActiveFocus = true;
			if (vCheckCritere.Checked == false)
			{
				if (browseModele.Selected - 1 >= 0)
				{
					browseModele.Selected--;
					browseSaisie.Selected = -1;
				}
			}
			else
			{
				int i;
				
				// On recupère le modele
				for (i = browseModele.Selected; i >= 0; i--)
				{
					if (System.Convert.ToInt64(browseModele.GetCustomData(i, 0)) != System.Convert.ToInt64(browseModele.GetCustomData(0)))
					{
						browseModele.Selected = i;
						browseSaisie.Selected = -1;
						break;
					}
				}
			}
		}

        /// <summary>
        /// Evennement déclenchant l'enregistrement et la mise en corréllation des catalogues
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void _BEnregistrement_Click(object sender, EventArgs e)
		{
			if (_Modif)
			{
				_Enregistrement(_Suivant_GraphicProc);
			}
			else
			{
				_Suivant();
			}
		}
		
        /// <summary>
        /// Sélection du modèle précédent après enregistrement
        /// </summary>
		/// <param name="Source"></param>
		/// <param name="Stats"></param>
		private void _Precedant_GraphicProc (DesignProgress.Traitment Source, ProgressStats Stats)
		{
			_Precedant();
		}
		
		/// <summary>
        /// Sélection du modèle suivant après enregistrement
        /// </summary>
		/// <param name="Source"></param>
		/// <param name="Stats"></param>
		private void _Suivant_GraphicProc (DesignProgress.Traitment Source, ProgressStats Stats)
		{
			_Suivant();
		}
		
        /// <summary>
        /// Sélection du modèle suivant
        /// </summary>
		private void _Suivant()
		{
			browseSaisie.ActiveFocus = true;
			if (vCheckCritere.Checked == false)
			{
				if (browseModele.Selected + 1 < browseModele.Items.Count)
				{
					browseModele.Selected++;
					browseSaisie.Selected = -1;
				}
			}
			else
			{
				int i;
				
				for (i = browseModele.Selected; i < browseModele.Items.Count; i++)
				{
					if (System.Convert.ToInt64(browseModele.GetCustomData(i, 0)) != System.Convert.ToInt64(browseModele.GetCustomData(0)))
					{
						browseModele.Selected = i;
						browseSaisie.Selected = -1;
						break;
					}
				}
			}
		}
		
        /// <summary>
        /// Repli du panneau d'informations
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vInfo_Collapsed(object sender, EventArgs e)
		{
			vSplitListe.SplitterDistance = vSplitListe.Height - vSplitListe.SplitterWidth - vInfo.CollapseSize.Height;
            vSplitListe.FixedPanel = FixedPanel.Panel2;
            vSplitListe.IsSplitterFixed = true;
		}
		
        /// <summary>
        /// Déploiement du panneau d'informations
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vInfo_Expanded(object sender, EventArgs e)
		{
			vSplitListe.FixedPanel = FixedPanel.None;
            vSplitListe.IsSplitterFixed = false;
            vSplitListe.SplitterDistance = vSplitListe.Height - vSplitListe.SplitterWidth - vInfo.ExpandSize.Height;
		}
		#endregion
		#region Choix des options
        /// <summary>
        /// Repli des options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void vRetractOptions_Collapsed(object sender, EventArgs e)
		{
			vSplitOptions.FixedPanel = FixedPanel.None;
			vSplitOptions.SplitterDistance = vRetractOptions.CollapseSize.Height;
        	vSplitOptions.FixedPanel = FixedPanel.Panel1;
            vSplitOptions.IsSplitterFixed = true;
            vRetractArrondis.IsCollapsed = true;
		}

        /// <summary>
        /// Déploiement des options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void vRetractOptions_Expanded(object sender, EventArgs e)
		{
			vSplitOptions.FixedPanel = FixedPanel.None;
			vSplitOptions.SplitterDistance = vRetractOptions.ExpandSize.Height;
        	vSplitOptions.FixedPanel = FixedPanel.Panel1;
            vSplitOptions.IsSplitterFixed = true;
            vRetractArrondis.IsCollapsed = false;
		}
		#endregion
		#region Gestion de la sauvegarde
        /// <summary>
        /// Abonnement à la lecture et la sauvegarde des paramètres de la fenêtre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AvModele_Load(object sender, EventArgs e)
        {
            ((VForm)FindForm()).ApresLectureXml += new EventHandler(AvModele_ApresLectureXml);
            ((VForm)FindForm()).AvantSauvegardXml += new EventHandler(AvModele_AvantSauvegardXml);
        }
        
		void AvModele_AvantSauvegardXml(object sender, EventArgs e)
		{
			string Nom = ((VForm)FindForm()).NomDeSauveGarde;
			Parametre.CurrentUser.ConfortParams.SetParam(Nom, "vCheckCritere", vCheckCritere.Checked);
			Parametre.CurrentUser.ConfortParams.SetParam(Nom, "vCheckMag", vCheckMag.Checked);
			Parametre.CurrentUser.ConfortParams.SetParam(Nom, "vEng", vEng.Checked);
			Parametre.CurrentUser.ConfortParams.SetParam(Nom, "avTypeSaisie", (int)avTypeSaisie.SelectedItem);
			Parametre.CurrentUser.ConfortParams.SetParam(Nom, "vArrondie", vArrondie.Arrondi.ToXml());
		}
		
        /// <summary>
        /// Restauration des paramètres de la fenêtre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AvModele_ApresLectureXml(object sender, EventArgs e)
        {
            if (vRetractOptions.IsCollapsed)
            {
                vSplitOptions.FixedPanel = FixedPanel.None;
                vSplitOptions.SplitterDistance = vRetractOptions.CollapseSize.Height;
                vSplitOptions.FixedPanel = FixedPanel.Panel1;
                vSplitOptions.IsSplitterFixed = true;
            }
            else
            {
                vSplitOptions.FixedPanel = FixedPanel.None;
                vSplitOptions.SplitterDistance = vRetractOptions.ExpandSize.Height;
                vSplitOptions.FixedPanel = FixedPanel.Panel1;
                vSplitOptions.IsSplitterFixed = true;
            }

			string Nom = ((VForm)FindForm()).NomDeSauveGarde;
		    vCheckCritere.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam(Nom, "vCheckCritere", false);
		    vCheckMag.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam(Nom, "vCheckMag", false);
		    avTypeSaisie.SelectedItem = (TypeSaisie) Parametre.CurrentUser.ConfortParams.GetParam(Nom, "avTypeSaisie", 2);
		    vEng.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam(Nom, "vEng", false);
		    vArrondie.Arrondi = SerializableXml<TemplateObjet.ParamsControl.TypeParametre.Arrondi>.LoadFromXML((string)Parametre.CurrentUser.ConfortParams.GetParam(Nom, "vArrondie", PreParamsComportement.DefautArrondi().ToXml()));
        }
		#endregion
		#region Saisie des tarifs

		/// <summary>
		/// Changement du pourcentage par défaut
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void vDefaut_DataChanged(object sender, EventArgs e)
		{
			browseSaisie.AnnuleSaisie();
			browseSaisie.GeneListe();
			_Modif = true;
		}
		
		/// <summary>
		/// Validation de l'editon d'une cellule dans le browse de saisie
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void browseSaisie_ValideEdit(object sender, EventArgsEdit e)
		{
			ControlSaisie ctrl = browseSaisie.ControlSaisies[browseSaisie.Columns[e.Colonne].TypeSaisie];
			
			if (!ctrl.OnValidating())
			{
				e.Valide = false;
			}
			else
			{
				decimal PxVte = (decimal)((object[])browseSaisie.Items[e.Ligne].data[bPv.Index].Donnees)[0];
				decimal prix = Convert.ToDecimal(((object[])browseSaisie.Items[e.Ligne].data[bpRemise.Index].Donnees)[0]);
				
				if(ctrl is AvRControlP100)
				{
					if(Convert.ToDecimal(ctrl.Donnee) != Convert.ToDecimal(browseSaisie.Items[e.Ligne].data[bP100.Index].Donnee))
					{
						decimal pr = 0;
                    	if (!_InvP100) 
                    	{
							pr = vArrondie.Arrondi.Round(PxVte * Convert.ToDecimal(ctrl.Donnee), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                    	}
                    	else
                    	{
							pr = vArrondie.Arrondi.Round(PxVte * (1 - Convert.ToDecimal(ctrl.Donnee)), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                    	}
	
						if(!vCheckMag.Checked)
						{
							if(Convert.ToDecimal(((object[])browseSaisie.Items[e.Ligne].data[bpRemise.Index].Donnees)[0]) != pr)
							{
								((object[])browseSaisie.Items[e.Ligne].data[bpRemise.Index].Donnees)[0] = pr;
								_Modif = true;
							}
							
						}
						else
						{
							foreach(BListViewItem item in browseSaisie.Items)
							{
								if(Convert.ToInt32(item.data[browseSaisie.Columns.Count].Donnee) == Convert.ToInt32(browseSaisie.Items[e.Ligne].data[browseSaisie.Columns.Count].donnee))
								{
									    // On applique le même pourcentage aux autres magasins
										PxVte = (decimal)((object[])item.data[bPv.Index].Donnees)[0];
										pr = 0;
										
				                    	if (!_InvP100) 
				                    	{
											pr = vArrondie.Arrondi.Round(PxVte * Convert.ToDecimal(ctrl.Donnee), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
				                    	}
				                    	else
				                    	{
											pr = vArrondie.Arrondi.Round(PxVte * (1 - Convert.ToDecimal(ctrl.Donnee)), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
				                    	}
				                    	
				                    	if(Convert.ToDecimal(((object[])item.data[bpRemise.Index].Donnees)[0]) != pr)
										{
											((object[])item.data[bpRemise.Index].Donnees)[0] = pr;
											
											item.data[bP100.Index].Donnee = Convert.ToDecimal(ctrl.Donnee);
											
											_Modif = true;
										}
								}
							}
						}
					}
				}
				else if (ctrl is AvRControlMonetaire)
				{
					decimal Nprix = Convert.ToDecimal(((object[])ctrl.Donnee)[0]);

					if(!vCheckMag.Checked)
					{
						if(PxVte != 0)
						{
		                    if (!_InvP100) 
		                    {
								browseSaisie.Items[e.Ligne].data[bP100.Index].donnee = Math.Round((Nprix/PxVte), 4);
		                    } 
		                    else 
		                    {
								browseSaisie.Items[e.Ligne].data[bP100.Index].donnee = 1 - Math.Round((Nprix/PxVte), 4);
		                    }
						}
						else
						{
							browseSaisie.Items[e.Ligne].data[bP100.Index].donnee = 0m;
						}
						
						if(Nprix != prix)
							_Modif = true;
					}
					else
					{
						foreach(BListViewItem item in browseSaisie.Items)
						{
							if(Convert.ToInt32(item.data[browseSaisie.Columns.Count].donnee) == Convert.ToInt32(browseSaisie.Items[e.Ligne].data[browseSaisie.Columns.Count].donnee)
							   && Convert.ToString(item.data[browseSaisie.Columns.Count+1].donnee) == Convert.ToString(browseSaisie.Items[e.Ligne].data[browseSaisie.Columns.Count+1].donnee))
							{
								// Si le prix de vente est identique on applique le même montant aux autres magasins
								decimal PvItem = (decimal)((object[])item.data[bPv.Index].Donnees)[0];
								
								if((PvItem == PxVte && Convert.ToDecimal(((object[])item.data[bpRemise.Index].Donnees)[0]) != Nprix) || item == browseSaisie.Items[e.Ligne])
								{
									if(Convert.ToDecimal(((object[])item.data[bpRemise.Index].Donnees)[0]) != Nprix)
										_Modif = true;
									
									((object[])item.data[bpRemise.Index].Donnees)[0] = Nprix;
										
									if (PvItem == 0)
									{
										item.data[bP100.Index].Donnee = 0m;
									}
				                    else if (!_InvP100) 
				                    {
										item.data[bP100.Index].Donnee = Math.Round((Nprix/PvItem), 4);
		                    		} 
		                    		else 
		                    		{
										item.data[bP100.Index].Donnee = 1 - Math.Round((Nprix/PvItem), 4);
		                    		}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Mise en forme du browse de saisie
		/// </summary>
		/// <param name="Reader"></param>
		/// <param name="l"></param>
		/// <param name="TmpTableColAdd"></param>
		/// <param name="items"></param>
		/// <param name="Item"></param>
		void _TransformeSaisie(System.Data.IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, Listes.BListViewItemCollection items, BListViewItem Item)
		{
			int IndexPr = Reader.GetOrdinal("pr");
			int IndexPv = Reader.GetOrdinal("pv");
			
			BListViewItem Ligne = items[items.Count-1];
			
			decimal Pv = Reader.GetDecimal(IndexPv);
			decimal Remise = 0;
			
			if(Reader.IsDBNull(IndexPr))
			{
                if(!_InvP100)
                {
					if(vDefaut.Value == 100) Remise = Pv;
					else Remise = vArrondie.Arrondi.Round(Pv*vDefaut.Value/100, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                }
                else
                {
					if(vDefaut.Value == 0) Remise = Pv;
					else Remise = vArrondie.Arrondi.Round(Pv*(1-vDefaut.Value/100), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                }

				((object[])Ligne.data[bpRemise.Index].Donnees)[0] = Remise;

				if(Remise!= 0)
				{
					lock(this)
					{
						_Modif = true;
					}
				}
			}
			else
			{
				Remise = Reader.GetDecimal(IndexPr);
			}
			
			if(Pv != 0)
			{
                if(!_InvP100)
                {
					Ligne.data[bP100.Index].donnee = Math.Round((Remise / Pv), 4);
                }
                else
                {
					Ligne.data[bP100.Index].donnee = 1 - Math.Round((Remise / Pv), 4);
                }
			}
			else
			{
				Ligne.data[bP100.Index].donnee = 0m;
			}
		}
		#endregion
		#region Evennements du browse de saisie
		
		/// <summary>
		/// Changement de type de saisie
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void avComboBoxEnum1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_ActionDeSaisie();
		}
		
		/// <summary>
		/// Action à entreprendre pendant une saisie, change le focus le contrôle de saisie et les contrôles visible
		/// </summary>
		private void _ActionDeSaisie()
		{
			browseSaisie.ControlSaisies.SetVisibleFalse();
			
			switch((TypeSaisie)avTypeSaisie.SelectedItem)
			{
				case TypeSaisie.Pourcentage:
					bP100.ColonneEdit = true;
					bpRemise.ColonneEdit = false;
					browseSaisie.EditCase(browseSaisie.Selected, bP100.Index);
					break;
					
				case TypeSaisie.Fixe:
					bP100.ColonneEdit = false;
					bpRemise.ColonneEdit = true;
					browseSaisie.EditCase(browseSaisie.Selected, bpRemise.Index);
					break;
					
				case TypeSaisie.PourcentageFixe:
					bP100.ColonneEdit = true;
					bpRemise.ColonneEdit = true;
					browseSaisie.EditCase(browseSaisie.Selected, bP100.Index);
					break;
			}
			browseSaisie.Focus();
		}
		#region Enregistrement
		
		/// <summary>
		/// Enregistrer dans le catalogue
		/// </summary>
		/// <param name="GraphicProc">Evenement gérant l'affichage</param>
		private void _Enregistrement(Traitment.TraitmentEventHandler GraphicProc)
		{
			if(browseSaisie.Items.Count == 0 || _OldIndex < 0)
			{
				lock(this)
				{
					_Modif = false;
				}
				if(GraphicProc != null)
				{
					GraphicProc(null, null);
				}
				return;
			}
			
			// On annule la saisie en cours pout ne pas avoir un éventuelle conflit est pour
			// prendre en compte ce que l'on a saisi
			browseSaisie.AnnuleSaisie();
			
			// On déclenche l'evennement avant enregistrement
			if(AvantEnregistrement != null)
			{
				AvantEnregistrement(this, EventArgs.Empty);
			}
			
			lock(this)
			{
				_Modif = false;
			}
			
			// il est impératif de travailler sur une copie des items car le traitement est exécuté dans une autre thread
			Dictionary<string, BListViewItem> Items = new Dictionary<string, BListViewItem>();
			for(int i=0; i < browseSaisie.Items.Count; i++)
			{
				string key = string.Format("{0}-{1}", browseSaisie.GetCustomData(i, 2), browseSaisie.GetCustomData(i, 3));
				if(!Items.ContainsKey(key)) Items.Add(key, (BListViewItem)browseSaisie.Items[i].Clone());
			}
			
			Traitment TEnregsitrement = new Traitment();
			TEnregsitrement.TraitmentProc += TEnregsitrement_TraitmentProc;
			TEnregsitrement.GraphicProc += GraphicProc;
			
			TEnregsitrement.BeginExecute(FindForm(), new object[]{
                                          (bool)browseModele.GetCustomData(_OldIndex, 1),
                                          AllCritMod,
                                          AllMagasin,
                                          "",
                                          _No_Ent,
                                          browseModele.GetChampDeReference(_OldIndex),
                                          Items
				 						});
		}
		
		void TEnregsitrement_TraitmentProc (DesignProgress.Traitment Source, ProgressStats Stats)
		{
			bool Taille = (bool) ((object[])Source.ContextDatas)[0];
			bool AllCritMod = (bool) ((object[])Source.ContextDatas)[1];
			bool AllMagasin = (bool) ((object[])Source.ContextDatas)[2];
			string No_Ent = (string) ((object[])Source.ContextDatas)[4];
			string ChampRef = (string) ((object[])Source.ContextDatas)[5];
			
			Dictionary<string, BListViewItem> Items = (Dictionary<string, BListViewItem>) ((object[])Source.ContextDatas)[6];

			string SQLReq = "";
			
			if(!AllCritMod)  
			{
				SQLReq = string.Format("SELECT a.no_article, a.no_libtaille, a.no_magasin FROM article AS a WHERE a.no_critmod = '{0}'", _EchapperSql(ChampRef));
			}
			else 
			{
				SQLReq = string.Format("SELECT a.no_article, a.no_libtaille, a.no_magasin FROM article AS a WHERE a.no_critmod IN(SELECT no_critmod FROM critmod WHERE no_modele IN(SELECT no_modele FROM critmod WHERE no_critmod = '{0}'))", _EchapperSql(ChampRef));
			}
			
			// Reader
			SQLReader Reader = new SQLReader(SQLReq);
			Reader.DatasTraitment += ReadArticle_DatasTraitment;
			Reader.Execute(Source);

			// Récupération du résultat
			List<DonneeArticle> dArticles = (List<DonneeArticle>) Reader.ContextReturnData;

			// Création des instructions de remplacement
			Instructions instructions = new Instructions();
			try
			{
				foreach(DonneeArticle article in dArticles)
				{
					string key = "";
					if(Taille)
					{
						key = string.Format("{0}-{1}", article.No_Magasin, article.No_LibTaille);
					}
					else
					{
						key = string.Format("{0}-{1}", article.No_Magasin, "0");
					}
					
					if(Items.ContainsKey(key))
					{
						BListViewItem item = Items[key];
						
						Fields Fields = new Fields();
						Fields.Add(new Field(_ChampsLien, _No_Ent));
						Fields.Add(new Field("no_article", article.No_Article));
						
						// On déclenche l'evenement permettant d'ajouter des champs particuliers au script
						if(AddField != null)
							AddField(this, new EventFieldArgs(Fields, article, item));
						
						InstInsToUpdate inst = new InstInsToUpdate(_Table, new string[]{"no_article", _ChampsLien}, Fields);
						instructions.Add(inst);
					}
				}
			}
			catch(Exception Err){ throw Err; }

			RepMessage rep = SGBDM.SendToReplicateur(Source, instructions);
			if(rep.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
				throw new RepException(rep);
		}

		
		public class DonneeArticle
		{
			public string No_Article;
			public string No_LibTaille;
			public string No_Magasin;
		}

		
		void ReadArticle_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
		{
			List<DonneeArticle> Articles = new List<DonneeArticle>();

			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				DonneeArticle donne = new DonneeArticle();
				donne.No_Article = SqlDataResult.DataReader.GetString(0);
				donne.No_LibTaille = SqlDataResult.DataReader.GetString(1);
				donne.No_Magasin = SqlDataResult.DataReader.GetString(2);
				Articles.Add(donne);
			}
			Reader.ContextReturnData = Articles;
		}

		#endregion
		#endregion
		private void browseSaisie_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			_ActionDeSaisie();
		}
		#region Gestion du control arrondi

		/// <summary>
		/// Repli de la gestion des arrondis
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void vRetractArrondis_Collapsed(object sender, EventArgs e)
		{
			vRetractOptions.IsCollapsed = true;
		}
		
		/// <summary>
		/// Déploiement de la gestion des arrondis
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void vRetractArrondis_Expanded(object sender, EventArgs e)
		{
			vRetractOptions.IsCollapsed = false;
		}
		#endregion
		#region Chargement du browse modèle
        /// <summary>
        /// Recharger browse du modèle
        /// </summary>
		public void GeneListeModele()
		{
			browseModele.GeneListe();
		}
        /// <summary>
        /// Passage du focus au browse de saisie
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void browseModele_Validated(object sender, EventArgs e)
		{
			browseSaisie.Focus();
			browseSaisie.Invalidate();
		}
		#endregion

        /// <summary>
        /// Evennement AvantSelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void browseModele_EvAvantSelectedIndexChanged(object sender, CancelEventArgs e)
        {
        	if(EvAvantSelectedIndexChanged != null)
        	{
        		EvAvantSelectedIndexChanged(sender, e);
        	}
        }
        
        #region EventFieldArgs
        /// <summary>
        /// Information supplémentaire d'un ajout de field
        /// </summary>
        public class EventFieldArgs : EventArgs
        {
        	public Fields Fields = null;
        	public DonneeArticle DonneeArticle = null;
        	public BListViewItem BListViewItem = null;
        	public EventFieldArgs(){}
        	public EventFieldArgs(Fields Fields, DonneeArticle DonneeArticle, BListViewItem BListViewItem)
        	{
        		this.Fields = Fields;
        		this.DonneeArticle = DonneeArticle;
        		this.BListViewItem = BListViewItem;
        	}
        }
        #endregion
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Forms Designer generated code
		private System.ComponentModel.IContainer components = null;
		private MelnoBex.VSplitContainer vSplitListe;
		private MelnoBex.VSplitContainer vSplitModele;
		private MelnoBex.VRetractGroup2 vInfo;
		private MelnoBex.VLabel vLabel1;
		private LectureCodeBarres.ControlCode vCodeBarre;
		private Browse.Browse browseModele;
		private LienSGBDM.UIs.FileSchema fileCode;
		private MelnoBex.VTooltip vTP;
		private MelnoBex.VCheckBox vCheckMag;
		private Browse.Browse browseInfo;
		private Browse.BrowseColumnHeader bModele;
		private Browse.BrowseColumnHeader bNiveau1;
		private Browse.BrowseColumnHeader bNiveau2;
		private Browse.BrowseColumnHeader bNiveau3;
		private Browse.BrowseColumnHeader bRFS;
		private Browse.BrowseColumnHeader bMarque;
		private Browse.BrowseColumnHeader bModLib;
		private Browse.BrowseColumnHeader bCritLib;
		private Browse.BrowseColumnHeader bNiveau4;
		private Browse.BrowseColumnHeader bColLib;
		private Browse.BrowseColumnHeader bSaison;
		private Browse.BrowseColumnHeader bDDate;
		private Browse.BrowseColumnHeader bCategorie1;
		private Browse.BrowseColumnHeader bCategorie2;
		private Browse.BrowseColumnHeader bCategorie3;
		private Browse.BrowseColumnHeader bCategorie4;
		private MelnoBex.VCheckBox vCheckCritere;
		private Browse.BrowseColumnHeader bMagasin;
		private Browse.BrowseColumnHeader bTotal;
		private MelnoBex.VLabel vLabel2;
		private MelnoBex.VSeparator vSeparator2;
		private MelnoBex.VSplitContainer vSplitOptions;
		private MelnoBex.VRetractGroup2 vRetractOptions;
		private MelnoBex.VSeparator vSeparator1;
		private Browse.BrowseColumnHeader bTMagasin;
		private Browse.BrowseColumnHeader bTTaille;
		private Browse.BrowseColumnHeader bPa;
		private Browse.BrowseColumnHeader bPv;
		private Browse.BrowseColumnHeader bP100;
		private Browse.BrowseColumnHeader bpRemise;
		private Parametrage.Controls.ControlArrondi vArrondie;
		private MelnoBex.VNumericUpDown vDefaut;
		private MelnoBex.VLabel vLabel3;
		private MelnoBex.AvComboBoxEnum avTypeSaisie;
		private MelnoBex.VLabel vLabel4;
		private MelnoBex.VRetractGroup2 vRetractArrondis;
		private MelnoBex.VCheckBox vEng;
		public Browse.Browse browseSaisie;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Listes.ORecherche oRecherche1 = new Listes.ORecherche();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvModele));
			this.bMagasin = new Browse.BrowseColumnHeader();
			this.browseInfo = new Browse.Browse();
			this.bTotal = new Browse.BrowseColumnHeader();
			this.vSplitListe = new MelnoBex.VSplitContainer();
			this.vSplitModele = new MelnoBex.VSplitContainer();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vCodeBarre = new LectureCodeBarres.ControlCode();
			this.fileCode = new LienSGBDM.UIs.FileSchema(this.components);
			this.browseModele = new Browse.Browse();
			this.bModele = new Browse.BrowseColumnHeader();
			this.bNiveau1 = new Browse.BrowseColumnHeader();
			this.bNiveau2 = new Browse.BrowseColumnHeader();
			this.bNiveau3 = new Browse.BrowseColumnHeader();
			this.bNiveau4 = new Browse.BrowseColumnHeader();
			this.bRFS = new Browse.BrowseColumnHeader();
			this.bCategorie1 = new Browse.BrowseColumnHeader();
			this.bCategorie2 = new Browse.BrowseColumnHeader();
			this.bCategorie3 = new Browse.BrowseColumnHeader();
			this.bCategorie4 = new Browse.BrowseColumnHeader();
			this.bMarque = new Browse.BrowseColumnHeader();
			this.bModLib = new Browse.BrowseColumnHeader();
			this.bCritLib = new Browse.BrowseColumnHeader();
			this.bColLib = new Browse.BrowseColumnHeader();
			this.bSaison = new Browse.BrowseColumnHeader();
			this.bDDate = new Browse.BrowseColumnHeader();
			this.browseSaisie = new Browse.Browse();
			this.bTMagasin = new Browse.BrowseColumnHeader();
			this.bTTaille = new Browse.BrowseColumnHeader();
			this.bPa = new Browse.BrowseColumnHeader();
			this.bPv = new Browse.BrowseColumnHeader();
			this.bP100 = new Browse.BrowseColumnHeader();
			this.bpRemise = new Browse.BrowseColumnHeader();
			this.vSeparator1 = new MelnoBex.VSeparator();
			this.vInfo = new MelnoBex.VRetractGroup2();
			this.vSeparator2 = new MelnoBex.VSeparator();
			this.vLabel2 = new MelnoBex.VLabel();
			this.vCheckCritere = new MelnoBex.VCheckBox();
			this.vCheckMag = new MelnoBex.VCheckBox();
			this.vTP = new MelnoBex.VTooltip();
			this.vSplitOptions = new MelnoBex.VSplitContainer();
			this.vRetractArrondis = new MelnoBex.VRetractGroup2();
			this.vArrondie = new Parametrage.Controls.ControlArrondi();
			this.vRetractOptions = new MelnoBex.VRetractGroup2();
			this.vEng = new MelnoBex.VCheckBox();
			this.vLabel4 = new MelnoBex.VLabel();
			this.avTypeSaisie = new MelnoBex.AvComboBoxEnum();
			this.vDefaut = new MelnoBex.VNumericUpDown();
			this.vLabel3 = new MelnoBex.VLabel();
			this.vSplitListe.Panel1.SuspendLayout();
			this.vSplitListe.Panel2.SuspendLayout();
			this.vSplitListe.SuspendLayout();
			this.vSplitModele.Panel1.SuspendLayout();
			this.vSplitModele.Panel2.SuspendLayout();
			this.vSplitModele.SuspendLayout();
			this.vInfo.vPanelContainer.SuspendLayout();
			this.vInfo.SuspendLayout();
			this.vSplitOptions.Panel1.SuspendLayout();
			this.vSplitOptions.Panel2.SuspendLayout();
			this.vSplitOptions.SuspendLayout();
			this.vRetractArrondis.vPanelContainer.SuspendLayout();
			this.vRetractArrondis.SuspendLayout();
			this.vRetractOptions.vPanelContainer.SuspendLayout();
			this.vRetractOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// bMagasin
			// 
			this.bMagasin.AutoTrie = false;
			this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.ColForeColor = System.Drawing.Color.Black;
			this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMagasin.IconPackImg = null;
			this.bMagasin.ListView = this.browseInfo;
			this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.Text = "Magasins ";
			this.bMagasin.Width = 90;
			// 
			// browseInfo
			// 
			this.browseInfo.ActiveLecture = false;
			this.browseInfo.AllowDrop = true;
			this.browseInfo.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browseInfo.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseInfo.BCreer = null;
			this.browseInfo.BLien = null;
			this.browseInfo.BModifier = null;
			this.browseInfo.BSelect = null;
			this.browseInfo.BSupprimer = null;
			oRecherche1.ColonneRecherche = this.bMagasin;
			oRecherche1.OrdreCroissant = true;
			this.browseInfo.ColonnesRecherche.Add(oRecherche1);
			this.browseInfo.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseInfo.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseInfo.ColorGrille = System.Drawing.Color.LightGray;
			this.browseInfo.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.browseInfo.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseInfo.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.browseInfo.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseInfo.ColumnMove = false;
			this.browseInfo.Columns.AddRange(new Listes.BColumnHeader[] {
									this.bMagasin,
									this.bTotal});
			this.browseInfo.CreeGT = true;
			this.browseInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.browseInfo.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseInfo.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseInfo.LinkedTabForms = null;
			this.browseInfo.Location = new System.Drawing.Point(0, 0);
			this.browseInfo.Name = "browseInfo";
			this.browseInfo.Quarantaine = false;
			this.browseInfo.SelectNiveauTree = 0;
			this.browseInfo.Size = new System.Drawing.Size(800, 148);
			this.browseInfo.SqlAddColSelect = "a.stock ,a.qvt , a.qvs , a.cde, lt.ordre";
			this.browseInfo.SqlAddOrder = "mag.code_magasin";
			this.browseInfo.SqlAddTable = resources.GetString("browseInfo.SqlAddTable");
			this.browseInfo.SqlAddWhereAvancer = "";
			this.browseInfo.SqlChampDeReference = "a.no_magasin";
			this.browseInfo.SqlChampGT = "lt.libelle";
			this.browseInfo.SqlHavingFiltre = "";
			this.browseInfo.SQLLien = "";
			this.browseInfo.SqlNoGT = "lt.no_grille_taille";
			this.browseInfo.SqlOrderGT = "lt.ordre";
			this.browseInfo.SqlTableGT = "libtaille AS lt LEFT JOIN modele AS m ON (m.no_grille_taille = lt.no_grille_taille) LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele)";
			this.browseInfo.SupportLocalization = false;
			this.browseInfo.TabIndex = 0;
			this.browseInfo.TailleHeader = 20;
			this.browseInfo.Tailleligne = 18;
			this.browseInfo.TailleSupHeader = 20;
			this.browseInfo.Text = "browse3";
			this.vTP.SetToolTip(this.browseInfo, "");
			this.browseInfo.TreeColumn = this.bMagasin;
			this.browseInfo.TypeFormSaisie = "";
			this.browseInfo.ApresGenerationList += new System.EventHandler(this.browseInfo_ApresGenerationList);
			this.browseInfo.AvantAddColonneTaille += new Listes.PEventAddColonneTaille(this.browseInfo_AvantAddColonneTaille);
			this.browseInfo.ApresConstructionListe += new Listes.EventBrowse(this.browseInfo_ApresConstructionListe);
			// 
			// bTotal
			// 
			this.bTotal.AutoTrie = false;
			this.bTotal.ChampSQL = "0";
			this.bTotal.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bTotal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTotal.ColForeColor = System.Drawing.Color.Black;
			this.bTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTotal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTotal.FormatChamp = Listes.ColumnCasing.Numeric0;
			this.bTotal.IconPackImg = null;
			this.bTotal.ListView = this.browseInfo;
			this.bTotal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTotal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTotal.Text = "Total";
			this.bTotal.Width = 60;
			// 
			// vSplitListe
			// 
			this.vSplitListe.Action = false;
			this.vSplitListe.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitListe.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitListe.Location = new System.Drawing.Point(0, 0);
			this.vSplitListe.Name = "vSplitListe";
			this.vSplitListe.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitListe.Panel1
			// 
			this.vSplitListe.Panel1.AutoScroll = true;
			this.vSplitListe.Panel1.AutoScrollMinSize = new System.Drawing.Size(200, 200);
			this.vSplitListe.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitListe.Panel1.Controls.Add(this.vSplitModele);
			this.vSplitListe.Panel1.Controls.Add(this.vSeparator1);
			this.vTP.SetToolTip(this.vSplitListe.Panel1, "");
			// 
			// vSplitListe.Panel2
			// 
			this.vSplitListe.Panel2.AutoScroll = true;
			this.vSplitListe.Panel2.AutoScrollMinSize = new System.Drawing.Size(15, 15);
			this.vSplitListe.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitListe.Panel2.Controls.Add(this.vInfo);
			this.vSplitListe.Panel2.Controls.Add(this.vSeparator2);
			this.vTP.SetToolTip(this.vSplitListe.Panel2, "");
			this.vSplitListe.Panel2MinSize = 22;
			this.vSplitListe.SavOrientation = false;
			this.vSplitListe.Size = new System.Drawing.Size(800, 366);
			this.vSplitListe.SplitterDistance = 208;
			this.vSplitListe.TabIndex = 0;
			this.vSplitListe.TabStop = false;
			this.vTP.SetToolTip(this.vSplitListe, "");
			// 
			// vSplitModele
			// 
			this.vSplitModele.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitModele.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitModele.Location = new System.Drawing.Point(0, 6);
			this.vSplitModele.Name = "vSplitModele";
			// 
			// vSplitModele.Panel1
			// 
			this.vSplitModele.Panel1.AutoScroll = true;
			this.vSplitModele.Panel1.AutoScrollMinSize = new System.Drawing.Size(350, 100);
			this.vSplitModele.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitModele.Panel1.Controls.Add(this.vLabel1);
			this.vSplitModele.Panel1.Controls.Add(this.vCodeBarre);
			this.vSplitModele.Panel1.Controls.Add(this.browseModele);
			this.vTP.SetToolTip(this.vSplitModele.Panel1, "");
			this.vSplitModele.Panel1MinSize = 100;
			// 
			// vSplitModele.Panel2
			// 
			this.vSplitModele.Panel2.AutoScroll = true;
			this.vSplitModele.Panel2.AutoScrollMinSize = new System.Drawing.Size(200, 100);
			this.vSplitModele.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitModele.Panel2.Controls.Add(this.browseSaisie);
			this.vTP.SetToolTip(this.vSplitModele.Panel2, "");
			this.vSplitModele.Size = new System.Drawing.Size(800, 202);
			this.vSplitModele.SplitterDistance = 372;
			this.vSplitModele.TabIndex = 0;
			this.vSplitModele.TabStop = false;
			this.vTP.SetToolTip(this.vSplitModele, "");
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(-2, 179);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(124, 20);
			this.vLabel1.TabIndex = 1;
			this.vLabel1.Text = "&Code barres";
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vTP.SetToolTip(this.vLabel1, "");
			// 
			// vCodeBarre
			// 
			this.vCodeBarre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vCodeBarre.Champs = "code";
			this.vCodeBarre.FileSchema = this.fileCode;
			this.vCodeBarre.ForceColor = false;
			this.vCodeBarre.KeepDisplay = false;
			this.vCodeBarre.Location = new System.Drawing.Point(145, 180);
			this.vCodeBarre.Name = "vCodeBarre";
			this.vCodeBarre.Size = new System.Drawing.Size(224, 20);
			this.vCodeBarre.SupportTransparency = false;
			this.vCodeBarre.TabIndex = 2;
			this.vCodeBarre.TextInterieur = "Rechercher par codes...";
			this.vTP.SetToolTip(this.vCodeBarre, "");
			this.vCodeBarre.TypeRecherche = LectureCodeBarres.TypeRecherche.Article;
			this.vCodeBarre.EvRechercheTerminee += new System.EventHandler<LectureCodeBarres.EventArgsSelect>(this.vCodeBarre_EvRechercheTerminee);
			// 
			// fileCode
			// 
			this.fileCode.Table = "code";
			// 
			// browseModele
			// 
			this.browseModele.AllowDrop = true;
			this.browseModele.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.browseModele.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browseModele.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseModele.BCreer = null;
			this.browseModele.BLien = null;
			this.browseModele.BModifier = null;
			this.browseModele.BSelect = null;
			this.browseModele.BSupprimer = null;
			this.browseModele.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseModele.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseModele.ColorGrille = System.Drawing.Color.LightGray;
			this.browseModele.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.browseModele.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseModele.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.browseModele.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseModele.Columns.AddRange(new Listes.BColumnHeader[] {
									this.bModele,
									this.bNiveau1,
									this.bNiveau2,
									this.bNiveau3,
									this.bNiveau4,
									this.bRFS,
									this.bCategorie1,
									this.bCategorie2,
									this.bCategorie3,
									this.bCategorie4,
									this.bMarque,
									this.bModLib,
									this.bCritLib,
									this.bColLib,
									this.bSaison,
									this.bDDate});
			this.browseModele.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseModele.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseModele.LinkedTabForms = null;
			this.browseModele.Location = new System.Drawing.Point(0, 0);
			this.browseModele.Name = "browseModele";
			this.browseModele.SelectNiveauTree = 0;
			this.browseModele.Size = new System.Drawing.Size(369, 170);
			this.browseModele.SqlAddColSelect = " no_modele, pm";
			this.browseModele.SqlAddTable = "_view_critere";
			this.browseModele.SqlAddWhereAvancer = "";
			this.browseModele.SqlChampDeReference = "no_critmod";
			this.browseModele.SqlHavingFiltre = "";
			this.browseModele.SQLLien = "";
			this.browseModele.SupportLocalization = false;
			this.browseModele.TabIndex = 0;
			this.browseModele.TailleHeader = 20;
			this.browseModele.Tailleligne = 18;
			this.browseModele.TailleSupHeader = 20;
			this.vTP.SetToolTip(this.browseModele, "");
			this.browseModele.TreeColumn = null;
			this.browseModele.TypeFormSaisie = "";
			this.browseModele.EvAvantSelectedIndexChanged += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.browseModele_EvAvantSelectedIndexChanged);
			this.browseModele.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseModele_SelectedIndexChanged);
			this.browseModele.Validated += new System.EventHandler(this.browseModele_Validated);
			// 
			// bModele
			// 
			this.bModele.ChampSQL = "code_modele";
			this.bModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bModele.ColForeColor = System.Drawing.Color.Black;
			this.bModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bModele.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bModele.IconPackImg = null;
			this.bModele.ImageIndex = 0;
			this.bModele.ListView = this.browseModele;
			this.bModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bModele.Text = "Modèles";
			this.bModele.Width = 90;
			// 
			// bNiveau1
			// 
			this.bNiveau1.ChampSQL = "niveau1";
			this.bNiveau1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bNiveau1.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau1.IconPackImg = null;
			this.bNiveau1.ListView = this.browseModele;
			this.bNiveau1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau1.Text = "Matières";
			this.bNiveau1.Width = 90;
			// 
			// bNiveau2
			// 
			this.bNiveau2.ChampSQL = "niveau2";
			this.bNiveau2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bNiveau2.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau2.IconPackImg = null;
			this.bNiveau2.ListView = this.browseModele;
			this.bNiveau2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau2.Text = "Couleurs";
			this.bNiveau2.Width = 90;
			// 
			// bNiveau3
			// 
			this.bNiveau3.ChampSQL = "niveau3";
			this.bNiveau3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bNiveau3.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau3.IconPackImg = null;
			this.bNiveau3.ListView = this.browseModele;
			this.bNiveau3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau3.Text = "Divers";
			this.bNiveau3.Width = 60;
			// 
			// bNiveau4
			// 
			this.bNiveau4.ChampSQL = "niveau4";
			this.bNiveau4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau4.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau4.IconPackImg = null;
			this.bNiveau4.ListView = this.browseModele;
			this.bNiveau4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bNiveau4.Text = "Divers 2";
			this.bNiveau4.Width = 60;
			// 
			// bRFS
			// 
			this.bRFS.ChampSQL = "code_rfs";
			this.bRFS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bRFS.ColForeColor = System.Drawing.Color.Black;
			this.bRFS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bRFS.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bRFS.IconPackImg = null;
			this.bRFS.ListView = this.browseModele;
			this.bRFS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bRFS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bRFS.Text = "Sous-familles";
			this.bRFS.Width = 90;
			// 
			// bCategorie1
			// 
			this.bCategorie1.ChampSQL = "categorie1";
			this.bCategorie1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie1.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie1.IconPackImg = null;
			this.bCategorie1.ListView = this.browseModele;
			this.bCategorie1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie1.Text = "Catégorie 1";
			this.bCategorie1.Width = 90;
			// 
			// bCategorie2
			// 
			this.bCategorie2.ChampSQL = "categorie2";
			this.bCategorie2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie2.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie2.IconPackImg = null;
			this.bCategorie2.ListView = this.browseModele;
			this.bCategorie2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie2.Text = "Catégorie 2";
			this.bCategorie2.Width = 90;
			// 
			// bCategorie3
			// 
			this.bCategorie3.ChampSQL = "categorie3";
			this.bCategorie3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie3.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie3.IconPackImg = null;
			this.bCategorie3.ListView = this.browseModele;
			this.bCategorie3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie3.Text = "Catégorie 3";
			this.bCategorie3.Width = 90;
			// 
			// bCategorie4
			// 
			this.bCategorie4.ChampSQL = "categorie4";
			this.bCategorie4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie4.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie4.IconPackImg = null;
			this.bCategorie4.ListView = this.browseModele;
			this.bCategorie4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCategorie4.Text = "Catégorie 4";
			this.bCategorie4.Width = 90;
			// 
			// bMarque
			// 
			this.bMarque.ChampSQL = "marque_nom";
			this.bMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMarque.ColForeColor = System.Drawing.Color.Black;
			this.bMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMarque.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMarque.IconPackImg = null;
			this.bMarque.ImageIndex = 0;
			this.bMarque.ListView = this.browseModele;
			this.bMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMarque.Text = "Marque";
			this.bMarque.Width = 90;
			// 
			// bModLib
			// 
			this.bModLib.ChampSQL = "mod_libelle";
			this.bModLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bModLib.ColForeColor = System.Drawing.Color.Black;
			this.bModLib.ColonneEdit = true;
			this.bModLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bModLib.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bModLib.IconPackImg = null;
			this.bModLib.ListView = this.browseModele;
			this.bModLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bModLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bModLib.Text = "Libellés modèles";
			this.bModLib.Width = 100;
			// 
			// bCritLib
			// 
			this.bCritLib.ChampSQL = "crit_libelle";
			this.bCritLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCritLib.ColForeColor = System.Drawing.Color.Black;
			this.bCritLib.ColonneEdit = true;
			this.bCritLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCritLib.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCritLib.IconPackImg = null;
			this.bCritLib.ListView = this.browseModele;
			this.bCritLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCritLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCritLib.Text = "Libellés critères";
			this.bCritLib.Width = 100;
			// 
			// bColLib
			// 
			this.bColLib.ChampSQL = "col_libelle";
			this.bColLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColLib.ColForeColor = System.Drawing.Color.Black;
			this.bColLib.ColonneEdit = true;
			this.bColLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLib.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColLib.IconPackImg = null;
			this.bColLib.ListView = this.browseModele;
			this.bColLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLib.Text = "Collection";
			this.bColLib.Width = 80;
			// 
			// bSaison
			// 
			this.bSaison.ChampSQL = "saison";
			this.bSaison.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bSaison.ColForeColor = System.Drawing.Color.Black;
			this.bSaison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bSaison.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bSaison.IconPackImg = null;
			this.bSaison.ListView = this.browseModele;
			this.bSaison.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bSaison.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bSaison.Text = "Saison";
			this.bSaison.Width = 50;
			// 
			// bDDate
			// 
			this.bDDate.ChampSQL = "Derniere_Date_Liv";
			this.bDDate.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bDDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bDDate.ColForeColor = System.Drawing.Color.Black;
			this.bDDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bDDate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bDDate.FormatChamp = Listes.ColumnCasing.Date;
			this.bDDate.IconPackImg = null;
			this.bDDate.ListView = this.browseModele;
			this.bDDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bDDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bDDate.Text = "Dernière date de livraison";
			this.bDDate.Width = 90;
			// 
			// browseSaisie
			// 
			this.browseSaisie.ActionEnter = false;
			this.browseSaisie.ActiveLecture = false;
			this.browseSaisie.AllowDrop = true;
			this.browseSaisie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.browseSaisie.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browseSaisie.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseSaisie.BCreer = null;
			this.browseSaisie.BLien = null;
			this.browseSaisie.BModifier = null;
			this.browseSaisie.BSelect = null;
			this.browseSaisie.BSupprimer = null;
			this.browseSaisie.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseSaisie.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseSaisie.ColorGrille = System.Drawing.Color.LightGray;
			this.browseSaisie.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.browseSaisie.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseSaisie.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.browseSaisie.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseSaisie.Columns.AddRange(new Listes.BColumnHeader[] {
									this.bTMagasin,
									this.bTTaille,
									this.bPa,
									this.bPv,
									this.bP100,
									this.bpRemise});
			this.browseSaisie.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseSaisie.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseSaisie.LinkedTabForms = null;
			this.browseSaisie.Location = new System.Drawing.Point(3, 0);
			this.browseSaisie.Name = "browseSaisie";
			this.browseSaisie.Quarantaine = false;
			this.browseSaisie.SaisieBox = true;
			this.browseSaisie.SelectNiveauTree = 0;
			this.browseSaisie.Size = new System.Drawing.Size(421, 202);
			this.browseSaisie.SqlAddOrder = "mag.code_magasin, lt.ordre";
			this.browseSaisie.SqlAddWhereAvancer = "";
			this.browseSaisie.SqlHavingFiltre = "";
			this.browseSaisie.SQLLien = "";
			this.browseSaisie.SqlUseDistinct = true;
			this.browseSaisie.SupportLocalization = false;
			this.browseSaisie.TabIndex = 0;
			this.browseSaisie.TailleHeader = 20;
			this.browseSaisie.Tailleligne = 18;
			this.browseSaisie.TailleSupHeader = 20;
			this.browseSaisie.Text = "browse2";
			this.vTP.SetToolTip(this.browseSaisie, "");
			this.browseSaisie.TreeColumn = null;
			this.browseSaisie.TypeFormSaisie = "";
			this.browseSaisie.ValideEdit += new Listes.BListView.PEdit(this.browseSaisie_ValideEdit);
			this.browseSaisie.ApresConstructionListe += new Listes.EventBrowse(this.browseSaisie_ApresConstructionListe);
			// 
			// bTMagasin
			// 
			this.bTMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTMagasin.ColForeColor = System.Drawing.Color.Black;
			this.bTMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTMagasin.IconPackImg = null;
			this.bTMagasin.ListView = this.browseSaisie;
			this.bTMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTMagasin.Text = "Magasins";
			this.bTMagasin.VideSiDouble = true;
			this.bTMagasin.Width = 90;
			// 
			// bTTaille
			// 
			this.bTTaille.AutoTrie = false;
			this.bTTaille.ChampSQL = "lt.Libelle";
			this.bTTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTTaille.ColForeColor = System.Drawing.Color.Black;
			this.bTTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTTaille.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTTaille.FormatChamp = Listes.ColumnCasing.Lower;
			this.bTTaille.IconPackImg = null;
			this.bTTaille.ListView = this.browseSaisie;
			this.bTTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTTaille.Text = "Taille";
			this.bTTaille.Width = 60;
			// 
			// bPa
			// 
			this.bPa.AutoTrie = false;
			this.bPa.ChampSQL = "a.pa, mo.symbole";
			this.bPa.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPa.ColForeColor = System.Drawing.Color.Black;
			this.bPa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPa.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPa.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bPa.IconPackImg = null;
			this.bPa.ListView = this.browseSaisie;
			this.bPa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPa.Text = "Prix d'achat";
			this.bPa.Width = 60;
			// 
			// bPv
			// 
			this.bPv.AutoTrie = false;
			this.bPv.ChampSQL = "a.pva AS pv, mo.symbole ";
			this.bPv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPv.ColForeColor = System.Drawing.Color.Black;
			this.bPv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPv.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPv.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bPv.IconPackImg = null;
			this.bPv.ListView = this.browseSaisie;
			this.bPv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPv.Text = "Prix de vente";
			this.bPv.Width = 60;
			// 
			// bP100
			// 
			this.bP100.AutoTrie = false;
			this.bP100.ChampSQL = "0";
			this.bP100.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bP100.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bP100.ColForeColor = System.Drawing.Color.Black;
			this.bP100.ColonneEdit = true;
			this.bP100.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bP100.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bP100.FormatChamp = Listes.ColumnCasing.Pourcentage;
			this.bP100.IconPackImg = null;
			this.bP100.ListView = this.browseSaisie;
			this.bP100.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bP100.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bP100.Text = "Pourcentage";
			this.bP100.TypeSaisie = 1;
			this.bP100.Width = 50;
			// 
			// bpRemise
			// 
			this.bpRemise.AutoTrie = false;
			this.bpRemise.ChampSQL = "{0}, mo.symbole";
			this.bpRemise.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bpRemise.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bpRemise.ColForeColor = System.Drawing.Color.Black;
			this.bpRemise.ColonneEdit = true;
			this.bpRemise.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bpRemise.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bpRemise.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bpRemise.IconPackImg = null;
			this.bpRemise.ListView = this.browseSaisie;
			this.bpRemise.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bpRemise.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bpRemise.Text = "Remise";
			this.bpRemise.TypeSaisie = 2;
			this.bpRemise.Width = 60;
			// 
			// vSeparator1
			// 
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vSeparator1.Location = new System.Drawing.Point(0, 0);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(800, 6);
			this.vSeparator1.TabIndex = 0;
			this.vSeparator1.TabStop = false;
			this.vTP.SetToolTip(this.vSeparator1, "");
			// 
			// vInfo
			// 
			this.vInfo.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.vInfo.BackColor = System.Drawing.SystemColors.Control;
			this.vInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vInfo.Location = new System.Drawing.Point(0, 6);
			this.vInfo.MinimumSize = new System.Drawing.Size(1, 1);
			this.vInfo.Name = "vInfo";
			this.vInfo.Size = new System.Drawing.Size(800, 148);
			this.vInfo.TabIndex = 0;
			this.vInfo.Title = "Informations sur le modèle";
			this.vTP.SetToolTip(this.vInfo, "");
			// 
			// vInfo.vPanelContainer
			// 
			this.vInfo.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
			this.vInfo.vPanelContainer.Controls.Add(this.browseInfo);
			this.vInfo.vPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vInfo.vPanelContainer.Location = new System.Drawing.Point(0, 0);
			this.vInfo.vPanelContainer.Name = "_vPanelContainer";
			this.vInfo.vPanelContainer.Size = new System.Drawing.Size(800, 148);
			this.vInfo.vPanelContainer.TabIndex = 2;
			this.vTP.SetToolTip(this.vInfo.vPanelContainer, "");
			this.vInfo.Expanded += new System.EventHandler(this.vInfo_Expanded);
			this.vInfo.Collapsed += new System.EventHandler(this.vInfo_Collapsed);
			// 
			// vSeparator2
			// 
			this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator2.Dock = System.Windows.Forms.DockStyle.Top;
			this.vSeparator2.Location = new System.Drawing.Point(0, 0);
			this.vSeparator2.Name = "vSeparator2";
			this.vSeparator2.Size = new System.Drawing.Size(800, 6);
			this.vSeparator2.TabIndex = 1;
			this.vSeparator2.TabStop = false;
			this.vTP.SetToolTip(this.vSeparator2, "");
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(-3, 49);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(80, 20);
			this.vLabel2.TabIndex = 5;
			this.vLabel2.Text = "Tarificati&on";
			this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vTP.SetToolTip(this.vLabel2, "");
			// 
			// vCheckCritere
			// 
			this.vCheckCritere.AutoSize = true;
			this.vCheckCritere.ImageFromIconPack = null;
			this.vCheckCritere.Location = new System.Drawing.Point(0, 26);
			this.vCheckCritere.Name = "vCheckCritere";
			this.vCheckCritere.Size = new System.Drawing.Size(200, 17);
			this.vCheckCritere.TabIndex = 3;
			this.vCheckCritere.Text = "Saisie identique pour tous les &critères";
			this.vTP.SetToolTip(this.vCheckCritere, "Saisie identique pour tous les critères avec la même gestion des prix");
			this.vCheckCritere.UseVisualStyleBackColor = true;
			// 
			// vCheckMag
			// 
			this.vCheckMag.AutoSize = true;
			this.vCheckMag.Checked = true;
			this.vCheckMag.CheckState = System.Windows.Forms.CheckState.Checked;
			this.vCheckMag.ImageFromIconPack = null;
			this.vCheckMag.Location = new System.Drawing.Point(0, 3);
			this.vCheckMag.Name = "vCheckMag";
			this.vCheckMag.Size = new System.Drawing.Size(210, 17);
			this.vCheckMag.TabIndex = 0;
			this.vCheckMag.Text = "Saisie identique pour tous les &magasins";
			this.vTP.SetToolTip(this.vCheckMag, "Saisie identique pour tous les magasins avec la même monnaie et le même prix de ventes");
			this.vCheckMag.UseVisualStyleBackColor = true;
			// 
			// vTP
			// 
			this.vTP.AutoPopDelay = 5000;
			this.vTP.ToolTipTitle = "";
			// 
			// vSplitOptions
			// 
			this.vSplitOptions.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitOptions.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.vSplitOptions.IsSplitterFixed = true;
			this.vSplitOptions.Location = new System.Drawing.Point(0, 0);
			this.vSplitOptions.Name = "vSplitOptions";
			this.vSplitOptions.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitOptions.Panel1
			// 
			this.vSplitOptions.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitOptions.Panel1.Controls.Add(this.vRetractArrondis);
			this.vSplitOptions.Panel1.Controls.Add(this.vRetractOptions);
			this.vTP.SetToolTip(this.vSplitOptions.Panel1, "");
			this.vSplitOptions.Panel1MinSize = 22;
			// 
			// vSplitOptions.Panel2
			// 
			this.vSplitOptions.Panel2.AutoScroll = true;
			this.vSplitOptions.Panel2.AutoScrollMinSize = new System.Drawing.Size(300, 300);
			this.vSplitOptions.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitOptions.Panel2.Controls.Add(this.vSplitListe);
			this.vTP.SetToolTip(this.vSplitOptions.Panel2, "");
			this.vSplitOptions.SavOrientation = false;
			this.vSplitOptions.Size = new System.Drawing.Size(800, 500);
			this.vSplitOptions.SplitterDistance = 130;
			this.vSplitOptions.TabIndex = 1;
			this.vSplitOptions.TabStop = false;
			this.vTP.SetToolTip(this.vSplitOptions, "");
			// 
			// vRetractArrondis
			// 
			this.vRetractArrondis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.vRetractArrondis.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.vRetractArrondis.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractArrondis.Location = new System.Drawing.Point(450, 0);
			this.vRetractArrondis.MinimumSize = new System.Drawing.Size(1, 1);
			this.vRetractArrondis.Name = "vRetractArrondis";
			this.vRetractArrondis.Size = new System.Drawing.Size(350, 128);
			this.vRetractArrondis.TabIndex = 1;
			this.vRetractArrondis.Title = "Gestion des arrondis";
			this.vTP.SetToolTip(this.vRetractArrondis, "");
			// 
			// vRetractArrondis.vPanelContainer
			// 
			this.vRetractArrondis.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractArrondis.vPanelContainer.Controls.Add(this.vArrondie);
			this.vRetractArrondis.vPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vRetractArrondis.vPanelContainer.Location = new System.Drawing.Point(0, 0);
			this.vRetractArrondis.vPanelContainer.Name = "_vPanelContainer";
			this.vRetractArrondis.vPanelContainer.Size = new System.Drawing.Size(350, 128);
			this.vRetractArrondis.vPanelContainer.TabIndex = 2;
			this.vTP.SetToolTip(this.vRetractArrondis.vPanelContainer, "");
			this.vRetractArrondis.Expanded += new System.EventHandler(this.vRetractArrondis_Expanded);
			this.vRetractArrondis.Collapsed += new System.EventHandler(this.vRetractArrondis_Collapsed);
			// 
			// vArrondie
			// 
			this.vArrondie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.vArrondie.BackColor = System.Drawing.SystemColors.Control;
			this.vArrondie.Location = new System.Drawing.Point(1, 0);
			this.vArrondie.Name = "vArrondie";
			this.vArrondie.Size = new System.Drawing.Size(349, 128);
			this.vArrondie.TabIndex = 0;
			this.vTP.SetToolTip(this.vArrondie, "");
			// 
			// vRetractOptions
			// 
			this.vRetractOptions.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.vRetractOptions.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractOptions.Location = new System.Drawing.Point(0, 0);
			this.vRetractOptions.MinimumSize = new System.Drawing.Size(1, 1);
			this.vRetractOptions.Name = "vRetractOptions";
			this.vRetractOptions.Size = new System.Drawing.Size(449, 128);
			this.vRetractOptions.TabIndex = 0;
			this.vRetractOptions.Title = "Options de saisie";
			this.vTP.SetToolTip(this.vRetractOptions, "");
			// 
			// vRetractOptions.vPanelContainer
			// 
			this.vRetractOptions.vPanelContainer.AutoScroll = true;
			this.vRetractOptions.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractOptions.vPanelContainer.Controls.Add(this.vEng);
			this.vRetractOptions.vPanelContainer.Controls.Add(this.vLabel4);
			this.vRetractOptions.vPanelContainer.Controls.Add(this.avTypeSaisie);
			this.vRetractOptions.vPanelContainer.Controls.Add(this.vDefaut);
			this.vRetractOptions.vPanelContainer.Controls.Add(this.vLabel3);
			this.vRetractOptions.vPanelContainer.Controls.Add(this.vCheckMag);
			this.vRetractOptions.vPanelContainer.Controls.Add(this.vCheckCritere);
			this.vRetractOptions.vPanelContainer.Controls.Add(this.vLabel2);
			this.vRetractOptions.vPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vRetractOptions.vPanelContainer.Location = new System.Drawing.Point(0, 0);
			this.vRetractOptions.vPanelContainer.Name = "_vPanelContainer";
			this.vRetractOptions.vPanelContainer.Size = new System.Drawing.Size(449, 128);
			this.vRetractOptions.vPanelContainer.TabIndex = 2;
			this.vTP.SetToolTip(this.vRetractOptions.vPanelContainer, "");
			this.vRetractOptions.Expanded += new System.EventHandler(this.vRetractOptions_Expanded);
			this.vRetractOptions.Collapsed += new System.EventHandler(this.vRetractOptions_Collapsed);
			// 
			// vEng
			// 
			this.vEng.AutoSize = true;
			this.vEng.ImageFromIconPack = null;
			this.vEng.Location = new System.Drawing.Point(233, 26);
			this.vEng.Name = "vEng";
			this.vEng.Size = new System.Drawing.Size(119, 17);
			this.vEng.TabIndex = 4;
			this.vEng.Text = "T&oujours enregistrer";
			this.vTP.SetToolTip(this.vEng, "Toujours enregistrer");
			this.vEng.UseVisualStyleBackColor = true;
			// 
			// vLabel4
			// 
			this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel4.Location = new System.Drawing.Point(-3, 76);
			this.vLabel4.Name = "vLabel4";
			this.vLabel4.Size = new System.Drawing.Size(80, 20);
			this.vLabel4.TabIndex = 7;
			this.vLabel4.Text = "&Mode de saisie";
			this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vTP.SetToolTip(this.vLabel4, "");
			// 
			// avTypeSaisie
			// 
			this.avTypeSaisie.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avTypeSaisie.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avTypeSaisie.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avTypeSaisie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avTypeSaisie.Enumeration = "";
			this.avTypeSaisie.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avTypeSaisie.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avTypeSaisie.FormattingEnabled = true;
			this.avTypeSaisie.Location = new System.Drawing.Point(144, 76);
			this.avTypeSaisie.Name = "avTypeSaisie";
			this.avTypeSaisie.Size = new System.Drawing.Size(280, 21);
			this.avTypeSaisie.TabIndex = 8;
			this.vTP.SetToolTip(this.avTypeSaisie, "");
			this.avTypeSaisie.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedIndexChanged);
			// 
			// vDefaut
			// 
			this.vDefaut.BackColor = System.Drawing.SystemColors.Window;
			this.vDefaut.DecimalPlaces = 2;
			this.vDefaut.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vDefaut.Location = new System.Drawing.Point(359, 0);
			this.vDefaut.Name = "vDefaut";
			this.vDefaut.Size = new System.Drawing.Size(65, 20);
			this.vDefaut.TabIndex = 2;
			this.vTP.SetToolTip(this.vDefaut, "");
			this.vDefaut.DataChanged += new System.EventHandler(this.vDefaut_DataChanged);
			// 
			// vLabel3
			// 
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(230, 0);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(123, 20);
			this.vLabel3.TabIndex = 1;
			this.vLabel3.Text = "Pourcentage par défaut";
			this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vTP.SetToolTip(this.vLabel3, "");
			// 
			// AvModele
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.vSplitOptions);
			this.Name = "AvModele";
			this.Size = new System.Drawing.Size(800, 500);
			this.vTP.SetToolTip(this, "");
			this.Load += new System.EventHandler(this.AvModele_Load);
			this.vSplitListe.Panel1.ResumeLayout(false);
			this.vSplitListe.Panel2.ResumeLayout(false);
			this.vSplitListe.ResumeLayout(false);
			this.vSplitModele.Panel1.ResumeLayout(false);
			this.vSplitModele.Panel1.PerformLayout();
			this.vSplitModele.Panel2.ResumeLayout(false);
			this.vSplitModele.ResumeLayout(false);
			this.vInfo.vPanelContainer.ResumeLayout(false);
			this.vInfo.ResumeLayout(false);
			this.vInfo.PerformLayout();
			this.vSplitOptions.Panel1.ResumeLayout(false);
			this.vSplitOptions.Panel2.ResumeLayout(false);
			this.vSplitOptions.ResumeLayout(false);
			this.vRetractArrondis.vPanelContainer.ResumeLayout(false);
			this.vRetractArrondis.ResumeLayout(false);
			this.vRetractArrondis.PerformLayout();
			this.vRetractOptions.vPanelContainer.ResumeLayout(false);
			this.vRetractOptions.vPanelContainer.PerformLayout();
			this.vRetractOptions.ResumeLayout(false);
			this.vRetractOptions.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
