/*
 * An owner-drawn menu item that carries an icon index, an image and a check-mode flag, and exposes
 * child items through a VMMenuItemCollection that every constructor builds. ImageFromIconPack can
 * supply the image: a non-blank name loads a 16-pixel image from LoadPack at run time, while in
 * design mode the image is cleared instead. FindMenuItem, GetContextMenu and GetMainMenu hide the
 * base versions and cast their results with as, so an object of another type comes back as null.
 * PaintOnMeasureItem and PaintOnDrawItem let outside code run the base class's measure and draw
 * handlers.
 */
namespace MelnoBex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using MelnoBex.Designers;
	using LoadResources;
	using Parametre;
	using System.Drawing.Drawing2D;



	public class VMMenuItem : VBaseMenuItem
	{

		[Browsable(true), Description("index de l'icone"), DefaultValue(-1)]
		public int IndexIcon
		{
			get { return indexIcon; }
			set { indexIcon = value; }
		}
		[Browsable(true), Description("Image"), DefaultValue(-1)]
		public System.Drawing.Image Image
		{
			get { return image; }
			set { image = value; }
		}
		private string iconPackImg;
		[Browsable(true), Description("Image puisée dans l'IconPack"),
		DefaultValue(""), Editor(typeof(LoadPackImageDesigner), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Apparence")]
		public string ImageFromIconPack
		{
			set
			{
				iconPackImg = value;
				// A null, empty or whitespace-only name is stored but leaves Image unchanged.
				if (iconPackImg != null && iconPackImg.Trim() != "")
				{
					// Image loading is skipped in design mode, so the designer shows no image.
					if (Params.DesignMode)
					{
						Image = null;
					}
					else
					{
						Image = LoadPack.Images(iconPackImg, 16);
					}
				}
			}
			get { return iconPackImg; }
		}
		private System.Drawing.Image image = null;
		private bool activeChecked = false;
		[Browsable(true), Description("Active la case cocher ou l'option radio"), DefaultValue(false)]
		public bool ActiveChecked
		{
			get { return activeChecked; }
			set { activeChecked = value; }
		}
		/// <summary>
		/// Child collection, created with this item as owner so it works on this item's entries.
		/// </summary>
		private VMMenuItemCollection IMenu = null;
		private int indexIcon = -1;

		public VMMenuItem()
		{
			IMenu = new VMMenuItemCollection(this);
			// With OwnerDraw set, the item is measured and painted through MeasureItem and
			// DrawItem rather than by the system.
			OwnerDraw = true;
		}

		public VMMenuItem(string text) : base(text)
		{
			IMenu = new VMMenuItemCollection(this);
			OwnerDraw = true;
		}

		public VMMenuItem(string text, EventHandler onClick) : base(text, onClick)
		{
			IMenu = new VMMenuItemCollection(this);
			OwnerDraw = true;
		}

		public VMMenuItem(string text, VMMenuItem[] items) : base(text, items)
		{
			IMenu = new VMMenuItemCollection(this);
			OwnerDraw = true;
		}

		public VMMenuItem(string text, EventHandler onClick, Shortcut shortcut) : base(text, onClick, shortcut)
		{
			IMenu = new VMMenuItemCollection(this);
			OwnerDraw = true;
		}

		/// <summary>
		/// This overload creates the item collection like the other constructors.
		/// </summary>
		public VMMenuItem(MenuMerge mergeType, int mergeOrder, Shortcut shortcut, string text, EventHandler onClick, EventHandler onPopup, EventHandler onSelect, VMMenuItem[] items) : base(mergeType, mergeOrder, shortcut, text, onClick, onPopup, onSelect, items)
		{
			IMenu = new VMMenuItemCollection(this);
			OwnerDraw = true;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(true), Description("Enumeration des menus"), Category("Comportement")]
		public virtual VMMenuItemCollection MenuItems
		{
			get { return this.IMenu; }
		}


		public new VMMenuItem FindMenuItem(int type, IntPtr value)
		{
			return base.FindMenuItem(type, value) as VMMenuItem;
		}

		public new VContextMenu GetContextMenu()
		{
			return base.GetContextMenu() as VContextMenu;
		}

		public new VMainMenu GetMainMenu()
		{
			return base.GetMainMenu() as VMainMenu;
		}

		/// <summary>
		/// Public entry point to the protected base measure handler, so other code can request the
		/// default measuring for this item.
		/// </summary>
		public void PaintOnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);
		}

		/// <summary>
		/// Public entry point to the protected base draw handler.
		/// </summary>
		public void PaintOnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
		}
	}
}
