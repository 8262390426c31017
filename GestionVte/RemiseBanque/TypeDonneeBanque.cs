namespace GestionVte.RemiseBanque
{
    /// <summary>
    /// Nature d'un règlement à remettre en banque : chèque, chèque différé (CD) ou carte.
    /// </summary>
    enum TypeDonneeBanque
    {
        Cheque,
        CD,
        Carte,
    }
}
