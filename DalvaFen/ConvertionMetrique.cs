/*
 * Converts a quantity given in a weight, length or volume unit into one base unit per kind, so
 * values in different units can be compared as plain integers. The static NormalisationValeur
 * overloads do all the work and need no instance; an instance only records one chosen unit. Each
 * overload picks a multiplier by switch and throws a plain Exception for any unit or dimension it
 * has no case for, Aucune included.
 */
using System;

namespace DalvaFen
{
    public class ConvertionMetrique
    {
        /// <summary>
        /// A constructor sets only one of these three units; the other two keep Aucune, so the
        /// field that is not Aucune tells which kind of quantity the instance is for.
        /// </summary>
        public readonly UniteMettre UniteMettre = UniteMettre.Aucune;
        public readonly UnitePoid UnitePoid = UnitePoid.Aucune;
        public readonly UniteVolume UniteVolume = UniteVolume.Aucune;

        public ConvertionMetrique(UniteMettre UniteMettre)
        {

            this.UniteMettre = UniteMettre;

        }
        public ConvertionMetrique(UnitePoid UnitePoid)
        {

            this.UnitePoid = UnitePoid;

        }
        public ConvertionMetrique(UniteVolume UniteVolume)
        {

            this.UniteVolume = UniteVolume;

        }

        /// <summary>
        /// Returns the weight in grams, e.g. 5 kg gives 5 * 1000 = 5000 and 2 t gives 2000000.
        /// </summary>
        public static int NormalisationValeur(int valeur,UnitePoid UnitePoid)
        {
            switch (UnitePoid)
            {
                case UnitePoid.g: return valeur;

                case UnitePoid.dag: return valeur * 10;

                case UnitePoid.hg: return valeur * 100;

                case UnitePoid.kg: return valeur * 1000;

                case UnitePoid.t: return valeur * 1000000;
                default: throw new Exception(string.Format("unité {0} non supporté", UnitePoid));

            }
        }
        /// <summary>
        /// Dimension selects length (1), area (2) or volume (3). Length comes back in millimetres,
        /// but area and volume come back in square and cubic metres, so units below the metre are
        /// rejected there.
        /// </summary>
        public static int NormalisationValeur(int valeur, UniteMettre UniteMettre,byte Dimension=1)
        {
            switch (Dimension)
            {
                case 1:

                    switch (UniteMettre)
                    {
                        case UniteMettre.mm: return valeur;

                        case UniteMettre.cm: return valeur * 10;

                        case UniteMettre.dm: return valeur * 100;

                        case UniteMettre.m: return valeur * 1000;

                        case UniteMettre.dam: return valeur * 10000;

                        case UniteMettre.hm: return valeur * 100000;

                        case UniteMettre.km: return valeur * 1000000;
                        default: throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));

                    }
                // Factors are the metre factor squared, e.g. 3 hm with Dimension 2 gives 3 * 10000
                // = 30000 square metres, while 3 cm with Dimension 2 throws.
                case 2:

                    switch (UniteMettre)
                    {
                        case UniteMettre.m: return valeur;

                        case UniteMettre.dam: return valeur * 100;

                        case UniteMettre.hm: return valeur * 10000;

                        case UniteMettre.km: return valeur * 1000000;

                        default: throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));

                    }
                // Factors are cubed: 2 dam with Dimension 3 gives 2 * 1000 = 2000 cubic metres.
                case 3:

                    switch (UniteMettre)
                    {
                        case UniteMettre.m: return valeur;

                        case UniteMettre.dam: return valeur * 1000;

                        case UniteMettre.hm: return valeur * 1000000;

                        case UniteMettre.km: return valeur * 1000000000;

                        default: throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));

                    }
                // Any Dimension other than 1, 2 or 3, including 0, throws.
                default: throw new Exception(string.Format("unité {0} et/ou dimension  non supporté", UniteMettre, Dimension));
            }
        }
        /// <summary>
        /// Returns the volume in millilitres, e.g. 3 l gives 3000 and 2 hl gives 200000.
        /// </summary>
        public static int NormalisationValeur(int valeur, UniteVolume UniteVolume)
        {
            switch (UniteVolume)
            {

                case UniteVolume.ml: return valeur;

                case UniteVolume.cl: return valeur * 10;



                case UniteVolume.dl: return valeur * 100;

                case UniteVolume.l: return valeur * 1000;

                case UniteVolume.dal: return valeur * 10000;

                case UniteVolume.hl: return valeur * 100000;

                case UniteVolume.kl: return valeur * 1000000;
                default: throw new Exception(string.Format("unité {0} non supporté", UniteVolume));

            }
        }


    }

}
