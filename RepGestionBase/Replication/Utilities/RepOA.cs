/*
 * Keeps one unsigned value per handled replication priority, indexed by the priority's numeric
 * value. It saves to and parses from a semicolon-separated list, and enumerates as PriorityOA
 * pairs built from a new array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using DalvaFen;

namespace RepGestionBase.Replication.Utilities
{
    public class RepOA : IEnumerable<PriorityOA>
    {
        /// <summary>
        /// No range check: a priority at or beyond NbPrioritiesHandled throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ulong this[DalvaFen.Constantes.RepPriorities Priority]
        {
            get { return _OAs[(int)Priority]; }
            set { _OAs[(int)Priority] = value; }
        }

        // ATTENTION c'est un tableau de ReplicationDaemon.NbPrioritiesHandled
        private ulong[] _OAs = null;

        public RepOA(ReplicationDaemon Daemon)
        {
            _OAs = new ulong[Daemon.NbPrioritiesHandled];
            for (int i = 0; i < _OAs.Length; i++)
            {
                _OAs[i] = 0;
            }
        }

        /// <summary>
        /// Position i becomes priority i; a new array is built on each call.
        /// </summary>
        public PriorityOA[] ConvertToPriorityOAs()
        {
            PriorityOA[] lt = new PriorityOA[_OAs.Length];

            for (int i = 0; i < _OAs.Length; i++)
            {
                PriorityOA OA = new PriorityOA();
                OA.Priority = (DalvaFen.Constantes.RepPriorities)i;
                OA.OA = _OAs[i];

                lt[i] = OA;
            }

            return lt;
        }

        /// <summary>
        /// Example: values 5, 0 and 12 give "5;0;12;", with a trailing separator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < _OAs.Length; i++)
            {
                sb.Append(_OAs[i]);
                sb.Append(";");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Empty tokens, including the trailing one, are skipped, and values beyond the handled
        /// count are dropped. With two priorities, "5;0;12;" yields 5 and 0; missing values stay 0,
        /// and non-numeric text throws.
        /// </summary>
        public static RepOA FromString(ReplicationDaemon Daemon, string Text)
        {
            RepOA newOA = new RepOA(Daemon);

            int priCount = 0;

            foreach (string oA in Text.Split(';'))
            {
                if (oA != "")
                {
                    if (priCount < newOA._OAs.Length)
                        newOA._OAs[priCount++] = Convert.ToUInt64(oA);
                }
            }

            return newOA;
        }

        #region IEnumerable<PriorityOA> Membres

        /// <summary>
        /// Enumeration runs over a freshly built array, so changes made during the loop are not
        /// seen.
        /// </summary>
        public IEnumerator<PriorityOA> GetEnumerator()
        {
            return ((IEnumerable<PriorityOA>)(ConvertToPriorityOAs())).GetEnumerator();
        }

        #endregion

        #region IEnumerable Membres

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<PriorityOA>)(ConvertToPriorityOAs())).GetEnumerator();
        }

        #endregion
    }
}
