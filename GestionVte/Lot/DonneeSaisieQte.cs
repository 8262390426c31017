/*
 * DonneeSaisieQte is one entered row for a store and size. It holds model and criterion attributes
 * copied onto a lot's new model and criterion, and the store and size numbers that, with a bundle
 * quantity, form the lookup key. Its components are in DonneeArticle, and each DonneeArticle holds
 * one component's numbers, costs and quantity.
 */
using System;
using System.Collections.Generic;

namespace GestionVte.Lot
{
    public class DonneeSaisieQte
    {
        public string No_Sous_famille = "";
        public string No_Marque = "";
        public string No_Grille_Taille = "";
        public string No_Categorie1 = "";
        public string No_Categorie2 = "";
        public string No_Categorie3 = "";
        public string No_Categorie4 = "";
        public string LibelleModele ="";
        /// <summary>
        /// This is lowercased and cut to the code_modele column size when a lot's model is built.
        /// </summary>
        public string Code_Modele = "";
        public string No_Etiquette = "";
        public string No_Groupe_Taxe = "";
        public string No_Niveau1 = "";
        public string No_Niveau2 = "";
        public string No_Niveau3 = "";
        public string No_Niveau4 = "";
        public string No_Collection = "";
        public string No_Saison = "";
        public Boolean Pm = false;
        public string LibelleCrit = "";
        public Int32 Code_Magasin = 0;
        public string No_Magasin = "";
        public string No_LibTaille = "";
        public string NomMagasin = "";
        public string Ville = "";
        public string Societe = "";
        public string Taille = "";
        public Int32 Postaille = 0;
        public string No_Monnaies = "";
        public string Symbole = "";
        /// <summary>
        /// Each item becomes a component of every price row built from this row and, when the
        /// quantity changes, a debit detail.
        /// </summary>
        public List<DonneeArticle> DonneeArticle = new List<DonneeArticle>();


    }

    public class DonneeArticle
    {
        public decimal Pa_HC = 0;
        public decimal Pa = 0;
        public string No_Article = "";
        public Int32 Cde = 0;
        public Int32 Stock = 0;
        public decimal Pamp = 0;
        public decimal Pv = 0;
        public string No_CritMod = "";
        public Int32 Qte = 0;
        public string No_LibTaille = "";
        public string No_Magasin = "";
    }
}
