/*
 * ModeleAddLot and DonneTaille are plain data holders with public fields and defaults.
 * ModeleAddLot gathers a model's numbers, flag and string fields together with three size tables.
 * DonneTaille holds one size's stock, costs, store and order data.
 */
using System;
using System.Collections.Generic;

namespace GestionVte.Lot
{
    internal class ModeleAddLot
    {
        public string Code_Modele = "";
        public string No_Modele = "";
        public string No_CritMod = "";
        public string No_Niveau1 = "";
        public string No_Niveau2 = "";
        public string No_Niveau3 = "";
        public string No_Niveau4 = "";
        public string No_Categorie1 = "";
        public string No_Categorie2 = "";
        public string No_Categorie3 = "";
        public string No_Categorie4 = "";
        public string No_Saison = "";
        public string No_Collection = "";
        public string No_Marque = "";
        public string No_Sous_Famille = "";
        public string No_Grille_Taille = "";
        public string No_Groupe_Taille = "";
        public string No_Etiquette = "";
        public string No_Groupe_Taxe = "";
        public Boolean Pm = false;
        /// <summary>
        /// This starts at 1, unlike the other numbers here.
        /// </summary>
        public Int32 Qte = 1;
        public string LibModele = "";
        public string LibCritmod = "";
        public string LibN1 = "";
        public string LibN2 = "";
        public string LibN3 = "";
        public string LibN4 = "";
        public string LibCat1 = "";
        public string LibCat2 = "";
        public string LibCat3 = "";
        public string LibCat4 = "";
        public string LibSaison = "";
        public string LibCollection = "";
        public string LibMarque = "";
        public string LibRFS = "";
        public string Code_RFS = "";
        /// <summary>
        /// This table is keyed by string. PosTaille below is keyed by integer, and
        /// GroupeTaillesSaisie maps an integer to a string array.
        /// </summary>
        public Dictionary<String, DonneTaille> DonneTailles = new Dictionary<string, DonneTaille>();
        public Dictionary<Int32, String[]> GroupeTaillesSaisie = new Dictionary<int, string[]>();
        public Dictionary<Int32, DonneTaille> PosTaille = new Dictionary<int, DonneTaille>();

    }

    public class DonneTaille
    {
        public Int32 Stock = 0;
        public decimal Pa = 0;
        public decimal Pamp = 0;
        public decimal Pa_HC = 0;
        public decimal Pv = 0;
        public string No_LibTaille = "";
        public string No_Magasin = "";
        public Int32 Code_Magasin = 0;
        public string NomMag = "";
        public string Ville = "";
        public string NomSociete = "";
        public Int32 Ordre = 0;
        public Int32 Cde = 0;
        public string LibTaille = "";
        public string Symbole = "";
        public string No_Monnaies = "";
        public string No_Article = "";
    }
}
