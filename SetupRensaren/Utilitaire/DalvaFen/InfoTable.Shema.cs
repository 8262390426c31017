/*
 * Reads a PostgreSQL schema into a list of table and view descriptions, adds derived relations for
 * views, and orders the tables by their dependencies. GetShema chooses a schema handler from the
 * connection type and lets it fill the collection. It keeps the handler's result in SanityChecks,
 * then runs BuildViewDep, which links views to tables through shared "no_" columns. Sort places
 * each referenced table before the tables that point to it, then sorts the collection with the
 * Trie comparer. IsAnException, CheminsDispo and PoidsEntreTables treat the upward relations as a
 * graph, skipping the table pairs listed in IsAnException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using SetupRensaren.Utilitaire.SchemaHandler;

using Npgsql;

namespace SetupRensaren.Utilitaire.DalvaFen {
	[Serializable]
	public class InfoTables : TChamps<InfoTable> {
		#region Methods

		/// <summary>
		/// Every failure, including an unsupported connector, is rethrown as an Exception with
		/// message "0x100001C" and the original exception as its inner exception.
		/// </summary>
		public static InfoTables GetShema(IDbConnection Connection) {
			InfoTables Result = new InfoTables();
			try {
				ISchemaHandler Handler = null;
				// Construction du schéma des tables & des contraintes
				if (Connection is NpgsqlConnection)
					Handler = new Npgsql_Handler();

				// Handler stays null for any connection that is not an NpgsqlConnection, which
				// leads to the NotSupportedException.
				if (Handler != null)
					Result.SanityChecks = Handler.ComputeSchema(ref Result, Connection);
				else
					throw new NotSupportedException("GetSchema : connecteur SQL non supporté !");

				// This must run after ComputeSchema, because view columns are matched by name
				// against every entity already loaded.
				BuildViewDep(Result);

			} catch (Exception err) {
                throw new Exception("0x100001C", err);
			}
			return Result;
		}

		/// <summary>
		/// A view column "no_xxx" refers to table "xxx". With a down-link, every other entity that
		/// has a column of the same name gets an upward relation to the view. With an up-link, the
		/// view gets an upward relation to "xxx", and each other entity with that column gets a
		/// downward relation to the view. Example: "_view_u_stock" with "no_article" is down-link
		/// only, so each entity that has "no_article" gains an upward relation to "_view_u_stock".
		/// </summary>
		private static void BuildViewDep(InfoTables Entities) {
			string[] special_views = new string[] {"_view_artcode", "_view_artgencode", "_view_artdblcode", "_view_etiqmag",
			                                      "_view_article_monnaie2", "_view_detcde_monnaie2", "_view_detmvt_monnaie2", "_view_dettra_monnaie2"};
			// Shared by every view in one call, so the generated names view_dynkey_0,
			// view_dynkey_1 and so on do not repeat within that call.
			int DynKeyIndex = 0;
			List<string> SpecialViewList = new List<string>();
			SpecialViewList.AddRange(special_views);
			foreach (InfoTable Entity in Entities) {
				TypeViewRelation ViewRelation;
				if (Entity.TypeTable == TypeTable.View) {
					if (SpecialViewList.Contains(Entity.Table.ToLower()) || Entity.Table.ToLower().StartsWith("_view_u_"))
						ViewRelation = TypeViewRelation.NoAreDownLink;
					else
						ViewRelation = TypeViewRelation.NoAreUpLink;
					// The "_view_ud_" prefix is not matched by "_view_u_" above, so it lands here
					// and sets both flags; both blocks below then run for such a view.
					if (Entity.Table.ToLower().StartsWith("_view_ud_"))
						ViewRelation = TypeViewRelation.NoAreUpLink | TypeViewRelation.NoAreDownLink;
					foreach (DescriptionChamp Field in Entity.Champs) {
						// An exception while handling one field abandons only that field; the loop
						// continues with the view's next field.
						try {
							if (Field.Nom.StartsWith("no_")) {
								// Replace removes every "no_" in the name, so "no_article" gives
								// "article".
								string FieldNameRef = Field.Nom.Replace("no_", "");
								InfoTable TargetRef = Entities.ReturnObject(FieldNameRef);
								if ((ViewRelation & TypeViewRelation.NoAreDownLink) == TypeViewRelation.NoAreDownLink)
									foreach (InfoTable Entity2 in Entities) {
										if (Entity2.Table != Entity.Table) {
											foreach (DescriptionChamp Field2 in Entity2.Champs) {
												if (Field2.Nom == Field.Nom) {
													DescriptionRelation NewDesc = new DescriptionRelation();
													NewDesc.Name = "view_dynkey_" + (DynKeyIndex++).ToString();
													NewDesc.ForeignTable = Entity.Table;
													NewDesc.ForeignIndex = new int[] {Entity.Champs.ReturnPos(Field.Nom)};
													NewDesc.Index = new int[] {Entity2.Champs.ReturnPos(Field2.Nom)};
													Entity2.RelationMontante.Add(NewDesc);
													// Only the first column with the matching name in
													// each entity gets a relation.
													break;
												}
											}
										}
									}
								if ((ViewRelation & TypeViewRelation.NoAreUpLink) == TypeViewRelation.NoAreUpLink) {
									DescriptionRelation MainDescUp = new DescriptionRelation();
									MainDescUp.Name = "view_dynkey_" + (DynKeyIndex++).ToString();
									MainDescUp.ForeignTable = FieldNameRef;
									// The foreign index is the position of the same "no_" column
									// name inside the target table, so the target must hold a
									// column with that exact name.
									MainDescUp.ForeignIndex = new int[] {TargetRef.Champs.ReturnPos(Field.Nom)};
									MainDescUp.Index = new int[] {Entity.Champs.ReturnPos(Field.Nom)};
									Entity.RelationMontante.Add(MainDescUp);
									foreach (InfoTable Entity2 in Entities) {
										if (Entity2.Table != Entity.Table) {
											foreach (DescriptionChamp Field2 in Entity2.Champs) {
												if (Field2.Nom == Field.Nom) {
													DescriptionRelation NewDesc = new DescriptionRelation();
													NewDesc.Name = "view_dynkey_" + (DynKeyIndex++).ToString();
													NewDesc.ForeignTable = Entity.Table;
													NewDesc.ForeignIndex = new int[] {Entity.Champs.ReturnPos(Field.Nom)};
													NewDesc.Index = new int[] {Entity2.Champs.ReturnPos(Field2.Nom)};
													Entity2.RelationDescendante.Add(NewDesc);
													break;
												}
											}
										}
									}
								}
							}
						} catch {

						}
					}
				}
			}
		}

		/// <summary>
		/// Key for _ShortestPathsCache; struct equality compares both names, so two keys with the
		/// same source and destination are equal.
		/// </summary>
		struct ShortestPathKey {
			public string Source;
			public string Destination;
			public ShortestPathKey(string Source, string Destination) {
				this.Source = Source;
				this.Destination = Destination;
			}
		}

		/// <summary>
		/// Excluded from both binary and XML serialization, so it is not stored with the schema.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		Dictionary<ShortestPathKey, InfoTable[]> _ShortestPathsCache = new Dictionary<ShortestPathKey, InfoTable[]>();

		/// <summary>
		/// Ranks tables by their position in the list it is given. Names starting with '_' get a
		/// rank equal to the list count, so they sort after every listed table. Example: with the
		/// list [a, b], "_v" gets rank 2 and sorts after b.
		/// </summary>
		private class Trie : IComparer {
			Dictionary<string, int> _DicTable = new Dictionary<string, int>();

			public Trie(List<string> ListTable) {
				int Rank = 0;
				// Première passe : assignation des rangs
				foreach (string table in ListTable) {
					// Names must be unique, because Dictionary.Add throws on a duplicate key.
					_DicTable.Add(table, Rank);
					Rank++;
				}
			}

			public int Compare(InfoTable x, InfoTable y) {
				// A table whose name does not start with '_' must be in the list, because the
				// dictionary indexer throws on a missing key.
				int Rank1 = _DicTable.Count, Rank2 = _DicTable.Count; // Les tables qui ne sont pas dans le premier tableau ont le plus fort degré
				if (x.Table[0] != '_') Rank1 = _DicTable[x.Table];
				if (y.Table[0] != '_') Rank2 = _DicTable[y.Table];
				return Rank1.CompareTo(Rank2);
			}
			public int Compare(object x, object y) { return this.Compare((InfoTable)x, (InfoTable)y); }
		}

		[Flags]
		private enum TypeViewRelation {
			NoAreUpLink = 1,
			NoAreDownLink = 2
		}

		/// <summary>
		/// Names are compared in lower case. "adresses" and "pays" are excluded on either side of
		/// any pair. The two "_view_u_adresses_*" views connect only with "membre", and
		/// fournisseur/marque are excluded in both directions.
		/// </summary>
		private bool IsAnException(int FromTable, int ToTable) {
			string TableName = this[FromTable].Table.ToLower(),
				TargetTable = this[ToTable].Table.ToLower();
			if ((TableName == "fournisseur" && TargetTable == "marque") ||
			    (TableName == "marque" && TargetTable == "fournisseur") ||
			    (TableName == "_view_u_adresses_facturation" && TargetTable != "membre") ||
			    (TargetTable == "_view_u_adresses_facturation" && TableName != "membre") ||
			    (TableName == "_view_u_adresses_livraison" && TargetTable != "membre") ||
			    (TargetTable == "_view_u_adresses_livraison" && TableName != "membre") ||
			    // Exception notifiée : il y a une relation directe que l'on ne souhaite pas utiliser.
			    (TableName == "adresses" || TargetTable == "adresses") ||
			    // Exception notifiée : il y a une relation directe que l'on ne souhaite pas utiliser.
			    (TableName == "cp_param" && TargetTable == "critmod") ||
			    (TableName == "pays" || TargetTable == "pays"))
				return true;
			return false;
		}

		/// <summary>
		/// Returns the collection positions of the tables this node's upward relations point to,
		/// leaving out the pairs excluded by IsAnException.
		/// </summary>
		private IEnumerable<int> CheminsDispo(int startingNode) {
			List<int> returnNodes = new List<int>();
			foreach (DescriptionRelation dr in this[startingNode].RelationMontante) {
				int pos = this.ReturnPos(dr.ForeignTable);
				if (this.IsAnException(startingNode, pos))
					continue;
				returnNodes.Add(pos);
			}
			return returnNodes;
		}

		/// <summary>
		/// The weight is 1 when the pair is not excluded and a direct upward relation exists;
		/// otherwise int.MaxValue stands for "no edge".
		/// </summary>
		private int PoidsEntreTables(int FromTable, int ToTable) {
			if (IsAnException(FromTable, ToTable)) {
				return int.MaxValue;
			}
			foreach (DescriptionRelation dr in this[FromTable].RelationMontante) {
				if (dr.ForeignTable == this[ToTable].Table)
					return 1;
			}
			return int.MaxValue;
		}

		/// <summary>
		/// Holds the value returned by the schema handler's ComputeSchema.
		/// </summary>
		public bool SanityChecks = false;
		/// <summary>
		/// Builds the ordered name list L in rounds. A table joins L once every upward relation
		/// target is already in L, ignoring '_' targets and self-references. Otherwise it is
		/// deferred to the next round. Views are skipped, so they never enter L.
		/// </summary>
		public override void Sort() {
			// On sauvegarde la collection dans un tableau
			List<string> L = new List<string>();
			//	Stocke des tables de n-1
			InfoTables Treaties = this;
			int old_Treaties_count = 0;
			int old_old_Treaties_count = 0;
			while (Treaties.Count != 0) {
				InfoTables futurTreaties = new InfoTables();
				foreach (InfoTable i in Treaties) {
					if (i.TypeTable == TypeTable.View)
						continue;
					int rank = 0;
					foreach (DescriptionRelation D in i.RelationMontante) {
						if (D.ForeignTable[0] == '_' || D.ForeignTable == i.Table) {
							continue;
						}
						// This is true when the last round placed nothing. Relations on nullable
						// columns are then ignored, so cycles that run through optional keys can
						// resolve. Example: a→b nullable and b→a not null; in that round a is
						// placed first, then b.
						if ((old_old_Treaties_count == Treaties.Count) && !i.Champs[D.Index[0]].NotNull) {
							continue;
						}
						// Holds -1 when the target is not yet placed. A table with no counted
						// relations keeps rank 0 and is placed at once.
						rank = L.IndexOf(D.ForeignTable);

						if (rank < 0) {
							futurTreaties.Add(i);
							break;
						}
					}
					if (rank < 0)
						continue;
					L.Add(i.Table);
				}
				// If the table still cannot be placed after nullable relations are ignored, the
				// remaining tables are appended in their current order and the loop ends.
				if (old_old_Treaties_count == Treaties.Count && futurTreaties.Count == Treaties.Count) {
					foreach (InfoTable i in futurTreaties)
						L.Add(i.Table);
					break;
				}
				Treaties = futurTreaties;
				// After this shift, old_old_Treaties_count holds the previous round's pending
				// count, which the checks above compare with the current count.
				old_old_Treaties_count = old_Treaties_count;
				old_Treaties_count = Treaties.Count;
			}
			base.Sort(new Trie(L));
		}
		#endregion
	}
}
