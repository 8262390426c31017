using System;

namespace DalvaFen
{
    /// <summary>
    /// Unités de longueur (ConvertionMetrique)
    /// </summary>
    public enum UniteMettre
    {
        Aucune = 0,
        mm,
        cm,
        dm,
        m,
        dam,
        hm,
        km
    }

    /// <summary>
    /// Unités de poids (ConvertionMetrique)
    /// </summary>
    public enum UnitePoid
    {
        Aucune = 0,
        g,
        dag,
        hg,
        kg,
        t
    }

    /// <summary>
    /// Unités de volume (ConvertionMetrique)
    /// </summary>
    public enum UniteVolume
    {
        Aucune = 0,
        ml,
        cl,
        dl,
        l,
        dal,
        hl,
        kl
    }
}
