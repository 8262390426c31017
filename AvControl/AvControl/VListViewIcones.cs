using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet.Interfaces;

namespace AvControl
{
	/// <summary>
	/// Contrôle permettant l'affichage des listes l'un element VueObjet ainsi que leurs repertoires, avec tout un systeme de navigation arborescant
	/// </summary>
	/// <remarks>
	///		Si le parent n'est pas un onglet, l'utilisateur doit forcer l'appel de GenListe lorsqu'il prend la main
	/// </remarks>
	internal class VListViewIcones : MelnoBex.VListView
	{
#region "Membres"
		private MelnoBex.VMenuItem mitemSmallIcons;
		private MelnoBex.VMenuItem mitemMediumIcons;
		private MelnoBex.VMenuItem mitemBigIcons;
		private MelnoBex.VMenuItem tailleIcones;
		private MelnoBex.VMenuItem mitemSmallText;
		private MelnoBex.VMenuItem mitemMediumText;
		private MelnoBex.VMenuItem mitemBigText;
		private MelnoBex.VMenuItem tailleTexte;
		private MelnoBex.VMenuItem newDir;
		private MelnoBex.VMenuItem ModeLargeIcons;
		private MelnoBex.VMenuItem ModeListe;
		private MelnoBex.VMenuItem ModeTile;
		private MelnoBex.VMenuItem RetourArbo;
		private MelnoBex.VMenuItem Renomage;
		/// <summary>
		/// Evt indiquant le changement d'arborescence
		/// </summary>
		public event NavigationEventHandler BeforeNavigationChanged = null;
		/// <summary>
		/// Evt indiquant la modification d'elements
		/// </summary>
		public event ElementModification ModifiedElement = null;
		/// <summary>
		/// Evt indiquant une action de rafraichissement externe
		/// </summary>
		public event EventHandler RefreshRequested = null;
		/// <summary>
		/// Evenement declenché lorsque l'element selectionné a change, 
		/// pour avoir l'element selectionné il faut utilisé la propriété SelectedItem en plus dans le code
		/// </summary>
		public event EventHandler SelectedChanged = null;
		/// <summary>
		/// Evenement declenché lorsque l'element selectionné a change, par double click
		/// pour avoir l'element selectionné il faut utilisé la propriété SelectedItem en plus dans le code
		/// </summary>
		public event EventHandler SelectedChangedDoubleClick = null;

		/// <summary>
		/// Argument d'evenement de modification d'arborescence
		/// </summary>
		public class NavigationEventArgs
		{
			/// <summary>
			/// Sens du mvt, descente ou remontée
			/// </summary>
			public bool Sens = false;
			/// <summary>
			/// Point de départ du mvt
			/// </summary>
			public CategoryPath From = null;
			/// <summary>
			/// Point d'arrivée du mvt
			/// </summary>
			public CategoryPath To = null;
			/// <summary>
			/// Si decoché, changement de position canceled
			/// </summary>
			public bool Cancel = false;
		}
		/// <summary>
		/// Argument d'evenement de modif d'elements
		/// </summary>
		public class ModificationEventArgs
		{
			/// <summary>
			/// Types d'elements modifiés
			/// </summary>
			public ICategorizableItem[] EditedItems = null;
			/// <summary>
			/// Constructeur par defaut
			/// </summary>
			/// <param name="Items"></param>
			public ModificationEventArgs(ICategorizableItem[] Items)
			{
				EditedItems = Items;
			}
		}
		/// <summary>
		/// Signature d'evenement de modif d'elements
		/// </summary>
		public delegate void ElementModification(VListViewIcones Source, ModificationEventArgs Args);
		/// <summary>
		/// Signature d'evenement de changement d'arborescence
		/// </summary>
		public delegate void NavigationEventHandler(VListViewIcones Source, NavigationEventArgs Args);

		/// <summary>
		/// Retourne a la racine
		/// </summary>
		public void DirUp(CategoryPath To)
		{
			// With a null To the target is the parent of the current folder. At the root the
			// parent is null, so nothing happens and no event is raised.
			CategoryPath CurrentPosition = _CurrentPosition;
			CategoryPath ActualDir;
			if (To == null) ActualDir= _CurrentPosition.Parent;
			else ActualDir = To;
			if (ActualDir == null) return;
			if (BeforeNavigationChanged != null) 
			{
				NavigationEventArgs evArg = new NavigationEventArgs();
				evArg.From = CurrentPosition;
				evArg.To = ActualDir;
				evArg.Sens = false;
				BeforeNavigationChanged(this, evArg);
				// Listeners can veto the move through Cancel.
				if (evArg.Cancel) return;
			}
			_CurrentPosition = ActualDir;
			GenListe();
		}
		
