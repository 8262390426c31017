/*
 * Mutable record for one node in a parent/child tree, with a display name, a permitted-actions
 * value and timestamps. The timestamps all start at the moment the object is created.
 */
using System;

namespace Parametrage.Replication
{
	public class RepBrowseMemData
	{
		public string Id="";
		public bool Updated=false;
		public string Hostname="";
		public ushort Port=0;
		public string ServiceName="";
		public object[] MagasinDetails=null;
        /// <summary>
        /// Prefers ServiceName when it is non-null and non-empty; otherwise builds a VNWURL from
        /// Hostname and Port and formats it with ToString(false).
        /// </summary>
        public string CompleteName
        {
            get
            {
                if (ServiceName != null && ServiceName!="")
                    return ServiceName;
                else
                    return new NetworkLayer.Utilitaires.VNWURL() {Host = Hostname, Port = Port}.
                                     ToString(false);
            }
        }
		public RepBrowseMemData Parent=null;
		/// <summary>
		/// Starts as an empty array rather than null, so children can be iterated without a null
		/// check.
		/// </summary>
		public RepBrowseMemData[] Childs= new RepBrowseMemData[0];
		public int NbTokens=0;
		public DalvaFen.Constantes.RepActions Actions=0;
		public DateTime MediumSndLT = DateTime.Now;
		public DateTime MediumRcvLT = DateTime.Now;
		public DateTime AllSndLT = DateTime.Now;
		public DateTime AllRcvLT = DateTime.Now;
		public DateTime LastSynchro=DateTime.Now;
        public const int LatingThrottle = 3600;
	}
}
