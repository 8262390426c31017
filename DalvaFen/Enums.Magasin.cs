using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Situation géographique d'un magasin (magasin.situationgeo, 0 par défaut).
    /// </summary>
    public enum MagasinSituationsGeo
    {
    }

    /// <summary>
    /// Taille d'un magasin (magasin.taille, 0 par défaut).
    /// </summary>
    public enum MagasinTailles
    {
    }

    /// <summary>
    /// Attributs d'un magasin (magasin.attrs, 0 par défaut), cumulables.
    /// </summary>
    [Flags]
    public enum MagasinAttributes
    {
    }
}
