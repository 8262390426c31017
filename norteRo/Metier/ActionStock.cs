/*
 * Sets up action-flag business objects over the entmvt, entcde and enttra tables. Each Ref_
 * subclass binds one table name to Ref_Action. The generic MetierAction then builds a single
 * TClassTables over that reference type. Callers load rows by internal number, then set the action
 * flag on all rows or on one. No data checks are reported.
 */
using System;
using System.Collections.Generic;
using RepMetier;
using DalvaFen;
using RepGestionBase;

namespace norteRo.Metier
{
  public class Ref_AMvt : Ref_Action {
		public Ref_AMvt() : base("entmvt") {}
	}

  public class Ref_ACde : Ref_Action {
		public Ref_ACde() : base("entcde") {}
	}

  public class Ref_ATra : Ref_Action {
		public Ref_ATra() : base("enttra") {}
	}

  //Ajout v2.9.6.7
  public abstract class MetierAction<T> : CMetier where T : TRefTable, new()
  {

    protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
    {
      return new TClassTable[] { new TClassTables(Parent, new T(), ContexteCMetier) }; 
    }

    public void Load(ContexteMetier CM, List<string> Nos)
    {
      // The filter reads alias.internal-number IN (list). The internal-number column comes from
      // the loaded table's Comportement, so one Load works for all three tables.
      Load(CM, new ChampWhere[] { new ChampWhere(ClassTables[0].Comportement.Alias, string.Format("{0}.{1} IN({2})", ClassTables[0].Comportement.Alias, ClassTables[0].Comportement.NomNo_Interne, StringSQL.GenerationIN(Nos)), "", "") });
    }

    public void SetAction(bool Action)
    {
      // Sets the flag on every loaded row, so Load must run first.
      foreach (TClassTable Individu in ClassTables[0])
        Individu["action"] = Action;
    }

    public void SetAction(string no_ent, bool Action)
    {
      foreach (TClassTable Individu in ClassTables[0])
        ClassTables[0].GetNo(no_ent)["action"] = Action;
    }

    public override List<int> ListCheckData()
    {
      return new List<int>();
     }

    protected MetierAction() { }
  }

  public class ActionMvt : MetierAction<Ref_AMvt> { public ActionMvt() { } }

  public class ActionCde : MetierAction<Ref_ACde> { public ActionCde() { } }

  public class ActionTra : MetierAction<Ref_ATra> { public ActionTra() { } }

}
