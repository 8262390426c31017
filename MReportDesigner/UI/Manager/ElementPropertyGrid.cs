using System;
using ManagedReports.Elements;
using MelnoBex;

namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// Panneau d'édition des propriétés d'un élément d'édition (colonne, niveau, détail) : chaque
    /// panneau compare ses contrôles à l'élément dans CheckApply et signale ses changements.
    /// </summary>
    public class ElementPropertyGrid : VUserControl
    {
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// Bibliothèque des éléments où le panneau prend ses choix d'éléments
        /// </summary>
        protected EMElementLibrary ElementsCollection = null;

        public ElementPropertyGrid() { }

        public ElementPropertyGrid(EMElementLibrary ElementsCollection)
        {
            this.ElementsCollection = ElementsCollection;
        }

        /// <summary>
        /// Mises à jour à prévoir ; avec Apply, les valeurs des contrôles sont reportées sur l'élément.
        /// Le panneau de base n'édite rien lui-même.
        /// </summary>
        public virtual ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            return ReportConfig.ReportNeeds.None;
        }

        /// <summary>
        /// événement changement signalé
        /// </summary>
        protected virtual void OnChange()
        {
            if (PropertiesChanged != null)
                PropertiesChanged(this, null);
        }
    }
}
