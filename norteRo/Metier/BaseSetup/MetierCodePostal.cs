using System;
using System.Collections.Generic;
using logger;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using LoadResources;

namespace norteRo.Metier.BaseSetup
{
    public class MetierCodePostal : RepMetier.CMetier
    { 
        private RepMetier.TClassTable _CodePostal = null;

        public MetierCodePostal()
        {
            TransactionClient = false;

            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous; // l'execution des taches du rep JIT sont terminées
        }

        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _CodePostal = new RepMetier.TClassTable(Parent, new Ref_CodePostal(), ContexteCMetier);

            return new RepMetier.TClassTable[] { _CodePostal };
        }
        
        /*#########################################
         ############## GET DONNEES ###############
         ##########################################*/
        public bool GetCodePostalBureau() { return (string)(_CodePostal["bureau"]) == "1"; }
        public string GetCodePostalLieudit() { return (string)(_CodePostal["lieudit"]); }
        public object GetCodePostalLatitude() { return _CodePostal["lat"]; }
        public object GetCodePostalLongitude() { return _CodePostal["lng"]; }
        public string GetCodePostalCodePostal() { return (string)(_CodePostal["code_poste"]); }
        public string GetCodePostalVille() { return (string)(_CodePostal["ville"]); }
        public long GetCodePostalNoPays() { return (long)(_CodePostal["no_pays"] ?? 0L); }

        /*#########################################
         ############## SET DONNEES ###############
         ##########################################*/
        public void SetCodePostalBureau(bool Bureau) { if (Bureau) _CodePostal["bureau"] = "1"; else _CodePostal["bureau"] = "0"; }
        public void SetCodePostalLieudit(string Lieudit) { _CodePostal["lieudit"] = Lieudit.Trim().ToLower(); }
        public void SetCodePostalLongitude(object Longitude) { if (Longitude == null || Longitude is decimal) _CodePostal["lng"] = Longitude; else throw new UEG_Exception(16777378, new object[] { LoadPack.Translate("La valeur de Longitude ne peut être qu'un decimal ou null") }); }
        public void SetCodePostalLatitude(object Latitude) { if (Latitude == null || Latitude is decimal) _CodePostal["lat"] = Latitude; else throw new UEG_Exception(16777378, new object[] { LoadPack.Translate("La valeur de Latitude ne peut être qu'un decimal ou null") }); }
        public void SetCodePostalCodePostal(string Code_Postal) { _CodePostal["code_poste"] = Code_Postal.Trim().ToLower(); }
        public void SetCodePostalVille(string Ville) { _CodePostal["ville"] = Ville.Trim().ToLower(); }
        public void SetCodePostalNoPays(long No_Pays) { _CodePostal["no_pays"] = No_Pays; }

        public bool IsLatitude() { return _CodePostal["lat"] != null; }
        public bool IsLongitude() { return _CodePostal["lng"] != null; }

        public static MetierCodePostal LoadFromCodePostal(ContexteMetier Contexte, string No_Code_Postal)
        {
            MetierCodePostal code_postal = new MetierCodePostal();

            long no_code_postal;
            long.TryParse(No_Code_Postal, out no_code_postal);

            code_postal.Load(Contexte, new ChampWhere[] { new ChampWhere("code_postal", "code_postal.no_code_postal = " + no_code_postal, "", "") });

            return code_postal;
        }

        public override List<int> ListCheckData()
        {
            List<int> ListCode = new List<int>();

            if (GetCodePostalVille() == "") { ListCode.Add(1); } // Nom de la ville vide
            if (GetCodePostalCodePostal() == "") { ListCode.Add(2); } // Nom du code postal vide
            if (GetCodePostalNoPays() == 0) { ListCode.Add(3); } // pays invalide
            if (IsLatitude() && ((decimal)GetCodePostalLatitude() < -90 || (decimal)GetCodePostalLatitude() > 90)) { ListCode.Add(4); } // latitude Invalide
            if (IsLongitude() && ((decimal)GetCodePostalLongitude() < -180 || (decimal)GetCodePostalLongitude() > 180)) { ListCode.Add(5); } // longitude Invalide

            return ListCode;
        }

        private class Ref_CodePostal : RepMetier.TRefTable
        {
            public Ref_CodePostal() : base("code_postal")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine" });
                };
            }
        }
    }
}
