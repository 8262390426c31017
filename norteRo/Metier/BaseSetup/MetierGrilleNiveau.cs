/*
 * Edits one grid for level number 1 to 4: a grilleniveauN row with a label and a child collection
 * of liengrilleniveauN links, each carrying its own niveauN row with the level label. Links are
 * added, deleted and looked up by the MagicNumber of their row, and the nested LienGrilleNiveau
 * class wraps one link for callers. An int ordre column keeps links in sequence: the list is
 * sorted after load and after SetOrdre, and after each save quarantined links lose their ordre and
 * the rest are renumbered from 1. ListCheckData reports an empty label, an empty grid or a
 * repeated level.
 */
using System;
using LoadResources;
using DalvaFen;
using GestionBase;
using DalvaFen.Constantes;
using RepMetier;
using RepGestionBase.Replication;

using logger;

namespace norteRo.Metier.BaseSetup
{
    public class MetierGrilleNiveau : CMetier
    {
        TClassTable _GrilleNiveau = null;
        byte _NumeroNiveau = 0;

        /// <summary>
        /// View of one link row that keeps a reference to the row, so SetOrdre writes straight into
        /// the grid. Libelle and No_Niveau read the nested niveauN row, and No_LienGrilleNiveau
        /// reads the link's own key column.
        /// </summary>
        public class LienGrilleNiveau : MetierData
        {
            TClassTable _LienGrilleNiveau;
            byte _NumeroNiveau = 0;

            internal LienGrilleNiveau(TClassTable LienGrilleNiveau, byte NumeroNiveau)
            {
                _LienGrilleNiveau = LienGrilleNiveau;
                _NumeroNiveau = NumeroNiveau;
            }

            public string Libelle { get { return (string)_LienGrilleNiveau.GetTable("niveau" + _NumeroNiveau.ToString())["libelle"]; } }
            public long No_Niveau { get { return (long)_LienGrilleNiveau.GetTable("niveau" + _NumeroNiveau.ToString())["no_niveau" + _NumeroNiveau.ToString()]; } }
            public object No_LienGrilleNiveau { get { return _LienGrilleNiveau["no_liengrilleniveau" + _NumeroNiveau.ToString()]; } }
            public MagicNumber MagicLienGrilleNiveau { get { return _LienGrilleNiveau.MagicNumber; } }

            public void SetOrdre(int Ordre)
            {
                _LienGrilleNiveau["ordre"] = Ordre;
            }
        }

