/*
 * Publishes a critmod to a site: it inserts the missing site-level classification rows before the
 * row that this InstInsToUpdate writes. In Replicateur mode it requires no_critmod and no_si_site.
 * It reads the model's marque, rayon, famille, sous-famille, modele, categories and themes into a
 * _Data object, which is shared as ContextReturnData by two SQLDirectReader callbacks. A second
 * batch clears a create flag for each si_* row that already exists for the site, and an
 * InstructionInsert is added to InstrsParent for each one still missing. In every mode the
 * instructions in InstrsParent are written first, then the base write runs.
 */
using System;
using DalvaFen;
using TemplateObjet;
using RepGestionSQL;
using System.Xml.Serialization;
using LoadResources;
using System.Collections.Generic;
using System.Data;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Publication d'une critere modèle à travers le gateway
    /// </summary>
    public class InstPublishCritmod : InstInsToUpdate
    {
        /// <summary>
        /// Shared between both reader passes through ContextReturnData. The create flags start true
        /// and mean "insert unless a row is found".
        /// </summary>
        private class _Data
        {
            public string no_sous_famille = "";
            public string no_famille = "";
            public string no_rayon = "";
            public string no_marque = "";
            public string no_categorie1 = "";
            public string no_categorie2 = "";
            public string no_categorie3 = "";
            public string no_categorie4 = "";
            public string no_modele = "";
            /// <summary>
            /// Filled from query 1 and used to build the IN filter of the site-theme query.
            /// </summary>
            public List<string> no_themes = new List<string>();
            public bool create_sous_famille = true;
            public bool create_famille = true;
            public bool create_rayon = true;
            public bool create_marque = true;
            public bool create_categorie1 = true;
            public bool create_categorie2 = true;
            public bool create_categorie3 = true;
            public bool create_categorie4 = true;
            public bool create_modele = true;
            /// <summary>
            /// Starts as a copy of no_themes; themes already present for the site are removed from
            /// it, and each one left gets its own si_theme insert.
            /// </summary>
            public List<string> no_themes_to_create = new List<string>();
        }

        /// <summary>
        /// Liste des instructions qui doivent être exécutées sans référence à cette instruction père !
        /// </summary>
        [XmlArray("Insp"), XmlArrayItem("Inp")]
        public Instructions InstrsParent
        {
            // Getter only: XmlSerializer fills the existing list through its Add method, so the
            // built inserts travel in the XML as Insp/Inp elements.
            get { return _InstrsParent; }
        }
        private Instructions _InstrsParent = new Instructions();

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the instruction and its
        /// InstrsParent.
        /// </summary>
        public InstPublishCritmod()
            : base()
        {
        }

        public InstPublishCritmod(string table, params Field[] fields)
            : base(table, fields)
        {
        }

        public InstPublishCritmod(string table, Fields fields)
            : base(table, fields)
        {
        }

        // Échappe une valeur littérale avant de l'insérer dans une requête SQL
        private static string EscapeSql(string value)
        {
            // Doubles each quote, so O'Brien becomes O''Brien. A null value stays null, and
            // String.Format then puts an empty string into the query.
            return value == null ? null : value.Replace("'", "''");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            // Only this mode queries the database and builds new parent inserts. Each pass appends
            // to InstrsParent without clearing it, so a second Replicateur pass adds the inserts
            // again.
            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                string no_critmod = _Fields.ValeurChamp("no_critmod");
                string no_si_site = _Fields.ValeurChamp("no_si_site");

                // ValeurChamp results are checked for both null and empty, and either one stops
                // the write before any query is built.
                if (no_critmod == null || no_critmod == "") throw new ArgumentException(LoadPack.Translate("Le numéro de critère n'est pas renseigné !"), "no_critmod");
                if (no_si_site == null || no_si_site == "") throw new ArgumentException(LoadPack.Translate("Le numéro de site n'est pas renseigné !"), "no_si_site");

                string sql_critmod = EscapeSql(no_critmod);
                string sql_site = EscapeSql(no_si_site);

                // Query UIDs 0 and 1 select the branches in readInfos_DatasTraitment; UID 1 goes
                // to the theme branch through the else.
                SQLDirectReader read = new SQLDirectReader(Operation._SqlConnection, new SQLQuery[] { new SQLQuery(0,
                    "SELECT m.no_marque, f.no_rayon,rfs.no_famille,m.no_sous_famille, m.no_modele, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4 " +
                    "FROM critmod AS c " +
                    "LEFT JOIN modele as m ON (m.no_modele = c.no_modele) " +
                    "LEFT JOIN sous_famille AS rfs ON (rfs.no_sous_famille = m.no_sous_famille) " +
                    "LEFT JOIN famille AS f ON (f.no_famille = rfs.no_famille) " +
                    "WHERE c.no_critmod = '" + sql_critmod + "'"
                ), new SQLQuery(1,
                    "SELECT mt.no_theme " +
                    "FROM critmod AS c " +
                    "LEFT JOIN thememodele AS mt ON (mt.no_modele = c.no_modele) " +
                    "WHERE c.no_critmod = '" + sql_critmod + "'"
                ) });
                // The handler must be attached before Execute, because the results arrive only
                // through this event.
                read.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readInfos_DatasTraitment);

                _Data data = new _Data();
                read.ContextReturnData = data;
                read.Execute(Operation._OperationProgressTraitment);

                string no_theme_cond = "";
                // Example: themes T1 and T2 give the condition AND no_theme IN (T1, T2) as
                // StringSQL.GenerationIN formats it. With no theme, the condition is empty and
                // query 10 returns every si_theme of the site, which removes nothing because
                // no_themes_to_create is empty too.
                if (data.no_themes.Count > 0) no_theme_cond = String.Format("AND no_theme IN ({0})", StringSQL.GenerationIN(data.no_themes));

                // Each UID from 1 to 10 must match the case of the same number in
                // verifyExists_DatasTraitment, which clears the matching create flag.
                SQLDirectReader verify = new SQLDirectReader(Operation._SqlConnection, new SQLQuery[] { new SQLQuery(1,
                    String.Format("SELECT no_si_sous_famille FROM si_sous_famille WHERE no_si_site = '{0}' AND no_sous_famille = '{1}'", sql_site, EscapeSql(data.no_sous_famille))
                ), new SQLQuery(2,
                    String.Format("SELECT no_si_famille FROM si_famille WHERE no_si_site = '{0}' AND no_famille = '{1}'", sql_site, EscapeSql(data.no_famille))
                ), new SQLQuery(3,
                    String.Format("SELECT no_si_rayon FROM si_rayon WHERE no_si_site = '{0}' AND no_rayon = '{1}'", sql_site, EscapeSql(data.no_rayon))
                ), new SQLQuery(4,
                    String.Format("SELECT no_si_marque FROM si_marque WHERE no_si_site = '{0}' AND no_marque = '{1}'", sql_site, EscapeSql(data.no_marque))
                ), new SQLQuery(5,
                    String.Format("SELECT no_si_modele FROM si_modele WHERE no_si_site = '{0}' AND no_modele = '{1}'", sql_site, EscapeSql(data.no_modele))
                ), new SQLQuery(6,
                    String.Format("SELECT no_si_categorie1 FROM si_categorie1 WHERE no_si_site = '{0}' AND no_categorie1 = '{1}'", sql_site, EscapeSql(data.no_categorie1))
                ), new SQLQuery(7,
                    String.Format("SELECT no_si_categorie2 FROM si_categorie2 WHERE no_si_site = '{0}' AND no_categorie2 = '{1}'", sql_site, EscapeSql(data.no_categorie2))
                ), new SQLQuery(8,
                    String.Format("SELECT no_si_categorie3 FROM si_categorie3 WHERE no_si_site = '{0}' AND no_categorie3 = '{1}'", sql_site, EscapeSql(data.no_categorie3))
                ), new SQLQuery(9,
                    String.Format("SELECT no_si_categorie4 FROM si_categorie4 WHERE no_si_site = '{0}' AND no_categorie4 = '{1}'", sql_site, EscapeSql(data.no_categorie4))
                ), new SQLQuery(10,
                    String.Format("SELECT no_theme FROM si_theme WHERE no_si_site = '{0}' {1}", sql_site, no_theme_cond)
                ) });
                verify.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(verifyExists_DatasTraitment);
                verify.ContextReturnData = data;
                // Must run after the first reader, because these queries use the values it stored
                // in data.
                verify.Execute(Operation._OperationProgressTraitment);

                // Attention il faut créer les instructions "ancêtres" pour ne pas avoir comme parent cette instruction !

                if (data.create_sous_famille)
                    _InstrsParent.Add(new InstructionInsert("si_sous_famille", new Field("no_sous_famille", data.no_sous_famille), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                // The inserts go in this order: sous-famille, famille, rayon, modele, marque,
                // categories 1 to 4, then themes. Each one gets empty libelle and description
                // fields.
                if (data.create_famille)
                    _InstrsParent.Add(new InstructionInsert("si_famille", new Field("no_famille", data.no_famille), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                if (data.create_rayon)
                    _InstrsParent.Add(new InstructionInsert("si_rayon", new Field("no_rayon", data.no_rayon), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                if (data.create_modele)
                    _InstrsParent.Add(new InstructionInsert("si_modele", new Field("no_modele", data.no_modele), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                if (data.create_marque)
                    _InstrsParent.Add(new InstructionInsert("si_marque", new Field("no_marque", data.no_marque), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                if (data.create_categorie1)
                    _InstrsParent.Add(new InstructionInsert("si_categorie1", new Field("no_categorie1", data.no_categorie1), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                if (data.create_categorie2)
                    _InstrsParent.Add(new InstructionInsert("si_categorie2", new Field("no_categorie2", data.no_categorie2), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                if (data.create_categorie3)
                    _InstrsParent.Add(new InstructionInsert("si_categorie3", new Field("no_categorie3", data.no_categorie3), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                if (data.create_categorie4)
                    _InstrsParent.Add(new InstructionInsert("si_categorie4", new Field("no_categorie4", data.no_categorie4), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));

                // Example: no_themes holds T1 and T2, and si_theme already has T1 for the site, so
                // only T2 reaches this loop and produces one insert.
                foreach (string no_theme in data.no_themes_to_create)
                    _InstrsParent.Add(new InstructionInsert("si_theme", new Field("no_theme",  no_theme), new Field("no_si_site", no_si_site), new Field("libelle", ""), new Field("description", "")));
            }

            // This runs in every mode, so parent inserts that were built earlier or loaded from
            // XML are written before this instruction, into the same NoReturns.
            foreach (Instruction child in _InstrsParent)
            {
                child._WriteSql(Operation, Version, NoReturns);
            }

            base._WriteSql(Operation, Version, NoReturns);
        }

        /// <summary>
        /// Any returned row for UIDs 1 to 9 means the site row exists, so the flag is cleared; the
        /// column value itself is not read.
        /// </summary>
        private void verifyExists_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            _Data data = (_Data)Reader.ContextReturnData;
            while (SqlDataResult.DataReader.Read())
            {
                // Called for each row, so a cancelled operation stops even in the middle of a
                // result set.
                Reader.CancelCheck();
                switch (SqlDataResult.Query.UID)
                {
                    case 1:
                        data.create_sous_famille = false;
                        break;
                    case 2:
                        data.create_famille = false;
                        break;
                    case 3:
                        data.create_rayon = false;
                        break;
                    case 4:
                        data.create_marque = false;
                        break;
                    case 5:
                        data.create_modele = false;
                        break;
                    case 6:
                        data.create_categorie1 = false;
                        break;
                    case 7:
                        data.create_categorie2 = false;
                        break;
                    case 8:
                        data.create_categorie3 = false;
                        break;
                    case 9:
                        data.create_categorie4 = false;
                        break;
                    case 10:
                        // Removes one occurrence of each site theme from the to-create list; a
                        // theme that is not in the list is ignored.
                        if (data.no_themes_to_create.Contains(SqlDataResult.DataReader.GetString(0)))
                            data.no_themes_to_create.Remove(SqlDataResult.DataReader.GetString(0));
                        break;
                }
            }
        }

        private void readInfos_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            _Data data = (_Data)Reader.ContextReturnData;
            // If several rows come back, the last one wins. If there is none, every value stays
            // empty and every create flag stays true until the second pass.
            if (SqlDataResult.Query.UID == 0)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    data.no_marque = SqlDataResult.DataReader.GetString(0);
                    data.no_rayon = SqlDataResult.DataReader.GetString(1);
                    data.no_famille = SqlDataResult.DataReader.GetString(2);
                    data.no_sous_famille = SqlDataResult.DataReader.GetString(3);
                    data.no_modele = SqlDataResult.DataReader.GetString(4);
                    data.no_categorie1 = SqlDataResult.DataReader.GetString(5);
                    data.no_categorie2 = SqlDataResult.DataReader.GetString(6);
                    data.no_categorie3 = SqlDataResult.DataReader.GetString(7);
                    data.no_categorie4 = SqlDataResult.DataReader.GetString(8);
                }
            }
            else
            {
                // The lists are reset before they are filled, so a repeated pass does not keep
                // themes from an earlier read.
                data.no_themes_to_create.Clear();
                data.no_themes.Clear();
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    object oValue = SqlDataResult.DataReader.GetValue(0);
                    // The LEFT JOIN gives a NULL no_theme when the model has no theme; those rows
                    // and empty strings are skipped.
                    if (!(oValue is DBNull) && oValue != null)
                    {
                        string strValue = Convert.ToString(oValue);
                        if (strValue != null && strValue != "")
                        {
                            data.no_themes.Add(strValue);
                            data.no_themes_to_create.Add(strValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When ValeurChamp returns an empty string for libelle or for description, an empty field
        /// of that name is added to this instruction's fields before creation.
        /// </summary>
        protected override void AvantCreation()
        {
            string libelle = _Fields.ValeurChamp("libelle");
            if (libelle == "") { _Fields.Add(new Field("libelle", "")); }

            string description = _Fields.ValeurChamp("description");
            if (description == "") { _Fields.Add(new Field("description", "")); }
        }
    }
}