		/// <summary>
		/// Descend d'un niveau dans l'arborescence
		/// </summary>
		/// <param name="To"></param>
		public void DirDown(CategoryPath To)
		{
			CategoryPath CurrentPosition = _CurrentPosition;
			if (To == null) return;
			if (BeforeNavigationChanged != null)
			{
				NavigationEventArgs evArg = new NavigationEventArgs();
				evArg.From = _CurrentPosition;
				evArg.To = To;
				evArg.Sens = true;
				BeforeNavigationChanged(this, evArg);
				if (evArg.Cancel) return;
			}
			_CurrentPosition = To;
			GenListe();
		}
		/// <summary>
		/// Image defini pour les repertoires
		/// </summary>
		public string ImgDossier = "Dossier";
		/// <summary>
		/// Image definie pour le repertoire parent
		/// </summary>
		public string ImgParent = "defaulticon";
		/// <summary>
		/// Image par defaut des elements
		/// </summary>
		private string _ImgItem = "Traitement16";
		/// <summary>
		/// Point fixe de l'arborescence
		/// </summary>
		private CategoryPath _Root = CategoryPath.CreateDirectory("", "");
		/// <summary>
		/// Postion actuelle dans l'arborescence
		/// </summary>
		private CategoryPath _CurrentPosition = null;
		/// <summary>
		/// Identifiant de l'element selectionné
		/// </summary>
		private string _CurrentSelectedId = "";
		/// <summary>
		/// Zone de dragdrop valide ou non
		/// </summary>
		private bool _DropOk = false;
		/// <summary>
		/// Dernier element survolé
		/// </summary>
		private ListViewItem _HoverItem = null;
		/// <summary>
		/// Taille des icones
		/// </summary>
		private int _IconSize = 25;
		/// <summary>
		/// Taille du texte
		/// </summary>
		private int _TextSize = 8;
#endregion

#region "Constructeur/Destructeur"
		public VListViewIcones()
		{
			Init();
		}

		private void Init()
		{
			
			_CurrentPosition = _Root;
			
			// Menu contextuel
			MelnoBex.VContextMenu ContextMenu = new MelnoBex.VContextMenu();
			
			// Taille des icones
			mitemSmallIcons = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Petite"));
			mitemSmallIcons.Click += new EventHandler(mitemSmallIcons_Click);
			mitemMediumIcons = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Moyenne"));
			mitemMediumIcons.Click += new EventHandler(mitemMediumIcons_Click);
			mitemBigIcons = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Grande"));
			mitemBigIcons.Click += new EventHandler(mitemBigIcons_Click);
			tailleIcones = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Tailles des icones"), new MelnoBex.VMenuItem[]{mitemSmallIcons, mitemMediumIcons, mitemBigIcons});

			ContextMenu.MenuItems.Add(tailleIcones);
			
			// Taille du texte
			mitemSmallText = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Petit"));
			mitemSmallText.Click += new EventHandler(mitemSmallText_Click);
			mitemMediumText = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Moyen"));
			mitemMediumText.Click += new EventHandler(mitemMediumText_Click);
			mitemBigText = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Grand"));
			mitemBigText.Click += new EventHandler(mitemBigText_Click);
			tailleTexte = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Taille du texte"), new MelnoBex.VMenuItem[]{mitemSmallText, mitemMediumText, mitemBigText});

			ContextMenu.MenuItems.Add(tailleTexte);
			
			// Mode d'affichage
			ModeLargeIcons = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Grande icones"));
			ModeLargeIcons.Click += new EventHandler(ModeLargeIcons_Click);
			ModeListe = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Liste"));
			ModeListe.Click +=new EventHandler(ModeListe_Click);
			ModeTile = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Mosaïque"));
			ModeTile.Click +=new EventHandler(ModeTile_Click);
		
			MelnoBex.VMenuItem ModeAffichage = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Mode d'affichage"), new MelnoBex.VMenuItem[]{ModeLargeIcons, ModeListe, ModeTile});

			ContextMenu.MenuItems.Add(ModeAffichage);

			// Arborescence des repertoires
			RetourArbo = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Retour au dossier"));
			RetourArbo.Enabled = false;

			ContextMenu.MenuItems.Add(RetourArbo);

			Renomage = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Renommer"));
			Renomage.Visible  = false;
			Renomage.Click +=new EventHandler(Renomage_Click);

			ContextMenu.MenuItems.Add(Renomage);

			newDir = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Créer un dossier"));
			newDir.Visible = false;
			newDir.Click +=new EventHandler(newDir_Click);

			ContextMenu.MenuItems.Add(newDir);

			this.ContextMenu  = ContextMenu;

			// DragDrop
			MultiSelect = false;
			LabelEdit = true;
			AllowDrop = true;
			this.DragDrop += new DragEventHandler(VListViewIcones_DragDrop);
			this.DragOver += new DragEventHandler(VListViewIcones_DragOver);
			this.ItemDrag += new ItemDragEventHandler(VListViewIcones_ItemDrag);
			this.AfterLabelEdit +=new LabelEditEventHandler(VListViewIcones_AfterLabelEdit);
			this.BeforeLabelEdit +=new LabelEditEventHandler(VListViewIcones_BeforeLabelEdit);
			this.DoubleClick +=new EventHandler(VListViewIcones_DoubleClick);
			this.Click +=new EventHandler(VListViewIcones_Click);
			this.KeyDown +=new KeyEventHandler(VListViewIcones_KeyDown);

			this.ParentChanged +=new EventHandler(VListViewIcones_ParentChanged);
												   
			// The font is rebuilt in GenListe with the chosen text size. This sets only the
			// starting font.
			this.Font = new Font("Verdana", 8);
		}
		/// <summary>
		/// Libellé du niveau supérieur
		/// </summary>
		private static string LibelleNiveauSuperieur = LoadResources.LoadPack.Translate("..");
		#endregion

#region "Menus"
		private void mitemBigText_Click(object sender, EventArgs e)
		{
			_TextSize = 9;
			mitemBigText.Checked = true;
			mitemMediumText.Checked = false;
			mitemSmallText.Checked = false;
			GenListe();
		}

