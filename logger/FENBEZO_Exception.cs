/*
 * Exception for records and replication instructions. It adds no state and passes the code and
 * arguments to UEG_Exception.
 */
using System;

namespace logger
{
    /// <summary>
    /// UEG_Exception des enregistrements et des instructions de réplication.
    /// </summary>
    public class FENBEZO_Exception : UEG_Exception
    {
        /// <summary>
        /// These three codes are aliases of the numbers in CodesSansCatalogue.
        /// </summary>
        public static class ErrorCode
        {
            public const int NOT_DEVELOPPED = CodesSansCatalogue.NOT_DEVELOPPED;
            public const int ERROR_PRGRM = CodesSansCatalogue.ERROR_PRGRM;
            public const int NO_DATA = CodesSansCatalogue.NO_DATA;
        }

        public FENBEZO_Exception(int code, params object[] args)
            : base(code, args)
        {
        }

        public FENBEZO_Exception(Exception inner, int code, params object[] args)
            : base(inner, code, args)
        {
        }
    }
}
