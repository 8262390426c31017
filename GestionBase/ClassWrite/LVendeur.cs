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

        /// <summary>
        /// L'erreur de la recherche du vendeur par son code (ObjFoncPart.GetVendeur) quand aucun
        /// vendeur ne l'a ; null sinon.
        /// </summary>
        [NonWrited]
        public Exception RienATrouver = null;

        public int Code_Vendeur { get { return _C_Code_Vendeur; } }
        public string Nom { get { return _C_Nom; } }
        public string Prenom { get { return _C_Prenom; } }

        /// <summary>
        /// Le vendeur choisi dans la zone de saisie du vendeur (Ventes.EditBoxVendeur) : son
        /// code, son nom, son prénom et son numéro.
        /// </summary>
        public static LVendeur CreateOnSaisie(object[] Donnee)
        {
            LVendeur Vendeur = new LVendeur();
            if (Donnee == null || Donnee.Length < 4 || Donnee[3] == null) return Vendeur;
            Vendeur._I_No_Vendeur = Convert.ToString(Donnee[3]);
            int Code;
            if (int.TryParse(Convert.ToString(Donnee[0]), out Code)) Vendeur._C_Code_Vendeur = Code;
            Vendeur._C_Nom = Convert.ToString(Donnee[1]);
            Vendeur._C_Prenom = Convert.ToString(Donnee[2]);
            return Vendeur;
        }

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
