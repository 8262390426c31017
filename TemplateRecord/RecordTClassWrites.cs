using System;
using System.ComponentModel;
using TemplateObjet;
using RepGestionBase;
using RepGestionBase.Replication;
using logger;
using RepGestionSQL;
using Listes;
using RepClient;
using DesignProgress;
using GestionBase.ClassWrite;
using LienSGBDM;
using Parametre;
using PlugIns.Addons;

namespace TemplateRecord
{
	/// <summary>
	/// Event data carrying the numbers returned by the replication server and the processing that
	/// produced them.
	/// </summary>
	public class EventArgsNoReturns : EventArgs
	{
		public NoReturns NoReturns = null;
		public DesignProgress.Traitment WritingTraitment = null;
		public EventArgsNoReturns() {}
		public EventArgsNoReturns( NoReturns NoReturns, DesignProgress.Traitment WritingTraitment)
		{
			this.NoReturns = NoReturns;
			this.WritingTraitment = WritingTraitment;
		}
		public EventArgsNoReturns( NoReturns NoReturns)
		{
			this.NoReturns = NoReturns;
			// The single-argument form leaves WritingTraitment null; handlers must allow for it.
			WritingTraitment = null;
		}
	}

	/// <summary>
	/// Description résumée de RecordReplicationControl.
	/// </summary>
	public class RecordTClassWrites : RecordObjectControl
	{
		/// <summary>
		/// Evènement généré lorsque une nouvelle donnée enregistré correctement en création ou modification
		/// </summary>
		[Browsable(true),Category("Comportement"),Description("Evènement généré lorsque une nouvelle donnée enregistré correctement en création ou modification")]
		public event EventHandler<EventArgsNoReturns> AfterEnregistrement;

		/// <summary>
		/// Evènement généré lorsque une écriture reusi ou non de l'enregistrement
		/// </summary>
		[Browsable(true),Category("Comportement"),Description("Evènement généré lorsque une écriture reusi ou non de l'enregistrement")]
		public event EventHandler AfterTentativeEnregistrement;


		/// <summary>
		/// Evènement généré lorsque une nouvelle donnée a été créée correctement sur le réplicateur
		/// </summary>
		[Browsable(true),Category("Comportement"),Description("Evènement généré lorsque une nouvelle donnée a été créée correctement sur le réplicateur")]
		public event EventHandler<EventArgsNoReturns> AfterCreation;

		#region Membres de données
		/// <summary>
		/// Collection loaded from the database or created empty; null until one of those has run.
		/// </summary>
		protected TClassWrites _ClassWrites =null;

		protected bool _EnregistrementFait = false;
		#endregion

		#region Constructeur
		public RecordTClassWrites() : base()
		{
			// Cet appel est requis par le Windows Form Designer.
			InitializeComponent();
		}
		#endregion

		#region Methodes Virtuelles

		/// <summary>
		/// Subclasses copy the form values into the given clone; the base version throws.
		/// </summary>
		protected virtual void Implementation( TClassWrites TModule)
		{
			throw new UEG_Exception(16777243,"Implementation");
		}

		#endregion

		#region Fonctions protected
		protected override object PrepareSaving(ref bool Cancel)
		{
			try
			{
				// Traitement avant l'enregistrement
				if( _ClassWrites == null )
					throw new UEG_Exception( 16777242 );

				// Obtention des instructions an fonction des valeurs contenues dans la fiche
				TClassWrites TW = (TClassWrites)_ClassWrites.Clone();

				// Form values go into a clone, so the loaded collection still describes the stored
				// state for later comparisons.
				Implementation( TW );

				RepGestionBase.Replication.Instructions Instructions = TW.InstructionWrite();
				// Hook runs before the empty check, so instructions added by a subclass prevent
				// the save from being cancelled.
				AddInstructions(Instructions);

				// Si les modules n'ont pas été modifié, ou si le client n'est pas représentant
				// alors on arrête le travail d'enregistrement
				if( (Instructions != null)
					&& (Instructions.Count == 0 ))
				{
					// Only an empty, non-null instruction list cancels; a null list is returned
					// and passed on to WritingData.
					Cancel = true;

					// Il faut quitter la fenêtre, car il n'y a pas d'actions
					if ( CloseWindowAfterSave )
						GetWindow().Close();
				}

				// Retour du résultat
				return Instructions;

			}
				// Les erreurs durant le chargement
			catch( Exception Exp )
			{
				// Annulation de l'enregistrement
				Cancel = true;
				// Any failure while preparing also closes the window before the wrapped error is
				// rethrown.
				GetWindow().Kill();
				throw new UEG_Exception(Exp,16777261);
			}
		}

