/*
 * Holds the identifiers of one operation together with its priority and its direction, using the
 * OperationWay values defined on RepJob; OpWay starts as Inner unless the constructor is given
 * another value.
 */
using DalvaFen;
using System.Resources;
using DalvaFen.Constantes;
using RepGestionBase.Replication;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase.Replication.Utilities;
using VReport;
using RepGestionBase.Utilitaire.IMessage;
using System.Net.Mail;
using LoadResources;
using logger;
using RepClient.Utilitaires;


namespace RepGestionBase.Replication.Utilities
{
	public class GenedOps
	{
		public ulong PKID;
		public ulong OPID;
		public ulong OA;
		public RepPriorities Priority;

		public RepGestionBase.Replication.RepJob.OperationWay OpWay = RepGestionBase.Replication.RepJob.OperationWay.Inner;

		public GenedOps(RepPriorities Priority, ulong PKID, ulong OPID, RepGestionBase.Replication.RepJob.OperationWay OpWay)
		{
			this.Priority = Priority;
			this.PKID = PKID;
			this.OPID = OPID;
			// OA is not a constructor argument and always starts at zero here, so any other value
			// has to be assigned to the field afterwards.
			OA = 0;
			this.OpWay = OpWay;
		}
	}
}
