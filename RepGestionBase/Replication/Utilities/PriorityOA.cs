using System;

namespace RepGestionBase.Replication.Utilities
{
    /// <summary>
    /// Clé d'arrivée (OA) atteinte pour une priorité d'opérations
    /// </summary>
    public struct PriorityOA
    {
        public DalvaFen.Constantes.RepPriorities Priority;
        public UInt64 OA;
    }
}
