using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Marque un champ objet (ITClassWrite) d'un TClassWrite que l'écriture ne doit pas parcourir :
    /// TClassWrite.InsertList n'ajoute pas ses instructions à celles de l'objet.
    /// </summary>
    /// <remarks>
    /// Lu par GetCustomAttributes(typeof(NonWrited), false) sur les FieldInfo des champs d'instance.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class NonWrited : Attribute
    {
    }

    /// <summary>
    /// Marque un champ objet (ITClassWrite) d'un TClassWrite qui n'est pas lu avec l'objet :
    /// il n'entre pas dans la liste des objets liés (GetITClassWrite, CloneLecture).
    /// </summary>
    /// <remarks>
    /// Lu par GetCustomAttributes(typeof(NonReaded), false) sur les FieldInfo des champs d'instance.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class NonReaded : Attribute
    {
    }
}
