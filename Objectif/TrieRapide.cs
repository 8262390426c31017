/*
 * Names four orderings of the objective, prior-year objective, cumulative and prior-year
 * cumulative columns, each member's Description giving its order as slash-separated labels.
 */
using System.ComponentModel ;
namespace Objectif
{
	public enum TrieRapide
	{
        [Description("Objectifs/Objectifs N-1/Objectifs cumulés/Objectifs cumulés N-1")]
        OOnCCn,
        [Description("Objectifs/Objectifs cumulés/Objectifs N-1/Objectifs cumulés N-1")]
        OCOnCn,
        [Description("Objectifs cumulés/Objectifs cumulés N-1/Objectifs/Objectifs N-1")]
        CCnOOn,
        [Description("Objectifs cumulés/Objectifs/Objectifs cumulés N-1/Objectifs N-1")]
        COCnOn
    }
}
