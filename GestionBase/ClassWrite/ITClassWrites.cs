/*
 * Abstract base for collections of records that generate their own SQL (field lists, joins, table
 * aliases), read rows through a SQLDirectReader and report replication instructions. Items live in
 * the CollectionBase inner list. Nearly all data-access, cloning and comparison work is left to
 * subclasses; the concrete code holds the conditions and reader state, sorts the items and exposes
 * the connection. Traitment must be set before GetConnection is called.
 */
using System;
using System.Collections;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public abstract class TClassWrites : CollectionBase, ITClassWrites
    {
        protected bool _LectureTermier = true;

        protected string _Conditions;
        /// <summary>
        /// Computed by the subclass's IsCreateInstruction on every read, so it follows the current
        /// state instead of a cached value.
        /// </summary>
        public bool Modifier => IsCreateInstruction();

	    public string Conditions
	    {
		    get => _Conditions;
		    set => _Conditions = value;
	    }

	    [NonClone]
        internal RepGestionSQL.SQLDirectReader _Traitment = null;
        public RepGestionSQL.SQLDirectReader Traitment
        {
            get => _Traitment;
		    set => _Traitment = value;
	    }

        /// <summary>
        /// Reads Traitment directly, so this throws a NullReferenceException while the reader is
        /// still at its default null.
        /// </summary>
        public System.Data.IDbConnection GetConnection() => Traitment.SQLConnection;

        /// <summary>
        /// Sorts InnerList in place, which skips CollectionBase's OnValidate/OnSet hooks; a null
        /// comparer makes ArrayList use each item's IComparable.
        /// </summary>
        public void Sort(IComparer Comparer) => InnerList.Sort(Comparer);

        public abstract System.Collections.Generic.List<ChampTCW> ListChamps {get;}
        public abstract string Jointure {get;set;}
        public abstract RepGestionBase.Replication.Instruction Instruction {get;}
        public abstract bool IsCreateInstruction();
        public abstract bool IsChamp(string champ);
        public abstract RepGestionBase.Replication.Instructions InstructionWrite();
        public abstract string SqlChamp();
        /// <summary>
        /// Cpt is passed by ref, so the caller's counter can be updated.
        /// </summary>
        public abstract string SqlJoin(string TableLien , string No_Lien, ref int Cpt);
        public abstract string SqlJoin(ref int Cpt);
        public abstract string GetNameTable();
        public abstract void ExecuteReader();
        public abstract void Construction(System.Data.IDataReader Reader, HashTableClone ListeChampRequete, System.Collections.Generic.List<ITClassWrites> ListSDs);
        public abstract void Implementation(TClassWrites ClassWrites);
        public abstract void Read(string Conditions);
        public abstract string ReturnLien(string LienRef);
        public abstract string AliasTable {get;set;}
        public abstract string GetAliasTable();
        public abstract string AddOn {get;set;}
        public abstract string AddJoin {get;set;}
        public abstract void ForceNew();
        public abstract bool IsGetModif();

        public abstract void AddClassWrite(TClassWrite ClassWrite, int Index);
        public abstract void AddClassWrite(TClassWrite ClassWrite);
        public abstract void RemoveClassWrite(TClassWrite ClassWrite);

        public abstract object CloneLecture();
        public abstract object Clone(System.Collections.Hashtable Analyse);
        public abstract object Clone();
        public abstract int CompareTo(System.Collections.Hashtable Analyse,object obj);
        public abstract int CompareTo(object obj);
    }
}
