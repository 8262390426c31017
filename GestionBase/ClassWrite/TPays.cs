/*
 * Sealed country record that adds nothing; all its behaviour comes from APays.
 */
using GestionBase.ClassWrite.StuctureTable;
namespace GestionBase.ClassWrite
{
    public sealed class TPays : APays { }
}
