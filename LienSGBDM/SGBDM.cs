/*
 * Turns database instructions into replication jobs and sends them to the replication service
 * through one shared RepStream; it also parses SQL date strings and asks the service for a cache
 * timestamp. The static constructor creates the connection pool and the stream and subscribes to
 * AfterLogin, so that after login the pool's database URL is set from the user's parameters and
 * its schema is read. The synchronous overloads build a RepJob, set its priority, flags and store
 * numbers, call ComputeSecurity, serialize it into a "WRITEBASE" query packet, encrypt the packet
 * with Job.RS and return the answer from Replicateur.Send. The Form overloads do the same work
 * inside a DesignProgress Traitment started with BeginExecute: the parameters travel in
 * ContextData, the answer in ContextReturnData, and the finish callback runs only when no
 * exception was reported. Overloads that take no priority use RepPriorities.HighPriority.
 */
using System;
using RepClient;
using NetworkLayer.Comm;
using RepGestionBase.Replication;
using NetworkLayer;
using logger;
using RepClient.RepMessaging;
using LoadResources;
using RepGestionSQL;
using NetworkLayer.Utilitaires;
using DalvaFen;
using System.Windows.Forms;
using TemplateObjet;
using DesignProgress;
using DalvaFen.Constantes;
using InfosReaders;

namespace LienSGBDM
{
	/// <summary>
	/// Holds only static members, so every caller in the process shares the same pool, stream and
	/// store information.
	/// </summary>
	public class SGBDM
	{
		/// <summary>
		/// Callback for the Form-based senders: it receives the service's answer once the progress
		/// treatment has finished without an exception.
		/// </summary>
		public delegate void SendToReplicateurEndOperationHandler(RepMessage Message);

		/// <summary>
		/// Created in the static constructor; its DbURL is set only once the replication stream
		/// reports a login.
		/// </summary>
		public static SqlConnectionsPool ListeConnexions;

		/// <summary>
		/// Static and writable, so any assignment changes the value for the whole process.
		/// </summary>
		public static TypeSGBDM TypeSGBDM = TypeSGBDM.PostgreSql8;

		/// <summary>
		/// Every send method below goes through this one stream, as does the cache query in
		/// traiment_TraitmentProc.
		/// </summary>
		public static RepStream Replicateur;
		/// <summary>
		/// Informations relatives aux magasins
		/// </summary>
		public static InfosMagasins Magasins = InfosMagasins.Empty;
		
		/// <summary>
		/// Splits on '-', ' ' and ':', so "YYYY-MM-DD hh:mm:ss" yields six parts and "YYYY-MM-DD"
		/// yields three. More than three parts is read as date plus time, so a string with four or
		/// five parts indexes past the end of the array. That error, like a null input, a
		/// non-numeric part (fractional seconds such as "ss.fff" fail Convert.ToInt32) or an
		/// out-of-range field, is caught and rethrown as a new Exception that keeps only the
		/// original message.
		/// </summary>
		public static DateTime DateFromSQL(string DateSQL)
		{
			try
			{
				string[] tables = DateSQL.Split("- :".ToCharArray());

				if (tables.Length > 3)
					return new DateTime(Convert.ToInt32(tables[0]), Convert.ToInt32(tables[1]), Convert.ToInt32(tables[2]), Convert.ToInt32(tables[3]), Convert.ToInt32(tables[4]), Convert.ToInt32(tables[5]));
				else
					return new DateTime(Convert.ToInt32(tables[0]), Convert.ToInt32(tables[1]), Convert.ToInt32(tables[2]));
			}
			catch (Exception E)
			{ throw new Exception(LoadPack.StringFormat("La date '{0}' ne semble pas être une date SQL reconnue par le système (err. {1})!", DateSQL, E.Message)); }
		}