        /// <summary>
        /// Runs the two-argument constructor, including its NewMetier() call, before the two flags
        /// below are set.
        /// </summary>
        public MetierGrilleNiveau(byte NumeroNiveau)
            : this(null, NumeroNiveau)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        public MetierGrilleNiveau(System.Collections.Generic.List<PluginMetier> PluginMetiers, byte NumeroNiveau)
            : base(PluginMetiers, false)
        {
            _NumeroNiveau = NumeroNiveau;
            // Rejects 0 and 5 to 255 before any table name is built from the number.
            if (_NumeroNiveau < 1 || _NumeroNiveau > 4)
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("La categorie doit être comprise entre 1 et 4") }); ;
            // After a save, quarantined links lose their ordre, the collection is sorted so those
            // nulls go last, and the remaining links are numbered 1, 2, 3 in that sorted order.
            EvApresSauvegarde += (sender, e) =>
                {
                    _RemoveOrdre();
                    _Trie();
                    _SetOrdre();
                };
            // After a load the links are sorted by ordre so enumeration follows the stored
            // sequence.
            EvApresLoad += (sender, e) =>
                {
                    _Trie();
                };
            NewMetier();
        }
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _GrilleNiveau = new TClassTable(Parent, new Ref_GrilleNiveau(_NumeroNiveau), ContexteCMetier);
            return new TClassTable[] { _GrilleNiveau };
        }

        public string GetGrilleNiveauLibelle()
        {
            return (string)_GrilleNiveau["libelle"];
        }

        public void SetGrilleNiveauLibelle(string Libelle)
        {
            _GrilleNiveau["libelle"] = Libelle.Trim().ToLower();
        }

        public MagicNumber AddLienGrilleNiveau(string Libelle, long No_Niveau)
        {
            // The new link gets the level number, an ordre equal to the collection's Count as read
            // after AddNewClassTable, quarantaine 0, and the given label on its niveauN child. The
            // returned MagicNumber is the handle for DeleteLienGrilleNiveau and
            // GetLienGrilleNiveau.
            TClassTables LienGrilleNiveau = _GrilleNiveau.GetTables("liengrilleniveau" + _NumeroNiveau.ToString());
            TClassTable Metier = LienGrilleNiveau.AddNewClassTable();
            Metier["no_niveau" + _NumeroNiveau.ToString()] = No_Niveau;
            Metier["ordre"] = LienGrilleNiveau.Count;
            Metier["quarantaine"] = 0;
            Metier.GetTable("niveau" + _NumeroNiveau.ToString())["libelle"] = Libelle;
            return Metier.MagicNumber;
        }

        public void DeleteLienGrilleNiveau(MagicNumber MagicLienGrilleNiveau)
        {
            _GrilleNiveau.GetTables("liengrilleniveau" + _NumeroNiveau.ToString()).Delete(MagicLienGrilleNiveau);
        }

        public System.Collections.Generic.List<LienGrilleNiveau> GetLienGrilleNiveaux()
        {
            System.Collections.Generic.List<LienGrilleNiveau> LienGrilleNiveaux = new System.Collections.Generic.List<LienGrilleNiveau>();
            // Walks only the A_Afficher rows. Rows whose quarantaine is DeQuarantaine are returned
            // and every other row is deleted, so this getter changes the grid; IsVide,
            // IsNiveauUnique and ListCheckData share that side effect.
            foreach (TClassTable LienGrilleNiveau in _GrilleNiveau.GetTables("liengrilleniveau" + _NumeroNiveau.ToString()).A_Afficher)
            {
                TClassTable CurLienGrilleNiveau = LienGrilleNiveau;
                if ((TypeQuarantaine)CurLienGrilleNiveau["quarantaine"] == TypeQuarantaine.DeQuarantaine)
                    LienGrilleNiveaux.Add(new LienGrilleNiveau(LienGrilleNiveau, _NumeroNiveau));
                else
                    LienGrilleNiveau.Delete();
            }
            return LienGrilleNiveaux;
        }

        public LienGrilleNiveau GetLienGrilleNiveau(MagicNumber MagicLienGrilleNiveau)
        {
            // Wraps the row found by its MagicNumber without the quarantaine filter of
            // GetLienGrilleNiveaux.
            return new LienGrilleNiveau(_GrilleNiveau.GetTables("liengrilleniveau" + _NumeroNiveau.ToString())[MagicLienGrilleNiveau], _NumeroNiveau);
        }

        public bool IsNiveauUnique()
        {
            System.Collections.Generic.Dictionary<long, bool> IsNiveau = new System.Collections.Generic.Dictionary<long, bool>();
            // Stops at the first repeated level number: levels 3, 7, 3 return false on the third
            // link, and a grid with no links returns true.
            foreach (LienGrilleNiveau LienGrilleNiveau in GetLienGrilleNiveaux())
            {
                if (IsNiveau.ContainsKey(LienGrilleNiveau.No_Niveau))
                {
                    return false;
                }
                IsNiveau.Add(LienGrilleNiveau.No_Niveau, true);
            }
            return true;

        }

        public bool IsVide()
        {
            return GetLienGrilleNiveaux().Count == 0;
        }

        public static MetierGrilleNiveau LoadFromGrilleNiveau(RepGestionBase.ContexteMetier Contexte, byte NumeroNiveau, string No_GrilleNiveau, System.Collections.Generic.List<PluginMetier> PluginMetiers)
        {
            MetierGrilleNiveau Metier = new MetierGrilleNiveau(PluginMetiers, NumeroNiveau);
            long Numero;
            // With NumeroNiveau 2 and "15" the alias is "grilleniveau2" and the filter
            // "grilleniveau2.no_grilleniveau2 = 15"; an unparsable string gives 0.
            long.TryParse(No_GrilleNiveau, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Numero);
            Metier.Load(Contexte, new ChampWhere("grilleniveau" + NumeroNiveau.ToString(), "grilleniveau" + NumeroNiveau.ToString() + ".no_grilleniveau" + NumeroNiveau.ToString() + " = " + Numero.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            return Metier;
        }

        /// <summary>
        /// Quarantined links first lose their ordre, then the links in Liste get 1, 2, 3 in list
        /// order and the collection is sorted. Links left out of Liste keep their previous ordre.
        /// </summary>
        public void SetOrdre(System.Collections.Generic.List<LienGrilleNiveau> Liste)
        {
            _RemoveOrdre();
            int Ordre = 1;
            foreach (LienGrilleNiveau LienGrilleNiveau in Liste)
            {
                LienGrilleNiveau.SetOrdre(Ordre++);
            }
            _Trie();
        }

        void _RemoveOrdre()
        {
            // Iterates the whole collection, not only A_Afficher, and clears ordre only on rows in
            // TypeQuarantaine.Quarantaine.
            foreach (TClassTable LienGrilleNiveau in _GrilleNiveau.GetTables("liengrilleniveau" + _NumeroNiveau.ToString()))
            {
                if ((TypeQuarantaine)LienGrilleNiveau["quarantaine"] == TypeQuarantaine.Quarantaine)
                    LienGrilleNiveau["ordre"] = null;
            }
        }

        class _TrieOrdre : System.Collections.Generic.IComparer<TClassTable>
        {

            /// <summary>
            /// A null ordre sorts after any number and two nulls compare equal; numbers compare as
            /// int, the type written by AddLienGrilleNiveau and both SetOrdre methods. Example:
            /// ordre 2, null, 1 sorts to 1, 2, null.
            /// </summary>
            public int Compare(TClassTable x, TClassTable y)
            {
                object LienGroupeTaxe1_CfgGroupeTaxe = x["ordre"];
                object LienGroupeTaxe2_CfgGroupeTaxe = y["ordre"];

                if (LienGroupeTaxe1_CfgGroupeTaxe == null && LienGroupeTaxe2_CfgGroupeTaxe == null)
                    return 0;
                else if (LienGroupeTaxe1_CfgGroupeTaxe == null)
                    return 1;
                else if (LienGroupeTaxe2_CfgGroupeTaxe == null)
                    return -1;
                else
                    return ((int)LienGroupeTaxe1_CfgGroupeTaxe).CompareTo((int)LienGroupeTaxe2_CfgGroupeTaxe);
            }
        }

        void _Trie()
        {
            TClassTables LienGrilleNiveaux = _GrilleNiveau.GetTables("liengrilleniveau" + _NumeroNiveau.ToString());
            LienGrilleNiveaux.Sort(new _TrieOrdre());
        }

        void _SetOrdre()
        {
            // Expects the collection already sorted by _Trie and closes gaps, so orders 2, 5, 9
            // become 1, 2, 3; quarantined rows get null and use no number.
            TClassTables LienGrilleNiveaux = _GrilleNiveau.GetTables("liengrilleniveau" + _NumeroNiveau.ToString());
            int Ordre = 1;
            foreach (TClassTable LienGrilleNiveau in LienGrilleNiveaux)
            {
                if ((TypeQuarantaine)LienGrilleNiveau["quarantaine"] == TypeQuarantaine.Quarantaine)
                    LienGrilleNiveau["ordre"] = null;
                else
                {
                    LienGrilleNiveau["ordre"] = Ordre;
                    Ordre++;
                }
            }
        }

        public override System.Collections.Generic.List<int> ListCheckData()
        {
            System.Collections.Generic.List<int> RetVal = new System.Collections.Generic.List<int>();

            if (GetGrilleNiveauLibelle() == "")
                RetVal.Add(0x01);
            // Code 0x01 marks an empty label (a null one adds nothing), 0x02 no visible link, 0x03
            // a repeated level; duplicates are only checked when the grid is not empty.
            if (IsVide())
            {
                RetVal.Add(0x02);
            }
            else if (!IsNiveauUnique())
            {
                RetVal.Add(0x03);
            }
            return RetVal;
        }

        class Ref_GrilleNiveau : TRefTable
        {
            byte _NumeroNiveau;
            public Ref_GrilleNiveau(byte NumeroNiveau)
                : base("grilleniveau" + NumeroNiveau.ToString())
            {
                _NumeroNiveau = NumeroNiveau;
                EvConstruction += (sender, e) =>
                    {
                        // Each grid row gets its liengrilleniveauN child collection when built,
                        // and its quarantaine column is forced to TypeRW.Lecture.
                        new TClassTables(e.Parent, new Ref_LienGrilleNiveau(_NumeroNiveau));
                        e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
                    };
            }
        }

        class Ref_LienGrilleNiveau : TRefTable
        {
            byte _NumeroNiveau;
            public Ref_LienGrilleNiveau(byte NumeroNiveau)
                : base("liengrilleniveau" + NumeroNiveau.ToString())
            {
                _NumeroNiveau = NumeroNiveau;
                EvConstruction += (sender, e) =>
                    {
                        // Each link row gets a single niveauN child table, which
                        // LienGrilleNiveau.Libelle and No_Niveau read.
                        new TClassTable(e.Parent, new Ref_Niveau(_NumeroNiveau));
                    };
            }
        }

        class Ref_Niveau : TRefTable
        {
            public Ref_Niveau(byte NumeroNiveau)
                : base("niveau" + NumeroNiveau.ToString())
            {
                EvConstruction += (sender, e) =>
                    {
                        // The level row's quarantaine column is forced to TypeRW.Lecture.
                        e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
                    };
            }
        }
    }
}