		private void mitemMediumText_Click(object sender, EventArgs e)
		{
			_TextSize = 8;
			mitemBigText.Checked = false;
			mitemMediumText.Checked = true;
			mitemSmallText.Checked = false;
			GenListe();
		}

		private void mitemSmallText_Click(object sender, EventArgs e)
		{
			_TextSize = 7;
			mitemBigText.Checked = false;
			mitemMediumText.Checked = false;
			mitemSmallText.Checked = true;
			GenListe();
		}

		private void mitemSmallIcons_Click(object sender, EventArgs e)
		{
			_IconSize = 15;
			mitemSmallIcons.Checked = true;
			mitemMediumIcons.Checked = false;
			mitemBigIcons.Checked = false;
			GenListe();
		}

		private void mitemMediumIcons_Click(object sender, EventArgs e)
		{
			_IconSize = 25;
			mitemSmallIcons.Checked = false;
			mitemMediumIcons.Checked = true;
			mitemBigIcons.Checked = false;
			GenListe();
		}

		private void mitemBigIcons_Click(object sender, EventArgs e)
		{
			_IconSize = 35;
			mitemSmallIcons.Checked = false;
			mitemMediumIcons.Checked = false;
			mitemBigIcons.Checked = true;
			GenListe();
		}

		private void ModeTile_Click(object sender, EventArgs e)
		{
			View = View.Tile;
			ModeLargeIcons.Checked = false;
			ModeListe.Checked = false;
			ModeTile.Checked = true;
		}

		private void ModeListe_Click(object sender, EventArgs e)
		{
			View = View.List;
			ModeLargeIcons.Checked = false;
			ModeListe.Checked = true;
			ModeTile.Checked = false;
		}

		private void ModeLargeIcons_Click(object sender, EventArgs e)
		{
			View = View.LargeIcon;
			ModeLargeIcons.Checked = true;
			ModeListe.Checked = false;
			ModeTile.Checked = false;
		}

		private void menu_Click(object sender, EventArgs e)
		{
			MenuItem mitem = (MenuItem) sender;
			// DirUp already calls GenListe, so the list is rebuilt twice here.
			DirUp((CategoryPath)mitem.Tag);
			GenListe();
		}

		private void menuPrincipal_Click(object sender, EventArgs e)
		{
			// GoRoot reports the folder left as From and moves the position to the root.
			GoRoot();
			GenListe();
		}

		private void Renomage_Click(object sender, EventArgs e)
		{
			SelectedItems[0].BeginEdit();
		}

