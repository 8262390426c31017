using System;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet.API;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Monnaie (table monnaies) lue avec sa parité en vigueur à la date Parites.Date_Ref.
    /// </summary>
    public class LMonnaies : TClassWrite
    {
        internal string _I_No_Monnaies = "";
        internal string _C_Nom = "";
        internal string _C_Symbole = "";

        internal LParites _Parites = new LParites();

        public string Nom { get { return _C_Nom; } }
        public string Symbole { get { return _C_Symbole; } }
        /// <summary>
        /// Parité de la monnaie ; poser Date_Ref avant la lecture.
        /// </summary>
        public LParites Parites { get { return _Parites; } }

        /// <summary>
        /// Lit la monnaie No_Monnaies avec sa parité à la date DateParite.
        /// </summary>
        public static LMonnaies CreateOnMonnaies(string No_Monnaies, DateTime DateParite, SQLDirectReader Source)
        {
            LMonnaies Monnaies = new LMonnaies();
            Monnaies.Traitment = Source;
            Monnaies.Parites.Date_Ref = DateParite;
            Monnaies.Read("monnaies.no_monnaies = CAST(@p0 AS int8)", No_Monnaies ?? "");
            return Monnaies;
        }

        /// <summary>
        /// Convertit Montant, exprimé dans la monnaie Monnaies, dans cette monnaie (en passant par
        /// la monnaie de référence), arrondi à Decimales chiffres.
        /// </summary>
        public decimal ToConvert(decimal Montant, LMonnaies Monnaies, int Decimales)
        {
            Parite parite = new Parite(Monnaies.Parites.Parite, Monnaies.Parites.Flag, Parites.Parite, Parites.Flag);
            return parite.Monnaie1ToMonnaie2(Montant, Decimales);
        }
    }

    /// <summary>
    /// Parité d'une monnaie (table parites) en vigueur à la date Date_Ref : celle dont la période
    /// [date_debut, date_fin] contient la date (date_fin vide = sans fin).
    /// </summary>
    public class LParites : TClassWrite
    {
        internal string _I_No_Parites = "";
        internal decimal _C_Parite = 1;
        internal int _C_Flag = (int)CalculParite.Multiplie;

        private DateTime _Date_Ref = DateTime.Now;

        public DateTime Date_Ref { get { return _Date_Ref; } set { _Date_Ref = value; } }
        public decimal Parite { get { return _C_Parite; } }
        /// <summary>Sens d'application de la parité (TemplateObjet.API.CalculParite).</summary>
        public int Flag { get { return _C_Flag; } }

        public override string SqlJoin(string TableLien, string No_Lien, ref int Cpt)
        {
            AddOn = string.Format("{0}.no_monnaies = {1}.no_monnaies AND {1}.date_debut <= {2} AND ({1}.date_fin IS NULL OR {1}.date_fin >= {2})",
                TableLien, GetAliasTable(), NomParametreDate());
            return base.SqlJoin(TableLien, No_Lien, ref Cpt);
        }

        /// <summary>La date de référence passe en paramètre de la requête qui porte la jointure.</summary>
        protected override void AjouteParametresJointure(System.Collections.Generic.Dictionary<string, object> Parametres)
        {
            Parametres[NomParametreDate()] = _Date_Ref;
            base.AjouteParametresJointure(Parametres);
        }

        private string NomParametreDate()
        {
            return "@" + GetAliasTable() + "_date_ref";
        }
    }
}