		/// <summary>
		/// Permet d'ajouter des instructions spécifiques dans les traitements d'écriture
		/// </summary>
		/// <param name="instructions"></param>
		protected virtual void AddInstructions(RepGestionBase.Replication.Instructions instructions)
		{
		}

		protected override void OnOpeningCreation()
		{
			base.OnOpeningCreation ();
			_ClassWrites=CreationTClassWrites();
		}

		protected virtual TClassWrites CreationTClassWrites () 
		{
			throw new UEG_Exception(16777243,"CreationTClassWrites");
		}
		
		/// <summary>
		/// Redéfinition de la méthode LoadingData
		/// </summary>
		/// <param name="ReadingTraitment"></param>
		/// <returns></returns>
		protected override object LoadingData(DesignProgress.Traitment ReadingTraitment)
		{
			// _ClassWrites is set inside the RawTraitement handler, so it is only updated if the
			// reader raises that event during Execute.
			SQLDirectReader readall = new SQLDirectReader(SGBDM.ListeConnexions);
			readall.RawTraitement+=new SQLDirectReader.RawTraitementEventHandler(readall_RawTraitement);
			readall.Execute(ReadingTraitment);
			
			// Returns whatever the handler set; if the event never fired, the previous value,
			// possibly null.
			return _ClassWrites;
		}

		private void readall_RawTraitement(SQLDirectReader Reader)
		{
			_ClassWrites=ModificationTClassWrites(Reader);
		}

		protected virtual TClassWrites ModificationTClassWrites (SQLDirectReader LoadingTraitment)
		{
			throw new UEG_Exception(16777243,"ModificationTClassWrites");
		}

