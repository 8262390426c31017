/*
 * Holds an ordered list of strings used as a key, with a Contrainte label, and a hashtable of the
 * same strings so Add can spot duplicates without scanning the list. Every constructor lowercases
 * its values before adding them, but Add and ArrayAdd store values exactly as given. Remove and
 * Clear keep the hashtable in step with the list, and Insert is refused. Keys order first by
 * count, then element by element. Cles is a plain list of these keys.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using TemplateObjet;
using System.Xml.Serialization;
using System.Collections.Generic;
using logger;
using LoadResources;

namespace RepGestionBase.Replication
{
    public class Cle : CollectionBase, IAutoObject
    {

        #region Propriétés publiques
        public string Contrainte
        {
            get { return _Contrainte; }
            set { _Contrainte = value; }
        }
        #endregion

        #region Propriétés privées
        /// <summary>
        /// Mirrors the list's contents for duplicate checks. The index stored with each value is
        /// never read back here. It is excluded from serialization.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private Hashtable _ListeH = new Hashtable();
        private string _Contrainte = "";
        #endregion

        public Cle() : base() { }
        public Cle(string[] donnee,string Contrainte):this()
        {
            _Contrainte = Contrainte;
            foreach (string S in donnee)
                Add(S.ToLower());
        }
        public Cle(string donnee, string Contrainte) : this()
        {
            _Contrainte = Contrainte;
            Add(donnee.ToLower());
        }
        public Cle(string[] donnee):this()
        {
            foreach (string S in donnee)
                Add(S.ToLower());
        }
        public Cle(string donnee) : this()
        { 
            Add(donnee.ToLower()); 
        }

        #region Fonctions SurCharges

        public string this[int index]
        {
            get { return (string)List[index]; }
            set { List[index] = value; }
        } 
        /// <summary>
        /// A value that is already present is written back over its existing slot, so the count
        /// does not change and the method returns 0. A new value goes to the end of the list and
        /// its index is returned. Example: adding "a", then "b", then "a" again leaves two entries,
        /// and the third call returns 0.
        /// </summary>
        public int Add(string value)
        {
            int i = 0;
            if (_ListeH.ContainsKey(value))
            {
                this[List.IndexOf(value)] = value;
            }
            else
            {
                i = List.Add(value);
                _ListeH.Add(value, i);
            }
            return i;
        }
        public void ArrayAdd(string[] value)
        {
            foreach (string S in value)
                Add(S);
        }
        public int IndexOf(string value) { return List.IndexOf(value); }
        /// <summary>
        /// Always throws, so entries can only be appended through Add, which keeps the hashtable
        /// consistent with the list.
        /// </summary>
        public void Insert(int index, string value) { throw new ArgumentException("Ne pas utiliser cette fonction","value"); }
        public void Remove(string value) { _ListeH.Remove(value); List.Remove(value); }
        /// <summary>
        /// Without this step, Clear would leave stale values in the hashtable, and later calls to
        /// Add would treat them as duplicates.
        /// </summary>
        protected override void OnClearComplete()
        {
            _ListeH.Clear();
            base.OnClearComplete();
        }
        public bool Contains(string value) { return List.Contains(value); }
        protected override void OnInsert(int index, object value)
        {
            if (!(value is string))
                throw new ArgumentException(
                    "value must be of type string.",
                    "value");
        }
        protected override void OnRemove(int index, object value)
        {
            if (!(value is string))
                throw new
                ArgumentException(
                    "value must be of type string.",
                    "value");
        }
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (!(newValue is string))
                throw new ArgumentException(
                    "newValue must be of type string.",
                    "newValue");
        }
        protected override void OnValidate(object value)
        {
            if (!(value is string))
                throw new ArgumentException("value must be of type string.");
        }
        public object Clone()
        {
            return AutoObject.StaticClone(this);
        }
        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }

        /// <summary>
        /// Shorter keys sort first. Keys of equal length are compared string by string with
        /// String.CompareTo, stopping at the first difference. Example: {"a","b"} against {"a","c"}
        /// returns the negative result of comparing "b" with "c". An argument that is not a Cle is
        /// ordered by type name instead.
        /// </summary>
        public int CompareTo(object obj) 
        {
            if (obj is Cle)
            {
                Cle autre = obj as Cle;
                if (Count > autre.Count) return 1;
                if (Count < autre.Count) return -1;
                int i = 0;
                foreach(string S in this)
                {
                    int x = S.CompareTo(autre[i]);
                    if (x != 0)
                        return x;
                    i++;
                }
            }
            else
            {
                return GetType().ToString().CompareTo(obj.GetType().ToString());
            }
            return 0; 
        }
        /// <summary>
        /// Uses the same ordering as CompareTo, but first records this instance in Analyse. If the
        /// instance is already there, the method returns 0 without comparing, which stops repeated
        /// visits when comparisons run through linked objects.
        /// </summary>
        public int CompareTo(Hashtable Analyse, object obj)
        {
            if (obj is Cle)
            {
                if (!Analyse.ContainsKey(this))
                {
                    Analyse.Add(this, 0);

                    Cle autre = obj as Cle;
                    if (Count > autre.Count) return 1;
                    if (Count < autre.Count) return -1;
                    int i = 0;
                    foreach (string S in this)
                    {
                        int x = S.CompareTo(autre[i]);
                        if (x != 0)
                            return x;
                        i++;
                    }
                }
            }
            else
            {
                return GetType().ToString().CompareTo(obj.GetType().ToString());
            }
            return 0;
        }
        #endregion
    }

    public class Cles : List<Cle>
    {

    }
}
