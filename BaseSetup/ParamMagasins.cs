namespace BaseSetup
{
    /// <summary>
    /// Liste des magasins (Base de travail › Entités › Magasins, fenêtre de modification des choix
    /// de magasin) : code, nom, ville, pays, monnaie et société. ParamMagasinsc la reprend sur la
    /// vue des magasins de transfert.
    /// </summary>
    public class ParamMagasins : ParamListe
    {
        public ParamMagasins()
        {
            Decrit("magasin AS m LEFT JOIN pays AS p ON (p.no_pays = m.no_pays) LEFT JOIN monnaies AS s ON (s.no_monnaies = m.no_monnaies) LEFT JOIN societe AS o ON (o.no_societe = m.no_societe)",
                "m.no_magasin", "BaseSetup.ParamMagasinsModif, BaseSetup", "Fenêtre des magasins", "Gérer ici les magasins.", IOLicence.CSTRights.Params_WriteMagasin,
                "m.code_magasin", "Code", "m.nom", "Magasin", "m.ville", "Ville", "p.pays", "Pays", "s.nom", "Monnaie", "o.nom", "Société");
            NomDeSauveGarde = "magasin";
            Picture = "paramMagasin";
        }
    }
}