		private void newDir_Click(object sender, EventArgs e)
		{
			CategoryPath NewDir = CategoryPath.CreateDirectory("Nouveau dossier", "");
			// Each click adds another folder with the same default name, and no save is called
			// here.
			_CurrentPosition.AddChild(NewDir);
			GenListe();
		}
#endregion

#region "Publiques"
		/// <summary>
		/// Ajout d'un element dans l'arbre, l'element sera automatiquement
		/// ajouté aux branches correspondantes a sa categoryPath
		/// </summary>
		/// <param name="objet"></param>
		public void AddItem(IOLicence.Rights CurrentRights, ICategorizableItem objet)
		{
			CategoryPath current = _Root;
			// Each segment of the category path, split on '|' or '/', may carry an image name in
			// parentheses, e.g. "Outils(Cle)" gives folder "Outils" with image "Cle". Segments
			// whose name part is empty, such as those produced by a leading or doubled separator,
			// are skipped without adding a level.
			string arbo, img, libel;
			CategoryPath dir;
			string[] catpath = objet.CategoryPath.Split(new char[] {'|', '/'});
			for (int i = 0; i < catpath.Length; i++)
			{
				arbo = catpath[i];
				img = GetImgName(arbo);
				libel = GetFolderName(arbo);
				if (libel != "")
				{
					// A lookup by label merges items whose paths share a folder name into one
					// folder.
					dir = current.SearchDirectory(libel);
					if (dir == null)
					{
						dir = CategoryPath.CreateDirectory(libel, img);
						current.AddChild(dir);
					}
					else
					{
						// An existing folder keeps its image unless this segment names one. A
						// later item can therefore change the icon that an earlier item gave the
						// folder.
						if (img != "") dir.Image = img;
					}
					current = dir;
				}
			}
			// The item always lands in the deepest folder reached. When every segment is empty,
			// that is the root.
			current.AddChild(CategoryPath.CreateItem(objet, objet.IsEnabled(CurrentRights)));
			// Showing newDir here lasts only until the next GenListe, which hides it again.
			if (objet.IsEditable) newDir.Visible = true;
		}
		/// <summary>
		/// Ajouter plusieurs objets a l'arborescence
		/// </summary>
		/// <param name="Items"></param>
		public void AddItems(IOLicence.Rights CurrentRights, List<ICategorizableItem> Items)
		{
			foreach (ICategorizableItem itm in Items)
			{
				AddItem(CurrentRights, itm);
			}
		}
		/// <summary>
		/// Defini l'image par defaut des elements
		/// </summary>
		/// <param name="Img"></param>
		public void SetDefautItemImg(string Img)
		{
			_ImgItem = Img;
		}
		/// <summary>
		/// Vide la Liste complétement
		/// </summary>
		public void ClearItems()
		{
			// A new root replaces the old tree. Entries added earlier, and any folders held by
			// callers, are no longer reachable from Root.
			_Root = CategoryPath.CreateDirectory("", "");
			_CurrentPosition = _Root;
			Items.Clear();
		}
		/// <summary>
		/// Retourne le TagObject de l'element selectionné dans la liste,
		/// si il n'y a pas d'element selectionné la valeur de retour est null,
		/// </summary>
		public ICategorizableItem SelectedItem
		{
			get
			{				
				SelectedListViewItemCollection coll = SelectedItems;
				if (coll.Count == 0) 
					return null;
				else
				{
					// A null Tag marks the ".." row. Folders and disabled entries also return
					// null, so the getter only ever yields enabled objects.
					CategoryPath path = (CategoryPath)coll[0].Tag;
					if (path == null)
						return null;
					else if (path.IsDirectory || !path.IsEnabled)
						return null;
					else
						return path.Object;
				}
			}
			set
			{
				// Rechercher l'objet dans la liste
				if (value != null)
				{
					// The id is searched in the whole tree. Only entries that have a parent, so
					// not the root itself, can be selected.
					CategoryPath po = _Root.SearchRecursiveEntryById(value.Id);
					if (po != null && po.Parent != null)
					{
						// Il existe et appartient a la liste, dont il faut le selectionner
						SelectedItems.Clear();
						// DirUp runs before the id is stored, so the GenListe inside DirUp uses
						// the old selection. The explicit GenListe that follows applies the new
						// one.
						DirUp(po.Parent);
						if (po != null) _CurrentSelectedId = po.CompleteId;
						GenListe();
					}
				}
			}
		}
		/// <summary>
		/// Selectionner une entree ou un dossier spécifique
		/// </summary>
		/// <param name="EntryName"></param>
		public bool SelectedEntry(string EntryName)
		{
			CategoryPath path = _Root.SearchRecursiveEntryById(EntryName);
			if (path != null && path.Parent != null)
			{
				SelectedItems.Clear();
				// Here the id is stored before DirUp, so the GenListe inside DirUp restores the
				// selection. If a listener cancels the navigation, the method still returns true.
				if (path != null) _CurrentSelectedId = path.CompleteId;
				DirUp(path.Parent);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Va a la racine
		/// </summary>
		public void GoRoot()
		{
			if (BeforeNavigationChanged != null)
			{
				NavigationEventArgs evArg= new NavigationEventArgs();
				evArg.Sens = false;
				evArg.From = _CurrentPosition;
				evArg.To = _Root;
				BeforeNavigationChanged(this, evArg);
				if (evArg.Cancel) return;
			}
			_CurrentPosition = _Root;
			GenListe();
			RetourArbo.MenuItems.Clear();
			RetourArbo.Enabled = false;
		}

		/// <summary>
		/// Va a un repertoire donné
		/// </summary>
		/// <param name="Dir"></param>
		public void GoDir(CategoryPath Dir)
		{
			// There is no navigation event and no null check, so a null Dir makes GenListe throw.
			_CurrentPosition = Dir;
			GenListe();
		}

		/// <summary>
		/// Image par defaut des elements
		/// </summary>
		public string DefaultItemImage
		{
			get { return _ImgItem; }
			set { _ImgItem = value; }
		}
		/// <summary>
		/// Racine de l'arbre
		/// </summary>
		public CategoryPath Root
		{
			get { return _Root; }
		}
#endregion

#region "Evenements"
		private void VListViewIcones_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Item is ListViewItem)
			{
				CategoryPath path = (CategoryPath)((ListViewItem)e.Item).Tag;
				if (path == null) return;
				// Folders, which have no Object, can always be dragged. Items can be dragged only
				// when they are editable.
				if (path.Object == null)
					base.DoDragDrop(SelectedItems, DragDropEffects.Move);
				else if (path.Object.IsEditable)
					base.DoDragDrop(SelectedItems, DragDropEffects.Move);
			}
		}

