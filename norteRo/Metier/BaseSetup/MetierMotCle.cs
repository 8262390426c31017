/*
 * Wraps one row of the theme table, exposed as MotCle, where each row belongs to a groupetheme
 * row. CreateFromGroupeTheme reads the parent group and attaches it as a child table, while
 * LoadFromMotCle loads an existing theme by number. The label setter trims and lowercases, and
 * ListCheckData returns code 1 for an empty label.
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
    public class MetierMotCle : CMetier
    {
        /// <summary>
        /// Assigned in NewClass; every accessor and SetTable go through it.
        /// </summary>
        TClassTable _Theme = null;

        internal MetierMotCle(List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _Theme = new TClassTable(Parent, new Ref_Theme(), ContexteCMetier);
            return new TClassTable[] { _Theme };
        }

        public string GetMotCleLibelle() { return (string)_Theme["libelle"]; }
        /// <summary>
        /// Reads libelle from the groupetheme child, so that child must be attached first.
        /// </summary>
        public string GetGroupeMotCleLibelle() { return (string)_Theme.GetTable("groupetheme")["libelle"]; }

        public void SetMotCleLibelle(string Libelle) { _Theme["libelle"] = Libelle.Trim().ToLower(); }

        /// <summary>
        /// Goes through _Theme, so NewClass must have assigned it before CreateFromGroupeTheme
        /// calls this.
        /// </summary>
        private void SetTable(string Table, TClassTable ClassTable) { _Theme.SetTable(Table, ClassTable); }

        /// <summary>
        /// Reads the groupetheme row numbered by No_GroupeMotCle (0 when it does not parse) with
        /// its own new ContexteCMetier, then attaches it as "groupetheme"; "7" gives the filter
        /// "groupetheme.no_groupetheme = 7".
        /// </summary>
        public static MetierMotCle CreateFromGroupeTheme(ContexteMetier Contexte, string No_GroupeMotCle, List<PluginMetier> PluginMetiers)
        {
            MetierMotCle Metier = new MetierMotCle(PluginMetiers);

            CMetier.ContexteCMetier ContexteCMetier = new CMetier.ContexteCMetier();
            TClassTable Refrence = new TClassTable(new Ref_GroupeTheme(), ContexteCMetier);
            long Numero;
            long.TryParse(No_GroupeMotCle, out Numero);
            Refrence.Read(Contexte, new ChampWhere("groupetheme", string.Format("groupetheme.no_groupetheme = {0}", Numero)));
            Metier.SetTable("groupetheme", Refrence);

            return Metier;
        }
        public static MetierMotCle LoadFromMotCle(ContexteMetier Contexte, string No_MotCle, List<PluginMetier> PluginMetiers)
        {
            MetierMotCle Metier = new MetierMotCle(PluginMetiers);
            long Numero;
            long.TryParse(No_MotCle, out Numero);
            Metier.Load(Contexte, new ChampWhere("theme", string.Format("theme.no_theme = {0}", Numero)));
            return Metier;
        }

        

        public override List<int> ListCheckData()
        {
            List<int> ListError = new List<int>();
            if (GetMotCleLibelle() == "") ListError.Add(1);
            return ListError;
        }




        /// <summary>
        /// Each theme table built from this description gets a groupetheme child, and quarantaine
        /// is forced to TypeRW.Ecriture.
        /// </summary>
        private class Ref_Theme : TRefTable
        {
            public Ref_Theme()
                : base("theme")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_GroupeTheme());
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
        /// <summary>
        /// Unlike the description in MetierGroupeMotCle, this one sets TypeRW.Lecture on the table;
        /// quarantaine is still forced to TypeRW.Ecriture.
        /// </summary>
        private class Ref_GroupeTheme : TRefTable
        {
            public Ref_GroupeTheme()
                : base("groupetheme")
            {
                TypeRW = TypeRW.Lecture;
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
    }
}
