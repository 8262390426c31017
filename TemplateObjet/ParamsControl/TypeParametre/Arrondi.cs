using System;
using System.Collections.Generic;

namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Règle d'arrondi des prix, par tranches de montant (BorneArrondis).
    /// </summary>
    public class Arrondi
    {
        public List<BorneArrondi> BorneArrondis = new List<BorneArrondi>();

        /// <summary>
        /// Règle sans tranche : Round arrondit seulement aux décimales.
        /// </summary>
        public static Arrondi Empty()
        {
            return new Arrondi();
        }

        /// <summary>
        /// Arrondit Montant selon la tranche de plus grande borne inférieure ne dépassant pas sa
        /// valeur absolue, puis à Decimales chiffres. Sans tranche applicable, ou pour une tranche
        /// AuDessousDe, seul l'arrondi aux décimales est fait.
        /// Règle V1_1 : le montant va au plus proche des valeurs k × pas + fin (fin = FinirPar en
        /// plus petite unité quand Terminer, sinon 0) ; la seconde règle, quand la première et elle
        /// finissent par un chiffre imposé, s'applique ensuite au résultat.
        /// Exemple : pas 1 finissant par 90 (deux décimales) : 12,30 donne 11,90 et 12,50 donne 12,90.
        /// </summary>
        public decimal Round(decimal Montant, int Decimales)
        {
            BorneArrondi tranche = null;
            decimal abs = Math.Abs(Montant);
            foreach (BorneArrondi b in BorneArrondis)
                if (b != null && b.BorneInferieur <= abs && (tranche == null || b.BorneInferieur >= tranche.BorneInferieur))
                    tranche = b;

            decimal resultat = Montant;
            if (tranche != null && tranche.TArrondi == BorneArrondi.TypeArrondi.V1_1 && tranche.ArrondireAs.Count > 0)
            {
                decimal unite = Puissance10(-Decimales);
                ArrondireA premier = tranche.ArrondireAs[0];
                resultat = Sign(Montant) * AuPlusProche(abs, premier, unite);
                if (premier.Terminer && tranche.ArrondireAs.Count > 1 && tranche.ArrondireAs[1].Terminer)
                    resultat = Sign(Montant) * AuPlusProche(Math.Abs(resultat), tranche.ArrondireAs[1], unite);
            }
            return Math.Round(resultat, Decimales, MidpointRounding.AwayFromZero);
        }

        private static decimal AuPlusProche(decimal Valeur, ArrondireA Regle, decimal Unite)
        {
            decimal pas = Regle.PositionVirgule > 0 ? Regle.PositionVirgule : Unite;
            decimal fin = Regle.Terminer ? Regle.FinirPar * Unite : 0;
            decimal k = Math.Round((Valeur - fin) / pas, 0, MidpointRounding.AwayFromZero);
            return k * pas + fin;
        }

        private static decimal Sign(decimal Valeur)
        {
            return Valeur < 0 ? -1 : 1;
        }

        private static decimal Puissance10(int Exposant)
        {
            decimal r = 1;
            for (int i = 0; i < Math.Abs(Exposant); i++) r *= 10;
            return Exposant < 0 ? 1 / r : r;
        }
    }
}
