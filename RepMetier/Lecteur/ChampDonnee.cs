/*
 * Keeps two values per field: Lecture, the value last read or accepted, and Valeur, the current
 * one. A field counts as modified when they differ. TableDonnee holds one entry per structure
 * field of a Comportement and flags whether the row exists in base. A set _MagicField makes the
 * field report as modified until a SetLecture or SetModification call runs with a non-null value.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Replication;

namespace RepMetier.Lecteur
{
  class ChampDonnee
  {
    private Object _Valeur = null;
    internal Object _Lecture = null;

    internal MagicField _MagicField = null;

    internal Object Lecture
    {
      get
      {
        return _Lecture;
      }

      // Assigning both values marks the field unmodified after a read.
      set
      {
        _Lecture = value;
        _Valeur = value;
      }
    }

    public Object Valeur 
    {
      get
      {
        return _Valeur;
      }

      set
      {
        _Valeur = value;
      }
    }

    public bool IsModification()
    {
      return !Object.Equals(_Lecture, _Valeur);
    }

    /// <summary>
    /// With a magic field the result is always true. In creation, any non-null value counts as a
    /// change, even one equal to Lecture.
    /// </summary>
    public bool IsModification(bool EnCreation)
    {
      if (_MagicField != null)
        return true;
      else if (EnCreation)
        return ! (_Valeur == null);
      else
        return IsModification();
    }

    internal void SetLecture(Object Valeur)
    {
      if(Valeur != null)
        _MagicField = null;
      _Lecture = Valeur;
      _Valeur = Valeur;
    }
    internal void SetLecture()
    {
      if(_Valeur != null)
        _MagicField = null;
      _Lecture = _Valeur;
    }
    /// <summary>
    /// Clearing Lecture makes any later non-null Valeur report as modified.
    /// </summary>
    internal void SetModification()
    {
      if(_Valeur != null)
        _MagicField = null;
      _Lecture = null;
    }
  }

  class TableDonnee : Dictionary<string, ChampDonnee>
  {
    internal bool _ExistBase = false;
    private TableDonnee() { }
    public TableDonnee(Comportement Comportement)
    {
      // Adds one entry per structure field, keyed by its Champ name. A repeated name makes
      // Dictionary.Add throw.
      foreach (DalvaFen.TClassChampStruct ChampStructure in Comportement._ChampsStructure.Values)
        Add(ChampStructure.Champ, new ChampDonnee());
    }
  }
}
