using System;
using System.Collections.Generic;
using logger;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using LoadResources;

namespace norteRo.Metier.BaseSetup
{
    public class MetierCptJournal : RepMetier.CMetier
    { 
        private RepMetier.TClassTable _CptJournal = null;

        public MetierCptJournal()
        {
            TransactionClient = false;

            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous; // l'execution des taches du rep JIT sont terminées
        }

        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _CptJournal = new RepMetier.TClassTable(Parent, new Ref_CptJournal(), ContexteCMetier);

            return new RepMetier.TClassTable[] { _CptJournal };
        }
        
        /*#########################################
         ############## GET DONNEES ###############
         ##########################################*/
        public string GetCptJournalCodeJournal() { return (string)(_CptJournal["codejournal"]); }
        public object GetCptJournalNoMagasin() { return _CptJournal["no_magasin"]; }
        public object GetCptJournalNoSociete() { return _CptJournal["no_societe"]; }
        public int GetCptJournalCaisse() { return (int)(_CptJournal["caisse"]); }
        public JournauxCompta GetCptJournalType() { return (JournauxCompta)(_CptJournal["type"]); }

        /*#########################################
         ############## SET DONNEES ###############
         ##########################################*/
        public void SetCptJournalCodeJournal(string CodeJournal) { _CptJournal["codejournal"] = CodeJournal.Trim().ToLower(); }
        public void SetCptJournalNoMagasin(long No_Magasin) { _CptJournal["no_magasin"] = No_Magasin; _CptJournal["no_societe"] = null; }
        public void SetCptJournalNoSociete(long No_Societe) { _CptJournal["no_societe"] = No_Societe; _CptJournal["no_magasin"] = null; _CptJournal["caisse"] = null; }
        public void SetCptJournalCaisse(int Caisse) { if (Caisse >= -1 && Caisse <= 1000) _CptJournal["caisse"] = Caisse; else throw new UEG_Exception(16777378, new object[] { LoadPack.Translate("La valeur de Caisse ne peut être comprise qu'entre -1 et 1000") }); }
        public void SetCptJournalType(JournauxCompta JournauxCompta) { _CptJournal["type"] = (int)JournauxCompta; }

        public bool IsMagasin() { return  _CptJournal["no_magasin"] != null; }
        public bool IsSociete() { return _CptJournal["no_societe"] != null; }
        public bool IsCaisse() { return _CptJournal["caisse"] != null && (int)_CptJournal["caisse"] != -1; }

        public static MetierCptJournal LoadFromMetierCptJournal(ContexteMetier Contexte, string No_Cpt_Journal)
        {
            MetierCptJournal CptJournal = new MetierCptJournal();

            long no_cpt_journal;
            long.TryParse(No_Cpt_Journal, out no_cpt_journal);

            CptJournal.Load(Contexte, new ChampWhere[] { new ChampWhere("cpt_journal", "cpt_journal.no_cpt_journal = " + no_cpt_journal, "", "") });

            return CptJournal;
        }

        public override List<int> ListCheckData()
        {
            List<int> ListCode = new List<int>();

            if (GetCptJournalCodeJournal() == "") { ListCode.Add(1); } // Le code journal n'est pas renseigné
            if ((GetCptJournalNoMagasin() == null || (long)GetCptJournalNoMagasin() == 0) && (GetCptJournalNoSociete() == null || (long)GetCptJournalNoSociete() == 0)) { ListCode.Add(2); } // Le magasin n'est pas renseigné

            return ListCode;
        }

        private class Ref_CptJournal : RepMetier.TRefTable
        {
            public Ref_CptJournal() : base("cpt_journal")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine" });
                };
            }
        }
    }
}
