/*
 * Wraps one row of the sous_famille table, which belongs to a row read from the famille table.
 * CreateFromFamille reads the parent family and attaches it, while LoadFromSousFamille loads an
 * existing row by number. SetSousFamilleCodeSousFamille stores the code and derives code_rfs by
 * putting the family's code_rf in front of it, so the famille child must already be in place.
 * Number columns read as 0 when null, and ListCheckData turns empty text or zero numbers into
 * error codes 1 to 6.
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
    public class MetierSousFamille : CMetier
    {
        /// <summary>
        /// Assigned in NewClass; every accessor and SetTable go through it.
        /// </summary>
        TClassTable _SousFamille = null;

        internal MetierSousFamille(List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _SousFamille = new TClassTable(Parent, new Ref_SousFamille(), ContexteCMetier);
            return new TClassTable[] { _SousFamille };
        }

        public string GetSousFamilleLibelle() { return (string)_SousFamille["libelle"]; }
        /// <summary>
        /// These number getters map a null column to 0, which ListCheckData reads as missing.
        /// </summary>
        public long GetSousFamilleNoGroupeTaxe() { object val = _SousFamille["no_groupe_taxe"]; if (val == null) return 0; return (long)val; }
        public long GetSousFamilleNoSaison() { object val = _SousFamille["no_saison"]; if (val == null) return 0; return (long)val; }
        public long GetSousFamilleNoEtiquette() { object val = _SousFamille["no_etiquette"]; if (val == null) return 0; return (long)val; }
        public long GetSousFamilleNoGrammePrix() { object val = _SousFamille["no_gamme_prix"]; if (val == null) return 0; return (long)val; }
        public long GetSousFamilleNoGrilleTaille() { object val = _SousFamille["no_grille_taille"]; if (val == null) return 0; return (long)val; }
        public string GetSousFamilleCodeRFS() { return (string)_SousFamille["code_rfs"]; }
        public string GetSousFamilleCodeSousFamille() { return (string)_SousFamille["code_sous_famille"]; }
        /// <summary>
        /// Reads from the famille child table, attached by CreateFromFamille or a load.
        /// </summary>
        public string GetFamilleCodeRF() { return (string)_SousFamille.GetTable("famille")["code_rf"]; }
        public string GetFamilleLibelle() { return (string)_SousFamille.GetTable("famille")["libelle"]; }

        /// <summary>
        /// Joins the family's code_rf with the stored, padded code: "1b" and "c " give "1bc ".
        /// </summary>
        public string GetSousFamilleCodeRFSConstruit()
        {
            return (string)_SousFamille.GetTable("famille")["code_rf"]
                 + (string)_SousFamille["code_sous_famille"];
        }

        /// <summary>
        /// Throws UEG_Exception unless the raw length, before trimming, is 1 or 2. It then stores
        /// the trimmed lowercase code padded to two, and sets code_rfs to the family code_rf plus
        /// that code, padded to four. Code_rf "1b" with "C" gives "c " and "1bc "; with "CD"
        /// code_rfs becomes "1bcd".
        /// </summary>
        public void SetSousFamilleCodeSousFamille(string Code_Sous_Famille)
        {
            if (Code_Sous_Famille.Length < 1 || Code_Sous_Famille.Length > 2) throw new UEG_Exception(16777378, new object[] { LoadPack.Translate(@"Le Code_Sous_Famille doit être de 1 ou 2 caractaires") });

            _SousFamille["code_sous_famille"] = Code_Sous_Famille.Trim().ToLower().PadRight(2);
            _SousFamille["code_rfs"] = (GetFamilleCodeRF() + Code_Sous_Famille.Trim().ToLower()).PadRight(4);
        }
        public void SetSousFamilleLibelle(string Libelle) { _SousFamille["libelle"] = Libelle.Trim().ToLower(); }
        public void SetSousFamilleNoGroupeTaxe(long No_Groupe_Taxe) { _SousFamille["no_groupe_taxe"] = No_Groupe_Taxe; }
        public void SetSousFamilleNoSaison(long No_Saison) { _SousFamille["no_saison"] = No_Saison; }
        public void SetSousFamilleNoEtiquette(long No_Etiquette) { _SousFamille["no_etiquette"] = No_Etiquette; }
        /// <summary>
        /// Takes an object so it can store a null, and writes the column "no_gamme_prix".
        /// </summary>
        public void SetSousFamilleNoGrammePrix(object No_Gramme_Prix) { _SousFamille["no_gamme_prix"] = No_Gramme_Prix; }
        public void SetSousFamilleNoGrilleTaille(long No_Grille_Taille) { _SousFamille["no_grille_taille"] = No_Grille_Taille; }

        private void SetTable(string Table, TClassTable ClassTable) { _SousFamille.SetTable(Table, ClassTable); }

        /// <summary>
        /// Reads the famille row numbered by No_Famille (0 when it does not parse) with a fresh
        /// ContexteCMetier, then attaches it as "famille". SetTable goes through _SousFamille, so
        /// NewClass must already have assigned it.
        /// </summary>
        public static MetierSousFamille CreateFromFamille(ContexteMetier Contexte, string No_Famille, List<PluginMetier> PluginMetiers)
        {
            MetierSousFamille Metier = new MetierSousFamille(PluginMetiers);

            CMetier.ContexteCMetier ContexteCMetier = new CMetier.ContexteCMetier();
            TClassTable Refrence = new TClassTable(new Ref_Famille(), ContexteCMetier);
            long Numero;
            long.TryParse(No_Famille, out Numero);
            Refrence.Read(Contexte, new ChampWhere("famille", string.Format("famille.no_famille = {0}", Numero)));
            Metier.SetTable("famille", Refrence);

            return Metier;
        }
        /// <summary>
        /// Builds an object with no plugin list.
        /// </summary>
        public static MetierSousFamille CreateFromDelete()
        {
            return new MetierSousFamille(null);
        }

        /// <summary>
        /// A No_Sous_Famille that does not parse leaves Numero at 0, giving
        /// "sous_famille.no_sous_famille = 0".
        /// </summary>
        public static MetierSousFamille LoadFromSousFamille(ContexteMetier Contexte, string No_Sous_Famille, List<PluginMetier> PluginMetiers)
        {
            MetierSousFamille Metier = new MetierSousFamille(PluginMetiers);
            long Numero;
            long.TryParse(No_Sous_Famille, out Numero);
            Metier.Load(Contexte, new ChampWhere("sous_famille", string.Format("sous_famille.no_sous_famille = {0}", Numero)));
            return Metier;
        }

        /// <summary>
        /// Every failed check is listed, in this order. Code 1 means an empty label and code 2 an
        /// empty code_rfs. Codes 3 to 6 mean no_grille_taille, no_etiquette, no_saison or
        /// no_groupe_taxe is 0 or null.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> ListError = new List<int>();
            if (GetSousFamilleLibelle() == "") ListError.Add(1);
            if (GetSousFamilleCodeRFS() == "") ListError.Add(2);
            if (GetSousFamilleNoGrilleTaille() == 0) { ListError.Add(3); }
            if (GetSousFamilleNoEtiquette() == 0) { ListError.Add(4); }
            if (GetSousFamilleNoSaison() == 0) { ListError.Add(5); }
            if (GetSousFamilleNoGroupeTaxe() == 0) { ListError.Add(6); }
            return ListError;
        }




        /// <summary>
        /// Each sous_famille table built from this description gets a famille child, and
        /// quarantaine is forced to TypeRW.Ecriture.
        /// </summary>
        private class Ref_SousFamille : TRefTable
        {
            public Ref_SousFamille()
                : base("sous_famille")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Famille());
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
        /// <summary>
        /// Famille is read as TypeRW.Lecture. The handler forces all columns to TypeRW.Ecriture,
        /// then makes a second Force call with TypeRW.Lecture on no_famille, code_rf and libelle.
        /// </summary>
        private class Ref_Famille : TRefTable
        {
            public Ref_Famille()
                : base("famille")
            {
                TypeRW = TypeRW.Lecture;

                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Ecriture);
                    e.Parent.Comportement.Force(TypeRW.Lecture, "no_famille", "code_rf", "libelle");
                };
            }
        }
    }
}