		private void VListViewIcones_DragOver(object sender, DragEventArgs e)
		{
			// identifier l'item sous le curseur
			System.Drawing.Point point = base.PointToClient(new System.Drawing.Point(e.X, e.Y));
			ListViewItem dragToItem = base.GetItemAt(point.X, point.Y);
			// The highlight is kept on one item at a time: the previous item is reset before the
			// item now under the cursor can be coloured.
			if (_HoverItem != null)
				_HoverItem.BackColor = Color.Transparent;
			_HoverItem = dragToItem;

			// vérifier le contenu du drag/drop
			// on ne peut dragndrop que quelque chose se trouvant sur la même listview
			SelectedListViewItemCollection draggedItemsColl = (SelectedListViewItemCollection)e.Data.GetData("System.Windows.Forms.ListView+SelectedListViewItemCollection");
			_DropOk = false;
			if (draggedItemsColl != null)
			{
				if (draggedItemsColl.Count > 0)
				{
					if (draggedItemsColl[0].ListView == this)
						_DropOk = true;
				}
			}
			if (dragToItem == null)
			{
				// aucun item sous le curseur
				e.Effect = DragDropEffects.None;
			}
			else
			{
				// un item est sous le curseur
				CategoryPath pathItemTag = (CategoryPath)dragToItem.Tag;
				// Only the ".." row (null Tag) and folders accept a drop. Dropping onto a plain
				// item is shown as not allowed.
				if (pathItemTag == null || pathItemTag.IsDirectory)
				{
					e.Effect = DragDropEffects.Move;
					_HoverItem.BackColor = Color.LightBlue;
				}
				else
					e.Effect = DragDropEffects.None;
			}			
		}

		private void VListViewIcones_DragDrop(object sender, DragEventArgs e)
		{
			// Only drags that DragOver marked as coming from this same list are accepted, and the
			// drop must land on an item.
			if (SelectedItems.Count == 0) return;
			if (!_DropOk) return;
			System.Drawing.Point point = base.PointToClient(new System.Drawing.Point(e.X, e.Y));
			ListViewItem dragToItem = base.GetItemAt(point.X, point.Y);
			if (dragToItem == null) return;
			int targetPos = dragToItem.Index;

			// liste, car on peut le déplacer pendant que l'on enlève un parent, qui peut bien etre la destination du déplacement ...
			ListViewItem[] ListItems = new ListViewItem[SelectedItems.Count];
			for (int c = 0 ; !(c > SelectedItems.Count-1) ; c++ )
			{
				ListItems[c] = SelectedItems[c];
			}

			for (int i = 0 ; i < ListItems.GetLength(0) ; i++)
			{
				ListViewItem item = ListItems[i];
				if (IsEditable(item))
				{
					CategoryPath path = ((CategoryPath)item.Tag);
					CategoryPath oldParent = path.Parent;
					// A target with a null Tag is the ".." row, so the entry moves up one level,
					// to the grandparent of its current folder. If the entry is already at the
					// root level, newParent is null and nothing moves.
					if (dragToItem.Tag == null)
					{
						// Deplacement dans l'arbo suppérieure
						CategoryPath newParent = oldParent.Parent;
						if (newParent != null)
						{
							// The entry is added to the new parent before it is removed from the
							// old one, so the tree always holds it. Here the new parent is the one
							// saved, while a move into a subfolder saves the old parent.
							newParent.AddChild((CategoryPath)item.Tag);
							oldParent.RemoveChild((CategoryPath)item.Tag);
							newParent.SaveChanges();
							if (ModifiedElement != null)
							{
								if (path.Object != null)
									ModifiedElement(this, new ModificationEventArgs(new ICategorizableItem[]{path.Object}));
								else
									ModifiedElement(this, new ModificationEventArgs(newParent.GetAllItems()));
							}
						}
					}
					else if (dragToItem != item)
					{
						// Deplacement vers un sous repertoire
						((CategoryPath)dragToItem.Tag).AddChild((CategoryPath)item.Tag);
						oldParent.RemoveChild((CategoryPath)item.Tag);
						oldParent.SaveChanges();
						if (ModifiedElement != null)
						{
							if (path.Object != null)
								ModifiedElement(this, new ModificationEventArgs(new ICategorizableItem[]{path.Object}));
							else
								ModifiedElement(this, new ModificationEventArgs(oldParent.GetAllItems()));
						}
					}
				}
			}
			GenListe();
		}

