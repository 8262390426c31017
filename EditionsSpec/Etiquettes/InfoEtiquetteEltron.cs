using System;

namespace EditionsSpec.Etiquettes
{
    /// <summary>
    /// Données d'une étiquette imprimée sur imprimante ELTRON (une ligne lue par EltronBon, ou chargée
    /// d'un travail d'impression préparé).
    /// </summary>
    public class InfoEtiquetteEltron
    {
        public string Code_Modele = "";
        public string LibelleModele = "";
        public string LibelleCritere = "";
        public string Niveau2 = "";
        public string Niveau3 = "";
        public string Taille = "";
        public decimal Pv = 0;
        public string Code_Barre = "";
        public string Ligne_Info = "";
        /// <summary>
        /// Modèle d'étiquette ("type 1", "type 5", "type 6", "type 7")
        /// </summary>
        public string etiquette = "";
        /// <summary>
        /// Nombre d'exemplaires
        /// </summary>
        public int Qte = 0;
    }
}
