using System;
using System.Collections.Generic;
using logger;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using LoadResources;

namespace norteRo.Metier.BaseSetup
{
    public class MetierPays : RepMetier.CMetier
    { 
        private RepMetier.TClassTable _Pays = null;

        public MetierPays()
        {
            TransactionClient = false;

            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }

        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Pays = new RepMetier.TClassTable(Parent, new Ref_Pays(), ContexteCMetier);

            return new RepMetier.TClassTable[] { _Pays };
        }
        
        /*#########################################
         ############## GET DONNEES ###############
         ##########################################*/
        public string GetPaysPays() { return (string)(_Pays["pays"]); }
        public string GetPaysProvince() { return (string)(_Pays["province"]); }
        public string GetPaysCodeISO() { return (string)(_Pays["codeiso"]); }

        /*#########################################
         ############## SET DONNEES ###############
         ##########################################*/
        public void SetPaysPays(string Pays) { _Pays["pays"] = Pays.Trim().ToLower(); }
        public void SetPaysProvince(string Province) { _Pays["province"] = Province.Trim(); }
        public void SetPaysCodeISO(string CodeISO) { _Pays["codeiso"] = CodeISO.Trim(); }

        public static MetierPays LoadFromPays(ContexteMetier Contexte, string No_Pays)
        {
            MetierPays pays = new MetierPays();

            long no_pays;
            long.TryParse(No_Pays, out no_pays);

            pays.Load(Contexte, new ChampWhere[] { new ChampWhere("pays", "pays.no_pays = " + no_pays, "", "") });

            return pays;
        }

        public override List<int> ListCheckData()
        {
            List<int> ListCode = new List<int>();
            
            if (GetPaysPays() == "") { ListCode.Add(1); } // Nom de pays vide

            return ListCode;
        }

        private class Ref_Pays : RepMetier.TRefTable
        {
            public Ref_Pays() : base("pays")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine" });
                };
            }
        }
    }
}