		private void VListViewIcones_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				// e.KeyData includes modifier keys, so Shift+F2 or Ctrl+F5 do not match these
				// cases.
				case Keys.F2:
					if (SelectedIndices.Count > 0)
					{
						if (IsEditable(SelectedItems[0]))
							Renomage_Click(this, null);
					}
					break;
				case Keys.F5:
					if (RefreshRequested != null)
						RefreshRequested(this, EventArgs.Empty);
					break;
			}
		}

		private void VListViewIcones_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			CategoryPath Edited = (CategoryPath)Items[e.Item].Tag;
			// A null label means the edit was cancelled, so the entry keeps its old name and
			// nothing is saved.
			if (e.Label == null) return;
			Edited.Nom = e.Label;
			_CurrentPosition.SaveChanges();
			if (ModifiedElement != null)
				ModifiedElement(this, new ModificationEventArgs(Edited.GetAllItems()));
			// GenListe is deferred through a second thread and BeginInvoke so the list is rebuilt
			// after the label edit has finished. Clearing Items while AfterLabelEdit is still
			// running could disturb the edit in progress.
			new System.Threading.Thread(new System.Threading.ThreadStart(delegate {
				BeginInvoke(new System.Threading.ThreadStart(GenListe));
			})).Start();
		}

		private bool IsEditable(ListViewItem item)
		{
			CategoryPath path = (CategoryPath)item.Tag;
			if (path == null || !path.IsEnabled) return false;
			// Folders (null Object) are editable whenever they are enabled.
			if (path.Object != null && !path.Object.IsEditable) return false;
			return true;
		}

		private void VListViewIcones_BeforeLabelEdit(object sender, LabelEditEventArgs e)
		{
			e.CancelEdit = !IsEditable(Items[e.Item]);
		}

		private void VListViewIcones_ParentChanged(object sender, EventArgs e)
		{
			// On attends que le contrôle ait un parent
			if (Parent != null) 
			{		
				// On recherche la fiche parent
				Control parent = Parent;
				// The loop climbs to the top-level control. If that control is not yet a Form,
				// this handler subscribes to the top control's ParentChanged and retries when the
				// chain is later attached to a form. It then detaches itself from this control
				// either way.
				while (parent.Parent != null) 
				{
					parent = parent.Parent;
				}
				if (parent is Form)
				{
					// A direct cast, so a top-level Form that is not an ObnoTor.VForm throws
					// InvalidCastException here.
					ObnoTor.VForm p = (ObnoTor.VForm)parent;
					p.AvantSauvegardXml +=new EventHandler(VListViewIcones_AvantSauvegardXml);
					p.ApresLectureXml +=new EventHandler(VListViewIcones_ApresLectureXml);
				}
				else
				{
					parent.ParentChanged +=new EventHandler(VListViewIcones_ParentChanged);
				}
				this.ParentChanged -=new EventHandler(VListViewIcones_ParentChanged);
			}
		}

		private void VListViewIcones_ApresLectureXml(object sender, EventArgs e)
		{
			ObnoTor.VForm parent = (ObnoTor.VForm)this.FindForm();
			if (parent != null)
			{
				// Settings are stored per user under the form's type name. Every instance of this
				// control on the same form type therefore shares one set of values.
				string name = parent.GetType().ToString();
				// Mode
				int Mode = (int)Parametre.CurrentUser.ConfortParams.GetParam(name, "ModeListe", 0);
				// An unknown stored mode falls back to LargeIcon. The menu checks set here are
				// never cleared, so they assume this handler runs once, on a fresh control.
				switch ((View)Mode)
				{
					case View.List:
						View = View.List;
						ModeListe.Checked = true;
						break;
					case View.Tile:
						View = View.Tile;
						ModeTile.Checked = true;
						break;
					case View.LargeIcon:
						View = View.LargeIcon;
						ModeLargeIcons.Checked = true;
						break;
					default:
						View = View.LargeIcon;
						ModeLargeIcons.Checked = true;
						break;
				}
				// Taille du texte
				_TextSize = (int)Parametre.CurrentUser.ConfortParams.GetParam(name, "TailleTexte", 8);
				// Any stored value other than 7 or 8 is shown as "big text", while the raw stored
				// value is still used as the font size.
				if (_TextSize == 7)
				{
					mitemSmallText.Checked = true;
				}
				else if (_TextSize == 8)
				{
					mitemMediumText.Checked = true;
				}
				else
				{
					mitemBigText.Checked = true;
				}
				// Taille des icones
				_IconSize =	(int)Parametre.CurrentUser.ConfortParams.GetParam(name, "TailleIcones", 25);
				// Any stored value other than 15 or 25 checks "big icons", while the raw stored
				// value is still used as the image size.
				if (_IconSize == 15)
				{
					mitemSmallIcons.Checked = true;
				}
				else if (_IconSize == 25)
				{
					mitemMediumIcons.Checked = true;
				}
				else
				{
					mitemBigIcons.Checked = true;
				}

				// Generation de la liste
				GenListe();
			}
		}

		private void VListViewIcones_AvantSauvegardXml(object sender, EventArgs e)
		{
			ObnoTor.VForm parent = (ObnoTor.VForm)this.FindForm();
			if (parent != null)
			{
				string name = parent.GetType().ToString();
				Parametre.CurrentUser.ConfortParams.SetParam(name, "ModeListe", (int)View);
				Parametre.CurrentUser.ConfortParams.SetParam(name, "TailleIcones", _IconSize);
				Parametre.CurrentUser.ConfortParams.SetParam(name, "TailleTexte", _TextSize);
			}
		}

		private void GenContextMenu()
		{
			CategoryPath cp = _CurrentPosition;
			RetourArbo.MenuItems.Clear();
			List<CategoryPath> dirstack = new List<CategoryPath>();
			// The loop collects every ancestor, nearest first. Reverse then puts the root first,
			// so the menu reads from the root down to the direct parent.
			while ((cp = cp.Parent) != null)
			{
				dirstack.Add(cp);
			}
			if (dirstack.Count > 0)
			{
				dirstack.Reverse();
				foreach (CategoryPath path in dirstack)
				{
					// Générer un repertoire
					MenuItem m = new MenuItem();
					// Only the root has no parent. It gets the "Menu principal" entry, which
					// resets to the root instead of navigating through DirUp.
					if (path.Parent != null)
					{
						m.Click +=new EventHandler(menu_Click);
						m.Text = path.Nom;
					}
					else
					{
						m.Click +=new EventHandler(menuPrincipal_Click);
						m.Text = LoadResources.LoadPack.Translate("Menu principal");
					}
					m.Tag = path;
					RetourArbo.MenuItems.Add(m);
				}
				RetourArbo.Enabled = true;
			}
			else
			{
				RetourArbo.MenuItems.Clear();
				RetourArbo.Enabled = false;
			}
		}
		/// <summary>
		/// Generation de la liste des items contenus dans le repertoire courant
		/// </summary>
		public void GenListe()
		{		
			// The list is rebuilt from scratch, and so are both image lists. Indexes 0, 1 and 2
			// must stay folder, parent and default item, because
			// CreateListViewItemFromCategoryPath and the ".." row rely on those fixed positions.
			Items.Clear();
			// newDir is hidden here and shown again by CreateListViewItemFromCategoryPath only
			// when the current folder holds an editable object.
			newDir.Visible = false;
			// Générer menu contextuel
			GenContextMenu();
			// Generer les icones
			// Icones de la liste
			Font oldFont = this.Font;
			ImageList oldLarge = LargeImageList;
			ImageList oldSmall = SmallImageList;
			this.Font = new Font("Verdana", _TextSize);
			if (oldFont != null && oldFont != this.Font) oldFont.Dispose();
			// New ImageList objects are created on every call, and the earlier ones are disposed
			// once replaced.
			LargeImageList = new ImageList();
			SmallImageList = new ImageList();
			if (oldLarge != null) oldLarge.Dispose();
			if (oldSmall != null) oldSmall.Dispose();
			LargeImageList.ColorDepth=ColorDepth.Depth32Bit;
			SmallImageList.ColorDepth=ColorDepth.Depth32Bit;
			// Only the large list is resized. SmallImageList keeps the ImageList default size, so
			// the icon size menu only affects LargeIcon and Tile views.
			LargeImageList.ImageSize = new Size(_IconSize, _IconSize);
			// Dossier
			System.Drawing.Image imgFolder = LoadResources.LoadPack.GetImage(ImgDossier);
			LargeImageList.Images.Add(imgFolder);
			SmallImageList.Images.Add(imgFolder);
			// Dossier parent
			System.Drawing.Image imgParent = LoadResources.LoadPack.GetImage(ImgParent);
			LargeImageList.Images.Add(imgParent);
			SmallImageList.Images.Add(imgParent);
			// Item
			System.Drawing.Image DefaultImg = LoadResources.LoadPack.GetImage(_ImgItem);
			LargeImageList.Images.Add(DefaultImg);
			SmallImageList.Images.Add(DefaultImg);
			// Items des repertoires
			ListViewItem ItemParent;
			if (_CurrentPosition != _Root)
			{
				ItemParent = new ListViewItem();
				ItemParent.Text = LibelleNiveauSuperieur;
				ItemParent.ImageIndex = 1;
				Items.Add(ItemParent);
			}
			// Items de l'objet
			if (_CurrentPosition.HaveChilds())
			{
				foreach (CategoryPath CatPath in _CurrentPosition)
				{
					Items.Add(CreateListViewItemFromCategoryPath(CatPath));
				}
			}
			// Restores the remembered selection by CompleteId and stops at the first match. The
			// ".." row is never selected.
			foreach (object o in Items)
			{
				ItemParent = (ListViewItem)o;
				CategoryPath path = (CategoryPath)ItemParent.Tag;
				if (path != null)
				{
					if (path.CompleteId == _CurrentSelectedId)
					{
						SelectedIndices.Add(ItemParent.Index);
						break;
					}
				}
				else
					ItemParent.Selected = false;
			}
		}

		private ListViewItem CreateListViewItemFromCategoryPath(CategoryPath path)
		{
			if (path.Object != null && path.Object.IsEditable)
				newDir.Visible = true;
			ListViewItem item = new ListViewItem();
			string ImgName = path.Image;
			if (ImgName != null && ImgName != "")
			{
				// Named images are loaded once per rebuild and cached by key in both image lists,
				// so their indexes stay aligned.
				if (!LargeImageList.Images.ContainsKey(ImgName))
				{
					LargeImageList.Images.Add(ImgName, LoadResources.LoadPack.GetImage(ImgName));
					SmallImageList.Images.Add(ImgName, LoadResources.LoadPack.GetImage(ImgName));
				}
				item.ImageIndex = LargeImageList.Images.IndexOfKey(ImgName);
			}
			// A new ListViewItem starts with ImageIndex -1. The fallback images apply when the
			// entry names no image.
			if (item.ImageIndex < 0)
			{
				if (path.IsDirectory)
					item.ImageIndex = 0;
				else
					item.ImageIndex = 2;
			}

			item.Text = path.Nom;
			item.Tag = path;
			if (!path.IsEnabled)
				item.ForeColor = System.Drawing.Color.DarkGray;
			return item;
		}

		private void VListViewIcones_Click(object sender, EventArgs e)
		{
			OnSelect(false);
		}

		private void VListViewIcones_DoubleClick(object sender, EventArgs e)
		{
			if (SelectedIndices.Count > 0)
			{
				CategoryPath path = (CategoryPath)SelectedItems[0].Tag;
				if (path == null)
					DirUp(null);
				else if (path.IsDirectory)
					DirDown(path);
				else
					OnSelect(true);
			}
		}


		private void OnSelect(bool DoubleClick)
		{
			// oldId is always empty. Any click that lands on an entry therefore raises the event,
			// even when it is the same entry as before.
			string oldId = "";
			_CurrentSelectedId = "";
			if (SelectedItems.Count > 0)
			{
				if (IsEditable(SelectedItems[0]))
					Renomage.Visible = true;
				else
					Renomage.Visible = false;
				CategoryPath path = (CategoryPath)SelectedItems[0].Tag;
				if (path != null)
					_CurrentSelectedId = path.CompleteId;
			}
			else
				Renomage.Visible = false;
			// A click on empty space or on the ".." row leaves the id empty and raises no event.
			if (oldId != _CurrentSelectedId)
			{
				if (!DoubleClick)
				{
					// Evt
					if (SelectedChanged != null)
						SelectedChanged(this, EventArgs.Empty);
				}
				else
				{
					// Evt
					if (SelectedChangedDoubleClick != null)
						SelectedChangedDoubleClick(this, EventArgs.Empty);
				}
			}
		}

