/*
 * Declares an empty subclass of Traitment that adds no members of its own.
 */
using System.Windows.Forms;

namespace SetupRensaren.Utilitaire
{
    public class ProgressTraitment : Traitment 
    {
        
    }
 }
