/*
 * Brings a shop's purchase and account rows for one sales line up to date for the member who owns
 * the card on that line, as a single replication instruction. _WriteSql first looks up the member
 * through membre, carte and ligvte. The AMajClient user setting then decides what is rebuilt:
 * achats rows, with any missing modcrit rows created first, only for AchatsEtComptes, and compte
 * rows for three of the settings. Existing rows that the line no longer produces are marked
 * quarantaine 1; if no member is found, every related row for the enabled tables is quarantined
 * instead. All queries run on the one _Operation connection, ligvte.maj is set to 2 at the end,
 * and any failure is rethrown as UEG_Exception carrying the last SQL text.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RepGestionSQL;
using logger;
using System.Data;
using TemplateObjet.ParamsControl;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Instruction metier sur la maj des clients depuis une boutique
	/// </summary>
	public class InstMajClient : InstructionIU, Utilitaire.InstLog
	{
		/// <summary>
		/// Gestionnaire d'erreur du log
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public Utilitaire.LogWriter LogWriter
		{
			get { return _LogWriter; }
			set { _LogWriter = value; }
		}

		/// <summary>
		/// Excluded from both binary and XML serialization, so a deserialized instruction starts
		/// with no writer until LogWarning or LogErreur creates one.
		/// </summary>
		[NonSerialized(), System.Xml.Serialization.XmlIgnore]
		Utilitaire.LogWriter _LogWriter = null;

		/// <summary>
		/// Constructeur d'instruction pour le metier InstMajClient
		/// </summary>
		public InstMajClient()
		{
			// Only the table is set here; the no_ligvte field that _WriteSql reads has to be
			// supplied some other way.
			_Table = "ligvte";
		}

		/// <summary>
		/// Constructeur d'instruction pour le metier InstMajClient
		/// </summary>
		/// <param name="No_LigVte">Identifiant de la ligne de facture à traiter</param>
		public InstMajClient(string No_LigVte) :
			base("ligvte", new Field[] { new Field("no_ligvte", No_LigVte) })
		{
		}

		/// <summary>
		/// LogWarning and LogErreur create the writer on first use, so the LogWriter property can
		/// stay null until a message is logged.
		/// </summary>
		void LogWarning(string msg)
		{
			if (_LogWriter == null) _LogWriter = new Utilitaire.LogWriter();
			_LogWriter.Add(msg, Utilitaire.Typeligne.Warning);
		}
		void LogErreur(string msg)
		{
			if (_LogWriter == null) _LogWriter = new Utilitaire.LogWriter();
			_LogWriter.Add(msg, Utilitaire.Typeligne.Erreur);
		}

		/// <summary>
		/// Protection des valeurs inserees dans une requete SQL
		/// </summary>
		static string ProtegeSql(string Value)
		{
			// Null passes through unchanged, so the formatted query receives an empty substitution
			// rather than an exception.
			if (Value == null) return null;
			// Doubles each single quote so the value stays inside its quoted SQL literal, e.g.
			// O'Neil becomes O''Neil.
			return Value.Replace("'", "''");
		}

		/// <summary>
		/// Creation de l'instruction
		/// </summary>
		protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
		{
			string sql = "";

			try
			{
				// Runs before anything else, because the rest of the method reads its connection
				// and user settings from _Operation.
				_InitEnvironement(Operation);

				// nr is added to the caller's NoReturns only at the very end, so a failure
				// anywhere leaves NoReturns untouched.
				NoReturn nr = new NoReturn(this, Table);
				_ChangeNumeroKey();

				// The sales line key is escaped once here and then reused in every query below.
				string No_LigVte = ProtegeSql(_Fields.ValeurChamp("no_ligvte"));

				// 1e verification de la ligvte
				sql = string.Format("SELECT m.no_membre FROM membre AS m LEFT JOIN carte As c ON(c.no_membre = m.no_membre) LEFT JOIN ligvte AS l ON(l.no_carte = c.no_carte) WHERE l.no_ligvte = '{0}'", No_LigVte);

				// This single command is reused for every query except the modcrit lookups, with
				// CommandText overwritten before each run.
				IDbCommand Command = _Operation._SqlConnection.CreateCommand();
				Command.CommandText = sql;

				bool isOk = false;
				string No_Membre = "";

				IDataReader Reader = null;

				try
				{
					// The WHERE on l.no_ligvte forces the whole chain membre, carte, ligvte to
					// match, so no row comes back if the line is missing or its card has no
					// member; only the first row's member is used.
					Reader = new SQLDataReaderConversion(Command.ExecuteReader());
					if (Reader.Read())
					{
						isOk = true;
						No_Membre = Reader.GetString(0);
					}
				}
				finally
				{
					if (Reader != null) Reader.Close();
					Reader = null;
				}

				if (isOk == true)
				{
					// si la boutique a le droit d'écrire sur les achats et les comptes on mets à jour les tables
					// attention / on ajoute d'abord dans la table modecrit si necessaire

					if (_Operation._Environment.UserParams.Comportement.AMajClient == PreParamsComportement.TypeAMajClient.AchatsEtComptes)
					{
						// on récupere les card detvte pour les update
						Dictionary<string, string> ListeCard = new Dictionary<string, string>();
						// Maps no_detvte to the no_achats of purchase rows that already exist for
						// this line; it decides insert versus update and then collects the rows to
						// quarantine.
						sql = string.Format("SELECT a.no_detvte,a.no_achats FROM achats AS a WHERE a.no_detvte IN (SELECT d.no_detvte FROM detvte AS d WHERE d.no_ligvte = '{0}')", No_LigVte);

						Command.CommandText = sql;

						try
						{
							Reader = new SQLDataReaderConversion(Command.ExecuteReader());

							while (Reader.Read())
							{
								// A no_detvte appearing twice in achats would make Add throw,
								// which the outer catch turns into a UEG_Exception.
								ListeCard.Add(Reader.GetString(0), Reader.GetString(1));
							}

						}
						finally
						{
							if (Reader != null) Reader.Close();
							Reader = null;
						}

						// on recupere la liste des critmod a inserer dans la table modcrit
						Dictionary<string, string> ListeModCrit = new Dictionary<string, string>();

						// Lists each critmod used by a non-quarantined detvte of the line, with
						// its modcrit id, or an empty string when no modcrit row exists yet.
						sql = string.Format("SELECT DISTINCT c.no_critmod, mc.no_modcrit FROM detvte AS d LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN modcrit AS mc ON(mc.no_modele = c.no_modele AND mc.no_critmod = c.no_critmod) WHERE d.no_ligvte = '{0}' AND d.quarantaine = '0'", No_LigVte);

						SQLDirectReader DirectReader = new SQLDirectReader(Operation._SqlConnection, sql);
						DirectReader.DatasTraitment += delegate(SQLDirectReader Sender, SQLReaderResult SqlDataResult)
						{
							while ((SqlDataResult.DataReader.Read() == true))
							{
								Sender.CancelCheck();

								string s_No_ModCrit = "";
								// A null modcrit becomes "", which later marks the critmod as
								// needing a new modcrit row; detvte rows with no critmod are
								// skipped, and duplicate keys keep their first value.
								if (!SqlDataResult.DataReader.IsDBNull(1)) s_No_ModCrit = SqlDataResult.DataReader.GetString(1);

								if (!SqlDataResult.DataReader.IsDBNull(0))
									if (!ListeModCrit.ContainsKey(SqlDataResult.DataReader.GetString(0))) ListeModCrit.Add(SqlDataResult.DataReader.GetString(0), s_No_ModCrit);
							}
						};
						DirectReader.Execute(Operation.OperationProgressTraitment);

						// on traite les modele / crit manquants
						List<string> ListeKeys = new List<string>();
						// Keys are copied into a list so the loop below can assign into
						// ListeModCrit while iterating.
						ListeKeys.AddRange(ListeModCrit.Keys);

						foreach (string No_CritMod in ListeKeys)
						{
							// Only critmods without a modcrit row are handled; those already
							// linked keep their id.
							if (ListeModCrit[No_CritMod] == "")
							{
								InstructionInsert Insert = null;
								IDataReader ReaderModCrit = null;
								IDbCommand CommandModCrit = _Operation._SqlConnection.CreateCommand();

								// Gathers the model code, category and level labels, model and
								// criterion labels and both ids needed to build the modcrit row
								// for this critmod.
								string sqlselect = string.Format("SELECT m.code_modele, c1.libelle, c2.libelle, c3.libelle, c4.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, m.libelle, c.libelle, m.no_modele, c.no_critmod FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)  LEFT JOIN categorie1 AS c1 ON(c1.no_categorie1 = m.no_categorie1) LEFT JOIN categorie2 AS c2 ON(c2.no_categorie2 = m.no_categorie2) LEFT JOIN categorie3 AS c3 ON(c3.no_categorie3 = m.no_categorie3) LEFT JOIN categorie4 AS c4 ON(c4.no_categorie4 = m.no_categorie4) LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) WHERE c.no_critmod = '{0}'", ProtegeSql(No_CritMod));

								CommandModCrit.CommandText = sqlselect;

								try
								{
									ReaderModCrit = new SQLDataReaderConversion(CommandModCrit.ExecuteReader());

									if (ReaderModCrit.Read())
									{
										Insert = new InstructionInsert(
											"modcrit",
											new Field[] {
											 new Field("code_modele", ReaderModCrit.GetString(0)),
											 new Field("categorie1", ReaderModCrit.GetString(1)),
											 new Field("categorie2", ReaderModCrit.GetString(2)),
											 new Field("categorie3", ReaderModCrit.GetString(3)),
											 new Field("categorie4", ReaderModCrit.GetString(4)),
											 new Field("niveau1", ReaderModCrit.GetString(5)),
											 new Field("niveau2", ReaderModCrit.GetString(6)),
											 new Field("niveau3", ReaderModCrit.GetString(7)),
											 new Field("niveau4", ReaderModCrit.GetString(8)),
											 new Field("libmod", ReaderModCrit.GetString(9)),
											 new Field("libcrit", ReaderModCrit.GetString(10)),
											 new Field("no_modele", ReaderModCrit.GetString(11)),
											 new Field("no_critmod", ReaderModCrit.GetString(12)) });
									}
								}
								catch (Exception ex)
								{
									// Failures here carry the lookup query rather than the outer
									// sql; the outer catch wraps this exception a second time.
									throw new UEG_Exception(ex, 16777274, sqlselect);
								}
								finally
								{
									if (ReaderModCrit != null) ReaderModCrit.Close();
									ReaderModCrit = null;
								}

								// If the critmod row is gone, Insert stays null and the entry
								// keeps "", so matching detvte rows later receive an empty
								// No_ModCrit.
								if (Insert != null)
								{
									NoReturns nr_modcrit = new NoReturns();
									// The insert runs immediately with its own NoReturns so that
									// ReturnNo_Interne("modcrit") can hand back the new number for
									// the detvte loop below.
									Insert._WriteSql(Operation, Version, nr_modcrit);

									ListeModCrit[No_CritMod] = nr_modcrit.ReturnNo_Interne("modcrit");
								}
							}

						}

						// on traite les detvte
						sql = string.Format("SELECT d.no_detvte, e.no_magasin, e.caisse, e.date_vte, l.n_debit, d.qt_vte, d.pv, d.pvt ," +
							" d.no_sous_famille, m.no_marque, a.no_libtaille, lt.libelle, c.no_critmod, mc.no_modcrit FROM detvte AS d" +
							" LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte)" +
							" LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte)" +
							" LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod)" +
							" LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)" +
							" LEFT JOIN modcrit AS mc ON(mc.no_modele = c.no_modele AND mc.no_critmod = c.no_critmod)" +
							" LEFT JOIN article AS a ON(a.no_article = d.no_article)" +
							" LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) WHERE d.no_ligvte = '{0}' AND d.quarantaine = '0'", No_LigVte);

						Command.CommandText = sql;

						try
						{
							// Instructions are buffered here and run only once reading is
							// finished.
							Instructions insts = new Instructions();

							Reader = new SQLDataReaderConversion(Command.ExecuteReader());

							while (Reader.Read())
							{
								string No_DetVte = Reader.GetString(0);

								Fields Fields = new Fields();
								// Quarantaine is written as 0, so a purchase row that was
								// quarantined earlier is brought back when its detvte reappears.
								Fields.Add(new Field[] { new Field("No_Membre", No_Membre), new Field("No_Magasin", Reader.GetString(1)), new Field("No_Detvte ", No_DetVte), new Field("Date_Vte", Reader.GetDateTime(3)),
									new Field("Caisse", Reader.GetString(2)), new Field("N_Debit", Reader.GetString(4)), new Field("QT_Vte", Reader.GetString(5)), new Field("PV", Reader.GetDecimal(6)), new Field("PVT", Reader.GetDecimal(7)),
									new Field("Quarantaine", 0) });

								// Each null column is sent as the "%nil%" marker, the same marker
								// InstMajPAMP treats as "no size".
								if (!Reader.IsDBNull(8))
								{
									Fields.Add(new Field("No_Sous_famille", Reader.GetString(8)));
								}
								else
								{
									Fields.Add(new Field("No_Sous_famille", "%nil%"));
								}

								if (!Reader.IsDBNull(9))
								{
									Fields.Add(new Field("No_Marque", Reader.GetString(9)));
								}
								else
								{
									Fields.Add(new Field("No_Marque", "%nil%"));
								}

								if (!Reader.IsDBNull(10))
								{
									Fields.Add(new Field("No_LibTaille", Reader.GetString(10)));
								}
								else
								{
									Fields.Add(new Field("No_LibTaille", "%nil%"));
								}

								if (!Reader.IsDBNull(11))
								{
									Fields.Add(new Field("LibTaille", Reader.GetString(11)));
								}
								else
								{
									Fields.Add(new Field("LibTaille", "%nil%"));
								}

								// Three cases: no critmod gives "%nil%"; an existing modcrit join
								// gives its id; otherwise the id just inserted is taken from
								// ListeModCrit, and if the key is absent no No_ModCrit field is
								// added.
								if (Reader.IsDBNull(12))
								{
									Fields.Add(new Field("No_ModCrit", "%nil%"));
								}
								else if (!Reader.IsDBNull(13))
								{
									Fields.Add(new Field("No_ModCrit", Reader.GetString(13)));
								}
								else
								{
									string No_CritMod = Reader.GetString(12);

									if (ListeModCrit.ContainsKey(No_CritMod))
									{
										Fields.Add(new Field("No_ModCrit", ListeModCrit[No_CritMod]));
									}
								}

								Instruction Inst = null;

								// No achats row for this detvte means an insert; otherwise an
								// update targeted at the stored no_achats.
								if (ListeCard.ContainsKey(No_DetVte) == false)
								{
									Inst = new InstructionInsert("achats", Fields);
								}
								else
								{
									Inst = new InstructionUpdate("achats", Fields, ListeCard[No_DetVte]);
								}

								// Removing each handled detvte leaves in ListeCard only the achats
								// whose detvte is quarantined or gone, and those are quarantined
								// below.
								ListeCard.Remove(No_DetVte);
								insts.Add(Inst);
							}

							// Le lecteur fermé avant les écritures sur la même connexion
							Reader.Close();
							// These writes share one NoReturns of their own that is not merged
							// into the caller's.
							NoReturns nrs = new NoReturns();

							foreach (Instruction Inst in insts)
							{
								Inst._WriteSql(Operation, Version, nrs);
							}

						}
						finally
						{
							if (Reader != null) Reader.Close();
							Reader = null;
						}

						// on update les cards qui n'existent plus
						if (ListeCard.Count > 0)
						{
							// Builds ", 12, 15" for keys 12 and 15; Substring(1) drops the leading
							// comma, giving " 12, 15" for the IN list.
							string s_Liste = "";

							foreach (string Card in ListeCard.Keys)
							{
								string No_Achats = Card;
								s_Liste = s_Liste + ", " + No_Achats;
							}

							s_Liste = s_Liste.Substring(1);

							// Leftover purchase rows are marked quarantaine '1' rather than
							// deleted.
							sql = string.Format("UPDATE achats SET quarantaine = '{0}' WHERE no_detvte IN ({1})", 1, s_Liste);
							Command.CommandText = sql;
							Command.ExecuteNonQuery();
						}
					}

					// Three settings rebuild compte rows; any other AMajClient value skips
					// straight to the ligvte update.
					switch (_Operation._Environment.UserParams.Comportement.AMajClient)
					{
						case PreParamsComportement.TypeAMajClient.AchatsEtComptes:
						case PreParamsComportement.TypeAMajClient.Achats:
						case PreParamsComportement.TypeAMajClient.ComptesEnBanque:

							// on récupere les compte modreg pour les update
							Dictionary<string, string> ListeCompte = new Dictionary<string, string>();
							// Same pattern as ListeCard: maps no_modreg to the existing no_compte,
							// used for insert versus update and for quarantine.
							sql = string.Format("SELECT c.no_modreg, c.no_compte FROM compte AS c WHERE c.no_modreg IN (SELECT m.no_modreg FROM modreg AS m WHERE m.no_ligvte = '{0}')", No_LigVte);
							Command.CommandText = sql;

							try
							{
								Reader = new SQLDataReaderConversion(Command.ExecuteReader());

								while (Reader.Read())
								{
									ListeCompte.Add(Reader.GetString(0), Reader.GetString(1));
								}

							}
							finally
							{
								if (Reader != null) Reader.Close();
								Reader = null;
							}

							string TypeReg = "";

							// Only under ComptesEnBanque is a filter added that keeps reglement
							// rows whose flag, masked by the first constant, equals one of the
							// four other listed values; otherwise TypeReg stays empty and every
							// payment row is taken.
							if (_Operation._Environment.UserParams.Comportement.AMajClient == PreParamsComportement.TypeAMajClient.ComptesEnBanque)
							{
								TypeReg = String.Format(" AND ((r.flag & {0}) = {1} OR (r.flag & {0}) = {2} OR (r.flag & {0}) = {3} OR (r.flag & {0}) = {4})",
									133693440,
									3670016,
									5242880,
									4718592,
									4194304);
							}

							// Only non-quarantined modreg rows of the line are read, joined to the
							// sale header and reglement for shop, till, date and type.
							sql = string.Format("SELECT m.no_modreg, e.no_magasin, e.caisse, e.date_vte, l.n_debit, m.rg, m.no_reglement, r.type_reg, m.date_dif FROM modreg AS m LEFT JOIN ligvte AS l ON(m.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) LEFT JOIN reglement AS r ON(m.no_reglement = r.no_reglement)  WHERE m.no_ligvte = '{0}'  AND m.quarantaine = '0'{1}", No_LigVte, TypeReg);
							Command.CommandText = sql;

							try
							{
								Instructions insts = new Instructions();

								Reader = new SQLDataReaderConversion(Command.ExecuteReader());

								while (Reader.Read())
								{
									string No_Modreg = Reader.GetString(0);

									Fields Fields = new Fields();
									Fields.Add(new Field[] { new Field("No_Membre", No_Membre), new Field("No_Magasin", Reader.GetString(1)), new Field("No_Reglement", Reader.GetString(6)), new Field("No_ModReg", No_Modreg), new Field("Date_Vte", Reader.GetDateTime(3)),
										new Field("Caisse", Reader.GetString(2)), new Field("N_Debit", Reader.GetString(4)), new Field("Type_Reg", Reader.GetString(7)), new Field("Rg", Reader.GetDecimal(5)), new Field("Quarantaine", 0) });

									// A null deferred date is sent as "%nil%".
									if (!Reader.IsDBNull(8))
									{
										Fields.Add(new Field("Date_dif", Reader.GetDateTime(8)));
									}
									else
									{
										Fields.Add(new Field("Date_dif", "%nil%"));
									}

									Instruction Inst = null;

									// No compte row for this modreg means an insert; otherwise an
									// update of the stored no_compte.
									if (ListeCompte.ContainsKey(No_Modreg) == false)
									{
										Inst = new InstructionInsert("compte", Fields);
									}
									else
									{
										Inst = new InstructionUpdate("compte", Fields, ListeCompte[No_Modreg]);
									}

									// Under ComptesEnBanque, existing compte rows whose payment
									// type fails the flag filter are never removed here, so they
									// are quarantined below.
									ListeCompte.Remove(No_Modreg);
									insts.Add(Inst);

								}

								// Le lecteur fermé avant les écritures sur la même connexion
								Reader.Close();
								NoReturns nrs = new NoReturns();

								foreach (Instruction Inst in insts)
								{
									Inst._WriteSql(Operation, Version, nrs);
								}

							}
							finally
							{
								if (Reader != null) Reader.Close();
								Reader = null;
							}

							// on update les comptes qui n'existent plus
							if (ListeCompte.Count > 0)
							{
								// Same list building as for achats: a leading ", " is added before
								// each key and the first comma is then cut off.
								string s_Liste = "";

								foreach (string Compte in ListeCompte.Keys)
								{
									string No_Compte = Compte;
									s_Liste = s_Liste + ", " + No_Compte;
								}

								s_Liste = s_Liste.Substring(1);

								// Leftover account rows are marked quarantaine '1'.
								sql = String.Format("UPDATE compte SET quarantaine = '{0}' WHERE no_modreg IN ({1})", 1, s_Liste);
								Command.CommandText = sql;
								Command.ExecuteNonQuery();
							}
							break;
					}
				}
				else
				{
					// la carte n'existe plus dans le magasin, on la met à la quarantaine si elle existe
					if (_Operation._Environment.UserParams.Comportement.AMajClient == PreParamsComportement.TypeAMajClient.AchatsEtComptes)
					{
						// With no member found, every achats row for the line's detvte is
						// quarantined, but only under AchatsEtComptes.
						sql = String.Format("UPDATE achats SET quarantaine = '{0}' WHERE no_detvte IN (SELECT d.no_detvte FROM detvte AS d WHERE d.no_ligvte = '{1}')", 1, No_LigVte);
						Command.CommandText = sql;
						Command.ExecuteNonQuery();
					}

					switch (_Operation._Environment.UserParams.Comportement.AMajClient)
					{
						case PreParamsComportement.TypeAMajClient.AchatsEtComptes:
						case PreParamsComportement.TypeAMajClient.Achats:
						case PreParamsComportement.TypeAMajClient.ComptesEnBanque:
							// The line's compte rows are quarantined under the same three settings
							// that rebuild them when a member is found.
							sql = String.Format("UPDATE compte SET quarantaine = '{0}' WHERE no_modreg IN (SELECT m.no_modreg FROM modreg AS m WHERE m.no_ligvte = '{1}')", 1, No_LigVte);
							Command.CommandText = sql;
							Command.ExecuteNonQuery();
							break;
					}

				}

				// on mets la ligvte à jour
				sql = String.Format("UPDATE ligvte SET maj = '{0}' WHERE no_ligvte = '{1}'", 2, No_LigVte);
				// maj is set to 2 in both branches and for every AMajClient value.
				Command.CommandText = sql;
				Command.ExecuteNonQuery();

				// Reached only when every write succeeded; nr is then handed to the caller.
				TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
				NoReturns.Add(nr);
			}
			catch (Exception ex)
			{
				// Any failure, including the already-wrapped modcrit lookup error, is rethrown
				// with the SQL last assigned to sql.
				throw new UEG_Exception(ex, 16777274, sql);
			}

		}

		#region SqlQuery - Unused
		/// <summary>
		/// Creation de l'instruction select pour IStandardTable
		/// </summary>
		protected internal override string _SqlQuery()
		{
			// Always throws; this instruction does its work only through _WriteSql.
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
	}
}
