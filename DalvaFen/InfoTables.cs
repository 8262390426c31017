/*
 * Holds the table descriptions read from a database schema. GetShema picks a schema handler from
 * the connection type and lets it fill the collection and return sanity-check messages. It then
 * adds relations for views with BuildViewDep, sorts with TChampByRefSorter, and builds
 * ListeTable.TableRefGeneral from the result. Every exception, including the unsupported-connector
 * one, is wrapped in a logger.UEG_Exception. BuildViewDep links views and tables through columns
 * whose names start with "no_".
 */
using System;
using System.Collections.Generic;

namespace DalvaFen
{
    [Serializable()]
    public partial class InfoTables : TChamps<InfoTable>
    {
        /// <summary>
        /// Filled with the handler's messages by GetShema; stays empty otherwise.
        /// </summary>
        public String[] SanityChecks = new string[0];

        public static InfoTables GetShema(System.Data.IDbConnection Connection)
        {
            InfoTables output = new InfoTables();
            try
            {
                SchemaHandler.ISchemaHandler H = null;
                // Only Npgsql connections get a handler; any other type ends in the
                // NotSupportedException below.
                if (Connection is Npgsql.NpgsqlConnection) 
                    H = new SchemaHandler.Npgsql_Handler();

                if (H != null)
                {
                    output.SanityChecks = H.ComputeSchema(ref output, Connection);

                    // Runs before the sort and the reference generation, so both see the view
                    // relations it adds.
                    BuildViewDep(output);

                    output.Sort(new TChampByRefSorter());
                    ListeTable.TableRefGeneral = ListeTable.Generation(output);//Chargement des reference - essentiel que les tables soit trié le plus grand score en premier  sinon apparition de fausse liaison client / adresse
                }
                else
                    throw new NotSupportedException(LoadResources.LoadPack.Translate("GetSchema : connecteur SQL non supporté !"));
            }
            catch (Exception E) { throw new logger.UEG_Exception(E, 16777244); }
            return output;
        }

        /// <summary>
        /// NoAreUpLink makes the view point up to the table named in its no_ column. NoAreDownLink
        /// makes other tables sharing that column point up to the view.
        /// </summary>
        [Flags]
        enum TypeViewRelation
        {
            NoAreUpLink = 1,
            NoAreDownLink = 2,
        }
        /// <summary>
        /// Relation names use one running counter for the whole call, so every added relation gets
        /// a distinct view_dynkey_ name.
        /// </summary>
        private static void BuildViewDep(InfoTables Entities)
        {
            string[] ViewException = {"_view_artcode",
                                    "_view_artgencode",
                                    "_view_artdblcode",
                                    "_view_etiqmag",
                                    "_view_article_monnaie2",
                                    "_view_detcde_monnaie2",
                                    "_view_detmvt_monnaie2",
                                    "_view_dettra_monnaie2", };
            int ViewDynKey = 0;
            List<string> ViewExceptionList = new List<string>();
            ViewExceptionList.AddRange(ViewException);

            foreach (InfoTable curtable in Entities)
            {
                if (curtable.TypeTable == TypeTable.View)
                {
                    TypeViewRelation ViewFlag;

                    // The listed views and names starting with _view_u_ take NoAreDownLink, names
                    // starting with _view_ud_ take both flags, and every other view takes
                    // NoAreUpLink.
                    if (ViewExceptionList.Contains(curtable.Table.ToLower()) || curtable.Table.ToLower().StartsWith("_view_u_"))
                        ViewFlag = TypeViewRelation.NoAreDownLink;
                    else
                        ViewFlag = TypeViewRelation.NoAreUpLink;
                    if (curtable.Table.ToLower().StartsWith("_view_ud_"))
                        ViewFlag = TypeViewRelation.NoAreUpLink | TypeViewRelation.NoAreDownLink;

                    foreach (DescriptionChamp curFieldInfo in curtable.Champs)
                    {
                        // A failure on one column is swallowed, so the remaining columns and views
                        // are still processed.
                        try
                        {

                            if (curFieldInfo.Nom.StartsWith("no_"))
                            {
                                // For example, the column no_client names the table client.
                                String TableName = curFieldInfo.Nom.Replace("no_", "");
                                // Null when no table has that name; only the down-link step can
                                // then apply.
                                InfoTable FTable = Entities.ReturnObject(TableName);
                                if ((ViewFlag & TypeViewRelation.NoAreDownLink) == TypeViewRelation.NoAreDownLink)
                                {
                                    foreach (InfoTable curTableInfo in Entities)
                                    {
                                        // The view itself is skipped, and the break keeps only the
                                        // first column of each table with that name.
                                        if (curTableInfo.Table != curtable.Table)
                                        {
                                            foreach (DescriptionChamp curf in curTableInfo.Champs)
                                            {
                                                if (curf.Nom == curFieldInfo.Nom)
                                                {
                                                    DescriptionRelation P = new DescriptionRelation();
                                                    P.Name = "view_dynkey_" + ViewDynKey++;
                                                    P.ForeignTable = curtable.Table;
                                                    // ForeignIndex is the view's column and Index is the
                                                    // other table's column of the same name.
                                                    int no_idx = curtable.Champs.ReturnPos(curFieldInfo.Nom);

                                                    P.ForeignIndex = new int[] { no_idx };
                                                    int code_idx = curTableInfo.Champs.ReturnPos(curf.Nom);

                                                    P.Index = new int[] { code_idx };
                                                    curTableInfo.RelationMontante.Add(P);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Besides the view's own upward link, each other table with the
                                // same column gets a matching downward relation to the view.
                                if ((ViewFlag & TypeViewRelation.NoAreUpLink) == TypeViewRelation.NoAreUpLink && FTable != null)
                                {
                                    DescriptionRelation P = new DescriptionRelation();
                                    P.Name = "view_dynkey_" + ViewDynKey++;
                                    P.ForeignTable = TableName;


                                    int no_idx = FTable.Champs.ReturnPos(curFieldInfo.Nom);
                                    P.ForeignIndex = new int[] { no_idx };
                                    int code_idx = curtable.Champs.ReturnPos(curFieldInfo.Nom);

                                    P.Index = new int[] { code_idx };
                                    curtable.RelationMontante.Add(P);
                                    foreach (InfoTable curTableInfo in Entities)
                                    {
                                        if (curTableInfo.Table != curtable.Table)
                                        {
                                            foreach (DescriptionChamp curf in curTableInfo.Champs)
                                            {
                                                if (curf.Nom == curFieldInfo.Nom)
                                                {
                                                    DescriptionRelation T = new DescriptionRelation();
                                                    T.Name = "view_dynkey_" + ViewDynKey++;
                                                    T.ForeignTable = curtable.Table;


                                                    no_idx = curtable.Champs.ReturnPos(curFieldInfo.Nom);
                                                    T.ForeignIndex = new int[] { no_idx };
                                                    code_idx = curTableInfo.Champs.ReturnPos(curf.Nom);
                                                    T.Index = new int[] { code_idx };
                                                    curTableInfo.RelationDescendante.Add(T);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

    }
}
