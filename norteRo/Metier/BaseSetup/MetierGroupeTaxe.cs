using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using RepGestionBase.Replication;

namespace norteRo.Metier.BaseSetup
{
    /// <summary>
    /// Groupe de taxes (groupe_taxe) avec, par pays, ses taxes (taxe : TVA d'ordre 1, seconde taxe
    /// d'ordre 10, comme les lisent les calculs de prix) et leurs taux datés (tauxtaxe : un taux, une
    /// fraction (0.2 pour 20 %), s'applique de sa date à celle du taux suivant).
    /// </summary>
    public class MetierGroupeTaxe : CMetier
    {
        private TClassTable _GroupeTaxe = null;

        public MetierGroupeTaxe()
            : base(null)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Normal;
        }

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _GroupeTaxe = new TClassTable(Parent, new Ref_GroupeTaxe(), ContexteCMetier);
            return new TClassTable[] { _GroupeTaxe };
        }

        /// <summary>Ordre en base d'un type de taxe</summary>
        private static string Ordre(TypeTaxe Type)
        {
            return Type == TypeTaxe.TVA_NF ? "10" : "1";
        }

        private TClassTable Taxes { get { return _GroupeTaxe.GetTables("taxe"); } }

        private TClassTable TauxDe(MagicNumber Taxe) { return Taxes[Taxe].GetTables("tauxtaxe"); }

        public string GetGroupeTaxeLibelle() { return (string)_GroupeTaxe["libelle"]; }
        public void SetGroupeTaxeLibelle(string Libelle) { _GroupeTaxe["libelle"] = Libelle.Trim().ToLower(); }

        /// <summary>Ajoute une taxe du type donné pour le pays, ou reprend celle que le groupe a déjà ;
        /// rend son identifiant</summary>
        public MagicNumber AddTaxe(string No_Pays, TypeTaxe Type)
        {
            foreach (Taxe Existante in GetTaxes(No_Pays))
                if (Existante.TypeTaxe == Type)
                {
                    if (Existante.Quarantaine != TypeQuarantaine.DeQuarantaine)
                        Taxes[Existante.MagicRef]["quarantaine"] = (int)TypeQuarantaine.DeQuarantaine;
                    return Existante.MagicRef;
                }
            TClassTable Taxe = _GroupeTaxe.GetTables("taxe").AddNewClassTable();
            long Pays;
            long.TryParse(No_Pays, out Pays);
            Taxe["no_pays"] = Pays;
            Taxe["ordre"] = Ordre(Type);
            return Taxe.MagicNumber;
        }

        public void DeleteTaxe(MagicNumber Taxe)
        {
            Taxes.Delete(Taxe);
        }

        /// <summary>Taxes du groupe pour le pays</summary>
        public List<Taxe> GetTaxes(string No_Pays)
        {
            List<Taxe> Liste = new List<Taxe>();
            foreach (TClassTable t in Taxes.A_Afficher)
                if (Convert.ToString(t["no_pays"]) == No_Pays)
                    Liste.Add(new Taxe(t));
            return Liste;
        }

        /// <summary>Ajoute un taux (une fraction : 0.2 pour 20 %) à la taxe, applicable à partir de Date, ou remplace
        /// celui qu'elle a à cette date ; rend son identifiant</summary>
        public MagicNumber AddTauxTaxe(MagicNumber Taxe, DateTime Date, decimal Taux)
        {
            foreach (TauxTaxe Existant in GetTauxTaxe(Taxe))
                if (Existant.Date == Date.Date)
                {
                    TauxDe(Taxe)[Existant.MagicRef]["taux"] = Taux;
                    return Existant.MagicRef;
                }
            TClassTable Ligne = Taxes[Taxe].GetTables("tauxtaxe").AddNewClassTable();
            Ligne["date"] = Date.Date;
            Ligne["date_debut"] = Date.Date;
            Ligne["taux"] = Taux;
            Periodes(Taxe);
            return Ligne.MagicNumber;
        }

        public void DeleteTauxTaxe(MagicNumber Taxe, MagicNumber Taux)
        {
            TauxDe(Taxe).Delete(Taux);
            Periodes(Taxe);
        }

        /// <summary>Chaque taux court de sa date à celle du suivant, comme le choisissent les calculs de prix
        /// (date_debut &lt;= date &lt; date_fin) ; le dernier jusqu'au 31 décembre 9999</summary>
        private void Periodes(MagicNumber Taxe)
        {
            List<TauxTaxe> Taux = GetTauxTaxe(Taxe);
            for (int i = 0; i < Taux.Count; i++)
                TauxDe(Taxe)[Taux[i].MagicRef]["date_fin"] = i + 1 < Taux.Count ? Taux[i + 1].Date : DateTime.MaxValue.Date;
        }

        /// <summary>Taux de la taxe, par date</summary>
        public List<TauxTaxe> GetTauxTaxe(MagicNumber Taxe)
        {
            List<TauxTaxe> Liste = new List<TauxTaxe>();
            foreach (TClassTable t in TauxDe(Taxe).A_Afficher)
                if ((TypeQuarantaine)Convert.ToInt32(t["quarantaine"] ?? 0) == TypeQuarantaine.DeQuarantaine)
                    Liste.Add(new TauxTaxe(t));
            Liste.Sort(delegate(TauxTaxe a, TauxTaxe b) { return a.Date.CompareTo(b.Date); });
            return Liste;
        }

        public static MetierGroupeTaxe LoadFromGroupeTaxe(ContexteMetier Contexte, string No_Groupe_Taxe, string No_Pays)
        {
            MetierGroupeTaxe Metier = new MetierGroupeTaxe();
            long Numero;
            long.TryParse(No_Groupe_Taxe, out Numero);
            Metier.Load(Contexte, new ChampWhere("groupe_taxe", string.Format("groupe_taxe.no_groupe_taxe = {0}", Numero)));
            return Metier;
        }

        /// <summary>Code 1 : libellé vide</summary>
        public override List<int> ListCheckData()
        {
            List<int> Erreurs = new List<int>();
            if (GetGroupeTaxeLibelle() == null || GetGroupeTaxeLibelle() == "")
                Erreurs.Add(1);
            return Erreurs;
        }

        /// <summary>Une taxe du groupe</summary>
        public class Taxe
        {
            private readonly TClassTable _Taxe;
            internal Taxe(TClassTable Taxe) { _Taxe = Taxe; }
            public MagicNumber MagicRef { get { return _Taxe.MagicNumber; } }
            public TypeTaxe TypeTaxe { get { return Convert.ToString(_Taxe["ordre"]).Trim() == "10" ? TypeTaxe.TVA_NF : TypeTaxe.TVA; } }
            public TypeQuarantaine Quarantaine { get { return (TypeQuarantaine)Convert.ToInt32(_Taxe["quarantaine"] ?? 0); } }
        }

        /// <summary>Un taux daté d'une taxe</summary>
        public class TauxTaxe
        {
            private readonly TClassTable _Taux;
            internal TauxTaxe(TClassTable Taux) { _Taux = Taux; }
            public MagicNumber MagicRef { get { return _Taux.MagicNumber; } }
            public DateTime Date { get { return Convert.ToDateTime(_Taux["date"]); } }
            public decimal Taux { get { return Convert.ToDecimal(_Taux["taux"]); } }
        }

        private class Ref_GroupeTaxe : TRefTable
        {
            public Ref_GroupeTaxe()
                : base("groupe_taxe")
            {
                EvConstruction += (sender, e) => new TClassTables(e.Parent, new Ref_Taxe());
            }
        }

        private class Ref_Taxe : TRefTable
        {
            public Ref_Taxe()
                : base("taxe")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new Ref_TauxTaxe());
                    e.Parent.SetLecture("quarantaine", 0);
                };
            }
        }

        private class Ref_TauxTaxe : TRefTable
        {
            public Ref_TauxTaxe()
                : base("tauxtaxe")
            {
                EvConstruction += (sender, e) => e.Parent.SetLecture("quarantaine", 0);
            }
        }
    }
}
