/*
 * Holds a replication priority with an operation id and an OA value. The constructor takes OPID
 * before OA, the reverse of the field order.
 */
using System;
using LoadResources;

namespace RepGestionBase.Replication.Utilities
{
    public struct PriorityOAOPID
    {
        public DalvaFen.Constantes.RepPriorities Priority;
        public UInt64 OA;
        public UInt64 OpId;

        public PriorityOAOPID(DalvaFen.Constantes.RepPriorities Priority,UInt64 OPID,UInt64 OA)
        {
            this.Priority = Priority;
            this.OpId = OPID;
            this.OA = OA;
        }
    }
}
