/*
 * Loads size labels from the libtaille table by number and renders them in upper case.
 * CreateFromNos builds the query from GetSqlFields and runs it through a SQLDirectReader whose
 * handler maps each row with CreateFromDataReader into the list passed as ContextData;
 * CreateFromNo returns the first result or null when nothing matches.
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
    public class InfosTaille : IInfosReader
    {
        #region Properties
        private string _NoLibTaille = "";
        public string NoLibTaille
        {
            get { return _NoLibTaille; }
        }

        private string _Libelle = "";
        public string Libelle
        {
            get { return _Libelle; }
        }
        #endregion

        #region Identification
        public static InfosTaille Empty
        {
            get
            {
                // A new instance with an empty number and label is returned on each read.
                return new InfosTaille();
            }
        }

        /// <summary>
        /// Private so that instances only come from Empty or CreateFromDataReader.
        /// </summary>
        private InfosTaille()
        {

        }
        /// <summary>
        /// Génère la liste des champs
        /// </summary>
        public static string GetSqlFields(string libtaille_alias)
        {
            // Columns are renamed alias_column, for example lt.libelle AS lt_libelle, matching the
            // names CreateFromDataReader looks up.
            return string.Format("{0}.no_libtaille AS {0}_no_libtaille, {0}.libelle AS {0}_libelle", libtaille_alias);
        }

        /// <summary>
        /// Chargement d'un enregistrement suivant son No (dans la base 'libtaille')
        /// </summary>
        public static InfosTaille CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            InfosTaille[] Items = InfosTaille.CreateFromNos(LoadingTraitment, SqlPool, No);
            if (Items.Length < 1)
                return null;
            else
                return Items[0];
        }

        /// <summary>
        /// Chargement d'un ensemble d'enregistrements suivant leur No (dans la base 'libtaille')
        /// </summary>
        public static InfosTaille[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            SQLDirectReader Reader = new SQLDirectReader(SqlPool, @"SELECT " + GetSqlFields("lt") + @"
            FROM libtaille AS lt
            WHERE lt.no_libtaille IN (" + StringSQL.GenerationIN(Nos) + ")");

            List<InfosTaille> Items = new List<InfosTaille>();

            // The handler must be attached before Execute so that rows read during it land in this
            // list.
            Reader.ContextData = Items;
            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);

            Reader.Execute(LoadingTraitment);

            return Items.ToArray();
        }

        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosTaille> Items = (List<InfosTaille>)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // The alias lt here must match the one given to GetSqlFields in CreateFromNos.
                Items.Add(CreateFromDataReader("lt", SqlDataResult.DataReader));
            }
        }

        public static InfosTaille CreateFromDataReader(
            string alias,
            IDataReader DataReader)
        {
            InfosTaille Item = new InfosTaille();

            Item._NoLibTaille = DataReader.GetString(DataReader.GetOrdinal(alias + "_no_libtaille"));
            Item._Libelle = DataReader.GetString(DataReader.GetOrdinal(alias + "_libelle"));

            return Item;
        }
        #endregion

        #region IInfosReader Membres

        public string ToString(IParamsValues UserParam)
        {
            // UserParam is not used; ToUpper follows the current culture, so a label xl gives XL.
            return _Libelle.ToUpper();
        }

        #endregion
    }
}
