using System;
using System.Data;
using TemplateObjet;
using RepGestionSQL;
using InfosReaders;
using sydaZo.GestionCdes.Enums;
using sydaZo.Parametrage;

namespace sydaZo.GestionCdes
{
    /// <summary>
    /// Un site internet (table si_site) tel que les commandes clients le lisent : son magasin et sa
    /// caisse de vente, le profil du préparateur et le vendeur des ventes, ses options, sa
    /// configuration étendue (colonne params) et les modèles de ses mails (colonne mails_template).
    /// </summary>
    public class ConfigSiteInternet
    {
        private string _NoSite = "";
        private string _Nom = "";
        private int _Caisse = 0;
        private string _No_Profil_Preparateur = "";
        private string _No_Vendeur = "";
        private FlagsConfigSite _Options = 0;
        private InfosMagasin _Magasin = InfosMagasin.Empty;
        private ConfigSite _ExtendedConfig = new ConfigSite();
        private ParametrageMails _ParametreMails = new ParametrageMails();

        #region Accès

        public ConfigSiteInternet()
        {
        }

        /// <summary>
        /// Site vide (aucun numéro) : une nouvelle instance à chaque appel.
        /// </summary>
        public static ConfigSiteInternet Empty { get { return new ConfigSiteInternet(); } }

        public string NoSite { get { return _NoSite; } }
        public string Nom { get { return _Nom; } }
        /// <summary>Numéro de la caisse des ventes du site</summary>
        public int Caisse { get { return _Caisse; } }
        public string No_Profil_Preparateur { get { return _No_Profil_Preparateur; } }
        public string No_Vendeur { get { return _No_Vendeur; } }
        public FlagsConfigSite Options { get { return _Options; } }
        public InfosMagasin Magasin { get { return _Magasin; } }
        public ConfigSite ExtendedConfig { get { return _ExtendedConfig; } }
        public ParametrageMails ParametreMails { get { return _ParametreMails; } }

        #endregion

        #region Chargement

        /// <summary>
        /// Colonnes du site et de son magasin ; les mêmes alias doivent être passés à
        /// CreateFromDataReader et joints par l'appelant (magasin, pays, monnaie et société du
        /// magasin, pays de la société).
        /// </summary>
        public static string GetSqlFields(string site_alias, string magasin_alias, string pays_alias, string monnaies_alias, string societe_alias, string pays_soc_alias)
        {
            return string.Format("{0}.no_si_site AS {0}_no_si_site, {0}.libelle AS {0}_libelle, {0}.caisse AS {0}_caisse, {0}.no_profil AS {0}_no_profil, " +
                                 "{0}.no_vendeur AS {0}_no_vendeur, {0}.flags AS {0}_flags, {0}.params AS {0}_params, {0}.mails_template AS {0}_mails_template, ", site_alias)
                + InfosMagasin.GetSqlFields(magasin_alias, pays_alias, monnaies_alias, societe_alias, pays_soc_alias);
        }

        /// <summary>
        /// Le site de ce numéro, null s'il n'existe pas.
        /// </summary>
        public static ConfigSiteInternet CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            // Tous les sites sont lus et celui demandé est retenu : la requête ne porte aucune valeur.
            SQLDirectReader Reader = new SQLDirectReader(SqlPool,
                "SELECT " + GetSqlFields("sic", "sicmag", "sicpays", "sicmon", "sicsoc", "sicsocpays") +
                " FROM si_site AS sic " +
                "LEFT JOIN magasin AS sicmag ON (sicmag.no_magasin = sic.no_magasin) " +
                "LEFT JOIN monnaies AS sicmon ON (sicmon.no_monnaies = sicmag.no_monnaies) " +
                "LEFT JOIN pays AS sicpays ON (sicpays.no_pays = sicmag.no_pays) " +
                "LEFT JOIN societe AS sicsoc ON (sicsoc.no_societe = sicmag.no_societe) " +
                "LEFT JOIN pays AS sicsocpays ON (sicsocpays.no_pays = sicsoc.no_pays)");
            ConfigSiteInternet Result = null;
            Reader.DatasTraitment += delegate(SQLDirectReader Source, SQLReaderResult SqlDataResult)
            {
                InfosReaderAntiDoubleInstance AntiDouble = new InfosReaderAntiDoubleInstance();
                while (SqlDataResult.DataReader.Read())
                {
                    Source.CancelCheck();
                    if (_Texte(SqlDataResult.DataReader, "sic_no_si_site") == No)
                        Result = CreateFromDataReader("sic", "sicmag", "sicpays", "sicmon", "sicsoc", "sicsocpays", SqlDataResult.DataReader, AntiDouble);
                }
            };
            Reader.Execute(LoadingTraitment);
            return Result;
        }

        public static ConfigSiteInternet CreateFromDataReader(string site_alias, string magasin_alias, string pays_alias, string monnaies_alias, string societe_alias, string pays_soc_alias,
                                                              IDataReader DataReader, InfosReaderAntiDoubleInstance AntiDouble)
        {
            ConfigSiteInternet Result = new ConfigSiteInternet();
            Result._NoSite = _Texte(DataReader, site_alias + "_no_si_site");
            Result._Nom = _Texte(DataReader, site_alias + "_libelle");
            Result._Caisse = DataReader.GetInt32(DataReader.GetOrdinal(site_alias + "_caisse"));
            Result._No_Profil_Preparateur = _Texte(DataReader, site_alias + "_no_profil");
            Result._No_Vendeur = _Texte(DataReader, site_alias + "_no_vendeur");
            Result._Options = (FlagsConfigSite)DataReader.GetInt32(DataReader.GetOrdinal(site_alias + "_flags"));

            // Une configuration absente ou illisible laisse celle par défaut.
            string Params = _Texte(DataReader, site_alias + "_params");
            if (Params != "")
                Result._ExtendedConfig = SerializableXml<ConfigSite>.LoadFromXML(Params) ?? new ConfigSite();
            string Mails = _Texte(DataReader, site_alias + "_mails_template");
            if (Mails != "")
                Result._ParametreMails = SerializableXml<ParametrageMails>.LoadFromXML(Mails) ?? new ParametrageMails();

            Result._Magasin = InfosMagasin.CreateFromDataReader(magasin_alias, pays_alias, monnaies_alias, societe_alias, pays_soc_alias, DataReader, AntiDouble);
            return Result;
        }

        /// <summary>Une colonne nulle est lue comme une chaîne vide</summary>
        private static string _Texte(IDataReader DataReader, string Colonne)
        {
            int i = DataReader.GetOrdinal(Colonne);
            return DataReader.IsDBNull(i) ? "" : DataReader.GetString(i);
        }

        #endregion
    }
}
