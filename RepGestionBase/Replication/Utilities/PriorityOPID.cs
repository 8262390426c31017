/*
 * Pairs a replication priority with an operation id and converts it to and from text of the form
 * "priority-opid". For example, priority value 2 and id 15 give "2-15", which the string
 * constructor parses back.
 */
using System;
using System.Text;
using LoadResources;

namespace RepGestionBase.Replication.Utilities
{
    public struct PriorityOPID
    {
        public DalvaFen.Constantes.RepPriorities Priority;
        public UInt64 OpId;

        public static PriorityOPID Empty
        {
            get
            {
                // Both fields are left at their defaults, so the priority is the enum's zero
                // value.
                return new PriorityOPID() { OpId = 0 };
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append((int)Priority);
            sb.Append('-');
            sb.Append(OpId);
            return sb.ToString();
        }

        public PriorityOPID(string Txt)
        {
            string[] data = Txt.Split('-');
            // Fewer than two parts throws a translated ArgumentException. Extra parts are ignored,
            // so "2-15-9" reads as 2 and 15.
            if (data.Length < 2)
                throw new ArgumentException(LoadPack.Translate("Paramètre inattendu !"), "PriorityOPID");
            // Non-numeric parts throw FormatException, and the enum cast does not check that the
            // value is defined.
            Priority = (DalvaFen.Constantes.RepPriorities)Convert.ToInt32(data[0]);
            OpId = Convert.ToUInt64(data[1]);
        }

        public PriorityOPID(DalvaFen.Constantes.RepPriorities Priority, UInt64 OpId)
        {
            this.Priority = Priority;
            this.OpId = OpId;
        }
    }
}
