/*
 * Represents a criterion row attached to a model, with four level lookups plus season and
 * collection lookups held as child objects. Each level-number setter lowercases the value, copies
 * it into the matching lookup's internal key and marks the row modified, but only on a real
 * change. After a row is loaded from a data reader, an empty photo sequence is replaced by a
 * marker value. CreateOnCritmod builds one criterion by reading it by its number through a given
 * source. TModele writes these criteria and their level lookups together.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;
using System.Data;

namespace GestionBase.ClassWrite
{
    public class TCritMod:GestionBase.ClassWrite.StuctureTable.ACritmod
    {
        #region Accesseurs

        public LSaison Saison
        {
            get
            {
                return _Saison;
            }
        }

        public LCollection Collection
        {
            get
            {
                return _Collection;
            }
        }

        public LNiveau1 Niveau1
        {
            get
            {
                return _Niveau1;
            }
        }

        public LNiveau2 Niveau2
        {
            get
            {
                return _Niveau2;
            }
        }

        public LNiveau3 Niveau3
        {
            get
            {
                return _Niveau3;
            }
        }

        public LNiveau4 Niveau4
        {
            get
            {
                return _Niveau4;
            }
        }

        /// <summary>
        /// Overrides the base number so that setting it through this property also keeps the
        /// LNiveau1 lookup on the same key.
        /// </summary>
        public override string No_Niveau1
        {
            get
            {
                return _C_No_Niveau1;
            }
            set
            {
                // The stored value is compared with the lowercased input, so assigning "ABC" over
                // "abc" changes nothing and leaves _Modifier as it was. A null value throws on
                // ToLower.
                if (_C_No_Niveau1 != value.ToLower())
                {
                    _C_No_Niveau1 = value.ToLower();
                    _Niveau1._I_No_Niveau1 = _C_No_Niveau1;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Same pattern as No_Niveau1, applied to the second level lookup.
        /// </summary>
        public override string No_Niveau2
        {
            get
            {
                return _C_No_Niveau2;
            }
            set
            {
                if (_C_No_Niveau2 != value.ToLower())
                {
                    _C_No_Niveau2 = value.ToLower();
                    _Niveau2._I_No_Niveau2 = _C_No_Niveau2;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Same pattern as No_Niveau1, applied to the third level lookup.
        /// </summary>
        public override string No_Niveau3
        {
            get
            {
                return _C_No_Niveau3;
            }
            set
            {
                if (_C_No_Niveau3 != value.ToLower())
                {
                    _C_No_Niveau3 = value.ToLower();
                    _Niveau3._I_No_Niveau3 = _C_No_Niveau3;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Same pattern as No_Niveau1, applied to the fourth level lookup.
        /// </summary>
        public override string No_Niveau4
        {
            get
            {
                return _C_No_Niveau4;
            }
            set
            {
                if (_C_No_Niveau4 != value.ToLower())
                {
                    _C_No_Niveau4 = value.ToLower();
                    _Niveau4._I_No_Niveau4 = _C_No_Niveau4;
                    _Modifier = true;
                }
            }
        }

        public Dictionary<string, object> ContextPluginsDatas
        {
            get
            {
                // Created lazily on first read, so the field stays null until someone asks for the
                // dictionary.
                if (_ContextPluginsDatas == null) _ContextPluginsDatas = new Dictionary<string, object>();
                return _ContextPluginsDatas; 
            }
        }

        #endregion

        #region Composants

        /// <summary>
        /// The lookups are marked NonWrited. TModele.ListCrit calls InstructionWrite on the four
        /// level lookups separately and links them to this criterion.
        /// </summary>
        [NonWrited]
        internal LNiveau1 _Niveau1 = new LNiveau1();
        [NonWrited]
        internal LNiveau2 _Niveau2 = new LNiveau2();
        [NonWrited]
        internal LNiveau3 _Niveau3 = new LNiveau3();
        [NonWrited]
        internal LNiveau4 _Niveau4 = new LNiveau4();
        [NonWrited]
        internal LCollection _Collection = new LCollection();
        [NonWrited]
        internal LSaison _Saison = new LSaison();
        /// <summary>
        /// Excluded from both reading and writing by its markers. It starts null and is filled only
        /// through ContextPluginsDatas.
        /// </summary>
        [NonWrited, NonReaded]
        internal Dictionary<string, object> _ContextPluginsDatas = null;

        #endregion

        #region Constructeurs

        public TCritMod()
            : base()
        {
        }
        #endregion

        public override void Construction(IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs)
        {
            base.Construction(Reader, ListeChampRequete, ListSDs);
            // Both null and "" count as missing. For example, a row read with an empty sequence
            // ends up holding "%nil%".
            if (_C_No_SequencePhoto == null || _C_No_SequencePhoto == "")
            {
                _C_No_SequencePhoto = "%nil%";
            }
        }

        #region Fonctions pratiques

        public static TCritMod CreateOnCritmod(string No_Critmod, SQLDirectReader Source)
        {
            // The source is attached before Read is called.
            TCritMod result = new TCritMod();
            result.Traitment = Source;
            // Single quotes are doubled before the number goes into the filter, so "a'b" becomes
            // 'a''b'. A null number is treated as an empty string.
            result.Read(string.Format("critmod.no_critmod = '{0}'", (No_Critmod ?? "").Replace("'", "''")));
            return result;
        }

        #endregion
    }
}
