using System;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Instruction de base de supression dans la base SQL des opérations répliquées (traitement possible uniquement sur table opération)
    /// </summary>
    [Serializable]
    public class InstrCleanRep : InstructionDelete
    {
        public InstrCleanRep() { }
        public InstrCleanRep(string CleanRepMap)
        {
            _RepMap = CleanRepMap;
        }
        public InstrCleanRep(RepGestionBase.Replication.Utilities.RepMap CleanRepMap)
        {
            _RepMap = CleanRepMap.SaveToString();
        }

        #region Champs

        /// <summary>
        /// Contenu de la clause IWHERE de nettoyage de la table opération
        /// </summary>
        protected string _RepMap="";
        #endregion

        #region Methodes

        /// <summary>
        /// Contenu de la clause IWHERE de nettoyage de la table opération
        /// </summary>
        public string CleanRepMap { get { return _RepMap; } set { _RepMap = value; } }
        
        /// <summary>
        /// Mehode de comparaison des instructions
        /// </summary>
        /// <param name="Instr">Instruction a comparer</param>
        /// <returns>True si equiv</returns>
        public override bool CompareTo(Instruction Instr)
        {
            return TemplateObjet.AutoObject.StaticCompareTo(this, Instr) == 0;
        }

        /// <summary>
        /// Méthode d'execution en mode relais
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            try
            {
                _InitEnvironement(Operation);
                RepGestionBase.Replication.Utilities.RepMap _RepMapGD = RepGestionBase.Replication.Utilities.RepMap.CreateFromString(_Operation._Environment.Daemon, _RepMap);
                _Operation._Environment.Daemon.SqlPool.SetInternalDataValue(_Operation._OperationProgressTraitment, _Operation._SqlConnection, RepGestionSQL.SqlConnectionsPool.InternalDataTypes.CleanRepMap, _RepMap);
                _Operation._Environment.Daemon.LocalOldOpsReplicationMap = _RepMapGD;
                RepGestionSQL.SQLDirectReader d = new RepGestionSQL.SQLDirectReader(_Operation._SqlConnection, "DELETE FROM operations WHERE " + _RepMapGD.GetCleanQuery());
                d.Execute(_Operation._OperationProgressTraitment);
                TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
                foreach (Instruction Instr in Instructions)
                {
                    Instr._WriteSql(Operation, Version, NoReturns);
                }
            }
            finally
            {
                _Operation._EspaceOperation.CallsAfterCommit.Add(new EspaceOperation.DelegateToCall(new System.Threading.ThreadStart(_Operation._Environment.Daemon.RefreshQueueStats)));
            }
        }
        #endregion
    }
}
