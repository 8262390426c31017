/*
 * Wraps one row of the famille table, which hangs under a row of the rayon table. CreateFromRayon
 * reads the parent rayon and attaches it before any family code is set, while LoadFromFamille
 * loads an existing row by number. SetFamilleCodeFamille checks the one-character code and derives
 * code_rf by putting the rayon code in front of it, so the rayon child must already be in place.
 * ListCheckData reports codes 1 and 2 for an empty label or code_rf.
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
    public class MetierFamille : CMetier
    {
        /// <summary>
        /// Assigned in NewClass; SetTable and every getter go through it.
        /// </summary>
        TClassTable _Famille = null;

        internal MetierFamille(List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _Famille = new TClassTable(Parent, new Ref_Famille(), ContexteCMetier);
            return new TClassTable[] { _Famille };
        }

        public string GetFamilleLibelle() { return (string)_Famille["libelle"]; }
        public string GetFamilleCodeRF() { return (string)_Famille["code_rf"]; }
        public string GetFamilleCodeFamille() { return (string)_Famille["code_famille"]; }
        /// <summary>
        /// Reads from the rayon child table, which CreateFromRayon or a load must have attached.
        /// </summary>
        public string GetRayonCodeRayon() { return (string)_Famille.GetTable("rayon")["code_rayon"]; }
        public string GetRayonLibelle() { return (string)_Famille.GetTable("rayon")["libelle"]; }

        /// <summary>
        /// Joins the rayon code with the stored code_famille, padding included: rayon "1" and
        /// code_famille "b " give "1b ".
        /// </summary>
        public string GetFamilleCodeRFConstruit()
        {
            return (string)_Famille.GetTable("rayon")["code_rayon"]
                 + (string)_Famille["code_famille"];
        }

        /// <summary>
        /// Throws UEG_Exception unless the trimmed code is exactly one character. It stores that
        /// character lowercased and padded to two, then builds code_rf from the rayon code plus the
        /// trimmed code. Rayon "1" with " B" stores "b " and "1b"; PadRight(2) only changes code_rf
        /// when the rayon code is empty.
        /// </summary>
        public void SetFamilleCodeFamille(string Code_Famille)
        {
            if (Code_Famille.Trim().Length != 1) throw new UEG_Exception(16777378, new object[] { LoadPack.Translate(@"Le Sous_Famille doit être de 1 caractaire") });

            _Famille["code_famille"] = Code_Famille.Trim().ToLower().PadRight(2);
            _Famille["code_rf"] = (GetRayonCodeRayon() + Code_Famille.Trim().ToLower()).PadRight(2);
        }
        public void SetFamilleLibelle(string Libelle) { _Famille["libelle"] = Libelle.Trim().ToLower(); }

        private void SetTable(string Table, TClassTable ClassTable) { _Famille.SetTable(Table, ClassTable); }

        /// <summary>
        /// Reads the rayon row numbered by No_Rayon (0 when it does not parse) using a fresh
        /// ContexteCMetier, then attaches it as "rayon". SetTable goes through _Famille, so
        /// NewClass must already have assigned it.
        /// </summary>
        public static MetierFamille CreateFromRayon(ContexteMetier Contexte, string No_Rayon, List<PluginMetier> PluginMetiers)
        {
            MetierFamille Metier = new MetierFamille(PluginMetiers);

            CMetier.ContexteCMetier ContexteCMetier = new CMetier.ContexteCMetier();
            TClassTable Refrence = new TClassTable(new Ref_Rayon(), ContexteCMetier);
            long Numero;
            long.TryParse(No_Rayon, out Numero);
            Refrence.Read(Contexte, new ChampWhere("rayon", string.Format("rayon.no_rayon = {0}", Numero)));
            Metier.SetTable("rayon", Refrence);

            return Metier;
        }
        /// <summary>
        /// Builds an object with no plugin list.
        /// </summary>
        public static MetierFamille CreateFromDelete()
        {
            return new MetierFamille(null);
        }

        public static MetierFamille LoadFromFamille(ContexteMetier Contexte, string No_Famille, List<PluginMetier> PluginMetiers)
        {
            MetierFamille Metier = new MetierFamille(PluginMetiers);
            long Numero;
            long.TryParse(No_Famille, out Numero);
            Metier.Load(Contexte, new ChampWhere("famille", string.Format("famille.no_famille = {0}", Numero)));
            return Metier;
        }

        /// <summary>
        /// Returns 1 for an empty label and 2 for an empty code_rf; an empty list means both checks
        /// pass.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> ListError = new List<int>();
            if (GetFamilleLibelle() == "") ListError.Add(1);
            if (GetFamilleCodeRF() == "") ListError.Add(2);
            return ListError;
        }




        /// <summary>
        /// Each famille table built from this description gets a rayon child, and quarantaine is
        /// forced to TypeRW.Ecriture.
        /// </summary>
        private class Ref_Famille : TRefTable
        {
            public Ref_Famille()
                : base("famille")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Rayon());
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
        /// <summary>
        /// Rayon is read as TypeRW.Lecture. The handler forces every column to TypeRW.Ecriture,
        /// then makes a second Force call with TypeRW.Lecture on no_rayon, code_rayon and libelle.
        /// </summary>
        private class Ref_Rayon : TRefTable
        {
            public Ref_Rayon()
                : base("rayon")
            {
                TypeRW = TypeRW.Lecture;

                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Ecriture);
                    e.Parent.Comportement.Force(TypeRW.Lecture, "no_rayon", "code_rayon", "libelle");
                };
            }
        }
    }
}
