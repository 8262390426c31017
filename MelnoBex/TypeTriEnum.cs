/*
 * Five named modes; Aucun is 0, so default(TypeTriEnum) is Aucun.
 */
namespace MelnoBex
{
    public enum TypeTriEnum
    {
        Aucun,
        ValeurAsc,
        ValeurDesc,
        LibelleAsc,
        LibelleDesc
    }
}
