using System.Collections;

namespace MelnoBex
{
    /// <summary>
    /// Boutons d'entête d'un VRetractGroup2, de droite à gauche dans l'ordre de la collection.
    /// </summary>
    public class VRetractGroupButtonCollection : CollectionBase
    {
        public VRetractGroupBouton this[int index]
        {
            get { return (VRetractGroupBouton)List[index]; }
            set { List[index] = value; }
        }

        public int Add(VRetractGroupBouton Bouton)
        {
            return List.Add(Bouton);
        }

        public void AddRange(VRetractGroupBouton[] Boutons)
        {
            foreach (VRetractGroupBouton Bouton in Boutons) List.Add(Bouton);
        }

        public void Remove(VRetractGroupBouton Bouton)
        {
            List.Remove(Bouton);
        }

        public bool Contains(VRetractGroupBouton Bouton)
        {
            return List.Contains(Bouton);
        }
    }
}