		/// <summary>
		/// Redéfinition de la méthode WritingData
		/// </summary>
		/// <param name="WritingTraitment"></param>
		/// <param name="Data"></param>
		protected override void WritingData(DesignProgress.Traitment WritingTraitment, object Data)
		{
			// Hors mode design seulement
			if(! Params.DesignMode)
			{
				// Data is the instructions returned by PrepareSaving; the as-cast yields null for
				// any other type.
				RepGestionBase.Replication.Instructions instructionsFinal = Data as RepGestionBase.Replication.Instructions;

				// S'il existe des instructions à envoyer

				if(instructionsFinal.Count >= 0)
				{
					// Traitement en fonction de la valeur de No_Magasin
					RepClient.RepMessage Ret = SGBDM.SendToReplicateur(WritingTraitment, GetOpPriority(),
						instructionsFinal, No_Magasins);

					// Exception si pas ok
					if(Ret.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
					{
						// Any answer code other than 250 is treated as a failure and stops the
						// save before flags and events change.
						throw new RepException(Ret);
					}

					// On récupère
					NoReturns noReturns = TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(Ret.StrErr);

					// Il faut récupérer également le no interne de l associé dans le RepService puisque le no magasin est chargé par cette réponse
					// Il doit être transmis à la fenêtre qui appelle la fonction onAftercreation 
					if(IsInCreation)
					{
						// The server's reply carries the internal number of the created row for
						// this control's table; an empty number keeps the previous reference.
						string No_Interne = noReturns.ReturnNo_Interne(GetSQLTableName());
						if(No_Interne.Length > 0)
						{
							_Reference = No_Interne;
						}
					}

					// Gestion des add ons
					foreach(object _Addons in GetWindow().LoadedAddons)
					{
						if(_Addons is IPluginSupportMessage)
							((IPluginSupportMessage)_Addons).GetPluginParentMessage(WritingTraitment,
								this, PlugIns.Addons.PluginMessage.DataSaved , _Reference);
					}

					// Set before the post-save reading and the events so ContainHasBeenModified
					// then reports no change.
					_EnregistrementFait = true;
                    // Subclasses can reload data using the numbers returned by the server before
                    // listeners are notified.
                    LectureApresEnregistrement( WritingTraitment, noReturns );

					// Envoi de notification de modification
					if( this.AfterEnregistrement != null)
						this.AfterEnregistrement(this, new EventArgsNoReturns(
							noReturns, WritingTraitment) );

					// Envoi de notification de création
					if((IsInCreation) && (AfterCreation != null))
						AfterCreation(this, new EventArgsNoReturns(
							noReturns, WritingTraitment));
				}


				// Notification de la tentative d'enregistrement
				if( AfterTentativeEnregistrement != null )
					AfterTentativeEnregistrement(this, EventArgs.Empty );
			}
		}

        /// <summary>
        /// Empty by default; overriding is optional.
        /// </summary>
        protected virtual void LectureApresEnregistrement(DesignProgress.Traitment Source, NoReturns NoReturns) { }
        		#region Gestion des suppressions

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RecordTModules
			// 
			this.ClientSize = new System.Drawing.Size(301, 149);
			this.Name = "RecordTModules";
			vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		protected override void DeletingData(DesignProgress.Traitment DeleteTraitment, object[] reference,	object[] Quarantaine)
		{
			// One delete instruction per reference, all sent in a single message.
			RepGestionBase.Replication.Instructions Instructions = new RepGestionBase.Replication.Instructions();
			
			// Quarantaine is indexed alongside reference and must be at least as long.
			for( int i =0;i < reference.Length;i ++ )
				Instructions.Add( InstructionDelete( Convert.ToString(reference[i]), Convert.ToString( Quarantaine[i] ) ) );

			RepClient.RepMessage Ret = SGBDM.SendToReplicateur(DeleteTraitment, GetOpPriority(),
				Instructions, No_Magasins);

			// A refusal from the replication server is raised as RepException.
			if( Ret.AnswerCode != RepClient.RepMessaging.RepProtocol.OK )
				throw new RepException( Ret );
		}

		protected virtual RepGestionBase.Replication.Instruction InstructionDelete(string reference, string Quarantaine)
		{
			throw new UEG_Exception(16777243,"InstructionDelete");
		}


		/// <summary>
		/// Redéfinition de la méthode ContainHasBeenModified
		/// </summary>
		/// <returns></returns>
		public override bool ContainHasBeenModified()
		{
			try
			{
				// Si on vient d'enregistrer alors pas de modifs
				if (_EnregistrementFait)
					return false;

				// Pas de module chargé
				if (_ClassWrites==null)
					return false;

				// Obtention des instructions an fonction des valeurs contenues dans la fiche
				TClassWrites TW = (TClassWrites)_ClassWrites.Clone();
				Implementation( TW );
				// Modified exactly when the filled clone produces at least one write instruction.
				return( TW.InstructionWrite().Count != 0 );
			}
			catch(Exception Exp)
			{
				// A priori ne doit pas arriver
				GetWindow().Kill();
				throw new UEG_Exception(Exp,16777261);
			}
		}

		/// <summary>
		/// Déclenche l'évenement AfterEnregistrement pour les classes dérivée
		/// </summary>
		protected void OnAfterEnregistrement(NoReturns noReturns)
		{
			if(AfterEnregistrement != null)
			{
				// Derived classes raising this get event data without a WritingTraitment.
				AfterEnregistrement(this,new EventArgsNoReturns(noReturns));
			}
		}
		/// <summary>
		/// Déclenche l'évenement AfterCreation pour les classes dérivée
		/// </summary>
		protected void OnAfterCreation(NoReturns noReturns)
		{
			if((IsInCreation) && (AfterCreation != null))
			{
				AfterCreation(this,new EventArgsNoReturns(noReturns));
			}
		}

		#endregion
	}
}
