/*
 * Turns a BListView into a record browser whose create, modify, clone, delete and select buttons,
 * mirrored by context-menu items, work on the selected rows. Each action opens an entry window
 * whose type is given by name. GeneListe starts a thread that restarts the Traitment. ThreadProc
 * then fills a sorted collection through the ThreadStart and AppelTraitement delegates and hands
 * it to FinDeConstruction on the UI thread, which orders the rows, reselects one, refreshes button
 * states and restores focus. Each row keeps its key in data[Columns.Count] and a quarantine flag
 * just after it. When an entry window closes, its handler either rebuilds the list around the
 * returned reference or reopens the window for the next row of a multi-selection. Currency columns
 * keep per-currency totals for the total line and tooltips, and the rows can be exported to CSV.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Text;
using ObnoTor;
using MelnoBex;
using logger;
using DalvaFen;
using LoadResources;
using LienSGBDM;
using IOLicence;
using TemplateObjet;
using Parametre;
using DesignProgress;

namespace Listes
{
	/// <summary>
	/// Browse avec des boutons de contrôles de  creation, modification et suppression
	/// </summary>
	public class ListeAvecBouton : BListView
	{
		// Variable
		#region Variable
		/// <summary>
		/// Image pour I'entete de la liste
		/// </summary>
		public System.Windows.Forms.ImageList EnteteList;


		/// <summary>
		/// Le type de la fenêtre devant être chargée pour des opérations de saisies
		/// </summary>
		protected System.Type _TypeFormSaisie;

		/// <summary>
		/// Evenement se produisant après la construction de la liste et son tri
		/// </summary>
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après la construction de la liste et son tri")]
		[Category("ListeAvecBouton.Action")]
		public event EventBrowse ApresConstructionListe;

		//ajout pour permettre de générer les uservalues avant le rafraichissement du browse pour y avoir accès lors de la construction
		private List<BListViewItem> _TempsListeMulti = null;
		/// <summary>
		/// Read by PControlfocus: the focused child control is remembered for restoring after the
		/// build only while this is true. PControlfocus sets it back to true each time it runs, so
		/// setting it to false affects just the next rebuild.
		/// </summary>
		public bool AutoFocus = true;
		/// <summary>
		/// When true, ThreadProc wraps each build between UIInformLoading and UIInformLoaded, the
		/// latter in a finally block, so the loading indication ends even on cancel or error.
		/// </summary>
		protected bool _LongTime = true;
		/// <summary>
		/// Column index, then currency symbol, then summed amount. ThreadProc clears it at the
		/// start of every build and AddMonnaies fills it row by row. The selection-change handler
		/// and CalculToolTipMonnaies read it. Every access locks the dictionary itself because the
		/// build may run off the UI thread.
		/// </summary>
		protected Dictionary<Int32, Dictionary<String, Decimal>> _TotalMonnaie = new Dictionary<Int32, Dictionary<String, Decimal>>();
		// delegue d'appel de thread
		protected System.Threading.Thread _ThreadGraph = null;
		/// <summary>
		/// Raised from ThreadProc through OnAppelTraitement after ThreadStart. It gets the same ref
		/// selection item and the same collection, so handlers can add rows or change the row that
		/// will be selected.
		/// </summary>
		public event PAppelTraitement AppelTraitement = null;
		/// <summary>
		/// Evenement se produisant avant le lancement du thread de génération de la liste
		/// </summary>
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant avant le lancement du thread de génération de la liste")]
		[Category("ListeAvecBouton.Action")]
		public event EventHandler EventAvantGesliste;

		/// <summary>
		/// Fenêtre parent de la liste
		/// </summary>
		protected Form _ParentForm = null;
		/// <summary>
		/// Progression du Browse
		/// </summary>
		protected Traitment _Traitment = new Traitment();
		/// <summary>
		/// Le contrôle qui doit avoir le focus après la fin de la construction
		/// </summary>
		protected System.Windows.Forms.Control _FocusControl = null;
		/// <summary>
		/// Flag de validation de modification passant par AvantDemande
		/// </summary>
		private bool _ValideModif = false;
		/// <summary>
		/// False when a creation chain starts and true once the creation window has been reopened
		/// after a validated record. If a later window closes without validation, a true flag still
		/// rebuilds the list and selects _RefBuild, so the records saved earlier in the chain
		/// appear.
		/// </summary>
		private bool _FlagBuild = false;
		/// <summary>
		/// Reference of the last record validated in a repeated creation chain. It is the row
		/// selected when the chain ends on a cancelled window.
		/// </summary>
		private object _RefBuild = null;
		/// <summary>
		/// Indices of the columns showing a sort icon, in column order, padded with zeros.
		/// ChangeColonneDePlace compares the new order with it and re-sorts only when the sequence
		/// differs.
		/// </summary>
		private int[] _Sauvlistorder = null;

		//Fin de mes ajouts

		#region Evements declarations
		/// <summary>
		/// Retourne ou défini l'événement se produisant avant la construction de la liste pour demander si le contenu de la ligne doit être modifiable ou pas
		/// </summary>
		public delegate void EventCanModifEventHandler(ListeAvecBouton Source, EventCanModifEventArgs Args);

		/// <summary>
		/// Délégué de construction de la liste triée
		/// </summary>
		public delegate void ListDelegateOrder(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie);

		/// <summary>
		/// Ligne receives _Selected. A handler that sets CanModify to false makes ClickModification
		/// or ClickClone drop that row from the pending multi-selection and move on to the next one
		/// instead of opening the window.
		/// </summary>
		public class EventCanModifEventArgs
		{
			/// <summary>
			/// Ligne concernée
			/// </summary>
			public int Ligne = 0;
			/// <summary>
			/// Retourne si la ligne doit êtres modifiable dans le browse
			/// </summary>
			public bool CanModify = true;
		}

		/// <summary>
		/// Evènement déclancher avant la construction de la liste pour demander si le contenu de la ligne doit être modifiable ou pas
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Obtient ou définit l'évènement produit pour demander si une ligne de la liste en particulier peut être modifiée")]
		public event EventCanModifEventHandler EventCanModif = null;
		
		/// <summary>
		/// Delegue des gestion de bouton
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Gestion des boutons lier à la liste")]
		public event System.EventHandler EvGestionBouton = null;
		/// <summary>
		/// Evénement déroulant avant la demande de suppréssion
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Evénement ce produisant avant la demande de suppression")]
		public event System.EventHandler<System.ComponentModel.CancelEventArgs> EvAvantDemandeSuppression = null;
		/// <summary>
		/// Evénement ce produissant apres la generation de la list
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après la génération de la liste")]
		public event EventHandler ApresGenerationList = null;
		/// <summary>
		/// delegue appeller apres la validation de la fenetre creation modification
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant à la validation de la fenêtre de saisie. Juste avant le rafraîchissement de la liste")]
		public event EventHandler EventApresValidation = null;
		/// <summary>
		/// Delegue appeller apres la creation de la fenetre
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après création de la fenêtre de création d'un enregistrement")]
		public event PEventArpreConstructeur EventApresCreation = null;
		/// <summary>
		/// Delegue appeller apres la creation de la fenetre
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de modification d'un enregistrement")]
		public event PEventArpreConstructeur EventApresModification = null;
		/// <summary>
		/// Delegue appeller apres la creation de la fenetre
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de suppression d'un enregistrement")]
		public event PEventArpreConstructeur EventApresSuppression = null;
		/// <summary>
		/// Delegue appeller apres la creation de la fenetre
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de clônage d'un enregistrement")]
		public event PEventArpreConstructeur EventApresClone = null;
		/// <summary>
		/// Delegue appeller avant la demande de creation
		/// </summary>
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après une demande de création d'un enregistrement")]
		public event EventData EventCreation = null;
		/// <summary>
		/// Delegue appeller avant la demande de Modification
		/// </summary>
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après une demande de modification d'un enregistrement")]
		public event EventData EventModification = null;
		/// <summary>
		/// Delegue appeller avant la demande de Suppression
		/// </summary>
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après une demande de suppression d'un enregistrement")]
		public event EventData EventSuppression = null;
		/// <summary>
		/// Delegue appeller avant la demande de Clone
		/// </summary>
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après une demande de clônage d'un enregistrement")]
		public event EventData EventClone = null;
		/// <summary>
		/// Delegue appeller avant la demande de Selection
		/// </summary>
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après une demande de sélection d'un enregistrement")]
		public event EventData EventAvantSelection = null;
		/// <summary>
		/// Delegue appeller lors de la demande de Selection
		/// </summary>
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		[Description("Retourne ou définit l'événement se produisant après une demande de sélection d'un enregistrement")]
		public event EventData EventSelection = null;
		/// <summary>
		/// Evenement se produisant après la construction de la list
		/// </summary>
		[Category("ListeAvecBouton.Action")]
		[Browsable(true)]
		[Description("Retourne ou définit l'état du mouton modifier et supprimer apres un changement d'index")]
		public event System.EventHandler <TemplateObjet.TemplateEventArgs<bool>> EvModificationBouton = null;
		#endregion
		//Fin des déclarations d'evenement

		/// <summary>
		/// Thread de la géneration du tri
		/// </summary>
		public ListeAvecBouton.ListDelegateOrder ThreadStart = null;
		/// <summary>
		/// Mutex de la selection
		/// </summary>
		public readonly object _MutexSelect = new object();
		/// <summary>
		/// Active depuis le lancement du refresh la selection de l'item placé dans
		/// SelectReference
		/// </summary>
		protected bool _ActiveFocus = false;
		/// <summary>
		/// Read in VBrowse_Load: when true, the list is built automatically as soon as the form
		/// loads.
		/// </summary>
		protected bool _ActiveLecture = true;
		/// <summary>
		/// Reference of the row to select once the rebuild ends. ThreadProc fills it from the
		/// current selection only when it is null, and FinDeConstruction resets it to an empty
		/// string after ordering.
		/// </summary>
		protected object _SelectReference = "";
		protected int _SelectNiveauTree = 0;
		//Mise en sommeil 
		/// <summary>
		/// Mutex de sortie du thread
		/// </summary>
		protected readonly object _MutexDeSorti = new object();
		/// <summary>
		/// Flag de sortie du thread
		/// </summary>
		private bool _Sortie = false;
		/// <summary>
		/// Controle du mono
		/// </summary>
		protected bool _ControlMono = false;
		/// <summary>
		/// Flag de mono lecture
		/// </summary>
		private bool _MonoLecture = false;
		/// <summary>
		/// Set true by PGeneListe just before Restart and false at the start of ThreadProc. While
		/// it is true, later PGeneListe calls do nothing, so requests made in that window are
		/// dropped, not queued.
		/// </summary>
		protected bool _StartThread = false;
		/// <summary>
		/// Le nom du type de la fenêtre devant être chargée pour des opérations de saisies
		/// </summary>
		private string _STypeFormSaisie = "";
		/// <summary>
		/// Autorisation principale au browse d'avoir des actions sur la table de référence
		/// </summary>
		private bool _AutorisationDeModification = true;
		/// <summary>
		/// Boutons de création/modification/suppression
		/// Tous deux éventuellement null.
		/// </summary>
		private MelnoBex.VButton _BCreer = null;	// création
		private MelnoBex.VButton _BModifier = null;	// modification
		private MelnoBex.VButton _BSupprimer = null;	// suppréssion
		private MelnoBex.VButton _BSelect = null; //sélection
		private MelnoBex.VButton _BClone = null;	// clone

		/// <summary>
		/// Built once by CreatePopUp from the matching button's text and image. Each stays null
		/// when its button was not assigned before the popup was built, and GestionBouton then
		/// leaves that button and item alone.
		/// </summary>
		public MelnoBex.VMenuItem menuItemCreate;
		public MelnoBex.VMenuItem menuItemModifier;
		public MelnoBex.VMenuItem menuItemSupprimer;
		public MelnoBex.VMenuItem menuItemClone;
		public MelnoBex.VMenuItem menuItemSelecter;
		public MelnoBex.VMenuItem menuItemSeparateur2;
		public MelnoBex.VMenuItem menuItemRefrech;

		/// <summary>
		/// When true, a row whose value just after the key, read as a string, is not "0" cannot be
		/// modified or cloned, and InverseQuarantaine can toggle that value.
		/// </summary>
		protected Boolean _Quarantaine = true;
		/// <summary>
		/// Left at its default, no right is checked. Any other value makes every GestionBouton call
		/// overwrite _AutorisationDeModification with the current user's right, so rights win over
		/// the AutorisationDeModification property.
		/// </summary>
		private CSTRights _Rights = default(CSTRights);
		private System.ComponentModel.IContainer components;
		private BStyle StyleNormal;
		private BStyle StyleQuarantaineNormal;
		#endregion
		// Fin variables

		#region Propriété
		public ListeAvecBouton()
		{
			// Design
			InitializeComponent();

			// Header arrows and the export item are added only at run time. The down arrow is
			// image 0 and the up arrow image 1, matching the ImageIndex cycle in
			// ListeAvecBouton_HeaderClickColumn.
			if (!Params.DesignMode)
			{
				EnteteList.Images.Add(LoadPack.Images("FlecheDown"));
				EnteteList.Images.Add(LoadPack.Images("FlecheUp"));
				HeaderImageList = EnteteList;				
			
				if(SGBDM.Replicateur.CurrentRights != null)
				{
					// The CSV export entry appears only for users holding the export right.
					// Compteur starts at 16, so the separator gets index 16 and the export item
					// 17.
					if (SGBDM.Replicateur.CurrentRights[CSTRights.PermitBrowseDataExportation])
					{
						int Compteur = 16;
						MelnoBex.VMenuItem menuItem4 = new MelnoBex.VMenuItem();
						menuItem4 = new MelnoBex.VMenuItem("-");
						menuItem4.Index = Compteur++;
						MBrowse.MenuItems.Add(menuItem4);

						MelnoBex.VMenuItem menuItemDataExport = new MelnoBex.VMenuItem();
						menuItemDataExport = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Exporter les données au format CSV..."));
						menuItemDataExport.Index = Compteur++;
						menuItemDataExport.Click += new EventHandler(menuItemDataExport_Click);
						MBrowse.MenuItems.Add(menuItemDataExport);
					}
				}
			}
			// The Traitment runs ThreadProc as its work procedure. Restart in PGeneListe and the
			// synchronous path both end up in ThreadProc with this instance as Source.
			_Traitment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(ThreadProc);
			_Traitment.DeactiveLesSaisie = false;
			_Traitment.QuietTime = 300000;//durée de 5 mn avant apparition du bouton Annuler.
			// Captured here because the constructor runs on the thread that owns the control.
			_ThreadGraph = System.Threading.Thread.CurrentThread;


			// Lancement de l'initialisation
			_TriePossible = true;

		}

		#region Click

		private void menuItemDataExport_Click(object sender, EventArgs e)
		{
			ExportToCSV();
		}
		#endregion

		/// <summary>
		/// Writes the file only when the user confirms the save dialog. Cancel leaves everything
		/// unchanged.
		/// </summary>
		public void ExportToCSV()
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.Title = LoadPack.Translate("Sauver les données sous...");
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.DefaultExt = ".csv";
			saveFileDialog1.Filter = "Fichiers CSV (*.csv)|*.csv";
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				ExportToCSV(saveFileDialog1.FileName);
			}
		}

		/// <summary>
		/// Writes one header line with the texts of the visible columns, each in double quotes,
		/// then one line per item, with commas between columns. A currency column expands to two
		/// CSV columns, the amount and its symbol, under the header texts of the column and of the
		/// translated "Symbole". Text cells have inner quotes doubled, so He said "hi" becomes "He
		/// said ""hi""". A failure of any kind is rethrown wrapped in UEG_Exception.
		/// </summary>
		public void ExportToCSV(string szFilename)
		{
			string szSeparateur = ",";
			if (Columns == null)
				return;
			try
			{
				StreamWriter sw = null;
				sw = new StreamWriter(szFilename, false, Encoding.UTF8);
				try
				{
					int Colonne = 0;
					StringBuilder szLine = new StringBuilder();
					string[] dt = new string[Columns.Count];
					foreach (BColumnHeader bh in Columns)
					{
						if (!bh.IsCacher())
						{
							if (Colonne != 0)
								szLine.Append(szSeparateur);
							Colonne++;
							switch (bh.FormatChamp)
							{
								case ColumnCasing.ProcMonnaies:
									szLine.Append("\"");
									szLine.Append(bh.Text);
									szLine.Append("\"");
									szLine.Append(szSeparateur);
									szLine.Append("\"");
									szLine.Append(LoadPack.Translate("Symbole"));
									szLine.Append("\"");
									// In this switch, continue just moves to the next column, the
									// same as break, after both header cells have been written.
									continue;
								default:
									szLine.Append("\"");
									szLine.Append(bh.Text);
									szLine.Append("\"");
									break;
							}
						}
					}
					if (szLine.Length > 0) sw.WriteLine(szLine.ToString());

					// The invariant culture gives "." as decimal mark, and the emptied group
					// separator stops 1234567 with {0:n0} from becoming "1,234,567". That would
					// otherwise split one number across several comma-separated columns.
					System.Globalization.CultureInfo nfi = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
					nfi.NumberFormat.NumberGroupSeparator = "";

					foreach (BListViewItem bvli in this.Items)
					{
						dt = new string[Columns.Count];

						szLine = new StringBuilder();
						Colonne = 0;
						foreach (BColumnHeader bh in this.Columns)
						{
							if (!bh.IsCacher())
							{
								if (Colonne != 0)
									szLine.Append(szSeparateur);
								Colonne++;
								switch (bh.FormatChamp)
								{
									case ColumnCasing.Entier:
									case ColumnCasing.Entier0:
										// Integer columns are unquoted and rounded to no decimals,
										// so 1234.6 is written as 1235.
										szLine.Append(String.Format(nfi, "{0:n0}", bvli.data[bh.Index].donnee));
										break;
									case ColumnCasing.Numeric:
									case ColumnCasing.Monetaire:
									case ColumnCasing.Pourcentage:
									case ColumnCasing.Numeric0:
										szLine.Append(String.Format(nfi, _FormatDecimal, bvli.data[bh.Index].donnee));
										break;
									case ColumnCasing.ProcMonnaies:
										// Currency cells hold a two-element array, the amount at 0
										// and the symbol at 1, matching the two header cells
										// written above.
										szLine.Append(String.Format(nfi, _FormatDecimal, bvli.data[bh.Index].Donnees[0]));
										szLine.Append(szSeparateur);
										szLine.Append("\"");
										szLine.Append(bvli.data[bh.Index].Donnees[1].ToString());
										szLine.Append("\"");
										break;
									default:
										szLine.Append("\"");
										szLine.Append(bvli.data[bh.Index].formatText(bh).Trim().Replace("\"", "\"\""));
										szLine.Append("\"");
										break;
								}
							}
						}
						if (szLine.Length > 0) sw.WriteLine(szLine.ToString());

					}


				}
				finally
				{
					// In finally, so the file is closed even when a row fails part way. The
					// exception then reaches the wrapping catch below.
					sw.Close();
				}
			}
			catch (Exception e)
			{
				// A socket error carried as inner exception gets an extra level of UEG_Exception
				// wrapping with its own code before the common one.
				if (e.InnerException != null && e.InnerException is System.Net.Sockets.SocketException)
					throw new UEG_Exception(new UEG_Exception(e, 33554595), 16777229);

				throw new UEG_Exception(e, 16777229);
			}
		}

		/// <summary>
		/// Runs after the base menu entries, continuing their index counter. For each assigned
		/// button, and only on the first call, it creates a menu item copying the button's text and
		/// image: Image first, else the ImageList entry when ImageIndex is in range. A menu click
		/// is forwarded to the button, and the button's Click is hooked to the action handler. The
		/// null checks keep handlers from being attached twice if the popup is rebuilt. Modify,
		/// clone, delete and select start disabled until GestionBouton, run at the end, sets their
		/// real state.
		/// </summary>
		protected override void CreatePopUp(ref int Compteur)
		{
			base.CreatePopUp(ref Compteur);

			int Compt = Compteur;
			if (_BCreer != null)
			{
				if (menuItemCreate == null)
				{
					menuItemCreate = new MelnoBex.VMenuItem(_BCreer.Text);
					if (_BCreer.Image != null) menuItemCreate.Image = _BCreer.Image;
					else if (_BCreer.ImageIndex >= 0 && _BCreer.ImageIndex < _BCreer.ImageList.Images.Count)
					{
						menuItemCreate.Image = _BCreer.ImageList.Images[_BCreer.ImageIndex];
					}
					menuItemCreate.Click += new System.EventHandler(this.menuItemCreate_Click);
					MBrowse.MenuItems.Add(menuItemCreate);
					menuItemCreate.Index = Compt++;
					_BCreer.Click += new EventHandler(ClickCreation);
				}
			}
			if (_BModifier != null)
			{
				if (menuItemModifier == null)
				{
					menuItemModifier = new MelnoBex.VMenuItem(_BModifier.Text);
					if (_BModifier.Image != null) menuItemModifier.Image = _BModifier.Image;
					else if (_BModifier.ImageIndex >= 0 && _BModifier.ImageIndex < _BModifier.ImageList.Images.Count)
					{
						menuItemModifier.Image = _BModifier.ImageList.Images[_BModifier.ImageIndex];
					}
					menuItemModifier.Click += new System.EventHandler(this.menuItemModifier_Click);
					MBrowse.MenuItems.Add(menuItemModifier);

					//Désactive l'état actif du boutocreen mode design

					menuItemModifier.Enabled = false;
					_BModifier.Enabled = false;

					menuItemModifier.Index = Compt++;
					// Click handlers run in subscription order, so a user click first clears the
					// pending multi-selection and ClickModification then builds it fresh. The
					// recursive calls of ClickModification bypass this and keep the remaining
					// list.
					_BModifier.Click += new EventHandler(_BModifier_Click);
					_BModifier.Click += new EventHandler(ClickModification);
				}
			}
			if (_BClone != null)
			{
				if (menuItemClone == null)
				{
					menuItemClone = new MelnoBex.VMenuItem(_BClone.Text);
					if (_BClone.Image != null) menuItemClone.Image = _BClone.Image;
					else if (_BClone.ImageIndex >= 0 && _BClone.ImageIndex < _BClone.ImageList.Images.Count)
					{
						menuItemClone.Image = _BClone.ImageList.Images[_BClone.ImageIndex];
					}
					menuItemClone.Click += new System.EventHandler(this.menuItemClone_Click);
					MBrowse.MenuItems.Add(menuItemClone);
					//Désactive l'état actif du bouton en mode design
					menuItemClone.Enabled = false;
					_BClone.Enabled = false;

					menuItemClone.Index = Compt++;
					// Same order as for modification: the pending multi-selection is cleared
					// before ClickClone rebuilds it from the current selection.
					_BClone.Click += new EventHandler(_BClone_Click);
					_BClone.Click += new EventHandler(ClickClone);
				}
			}
			if (_BSupprimer != null)
			{
				if (menuItemSupprimer == null)
				{
					menuItemSupprimer = new MelnoBex.VMenuItem(_BSupprimer.Text);
					if (_BSupprimer.Image != null) menuItemSupprimer.Image = _BSupprimer.Image;
					else if (_BSupprimer.ImageIndex >= 0 && _BSupprimer.ImageIndex < _BSupprimer.ImageList.Images.Count)
					{
						menuItemSupprimer.Image = _BSupprimer.ImageList.Images[_BSupprimer.ImageIndex];
					}
					menuItemSupprimer.Click += new System.EventHandler(this.menuItemSupprimer_Click);
					MBrowse.MenuItems.Add(menuItemSupprimer);
					//Désactive l'état du bouton en mode design
					menuItemSupprimer.Enabled = false;
					_BSupprimer.Enabled = false;

					menuItemSupprimer.Index = Compt++;
					_BSupprimer.Click += new EventHandler(ClickSuppression);
				}
			}
			if (_BSelect != null)
			{
				if (menuItemSelecter == null)
				{
					menuItemSelecter = new MelnoBex.VMenuItem(_BSelect.Text);
					if (_BSelect.Image != null) menuItemSelecter.Image = _BSelect.Image;
					else if (_BSelect.ImageIndex >= 0 && _BSelect.ImageIndex < _BSelect.ImageList.Images.Count)
					{
						menuItemSelecter.Image = _BSelect.ImageList.Images[_BSelect.ImageIndex];
					}
					menuItemSelecter.Click += new System.EventHandler(this.menuItemSelecter_Click);
					MBrowse.MenuItems.Add(menuItemSelecter);

					//Désactive l'elat actif du mode Design

					menuItemSelecter.Enabled = false;
					_BSelect.Enabled = false;

					menuItemSelecter.Index = Compt++;
					_BSelect.Click += new EventHandler(ClickSelection);
				}
			}
			// The separator is added once, only when the counter is not zero, between the action
			// items and the refresh item.
			if (Compt != 0)
			{
				if (menuItemSeparateur2 == null)
				{
					menuItemSeparateur2 = new MelnoBex.VMenuItem("-");
					MBrowse.MenuItems.Add(menuItemSeparateur2);
					menuItemSeparateur2.Index = Compt++;
				}
			}
			// Ajout du rafrech si besoin
			if (menuItemRefrech == null)
			{
				menuItemRefrech = new MelnoBex.VMenuItem(LoadPack.Translate("Actualiser"));
				menuItemRefrech.Shortcut = Shortcut.F5;
				menuItemRefrech.ShowShortcut = true;
				MBrowse.MenuItems.Add(menuItemRefrech);
				menuItemRefrech.Index = Compt++;
				menuItemRefrech.Click += new EventHandler(menuItemRefrech_Click);
			}
			// A mono-read list that has already been read hides the refresh entry, because
			// GeneListe would do nothing for it.
			if (_MonoLecture && _ControlMono)
			{
				menuItemRefrech.Visible = false;
			}
			else
			{
				menuItemRefrech.Visible = true;
			}
			Compteur = Compt;
			GestionBouton();
		}

		private void _BModifier_Click(object sender, EventArgs e)
		{
			_TempsListeMulti = null;
		}

		private void _BClone_Click(object sender, EventArgs e)
		{
			_TempsListeMulti = null;
		}

		/// <summary>
		/// Recomputes the enabled state of buttons and menu items. Creation depends only on the
		/// authorization. Modify, clone and delete also need rows and a valid selection, and
		/// EvModificationBouton can override that result. Selection is then forced on whenever a
		/// row index is in range, even without authorization. Example: a read-only browse with row
		/// 2 selected has modify and delete disabled but selection enabled. Only pairs whose menu
		/// item already exists are touched. EvGestionBouton is raised last so listeners see the
		/// final state.
		/// </summary>
		protected void GestionBouton()
		{
			//Sur l'evenement du designer unitquement désactivation des menu et boutons

			if (Params.DesignMode) return;

			//Les droits priment sur la configuration du programmeur
			if (_Rights != default(CSTRights))
			{
				_AutorisationDeModification = SGBDM.Replicateur.CurrentRights[_Rights];
			}

			if (_BCreer != null)
			{
				if (menuItemCreate != null)
				{
					if (AutorisationDeModification)
					{
						_BCreer.Enabled = true;
						menuItemCreate.Enabled = true;
					}
					else
					{
						_BCreer.Enabled = false;
						menuItemCreate.Enabled = false;
					}
				}
			}
			//Gestion de l état actif des boutons
			Boolean ActiveInterface = false;
			if (Items.Count > 0 && AutorisationDeModification && SelectValide())
			{
				ActiveInterface = true;
			}

			//Evenement public
			TemplateEventArgs<bool> e = new TemplateEventArgs<bool>(ActiveInterface);
			if (EvModificationBouton != null)
				EvModificationBouton(this, e);
			// The handler can change Data, so the value after the event, not the computed one,
			// drives modify, clone and delete.
			ActiveInterface = e.Data;

			if (_BModifier != null)
			{
				if (menuItemModifier != null)
				{
					menuItemModifier.Enabled = ActiveInterface;
					_BModifier.Enabled = ActiveInterface;
				}
			}
			if (_BClone != null)
			{
				if (menuItemClone != null)
				{
					menuItemClone.Enabled = ActiveInterface;
					_BClone.Enabled = ActiveInterface;
				}
			}
			if (_BSupprimer != null)
			{
				if (menuItemSupprimer != null)
				{
					menuItemSupprimer.Enabled = ActiveInterface;
					_BSupprimer.Enabled = ActiveInterface;
				}
			}

			//Le bouton de selection est gèré de façon diffèrente
			if (Items.Count > 0 && _Selected >= 0 && _Selected < Items.Count)
				ActiveInterface = true;
			if (_BSelect != null)
			{
				if (menuItemSelecter != null)
				{
					menuItemSelecter.Enabled = ActiveInterface;
					_BSelect.Enabled = ActiveInterface;
				}
			}
			//Fin de la reactivation

			if (EvGestionBouton != null) EvGestionBouton(this, EventArgs.Empty);
		}

		/// <summary>
		/// Disables creation until the next GestionBouton, which re-enables it whenever
		/// modification is authorized.
		/// </summary>
		protected void DisableCreer()
		{
			if (_BCreer != null)
			{
				_BCreer.Enabled = false;
				if (menuItemCreate != null)
					menuItemCreate.Enabled = false;
			}
		}

		#region Appel des Bouton Avec menu Contextuels

		private void menuItemSupprimer_Click(object sender, EventArgs e)
		{
			if (_BSupprimer != null)
			{
				// InvokeOnClick raises the button's Click, so a menu choice runs exactly the same
				// handlers as the button, including the clearing of the pending multi-selection.
				InvokeOnClick(_BSupprimer, new EventArgs());
			}
		}
		private void menuItemSelecter_Click(object sender, EventArgs e)
		{
			if (_BSelect != null)
			{
				InvokeOnClick(_BSelect, new EventArgs());
			}
		}
		private void menuItemCreate_Click(object sender, EventArgs e)
		{
			if (_BCreer != null)
			{
				InvokeOnClick(_BCreer, new EventArgs());
			}
		}
		private void menuItemModifier_Click(object sender, EventArgs e)
		{
			if (_BModifier != null)
			{
				InvokeOnClick(_BModifier, new EventArgs());
			}
		}
		private void menuItemClone_Click(object sender, EventArgs e)
		{
			if (_BClone != null)
			{
				InvokeOnClick(_BClone, new EventArgs());
			}
		}
		private void menuItemRefrech_Click(object sender, EventArgs e)
		{
			// Makes the list take focus once the rebuild it starts has finished.
			ActiveFocus = true;
			GeneListe();
		}
		#endregion
		#region Generation de liste

		/// <summary>
		/// Focuses the list, repaints it at once and raises Enter, the same steps FinDeConstruction
		/// uses when ActiveFocus is set.
		/// </summary>
		protected void PBSelect()
		{
			this.Select();
			this.Update();
			OnEnter(System.EventArgs.Empty);
		}
		protected void PControlSelect()
		{
			// Gives focus back to the control remembered by PControlfocus before the rebuild.
			// Nothing happens when none was remembered or when it is the list itself.
			if ((_FocusControl != null) && (_FocusControl != this))
			{
				_FocusControl.Focus();
				_FocusControl.Select();
			}
		}
		/// <summary>
		/// Raises ApresConstructionListe and logs any exception thrown by a handler instead of
		/// letting it escape.
		/// </summary>
		protected void PApres()
		{
			try
			{
				if (ApresConstructionListe != null)
					ApresConstructionListe(this,
						new EventBrowseArgs(this.Items)
						);
			}
			catch (Exception e)
			{
				RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(e, 50331650, Name));
			}
		}
		public virtual void ThreadProc(Traitment Source, ProgressStats Stats)
		{
			// A build that waited in Restart for the last one while the browse closed starts after the close:
			// CloseBrowse has dropped the browse's traitment, and nothing is read for a closed browse.
			if (Source != _Traitment) return;
			// Build sequence: reset Sortie, fire ApresGenerationList, let ThreadStart fill
			// ItemsTrie and choose IndexDeSelection, then let AppelTraitement add to it, with
			// Source.CancelCheck between steps. A CancelException ends the build quietly. If
			// Sortie was set in the meantime by CancelClose, the UI is left untouched. Otherwise
			// FinDeConstruction shows the result on the UI thread, and the finally block resets
			// Sortie and ends the loading indication.
			try
			{
				if (_LongTime)
					this.UIInformLoading();
				// Cleared here so that a Sortie left over from an earlier cancel does not stop
				// this build.
				Sortie = false;

				// Reopens PGeneListe to new requests as soon as this build actually starts.
				_StartThread = false;
				// Selectionne d'abord la Ligne de sélection
				if (Selected >= 0 && Selected < Items.Count && _SelectReference == null)
				{
					_SelectReference = ChampDeReference;
				}
				// Totals are rebuilt from scratch on every build, so AddMonnaies calls during the
				// build never add to old sums.
				lock (_TotalMonnaie)
					_TotalMonnaie.Clear();

				// Construction des ligne de données
				BListViewItem IndexDeSelection = null;

				BListViewItemCollection ItemsTrie = new BListViewItemCollection();
				if (this.ApresGenerationList != null)
					ApresGenerationList(this, EventArgs.Empty);
				if (Source != null)
					Source.CancelCheck();
				if(ThreadStart!=null)
					ThreadStart(ref IndexDeSelection, ItemsTrie);
				if (Source != null)
					Source.CancelCheck();

				OnAppelTraitement(Source, Stats, ref IndexDeSelection, ItemsTrie);
				// Set by CancelClose when the browse is closing, in which case the collected rows
				// are dropped instead of being shown.
				if (Sortie) return;
				// From a worker thread the result must be applied through the main window's
				// Invoke, because FinDeConstruction changes controls. Called on the UI thread, it
				// runs directly.
				if (System.Threading.Thread.CurrentThread != _ThreadGraph)
					WindowsManager.Manager.MainWindow.Invoke(new ListeAvecBouton.ListDelegateOrder(this.FinDeConstruction),
						 new object[] { IndexDeSelection, ItemsTrie });
				else
					FinDeConstruction(ref IndexDeSelection, ItemsTrie);
			}
			catch (TemplateObjet.CancelException)
			{
			}
			finally
			{
				Sortie = false;

				if (_LongTime)
					this.UIInformLoaded();
			}
		}

		/// <summary>
		/// Runs on the thread started by GeneListe. The focus capture must run on the UI thread, so
		/// it is invoked there first. _StartThread then blocks new requests until ThreadProc
		/// starts. Nothing is started when the parent form is gone, and errors are logged instead
		/// of thrown.
		/// </summary>
		private void PGeneListe()
		{
			try
			{
				if (!_StartThread && !Params.DesignMode)
				{
					if (System.Threading.Thread.CurrentThread != _ThreadGraph)
						WindowsManager.Manager.MainWindow.Invoke(new System.Threading.ThreadStart(this.PControlfocus));
					else
						PControlfocus();
					_StartThread = true;
					if (_ParentForm == null || _ParentForm.IsDisposed) return;
					_Traitment.Restart(_ParentForm, -1);
				}
			}
			catch (Exception e)
			{
				RensarenLogs.logs.AddEntry(LogType.Error,
					new Exception(LoadPack.Translate("Erreur lors de la regénération du browse"), e));
			}
		}

		/// <summary>
		/// Gestion du focus pour pas voler les SetFocus, et des veleurs d'index/position pendant la mise a jour
		/// </summary>
		private void PControlfocus()
		{
			// Recherche du control qui a le focus

			if (ContainsFocus && AutoFocus)
			{
				// The child that holds focus is remembered only when it is not the list itself, so
				// that PControlSelect later returns focus to a neighbouring control after the
				// rebuild.
				ObnoTor.VForm VF = FindForm() as ObnoTor.VForm;
				if (VF != null)
				{
					_FocusControl = VF.GetChildFocus(this);
					if (_FocusControl == this) _FocusControl = null;
				}
			}
			else
			{
				_FocusControl = null;
			}
			// Reset each time so that setting AutoFocus to false only affects one rebuild.
			// EventAvantGesliste is raised after the focus has been captured.
			AutoFocus = true;
			if (EventAvantGesliste != null)
				EventAvantGesliste(this, EventArgs.Empty);
		}
		#endregion
		// Parametres
		#region Parametres
		/// <summary>
		/// Retourne ou definit le niveau de l'arbre de la ligne à sélectionner
		/// </summary>
		public int SelectNiveauTree
		{
			get { return _SelectNiveauTree; }
			set { _SelectNiveauTree = value; }
		}

		/// <summary>
		/// Retourne ou definit si le browse a une lecture active
		/// </summary>
		[Browsable(true)]
		[Description("Retourne ou définit le fait que les données soient automatiquement lues à l'ouverture de la fenêtre")]
		[DefaultValue(true)]
		[Category("ListeAvecBouton.Démarrage")]
		public bool ActiveLecture
		{
			get { return _ActiveLecture; }
			set { _ActiveLecture = value; }
		}

		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		/// <summary>
		/// Retourne la valeur de la clé selectionnée
		/// </summary>
		public virtual object ChampDeReference
		{
			// The key sits just past the last column: with 4 columns it is data[4], and data[5]
			// holds the quarantine flag. Gives null when no row is selected.
			get
			{
				if (_Selected >= 0 && _Selected < Items.Count)
				{
					return Items[_Selected].data[Columns.Count].donnee;
				}
				else return null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Retourne les valeurs des clé selectionnées
		/// </summary>
		public virtual object[] ChampsDeReference
		{
			// With multi-select, returns the raw keys of every selected item. Otherwise it returns
			// a one-element array holding the selected key converted to a string, or an empty
			// array when nothing is selected.
			get
			{
				object[] ValeursRef = null;
				if (_MultiSelect)
				{
					List<BListViewItem> ListeMulti = GetMultiSelect();
					ValeursRef = new object[ListeMulti.Count];
					int i = 0;
					foreach (BListViewItem Item in ListeMulti)
						ValeursRef[i++] = Item.data[Columns.Count].donnee;
				}
				else
				{
					if (_Selected >= 0 && _Selected < Items.Count)
						ValeursRef = new object[] { Items[_Selected].data[Columns.Count].donnee.ToString() };
					else
						ValeursRef = new object[0];
				}
				return ValeursRef;
			}
		}

		public virtual object GetChampDeReference(int Index)
		{
			// Gives null for an index outside the rows, like ChampDeReference.
			if (Index >= 0 && Index < Items.Count)
			{
				return Items[Index].data[Columns.Count].donnee;
			}
			else return null;
		}
		public virtual object GetChampDeReference(BListViewItem Item)
		{
			// Has no range or length check, unlike the index overload.
			return Item.data[Columns.Count].donnee;
		}
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Description("Retourne ou définit la valeur du champ de référence pour la ligne devant être sélectionnée")]
		/// <summary>
		/// Retourne la valeur du champ de sélection
		/// </summary>
		public virtual object SelectReference
		{
			get { return _SelectReference; }
			set { _SelectReference = value; }
		}

		[Browsable(true)]
		[Description("Retourne ou définit le bouton de sélection")]
		[Category("ListeAvecBouton.Bouton")]
		/// <summary>
		/// Retourne ou défini le fait que le bouton de selection soit activé
		/// </summary>
		public MelnoBex.VButton BSelect
		{
			get { return _BSelect; }
			set { _BSelect = value; }
		}

		[Description("Retourne ou définit le bouton de création")]
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		/// <summary>
		/// Retourne le bouton de création
		/// </summary>
		public MelnoBex.VButton BCreer
		{
			get { return _BCreer; }
			set { _BCreer = value; }
		}

		[Browsable(true)]
		[Description("Retourne ou définit le bouton de modification")]
		[Category("ListeAvecBouton.Bouton")]
		/// <summary>
		/// Retourne le bouton de modification
		/// </summary>
		public MelnoBex.VButton BModifier
		{
			get { return _BModifier; }
			set { _BModifier = value; }
		}

		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		[Description("Retoune ou définit le bouton de suppression")]
		/// <summary>
		/// Retourne le bouton de suppression
		/// </summary>
		public MelnoBex.VButton BSupprimer
		{
			get { return _BSupprimer; }
			set { _BSupprimer = value; }
		}

		[Description("Retoune ou définit le bouton de clônage")]
		[Browsable(true)]
		[Category("ListeAvecBouton.Bouton")]
		/// <summary>
		/// Retourne le bouton de clônage
		/// </summary>
		public MelnoBex.VButton BClone
		{
			get { return _BClone; }
			set { _BClone = value; }
		}

		[Category("ListeAvecBouton.Bouton")]
		[DefaultValue(CSTRights.NoRightsNeeded)]
		[Description("Retourne ou définit le droit de modification du browse")]
		[Browsable(true)]
		/// <summary>
		/// Retourne ou définit la classe de modification du browse
		/// </summary>
		public CSTRights Rights
		{
			get { return _Rights; }
			// Setting a right reapplies it to the buttons at once through GestionBouton.
			set
			{
				_Rights = value;
				GestionBouton();
			}
		}

		[DefaultValue(true)]
		[Description("Retourne ou définit si le browse autorise la modification des tables")]
		[Category("ListeAvecBouton.Bouton")]
		[Browsable(true)]
		/// <summary>
		/// Retourne ou défini si le browse autorise la modification des tables. Utilisé pour une fenêtre en consultation par exemple
		/// </summary>
		public bool AutorisationDeModification
		{
			get { return _AutorisationDeModification; }
			// The setter refreshes button states immediately. While Rights is set, the next
			// GestionBouton replaces this value with the user's right.
			set
			{
				_AutorisationDeModification = value;
				GestionBouton();
			}
		}

		[Browsable(true)]
		[Category("ListeAvecBouton.Bouton")]
		[Description("Retourne ou définit le type de la fenêtre de création/modification des éléments du browse")]
		/// <summary>
		/// Retourne ou définit le type de la fenêtre devant être chargée pour des opérations de saisies
		/// </summary>
		public string TypeFormSaisie
		{
			get { return _STypeFormSaisie; }
			set
			{
				_STypeFormSaisie = value;
				// An unknown type name gives null, which silently turns off all entry windows. The
				// parts share one assembly: a name given with its old part assembly is found there.
				_TypeFormSaisie = Type.GetType(value) ?? (string.IsNullOrEmpty(value) ? null : typeof(ListeAvecBouton).Assembly.GetType(value.Split(',')[0].Trim()));
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Informepour savoir si on a quitté le browse
		/// </summary>
		public bool Sortie
		{
			get { return _Sortie; }
			// Written under _MutexDeSorti because CancelClose on the UI thread and ThreadProc on
			// the worker both change it.
			set
			{
				lock (_MutexDeSorti)
					_Sortie = value;
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Active depuis le lancement du refresh la selection de l'item placé dans
		/// SelectReference
		/// </summary>
		public bool ActiveFocus
		{
			// Write-only. FinDeConstruction reads the field, acts on it once and clears it, so
			// each set focuses the list after one rebuild.
			set
			{
				// Mutex de sorti
				lock (_MutexSelect)
					_ActiveFocus = value;
			}
		}

		[DefaultValue(false)]
		[Description("Retourne ou définit si le browse ne rafraîchit la liste qu'une seule fois.")]
		[Browsable(true)]
		[Category("ListeAvecBouton.Browse")]
		//Paramettre utilise lors de la mise en place du threa
		/// <summary>
		/// Retourne ou défini si le browse génére la liste une seul fois
		/// </summary>
		public bool MonoLecture
		{
			get { return _MonoLecture; }
			// Setting it also clears _ControlMono, so the next GeneListe reads the data again even
			// if the list was already read once.
			set
			{
				_MonoLecture = value;
				_ControlMono = false;
			}
		}

		[Description("Retourne ou définit si le browse génére une colonne Quarantaine à droite de la colonne champ de référence")]
		[DefaultValue(true)]
		[Category("ListeAvecBouton.Browse")]
		[Browsable(true)]
		//Gestion de la quarantaine
		public virtual Boolean Quarantaine
		{
			get { return _Quarantaine; }
			set { _Quarantaine = value; }
		}
		#endregion
		// Fin Parametre
		#endregion
		// Fin properties

		#region Methodes 

		#region Appel des Maj

		/// <summary>
		/// Appel la regeneration de la liste
		/// </summary>
		public virtual void GeneListe()
		{
			// Any open cell-entry error is closed first. The condition is true unless the list is
			// mono-read and has already been read; it then marks the list as read. The parent form
			// is resolved here, on the calling thread, before PGeneListe runs on a new thread.
			CloseSaisieError();
			if (!Params.DesignMode)
			{
				if (!_MonoLecture || (_MonoLecture && !_ControlMono))
				{
					_ControlMono = true;
					_ParentForm = FindForm();
					if (_ParentForm == null || _ParentForm.IsDisposed) return;
					Thread UnThread = new Thread(new System.Threading.ThreadStart(PGeneListe));
					UnThread.Start();
				}
			}
		}

		/// <summary>
		/// Appel la generation de liste non thread
		/// </summary>
		public virtual void GeneListeNonThread(object ChampDeSelection)
		{
			CloseSaisieError();

			// The reference is stored before the build so ThreadProc keeps it instead of the
			// current selection, and FinDeConstruction can select that row.
			ActiveFocus = true;
			SelectReference = ChampDeSelection;
			GeneListeNonThread();
		}

		/// <summary>
		/// Synchronous rebuild: an inline editor that is shown is hidden first and reopened on the
		/// first cell afterwards. PControlfocus and ThreadProc run on the calling thread, so on the
		/// UI thread FinDeConstruction runs directly without Invoke. Errors are logged, not thrown.
		/// </summary>
		public virtual void GeneListeNonThread()
		{
			CloseSaisieError();
			if (!Params.DesignMode)
			{
				if (!_MonoLecture || (_MonoLecture && !_ControlMono))
				{
					bool tmp = ControlSaisies.Visible;
					if (tmp)
						ControlSaisies.SetVisibleFalse();
					
					_ControlMono = true;
					_ParentForm = FindForm();
					try
					{
						PControlfocus();
						ThreadProc(_Traitment, new ProgressStats());
					}
					catch (Exception e)
					{
						RensarenLogs.logs.AddEntry(LogType.Error, new Exception(LoadPack.Translate("Erreur lors de la regénération du browse"), e));
					}
					if(tmp) EditPremiereCase();
				}
			}
		}

		/// <summary>
		/// Appel la regeneration de la liste
		/// </summary>
		public virtual void GeneListe(object ChampDeSelection)
		{
			CloseSaisieError();
			ActiveFocus = true;
			// Same as GeneListeNonThread(object), but the rebuild runs through the threaded
			// GeneListe.
			SelectReference = ChampDeSelection;
			GeneListe();
		}
		#endregion
		#region Creation
		protected virtual void ClickCreation(object sender, EventArgs e)
		{
			try
			{
				// Errors from the creation path are logged, so a faulty entry window never escapes
				// the click.
				if (_BCreer != null)
				{
					AppelCreation(sender);
				}
			}
			catch (Exception ex)
			{
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}
		}

		public void AppelCreation(object sender)
		{
			// EventCreation can cancel or supply a BrowseContext. The entry type must implement
			// IBrowseRecordFormTemplate, and its window is owned by the list's form. When the
			// window closes, myBox_ApresParentReactivecreation decides what follows. LoadData with
			// an empty reference opens a blank record, and _FlagBuild is cleared to start a new
			// creation chain.
			BrowseEventDataArgs e = new BrowseEventDataArgs(false, "");
			if (EventCreation != null)
				EventCreation(sender, e);

			if ((!e.Cancel) && (_TypeFormSaisie != null))
			{
				IBrowseRecordFormTemplate Template;
				try
				{
					Template = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
					VForm MyBox = Template.CreateRecordWindow(FindForm());
					MyBox.Owner = FindForm();
					MyBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactivecreation);

					if (this.EventApresCreation != null)//on envoi l'evenement. 
						this.EventApresCreation(this, new EventRecord(Template));

					if (e.BrowseContext != null) Template.SetBrowseContext(e.BrowseContext);
					Template.LoadData("", false);
					_FlagBuild = false;
				}
				catch (Exception ex)
				{
					RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(ex, 33554454));
				}
			}
		}

		/// <summary>
		/// Three outcomes. A validated record with no request to create another rebuilds the list
		/// and selects it. A validated record with a request to create another stores its
		/// reference, reopens a creation window in again mode and skips the rebuild. A closed
		/// window without validation rebuilds on _RefBuild if the chain already saved records,
		/// otherwise it only refocuses and repaints. Example: A saved with "again", then B
		/// cancelled, gives a rebuild that selects A.
		/// </summary>
		private void myBox_ApresParentReactivecreation(object sender, EventArgs e)
		{
			try
			{
				IBrowseRecordFormTemplate recordTemplate = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
				if (recordTemplate.GetIfRecordValidated())
				{
					if (recordTemplate.GetIfWantToBeRecalled() == false)
					{
						if (this.EventApresValidation != null) this.EventApresValidation(this, new HandledEventArgs());

						ActiveFocus = true;

						GeneListe(recordTemplate.GetActiveReference());
					}
					else
					{
						//on rappelle la procedure de creation sans refresh de liste
						this._RefBuild = recordTemplate.GetActiveReference();
						BrowseEventDataArgs args = new BrowseEventDataArgs(false, "");
						if (EventCreation != null)
							EventCreation(sender, args);

						if ((!args.Cancel) && (_TypeFormSaisie != null))
						{
							IBrowseRecordFormTemplate Template;
							try
							{
								Template = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
								VForm MyBox = Template.CreateRecordWindow(FindForm());
								MyBox.Owner = FindForm();
								MyBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactivecreation);

								if (this.EventApresCreation != null)//on envoi l'evenement avant. 
									this.EventApresCreation(this, new EventRecord(Template));

								if (args.BrowseContext != null) Template.SetBrowseContext(args.BrowseContext);
								Template.SetAgainFlag(true);
								Template.LoadData("", false);
								_FlagBuild = true;
							}
							catch (Exception ex)
							{
								RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(ex, 33554454));
							}
						}
					}
				}
				else
				{
					if (_FlagBuild)
					{
						if (this.EventApresValidation != null) this.EventApresValidation(this, new HandledEventArgs());

						ActiveFocus = true;

						GeneListe(this._RefBuild);
					}
					else
					{
						Select();
						Refresh();
					}
				}
			}
			catch (Exception ex)
			{
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}
		}
		#endregion
		#region Modification
		/// <summary>
		/// Indique si l'id est la refererence ou pas dans la cas d'un browse multi-table
		/// </summary>
		protected virtual bool IsReference()
		{
			return true;
		}
		/// <summary>
		/// Needs a selected row, the modify button and IsReference. Rows in quarantine are refused
		/// with a message. The pending multi-selection is built once per user click, and _Selected
		/// is moved to its first item. Rows refused by EventCanModif are skipped. EventModification
		/// receives all selected keys and can cancel. The window opens in again mode while more
		/// than one row is pending. Any failure clears the pending list so the next click starts
		/// fresh.
		/// </summary>
		protected virtual void ClickModification(object sender, EventArgs e)
		{
			try
			{
				if (_BModifier != null && Items.Count > 0 && _Selected >= 0 && _Selected < Items.Count && IsReference())
				{
					try
					{
						if (Quarantaine && Convert.ToString(Items[_Selected].data[Columns.Count + 1].donnee) != "0")
						{
							MessageBox.Show(FindForm(), LoadPack.Translate("Il n'est pas possible de modifier des données en quarantaine"), LoadPack.Translate("Demande impossible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}
					catch { }
					// Vérification de la sélection
					if (_TempsListeMulti == null) _TempsListeMulti = GetMultiSelect();
					if (_TempsListeMulti.Count != 0 && _MultiSelect)
					{
						_Selected = Items.IndexOf(_TempsListeMulti[0]);
					}
					// Fin de la vérification de la sélection


					if (EventCanModif != null)
					{
						EventCanModifEventArgs CMEA = new EventCanModifEventArgs();
						CMEA.Ligne = _Selected;
						EventCanModif(this, CMEA);
						if (!CMEA.CanModify)
						{
							// Example: pending [r3, r7] and r3 refused gives pending [r7],
							// _Selected on r7, and a recursive call. If r7 is also refused, the
							// list is cleared and nothing opens.
							_TempsListeMulti.Remove(Items[_Selected]);
							if (_TempsListeMulti.Count > 0)
							{
								_Selected = Items.IndexOf(_TempsListeMulti[0]);
								ClickModification(this, e); // appel récursif
							}
							else
								_TempsListeMulti = null;
							return;
						}
					}

					SelectReference = ChampDeReference;
					BrowseEventDataArgs args = new BrowseEventDataArgs(false, ChampsDeReference);
					if (EventModification != null)
						EventModification(sender, args);

					if ((!args.Cancel) && (_TypeFormSaisie != null))
					{
						IBrowseRecordFormTemplate Template;
						try
						{
							Template = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
							VForm MyBox = Template.CreateRecordWindow(FindForm());
							MyBox.Owner = FindForm();
							MyBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactive);

							if (this.EventApresModification != null)//on envoi l'evenement avant. 
								this.EventApresModification(this, new EventRecord(Template));

							if (args.BrowseContext != null) Template.SetBrowseContext(args.BrowseContext);

							if (_TempsListeMulti.Count > 1 && _MultiSelect)
							{
								Template.SetAgainFlag(true);
							}

							Template.LoadData(SelectReference, false);
						}
						catch (Exception ex)
						{
							_TempsListeMulti = null;
							RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(ex, 33554455));
						}
					}
					else
						_TempsListeMulti = null;
				}
			}
			catch (Exception ex)
			{
				_TempsListeMulti = null;
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}
		}

		/// <summary>
		/// The chain ends when the window does not ask to be recalled, when multi-select is off, or
		/// when no row is left. It then rebuilds if any record in the chain was validated,
		/// otherwise it only refocuses. Otherwise the current row is removed and the next is
		/// opened. A validation is kept in _ValideModif, so validating the first row and cancelling
		/// the rest still rebuilds the list at the end. Both ends clear the flag and the list and
		/// announce the selection.
		/// </summary>
		private void myBox_ApresParentReactive(object sender, EventArgs e)
		{
			try
			{
				IBrowseRecordFormTemplate recordTemplate = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
				if (!recordTemplate.GetIfWantToBeRecalled() || !_MultiSelect || (_TempsListeMulti != null && _TempsListeMulti.Count == 0))
				{
					if (recordTemplate.GetIfRecordValidated() || _ValideModif)
					{
						if (this.EventApresValidation != null) this.EventApresValidation(this, new HandledEventArgs());

						ActiveFocus = true;

						GeneListe(recordTemplate.GetActiveReference());
					}
					else
					{
						Select();
						Refresh();
					}
					_ValideModif = false;
					_TempsListeMulti = null;
					AnnounceNewSelection();
				}
				else
				{
					if (recordTemplate.GetIfRecordValidated())
					{
						_ValideModif = true;
					}

					if (_TempsListeMulti != null) _TempsListeMulti.Remove(Items[_Selected]);
					if (_TempsListeMulti != null && _TempsListeMulti.Count > 0)
					{
						_Selected = Items.IndexOf(_TempsListeMulti[0]);
						ClickModification(this, e);//on relance la modif
					}
					else
					{
						//on refresh 
						if (recordTemplate.GetIfRecordValidated() || _ValideModif)
						{
							if (this.EventApresValidation != null) this.EventApresValidation(this, new HandledEventArgs());

							ActiveFocus = true;

							GeneListe(recordTemplate.GetActiveReference());
						}
						else
						{
							Select();
							Refresh();
						}
						_ValideModif = false;
						_TempsListeMulti = null;
						AnnounceNewSelection();
					}

				}
			}
			catch (Exception ex)
			{
				_TempsListeMulti = null;
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}

		}
		#endregion
		#region Clone
		// Appel Clone
		protected virtual void ClickClone(object sender, EventArgs e)
		{
			// Same flow as ClickModification, using EventClone, EventApresClone and the clone
			// close handler. LoadData receives true as its second argument instead of false.
			try
			{
				if (_BClone != null && Items.Count > 0 && _Selected >= 0 && _Selected < Items.Count && IsReference())
				{
					try
					{
						if (Quarantaine && Convert.ToString(Items[_Selected].data[Columns.Count + 1].donnee) != "0")
						{
							MessageBox.Show(FindForm(), LoadPack.Translate("Il n'est pas possible de clôner des données en quarantaine"), LoadPack.Translate("Demande impossible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}
					catch { }
					// Vérification de la sélection
					if (_TempsListeMulti == null) _TempsListeMulti = GetMultiSelect();
					if (_TempsListeMulti.Count != 0 && _MultiSelect)
					{
						_Selected = Items.IndexOf(_TempsListeMulti[0]);
					}
					// Fin de la vérification de la sélection


					if (EventCanModif != null)
					{
						EventCanModifEventArgs CMEA = new EventCanModifEventArgs();
						CMEA.Ligne = _Selected;
						EventCanModif(this, CMEA);
						if (!CMEA.CanModify)
						{
							_TempsListeMulti.Remove(Items[_Selected]);
							if (_TempsListeMulti.Count > 0)
							{
								_Selected = Items.IndexOf(_TempsListeMulti[0]);
								ClickClone(this, e); // appel récursif
							}
							else
								_TempsListeMulti = null;
							return;
						}
					}

					SelectReference = ChampDeReference;
					BrowseEventDataArgs args = new BrowseEventDataArgs(false, ChampsDeReference);
					if (EventClone != null)
						EventClone(sender, args);

					if ((!args.Cancel) && (_TypeFormSaisie != null))
					{
						IBrowseRecordFormTemplate Template;
						try
						{
							Template = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
							VForm MyBox = Template.CreateRecordWindow(FindForm());
							MyBox.Owner = FindForm();
							MyBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactiveClone);

							if (this.EventApresClone != null)//on envoi l'evenement avant. 
								this.EventApresClone(this, new EventRecord(Template));

							if (args.BrowseContext != null) Template.SetBrowseContext(args.BrowseContext);

							if (_TempsListeMulti.Count > 1 && _MultiSelect)
							{
								Template.SetAgainFlag(true);
							}

							Template.LoadData(SelectReference, true);
						}
						catch (Exception ex)
						{
							_TempsListeMulti = null;
							RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(ex, 33554455));
						}
					}
					else
						_TempsListeMulti = null;
				}
			}
			catch (Exception ex)
			{
				_TempsListeMulti = null;
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}
		}
		/// <summary>
		/// Same chaining rules as the modification close handler, but it restarts ClickClone for
		/// the next pending row.
		/// </summary>
		private void myBox_ApresParentReactiveClone(object sender, EventArgs e)
		{
			try
			{
				IBrowseRecordFormTemplate recordTemplate = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
				if (!recordTemplate.GetIfWantToBeRecalled() || !_MultiSelect || (_TempsListeMulti != null && _TempsListeMulti.Count == 0))
				{
					if (recordTemplate.GetIfRecordValidated() || _ValideModif)
					{
						if (this.EventApresValidation != null) this.EventApresValidation(this, new HandledEventArgs());

						ActiveFocus = true;

						GeneListe(recordTemplate.GetActiveReference());
					}
					else
					{
						Select();
						Refresh();
					}
					_ValideModif = false;
					_TempsListeMulti = null;
					AnnounceNewSelection();
				}
				else
				{
					if (recordTemplate.GetIfRecordValidated())
					{
						_ValideModif = true;
					}

					if (_TempsListeMulti != null) _TempsListeMulti.Remove(Items[_Selected]);
					if (_TempsListeMulti != null && _TempsListeMulti.Count > 0)
					{
						_Selected = Items.IndexOf(_TempsListeMulti[0]);
						ClickClone(this, e);//on relance la modif
					}
					else
					{
						//on refresh 
						if (recordTemplate.GetIfRecordValidated() || _ValideModif)
						{
							if (this.EventApresValidation != null) this.EventApresValidation(this, new HandledEventArgs());

							ActiveFocus = true;

							GeneListe(recordTemplate.GetActiveReference());
						}
						else
						{
							Select();
							Refresh();
						}
						_ValideModif = false;
						_TempsListeMulti = null;
						AnnounceNewSelection();
					}

				}
			}
			catch (Exception ex)
			{
				_TempsListeMulti = null;
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}

		}
		#endregion
		#region Suppression
		protected virtual void ClickSuppression(object sender, EventArgs e)
		{
			// Needs a selected row, the delete button and IsReference, and
			// EvAvantDemandeSuppression can cancel first. The confirmation defaults to No and uses
			// the multi-row text when more than one row is selected. Keys and quarantine values of
			// every selected row go to EventSuppression, then to the entry template's
			// DeleteRecord, with RefreshAfterDelete as the completion callback. Answering No just
			// refocuses the list.
			try
			{
				if (_BSupprimer != null && Items.Count > 0 && _Selected >= 0 && _Selected < Items.Count && IsReference())
				{
					CancelEventArgs Cancel = new CancelEventArgs();
					if (this.EvAvantDemandeSuppression != null)
						this.EvAvantDemandeSuppression(this, Cancel);

					if (Cancel.Cancel == true) return;
					List<BListViewItem> ListeMulti = GetMultiSelect();
					String tmpMessage = MessageSuppression(ListeMulti.Count > 1);

					if (MessageBox.Show(FindForm(), tmpMessage, LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						Object[] ChampsRef = new Object[ListeMulti.Count];
						Object[] Quarantaine = new Object[ListeMulti.Count];
						for (int i = 0; i < ListeMulti.Count; i++)
						{
							ChampsRef[i] = GetChampDeReference(ListeMulti[i]);
							Quarantaine[i] = ChampDeQuarantaine(ListeMulti[i]);
						}
						BrowseEventDataArgs args = new BrowseEventDataArgs(false, ChampsRef, Quarantaine);
						if (EventSuppression != null)
						{
							EventSuppression(sender, args);
						}

						if ((!args.Cancel) && (_TypeFormSaisie != null))
						{
							try
							{
								IBrowseRecordFormTemplate Template = Activator.CreateInstance(_TypeFormSaisie) as IBrowseRecordFormTemplate;
								VForm Box = Template.CreateRecordWindow(FindForm());
								// The window is given an owner only when the template returned
								// one.
								if (Box != null) Box.Owner = FindForm();

								if (this.EventApresSuppression != null)//on envoi l'evenement avant. 
									this.EventApresSuppression(this, new EventRecord(Template));

								if (args.BrowseContext != null) Template.SetBrowseContext(args.BrowseContext);
								Template.DeleteRecord(ChampsRef, Quarantaine, new System.EventHandler(RefreshAfterDelete));
							}
							catch (SystemException se)
							{
								RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(se, 33554456));
							}
						}
					}
					else
						this.Select();
				}
			}
			catch (Exception ex)
			{
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}
		}

		public virtual void RefreshAfterDelete(Object Source, EventArgs args)
		{
			// Picks the row to select after the rebuild: the previous one when the last row was
			// deleted, else the next one. Example: of 5 rows, deleting index 4 selects index 3 and
			// deleting index 1 selects index 2, through its key. _Selected is cleared so no stale
			// index survives the rebuild.
			if (this.EventApresValidation != null) this.EventApresValidation(this, new HandledEventArgs());

			int thisIndex = _Selected;
			if (_Selected == _Items.Count - 1)
				thisIndex--; //on est sur le dernier élément
			else
				thisIndex++;

			_Selected = -1;
			ActiveFocus = true;
			GeneListe(retourneRef(thisIndex));
		}

		protected object retourneRef(int index)
		{
		 	// Value-type keys are returned as strings and reference-type keys as they are. An
		 	// empty string comes back when there are no rows, the index is negative, or the row
		 	// has no key slot.
		 	if (_Items.Count > 0 && index >= 0)
			{
				if (_Items[index].data.Length > _Columns.Count)
				{
					if (_Items[index].data[_Columns.Count].donnee.GetType().IsValueType)
					{
						return _Items[index].data[_Columns.Count].donnee.ToString();
					}
					else
					{
						return _Items[index].data[_Columns.Count].donnee;
					}
				}
				else
					return "";
			}
			else return "";
		}
		#endregion


		#region Selection
		/// <summary>
		/// Selectionne un enregistement
		/// </summary>
		protected virtual void ClickSelection(object sender, EventArgs e)
		{
			try
			{
				// Nothing happens unless EventSelection has a subscriber. EventAvantSelection and
				// EventSelection share one args object, so either can cancel. Without a cancel the
				// hosting form closes, which makes the list usable as a picker.
				if (this.EventSelection != null && this._BSelect != null && this.Items.Count > 0 && this._Selected >= 0 && this._Selected < this.Items.Count)
				{
					BrowseEventDataArgs args = new BrowseEventDataArgs(false, ChampsDeReference);
					if (EventAvantSelection != null)
						EventAvantSelection(sender, args);

					if (EventSelection != null)
						EventSelection(sender, args);

					if (!args.Cancel)
					{
						if (this.FindForm() != null)
							this.FindForm().Close();
					}
				}
			}
			catch (Exception ex)
			{
				RensarenLogs.logs.AddEntry(LogType.Error, ex);
			}
		}

		#endregion

		protected virtual string MessageSuppression(bool Multi)
		{
			// Virtual so a derived list can word its own confirmation text.
			if (Multi)
				return LoadPack.Translate("[Attention multi-suppression demandée]\nVous allez supprimer des enregistrements. Souhaitez-vous continuer?");
			else
				return LoadPack.Translate("Vous allez supprimer un enregistrement. Souhaitez-vous continuer?");
		}

		/// <summary>
		/// Designer setup: 12x16 header images, a normal style and a quarantine style (GhostWhite
		/// with strikeout font) added to StyleCase in that order, and the header, column-move,
		/// selection, double-click and key events wired to this class.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.EnteteList = new System.Windows.Forms.ImageList(this.components);
			this.StyleNormal = new Listes.BStyle();
			this.StyleQuarantaineNormal = new Listes.BStyle();
			this.SuspendLayout();
			// 
			// EnteteList
			// 
			this.EnteteList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.EnteteList.ImageSize = new System.Drawing.Size(12, 16);
			this.EnteteList.TransparentColor = System.Drawing.Color.White;
			// 
			// StyleNormal
			// 
			this.StyleNormal.BackColor = System.Drawing.Color.White;
			this.StyleNormal.CadreColor = System.Drawing.Color.Black;
			this.StyleNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StyleNormal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.StyleNormal.IconPackImg = null;
			this.StyleNormal.IconSize = 32;
			this.StyleNormal.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.StyleNormal.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StyleNormal.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// StyleQuarantaineNormal
			// 
			this.StyleQuarantaineNormal.BackColor = System.Drawing.Color.GhostWhite;
			this.StyleQuarantaineNormal.CadreColor = System.Drawing.Color.Black;
			this.StyleQuarantaineNormal.EcritureStyleDefaut = false;
			this.StyleQuarantaineNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StyleQuarantaineNormal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.StyleQuarantaineNormal.IconPackImg = null;
			this.StyleQuarantaineNormal.IconSize = 32;
			this.StyleQuarantaineNormal.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.StyleQuarantaineNormal.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StyleQuarantaineNormal.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// BListView
			// 
			this.StyleCase.AddRange(new Listes.BStyle[] {
            this.StyleNormal,
            this.StyleQuarantaineNormal});
			this.HeaderClickColumn += new Listes.BListView.PHeaderClickColumn(this.ListeAvecBouton_HeaderClickColumn);
			this.ChangeColonneDePlace += new Listes.BListView.PChangeColonneDePlace(this.ListeAvecBouton_ChangeColonneDePlace);
			this.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.ListeAvecBouton_SelectedIndexChanged);
			this.DoubleClick += new System.EventHandler(this.ListeAvecBouton_DoubleClick);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListeAvecBouton_KeyUp);
			this.ResumeLayout(false);

		}
		protected override void VBrowse_Load(object sender, EventArgs e)
		{
			base.VBrowse_Load(sender, e);
			// Automatic read at load, with focus on the list afterwards, unless ActiveLecture is
			// off or in design mode.
			if (_ActiveLecture && !Params.DesignMode)
			{
				ActiveFocus = true;
				GeneListe();
			}
		}
		/// <summary>
		/// Navigation sur le Dp
		/// </summary>
		protected override void VBrowse_Closed(object sender, EventArgs e)
		{
			if (!Params.DesignMode)
			{
				CloseBrowse(sender, e);
			}
		}
		protected virtual void CloseBrowse(object sender, EventArgs e)
		{
			// Cancels any build in progress and drops the Traitment and parent form. The null
			// check makes a second close skip this part. The base close always runs afterwards.
			if (_Traitment != null)
			{
				CancelClose();
				// Break the refrence cyle to save some WinSouc
				EventCreation = null;
				EventModification = null;
				EventSuppression = null;
				EventSelection = null;

				_Traitment = null;
				_ParentForm = null;
			}
			base.VBrowse_Closed(sender, e);
		}
		private void ListeAvecBouton_HeaderClickColumn(Object sender, int Index)
		{
			if (Columns[Index].AutoTrie && !Columns[Index].NonVisible)
			{
				// Sort icon cycle: ImageIndex -1 becomes 0 (down), 0 becomes 1 (up), and 1 wraps
				// to -1 (no sort). The selected item is found again by reference after sorting, so
				// the same row stays selected, and the layout is saved.
				int c = Columns[Index].ImageIndex + 1;
				if (c > 1) c = -1;
				Columns[Index].ImageIndex = c;
				BListViewItem Item = null;
				if (_Selected >= 0 && _Selected < Items.Count)
				{
					Item = _Items[_Selected];
				}
				if(DoitOnTrier())
				{
					IComparer reverser = new BListView.myReverserClass(this);
					_Items.Sort(reverser);
				}
				if (Item != null) Selected = _Items.IndexOf(Item);
				this.SauveBrowse();
			}
		}

		private void ListeAvecBouton_ChangeColonneDePlace(Object sender, EventArgsColonneChange e)
		{
			// Only reacts when a sorted column moves. Example: sorted columns 2 and 5 now appear
			// as [5, 2] against the saved [2, 5], so the sort priority changed and the rows are
			// re-sorted. Moving an unsorted column changes nothing.
			if (Columns[e.Colonne].ImageIndex != -1)
			{
				bool tmp = false;
				int compteur = 0;
				if (Columns.Count > 0)
				{
					if (_Sauvlistorder == null || _Sauvlistorder.Length != Columns.Count)
					{
						_Sauvlistorder = new int[Columns.Count];
					}
					for (int i = 0; i < Columns.Count; i++)
					{
						BColumnHeader bch = Columns[i];
						if (bch.ImageIndex != -1)
						{
							if (_Sauvlistorder[compteur] != bch.Index)
								tmp = true;
							_Sauvlistorder[compteur] = bch.Index;
							compteur++;
						}
					}
					for (; compteur < Columns.Count; compteur++)
						_Sauvlistorder[compteur] = 0;
				}

				if (tmp)
				{
					if (DoitOnTrier())
					{
						IComparer reverser = new BListView.myReverserClass(this);
						_Items.Sort(reverser);
					}
				}
			}
		}

		private void ListeAvecBouton_DoubleClick(object sender, EventArgs e)
		{
			// Nothing happens when _BMouseEnter is set. Otherwise an enabled select button wins,
			// and modify is used as fallback.
			if (!_BMouseEnter)
			{
				if (_BSelect != null)
				{
					if (_BSelect.Enabled)
					{
						_BSelect.PerformClick();
					}
					else if (_BModifier != null && _BModifier.Enabled)
					{
						_BModifier.PerformClick();
					}
				}
				else
					if (_BModifier != null && _BModifier.Enabled)
				{
					_BModifier.PerformClick();
				}
			}
		}

		private void ListeAvecBouton_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Button states first, then the total line shows, for each auto-total currency column,
			// the total of the selected row's currency. Example: row [12.50, "EUR"] with totals
			// {EUR: 100, USD: 40} shows [100, "EUR"], and a currency with no total shows 0.
			// Without a valid selection the currency totals are cleared.
			GestionBouton();

			if (LigneTotal)
			{
				if (SelectValide())
				{
					foreach (Object obj in _Columns)
					{
						BColumnHeader Bela = (BColumnHeader)obj;
						if (Bela.FormatChamp == ColumnCasing.ProcMonnaies && Bela.AutoTotal)
						{
							lock (_TotalMonnaie)
							{
								object[] Monnaie = (Object[])this._Items[this._Selected].data[Bela.Index].donnee;
								if (this._TotalMonnaie.ContainsKey(Bela.Index))
									if (this._TotalMonnaie[Bela.Index].ContainsKey((string)Monnaie[1]))
										donneeTotal.data[Bela.Index].Donnee = new object[] { _TotalMonnaie[Bela.Index][(string)Monnaie[1]], Monnaie[1] };
									else
										donneeTotal.data[Bela.Index].Donnee = new object[] { (decimal)(0), Monnaie[1] };
								else
									donneeTotal.data[Bela.Index].Donnee = new object[] { (decimal)(0), Monnaie[1] };
								CalculToolTipMonnaies(Bela);
							}
						}
					}
				}
				else
				{
					foreach (Object obj in _Columns)
					{
						BColumnHeader Bela = (BColumnHeader)obj;
						if (Bela.FormatChamp == ColumnCasing.ProcMonnaies)
						{
							this.donneeTotal.data[Bela.Index].Donnee = null;
							lock (_TotalMonnaie)
								CalculToolTipMonnaies(Bela);
						}
					}
				}
			}
			AffecteToolTipMacroColonne();
		}
		/// <summary>
		/// The tooltip lists each currency total on its own line, but only when the column holds
		/// more than one currency. Otherwise it is set to an empty string. Callers hold the
		/// _TotalMonnaie lock.
		/// </summary>
		private void CalculToolTipMonnaies(BColumnHeader b)
		{
			StringBuilder St = new StringBuilder();
			if (_TotalMonnaie.ContainsKey(b.Index))
			{
				if (_TotalMonnaie[b.Index].Count > 1)
				{
					foreach (KeyValuePair<string, decimal> kvp in _TotalMonnaie[b.Index])
					{
						if (St.Length != 0) St.Append("\n");
						St.Append(ProcedureFormatage.PPrix(Parametre.CurrentUser.Params, kvp.Value, kvp.Key));
					}
				}
			}
			b.IInfoToolTip = St.ToString();
		}

		/// <summary>
		/// Runs on the UI thread with the collected rows. OrderList places them and the selection,
		/// and ApresConstructionListe errors are logged. The pending reference is then reset,
		/// buttons refreshed and the selection made visible. Focus is taken only when ActiveFocus
		/// was set, and that flag is consumed here.
		/// </summary>
		public virtual void FinDeConstruction(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
		{
			// Et on affiche le tout
			try
			{
				if (Columns == null) return;
				OrderList(ref IndexDeSelection, ItemsTrie, false);

				// Envoi de l'evenement apres construction
				try
				{
					if (this.ApresConstructionListe != null)
						this.ApresConstructionListe(this, new EventBrowseArgs(Items));
				}
				catch (Exception ex)
				{
					RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(ex, 50331650, Name));
				}

				_SelectReference = "";
				GestionBouton();
				// Assure la visualisation d'un item
				EnsureVisible(_Selected);

				// Selectionne le composant si besoin est
				if (_ActiveFocus)
				{
					// Cleared through the property so the write happens under _MutexSelect, the
					// same lock the setters use.
					ActiveFocus = false;
					this.Select();
					this.Update();
					OnEnter(System.EventArgs.Empty);
				}

				// Focus sur le bon control
				PControlSelect();
				AnnounceNewSelection();
			}
			catch (Exception e)
			{
				RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(e, 16777345));
			}
		}


		protected override void MBrowse_Popup()
		{
			// Copies each button's current enabled state to its menu item whenever the popup
			// opens, so the menu matches buttons changed outside GestionBouton.
			base.MBrowse_Popup();
			if (menuItemCreate != null && _BCreer != null) menuItemCreate.Enabled = _BCreer.Enabled;
			if (menuItemModifier != null && _BModifier != null) menuItemModifier.Enabled = _BModifier.Enabled;
			if (menuItemClone != null && _BClone != null) menuItemClone.Enabled = _BClone.Enabled;
			if (menuItemSelecter != null && _BSelect != null) menuItemSelecter.Enabled = _BSelect.Enabled;
			if (menuItemSupprimer != null && _BSupprimer != null) menuItemSupprimer.Enabled = _BSupprimer.Enabled;
		}

		/// <summary>
		/// Inverse le status de quarantaine de l'index
		/// </summary>
		public void InverseQuarantaine(int Index)
		{
			// Toggles the flag stored just after the key between "0" and "1" and sets every
			// visible cell's Apparence to match. Rows without a flag slot and lists with
			// quarantine off are left unchanged.
			if (Items.Count > 0 && Index >= 0 && Quarantaine)
			{
				if (Items[Index].data.Length > Columns.Count + 1)
				{
					if (Items[Index].data[Columns.Count + 1].Text.Trim() == "0")
					{
						Items[Index].data[Columns.Count + 1].Text = "1";
						for (int i = 0; i < Columns.Count; i++)
						{
							Items[Index].data[i].Apparence = 1;
						}
					}
					else
					{
						Items[Index].data[Columns.Count + 1].Text = "0";
						for (int i = 0; i < Columns.Count; i++)
						{
							Items[Index].data[i].Apparence = 0;
						}
					}
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Annule la liste pour fermeture du dp
		/// </summary>
		public virtual void CancelClose()
		{
			// Sortie stops ThreadProc before it touches the UI, and the Traitment cancel is
			// checked by the CancelCheck calls between build steps.
			if (!Params.DesignMode)
			{
				Sortie = true;
				_Traitment.Cancel();
			}
		}

		public int IndexReference(string No_Interne)
		{
			// Linear search comparing each key, cast to string, with the given value. Gives -1
			// when no row matches, which SetSelected passes on to Selected as is.
			for (int i = 0; i < Items.Count; i++)
			{
				if (No_Interne == (string)GetChampDeReference(i))
				{
					return i;
				}
			}
			return -1;
		}
		public void SetSelected(string No_Interne)
		{
			Selected = IndexReference(No_Interne);
		}
		/// <summary>
		/// Retourne les clés selectionnées
		/// </summary>
		public string[] GetSelectedNoInterne()
		{
			return GetSelectedNoInterne(false);
		}
		/// <summary>
		/// Retourne les clés selectionnées
		/// </summary>
		public string[] GetSelectedNoInterne(bool OnlyChecked)
		{
			// With multi-select, OnlyChecked chooses the checked items instead of the selected
			// ones. Keys are returned as strings, as one element for a single selection, or as an
			// empty array when nothing is selected.
			string[] ValeursRef = null;
			if (_MultiSelect)
			{
				List<BListViewItem> ListeMulti;
				if (OnlyChecked)
					ListeMulti = GetMultiSelectCheck();
				else
					ListeMulti = GetMultiSelect();

				ValeursRef = new string[ListeMulti.Count];
				int i = 0;
				foreach (BListViewItem Item in ListeMulti)
					ValeursRef[i++] = Item.data[Columns.Count].donnee.ToString();
			}
			else
			{
				if (_Selected >= 0 && _Selected < Items.Count)
					ValeursRef = new string[] { Items[_Selected].data[Columns.Count].donnee.ToString() };
				else
					ValeursRef = new string[0];
			}
			return ValeursRef;
		}
		/// <summary>
		/// Retourne les valeurs de la colonne ColIndex selectionnées
		/// </summary>
		public string[] GetSelectedColumnStringValue(int ColIndex)
		{
			// Convert.ToString turns null and DBNull cells into empty strings. ColIndex is used as
			// a raw data index, so it can also reach the key slot.
			string[] Valeurs = null;
			if (_MultiSelect)
			{
				List<BListViewItem> ListeMulti = GetMultiSelect();
				Valeurs = new string[ListeMulti.Count];
				int i = 0;
				foreach (BListViewItem Item in ListeMulti)
					Valeurs[i++] = Convert.ToString(Item.data[ColIndex].donnee);
			}
			else
			{
				if (_Selected >= 0 && _Selected < Items.Count)
					Valeurs = new string[] { Convert.ToString(Items[_Selected].data[ColIndex].donnee) };
				else
					Valeurs = new string[0];
			}
			return Valeurs;
		}

		/// <summary>
		/// Retourne les valeurs de la colonne ColIndex selectionnées
		/// </summary>
		public object[] GetSelectedColumnValue(int ColIndex)
		{
			// Same selection rules as the string version, but the cell values are returned
			// unconverted.
			object[] Valeurs = null;
			if (_MultiSelect)
			{
				List<BListViewItem> ListeMulti = GetMultiSelect();
				Valeurs = new object[ListeMulti.Count];
				int i = 0;
				foreach (BListViewItem Item in ListeMulti)
					Valeurs[i++] = Item.data[ColIndex].donnee;
			}
			else
			{
				if (_Selected >= 0 && _Selected < Items.Count)
					Valeurs = new object[] { Items[_Selected].data[ColIndex].donnee };
				else
					Valeurs = new object[0];
			}
			return Valeurs;
		}
		#region Prise en main des taches asynchrones
		protected void OnAppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
		{
			// Passes the ref selection item through, so a handler's choice of row reaches
			// FinDeConstruction.
			if (AppelTraitement != null)
				AppelTraitement (Source,  Stats,  ref IndexDeSelection,  Items);
		}

		#endregion


		public void ControlMono()
		{
			// Marks the list as already read, so a mono-read list skips its next GeneListe.
			_ControlMono = true;
		}
		/// <summary>
		/// Cree une colonne aux bonnes proportions
		/// </summary>
		public BColumnHeader CreateColTaille()
		{
			// Fonts and default width come from the current user's theme and behaviour settings.
			// Since FormatChamp is set to ProcGT just above, the alignment test takes the
			// left-aligned branch.
			BColumnHeader Bch = new BColumnHeader();
			if (Parametre.CurrentUser.Params.Theme.ParamsFontEntete != null) Bch.Font = new Font(Parametre.CurrentUser.Params.Theme.ParamsFontEntete, FontStyle.Regular);
			if (Parametre.CurrentUser.Params.Theme.ParamsFontLigne != null) Bch.ColFont = new Font(Parametre.CurrentUser.Params.Theme.ParamsFontLigne, FontStyle.Regular);
			Bch.Text = "";
			Bch.Width = Parametre.CurrentUser.Params.Comportement.TailleDefaut;
			Bch.FormatChamp = ColumnCasing.ProcGT;
			if (Bch.FormatChamp == ColumnCasing.Entier || Bch.FormatChamp == ColumnCasing.Numeric || Bch.FormatChamp == ColumnCasing.Entier0 || Bch.FormatChamp == ColumnCasing.Numeric0 || Bch.FormatChamp == ColumnCasing.Monetaire || Bch.FormatChamp == ColumnCasing.ProcMonnaies)
				Bch.ColAlign = ContentAlignment.MiddleRight;
			else
			{
				Bch.ColAlign = ContentAlignment.MiddleLeft;
			}
			Bch.procStyle = null;
			Bch.AutoTrie = false;
			return Bch;
		}

		/// <summary>
		/// Retourne les differentes colonnes pour une grille des bonnes tailles
		/// par defaut
		/// </summary>
		public BColumnHeader[] ColonnesDeGrille()
		{
			return ColonnesDeGrille(0);
		}
		/// <summary>
		/// Retourne les differentes colonnes pour une grille des bonnes tailles
		/// par defaut
		/// </summary>
		public BColumnHeader[] ColonnesDeGrille(int PlusTaille)
		{
			// Builds NombreMaxTaille columns, each with width and saved width TailleDefaut plus
			// PlusTaille. Example: TailleDefaut 60 and PlusTaille 20 give columns 80 wide.
			BColumnHeader[] Colomnes = new BColumnHeader[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
			for (int i = 0; i < Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
			{
				Colomnes[i] = CreateColTaille();
				Colomnes[i].Width = Parametre.CurrentUser.Params.Comportement.TailleDefaut + PlusTaille;
				Colomnes[i].SauvWidth = Parametre.CurrentUser.Params.Comportement.TailleDefaut + PlusTaille;
			}
			return Colomnes;
		}
		/// <summary>
		/// Ajoute les champs additionnels .
		/// </summary>
		/// <param name="TableColAdd">Colonne</param>
		/// <param name="TmpTableColAdd">Valeur</param>
		protected void AddTableColAdd(BColumnHeader[] TableColAdd, String[] TmpTableColAdd)
		{
			// Walks from the last slot to the first. A null or blank label hides the column, and
			// any other label shows it under that text. Both arrays must hold at least
			// NombreMaxTaille entries. InitTotal runs afterwards so the total line follows the new
			// columns.
			for (int i = Parametre.CurrentUser.Params.Comportement.NombreMaxTaille - 1; i >= 0; i--)
			{
				if (TmpTableColAdd[i] == null)
				{
					TableColAdd[i].Text = "";
					TableColAdd[i].Cacher();
				}
				else if (TmpTableColAdd[i].Trim() == "")
				{
					TableColAdd[i].Text = "";
					TableColAdd[i].Cacher();
				}
				else
				{
					TableColAdd[i].Text = TmpTableColAdd[i];
					TableColAdd[i].Montrer();
				}
			}
			InitTotal();
		}

		/// <summary>
		/// Ajoute les champss additionnels .
		/// </summary>
		/// <param name="TableColAdd">Colonnes</param>
		/// <param name="TmpTableColAdd">Valeurs</param>
		protected void AddTableColAdd(BColumnHeader[] TableColAdd, ListeAvecBouton.ChampsGrille[] TmpTableColAdd)
		{
			// Same as the string overload, but the extra values of each field are kept in the
			// column's Tag, and a hidden column has its Tag cleared.
			for (int i = Parametre.CurrentUser.Params.Comportement.NombreMaxTaille - 1; i >= 0; i--)
			{
				if (TmpTableColAdd[i] == null)
				{
					TableColAdd[i].Text = "";
					TableColAdd[i].Cacher();
					TableColAdd[i].Tag = null;
				}
				else if (TmpTableColAdd[i].Libelle.Trim() == "")
				{
					TableColAdd[i].Text = "";
					TableColAdd[i].Cacher();
					TableColAdd[i].Tag = null;
				}
				else
				{
					TableColAdd[i].Text = TmpTableColAdd[i].Libelle;
					TableColAdd[i].Montrer();
					if (TmpTableColAdd[i].AutreChamp != null)
						TableColAdd[i].Tag = TmpTableColAdd[i].AutreChamp;
				}
			}
			InitTotal();
		}
		/// <summary>
		/// Reads the label from reader field 2, uppercased and trimmed, and copies every field from
		/// index 3 on into AutreChamp. Example: a reader with 6 fields gives three extra values,
		/// from fields 3, 4 and 5.
		/// </summary>
		protected class ChampsGrille
		{
			public String Libelle = "";
			public Object[] AutreChamp = null;
			public ChampsGrille(IDataReader Reader)
			{
				Libelle = Reader.GetString(2).ToUpper().Trim();
				if (Reader.FieldCount > 3)
				{
					AutreChamp = new object[Reader.FieldCount - 3];
					for (int i = 0; i < Reader.FieldCount - 3; i++)
					{
						AutreChamp[i] = Reader.GetValue(i + 3);
					}
				}
			}

			public ChampsGrille(string Libelle)
			{
				this.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Ajoute les champ monnaies additionnels.
		/// </summary>
		protected void AddMonnaies(Object[] Values, Int32 Pos)
		{
			// Values holds the amount at 0 and the currency at 1. Null or DBNull are replaced in
			// the caller's array by 0 and an empty string. Amounts are summed per column and per
			// currency: [10, "EUR"] then [5, "EUR"] at position 3 leave 15 under
			// _TotalMonnaie[3]["EUR"].
			String Cle;
			Dictionary<string, decimal> Monnaies;
			lock (_TotalMonnaie)
			{
				if (Values[0] is System.DBNull || Values[0] == null) Values[0] = 0;
				if (Values[1] is System.DBNull || Values[1] == null) Values[1] = "";
				Cle = Pos + "-" + Values[1];

				if (_TotalMonnaie.ContainsKey(Pos))
				{
					if (_TotalMonnaie[Pos].ContainsKey((string)Values[1]))
					{
						_TotalMonnaie[Pos][(string)Values[1]] += Convert.ToDecimal(Values[0]);
					}
					else
						_TotalMonnaie[Pos].Add((string)Values[1], Convert.ToDecimal(Values[0]));
				}
				else
				{
					Monnaies = new Dictionary<string, decimal>();
					Monnaies.Add((string)Values[1], Convert.ToDecimal(Values[0]));
					_TotalMonnaie.Add(Pos, Monnaies);
				}
			}
		}
		#endregion

		private void ListeAvecBouton_KeyUp(object sender, KeyEventArgs e)
		{
			// F5 in the list does the same threaded rebuild as the refresh menu entry, but without
			// asking for focus afterwards.
			if (e.KeyCode == Keys.F5)
				GeneListe();
		}
	}
}
