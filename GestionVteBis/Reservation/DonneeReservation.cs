/*
 * Holds one displayed order row: product level labels, model categories, brand, sub-family and
 * collection, size, DatePre, quantity and prices. It also keeps references to the source order
 * line and detail line. Strings default to empty, and DatePre keeps DateTime.MinValue when no date
 * is set.
 */
using System;
using sydaZo.GestionCdes;


namespace GestionVteBis.Reservation
{
    class DonneeReservation
    {
        public string Code_Modele = "";
        public string Niveau1 = "";
        public string Niveau2 = "";
        public string Niveau3 = "";
        public string Niveau4 = "";

        public string Cat1 = "";
        public string Cat2 = "";
        public string Cat3 = "";
        public string Cat4 = "";
        public string Marque = "";
        public string RFS = "";
        public string LibRFS = "";
        public string Collection = "";

        public string Taille = "";
        public DateTime DatePre = DateTime.MinValue;
        public int Qte = 0;
        public decimal Pv = 0;
        public decimal Pvu = 0;

        public string No_LibTaille = "";
        public string No_CritMod = ""; 
        public string No_Modele = "";
        public string No_DetRes = "";

        public DetailLigneCommandeClient DetailLigneCommandeClient = null;
        public LigneCommandeClient LigneCommandeClient = null;
    }
}
