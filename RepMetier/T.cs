/*
 * TClassTables is a TClassTable that holds a list of child rows. It keeps three views of those
 * rows in step: the inherited _ClassTables list, _DicClass keyed by MagicNumber.Magic, and
 * _DicNoClass keyed by each row's internal number. Every add, insert, remove and clear updates all
 * three. Read runs the built SQL, creates and fills one row per record, then continues with
 * LectureMultiple. Change checks, SetLecture, Delete, Restore, CloneNew and Write work by visiting
 * each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using logger;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
  public class TClassTables : TClassTable, IEnumerable<TClassTable>
  {
    /// <summary>
    /// Keyed by the row's MagicNumber.Magic, so a second row with the same magic makes the Add
    /// methods throw.
    /// </summary>
    private Dictionary<long, TClassTable> _DicClass = new Dictionary<long, TClassTable>();
    /// <summary>
    /// Holds only rows whose internal number is non-null; if two rows share a number, the first one
    /// indexed is kept.
    /// </summary>
    private Dictionary<long, TClassTable> _DicNoClass = new Dictionary<long, TClassTable>();

    internal TClassTables() { }
    public TClassTables(TClassTable Parent, TRefTable RefTable) : base(Parent, RefTable) { }

    public TClassTables(TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier)
      : base(null, null, RefTable, ContexteCMetier) { }
    /// <summary>
    /// Uses the parent's context when a parent is given, and the ContexteCMetier argument only when
    /// Parent is null.
    /// </summary>
    public TClassTables(TClassTable Parent, TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier)
      : base(null, Parent, RefTable, (Parent != null) ? Parent._ContexteCMetier : ContexteCMetier) { }

    /// <summary>
    /// Creates a row that belongs to this collection and shares its Parent, RefTable and context.
    /// Any failure is rethrown as UEG_Exception with a fixed code and no arguments.
    /// </summary>
    public virtual TClassTable NewClassTable()
    {
      try
      {
        return new TClassTable(this, Parent, _RefTable, _ContexteCMetier);
      }
      catch
      {
        throw new UEG_Exception(16777371, new object[] { });
      }
    }
    /// <summary>
    /// Unlike the overload without arguments, this raises the RefTable's EvAddNewClassTable with
    /// Champs after the row is added, so handlers see it already indexed.
    /// </summary>
    public virtual TClassTable AddNewClassTable(params object[] Champs)
    {
      TClassTable ClassTable = NewClassTable();
      Add(ClassTable);
      _RefTable.AddNewClassTable(ClassTable, Champs);
      return ClassTable;
    }
    public virtual TClassTable AddNewClassTable()
    {
      TClassTable ClassTable = NewClassTable();
      Add(ClassTable);
      return ClassTable;
    }
    public virtual TClassTable AddNewClassTable(out MagicNumber MagicNumber)
    {
      TClassTable Class = NewClassTable();
      Add(Class);
      MagicNumber = Class.MagicNumber;
      return Class;
    }

    /// <summary>
    /// Does nothing unless TypeRW includes the Lecture flag. The ChampWheres and reading context
    /// build the SQL, and the handler runs as result sets arrive.
    /// </summary>
    public override void Read(SQLDirectReader Reader, ContexteDeLecture ContexteDeLecture, List<ChampWhere> ChampWheres)
    {
      if ((TypeRW & DalvaFen.TypeRW.Lecture) != DalvaFen.TypeRW.Lecture)
        return;
      ContexteDeLecture.InitRead();
      SQLDirectReader ReaderMetier = new SQLDirectReader(Reader.SQLConnection, _CalculSql(ChampWheres, ContexteDeLecture));
      ReaderMetier.DatasTraitment += delegate(SQLDirectReader iReader, SQLReaderResult SqlDataResult)
        {
          ContexteDeLecture.ContexteDeLectureEventArgs IContexteDeLectureEventArgs = new ContexteDeLecture.ContexteDeLectureEventArgs(ContexteDeLecture);
          while (SqlDataResult.DataReader.Read())
          {
            // Checks for cancellation once per record, so a cancel stops the read between rows.
            iReader.CancelCheck();
            TClassTable ClassTable = AddNewClassTable();
            ClassTable._Implementation(SqlDataResult.DataReader, ContexteDeLecture);
            // The row was added before its fields were filled, so its number was null then;
            // indexing again now records it in _DicNoClass.
            _AddNo(ClassTable);
            OnEvImplementation(ClassTable, IContexteDeLectureEventArgs);
          }
        };
      ReaderMetier.Execute(Reader);
      // Runs after the main query, on the same outer reader and filters.
      LectureMultiple(Reader, ContexteDeLecture, ChampWheres);
    }
#region "IsModification"
    /// <summary>
    /// True as soon as any row is modified; an empty collection gives false.
    /// </summary>
    public override bool IsModification
    {
      get
      {
        foreach (TClassTable ClassTable in _ClassTables)
          if (ClassTable.IsModification)
            return true;
        return false;
      }
    }
    public override bool IsModificationChamps
    {
      get
      {
        foreach (TClassTable ClassTable in _ClassTables)
          if (ClassTable.IsModificationChamps)
            return true;
        return false;
      }
    }
#endregion
    /// <summary>
    /// Positional access; an index outside 0..Count-1 throws from the list.
    /// </summary>
    public override TClassTable this[int Index]
    {
      get
      {
        return _ClassTables[Index];
      }
    }
    /// <summary>
    /// Returns null instead of throwing when the magic is unknown.
    /// </summary>
    public override TClassTable this[MagicNumber MagicNumber]
    {
      get
      {
        if (_DicClass.ContainsKey(MagicNumber.Magic))
          return _DicClass[MagicNumber.Magic];
        else
          return null;
      }
    }
    /// <summary>
    /// Fields unknown to the Comportement are ignored entirely. Known ones are set on the
    /// collection and on every row.
    /// </summary>
    public override void SetLecture(string Champ, Object Donnee)
    {
      if (_Comportement.IsChampExist(Champ))
      {
        base.SetLecture(Champ, Donnee);
        foreach (TClassTable ClassTable in _ClassTables)
        {
          ClassTable.SetLecture(Champ, Donnee);
        }
      }
    }
    /// <summary>
    /// i advances for skipped fields too, so values stay aligned with names. With Champs
    /// {"A","X","B"} and X unknown, A gets Donnees[0] and B gets Donnees[2]. A Donnees array
    /// shorter than Champs throws.
    /// </summary>
    public override void SetLecture(string[] Champs, Object[] Donnees)
    {
      base.SetLecture(Champs, Donnees);
      foreach (TClassTable ClassTable in _ClassTables)
      {
        int i = 0;
        foreach (string Champ in Champs)
        {
          if (_Comportement.IsChampExist(Champ))
          {
            ClassTable._TableDonnee[Champ].Lecture = Donnees[i];
          }
          i++;
        }
      }
    }
    /// <summary>
    /// Sets Lecture to Valeur for every field of every row. Only the collection's own TableDonnee
    /// is flagged as existing in base.
    /// </summary>
    public override void SetLectureAll()
    {
      foreach (TClassTable ClassTable in _ClassTables)
      {
        foreach(RepMetier.Lecteur.ChampDonnee ChampDonnee in ClassTable._TableDonnee.Values)
        {
          ChampDonnee.SetLecture();
        }
      }
      _TableDonnee._ExistBase = true;
    }
    /// <summary>
    /// The HashSet records visited tables so each is processed once and a cycle of references ends.
    /// This level only forwards the call to its rows.
    /// </summary>
    public override void SetLectureAllCascade(HashSet<TClassTable> HClass)
    {
      if (! HClass.Contains(this))
      {
        HClass.Add(this);
      }
      else
        return;
      foreach (TClassTable ClassTable in _ClassTables)
      {
        ClassTable.SetLectureAllCascade(HClass);
      }
    }
    public override void SetTable(string Nom, TClassTable TClass)
    {
    }

    public override TClassTable GetNo(long Index)
    {
      if (_DicNoClass.ContainsKey(Index))
      {
        return _DicNoClass[Index];
      }
      return null;
    }
    /// <summary>
    /// The string goes through Convert.ToInt64: a non-numeric string throws, and a null string
    /// looks up number 0.
    /// </summary>
    public override TClassTable GetNo(string Index)
    {
      long Id = Convert.ToInt64(Index);
      if (_DicNoClass.ContainsKey(Id))
      {
        return _DicNoClass[Id];
      }
      return null;
    }
    public override void Delete()
    {
      Delete(false);
    }
    /// <summary>
    /// Rows never stored in base are dropped from the collection. Stored rows are marked deleted
    /// unless Inexistant is true, in which case they stay untouched. Rows to drop are collected
    /// first because removing while enumerating the list would throw.
    /// </summary>
    public override void Delete(bool Inexistant)
    {
      List<TClassTable> IsSuppression = new List<TClassTable>(); 
      foreach (TClassTable ClassTable in this)
      {
        if (! ClassTable._TableDonnee._ExistBase)
        {
          IsSuppression.Add(ClassTable);
        }
        else if (! Inexistant)
        {
          ClassTable.Delete();
        }
      }
      RemoveRange(IsSuppression);
    }
    public override void Restore()
    {
      foreach(TClassTable ClassTable in this)
      {
        ClassTable.Restore();
      }
    }
    /// <summary>
    /// Same rule as Delete for one row; an unknown magic is ignored.
    /// </summary>
    public override void Delete(MagicNumber MagicNumber)
    {
      if (_DicClass.ContainsKey(MagicNumber.Magic))
      {
        TClassTable ClassTable = _DicClass[MagicNumber.Magic];
        if (! ClassTable._TableDonnee._ExistBase)
        {
          Remove(ClassTable);
        }
        else
        {
          ClassTable.Delete();
        }
      }
    }
    public override void Restore(MagicNumber MagicNumber)
    {
      if (_DicClass.ContainsKey(MagicNumber.Magic))
      {
        TClassTable ClassTable = _DicClass[MagicNumber.Magic];
        ClassTable.Restore();
      }
    }
    /// <summary>
    /// Clears the internal number on the collection and every row, except for Lien tables. It then
    /// flags the collection as not in base and recurses so each row becomes a new record.
    /// </summary>
    public override void CloneNew()
    {
      if (_RefTable.TypeInsWrite != RepMetier.TypeInsWrite.Lien)
        SetLecture(_Comportement.NomNo_Interne, null);
      this._TableDonnee._ExistBase = false;
      foreach (TClassTable ClassTable in _ClassTables)
      {
        ClassTable.CloneNew();
      }
    }
    /// <summary>
    /// The number must be boxed as a long; any other boxed type fails the cast.
    /// </summary>
    internal void _AddNo(TClassTable ClassTable)
    {
      Object ObjectNo = ClassTable.GetValue(ClassTable._Comportement._NomNo_Interne);
      if (ObjectNo != null)
      {
        long No = (long)ObjectNo;
        if (!_DicNoClass.ContainsKey(No))
        {
          _DicNoClass.Add(No, ClassTable);
        }
      }
    }
    private void _RemoveNo(TClassTable ClassTable)
    {
      Object ObjectNo = ClassTable.GetValue(ClassTable._Comportement._NomNo_Interne);
      if (ObjectNo != null)
      {
        long No = (long)ObjectNo;
        if (_DicNoClass.ContainsKey(No))
        {
          _DicNoClass.Remove(No);
        }
      }
    }

    /// <summary>
    /// Indexes before appending, so a duplicate magic throws before the list changes.
    /// </summary>
    protected void Add(TClassTable ClassTable)
    {
      _AddNo(ClassTable);
      _DicClass.Add(ClassTable._MagicNumber.Magic, ClassTable);
      _ClassTables.Add(ClassTable);
    }
    /// <summary>
    /// The sequence is enumerated twice, once for indexing and once for AddRange, so it must yield
    /// the same rows both times.
    /// </summary>
    protected void AddRange(IEnumerable<TClassTable> ClassTables)
    {
      foreach(TClassTable ClassTable in ClassTables)
      {
        _AddNo(ClassTable);
        _DicClass.Add(ClassTable._MagicNumber.Magic, ClassTable);
      }
      _ClassTables.AddRange(ClassTables);
    }
    /// <summary>
    /// Clears each row before the base state and both indexes.
    /// </summary>
    internal protected override void Clear()
    {
      foreach (TClassTable ClassTable in _ClassTables)
      {
        ClassTable.Clear();
      }
      base.Clear();
      _DicNoClass.Clear();
      _DicClass.Clear();
    }
    protected void Insert(int Index, TClassTable ClassTable)
    {
      _AddNo(ClassTable);
      _DicClass.Add(ClassTable._MagicNumber.Magic, ClassTable);
      _ClassTables.Insert(Index, ClassTable);
    }
    protected void InsertRange(int Index, IEnumerable<TClassTable> ClassTables)
    {
      foreach (TClassTable ClassTable in ClassTables)
      {
        _AddNo(ClassTable);
        _DicClass.Add(ClassTable._MagicNumber.Magic, ClassTable);
      }
      _ClassTables.InsertRange(Index, ClassTables);
    }
    /// <summary>
    /// Clears the row before removing it from both indexes and the list.
    /// </summary>
    public void Remove(TClassTable ClassTable)
    {
      ClassTable.Clear();
      _RemoveNo(ClassTable);
      _DicClass.Remove(ClassTable._MagicNumber.Magic);
      _ClassTables.Remove(ClassTable);
    }
    public void RemoveAt(int Index)
    {
      _ClassTables[Index].Clear();
      _RemoveNo(_ClassTables[Index]);
      _DicClass.Remove(_ClassTables[Index]._MagicNumber.Magic);
      _ClassTables.RemoveAt(Index);
    }
    /// <summary>
    /// Covers positions Index to Index+Count-1. A range past the end throws, which can happen after
    /// some rows were already cleared.
    /// </summary>
    public void RemoveRange(int Index, int Count)
    {
      for (int i = Index; i < Index + Count; i++)
      {
        _ClassTables[i].Clear();
        _RemoveNo(_ClassTables[i]);
        _DicClass.Remove(_ClassTables[i]._MagicNumber.Magic);
      }
      _ClassTables.RemoveRange(Index, Count);
    }
    /// <summary>
    /// Copies the sequence first so that it can be this collection or its list without breaking the
    /// enumeration.
    /// </summary>
    public void RemoveRange(IEnumerable<TClassTable> List)
    {
      List<TClassTable> ListDel = new List<TClassTable>();
      foreach (TClassTable ClassTable in List)
        ListDel.Add(ClassTable);
      foreach (TClassTable ClassTable in ListDel)
      {
        ClassTable.Clear();
        Remove(ClassTable);
      }
    }
    /// <summary>
    /// The predicate is evaluated on every row before any removal.
    /// </summary>
    public void RemoveAll(Predicate<TClassTable> PClassTables)
    {
      List<TClassTable> ListDel = new List<TClassTable>();
      foreach (TClassTable ClassTable in _ClassTables)
        if (PClassTables(ClassTable))
          ListDel.Add(ClassTable);
      foreach (TClassTable ClassTable in ListDel)
      {
        ClassTable.Clear();
        Remove(ClassTable);
      }
    }
    public void RemoveAll()
    {
      List<TClassTable> ListDel = new List<TClassTable>();
      foreach (TClassTable ClassTable in _ClassTables)
        ListDel.Add(ClassTable);
      foreach (TClassTable ClassTable in ListDel)
      {
        ClassTable.Clear();
        Remove(ClassTable);
      }
    }

#region IEnumerable
    public override int Count
    {
      get
      {
        return _ClassTables.Count;
      }
    }
    public override IEnumerator<TClassTable> GetEnumerator() { return _ClassTables.GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _ClassTables.GetEnumerator(); }
#endregion

    /// <summary>
    /// A null or empty field list leaves the order unchanged. List.Sort is not stable, so fully
    /// equal rows may swap.
    /// </summary>
    public override void Sort(params string[] Champs)
    {
      if(Champs == null || Champs.Length == 0)
        return;
      _ISort ISort = new _ISort(Champs);
      _ClassTables.Sort(ISort);
    }

    private class _ISort : IComparer<TClassTable>
    {
      private string[] _Champs = null;
      public _ISort(params string[] Champs)
      {
        _Champs = Champs;
      }
      /// <summary>
      /// Compares field by field and returns the first non-zero result. Sorting by "Nom","No"
      /// orders by No only the rows with equal Nom. The x value must be non-null and IComparable,
      /// or the cast yields null and the call throws.
      /// </summary>
      public int Compare(TClassTable x, TClassTable y)
      {
        foreach(string Champ in _Champs)
        {
          IComparable iX = x[Champ] as IComparable;
          int Ret = iX.CompareTo(y[Champ]);
          if(Ret != 0)
            return Ret;
        }
        return 0;
      }
    }

    public delegate void AddNew(TClassTable ClassTable, params object[] Champs);

    /// <summary>
    /// Returns null when TypeRW lacks the Ecriture flag. Each row writes into one shared block,
    /// given the return in progress for a snapshot of the context's _ListMagasin taken per row. The
    /// construction event is raised last, with no instruction list.
    /// </summary>
    public override BlockInstructions Write(ContexteDeSauvegarde ContexteDeSauvegarde)
    {
      if ((TypeRW & DalvaFen.TypeRW.Ecriture) != DalvaFen.TypeRW.Ecriture)
        return null;
      BlockInstructions BlockInstructions = new BlockInstructions();
      foreach (TClassTable ClassTable in this)
      {
          ClassTable._Write(BlockInstructions, ContexteDeSauvegarde, BlockInstructions.RetourEnCours(ContexteDeSauvegarde._ListMagasin.ToArray()), false);
      }
      OnEvConstructionInstructions(BlockInstructions, null);
      return BlockInstructions;
    }
  }

  /// <summary>
  /// Instructions may be null, as when TClassTables.Write raises the event.
  /// </summary>
  public class InstructionsEventArgs : EventArgs
  {
    public readonly List<Instruction> Instructions;
    public readonly BlockInstructions BlockInstructions = null;

    public InstructionsEventArgs(BlockInstructions BlockInstructions, List<Instruction> Instructions)
    {
      this.Instructions = Instructions;
      this.BlockInstructions = BlockInstructions;
    }
  }
}
