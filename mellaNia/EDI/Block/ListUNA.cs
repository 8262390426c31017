using System;
using System.Collections.Generic;


namespace mellaNia.EDI.Block
{
    /// <summary>
    /// une liste qui permet l'envoi de l'UNA dans les donnée de la liste
    /// et que les données soit des IWriteEDi
    /// </summary>
    class ListUNA<T>: List<T> where T : IWriteEDI
    {
        private UNA _UNA=null;

        public ListUNA(UNA UNA)
        {
            _UNA = UNA;
        }

        /// <summary>
        /// Hides List.Add; a call through a List&lt;T&gt; or interface reference skips SetUNA.
        /// </summary>
        new public void Add(T Donnee)
        {
            base.Add(Donnee);
            Donnee.SetUNA(_UNA);
        }

        new public void AddRange(IEnumerable<T> Donnees)
        {
            List<T> Liste = new List<T>(Donnees);
            base.AddRange(Liste);
            // Donnees is enumerated once, so the stored items are the ones that get
            // their separators.
            foreach (T Donnee in Liste)
                Donnee.SetUNA(_UNA);
        }

        new public void Insert(int Index, T Item)
        {
            base.Insert(Index, Item);
            Item.SetUNA(_UNA);
        }

        new public void InsertRange(int Index, IEnumerable<T> Items)
        {
            List<T> Liste = new List<T>(Items);
            base.InsertRange(Index, Liste);
            foreach (T Item in Liste)
                Item.SetUNA(_UNA);
        }
    }
}
