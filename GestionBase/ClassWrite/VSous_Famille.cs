using System;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Sous-famille d'une ligne de vente (table sous_famille), lue avec elle pour son libellé et son groupe de taxes.
    /// </summary>
    public class VSous_Famille : TClassWrite
    {
        internal string _I_No_Sous_Famille = "";
        internal string _C_Libelle = "";
        internal string _C_No_Groupe_Taxe = "";

        public string Libelle { get { return _C_Libelle; } }
        public string No_Groupe_Taxe { get { return _C_No_Groupe_Taxe; } }

        /// <summary>
        /// Lit la sous-famille No_Sous_Famille, celle d'une ligne de vente du pays No_Pays à la date
        /// Date_Vte (la ligne lit les taux de taxe de son groupe : TDetVte.SetTaxes).
        /// </summary>
        public static VSous_Famille CreateToSousFamille(string No_Sous_Famille, string No_Pays, DateTime Date_Vte, SQLDirectReader Source)
        {
            VSous_Famille SFamille = new VSous_Famille();
            SFamille.Traitment = Source;
            SFamille.Read("sous_famille.no_sous_famille = CAST(@p0 AS int8)", No_Sous_Famille ?? "");
            return SFamille;
        }
    }
}
