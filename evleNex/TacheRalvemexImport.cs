/*
 * Posts scanned quantities from fixed-width import files against open transfers between stores.
 * Run copies every file whose name starts with "dx" from an FTP site or a local folder into a
 * working folder, expands zip archives there, then handles every file left in that folder unless
 * its MD5 and size already appear in filecontrol. Per tag it finds the transfer header, spreads
 * the scanned quantities over its remaining detail lines in query order, updates dettra.qt_t and
 * sets the header state. ControleDuFichier must run before AddControlFile, which writes the MD5 it
 * stored. All messages go to one LogWriter, attached as an HTML journal at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using logger;
using LoadResources;
using NetworkLayer;
using NetworkLayer.Utilitaires;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using Environment = RepGestionBase.RepEnvironment;


namespace evleNex
{
	/// <summary>
	/// Implémentation d'un tache import commune
	/// </summary>
	public class TacheRalvemexImport : CronTacheWithArgs<CronArgsRalvemexImport>
	{
		/// <summary>
		/// Holds what one file says about one tag: the date from its "eoe" line and the scanned
		/// quantity of each code from its "eol" lines.
		/// </summary>
		private class CodeTag
		{
			public string Tag = "";
			/// <summary>
			/// Stays MinValue when the first line seen for the tag is an "eol" line, because a
			/// later "eoe" line for an existing tag does not set it.
			/// </summary>
			public System.DateTime Date = DateTime.MinValue;
			/// <summary>
			/// Keyed by the trimmed, lowercased code, so repeated lines for one code add up in a
			/// single entry.
			/// </summary>
			public Dictionary<string,CodeEan > DicCode = new Dictionary<string, CodeEan>();
		}

		private class CodeEan
		{
			public string Code= "";
			public int Qte = 0;
		}

		/// <summary>
		/// Groups, under one model criterion and size, the scanned quantities (QteSaisies) and the
		/// open transfer detail lines (QteTransferts) that the allocation loop matches against each
		/// other.
		/// </summary>
		private class DonneTraMaj
		{
			public string No_MagasinC
			{
				get { return _No_MagasinC; }
				set
				{
					// "0" means no store yet. The first value is taken, the same value again is
					// accepted, and any other value throws. For example, D set to "3" and then "5"
					// aborts the file, because one group may not come from or go to several
					// stores.
					if (_No_MagasinC != "0" && _No_MagasinC != value)
						throw new UEG_Exception(16777381,
						                        new object[] { LoadPack.Translate("les transferts à sens multiple ne sont pas pris en charge par le programme") });
					_No_MagasinC = value;
				}
			}

			public string No_MagasinD
			{
				get { return _No_MagasinD; }
				set
				{
					if (_No_MagasinD != "0" && _No_MagasinD != value)
						throw new UEG_Exception(16777381,
						                        new object[] { LoadPack.Translate("les transferts à sens multiple ne sont pas pris en charge par le programme") });
					_No_MagasinD = value;
				}
			}

			public string Code_Modele = "";
			public string Niveau1 = "";
			public string Niveau2 = "";
			public string Niveau3 = "";
			public string Niveau4 = "";
			public string Taille = "";
			public string Code = "";
			/// <summary>
			/// Backing fields start at "0", the unset marker tested by the setters. If a group gets
			/// no transfer row, they stay "0" and that is what the log lines show.
			/// </summary>
			public string _No_MagasinC = "0";
			public string _No_MagasinD = "0";
			public string No_CritMod = "";
			public string No_Libtaille = "";
			/// <summary>
			/// One entry per scanned code row ('1') of the group. QteDemander carries the scanned
			/// quantity.
			/// </summary>
			public List<LigQte> QteSaisies = new List<LigQte>();
			/// <summary>
			/// One entry per dettra row ('2') still open. These are kept in the query's sort order,
			/// which is the order in which they are filled.
			/// </summary>
			public List<LigQte> QteTransferts = new List<LigQte>();
		}

		/// <summary>
		/// One quantity line. For transfer rows, QteDemander is the remaining quantity (qt_d - qt_t
		/// - qt_a), QteAjour is the qt_t already recorded, and No_Dettail is the dettra key that
		/// the update targets.
		/// </summary>
		private class LigQte
		{
			public string No_Dettail = "";
			public int QteDemander = 0;
			public int QteAjour = 0;
			public long Code_Ent = 0;
			public string No_Collection = "";

			public LigQte(int QteDemander, string No_Dettail, int QteAjour )
			{
				this.QteDemander = QteDemander;
				this.No_Dettail = No_Dettail;
				this.QteAjour = QteAjour;
			}

			public LigQte(int QteDemander, string No_Dettail, int QteAjour, long Code_Ent, string No_Collection)
				: this(QteDemander, No_Dettail, QteAjour)
			{
				this.Code_Ent = Code_Ent;
				this.No_Collection = No_Collection;
			}
		}

		private class MiseTra
		{
			public DateTime Date = DateTime.MinValue;
			public string No_Collection = "";
			public string Libelle = "";
			public long Code_Ent = 0;
			public string No_EntTra = "";
		}

		private static SQLDirectReader.DataTraitmentEventHandler _DataTraitmentImport;

		/// <summary>
		/// Fetches the files, unzips them, then processes each file in its own try block, so a
		/// failing file is added to ListeErreur and the others still run. An error outside that
		/// block ends the run with IsError set. The finally block saves the log whatever happened.
		/// </summary>
		protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			try
			{
				//Listes des fichiers présent sur le FTP ou dans le répertoire de travail
				Dictionary<string, string> LstNomFichiers = new Dictionary<string, string>();

				//Choix du repertoire de travail
				string cheminDetravail = System.Environment.CurrentDirectory + "\\TempImport-" + Environment.Daemon.Licence.Name;
				// When the working folder exists, it is kept but emptied, so files from an earlier
				// run are not processed again from disk.
				System.IO.DirectoryInfo rootDossier = null;
				if (System.IO.Directory.Exists(cheminDetravail))
				{
					rootDossier = new DirectoryInfo(cheminDetravail);
					DeleteDossier(cheminDetravail);
				}
				else
				{
					rootDossier = Directory.CreateDirectory(cheminDetravail);
				}

				#region Recuperation des fichiers dans le répertoire de réception

				// A non-empty host selects FTP. Otherwise URL.Path is read as a local folder.
				if (_Configuration.URL.Host != "")
				{
					FtpClient client = new FtpClient(Environment.Daemon.Config.Proxy);
					client.URL = _Configuration.URL;
					client.Login(CronTraitment);

					try
					{
						//Recuperation du nom des fichiers présent sur le ftp correspondant au mapping
						string[] lstFichiers = client.GetFileList(CronTraitment);
						foreach (string fichier in lstFichiers)
						{
							string CurrentFileName = fichier;
							// Names are deduplicated, and only names that pass _ControleMapp
							// (starting with "dx") are downloaded.
							if (!LstNomFichiers.ContainsKey(CurrentFileName) && (_ControleMapp(CurrentFileName)))
							{
								LstNomFichiers.Add(CurrentFileName, "");
								client.Download(CronTraitment, CurrentFileName, cheminDetravail + "\\" + CurrentFileName);
							}
						}
					}
					finally
					{
						client.Close();
					}
				}
				else
				{
					// Turns forward slashes into backslashes and drops a trailing one, so the path
					// works with DirectoryInfo. This also rewrites the stored configuration value.
					_Configuration.URL.Path = _Configuration.URL.Path.Replace('/', '\\').TrimEnd('\\');
					System.IO.FileInfo[] fileInfos = new DirectoryInfo(_Configuration.URL.Path).GetFiles();
					foreach (System.IO.FileInfo fichier in fileInfos)
					{
						if ((!LstNomFichiers.ContainsKey(fichier.Name)) && (_ControleMapp(fichier.Name)))
						{
							LstNomFichiers.Add(fichier.Name, "");
							fichier.CopyTo(
								cheminDetravail + "\\" + fichier.Name, true);
						}
					}
				}

				#endregion Recuperation des fichiers dans le répertoire de réception

				#region Dezippage

				foreach (string fichier in LstNomFichiers.Keys)
				{
					string currentFilename = fichier;
					// Any name that contains ".ZIP" anywhere, in any case, is treated as an
					// archive.
					if (currentFilename.ToUpper().IndexOf(".ZIP") < 0)
						continue;
					System.IO.FileInfo fichierZip = new System.IO.FileInfo(cheminDetravail + "\\" + currentFilename);
					System.IO.FileStream reader = new FileStream(cheminDetravail + "\\" + currentFilename, FileMode.Open);
					try
					{
						using (ZipSecurizedArchiveReader zipReader = new ZipSecurizedArchiveReader(reader))
						{
							// Extracts into the working folder itself with SansDossier set and no
							// password. The archive is deleted afterwards, so only its contents
							// are processed.
							zipReader.SansDossier = true;
							zipReader.Password = null;

							// On va bien déplacer le zip dans le répertoire de traitement
							zipReader.ExpandTo(cheminDetravail);

						}
					}
					finally
					{
						reader.Close();
					}
					fichierZip.Delete();
				}

				#endregion Dezippage

				#region Nettoyage du dossier

				// Rebuilds the list from every file now in the working folder, extracted files
				// included. Those are not filtered by the "dx" prefix, and subfolders are skipped.
				LstNomFichiers.Clear();
				System.IO.FileSystemInfo[] allFichiers = rootDossier.GetFileSystemInfos();

				foreach (System.IO.FileSystemInfo fichier in allFichiers)
				{
					if ((fichier.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
						continue;
					LstNomFichiers.Add(fichier.Name, "");
				}

				#endregion Nettoyage du dossier

				// The LogWriter is created only here. If an error happens before this point, it is
				// still null, and the finally block writes no journal.
				_LogWriter = new LogWriter(LoadPack.Translate("Mise à jour du fichier transfert"),
				                           TypeLogApplicatif.MouvementDeCollection);
				//Heure de traitement
				_LogWriter.DateTime = DateTime.Now;

				foreach (string fichier in LstNomFichiers.Keys)
				{
					// A file already recorded in filecontrol is skipped. The check also stores
					// this file's MD5 for AddControlFile.
					if (ControleDuFichier(CronTraitment, cheminDetravail + "\\" + fichier, SqlConnection))
					{
						_LogWriterAdd(
							LoadPack.StringFormat("Le fichier \"{0}\" a déjà été traité. Il est donc ignoré",
							                      new FileInfo(fichier).Name.ToUpper()), Typeligne.Information);
						continue;
					}

					// The reader is closed in the outer finally even when parsing or the database
					// work fails.
					var fBouchon = new StreamReader(cheminDetravail + "\\" + fichier);
					try
					{
						try
						{
							_LogWriterAdd(LoadPack.StringFormat("Mise à jour du fichier : {0}", fichier), Typeligne.Information);

							// Counts every line read, empty ones and the "f" line included, for
							// the check against the count in the "f" line.
							int nbLignes = 0;
							// Built from the whole file before any database work, so a format
							// error stops the file before anything is updated.
							Dictionary<string, CodeTag> dicCodeTag = new Dictionary<string, CodeTag>();

						    while (!fBouchon.EndOfStream)
						    {
						        string ligne = fBouchon.ReadLine();

						        nbLignes++;

						        // Empty lines are counted but otherwise ignored.
						        if (ligne.Length <= 0) continue;

						        // For "eoe" lines (case-insensitive), the tag is in columns 8 to
						        // 27, and columns 54 to 61 hold the date as yyyyMMdd, e.g.
						        // "20240115" becomes year 2024, month 1, day 15. The line must be
						        // at least 62 characters long, or the file fails.
						        if (ligne.Substring(0, 3).ToLower() == "eoe")
						        {
						            if (ligne.Length < 62) throw new UEG_Exception(16777381,
						                                                           new object[]
						                                                           {
						                                                               LoadPack.StringFormat(
						                                                                   "Erreur de format sur la ligne {0}",
						                                                                   ligne)
						                                                           });

						            var tag = ligne.Substring(8, 20).ToLower().Trim();
						            var date = ligne.Substring(54, 8).ToLower().Trim();


						            // Only the first header line of a tag creates its entry and
						            // sets its date. Later headers for the same tag are ignored.
						            if (!dicCodeTag.ContainsKey(tag))
						            {
						                var codeTag = new CodeTag();
						                codeTag.Tag = tag;
						                codeTag.Date = new DateTime(Convert.ToInt32(date.Substring(0, 4)),
						                                            Convert.ToInt32(date.Substring(4, 2)),
						                                            Convert.ToInt32(date.Substring(6, 2)));
						                dicCodeTag.Add(tag, codeTag);
						            }
						        }
						        else
						        {
						            // For "eol" lines, the tag is in columns 8 to 27, the code in
						            // columns 35 to 50 and the quantity in columns 51 to 59. The
						            // line must be at least 60 characters long. A quantity that is
						            // not numeric makes Convert throw, and the file fails.
						            if (ligne.Substring(0, 3).ToLower() == "eol")
						            {
						                if (ligne.Length < 60) throw new UEG_Exception(16777381,
						                                                               new object[]
						                                                               {
						                                                                   LoadPack.StringFormat(
						                                                                       "Erreur de format sur la ligne {0}",
						                                                                       ligne)
						                                                               });
						                var tag = ligne.Substring(8, 20).ToLower().Trim();
						                var code = ligne.Substring(35, 16).ToLower().Trim();
						                var qte = Convert.ToInt32(ligne.Substring(51, 9).ToLower().Trim());


						                // An "eol" line whose tag has no header yet still gets an
						                // entry, with its date left at MinValue.
						                if (!dicCodeTag.ContainsKey(tag))
						                {
						                    var codeTag = new CodeTag();
						                    codeTag.Tag = tag;
						                    dicCodeTag.Add(tag, codeTag);
						                }

						                // Quantities for the same tag and code are summed, e.g.
						                // two lines of 3 and 2 give 5.
						                if (!dicCodeTag[tag].DicCode.ContainsKey(code))
						                {
						                    var codeEan = new CodeEan();
						                    codeEan.Code = code;
						                    codeEan.Qte = qte;
						                    dicCodeTag[tag].DicCode.Add(code, codeEan);
						                }
						                else
						                {
						                    dicCodeTag[tag].DicCode[code].Qte += qte;
						                }
						            }
						            else
						            {
						                // The "f" trailer carries the expected line count in
						                // columns 1 to 9. With one "eoe", three "eol" and the
						                // trailer, it must read 5. A mismatch fails the file, and
						                // lines after the trailer are never read.
						                if (ligne.Substring(0, 1).ToLower() == "f")
						                {
						                    int nbLigRef = Convert.ToInt32(ligne.Substring(1, 9).ToLower().Trim());
						                    if (nbLignes != nbLigRef)
						                        throw new UEG_Exception(16777381,
						                                                new object[]
						                                                {
						                                                    LoadPack.StringFormat(
						                                                        "Erreur sur le nombre de ligne du fichier",
						                                                        ligne)
						                                                });

						                    break;
						                }
						            }
						        }
						    }
						    // Each tag is handled and committed on its own. A later tag that
						    // throws does not undo the updates already applied for earlier tags of
						    // the same file.
						    foreach (CodeTag code_tag in dicCodeTag.Values)
						    {
						        // Groups keyed by "no_critmod-no_libtaille", so all codes and
						        // transfer lines for the same model criterion and size meet in one
						        // DonneTraMaj.
						        Dictionary<string, DonneTraMaj> dicCo = new Dictionary<string, DonneTraMaj>();
						        string no_enttra = "";
						        // Quotes in the tag are doubled before it goes into the SQL
						        // literal. Only the first matching header is kept.
						        SQLDirectReader readerCodetag = new SQLDirectReader(SqlConnection,
						                                                            string.Format(
						                                                                "SELECT no_enttra FROM enttra WHERE tag = '{0}'",
						                                                                code_tag.Tag.Replace("'", "''")));

						        readerCodetag.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
						        {
						            if (SqlDataResult.DataReader.Read()) no_enttra = SqlDataResult.DataReader.GetString(0);
						        };
						        readerCodetag.Execute(CronTraitment);


						        // A tag with no matching transfer header is logged as an error and
						        // skipped. The rest of the file goes on.
						        if (no_enttra == "")
						        {
						            _LogWriterAdd(
						                LoadPack.StringFormat("Impossible de trouver le transfert correspondant au Tag : {0}",
						                                      code_tag.Tag), Typeligne.Erreur);
						            continue;
						        }

						        //Creation d'un recepteur
								StringBuilder sqlString = new StringBuilder();


								// A UNION of two row kinds with the same 18 columns. Rows marked
								// '1' are the scanned codes with their model, levels and size.
								// Rows marked '2' are this transfer's detail lines, with remaining
								// quantity, stores, dettra key, current qt_t, header code and
								// collection. Zero placeholders keep the column positions aligned.
								sqlString.Append("(");
								sqlString.Append("SELECT '1' AS lib, c.code, ");
								sqlString.Append("0, ");
								sqlString.Append(
									"m.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, cm.no_critmod, lt.no_libtaille, ");
								sqlString.Append("0, 0, lt.ordre, 0, ");
								sqlString.Append("0, 0, 0  ");

								sqlString.Append("FROM code AS c ");
								sqlString.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
								sqlString.Append("LEFT JOIN critmod AS cm ON (cc.no_critmod = cm.no_critmod) ");
								sqlString.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) ");
								sqlString.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
								sqlString.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) ");
								sqlString.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) ");
								sqlString.Append("LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) ");
								sqlString.Append("LEFT JOIN libtaille AS lt ON (cc.no_libtaille = lt.no_libtaille) ");

								// Scanned codes missing from the code table, or excluded by
								// ConditionCode, return no row at all and produce no log line.
								List<string> codes = new List<string>();
								foreach (var codeEan in code_tag.DicCode.Values) codes.Add(codeEan.Code);
								sqlString.AppendFormat("WHERE c.code IN({0}) AND ({1})",
								                       StringSQL.GenerationINCote(codes), ConditionCode.RetourWhereArticle("c"));

								// Only detail lines with a positive remaining quantity (qt_d -
								// qt_t - qt_a) take part.
								sqlString.Append("UNION ");
								sqlString.Append("SELECT '2' AS lib, '', d.qt_d - d.qt_t - d.qt_a, ");
								sqlString.Append(
									"m.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, cm.no_critmod, lt.no_libtaille, ");
								sqlString.Append("l.no_magasind, l.no_magasinc, lt.ordre, d.no_dettra, d.qt_t, e.code_ent, e.no_collection ");

								sqlString.Append("FROM dettra AS d ");
								sqlString.Append("LEFT JOIN ligtra AS l ON (d.no_ligtra = l.no_ligtra) ");
								sqlString.Append("LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) ");
								sqlString.Append("LEFT JOIN article AS a ON (a.no_article = d.no_articled) ");
								sqlString.Append("LEFT JOIN critmod AS cm ON (a.no_critmod = cm.no_critmod) ");
								sqlString.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) ");
								sqlString.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
								sqlString.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) ");
								sqlString.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) ");
								sqlString.Append("LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) ");
								sqlString.Append("LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) ");
								sqlString.AppendFormat("WHERE e.no_enttra = {0} AND d.qt_d - d.qt_t - d.qt_a > 0 ", no_enttra);
								// Sorting by model, levels and size order, then by lib, puts each
								// size's scanned rows before its transfer rows. The transfer lines
								// of a group reach QteTransferts in this order, which is the order
								// in which they are filled.
								sqlString.Append(") ORDER BY code_modele, niv1, niv2, niv3, niv4, ordre, lib");

								var _operation = new SQLDirectReader(SqlConnection, sqlString.ToString());
						        _operation.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
						        {
						            while (SqlDataResult.DataReader.Read())
						            {
						                Reader.CancelCheck();
						                DonneTraMaj donneTraMaj = new DonneTraMaj();
						                string Lib = SqlDataResult.DataReader.GetString(0);
						                donneTraMaj.Code = SqlDataResult.DataReader.GetString(1).Trim();
						                // A scanned code that exists but whose model does not
						                // resolve through the LEFT JOINs has a null code_modele.
						                // It is logged as an unknown barcode and skipped.
						                if (SqlDataResult.DataReader.IsDBNull(3))
						                {
						                    _LogWriterAdd(LoadPack.StringFormat("Code barres [{0}] inexistant", donneTraMaj.Code),
						                                  Typeligne.Warning);
						                    continue;
						                }
						                else
						                {
						                    donneTraMaj.Code_Modele = SqlDataResult.DataReader.GetString(3);
						                    donneTraMaj.Niveau1 = SqlDataResult.DataReader.GetString(4);
						                    donneTraMaj.Niveau2 = SqlDataResult.DataReader.GetString(5);
						                    donneTraMaj.Niveau3 = SqlDataResult.DataReader.GetString(6);
						                    donneTraMaj.Niveau4 = SqlDataResult.DataReader.GetString(7);
						                    donneTraMaj.Taille = SqlDataResult.DataReader.GetString(8);
						                    donneTraMaj.No_CritMod = SqlDataResult.DataReader.GetString(9);
						                    donneTraMaj.No_Libtaille = SqlDataResult.DataReader.GetString(10);

						                    // The first row of a group creates its entry. Later
						                    // rows only add to that entry's lists.
						                    string idCrit = string.Format("{0}-{1}", donneTraMaj.No_CritMod, donneTraMaj.No_Libtaille);

						                    if (!dicCo.ContainsKey(idCrit))
						                        dicCo.Add(idCrit, donneTraMaj);

						                    // The scanned quantity is looked up by the code as
						                    // returned from the database, so it has to match the
						                    // lowercased key that the parser stored.
						                    if (Lib == "1")
						                        dicCo[idCrit].QteSaisies.Add(
						                            new LigQte(code_tag.DicCode[donneTraMaj.Code].Qte, "", 0));
						                    else
						                    {
						                        // Reading the stores on every transfer row is what
						                        // makes the DonneTraMaj setters reject a group
						                        // spread over several source or destination stores.
						                        dicCo[idCrit].No_MagasinD = SqlDataResult.DataReader.GetString(11);
						                        dicCo[idCrit].No_MagasinC = SqlDataResult.DataReader.GetString(12);
						                        dicCo[idCrit].QteTransferts.Add(new LigQte(SqlDataResult.DataReader.GetInt32(2),
						                                                                   SqlDataResult.DataReader.GetString(14),
						                                                                   SqlDataResult.DataReader.GetInt32(15),
						                                                                   SqlDataResult.DataReader.GetInt64(16),
						                                                                   SqlDataResult.DataReader.GetString(17)));
						                    }

						                    // Transfer rows return an empty code, so the group's
						                    // code comes from its first scanned row.
						                    if (dicCo[idCrit].Code == "") dicCo[idCrit].Code = donneTraMaj.Code;
						                }
						            }
						        };
						        _operation.Execute();

						        // Collects every dettra update for this tag, so they are applied
						        // together in one Operation.
						        Instructions Instructions = new Instructions();
						        int nbNonAffecte = 0;
						        foreach (DonneTraMaj donneTraMaj in dicCo.Values)
						        {
						            // Groups that have only transfer rows, with nothing scanned,
						            // are left untouched.
						            if (donneTraMaj.QteSaisies.Count == 0) //si pas de quantité saisie
						                continue;

						            // iQte is the quantity given so far to the current transfer
						            // line, and iLigneTransfert is that line's index. Both carry
						            // over from one scanned entry to the next. iQteAffecte sums
						            // the lines filled completely. QteNonAffecte ends up as the
						            // group's whole scanned total for the warning.
						            int QteNonAffecte = 0;
						            int iQte = 0;
						            int iQteAffecte = 0;
						            int iLigneTransfert = 0;

						            for (int i = 0; i < donneTraMaj.QteSaisies.Count; i++)
						            {
						                // The part of the current scanned entry used so far.
						                int iQteReste2 = 0;

						                // No transfer line is left. The scanned quantity of this
						                // entry and of all later entries is added in and reported
						                // in one warning, and the group stops.
						                if (iLigneTransfert >= donneTraMaj.QteTransferts.Count)
						                {
						                    for (int l = i; l < donneTraMaj.QteSaisies.Count; l++)
						                    {
						                        QteNonAffecte += donneTraMaj.QteSaisies[l].QteDemander;
						                    }
						                    _LogWriterAdd(
						                        LoadPack.StringFormat(
						                            "Modele {0} {1} ({2}) [{7}] transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} pour une quantité saisie de {6}",
						                            donneTraMaj.Code_Modele.ToUpper(),
						                            FormatString.SansChaineVide(donneTraMaj.Niveau1.Style(), donneTraMaj.Niveau2.Style(),
						                                                        donneTraMaj.Niveau3.Style(), donneTraMaj.Niveau4.Style()),
						                            donneTraMaj.Taille.ToUpper(), donneTraMaj.No_MagasinD, donneTraMaj.No_MagasinC,
						                            iQteAffecte, QteNonAffecte, donneTraMaj.Code.Trim()),
						                        Typeligne.Warning);
						                    nbNonAffecte++;
						                    break;
						                }
						                do
						                {
						                    // If the rest of the scanned entry covers the rest of
						                    // the current line, the line is filled completely, and
						                    // qt_t becomes the filled quantity plus the qt_t it
						                    // already had. For example, lines with 5 and 4
						                    // remaining and 7 scanned: the first line gets qt_t =
						                    // 5, and 2 are left for the next line.
						                    if (donneTraMaj.QteSaisies[i].QteDemander - iQteReste2 >=
						                        donneTraMaj.QteTransferts[iLigneTransfert].QteDemander - iQte)
						                    {
						                        iQteReste2 += donneTraMaj.QteTransferts[iLigneTransfert].QteDemander - iQte;
						                        iQte += donneTraMaj.QteTransferts[iLigneTransfert].QteDemander - iQte;
						                        InstructionUpdate instructionDettail = new InstructionUpdate("dettra", new[]
						                                                                                                   {
						                                                                                                       new RepGestionBase.
						                                                                                                           Replication.
						                                                                                                           Field
						                                                                                                           ("qt_t", iQte + donneTraMaj.QteTransferts[iLigneTransfert].QteAjour
						                                                                                                               )
						                                                                                                   },
						                                                                                     donneTraMaj.
						                                                                                         QteTransferts[
						                                                                                             iLigneTransfert
						                                                                                             ].No_Dettail);
						                        Instructions.Add(instructionDettail);
						                        _LogWriterAdd(
						                            LoadPack.StringFormat(
						                                "Modele {0} {1} ({2}) [{8}] transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} dans le bon {6} de la collection [(COL {7})]",
						                                donneTraMaj.Code_Modele.ToUpper(),
						                                FormatString.SansChaineVide(donneTraMaj.Niveau1.Style(),
						                                                            donneTraMaj.Niveau2.Style(),
						                                                            donneTraMaj.Niveau3.Style(),
						                                                            donneTraMaj.Niveau4.Style()),
						                                donneTraMaj.Taille.ToUpper(), donneTraMaj.No_MagasinD,
						                                donneTraMaj.No_MagasinC, iQte,
						                                ProcedureFormatage.PCode(null,
						                                                         donneTraMaj.QteTransferts[iLigneTransfert].
						                                                             Code_Ent), donneTraMaj.QteTransferts[iLigneTransfert].No_Collection, donneTraMaj.Code.Trim()), Typeligne.Information);

						                        iQteAffecte += iQte;
						                        iQte = 0;
						                        iLigneTransfert++;
						                    }
						                    else
						                    {
						                        iQte += (donneTraMaj.QteSaisies[i].QteDemander) - iQteReste2;
						                        iQteReste2 += (donneTraMaj.QteSaisies[i].QteDemander) - iQteReste2;
						                        break;
						                    }
						                }
						                // Stops when the scanned entry is used up or no line is
						                // left. When the lines run out first, the excess of this
						                // entry only increases nbNonAffecte.
						                while (donneTraMaj.QteSaisies[i].QteDemander - iQteReste2 > 0 &&
						                       iLigneTransfert < donneTraMaj.QteTransferts.Count);

						                QteNonAffecte += donneTraMaj.QteSaisies[i].QteDemander;


						                if (iQteReste2 != 0)
						                {
						                    if (donneTraMaj.QteSaisies[i].QteDemander - iQteReste2 > 0) //Ajoute non affecte
						                        nbNonAffecte++;
						                }
						            }

											// A partly filled last line still gets its update,
											// qt_t = iQte + the earlier qt_t. In the 5, 4 and 7
											// example, the second line gets qt_t = 2, with a
											// warning that shows the 4 requested.
											if (iQte != 0)
											{
												InstructionUpdate instructionDettail = new InstructionUpdate("dettra", new[]
																													{
																														new RepGestionBase
																															.
																															Replication.
																															Field ("qt_t",
																																	iQte +
																																	donneTraMaj.
																																		QteTransferts
																																		[
																																			iLigneTransfert
																																		].
																																		QteAjour
																																)
																													},
																											donneTraMaj.
																												QteTransferts[
																													iLigneTransfert]
																												.No_Dettail);
												Instructions.Add(instructionDettail);
												_LogWriterAdd(
														LoadPack.StringFormat(
																"Modele {0} {1} ({2}) [{9}] transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} pour une quantité demandée de {8} dans le bon {6} de la collection [(COL {7})]",
																donneTraMaj.Code_Modele.ToUpper(),
																FormatString.SansChaineVide(donneTraMaj.Niveau1.Style(),
																										donneTraMaj.Niveau2.Style(),
																										donneTraMaj.Niveau3.Style(),
																										donneTraMaj.Niveau4.Style()),
																donneTraMaj.Taille.ToUpper(), donneTraMaj.No_MagasinD,
																donneTraMaj.No_MagasinC, iQte,
																ProcedureFormatage.PCode(null,
																													donneTraMaj.QteTransferts[iLigneTransfert].
																															Code_Ent), donneTraMaj.QteTransferts[iLigneTransfert].No_Collection, donneTraMaj.QteTransferts[iLigneTransfert].QteDemander,donneTraMaj.Code.Trim()), Typeligne.Warning);
											}

											// Lines after the current one got nothing and are only
											// reported with a zero quantity.
											for (int j = iLigneTransfert + 1; j < donneTraMaj.QteTransferts.Count; j++)
											{
												_LogWriterAdd(
														LoadPack.StringFormat(
																"Modele {0} {1} ({2}) transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} pour une quantité demandée de {8} dans le bon {6} de la collection [(COL {7})]",
																donneTraMaj.Code_Modele.ToUpper(),
																FormatString.SansChaineVide(donneTraMaj.Niveau1.Style(),
																										donneTraMaj.Niveau2.Style(),
																										donneTraMaj.Niveau3.Style(),
																										donneTraMaj.Niveau4.Style()),
																donneTraMaj.Taille.ToUpper(), donneTraMaj.No_MagasinD,
																donneTraMaj.No_MagasinC, 0,
																ProcedureFormatage.PCode(null,
																													donneTraMaj.QteTransferts[j].
																															Code_Ent), donneTraMaj.QteTransferts[j].No_Collection, donneTraMaj.QteTransferts[j].QteDemander), Typeligne.Warning);
											}
						        }

						        //Maj de la base
						        if (Instructions.Count > 0)
						        {
						            // The filecontrol record is added to the same Operation as the
						            // dettra updates. A file that produces no update is therefore
						            // not recorded and is read again on the next run.
						            Operation op = new Operation();
						            Instructions.Add(AddControlFile(cheminDetravail + "\\" + fichier));
						            op.Instructions.Add(Instructions);
						            op.TraitementOperation(CronTraitment, Environment, SqlConnection);
						        }


						        //Requete pour Test complet du transfert
						        OpMaj op2 = OpMaj.EnProgression;
						        // Reads the header totals after the updates to decide its state.
						        // If available (qt_d - qt_a) equals realised (qt_t), it becomes
						        // TraiteCorrectement. If realised is nonzero but different, it
						        // becomes EnProgression. If realised is 0 while available is not,
						        // it is left unchanged. For example, 10 and 10 gives correct, 10
						        // and 4 gives in progress, and 10 and 0 gives no update.
						        RepGestionSQL.SQLDirectReader readerFinTransfert = new RepGestionSQL.SQLDirectReader(SqlConnection,
						                                                            string.Format(
						                                                                "SELECT no_enttra, qt_d - qt_a, qt_t FROM enttra WHERE no_enttra = {0}"
						                                                                , no_enttra));

						        readerFinTransfert.DatasTraitment += delegate(RepGestionSQL.SQLDirectReader Reader,
						                                                 RepGestionSQL.SQLReaderResult SqlDataResult)
						        {
						            // Gestion de la traversabilité
						            Operation op = new Operation();
						                while (SqlDataResult.DataReader.Read())
						                {
						                    string r_no_enttra = SqlDataResult.DataReader.GetString(0);
						                    int Qte_dispo = SqlDataResult.DataReader.GetInt32(1);
						                    int Qte_transfert_realise = SqlDataResult.DataReader.GetInt32(2);

						                    // Si quantité affecté est egal à la quantité de l'entete, le transfert est
						                    // traversable, sinon il est en cours.
						                    if (Qte_transfert_realise == Qte_dispo || Qte_transfert_realise != 0)
						                    {
						                        if (Qte_transfert_realise == Qte_dispo) op2 = OpMaj.TraiteCorrectement;
						                        var miajourtxtra = new InstUpdateNoInterne("enttra",
						                                                                   new[] {new Field("maj", (int) op2)},
						                                                                   r_no_enttra);
						                        op.Instructions.Add(miajourtxtra);
						                    }
						                }

						                 if (op.Instructions.Count > 0)
						                {
						                    op.TraitementOperation(CronTraitment, Environment, SqlConnection);
						                }
						        };
						        readerFinTransfert.Execute(CronTraitment);

								// The handler assigns op2 through the closure, and this message
								// reads the value it left after Execute, for each tag of the file.
								if (op2 == OpMaj.TraiteCorrectement)
									_LogWriterAdd(LoadPack.StringFormat("Mise à jour de {0} terminée", fichier), Typeligne.Information);
								else
									_LogWriterAdd(LoadPack.StringFormat("Mise à jour de {0} terminée mais partielle", fichier), Typeligne.Warning);

							}
						}
						catch (Exception ex)
						{
							// Records the file name and the full exception, then goes on to the
							// next file.
							ListeErreur.Add(fichier + " " + ex.ToString());
						}
					}
					finally
					{
						fBouchon.Close();
					}
				}

				// Per-file errors are gathered into one message, one line per error, and the run
				// is flagged as failed.
				if (ListeErreur.Count > 0)
				{
					StringBuilder builder = new StringBuilder();

					foreach (string log in ListeErreur) builder.AppendLine(log);

					OutArgs.Message = builder.ToString();
					OutArgs.IsError = true;
				}
			}
			catch (Exception ex)
			{
				OutArgs.IsError = true;
				OutArgs.Message = ex.ToString();
			}
			finally
			{
				#region Ecriture de la log

				// Runs even after an error, but only when the LogWriter exists and holds lines.
				// The log is saved, read back by its new key and rendered as HTML.
				if ((_LogWriter != null) && (_LogWriter.LigneWriters.Count > 0))
				{
					Operation _operationLog = new Operation();
					_operationLog.Instructions.Add(_LogWriter.InstructionsWrite());

					NoReturns _opsLog = _operationLog.TraitementOperation(CronTraitment, Environment, SqlConnection);

					NoReturn _retourLog = _opsLog.ReturnNoReturn("logapplicatif");
					// The saved log row is tagged with the writer's highest error level.
					_retourLog.Tag = _LogWriter.NiveauErreur;

					// Hyperlinks are turned off, so the HTML attached to the result carries no
					// links.
					FilterBalise _balise = new FilterBalise(CronTraitment, SqlConnection, Environment.UserParams,Environment.UserRights,"");
					_balise.HyperLiens = false;

					LogWriter fileToSend = LogWriter.Read(CronTraitment, SqlConnection, _retourLog.No_Interne.ToString());
					
					// The journal is attached as UTF-16 encoded bytes under the name
					// "Journal.html".
					OutArgs.Attachments.Add(MetierMsgAttachement.CreateFromBytes(Encoding.Unicode.GetBytes(_balise.Changement(fileToSend.GenerationHtml(Environment.UserParams, true))), "Journal.html"));
				}

				#endregion Ecriture de la log
			}
		}

		/// <summary>
		/// Set by ControleDuFichier and read by AddControlFile. It only matches the file being
		/// recorded when the check for that file ran last.
		/// </summary>
		protected string MD5 = "";

		/// <summary>
		/// Holds one entry per failed file, as "name exception". Run turns these into the error
		/// message.
		/// </summary>
		private List<string> ListeErreur = new List<string>();

		#region Gestion du fichier données

		/// <summary>
		/// Méthode de controle sur le nom du fichier
		/// </summary>
		private bool _ControleMapp(string fichier)
		{
			// Math.Min keeps Substring in range for names shorter than two characters. "Dx01.txt"
			// passes, while "d" and "" are rejected.
			if (fichier.Substring(0, Math.Min(2, fichier.Length)).ToLower() == "dx")
			{
				return true;
			}
			return false;
		}

		#endregion Gestion du fichier données

		/// <summary>
		/// Recursively empties the folder but keeps the folder itself. Each subfolder is emptied
		/// first, so the Delete call on it then removes an empty directory.
		/// </summary>
		private void DeleteDossier(string chemindetravail)
		{
			System.IO.DirectoryInfo racineTemp = new DirectoryInfo(chemindetravail);
			System.IO.FileSystemInfo[] AllFichiers = racineTemp.GetFileSystemInfos();
			foreach (System.IO.FileSystemInfo fichier in AllFichiers)
			{
				if ((fichier.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
				{
					DeleteDossier(chemindetravail.TrimEnd(new char[] {'\\', '/'}) + '\\' + fichier.Name);
				}
				fichier.Delete();
			}
		}

		/// <summary>
		/// Cuts the text to at most DChamp.Taille characters, e.g. "ABCDEF" with size 4 gives
		/// "ABCD". Shorter text is returned whole.
		/// </summary>
		protected string ALaBonneTaille(string Donnne, DescriptionChamp DChamp)
		{
			return Donnne.Substring(0, Math.Min(Convert.ToInt32(DChamp.Taille), Donnne.Length));
		}

		private LogWriter _LogWriter = null;

		/// <summary>
		/// Needs _LogWriter to be set, which Run does only after fetching and unzipping the files.
		/// </summary>
		private void _LogWriterAdd(string Message, Typeligne Typeligne)
		{
			_LogWriter.Add(Message, Typeligne);
		}

		/// <summary>
		/// Returns true when filecontrol already holds a DataImport row with the same MD5 and size.
		/// As a side effect, it stores that MD5 in the MD5 field for AddControlFile.
		/// </summary>
		public bool ControleDuFichier(ProgressTraitment Source, string fileName, IDbConnection SqlConnection)
		{

			// The MD5 is produced by IOLicence.Md5Hash from the path argument and stored as
			// hexadecimal text.
			MD5 = IOLicence.Md5Hash.HexaHash(IOLicence.Md5Hash.Hash(fileName));
			FileInfo finfo = new FileInfo(fileName);

			SQLDirectReader reader = new RepGestionSQL.SQLDirectReader(SqlConnection,
			                                                    string.Format(
			                                                        "SELECT Count(*) FROM filecontrol WHERE md5 = '{0}' AND size = '{1}' AND type = '{2}'",
			                                                        MD5, finfo.Length, (int) TypeFile.DataImport));
			// Only the first column of the first row is kept, as the count. ContextReturnData
			// starts at null, so having no row at all can be told apart from a count of zero.
			reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			                             {
			                                 Reader.ContextReturnData = null;
			                                 while (SqlDataResult.DataReader.Read())
			                                 {
			                                     Reader.CancelCheck();
			                                     Reader.ContextReturnData = SqlDataResult.DataReader.GetInt32(0);
			                                     break;
			                                 }
			                             };
			reader.Execute(Source);

			// No row means the count query returned nothing, and that is reported as an exception
			// instead of false.
			if (reader.ContextReturnData == null)
			{
				throw new UEG_Exception(16777332);
			}

			// For example, a count of 0 means the file is new, and 1 or more means it was already
			// imported.
			return ((int) reader.ContextReturnData >= 1);
		}

		/// <summary>
		/// Builds, but does not run, the filecontrol record for the file. It takes the MD5 from the
		/// last ControleDuFichier call and the current size of the file on disk. Run adds it to the
		/// same Operation as that tag's updates.
		/// </summary>
		protected InstInsToUpdate AddControlFile(string fileName)
		{
			FileInfo finfo = new FileInfo(fileName);

			InstInsToUpdate InstFiles =
				new InstInsToUpdate("filecontrol", new[]
				                                   	{
				                                   		new Field("md5", MD5), new Field("size", finfo.Length),
				                                   		new Field("type", (int) TypeFile.DataImport)
				                                   	});

			return InstFiles;
		}
	}
}
