/*
 * Finds the cheapest chain of foreign-key links between two tables of the schema and turns it into
 * a SQL LEFT JOIN clause. GetShortestPath converts table names to positions with ReturnPos and
 * runs a Dijkstra solver over those positions. The solver takes its neighbours from CheminsDispo
 * and its edge costs from PoidsEntreTables, and both of them consult IsAnException to bar certain
 * pairs. The resulting positions are mapped back to InfoTable objects. Results, including the null
 * for "no path", are cached per pair of names under a lock, and GetShortestLeftJoins builds its
 * text from GetShortestPath.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace DalvaFen
{
    public partial class InfoTables
    {
        /// <summary>
        /// Keyed by the names exactly as the caller passes them. A missing path is stored as null,
        /// so a repeated failing lookup skips the solver.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        Dictionary<ShortestPathKey, InfoTable[]> _ShortestPathsCache = new Dictionary<ShortestPathKey, InfoTable[]>();

        /// <summary>
        /// Compares lower-cased names. Some rules bar a table in both directions (adresses, pays),
        /// some bar one direction only (ligvte to facture, cp_param to critmod), and the two
        /// address views may only be paired with membre.
        /// </summary>
        bool IsAnException(int FromTable, int ToTable)
        {
            String One = this[FromTable].Table.ToLower();
            String Two = this[ToTable].Table.ToLower();
            if ((One == "fournisseur" && Two == "marque")
                    || (One == "marque" && Two == "fournisseur")
                    || (One == "_view_u_adresses_facturation" && Two != "membre")
                    || (Two == "_view_u_adresses_facturation" && One != "membre")
                    || (One == "_view_u_adresses_livraison" && Two != "membre")
                    || (Two == "_view_u_adresses_livraison" && One != "membre")
                    || (One == "adresses" || Two == "adresses")
                    || (One == "cp_param" && Two == "critmod")
                    || (One == "ligvte" && Two == "facture")
                    || (One == "pays" || Two == "pays"))
                return true;

            return false;
        }

        /// <summary>
        /// Each upward relation of the starting table yields the position of its foreign table,
        /// unless that pair is barred. A table reached by two relations is listed twice.
        /// </summary>
        IEnumerable<Int32> CheminsDispo(Int32 startingNode)
        {
            List<Int32> Output = new List<int>();

            int To;
            foreach (DescriptionRelation X in this[startingNode].RelationMontante)
            {
                To = ReturnPos(X.ForeignTable);
                if (!IsAnException(startingNode, To))
                    Output.Add(To);
            }
            return Output;
        }

        /// <summary>
        /// The first upward relation pointing to ToTable sets the cost: 1 if all of its local
        /// columns are NOT NULL, otherwise 10000. Three mandatory links cost 3 and so beat one
        /// nullable link. Int32.MaxValue marks a barred or absent link.
        /// </summary>
        Int32 PoidsEntreTables(Int32 FromTable, Int32 ToTable)
        {
            if (IsAnException(FromTable, ToTable))
                return Int32.MaxValue;

            bool isNotNull;
            foreach (DescriptionRelation X in this[FromTable].RelationMontante)
            {
                isNotNull = true;
                foreach (int Y in X.Index)
                {
                    if (!this[FromTable].Champs[Y].NotNull)
                    {
                        isNotNull = false;
                        break;
                    }
                }
                if (X.ForeignTable == this[ToTable].Table)
                {
                    if (isNotNull) return 1;
                    else return 10000;
                }
            }
            return Int32.MaxValue;

        }
     
        /// <summary>
        /// Relies on default value-type equality, which compares both string fields, so equal name
        /// pairs hit the same cache entry.
        /// </summary>
        struct ShortestPathKey
        {
            public String Source, Destination;
            public ShortestPathKey(String Source, String Destination)
            {
                this.Source = Source;
                this.Destination = Destination;
            }
        }
        /// <summary>
        /// Returns the tables from source to destination, an empty array when both names resolve to
        /// the same table, and null when no chain joins them.
        /// </summary>
        public InfoTable[] GetShortestPath(String TableSource, String TableDestination)
        {
            String Source = TableSource;
            String Destination = TableDestination;
            ShortestPathKey Key = new ShortestPathKey(Source, Destination);
            // The whole lookup and computation is held under the lock; Dictionary.Add throws on a
            // duplicate key, so two callers must not both compute and add the same pair.
            lock (this._ShortestPathsCache)
            {
                if (_ShortestPathsCache.ContainsKey(Key))
                    return _ShortestPathsCache[Key];


                Int32 IdxSource = ReturnPos(TableSource);
                Int32 IdxDestination = ReturnPos(TableDestination);

                // Unknown names throw before anything is cached, so every later call throws again.
                if (IdxSource < 0) throw new ArgumentException(LoadResources.LoadPack.StringFormat("Erreur, la table <{0}> n'existe pas dans le schéma", TableSource));
                if (IdxDestination < 0) throw new ArgumentException(LoadResources.LoadPack.StringFormat("Erreur, la table <{0}> n'existe pas dans le schéma", TableDestination));

                if (IdxSource == IdxDestination) return new InfoTable[0];


                // The nodes are the positions 0 to Count-1 of this collection.
                TemplateObjet.Graphs.Dijkstra Solver = new TemplateObjet.Graphs.Dijkstra(this.Count, PoidsEntreTables, CheminsDispo);

                if (!Solver.PathExists(IdxSource, IdxDestination))
                {
                    _ShortestPathsCache.Add(Key, null);
                    return null;
                }

                Int32[] Minimum_Path = Solver.GetMinimumPath(IdxSource, IdxDestination);

                InfoTable[] output = new InfoTable[Minimum_Path.Length];

                int n = 0;
                foreach (int No in Minimum_Path)
                    output[n++] = this[No];

                _ShortestPathsCache.Add(Key, output);

                return output;
            }
        }


        /// <summary>
        /// Retourne à partir de deux tables la meilleur chemin de jointure pour les relier entre elle
        /// </summary>
        /// <param name="TableSource"></param>
        /// <param name="TableDestination"></param>
        /// <returns></returns>
        public String GetShortestLeftJoins(String TableSource, String TableDestination)
        {
            // No path yields an empty string. For the same table, the path is empty and only the
            // source name is returned.
            InfoTable[] path = GetShortestPath(TableSource, TableDestination);
            if (path == null)
                return "";

            StringBuilder Output = new StringBuilder();
            // The caller's spelling of the source is written, not path[0].Table.
            Output.Append(TableSource);
            // The path starts with the source table itself, which is already written.
            for (int i = 1; i < path.Length; i++)
            {
                Output.Append(" LEFT JOIN ");
                Output.Append(path[i].Table);
                // USING takes the primary key column names of the joined table, so they must have
                // the same names in the table before it; a view has no key and takes the columns
                // of its link from the table before it.
                Output.Append(" USING (");

                int[] Colonnes = path[i].ClePrimaire.Index;
                if (Colonnes.Length == 0)
                    foreach (DescriptionRelation X in path[i - 1].RelationMontante)
                        if (X.ForeignTable == path[i].Table)
                        {
                            // ForeignIndex holds column positions in the joined table, which is
                            // why they are read through path[i].Champs below.
                            Colonnes = X.ForeignIndex;
                            break;
                        }
                StringBuilder JoinElement = new StringBuilder();
                foreach (int j in Colonnes)
                {
                    if (JoinElement.Length > 0)
                        JoinElement.Append(", ");
                    JoinElement.Append(path[i].Champs[j].Nom);
                }
                if(JoinElement.Length>0)
                    Output.Append(JoinElement);
                Output.Append(") ");
            }
            return Output.ToString();
        }
     
    }
}
