/*
 * Holds one database row as a node in a tree of rows and reads and writes that tree. Each node
 * keeps its field values in a TableDonnee described by a Comportement, which is shared per alias
 * across the tree. Single child rows live in _DicTable and child lists in _DicTables. Reading
 * builds one SELECT with LEFT JOINs over the readable single children and fills every node row by
 * row through _Implementation; LectureMultiple then runs one query per list, restricted to the
 * owner IDs collected in the ContexteDeLecture. Writing walks the tree, turns changed writable
 * fields into Fields and adds insert, update or delete instructions to a shared EnCours list
 * before recursing into children. Each node's MagicNumber is registered in the context's DicMagic
 * so pending IDs can be matched to it during a save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

using LoadResources;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using logger;
using RepMetier.Lecteur;
using TemplateObjet;


namespace RepMetier
{
    /// <summary>
    /// As a lone row the instance enumerates as a one-item sequence of itself; Count, both indexers
    /// and the generic GetEnumerator are virtual so list types can answer for many rows.
    /// </summary>
    public class TClassTable : IEnumerable<TClassTable>, IEnumerable, IEnumerator
    {
        public delegate  void Construction(TClassTable Parent);
        /// <summary>
        /// Raised at the end of _Write, after this row's instruction and all its children's have
        /// been added, with the block and the EnCours list, so handlers can append instructions
        /// that must follow them.
        /// </summary>
        public event EventHandler<InstructionsEventArgs> EvConstructionInstructions;
        /// <summary>
        /// Raised from _Implementation once this row's fields and parent key links are filled, but
        /// before its single children read their columns from the same data row.
        /// </summary>
        public event EventHandler<ContexteDeLecture.ContexteDeLectureEventArgs> EvImplementation;
        #region variables internes
        /// <summary>
        /// Position of the non-generic enumerator: -1 before the first MoveNext, 0 while on this
        /// row, 1 or more past the end.
        /// </summary>
        private int _IEnumeratorPos = -1;
        /// <summary>
        /// Ordered list used by the Sort overloads and SetTablePosition; Clear empties it, and
        /// nothing in this class adds to it.
        /// </summary>
        protected internal List<TClassTable> _ClassTables = new List<TClassTable>();
        /// <summary>
        /// Created by the parameterless constructor around this instance and exposed through
        /// A_Afficher.
        /// </summary>
        protected EnumerableNonQuarantaine _EnumerableNonQuarantaine = null;
        #endregion

        #region Enumeration
        /// <summary>
        /// Always yields exactly this row; foreach over the class binds to this public method.
        /// </summary>
        public virtual IEnumerator<TClassTable> GetEnumerator()
        {
            return new List<TClassTable>() { this }.GetEnumerator();
        }
        /// <summary>
        /// Returns the instance itself as the enumerator, so its position lives in _IEnumeratorPos
        /// and Reset must be called before a second pass through this interface, which would
        /// otherwise yield nothing.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }
        public object Current
        {
            get
            {
                // Valid only after exactly one successful MoveNext; before the first call or past
                // the end it throws.
                if (_IEnumeratorPos == 0)
                    return this;
                else
                    throw new InvalidOperationException();
            }
        }
        public bool MoveNext()
        {
            // First call moves -1 to 0 and returns true; the second moves to 1 and returns false,
            // so exactly one row is produced.
            _IEnumeratorPos++;
            return _IEnumeratorPos < 1;
        }
        public void Reset()
        {
            _IEnumeratorPos = -1;
        }
        public virtual int Count
        {
            get { return 1; }
        }
        /// <summary>
        /// Tears down the subtree: each single child and list is cleared first, then its
        /// dictionaries are emptied, then this row's magic is removed from the context registry so
        /// it no longer resolves to this instance.
        /// </summary>
        protected internal virtual void Clear()
        {
            if (_DicTable != null)
            {
                foreach (TClassTable TClassTable in _DicTable.Values)
                    TClassTable.Clear();
                _DicTable.Clear();
            }
            if (_DicTables != null)
            {
                foreach (TClassTables TClassTables in _DicTables.Values)
                    TClassTables.Clear();
                _DicTables.Clear();
            }
            if (_ContexteCMetier != null)
            {
                // Removal only when the magic is registered; a row built with the parameterless
                // constructor has no context and skips this step.
                if (_ContexteCMetier.DicMagic.ContainsKey(_MagicNumber.Magic))
                {
                    _ContexteCMetier.DicMagic.Remove(_MagicNumber.Magic);
                }
            }
            _ClassTables.Clear();
        }
        /// <summary>
        /// Has no effect in this class; sorting by field names is left to overrides.
        /// </summary>
        public virtual void Sort(params string[] Champs)
        {
        }
        /// <summary>
        /// The remaining Sort overloads reorder _ClassTables with List.Sort and leave the single
        /// and list child dictionaries untouched.
        /// </summary>
        public void Sort(Comparison<TClassTable> Comparison)
        {
            _ClassTables.Sort(Comparison);
        }
        public void Sort(IComparer<TClassTable> Comparer)
        {
            _ClassTables.Sort(Comparer);
        }
        public void Sort(int Index, int Count, IComparer<TClassTable> Comparer)
        {
            _ClassTables.Sort(Index, Count, Comparer);
        }
        public void Sort()
        {
            _ClassTables.Sort();
        }
        /// <summary>
        /// Moves the row carrying MagicNumber inside _ClassTables. With Fixe the target Pos is
        /// absolute, otherwise it is an offset from the current index. Rows flagged for deletion
        /// are not counted, so the target is shifted across them. Example: [A, B(deleted), C, D],
        /// move A by +1: Pos 1; A counts 1, B shifts NouvellePos to 2, C and D just count; A is
        /// removed and reinserted at 2, giving [B, C, A, D], so A passes the deleted B and lands
        /// after C.
        /// </summary>
        public void SetTablePosition(MagicNumber MagicNumber, int Pos, bool Fixe)
        {
            // In this class the indexer returns this row or null, and IndexOf then gives 0 or -1.
            TClassTable ClassTable = this[MagicNumber];
            int PosActuelle = _ClassTables.IndexOf(ClassTable);
            if (!Fixe)
                Pos = PosActuelle + Pos;
            int Compteur = 0;
            int NouvellePos = Pos;
            foreach (TClassTable TClassTable in this)
            {
                if (!TClassTable.A_Supprimer)
                    Compteur++;
                else if (Pos < PosActuelle && Compteur >= Pos)
                    NouvellePos--;
                else if (Pos > PosActuelle && Compteur >= PosActuelle)
                    NouvellePos++;
            }
            // The adjusted target is clamped into the valid index range, so an offset past either
            // end stops at the first or last slot.
            Pos = NouvellePos;
            if (Pos < 0)
                Pos = 0;
            else if (Pos > _ClassTables.Count - 1)
                Pos = _ClassTables.Count - 1;
            // Skips the remove and insert when the row is already in place, which keeps the list
            // order stable.
            if (Pos != PosActuelle)
            {
                _ClassTables.Remove(ClassTable);
                _ClassTables.Insert(Pos, ClassTable);
            }
        }
        /// <summary>
        /// Makes this row take ClassTableRead's TableDonnee and then reconnects the identity
        /// fields. Where this row has the parent's ID field, it receives the parent's ChampDonnee;
        /// otherwise, where the parent has this row's ID field, the parent receives this row's. The
        /// same exchange is then applied to ClassTableRead's parent, so the IDs stay one shared
        /// field object on both sides.
        /// </summary>
        public void LienTClassTable(ContexteDeLecture ContexteDeLecture, TClassTable ClassTableRead)
        {
            // TableDonnee is a reference type, so after this both rows read and write the same
            // field set.
            _TableDonnee = ClassTableRead._TableDonnee;
            if (_Parent != null)
            {
                if (_Comportement.IsChampExist(_Parent._Comportement.NomNo_Interne))
                {
                    _TableDonnee[_Parent._Comportement.NomNo_Interne] = _Parent._TableDonnee[_Parent._Comportement.NomNo_Interne];
                }
                else if (_Parent._Comportement.IsChampExist(_Comportement.NomNo_Interne))
                {
                    _Parent._TableDonnee[_Comportement.NomNo_Interne] = _TableDonnee[_Comportement.NomNo_Interne];
                }
            }
            // The second block links ClassTableRead's own parent, which can differ from this row's
            // parent.
            if (ClassTableRead.Parent != null)
            {
                if (_Comportement.IsChampExist(ClassTableRead._Parent._Comportement.NomNo_Interne))
                {
                    _TableDonnee[ClassTableRead._Parent._Comportement.NomNo_Interne] = ClassTableRead._Parent._TableDonnee[ClassTableRead._Parent._Comportement.NomNo_Interne];
                }
                else if (ClassTableRead._Parent._Comportement.IsChampExist(ClassTableRead._Comportement.NomNo_Interne))
                {
                    ClassTableRead._Parent._TableDonnee[_Comportement.NomNo_Interne] = ClassTableRead._TableDonnee[_Comportement.NomNo_Interne];
                }
            }
        }
        #endregion

        #region Propriete
        public Instruction Instruction { get { return this._Instruction; } }
        /// <summary>
        /// Comes from the Comportement shared by every node of this alias in the tree, so the value
        /// is the same for all of them.
        /// </summary>
        public TypeRW TypeRW { get { return this._Comportement.TypeRW; } }
        public MagicNumber MagicNumber { get { return this._MagicNumber; } }
        /// <summary>
        /// Only index 0 exists for a single row; any other index gives null instead of throwing.
        /// </summary>
        public virtual TClassTable this[int Index]
        {
            get
            {
                if (Index == 0)
                    return this;
                else
                    return null;
            }
        }
        /// <summary>
        /// Compares magic values, so a copy of the MagicNumber with the same value still matches.
        /// </summary>
        public virtual TClassTable this[MagicNumber MagicNumber]
        {
            get
            {
                if (this.MagicNumber.Magic == MagicNumber.Magic)
                    return this;
                else
                    return null;
            }
        }
        public EnumerableNonQuarantaine A_Afficher { get { return _EnumerableNonQuarantaine; } }
        /// <summary>
        /// True when the row was never stored, or when a link row is flagged for deletion.
        /// Otherwise it is true as soon as one writable field reports a change, or a writable
        /// single child or list reports one; the check recurses down the tree and stops at the
        /// first hit.
        /// </summary>
        public virtual bool IsModification
        {
            get
            {
                if (!_TableDonnee._ExistBase )
                    return true;
                else  if (_A_Supprimer && _RefTable.TypeInsWrite == TypeInsWrite.Lien)
                    return true;
                else
                {
                    foreach (TClassChampStruct TClassChampStruct in this._Comportement._ChampsStructure.Values)
                    {
                        // Only fields whose TypeChamp includes the write flag count; a read-only
                        // column that changed does not make the row dirty.
                        if ((TClassChampStruct.TypeChamp & TypeRW.Ecriture) == TypeRW.Ecriture)
                        {
                            if (this._TableDonnee[TClassChampStruct.Champ].IsModification())
                            {
                                return true;
                            }
                        }
                    }
                    if (this._DicTable != null)
                    {
                        foreach (TClassTable TClassTable in this._DicTable.Values)
                        {
                            if ((TClassTable.TypeRW & TypeRW.Ecriture) == TypeRW.Ecriture)
                            {
                                if (TClassTable.IsModification)
                                    return true;
                            }
                        }
                    }
                    if (this._DicTables != null)
                    {
                        foreach (TClassTables TClassTables in this._DicTables.Values)
                        {
                            if ((TClassTables.TypeRW & TypeRW.Ecriture) == TypeRW.Ecriture)
                            {
                                if (TClassTables.IsModification)
                                    return true;
                            }
                        }
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// controle si une modification des chammps en base est nécessaire
        /// </summary>
        public virtual bool IsModificationChamps
        {
            // Same walk as IsModification except that a row absent from the base is not counted as
            // modified by itself; only the deleted-link case and actual field changes are, and
            // children are checked with this same property.
            get
            {
                //si la table est supprimer mais pas en tant que table de donnée mais comme lien (depreciated)
                if (_A_Supprimer && _RefTable.TypeInsWrite == TypeInsWrite.Lien)
                    return true;
                else
                {
                    foreach (TClassChampStruct TClassChampStruct in this._Comportement._ChampsStructure.Values)
                    {
                        if ((TClassChampStruct.TypeChamp & TypeRW.Ecriture) == TypeRW.Ecriture)
                        {
                            if (this._TableDonnee[TClassChampStruct.Champ].IsModification())
                            {
                                return true;
                            }
                        }
                    }
                    if (this._DicTable != null)
                    {
                        foreach (TClassTable TClassTable in this._DicTable.Values)
                        {
                            if ((TClassTable.TypeRW & TypeRW.Ecriture) == TypeRW.Ecriture)
                            {
                                if (TClassTable.IsModificationChamps)
                                    return true;
                            }
                        }
                    }
                    if (this._DicTables != null)
                    {
                        foreach (TClassTables TClassTables in this._DicTables.Values)
                        {
                            if ((TClassTables.TypeRW & TypeRW.Ecriture) == TypeRW.Ecriture)
                            {
                                if (TClassTables.IsModificationChamps)
                                    return true;
                            }
                        }
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// controle si une modification est nécessaire en fonction de l'état de la table
        /// </summary>
        public virtual bool IsModificationChamp
        {
            get
            {
                // Looks only at this row's own fields and never at children; _Write uses it to
                // decide whether to build AutoFields at all.
                if (_TableDonnee._ExistBase == false)
                    return true;
                else
                {
                    foreach (TClassChampStruct TClassChampStruct in this._Comportement._ChampsStructure.Values)
                    {
                        if ((TClassChampStruct.TypeChamp & TypeRW.Ecriture) == TypeRW.Ecriture)
                        {
                            if (this._TableDonnee[TClassChampStruct.Champ].IsModification())
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// controle si le champ est modifier ou pas , retourne vrai si la table n'existe pas en base
        /// </summary>
        /// <param name="Champ"></param>
        /// <returns></returns>
        public bool IsGetModificationChamp(string Champ)
        {
            // Unlike GetIsModifDonnee it neither checks that the field exists nor lower-cases the
            // name before the lookup.
            if (_TableDonnee._ExistBase == false)
                return true;
            else if (this._TableDonnee[Champ].IsModification())
            {
                return true;
            }
            return false;
        }
        public Comportement Comportement { get { return _Comportement; } }
        /// <summary>
        /// Looks a name up in order: own field value, then single child, then list. The first match
        /// wins and null comes back when none matches, so a field and a child with the same name
        /// resolve to the field.
        /// </summary>
        public object this[string Index]
        {
            get
            {
                if (_TableDonnee.ContainsKey(Index))
                    return _TableDonnee[Index.ToLower()].Valeur;
                else
                {
                    if (_DicTable != null)
                        if (_DicTable.ContainsKey(Index))
                            return _DicTable[Index];
                    if (_DicTables != null)
                        if (_DicTables.ContainsKey(Index))
                            return _DicTables[Index];
                    return null;
                }
            }
            // Writes a field value when the name is a field; otherwise a TClassTable value goes to
            // SetTable, and any other value for an unknown name is dropped without error.
            set
            {
                if (_TableDonnee.ContainsKey(Index))
                    _TableDonnee[Index.ToLower()].Valeur = value;
                else
                {
                    TClassTable TClass = value as TClassTable;
                    if (TClass != null)
                        this.SetTable(Index, TClass);
                }
            }
        }
        #endregion

        #region variables
        #region internal
        /// <summary>
        /// Assigned only by the protected constructor; it supplies the table, alias, TypeRW,
        /// TypeInsWrite and the Construction callback.
        /// </summary>
        protected internal readonly TRefTable _RefTable;
        /// <summary>
        /// Taken from the tree's per-alias dictionary, so nodes with the same alias share one
        /// instance along with its TypeRW and field structure.
        /// </summary>
        protected internal Comportement _Comportement = null;
        /// <summary>
        /// Per-row field storage; the key-linking code replaces single entries or the whole object
        /// to share values between rows.
        /// </summary>
        internal Lecteur.TableDonnee _TableDonnee = null;
        protected TClassTable _Parent = null;
        /// <summary>
        /// Single children keyed by alias, created lazily by _AddTable or by the parameterless
        /// GetTable.
        /// </summary>
        internal Dictionary<string, TClassTable> _DicTable = null;
        protected internal CMetier.ContexteCMetier _ContexteCMetier = null;
        /// <summary>
        /// Child lists keyed by alias; LectureMultiple uses the keys to find the matching list on
        /// each owner row.
        /// </summary>
        internal Dictionary<string, TClassTables> _DicTables = null;
        protected List<AutoCalCul> _AutoCalCuls = null;
        /// <summary>
        /// The instruction built for this row by the last ConstructionWrite; _Write resets it
        /// first, and child rows look for it in EnCours.
        /// </summary>
        protected Instruction _Instruction = null;
        /// <summary>
        /// Fresh per instance and used as the key in the context's DicMagic and in magic fields
        /// that refer to this row's pending ID.
        /// </summary>
        internal readonly MagicNumber _MagicNumber;

        #endregion
        #region protégé|privé
        /// <summary>
        /// Set by Delete and cleared by Restore; _Write and ConstructionWrite turn it into a delete
        /// or a skipped row.
        /// </summary>
        protected internal bool _A_Supprimer = false;
        #endregion
        #endregion
        #region Client
        /// <summary>
        /// The root creates this dictionary and every descendant takes the parent's, so the whole
        /// tree shares one Comportement per alias.
        /// </summary>
        private Dictionary<string, Comportement> _DicComportement = null;
        #endregion

        #region constructeur|destructeur

        /// <summary>
        /// Creates only the quarantine view; every other field keeps its default, including a null
        /// TableDonnee.
        /// </summary>
        internal TClassTable()
        {
            _EnumerableNonQuarantaine=  new EnumerableNonQuarantaine(this);
        }
        ///<summary>
        ///pour les partials
        /// </summary>
        protected internal TClassTable(TClassTables ParentList, TClassTable Parent, TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier)
            : this()
        {
            // The order of the steps matters. The shared Comportement is resolved before the
            // TableDonnee is built from it, the row registers with its parent before the key
            // linking, and the Comportement is added to the dictionary only after the RefTable
            // callback and plugins have had a chance to shape it.
            _RefTable = RefTable;
            _Parent = Parent;
            _ContexteCMetier = ContexteCMetier;
            _MagicNumber = MagicNumber.CreateMagic();
            if (Parent == null)
                _DicComportement = new Dictionary<string, Comportement>();
            else
                _DicComportement = Parent._DicComportement;
            // An alias seen before in this tree reuses its Comportement, so the RefTable's TypeRW
            // is applied only to the first node of an alias.
            if (_DicComportement.ContainsKey(RefTable.Alias))
                _Comportement = _DicComportement[RefTable.Alias];
            else
            {
                _Comportement = new Comportement(RefTable.Table, RefTable.Alias);
                _Comportement.TypeRW = RefTable.TypeRW;
            }
            _TableDonnee = new TableDonnee(_Comportement);
            // A child created directly joins its parent's _DicTable or _DicTables under its alias.
            // A row built for a list passes ParentList and is not registered there. A second
            // direct child with the same alias makes Dictionary.Add throw.
            if (Parent != null && ParentList == null)
                _Parent._AddTable(RefTable.Alias, this);
            // Shares the primary key between parent and child. The first loop takes the parent's
            // first primary-key field and, if this row has it, uses the parent's ChampDonnee. The
            // second does the same for this row's first primary key when the parent has it. The
            // break keeps it to the first key field found in each structure, even when that one
            // isn't shared.
            if (Parent != null)
            {
                TClassChampStruct TClassChampStruct;
                foreach (TClassChampStruct TClassChampStructParent in this._Parent._Comportement._ChampsStructure.Values)
                {
                    TClassChampStruct = TClassChampStructParent;
                    if (TClassChampStruct.ClePrimaire)
                    {
                        if (this._TableDonnee.ContainsKey(TClassChampStruct.Champ))
                        {
                            _TableDonnee[TClassChampStruct.Champ] = Parent._TableDonnee[TClassChampStruct.Champ];
                        }
                        break;
                    }
                }
                foreach (TClassChampStruct TClassChampStruct2 in this._Comportement._ChampsStructure.Values)
                {
                    TClassChampStruct = TClassChampStruct2;
                    if (TClassChampStruct.ClePrimaire)
                    {
                        if (Parent._TableDonnee.ContainsKey(TClassChampStruct.Champ))
                        {
                            _TableDonnee[TClassChampStruct.Champ] = Parent._TableDonnee[TClassChampStruct.Champ];
                        }
                        break;
                    }
                }
            }
            // The RefTable callback runs after key linking, so children it creates already see a
            // parent whose fields exist.
            RefTable.Construction(this);
            // Each plugin registered for this alias gets a construction event. Its _Parent becomes
            // this row for a root or a directly attached child, and the owning parent for a row
            // built inside a list.
            if (ContexteCMetier.PluginMetiers.Count > 0)
            {
                if (ContexteCMetier.PluginMetiers.ContainsKey(_Comportement._Alias))
                {
                    foreach (PluginMetier PluginMetier in ContexteCMetier.PluginMetiers[_Comportement._Alias].Values)
                    {
                        PluginMetier.PluginTable.EvConstruction(this, new TRefTable.EventArgsConstruction(this));
                        if (ParentList == null || Parent == null)
                            PluginMetier._Parent = this;
                        else
                       PluginMetier._Parent = Parent;
                    }
                }
            }
            // FormatChampsLecture runs once per alias, on the first node, after the callback and
            // plugins have finished configuring it.
            if (_DicComportement.ContainsKey(RefTable.Alias) == false)
            {
                _Comportement.FormatChampsLecture();
                _DicComportement.Add(RefTable.Alias, _Comportement);
            }
            // A new magic is normally absent; the check keeps Dictionary.Add from throwing if the
            // value is already registered.
            if (!ContexteCMetier.DicMagic.ContainsKey(_MagicNumber.Magic))
            {
                ContexteCMetier.DicMagic.Add(_MagicNumber.Magic, this);
            }
        }
        /// <summary>
        /// Parent must not be null here, because its context is read before the chained constructor
        /// runs.
        /// </summary>
        public TClassTable(TClassTable Parent, TRefTable RefTable)
            : this(null, Parent, RefTable, Parent._ContexteCMetier)
        { }
        public TClassTable(TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier)
            : this(null, null, RefTable, ContexteCMetier)
        { }
        /// <summary>
        /// Uses the parent's context when there is a parent and falls back to the given one for a
        /// root.
        /// </summary>
        public TClassTable(TClassTable Parent, TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier)
            : this(null, Parent, RefTable, Parent == null ? ContexteCMetier : Parent._ContexteCMetier)
        { }
        private void _AddDicMagic()
        {
        }






        #endregion //constructeur|destructeur
        #region reader

        #region Methodes TClass
        /// <summary>
        /// Same lookup order as the string indexer, answering only whether the name resolves.
        /// </summary>
        protected bool ContainsKey(string Index)
        {
            if (this._TableDonnee.ContainsKey(Index))
                return true;
            else
            {
                if (this._DicTable != null)
                    if (this._DicTable.ContainsKey(Index))
                        return true;
                if (this._DicTables != null)
                    if (this._DicTables.ContainsKey(Index))
                        return true;
                return false;
            }
        }
        /// <summary>
        /// assigne les données lues en base.
        /// </summary>
        /// <param name="Champ"></param>
        /// <param name="Donnee"></param>
        public virtual void SetLecture(string Champ, object Donnee)
        {
            // Sets the value read from the base (Lecture), not the current value; a name the
            // Comportement doesn't know is ignored.
            if (this._Comportement.IsChampExist(Champ))
            {
                this._TableDonnee[Champ].Lecture = Donnee;
            }
        }
        /// <summary>
        /// Sets the current value; _WriteFils uses it to push the parent's ID into children that
        /// have that field.
        /// </summary>
        private void _SetChamp(string Champ, object Donnee)
        {
            if (this._Comportement.IsChampExist(Champ))
            {
                this._TableDonnee[Champ].Valeur = Donnee;
            }
        }
        /// <summary>
        /// assigne les données lues en base.
        /// </summary>
        /// <param name="Champs"></param>
        /// <param name="Donnees"></param>
        public virtual void SetLecture(string[] Champs, object[] Donnees)
        {
            // Pairs names and values by position, and skipped names still advance Pos. Example:
            // Champs {"a","x","b"} with x unknown and Donnees {1,2,3}: a gets 1 and b gets 3.
            // Donnees must be at least as long as Champs.
            int Pos = 0;
            foreach (string Champ in Champs)
            {
                if (this._Comportement.IsChampExist(Champ))
                {
                    this._TableDonnee[Champ].Lecture = Donnees[Pos];
                }
                Pos++;
            }
        }
        public void SetPointeurMemoire(TClassTable Class, string Champ)
        {
            // Gives this row the other row's ChampDonnee object for the field, so a later change
            // through either row is seen by both.
            this._TableDonnee[Champ] = Class._TableDonnee[Champ];
        }
        public void SetPointeurMemoire(TClassTable Class, string Champ, string ChampClass)
        {
            this._TableDonnee[Champ] = Class._TableDonnee[ChampClass];
        }
        public void SetPointeurMemoireAutoCalcul(TClassTable Class, int Index)
        {
            // Both rows must already hold auto-calculation lists with Index in range; the entry is
            // shared, not rebuilt.
            _AutoCalCuls[Index] = Class._AutoCalCuls[Index];
        }
        /// <summary>
        /// assigne les données lues en base.
        /// </summary>
        public virtual void SetLectureAll()
        {
            // Calls SetLecture on every field, then marks the row as existing in the base, so
            // IsNew and IsCreation return false afterwards.
            foreach (RepMetier.Lecteur.ChampDonnee ChampDonnee in _TableDonnee.Values)
            {
                ChampDonnee.SetLecture();
            }
            _TableDonnee._ExistBase = true;
        }
        /// <summary>
        /// The HashSet stops a node reached twice through shared children from being processed
        /// again. A node already in the set returns before its children are walked, which also ends
        /// any cycle.
        /// </summary>
        public virtual void SetLectureAllCascade(HashSet<TClassTable> HClass)
        {
            if (!HClass.Contains(this))
            {
                SetLectureAll();
                HClass.Add(this);
            }
            else
                return;
            TClassTable Table;
            if (this._DicTable != null)
            {
                foreach (TClassTable TClass in this._DicTable.Values)
                {
                    Table = TClass;
                        Table.SetLectureAllCascade(HClass);
                }
            }
            if (this._DicTables != null)
            {
                foreach (TClassTables TClassTables in this._DicTables.Values)
                {
                    // A list is assigned to a TClassTable variable, so the virtual call reaches
                    // the list's own override.
                    Table = TClassTables;
                    Table.SetLectureAllCascade(HClass);
                }
            }
        }

        public void AddAutoCalcul(AutoCalCul AutoCalCul)
        {
            // The list is created on first use; the order of additions defines the indexes
            // SetPointeurMemoireAutoCalcul relies on.
            if (_AutoCalCuls == null)
                _AutoCalCuls = new List<AutoCalCul>();
            _AutoCalCuls.Add(AutoCalCul);

        }
               
        private void _AddTable(string Alias, TClassTable ClassTable)
        {
            // The runtime type routes the child: lists go to _DicTables and everything else to
            // _DicTable, both created lazily.
            TClassTables ClassTables = ClassTable as TClassTables;
            if (ClassTables != null)
            {
                if (this._DicTables == null)
                    this._DicTables = new Dictionary<string, TClassTables>();
                this._DicTables.Add(Alias, ClassTables);
            }
            else
            {
                if (this._DicTable == null)
                    this._DicTable = new Dictionary<string, TClassTable>();
                this._DicTable.Add(Alias, ClassTable);
            }
        }
        public object GetChampDonnee(string Index)
        {
            // Returns the ChampDonnee object itself, so callers can change it or share it; an
            // unknown name gives null.
            if (this._TableDonnee.ContainsKey(Index))
                return _TableDonnee[Index.ToLower()];
            else
                return null;
        }
        public bool GetIsModifDonnee(string Index)
        {
            // An unknown field counts as unchanged.
            if (this._TableDonnee.ContainsKey(Index))
                return this._TableDonnee[Index.ToLower()].IsModification();
            else
                return false;
        }
        public void SetModifDonnee(string Index)
        {
            if (this._TableDonnee.ContainsKey(Index))
                this._TableDonnee[Index.ToLower()].SetModification();
        }
        public void SetChampDonnee(string Index, object ChampDonnee)
        {
            // Replaces only an existing field; the cast throws if the object isn't a ChampDonnee.
            if (this._TableDonnee.ContainsKey(Index))
            {
                _TableDonnee[Index.ToLower()] = (RepMetier.Lecteur.ChampDonnee)ChampDonnee;
            }
        }
        public object GetValue(string Index)
        {
            if (this._TableDonnee.ContainsKey(Index))
                return _TableDonnee[Index.ToLower()].Valeur;
            else
                return null;
        }
        public object GetOldValue(string Index)
        {
            // Returns the value as it was read from the base, in contrast to GetValue, which
            // returns the current value.
            if (this._TableDonnee.ContainsKey(Index))
                return _TableDonnee[Index.ToLower()].Lecture;
            else
                return null;
        }
        public MagicField GetMagicField(string Index)
        {
            if (this._TableDonnee.ContainsKey(Index))
                return this._TableDonnee[Index.ToLower()]._MagicField;
            else
                return null;
        }
        /// <summary>
        /// retourne la table correspondant a l'index
        /// </summary>
        /// <param name="Index"></param>
        public TClassTable GetTable(string Index)
        {
            if (this._DicTable != null)
                if (this._DicTable.ContainsKey(Index))
                    return _DicTable[Index];
            return null;
        }
        /// <summary>
        /// Creates an empty dictionary when none exists so callers can iterate without a null
        /// check; afterwards _DicTable is non-null for the rest of the code.
        /// </summary>
        public IEnumerable<TClassTable> GetTable()
        {
            if (this._DicTable == null)
                this._DicTable = new Dictionary<string, TClassTable>();
            return _DicTable.Values;
        }
        public TClassTables GetTables(string Index)
        {
            if (this._DicTables != null)
                if (this._DicTables.ContainsKey(Index))
                    return _DicTables[Index];
            return null;
        }
        /// <summary>
        /// Same lazy creation for the list dictionary.
        /// </summary>
        public IEnumerable<TClassTables> GetTables()
        {
            if (this._DicTables == null)
                this._DicTables = new Dictionary<string, TClassTables>();
            return _DicTables.Values;
        }
        /// <summary>
        /// retourne la table si son Numéro (champ identitié) correspond a l'index.
        /// </summary>
        /// <param name="Index"></param>
        public virtual TClassTable GetNo(Int64 Index)
        {
            // Compares the identity field with Index; the stored value must be boxed as a long, or
            // the unboxing cast throws.
            object ID = GetValue(_Comportement._NomNo_Interne);
            if (ID != null)
            {
                long mID = (long)ID;
                if (mID == Index)
                {
                    return this;
                }
            }
            return null;
        }
        public virtual TClassTable GetNo(string Index)
        {
            // Convert.ToInt64 turns a null string into 0 and throws on text that is not a number.
            long mIndex = Convert.ToInt64(Index);
            object ID = GetValue(_Comportement._NomNo_Interne);
            if (ID != null)
            {
                long mID = (long)ID;
                if (mID == mIndex)
                {
                    return this;
                }
            }
            return null;
        }
        /// <summary>
        /// assigne une table a l'atribut/class correspondant Attribut
        /// </summary>
        /// <param name="Nom"></param>
        /// <param name="TClass"></param>
        public virtual void SetTable(string Nom, TClassTable TClass)
        {
            // Acts only when the new table's TypeRW equals Lecture exactly (a combined read-write
            // value fails the test) and Nom is already a single child. The child's ID is saved,
            // the child is given this row's ID field object, and the saved ID is written back
            // through the indexer, so both rows share one field holding the new child's ID.
            if (TClass._Comportement.TypeRW == TypeRW.Lecture)
            {
                if (this._DicTable != null)
                    if (this._DicTable.ContainsKey(Nom))
                    {
                        _DicTable[Nom] = TClass;
                        if (this._Comportement.IsChampExist(TClass._Comportement._NomNo_Interne))
                        {
                            // The unboxing cast needs a boxed long; a null value throws.
                            Int64 ID = (Int64)TClass._TableDonnee[TClass._Comportement._NomNo_Interne].Valeur;
                            TClass._TableDonnee[TClass._Comportement._NomNo_Interne] = _TableDonnee[TClass._Comportement._NomNo_Interne];
                            this[TClass._Comportement._NomNo_Interne] = ID;
                        }
                    }
            }
        }
        public virtual void SetTableCategorie(string Nom, TClassTable TClass)
        {
            // Unlike SetTable there is no TypeRW filter, and the new child is also reparented to
            // this row.
            if (this._DicTable != null)
            {
                if (this._DicTable.ContainsKey(Nom))
                {

                    _DicTable[Nom] = TClass;
                    TClass._Parent = this;
                    if (this._Comportement.IsChampExist(TClass._Comportement._NomNo_Interne))
                    {
                        // This row takes the child's ID field object, then sets its read value to
                        // the one this row had, so the original stored ID stays the baseline.
                        // Because the object is now shared, the child's read value changes too.
                        object ID = this._TableDonnee[TClass._Comportement._NomNo_Interne].Lecture;
                        _TableDonnee[TClass._Comportement._NomNo_Interne] = TClass._TableDonnee[TClass._Comportement._NomNo_Interne];
                        _TableDonnee[TClass._Comportement._NomNo_Interne]._Lecture = ID;
                    }
                }
            }
        }


        /// <summary>
        /// Sets the Comportement shared by every node of this alias, so all of them drop out of the
        /// SELECT, the joins and writing together.
        /// </summary>
        public void LectureOFF()
        {
            this.Comportement.TypeRW = TypeRW.Aucun;
        }
        public void LectureON()
        {
            this.Comportement.TypeRW = TypeRW.LectureEcriture;
        }
        public void LectureON(TypeRW TypeRW)
        {
            this.Comportement.TypeRW = TypeRW;
        }


        /// <summary>
        /// Lets other classes in the assembly raise EvImplementation with a sender other than this
        /// row.
        /// </summary>
        internal void OnEvImplementation(TClassTable ClassTable, ContexteDeLecture.ContexteDeLectureEventArgs ContexteDeLectureEventArgs)
        {
            if (EvImplementation != null)
                EvImplementation(ClassTable, ContexteDeLectureEventArgs);
        }
        #endregion
        #endregion

        #region assignation d'un enregistrement vers des tables.
        /// <summary>
        /// Fills this node and, recursively, its single children from the current data row. A node
        /// whose ID is already loaded under the same table reuses that node's data instead of
        /// reading it again. Owners of lists are recorded in InfoLectures for LectureMultiple.
        /// </summary>
        internal void _Implementation(IDataReader DataReader, ContexteDeLecture ContexteDeLecture)
        {
            // A node that is not read gets no columns. When the parent points to an ID already
            // loaded for this table, the parent's child entry takes that loaded row's data. A null
            // parent value converts to 0 and finds nothing.
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
            {
                if (_Parent != null && _Parent._DicTable != null && ContexteDeLecture.DicClassTable.ContainsKey(_Comportement.Table))
                {
                    if (_Parent._Comportement.IsChampExist(_Comportement.NomNo_Interne))
                    {
                        Dictionary<Int64, TClassTable> PDicClassTable = ContexteDeLecture.DicClassTable[_Comportement.Table];
                        Int64 PID = Convert.ToInt64(_Parent[_Comportement.NomNo_Interne]);
                        if (PDicClassTable.ContainsKey(PID))
                        {
                            TClassTable PClassTable = PDicClassTable[PID];
                          
                                _Parent._DicTable[_Comportement.Alias]._TableDonnee = PClassTable._TableDonnee;
                        }
                    }
                }
                
                return;
            }
            //Mise a jours du DicClassTable du ContexteDeLecture afin de connaitre les objets deja inserer.
            if (!ContexteDeLecture.DicClassTable.ContainsKey(_Comportement.Table))
                ContexteDeLecture.DicClassTable.Add(_Comportement.Table, new Dictionary<Int64, TClassTable>());

            // Keyed by table name rather than alias, so two aliases of the same table share loaded
            // rows.
            Dictionary<Int64, TClassTable> DicClassTable = ContexteDeLecture.DicClassTable[_Comportement.Table];
            Int64 ID = 0;
            if (_Comportement.IsChampExist(_Comportement.NomNo_Interne))
            {
                //On recupere la clé lu
                int OrdinalID = Comportement.GetOrdinal(DataReader, ContexteDeLecture, _Comportement.ChampNo_Interne);
                // The ordinal is found by name through Comportement.GetOrdinal with the context.
                ID = DataReader.IsDBNull(OrdinalID) ? 0 : DataReader.GetInt64(OrdinalID);
                // A zero (or NULL) number means the LEFT JOIN found no row; nothing is loaded for
                // this table or its children.
                if (ID == 0)
                {
                    return;
                }
                //si la clé existe deja on associé la class memoire de celle-ci
                // A row of a list is not the parent's own child: it is read in full even when the
                // same row was loaded under another alias (MetierMarque's "lien" beside "lienfourmarque").
                bool Liste = _Parent != null && (_Parent._DicTable == null || !_Parent._DicTable.ContainsValue(this));
                // For a direct child whose ID was already loaded, the columns are not read again.
                // The parent's key field and its child entry are pointed at the first loaded row's
                // data and the method returns, so this node's own children are not walked.
                if (DicClassTable.ContainsKey(ID) && !Liste)
                {
                    if (_Parent != null && _Parent._DicTable != null)
                    {
                        TClassTable PClassTable = DicClassTable[ID];
                        if (_Comportement.IsChampExist(_Parent._Comportement.NomNo_Interne))
                        {
                            _Parent._TableDonnee[_Parent._Comportement.NomNo_Interne] = PClassTable._TableDonnee[_Parent._Comportement.NomNo_Interne];
                        }
                        else
                            if (_Parent._Comportement.IsChampExist(_Comportement.NomNo_Interne))
                        {
                            _Parent._TableDonnee[_Comportement.NomNo_Interne] = PClassTable._TableDonnee[_Comportement.NomNo_Interne];
                        }
                        // After this the parent's entry for the alias uses the same TableDonnee as
                        // the row read first.
                        _Parent._DicTable[_Comportement.Alias]._TableDonnee = PClassTable._TableDonnee;
                    }
                    return;
                }
                // A list row whose ID was already seen is still read, but the first node stays the
                // one registered.
                if (!DicClassTable.ContainsKey(ID))
                    DicClassTable.Add(ID, this);
            }
            else
            {
                // A table without its own ID field takes the ID from the first single child whose
                // ID field it holds, through the column "<alias>_no_<childtable>"; for alias "lc"
                // and child table "client" that is "lc_no_client".
                if (_DicTable != null && _DicTable.Values.Count > 0)
                    foreach (TClassTable TClassTable in _DicTable.Values)
                    {
                        if (_Comportement.IsChampExist(TClassTable._Comportement._NomNo_Interne))
                        {
                            ID = DataReader.GetInt64(Comportement.GetOrdinal(DataReader, ContexteDeLecture, string.Format("{0}_no_{1}", _Comportement._Alias, TClassTable._Comportement._Table)));
                            break;
                        }
                    }
            }

            // The Comportement copies this node's columns from the reader into its fields.
            _Comportement._Implementation(DataReader, ContexteDeLecture, this);
            // Relinks the key field with the parent after the read, the same way LienTClassTable
            // does, so parent and child share one ID object.
            if(_Parent !=null)
            {
                if (_Comportement.IsChampExist(_Parent._Comportement.NomNo_Interne))
                {
                    this._TableDonnee[_Parent._Comportement.NomNo_Interne] = this._Parent._TableDonnee[_Parent._Comportement.NomNo_Interne];
                }
                else
                    if (_Parent._Comportement.IsChampExist(_Comportement.NomNo_Interne))
                    {
                        this._TableDonnee[_Comportement.NomNo_Interne] = this._Parent._TableDonnee[_Comportement.NomNo_Interne];
                    }
            }
            // A node that owns lists and has a non-zero ID is recorded once per alias: ListeNo
            // collects the ID for the IN clause, and DicClassTable maps the ID back to the node so
            // list rows can be attached to it.
            if (_DicTables != null && _DicTables.Values.Count > 0)
            {
                if (ID != 0)
                {
                    if (!ContexteDeLecture.InfoLectures.ContainsKey(_Comportement.Alias))
                        ContexteDeLecture.InfoLectures.Add(_Comportement.Alias, new Lecteur.InfoLecture());
                    Lecteur.InfoLecture Info = ContexteDeLecture.InfoLectures[_Comportement.Alias];

                    if (Info.DicClassTable.ContainsKey(ID) == false)
                    {
                        Info.ListeNo.Add(ID);
                        Info.DicClassTable.Add(ID, this);
                    }
                }
            }
            if (EvImplementation != null)
                EvImplementation(this, new ContexteDeLecture.ContexteDeLectureEventArgs(ContexteDeLecture));
            if (_DicTable != null)
            {
                // Walks a copy of the keys; every child reads its columns from the same current
                // row.
                List<string> ListKeyForEach = new List<string>();
                ListKeyForEach.AddRange(_DicTable.Keys);
                foreach (string Key in ListKeyForEach)
                    _DicTable[Key]._Implementation(DataReader, ContexteDeLecture);
            }
        }
        #endregion
        #region creation sql select

        /// <summary>
        /// Builds the SELECT in four parts: columns of readable nodes, FROM with LEFT JOINs, WHERE
        /// from the conditions plus an IN restriction on owners already loaded, and ORDER BY from
        /// the Order values. The conditions are looked up per alias, and each one used is marked
        /// USE.
        /// </summary>
        internal string _CalculSql(List<ChampWhere> ChampWheres, ContexteDeLecture ContexteDeLecture)
        {
            Dictionary<string, ChampWhere> DicChampWheres = ChampWhere.DicChampWhere(ChampWheres);
            StringBuilder Query = new StringBuilder();
            Query.Append("SELECT ");
            _AddChamp(Query);
            // Drops the two-character separator left after the last column, which assumes at least
            // one column was appended.
            Query.Remove(Query.Length - 2, 2);
            Query.Append(" ");
            _AddFrom(Query, DicChampWheres);

            StringBuilder sbWhere = new StringBuilder();
            _AddWhere(sbWhere, DicChampWheres);
            if (sbWhere.Length > 0)
            {
                // Every condition is followed by " AND "; removing four characters leaves a
                // trailing space. Example: conditions c1 and c2 give "c1 AND c2 ".
                sbWhere.Remove(sbWhere.Length - 4, 4);
                Query.Append("WHERE ");
                Query.Append(sbWhere.ToString());
                // When the parent alias has IDs in InfoLectures, only rows belonging to those
                // owners are read, through "<alias>.no_<parenttable> IN(...)". This is how each
                // list query is limited to the parents loaded by the previous query.
                if (_Parent != null && ContexteDeLecture.InfoLectures.ContainsKey(_Parent._Comportement.Alias) &&
                    ContexteDeLecture.InfoLectures[_Parent._Comportement.Alias].ListeNo.Count > 0)
                {
                    Query.AppendFormat(" AND {0}.no_{1} IN({2})", _Comportement.Alias, _Parent._Comportement.Table,
                        DalvaFen.StringSQL.GenerationIN(ContexteDeLecture.InfoLectures[_Parent._Comportement.Alias].ListeNo));
                }
            }
            else
                if (_Parent != null && ContexteDeLecture.InfoLectures.ContainsKey(_Parent._Comportement.Alias) &&
                    ContexteDeLecture.InfoLectures[_Parent._Comportement.Alias].ListeNo.Count > 0)
                {
                    Query.AppendFormat("WHERE {0}.no_{1} IN({2})", _Comportement.Alias, _Parent._Comportement.Table,
                        DalvaFen.StringSQL.GenerationIN(ContexteDeLecture.InfoLectures[_Parent._Comportement.Alias].ListeNo));
                }
            StringBuilder sbGroup = new StringBuilder();
            // Despite its name, this collects Order values. Example: "a.nom" and "b.date" give "
            // ORDER BY a.nom, b.date".
            _AddGroupBy(sbGroup, DicChampWheres);
            if (sbGroup.Length > 0)
            {
                Query.Append(" ORDER BY ");
                Query.Append(sbGroup);
            }
            return Query.ToString();
        }
        /// <summary>
        /// Recurses only through single children; lists are not part of this query and are read
        /// separately.
        /// </summary>
        private void _AddChamp(StringBuilder Query)
        {
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;
            _Comportement._AddChamp(Query);
            if (_DicTable != null)
            {
                foreach (TClassTable TClassTable in this._DicTable.Values)
                {
                    if ((TClassTable.TypeRW & TypeRW.Lecture) == TypeRW.Lecture)
                        TClassTable._AddChamp(Query);
                }
            }
        }
        private void _AddFrom(StringBuilder Query, Dictionary<string, ChampWhere> DicChampWheres)
        {
            if ((_Comportement.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;
            Query.Append("FROM ");
            Query.Append(_Comportement.Table);
            // The AS clause is written only when the alias differs from the table name.
            if (_Comportement.Table != _Comportement.Alias)
                Query.AppendFormat(" AS {0}", _Comportement.Alias);
            Query.Append(" ");
            if (_DicTable != null)
            {
                foreach (TClassTable TClassTable in this._DicTable.Values)
                {
                    if ((TClassTable.TypeRW & TypeRW.Lecture) == TypeRW.Lecture)
                        TClassTable._AddLeft(Query, _Comportement.Table, _Comportement.Alias, DicChampWheres);
                }
            }
        }
        /// <summary>
        /// Joins this table to its parent. When this table has "no_&lt;parenttable&gt;", that
        /// column joins both sides; otherwise both sides join on "no_&lt;thistable&gt;", held by
        /// the parent. Example: parent "commande" aliased "c", child "client" aliased "cl" without
        /// no_commande gives "LEFT JOIN client AS cl ON(cl.no_client = c.no_client".
        /// </summary>
        private void _AddLeft(StringBuilder Query, string table, string Alias, Dictionary<string, ChampWhere> DicChampWheres)
        {
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;
            Query.Append("LEFT JOIN ");
            Query.Append(_Comportement.Table);
            if (_Comportement.Table != _Comportement.Alias)
                Query.AppendFormat(" AS {0}", _Comportement.Alias);
            if (_Comportement._ChampsStructure.ContainsKey(string.Format("no_{0}", table)))
                Query.AppendFormat(" ON({0}.no_{1} = {2}.no_{1}", _Comportement.Alias, table, Alias);
            else
                Query.AppendFormat(" ON({0}.no_{1} = {2}.no_{1}", _Comportement.Alias, _Comportement.Table, Alias);
            // An extra ConditionON for this alias goes inside the parentheses, so it filters the
            // join rather than the whole result.
            if (DicChampWheres.ContainsKey(_Comportement.Alias))
            {
                if (DicChampWheres[_Comportement.Alias].ConditionON != "")
                {
                    Query.Append(" AND ");
                    Query.Append(DicChampWheres[_Comportement.Alias].ConditionON);
                    DicChampWheres[_Comportement.Alias].USE = true;
                }
            }
            Query.Append(") ");
            // Nested children are joined with this table as their parent.
            if (_DicTable != null)
            {
                foreach (TClassTable TClassTable in this._DicTable.Values)
                {
                    if ((TClassTable.TypeRW & TypeRW.Lecture) == TypeRW.Lecture)
                        TClassTable._AddLeft(Query, _Comportement.Table, _Comportement.Alias, DicChampWheres);
                }
            }
        }
        private void _AddWhere(StringBuilder Query, Dictionary<string, ChampWhere> DicChampWheres)
        {
            // Skipped nodes also skip their subtree, since recursion happens only below a readable
            // node.
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;
            if (DicChampWheres.ContainsKey(_Comportement.Alias))
            {
                if (DicChampWheres[_Comportement.Alias].Condition != "")
                {
                    Query.Append(DicChampWheres[_Comportement.Alias].Condition);
                    Query.Append(" AND ");
                    DicChampWheres[_Comportement.Alias].USE = true;
                }
            }
            if (_DicTable != null)
            {
                foreach (TClassTable TClassTable in this._DicTable.Values)
                {
                    if ((TClassTable.TypeRW & TypeRW.Lecture) == TypeRW.Lecture)
                        TClassTable._AddWhere(Query, DicChampWheres);
                }
            }
        }
        private void _AddGroupBy(StringBuilder Query, Dictionary<string, ChampWhere> DicChampWheres)
        {
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;

            if (DicChampWheres.ContainsKey(_Comportement.Alias))
            {
                if (DicChampWheres[_Comportement.Alias].Order != "")
                {
                    // The separator is added only between entries, so the first Order appears
                    // without a leading comma.
                    if (Query.Length > 0)
                        Query.Append(", ");
                    Query.Append(DicChampWheres[_Comportement.Alias].Order);
                    DicChampWheres[_Comportement.Alias].USE = true;
                }
            }
            if (_DicTable != null)
            {
                foreach (TClassTable TClassTable in this._DicTable.Values)
                {
                    if ((TClassTable.TypeRW & TypeRW.Lecture) == TypeRW.Lecture)
                        TClassTable._AddGroupBy(Query, DicChampWheres);
                }
            }
        }
        #endregion
        #region lecture via multiple requête.
        public void Read(ContexteMetier ContexteMetier, params ChampWhere[] ChampWheres)
        {
            List<ChampWhere> Liste = CMetier._GetListe(ChampWheres);
            Read(ContexteMetier, Liste);
        }
        /// <summary>
        /// Each call starts a fresh ContexteDeLecture; pass one in through another overload to
        /// reuse rows already loaded.
        /// </summary>
        public void Read(ContexteMetier ContexteMetier, List<ChampWhere> ChampWheres)
        {
            ContexteDeLecture ContexteDeLecture = new ContexteDeLecture();
            Read(ContexteMetier.ProgressTraitment, ContexteMetier.Pool, ContexteDeLecture, ChampWheres);
        }

        /// <summary>
        /// The main query must finish before LectureMultiple, because InfoLectures is filled while
        /// _Implementation runs row by row. CancelCheck runs once per row, so a cancel takes effect
        /// between rows.
        /// </summary>
        public virtual void Read(SQLDirectReader Reader, ContexteDeLecture ContexteDeLecture, List<ChampWhere> ChampWheres)
        {
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;
            ContexteDeLecture.InitRead();
            SQLDirectReader read = new SQLDirectReader(Reader.SQLConnection, _CalculSql(ChampWheres, ContexteDeLecture));
            read.DatasTraitment += delegate(SQLDirectReader iReader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    iReader.CancelCheck();
                    _Implementation(SqlDataResult.DataReader, ContexteDeLecture);
                }
            };
            read.Execute(Reader);
            LectureMultiple(Reader, ContexteDeLecture, ChampWheres);
        }

        /// <summary>
        /// Runs one query per list. The loop re-reads InfoLectures.Count each turn, so owners
        /// registered while reading list rows (nested lists) are handled in later turns. The first
        /// node of each entry serves as the template for which lists exist. The link column is
        /// "&lt;listalias&gt;_&lt;ownerid&gt;"; for list alias "lg" and owner ID "no_commande" that
        /// is "lg_no_commande".
        /// </summary>
        internal void LectureMultiple(SQLDirectReader Reader, ContexteDeLecture ContexteDeLecture, List<ChampWhere> ChampWheres)
        {

            for (int Pos = 0; Pos < ContexteDeLecture.InfoLectures.Count; Pos++)
            {
                Lecteur.InfoLecture info = ContexteDeLecture.InfoLectures[Pos];
                TClassTable TClassTable = null;
                foreach(TClassTable tClass in info.DicClassTable.Values)
                {
                    TClassTable = tClass;
                    break;
                }
                // Nodes are added to InfoLectures only when they have lists, so the template's
                // _DicTables is set.
                if (TClassTable == null)
                    continue;
                foreach (var kv in TClassTable._DicTables)
                {
                    TClassTables TClassTables = kv.Value;
                    if ((TClassTables.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                        continue;
                    string aliaschamp = TClassTable._Comportement.NomNo_Interne;

                    if (!TClassTables._Comportement.IsChampExist(aliaschamp))
                        continue;
                    aliaschamp = string.Format("{0}_{1}", TClassTables._Comportement.Alias, aliaschamp);
                    SQLDirectReader read = new SQLDirectReader(Reader.SQLConnection, TClassTables._CalculSql(ChampWheres, ContexteDeLecture));
                    read.DatasTraitment += delegate(SQLDirectReader iReader, SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                iReader.CancelCheck();
                                Int64 K = SqlDataResult.DataReader.GetInt64(Comportement.GetOrdinal(SqlDataResult.DataReader, ContexteDeLecture, aliaschamp));
                                // A row whose owner ID isn't among the loaded owners is skipped.
                                if (info.DicClassTable.ContainsKey(K))
                                {
                                    Dictionary<string, TClassTables> simple = info.DicClassTable[K]._DicTables;
                                    TClassTables ATClassTables = simple[kv.Key];
                                    // The new row is built by the owner's own list, filled from
                                    // the data row, and then registered in that list by its
                                    // number.
                                    TClassTable NewTClassTable = ATClassTables.AddNewClassTable();
                                    NewTClassTable._Implementation(SqlDataResult.DataReader, ContexteDeLecture);

                                    ATClassTables._AddNo(NewTClassTable);
                                }
                            }
                        };
                    read.Execute(Reader);
                }
            }
        }



        public void Read(TemplateObjet.ProgressTraitment Traitement, ISqlConnectionsPool Pool, List<ChampWhere> ChampWheres)
        {
            ContexteDeLecture ContexteDeLecture = new ContexteDeLecture();
            Read(Traitement, Pool, ContexteDeLecture, ChampWheres);
        }
        public void Read(TemplateObjet.ProgressTraitment Traitement, System.Data.IDbConnection SqlConnection, List<ChampWhere> ChampWheres)
        {
            ContexteDeLecture ContexteDeLecture = new ContexteDeLecture();
            Read(Traitement, SqlConnection, ContexteDeLecture, ChampWheres);
        }
        public void Read(SQLDirectReader Reader,  params ChampWhere[] ChampWheres)
        {
            ContexteDeLecture ContexteDeLecture = new ContexteDeLecture();
            Read(Reader, ContexteDeLecture, CMetier._GetListe(ChampWheres));
        }

        public void Read(ContexteMetier ContexteMetier, ContexteDeLecture ContexteDeLecture, params ChampWhere[] ChampWheres)
        {
            List<ChampWhere> Liste = CMetier._GetListe(ChampWheres);
            Read(ContexteMetier.ProgressTraitment, ContexteMetier.Pool, ContexteDeLecture, Liste);
        }
        public void Read(ContexteMetier ContexteMetier, ContexteDeLecture ContexteDeLecture, List<ChampWhere> ChampWheres)
        {
            Read(ContexteMetier.ProgressTraitment, ContexteMetier.Pool, ContexteDeLecture, ChampWheres);
        }

        /// <summary>
        /// Wraps the read in a SQLDirectReader taken from the pool; the handler runs the core Read
        /// on that reader while Execute reports through Traitement.
        /// </summary>
        public void Read(TemplateObjet.ProgressTraitment Traitement, ISqlConnectionsPool Pool, ContexteDeLecture ContexteDeLecture, List<ChampWhere> ChampWheres)
        {
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;

            SQLDirectReader read = new SQLDirectReader(Pool);
            read.RawTraitement += delegate(SQLDirectReader Reader)
            {
                Read(read, ContexteDeLecture, ChampWheres);
            };
            read.Execute(Traitement);
        }

        public void Read(TemplateObjet.ProgressTraitment Traitement, System.Data.IDbConnection SqlConnection, ContexteDeLecture ContexteDeLecture, List<ChampWhere> ChampWheres)
        {
            if ((this.TypeRW & TypeRW.Lecture) != TypeRW.Lecture)
                return;
            
            
            SQLDirectReader read = new SQLDirectReader(SqlConnection);
            read.RawTraitement += delegate(SQLDirectReader Reader)
            {
                Read(read,  ContexteDeLecture, ChampWheres);
            };
            read.Execute(Traitement);
        }


        #endregion
        #region Write
        /// <summary>
        /// Collects the fields to send. A writable field goes in when it changed (every change
        /// counts when the row has no ID yet), and unique-key and primary-key fields always go in.
        /// Each value is formatted by its declared type, and null or DBNull becomes "%nil%".
        /// </summary>
        public Fields AutoFields(ContexteDeSauvegarde ContexteDeSauvegarde, bool ForceAll)
        {
            bool Forceinsert = false;
            if (this[_Comportement.NomNo_Interne] == null)
                Forceinsert = true;


            Fields autofields = new Fields();
            Field AutoField;
            foreach (TClassChampStruct TClassChampStruct in _Comportement._ChampsStructure.Values)
            {
                try
                {
                    if ((TClassChampStruct.TypeChamp & TypeRW.Ecriture) == TypeRW.Ecriture)
                    {
                        if (this._TableDonnee[TClassChampStruct.Champ].IsModification(Forceinsert)
                            || TClassChampStruct.UseCleUnique || TClassChampStruct.ClePrimaire)
                        {
                            AutoField = null;
                            if (TClassChampStruct.ClePrimaire)
                            {
                                // A new primary key becomes a MagicField tagged with this row's
                                // magic and an empty value. It is stored on the field and
                                // registered with the context, so other instructions can refer to
                                // the ID produced at insert time.
                                if (this.IsNew(TClassChampStruct.Champ))
                                {
                                    MagicField mAutoField = new MagicField(TClassChampStruct.Champ, "", MagicNumber.Magic);
                                    _TableDonnee[TClassChampStruct.Champ]._MagicField = mAutoField;
                                    AutoField = mAutoField;
                                    ContexteDeSauvegarde.SetIDMagic(MagicNumber.Magic, _TableDonnee[TClassChampStruct.Champ]);
                                }
                                else
                                    if (_TableDonnee[TClassChampStruct.Champ]._MagicField != null)
                                    {
                                        AutoField = _TableDonnee[TClassChampStruct.Champ]._MagicField;
                                    }
                                    else
                                    {
                                        AutoField = new NumField(TClassChampStruct.Champ, _TableDonnee[TClassChampStruct.Champ].Valeur.ToString());
                                    }
                            }
                            else if (_TableDonnee[TClassChampStruct.Champ]._MagicField != null)
                            {
                                AutoField = new MagicField(TClassChampStruct.Champ, _TableDonnee[TClassChampStruct.Champ]._MagicField.Value,
                                    _TableDonnee[TClassChampStruct.Champ]._MagicField.MagicID);
                            }
                            else if (this._TableDonnee[TClassChampStruct.Champ].Valeur == null || this._TableDonnee[TClassChampStruct.Champ].Valeur == DBNull.Value)
                            {
                                AutoField = new NumField(TClassChampStruct.Champ, "%nil%");
                            }
                            else if (TClassChampStruct.Type == TClassChampStruct.TypeDeChamps.Int)
                            {
                                AutoField = new NumField(TClassChampStruct.Champ, _TableDonnee[TClassChampStruct.Champ].Valeur.ToString());
                            }
                            else if (TClassChampStruct.Type == TClassChampStruct.TypeDeChamps.Numeric)
                            {
                                AutoField = new NumField(TClassChampStruct.Champ, DalvaFen.StringSQL.FormatSQLDecimal((decimal)_TableDonnee[TClassChampStruct.Champ].Valeur));
                            }
                            else if (TClassChampStruct.Type == TClassChampStruct.TypeDeChamps.Date)
                            {
                                // DateTime.MinValue stands for no date and is written as "%nil%".
                                if ((DateTime)_TableDonnee[TClassChampStruct.Champ].Valeur == DateTime.MinValue)
                                    AutoField = new NumField(TClassChampStruct.Champ, "%nil%");
                                else
                                    AutoField = new NumField(TClassChampStruct.Champ, DalvaFen.StringSQL.FormatSQLDate((DateTime)_TableDonnee[TClassChampStruct.Champ].Valeur));
                            }
                            else if (TClassChampStruct.Type == TClassChampStruct.TypeDeChamps.String)
                            {
                                AutoField = new Field(TClassChampStruct.Champ, _TableDonnee[TClassChampStruct.Champ].Valeur.ToString());
                            }
                            else if (TClassChampStruct.Type == TClassChampStruct.TypeDeChamps.Timestamp)
                            {
                                AutoField = new NumField(TClassChampStruct.Champ, DalvaFen.StringSQL.FormatSQLDateTime((DateTime)_TableDonnee[TClassChampStruct.Champ].Valeur));
                            }
                            else if (_TableDonnee[TClassChampStruct.Champ].Valeur is Enum)
                            {
                                AutoField = new NumField(TClassChampStruct.Champ, ((int)_TableDonnee[TClassChampStruct.Champ].Valeur).ToString());
                            }
                            else if (TClassChampStruct.Type == TClassChampStruct.TypeDeChamps.Double)
                            {
                                AutoField = new NumField(TClassChampStruct.Champ, DalvaFen.StringSQL.FormatSQLDouble((double)_TableDonnee[TClassChampStruct.Champ].Valeur));
                            }
                            else if (TClassChampStruct.Type == TClassChampStruct.TypeDeChamps.NumericArray)
                            {
                                AutoField = new NumField(TClassChampStruct.Champ, DalvaFen.StringSQL.FormatSQLNumericArray((Array)_TableDonnee[TClassChampStruct.Champ].Valeur));
                            }
                            else
                                AutoField = new Field(TClassChampStruct.Champ, _TableDonnee[TClassChampStruct.Champ].Valeur.ToString());
                            autofields.Add(AutoField);
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Any failure while formatting a field is wrapped with the field name, so the
                    // failing column can be identified.
                    throw new UEG_Exception(ex, 16777379, LoadPack.StringFormat("Erreur sur le champ {0}", TClassChampStruct.Champ));
                }
            }
            if (_AutoCalCuls != null && _AutoCalCuls.Count >= 0)
            {
                foreach (AutoCalCul AutoCalCul in _AutoCalCuls)
                {
                    // Each auto-calculation adds a MagicField under its column, taking the value
                    // of any field of that name already collected, or "" if none.
                    AutoField = autofields.ReturnObject(AutoCalCul.ChampAutoCalcul);
                    string Valeur = "";
                    if (AutoField != null)
                    {
                        Valeur = AutoField.Value;
                    }
                    autofields.Add(new MagicField(AutoCalCul.ChampAutoCalcul, Valeur, AutoCalCul.IdAuto));
                }
            }
            return autofields;
        }

        /// <summary>
        /// Pushes this row's current ID (when not null) into every writable child that has that
        /// field, then writes the child. List members are written one by one the same way.
        /// </summary>
        private void _WriteFils(BlockInstructions BlockInstructions, ContexteDeSauvegarde ContexteDeSauvegarde, List<Instruction> EnCours, bool Segmentation)
        {
            object o = this[_Comportement.NomNo_Interne];
            if (_DicTable != null)
            {
                foreach (TClassTable TClassTable in this._DicTable.Values)
                {
                    if ((TClassTable.TypeRW & TypeRW.Ecriture) == TypeRW.Ecriture)
                    {
                        if (o != null)
                            TClassTable._SetChamp(_Comportement.NomNo_Interne, o);
                        TClassTable._Write(BlockInstructions, ContexteDeSauvegarde, EnCours, Segmentation);
                    }
                }
            }
            if (_DicTables != null)
            {
                foreach (TClassTables Fils in this._DicTables.Values)
                {
                    if ((Fils.TypeRW & TypeRW.Ecriture) == TypeRW.Ecriture)
                    {
                        foreach (TClassTable TClassTable in Fils)
                        {
                            if (o != null)
                                TClassTable._SetChamp(_Comportement.NomNo_Interne, o);
                            TClassTable._Write(BlockInstructions, ContexteDeSauvegarde, EnCours, Segmentation);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for a node that isn't writable. The first EnCours comes from the context's
        /// magasin list, and Segmentation starts false so _Write may pick a segment per row.
        /// </summary>
        public virtual BlockInstructions Write(ContexteDeSauvegarde ContexteDeSauvegarde)
        {
            if ((this.TypeRW & TypeRW.Ecriture) != TypeRW.Ecriture)
                return null;
            BlockInstructions BlockInstructions = new BlockInstructions();
            _Write(BlockInstructions, ContexteDeSauvegarde, BlockInstructions.RetourEnCours(ContexteDeSauvegarde._ListMagasin.ToArray()), false);
            return BlockInstructions;
        }
        /// <summary>
        /// Rows deleted before ever being stored produce nothing and their children aren't written
        /// either.
        /// </summary>
        protected internal virtual void _Write(BlockInstructions BlockInstructions, ContexteDeSauvegarde ContexteDeSauvegarde, List<Instruction> EnCours, bool Segmentation)
        {
            //Si l'objet a supprimer n'existe pas. inutile de continuer
            if (_A_Supprimer && IsCreation)
                return;

            // Cleared first, so a child looking up this row's instruction in EnCours sees only one
            // built in this pass.
            _Instruction = null;
            // The first segmented node picks EnCours from the context's magasin list, or else from
            // its own "no_magasin" value. It then passes Segmentation true down, so children stay
            // in the same list.
            if (Segmentation == false && ContexteDeSauvegarde.Segmentation == true)
            {
                if (ContexteDeSauvegarde._ListMagasin.Count > 0)
                {
                    EnCours = BlockInstructions.RetourEnCours(ContexteDeSauvegarde._ListMagasin.ToArray());
                    Segmentation = true;
                }
                else if(this.Comportement.IsChampExist("no_magasin"))
                {
                    object o = this["no_magasin"];
                    if (o != null)
                    {
                        long no_Magasin = Convert.ToInt64(o);
                        EnCours = BlockInstructions.RetourEnCours(no_Magasin);
                        Segmentation = true;
                    }
                }
            }
            Fields AutoFields =null;
            if(this.IsModificationChamp)
            AutoFields = this.AutoFields(ContexteDeSauvegarde, false);
            if (AutoFields != null && AutoFields.Count > 0)
            {
                bool Continu = true;
                // A new child whose ID field lives in the parent, with the parent's instruction
                // already in EnCours, is placed just before it. The parent's insert gets the
                // child's ID field, so it can use the child's generated ID. Example: EnCours [X,
                // P] with P at 1 becomes [X, C, P].
                if (_Parent != null && _Parent.Instruction != null && IsCreation)
                {
                    if (_Parent._Comportement.IsChampExist(_Comportement.NomNo_Interne))
                    {
                        int Pos = EnCours.IndexOf(_Parent.Instruction);
                        if (Pos >= 0)
                        {
                            ConstructionWrite(AutoFields, EnCours, Pos);
                            InstructionIU IsertInstrucion = _Parent.Instruction as InstructionIU;
                            if (IsertInstrucion != null)
                            {
                                IsertInstrucion.Fields.Add(AutoFields.ReturnObject(_Comportement.NomNo_Interne));
                            }
                            Continu = false;
                        }
                    }
                }
                if (Continu)
                    ConstructionWrite(AutoFields, EnCours, -1);
            }
            else if (_A_Supprimer && _RefTable.TypeInsWrite == TypeInsWrite.Lien)
                ConstructionWrite(AutoFields, EnCours, -1);
            // Children come after this row's instruction, so by default they follow it in EnCours.
            _WriteFils(BlockInstructions, ContexteDeSauvegarde, EnCours, Segmentation);
            OnEvConstructionInstructions(BlockInstructions, EnCours);
        }

        protected void OnEvConstructionInstructions(BlockInstructions BlockInstructions, List<Instruction> EnCours)
        {
            if (EvConstructionInstructions != null)
                EvConstructionInstructions(this, new InstructionsEventArgs(BlockInstructions, EnCours));
        }

        protected virtual void ConstructionWrite(Fields Fields, List<Instruction> EnCours, int Pos)
        {
            // The inner call may change Pos; -1 appends the instructions, and any other value
            // inserts them there. A Lien delete sets 0 and goes to the front.
            List<Instruction> Liste = ConstructionWrite(Fields, ref Pos);
            if (Pos == -1)
            {
                EnCours.AddRange(Liste);
            }
            else
            {
                EnCours.InsertRange(Pos, Liste);
            }
        }

        protected virtual List<Instruction> ConstructionWrite(Fields Fields, ref int Pos)
        {
            List<Instruction> Liste = new List<Instruction>();
            switch (_RefTable.TypeInsWrite)
            {
                case TypeInsWrite.Normal:
                    // An existing row is updated by its ID, and a new one is inserted, with its
                    // auto-calculations when it has any.
                    if (IsCreation)
                        if (_AutoCalCuls == null || _AutoCalCuls.Count == 0)
                            _Instruction = new InsInsertMagic(_Comportement.Table, Fields);
                        else
                            _Instruction = new InsInsertMagic(_Comportement.Table, Fields, _AutoCalCuls.ToArray());
                    else
                    {
                        _Instruction = new InsUpdateMagic(_Comportement.Table, Fields, Convert.ToString(this[_Comportement.NomNo_Interne]));
                    }
                    break;
                case TypeInsWrite.InsertToUpdate:
                    // Auto-calculations are refused for new rows of this type.
                    if (IsCreation)
                        if (_AutoCalCuls == null || _AutoCalCuls.Count == 0)
                            _Instruction = new InstInsertToUpdateMagic(_Comportement.Table, Fields);
                        else
                            throw new UEG_Exception(16777379, LoadPack.Translate("AutoCalCuls n'est pas pris en charge par InsertToUpdate"));
                    else
                        _Instruction = new InsUpdateMagic(_Comportement.Table, Fields, Convert.ToString(this[_Comportement.NomNo_Interne]));
                    break;
                case TypeInsWrite.Lien:
                    // For a new link row, a table with its own ID field uses a normal insert;
                    // otherwise it uses a link insert built from the field array.
                    if (IsCreation)
                        if (_AutoCalCuls == null || _AutoCalCuls.Count == 0)
                            if (_Comportement.IsChampExist(_Comportement.NomNo_Interne))
                                _Instruction = new InsInsertMagic(_Comportement.Table, Fields);
                            else
                                _Instruction = new InstInsertLienMagic(_Comportement.Table, Fields.ToArray());
                        else
                            if (_Comportement.IsChampExist(_Comportement.NomNo_Interne))
                                _Instruction = new InsInsertMagic(_Comportement.Table, Fields, _AutoCalCuls.ToArray());
                            else
                                throw new UEG_Exception(16777379, LoadPack.Translate("AutoCalCuls n'est pas pris en charge par Lien"));

                    else
                    {
                        // A flagged existing link row is deleted by ID when the table has one,
                        // otherwise by a condition on the parent's and a child's ID. Pos is set to
                        // 0 so the delete is placed at the front.
                        if (_A_Supprimer)
                        {
                            Pos = 0;
                            if (_Comportement.IsChampExist(_Comportement.NomNo_Interne))
                                _Instruction = new InstructionDelete(_Comportement.Table, Convert.ToString(this[_Comportement.NomNo_Interne]));
                            else
                            {
                                string Query = "";
                                List<Field> LFields = new List<Field>();
                                _CalCulCondition(ref Query, LFields);
                                _Instruction = new InstructionDeleteWithCondition(_Comportement.Table, Query, LFields.ToArray(),false);
                            }
                        }
                        else
                            if (_Comportement.IsChampExist(_Comportement.NomNo_Interne))
                                _Instruction = new InsUpdateMagic(_Comportement.Table, Fields, Convert.ToString(this[_Comportement.NomNo_Interne]));
                            else
                            {
                                string Query = "";
                                List<Field> LFields = new List<Field>();
                                _CalCulCondition(ref Query, LFields);
                                _Instruction = new InsUpdateConditionMagic(_Comportement.Table, Fields.ToArray(), Query, LFields.ToArray(),false);
                            }
                    }
                    break;
                // Produces no instruction; _Instruction stays null and the list comes back empty.
                case TypeInsWrite.Manuel:
                    break;
                default:
                    throw new UEG_Exception(16777379, LoadPack.StringFormat("{0} n'est pas pris en charge", _RefTable.TypeInsWrite));
            }
            if (_Instruction != null)
                Liste.Add(_Instruction);

            return Liste;
        }
      
        /// <summary>
        /// A row read from the base is never new. Otherwise it is new when the field's value is
        /// null, "" or "0"; a value of 0L gives "0" and counts as new, while 15 does not.
        /// </summary>
        protected bool IsNew(string Nom)
        {
            if(this._TableDonnee._ExistBase)
                return false;
            object o = GetValue(Nom);
            if (o == null)
                return true;
            string s = o.ToString();
            if (s == "" || s == "0")
                return true;
            return false;
        }
        public void SetCreation()
        {
            // Marks the row as not stored and clears its ID through the indexer, which writes only
            // if the field exists.
            this._TableDonnee._ExistBase = false;
            this[_Comportement.NomNo_Interne] = null;
        }
        public bool IsCreation
        {
            get { return IsNew(_Comportement.NomNo_Interne); }
        }
        /// <summary>
        /// Builds a placeholder condition from the parent's ID field and the first single child
        /// whose ID this row holds. With "no_commande" and "no_article" the result is "no_commande
        /// = {0} AND no_article = {1}", with the two values added to Fields in the same order. It
        /// needs a parent and throws when either link is missing.
        /// </summary>
        private void _CalCulCondition(ref string Query, List<Field> Fields)
        {
            if (this._Comportement.IsChampExist(_Parent.Comportement._NomNo_Interne))
            {
                Query = string.Format("{0} = {1}", _Parent.Comportement._NomNo_Interne, "{0}");
                Fields.Add(new Field(_Parent.Comportement._NomNo_Interne, this[_Parent.Comportement._NomNo_Interne].ToString()));
            }
            else
                throw new UEG_Exception(16777379, LoadPack.Translate("Le parent est incorrecte impossible de déterminé les liens de update/delete"));
            bool Trouver = false;
            // GetTable() creates an empty dictionary when there is none, and then no child is
            // found.
            foreach (TClassTable TClassTable in this.GetTable())
            {
                if (this._Comportement.IsChampExist(TClassTable.Comportement._NomNo_Interne))
                {
                    Query += string.Format(" AND {0} = {1}", TClassTable.Comportement._NomNo_Interne, "{1}");
                    Fields.Add(new Field(TClassTable.Comportement._NomNo_Interne, this[TClassTable.Comportement._NomNo_Interne].ToString()));
                    Trouver = true;
                    break;
                }
            }
            if (!Trouver)
                throw new UEG_Exception(16777379, LoadPack.Translate("L'enfant est incorrecte impossible de déterminé les liens de update/delete"));
        }
        public TClassTable Parent { get { return _Parent; } }
        public bool A_Supprimer { get { return _A_Supprimer; } }
        protected  TypeInsWrite TypeInsWrite { get { return _RefTable.TypeInsWrite; } }
        #endregion

        #region Suppression|Restauration
        /// <summary>
        /// Sets the quarantaine field to 1 when it exists and flags the row. Delete(true) in this
        /// class only passes the call down and sets no flag itself.
        /// </summary>
        public virtual void Delete()
        {
            if (_TableDonnee.ContainsKey("quarantaine"))
            {
                _TableDonnee["quarantaine"].Valeur = 1;
            }
            _A_Supprimer = true;
            Delete(true);
        }
        public virtual void Delete(bool Inexistant)
        {
            if (Inexistant)
            {
                foreach (TClassTable TClassTable in GetTable())
                {
                    TClassTable.Delete(Inexistant);
                }
                foreach (TClassTables TClassTables in GetTables())
                {
                    TClassTables.Delete(Inexistant);
                }
            }
        }
        /// <summary>
        /// Undoes the flag and quarantaine on this row only; children are not restored.
        /// </summary>
        public virtual void Restore()
        {
            if (_TableDonnee.ContainsKey("quarantaine"))
            {
                _TableDonnee["quarantaine"].Valeur = 0;
            }
            _A_Supprimer = false;
        }
        /// <summary>
        /// Acts only when the magic matches this row; list types can override it to search their
        /// rows.
        /// </summary>
        public virtual void Delete(MagicNumber MagicNumber)
        {
            if (this.MagicNumber.Magic == MagicNumber.Magic)
            {
                Delete();
            }
        }
        public virtual void Restore(MagicNumber MagicNumber)
        {
            if (this.MagicNumber.Magic == MagicNumber.Magic)
            {
                Restore();
            }
        }
        public void Delete(TClassTable ClassTable)
        {
            Delete(ClassTable.MagicNumber);
        }
        public virtual void Restore(TClassTable ClassTable)
        {
            Restore(ClassTable.MagicNumber);
        }
        /// <summary>
        /// Marks the row as not stored. Except for link rows, it clears the read value of the ID
        /// field and applies the same to every child, so the tree is written again as new rows.
        /// </summary>
        public virtual void CloneNew()
        {
            _TableDonnee._ExistBase = false;
            if (_RefTable.TypeInsWrite != TypeInsWrite.Lien)
            {
                SetLecture(_Comportement.NomNo_Interne, null);
                foreach (TClassTable TClassTable in GetTable())
                {
                    TClassTable.CloneNew();
                }
                foreach (TClassTables TClassTables in GetTables())
                {
                    TClassTables.CloneNew();
                }
            }
        }
        #endregion
    }








}
