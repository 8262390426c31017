namespace DalvaFen
{
    /// <summary>
    /// Type du modèle, rangé dans les 4 bits bas de modele.flag (0 : modèle ordinaire).
    /// Lot : modèle créé pour un lot (GestionVte) ; Vaisselle : modèle vendable au-delà du stock
    /// reçu, le manque est compté en qlv (InstMajDetvte).
    /// </summary>
    public enum TypeModeles
    {
        Lot = 1,
        Vaisselle = 2
    }
}
