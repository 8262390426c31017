/*
 * Updates an inventory barcode file. The job arguments pick the file and a force flag, and the
 * file's header row gives the store and the inventory. The file's barcode lines are then sent in
 * blocks, as replication operations, to that store. The collected log is always sent to the same
 * store at the end, and a cancellation is re-thrown only after that.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Replication;
using DalvaFen.Constantes;
using IOLicence;
using LoadResources;
using RepGestionSQL;
using System.Data;
using Npgsql;
using TemplateObjet;

namespace RepGestionBase.Utilitaire {
	public class MAJInvBar : MAJGeneric {
		/// <summary>
		/// Upper bound on the counter that cuts the barcode lines into separate replication
		/// operations.
		/// </summary>
		const int _CodeBarreMaxParBlocInstructions = 50;
		LogWriter _LogWriter = null;
		/// <summary>
		/// When true, every line of the file is resent, not only the lines whose maj state differs
		/// from correctly processed.
		/// </summary>
		bool _ForceMaj = false;
		/// <summary>
		/// Set by SetParams to the numeric file key in text form, and used in every query of Run.
		/// </summary>
		string _NoEntInvBar = "";

		protected override void SetParams(string Args) {
			// Expects at least two space-separated arguments: the file number, then "on" or any
			// other word for the force flag. The number goes through Int64, so a non-numeric value
			// throws here.
			string[] lstArgs = Args.Split(' ');
			if (lstArgs[1].ToLower() == "on") _ForceMaj = true; else _ForceMaj = false;
			_NoEntInvBar = Convert.ToString(Convert.ToInt64(lstArgs[0]));
		}
		public override CSTRights[] NeedRights() {
			return new CSTRights[] { CSTRights.SaisieParCodeBarre_MiseAJourInv };
		}

		public override string GetTraitmentName() {
			return LoadPack.Translate("Mise à jour de fichier d'inventaire");
		}
		protected override RepGestionBase.Replication.NoReturns Run() {
			bool CancelTraitement = false;
			RepGestionBase.Replication.Operation operation = null;

			string LibelleFichier = "", NoMag = "", CodeMag = "", LibelleInvent = "";
			DalvaFen.Constantes.JobTypes jobType = DalvaFen.Constantes.JobTypes.TempInventaire;
				
			//récupération des informations pour générer les logs
			SQLDirectReader ReaderInventaire = new SQLDirectReader(_SqlConnection, String.Format("SELECT e.libelle, m.no_magasin, m.code_magasin, i.libelle, i.priv FROM entinvbar AS e LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) LEFT JOIN invent AS i ON (i.no_invent = e.no_invent) WHERE e.no_entinvbar = '{0}'", _NoEntInvBar));
			// Reads a single header row, and the job stops before any log is built if there is
			// none. A nonzero priv value sends the work under the private inventory job type.
			ReaderInventaire.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
				if (SqlDataResult.DataReader.Read()) {
					LibelleFichier = SqlDataResult.DataReader.GetString(0);
					NoMag =SqlDataResult.DataReader.GetString(1);
					CodeMag = SqlDataResult.DataReader.GetString(2);
					LibelleInvent = SqlDataResult.DataReader.GetString(3);
					if (Convert.ToBoolean(SqlDataResult.DataReader.GetInt32(4))) jobType = DalvaFen.Constantes.JobTypes.TempInventairePrivate;
				} else {
					throw new Exception(LoadPack.Translate(_SlotCulture, "Le fichier d'inventaire spécifié est introuvable !"));
				}
			};
			ReaderInventaire.Execute(_MAJTraitment);

			//affichage pour log
			_LogWriter = new LogWriter(LoadPack.Translate("Mise à jour du fichier inventaire"), TypeLogApplicatif.InvBar);
			_LogWriter.DateTime = DateTime.Now;
			// With no inventory linked, only a warning is logged and no barcode line is sent, but
			// the log still goes to the store below.
			if (LibelleInvent == null) {
				_LogWriter.Add(LoadPack.StringFormat("Aucun inventaire n'a été sélectionné. La mise à jour du fichier «{0}» pour le magasin «[(MAG {1})]» n'est donc pas possible !", LibelleFichier, CodeMag), Typeligne.Warning);				
			} else {
				try {

					_LogWriter.Add(LoadPack.StringFormat("Fichier «{0}», concernant le magasin «[(MAG {1})]» et l'inventaire «{2}»...", LibelleFichier, CodeMag, LibelleInvent), Typeligne.Information);

					//recupérer la liste des nocodebarres qui sont a mettre à jour
					SQLDirectReader readNoInvCode;
					if (_ForceMaj) readNoInvCode = new SQLDirectReader(_SqlConnection, String.Format("SELECT no_invcode FROM invcode WHERE no_entinvbar = '{0}'", _NoEntInvBar));
					else readNoInvCode = new SQLDirectReader(_SqlConnection, String.Format("SELECT no_invcode FROM invcode WHERE no_entinvbar = '{0}' AND maj <> '{1}'", _NoEntInvBar, Convert.ToInt32(DalvaFen.OpMaj.TraiteCorrectement)));
					readNoInvCode.DatasTraitment += readNoInvCode_DatasTraitment;
					readNoInvCode.Execute(_MAJTraitment);
					List<string> lstNoInvCode = (List<string>)readNoInvCode.ContextReturnData;

					int cpt = 0;
					Instructions instructions = new Instructions();
					foreach (string Code in lstNoInvCode) {
						// Once the counter passes the bound, the instructions gathered so far go
						// to the store as one operation and a new block starts. The counter
						// restarts at one because the current code is added to the new block.
						if (cpt++ > _CodeBarreMaxParBlocInstructions) {
							operation = new RepGestionBase.Replication.Operation() {
								No_Magasins = new string[] { NoMag },
								JobType = jobType,
								Priority = RepPriorities.INVENTAIRE
							};
							operation.Instructions.Add(instructions);
							operation.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
							cpt = 1;
							instructions = new Instructions();
						}
						InstMajInvCode tmp = new InstMajInvCode(Code, _ForceMaj);
						tmp.LogWriter = _LogWriter;
						instructions.Add(tmp);
					}
					// Sends the last partial block; an empty list sends nothing.
					if (instructions.Count > 0) {
						operation = new RepGestionBase.Replication.Operation() {
							No_Magasins = new string[] { NoMag },
							JobType = jobType,
							Priority = RepPriorities.INVENTAIRE
						};
						operation.Instructions.Add(instructions);
						operation.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
					}
					_LogWriter.Add(LoadPack.Translate("Mise à jour terminée"), Typeligne.Information);
				}
				catch (Exception ex) {
					// A cancellation is kept so it can be re-thrown after the log reaches the
					// store; other errors are only logged.
					CancelTraitement = ex is CancelException;
					// Logs each level of the inner exception chain as HTML, with newlines turned
					// into line breaks.
					while (ex != null) {
						_LogWriter.Add(ex.Message.Replace("\n", "<br/>") + "<br/><br/><i>" + ex.Source.Replace("\n", "<br/>") + ex.StackTrace.Replace("\n", "<br/>") + "</i>", Typeligne.Erreur);
						ex = ex.InnerException;
					}
				}
				finally {
				}
			}
			
			//log sur magasin
			operation = new RepGestionBase.Replication.Operation() {
				No_Magasins = new string[] { NoMag },
				JobType = jobType,
				Priority = RepPriorities.INVENTAIRE
			};
			// A new operation carries only the log, so the earlier batch operations are not sent
			// again.
			operation.Instructions.Add(_LogWriter.InstructionsWrite(NoMag));
			NoReturns rs = null;
			if (operation != null) {
				rs = operation.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
				RepGestionBase.Replication.NoReturn r = rs.ReturnNoReturn("logapplicatif");
				// The log's error level is attached to the return entry named logapplicatif.
				r.Tag = _LogWriter.NiveauErreur;
			}
			if (CancelTraitement) throw new CancelException(false);
			return rs;
		}

		/// <summary>
		/// Collects the first column of every row, checking for cancellation on each row. The list
		/// goes back through ContextReturnData, which Run casts after Execute.
		/// </summary>
		private void readNoInvCode_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			List<string> lstNoInvCode = new List<string>();
			while (SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				lstNoInvCode.Add(SqlDataResult.DataReader.GetString(0));
			}
			Reader.ContextReturnData = lstNoInvCode;
		}
	}
}
