/*
 * Holds the fixed settings of the current store sale as public fields with no logic: register,
 * store and company names, currencies, sale date, seller, cashier, member, card, default tax
 * group, TReglement slots and two closing flags.
 */
namespace Ventes
{
    using System;

    using GestionBase.ClassWrite;

	/// <summary>
	/// Descriotion des paramétres Fixe d'une vente magasin 
    /// current
	/// </summary>
    public partial class InfoVente
    {
        /// <summary>
        /// Fields without an initializer start at null for strings and references and at 0 for the
        /// ints.
        /// </summary>
        public string No_EntVte;
        public int Caisse;
        public int Code_Magasin;
        public string NomMagasin;
        public string VilleMagasin;
        public string NomSociete;
        public string NomMonnaies;
        public string OrdreCheque;
        public string No_Double_Monnaie;
        public quaveZa.ParamVente OptionsVente = null;

        public string No_Magasin = "";
        public string No_Monnaies = "";
        public string No_Pays = "";
        /// <summary>
        /// Starts at DateTime.MinValue.
        /// </summary>
        public DateTime Date_Vte = DateTime.MinValue;
        public LVendeur Vendeur = null;

        public string SymboleMonetaire = "";
        public string No_Caissier = "";
        public LMembre Membre = null;
        public LMonnaies Monnaie = null;
        public LMonnaies SDMonnaie = null;
        public LGroupe_Taxe TaxeDefaut = null;
        public LCarte Carte = null;

        public OComptes OComptes = null;
        public OBons OBons = null;

        /// <summary>
        /// Seven TReglement slots, each null at start.
        /// </summary>
        public TReglement ReglementES = null;
        public TReglement ReglementRF = null;
        public TReglement ReglementRA = null;
        public TReglement ReglementCPP = null;
        public TReglement ReglementRGC = null;
        public TReglement ReglementAC = null;
        public TReglement ReglementAR = null;

        public TParamChAuto ParamChAuto = null;
        public int MinPoint = 0;

        /// <summary>
        /// Both flags start false.
        /// </summary>
        public bool Cloture = false;
        public bool FinDejournee = false;
    }
}
