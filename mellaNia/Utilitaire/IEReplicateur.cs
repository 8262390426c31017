using System;
using System.IO;
using System.Data;
using System.Xml.Serialization;
using System.Text;
using System.Reflection;


using LoadResources;

using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Utilitaire;

using RepGestionBase.Replication;

using logger;
using DalvaFen;
using DalvaFen.Constantes;
using TemplateObjet;

using mellaNia;
using mellaNia.Common;


namespace mellaNia.Utilitaire
{
	/// <summary>
	/// mellaNia.Utilitaire - IEReplicateur
	/// </summary>
	public class IEReplicateur : IExtracteur
	{
		#region Variables
			/// <summary>
			/// le Repenvironment
			/// </summary>
			private RepGestionBase.RepEnvironment _RepEnvironment;
			/// <summary>
			/// Stays null when the constructor gets a null or empty parameter, until SetOption is
			/// called.
			/// </summary>
			private OptionImp _OptionImp;
		public OptionImp OptionImp
		{
			get { return this._OptionImp;}
		}
		#endregion
		#region Constructeurs


			/// <summary>
			/// Constructeur pour l'importation depuis le Replicateur.
			/// </summary>
			public IEReplicateur (TemplateObjet.ProgressTraitment CronTraitment, IDbConnection SqlConnection, RepEnvironment RepEnvironment, string No_Param_Referencier) : base(CronTraitment, SqlConnection)
			{
				this._RepEnvironment = RepEnvironment;
				if ((No_Param_Referencier!=null)&&(No_Param_Referencier.StartsWith("res://")))
				{
					string Name=No_Param_Referencier.Substring(6);
					using(Stream stream = System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream(Name))
					{
						this._OptionImp = SerializableXml<OptionImp>.LoadFromXML(stream);
					}
				}
				else if ((No_Param_Referencier!="")&&(No_Param_Referencier!=null))
				{
					// Backslashes are doubled before quotes are escaped, so a'b becomes a\'b. In
					// the other order, the backslash added for the quote would itself be doubled,
					// giving a\\'b.
					RepGestionSQL.SQLDirectReader DonneeMoiLeNoDe = new RepGestionSQL.SQLDirectReader(SqlConnection, string.Format("SELECT donneexml FROM param_referencier WHERE no_param_referencier = '{0}'", No_Param_Referencier.Replace("\\","\\\\").Replace("'","\\'")));
					DonneeMoiLeNoDe.DatasTraitment +=new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
					DonneeMoiLeNoDe.Execute(CronTraitment);
					// ContextReturnData is filled by reader_DatasTraitment during Execute, which
					// throws when no row matches.
					this._OptionImp = (OptionImp)DonneeMoiLeNoDe.ContextReturnData;
				}
			}


		#endregion

		#region Fonctions
		/// <summary>
		/// Reads only the first row and deserializes column 0 as OptionImp XML. An empty result
		/// raises UEG_Exception 16777320, so the constructor never ends with unset options on this
		/// path.
		/// </summary>
		private void reader_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
		{
			if (SqlDataResult.DataReader.Read())
			{
				OptionImp OptionImp = SerializableXml<OptionImp>.LoadFromXML(SqlDataResult.DataReader.GetString(0));
				Reader.ContextReturnData = OptionImp;
			}
			else
			{
				throw new UEG_Exception(16777320, new object[0]);
			}
		}

		public override NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, Instructions Instructions)
		{
			return this.SendToReplicateur(Source, Instructions, RepPriorities.Normal);
		}
		
		/// <summary>
		/// Each call builds a fresh Operation holding just this one batch, then processes it with
		/// the shared environment and the current connection.
		/// </summary>
		public override NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, Instructions Instructions, RepPriorities RepPriorities)
		{
			Operation Op = new Operation();
			Op.Instructions.Add(Instructions);
			Op.Priority = RepPriorities;
			return Op.TraitementOperation(Source, this._RepEnvironment, this._SqlConnection);
		}

		public override NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, Instruction Instruction)
		{
			return this.SendToReplicateur(Source, Instruction, RepPriorities.Normal);
		}
		
		public override NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, Instruction Instruction, RepPriorities RepPriorities)
		{
			Operation Op = new Operation();
			Op.Instructions.Add(Instruction);
			Op.Priority = RepPriorities;
			return Op.TraitementOperation(Source, this._RepEnvironment, this._SqlConnection);
		}
		
		public override NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, string Commande, object donnee)
		{
			// Any other command raises UEG_Exception 16777334 carrying the command text. For
			// "MAJVTE", donnee must be a ParameCaisse or the cast throws.
			if (Commande=="MAJVTE")
			{
				MAJJournee M = new MAJJournee(Source, this._RepEnvironment, this.SqlConnection, (ParameCaisse)donnee);
				return M.MettreAJour();
			}
			else throw new UEG_Exception(16777334, new object[]{Commande});
		}

		public override bool Graphique
		{
			get {return false;}
		}
		
		/// <summary>
		/// The schema comes from the daemon's SQL pool; RModele resolves its tables and fields from
		/// it.
		/// </summary>
		public override InfoTables InfoTables
		{
			get {return this._RepEnvironment.Daemon.SqlPool.BaseSchema;}
		}
		
		public override int ID
		{
			get {return this._RepEnvironment.Daemon.Environment.NUR;}
		}
		
		public override string No_Profil
		{
			get {return this._RepEnvironment.UserParams.No_Profil;}
		}

		/// <summary>
		/// Replaces the options loaded by the constructor, or supplies them when none were loaded.
		/// </summary>
		public void SetOption (OptionImp OptionImp)
		{
			this._OptionImp = OptionImp;
		}

		#endregion
	}
}
