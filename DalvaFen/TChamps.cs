using System;
using System.Collections;
using System.Xml.Serialization;

namespace DalvaFen
{
    /// <summary>
    /// Elément d'une liste TChamps : il est identifié par sa référence (nom du champ, de la table...)
    /// </summary>
    public interface TChamp
    {
        /// <summary>
        /// Identifiant de l'élément
        /// </summary>
        string Reference { get; }
    }

    /// <summary>
    /// Liste ordonnée d'éléments accessibles par position ou par référence.
    /// </summary>
    /// <remarks>
    /// Ajouter un élément dont la référence est déjà présente remplace l'ancien à sa place.
    /// </remarks>
    [Serializable]
    public class TChamps<T> : CollectionBase where T : TChamp
    {
        /// <summary>
        /// Table référence -> élément, sans casse : les champs d'une instruction sont nommés en minuscules
        /// (Field) et lus sous leur nom écrit (InstInsToLog : « DateTime », « TypeMessage »)
        /// </summary>
        [XmlIgnore]
        protected Hashtable _ListeH = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public T this[int index]
        {
            get { return (T)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// L'élément de cette référence (nom de table, de champ...), null s'il n'existe pas
        /// </summary>
        public T this[string Reference]
        {
            get { return ReturnObject(Reference); }
        }

        public int Add(T value)
        {
            string Ref = value.Reference;
            if (Ref != null && _ListeH.ContainsKey(Ref))
            {
                int i = List.IndexOf(_ListeH[Ref]);
                List[i] = value;
                return i;
            }
            return List.Add(value);
        }

        public void Remove(T value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Retourne l'élément de cette référence ou null s'il n'existe pas
        /// </summary>
        public T ReturnObject(string Reference)
        {
            if (Reference == null) return default(T);
            return (T)_ListeH[Reference];
        }

        /// <summary>
        /// Retourne la position de l'élément de cette référence ou -1 s'il n'existe pas
        /// </summary>
        public int ReturnPos(string Reference)
        {
            if (Reference == null || !_ListeH.ContainsKey(Reference)) return -1;
            return List.IndexOf(_ListeH[Reference]);
        }

        public T[] ToArray()
        {
            T[] Result = new T[Count];
            InnerList.CopyTo(Result);
            return Result;
        }

        /// <summary>
        /// Tri par référence croissante
        /// </summary>
        public virtual void Sort()
        {
            Sort(new TrieParReference());
        }

        private class TrieParReference : IComparer
        {
            public int Compare(object x, object y)
            {
                return ((TChamp)x).Reference.CompareTo(((TChamp)y).Reference);
            }
        }

        public void Sort(IComparer Comparer)
        {
            InnerList.Sort(Comparer);
        }

        #region Maintien de la table des références
        protected override void OnValidate(object value)
        {
            if (!(value is T))
                throw new ArgumentException("value must be of type " + typeof(T).Name + ".", "value");
        }
        protected override void OnInsertComplete(int index, object value)
        {
            string Ref = ((T)value).Reference;
            if (Ref != null) _ListeH[Ref] = value;
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            string Ref = ((T)value).Reference;
            if (Ref != null && _ListeH[Ref] == value) _ListeH.Remove(Ref);
        }
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            OnRemoveComplete(index, oldValue);
            OnInsertComplete(index, newValue);
        }
        protected override void OnClearComplete()
        {
            _ListeH.Clear();
        }
        #endregion
    }
}