		/// <summary>
		/// Runs once, before the first use of any static member. Creating the stream before
		/// subscribing to AfterLogin ensures the handler is in place before any login can happen.
		/// </summary>
		static SGBDM()
		{
			ListeConnexions = new SqlConnectionsPool();

			Replicateur = new RepStream();

			Replicateur.AfterLogin += Replicateur_LoadUserInfos;

            // 240 * 60 evaluates to 14400.
            ListeConnexions.ConnectionLifeTime = 240 * 60; // 4 heures
		}
		
		/// <summary>
		/// AfterLogin handler: it points the pool at the database described by the user's
		/// BaseParams, then reads BaseSchema. Any failure, including a malformed URL, is wrapped in
		/// a UEG_Exception with a fixed code and so propagates back into the login path.
		/// </summary>
		private static void Replicateur_LoadUserInfos(ProgressTraitment Traitment, RepStream Replicateur, RepConnectedUser UserInfos)
		{
            try
            {
                // Charge la structure de la base de donnée
				ListeConnexions.DbURL = VNWURL.FromString(UserInfos.BaseParams);

                // A null schema is tolerated; the lookup of "operations" runs only when a schema
                // exists, and its return value is not used.
                InfoTables IT = ListeConnexions.BaseSchema;
                if (IT != null)
                    IT.ReturnObject("operations");
            }
            catch (Exception E)
            { throw new UEG_Exception(E, 33554463); }
		}
		
