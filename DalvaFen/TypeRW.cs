using System;

namespace DalvaFen
{
    /// <summary>
    /// Droits de lecture / écriture d'une table ou d'un champ métier
    /// </summary>
    [Flags]
    public enum TypeRW
    {
        Aucun = 0,
        Lecture = 1,
        Ecriture = 2,
        LectureEcriture = Lecture | Ecriture
    }
}
