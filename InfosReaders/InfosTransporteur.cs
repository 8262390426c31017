/*
 * Turns rows of si_transporteur into read-only carrier objects. GetSqlFields writes each column as
 * alias_column, and CreateFromDataReader reads those same names back, so a column added to one
 * must be added to the other with the same suffix. CreateFromNo joins the two: its delegate runs
 * inside SQLDirectReader.Execute, fills a local list, and the first row is returned. Null text
 * columns become empty strings. A null carrier number yields an object with the same content as
 * Empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionSQL;

namespace InfosReaders
{
    /// <summary>
    /// Sorte de transporteur d'un site (colonne si_transporteur.type_transporteur) : elle décide
    /// du mode de livraison annoncé aux services de commande.
    /// </summary>
    public enum TypeTransporteur
    {
        /// <summary>
        /// CreateFromDataReader casts the stored integer straight to this enum, so each member's
        /// number must stay as it is or existing rows change meaning.
        /// </summary>
        [Description("Point de retrait")]
        Point_Retrait = 0,
        [Description("HomeClick")]
        HomeClick = 1,
        [Description("ChronoShip")]
        ChronoShip = 2,
        [Description("Chronopost")]
        Chronopost = 3,
        [Description("GLS standard")]
        GLS_Standard = 4,
        [Description("Retrait au choix du client")]
        Choix_Client_Retrait = 5
    }

    /// <summary>
    /// Cette classe permet de réunir les informations d'un transporteur d'un site internet
    /// (table si_transporteur) : son nom, son site, sa sorte et la sous-famille de ses frais de
    /// port.
    /// </summary>
    public class InfosTransporteur
    {
        public string NoTransporteur { get { return _NoTransporteur; } }
        public string Nom { get { return _Nom; } }
        public string NoSite { get { return _NoSite; } }
        public string NoSousFamille { get { return _NoSousFamille; } }
        public TypeTransporteur TypeTransporteur { get { return _TypeTransporteur; } }

        /// <summary>
        /// Aucun transporteur : numéro vide.
        /// </summary>
        public static InfosTransporteur Empty
        {
            // Each read builds a new object, so two Empty values are never the same reference;
            // what marks one is its empty NoTransporteur.
            get { return new InfosTransporteur(); }
        }

        private string _NoTransporteur = "";
        private string _Nom = "";
        private string _NoSite = "";
        private string _NoSousFamille = "";
        /// <summary>
        /// Kept when the type column is null or when no carrier was joined.
        /// </summary>
        private TypeTransporteur _TypeTransporteur = TypeTransporteur.Point_Retrait;

        /// <summary>
        /// Private: instances come only from Empty, CreateFromNo and CreateFromDataReader, which
        /// set the fields directly.
        /// </summary>
        private InfosTransporteur()
        {
        }

        /// <summary>
        /// Colonnes du transporteur, chacune nommée "alias_colonne" comme CreateFromDataReader
        /// les lit.
        /// </summary>
        public static string GetSqlFields(string transporteur_alias)
        {
            // With alias "t", the name column comes out as "t.nom AS t_nom"; the suffixes here
            // must match those read in CreateFromDataReader.
            return string.Format("{0}.no_si_transporteur AS {0}_no_si_transporteur, {0}.nom AS {0}_nom, {0}.no_si_site AS {0}_no_si_site, {0}.no_sous_famille AS {0}_no_sous_famille, {0}.type_transporteur AS {0}_type_transporteur", transporteur_alias);
        }

        /// <summary>
        /// Retourne les informations du transporteur dont le no est passé en paramètre, ou null.
        /// </summary>
        public static InfosTransporteur CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            string Query = "SELECT " + GetSqlFields("t") + " FROM si_transporteur AS t WHERE t.no_si_transporteur = CAST(@p0 AS int8)";
            List<InfosTransporteur> L = new List<InfosTransporteur>();
            SQLDirectReader load = new SQLDirectReader(SqlPool);
            // The delegate runs only during load.Execute below, and it adds to L, which it
            // captures from this method.
            load.RawTraitement += delegate(SQLDirectReader Lecteur)
            {
                IDbCommand Command = Lecteur.CreateCommand(Query);
                try
                {
                    IDbDataParameter Parameter = Command.CreateParameter();
                    Parameter.ParameterName = "@p0";
                    Parameter.Value = No ?? "";
                    Command.Parameters.Add(Parameter);
                    using (IDataReader DataReader = Command.ExecuteReader())
                    {
                        while (DataReader.Read())
                        {
                            Lecteur.CancelCheck();
                            L.Add(CreateFromDataReader("t", DataReader));
                        }
                    }
                }
                finally
                {
                    // The finally closes and disposes the command even when reading throws.
                    Lecteur.CloseCommand(Command);
                    Command.Dispose();
                }
            };
            load.Execute(LoadingTraitment);
            // No matching row returns null, unlike CreateFromDataReader, which returns an empty
            // object; if several rows match, only the first is kept.
            if (L.Count < 1) return null;
            return L[0];
        }

        /// <summary>
        /// Retourne les informations du transporteur décrit par le DataReader ; sans transporteur
        /// (jointure vide), Empty.
        /// </summary>
        public static InfosTransporteur CreateFromDataReader(string transporteur_alias, IDataReader DataReader)
        {
            InfosTransporteur IT = new InfosTransporteur();
            int No = DataReader.GetOrdinal(transporteur_alias + "_no_si_transporteur");
            // A null number means the join found no carrier; the other columns are then not read.
            if (DataReader.IsDBNull(No))
                return IT;
            IT._NoTransporteur = Convert.ToString(DataReader.GetValue(No));
            IT._Nom = _Texte(DataReader, transporteur_alias + "_nom");
            IT._NoSite = _Texte(DataReader, transporteur_alias + "_no_si_site");
            IT._NoSousFamille = _Texte(DataReader, transporteur_alias + "_no_sous_famille");
            int Type = DataReader.GetOrdinal(transporteur_alias + "_type_transporteur");
            // A null type keeps Point_Retrait. The cast does no range check, so an integer such as
            // 9 is kept as an enum value with no name.
            if (!DataReader.IsDBNull(Type))
                IT._TypeTransporteur = (TypeTransporteur)Convert.ToInt32(DataReader.GetValue(Type));
            return IT;
        }

        private static string _Texte(IDataReader DataReader, string Colonne)
        {
            int i = DataReader.GetOrdinal(Colonne);
            // Shared by the text columns: a null becomes "", and any other value goes through
            // Convert.ToString, so a numeric column such as no_si_site comes back as its digits.
            return DataReader.IsDBNull(i) ? "" : Convert.ToString(DataReader.GetValue(i));
        }

        public override string ToString()
        {
            return FormatString.Style(_Nom);
        }
    }
}
