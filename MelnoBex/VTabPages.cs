using System;
using System.Collections.Generic;

using System.Windows.Forms;

using Parametre;

namespace MelnoBex
{
    /// <summary>
    /// Utiliser cet objet à la place de Tabpages
    /// Il permet surtout de recharger le profil utilise automatiquement pour chaque TabPage
    /// lors d'un ajout dans le TabControl (Appel du UpdateIU) la modification d'une clef est donc possible en
    /// temps réel
    /// </summary>
    public class VTabPages : TabControl.TabPageCollection
    {
        #region Variables
        private TabControl _Owner=null;
        #endregion

        #region Constructeur et propriétés
        public VTabPages(TabControl Owner)
            : base(Owner)
        {
            this._Owner = Owner;
        }

        /// <summary>
        /// Returns null for a page that is not a VTabPage.
        /// </summary>
        public new virtual VTabPage this[int index]
        {
            get { return base[index] as VTabPage; }
        }
        #endregion

        #region Surcharges des méthodes Add, AddRange et Insert
        /// <summary>
        /// A page added while the owner is visible receives the user profile right away; a page
        /// added while the owner is hidden, or not on a form implementing IUserConfort, waits for
        /// the next UpdateIU.
        /// </summary>
        public new void Add(TabPage TabPage)
        {
            base.Add(TabPage);
            if (_Owner!=null && _Owner.Visible==true)
            {
                if (TabPage is TemplateObjet.IUpdateIU)
                {
                    TemplateObjet.IUserConfort IUserConfort =TabPage.FindForm() as TemplateObjet.IUserConfort;
                    if (IUserConfort!=null) (TabPage as TemplateObjet.IUpdateIU).UpdateIU (IUserConfort .UserConfort ); //Appel procédure de chargement des préreférences
                }
            }
        }

        public new void AddRange(TabPage[] TabPage)
        {
            base.AddRange(TabPage);
            if (_Owner!=null && _Owner.Visible==true)
            {
                foreach (TabPage tab in TabPage)
                {
                    if (tab is TemplateObjet.IUpdateIU)
                    {
                        TemplateObjet.IUserConfort IUserConfort= tab.FindForm() as TemplateObjet.IUserConfort;
                        if (IUserConfort!=null) (tab as TemplateObjet.IUpdateIU).UpdateIU (IUserConfort .UserConfort ); //Appel procédure de chargement des préreférences
                    }
                }
            }
        }

        public new void Insert(int Index, TabPage TabPage)
        {
            base.Insert(Index,TabPage);
            if (_Owner!=null && _Owner.Visible==true)
            {
                if (TabPage is TemplateObjet.IUpdateIU)
                {
                    TemplateObjet.IUserConfort IUserConfort=TabPage.FindForm() as TemplateObjet.IUserConfort;
                    if (IUserConfort!=null) (TabPage as TemplateObjet.IUpdateIU).UpdateIU (IUserConfort .UserConfort ); //Appel procédure de chargement des préreférences
                }
            }
        }
        #endregion
    }
}
