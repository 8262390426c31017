/*
 * Declares a button deriving from BoutonUpDown that adds no behaviour of its own.
 */
using MelnoBex;
using utilitaires;

namespace PlanAchat
{
    public class BoutonPlache : BoutonUpDown
    {
        public BoutonPlache()
        {
        }
    }
}
