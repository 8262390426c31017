/*
 * Base class for formulas compiled at run time. CreateDynamicMathFormula rewrites typed
 * placeholders in the formula text and fills an embedded source template with a unique number and
 * that text. It compiles the result through DynamicClass and instantiates the numbered class.
 * CacheDynamicMathFormula keeps one compiled instance per formula string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;


namespace DynamicCodes
{
    public abstract class DynamicMathFormula
    {
        public string Formula = "";
        public abstract object Evaluate(IDynamicCaller Caller, params object[] args);
        public override string ToString()
        {
            return this.Formula;
        }

        #region Fonctions
        protected long Date()
        {
            DateTime aujourdhui = DateTime.Now;
            aujourdhui = aujourdhui.ToUniversalTime();
            // Returns the current time as a Windows file time, counted in 100-nanosecond ticks
            // since 1601 UTC.
            return aujourdhui.ToFileTimeUtc();
        }

        protected int Between(int valeur, int min, int max, int retour)
        {
            // Both bounds are inclusive: Between(5, 1, 5, 10) gives 10, Between(6, 1, 5, 10) gives
            // 0.
            return (valeur >= min && valeur <= max) ? retour : 0;
        }

        protected double Between(double valeur, double min, double max, double retour)
        {
            return ((valeur >= min) && (valeur <= max)) ? retour : 0;
        }

        protected decimal Between(decimal valeur, decimal min, decimal max, decimal retour)
        {
            return ((valeur >= min) && (valeur <= max)) ? retour : 0;
        }

        protected decimal SDIV(decimal dividende, decimal diviseur)
        {
            // A zero divisor yields 0 instead of throwing, so SDIV(10, 0) is 0.
            return diviseur == 0 ? 0 : dividende / diviseur;
        }
        #endregion Fonctions

        #region CacheDynamicCode

        protected static Dictionary<string, DynamicMathFormula> Cache = new Dictionary<string, DynamicMathFormula>();

        public static DynamicMathFormula CacheDynamicMathFormula(string Formula)
        {
            // Keyed by the exact formula text, so formulas differing only in spacing are compiled
            // separately.
            if (Cache.ContainsKey(Formula)) return Cache[Formula];
            DynamicMathFormula Rslt = CreateDynamicMathFormula(Formula);
            Cache.Add(Rslt.Formula, Rslt);
            return Rslt;
        }

        public static DynamicMathFormula CreateDynamicMathFormula(string Formula)
        {
            int i = NbFormula++;
            // For example, "nombre[2] * 3" becomes "(decimal) var[2] * 3", while entier[...] keeps
            // var uncast.
            string NF = Formula.Replace("nombre[", "(decimal) var[").Replace("entier[", "var[").Replace("texte[", "(string) var[");
            string Code = "";
            StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("DynamicCodes.Ressources.Formule.cs"));
            try
            {
                Code = sr.ReadToEnd().Replace("__0__", i.ToString()).Replace("__1__", NF);
            }
            finally
            {
                sr.Close();
            }
            DynamicMathFormula Rslt = DynamicClass.GetClassFrom("DynamicCodes.Formule" + i.ToString(), Code, "") as DynamicMathFormula;
            // The unrewritten text is stored, so ToString and the cache key both use it.
            Rslt.Formula = Formula;
            return Rslt;
        }
        private static int NbFormula = 0;
        #endregion CacheDynamicCode
    }
}
