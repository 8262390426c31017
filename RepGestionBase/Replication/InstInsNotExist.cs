/*
 * Writes an insert to SQL that runs only when _ExistChampUnique returns false, with two paths
 * chosen by TypeInstruction. The replicator path reuses the incoming internal number or maps it to
 * an existing one. The local path runs the auto-calculations and computes a new number with
 * CalNoInterne. Each path adds the number as the internal field and forces it. Then the
 * instruction is switched to Replicateur, its nested instructions are written, and its NoReturn is
 * appended to NoReturns.
 */
using System;

using DalvaFen;

using LoadResources;

namespace RepGestionBase.Replication
{
    public class InstInsNotExist :InstructionInsert 
    {
        #region Constructeur
        public InstInsNotExist() : base() { }
        public InstInsNotExist(string table, Field[] fields) : base(table, fields) { }
        public InstInsNotExist(string table, Fields fields) : base(table, fields) { }
        public InstInsNotExist(string table, Field[] fields, params AutoCalCul[] AutoCalCul) : base(table, fields, AutoCalCul) { }
        public InstInsNotExist(string table, Fields fields, params AutoCalCul[] AutoCalCul) : base(table, fields, AutoCalCul) { }
        #endregion
        #region Ecriture dans le Sql
        /// <summary>
        /// m~~thode permettant d'~~crire l'instruction sous forme SQL
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            #region EspaceOperation, Table et NoReturns
            _InitEnvironement(Operation);            
            // NoReturn gets No_Interne in every branch and is added to NoReturns only at the end,
            // after the nested instructions are written.
            NoReturn NoReturn = new NoReturn(this, _Table);
            #endregion

            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                #region URL
                #region Le numero d'operation doit changer si c'est le cas
                this._ChangeNumeroKey();
                #endregion
                #region la cl' primaire existe t'elle ou non ?
                if (!_ExistChampUnique())
                {
                    #region S'il n'y a pas de cl interne c'est la cl'primaire qui uilise
                    // Convert.ToInt64 needs numeric text here; for example "42" becomes 42, which
                    // is written back as the internal field and forced.
                    NoReturn.No_Interne = Convert.ToInt64(_Fields.ValeurChamp(this._ChampInterne));
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()))  ;
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    try
                    {
                        // A failed replicated insert is caught and only logged, so the nested
                        // instructions are still written and NoReturn is still recorded.
                        _Execute();
                    }
                    catch
                    {
                        _LogInfos(LoadPack.StringFormat("Erreur de création sans importance numéro {0} de la table {1}", NoReturn.No_Interne, _Table));
                    }
                    #endregion
                }
                else
                {
                    #region S'il y a une cl'interne, faut-il faire un mapping ?
                    string No = _ReturnChampUnique();
                    string NoIn = _Fields.ValeurChamp(this._ChampInterne);
                    // An empty unique value falls back to the incoming number; for example No ""
                    // with NoIn "17" gives 17 and no mapping.
                    if (No == "") No = NoIn;
                    // For example NoIn "17" with an existing No "25" maps 17 to 25, and 25 becomes
                    // the internal number; nothing is executed in this branch.
                    if (No != NoIn) this._GestionMappage(NoIn, No);
                    NoReturn.No_Interne = Convert.ToInt64(No);
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()))  ;
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    #endregion
                }
                #endregion
                #endregion
            }
            else
            {
                #region Gestion Interne
                #region la cl' primaire existe t'elle ou non ?
                if (!_ExistChampUnique())
                {
                    // The auto-calculations run before CalNoInterne and receive the NoReturns of
                    // instructions written earlier plus the operation's _DicMagic.
                    foreach (AutoCalCul Calcul in _AutoCalCuls)
                    {
                        Calcul.CalCul(this, NoReturns, Operation._EspaceOperation._DicMagic);
                    }
                    #region Pas de cl' donn'e donc on calcule la cl' interne propre %a l'instance
                    NoReturn.No_Interne = CalNoInterne();
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()));
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    #endregion
                    // Unlike the replicator path, an exception from _Execute here is not caught
                    // and stops the write.
                    _Execute();
                }
                else
                {
                    #region On r'cup'ere le num'ro se trouvant sur le poste
                    // The number already on the record is reused, and no insert is executed.
                    string No = _ReturnChampUnique();
                    NoReturn.No_Interne = Convert.ToInt64(No);
                    _Fields.Add(new Field(ChampInterne(), NoReturn.No_Interne.ToString()));
                    _ForceNoInterne(NoReturn.No_Interne.ToString());
                    #endregion
                }
                #endregion
                #endregion
            }

            // Because the type is set only after the branch, a later _WriteSql call on this
            // instance takes the replicator path.
            TypeInstruction = TypeInstruction.Replicateur;            
            if (this.Instructions.Count != 0)
            {
                foreach (Instruction instruction in this.Instructions)
                {
                    // The nested instructions share this NoReturns but run before this
                    // instruction's NoReturn is added to it.
                    instruction._WriteSql(Operation, Version, NoReturns);
                }
            }
            NoReturns.Add(NoReturn);  
        }       
        #endregion
    }
}
