using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Elément de menu dessiné par lui-même (OwnerDraw) : marge d'icône à gauche (image de l'élément
    /// ou image IndexIcon de l'IconMenu du menu), coche si ActiveChecked, libellé et raccourci.
    /// </summary>
    public class VBaseMenuItem : MenuItem
    {
        private const int MargeIcone = 24;
        private const int EspaceRaccourci = 20;

        /// <summary>
        /// Entrée de plugin que cet élément de menu lance (null pour un simple élément).
        /// </summary>
        public PlugIns.PluginEntry PluginEntry = null;

        public VBaseMenuItem()
        {
        }

        public VBaseMenuItem(string text) : base(text)
        {
        }

        public VBaseMenuItem(string text, EventHandler onClick) : base(text, onClick)
        {
        }

        public VBaseMenuItem(string text, MenuItem[] items) : base(text, items)
        {
        }

        public VBaseMenuItem(string text, EventHandler onClick, Shortcut shortcut) : base(text, onClick, shortcut)
        {
        }

        public VBaseMenuItem(MenuMerge mergeType, int mergeOrder, Shortcut shortcut, string text, EventHandler onClick, EventHandler onPopup, EventHandler onSelect, MenuItem[] items)
            : base(mergeType, mergeOrder, shortcut, text, onClick, onPopup, onSelect, items)
        {
        }

        #region Dessin
        private bool EstSeparateur
        {
            get { return Text == "-"; }
        }

        private string TexteRaccourci
        {
            get
            {
                if (!ShowShortcut || Shortcut == Shortcut.None) return "";
                return TypeDescriptorRaccourci((Keys)Shortcut);
            }
        }

        private static string TypeDescriptorRaccourci(Keys Touches)
        {
            return System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(Touches);
        }

        /// <summary>
        /// Image à dessiner : celle de l'élément, sinon l'image IndexIcon de la liste IconMenu du menu.
        /// </summary>
        private Image ImageElement
        {
            get
            {
                VMMenuItem Item = this as VMMenuItem;
                if (Item == null) return null;
                if (Item.Image != null) return Item.Image;
                if (Item.IndexIcon < 0) return null;
                ImageList Liste = null;
                Menu Racine = Parent;
                while (Racine is MenuItem) Racine = ((MenuItem)Racine).Parent;
                if (Racine is VMainMenu) Liste = ((VMainMenu)Racine).IconMenu;
                else if (Racine is VContextMenu) Liste = ((VContextMenu)Racine).IconMenu;
                if (Liste == null || Item.IndexIcon >= Liste.Images.Count) return null;
                return Liste.Images[Item.IndexIcon];
            }
        }

        private bool EstBarrePrincipale
        {
            get { return Parent is MainMenu; }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            // A hidden entry (one the rights leave out) takes no room.
            if (!Visible)
            {
                e.ItemHeight = 0;
                e.ItemWidth = 0;
                return;
            }
            if (EstSeparateur)
            {
                e.ItemHeight = 5;
                e.ItemWidth = MargeIcone;
                return;
            }
            Font Police = SystemInformation.MenuFont;
            Size Libelle = TextRenderer.MeasureText(e.Graphics, Text, Police);
            if (EstBarrePrincipale)
            {
                e.ItemWidth = Libelle.Width;
                e.ItemHeight = Math.Max(Libelle.Height, SystemInformation.MenuHeight);
                return;
            }
            int Largeur = MargeIcone + Libelle.Width + 4;
            string Raccourci = TexteRaccourci;
            if (Raccourci != "") Largeur += EspaceRaccourci + TextRenderer.MeasureText(e.Graphics, Raccourci, Police).Width;
            e.ItemWidth = Largeur;
            e.ItemHeight = Math.Max(Libelle.Height + 4, VMainMenu.IconSize + 4);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Mono's menus still ask hidden entries to draw themselves, at zero height: nothing is drawn.
            if (!Visible) return;
            base.OnDrawItem(e);
            Graphics G = e.Graphics;
            Rectangle Zone = e.Bounds;
            bool Selection = (e.State & DrawItemState.Selected) == DrawItemState.Selected
                || (e.State & DrawItemState.HotLight) == DrawItemState.HotLight;
            bool Actif = Enabled && (e.State & DrawItemState.Disabled) != DrawItemState.Disabled;

            using (SolidBrush Fond = new SolidBrush(Selection && Actif ? SystemColors.Highlight : SystemColors.Menu))
                G.FillRectangle(Fond, Zone);

            if (EstSeparateur)
            {
                int y = Zone.Top + Zone.Height / 2;
                G.DrawLine(SystemPens.ControlDark, Zone.Left + MargeIcone, y, Zone.Right, y);
                G.DrawLine(SystemPens.ControlLightLight, Zone.Left + MargeIcone, y + 1, Zone.Right, y + 1);
                return;
            }

            Color Texte = !Actif ? SystemColors.GrayText : (Selection ? SystemColors.HighlightText : SystemColors.MenuText);
            Font Police = SystemInformation.MenuFont;
            TextFormatFlags Format = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
            if ((e.State & DrawItemState.NoAccelerator) == DrawItemState.NoAccelerator) Format |= TextFormatFlags.HidePrefix;

            if (EstBarrePrincipale)
            {
                TextRenderer.DrawText(G, Text, Police, Zone, Texte, Format | TextFormatFlags.HorizontalCenter);
                return;
            }

            Rectangle Icone = new Rectangle(Zone.Left + (MargeIcone - VMainMenu.IconSize) / 2, Zone.Top + (Zone.Height - VMainMenu.IconSize) / 2, VMainMenu.IconSize, VMainMenu.IconSize);
            VMMenuItem Item = this as VMMenuItem;
            if (Checked && (Item == null || Item.ActiveChecked))
            {
                ControlPaint.DrawMenuGlyph(G, Icone, RadioCheck ? MenuGlyph.Bullet : MenuGlyph.Checkmark, Texte, Color.Transparent);
            }
            else
            {
                Image Img = ImageElement;
                if (Img != null)
                {
                    if (Actif) G.DrawImage(Img, Icone);
                    else ControlPaint.DrawImageDisabled(G, Img, Icone.X, Icone.Y, SystemColors.Menu);
                }
            }

            Rectangle Libelle = new Rectangle(Zone.Left + MargeIcone, Zone.Top, Zone.Width - MargeIcone - 4, Zone.Height);
            TextRenderer.DrawText(G, Text, Police, Libelle, Texte, Format | TextFormatFlags.Left);
            string Raccourci = TexteRaccourci;
            if (Raccourci != "")
                TextRenderer.DrawText(G, Raccourci, Police, Libelle, Texte, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.Right);
        }
        #endregion
    }
}
