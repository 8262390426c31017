using RepGestionBase.Replication;

namespace RepGestionBase
{
    /// <summary>
    /// Contexte: Pour un processing complet dont on profite pour faire un commit apres certaines X opérations
    /// </summary>
    public class OnHandlerMsgArgs
    {
        public readonly System.Data.IDbConnection SqlConnection = null;
        public readonly TemplateObjet.ProgressTraitment OperationTraitment = null;
        /// <summary>
        /// Holds the dictionary passed in by reference, so CreateContext adds entries to the
        /// caller's dictionary and other handlers sharing it see them.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, object> Context = null;

        public OnHandlerMsgArgs(System.Data.IDbConnection SqlConnection,
                                TemplateObjet.ProgressTraitment OperationTraitment,
                                System.Collections.Generic.Dictionary<string, object> Context)
        {
            this.SqlConnection = SqlConnection;
            this.OperationTraitment = OperationTraitment;
            this.Context = Context;
        }

        public object CreateContext(string ContextName, object Context)
        {
            // Dictionary.Add throws on a name that already exists. The same object is returned so
            // it can be used straight after being stored.
            this.Context.Add(ContextName, Context);
            return Context;
        }

        public object GetContext(string ContextName)
        {
            // Returns null both when the name is missing and when no dictionary was given, so a
            // stored null cannot be told apart from an absent entry.
            if (this.Context != null && this.Context.ContainsKey(ContextName))
                return this.Context[ContextName];

            return null;
        }
    }

    public class OnInstructionDoneMsgArgs : OnHandlerMsgArgs
    {
        /// <summary>
        /// The result of the single instruction that has just completed.
        /// </summary>
        public readonly NoReturn No = null;

        public OnInstructionDoneMsgArgs(NoReturn No, System.Data.IDbConnection SqlConnection, TemplateObjet.ProgressTraitment OperationTraitment, System.Collections.Generic.Dictionary<string, object> Context)
            : base(SqlConnection, OperationTraitment, Context)
        {
            this.No = No;
        }
    }

    public class OnOperationDoneMsgArgs : OnHandlerMsgArgs
    {
        /// <summary>
        /// The results of every instruction in the completed operation.
        /// </summary>
        public readonly NoReturns Nos = null;

        public OnOperationDoneMsgArgs(NoReturns Nos, System.Data.IDbConnection SqlConnection, TemplateObjet.ProgressTraitment OperationTraitment, System.Collections.Generic.Dictionary<string, object> Context)
            : base(SqlConnection, OperationTraitment, Context)
        {
            this.Nos = Nos;
        }
    }

}
