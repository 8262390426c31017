using System;
using System.Collections.Generic;
using logger;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using LoadResources;

namespace norteRo.Metier.BaseSetup
{
    public class MetierCollection : RepMetier.CMetier
    { 
        private RepMetier.TClassTable _Collection = null;

        public MetierCollection()
        {
            TransactionClient = false;

            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous; // l'execution des taches du rep JIT sont terminées
        }

        public MetierCollection(List<PluginMetier> PluginMetiers) : base(PluginMetiers)
        {
            TransactionClient = false;
        }

        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Collection = new RepMetier.TClassTable(Parent, new Ref_Collection(), ContexteCMetier);

            return new RepMetier.TClassTable[] { _Collection };
        }
        
        /*#########################################
         ############## GET DONNEES ###############
         ##########################################*/
        public string GetCollectionLibelle() { return (string)(_Collection["libelle"]); }
        public object GetCollectionDateDebut() { return (_Collection["date_debut"]); }

        /*#########################################
         ############## SET DONNEES ###############
         ##########################################*/
        public void SetCollectionLibelle(string Libelle) { _Collection["libelle"] = Libelle.Trim().ToLower(); }
        public void SetCollectionDateDebut(object DateDebut) { if (DateDebut == null || DateDebut is DateTime) _Collection["date_debut"] = DateDebut; else throw new UEG_Exception(16777378, new object[] { LoadPack.Translate("La valeur de date_debut ne peut être qu'un DateTime ou null") }); }

        public bool IsDateDebut() { return _Collection["date_debut"] != null; }

        public static MetierCollection LoadFromCollection(ContexteMetier Contexte, string No_Collection, List<PluginMetier> PluginMetiers)
        {
            MetierCollection collection = new MetierCollection(PluginMetiers);

            long no_collection;
            long.TryParse(No_Collection, out no_collection);

            collection.Load(Contexte, new ChampWhere[] { new ChampWhere("collection", "collection.no_collection = " + no_collection, "", "") });

            return collection;
        }

        public override List<int> ListCheckData()
        {
            List<int> ListCode = new List<int>();


            if (GetCollectionLibelle() == "") { ListCode.Add(1); } // Code collection vide
            if ((GetCollectionDateDebut() != null) && (DateTime)GetCollectionDateDebut() < new DateTime(1900, 1, 1)) { ListCode.Add(2); } // date_debut trop ancienne
            if (GetCollectionDateDebut() == null) { ListCode.Add(3); } // date_debut NULL

            return ListCode;
        }

        private class Ref_Collection : RepMetier.TRefTable
        {
            public Ref_Collection() : base("collection")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine" });
                };
            }
        }
    }
}
