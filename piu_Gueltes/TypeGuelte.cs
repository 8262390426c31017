/*
 * Defines the plan trigger types, gain types and beneficiary kinds, each member carrying a French
 * Description text. Values follow declaration order from zero, and PTypeDeclencheurGuelte casts
 * integers to TypeDeclencheur, so inserting or reordering members changes how existing numbers are
 * read; for example 2 reads as CAPeriode.
 */
using System.ComponentModel;
using LoadResources;

namespace piu_Gueltes
{
	public enum TypeDeclencheur
	{
    [Description("Nombre d'articles vendus sur la période de guelte")]
    NbArtPeriode,
    [Description("Nombre d'articles vendus en une seule vente")]
    NbArtVente,
    [Description("C.A. dépassé sur la période de la guelte")]
    CAPeriode,
    [Description("C.A. dépassé en une seule vente")]
    CAVente,
    [Description("% d'un panier moyen")]
    PanierMoyen,
    [Description("% d'objectif vendeur dépassé")]
    PourcentObjVendeur,
    [Description("% d'objectif par magasin dépassé ")]
		PourcentObjMagasin
	}

	public enum TypeGain
	{
    [Description("% du C.A. des articles concernés")]
    PourcentCA,
    [Description("% de la marge des articles concernés")]
    PourcentMarge,
    [Description("Montant fixe")]
    MontantFixe,
    [Description("Nombre fixe de points")]
		PointsFixe
	}

	public enum BeneficiaireGueltes
	{
    [Description("Le magasin est le bénéficiaire de la guelte")]
    Magasin,
    [Description("Le vendeur est le bénéficiaire de la guelte")]
		Vendeur
	}
}
