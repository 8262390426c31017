/*
 * A main menu that holds a bar colour, an icon image list and its own VMMenuItemCollection, which
 * both constructors create after the empty InitializeComponent. _Distance and _Top are internal
 * and start at zero. FindMenuItem and GetContextMenu hide the base methods and cast their results
 * with as, so a result of another type comes back as null.
 */
namespace MelnoBex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// Summary description for VMainMenu.
	/// </summary>
	public class VMainMenu:System.Windows.Forms.MainMenu
	{
		internal int _Distance = 0;
		internal int _Top = 0;
		/// <summary>
		/// Icon edge length in pixels, shared as a constant by all instances.
		/// </summary>
		public const int IconSize = 16;
		private ImageList _IconMenu = null;

		[Description("Couleur de la barre vertical// désactivé"),
		Category("Comportement"),Browsable(true)]
		public Color ColorBar
		{
			get{return _ColorBar;}
			set{_ColorBar = value;}
		}
		private Color _ColorBar = SystemColors.Highlight;

		[Description("Liste d'icone pour le menu"),
		Category("Comportement"),Browsable(true)]
		public ImageList IconMenu
		{
			get{return _IconMenu;}
			set{_IconMenu = value;}
		}

		private VMMenuItemCollection IMenu=null;

		public VMainMenu()
		{
			InitializeComponent();
			IMenu=new VMMenuItemCollection(this);
		}

		public VMainMenu(VMMenuItem[] menuItems):base(menuItems)
		{
			InitializeComponent();
			IMenu=new VMMenuItemCollection(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Enumeration des menus"),
		Category("Comportement"),Browsable(true)]
		public VMMenuItemCollection MenuItems
		{
			get{return this.IMenu;}
		}

		public new VMMenuItem FindMenuItem(int type, IntPtr value)
		{
			return base.FindMenuItem(type, value) as VMMenuItem;
		}

		public new VContextMenu GetContextMenu()
		{
			return base.GetContextMenu() as VContextMenu;
		}

		private void InitializeComponent()
		{
		}
	}
}
