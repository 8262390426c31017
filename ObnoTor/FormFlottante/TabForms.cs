using System;
using System.Collections;
using System.Windows.Forms;
using Parametre;
using PlugIns;
using MelnoBex;

namespace ObnoTor.FormFlottante
{
    [Serializable()]
    public class TabForms : System.Collections.CollectionBase
    {
        /// <summary>
        /// On enregistre l'objet parent
        /// </summary>
        internal ConteneurTabForm _ConteneurTabForm;

        /// <summary>
        /// Initialise la fenêtre qui possède le tab control
        /// </summary>
        /// <param name="ConteneurTabForm">Fenêtre contenant le tabControl</param>
        public TabForms(ConteneurTabForm ConteneurTabForm)
        {
            // Every TabForm inserted later is linked to this container.
            _ConteneurTabForm = ConteneurTabForm;
        }

        /// <summary>
        /// Une seule fenêtre du tableau
        /// </summary>
        /// <param name="index">position dans la collection</param>
        /// <value>Index de la fenêtre</value>        
        /// <returns>Fenêtre à l'index index</returns>
        public TabForm this[int index]
        {
            get
            {
                return (TabForm)List[index];
            }
            set
            {
                // Replacing an item goes through OnSet, not OnInsert. The container is linked
                // here, but Encrage is not called on the new item.
                List[index] = value;
                value.ConteneurTabForm = _ConteneurTabForm;
            }
        }
        /// <summary>
        /// Ajoute un Tabform
        /// </summary>
        /// <param name="value">L'item à ajouter à la collection</param>
        public int Add(TabForm value)
        {
            // Goes through OnValidate and then OnInsert, which link and anchor the item before it
            // is stored.
            return List.Add(value);
        }

        /// <summary>
        /// Ajoute des tabforms
        /// </summary>
        /// <param name="value">Un tableaux d'items à ajouter à la collection</param>
        public void Add(TabForm[] value)
        {
            // A null array throws. If one item fails validation, the items before it stay added.
            foreach (TabForm i in value)
                List.Add(i);
        }

        /// <summary>
        /// Définit l'index d'un TabForm
        /// </summary>
        /// <param name="value">L'item pour lequel on retourne l'index</param>
        public int IndexOf(TabForm value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Insert le TabForm à l'index index
        /// </summary>
        /// <param name="index">l'index auquel on doit inserer l'item</param>
        /// <param name="value">l'item à insérer</param>
        public void Insert(int index, TabForm value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Supprimer une occurence du tabform
        /// </summary>
        /// <param name="value">l'item à supprimer de la collection</param>
        public void Remove(TabForm value)
        {
            List.Remove(value);
        }
        /// <summary>
        /// Teste si un TabForm existe dans la collection
        /// </summary>
        /// <param name="value">l'item à tester</param>
        /// <returns></returns>
        public bool Contains(TabForm value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// Runs before the item is stored. If Encrage throws, the item is not added.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {

            if (!(value is TabForm))
                throw new ArgumentException("value must be of type TabForm.", "value");
            ((TabForm)value).ConteneurTabForm = _ConteneurTabForm;
            ((TabForm)value).Encrage();
        }

        /// <summary>
        /// A removed TabForm keeps its ConteneurTabForm reference.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            if (!(value is TabForm))
                throw new ArgumentException("value must be of type TabForm.", "value");
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (!(newValue is TabForm))
                throw new ArgumentException("newValue must be of type TabForm.", "newValue");
        }

        /// <summary>
        /// Null is rejected too, since null is not a TabForm.
        /// </summary>
        protected override void OnValidate(object value)
        {
            if (!(value is TabForm))
                throw new ArgumentException("value must be of type TabForm.");
        }
    }
}
