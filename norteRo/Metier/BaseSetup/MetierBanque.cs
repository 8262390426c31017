/*
 * Wraps one row of the banque table in a CMetier. NewClass builds its single TClassTable, the Get
 * and Set methods read and write its columns by name, and LoadFromBanque fetches a row by number.
 * ListCheckData reports missing required values as numeric codes. Setters trim text, and also
 * lowercase the name, postal code and city, while the three address lines keep their case.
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
    public class MetierBanque : CMetier
    {
        /// <summary>
        /// The only table of this object, created by NewClass; every getter and setter dereferences
        /// it without a null check.
        /// </summary>
        TClassTable _Banque = null;
    
        public MetierBanque()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Banque = new TClassTable(Parent, new Ref_Banque(), ContexteCMetier);
            return new TClassTable[] { _Banque };
        }

        public string GetBanqueNom()
        {
            return (string)_Banque["nom"];
        }

        public string GetBanqueAdresse1()
        {
            return (string)_Banque["adresse1"];
        }

        public string GetBanqueAdresse2()
        {
            return (string)_Banque["adresse2"];
        }

        public string GetBanqueAdresse3()
        {
            return (string)_Banque["adresse3"];
        }

        public string GetBanqueCodePostal()
        {
            return (string)_Banque["code_postal"];
        }

        public string GetBanqueVille()
        {
            return (string)_Banque["ville"];
        }

        /// <summary>
        /// A null country number reads as 0.
        /// </summary>
        public long GetBanqueNoPays()
        {
            return (long)(_Banque["no_pays"] ?? 0L);
        }

        public void SetBanqueNom(string Nom)
        {
            // Stored trimmed and lowercased, e.g. "  Banque Centrale " becomes "banque centrale";
            // a null argument throws at Trim.
            _Banque["nom"] = Nom.Trim().ToLower();
        }

        public void SetBanqueAdresse1(string Adresse1)
        {
            _Banque["adresse1"] = Adresse1.Trim();
        }

        public void SetBanqueAdresse2(string Adresse2)
        {
            _Banque["adresse2"] = Adresse2.Trim();
        }

        public void SetBanqueAdresse3(string Adresse3)
        {
            _Banque["adresse3"] = Adresse3.Trim();
        }

        public void SetBanqueCodePostal(string Code_Postal)
        {
            _Banque["code_postal"] = Code_Postal.Trim().ToLower();
        }

        public void SetBanqueVille(string Ville)
        {
            _Banque["ville"] = Ville.Trim().ToLower();
        }

        public void SetBanqueNoPays(long No_Pays)
        {
            _Banque["no_pays"] = No_Pays;
        }

        public static MetierBanque LoadFromBanque(RepGestionBase.ContexteMetier Contexte, string No_Banque)
        {
            MetierBanque Metier = new MetierBanque();
            long Numero;
            // A failed parse leaves Numero at 0, so "abc" or an empty string loads with no_banque
            // = 0, while "42" gives the filter "banque.no_banque = 42". Only the parsed number,
            // formatted with the invariant culture, reaches the filter text.
            long.TryParse(No_Banque, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Numero);
            Metier.Load(Contexte, new ChampWhere("banque", "banque.no_banque = " + Numero.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            return Metier;
        }

        public override System.Collections.Generic.List<int> ListCheckData()
        {
            System.Collections.Generic.List<int> RetVal = new System.Collections.Generic.List<int>();

            // Code 0x01 marks an empty name; the test is against "", so a null name adds no code.
            // Code 0x02 marks a country number of 0, which also covers a null column through
            // GetBanqueNoPays.
            if (GetBanqueNom() == "")
                RetVal.Add(0x01);
            if (GetBanqueNoPays() == 0)
            {
                RetVal.Add(0x02);
            }
            return RetVal;
        }

        class Ref_Banque : TRefTable
        {
            public Ref_Banque()
                : base("banque")
            {
                // Each time this table is built, its quarantaine column is forced to
                // TypeRW.Lecture.
                EvConstruction += (sender, e) =>
                    {
                        e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
                    };
            }
        }
    }
}
