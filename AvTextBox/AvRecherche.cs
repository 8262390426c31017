/*
 * Provides a lookup box in which an editable combo (vSaisieText) and a « ? » button (vBRecherche)
 * let the user pick a database record by typing part of its text or by browsing. Typing starts a
 * 400 ms timer (TReche). Its tick makes RechercheInformation build a SQL query over Table and
 * Champ, and _RetournLecture runs it in a background Traitment. read_DatasTraitment turns the rows
 * into AvRechercheItem entries, and _Lecture_TraitmentComplete fills the list and calls
 * _BindSelect to match the typed text. The chosen reference lives in __Choixref and is written
 * through _Choixref so that changes raise DataChanged, DataValidated and AvValidated, while
 * _TemporaryChoixRef holds a reference set from code until its lookup ends. Picks made from a
 * selection window or from the list are kept in a per-table recent list in the user settings,
 * which is queried again when the list is opened on empty text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using MelnoBex;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de AvRecherche.
	/// </summary>
	public class AvRecherche : VUserControl,INonHotModifiableCtrl,IHotModifiableCtrl
	{	
		/// <summary>
		/// Set by FixRestriction from the FileSchema table, using the last dotted segment of
		/// Champs; its type and size decide vSaisieText.MaxLength.
		/// </summary>
		private DalvaFen.DescriptionChamp _DescriptionChamp=null;
		/// <summary>
		/// Handed to the SelectForm constructor when the default selection window is opened.
		/// </summary>
		private Filters.FilterComponent _FilterComponent=null;//filtres appliqué sur les lectures
		private LienSGBDM.UIs.FileSchema _FileSchema=null;
		/// <summary>
		/// Kept lowercased by the Champs setter; it is used only by the FileSchema path
		/// (FixRestriction), not by the search queries, which use _Champ.
		/// </summary>
		private string _Champs="";
		/// <summary>
		/// Copied into _AucunFiltre each time a query is built, so when it is false a true
		/// _AucunFiltre skips the front-end filter for one read only.
		/// </summary>
		private bool _JamaisDeFiltre=false; //pas de filitre du tout jamais
		private bool _AucunFiltre=false; //pas de filitre du tout pour cette lecture
		/// <summary>
		/// When true, the LIKE test runs on the first column of Champ alone instead of on the
		/// ADDSTR concatenation of all its columns.
		/// </summary>
		private bool _PremierMembre=false; //recherche seulement sur le premier nom
		/// <summary>
		/// Passed unchanged to the custom window's Filtre method and to GestionFiltreBrowseSimple
		/// for the default window.
		/// </summary>
		private object _Filtre=null; //valeur de restriction pour l'appel d'une fenêtre personalisée
		private bool _ModeCreation=false; //indique que l'on peut saisir de nouvelle valeur. 
		//Ceci permet, si l'on sort du composant avec une valeur non trouvé, de changer la couleur de l'interface.
		//Il y a plusieurs niveau de contrôle de saisie : Obligatoire (gestion par app.cs) ou Strict pour que le contrôle
		//fasse le traitement lui-même. 
		//Il y a donc 7 possibilités :
		//   ModeCreation	Obligatoire 
		//		false			false				Choix sur la liste uniquement
		//		false			true				Choix sur la liste ou saisie vide
		//		true			false				Choix sur la liste ou saisie avec couleur d'avertissement
		//		true			true				Choix sur la liste ou saisie bloquante
		//		false			x					Choix sur la liste ou saisie bloquante avec couleur d'avertissement
		//		x				true				Choix sur la liste ou saisie bloquante sans couleur d'avertissement
		//		true			x					Choix sur la liste ou saisie bloquante avec couleur d'avertissement

		//si on ne respecte pas la demande la zone de saisie passe quand même en couleur non valide.
		private string _SQLAddJointure="";//postcondition sur la recherche
		private string _SQLAddCondition="";//precondition sur la recherche
		private bool _Distinct=false;//active la commande DISTINCT
		/// <summary>
		/// Set or cleared by ProcessCmdKey on every command key. It decides whether a bind raises
		/// AvValidated and whether an empty result raises AvNonValidated. Each of those paths
		/// clears it again so that the event fires once per Tab.
		/// </summary>
		private bool _TabKey=false;//ces un TAB utilisé (déclenche des evenements)
		/// <summary>
		/// Lowercased search text of the last text query, after any _SauvePos prefix has been
		/// stripped. _CalCulPosRealtif finds it inside a suggestion to select the completed tail.
		/// </summary>
		private string _PosLecture="";//position dans la frame lecture
		/// <summary>
		/// Text that stands before the match of _PosLecture in the last suggestion. The next text
		/// query strips it from the front of the typed text so that the search restarts on the word
		/// being typed.
		/// </summary>
		private string _SauvePos="";//position dans la frame lecture
		private Control _FormInvoke=null;
		/// <summary>
		/// Set by the timer tick and cleared at the end of every completion. While it is set, the
		/// completion moves the caret, opens the list and selects the completed tail.
		/// </summary>
		private bool _Autosel=false;//demande de selection après lecture
		/// <summary>
		/// Read in progress. _RetournLecture cancels it before starting a new one, and the
		/// completion handler clears it only when the finishing read is this one.
		/// </summary>
		private DesignProgress.Traitment _Lecture=null; //lecture en cours
		private string _BaseModifier=""; //appel à une ListeAvecBouton + WindowSaisie personalisées

		/// <summary>
		/// When set, the first _NBChamp columns of each row are passed to this delegate to build
		/// the displayed text, and they also become the item's Donnees.
		/// </summary>
		public DalvaFen.ProcedureFormatage.PTransform ProStyle=null;
		private string _Table="";//Table ou vue de recherche
		/// <summary>
		/// Number of columns in _Champ. The Champ setter computes it as one more than what
		/// StringSQL.AnalytiqueVirgule returns for the new value.
		/// </summary>
		private int _NBChamp=0;// nombre de champ sur _Champ
		private string _Champ="";//Nom du champs à rechercher
		/// <summary>
		/// When not empty, it is selected as the last column of every query. Its value becomes the
		/// item reference, and reference lookups compare against it with an equality test.
		/// </summary>
		private string _Champref="";//Champs de reference utilisé lors d'une demande directe
		/// <summary>
		/// Backing store of the current choice. Writing it directly, as __BindSelect and the cancel
		/// path do, skips the events raised by the _Choixref setter.
		/// </summary>
		protected string __Choixref="";//Champs retourné effectif
		/// <summary>
		/// Rows of the last completed read. _BindSelect matches them by text and RechercheParRef
		/// matches them by reference.
		/// </summary>
		private List<AvRechercheItem> _myItems=new List<AvRechercheItem>();//tableau de correspondance
		private string _Titre="";//titre par défaut de la fenêtre de recherche par défaut
		/// <summary>
		/// Returned first by the Choix getter. It is cleared whenever _Choixref changes value or a
		/// bind finds no match.
		/// </summary>
		private string _TemporaryChoixRef="";//demandé si différent de "" lors de l'utilisation de Choix retourné
		//sur une demande en cours si le textchange a changé
		public BoutonSansFocus vBRecherche;
		public VComboBox vSaisieText;
		public string recherche="";
		private string _SqlAddColSelect="";
		private string _SqlAddTable="";
		private string _SqlAddLibre="";
		private string _SqlAddWhere="";
		private string _SqlAddOrder="";
		private int _SqlLimite=0;
		private bool _ActiveLimite=false;
		private bool _ActiveRecherche=false;
		/// <summary>
		/// One-shot debounce timer: KeyDown stops it and KeyUp starts it, so a search runs 400 ms
		/// after the last key released.
		/// </summary>
		private System.Windows.Forms.Timer TReche;
		private int _Pmax=1000;
		private System.Drawing.Size _FormSize;
		private string _SqlChampDeReference="";
		private Browse.BrowseColumnHeaderCollection _IColumns;
		private bool _Locked=false;
		private string _RefException="";
		/// <summary>
		/// When true, the completion binds the first row even without a Tab. The timer tick sets it
		/// to false, the Choix setter sets it to true, and every completion sets it back to true.
		/// </summary>
		private bool _AutoRecherche=true; //recherche si refonte reactive
		private bool _SqlUseDistinct=false;
		private string _PreSQLRecherche="";//Condition de recherche
		private string _PreTableRecherche="";//Table de recherche
		private string _PreChampRecherche="";//Champs de la table de recherche
		private string _PreLienRecherche="";//Lien de proteciton
		private bool _PreActiveRechereche=false;//Active la recherche limitée
		
		
		/// <summary>
		/// Lowercased, trimmed text of the last text search. The same text with a choice already
		/// made skips the query, and KeyUp clears it to force a new read.
		/// </summary>
		private string _OldSaisie="";
		/// <summary>
		/// True from _RetournLecture until the completion handler. The Choix getter waits on it.
		/// </summary>
		private bool _Executing=false;
		/// <summary>
		/// When false, read_DatasTraitment builds no items, so the list stays empty. The box then
		/// turns PaleGreen.
		/// </summary>
		private bool _AutoComplete=true;
		
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		#region shadow property
		[DefaultValue("")]
		[Description("Table de recherche"),Category("AvRecherche.PreData"),Browsable(true)]
		public string PreSQLRecherche
		{
			get {return _PreSQLRecherche;}
			set {_PreSQLRecherche=value;}
		}

		[DefaultValue("")]
		[Description("Table de pre-recherche"),Category("AvRecherche.PreData"),Browsable(true)]
		public string PreTableRecherche
		{
			get {return _PreTableRecherche;}
			set {_PreTableRecherche=value;}
		}
		[DefaultValue("")]
		[Description("Champ de pre-recherche"),Category("AvRecherche.PreData"),Browsable(true)]
		public string PreChampRecherche
		{
			get {return _PreChampRecherche;}
			set {_PreChampRecherche=value;}
		}
		[DefaultValue("")]
		[Description("Champ de lien de pre-recherche"),Category("AvRecherche.PreData"),Browsable(true)]
		public string PreLienRecherche
		{
			get {return _PreLienRecherche;}
			set {_PreLienRecherche=value;}
		}
		[DefaultValue("")]
		[Description("Active la gestion de pre-recherche"),Category("AvRecherche.PreData"),Browsable(true)]
		public bool PreActiveRechereche
		{
			get {return _PreActiveRechereche;}
			set {_PreActiveRechereche=value;}
		}
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public Filters.FilterComponent FilterComponent
		{
			get {return _FilterComponent;}
			set {_FilterComponent=value;}
		}
		[Description("Retourne ou définit le FileSchema associé à SchemaTextBox"),Category("Table"),Browsable(true)]
		[DefaultValue(null)]
		public LienSGBDM.UIs.FileSchema FileSchema
		{
			get { return _FileSchema; }
			// Moves the table-change subscription from the old schema to the new one, then
			// recomputes MaxLength through FixRestriction.
			set { 
				if (_FileSchema!=null)
					_FileSchema.ChangementDeLaTable-=new EventHandler(_FileSchema_ChangementDeLaTable);
				_FileSchema=value;
				if (_FileSchema!=null)
					_FileSchema.ChangementDeLaTable+=new EventHandler(_FileSchema_ChangementDeLaTable);
				FixRestriction();
			}
		}

		[Description("Retourne ou définit le champ de la table SQL utilisé"),Category("Table"),Browsable(true)]
		[DefaultValue("")]
		public string Champs
		{
			get { return _Champs; }
			set { 
				// The value is lowercased before it is stored, so assigning null throws a
				// NullReferenceException.
				_Champs=value.ToLower();
				FixRestriction(); 
			}
		}
		private string _Choixref
		{
			get
			{
				return __Choixref;
			}
			set
			{
				// Raises events only on a real change: it clears the temporary reference and
				// raises DataChanged. For a non-empty value it then raises DataValidated and,
				// after a Tab, AvValidated through _OnAvValidated.
				if (__Choixref!=value)
				{
					_TemporaryChoixRef="";
					__Choixref=value;
					if (DataChanged!=null)
						DataChanged(this,EventArgs.Empty);
					if (__Choixref!="")
					{
						if (DataValidated!=null)
							DataValidated(this,EventArgs.Empty);
						_OnAvValidated();
					}
				}
			}
		}
		[DefaultValue(false),Description("Désactive les filtres pour la 1er lecture"),Browsable(true)]
		[DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool AucunFiltre
		{
			get { return _AucunFiltre;}
			set { _AucunFiltre=value;}
		}


		[Description("Désactive les filtres pour toutes les lectures"),DefaultValue(false)]
		[Browsable(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AucunFiltreToutLeTemps
		{
			get { return _JamaisDeFiltre; }
			set 
			{ 
				// Setting both fields makes the filter bypass permanent, because every query build
				// copies _JamaisDeFiltre back into _AucunFiltre.
				_JamaisDeFiltre=value;
				AucunFiltre=value;
			}
		}

		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Filtre
		{
			get { return _Filtre; }
			set 
			{ 
				_Filtre=value;
			}
		}


		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ChoixSql
		{
			get
			{ 
				// Reading Choix here forces the pending search and waits for it. An empty choice
				// or an empty box gives the "%nil%" marker.
				if (Choix==null || Choix=="" || vSaisieText.Text=="")
					return("%nil%");
				return(Choix);
			}
			
		}

		[Browsable(false)]
		public object[] Donnees
		{
			get 
			{
				// When nothing has been bound yet, it binds the typed text against the current
				// items first. With no match, _Donnees can still be null.
				if (_Donnees==null)//on a aucune info c'est que c'est vide
					_BindSelect("");
				return (_Donnees);
			}
		}
		private object[] _Donnees=null;

		[DefaultValue(true),Description("Retourne ou définit une référence à ignorer lors des recherches"),Category("AvRecherche"),Browsable(true) ]
		public string IgnoreRef
		{
			get
			{
				return _RefException;
			}
			set
			{
				// Only reads that select a RefInterne column compare their reference with this
				// value; matching rows are left out of the suggestions.
				_RefException=value;
			}
		}
		[Description("Retourne ou définit si le contrôle est actif"),Category("Apparence"),Browsable(true),DefaultValue(true) ]
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				// Closes the list and clears the selection before disabling, unless the combo has
				// already been disposed.
				if (!value && !vSaisieText.IsDisposed)
				{
					vSaisieText.DroppedDown=false;
					vSaisieText.SelectionStart=0;
					vSaisieText.SelectionLength=0;
				}
				base.Enabled=value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Control FormInvoke
		{
			get
			{
				return _FormInvoke;
			}
			set
			{
				_FormInvoke=value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string Choix
		{
			get
			{
				// A reference set from code (Choix setter, FixeValeur) is returned as is, without
				// querying, until it is bound or replaced.
				if (_TemporaryChoixRef!="")
					return(_TemporaryChoixRef);

				if (Parametre.Params.DesignMode)
					return("");

				// Runs the timer tick synchronously, which may start a new read. Messages are then
				// pumped until _Executing clears, and the wait stops when the control or its form
				// is disposed. Past 5000 ms a UEG_Exception is thrown. When RechercheInformation
				// returns early, no read starts and the loop ends at once.
				TReche_Tick(this,EventArgs.Empty);//on force la validation de la demande
				//on veut le fait que l'utilisateur puisse utiliser le Choix dans un évènement textchange
				DateTime Start=DateTime.Now;//début du timeout
				while (_Executing)//tant qu'on a pas complété le traitment
				{
					if (this.IsDisposed)
					{
						break;
					}
					if (base.FindForm()!=null && base.FindForm().IsDisposed)//on a pu quitté
					{
						break;//on arr"te tout
					}
						
					Application.DoEvents();//on traite les messages
					if ((DateTime.Now-Start).TotalMilliseconds>5000)
						throw new logger.UEG_Exception(16777352);//timeout
				}
				// Binds the typed text against the loaded items, then returns the resulting
				// reference, or "" when nothing matches.
				_BindSelect("");
				return(_Choixref);
			}
			set
			{
				// Sans choix : le NULL lu par TClassWrite ("%nil%") ou par un lecteur SQL (null)
				if(value==null || value=="%nil%")
					value="";
				// The value is stored as the temporary reference first, so the getter returns it
				// while the lookup runs.
				_TemporaryChoixRef=value;
				// A different reference drops the current items and, when not empty, starts a
				// lookup. With RefInterne set the lookup is by reference equality, and
				// _AutoRecherche makes its completion bind the first row returned.
				if (_Choixref!=value)
				{
					_myItems.Clear();
					vSaisieText.Items.Clear();
					if (_TemporaryChoixRef!="")
					{
						_AutoRecherche=true;
						RechercheInformation(value);
					}
				}
			}
		}
		[Description("Retourne ou définit le texte par défaut"),Category("Apparence"),Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text 
		{
			get
			{
				return vSaisieText.Text;
			}
			set
			{
				vSaisieText.Text = value;
			}
		}

		[Description("Retourne ou définit si le comportement permet la creation de nouveau champ (modele, niveau categorie). Il supprime l'affichage et la reprise de focus lors d'un saisie inexistante"),DefaultValue(false),Category("AvRecherche"),Browsable(true)]
		public bool ModeCreation
		{
			get
			{
				return _ModeCreation;
			}
			set
			{
				_ModeCreation=value;
				// Colors: LightBlue in creation mode, Window otherwise; PaleGreen whenever
				// AutoComplete is off, whatever the mode.
				if (_AutoComplete)
				{
					if (_ModeCreation)
						vSaisieText.BackColor=System.Drawing.Color.LightBlue;
					else
						vSaisieText.BackColor=SystemColors.Window;
				}
				else
					vSaisieText.BackColor=System.Drawing.Color.PaleGreen;
			}
		}

		[DefaultValue(false),Browsable(true),Description("Recherche Seulement sur le 1er membre"),Category("AvRecherche")]
		public bool PremierMembre
		{
			get { return _PremierMembre; }
			set { _PremierMembre = value; }
		}

		[Category("AvRecherche"),Browsable(true),Description("Retourne ou définit l'appel à une fenêtre personnalisée")]
		public string BaseModifier
		{
			get
			{
				return _BaseModifier;
			}
			set
			{
				_BaseModifier=value;
			}
		}

		[Description("Retourne ou définit la taille de la fenêtre de sélection par défaut"),Category("Comportement"),Browsable(true)]
		public System.Drawing.Size FormSize
		{
			get
			{
				return _FormSize;
			}
			set
			{
				_FormSize=value;
			}
		}

		
		[Description("Retourne ou définit le type de la fenêtre de sélection par défaut"),Category("AvRecherche"),Browsable(true)]
		public string Titre
		{
			get 
			{
				return _Titre;
			}
			set 
			{
				_Titre=value;
			}
		}


		[Description("Retourne ou définit la table, la vue ou la jointure de recherche"),Category("AvRecherche.Data"),Browsable(true),DefaultValue("")]
		public string Table 
		{
			get
			{
				return _Table;
			}
			set
			{
				_Table=value;
				// Recomputes MaxLength from the database schema for the new table.
				_FixRestriction();
			}
		}
		[Description("Retourne ou définit si la commande DISTINCT est appliquée"),Category("AvRecherche.Data"),Browsable(true),DefaultValue(false)]
		public bool Distinct 
		{
			get
			{
				return _Distinct;
			}
			set
			{
				_Distinct=value;
			}
		}

		[Description("Retourne ou définit la condition de jointure additionnelle"),Category("AvRecherche.Data"),Browsable(true),DefaultValue("")]
		public string SQLAddJointure
		{
			get
			{
				return _SQLAddJointure;
			}
			set
			{
				_SQLAddJointure=value;
			}
		}

		[Description("Retourne ou définit la condition \"WHERE\" sur la recherche"),Category("AvRecherche.Data"),Browsable(true),DefaultValue("")]
		public string SQLAddCondition
		{
			get
			{
				return _SQLAddCondition;
			}
			set
			{
				_SQLAddCondition=value;
			}
		}
		
		[Description("Retourne ou définit le champ de recherche"),Category("AvRecherche.Data"),Browsable(true),DefaultValue("")]
		public virtual string Champ
		{
			get
			{
				return _Champ;
			}
			set
			{
				_Champ=value;
				// Example: "nom, prenom" gives _NBChamp 2 when AnalytiqueVirgule returns the comma
				// count 1. MaxLength is recomputed afterwards.
				_NBChamp=DalvaFen.StringSQL.AnalytiqueVirgule(_Champ)+1;
				_FixRestriction();
			}
		}
		[Description("Retourne ou définit le champ de référence interne (la clé primaire)"),Category("AvRecherche.Data"),Browsable(true)]
		public string RefInterne
		{
			get 
			{
				return _Champref;
			}
			set 
			{
				_Champref=value;
			}
		}
		[Description("Retourne ou définit la liste des entêtes des colonnes de la fenêtre de sélection par défaut"),Category("AvRecherche"),Browsable(true),DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		public Browse.BrowseColumnHeaderCollection Columns
		{
			get
			{
				return _IColumns;
			}
		}


		[Description("Retourne ou définit le nombre de lignes maximum affichées dans la liste"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue(1000) ]
		public int Pmax
		{
			get
			{
				return _Pmax;
			}
			set
			{
				_Pmax=value;
			}
		}

		[Description("Complète la liste de sélection de colonne"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue("") ]
		public string SqlAddColSelect
		{
			get
			{
				return _SqlAddColSelect;
			}
			set
			{
				_SqlAddColSelect=value;
			}
		}

		[Description("Retourne ou définit le champ de référence de l'enregistrement"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue("") ]
		public string SqlChampDeReference
		{
			get
			{
				return _SqlChampDeReference;
			}
			set
			{
				_SqlChampDeReference=value;
			}
		}
				
		[Description("Retourne ou définit la table, vue ou jointures de la commande Sql"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue("") ]
		public string SqlAddTable
		{
			get
			{
				return _SqlAddTable;
			}
			set
			{
				_SqlAddTable=value;
			}
		}

		[Description("Retourne ou définit une commande SQL libre après les jointures"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue("") ]
		public string SqlAddLibre
		{
			get
			{
				return _SqlAddLibre;
			}
			set
			{
				_SqlAddLibre=value;
			}
		}
		
		[Description("Retourne ou définit les conditions de sélection"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue("") ]
		public string SqlAddWhere
		{
			get
			{
				return _SqlAddWhere;
			}
			set
			{
				_SqlAddWhere=value;
			}
		}
		
		[Description("Retourne ou définit l'ordre de sélection"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue("") ]
		public string SqlAddOrder
		{
			get 
			{
				return _SqlAddOrder;
			}
			set
			{
				_SqlAddOrder=value;
			}
		}
		
		[Description("Retourne ou définit le nombre d'enregistrements limite de la liste de la fenêtre de sélection par défaut"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue(0) ]
		public int SqlLimite
		{
			get
			{
				return _SqlLimite;
			}
			set
			{
				_SqlLimite=value;
			}
		}
		
		[Description("Retourne ou définit si le nombre d'enregistrements est limité dans la liste de la fenêtre de sélection par défaut"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue(false) ]
		public bool ActiveLimite
		{
			get
			{
				return _ActiveLimite;
			}
			set
			{
				_ActiveLimite=value;
			}
		}
		[Description("Retourne ou définit si le mode de recherche à l'aide du clavier est actif"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue(false) ]
		public bool ActiveRecherche
		{
			get
			{
				return _ActiveRecherche;
			}
			set
			{
				_ActiveRecherche=value;
			}
		}
		
		[Description("Retourne ou définit si le mode DISTINCT est active sur le browse"),Category("AvRecherche.Browse"),Browsable(true),DefaultValue(false) ]
		public bool SqlUseDistinct
		{
			get
			{
				return _SqlUseDistinct;
			}
			set
			{
				_SqlUseDistinct=value;
			}
		}

		[Description("Définit si le mode autocomplete est actif ou non pour ce contrôle"),Category("AvRecherche"),Browsable(true),DefaultValue(true)]
		public bool AutoComplete
		{
			get
			{
				return _AutoComplete;
			}
			set
			{
		
				if (_AutoComplete!=value)
				{
					_AutoComplete=value;
					if (_AutoComplete)
					{
						if (_ModeCreation)
							vSaisieText.BackColor=System.Drawing.Color.LightBlue;
						else
							vSaisieText.BackColor=SystemColors.Window;
					}
					else
						vSaisieText.BackColor=System.Drawing.Color.PaleGreen;
				}
			}
		}

		[Browsable(false)]
		public bool Executing
		{
			get
			{
				return _Executing;
			}
		}
		#endregion
		#region Event associé aux fonctions publiques
		///<summary>Evénement produit après la sélection par bouton.</summary>
		///<remarks>Attention : ne peut être nulle</remarks>
		///<value>EventArgs</value>
		///<param name="sender">sender</param>
		///<param name="e">e</param>
		[Browsable(true),Description("Evénement produit après la sélection par bouton. Attention : ne peut être nulle"),Category("Rensaren Event")]
		public new event Templates.ManagingParent.SelectEventHandler ApresSelectionParBouton;//objet instancié si nécessaire.

		///<summary>Se produit avant l'ouverture de la fenêtre de sélection</summary>
		///<value>EventArgs</value>
		///<param name="sender">sender</param>
		///<param name="e">e</param>
		[Browsable(true),Description("Se produit avant l'ouverture de la fenêtre de sélection"),Category("Rensaren Event")]
		public new event EventHandler EvAvantAppelleFenetreSelection;

		///<summary>Se produit a la fin de la recherche</summary>
		///<value>EventArgs</value>
		///<param name="sender">sender</param>
		///<param name="e">e</param>
		[Description("Se produit a la fin de la recherche"),Browsable(true),Category("Rensaren Event")]
		public new event EventHandler EvFinRecherche;

		///<summary>Se produit lorsque la valeur de saisie a changé. Ne jamais utilise Choix dans cette événement</summary>
		///<value>EventArgs</value>
		///<param name="sender">sender</param>
		///<param name="e">e</param>
		[Browsable(true),Description("Se produit lorsque la valeur de saisie a changé. Ne jamais utilise Choix dans cette événement"),Category("Rensaren Event")]
		public event EventHandler DataChanged;

		///<summary>Se produit lorsque la valeur de saisie a changé et qu'elle est validé</summary>
		///<value>EventArgs</value>
		///<param name="sender">sender</param>
		///<param name="e">e</param>
		[Category("Rensaren Event"),Browsable(true),Description("Se produit lorsque la valeur de saisie a changé et qu'elle est validé")]
		public new event EventHandler DataValidated;

		///<summary>Se produit lorsque la valeur de saisie est chargée et validée par un tab</summary>
		///<value>EventArgs</value>
		///<param name="sender">sender</param>
		///<param name="e">e</param>
		[Description("Se produit lorsque la valeur de saisie est chargée et validée par un tab"),Category("Rensaren Event"),Browsable(true)]
		public new event EventHandler AvValidated;

		///<summary>Se produit lorsque la valeur de saisie n'est pas encore chargée mais validée par un tab</summary>
		///<value>EventArgs</value>
		///<param name="sender">sender</param>
		///<param name="e">e</param>
		[Description("Se produit lorsque la valeur de saisie n'est pas encore chargée mais validée par un tab"),Category("Rensaren Event"),Browsable(true)]
		public new event EventHandler AvNonValidated;
		#endregion
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public long ChoixNo
		{
			get
			{
				// The Choix getter may force a search and wait for it. Convert.ToInt64 throws a
				// FormatException when the reference is not numeric.
				string Select=Choix;
				if (Select=="")
					return(0);
				return(Convert.ToInt64(Select));
			}
			set
			{
				// Zero maps to "no choice", so a real reference of 0 cannot be set through this
				// property.
				if (value==0)
					Choix="";
				else
					Choix=value.ToString();
			}
		}


		public AvRecherche()
		{
			// The column collection is created without an owner. _CalculSize lays the children out
			// before any resize event.
			_IColumns=new Browse.BrowseColumnHeaderCollection(null);//creation en mode disassocié
			InitializeComponent();
			_CalculSize();

			// Outside design mode the button, and F3, open the selection window through
			// ProcFromRecherche; callers can replace this delegate.
			if (!Parametre.Params.DesignMode)//pas en design mode
			{
				onClick_vBRecherche=new OnClick_vBRecherche(ProcFromRecherche);
			}

			
		}

		#region Recherche en tache de fond
		public delegate void Format_vBRecherche();
		//formattage de texte avec customisation de l'evenement

		private void read_DatasTraitment(RepGestionSQL.SQLDirectReader Reader,RepGestionSQL.SQLReaderResult SqlDataResult)
		{
			// Runs on the background read, called by SQLDirectReader with the result set. With
			// RefInterne, the reference is the last column: for Champ "nom, prenom" and RefInterne
			// "id" a row holds compter0, compter1, compter and id, so the reference is at index 3.
			// The displayed text is ProStyle applied to the first _NBChamp columns, or else column
			// 0 trimmed. Without RefInterne only column 0 is read and empty values are dropped.
			// Reader.CancelCheck throws CancelException when the read is cancelled.
			try
			{
				Dictionary<string, bool> _Index=new Dictionary<string, bool>();// mais il faut un index pour permettre un filtre final
				IDataReader read=SqlDataResult.DataReader;//lecture des datas re"u de l'appel à la proc de recherche
				List<AvRechercheItem> _items=new List<AvRechercheItem>();
				List<string> newlist=new List<string>();//liste des valeurs
				if (_AutoComplete)
				{
					if (_Champref.Length>0)// il ya une ref associée
					{
						while (read.Read())
						{
							Reader.CancelCheck();

							string v="";
							object[] val;
							if (ProStyle!=null)
							{
								int f=0;
								val=new object[_NBChamp];
								//constitution d'un tableau des valeurs avant la transformation
								for (int i=0;i<_NBChamp;i++)
								{
									val[i]=read.GetValue(f+i);
								}
								v=ProStyle(Parametre.CurrentUser.Params,val);

								f+=_NBChamp-1;
							}
							else
							{
								v=read.GetString(0).Trim();
								val=new object[]{v};
							}
							string _ref=read.GetString(read.FieldCount-1);
							// A reference is kept once: later rows with the same reference are
							// skipped, and an ignored reference is still indexed so its duplicates
							// are skipped too.
							if (!_Index.ContainsKey(_ref))
							{
								if (_RefException.Length==0 || _ref!=_RefException)
								{
									AvRechercheItem _item = new AvRechercheItem(v,val,_ref, ProStyle==null );
									_items.Add(_item);
									//ajout de la proposition dans la liste de correspondance
									newlist.Add(_item.Text);
								}
								_Index.Add(_ref,true);
							}
						}
					}
					else
					{
						while (read.Read())
						{
							Reader.CancelCheck();
							string v=read.GetString(0).Trim();
							if (v.Length>0)
							{
								AvRechercheItem _item = new AvRechercheItem(v,new object[]{v},"", ProStyle==null );
								_items.Add(_item);
								newlist.Add(_item.Text);
							}
						}
					}
				}
				// The copy checks for cancellation between items, so a cancelled read ends before
				// handing back a partial result.
				Reader.CancelCheck();
				List<AvRechercheItem> Datas=new List<AvRechercheItem>();
				foreach(AvRechercheItem r in _items)
				{
					Reader.CancelCheck();
					Datas.Add(r);
				}
				// Index 0 holds the display strings and index 1 the items;
				// _Lecture_TraitmentComplete reads them at these same positions.
				Reader.ContextReturnData=new object[]{newlist,Datas};
			}
			catch (TemplateObjet.CancelException fex)//erreur de schema
			{
				// A cancellation flagged as a system abort is swallowed, which leaves
				// ContextReturnData unset. Any other cancellation is rethrown.
				if (!fex.SystemAbort)
					throw(fex);
			}
		}
		
		void _Lecture_TraitmentComplete(DesignProgress.Traitment Source,Exception Error,ref bool ExceptionHandled)
		{
			// A read that has been replaced by a newer one does not clear _Lecture. Any read that
			// ends without error still has its rows applied below.
			if (_Lecture==Source)
			{
				_Lecture=null;
				_Executing=false;
			}
			if (Error==null)
			{
				try
				{
					_myItems=(List<AvRechercheItem>)Source.ContextReturnDatas[1];
					_Executing=false;//on a terminée le chargement
					string _SaisieRef="";
					// The first row's text becomes the candidate for binding, which is how a
					// reference lookup selects its row.
					if (_myItems.Count>0)
						_SaisieRef=_myItems[0].Text;
					vSaisieText.BeginUpdate();
					try
					{
						vSaisieText.Items.Clear();
						List<string> tmpArray=(List<string>)Source.ContextReturnDatas[0];
						
						foreach (string s in tmpArray)
						{
							// The first suggestion is also written into the box, so its text
							// replaces what was typed.
							if (vSaisieText.Items.Count==0)
								vSaisieText.Text=s;
							vSaisieText.Items.Add (s);
						}
					}
					finally
					{
						vSaisieText.EndUpdate();
					}

					#region positionnement du texte
					if (_Autosel && Enabled)
					{
						int _NbItems=vSaisieText.Items.Count;
						string posLecture;
						// In creation mode an empty result keeps the typed text with the caret at
						// its end. Otherwise the list opens when the control has focus, and with
						// no rows the focus is taken back and Tab is forgotten.
						if (_ModeCreation && _NbItems==0)
						{
							posLecture=Text;
							_CalculPosCur(Text);
						}
						else
						{
							posLecture=Text;
							if (ContainsFocus)
								vSaisieText.DroppedDown=true;
							if (_NbItems==0)
							{
								base.Focus();
								_CalculPosCur(posLecture);
								_TabKey=false;
							}
						}
					}
					#endregion

					//pour conserver le focus sur le texte il faut le replacer
					if (vSaisieText.Items.Count>0 )
					{
						// The first suggestion is selected. When focused after a typing search,
						// only the completed tail stays highlighted, so the next key replaces it;
						// when not focused the caret goes back to 0.
						vSaisieText.SelectedIndex=0;
						if (ContainsFocus)
						{
							if (_Autosel)
							{
								_CalCulPosRealtif(vSaisieText.Items[0].ToString());
							}
						}
						else
						{
							vSaisieText.SelectionStart=0;
							vSaisieText.SelectionLength=0;
						}
					}
					Cursor=Cursors.Default;

					// Typing searches bind only after a Tab, because the tick clears
					// _AutoRecherche; reference lookups always bind. A Tab that binds raises
					// AvValidated and clears _TabKey, so AvNonValidated fires only when Tab found
					// no match.
					if (_TabKey || _AutoRecherche)
					{
						
						_BindSelect(_SaisieRef);
						
						
						if (__Choixref=="" && _TabKey)
						{
							_TabKey=false;
							if (AvNonValidated!=null)
								AvNonValidated(this,EventArgs.Empty);
						}
						
						if (!_TabKey && ContainsFocus)
							vSaisieText.SelectAll();
					}
					// Both flags are reset so the next read starts from the default behavior.
					_AutoRecherche=true;
					_Autosel=false;
				}
				catch (TemplateObjet.CancelException)
				{
					// The backing field is cleared directly, so a cancelled completion raises no
					// change event.
					__Choixref="";
				}
				// Raised for every completion without error, including one cancelled while its
				// rows are applied.
				if (EvFinRecherche!=null)
					EvFinRecherche(this,EventArgs.Empty);
			}
		}
		private void _CalculPosCur(string buff)
		{
			// Clearing the selected index before writing the text keeps the combo from replacing
			// the text with a list item.
			vSaisieText.SelectedIndex=-1;
			vSaisieText.Text=buff;
			if (ContainsFocus)
			{
				vSaisieText.SelectionStart=buff.Length;
				vSaisieText.SelectionLength=0;
			}
			else
			{
				vSaisieText.SelectionStart=0;
				vSaisieText.SelectionLength=0;
			}
		}

		private void _OnAvValidated()
		{
			// Fires only for a non-empty choice made after a Tab, and clears the Tab flag so the
			// event is not raised twice.
			if (__Choixref!="" && _TabKey)
			{
				if (AvValidated!=null)
					AvValidated(this,EventArgs.Empty);
				_TabKey=false;
			}
		}
		#endregion
		#region Events combobox personalisés
		private void vSaisieText_TextChanged(object sender, EventArgs e)
		{
			// Only forwards the change. The search itself is started by KeyUp through the timer,
			// not by this event.
			if (DataChanged!=null)
				DataChanged(this,EventArgs.Empty);

		}

		private void _RechercheInformation()
		{
			RechercheInformation("");
		}
		/// <summary>
		/// In text mode it builds two SELECTs joined by UNION, a prefix match and a word match,
		/// capped at 50 rows. In reference mode it builds one SELECT that tests RefInterne for
		/// equality. Both shapes end with the RefInterne column, which read_DatasTraitment expects
		/// last, and both are run by _RetournLecture. It does nothing in design mode or when Champ
		/// or Table is empty.
		/// </summary>
		public void RechercheInformation(string lookedReference)
		{
			if (!Parametre.Params.DesignMode)
			{
				System.Text.StringBuilder Query=new System.Text.StringBuilder();
				System.Text.StringBuilder Add=new System.Text.StringBuilder();

				if (_Champ=="" || _Table=="")
					return;
				string SArchiveTable="";
				if (_Distinct)
					SArchiveTable="DISTINCT ";

				ExtractionWindow.FrontEndFilterComponent fr=new ExtractionWindow.FrontEndFilterComponent();
				string tmp="";

				// Text mode is used when no reference is passed or when there is no RefInterne
				// column to compare with.
				if (lookedReference=="" || _Champref.Length<=0)
				{
					// TrimStart with an empty array trims white space, so a blank box forgets the
					// last search and runs no query.
					if (vSaisieText.Text.TrimStart(new char[]{})=="")
					{
						_OldSaisie="";
						return;
					}

					// The same text with a choice already made needs no new read.
					if (_OldSaisie==vSaisieText.Text.Trim().ToLower() && _Choixref!="")
						return;

					_OldSaisie=vSaisieText.Text.Trim().ToLower();
					//des espaces en debut provoque le vidage des datas, l'autocomplete marchait pas

					string rechAv=vSaisieText.Text.ToLower().TrimStart(new char[]{});
					// Example: with _SauvePos "dupont" and typed text "dupont jean", the search
					// text becomes " jean". _SauvePos is used once and then cleared.
					if (_SauvePos!="")
					{
						if (rechAv.IndexOf(_SauvePos)==0)
						{
							rechAv=rechAv.Substring(_SauvePos.Length);
						}
						_SauvePos="";
					}

					//on protège la recherche si activé
					string SousRequete="";
					// Pre-search: each non-empty word gets its own LEFT JOIN alias rN on
					// PreTableRecherche and a condition "rN.PreChampRecherche LIKE 'word%'". For
					// "ab cd" that gives the aliases r0 and r1. Substring(3) removes the "AND" of
					// the first condition. The resulting subquery restricts Table.PreLienRecherche
					// with IN.
					if (_PreActiveRechereche)
					{
						string jointure="";
						string condition="";
						//calcul des jointures

						int n=0;
						string[] mots=rechAv.ToLower().Split(new char[]{' '});
						foreach (string keyw in mots)
						{
							if (keyw!="")
							{
								jointure+=string.Format("LEFT JOIN {1} AS r{0} ON(r{0}.{2} = {3}.{2}) ",n,_PreTableRecherche,_PreLienRecherche,_PreSQLRecherche);
								condition+=string.Format("AND r{0}.{2} LIKE '{1}%'",n,DalvaFen.StringSQL.AddSlash(keyw.Trim()),_PreChampRecherche);
								n++;
							}
						}
						
						//on enleve la premiere condition ' AND ' en trop
						condition=condition.Substring(3);
						SousRequete=string.Format("SELECT {1}.{0} FROM {1} {2} WHERE {3}",_PreLienRecherche,_PreSQLRecherche,jointure,condition);
					}
					#region recherche simple AND ~ chercher
					

					string[] szColRef=_Champ.Split(new char[]{','});

					// Pass 0 matches the text at the start of the value. Pass 1 prefixes the
					// pattern with "% ", so it matches the text at the start of any later word.
					// Each pass's number is selected as compter, so start matches sort first.
					for (int d=0;d<2;d++)
					{
						string add="";
						if (d==1)
							add="% ";
						Add=new System.Text.StringBuilder();
						Add.Append("SELECT ");
						Add.Append(SArchiveTable);
					
						int o=0;
						foreach (string szCol in szColRef)
						{
							// Every column is aliased compterN so that the ORDER BY after the
							// UNION can name them the same way in both passes.
							Add.AppendFormat("{0} AS compter{1}, ",szCol.Trim(),o);
							o++;
						}
						Add.AppendFormat("{0} AS compter",d);
						if (_Champref.Length>0)
							Add.AppendFormat(", {0}",_Champref);

						if (szColRef.Length<=1 || d==0)//le premier calcul
						{
							// Unless PremierMembre is set, the columns are joined with spaces
							// through nested ADDSTR calls. Example: "nom,prenom" gives
							// ADDSTR(nom::varchar, ' '::varchar, prenom::varchar), so typed "du
							// je" becomes LIKE 'du% je%' against "nom prenom".
							string vars=szColRef[0];
							if (!_PremierMembre)
							{
								for (int b=1;b<szColRef.Length;b++)
								{
									vars=string.Format("ADDSTR({0}::varchar, ' '::varchar, {1}::varchar)",vars,szColRef[b]);
								}
							}

							// Spaces become "% " so that each typed word matches a word start in
							// order. SQLAddCondition follows the closing parenthesis as is, so a
							// non-empty value must begin with its own connector such as AND.
							Add.AppendFormat(" FROM {0} WHERE (LOWER({1}) LIKE '{4}{2}%') {3}",string.Format("{0} {1}",_Table,_SQLAddJointure).Trim(),vars,DalvaFen.StringSQL.AddSlash(rechAv.Replace(" ","% ")),_SQLAddCondition,add);

							if (SousRequete!="")
								Add.AppendFormat(" AND {0}.{1} IN({2})",_Table,_PreLienRecherche,SousRequete);

							_PosLecture=rechAv;
						}
						else//autre traitment sur les variantes
						{
							//constitution de la chaine de recherch
							string strRef=DalvaFen.StringSQL.AddSlash(rechAv);
							string[] szvRef=strRef.Split(new char[]{' '});//on decoupe en fonction des mots recherché

							//lecture dans l'ordre de recherche
							_PosLecture=rechAv;

							#region simple où les _SQLAddCondition sont positionnés
							string vars=szColRef[0];
							if (!_PremierMembre)
							{
								for (int b=1;b<szColRef.Length;b++)
								{
									vars=string.Format("ADDSTR({0}::varchar, ' ', {1}::varchar)",vars,szColRef[b]);
								}
							}

							Add.AppendFormat(" FROM {0} WHERE (LOWER({1}) LIKE '{4}{2}%') {3}",string.Format("{0} {1}",_Table,_SQLAddJointure).Trim(),vars,DalvaFen.StringSQL.AddSlash(rechAv.Replace(" ","% ")),_SQLAddCondition,add);

							if (SousRequete!="")
								Add.AppendFormat(" AND {0}.{1} IN({2})",_Table,_PreLienRecherche,SousRequete);
							#endregion

						}
						#region filtre sur les lectures

						// The front-end filter is computed once, from the pass 0 query, and reused
						// for pass 1. It is left out when _AucunFiltre is set.
						if (d==0)
						{
							fr.FilterQuery(Add.ToString());
							tmp=fr.SQLFilter;
						}
						if (tmp!="" && !_AucunFiltre //les filtres ne sont pas bypasser en 1er lecture
							)
							Add.AppendFormat(" AND {0}",tmp);
						#endregion
						if (d==0)
							Query.AppendFormat("({0}",Add.ToString());//probleme sur les alias
						else
							Query.AppendFormat(" UNION {0})",Add.ToString());
					}
					// Example: for Champ "nom,prenom" the text query ends with " ORDER BY compter,
					// compter0, compter1 LIMIT 50".
					Query.Append(" ORDER BY compter, ");
					int q=0;
					foreach (string szCol in szColRef)
					{
						Query.AppendFormat("compter{0}",q);
						q++;
						if (q!=szColRef.Length)
							Query.Append(", ");
					}

					Query.Append(" LIMIT 50");
					#endregion
				}
				else
				{
					//recherche avec la ref
					Query.Append("SELECT ");
					// The reference lookup selects Champ, "0 AS compter" and RefInterne, where
					// RefInterne equals the trimmed reference. It has no row limit and is ordered
					// by Champ.
					Query.Append(SArchiveTable);
					Query.Append(_Champ.Trim());
					Query.Append(", 0 AS compter");
					if (_Champref.Length>0)
						Query.AppendFormat(", {0}",_Champref);
					Query.AppendFormat(" FROM {0} WHERE ({1} = '{2}') {3}",string.Format("{0} {1}",_Table,_SQLAddJointure).Trim(),_Champref.Trim(),DalvaFen.StringSQL.AddSlash(lookedReference.Trim()),_SQLAddCondition);
						
					fr.FilterQuery(Query.ToString());
					tmp=fr.SQLFilter;
					if (tmp!="" && !_AucunFiltre //les filtres ne sont pas bypasser en 1er lecture
						)
						Query.AppendFormat(" AND {0}",tmp);

					Query.Append(" ORDER BY ");
					Query.Append(_Champ);
				}
				// One-shot bypass: after this query, filtering comes back unless
				// AucunFiltreToutLeTemps is set.
				_AucunFiltre=_JamaisDeFiltre;
				_RetournLecture(Query.ToString(),false);
			}
		}


		private void _RetournLecture(string SQL,bool ForceFalse)
		{
			// Nothing runs in design mode, so _Executing stays false there.
			if (Parametre.Params.DesignMode)
				return;
			DesignProgress.Traitment Lecture=new DesignProgress.Traitment();

			// The worker reads with SQLDirectReader over SGBDM.ListeConnexions, and
			// read_DatasTraitment converts the rows. Its result pair is copied to the Traitment
			// for _Lecture_TraitmentComplete.
			Lecture.TraitmentProc+=new DesignProgress.Traitment.TraitmentEventHandler(delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats) 
			{
				RepGestionSQL.SQLDirectReader Reader=new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions,SQL);
				Reader.DatasTraitment+=new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(read_DatasTraitment);
				Reader.Execute(Source);
				Source.ContextReturnData=Reader.ContextReturnData;
			});
			Lecture.TraitmentComplete+=new DesignProgress.Traitment.TraitmentCompleteEventHandler(_Lecture_TraitmentComplete);
			Lecture.QuietTime=60000;//1 minute
			// Only one read runs at a time: the previous one is cancelled before the new one
			// starts.
			if (_Lecture!=null)
				_Lecture.BeginCancelUnsafe();
			_Executing=true;
			// Recent-list reads pass true, so their completion binds only after a Tab.
			if (ForceFalse)
				_AutoRecherche=false;

			// A control that is not on a form runs its read against the main window.
			if (base.FindForm()!=null)
				Lecture.BeginExecute(base.FindForm());
			else
				Lecture.BeginExecute(ObnoTor.WindowsManager.Manager.MainWindow);
			_Lecture=Lecture;
		}


		#endregion

		protected override void Dispose( bool disposing )
		{
			// A pending read is cancelled before the components are disposed, so its completion
			// does not work on a disposed combo.
			if (_Lecture!=null)
				_Lecture.BeginCancel();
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
		/// Variable nécessaire au concepteur.
		/// </summary>

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vBRecherche = new MelnoBex.BoutonSansFocus();
			this.vSaisieText = new MelnoBex.VComboBox();
			this.TReche = new System.Windows.Forms.Timer(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// vBRecherche
			// 
			this.vBRecherche.BackColor = System.Drawing.SystemColors.Control;
			this.vBRecherche.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vBRecherche.ForeColor = System.Drawing.SystemColors.ControlText;
			this.vBRecherche.IconSize = 32;
			this.vBRecherche.ImageFromIconPack = null;
			this.vBRecherche.Location = new System.Drawing.Point(144, 0);
			this.vBRecherche.MultiLineLabel = true;
			this.vBRecherche.Name = "vBRecherche";
			this.vBRecherche.Size = new System.Drawing.Size(32, 23);
			this.vBRecherche.TabIndex = 1;
			this.vBRecherche.TabStop = false;
			this.vBRecherche.Text = "?";
			this.toolTip1.SetToolTip(this.vBRecherche, "Affiche la totalité des choix possibles");
			this.vBRecherche.UseVisualStyleBackColor = false;
			this.vBRecherche.Click += new System.EventHandler(this.vBRecherche_Click);
			// 
			// vSaisieText
			// 
			this.vSaisieText.BackColor = System.Drawing.SystemColors.Window;
			this.vSaisieText.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.vSaisieText.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vSaisieText.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vSaisieText.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vSaisieText.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vSaisieText.Location = new System.Drawing.Point(0, 0);
			this.vSaisieText.Name = "vSaisieText";
			this.vSaisieText.Size = new System.Drawing.Size(97, 21);
			this.vSaisieText.TabIndex = 2;
			this.vSaisieText.Validating += new System.ComponentModel.CancelEventHandler(this.SchemaTextBox_Validating);
			this.vSaisieText.SelectionChangeCommitted += new System.EventHandler(this.vSaisieText_SelectionChangeCommitted);
			this.vSaisieText.Enter += new System.EventHandler(this.vSaisieText_Enter);
			this.vSaisieText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.vSaisieText_KeyUp);
			this.vSaisieText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.vSaisieText_KeyDown);
			this.vSaisieText.DropDown += new System.EventHandler(this.vSaisieText_DropDown);
			this.vSaisieText.TextChanged += new System.EventHandler(this.vSaisieText_TextChanged);
			// 
			// TReche
			// 
			this.TReche.Interval = 400;
			this.TReche.Tick += new System.EventHandler(this.TReche_Tick);
			// 
			// AvRecherche
			// 
			this.Controls.Add(this.vSaisieText);
			this.Controls.Add(this.vBRecherche);
			this.Name = "AvRecherche";
			this.Size = new System.Drawing.Size(176, 24);
			this.Load += new System.EventHandler(this.AvRecherche_Load);
			this.VisibleChanged += new System.EventHandler(this.AvRecherche_VisibleChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.AvRecherche_Paint);
			this.Leave += new System.EventHandler(this.AvRecherche_Leave);
			this.EnabledChanged += new System.EventHandler(this.AvRecherche_EnabledChanged);
			this.SizeChanged += new System.EventHandler(this.AvRecherche_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void AvRecherche_SizeChanged(object sender, EventArgs e)
		{
			_CalculSize();
		}
		/// <summary>
		/// The box lays its field and « ? » out itself at each size (_CalculSize): scaled once more after it by a form of
		/// another font, they went past its width and the « ? » out of sight.
		/// </summary>
		protected override bool ScaleChildren
		{
			get { return false; }
		}
		/// <summary>
		/// The height follows the combo, the button is a square of that height, and the combo fills
		/// what is left less a 1 px gap. Example: width 176 and combo height 21 give a 21×21 button
		/// at left 155 and a combo 154 wide.
		/// </summary>
		private void _CalculSize()
		{
			SuspendLayout();
			vSaisieText.Left=0;
			vSaisieText.Top=0;
			vBRecherche.Top=0;
			Height = vSaisieText.Height;
			vBRecherche.Width= vSaisieText.Height;
			vBRecherche.Height=vSaisieText.Height;
			vSaisieText.Width=Width-vBRecherche.Height-1;
			vBRecherche.Left=vSaisieText.Width+1;
			ResumeLayout();
		}
		public delegate void OnClick_vBRecherche();
		public OnClick_vBRecherche onClick_vBRecherche=null;
		private void vBRecherche_Click(object sender, EventArgs e)
		{
			// The pending search is dropped so that it does not run while the selection window is
			// open.
			TReche.Enabled=false;
			if (onClick_vBRecherche!=null)
				onClick_vBRecherche();
		}

		/// <summary>
		/// F2 toggles AutoComplete, and only in creation mode. F3 closes the list and opens the
		/// selection window. Navigation keys and mouse buttons do nothing here.
		/// </summary>
		private void vSaisieText_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.F2://on active le mode création
					if (_ModeCreation)
						AutoComplete=!AutoComplete;
					break;
				case Keys.F3:
					if (vSaisieText.DroppedDown)
						vSaisieText.DroppedDown=false;
					TReche.Enabled=false;
					if (onClick_vBRecherche!=null)
						onClick_vBRecherche();
					break;
	
				case Keys.Down:
				case Keys.Up:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
				case Keys.Right:
				case Keys.Left:
				case Keys.MButton:
				case Keys.LButton:
				case Keys.RButton:
					break;
				default:
					// Typing while the list is open drops the old suggestions and keeps the typed
					// text, with the caret at its end when focused.
					if (vSaisieText.DroppedDown)
					{
						vSaisieText.SuspendLayout();
						int ss=vSaisieText.SelectionStart;
						string To=vSaisieText.Text;
						vSaisieText.Items.Clear();
						_myItemsClear();
						vSaisieText.DroppedDown=false;
						vSaisieText.SelectedIndex=-1;
						vSaisieText.Text=To;
						if (ContainsFocus)
							vSaisieText.SelectionStart=To.Length;
						vSaisieText.ResumeLayout();
						
					}
					// A search is scheduled only when the text is not blank and not wholly
					// selected. Clearing _OldSaisie stops RechercheInformation from skipping the
					// same text.
					if (vSaisieText.Text.Trim()!="" && vSaisieText.Text!=vSaisieText.SelectedText)
					{
						_OldSaisie="";
						TReche.Enabled=true;
					}
					break;
			}
		}

		private void TReche_Tick(object sender, EventArgs e)
		{
			// The timer is one-shot. _Autosel enables caret placement, and clearing _AutoRecherche
			// makes a typing search bind only after a Tab.
			TReche.Enabled=false;
			_Autosel=true;
			_AutoRecherche=false;
			_RechercheInformation();
		}

		private void vSaisieText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Any key press cancels the scheduled search; KeyUp starts it again.
			TReche.Enabled=false;
			switch (e.KeyCode)
			{
				case Keys.Down:
					// Down on an empty, focused box with the list closed loads the recent
					// selections and opens the list.
					if (!vSaisieText.DroppedDown && vSaisieText.Text.Trim()=="" && Enabled && ContainsFocus)
					{
						_LoadRecent();
						vSaisieText.DroppedDown=true;
					}
					break;
				case Keys.Up:
					break;
				case Keys.PageUp:
					break;
				case Keys.PageDown:
					break;
				case Keys.Home:
					break;
				case Keys.End:
					break;
				case Keys.Right:
					break;
				case Keys.Left:
					break;
				case Keys.Return:
					break;
				case Keys.MButton:
					break;
				case Keys.LButton:
					break;
				case Keys.RButton:
					break;
				default:
					// Other keys close an open list before the character is typed.
					DroppedDown();
					break;
			}
		}

		/// <summary>
		/// Closes an open list and drops its items while keeping the typed text. The completed tail
		/// is selected again through _CalCulPosRealtif when focused.
		/// </summary>
		public void DroppedDown()
		{
			if (vSaisieText.DroppedDown)
			{
				vSaisieText.SuspendLayout();
				int ss=vSaisieText.SelectionStart;
				int sl=vSaisieText.SelectionLength;
				string To=vSaisieText.Text;
				
				vSaisieText.Items.Clear();
				_myItemsClear();
				vSaisieText.DroppedDown=false;
				vSaisieText.SelectedIndex=-1;
				vSaisieText.Text=To;
				if (ContainsFocus)
				{
					_CalCulPosRealtif(To);
				}
				vSaisieText.ResumeLayout();
			}
		}
		private void _myItemsClear()
		{
			_myItems.Clear();
		}
		/// <summary>
		/// Example: _PosLecture "jea" in "dupont jean" is found at 7, so _SauvePos becomes "dupont"
		/// and the selection runs from 10 to the end, covering "n". A match at 0, or no match,
		/// starts the selection at _PosLecture's length with no saved prefix.
		/// </summary>
		private void _CalCulPosRealtif(string buff)
		{
			int nAT = buff.ToLower().IndexOf(_PosLecture);
			if (nAT > 0)
				_SauvePos = buff.Substring(0, nAT - 1);
			else
			{
				nAT = 0;
				_SauvePos = "";
			}

			nAT += _PosLecture.Length;

			vSaisieText.SelectionStart = nAT;
			int nSel = vSaisieText.Text.Length - vSaisieText.SelectionStart;
			if (nSel < 0) nSel = 0;
			vSaisieText.SelectionLength = nSel;
		}
		/// <summary>
		/// Builds a query for the recent entries stored under "ListRecents:" plus the table name,
		/// up to Parametre.Params.NombreRecent of them. Entries without values are skipped. The
		/// first column is compared lowercased and the other saved columns exactly, and the entries
		/// are joined with OR. Example: Champ "nom,prenom" with entry ["dupont","jean"] gives
		/// (LOWER(nom) = 'dupont'AND prenom ='jean').
		/// </summary>
		private void _LoadRecent()
		{
			try
			{
				string SQL="";
				string[] szColRef=_Champ.Trim().Split(new char[]{','});

				Recent rc=TemplateObjet.SerializableXml<Recent>.LoadFromXML((string)Parametre.CurrentUser.ConfortParams.GetParam("AvRecherche","ListRecents:"+_Table.Trim(),new Recent().ToXml()));
				if (rc==null)
					rc=new Recent();
				if (rc.Recents.Count>0)
				{
					int nParced=Parametre.Params.NombreRecent;

					for (int i=0;i<nParced;i++)
					{
						string ss="";
						if (i<rc.Recents.Count)
						{
							Recent.Champ c=rc.Recents[i];
							if (c.Saisie.Count==0)
								continue;
							ss+=string.Format("LOWER({0}) = '{1}'",szColRef[0].Trim(),DalvaFen.StringSQL.AddSlash(c.Saisie[0].TrimStart(new char[]{}).ToLower()));
							for (int s=1;s<szColRef.Length;s++)
							{
								if (c.Saisie.Count>s)									
									ss+=string.Format("AND {0} ='{1}'",szColRef[s].Trim(),DalvaFen.StringSQL.AddSlash(c.Saisie[s].Trim()));
							}
							if (i==0)
								SQL+=string.Format("({0})",ss);
							else
								SQL+=string.Format(" OR ({0})",ss);
						}
					}
				}
				// With no usable entry the condition is false, so the read returns no rows and the
				// list stays empty.
				if (SQL=="")
					SQL="false";

				if (!Parametre.Params.DesignMode)
				{
					string Query="";
					//verif d'existence des champs
					if (_Champ=="" || _Table=="")
						return;
				string SArchiveTable="";
				if (_Distinct)
					SArchiveTable="DISTINCT ";

					Query="SELECT "+SArchiveTable+_Champ.Trim();
					if (_Champref.Length>0)
						Query+=","+_Champref;

					Query+=string.Format(" FROM {0} {1} WHERE ({2}) {3}",_Table,_SQLAddJointure.Trim(),SQL,_SQLAddCondition);
					Query=Query.TrimEnd(new char[]{});

					ExtractionWindow.FrontEndFilterComponent fr=new ExtractionWindow.FrontEndFilterComponent();
					fr.FilterQuery(Query);
					string tmp=fr.SQLFilter;
					if (tmp!="" && !_AucunFiltre //les filtres ne sont pas bypasser en 1er lecture
						)
						Query+=string.Format(" AND {0}",tmp);
					_AucunFiltre=_JamaisDeFiltre;
					// Passing true clears _AutoRecherche, so loading recents does not bind a
					// choice by itself.
					_RetournLecture(Query,true);
				}
			}
			catch (Exception Error)
			{
				// Any failure, including one raised inside the query build, is wrapped in a
				// UEG_Exception that keeps the inner error.
				throw new logger.UEG_Exception(Error,16777232);//pb avec la connection avec le recent
			}
		}
		/// <summary>
		/// Each value is trimmed and lowercased, and the new entry goes to the front. The list is
		/// then cut to NombreRecent entries and saved. A null array does nothing; an empty one adds
		/// nothing but still trims and saves the list. No check is made for an equal entry already
		/// stored.
		/// </summary>
		private void _SauveRecent(object[] recent)
		{
			try
			{
				if (recent==null)
					return;
				Recent rc=TemplateObjet.SerializableXml<Recent>.LoadFromXML((string)Parametre.CurrentUser.ConfortParams.GetParam("AvRecherche","ListRecents:"+_Table.Trim(),new Recent().ToXml()));
				if (rc==null)
					rc=new Recent();
				int nParced=Parametre.Params.NombreRecent;
				if (recent.Length>0)
				{
					Recent.Champ c=new Recent.Champ();
					for (int i=0;i<recent.Length;i++)
					{
						c.Saisie.Add(recent[i].ToString().Trim().ToLower());
					}
					rc.Recents.Insert(0,c);
				}
				List<Recent.Champ> DelList=new List<Recent.Champ>();
				for (int i=Parametre.Params.NombreRecent;i<rc.Recents.Count;i++)
				{
					DelList.Add(rc.Recents[i]);
				}
				foreach (Recent.Champ c in DelList)
				{
					rc.Recents.Remove(c);
				}
				Parametre.CurrentUser.ConfortParams.SetParam("AvRecherche","ListRecents:"+_Table.Trim(),rc.ToXml());
			}
			catch (Exception Error)
			{
				throw new logger.UEG_Exception(Error,16777233);//pb avec la sauvegarde recent
			}
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			// Every command key updates the Tab flag, so only a Tab directly followed by a bind
			// raises AvValidated.
			if (keyData==Keys.Tab)
			{
				_TabKey=true;
			}
			else
				_TabKey=false;

			// While the list is open, only Tab, Return and LButton are handled here; other keys go
			// to the combo for list navigation.
			if (vSaisieText.DroppedDown)
			{
				switch (keyData)
				{
					case Keys.Tab:
					case Keys.Return:
					case Keys.LButton:
						break;
					default:
						return(false);
				}
			}
			// Closing the open list binds the typed or highlighted text and records it as recent.
			// Return and LButton are consumed, while Tab goes on to move the focus.
			if (vSaisieText.DroppedDown)
			{
				vSaisieText.DroppedDown=false;
				_ActiveSelect();
				if (keyData==Keys.Return || keyData==Keys.LButton)
				{
					return(true);
				}

			}
			else
			{
				// Down on an empty box is left to KeyDown, which opens the recent list.
				if (keyData==Keys.Down && vSaisieText.Text.Length==0)
				{
					return(false);
				}

				// A Tab with no choice yet tries to bind the text before focus leaves.
				if (keyData==Keys.Tab && __Choixref=="")
				{
					vSaisieText.DroppedDown=false;
					_ActiveSelect();
				}
			}
			
			if (!vSaisieText.DroppedDown)
				return (base.ProcessCmdKey(ref msg,keyData));
			else
				return(false);//on conserve

		}
		/// <summary>
		/// Without BaseModifier it raises EvAvantAppelleFenetreSelection, copies the browse
		/// settings into a SelectForm and shows it owned; the result arrives in
		/// RWindow_ApresParentReactive. With BaseModifier the window type is looked up by name,
		/// first with Type.GetType and then in this assembly using the part before the first comma,
		/// and created as a ManagingParent; its pick arrives in myBox_OnSelect.
		/// </summary>
		internal void ProcFromRecherche()
		{
			System.Windows.Forms.SendKeys.Flush();
			if (_BaseModifier=="")
			{
				if (EvAvantAppelleFenetreSelection!=null)
					EvAvantAppelleFenetreSelection(this,EventArgs.Empty);
				
				SelectForm RWindow=new SelectForm(_Titre,this,_FilterComponent);
				RWindow.Size=_FormSize;
				RWindow.BSelect.SqlAddColSelect=_SqlAddColSelect;
				RWindow.BSelect.SqlAddLibre=_SqlAddLibre;
				RWindow.BSelect.SqlAddOrder=_SqlAddOrder;
				RWindow.BSelect.SqlAddTable=_SqlAddTable;
				RWindow.BSelect.SqlAddWhere=_SqlAddWhere;
				RWindow.BSelect.SqlLimite=_SqlLimite;
				RWindow.BSelect.ActiveLecture=true;
				RWindow.BSelect.DesActiveFiltre=this.AucunFiltre;
				RWindow.BSelect.SqlChampDeReference=_SqlChampDeReference;
				RWindow.BSelect.Pmax=_Pmax;
				RWindow.BSelect.SqlUseDistinct=_SqlUseDistinct;

				RWindow.BSelect.ActiveLimite=_ActiveLimite;
				GestionFiltreBrowseSimple(RWindow.BSelect,_Filtre);
				RWindow.BSelect.ActiveRecherche=_ActiveRecherche;
				RWindow.Owner=FindForm();
				RWindow.MiseEnForme();
				RWindow.ApresParentReactive+=new EventHandler(RWindow_ApresParentReactive);
				RWindow.ShowOwned();
			}
			else
			{
				//appel portant le nom contenu dans l'attribut
				Type type = Type.GetType(_BaseModifier) ?? typeof(AvRecherche).Assembly.GetType(_BaseModifier.Split(',')[0].Trim());
				Templates.ManagingParent NWindow=(Templates.ManagingParent)Activator.CreateInstance(type);

				NWindow.Filtre(_Filtre);
				// The custom window receives the condition without its leading connector: "AND
				// actif" becomes " actif". The test ignores case.
				if (_SQLAddCondition.ToLower().StartsWith("and"))
					NWindow.AddConditionWhere=_SQLAddCondition.Substring(3);
				else 
					NWindow.AddConditionWhere=_SQLAddCondition;
				NWindow.Owner=FindForm();
				NWindow.OnSelect+=new Templates.ManagingParent.SelectEventHandler(myBox_OnSelect);
				NWindow.ApresParentReactive+=new EventHandler(myBox_ApresParentReactive);
				NWindow.ShowOwned();
			}
		}

		/// <summary>
		/// An empty ret means the window was closed without a pick. With SqlChampDeReference, ret
		/// is a reference and the same reference is cleared first so that the lookup counts as a
		/// change. Without it, ret is text written into the box. The args passed to
		/// ApresSelectionParBouton stay null in that case.
		/// </summary>
		private void RWindow_ApresParentReactive(object sender, EventArgs evArgs)
		{
			SelectForm RWindow=(SelectForm)sender;
			Listes.BrowseEventDataArgs argsSelection = null;
			if  (RWindow.ret!="")
			{
				if (SqlChampDeReference.Length!=0)
				{
					_TemporaryChoixRef="";
					if (__Choixref==RWindow.ret)
					{
						__Choixref="";
					}
					RechercheParRef(RWindow.ret);
					//retenir les données en retours
					_SauveRecent(_Donnees);
					//passer le Donnees au receveur
					argsSelection= new Listes.BrowseEventDataArgs(false,RWindow.ret);
				}
				else
					vSaisieText.Text=RWindow.ret;

				vSaisieText.Focus();
				vSaisieText.SelectAll();
				if (ApresSelectionParBouton!=null)
					ApresSelectionParBouton(this,argsSelection);
			}//end if
		}

		void myBox_ApresParentReactive(object sender, EventArgs e)
		{
			vSaisieText.Focus();
			vSaisieText.SelectAll();
		}

		/// <summary>
		/// Hook for derived controls to restrict the default browse with Filtre; this base version
		/// does nothing.
		/// </summary>
		protected virtual void GestionFiltreBrowseSimple(Browse.Browse Browse , object Filtre)
		{
			//si on veut utiliser un filtre
		}

		void myBox_OnSelect(object source, Listes.BrowseEventDataArgs e)
		{
			// A cancelled pick changes nothing. The Choix read passed to ApresSelectionParBouton
			// returns the temporary reference set by RechercheParRef, so it does not wait on the
			// lookup.
			if (!e.Cancel)
			{
				_TemporaryChoixRef="";
				if (__Choixref==e.ChampDeSelection.ToString())
				{
					__Choixref="";
				}
				RechercheParRef(e.ChampDeSelection.ToString());
				//retenir les données en retours
				_SauveRecent(_Donnees);
				if (ApresSelectionParBouton!=null)
					ApresSelectionParBouton(this,new Listes.BrowseEventDataArgs(false,Choix));
			}
		}
		public void RechercheParRef(string ChampDeSelection)
		{
			// The Choix setter starts the lookup and clears _myItems when the reference differs.
			// The loop below only finds a row when the list was kept, meaning the reference was
			// already current; otherwise the choice is bound when the lookup completes.
			Choix=ChampDeSelection;//on peut avoir fait une saisie auparavant sur un autre composant
			foreach (AvRechercheItem r in _myItems)
			{
				if (r.Ref==ChampDeSelection)
				{
					vSaisieText.Text=r.Text.Trim();
					_Choixref=r.Ref;
					_Donnees=r.Donnees;
					break;
				}
			}
		}
		public void SelectAll()
		{
			// Does nothing while the combo or the control is disabled.
			if (vSaisieText.Enabled && Enabled)
			{
				vSaisieText.Focus();
				vSaisieText.SelectAll();
			}
		}

		private void vSaisieText_Enter(object sender, EventArgs e)
		{
			vSaisieText.SelectAll();
		}
		/// <summary>
		/// The typed text, or TextRecherche when given, is compared trimmed and ignoring case, and
		/// the first matching item wins. Example: typed " Dupont " matches the item "dupont", and
		/// the box then shows the item's own text. With no match the choice and the temporary
		/// reference are cleared, but _Donnees keeps its last value.
		/// </summary>
		private void _BindSelect(string TextRecherche)
		{
			bool bTrouv=false;
			foreach (AvRechercheItem r in _myItems)
			{
				if (r.Text.Trim().ToLower()==vSaisieText.Text.Trim().ToLower()
					|| (TextRecherche!="" && r.Text.Trim().ToLower()==TextRecherche.ToLower()))
				{
					vSaisieText.Text = r.Text;
					_OldSaisie=vSaisieText.Text.Trim().ToLower();
					_Choixref=r.Ref;
					_Donnees=r.Donnees;
					bTrouv=true;
					break;
				}
			}
			if (!bTrouv)
			{
				_Choixref="";
				_TemporaryChoixRef="";
			}
		}
		/// <summary>
		/// Same match as _BindSelect on the typed text only. A match is written to the backing
		/// field, so no change events are raised while the control is disabled or hidden. No match
		/// still clears the choice through the property.
		/// </summary>
		private void __BindSelect()
		{
			bool bTrouv=false;
			foreach (AvRechercheItem r in _myItems)
			{
				if (r.Text.Trim().ToLower()==vSaisieText.Text.Trim().ToLower())
				{
					vSaisieText.Text = r.Text;
					_OldSaisie=vSaisieText.Text.Trim().ToLower();
					__Choixref=r.Ref;
					_Donnees=r.Donnees;
					bTrouv=true;
					break;
				}
			}
			if (!bTrouv)
			{
				_Choixref="";
				_TemporaryChoixRef="";
			}
		}
		private void _ActiveSelect()
		{
			// Binds before saving, so the recent entry is the Donnees of the item just matched, or
			// the previous ones when nothing matched.
			_BindSelect("");
			_SauveRecent(_Donnees);
		}
		public void InitText(string donnee)
		{
			// Forgets the last search and the choice, without events, so the query below is not
			// skipped. It runs immediately instead of waiting for the timer.
			_OldSaisie="";
			__Choixref="";
			Text=donnee;
			this.Invalidate();
			_RechercheInformation();
		}
		/// <summary>
		/// MaxLength is one character per comma plus a size per column. The column name is taken
		/// after the last '.' or '(' with trailing ')' removed, so "t.nom" and "lower(nom)" both
		/// give "nom". Example: varchar(30) and varchar(20) columns give 1+30+20=51. A table
		/// missing from the schema leaves MaxLength unchanged, and a missing column or an unlisted
		/// type throws.
		/// </summary>
		protected void _FixRestriction()
		{
			int taille=0;
			if (!Parametre.Params.DesignMode && _Table!="" && _Champ!="")
			{
				//on veut vérifier que la table existe
				DalvaFen.InfoTable ti=null;
				ti=LienSGBDM.SGBDM.ListeConnexions.BaseSchema.ReturnObject(_Table);
				if (ti==null)
					return;

				//split des champs virgule
				string[] tmp=_Champ.Split(new char[]{','});

				taille+=tmp.Length-1;
				
				foreach (string szVar in tmp)
				{
					
					//split des champs . et supp )
					string[] tmp2=szVar.Trim().Split(new char[]{'.','('});
					tmp2[tmp2.Length-1]=tmp2[tmp2.Length-1].TrimEnd(new char[]{')'});
					//on doit check le champs
					DalvaFen.DescriptionChamp df=ti.Champs.ReturnObject(tmp2[tmp2.Length-1]);
					if (df==null)
					{
						throw new logger.UEG_Exception(16777219,LoadResources.LoadPack.StringFormat("Le champs n'existe pas dans la table {0}",_Table));
					}
							
					// A size of -1 adds nothing for that column.
					if (df.Taille!=-1)
					{
						//on calcul la taille max
						switch (df.TypeChamp.ToLower())
						{
							case "char":
								taille+=(int)df.Taille;
								break;

							case "varchar":
								taille+=(int)df.Taille;
								break;

							case "date":
								taille+=10;
								break;
							case "int2":
								taille+=6;
								break;
							case "int4":
								taille+=12;
								break;
							case "int8":
								taille+=24;
								break;						
							case "numeric":
								taille+=12;
								break;
							case "float8":
								taille+=12;
								break;
							case "float4":
								taille+=12;
								break;
							case "float16":
								taille+= 12;
								break;
							default:
								throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox",df.TypeChamp));
						}
					}


				}

				vSaisieText.MaxLength=taille;
			}
			
		}
		public bool CheckMustExist(bool bAlert)
		{
			bool bValid=true;
			// Fails on an empty box. Otherwise it reads Choix, which can force a search and wait,
			// and fails when no reference comes back. A hot spot message is shown only when bAlert
			// is true.
			if (this.Text=="")
			{
				if (bAlert)
					new ObnoTor.VCtrlHotSpot(this,150994945/*"strInvalideSaisie"*/);
				bValid=false;
			}
			else
				if (this.Choix=="")
			{
				if (bAlert)
					new ObnoTor.VCtrlHotSpot(this,150994948/*"strInvalideSaisieEx"*/);
				bValid=false;
			}

			return(bValid);

		}

		public void SelectToCorrect()
		{
			vSaisieText.Select();
			vSaisieText.SelectAll();
		}
		public void ResetObject()
		{
			// The pending read is cancelled first so that its completion does not refill the box.
			// Choix="" clears the temporary reference, and _Choixref="" raises DataChanged only
			// when a choice existed.
			if (_Lecture!=null)
				_Lecture.BeginCancel();
			Choix="";
			_Choixref="";
			_TemporaryChoixRef="";
			vSaisieText.Text="";
			_myItemsClear();
			vSaisieText.Items.Clear();

		}
		public bool Locked
		{
			get
			{
				return _Locked;
			}
			set
			{
				// Disables the inner combo and button only, so the control's own Enabled value and
				// its events stay unchanged.
				if (_Locked!=value)
				{
					_Locked=value;
					vBRecherche.Enabled=!value;
					vSaisieText.Enabled=!value;
				}
			}
		}

		public void FixeValeur(string Choix,string Libelle)
		{
			// Sets a reference and its label without querying the database. Choix returns this
			// reference until _Choixref changes or a bind fails.
			this.ResetObject();
			this._TemporaryChoixRef=Choix;
			this.Text=Libelle;
		}
		public void FixeValeur(string Choix,string Libelle,object[] Donnees)
		{
			this.ResetObject();
			this._TemporaryChoixRef=Choix;
			this.Text=Libelle;
			// Same as the overload above, also storing the data the caller passes as Donnees.
			this._Donnees=Donnees;
		}

		private void AvRecherche_Load(object sender, EventArgs e)
		{
			//permet de s'arreter avant que le VForm ne se ferme(versA car la fermeture se fait dans un thread)
			if (!Parametre.Params.DesignMode)
			{
				// The FormClosing hook is attached only when the control is already on a form at
				// load time; the handler cancels a running read.
				if (base.FindForm()!=null)
				{
					base.FindForm().FormClosing+=new FormClosingEventHandler(AvRecherche_FormClosing);
				}
			}
		}

		private void AvRecherche_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_Lecture!=null)
				_Lecture.BeginCancelUnsafe();//on met fin à l'éxécution s'il y en a une
		}

		private void AvRecherche_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (!Parametre.Params.DesignMode)
			{
				// A control without focus shows no selection or caret offset.
				if (!ContainsFocus)//met à zéro le curseur si on n'a pas le focus
				{
					if (vSaisieText.SelectionLength!=0)
					{
						vSaisieText.SelectionLength=0;
					}
					if (vSaisieText.SelectionStart!=0)
					{
						vSaisieText.SelectionStart=0;
					}
				}
			}
		}

		private void AvRecherche_Leave(object sender, EventArgs e)
		{
			// Leaving the control closes the list, binds the typed text to a matching item and
			// forgets the saved prefix.
			if (vSaisieText.DroppedDown)
			{
				vSaisieText.DroppedDown=false;
			}
			_BindSelect("");
			_SauvePos="";
		}

		private void vSaisieText_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// The index is checked so that a commit without a valid selection changes nothing. The
			// chosen text is then bound and recorded as recent.
			if (vSaisieText.SelectedIndex>=0 && vSaisieText.SelectedIndex<vSaisieText.Items.Count)
			{
				vSaisieText.Text=(string)vSaisieText.Items[vSaisieText.SelectedIndex];
				if (ContainsFocus)
				{
					vSaisieText.SelectAll();
				}
				_ActiveSelect();
			}
		}
		private void vSaisieText_DropDown(object sender, EventArgs e)
		{
			//on affiche les recents si il n'y a rien dans la combo, que le contrôle est actif et qu'il a le focus
			if (vSaisieText.Text.Trim()=="" && Enabled && ContainsFocus)
			{
				_LoadRecent();
			}
		}

		private void AvRecherche_EnabledChanged(object sender, EventArgs e)
		{
			// Disabling binds silently through __BindSelect, so no DataChanged or DataValidated is
			// raised.
			if (!Enabled)
			{
				if (vSaisieText.DroppedDown)
				{
					vSaisieText.DroppedDown=false;
				}
				__BindSelect();
			}
		}

		private void AvRecherche_VisibleChanged(object sender, EventArgs e)
		{
			// Hiding the control binds silently in the same way as disabling it.
			if (!Visible)
			{
				if (vSaisieText.DroppedDown)
				{
					vSaisieText.DroppedDown=false;
				}
				__BindSelect();
			}
		}
		#region SchemaText...
		private void FixRestriction()
		{
			// Runs only outside design mode, with a FileSchema and Champs set; a schema without
			// InfoTable leaves MaxLength unchanged.
			if (!Parametre.Params.DesignMode && this._FileSchema!=null && _Champs!="")
			{
				if (_FileSchema.InfoTable==null)
					return;
			
				string[] tmp=_Champs.Split(new char[]{'.'});
				_DescriptionChamp=_FileSchema.InfoTable.Champs.ReturnObject(tmp[tmp.Length-1]);

				if (_DescriptionChamp==null)
				{
					throw new logger.UEG_Exception(16777219,LoadResources.LoadPack.StringFormat("Le champ \"{1}\" n'existe pas dans la table {0}",_FileSchema.InfoTable.Table,_Champs));
				}

				// Text types take their declared size as MaxLength, and a size of -1 gives 32767.
				// Any other typed size throws, because this control accepts text columns only.
				if (_DescriptionChamp.Taille!=-1)
				{
					switch (_DescriptionChamp.TypeChamp.ToLower())
					{
						case "bpchar":
						case "char":
						case "varchar":
							vSaisieText.MaxLength=(int)_DescriptionChamp.Taille;
							break;

						case "date":
							throw new Exception("Utilisez AvDate pour le type de champ \"date\"");
						case "int2":
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
						case "int4":
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
						case "int8":
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
						case "numeric":
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
						case "float8":
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
						case "float4":
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
						case "float16":
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
						default:
							throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"",_DescriptionChamp.TypeChamp,_Champs));
					}
				}
				else
				{
					vSaisieText.MaxLength=32767;
				}
			
			}
		}
		private void _FileSchema_ChangementDeLaTable(object sender, EventArgs e)
		{
			FixRestriction();
		}
		private void SchemaTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Text reads and writes vSaisieText.Text, so this writes the combo's text back
				// onto itself; if that throws, the box is emptied.
				Text=vSaisieText.Text;
			}
			catch
			{
				Text="";
			}
		}
		#endregion
		#region Interface INonHotModifiableCtrl
		/// <summary>
		/// The interface's Validated event forwards to the control's own Validated event.
		/// </summary>
		event System.EventHandler MelnoBex.INonHotModifiableCtrl.Validated
		{
			add
			{
				this.Validated+=value;
			}
			remove
			{
				this.Validated-=value;
			}
		}
		#endregion
		public void OnDataChanged()
		{
			if (DataChanged!=null)
			{    
				DataChanged(this,EventArgs.Empty);
			}
		}
		protected void ResetTable()
		{
			// _Champ and _Table are written directly, so _FixRestriction does not run and
			// MaxLength keeps its last value.
			_Champ="";// nom du champs
			_NBChamp=0;// nombre de champ sur _Champ
			_Table="";//Table ou vue de recherche
			ProStyle=null;//nouveau ProcStyle
			Filtre=null;//nouveau filtre
			SQLAddCondition="";//nouvelle condition
			BaseModifier="";//nouvelle Window
		}

#region Gestion de l'historique
		/// <summary>
		/// Représente un historique sérialisable en Xml, utilisé pour se souvenir des valeurs sélectionnée.
		/// </summary>
		public class Recent : TemplateObjet.SerializableXml<Recent>
		{
			#region Members class
			/// <summary>
			/// Représente un champ et ses saisies.
			/// </summary>
			public class Champ
			{
				/// <summary>
				/// Valeur saisie pour les champs à valeurs listes, la façon dont il choisise d'en disposer est déterminée par la gestion de la collection. (in|not in)
				/// </summary>
				public List<string> Saisie = new List<string>();
			}
			#endregion
			/// <summary>
			/// Liste de champ, préterminée à 1 pour se souvenir de la dernière sélection.
			/// </summary>
			public List<Recent.Champ> Recents = new List<Recent.Champ>();
		}
#endregion
	}
}
