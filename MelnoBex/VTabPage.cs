/*
 * A TabPage that paints a white background, applies the theme text colour in UpdateIU and forwards
 * the UserConfort profile, and offers Hide and Show helpers that remove, add or move the page in a
 * given TabControl. Every member swallows its exceptions, and the helpers do nothing in design
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Parametre;
using System.Drawing;

namespace MelnoBex
{
    /// <summary>
    /// Utiliser cet objet à la place de TabPage
    /// Il permet surtout de recharger le profil utiliser dans la méthode UpdateIU
    /// </summary>
    public class VTabPage : TabPage, TemplateObjet.IUpdateIU
    {
        #region Constructeur / Procédures partagées
        public VTabPage()
        {
            try
            {
                // Styles and the white BackColor are set only outside design mode.
                if (Params.DesignMode==false)
                {
                    SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
                    SetStyle(ControlStyles.ResizeRedraw, false);
                    BackColor = Color.White;
                }
            }
            catch
            { }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                // Always clears to white whatever BackColor is, and the base background painting
                // is not called.
                e.Graphics.Clear(Color.White);
            }
            catch
            { }
        }
        #endregion

        #region Interface IUpdateIU
        public virtual void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            try
            {
                if (Parametre.Params.DesignMode == false)
                {
                    ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurText;
                    MelnoBex.VUserControl.IUpDateIUControl(this, UserConfort); //Renvoi à toutes les autres interfaces
                }
            }
            catch
            { }
        }
        #endregion

        #region Surcharge des méthodes Show et Hide de l'objet Tabcontrol
        public void Hide(TabControl TabControl)
        {
            try
            {
                if (Parametre.Params.DesignMode == true) return;
                // The Contains check makes Hide do nothing when the page is not in that control.
                if (TabControl.TabPages.Contains(this))
                {
                    TabControl.TabPages.Remove(this);
                }
            }
            catch
            { }
        }

        public void Show(TabControl TabControl)
        {
            try
            {
                if (Parametre.Params.DesignMode == true) return;
                // Adds at the end only if the page is absent, so calling Show twice does not
                // duplicate it.
                if (TabControl.TabPages.Contains(this) == false)
                {
                    TabControl.TabPages.Add(this);
                }
            }
            catch
            { }
        }

        public void Show(TabControl TabControl, int Index)
        {
            try
            {
                if (Parametre.Params.DesignMode == true) return;
                // An index past the end is clamped so the page is appended.
                if (Index > TabControl.TabPages.Count) Index = TabControl.TabPages.Count;
                int OldIndex = TabControl.TabPages.IndexOf(this);
                if (OldIndex < 0)
                {
                    TabControl.TabPages.Insert(Index, this);
                }
                else
                {
                    // Moving removes the page and then reinserts it. Removal shrinks the count, so
                    // the index is clamped again. Example: 3 pages, this one at 0, Index 3: after
                    // removal the count is 2, Index becomes 2, and the page ends up last. A
                    // negative index throws inside the try and is ignored.
                    if (Index != OldIndex)
                    {
                        TabControl.TabPages.Remove(this);
                        if (Index > TabControl.TabPages.Count) Index = TabControl.TabPages.Count;
                        TabControl.TabPages.Insert(Index, this);
                    }
                }
            }
            catch
            { }
        }
        #endregion
    }
}