#endregion

#region "Routines"
		/// <summary>
		/// Renvoie la portion de definition d'image de la categorie
		/// </summary>
		/// <param name="CategoryName"></param>
		/// <returns></returns>
		private static string GetImgName(string CategoryName)
		{
			// The image part is only read when '(' is past the first character, so a name like
			// "(Img)" is treated as having no image. GetFolderName still cuts at index 0 for such
			// a name, which leaves an empty label, and AddItem then skips the segment.
			int Pos1 = CategoryName.IndexOf('(');
			if (Pos1 > 0)
			{
				// When there is no ')' after '(', IndexOf returns -1 and Substring receives a
				// negative length, so it throws ArgumentOutOfRangeException.
				int Pos2 = CategoryName.IndexOf(')', Pos1);
				return CategoryName.Substring(Pos1+1, Pos2-Pos1-1);
			}				
			else
				return "";
		}
		/// <summary>
		/// Renvoit le nom de la categorie sans sa portion de definition d'image
		/// </summary>
		/// <param name="catFolder"></param>
		/// <returns></returns>
		private static string GetFolderName(string catFolder)
		{
			int pdeb = catFolder.IndexOf('(');
			if (pdeb<0)
				return catFolder;
			else
				return catFolder.Substring(0, pdeb);
		}
#endregion
	}
}
