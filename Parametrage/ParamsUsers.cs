/*
 * Lets a user edit a parameter set in three steps: a top list of root categories, a list of their
 * groups, and an editing panel built for the chosen group. Either Chargement overload fills the
 * root list; the second overload loads the set in a DesignProgress.Traitment first. Choosing a
 * root category regenerates listeGroupeParams through fillListGroupeParams. Choosing a group
 * rebuilds vPanelMain through GetControls and ConstructControl, registers each CParam in
 * ObjetsGraphiques, then wires ValueChanged so dependent parameters are enabled or disabled. Edits
 * set _bhasBeenModified; SaveParams saves the set and queues ChangeTemplateButton, which may
 * publish it to Parametre.CurrentUser and apply the options.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Listes;
using MelnoBex;
using LoadResources;
using PlugIns;
using logger;
using ObnoTor;
using utilitaires;
using TemplateObjet;
using LienSGBDM;
using ParamsControl = TemplateObjet.ParamsControl;

#endregion

namespace Parametrage
{
	/// <summary>
	/// Description résumée de ParamsUsers.
	/// </summary>
	public class ParamsUsers : MelnoBex.VUserControl
	{
		#region Attributes

		/// <summary>
		/// Locked only by listeGroupeParams_SelectedIndexChanged, around the disposal and rebuild
		/// of vPanelMain.
		/// </summary>
		private readonly object _Mutex = new object();

		/// <summary>
		/// Set by each Chargement overload; ChangeTemplateButton compares it with the connected
		/// service's store, and an empty value matches in the third of its conditions.
		/// </summary>
		private string _No_Magasin = "";
		/// <summary>
		/// Set by each Chargement overload; ChangeTemplateButton compares it with the connected
		/// user's profile, and an empty value matches in its second condition.
		/// </summary>
		private string _NoProfil = "";

		/// <summary>
		/// Root category whose groups fillListGroupeParams lists; ChangeParamGroupList sets it, and
		/// null leaves the group list empty.
		/// </summary>
		private ParamsControl.CategoryTreeItem _CurrentMainCategory = null;
        
		/// <summary>
		/// Optional; FormParametrage_Modified enables it and ChangeTemplateButton disables it, and
		/// both skip it when null.
		/// </summary>
		private VButton _ButtonTemplateApply = null;

		/// <summary>
		/// Assigned by both Chargement overloads; each call adds the "default" category to it, and
		/// its Ordered list and dependencies drive control building and dependency wiring.
		/// </summary>
		private ParamsControl.ParamsSet _Set = null;
		/// <summary>
		/// Supplies the values GetCParam shows and is what SaveParams saves and
		/// ChangeTemplateButton publishes.
		/// </summary>
		private norroZo.Parametre.MetierParametre _MetierParametre = null;

		// Identifieur d'un changement réalisé
		private bool _bhasBeenModified = false;

		/// <summary>
		/// Recomputed by each Chargement from the Authentificated bit of the replicator link state;
		/// when false, no parameter controls are built, only the groups, and loading reads the
		/// IniFile location.
		/// </summary>
		private bool bConnected = false;

		/// <summary>
		/// Maps parameter name to its control for the group on screen; it is cleared before each
		/// rebuild, and Dictionary.Add throws if one name is built twice in the same rebuild.
		/// </summary>
		private Dictionary<string, Controls.CParam> ObjetsGraphiques = new Dictionary<string, Controls.CParam>();

		private System.ComponentModel.IContainer components = null;
		private BColumnHeader bColumnHeader1;
		private VTooltip vToolTip;
		private System.Windows.Forms.ListView listViewMainCategory;
		private System.Windows.Forms.ImageList imageMainCategoryList;
		private Listes.ListeAvecBouton listeGroupeParams;
		private BColumnHeader bColumnHeader2;
		private VSplitContainer vSplitContainer1;
		private VSplitContainer vSplitContainer2;
		private VTabControl vTabControl1;
		private VTabPage tabPage1;
		private VPanel vPanelMain;

		#endregion
				
		#region Properties

		/// <summary>
		/// Accesseur du membre _MetierParametre
		/// </summary>
		public norroZo.Parametre.MetierParametre MetierParametre
		{
			get{return _MetierParametre;}
		}

		/// <summary>
		/// Accesseur du membre _ButtonTemplateApply
		/// </summary>
		public VButton ButtonTemplateApply
		{
			get{return _ButtonTemplateApply;}
			set{ _ButtonTemplateApply = value;}
		}

		#endregion

		#region Constructor

        /// <summary>
        /// Constructeur
        /// </summary>
		public ParamsUsers()
		{                     
			InitializeComponent();

            // GeneListe calls this delegate to fill the list, so fillListGroupeParams runs each
            // time ChangeParamGroupList regenerates it.
            listeGroupeParams.ThreadStart = new Listes.ListeAvecBouton.ListDelegateOrder(fillListGroupeParams);
            listeGroupeParams.Resize += BrowseDynamique_Resize;
            listeGroupeParams.ChangeVisibleVScrollbar += BrowseDynamique_Resize;
            // One direct call sizes the column before any resize event fires.
            BrowseDynamique_Resize(listeGroupeParams, EventArgs.Empty);
        }
        #endregion

        #region Method
        /// <summary>
        /// Evenement de redimensionnement
        /// </summary>
        private void BrowseDynamique_Resize(object sender, System.EventArgs e)
        {
            int Width = 0;

            // The single column fills the list minus a 5-pixel margin and the vertical scrollbar
            // when it shows: a width of 283 with HauteurScrollBarV at 17 gives 283 - 5 - 17 = 261.
            if (listeGroupeParams.IsVScrollVisible())
                Width = listeGroupeParams.Width - 5 - listeGroupeParams.HauteurScrollBarV;
            else
                Width = listeGroupeParams.Width - 5;

            bColumnHeader2.Width = Width;
        }

        /// <summary>
		/// Contrôle d'entrée, rempli la liste à partir du MetierParametre fourni.
		/// </summary>
		public void Chargement(norroZo.Parametre.MetierParametre MetierParametre)
		{
			// Any nonzero result of the mask means the link is authenticated.
			if ( (SGBDM.Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated ) > 0 )
				bConnected = true;
			else
				bConnected = false;

			_No_Magasin = MetierParametre.No_Magasin;
			_NoProfil = MetierParametre.No_Profil;
			_Set = MetierParametre.Set;

			// The category is added before BuildCategoryTree, which receives the same name
			// "default".
			_Set.AddCategory( new ParamsControl.ParamCategory ("" ,"default", LoadPack.Translate("Options orphelines"), "") );

			try
			{
                _MetierParametre = MetierParametre;
                ParamsControl.CategoryTreeItem[] RootCategories = _Set.BuildCategoryTree("default");
                // The list and its image list are cleared together so the image indexes set below
                // start at 0 and match the new items.
                listViewMainCategory.Clear();
                imageMainCategoryList.Images.Clear();
                foreach (ParamsControl.CategoryTreeItem Root in RootCategories)
                {
                    // Ajouter une catégorie seulement si elle n'est pas vide.
                    if (Root.AllParams.Length > 0)
                    {
                        ListViewItem Item = new ListViewItem(Root.Category.Title);
                        Item.Tag = Root;
                        // Items without an icon keep the ListViewItem default index of -1. With an
                        // icon, Count - 1 is the image just added: the third icon loaded gets
                        // index 2.
                        if (Root.Category.IconName != "")
                        {
                            imageMainCategoryList.Images.Add(LoadPack.Images(Root.Category.IconName, 48));
                            Item.ImageIndex = imageMainCategoryList.Images.Count - 1;
                        }

                        listViewMainCategory.Items.Add(Item);
                    }
                }
			}
			catch (Exception excpt )
			{
				// On failure the error is logged and the list keeps whatever items were added
				// before the exception.
				RensarenLogs.logs.AddError( new Exception(LoadPack.Translate("Erreur lors de la construction des paramètres !"), excpt ) );
			}
		}

		/// <summary>
		/// Contrôle d'entrée, déclenche la méthode LoadFromMagasinProfil en tache de fond puis rempli la liste.
		/// </summary>
		public void Chargement(string No_Magasin, string NoProfil, ParamsControl.ParamLocation ParamLocation)
		{
			if ( (SGBDM.Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated ) > 0 )
				bConnected = true;
			else
				bConnected = false;

			_No_Magasin = No_Magasin;
			_NoProfil = NoProfil;

			// Filtrer les paramétrages à réaliser
            _Set = Parametre.Params.Set.FiltreSet(ParamLocation);

			// Tache de lecture
			norroZo.Parametre.MetierParametre metier = null;
			// The work delegate loads the set into metier, and the completion delegate copies it
			// to the field and fills the list; the captured local carries the result between the
			// two delegates.
			DesignProgress.Traitment Chargement = new DesignProgress.Traitment ();
			Chargement.Title = LoadPack.Translate("Chargement des paramètres");
			Chargement.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Interrogation serveur..."), LoadPack.Translate("Le programme collecte vos paramètres et les met en forme"), false));

			Chargement.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(delegate (DesignProgress.Traitment Source, ProgressStats Stats)
			{
				
                ParamsControl.ParamLocation[] Locations;
                
                // When connected, only the requested location is loaded; otherwise the same call
                // reads the IniFile location whatever was asked.
                if ( bConnected )
				{
                    Locations = new ParamsControl.ParamLocation[1];
                    Locations[0] = ParamLocation;

					// On charge les paramètres selon le filtre.
					metier = norroZo.Parametre.MetierParametre.LoadFromMagasinProfil(
						new LienSGBDM.ContexteFrontEnd(Source),
						SGBDM.Replicateur.CurrentLicence, _Set,
						new norroZo.Parametre.MetierParametre.ParamLocationParam(Locations), No_Magasin, NoProfil);
				}
				else
				{
                    Locations = new ParamsControl.ParamLocation[1];
                    Locations[0] = ParamsControl.ParamLocation.IniFile;

					// On charge les paramètres selon le filtre.
					metier = norroZo.Parametre.MetierParametre.LoadFromMagasinProfil(
						new LienSGBDM.ContexteFrontEnd(Source),
						SGBDM.Replicateur.CurrentLicence, _Set,
                        new norroZo.Parametre.MetierParametre.ParamLocationParam(Locations), No_Magasin, NoProfil);
				}

				// Ajout du groupe par défaut.
				_Set.AddCategory( new ParamsControl.ParamCategory ("" ,"default", LoadPack.Translate("Options orphelines"), "") );
			});

			// When the load failed this returns at once, leaving the list and _MetierParametre as
			// they were.
			Chargement.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(
				delegate(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled )
				{
				
					// Tache main
					if ( Error != null )
						return;

					try
					{
						_MetierParametre = metier;

						ParamsControl.CategoryTreeItem[] RootCategories = _Set.BuildCategoryTree("default");
						listViewMainCategory.Clear();
						imageMainCategoryList.Images.Clear();
						foreach ( ParamsControl.CategoryTreeItem Root in RootCategories )
						{
							// Ajouter une catégorie seulement si elle n'est pas vide.
							if ( Root.AllParams.Length > 0 )
							{
								ListViewItem Item = new ListViewItem (Root.Category.Title);
								Item.Tag = Root;
								if ( Root.Category.IconName != "" )
								{
									imageMainCategoryList.Images.Add(LoadPack.Images( Root.Category.IconName, 48 ));
									Item.ImageIndex = imageMainCategoryList.Images.Count-1;
								}

								listViewMainCategory.Items.Add(Item);
							}
						}
					}
					catch (Exception excpt )
					{
						RensarenLogs.logs.AddError( new Exception(LoadPack.Translate("Erreur lors de la construction des paramètres !"), excpt ) );
					}
				});
			// Starts the work with the hosting form as owner; the code after the load runs in
			// TraitmentComplete, not here.
			Chargement.BeginExecute(FindForm()); 
		}

		/// <summary>
		/// Retracter un élément pour activer son rollup
		/// </summary>
		/// <param name="Group"></param>
		private void Retract( System.Windows.Forms.Control Group )
		{
			// Depth first: every VRetractGroup2 in the subtree is collapsed, children before their
			// parent.
			foreach ( Control Control in Group.Controls )
				Retract(Control);

			if ( Group is VRetractGroup2 )
				((VRetractGroup2)Group).IsCollapsed = true;
		}

		/// <summary>
		/// Gère les dépendances entre objets (très basique).
		/// Gerer les callbacks 
		/// </summary>
		private void WinParams_ValueChanged( Parametrage.Controls.CParam Source, ParamsControl.Param Param, ref object NewValue )
		{
			// A new Done map per change lets each dependent control be recursed into at most once
			// for this change.
			RecursiveActiveDependency(Source, Param, ref NewValue, _Set.GetDependencies(), new Dictionary<string, bool>() );
		}

		/// <summary>
		/// Appliquer de facon recursive l'abstraction des dépendances
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="Param"></param>
		/// <param name="NewValue"></param>
		/// <param name="Dependencies"></param>
		/// <param name="Done"></param>
		private void RecursiveActiveDependency( Parametrage.Controls.CParam Source, ParamsControl.Param Param, ref object NewValue, System.Collections.IEnumerable Dependencies, Dictionary<string, bool> Done )
		{
			// Only dependencies whose ParamRef is the changed parameter and whose dependent
			// control is on screen are applied. Enable is the match with ValueToActive, flipped by
			// Exclude: with ValueToActive true and Exclude false, true enables the dependent and
			// false disables it, and Exclude true reverses both.
			foreach (ParamsControl.ParamDependency dependency in Dependencies)
			{
				if (dependency.ParamRef == Param.Name && ObjetsGraphiques.ContainsKey(dependency.ParamDepend))
				{
					Parametrage.Controls.CParam graphicObject = ObjetsGraphiques[dependency.ParamDepend];

					bool enable = (dependency.ValueToActive.Equals(NewValue)) ? !dependency.Exclude : dependency.Exclude;

					// A disabled source always disables its dependents, whatever the value.
					if (!Source.Enable)
						enable = false;

					graphicObject.Enable = enable;

					// The recursion uses the dependent's own current value, so a chain A to B to C
					// is updated. A control already in Done still has Enable set, but it is not
					// recursed into again, which stops cycles.
					if (!Done.ContainsKey(graphicObject.Definition.Name))
					{
						Done.Add(graphicObject.Definition.Name, true);
						object value = graphicObject.ParamValue;

						// appeler la recursivite avec l'objet graphic.
						RecursiveActiveDependency(graphicObject, graphicObject.Definition, ref value, Dependencies, Done);
					}
				}
			}
		}

		/// <summary>
		/// Savoir si l'utilisateur à le droit de modifier le paramètre
		/// </summary>
		/// <param name="Param"></param>
		/// <returns></returns>
		public bool HasRight( ParamsControl.Param Param )
		{
			IOLicence.CSTRights Right = IOLicence.CSTRights.PARAMS_EDIT_USER;

			// DataBase needs the site right, COMPANY the database right and IniFile the machine
			// right, except the names listed below, which are always editable. Xml and XMLIMPORT
			// are checked inline, and any other location is editable.
			switch (Param.SaveMethod)
			{
				case ParamsControl.ParamLocation.DataBase:
					Right = IOLicence.CSTRights.Admin_ParamChange_Site;
					break;
				case ParamsControl.ParamLocation.IniFile:

					switch (Param.Name)
					{
						case "paramsreplinkhost":
						case "paramsreplinkport":
						case "paramsreplinkactivatezip":
						case "paramsautoconnect":
						case "paramsautoconnectprofil":
						case "paramsautoconnectpassword":
						case "paramsrepautoreconnect":
						case "paramsrepautoreconnectaskpassword":
						case "paramsvegalogswin":
							return true;
						default:
							Right = IOLicence.CSTRights.Admin_ParamChange_Machine;
							break;
					}
					break;
				case ParamsControl.ParamLocation.COMPANY:
					Right = IOLicence.CSTRights.Admin_ParamChange_Bdd;
					break;
				case ParamsControl.ParamLocation.Xml:
				case ParamsControl.ParamLocation.XMLIMPORT:
					// True when the user holds the database right or when the user's profile lacks
					// the LocalProfil attribute.
					return SGBDM.Replicateur.CurrentRights.ContainsAll( IOLicence.CSTRights.Admin_ParamChange_Bdd ) || (SGBDM.Replicateur.CurrentUser.Properties & RepClient.RepMessaging.RepProfilAttribute.LocalProfil) == 0;
				default:
					return true;

			}
			return SGBDM.Replicateur.CurrentRights.ContainsAll(Right);
		}

		/// <summary>
		/// Contruire les contrôles associés à une sous catégorie
		/// </summary>
		/// <param name="Root"></param>
		/// <returns></returns>
        public VPanel GetControls(ParamsControl.CategoryTreeItem Root)
        {
            // Each panel gets its own tooltip, and that tooltip is disposed together with the
            // panel.
            VPanel vPanel = new VPanel();
            VTooltip tooltip = new VTooltip();
            vPanel.Disposed += delegate(object sender, EventArgs e) { tooltip.Dispose(); };
            
            vPanel.BackColor = vPanelMain.BackColor;
            vPanel.Location = new System.Drawing.Point(1, 1);
            vPanel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right);

            vPanel.AutoScroll = true;

            // At is the running vertical offset; TabIndex is shared with the groups so the
            // reversal at the end can renumber them.
            int At = 0;
            int TabIndex = 0;
            try
            {
                // part1 holds the parameters that sit directly in the root category, above its
                // groups.
                VPanel part1 = new VPanel();

                part1.BackColor = vPanelMain.BackColor;
                part1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                | System.Windows.Forms.AnchorStyles.Right);
                part1.Width = vPanel.Width - 24;
                part1.Dock = System.Windows.Forms.DockStyle.Top;

                // When not connected, no parameter controls are built; part1 keeps height 0 and is
                // not added.
                if (bConnected)
                {

                    foreach (ParamsControl.Param Param in Root.ParamOrdered)
                    {
                        try
                        {
                            Controls.CParam CMyPar = Parametrage.Controls.CParam.GetCParam(Param, _MetierParametre, ObjetsGraphiques);

                            if (CMyPar != null && (!CMyPar.NeedSQLConnection || (CMyPar.NeedSQLConnection && bConnected)))
                            {
                                // Registering first makes the control reachable for dependency
                                // wiring once the panel is shown.
                                ObjetsGraphiques.Add(Param.Name, CMyPar);
                                // ConstructControl returns the height it used, which moves At
                                // down; HasRight decides whether the control can be edited.
                                At += CMyPar.ConstructControl(part1, tooltip, ref TabIndex, At, new System.EventHandler(FormParametrage_Modified), HasRight(Param));
                            }

                        }
                        catch (Exception excpt)
                        {
                            // A failure on one parameter is logged and the loop goes on with the
                            // next.
                            RensarenLogs.logs.AddError(new Exception(LoadPack.StringFormat("Erreur à la construction du paramétrage «{0}»", new object[] { Param.Name }), excpt));
                        }
                    }
                }
                part1.Height = At;

                // Each subcategory becomes a retractable group; a group whose content height is 0
                // is dropped.
                foreach (ParamsControl.CategoryTreeItem Category in Root.Ordered)
                {
                    VRetractGroup2 group = new VRetractGroup2();
                    group.IsCollapsed = false;
                    group.Title = Category.Category.Title;
                    group.Location = new System.Drawing.Point((vPanel.Left) + 30, At + 8);
                    group.Width = vPanel.Width - 30;
                    group.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right);
                    group.TabIndex = TabIndex++;

                    int AT2 = ConstructControl(group.vPanelContainer, Category, 0, tooltip);
                    if (AT2 > 0)
                    {
                        // The group is sized to its content height plus 24 and only collapsed
                        // after that.
                        group.Height = AT2 + 24;
                        group.IsCollapsed = true;
                        group.Padding = new Padding(7, 0, 0, 0);
                        group.Dock = System.Windows.Forms.DockStyle.Top;

                        vPanel.Controls.Add(group);
                        At += group.Height + 4;
                    }
                }

                // part1 is added after the groups. With every child docked to the top, the last
                // control added is docked first and sits on top.
                if (part1.Controls.Count > 0)
                    vPanel.Controls.Add(part1);

                // Reverses the tab order to match the docked stacking: with the counter at 8,
                // groups numbered 5, 6 and 7 become 3, 2 and 1.
                foreach (Control ctrl in vPanel.Controls)
                    ctrl.TabIndex = TabIndex - ctrl.TabIndex;
            }
            catch (Exception excpt)
            {
                // On failure the error is logged and the partly filled panel is still returned.
                RensarenLogs.logs.AddError(new Exception(LoadPack.Translate("Erreur à la construction des paramétrages d'une catégorie de paramètres"), excpt));
            }
            return vPanel;
        }
        /// <summary>
        /// Recursive. It lists _Set.Ordered, keeps the parameters whose Category equals this node's
        /// name, then nests a VGroupBox for each subcategory. It returns the bottom offset: from At
        /// 0, two 25-pixel parameters reach 50. A subgroup placed at 58 whose content reaches 8 +
        /// 30 = 38 is 42 high, so the total becomes 50 + 42 + 8 = 100.
        /// </summary>
        public int ConstructControl(System.Windows.Forms.Control Block, ParamsControl.CategoryTreeItem Root, int At, VTooltip tooltip)
		{
			int TotalAt = At;
			// Numbering starts one above the container's own tab index.
			int TabIndex = Block.TabIndex + 1;

			if ( bConnected )
			{
				
				foreach (ParamsControl.Param Param in _Set.Ordered)
				{
					if ( Param.Category == Root.Category.Name )
					{
						Controls.CParam CMyPar = Parametrage.Controls.CParam.GetCParam(Param, _MetierParametre, ObjetsGraphiques );

						if ( CMyPar != null && ( ! CMyPar.NeedSQLConnection || ( CMyPar.NeedSQLConnection && bConnected ) ) )
						{
							ObjetsGraphiques.Add(Param.Name, CMyPar);
							TotalAt += CMyPar.ConstructControl(Block, tooltip, ref TabIndex, TotalAt, new EventHandler(FormParametrage_Modified), HasRight( Param ) );
						}
					}
				}
			}

			int LAt = 0;
			foreach (ParamsControl.CategoryTreeItem Category in Root.Ordered)
			{
				VGroupBox group = new VGroupBox ();
				group.Text = Category.Category.Title;
				group.Location = new System.Drawing.Point(8, TotalAt + 8 );
				group.Width = Block.Width - 16;
				group.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right);

				// Nested content starts 8 pixels down inside the group box.
				LAt = ConstructControl(group, Category, 8, tooltip );
				group.Height = LAt + 4;
				group.TabIndex = TabIndex++;

				// Controls.Add ne gère pas l'ordre.(OS ws2003)
				if ( group.Controls.Count > 0 )
				{
					// Groups that ended up empty are not added.
					Block.Controls.Add( group );
					TotalAt += group.Height + 8;
				}
			}

			return TotalAt;
		}


		/// <summary>
		/// Changer la couleur des boutons appliquer si nécessaire
		/// </summary>
		private void ChangeTemplateButton()
		{
			// The apply button is disabled before the check, so it stays off whichever branch
			// runs.
			if ( _ButtonTemplateApply != null )
				_ButtonTemplateApply.Enabled = false;

			// Le UpdateTemplate doit s'exécuter automatiquement si le magasin est = celui qui est connecté en BDD
			// Le UpdateTemplate ne doit pas s'exécuter si je suis en utilisateur/magasin local.
			if (bConnected)
			{
				// Applies when the store and profile match the connected session, when the store
				// matches and the profile is empty, or when the store is empty and the profile
				// matches.
				if ((_No_Magasin == SGBDM.Replicateur.CurrentService.NoMagasin && _NoProfil == SGBDM.Replicateur.CurrentUser.No_Profil) ||
					(_No_Magasin == SGBDM.Replicateur.CurrentService.NoMagasin && _NoProfil == "") ||
					(_No_Magasin == "" && _NoProfil == SGBDM.Replicateur.CurrentUser.No_Profil))
				{
					norroZo.Parametre.MetierParametre metier = null;
					// The window is taken now: « Valider » closes it before the options are applied below
					ObnoTor.VForm form = (ObnoTor.VForm)FindForm();
					// The work step only copies _MetierParametre; the completion step publishes
					// it.
					DesignProgress.Traitment ApplyTraitment = new DesignProgress.Traitment();

					ApplyTraitment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(
						delegate(DesignProgress.Traitment Source, ProgressStats Stats)
						{
							metier = _MetierParametre;
						});

					ApplyTraitment.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(
						delegate(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
						{
							if (Error == null)
							{
								// CurrentUser.Params is replaced even when edits are pending, but
								// the options are applied only when there are none and the form
								// was found.
								Parametre.CurrentUser.Params = metier;

								// Appliquer les options si aucune modification n'est en cours
								if (!_bhasBeenModified)
								{
									if (form != null)
									{
										form.PluginEntry.ParentPlugin.Manager.ApplyOptions(Parametre.CurrentUser.Params);
										Parametre.Params.AppliquerTheme();
									}
								}

								// The main window is refreshed after every successful run.
								ObnoTor.WindowsManager.Manager.MainWindow.Refresh();
							}
						});

					ApplyTraitment.BeginExecute(FindForm());
				}
			}
			else
			{
				// Par default le user n'est pas connecté.
				Parametre.CurrentUser.Params = _MetierParametre;
			}
		}

		/// <summary>
		/// Sauvegarder les paramètres MetierParametre. Les stocker dans CurrentUser (Parametre).
		/// </summary>
		public void SaveParams(DesignProgress.Traitment SaveTraitment)
		{
			// When no set is loaded nothing is saved and the modified flag stays as it is.
			norroZo.Parametre.MetierParametre metier = _MetierParametre;
			if ( metier != null )
			{
                metier.Sauvegarde(new LienSGBDM.ContexteFrontEnd(SaveTraitment), true);

				// BeginInvoke queues ChangeTemplateButton on the thread that owns the main window,
				// since it touches controls.
				ObnoTor.WindowsManager.Manager.MainWindow.BeginInvoke( new System.Threading.ThreadStart( ChangeTemplateButton ) );

				// When SaveParams runs on that thread, this reset always comes before the queued
				// call, so ChangeTemplateButton applies the options unless a new edit arrives
				// first.
				_bhasBeenModified = false;
			}
		}


		#endregion

		#region Event

        /// <summary>
        /// Détection du changement de catégorie de paramètres
        /// </summary>
        void listViewMainCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty selection passes null, which leaves the group list empty.
            if (listViewMainCategory.SelectedItems != null && listViewMainCategory.SelectedItems.Count > 0)
            {
                ListViewItem Item = listViewMainCategory.SelectedItems[0];                
                ChangeParamGroupList(((ParamsControl.CategoryTreeItem)Item.Tag));
            }
            else
                ChangeParamGroupList(null);
        }

        private void fillListGroupeParams(ref BListViewItem SelectedItem, BListViewItemCollection Items)
        {
            // Read from the field that ChangeParamGroupList sets just before GeneListe.
            ParamsControl.CategoryTreeItem Category = _CurrentMainCategory;

            if (Category != null)
            {
                // Affichage des paramètres qui n'ont pas de sous catégories
                ParamsControl.Param[] paramList = Category.Params;

                // Parameters directly in the root appear under one item whose Tag is the copy made
                // by CloneWithoutSubCategories.
                if (paramList.Length > 0)
                {
                    BListViewItem newItem = new BListViewItem(1);

                    newItem.data[0].Donnee = LoadPack.Translate("Paramètres divers");
                    newItem.Tag = Category.CloneWithoutSubCategories();

                    Items.Add(newItem);
                }

                // Affichage des paramètres avec sous catégories
                foreach (ParamsControl.CategoryTreeItem subCategory in Category)
                {
                    // N'afficher les paramètres qui ont dans leur catégorie des paramètres à afficher.
                    if (subCategory.AllParams.Length > 0)
                    {
                        BListViewItem newItem = new BListViewItem(1);

                        newItem.data[0].Donnee = subCategory.Category.Title;
                        newItem.Tag = subCategory;

                        Items.Add(newItem);
                    }
                }
            }
        }

		private void ChangeParamGroupList( ParamsControl.CategoryTreeItem Category )
		{
			// The field must be set before GeneListe, because the fill delegate reads it.
			_CurrentMainCategory = Category;
			listeGroupeParams.GeneListe();
		}

		private void listeGroupeParams_SelectedIndexChanged(object sender, EventArgs e)
		{
			lock(_Mutex)
			{
				// Disposing a control removes it from its parent's collection, so the loop runs
				// from the last index down to keep the indexes valid.
				for (int i = vPanelMain.Controls.Count - 1; i >= 0; i--)
					vPanelMain.Controls[i].Dispose();
				vPanelMain.Controls.Clear();

			if( listeGroupeParams.SelectValide() )
			{
                BListViewItem SelectedItem = listeGroupeParams.Items[listeGroupeParams.Selected];
                tabPage1.Text = Convert.ToString(SelectedItem.data[0].Donnee);

				ParamsControl.CategoryTreeItem category = (ParamsControl.CategoryTreeItem) SelectedItem.Tag;

				// Cleared before building, so names from the previous group cannot collide in Add.
				ObjetsGraphiques.Clear();
				SuspendLayout();
				try
				{
					// Params Group en premier
					VPanel paramsGroup = GetControls(category); 
					// A panel with no children is not shown.
					if (paramsGroup.Controls.Count > 0)
					{
						// Every group starts collapsed, whatever state GetControls set.
						Retract(paramsGroup);
						paramsGroup.Dock = DockStyle.Fill;
						vPanelMain.Controls.Add(paramsGroup);

						// Activer les dependances
						Dictionary<string, Parametrage.Controls.CParam> copyList = new Dictionary<string, Parametrage.Controls.CParam>();
						// The copy lets each source be subscribed once: it is removed after its
						// first subscription, so several dependencies on the same ParamRef still
						// add only one handler.
						foreach ( KeyValuePair<string, Parametrage.Controls.CParam> Pair in ObjetsGraphiques)
							copyList.Add(Pair.Key, Pair.Value);

						// Callback
						foreach (ParamsControl.ParamDependency Dependency in _Set.GetDependencies() )
						{
							if (copyList.ContainsKey(Dependency.ParamRef))
							{
								copyList[Dependency.ParamRef].ValueChanged += new Parametrage.Controls.CParam.ParamValueChangedEventHandler(WinParams_ValueChanged);
								copyList.Remove(Dependency.ParamRef);
							}
						}
					}
				}
				finally
				{
					ResumeLayout();
				}
			}
			else
			{
                // With no valid selection the panel stays empty and the tab title shows "-".
                tabPage1.Text = "-";
			}
		}
	}
		#endregion

		#region Méthodes générées

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; dynamic panels are disposed when
			// vPanelMain is rebuilt.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
        
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Listes.ORecherche oRecherche1 = new Listes.ORecherche();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.vToolTip = new MelnoBex.VTooltip();
			this.listViewMainCategory = new System.Windows.Forms.ListView();
			this.imageMainCategoryList = new System.Windows.Forms.ImageList(this.components);
			this.listeGroupeParams = new Listes.ListeAvecBouton();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.vSplitContainer2 = new MelnoBex.VSplitContainer();
			this.tabPage1 = new MelnoBex.VTabPage();
			this.vPanelMain = new MelnoBex.VPanel();
			this.vTabControl1 = new MelnoBex.VTabControl();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.vSplitContainer2.Panel1.SuspendLayout();
			this.vSplitContainer2.Panel2.SuspendLayout();
			this.vSplitContainer2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.vTabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bColumnHeader1.ColAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.bColumnHeader1.Width = 130;
			// 
			// listViewMainCategory
			// 
			this.listViewMainCategory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewMainCategory.FullRowSelect = true;
			this.listViewMainCategory.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewMainCategory.HideSelection = false;
			this.listViewMainCategory.LargeImageList = this.imageMainCategoryList;
			this.listViewMainCategory.Location = new System.Drawing.Point(0, 0);
			this.listViewMainCategory.MultiSelect = false;
			this.listViewMainCategory.Name = "listViewMainCategory";
			this.listViewMainCategory.ShowGroups = false;
			this.listViewMainCategory.Size = new System.Drawing.Size(666, 86);
			this.listViewMainCategory.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewMainCategory.TabIndex = 1;
			this.vToolTip.SetToolTip(this.listViewMainCategory, "");
			this.listViewMainCategory.UseCompatibleStateImageBehavior = false;
			this.listViewMainCategory.SelectedIndexChanged += new System.EventHandler(this.listViewMainCategory_SelectedIndexChanged);
			// 
			// imageMainCategoryList
			// 
			this.imageMainCategoryList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageMainCategoryList.ImageSize = new System.Drawing.Size(48, 48);
			this.imageMainCategoryList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// listeGroupeParams
			// 
			this.listeGroupeParams.AllowDrop = true;
            this.listeGroupeParams.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeGroupeParams.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.listeGroupeParams.BCreer = null;
			this.listeGroupeParams.BModifier = null;
			this.listeGroupeParams.BSelect = null;
			this.listeGroupeParams.BSupprimer = null;
			oRecherche1.ColonneRecherche = this.bColumnHeader2;
			oRecherche1.OrdreCroissant = false;
            this.listeGroupeParams.ColonnesRecherche.Add(oRecherche1);
            this.listeGroupeParams.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeGroupeParams.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeGroupeParams.ColorGrille = System.Drawing.Color.LightGray;
            this.listeGroupeParams.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.listeGroupeParams.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeGroupeParams.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.listeGroupeParams.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.listeGroupeParams.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader2});
			this.listeGroupeParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listeGroupeParams.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeGroupeParams.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.listeGroupeParams.Location = new System.Drawing.Point(0, 0);
			this.listeGroupeParams.Name = "listeGroupeParams";
			this.listeGroupeParams.SelectNiveauTree = 0;
			this.listeGroupeParams.Size = new System.Drawing.Size(283, 269);
			this.listeGroupeParams.TabIndex = 2;
			this.listeGroupeParams.TailleHeader = 20;
            this.listeGroupeParams.Tailleligne = 18;
			this.listeGroupeParams.TailleSupHeader = 20;
			this.listeGroupeParams.Text = "Liste des paramètres";
			this.vToolTip.SetToolTip(this.listeGroupeParams, "");
			this.listeGroupeParams.TreeColumn = null;
			this.listeGroupeParams.TypeFormSaisie = "";
			this.listeGroupeParams.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.listeGroupeParams_SelectedIndexChanged);
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.FormatChamp = Listes.ColumnCasing.StylePrenom;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ImageIndex = 0;
			this.bColumnHeader2.ListView = this.listeGroupeParams;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.Text = "Groupes de paramètres";
			this.bColumnHeader2.Width = 210;
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer1.Name = "vSplitContainer1";
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add(this.listeGroupeParams);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.vTabControl1);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(666, 269);
			this.vSplitContainer1.SplitterDistance = 283;
			this.vSplitContainer1.TabIndex = 3;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer1, "");
			// 
			// vSplitContainer2
			// 
			this.vSplitContainer2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer2.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer2.Name = "vSplitContainer2";
			this.vSplitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer2.Panel1
			// 
			this.vSplitContainer2.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer2.Panel1.Controls.Add(this.listViewMainCategory);
			this.vToolTip.SetToolTip(this.vSplitContainer2.Panel1, "");
			// 
			// vSplitContainer2.Panel2
			// 
			this.vSplitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer2.Panel2.Controls.Add(this.vSplitContainer1);
			this.vToolTip.SetToolTip(this.vSplitContainer2.Panel2, "");
			this.vSplitContainer2.Size = new System.Drawing.Size(666, 359);
			this.vSplitContainer2.SplitterDistance = 86;
			this.vSplitContainer2.TabIndex = 4;
			this.vSplitContainer2.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer2, "");
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.vPanelMain);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(371, 243);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "-";
			this.vToolTip.SetToolTip(this.tabPage1, "");
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// vPanelMain
			// 
			this.vPanelMain.AutoScroll = true;
			this.vPanelMain.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPanelMain.Location = new System.Drawing.Point(3, 3);
			this.vPanelMain.Name = "vPanelMain";
			this.vPanelMain.Size = new System.Drawing.Size(365, 237);
			this.vPanelMain.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vPanelMain, "");
			// 
			// vTabControl1
			// 
			this.vTabControl1.Controls.Add(this.tabPage1);
			this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(379, 269);
			this.vTabControl1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			// 
			// ParamsUsers
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vSplitContainer2);
			this.Name = "ParamsUsers";
			this.Size = new System.Drawing.Size(666, 359);
			this.vToolTip.SetToolTip(this, "");
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			this.vSplitContainer1.ResumeLayout(false);
			this.vSplitContainer2.Panel1.ResumeLayout(false);
			this.vSplitContainer2.Panel2.ResumeLayout(false);
			this.vSplitContainer2.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.vTabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Evenement de changement d'un contrôle.
		/// </summary>
		protected virtual bool ContainHasBeenModified()
		{
			// Reports whether an edit was made since the last SaveParams; subclasses may override
			// it.
			return _bhasBeenModified;
		}

		/// <summary>
		/// Callback d'un changement de valeur
		/// </summary>
		private void FormParametrage_Modified(object sender, EventArgs e)
		{
			// Activer le bouton appliquer si les composants ont été modifiés dans l'interface
			if ( _ButtonTemplateApply !=  null )
				_ButtonTemplateApply.Enabled = true;
			
			// Any control change marks the set modified until SaveParams resets the flag.
			_bhasBeenModified = true;
		}
	}
}
