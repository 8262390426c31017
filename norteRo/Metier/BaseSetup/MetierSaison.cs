/*
 * Handles one row of the saison table, whose only edited column is the label, stored trimmed and
 * lowercased. Both constructors turn off TransactionClient and set RepPriorities to Previous.
 * LoadFromSaison parses the number and loads with the filter "saison.no_saison = N", where N is 0
 * when the text does not parse. ListCheckData returns code 1 for an empty label.
 */
using System;
using LoadResources;
using GestionBase;
using DalvaFen.Constantes;
using RepMetier;
using RepGestionBase.Replication;

using logger;

namespace norteRo.Metier.BaseSetup
{
    public class MetierSaison : CMetier
    {
        /// <summary>
        /// Created by NewClass; every accessor reads it without a null check.
        /// </summary>
        TClassTable _Saison = null;
    
        public MetierSaison()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        public MetierSaison(System.Collections.Generic.List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Saison = new TClassTable(Parent, new Ref_Saison(), ContexteCMetier);
            return new TClassTable[] { _Saison };
        }

        public string GetSaisonLibelle()
        {
            return (string)_Saison["libelle"];
        }

        public void SetSaisonLibelle(string Libelle)
        {
            // "  Hiver " is stored as "hiver"; a null argument throws at Trim.
            _Saison["libelle"] = Libelle.Trim().ToLower();
        }

        public static MetierSaison LoadFromSaison(RepGestionBase.ContexteMetier Contexte, string No_Saison, System.Collections.Generic.List<PluginMetier> PluginMetiers)
        {
            MetierSaison Metier = new MetierSaison(PluginMetiers);
            long Numero;
            long.TryParse(No_Saison, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Numero);
            Metier.Load(Contexte, new ChampWhere("saison", "saison.no_saison = " + Numero.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            return Metier;
        }

        public override System.Collections.Generic.List<int> ListCheckData()
        {
            System.Collections.Generic.List<int> RetVal = new System.Collections.Generic.List<int>();
            // Compares with "", so a null label adds no code.
            if (GetSaisonLibelle() == "")
                RetVal.Add(1);
            return RetVal;
        }

        class Ref_Saison : TRefTable
        {
            public Ref_Saison()
                : base("saison")
            {
                // Building this table forces its quarantaine column to TypeRW.Lecture.
                EvConstruction += (sender, e) =>
                    {
                        e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
                    };
            }
        }
    }
}
