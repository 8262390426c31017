using System;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Grille de tailles (table grille_taille) avec ses libellés de taille.
    /// </summary>
    public class TGrille_Taille : TClassWrite
    {
        internal string _I_No_Grille_Taille = "";
        internal string _C_No_Groupe_Taille = "";

        internal TLibTailles _LibTailles = new TLibTailles();

        public string No_Grille_Taille { get { return _I_No_Grille_Taille; } }
        public string No_Groupe_Taille { get { return _C_No_Groupe_Taille; } }
        public TLibTailles LibTailles { get { return _LibTailles; } }

        /// <summary>
        /// Lit la grille No_Grille_Taille et ses tailles ; un modèle sans grille (numéro vide ou
        /// "%nil%", le NULL lu par TClassWrite) n'en lit aucune.
        /// </summary>
        public static TGrille_Taille CreateGrille_Taille(string No_Grille_Taille, SQLDirectReader Source)
        {
            TGrille_Taille Grille = new TGrille_Taille();
            Grille.Traitment = Source;
            Grille.Read("grille_taille.no_grille_taille = CAST(@p0 AS int8)", No_Grille_Taille == "" || No_Grille_Taille == "%nil%" ? null : No_Grille_Taille);
            return Grille;
        }
    }
}