		/// <summary>
		/// Envoi une opération au réplicateur est attend la réponse de celui ci
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="Job">le travail à envoyer</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepJob Job)
		{ 
			// The caller's job is sent as given; only its security is computed here, so priority,
			// flags and store numbers must already be set. The packet is encrypted with Job.RS,
			// which the job exposes after ComputeSecurity.
			Job.ComputeSecurity();

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			// Returns whatever Replicateur.Send returns for the current treatment; nothing is
			// retried or checked here.
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="Parent">Fenêtre parent de la progression d'envoi</param>
		/// <param name="Job">Le travail à envoyer</param>
		/// <param name="FinishMethod">méthode a exéctuer à la fin de l'envoi (ou NULL)</param>
		private static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, RepJob Job)
		{
			// Unlike the other Form senders, this one passes its state by closure: answer is
			// written by the worker delegate and read by the completion delegate, instead of going
			// through ContextData and ContextReturnData.
			DesignProgress.Traitment T = new Traitment();			

			T.Title = LoadPack.Translate("Envoi au service de réplication...");
			// Only the empty string gets the default title; a null Title is passed to ProgressStep
			// unchanged.
			if (Title == "")
				Title = LoadPack.Translate("Enregistrement des données");

			T.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));

			RepMessage answer = null;

			T.TraitmentProc += delegate(Traitment Source, ProgressStats ProgressView)
			{
				// Switches to step 0, the only step added above; CurrentNbMade is then increased
				// once, after the packet is built and before it is sent.
				ProgressView.ChangeToStep(0, 2);

				Job.ComputeSecurity();

				RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
				TALDABEXPacket P = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());

				ProgressView.CurrentNbMade++;
				P.SetEncryption(Job.RS);
				answer = Replicateur.Send(Source, P);
			};

			T.TraitmentComplete += delegate(Traitment Source, Exception ex, ref bool HandledEx)
			{
				// The finish method runs only on success; when the treatment reports an exception,
				// it is not called and HandledEx is left unchanged.
				if (ex == null)
				{
					if (FinishMethod != null)
						FinishMethod(answer);
				}
			};

			T.BeginExecute(Parent);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instruction">L'instruction à envoyer</param>
		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction)
		{
			// OR-ing keeps any flags RepJob already set and adds the deferred-operation bit.
			RepJob Job = new RepJob(instruction);
			Job.F |= OperationFlag.OFDiffOperation;
			Job.Priority = Priority;
			Job.ComputeSecurity();

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instructions">Les instructions à envoyer</param>
		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions instructions)
		{
			RepJob Job = new RepJob(instructions);
			Job.F |= OperationFlag.OFDiffOperation;
			Job.Priority = Priority;
			Job.ComputeSecurity();

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instruction">l'instruction à envoyer</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction)
		{
			RepJob Job = new RepJob(instruction);
			Job.Priority = Priority;
			Job.ComputeSecurity();

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions instructions)
		{
			RepJob Job = new RepJob(instructions);
			Job.Priority = Priority;
			Job.ComputeSecurity();

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instructions">les instructions à envoyer</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction[] instructions)
		{
			// The collection initializer calls Instructions.Add once with the whole array, the
			// same Add overload that SendToReplicateurOperation uses for arrays.
			RepJob Job = new RepJob(new Instructions() { instructions });
			Job.Priority = Priority;
			Job.ComputeSecurity();

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instruction">L'instruction à envoyer</param>
		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction, params string[] No_Magasins)
		{
			RepJob Job = new RepJob(instruction);
			Job.F |= OperationFlag.OFDiffOperation;
			Job.Priority = Priority;
			Job.ComputeSecurity();
			// Called with no trailing arguments, the params form gives an empty No_Magasins array,
			// not null.
			Job.No_Magasins = No_Magasins;

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instructions">Les instructions à envoyer</param>
		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions instructions, params string[] No_Magasins)
		{
			RepJob Job = new RepJob(instructions);
			Job.F |= OperationFlag.OFDiffOperation;
			Job.Priority = Priority;
			Job.ComputeSecurity();
			Job.No_Magasins = No_Magasins;

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instruction">l'instruction à envoyer</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction, params string[] No_Magasins)
		{
			RepJob Job = new RepJob(instruction);
			Job.ComputeSecurity();
			Job.Priority = Priority;
			Job.No_Magasins = No_Magasins;

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instructions">les instructions à envoyer</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction[] instructions, params string[] No_Magasins)
		{
			RepJob Job = new RepJob(new Instructions() { instructions });
			Job.Priority = Priority;
			Job.ComputeSecurity();
			Job.No_Magasins = No_Magasins;

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="Instructions">les instructions à envoyer</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, string NomDeTransaction, RepPriorities Priority, JobTypes JobTypes, Instructions Instructions, params string[] No_Magasins)
		{
			// The most complete synchronous overload: transaction name and job type are set on the
			// job in addition to priority and store numbers, and the other fields keep the RepJob
			// defaults.
			RepJob Job = new RepJob(Instructions);
			Job.Priority = Priority;
			Job.ComputeSecurity();
			Job.No_Magasins = No_Magasins;
			Job.NomDeTransation = NomDeTransaction;
			Job.JobType = JobTypes;

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="Instructions">les instructions à envoyer</param>
		/// <returns></returns>
		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions Instructions, params string[] No_Magasins)
		{
			RepJob Job = new RepJob(Instructions);
			Job.Priority = Priority;
			Job.ComputeSecurity();
			Job.No_Magasins = No_Magasins;
			
			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket Pkt = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());
			Pkt.SetEncryption(Job.RS);
			return Replicateur.Send(SendTraitment, Pkt);
		}

		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instruction instruction)
		{
			return SendToReplicateurDiffOp(SendTraitment, RepPriorities.HighPriority, instruction);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instructions">Les instructions à envoyer</param>
 		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instructions instructions)
		{
			return SendToReplicateurDiffOp(SendTraitment, RepPriorities.HighPriority, instructions);
		}

		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction instruction)
		{
			return SendToReplicateur(SendTraitment, RepPriorities.HighPriority, instruction);
		}

		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction[] instructions)
		{
			return SendToReplicateur(SendTraitment, RepPriorities.HighPriority, instructions);
		}

		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instructions instructions)
		{
			return SendToReplicateur(SendTraitment, RepPriorities.HighPriority, instructions);
		}

		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instruction instruction, params string[] No_Magasins)
		{
			return SendToReplicateurDiffOp(SendTraitment, RepPriorities.HighPriority, instruction, No_Magasins);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="SendTraitment">Le traitment en cours</param>
		/// <param name="instructions">Les instructions à envoyer</param>
		public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instructions instructions, params string[] No_Magasins)
		{
			return SendToReplicateurDiffOp(SendTraitment, RepPriorities.HighPriority, instructions, No_Magasins);
		}

		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction instruction, params string[] No_Magasins)
		{
			return SendToReplicateur(SendTraitment, RepPriorities.HighPriority, instruction, No_Magasins);
		}

		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction[] instructions, params string[] No_Magasins)
		{
			return SendToReplicateur(SendTraitment, RepPriorities.HighPriority, instructions, No_Magasins);
		}

		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, string NomDeTransaction, Instructions Instructions, params string[] No_Magasins)
		{
			// Defaults to HighPriority and JobTypes.Replication.
			return SendToReplicateur(SendTraitment, NomDeTransaction, RepPriorities.HighPriority, JobTypes.Replication, Instructions, No_Magasins);
		}

		public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instructions Instructions, params string[] No_Magasins)
		{
			return SendToReplicateur(SendTraitment, RepPriorities.HighPriority, Instructions, No_Magasins);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="Parent">Fenêtre parent de la progression d'envoi</param>
		/// <param name="Instructions">Les instructions à envoyer</param>
		/// <param name="FinishMethod">méthode a exéctuer à la fin de l'envoi (ou NULL)</param>
		public static void SendToReplicateurDiffOp(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, params Instruction[] Instructions )
		{
			// Deferred version run in a progress window; TraitmentParams is built with DiffOp
			// true, so SendToReplicateurOperation adds OFDiffOperation to the job.
			DesignProgress.Traitment T = new Traitment();

			T.Title = LoadPack.Translate("Envoi au service de réplication...");
			if (Title == "")
				Title = LoadPack.Translate("Enregistrement des données");

			T.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));

			// The params array is stored as an object; SendToReplicateurOperation recognises it
			// through its Instruction[] branch.
			T.ContextData = new TraitmentParams(FinishMethod, true, Priority, Instructions);

			// The same static worker and completion handlers serve every Form-based sender, and
			// each treatment's own ContextData keeps them apart.
			T.TraitmentProc += SendToReplicateurOperation;

			T.TraitmentComplete += SendTraitment_TraitmentComplete;

			T.BeginExecute(Parent);
		}

		/// <summary>
		/// Envoi une opération au réplicateur en différé
		/// </summary>
		/// <param name="Parent">Fenêtre parent de la progression d'envoi</param>
		/// <param name="Instructions">Les instructions à envoyer</param>
		/// <param name="FinishMethod">méthode a exéctuer à la fin de l'envoi (ou NULL)</param>
		public static void SendToReplicateurDiffOp(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, Instructions Instructions)
		{
			DesignProgress.Traitment T = new Traitment();

			T.Title = LoadPack.Translate("Envoi au service de réplication...");
			if (Title == "")
				Title = LoadPack.Translate("Enregistrement des données");

			T.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));

			T.ContextData = new TraitmentParams(FinishMethod, true, Priority, Instructions);

			T.TraitmentProc += SendToReplicateurOperation;

			T.TraitmentComplete += SendTraitment_TraitmentComplete;

			T.BeginExecute(Parent);
		}

		public static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, Instruction Instruction)
		{
			// The cast to object is needed: without it, overload resolution would select this same
			// method again and recurse without end, instead of reaching the private Object
			// overload.
			SendToReplicateur(Parent, Title, Priority, FinishMethod, (object)Instruction);
		}

		public static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, Instruction[] Instructions)
		{
			SendToReplicateur(Parent, Title, Priority, FinishMethod, (object)Instructions);
		}


		public static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, Instructions Instructions)
		{
			SendToReplicateur(Parent, Title, Priority, FinishMethod, (object)Instructions);
		}

		/// <summary>
		/// Envoi une opération au réplicateur
		/// </summary>
		/// <param name="Parent">Fenêtre parent de la progression d'envoi</param>
		/// <param name="Instructions">L'instruction (ou les instructions) à envoyer</param>
		/// <param name="FinishMethod">méthode a exéctuer à la fin de l'envoi (ou NULL)</param>
		private static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, Object Instructions)
		{
			// Non-deferred version: the three-argument TraitmentParams constructor leaves IsDiff
			// false.
			DesignProgress.Traitment T = new Traitment();
			
			T.Title = LoadPack.Translate("Envoi au service de réplication...");

			if (Title == "")
				Title = LoadPack.Translate("Enregistrement des données");

			T.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));

			T.ContextData = new TraitmentParams(FinishMethod, Priority, Instructions);

			T.TraitmentProc += SendToReplicateurOperation;

			T.TraitmentComplete += SendTraitment_TraitmentComplete;

			T.BeginExecute(Parent);
		}

		/// <summary>
		/// Courroutine exécutée lorsque l'envoi de l'opération au réplicateur a été complétée
		/// </summary>
		static void SendTraitment_TraitmentComplete(Traitment Source, Exception ex, ref bool HandledEx)
		{
			// Runs on completion of any treatment started by the senders above and assumes
			// ContextData is the TraitmentParams they stored. The answer is read back from
			// ContextReturnData, where SendToReplicateurOperation put it.
			if (ex == null)
			{
				if ((Source.ContextData as TraitmentParams).EndOpHandler != null)
					(Source.ContextData as TraitmentParams).EndOpHandler(Source.ContextReturnData as RepMessage);
			}
		}


		/// <summary>
		/// Courroutine effectuant l'envoi d'opération au réplicateur
		/// </summary>
		static void SendToReplicateurOperation(Traitment Source, ProgressStats ProgressView)
		{
			// Cleared first, so that a send that throws leaves null instead of a previous answer.
			Source.ContextReturnData = null;

			ProgressView.ChangeToStep(0, 2);
			TraitmentParams Params = Source.ContextData as TraitmentParams;

            Instructions Instructions_ = new Instructions();

            // The three accepted shapes are normalised into one Instructions list. Any other
            // value, including null, matches no branch and leaves the list empty, so a job with
            // zero instructions is still built and sent.
            if (Params.Instructions is Instruction)
                Instructions_.Add(Params.Instructions as Instruction);
            else if (Params.Instructions is Instruction[])
                Instructions_.Add(Params.Instructions as Instruction[]);
            else if (Params.Instructions is Instructions)
                Instructions_.Add(Params.Instructions as Instructions);

			RepJob Job = new RepJob(Instructions_);
			Job.Priority = Params.Priority;
			Job.ComputeSecurity();
			// The deferred flag is added only for the DiffOp entry points; priority comes from the
			// stored parameters, which default to HighPriority.
			if (Params.IsDiff)
				Job.F |= OperationFlag.OFDiffOperation;

			RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Envoi {0} instructions au réplicateur...", Job.Instructions.Count));
			TALDABEXPacket P = TALDABEXPacket.BuildQuery("WRITEBASE", Job.ToXml());

			ProgressView.CurrentNbMade++;

			P.SetEncryption(Job.RS);
			RepMessage answer = Replicateur.Send(Source, P);
			// Handed to SendTraitment_TraitmentComplete through the treatment rather than
			// returned, since this runs as the treatment's procedure.
			Source.ContextReturnData = answer;
		}


		public static void SendToReplicateurDiffOp(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, params Instruction[] Instructions)
		{
			SendToReplicateurDiffOp(Parent, Title, RepPriorities.HighPriority, FinishMethod, Instructions);
		}

		public static void SendToReplicateurDiffOp(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, Instructions Instructions)
		{
			SendToReplicateurDiffOp(Parent, Title, RepPriorities.HighPriority, FinishMethod, Instructions);
		}

		public static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, Instruction Instruction)
		{
			SendToReplicateur(Parent, Title, RepPriorities.HighPriority, FinishMethod, (object)Instruction);
		}

		public static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, Instruction[] Instructions)
		{
			SendToReplicateur(Parent, Title, RepPriorities.HighPriority, FinishMethod, (object)Instructions);
		}


		public static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, Instructions Instructions)
		{
			SendToReplicateur(Parent, Title, RepPriorities.HighPriority, FinishMethod, (object)Instructions);
		}

		private static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, Object Instructions)
		{
			// With an Object argument and an explicit priority this binds to the private Object
			// overload above, not to itself.
			SendToReplicateur(Parent, Title, RepPriorities.HighPriority, FinishMethod, Instructions);
		}

        /// <summary>
        /// Starts a background treatment that asks the replication service for a cache date for the
        /// given table string, which is passed as the treatment's context data. The completion
        /// handler is optional. The result is left in ContextReturnData as a one-element object
        /// array holding a DateTime, for that handler to read.
        /// </summary>
        public static void ModificationFichier(Form Form, string Tables, Traitment.TraitmentCompleteEventHandler TraitmentCompleteEventHandler)
        {
            Traitment traiment = new Traitment();
            traiment.TraitmentProc += new Traitment.TraitmentEventHandler(traiment_TraitmentProc);
            if (TraitmentCompleteEventHandler != null)
                traiment.TraitmentComplete += TraitmentCompleteEventHandler;

            traiment.BeginExecute(Form, Tables);
        }

        private static void traiment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // DateTime.MinValue is the result when there is no stream or the answer has too few
            // fields.
            DateTime dt = DateTime.MinValue;

            RepStream stream = SGBDM.Replicateur;

            if (stream != null)
            {
                // The table string comes from the first context datum given to BeginExecute in
                // ModificationFichier.
                RepMessage m = stream.Send(Source, TALDABEXPacket.BuildQuery("querycache", Source.ContextDatas[0] as string));
                // At least three string fields are needed: fields 1 and 2 are both parsed as SQL
                // date-times and the later one is kept, so if field 2 is later than field 1, field
                // 2 is returned.
                if (m.StringDatas.Length > 2)
                {
                    dt = StringSQL.FromSQLDateTime(m.StringDatas[1]);
                    DateTime dt2 = StringSQL.FromSQLDateTime(m.StringDatas[2]);
                    if (dt2 > dt)
                        dt = dt2;
                }
            }

            Source.ContextReturnData = new object[] { dt };
        }

		/// <summary>
		/// Carries one Form-based send from its starting method to the shared worker and completion
		/// handlers through Traitment.ContextData.
		/// </summary>
		private class TraitmentParams
		{
			public TraitmentParams(SendToReplicateurEndOperationHandler EndOpHandler, RepPriorities Priority, Object Instr)
			{
				this.EndOpHandler = EndOpHandler;
				this.Instructions = Instr;
				this.Priority = Priority;
			}

			/// <summary>
			/// Chains to the three-argument constructor, then sets IsDiff; this is the only way
			/// IsDiff becomes true.
			/// </summary>
			public TraitmentParams(SendToReplicateurEndOperationHandler EndOpHandler, bool DiffOp, RepPriorities Priority, Object Instr)
				: this(EndOpHandler, Priority, Instr)
			{ IsDiff = DiffOp; }

			public SendToReplicateurEndOperationHandler EndOpHandler;
			/// <summary>
			/// This initializer is always overwritten by the constructor's Priority argument.
			/// </summary>
			public RepPriorities Priority = RepPriorities.HighPriority;
			/// <summary>
			/// Holds an Instruction, an Instruction[] or an Instructions;
			/// SendToReplicateurOperation accepts only these three types.
			/// </summary>
			public Object Instructions;
			public bool IsDiff = false;
		}
	}

}
