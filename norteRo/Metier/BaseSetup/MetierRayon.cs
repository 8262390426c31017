/*
 * Wraps one row of the rayon table with two text columns, libelle and code_rayon. Setters trim and
 * lowercase, and LoadFromRayon loads a row by number. ListCheckData returns code 1 for an empty
 * label and code 2 for an empty code.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using RepMetier;
using LoadResources;
using logger;
using RepGestionBase;

namespace norteRo.Metier.BaseSetup
{
    public class MetierRayon : CMetier
    {
        TClassTable _Rayon = null;

        /// <summary>
        /// Unlike the plugin constructor, this one leaves RepPriorities as the base sets it.
        /// </summary>
        public MetierRayon()
        {
            TransactionClient = false;
        }

        public MetierRayon(List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _Rayon = new TClassTable(Parent, new Ref_Rayon(), ContexteCMetier);
            return new TClassTable[] { _Rayon };
        }

        public string GetRayonLibelle() { return (string)_Rayon["libelle"]; }
        public string GetRayonCodeRayon() { return (string)_Rayon["code_rayon"]; }

        public void SetRayonLibelle(string Libelle) { _Rayon["libelle"] = Libelle.Trim().ToLower(); }
        /// <summary>
        /// Stored without padding or a length check; MetierFamille reads this column and puts it in
        /// front of the family code when it builds code_rf.
        /// </summary>
        public void SetRayonCodeRayon(string Code_Rayon) { _Rayon["code_rayon"] = Code_Rayon.Trim().ToLower(); }




        /// <summary>
        /// A No_Rayon that does not parse leaves Numero at 0, giving "rayon.no_rayon = 0".
        /// </summary>
        public static MetierRayon LoadFromRayon(ContexteMetier Contexte, string No_Rayon, List<PluginMetier> PluginMetiers)
        {
            MetierRayon Metier = new MetierRayon(PluginMetiers);
            long Numero;
            long.TryParse(No_Rayon, out Numero);
            Metier.Load(Contexte, new ChampWhere("rayon", string.Format("rayon.no_rayon = {0}", Numero)));
            return Metier;
        }




        /// <summary>
        /// All failed checks are listed, label first; an empty list means both passed.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> ListError = new List<int>();
            if (GetRayonLibelle() == "") ListError.Add(1);
            if (GetRayonCodeRayon() == "") ListError.Add(2);
            return ListError;
        }




        /// <summary>
        /// Forces quarantaine to TypeRW.Ecriture on every rayon table built from this description.
        /// </summary>
        private class Ref_Rayon : TRefTable
        {
            public Ref_Rayon()
                : base("rayon")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
    }
}
