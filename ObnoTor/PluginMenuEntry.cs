/*
 * Turns plugin entries whose names are '|'-separated paths into WinForms menu items, context-menu
 * items and toolbar buttons that launch the plugin when clicked. _AlterMenuUI groups the sorted
 * entries into a tree of PluginsMenuItemTree nodes keyed by lower-cased path, and TreeFillMenu
 * walks that tree to add items while dropping surplus separators. Each created item carries its
 * entry in Tag, which is how newEntry_Click finds the plugin to launch and how RefreshTitles finds
 * the items whose text must change. SecurityRecurCheckMenuItem and ReloadIconsForMenuItems
 * post-process an existing menu tree for user rights and theme icons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using MelnoBex;

using IOLicence;
using LoadResources;
using PlugIns;

namespace ObnoTor
{
    /// <summary>
    /// Plugin entry that can appear in menus and toolbars; its Title, the last '|' segment of the
    /// name, is the text shown on every item it creates.
    /// </summary>
    public class PluginMenuEntry : PluginEntry
    {
        /// <summary>
        /// Backing delegate for EvCreationMenuItem. CreateMenuItem and CreateContextMenuItem invoke
        /// it with the new item as sender after Tag, Click and PluginEntry are set, so subscribers
        /// get a fully wired item; GetToolStripItem never raises it.
        /// </summary>
        private EventHandler creationMenuItemHandler = null;
        [Description("Création d'un menu"),
        Category("PluginMenuEntry"),
        Browsable(true)]
        public event EventHandler EvCreationMenuItem
        {
            add { creationMenuItemHandler += value; }
            remove { creationMenuItemHandler -= value; }
        }

        public string Title
        {
            get { return _2Title; }
            set
            {
                // Keeps only the text after the last '|', so 'Fichier|Ouvrir' becomes 'Ouvrir';
                // any value ending in '-' collapses to '-', the text the menu builders treat as a
                // separator. A null value throws here because EndsWith is called on it.
                if (value.EndsWith("-") == false)
                {
                    int indexSep = value.LastIndexOf('|');
                    if (indexSep > -1)
                        _2Title = value.Substring(indexSep + 1);
                    else
                        _2Title = value;
                }
                else _2Title = "-";
            }
        }

        /// <summary>
        /// Returned by IsDirectLaunchable; only the second constructor changes it from true.
        /// </summary>
        public bool CanBeAutoStarted = true;
        /// <summary>
        /// Null when no icon name was given or when building the PluginIcon threw, which is why
        /// every use here checks it first.
        /// </summary>
        public readonly PluginIcon pIcon = null;
        private string _2Title = "";

        public PluginMenuEntry(string RefPriority, string EntryName, string EntryIcon, Type EntryType, params CSTRights[] Rights) :
            base(RefPriority, EntryName, EntryType, Rights)
        {
            // Going through the Title setter gives the base Name the same last-segment trimming.
            Title = Name;
            // Any exception from the PluginIcon constructor is swallowed and leaves the entry
            // without an icon, so a bad icon name never stops the entry from being created.
            try
            {
                if (!string.IsNullOrEmpty(EntryIcon))
                    pIcon = new PluginIcon(EntryIcon);
            }
            catch { pIcon = null; }
        }

        /// <summary>
        /// Always passes an empty icon name, so entries made this way never have a pIcon.
        /// </summary>
        public PluginMenuEntry(string RefPriority, string EntryName, Type EntryType, bool CanStart, params CSTRights[] Rights) :
            this(RefPriority, EntryName, "", EntryType, Rights)
        {
            CanBeAutoStarted = CanStart;
        }

        /// <summary>
        /// Only the icon's own images are rebuilt; images already placed on menu items change when
        /// ReloadIconsForMenuItems is run over them.
        /// </summary>
        public override void OnThemeChanged()
        {
            if (pIcon != null)
                pIcon.ReloadIcons();
        }

        public override bool IsDirectLaunchable()
        {
            return CanBeAutoStarted;
        }

        public override bool RefreshTitles()
        {
            // The base refresh decides whether anything changed; the Title is reapplied from
            // _Title either way, but menus are only searched when changed is true.
            bool changed = base.RefreshTitles();

            if (_Title != "") Title = _Title;
            // MAJ du titre dans le Menu association
            if (changed == true && WindowsManager.Manager != null && WindowsManager.Manager.MainWindow != null)
            {
                // Recherche du MenuItem associé au plugin
                if (WindowsManager.Manager.MainWindow.Menu != null)
                    _SearchMenuItem(WindowsManager.Manager.MainWindow.Menu.MenuItems);

                // Recherche des MenuItem des WinThèmes associés au plugin
                foreach (System.Windows.Forms.Form Win in WindowsManager.Manager)
                    _SearchWindows(Win);
            }
            return changed;
        }

        /// <summary>
        /// Handles the form's own menu, then recurses into each owned form, so forms owned by owned
        /// forms are reached too.
        /// </summary>
        private void _SearchWindows(Form Form)
        {
            if (Form.Menu != null)
                _SearchMenuItem(Form.Menu.MenuItems);

            foreach (Form c in Form.OwnedForms)
                _SearchWindows(c);
        }

        /// <summary>
        /// Depth-first search for the first item whose Tag is this entry; it renames that item and
        /// returns true, which also stops every caller up the recursion, so at most one item per
        /// call is renamed. The foreach casts each item to VMMenuItem.
        /// </summary>
        private bool _SearchMenuItem(Menu.MenuItemCollection MenuItems)
        {
            foreach (VMMenuItem item in MenuItems)
            {
                if (item.Tag == this)
                {
                    item.Text = Title;
                    return true;
                }

                if (item.MenuItems != null)
                    if (_SearchMenuItem(item.MenuItems))
                        return true;
            }
            return false;
        }

        public VMMenuItem CreateMenuItem()
        {
            VMMenuItem newEntry = new VMMenuItem();
            newEntry.Text = Title;
            if (pIcon != null)
                newEntry.Image = pIcon.GetImage(16);
            
            // Tag holds this entry both for newEntry_Click and for the search done by
            // RefreshTitles.
            newEntry.Tag = this;
            newEntry.Click += new EventHandler(newEntry_Click);
            newEntry.PluginEntry = this;

            if (creationMenuItemHandler != null)
                creationMenuItemHandler(newEntry, EventArgs.Empty);

            return newEntry;
        }

        /// <summary>
        /// Same wiring as CreateMenuItem but with no image; the Menu.MenuItemCollection overload of
        /// TreeFillMenu uses it.
        /// </summary>
        public VBaseMenuItem CreateContextMenuItem()
        {
            VBaseMenuItem newEntry = new VBaseMenuItem();
            newEntry.Text = Title;
            
            newEntry.Tag = this;
            newEntry.Click += new EventHandler(newEntry_Click);
            newEntry.PluginEntry = this;

            if (creationMenuItemHandler != null)
                creationMenuItemHandler(newEntry, EventArgs.Empty);

            return newEntry;
        }

        /// <summary>
        /// Toolbar button that shows only the image at the requested size, with Title as its text;
        /// with no icon the image stays null, and unlike the menu items it sets no PluginEntry.
        /// </summary>
        public VToolStripButton GetToolStripItem(int IconSize)
        {
            Image img = null;
            if (pIcon != null)
                img = pIcon.GetImage(IconSize);

            VToolStripButton newEntry = new VToolStripButton();
            newEntry.Text = Title;
            newEntry.Image = img;
            newEntry.AutoSize = true;
            newEntry.DisplayStyle = ToolStripItemDisplayStyle.Image;
            newEntry.Tag = this;

            newEntry.Click += new EventHandler(newEntry_Click);

            return newEntry;
        }

        /// <summary>
        /// Reads the entry from the sender's Tag instead of using this, so the launch goes to
        /// whatever entry the clicked item carries. VMMenuItem is tested before plain MenuItem, and
        /// a sender of any other type returns without launching.
        /// </summary>
        void newEntry_Click(object sender, EventArgs e)
        {
            PluginMenuEntry Plug = null;

            if (sender is VMMenuItem)
                Plug = (sender as VMMenuItem).Tag as PluginMenuEntry;
            else if (sender is MenuItem)
                Plug = (sender as MenuItem).Tag as PluginMenuEntry;
            else if (sender is System.Windows.Forms.ToolStripItem)
                Plug = (sender as System.Windows.Forms.ToolStripItem).Tag as PluginMenuEntry;
            else return;

            Plug.Launch();           
        }

        public override string ToString()
        {
            // The text is split on "&&" while single '&' mnemonic markers are removed, and then
            // joined back, so a literal ampersand survives. Example: "Fichier|&Ouvrir" gives
            // "Fichier, Ouvrir".
            string[] parts = Name.Replace("|", ", ").Split(new string[] { "&&" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
                parts[i] = parts[i].Replace("&", "");
            return string.Join("&&", parts);
        }

        /// <summary>
        /// Clears the target first so the context menu is rebuilt from scratch, whereas AlterMenuUI
        /// adds to whatever the collection already holds.
        /// </summary>
        public static void GetGeneralContextMenu(PlugIns.PluginManager Plugs, Menu.MenuItemCollection MenuToComplete)
        {
            MenuToComplete.Clear();
            _AlterMenuUI(Plugs, MenuToComplete);
        }

        public static void AlterMenuUI(PlugIns.PluginManager Plugs, VMMenuItemCollection MenuToComplete)
        {
            _AlterMenuUI(Plugs, MenuToComplete);
        }

        /// <summary>
        /// Shared by both public entry points. A VMMenuItemCollection gets VMMenuItem items through
        /// CreateMenuItem, any other non-null collection gets VBaseMenuItem items through
        /// CreateContextMenuItem, and a null collection raises an ArgumentException.
        /// </summary>
        private static void _AlterMenuUI(PlugIns.PluginManager Plugs, Menu.MenuItemCollection MenuToComplete)
        {
            char[] coup = { '|' };
            // Initialisation
            Dictionary<string, PluginsMenuItemTree> pleasePutMyTreeHere = new Dictionary<string, PluginsMenuItemTree>();
            // The dictionary maps a lower-cased cumulative path such as '|outils|export' to its
            // node, so 'Outils|Export' and 'outils|Import' share one 'Outils' node whose Name
            // keeps the casing of whichever came first in GetSortPlugEntries order.
            PluginsMenuItemTree root = new PluginsMenuItemTree();

            // Parcours des plugin pour trouver les menuEntries
            foreach (PlugIns.PluginEntry Plug in Plugs.GetSortPlugEntries())
            {
                if (Plug is ObnoTor.PluginMenuEntry)
                {
                    ObnoTor.PluginMenuEntry iPlug = (ObnoTor.PluginMenuEntry)Plug;
                    string Name = iPlug.Name;

                    // Parsing
                    string[] iName = Name.Split(coup);
                    // A name with no '|' is filed under the translated '&Autres programmes'
                    // submenu, so 'Calc' is treated as '&Autres programmes|Calc'.
                    if (iName.Length < 2) iName = new string[2] { LoadPack.Translate("&Autres programmes"), iName[0] };
                    string bit = "";
                    PluginsMenuItemTree iTree = root;

                    // Parcours de la Ref pour construire l'arbre
                    int niv = 0;
                    foreach (string r in iName)
                    {
                        niv++;
                        bit += "|" + r.ToLower();
                        // Only a node newly created on the last segment receives the plugin; if
                        // the full path already exists, from an earlier plugin with the same path
                        // or as an intermediate node, this plugin adds no item. A later, longer
                        // path can hang children under a leaf, but TreeFillMenu does not show the
                        // children of a node that carries a plugin.
                        if (!pleasePutMyTreeHere.ContainsKey(bit))
                        {
                            PluginsMenuItemTree nextRoot = new PluginsMenuItemTree();
                            nextRoot.Name = r;
                            if (niv == iName.Length)
                            {
                                nextRoot.PluginEntry = iPlug;
                            }
                            iTree.Childs.Add(nextRoot);
                            pleasePutMyTreeHere.Add(bit, nextRoot);
                        }
                        iTree = pleasePutMyTreeHere[bit];
                    }
                }
            }
            // Only the tree reachable from root is needed from here on.
            pleasePutMyTreeHere.Clear();

            // Remplissage des menus sans séparateur en début et fin de menu
            if (MenuToComplete is VMMenuItemCollection)
                TreeFillMenu((VMMenuItemCollection)MenuToComplete, root);
            else if (MenuToComplete != null)
                TreeFillMenu(MenuToComplete, root);
            else throw new ArgumentException(LoadPack.Translate("Type de menu non supporté"));
        }

        /// <summary>
        /// Adds one item per child in tree order: a child with a plugin becomes that plugin's item,
        /// and any other child becomes a submenu named after its segment and filled recursively.
        /// </summary>
        private static void TreeFillMenu(VMMenuItemCollection MenuItems, PluginsMenuItemTree Bits)
        {
            int nChild = Bits.Childs.Count;

            if (nChild > 0)
            {
                int i = 0;
                bool skipSeparator = true;

                foreach (PluginsMenuItemTree Bit in Bits.Childs)
                {
                    // A '-' child is dropped when it would open the menu, follow another kept
                    // separator, or be the last child. Trace for '-', 'A', '-', '-', 'B', '-': the
                    // first is leading, the fourth follows a kept separator and the sixth is last,
                    // leaving A, '-', B.
                    if ((skipSeparator && Bit.Name.StartsWith("-")) ||
                        (i == Bits.Childs.Count-1 && Bit.Name.StartsWith("-")))
                    {
                        i++;
                        continue;
                    }

                    if (Bit.Name.StartsWith("-") == false)
                        skipSeparator = false;
                    else
                        skipSeparator = true;

                    VMMenuItem BitEntry = null;

                    if (Bit.PluginEntry != null)
                    {
                        MenuItems.Add(Bit.PluginEntry.CreateMenuItem());
                    }
                    else
                    {
                        BitEntry = new VMMenuItem(Bit.Name);
                        MenuItems.Add(BitEntry);

                        TreeFillMenu(BitEntry.MenuItems, Bit);
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Same layout rules as the VMMenuItemCollection overload, but builds VBaseMenuItem
        /// submenus and context items.
        /// </summary>
        private static void TreeFillMenu(Menu.MenuItemCollection MenuItems, PluginsMenuItemTree Bits)
        {
            int nChild = Bits.Childs.Count;

            if (nChild > 0)
            {
                int i = 0;
                bool skipSeparator = true;

                foreach (PluginsMenuItemTree Bit in Bits.Childs)
                {
                    if ((skipSeparator && Bit.Name.StartsWith("-")) ||
                        (i == Bits.Childs.Count-1 && Bit.Name.StartsWith("-")))
                    {
                        i++;
                        continue;
                    }

                    if (Bit.Name.StartsWith("-") == false)
                        skipSeparator = false;
                    else
                        skipSeparator = true;

                    VBaseMenuItem BitEntry = null;

                    if (Bit.PluginEntry != null)
                    {
                        MenuItems.Add(Bit.PluginEntry.CreateContextMenuItem());
                    }
                    else
                    {
                        BitEntry = new VBaseMenuItem(Bit.Name);
                        MenuItems.Add(BitEntry);

                        TreeFillMenu(BitEntry.MenuItems, Bit);
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Orders entries by string comparison of their displayed Title, the last name segment, not
        /// by full path or priority.
        /// </summary>
        public class SortByTitle : IComparer<PluginMenuEntry>
        {
            public int Compare(PluginMenuEntry item1, PluginMenuEntry item2)
            {
                return item1.Title.CompareTo(item2.Title);
            }
        }

        /// <summary>
        /// Node of the tree built by _AlterMenuUI; the root has an empty Name and no entry, and
        /// only nodes holding a PluginEntry become clickable items.
        /// </summary>
        private class PluginsMenuItemTree
        {
            public string Name = "";
            public PluginMenuEntry PluginEntry = null;

            public List<PluginsMenuItemTree> Childs = new List<PluginsMenuItemTree>();
        }

        /// <summary>
        /// Small has the same value, 16, that this class passes to GetImage for menu images.
        /// </summary>
        public enum IconSize
        {
            [Description("Petit format")]
            Small = 16,
            [Description("Format standard")]
            Normal = 32,
            [Description("Grand format")]
            Large = 48,
            [Description("Format XXL")]
            ExtraLarge = 64
        }

        /// <summary>
        /// Walks depth-first, children before their parent, giving each VMMenuItem tied to a
        /// PluginMenuEntry with an icon a fresh 16-pixel image, so menus follow icons reloaded by
        /// OnThemeChanged. The foreach casts each item to VBaseMenuItem.
        /// </summary>
        public static void ReloadIconsForMenuItems(Menu.MenuItemCollection itemsCollection)
        {
            if (itemsCollection != null)
            {
                foreach (VBaseMenuItem mi in itemsCollection)
                {
                    ReloadIconsForMenuItems(mi.MenuItems);

                    if (mi.PluginEntry != null && mi is VMMenuItem
                        && mi.PluginEntry != null && mi.PluginEntry is PluginMenuEntry)
                    {
                        VMMenuItem vni = (VMMenuItem)mi;
                        PluginMenuEntry plEnt = (PluginMenuEntry)mi.PluginEntry;
                        if (plEnt.pIcon != null)
                            vni.Image = plEnt.pIcon.GetImage(16);
                    }
                }
            }
        }

        /// <summary>
        /// Hides and disables items the user may not use and returns how many non-separator items
        /// stay visible at this level, which lets the parent call hide a submenu that ends up
        /// empty. Children are checked first so their count is known before the parent is decided.
        /// </summary>
        public static int SecurityRecurCheckMenuItem(Menu.MenuItemCollection itemsCollection, IOLicence.IOLicence UserLicence, IOLicence.Rights UserRights)
        {
            int nbItems = 0;
            // True right after a separator was kept, so a second separator in a row is hidden; the
            // next kept item resets it.
            bool firstItem = false;
            // Last item or separator left visible; if it is a separator once the loop ends, it is
            // hidden so no menu ends on one.
            VBaseMenuItem lastSep = null;

            if (itemsCollection != null)
            {
                foreach (VBaseMenuItem t in itemsCollection)
                {
                    int items = SecurityRecurCheckMenuItem(t.MenuItems, UserLicence, UserRights);

                    bool control;
                    // Items without a plugin pass; with both licence and rights present the plugin
                    // decides, otherwise only plugins needing no rights pass.
                    if (t.PluginEntry == null)
                        control = true;
                    else if (UserLicence != null && UserRights != null)
                        control = t.PluginEntry.Control(UserLicence, UserRights);
                    else
                    {
                        if (t.PluginEntry.NeededRights.Length > 0)
                            control = false;
                        else
                            control = true;
                    }


                    // Et on applique les décisions sur l'icône
                    if ((t.Text != "-" || firstItem == true) && (
                        (t.MenuItems.Count > 0 && items <= 0) ||
                        (!control && items == 0)))
                    {
                        // Reached by a non-separator, or by a separator just after a kept
                        // separator, that is either a submenu whose children are all hidden or a
                        // denied item with no visible children; a denied plain item has no
                        // children, so items is 0 and it is hidden.
                        t.Visible = false;
                        t.Enabled = false;
                    }
                    else if (t.Text != "-")
                    {
                        lastSep = t;
                        t.Enabled = true;
                        // Mono shows every child of a menu item it shows again: the children's check is applied anew
                        if (!t.Visible && t.MenuItems.Count > 0)
                        {
                            t.Visible = true;
                            SecurityRecurCheckMenuItem(t.MenuItems, UserLicence, UserRights);
                        }
                        t.Visible = true;

                        // Only non-separators count toward the returned total.
                        nbItems++;
                        firstItem = false;

                        if (t is VMMenuItem && t.PluginEntry is PluginMenuEntry)
                        {
                            // Only items already showing an image get it refreshed from the icon.
                            if (((VMMenuItem)t).Image != null && ((PluginMenuEntry)t.PluginEntry).pIcon != null)
                                ((VMMenuItem)t).Image = ((PluginMenuEntry)t.PluginEntry).pIcon.GetImage(16);
                        }
                    }
                    else if (nbItems == 0 || firstItem == true)
                    {
                        // A separator with nothing kept before it at this level, or right after
                        // another kept separator. Trace for A, '-', hidden B, '-', C: the second
                        // separator is hidden because firstItem is still true, leaving A, '-', C.
                        t.Visible = false;
                        t.Enabled = false;
                    }
                    else
                    {
                        lastSep = t;
                        t.Enabled = true;
                        t.Visible = true;

                        firstItem = true;
                    }
                }

                if (lastSep != null)
                {
                    // For A, '-', hidden B the separator is the last kept element and is hidden
                    // here.
                    if (lastSep.Text == "-")
                    {
                        lastSep.Visible = false;
                        lastSep.Enabled = false;
                    }
                }
            }
            return nbItems;
        }
    }

    /// <summary>
    /// Menu entry named Root followed by '-', with no icon and no type; when Root ends in '|' the
    /// last path segment is '-', which the Title setter and TreeFillMenu treat as a separator.
    /// Separators with identical paths share one tree node, so only the first of them is placed.
    /// </summary>
    public class PluginMenuSeparator : PluginMenuEntry
    {
        /// <summary>
        /// Uses an empty priority string.
        /// </summary>
        public PluginMenuSeparator(string Root, params CSTRights[] Rights) :
            base("", Root + "-", "", null, Rights)
        {
        }

        public PluginMenuSeparator(string RefPriority, string Root, params CSTRights[] Rights) :
            base(RefPriority, Root + "-", "", null, Rights)
        {
        }
    }
}
