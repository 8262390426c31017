using System;
using System.Collections.Generic;
using logger;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using LoadResources;

namespace norteRo.Metier.BaseSetup
{
    public class MetierCompteBanque : RepMetier.CMetier
    { 
        private RepMetier.TClassTable _CompteBanque = null;

        public MetierCompteBanque()
        {
            TransactionClient = false;

            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous; // l'execution des taches du rep JIT sont terminées
        }

        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _CompteBanque = new RepMetier.TClassTable(Parent, new Ref_CompteBanque(), ContexteCMetier);

            return new RepMetier.TClassTable[] { _CompteBanque };
        }
        
        /*#########################################
         ############## GET DONNEES ###############
         ##########################################*/
        public string GetCompteBanqueNom() { return (string)(_CompteBanque["nom"]); }
        public string GetCompteBanqueDomiciliation() { return (string)(_CompteBanque["domiciliation"]); }
        public string GetCompteBanqueCodeBanque() { return (string)(_CompteBanque["codebanque"]); }
        public string GetCompteBanqueCodeGuichet() { return (string)(_CompteBanque["codeguichet"]); }
        public string GetCompteBanqueNumeroCompte() { return (string)(_CompteBanque["numerocompte"]); }
        public string GetCompteBanqueCleRib() { return (string)(_CompteBanque["clerib"]); }
        public long GetCompteBanqueNoBanque() { return (long)(_CompteBanque["no_banque"] ?? 0L); }

        /*#########################################
         ############## SET DONNEES ###############
         ##########################################*/
        public void SetCompteBanqueNom(string Nom) { _CompteBanque["nom"] = Nom.Trim().ToLower(); }
        public void SetCompteBanqueDomiciliation(string Domiciliation) { _CompteBanque["domiciliation"] = Domiciliation.Trim(); }
        public void SetCompteBanqueCodeBanque(string CodeBanque) { _CompteBanque["codebanque"] = CodeBanque.Trim(); }
        public void SetCompteBanqueCodeGuichet(string CodeGuichet) { _CompteBanque["codeguichet"] = CodeGuichet.Trim(); }
        public void SetCompteBanqueNumeroCompte(string NumeroCompte) { _CompteBanque["numerocompte"] = NumeroCompte.Trim(); }
        public void SetCompteBanqueCleRib(string CleRib) { _CompteBanque["clerib"] = CleRib.Trim(); }
        public void SetCompteBanqueNoBanque(long No_Banque) { _CompteBanque["no_banque"] = No_Banque; }

        public static MetierCompteBanque LoadFromCompteBanque(ContexteMetier Contexte, string No_CompteBanque)
        {
            MetierCompteBanque comptebanque = new MetierCompteBanque();

            long no_comptebanque;
            long.TryParse(No_CompteBanque, out no_comptebanque);

            comptebanque.Load(Contexte, new ChampWhere[] { new ChampWhere("comptebanque", "comptebanque.no_comptebanque = " + no_comptebanque, "", "") });

            return comptebanque;
        }

        public override List<int> ListCheckData()
        {
            List<int> ListCode = new List<int>();

            if (GetCompteBanqueNom() == "") { ListCode.Add(1); } // Nom de compte banque vide
            if (GetCompteBanqueNoBanque() == 0) { ListCode.Add(2); } // Banque invalide

            return ListCode;
        }

        private class Ref_CompteBanque : RepMetier.TRefTable
        {
            public Ref_CompteBanque() : base("comptebanque")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine", "typebanque", "flag" });
                };
            }
        }
    }
}
