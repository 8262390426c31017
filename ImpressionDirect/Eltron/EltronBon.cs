/*
 * Sends price labels for document lines to an Eltron label printer through the port handled by the
 * CodePos base class. Print unpacks an OptionBons and passes it to _Print. _Print opens the port,
 * takes either preloaded label rows or rows fetched by LoadData, and for each row calls
 * _PrintInfoModele and then waits a configured delay. LoadData builds one SQL query, either over a
 * list of articles for an inventory or over command, stock-out or transfer lines, and runs it on a
 * connection whose Geqo threshold is changed for that query. Each result row becomes an
 * InfoEtiquetteEltron through _ReadInfoModele. _PrintInfoModele picks one of four layout writers
 * by label name, and each writer emits printer commands through Write, with FormatPV finishing the
 * price text command.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using logger;
using TemplateObjet;
using TemplateObjet.API;
using Parametre;
using Port;
using RepGestionSQL;
using LienSGBDM;
using Filters;
using DalvaFen;
using GestionBase.ClassWrite;
using EditionsSpec.Etiquettes;
using LoadResources;

namespace ImpressionDirect.Eltron
{
	/// <summary>
	/// Impression des bons sur imprimante ELTRON.
	/// </summary>
	public class EltronBon : CodePos, IEditPort
	{
		/// <summary>
		/// Format d'impression des Prix
		/// </summary>
		protected NumberFormatInfo _NumberFormatInfo = null;
		/// <summary>
		/// Set to true at the start of each print run and cleared by _ForceEuro after it writes its
		/// command, so that command goes out only with the first label written in a run.
		/// </summary>
		private bool _FError = true;

		/// <summary>
		/// Constructor
		/// </summary>
		public EltronBon():base()
		{
			AttentAfficheur = false;
		}
		#region Print
		/// <summary>
		/// Methode Print
		/// </summary>
		/// <param name="Traitment"></param>
		/// <param name="donnees"></param>
		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			// The first parameter must be an OptionBons. An empty array or an argument of another
			// type makes this index or cast throw before the port is touched.
			_Print(Traitment, (OptionBons)donnees[0]);
		}
		#endregion
		
		#region _Print
		private void _Print(ProgressTraitment Traitment, OptionBons OptionBons)
		{
			// The port check comes before Open, so nothing is opened when the port is badly
			// configured. Once the port is open, the finally block closes it even if loading or
			// printing throws.
			if (!IsPort())
			{
				throw new UEG_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
			}
			Open();
			try
			{
				// Clones the current culture's format and blanks both group separators, so
				// FormatPV prints 1234.5 as 1234.50 rather than 1,234.50 under an English culture.
				// The decimal separator still follows the culture.
				_NumberFormatInfo = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
				_NumberFormatInfo.CurrencyGroupSeparator = "";
				_NumberFormatInfo.NumberGroupSeparator = "";
				_FError = true;
				List<InfoEtiquetteEltron> _Res = null;
				// Preloaded rows take priority. Data is fetched only when no list was supplied and
				// Ligne is set, so with neither the result stays null and the error below is
				// raised. An empty list is not an error and simply prints nothing.
				if (OptionBons.EtiquetteDataLoaded == null)
				{
					//chargement à la demande
					if (OptionBons.Ligne != null)
						_Res = LoadData(Traitment, OptionBons);
				}
				else
				{
					//par défaut
					_Res = OptionBons.EtiquetteDataLoaded;
				}

				if (_Res == null)
				{
					throw new UEG_Exception(150994989, LoadPack.Translate("Aucune donnée n'est disponible"));
				} 

				// Labels print in list order. The wait after each one comes from its label type's
				// delay and can be cancelled through the progress object.
				foreach (InfoEtiquetteEltron InfoModele in _Res)
				{
					//Call Print Action
					int t = _PrintInfoModele(InfoModele);

					//tempo
					Traitment.CancelableSleep(t);
				}
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Converts the shared sort attribute text, written with full table names, into the aliases
		/// used by the queries in LoadData; for example, "modele.libelle, libtaille.ordre" becomes
		/// "m.libelle, lt.ordre". The same text goes into both GROUP BY and ORDER BY, so every sort
		/// column is also grouped.
		/// </summary>
		private static string GetOrderBy(OptionBons OptionsBon)
		{
			return PlancheEtiquettes.FormatSortAttributes(OptionsBon.SortEtiquettesStock).Replace("modele.", "m.")
																	.Replace("sous_famille.", "rfs.").Replace("article.", "a.")
																	.Replace("magasin.", "mag.").Replace("libtaille.", "lt.")
																	.Replace("critmod.", "c.").Replace("niveau1.", "n1.")
																	.Replace("niveau2.", "n2.").Replace("niveau3.", "n3.").Replace("niveau4.", "n4.");
		}

		#region _SqlText
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
		/// O'Neil becomes O''Neil. A null value gives an empty string.
		/// </summary>
		private static string _SqlText(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}
		#endregion

		/// <summary>
		/// Charge les donnees
		/// </summary>
		/// <param name="Traitment"></param>
		/// <param name="OptionsBon"></param>
		public static List<InfoEtiquetteEltron> LoadData(ProgressTraitment Traitment, OptionBons OptionsBon)
		{
			// Filled by the reader callbacks below. It is returned empty when the query yields no
			// rows.
			List<InfoEtiquetteEltron> res = new List<InfoEtiquetteEltron>();
			// Condition added to the join on barcodes, built for the alias co.
			string condcode = DalvaFen.ConditionCode.RetourWhereArticle("co");
            //si un gencode est renseigné sur la version locale avec la case à cocher pour ne prendre que ceux-ci
			if (ParamIDirect.OptionIDirect.EltronBonActif)
			{
				// When the Eltron option is active, only type 1 codes are kept, and a configured
				// prefix narrows them further. For example, prefix 300 gives co.type = 1 AND
				// co.code like '300%'.
				if (ParamIDirect.OptionIDirect.EltronBonGencod == "")
				{
					condcode = "co.type = 1";
				}
				else
				{
					condcode = string.Format("co.type = 1 AND co.code like '{0}%'", _SqlText(ParamIDirect.OptionIDirect.EltronBonGencod));
				}
			}

			// For an inventory, Ligne holds article numbers rather than document line ids. The
			// label count per article comes from how often each number appears.
			if (OptionsBon.TypeBon == TypeBon.Inventaire)//inventaire
			{
                //Construction du dictionaire de tous les articles concernés
                Dictionary<string, int> dicArt = new Dictionary<string, int>();
                // Duplicates are counted, not dropped. An article listed three times with
                // OptionsBon.Qte of 2 later gets a quantity of 6.
                foreach (string no_artd in OptionsBon.Ligne)
                {
                    //count the occurence
                    if (dicArt.ContainsKey(no_artd))
                        dicArt[no_artd]++;
                    else dicArt.Add(no_artd, 1);
                }

                // Column order is fixed because _ReadInfoModele reads positions 0 to 13.
                // no_article is appended last and read by name to find its count.
                var queryart = new StringBuilder("SELECT m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, a.pva, ");
                // Barcode choice: the smallest code matching condcode, otherwise the smallest type
                // 1 code for the same criterion and size, otherwise the smallest type 0 code.
                queryart.Append("COALESCE(MIN(co.code), COALESCE((SELECT MIN(co1.code) FROM code AS co1 LEFT JOIN critcode AS cc1 ON(co1.no_code = cc1.no_code) ");
                queryart.Append("WHERE co1.type = 1 AND cc1.no_critmod = c.no_critmod AND cc1.no_libtaille = a.no_libtaille), (SELECT MIN(co2.code) FROM code AS co2 ");
                queryart.Append("LEFT JOIN critcode AS cc2 ON(co2.no_code = cc2.no_code) WHERE co2.type = 0 AND cc2.no_critmod = c.no_critmod AND ");
                queryart.Append("cc2.no_libtaille = a.no_libtaille))), rfs.code_rfs, marque.nom, col.libelle, a.pa, mag.code_magasin, e.libelle, lt.ordre, a.no_article ");
                queryart.Append("FROM article AS a LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                queryart.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
                queryart.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
                queryart.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod ");
                queryart.AppendFormat("AND cc.no_libtaille = a.no_libtaille) LEFT JOIN code AS co ON(cc.no_code = co.no_code AND {0}) ", condcode);
                queryart.Append("LEFT JOIN sous_famille AS rfs ON(rfs.no_sous_famille = m.no_sous_famille) ");
                queryart.Append("LEFT JOIN marque AS marque ON (marque.no_marque = m.no_marque) LEFT JOIN collection AS col ON(col.no_collection = c.no_collection) ");
                queryart.Append("LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin) LEFT JOIN etiquette AS e ON(e.no_etiquette = m.no_etiquette) ");
                // Yields one row per article id. The GROUP BY lists every non-aggregated column so
                // MIN(co.code) is computed per article.
                queryart.AppendFormat("WHERE a.no_article IN({0}) GROUP BY m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, a.pva, rfs.code_rfs, marque.nom, col.libelle, a.pa, mag.code_magasin, e.libelle, lt.ordre, a.no_article, c.no_critmod, a.no_libtaille", StringSQL.GenerationIN(dicArt.Keys));

                // With Intercalaire, rows are sorted by size order only. Otherwise the sort
                // columns are appended to the GROUP BY, which ends just before this point, and
                // then reused for ORDER BY.
                if (OptionsBon.Intercalaire)
                {
                    //une étiquette par ligne de document donc on ne trie que par intercalaire
                    queryart.Append(" ORDER BY ");
                    queryart.Append("lt.ordre");
                }
                else
                {
                    queryart.Append(", " + GetOrderBy(OptionsBon));
                    queryart.Append(" ORDER BY ");
                    queryart.Append(GetOrderBy(OptionsBon));
                }

				SQLDirectReader WReader = new SQLDirectReader(SGBDM.ListeConnexions);
                // The query runs inside the outer reader's raw callback so that it shares that
                // connection. The Geqo threshold read there is saved, set to 16 for this query and
                // restored afterwards.
                WReader.RawTraitement += delegate(SQLDirectReader Reader)
                {
                    TClassWrite.GetGeqo(Reader, Reader.SQLConnection);
                    int olg_geqo_threshold = TClassWrite.Geqo_threshold;
                    TClassWrite.SetGeqo(Reader, Reader.SQLConnection, 16);

                    SQLDirectReader WReader2 = new SQLDirectReader(Reader.SQLConnection, queryart.ToString());
                    WReader2.DatasTraitment += delegate(SQLDirectReader Reader2, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            // Checked on every row, so a user cancel stops the read between rows.
                            Reader2.CancelCheck();

                            InfoEtiquetteEltron infoModele = _ReadInfoModele(SqlDataResult);
                            string Art = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_article"));
                            // The label quantity is the requested per-article quantity multiplied
                            // by the number of times the article was listed.
                            infoModele.Qte = OptionsBon.Qte * dicArt[Art];

                            res.Add(infoModele);
                        }
                    };
                    WReader2.Execute(Reader);

                    TClassWrite.SetGeqo(Reader, Reader.SQLConnection, olg_geqo_threshold);
                };
                WReader.Execute(Traitment);
			}
			else
			{
				StringBuilder query = new StringBuilder();
				// The document path selects the same 14 leading columns as the inventory query,
				// followed by a quantity. The price columns and the quantity source depend on the
				// document type.
				query.Append("SELECT m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, ");
				switch (OptionsBon.TypeBon)
				{
					case TypeBon.Commande:
					case TypeBon.MouvementSortie:
						// Command and stock-out lines supply pv and pa, while transfer lines
						// supply pvc and pac.
						query.Append("d.pv, ");
						break;
					case TypeBon.Transfert:
						query.Append("d.pvc, ");
						break;
				}
                query.Append("COALESCE(MIN(co.code), COALESCE((SELECT MIN(co1.code) FROM code AS co1 LEFT JOIN critcode AS cc1 ON(co1.no_code = cc1.no_code) ");
                query.Append("WHERE co1.type = 1 AND cc1.no_critmod = c.no_critmod AND cc1.no_libtaille = a.no_libtaille), (SELECT MIN(co2.code) FROM code AS co2 ");
                query.Append("LEFT JOIN critcode AS cc2 ON(co2.no_code = cc2.no_code) WHERE co2.type = 0 AND cc2.no_critmod = c.no_critmod AND ");
                query.Append("cc2.no_libtaille = a.no_libtaille))), rfs.code_rfs, marque.nom, col.libelle, ");
				switch (OptionsBon.TypeBon)
				{
					case TypeBon.Commande:
					case TypeBon.MouvementSortie:
						query.Append("d.pa, ");
						break;
					case TypeBon.Transfert:
						query.Append("d.pac, ");
						break;
				}
				query.Append("mag.code_magasin, et.libelle, ");
				switch (OptionsBon.TypeBon)
				{
					// A positive OptionsBon.Qte is emitted as a constant for every line. Otherwise
					// a command uses the remaining quantity, ordered minus delivered minus
					// cancelled; for example, 10 - 4 - 1 gives 5 labels.
					case TypeBon.Commande://commande
						if (OptionsBon.Qte > 0)
							query.Append("'" + OptionsBon.Qte + "'");
						else
							query.Append("d.qt_cde - d.qt_liv - d.qt_ann ");
						query.Append("FROM detcde AS d ");
						query.Append("LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) ");
						// The alias e is taken by the document header here, so the label table is
						// joined as et further down.
						query.Append("LEFT JOIN entcde AS e ON(e.no_entcde = l.no_entcde) ");
						query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
						break;
					// For a stock-out the delivered quantity is used; for a transfer, the
					// transferred quantity.
					case TypeBon.MouvementSortie:
						if (OptionsBon.Qte > 0)
							query.Append("'" + OptionsBon.Qte + "'");
						else
							query.Append("d.qt_liv ");
						query.Append("FROM detmvt AS d ");
						query.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
						query.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
						query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
						break;
					case TypeBon.Transfert://transfert
						if (OptionsBon.Qte > 0)
							query.Append("'" + OptionsBon.Qte + "'");
						else
							query.Append("d.qt_t ");
						query.Append("FROM dettra AS d ");
						query.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
						query.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
						// Transfer lines point to their article through no_articlec.
						query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_articlec) ");
						break;
				}
				query.Append("LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) ");
				query.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
				query.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
				query.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
				query.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
				query.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");
                query.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
				query.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND {0}) ", condcode);
				query.Append("LEFT JOIN sous_famille AS rfs ON(rfs.no_sous_famille = m.no_sous_famille) ");
				query.Append("LEFT JOIN marque AS marque ON(marque.no_marque = m.no_marque) ");
				query.Append("LEFT JOIN collection AS col ON(col.no_collection = c.no_collection) ");
				query.Append("LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin) ");
				query.Append("LEFT JOIN etiquette AS et ON(et.no_etiquette = m.no_etiquette) ");

				// With explicit line ids, rows are limited to those lines and to the requested
				// label type. An extra brand condition is added when NoFiltreMarque is not empty.
				if (OptionsBon.Ligne != null)
				{
					switch (OptionsBon.TypeBon)
					{
						case TypeBon.Commande:
                            query.AppendFormat("WHERE l.no_ligcde IN({0}) AND m.no_etiquette = '{1}' ", StringSQL.GenerationIN(OptionsBon.Ligne), _SqlText(OptionsBon.No_Etiquette));
							break;
						case TypeBon.MouvementSortie:
                            query.AppendFormat("WHERE l.no_ligmvt IN({0}) AND m.no_etiquette = '{1}' ", StringSQL.GenerationIN(OptionsBon.Ligne), _SqlText(OptionsBon.No_Etiquette));
							break;
						case TypeBon.Transfert:
                            query.AppendFormat("WHERE l.no_ligtra IN({0}) AND m.no_etiquette = '{1}' ", StringSQL.GenerationIN(OptionsBon.Ligne), _SqlText(OptionsBon.No_Etiquette));
							break;
					}
					if (OptionsBon.NoFiltreMarque != "")
					{
						query.AppendFormat(" AND m.no_marque = '{0}' ", _SqlText(OptionsBon.NoFiltreMarque));
					}
				}
				else
				{
					// Without line ids, the user's saved filter supplies the WHERE clause. The
					// filter receives the query built so far and the XML filter from the options
					// before its SQL is read.
					FilterComponent filter = new UserFilterComponent(SGBDM.ListeConnexions, CurrentUser.Params, "");
					filter.AddBuiltinCategories();
					PlancheEtiquettes.CreateFilterType(filter, OptionsBon.TypeBon);
					filter.FilterQuery(query.ToString());
					filter.XMLFilter = OptionsBon.XmlFilter;

					// An empty filter raises an error instead of running the query with no WHERE
					// clause.
					if (filter.SQLFilter != "")
					{
						query.AppendFormat("WHERE {0}", filter.SQLFilter);
						query.AppendFormat(" ");
					}
					else
						throw new UEG_Exception(16777369);
				}

				// Grouping includes the header code, the line code and the quantity expression, so
				// each document line gives its own row rather than being merged with other lines
				// for the same article.
				query.Append("GROUP BY m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, rfs.code_rfs, marque.nom, col.libelle, mag.code_magasin, et.libelle, e.code_ent, l.code_ligne, lt.ordre, c.no_critmod, a.no_libtaille, ");
				switch (OptionsBon.TypeBon)
				{
					case TypeBon.Commande:
						query.Append("d.qt_cde - d.qt_liv - d.qt_ann, d.pv, d.pa ");
						break;
					case TypeBon.MouvementSortie:
						query.Append("d.qt_liv, d.pv, d.pa ");
						break;
					case TypeBon.Transfert:
						query.Append("d.qt_t, d.pvc, d.pac ");
						break;
				}
				if (OptionsBon.Intercalaire)
				{
					//une étiquette par ligne de document donc on ne trie que par intercalaire
					query.Append(" ORDER BY ");
					// Sorted by document, then line, then size order.
					query.Append("e.code_ent, l.code_ligne, lt.ordre");
				}
				else
				{
					query.Append(", " + GetOrderBy(OptionsBon));
					query.Append(" ORDER BY ");
					query.Append(GetOrderBy(OptionsBon));
				}

				SQLDirectReader WReader = new SQLDirectReader(SGBDM.ListeConnexions);
                WReader.RawTraitement += delegate(SQLDirectReader Reader)
                {
                    TClassWrite.GetGeqo(Reader, Reader.SQLConnection);
                    int olg_geqo_threshold = TClassWrite.Geqo_threshold;
                    // Shares the connection the same way as the inventory path, with the threshold
                    // set to 18 during this query.
                    TClassWrite.SetGeqo(Reader, Reader.SQLConnection, 18);

                    SQLDirectReader WReader2 = new SQLDirectReader(Reader.SQLConnection, query.ToString());
                    WReader2.DatasTraitment += delegate(SQLDirectReader Reader2, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            InfoEtiquetteEltron infoModele = _ReadInfoModele(SqlDataResult);
                            // The quantity is the last selected column. Rows with zero or negative
                            // quantity, such as fully delivered command lines, are skipped.
                            infoModele.Qte = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.FieldCount - 1);
                            if (infoModele.Qte > 0)
                                res.Add(infoModele);
                        }
                    };
                    WReader2.Execute(Reader);

                    TClassWrite.SetGeqo(Reader, Reader.SQLConnection, olg_geqo_threshold);
                };
                WReader.Execute(Traitment);

			}
			return res;
		}
		#endregion

		#region _PrintInfoModele
		/// <summary>
		/// Writes one label with the layout named in the row and returns the wait to apply after
		/// it. An unknown name writes nothing but still returns the default delay, and a type delay
		/// of 0 also falls back to EltronDelay.
		/// </summary>
		private int _PrintInfoModele (InfoEtiquetteEltron InfoModele)
		{
			int t = 0;
			switch(InfoModele.etiquette)
			{
				case "type 6" :
					_Type6(InfoModele);
					t=ParamIDirect.OptionIDirect.EltronDelay;
					break;
				case "type 5" :
					_Type5(InfoModele);
					t=ParamIDirect.OptionIDirect.EltronDelay5;
					break;
				case "type 7" :
					_Type7(InfoModele);
					t=ParamIDirect.OptionIDirect.EltronDelay7;
					break;
				case "type 1" :
					_Type1(InfoModele);
					t=ParamIDirect.OptionIDirect.EltronDelay1;
					break;
			}
			if(t==0)
				t=ParamIDirect.OptionIDirect.EltronDelay;
			return t;
		}
		#endregion
		
		#region _ReadInfoModele
		/// <summary>
		/// Maps one result row by column position, so both queries in LoadData must keep this
		/// order: model code, model label, criterion label, level 2, level 3, size, price, barcode,
		/// sub-family code, brand, collection, purchase price, store and label name.
		/// </summary>
		private static InfoEtiquetteEltron _ReadInfoModele (SQLReaderResult SqlDataResult)
		{
			InfoEtiquetteEltron infoModele = new InfoEtiquetteEltron();

			infoModele.Code_Modele = SqlDataResult.DataReader.GetString(0).Trim().ToUpper();
            infoModele.LibelleModele = FormatString.Style(SqlDataResult.DataReader.GetString(1).Trim());
            infoModele.LibelleCritere = FormatString.Style(SqlDataResult.DataReader.GetString(2).Trim());
            infoModele.Niveau2 = FormatString.Style(SqlDataResult.DataReader.GetString(3).Trim());
            infoModele.Niveau3 = FormatString.Style(SqlDataResult.DataReader.GetString(4).Trim());
			infoModele.Taille = SqlDataResult.DataReader.GetString(5).Trim().ToUpper();
			infoModele.Pv = SqlDataResult.DataReader.GetDecimal(6);
			// The barcode is left-padded with zeros to 13 characters; for example, 12345 becomes
			// 0000000012345.
			infoModele.Code_Barre = SqlDataResult.DataReader.GetString(7).Trim().PadLeft(13, '0');
			string rfs = SqlDataResult.DataReader.GetString(9).Trim();
			// Column 9, the brand name in both queries, is cut to 6 characters, and column 10, the
			// collection label, is cut to 4. Shorter values stay as they are.
			rfs = rfs.Substring(0, Math.Min(6, rfs.Length));
			string noColl = SqlDataResult.DataReader.GetString(10).Trim();
			noColl = noColl.Substring(0, Math.Min(4, noColl.Length));
			// Builds the info line from the sub-family code, the shortened brand and collection,
			// the purchase price truncated to an integer and passed through PrixAchatCode, and
			// finally the store code padded to three digits (7 gives 007).
			infoModele.Ligne_Info = String.Format("{0} {1} {2} {3}    {4:000}",
													SqlDataResult.DataReader.GetString(8).Trim(),
													rfs, noColl,
													DalvaFen.ProcedureFormatage.PrixAchatCode(Parametre.CurrentUser.Params, Math.Truncate(SqlDataResult.DataReader.GetDecimal(11)).ToString()),
													SqlDataResult.DataReader.GetInt32(12));
			// Lowercased and trimmed so it can match the type 1, 5, 6 and 7 names in
			// _PrintInfoModele.
			infoModele.etiquette = SqlDataResult.DataReader.GetString(13).ToLower().Trim();

			return infoModele;
		}
		#endregion

		#region _ForceEuro
		/// <summary>
		/// Writes its command only while _FError is true, then clears it. Each layout calls it
		/// right after starting a label.
		/// </summary>
		private void _ForceEuro()
		{
			if (_FError)
			{
				Write("oRE\n");
				_FError = false;
			}
		}
		#endregion

		#region _Type1
		/// <summary>
		/// Type 1 layout: model code and price only. Type-specific offsets of 0 fall back to the
		/// generic EltronX and EltronY.
		/// </summary>
		private void _Type1(InfoEtiquetteEltron InfoModele)
		{
			int x = ParamIDirect.OptionIDirect.EltronX1;
			int y = ParamIDirect.OptionIDirect.EltronY1;
			if (ParamIDirect.OptionIDirect.EltronX1 == 0)
				x = ParamIDirect.OptionIDirect.EltronX;
			if (ParamIDirect.OptionIDirect.EltronY1 == 0)
				y = ParamIDirect.OptionIDirect.EltronY;

			// Each layout begins with these same two commands before writing any field.
			Write("N\nD15\n");
			_ForceEuro();
			Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", x + 380, y + 32, InfoModele.Code_Modele));
			// This text command stops after its last comma. FormatPV writes the quoted price and
			// the newline that complete it, so the two calls must stay adjacent.
			Write(string.Format("A{0},{1},2,4,1,1,N,", x + 100, y + 32));
			FormatPV(InfoModele.Pv);
			// The P line carries the copy count, taken from the row's quantity.
			Write(string.Format("P{0}\n", InfoModele.Qte));
		}
		#endregion

		#region _Type5
		/// <summary>
		/// Type 5 layout: model code, double-size price and a barcode. Its own offsets fall back to
		/// the generic ones when they are 0.
		/// </summary>
		private void _Type5(InfoEtiquetteEltron InfoModele)
		{
			int x = ParamIDirect.OptionIDirect.EltronX5;
			int y = ParamIDirect.OptionIDirect.EltronY5;
			if (ParamIDirect.OptionIDirect.EltronX5 == 0)
				x = ParamIDirect.OptionIDirect.EltronX;
			if (ParamIDirect.OptionIDirect.EltronY5 == 0)
				y = ParamIDirect.OptionIDirect.EltronY;

			Write("N\nD15\n");
			_ForceEuro();
			Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", x + 280, y + 100, InfoModele.Code_Modele));
			Write(string.Format("A{0},{1},2,1,2,2,N,", x + 220, y + 80));
			FormatPV(InfoModele.Pv);
			Write(string.Format("B{0},{1},2,E30,2,1,40,B,\"{2}\"\n", x + 280, y + 55, InfoModele.Code_Barre));
			Write(string.Format("P{0}\n", InfoModele.Qte));
		}
		#endregion

		#region _Type6
		/// <summary>
		/// Type 6 layout: info line, model, labels, size, price and a taller barcode. It uses only
		/// the generic offsets.
		/// </summary>
		private void _Type6(InfoEtiquetteEltron InfoModele)
		{
			int decX = ParamIDirect.OptionIDirect.EltronX;
			int decY = ParamIDirect.OptionIDirect.EltronY;

			Write("N\nD15\n");
			_ForceEuro();
			Write(string.Format("A{0},{1},2,1,1,1,N,\"{2}\"\n", decX + 340, decY + 260, InfoModele.Ligne_Info));
			Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", decX + 340, decY + 246, InfoModele.Code_Modele));
			Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", decX + 340, decY + 224, InfoModele.LibelleModele));
			Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", decX + 340, decY + 206, InfoModele.Niveau2));
			Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", decX + 190, decY + 206, InfoModele.Niveau3));
			Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", decX + 340, decY + 188, InfoModele.LibelleCritere));
			Write(string.Format("A{0},{1},2,3,2,2,N,", decX + 260, decY + 170));
			FormatPV(InfoModele.Pv);
			Write(string.Format("A{0},{1},2,2,2,2,N,\"{2}\"\n", decX + 340, decY + 170, InfoModele.Taille));
			Write(string.Format("B{0},{1},2,E30,2,1,80,B,\"{2}\"\n", decX + 270, decY + 106, InfoModele.Code_Barre));
			Write(string.Format("P{0}\n", InfoModele.Qte));
		}
		#endregion

		#region _Type7
		/// <summary>
		/// Type 7 layout: the same fields as type 6 in a shorter arrangement. Its own offsets fall
		/// back to the generic ones when they are 0.
		/// </summary>
		private void _Type7(InfoEtiquetteEltron InfoModele)
		{
			int x = ParamIDirect.OptionIDirect.EltronX7;
			int y = ParamIDirect.OptionIDirect.EltronY7;
			if (ParamIDirect.OptionIDirect.EltronX7 == 0)
				x = ParamIDirect.OptionIDirect.EltronX;
			if (ParamIDirect.OptionIDirect.EltronY7 == 0)
				y = ParamIDirect.OptionIDirect.EltronY;

			Write("N\nD15\n");
			_ForceEuro();
			Write(string.Format("A{0},{1},2,1,1,1,N,\"{2}\"\n", x + 340, y + 170, InfoModele.Ligne_Info));
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", x + 340, y + 154, InfoModele.Code_Modele));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", x + 340, y + 134, InfoModele.Niveau2));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", x + 190, y + 134, InfoModele.Niveau3));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", x + 340, y + 116, InfoModele.LibelleModele));
			Write(string.Format("A{0},{1},2,3,2,2,N,\"{2}\"\n", x + 340, y + 100, InfoModele.Taille));
			Write(string.Format("A{0},{1},2,3,2,2,N,", x + 200, y + 100));
			FormatPV(InfoModele.Pv);
			Write(string.Format("B{0},{1},2,E30,2,1,46,B,\"{2}\"\n", x + 260, y + 61, InfoModele.Code_Barre));
			Write(string.Format("P{0}\n", InfoModele.Qte));
		}
		#endregion

		#region FormatPV
		/// <summary>
		/// Writes the quoted price text that closes a text command the caller left open. The number
		/// is formatted with _NumberFormatInfo, using the culture's decimals and no grouping.
		/// FormatString.PadLeft pads it to 8 minus the symbol's length, for example 7 for a
		/// one-character symbol.
		/// </summary>
		private void FormatPV(decimal PV)
		{
			string currencyString = _NumberFormatInfo.CurrencySymbol.Trim();
            string pvv1 = string.Format("{0}", string.Format(_NumberFormatInfo, "{0:n}", PV).Trim(), currencyString);
			string pvv = FormatString.PadLeft(pvv1, 8 - currencyString.Length);
			Write(string.Format("\"{0}", pvv));
			// For the € symbol, a numeric value is written in its place instead of the symbol
			// text. Any other symbol is written as text.
			if (currencyString == "€")
				Write(213);
			else
				Write(currencyString);
			Write("\"\n");
		}
		#endregion
	}
}
