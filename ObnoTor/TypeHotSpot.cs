namespace ObnoTor
{
    /// <summary>
    /// Erreurs de saisie signalées par une bulle (VCtrlHotSpot(Control, int)) ; CUSTOM | Hors_Norme
    /// signale une valeur hors norme. Faute de catalogue des erreurs, des numéros distincts de la
    /// plage de logger.CodesErreurs.
    /// </summary>
    public static class TypeHotSpot
    {
        public static class Erreur
        {
            public const int CUSTOM = 0x01FF0100;
            public const int Hors_Norme = 0x01FF0101;
            public const int CHOIX_INVALIDE = 0x01FF0102;
        }
    }
}
