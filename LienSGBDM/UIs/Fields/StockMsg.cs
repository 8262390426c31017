namespace LienSGBDM.UIs.Fields
{
    /// <summary>
    /// Numéros des erreurs signalées sur les champs de saisie des quantités (voir VCtrlHotSpot)
    /// </summary>
    public enum StockMsg
    {
        /// <summary>Quantité nulle ou négative</summary>
        ArticleErrNegatif = 150994946
    }
}
