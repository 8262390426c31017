/*
 * Runs a scheduled CSV export. It builds one SQL statement from the configured query blocks, the
 * user filter and a date, writes each result row into a temporary file as separated fields, and
 * hands the files to SendFiles before deleting them. When the file name holds a {mag: placeholder,
 * the export repeats once per store returned by a filtered store query, with each pass narrowing
 * the filter to that store and writing its own file. Format and Encapsulate apply the configured
 * quoting mode to every field.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using TemplateObjet;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using NetworkLayer.Utilitaires;
using DalvaFen;

using logger;

namespace EditionsSpec.Cron
{
	public class Export : CronTacheWithArgs<ExportCronArgs>
	{
		#region Traitement des filtres
			/// <summary>
			/// Raised after XMLFilter is assigned and before SQLFilter is read, so a subscriber can
			/// alter the filter. Run raises it once, or twice when stores are enumerated.
			/// </summary>
			public delegate void FilterEventHandler(Export Source, Filters.FilterComponent GeneratedFilter);
			public event FilterEventHandler AfterFilterCreated;
		#endregion


		#region writer CSV
			#region Gestion du formatage
				/// <summary>
				/// Produces invariant-culture text and, where the mode quotes the value, doubles
				/// each encapsulator inside it: with a double quote, ab"c becomes ab""c. In Auto
				/// mode only strings are escaped, and a number such as 1.5 stays 1.5 whatever the
				/// server culture.
				/// </summary>
				private string Format(object Data)
				{
					switch(_Configuration.TypeEncapsulation)
					{
						case ExportTypeEncapsulationChamps.Auto:
							if (Data is string)
								return (Convert.ToString(Data, CultureInfo.InvariantCulture)).Replace(_Configuration.Encapsulateur.ToString(), (_Configuration.Encapsulateur.ToString() + _Configuration.Encapsulateur.ToString()));
							else
								return Convert.ToString(Data, CultureInfo.InvariantCulture);
						case ExportTypeEncapsulationChamps.Always:
							return (Convert.ToString(Data, CultureInfo.InvariantCulture)).Replace(_Configuration.Encapsulateur.ToString(), (_Configuration.Encapsulateur.ToString() + _Configuration.Encapsulateur.ToString()));
						case ExportTypeEncapsulationChamps.Never:
							return Convert.ToString(Data, CultureInfo.InvariantCulture);
						default:
							throw new NotSupportedException(LoadResources.LoadPack.StringFormat("La méthode d'encapsulation «{0}» n'est pas gérée par le système !", _Configuration.TypeEncapsulation));
					}
				}

				/// <summary>
				/// Wraps Format's output in the encapsulator when quoting applies. Auto quotes only
				/// strings, Always quotes every value including numbers, and Never leaves all
				/// values bare. An unknown mode throws.
				/// </summary>
				private string Encapsulate(object Data)
				{
					switch(_Configuration.TypeEncapsulation)
					{
						case ExportTypeEncapsulationChamps.Auto:
							if (Data is string)
								return _Configuration.Encapsulateur + this.Format(Data) + _Configuration.Encapsulateur; 
							else
								return this.Format(Data);
						case ExportTypeEncapsulationChamps.Always:
							return _Configuration.Encapsulateur + this.Format(Data) + _Configuration.Encapsulateur;
						case ExportTypeEncapsulationChamps.Never:
							return this.Format(Data);
						default:
							throw new NotSupportedException(LoadResources.LoadPack.StringFormat("La méthode d'encapsulation «{0}» n'est pas gérée par le système !", _Configuration.TypeEncapsulation));
					}
				}
			#endregion
		#endregion

		protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
		{
			_Configuration.Separateur = _Configuration.Separateur.Trim();

			try
			{
				// A separator given as a decimal character code becomes that character, e.g. "59"
				// gives ';' and "9" gives a tab. Non-numeric or out-of-range text makes the parse
				// throw, and the empty catch keeps the text as typed.
				int i = Int16.Parse(_Configuration.Separateur);
				_Configuration.Separateur = ((char)i).ToString();
			}
			catch {}

			// The word tab, in any letter case, is also accepted. It is checked after the numeric
			// conversion, on the trimmed text.
			if (_Configuration.Separateur.ToLower() == "tab")
				_Configuration.Separateur = '\t'.ToString();

			OutArgs.IsError = false;
			OutArgs.Message = "";

			try
			{
				System.Text.Encoding encod = null;

				// The encoding is resolved before any query runs, so an unsupported value fails
				// the task before any file exists.
				switch(_Configuration.Encodage)
				{
					case ExportEncodage.UTF8:
						encod = Encoding.UTF8;
						break;
					case ExportEncodage.ANSI:
						encod = Encoding.Default;
						break;
					case ExportEncodage.ASCII:
						encod = Encoding.ASCII;
						break;
					case ExportEncodage.UTF16:
						encod = Encoding.Unicode;
						break;
					case ExportEncodage.UTF32:
						encod = Encoding.UTF32;
						break;
					case ExportEncodage.UTF7:
						encod = Encoding.UTF7;
						break;
					default:
						throw new NotSupportedException(LoadResources.LoadPack.StringFormat("L'encodage «{0}» n'est pas géré par ce système d'exportation!", _Configuration.Encodage));
				}


				string FilterXml = this.LoadFilters(CronTraitment, SqlConnection);

				Filters.UserFilterComponent FilterComponent = new Filters.UserFilterComponent(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, FilterXml);

				Dictionary<string, int> Magasins = null;

				// Stores are read only when the name holds a {mag: placeholder. The store query
				// gets the same user filter as the export.
				if (_Configuration.Name.ToLower().IndexOf("{mag:") >= 0)
				{
					string sql = "SELECT m.no_magasin, m.code_magasin FROM magasin AS m";
					FilterComponent.FilterQuery(sql);
					FilterComponent.XMLFilter = _Configuration.Filters;

					if (AfterFilterCreated != null)
						AfterFilterCreated(this, FilterComponent);

					if (FilterComponent.SQLFilter != "") 
					{
						sql += " WHERE " + FilterComponent.SQLFilter;
					}
					// readmagasin_DatasTraitment returns, through ContextReturnData, a dictionary
					// keyed by the first column as text, holding the second column as the number
					// used in file names.
					SQLDirectReader Readmagasin = new SQLDirectReader(SqlConnection, sql);
					Readmagasin.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readmagasin_DatasTraitment);
					Readmagasin.Execute(CronTraitment);

					// tableau de magasins
					Magasins = (Dictionary<string, int>)Readmagasin.ContextReturnData;
				}

				if (Magasins == null)
					Magasins = new Dictionary<string, int>();

				// A single empty key means no store restriction, so the loop runs exactly once
				// when there is no placeholder or no store row. Its code 0 turns {mag:n} into
				// zeros.
				if (Magasins.Count == 0)
					Magasins.Add("", 0);

				// The filter XML is reloaded and the event raised again, so the blocks start from
				// the configured filter and not from the state left by the store query.
				FilterComponent.XMLFilter = _Configuration.Filters;
				if (AfterFilterCreated != null)
					AfterFilterCreated(this, FilterComponent);

				// Parallel lists: each temporary path matches, by index, the delivery name built
				// for the same store.
				List<string> FilenameTempNames = new List<string>();
				List<string> FilenameClearedNames = new List<string>();

				try
				{

					foreach(string MagasinLimit in Magasins.Keys)
					{
						SQLDirectReader Reader = null;
						// ExcludeAll then Include replaces the previous pass's store, so each pass
						// selects one store's rows.
						if (MagasinLimit != "")
						{
							FilterComponent.ExcludeAll("Magasin");
							FilterComponent.Include("Magasin", MagasinLimit);
						}

						string SqlQuery = "";

						if (_Configuration.ListRequet.Count < 1)
						{
							throw new UEG_Exception(16777333);
						}

						int currentcount = 0;
						foreach (ExportCronArgs.BlockRequet block in _Configuration.ListRequet)
						{
							currentcount++;
							// Each block's fragments are stored as Base64 UTF-8 text.
							string TempSql = "SELECT " + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryFields)) + " FROM " + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryJoin));
							// FilterQuery gets each block's query before SQLFilter is read, the
							// same order used for the store query.
							FilterComponent.FilterQuery(TempSql);
							string sql_filter = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryWhere));
							if (FilterComponent.SQLFilter != "")
							{
								if (sql_filter != "")
								{
									// The block's WHERE and the user filter are joined with AND,
									// each in parentheses: x=1 and y=2 give WHERE (x=1) AND (y=2).
									// Either one alone is used as is, and with neither, no WHERE
									// is added.
									sql_filter = "(" + sql_filter + ") AND (" + FilterComponent.SQLFilter + ")";
								}
								else
									sql_filter = FilterComponent.SQLFilter;
							}

							if (sql_filter != "")
								TempSql += " WHERE " + sql_filter;

							TempSql += System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(block.b64SqlQueryNext));

							// On rajoute l'ensemble si on est pas le dernier élément
							if (currentcount != _Configuration.ListRequet.Count)
							{
								// The description of the block's Ensemble value joins it to the
								// next block, so the last block's Ensemble is never used. Blocks A
								// and B give A, the operator on its own line, then B.
								TempSql += string.Format(" \n{0} \n", EnumDescription.ReturnDescription(block.Ensemble));
							}

							SqlQuery += TempSql;
						}

						if (_Configuration.ListRequet.Count > 1 && _Configuration.b64SqlQueryUnion != "")
						{
							// With several blocks and a non-empty suffix, the combined statement
							// is parenthesised and the decoded suffix is appended after it.
							SqlQuery = string.Format("({0}) {1}", SqlQuery, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(_Configuration.b64SqlQueryUnion)));
						}

						// Every <date> marker in any block becomes the configured date when
						// UseDate is set, and today's date otherwise.
						if (_Configuration.UseDate)
							SqlQuery = SqlQuery.Replace("<date>", StringSQL.FormatSQLDate(_Configuration.Date));
						else
							SqlQuery = SqlQuery.Replace("<date>", StringSQL.FormatSQLDate(System.DateTime.Today));

						string FilenameInUse = Environment.Daemon.GetNewTmpFilename();
						// The name is recorded before the writer opens, so the outer finally
						// deletes the file even if writing fails.
						FilenameTempNames.Add(FilenameInUse);
						StreamWriter flux = new StreamWriter(FilenameInUse, false, encod);

						try
						{

							Reader = new SQLDirectReader(SqlConnection, SqlQuery);

							Reader.DatasTraitment += delegate(SQLDirectReader ReaderSQLDirect, SQLReaderResult SqlDataResult) 
							{ 
								// Each handler call switches progress to a three-unit step and
								// counts one unit.
								CronTraitment.Stats.ChangeToStep(0, 3);
								CronTraitment.Stats.CurrentNbMade++;

								while (SqlDataResult.DataReader.Read()) 
								{
									ReaderSQLDirect.CancelCheck();

									object[] cols = new object[SqlDataResult.DataReader.FieldCount];
									SqlDataResult.DataReader.GetValues(cols);
									StringBuilder strline = new StringBuilder();
									bool FirstField = true;

									foreach(object value in cols)
									{
										// A %nil% string ends the line early and drops it and
										// every later field. A first field of %nil% writes an
										// empty line.
										if (value is string && (string)value == "%nil%")
										{
											break;
										}

										if (!FirstField)
											strline.Append (_Configuration.Separateur);
										FirstField = false;
										strline.Append (this.Encapsulate(value));
									}

									flux.WriteLine(strline.ToString ());
								}
							};

							Reader.Execute(CronTraitment);

							if (_Configuration.OptionEOF)
								flux.WriteLine("EOF");
						}
						finally
						{
							flux.Close();
						}
						
						// The delivery name is built from the store's numeric code, which is 0 for
						// the empty key.
						FilenameClearedNames.Add(_Configuration.FileName(Magasins[MagasinLimit]));
					} // foreach(string MagasinLimit in Magasins.Keys)

					StringBuilder ContenuText = new StringBuilder();
					ContenuText.AppendLine("<p class=\"hello\">");
						ContenuText.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
					ContenuText.AppendLine("</p>");
					ContenuText.AppendLine("<p>");
						ContenuText.AppendLine(LoadResources.LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadResources.LoadPack.ProductName));
					ContenuText.AppendLine("</p>");
					ContenuText.AppendLine("<p>");
						ContenuText.AppendLine(LoadResources.LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
					ContenuText.AppendLine("</p>");
					ContenuText.AppendLine("<p class=\"sign\">");
						ContenuText.AppendLine(LoadResources.LoadPack.Translate("Le robot de tâches automatisées."));
					ContenuText.AppendLine("</p>");

					// Upload progress fills the range from 33 to 100: 50 percent gives 33 + (2/3 ×
					// 50) = 66. The double cast stops 2/3 from being integer division, which would
					// give 0.
					CronTraitment.Stats.ChangeToStep(0, 100, 33);

					this.UploadProgress += delegate(CronTache Tache, CronTache.UploadProgressEventArgs Args)
					{
						CronTraitment.Stats.CurrentNbMade = 33 + Convert.ToInt32((2 / ((double) 3)) * Args.PercentProgress);
					};

					string Subject = _Configuration.EmailSubject;
					if (Subject == String.Empty)
						Subject = LoadResources.LoadPack.Translate("Exportation de données Rensaren terminée");

					// All files go in one call, with the HTML body, the paired temporary and
					// delivery names, and the compression flag.
					base.SendFiles(CronTraitment, SqlConnection, _Configuration.FTP_URL, _Configuration.EmailAddress, NoProfil, "", Subject, ContenuText.ToString(), FilenameTempNames.ToArray(), FilenameClearedNames.ToArray(), true, _Configuration.Compression);				
				}
				finally
				{
					// Temporary files are removed whether or not sending succeeded.
					foreach (string fichier in FilenameTempNames)
						File.Delete(fichier);
				}
			}
			catch(Exception err)
			{
				// Any failure, including a missing block or an unsupported setting, is rethrown
				// with a translated message and the original error as inner exception.
				throw new Exception(LoadResources.LoadPack.Translate("Erreur lors du calcul de l'exportation..."), err);
			}
		}

		private void readmagasin_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) 
		{ 
			Dictionary<string, int> magasins = new Dictionary<string, int>();
			while (SqlDataResult.DataReader.Read()) 
			{
				Reader.CancelCheck();
				// A duplicate first-column value makes Add throw, which fails the task.
				magasins.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetInt32(1));
			}
			Reader.ContextReturnData = magasins;
		}
	}
}
