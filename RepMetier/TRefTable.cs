/*
 * Describes the database table that a TClassTable maps to: its name, alias, read/write mode and
 * insert mode. It also carries two events: construction, and the addition of a new row with
 * initial field values. Subscription uses a lock-free compare-and-swap loop, so concurrent add and
 * remove calls do not lose handlers. Raising copies the delegate to a local first, so a concurrent
 * unsubscribe cannot empty it between the null check and the call.
 */
using System;
using System.Collections.Generic;

namespace RepMetier {
  /// <summary>
  /// Lien tables keep their internal number when TClassTables.CloneNew runs.
  /// </summary>
  public enum TypeInsWrite {Normal, InsertToUpdate, Lien, Manuel}

  public abstract class TRefTable
  {
    /// <summary>
    /// Read and write both enabled unless a constructor overrides it.
    /// </summary>
    protected internal DalvaFen.TypeRW TypeRW = DalvaFen.TypeRW.LectureEcriture;
    protected internal readonly String Table = "";
    protected internal String Alias = "";

    private TRefTable() { }
    public TRefTable(string Table, string Alias, DalvaFen.TypeRW TypeRW)
    {
      this.Table = Table;
      this.Alias = Alias;
      this.TypeRW = TypeRW;
    }
    /// <summary>
    /// The alias defaults to the table name.
    /// </summary>
    public TRefTable(string Table) : this(Table, Table) { }
    public TRefTable(string Table, string Alias) : this(Table, Alias, DalvaFen.TypeRW.LectureEcriture) { }
    public TRefTable(string Table, DalvaFen.TypeRW TypeRW) : this(Table, Table, TypeRW) { }

    public class EventArgsConstruction : EventArgs
    {
      public readonly TClassTable Parent = null;
      public EventArgsConstruction(TClassTable Parent)
      {
        this.Parent = Parent;
      }
    }
    private EventHandler<EventArgsConstruction> EvConstructionEvent = null;
    public event EventHandler<EventArgsConstruction> EvConstruction
    {
      // Combines against a snapshot and retries until CompareExchange finds the field unchanged,
      // meaning no other thread swapped it in between.
      add
      {
        EventHandler<EventArgsConstruction> _EvConstruction;
        EventHandler<EventArgsConstruction> _Intern;
        _EvConstruction = EvConstructionEvent;
        do
        {
          _Intern = _EvConstruction;
          EventHandler<EventArgsConstruction> _Evenement = (EventHandler<EventArgsConstruction>)Delegate.Combine(_Intern, value);
          _EvConstruction = System.Threading.Interlocked.CompareExchange(ref EvConstructionEvent, _Evenement, _Intern);
        } while (_EvConstruction != _Intern);
      }
      remove
      {
        EventHandler<EventArgsConstruction> _EvConstruction;
        EventHandler<EventArgsConstruction> _Intern;
        _EvConstruction = EvConstructionEvent;
        do
        {
          _Intern = _EvConstruction;
          EventHandler<EventArgsConstruction> _Evenement = (EventHandler<EventArgsConstruction>)Delegate.Remove(_Intern, value);
          _EvConstruction = System.Threading.Interlocked.CompareExchange(ref EvConstructionEvent, _Evenement, _Intern);
        } while (_EvConstruction != _Intern);
      }
    }

    /// <summary>
    /// Passes the parent row to handlers; no handler means nothing happens.
    /// </summary>
    internal void Construction(TClassTable Parent)
    {
      EventHandler<EventArgsConstruction> _Handler = EvConstructionEvent;
      if (_Handler != null)
        _Handler(this, new EventArgsConstruction(Parent));
    }

    public class EventArgsAddNewClassTable : EventArgs
    {
      public readonly TClassTable ClassTable = null;
      public readonly object[] Champs = null;
      public EventArgsAddNewClassTable(TClassTable ClassTable, object[] Champs)
      {
        this.ClassTable = ClassTable;
        this.Champs = Champs;
      }
    }
    private EventHandler<EventArgsAddNewClassTable> EvAddNewClassTableEvent = null;
    public event EventHandler<EventArgsAddNewClassTable> EvAddNewClassTable
    {
      add
      {
        EventHandler<EventArgsAddNewClassTable> _EvAddNewClassTable;
        EventHandler<EventArgsAddNewClassTable> _Intern;
        _EvAddNewClassTable = EvAddNewClassTableEvent;
        do
        {
          _Intern = _EvAddNewClassTable;
          EventHandler<EventArgsAddNewClassTable> _Evenement = (EventHandler<EventArgsAddNewClassTable>)Delegate.Combine(_Intern, value);
          _EvAddNewClassTable = System.Threading.Interlocked.CompareExchange(ref EvAddNewClassTableEvent, _Evenement, _Intern);
        } while (_EvAddNewClassTable != _Intern);
      }
      remove
      {
        EventHandler<EventArgsAddNewClassTable> _EvAddNewClassTable;
        EventHandler<EventArgsAddNewClassTable> _Intern;
        _EvAddNewClassTable = EvAddNewClassTableEvent;
        do
        {
          _Intern = _EvAddNewClassTable;
          EventHandler<EventArgsAddNewClassTable> _Evenement = (EventHandler<EventArgsAddNewClassTable>)Delegate.Remove(_Intern, value);
          _EvAddNewClassTable = System.Threading.Interlocked.CompareExchange(ref EvAddNewClassTableEvent, _Evenement, _Intern);
        } while (_EvAddNewClassTable != _Intern);
      }
    }
    /// <summary>
    /// Called by TClassTables.AddNewClassTable after the row is added and indexed.
    /// </summary>
    internal void AddNewClassTable(TClassTable ClassTable, params object[] Champs)
    {
      EventHandler<EventArgsAddNewClassTable> _Handler = EvAddNewClassTableEvent;
      if (_Handler != null)
        _Handler(this, new EventArgsAddNewClassTable(ClassTable, Champs));
    }
    /// <summary>
    /// Normal by default; Lien changes how CloneNew treats the internal number.
    /// </summary>
    protected internal TypeInsWrite TypeInsWrite = TypeInsWrite.Normal;
  }
}
