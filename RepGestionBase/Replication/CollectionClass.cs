using System;
using System.Collections.Generic;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Liste sérialisable de valeurs (TLiens : identifiants des instructions liées).
    /// </summary>
    [Serializable]
    public class CollectionClass<T> : List<T>
    {
    }
}
