/*
 * Turns an insert into an update when the row already exists, judged by the unique fields or, when
 * they are given, by LocalKeys. _WriteSql chooses between replicator and local handling. With no
 * unique match it inserts, taking the internal number from the fields when replicating and
 * allocating a new one through CalNoInterne otherwise. With a match it reuses the found number and
 * runs the UPDATE built by SqlQueryUpdate. In both cases it then marks itself Replicateur, runs
 * its child Instructions and adds a NoReturn.
 */
using System;
using logger;
using DalvaFen;

namespace RepGestionBase.Replication
{
    public class InstInsToUpdate : InstructionInsert
    {
        /// <summary>
        /// Lower-cased key names passed to _ReturnChampUnique to find an existing row; null selects
        /// the default unique-field lookup.
        /// </summary>
        public string[] LocalKeys = null;

        #region Constructeur
        public InstInsToUpdate() { }
        public InstInsToUpdate(string table, params Field[] fields) : base(table, fields) { }
        public InstInsToUpdate(string table, Fields fields) : base(table, fields) { }
        public InstInsToUpdate(string table, string[] Keys, params Field[] fields)
            :
            base(table, fields)
        {
            LocalKeys = Keys;
            // Lower-cases the names in place; the array is the caller's own, not a copy, so the
            // caller sees the change.
            for (int i = 0; i < LocalKeys.Length; i++) LocalKeys[i] = LocalKeys[i].ToLower();
        }
        public InstInsToUpdate(string table, string[] Keys, Fields fields)
            :
            base(table, fields)
        {
            LocalKeys = Keys;
            for (int i = 0; i < LocalKeys.Length; i++) LocalKeys[i] = LocalKeys[i].ToLower();
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Sets every field, including the internal-number field added just before the call, and
        /// filters on _ChampInterne. Example: fields a and b with number 42 give UPDATE t SET a =
        /// ..., b = ... WHERE &lt;_ChampInterne&gt; = '42'. A null Numero yields the empty value
        /// ''.
        /// </summary>
        public virtual string SqlQueryUpdate(string Numero)
        {
            //UPDATE client SET champsA = valeurA, champsB = valeurB WHERE champsC = valeurC

            string Setstrsql = "";
            foreach (Field item in _Fields)
                Setstrsql += String.Format("{0} = {1}, ", item.Champ, item.SafeValue(this._Operation._Environment, _Operation._SqlConnection, false));
            Setstrsql = Setstrsql.TrimEnd(new char[] { ',', ' ' });

            //on construit le filtre en fonction du numéro
            return String.Format("UPDATE {0} SET {1} WHERE {2} = '{3}'", _Table, Setstrsql, _ChampInterne, Numero == null ? null : Numero.Replace("'", "''"));
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn NoReturn = new NoReturn(this, _Table);

            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                _ChangeNumeroKey();
                if (!_ExistChampUnique())
                {
                    // Replicated rows keep the internal number they arrived with, which must parse
                    // as Int64.
                    NoReturn.No_Interne = Convert.ToInt64(_Fields.ValeurChamp(_ChampInterne));
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()));
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    _Execute();
                }
                else
                {
                    string NoInterne = "";

                    //on récupère le NI si le champ unique passe dans le filtre
                    if (LocalKeys == null) NoInterne = _ReturnChampUnique();
                    else NoInterne = _ReturnChampUnique(LocalKeys);

                    //Utilisation du unique si la valeur du Ni == ""
                    string LocalNI = _Fields.ValeurChamp(_ChampInterne);
                    // When the keys find no existing row, the incoming number is used, which also
                    // skips the remapping below.
                    if (NoInterne == "") NoInterne = LocalNI;

                    // Gestion du mappage No_Interne s'occupe de corriger le champs No_Interne pour l'update si besoin est
                    if (NoInterne != LocalNI) _GestionMappage(LocalNI, NoInterne); // adaptation du  No_Interne en fonction du mapping

                    NoReturn.No_Interne = Convert.ToInt64(NoInterne);
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()));
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    // Updates the row identified by the resolved number instead of inserting.
                    _Execute(SqlQueryUpdate(NoInterne));
                }
            }
            else
            {

                // On the local path, a new row goes through AvantCreation and gets a freshly
                // allocated number from CalNoInterne.
                if (!_ExistChampUnique())
                {
                    AvantCreation();
                    NoReturn.No_Interne = CalNoInterne();
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()));
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    _Execute();
                }
                else
                {

                    string NoInterne = "";

                    //on récupère le NI si le champ unique passe dans le filtre
                    if (LocalKeys == null) NoInterne = _ReturnChampUnique();
                    else NoInterne = _ReturnChampUnique(LocalKeys);

                    // Unlike the replicator path, there is no fallback to the incoming number
                    // here; the found value must parse as Int64.
                    NoReturn.No_Interne = Convert.ToInt64(NoInterne);
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()));
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    _Execute(SqlQueryUpdate(NoInterne));
                }

            }
            // Set before the children run, so a later call to this method takes the replicator
            // path.
            TypeInstruction = TypeInstruction.Replicateur;
            if (Instructions.Count != 0)
            {
                foreach (Instruction Instruction in Instructions)
                {
                    Instruction._WriteSql(Operation, Version, NoReturns);
                }
            }
            NoReturns.Add(NoReturn);
        }

        /// <summary>
        /// Empty hook for subclasses, called only on the local insert path before the internal
        /// number is allocated.
        /// </summary>
        protected virtual void AvantCreation() { }
        #endregion
    }
}
