using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using LoadResources;

namespace NetworkLayer.Comm
{
    #region TALDABEX PACKET EXCEPTION

    /// <summary>
    /// Exception utilisée lorsque l'accès à un paquet se fait alors qu'il a été désallouée (par le garbage collector)
    /// </summary>
    public class TALDABEXPacketUnmanagedException : Exception { public TALDABEXPacketUnmanagedException() : base() { } }

    /// <summary>
    /// Exception utilisée lors de l'échec d'une compression/décompressions d'un paquet
    /// </summary>
    public class TALDABEXPacketZipException : Exception { public TALDABEXPacketZipException() : base() { } }

    /// <summary>
    /// Exception utilisée lors de l'échec du chiffrage car aucune clé de chiffrage n'a été renseignée
    /// </summary>
    public class TALDABEXPacketCryptMissingKeyException : Exception {
        /// <summary>
        /// Exception utilisée lors de l'échec du chiffrage car aucune clé de chiffrage n'a été renseignée
        /// </summary>
        public TALDABEXPacketCryptMissingKeyException() :
            base(
                LoadPack.Translate(
                    "Un cryptage a été demandé mais la clé de chiffrage n'a pas été renseignée !")) { } }

    #endregion


    #region TALDABEX MULTIPLES REQUESTS

    /// <summary>
    /// Collection des différentes requêtes hérités du type IVNWQuery
    /// </summary>
    public class IVNWQueryCollection
    {
        /// <summary>
        /// Permet de lire une requête suivant sa clé
        /// </summary>
        /// <param name="KeyQuery">Clé du type de requête recherchée</param>
        /// <returns>Retourne une requête correspondant à la clé demandée</returns>
        public IVNWQuery this[string KeyQuery]
        {
            get
            {
                lock (_IQueries)
                {
                    // Uses the same normalisation as Add. A null key throws
                    // NullReferenceException. An unknown key returns null rather than throwing.
                    string sKey = KeyQuery.Trim().ToLower();
                    if (_IQueries.ContainsKey(sKey))
                        return _IQueries[sKey];
                    return null;
                }
            }
        }

        /// <summary>
        /// Retourne le nombre de requête présent dans la collection
        /// </summary>
        public int Count
        {
            get { lock (_IQueries) { return _IQueries.Count; } }
        }

        /// <summary>
        /// Retourne le nom de toutes les requêtes contenu dans la collection au format: CMD0,CMD1,CMD2... CMDs1,CMDs2...
        /// </summary>
        /// <returns>Retourne le nom de toutes les requêtes contenu dans la collection au format: CMD0,CMD1,CMD2... CMDs1,CMDs2...</returns>
        public override string ToString()
        {
            StringBuilder sRetour = new StringBuilder();

            lock (_IQueries)
            {
                foreach (KeyValuePair<string, IVNWQuery> c in _IQueries)
                {
                    // Every name is followed by a comma, for example "PING,LOGIN,". An empty
                    // collection gives "". The order is the dictionary's enumeration order.
                    sRetour.Append(c.Key.ToString().ToUpper());
                    sRetour.Append(",");
                }
            }

            return sRetour.ToString();
        }

        /// <summary>
        /// Rénitialise la collection
        /// </summary>
        public void Clear()
        {
            lock (_IQueries)
            {
                _IQueries.Clear();
            }
        }

        /// <summary>
        /// Ajoute une requête à la collection
        /// </summary>
        /// <param name="Query">Requête à ajouter</param>
        public void Add(IVNWQuery Query)
        {
            lock (_IQueries)
            {
                // Keys are trimmed and lower-cased so that lookups ignore case and surrounding
                // spaces: " Ping " and "PING" share the key "ping". A second query with the same
                // normalised command throws ArgumentException.
                _IQueries.Add(Query.GetQueryCmd().Trim().ToLower(), Query);
            }
        }

        /// <summary>
        /// Ajoute un tableau de requêtes à la collection
        /// </summary>
        /// <param name="Queries">Tableau de requêtes à ajouter</param>
        /// <param name="bClearBefore">Si positionnée à vrai le collection sera rénitialisée avant d'ajouter les requêtes</param>
        public void Add(IVNWQuery[] Queries, bool bClearBefore)
        {
            // Only a null array is rejected here. A null element fails later inside Add.
            if (Queries == null)
                throw new ArgumentException();

            // Monitor locks are re-entrant, so calling Clear and Add while holding this lock does
            // not deadlock, and other threads never see the batch half-applied. A duplicate
            // command name throws ArgumentException mid-loop. Items added before it stay, and the
            // clear already done is not undone.
            lock (_IQueries)
            {
                if (bClearBefore)
                    Clear();

                foreach (IVNWQuery q in Queries)
                    Add(q);
            }
        }

        /// <summary>
        /// This dictionary is also the lock object for every member, so all access is serialised on
        /// it.
        /// </summary>
        private readonly Dictionary<string, IVNWQuery> _IQueries = new Dictionary<string, IVNWQuery>();
    }

    #endregion
}
