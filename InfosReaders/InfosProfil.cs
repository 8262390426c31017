/*
 * Loads user profiles from the profil table by number and renders them as a styled user name.
 * CreateFromNos builds the query from GetSqlFields and runs it through a SQLDirectReader whose
 * handler maps each row with CreateFromDataReader into the list passed as ContextData;
 * CreateFromNo returns the first result or null. CreateFromDataReader can also read a profile
 * embedded in another query through its alias, returning a default instance when the profile
 * number column is NULL.
 */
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
    public class InfosProfil : IInfosReader
    {
        #region Properties
        private string _NoProfil = "";
        public string NoProfil
        {
            get { return _NoProfil; }
        }

        private string _Username = "";
        public string Username
        {
            get { return _Username; }
        }

        private bool _IsProfilGroup = false;
        public bool IsGroupProfil
        {
            get { return _IsProfilGroup; }
        }
        #endregion

        #region Identification
        public static InfosProfil Empty
        {
            get
            {
                return new InfosProfil();
            }
        }

        private InfosProfil()
        {

        }
        /// <summary>
        /// Génère la liste des champs
        /// </summary>
        public static string GetSqlFields(string profil_alias)
        {
            // Columns are renamed alias_column so CreateFromDataReader can find them by name when
            // several tables share one result.
            return string.Format("{0}.no_profil AS {0}_no_profil, {0}.utilisateur AS {0}_utilisateur, {0}.flag AS {0}_flag", profil_alias);
        }

        /// <summary>
        /// Chargement d'un enregistrement suivant son No (dans la base 'profil')
        /// </summary>
        public static InfosProfil CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            InfosProfil[] Items = InfosProfil.CreateFromNos(LoadingTraitment, SqlPool, No);
            // Returns null when the number matches no profile, else the first one read.
            if (Items.Length < 1)
                return null;
            else
                return Items[0];
        }

        /// <summary>
        /// Chargement d'un ensemble d'enregistrements suivant leur No (dans la base 'profil')
        /// </summary>
        public static InfosProfil[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            SQLDirectReader Reader = new SQLDirectReader(SqlPool, @"SELECT " + GetSqlFields("pr") + @"
            FROM profil AS pr
            WHERE no_profil IN (" + StringSQL.GenerationIN(Nos) + ")");

            List<InfosProfil> Items = new List<InfosProfil>();

            // The handler is attached before Execute and fills the list passed through
            // ContextData; the array is taken after Execute.
            Reader.ContextData = Items;
            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);

            Reader.Execute(LoadingTraitment);

            return Items.ToArray();
        }

        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosProfil> Items = (List<InfosProfil>)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Items.Add(CreateFromDataReader("pr", SqlDataResult.DataReader));
            }
        }

        public static InfosProfil CreateFromDataReader(
            string alias,
            IDataReader DataReader)
        {
            InfosProfil Item = new InfosProfil();
            // Sans profil (jointure vide), Empty.
            if (DataReader.IsDBNull(DataReader.GetOrdinal(alias + "_no_profil"))) return Item;

            Item._NoProfil = DataReader.GetString(DataReader.GetOrdinal(alias + "_no_profil"));
            Item._Username = DataReader.GetString(DataReader.GetOrdinal(alias + "_utilisateur"));
            // Only bit 0 of flag decides the group status: flag 5 (binary 101) gives true, flag 4
            // (binary 100) gives false.
            Item._IsProfilGroup = (DataReader.GetInt32(DataReader.GetOrdinal(alias + "_flag")) & 1) > 0;

            return Item;
        }
        #endregion

        #region IInfosReader Membres

        public string ToString(IParamsValues UserParam)
        {
            // UserParam is not used; the result is the user name passed through
            // FormatString.StylePrenom, which for a default instance is an empty user name.
            return FormatString.StylePrenom(_Username);
        }

        #endregion
    }
}
