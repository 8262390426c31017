/*
 * Key checks that read named fields and return false as soon as one disallowing condition is met,
 * and true otherwise.
 */
namespace RepGestionBase.ControlCle
{
    public class K_Ean_Type : ControleurCle
    {
        public K_Ean_Type(RepGestionBase.Replication.Fields Fields) : base(Fields)
        {
        }

        public override bool Verifie()
        {
            string Type_EAN = RetourneValeur("type");

            // For example, a type of "10" gives false, while "13" or a missing type ("%nil%")
            // gives true.
            if (Type_EAN == "10")
                return false;
            else
                return true;
        }
    }

    public class K_Magasin_Lien_Rfs : ControleurCle
    {
        public K_Magasin_Lien_Rfs(RepGestionBase.Replication.Fields Fields) : base(Fields)
        {
        }

        public override bool Verifie()
        {
            string No_reffourn = RetourneValeur("no_sous_famille");

            // True only when no_sous_famille has no value.
            if (No_reffourn != "%nil%")
                return false;
            else
                return true;
        }
    }

    /// <summary>
    /// Reuses the inherited check unchanged.
    /// </summary>
    public class K_Societe_Lien_Rfs : K_Magasin_Lien_Rfs
    {
        public K_Societe_Lien_Rfs(RepGestionBase.Replication.Fields Fields)
            : base(Fields)
        {
        }
    }

    public class K_Magasin_Lien : ControleurCle
    {
        public K_Magasin_Lien(RepGestionBase.Replication.Fields Fields) : base(Fields)
        {
        }

        public override bool Verifie()
        {
            string No_magasin = RetourneValeur("no_magasin");
            string No_familleclient = RetourneValeur("no_familleclient");
            string No_membre = RetourneValeur("no_membre");
            string No_reglement = RetourneValeur("no_reglement");
            string No_groupe_taxe = RetourneValeur("no_groupe_taxe");
            string Lien = RetourneValeur("lien");

            // True only when all five numbers are absent and lien is not "6". For example,
            // no_magasin "3" returns false at the first test, whatever the other fields hold.
            if (No_magasin != "%nil%")
                return false;
            else if (No_familleclient != "%nil%")
                return false;
            else if (No_membre != "%nil%")
                return false;
            else if (No_reglement != "%nil%")
                return false;
            else if (No_groupe_taxe != "%nil%")
                return false;
            else if (Lien == "6")
                return false;
            else return true;
        }
    }

    public class K_Societe_Lien : K_Magasin_Lien
    {
        public K_Societe_Lien(RepGestionBase.Replication.Fields Fields)
            : base(Fields)
        {
        }

        /// <summary>
        /// Same order of checks as the base class, with no_societe tested in place of no_magasin.
        /// </summary>
        override public bool Verifie()
        {
            string No_societe = RetourneValeur("no_societe");
            string No_familleclient = RetourneValeur("no_familleclient");
            string No_membre = RetourneValeur("no_membre");
            string No_reglement = RetourneValeur("no_reglement");
            string No_groupe_taxe = RetourneValeur("no_groupe_taxe");
            string Lien = RetourneValeur("lien");

            if (No_societe != "%nil%")
                return false;
            else if (No_familleclient != "%nil%")
                return false;
            else if (No_membre != "%nil%")
                return false;
            else if (No_reglement != "%nil%")
                return false;
            else if (No_groupe_taxe != "%nil%")
                return false;
            else if (Lien == "6")
                return false;
            else
                return true;
        }
    }
}
