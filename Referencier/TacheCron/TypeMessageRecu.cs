using mellaNia.Common;

namespace Referencier.TacheCron
{
    /// <summary>
    /// Types d'importation des messages reçus ; LibelleWeb, les commandes passées sur le web, est
    /// grisé dans la liste des importations (BrowseTImp) quand la licence a l'option cronAuto.
    /// </summary>
    public static class TypeMessageRecu
    {
        public const TImp LibelleWeb = TImp.Import_Commande_Externe;
    }
}
