/*
 * Wraps one row of the groupetheme table, exposed under the name GroupeMotCle, whose only handled
 * column is the text libelle. LoadFromGroupeMotCle loads a row by number, and the setter trims and
 * lowercases the label. ListCheckData returns code 1 when the label is empty.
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
    public class MetierGroupeMotCle : RepMetier.CMetier
    {
        TClassTable _GroupeTheme = null;

        /// <summary>
        /// Relies on the base's parameterless constructor, but sets the same TransactionClient and
        /// RepPriorities as the plugin constructor.
        /// </summary>
        public MetierGroupeMotCle()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }

        public MetierGroupeMotCle(List<PluginMetier> PluginMetiers)
            :base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _GroupeTheme = new TClassTable(Parent, new Ref_GroupeTheme(), ContexteCMetier);
            return new TClassTable[] { _GroupeTheme };
        }

        public string GetGroupeMotCleLibelle() { return (string)_GroupeTheme["libelle"]; }

        public void SetGroupeMotCleLibelle(string Libelle) { _GroupeTheme["libelle"] = Libelle.Trim().ToLower(); }




        /// <summary>
        /// A No_GroupeMotCle that does not parse leaves Numero at 0, so the filter becomes
        /// "groupetheme.no_groupetheme = 0".
        /// </summary>
        public static MetierGroupeMotCle LoadFromGroupeMotCle(ContexteMetier Contexte, string No_GroupeMotCle, List<PluginMetier> PluginMetiers)
        {
            MetierGroupeMotCle Metier = new MetierGroupeMotCle(PluginMetiers);
            long Numero;
            long.TryParse(No_GroupeMotCle, out Numero);
            Metier.Load(Contexte, new ChampWhere("groupetheme", string.Format("groupetheme.no_groupetheme = {0}", Numero)));
            return Metier;
        }




        /// <summary>
        /// An empty list means the label check passed.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> ListError = new List<int>();
            if (GetGroupeMotCleLibelle() == "") ListError.Add(1);
            return ListError;
        }




        /// <summary>
        /// Forces quarantaine to TypeRW.Ecriture on every table built from this description.
        /// </summary>
        private class Ref_GroupeTheme : TRefTable
        {
            public Ref_GroupeTheme()
                : base("groupetheme")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
    }
}
