namespace Ventes
{
    /// <summary>
    /// Bons du client de la vente en cours (InfoVente.OBons), à côté de ses comptes (OComptes).
    /// </summary>
    public class OBons
    {
    }

    /// <summary>
    /// Paramètres du chèque automatique de la caisse (InfoVente.ParamChAuto).
    /// </summary>
    public class TParamChAuto
    {
    }

    /// <summary>
    /// Avantage carte d'un code vendu (OVentes, contrôle de la carte) : type -1, le montant cadeau
    /// est Donnee ; sinon type est le rang du sélecteur du type de carte qui le donne.
    /// </summary>
    public class TypeSA
    {
        public int type = -1;
        public decimal Donnee = 0;
    }
}
