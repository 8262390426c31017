/*
 * Describes a held SQL maintenance lock: its reason, a text explanation, and the thread that owns
 * it.
 */
using System;
using System.Threading;

namespace RepGestionSQL {
	public class SqlAccessLockContext {
		public int LockProgress = 0;
		public readonly Thread LockingThread = null;
		public readonly SqlMaintenanceOperation LockReason = SqlMaintenanceOperation.Maintenance;
		public readonly string LockExplain = "";

		internal SqlAccessLockContext(SqlMaintenanceOperation LockReason, string LockExplain) {
			// NonLocked means no lock at all, so it is rejected as a lock reason.
			if (LockReason == SqlMaintenanceOperation.NonLocked) throw new ArgumentException("LockReason");
			this.LockReason = LockReason;
			// A null or empty explanation falls back to the description of the reason's enum
			// value.
			if (LockExplain == null || LockExplain == "") {
				this.LockExplain = TemplateObjet.EnumDescription.ReturnDescription(LockReason);
			} else {
				this.LockExplain = LockExplain;
			}

			// The owner is whichever thread runs this constructor.
			LockingThread = Thread.CurrentThread;
		}
	}
}
