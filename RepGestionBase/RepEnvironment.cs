/*
 * Carries the daemon, slot number, replicator count, store number, rights and parameters that a
 * replicator context is built from. All fields are readonly and set by the only constructor.
 */
using System;
using RepGestionBase.Replication;

namespace RepGestionBase
{
    public class RepEnvironment
    {
        public readonly Int32 IdSlot = 0;
        public readonly ReplicationDaemon Daemon = null;
        public readonly Int32 NbReplicateurs = Int32.MaxValue;
        public readonly string NoMagasin = "0";

        public readonly IOLicence.Rights UserRights = null;
        public readonly TemplateObjet.ParamsControl.IParamsValues UserParams = null;

        public RepEnvironment(  ReplicationDaemon daemon, 
                                Int32 idSlot, 
                                Int32 nbReplicateurs, 
                                string noMagasin, 
                                IOLicence.Rights userRights,
                                TemplateObjet.ParamsControl.IParamsValues userParams)
        {
            // Each initializer value, such as Int32.MaxValue or "0", is replaced here, because
            // this is the only constructor.
            this.IdSlot = idSlot;
            this.Daemon = daemon;
            this.NbReplicateurs = nbReplicateurs;
            this.NoMagasin = noMagasin;
            this.UserRights = userRights;
            this.UserParams = userParams;
        }
    }
}
