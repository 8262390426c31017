/*
 * Lists the comparison operators a condition can use, each tagged with a Description attribute
 * holding its operator symbol.
 */
using System.ComponentModel;

namespace VReport.Constantes
{
    public enum ConditionOperator
    {
        [Description("=")]
        Equality = 0, // A = B
        [Description("<")]
        Op1LowerThanOp2 = 1,
        [Description(">")]
        Op1HigherThanOp2 = 2,
        [Description("<=")]
        Op1LowerOrEqualThanOp2 = 3,
        [Description(">=")]
        Op1HigherOrEqualThanOp2 = 4,
        [Description("<>")]
        NotEqual=5 
    }
}
