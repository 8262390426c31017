/*
 * Loads product descriptions from the critmod table, joined with its model, its four level tables
 * and the per-site labels of one shop, and turns them into display strings. CreateFromNo and
 * CreateFromNos build the SQL from GetSqlFields and hand it to a SQLDirectReader. Rows are
 * collected through the loadFromNo_DatasTraitment handler, which maps each row with
 * CreateFromDataReader. GetSqlFields and CreateFromDataReader share the alias_column naming, so
 * the aliases given to both must match for a row to be read. Fields are set only inside this
 * class, and ToString, ToString(string) and FormatCritere render an instance in different layouts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;
using System.Data;
using DalvaFen;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;

namespace InfosReaders
{
    public class InfosProduit
    {
        #region Properties
        /// <summary>
        /// Every string field starts as an empty string, which the rendering methods treat as
        /// absent; Empty returns an instance with these defaults.
        /// </summary>
        private string _NoCritmod = "";
        public string NoCritmod
        {
            get { return _NoCritmod; }
        }

        private string _CodeModele = "";
        public string CodeModele
        {
            get { return _CodeModele; }
        }

        private string _Niv1Libelle = "";
        public string Niv1Libelle
        {
            get { return _Niv1Libelle; }
        }

        private string _Niv2Libelle = "";
        public string Niv2Libelle
        {
            get { return _Niv2Libelle; }
        }

        private string _Niv3Libelle = "";
        public string Niv3Libelle
        {
            get { return _Niv3Libelle; }
        }

        private string _Niv4Libelle = "";
        public string Niv4Libelle
        {
            get { return _Niv4Libelle; }
        }

        private string _LibelleInternet = "";
        public string LibelleInternet
        {
            get { return _LibelleInternet; }
        }

        private string _NoSequencePhoto = "";
        public string NoSequencePhoto
        {
            get { return _NoSequencePhoto; }
        }

        private int _Encombrement = 0;
        public int Encombrement
        {
            get { return _Encombrement; }
        }

        #endregion

        #region ToString
        /// <summary>
        /// Joins the model code and each non-empty level label with single spaces; for example code
        /// AB12 with level 1 Rouge, level 3 Coton and display label Robe gives AB12 Rouge Coton
        /// Robe, levels 2 and 4 being skipped.
        /// </summary>
        public override string ToString()
        {
            StringBuilder Buffer = new StringBuilder();
            Buffer.Append(_CodeModele); 
            if(_Niv1Libelle!="") Buffer.Append(" " + _Niv1Libelle);
            if(_Niv2Libelle!="") Buffer.Append(" " + _Niv2Libelle);
            if(_Niv3Libelle!="") Buffer.Append(" " + _Niv3Libelle);
            if(_Niv4Libelle!="") Buffer.Append(" " + _Niv4Libelle);
            // The display label is appended after the last level label, separated by a space.
            if(_LibelleInternet!="") Buffer.Append(" " + _LibelleInternet);
            return Buffer.ToString();
        }

        /// <summary>
        /// Starts with the display label and adds each non-empty level label after Separateur,
        /// every part passed through FormatString.StylePrenom; the model code is left out, unlike
        /// the parameterless ToString.
        /// </summary>
        public string ToString(string Separateur)
        {
            StringBuilder Buffer = new StringBuilder();
            Buffer.Append(FormatString.StylePrenom(_LibelleInternet));
            if(_Niv1Libelle!="") { Buffer.Append(Separateur);Buffer.Append(FormatString.StylePrenom( _Niv1Libelle)); }
            if(_Niv2Libelle!="") { Buffer.Append(Separateur);Buffer.Append(FormatString.StylePrenom(_Niv2Libelle)); }
            if(_Niv3Libelle!="") { Buffer.Append(Separateur);Buffer.Append(FormatString.StylePrenom(_Niv3Libelle)); }
            if(_Niv4Libelle!="") { Buffer.Append(Separateur);Buffer.Append(FormatString.StylePrenom(_Niv4Libelle)); }
            return Buffer.ToString();
        }
        #endregion

        #region Identification
        /// <summary>
        /// Builds a new default instance on each read, so two reads never return the same object.
        /// </summary>
        public static InfosProduit Empty
        {
            get
            {
                return new InfosProduit();
            }
        }

        /// <summary>
        /// Private so that instances only come from Empty or CreateFromDataReader.
        /// </summary>
        private InfosProduit()
        {
            
        }
        /// <summary>
        /// Génère la liste des champs
        /// </summary>
        /// <param name="sicrit_alias">Joindre avec la table 'si_critmod'</param>
        /// <param name="simod_alias">Joindre avec la table 'si_modele'</param>
        public static string GetSqlFields(string critmod_alias, string modele_alias, string niv1_alias, string niv2_alias, string niv3_alias, string niv4_alias, string sicrit_alias, string simod_alias)
        {
            // Every column is renamed alias_column, for example c.no_critmod AS c_no_critmod,
            // because six of the joined tables each expose a libelle column that would otherwise
            // clash; CreateFromDataReader reads the columns back by these same names.
            return string.Format(@"{0}.no_critmod AS {0}_no_critmod, {0}.no_sequencephoto AS {0}_no_sequencephoto, {2}.libelle AS {2}_libelle,{3}.libelle AS {3}_libelle,{4}.libelle AS {4}_libelle,{5}.libelle AS {5}_libelle,{0}.libelle AS {0}_libelle,{1}.libelle AS {1}_libelle,{6}.libelle AS {6}_libelle,{7}.libelle AS {7}_libelle,{1}.code_modele AS {1}_code_modele, {1}.encombrement AS {1}_encombrement", critmod_alias, modele_alias, niv1_alias, niv2_alias, niv3_alias, niv4_alias, sicrit_alias, simod_alias);
        }
        
        /// <summary>
        /// Chargement d'un enregistrement suivant son No (dans la base 'critmod') et le No de la boutique spécifiée
        /// </summary>
        public static InfosProduit CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoSite, string No)
        {
            // Parameter order differs from CreateFromNos, which takes NoSite before SqlPool;
            // returns null when the number matches no row and the first row otherwise.
            InfosProduit[] Items = InfosProduit.CreateFromNos(LoadingTraitment, NoSite, SqlPool, No);
            if (Items.Length < 1)
                return null;
            else
                return Items[0];
        }

        /// <summary>
        /// Chargement d'un ensemble d'enregistrements suivant leur No (dans la base 'critmod') et le No de la boutique spécifiée
        /// </summary>
        public static InfosProduit[] CreateFromNos(ProgressTraitment LoadingTraitment, string NoSite, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            // Only the one given site is put into the IN list used by both site joins.
            string SiteIN = StringSQL.GenerationIN(new string[] { NoSite });
            // The site tables are LEFT JOINed so a product with no site-specific label still
            // returns a row, with NULL site label columns that CreateFromDataReader replaces by
            // the generic label.
            SQLDirectReader Reader = new SQLDirectReader(SqlPool, @"SELECT " + GetSqlFields("c", "m", "n1", "n2", "n3", "n4", "sicrit", "simod") + @"
            FROM critmod AS c
            LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) 
            LEFT JOIN niveau1 AS n1 ON (c.no_niveau1 = n1.no_niveau1) 
            LEFT JOIN niveau2 AS n2 ON (c.no_niveau2 = n2.no_niveau2) 
            LEFT JOIN niveau3 AS n3 ON (c.no_niveau3 = n3.no_niveau3) 
            LEFT JOIN niveau4 AS n4 ON (c.no_niveau4 = n4.no_niveau4) 
            LEFT JOIN si_critmod AS sicrit ON (sicrit.no_critmod = c.no_critmod AND sicrit.no_si_site IN (" + SiteIN + @")) 
            LEFT JOIN si_modele AS simod ON (simod.no_modele = c.no_modele AND simod.no_si_site IN (" + SiteIN + @"))
            WHERE c.no_critmod IN (" + StringSQL.GenerationIN(Nos) + ")");

            List<InfosProduit> Items = new List<InfosProduit>();

            // The result list travels to the static handler through ContextData, and the handler
            // is attached before Execute so that rows read during it are collected.
            Reader.ContextData = Items;
            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);

            Reader.Execute(LoadingTraitment);

            return Items.ToArray();
        }

        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosProduit> Items = (List<InfosProduit>)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // Uses the same aliases as the SELECT built in CreateFromNos; changing one without
                // the other makes GetOrdinal miss the column.
                Items.Add(CreateFromDataReader("c", "m", "n1", "n2", "n3", "n4", "sicrit", "simod", SqlDataResult.DataReader));
            }
        }

        public static InfosProduit CreateFromDataReader(
            string alias_critmod,
            string alias_modele,
            string alias_niv1,
            string alias_niv2,
            string alias_niv3,
            string alias_niv4,
            string sicrit_alias,
            string simod_alias,
            IDataReader DataReader)
        {
            InfosProduit Item = new InfosProduit();

            Item._NoCritmod = DataReader.GetString(DataReader.GetOrdinal(alias_critmod + "_no_critmod"));
            Item._NoSequencePhoto = DataReader.GetString(DataReader.GetOrdinal(alias_critmod + "_no_sequencephoto"));
            Item._CodeModele = DataReader.GetString(DataReader.GetOrdinal(alias_modele + "_code_modele"));
            Item._Niv1Libelle = DataReader.GetString(DataReader.GetOrdinal(alias_niv1 + "_libelle"));
            Item._Niv2Libelle = DataReader.GetString(DataReader.GetOrdinal(alias_niv2 + "_libelle"));
            Item._Niv3Libelle = DataReader.GetString(DataReader.GetOrdinal(alias_niv3 + "_libelle"));
            Item._Niv4Libelle = DataReader.GetString(DataReader.GetOrdinal(alias_niv4 + "_libelle"));
            Item._Encombrement = DataReader.GetInt32(DataReader.GetOrdinal(alias_modele + "_encombrement"));
            // The site-specific criterion label wins when it is neither NULL nor empty; otherwise
            // the generic critmod label is used.
            string lib1 = DataReader.IsDBNull(DataReader.GetOrdinal(sicrit_alias + "_libelle")) ? "" : DataReader.GetString(DataReader.GetOrdinal(sicrit_alias + "_libelle"));
            if (lib1 == "") lib1 = DataReader.GetString(DataReader.GetOrdinal(alias_critmod + "_libelle"));
            // Same fallback for the model label: the site-specific one if present and non-empty,
            // else the generic modele label.
            string lib2 = DataReader.IsDBNull(DataReader.GetOrdinal(simod_alias + "_libelle")) ? "" : DataReader.GetString(DataReader.GetOrdinal(simod_alias + "_libelle"));
            if (lib2 == "") lib2 = DataReader.GetString(DataReader.GetOrdinal(alias_modele + "_libelle"));
            // The model label comes before the criterion label and Trim drops the joining space
            // when one is empty; for example no site model label, generic model label Robe and
            // site criterion label Longue give Robe Longue.
            Item._LibelleInternet = (lib2 + " " + lib1).Trim();

            return Item;
        }
        #endregion

        /// <summary>
        /// Formate l'affichage du produit suivant les choix de l'utilisateur
        /// </summary>
        public string FormatCritere(IParamsValues UserParams)
        {
            // Each of the four levels is included, in order 1 to 4, when its behaviour setting
            // equals Comportements.Show or Comportements.Active, each followed by a comma and a
            // space.
            StringBuilder Buffer = new StringBuilder();
            if (UserParams.Comportement.UNiveau1 == (int)Comportements.Show ||
                UserParams.Comportement.UNiveau1 == (int)Comportements.Active)
            {
                Buffer.AppendFormat("{0}, ", Niv1Libelle);
            }
            if (UserParams.Comportement.UNiveau2 == (int)Comportements.Show ||
               UserParams.Comportement.UNiveau2 == (int)Comportements.Active)
            {
                Buffer.AppendFormat("{0}, ", Niv2Libelle);
            }
            if (UserParams.Comportement.UNiveau3 == (int)Comportements.Show ||
               UserParams.Comportement.UNiveau3 == (int)Comportements.Active)
            {
                Buffer.AppendFormat("{0}, ", Niv3Libelle);
            }
            if (UserParams.Comportement.UNiveau4 == (int)Comportements.Show ||
               UserParams.Comportement.UNiveau4 == (int)Comportements.Active)
            {
                Buffer.AppendFormat("{0}, ", Niv4Libelle);
            }
            // TrimEnd removes the final space and then one trailing comma is cut; for example
            // levels 1 and 3 shown with Rouge and Coton give Rouge, Coton, and then Rouge, Coton.
            // With no level shown the result is an empty string.
            string Trim = Buffer.ToString().TrimEnd();
            if (Trim.EndsWith(","))
                Trim = Trim.Substring(0, Trim.Length - 1);
            return Trim;
        }
    }
}
