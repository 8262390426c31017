/*
 * Records acknowledgements for written instructions: each NoReturn ties an instruction ID and a
 * lowercased table name to an internal number. NoReturns keeps them in a serialized list plus two
 * dictionaries, one by table and one by instruction ID. The dictionaries are rebuilt from the list
 * whenever their sizes disagree with it, for example after deserialization or after merging
 * another NoReturns. Lookups trim and lowercase the table name, and return an empty string, an
 * empty array or null when nothing matches.
 */
using System;
using System.Net.Sockets;
using TemplateObjet;
using System.Xml.Serialization;
using System.Collections.Generic;
using logger;
using System.Xml;
using LoadResources;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Retour d'aquittement du serveur
    /// </summary>
    [Serializable]
    public class NoReturn 
    {
        public enum GenreInstruction
        {
            Unknown,
            Insert,
            Delete,
            Update
        }

        #region Propriétés Publiques
        /// <summary>
        /// Stays 0 unless a caller sets it, and NoReturns.Add ignores entries whose value is 0.
        /// </summary>
        [XmlAttribute("No")]
        public long No_Interne;


        [XmlArray("Rs")]
        [XmlArrayItem("R")]
        public NoReturns NoReturns
        {
            get
            {
                return _NoReturns;
            }
        }
        [XmlAttribute("Tb")]
        public string NomTable = "";
        [XmlAttribute("IdIns")]
        public uint IdIns = 0;
        public object Tag;
        #endregion

        #region Propriétés Privées
        private NoReturns _NoReturns = new NoReturns();

        #endregion
        #region Constructeurs
        public NoReturn() { }
        /// <summary>
        /// Constructeur pour les réponses créées automatiquement (par une réplication ou autre)
        /// </summary>
        public NoReturn(Instruction Instr, string NomTable)
        {
            IdIns = Instr.IdInsttruction;
            // Lowercased so the name matches the trimmed, lowercased names used by the NoReturns
            // lookups.
            this.NomTable = NomTable.ToLower();
        }
        #endregion
    }

    [Serializable]
    public class NoReturns : SerializableXml<NoReturns>
    {
        #region Propriétés Publiques
        public List<IDRetour> ListMagic
        {
            get
            {
                return _ListMagic;
            }
        }
        public List<NoReturn> ListReturn
        {
            get
            {
                return _ListReturn;
            }
        }
        [XmlIgnore]
        public int NbModifs
        {
            get
            {
                return _NbModifs;
            }
        }
        #endregion

        #region Propriétés Privées
        //IDRetour peu correspondre à un mappage d'un autre déjà fait
        private List<IDRetour> _ListMagic = new List<IDRetour>();
        private List<NoReturn> _ListReturn = new List<NoReturn>();
        [XmlIgnore]
        private Dictionary<string, List<NoReturn>> _DicReturn = new Dictionary<string, List<NoReturn>>();
        [XmlIgnore]
        private Dictionary<uint, NoReturn> _DicIdReturn = new Dictionary<uint, NoReturn>();
        [XmlIgnore]
        internal int _NbModifs = 0;
        #endregion

        public class IDRetour
        {
            public uint IDMagic = 0;
            public string Valeur;
            public bool IsInt64; //Valeur au format "%NOINTxxxx|xxxxx" où xxxx correspond aux nbr de A correspond a la table ou c'est pas bon (compatible update)
            public IDRetour()
            {
            }
            public IDRetour(uint IDMagic, string Valeur, bool IsInt64)
            {
                this.IDMagic = IDMagic;
                this.Valeur = Valeur;
                this.IsInt64 = IsInt64;
            }
        }

        #region Contrôles des dictionnaires
        /// <summary>
        /// The dictionary holds one key per table, while the list holds one entry per return. So
        /// whenever a table has several returns, the counts differ and the dictionary is rebuilt on
        /// every call. Example: two returns for "client" give counts of 1 and 2.
        /// </summary>
        void ControlTable()
        {
            if (_DicReturn.Count != _ListReturn.Count)
            {
                _DicReturn.Clear();
                foreach (NoReturn NoRet in _ListReturn)
                {
                    if (!_DicReturn.ContainsKey(NoRet.NomTable)) 
                        _DicReturn.Add(NoRet.NomTable, new List<NoReturn>());
                    _DicReturn[NoRet.NomTable].Add(NoRet);
                }
            }
        }
        /// <summary>
        /// When IdIns values repeat, the first entry in list order wins. The counts then never
        /// match, so every call rebuilds the dictionary.
        /// </summary>
        void ControlID()
        {
            if (_DicIdReturn.Count != _ListReturn.Count)
            {
                _DicIdReturn.Clear();
                foreach (NoReturn NoRet in _ListReturn)
                {
                    if (!_DicIdReturn.ContainsKey(NoRet.IdIns))
                        _DicIdReturn.Add(NoRet.IdIns, NoRet);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the first stored number for the table as text, or "" when the table is unknown.
        /// </summary>
        public string ReturnNo_Interne(string Table)
        {
            ControlTable();
            Table = Table.Trim().ToLower();
            if (_DicReturn.ContainsKey(Table)) 
                return _DicReturn[Table][0].No_Interne.ToString();
            else return "";
        }
        public string ReturnNo_Interne(uint IdInstruction)
        {
            ControlID();
            if (_DicIdReturn.ContainsKey(IdInstruction))
                return _DicIdReturn[IdInstruction].No_Interne.ToString();
            else return "";
        }
        public List<string> ReturnNo_Internes(string Table)
        {
            List<string> Ress = new List<string>();
            ControlTable();
            Table = Table.Trim().ToLower();
            if (_DicReturn.ContainsKey(Table))
            {
                foreach (NoReturn rep in _DicReturn[Table])
                {
                    Ress.Add(rep.No_Interne.ToString());
                }
            }
            return Ress;
        }
        /// <summary>
        /// Returns a new array of the table's entries in insertion order, so changing the array
        /// does not change the collection.
        /// </summary>
        public NoReturn[] ReturnNosReturn(string Table)
        {
            ControlTable();
            List<NoReturn> Ress = new List<NoReturn>();
            Table = Table.Trim().ToLower();
            if (_DicReturn.ContainsKey(Table))
            {
                return _DicReturn[Table].ToArray();
            }
            else
                return new NoReturn[]{};
           
        }
        public NoReturn ReturnNoReturn(string Table)
        {
            ControlTable();
            Table = Table.Trim().ToLower();
            if (_DicReturn.ContainsKey(Table))
            {
                return _DicReturn[Table][0];
            }
            return null;
        }

        public void Add(NoReturn NoReturn)
        {
            //on ne stock pas le retour des nouveau set de table qui n'a pas d'ID plus tard, en effet il sera écrasé lors 
            //du controle des contraintes du planificateur (comparaison en base des cl)
            if (NoReturn.No_Interne != 0)
            {
                try
                {
                    // The ID dictionary is filled first. A repeated IdIns throws here, the empty
                    // catch swallows the error, and the entry is then left out of the table index
                    // and the list as well.
                    _DicIdReturn.Add(NoReturn.IdIns, NoReturn);
                    if (!_DicReturn.ContainsKey(NoReturn.NomTable))
                        _DicReturn.Add(NoReturn.NomTable, new List<NoReturn>());
                    _DicReturn[NoReturn.NomTable].Add(NoReturn);
                    ListReturn.Add(NoReturn);
                }
                catch { }
            }
        }
        /// <summary>
        /// Appends both lists without the No_Interne filter or the duplicate-ID check, and leaves
        /// _NbModifs unchanged. The dictionaries are rebuilt on a later lookup once their counts
        /// differ from the list.
        /// </summary>
        public void Add(NoReturns NoReturns)
        {
            ListReturn.AddRange(NoReturns._ListReturn);
            _ListMagic.AddRange(NoReturns._ListMagic);
        }
    }
}
