using System;

namespace DalvaFen
{
    /// <summary>
    /// Origine de la génération d'un transfert (enttra.flag2) : les transferts créés par le
    /// réapprovisionnement sur alertes de stock et de ventes sont marqués pour être retrouvés
    /// au calcul suivant.
    /// </summary>
    public enum OpTypeGenerationTra
    {
        Aucun = 0,
        ReapproSAAlertes = 1
    }
}
