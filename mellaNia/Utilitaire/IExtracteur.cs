/*
 * IExtracteur is the abstract base for extractors: it holds the database connection, the progress
 * object and an application log. Subclasses supply the schema, identifier, profile and the
 * SendToReplicateur overloads. WriteLog uses those overloads to persist the LogWriter. The first
 * call creates a logapplicatif record and keeps its number. Later calls update that record's flag
 * and add the pending lines to it. DonneeMoiLeNoDe runs a one-value query and maps its outcome to
 * a string.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Text;


using LoadResources;

using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Utilitaire;

using RepGestionBase.Replication;

using logger;
using DalvaFen;
using DalvaFen.Constantes;
using TemplateObjet;

namespace mellaNia.Utilitaire
{
	/// <summary>
	/// ralrifen-Referencier  - Extracteur - IExtracteur
	/// </summary>
	public abstract class IExtracteur
	{
		#region Variables

			/// <summary>
			/// Le numero de LogApplicatif
			/// </summary>
			protected internal string _No_LogApplicatif="";
			/// <summary>
			/// Message, WriteException and WriteLog all go through LogWriter, so it must be
			/// assigned before any of them is called.
			/// </summary>
			public RepGestionBase.Utilitaire.LogWriter _LogWriter = null;
			protected IDbConnection _SqlConnection;
			protected TemplateObjet.ProgressTraitment _CronTraitment;

		#endregion

		#region Properties

			public abstract bool Graphique {get;}
			public abstract DalvaFen.InfoTables InfoTables {get;}

			public abstract int ID {get;}
			public abstract string No_Profil {get;}

			/// <summary>
			/// le Log App
			/// </summary>
			public RepGestionBase.Utilitaire.LogWriter LogWriter
			{
				get {return this._LogWriter;}
				// Clearing the stored number makes the next WriteLog create a new logapplicatif
				// record for this writer instead of updating the previous one.
				set 
				{
					this._LogWriter = value;
					this._No_LogApplicatif = "";
				}
			}
			/// <summary>
			/// Le numero du log
			/// </summary>
			public string No_Log
			{
				get {return this._No_LogApplicatif;}
			}
			/// <summary>
			/// Recupération de la connection en cours (attention la connection peut différe en cours de route !)
			/// </summary>
			public IDbConnection SqlConnection
			{
				get {return this._SqlConnection;}
				set {this._SqlConnection = value;}
			}

		#endregion

		#region Constructeur

			public IExtracteur (TemplateObjet.ProgressTraitment CronTraitment, IDbConnection SqlConnection)
			{
				this._SqlConnection = SqlConnection;
				this._CronTraitment = CronTraitment;
			}

		#endregion

		#region Fonctions Communes
			/// <summary>
			/// Returns the first column of the first row as a string, "%nil%" when that value is
			/// SQL NULL, and "" when the query returns no row.
			/// </summary>
			public string DonneeMoiLeNoDe (TemplateObjet.ProgressTraitment Source, string SQL)
			{
				RepGestionSQL.SQLDirectReader DonneeMoiLeNoDe = new RepGestionSQL.SQLDirectReader(this._SqlConnection, SQL);
				DonneeMoiLeNoDe.DatasTraitment +=new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
				DonneeMoiLeNoDe.Execute(Source);
				return (string)DonneeMoiLeNoDe.ContextReturnData;
			}
			
			
			private void reader_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
			{
				if (SqlDataResult.DataReader.Read())
				{
					if (SqlDataResult.DataReader.IsDBNull(0))
						Reader.ContextReturnData = "%nil%";
					else
						Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
				}
				else
				{
					Reader.ContextReturnData = "";
				}
			}
		#endregion

		#region Fonctions Abstract/Virtual
			public abstract NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, RepGestionBase.Replication.Instructions Instructions);
			public abstract NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, RepGestionBase.Replication.Instruction Instruction);
			public abstract NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, string Commande, object donnee);
			public abstract NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, RepGestionBase.Replication.Instruction Instruction, RepPriorities RepPriorities);
			public abstract NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, RepGestionBase.Replication.Instructions Instructions, RepPriorities RepPriorities);
		
		#endregion

		#region Graphique
		public void WriteLog(TemplateObjet.ProgressTraitment Source)
		{
			NoReturns N;
			// An empty number means no log record exists yet, so the whole writer is sent and the
			// new record's number is taken from the returned NoReturns.
			if (this._No_LogApplicatif=="")
			{
				N = this.SendToReplicateur(Source, this.LogWriter.InstructionsWrite());
				// Lines are cleared once sent, so each WriteLog call only sends the lines added
				// since the previous one.
				this.LogWriter.LigneWriters.Clear();
				this._No_LogApplicatif = N.ReturnNo_Interne("logapplicatif");
			}
			else
			{
				Instructions OL = new Instructions();
				// Later calls update the Flag of the existing record, and InsertLigne adds the
				// pending lines under the same number, all in one batch.
				InstructionUpdate IU = new InstructionUpdate("logapplicatif", new Field[]{new Field("Flag", this.LogWriter.Flag)}, _No_LogApplicatif);
				OL.Add(IU);
				this.LogWriter.InsertLigne(OL, this._No_LogApplicatif);
				N = this.SendToReplicateur(Source, OL);
				this.LogWriter.LigneWriters.Clear();
			}
		}
		
		/// <summary>
		/// Mise en place du Message pour le LogWRiter
		/// </summary>
		/// <param name="Msg"></param>
		public void Message(string Msg)
		{
			LogWriter.Add(Msg,Typeligne.Information);
		}
		
		/// <summary>
		/// Mise en place de l'exception
		/// </summary>
		/// <param name="e"></param>
		public void WriteException(Exception e)
		{
			// Walks the inner exception chain and writes one Erreur line per level. Newlines
			// become <br/>, and the source and stack trace are shown in italics after the message.
			while (e!=null)
			{
				this.LogWriter.Add(e.Message.Replace("\n","<br/>") + "<br/><br/><i>" + e.Source.Replace("\n","<br/>") + e.StackTrace.Replace("\n","<br/>") + "</i>", Typeligne.Erreur);
				e = e.InnerException;
			}
		}
		#endregion

		}
}
