using System;
using System.ComponentModel;

namespace Templates
{
    /// <summary>
    /// Fenêtre de base des listes de gestion ouvertes en sélection : la fenêtre appelante lui passe un
    /// filtre (Filtre) et une condition SQL supplémentaire (AddConditionWhere), puis reçoit
    /// l'enregistrement choisi par OnSelect.
    /// </summary>
    public class ManagingParent : ObnoTor.VForm
    {
        /// <summary>
        /// Signature de l'événement de sélection d'un enregistrement.
        /// </summary>
        public delegate void SelectEventHandler(object source, Listes.BrowseEventDataArgs e);

        [Browsable(true), Category("Sélection"), Description("Se produit lorsqu'un enregistrement est sélectionné")]
        public virtual event SelectEventHandler OnSelect;

        private string _AddConditionWhere = "";

        /// <summary>
        /// Condition SQL ajoutée à celle de la liste par la fenêtre appelante.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string AddConditionWhere
        {
            get { return _AddConditionWhere; }
            set { _AddConditionWhere = value; }
        }

        /// <summary>
        /// Filtre posé par la fenêtre appelante ; chaque fenêtre de gestion l'interprète à sa façon,
        /// la base n'en fait rien.
        /// </summary>
        public virtual void Filtre(object Filtre)
        {
        }

        /// <summary>
        /// Transmet l'enregistrement choisi aux abonnés de OnSelect.
        /// </summary>
        protected void RaiseOnSelect(object source, Listes.BrowseEventDataArgs e)
        {
            if (OnSelect != null) OnSelect(source, e);
        }
    }
}
