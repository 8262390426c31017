using System.Collections.Generic;


namespace InfosReaders
{
    /// <summary>
    /// Classe abstraite implémentant un collection sur
    /// des objet implémentant IInfosReader
    /// </summary>
    public abstract class InfosReaderCollection<T> : IEnumerable<T> where T : IInfosReader, new()
    {
        /// <summary>
        /// Key used for lookups by number; it must be unique and non-null across the given readers,
        /// or the constructor throws.
        /// </summary>
        protected abstract string ReturnNoForReader(T Reader);

        /// <summary>
        /// Keeps the input order for indexing and enumeration, while _Readers serves lookups by
        /// number.
        /// </summary>
        private List<T> _Sorted_Readers = new List<T>();

        private Dictionary<string, T> _Readers = new Dictionary<string, T>();
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="readers">Informations sur les lecteurs</param>
        internal InfosReaderCollection(IEnumerable<T> readers)
        {
            // A null sequence gives an empty collection; a duplicate number throws
            // ArgumentException from Dictionary.Add.
            if (readers != null)
                foreach (T r in readers)
                {
                    _Readers.Add(ReturnNoForReader(r), r);
                    _Sorted_Readers.Add(r);
                }
        }

        /// <summary>
        /// Retourne un dispositif en fonction de son No
        /// </summary>
        /// <param name="No"></param>
        /// <returns></returns>
        public T GetByNo(string No)
        {
            if (_Readers.ContainsKey(No)) return _Readers[No];
            else return default(T);
        }

        /// <summary>
        /// Retourne un dispositif en fonction de son No, ou une nouvelle instance si non trouvé.
        /// </summary>
        /// <param name="No"></param>
        /// <returns></returns>
        public T GetByNoSafe(string No)
        {
            if (_Readers.ContainsKey(No)) return _Readers[No];
            else return (default(T) != null) ? default(T) : new T();
        }


        /// <summary>
        /// Retourne les dispositifs afférents aux numéros donnés.
        /// </summary>
        /// <param name="Nos">Numéros des lecteurs à sélectionner</param>
        /// <returns></returns>
        public T[] GetByNos(params string[] Nos)
        {
            List<T> res = new List<T>();
            // Unknown numbers are skipped silently; results follow the order of Nos, and a number
            // given twice appears twice.
            foreach (string No in Nos)
                if (_Readers.ContainsKey(No)) res.Add(_Readers[No]);
            return res.ToArray();
        }


        public int Count { get { return _Sorted_Readers.Count; } }
        public T this[int index] { get { return _Sorted_Readers[index]; } }
        #region IEnumerable<T> Membres

        public IEnumerator<T> GetEnumerator()
        {
            return _Sorted_Readers.GetEnumerator();
        }

        #endregion

        #region IEnumerable Membres

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Sorted_Readers.GetEnumerator();
        }

        #endregion
    }
}
