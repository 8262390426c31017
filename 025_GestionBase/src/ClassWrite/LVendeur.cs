using System;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Vendeur d'un ticket ou d'une ligne de vente (table vendeur), lu avec eux.
    /// </summary>
    public class LVendeur : TClassWrite
    {
        internal string _I_No_Vendeur = "";
        internal int _C_Code_Vendeur = 0;
        internal string _C_Nom = "";
        internal string _C_Prenom = "";

        public int Code_Vendeur { get { return _C_Code_Vendeur; } }
        public string Nom { get { return _C_Nom; } }
        public string Prenom { get { return _C_Prenom; } }

        /// <summary>
        /// Lit le vendeur No_Vendeur.
        /// </summary>
        public static LVendeur CreateOnVendeur(string No_Vendeur, SQLDirectReader Source)
        {
            LVendeur Vendeur = new LVendeur();
            Vendeur.Traitment = Source;
            Vendeur.Read("vendeur.no_vendeur = CAST(@p0 AS int8)", No_Vendeur ?? "");
            return Vendeur;
        }
    }
}
