/*
 * Holds one payment line of a bank remittance as shown and edited by BRemiseBanque.
 */
using System;

namespace GestionVte.RemiseBanque
{
    class DonneeBanque
    {
        public string NomBanque = "";
        public string No_Banque = "";
        public string Nom = "";
        public string Prenom = "";
        /// <summary>
        /// "" or "0" means no linked member.
        /// </summary>
        public string No_Membre = "";
        public string Note = "";
        public decimal Montant = 0;
        public DateTime Date_Vte = DateTime.MinValue;
        public TypeDonneeBanque Type = TypeDonneeBanque.Cheque;
        public string Symbole = "";
        public int Code_magasin = 0;
        public string NomMagasin = "";
        public string Ville = "";
        public string NomSociete = "";
        public string No_ModReg = "";
        public string No_RemiseBanque = "";
        /// <summary>
        /// Mirrors an unchecked date checkbox.
        /// </summary>
        public bool NotEdit = false;
        public DateTime DateDif = DateTime.MinValue;
        /// <summary>
        /// Set by every change made in the list.
        /// </summary>
        public bool Modif = false;
    }
}
