using System;
using System.ComponentModel;
using TemplateObjet;
using logger;
using GestionBase.ClassWrite;
using Parametre;
using PlugIns.Addons;

namespace TemplateRecord
{
	/// <summary>
	/// Record control that keeps its data as a TClassWrite held in memory; subclasses supply
	/// creation, loading and the copy of form values through the virtual methods below.
	/// </summary>
	public class RecordMemTClassWrite : RecordObjectControl
	{
		/// <summary>
		/// Redéfinition de la méthode PrepareSaving
		/// </summary>
		protected override object PrepareSaving( ref bool Cancel )
		{
			try
			{
				// Traitement avant l'enregistrement
				if( _ClassWrite == null )
					throw new UEG_Exception( 16777242 );
				
				// Obtention des instructions an fonction des valeurs contenues dans la fiche
				TClassWrite TamponForEnreg = (TClassWrite)_ClassWrite.Clone();

				// The form values are applied to a clone so the loaded object stays untouched if
				// saving is cancelled or fails.
				Implementation( TamponForEnreg );

				// Si les modules n'ont pas été modifié, ou si le client n'est pas représentant
				// alors on arrête le travail d'enregistrement
				if( ! TamponForEnreg.IsCreateInstruction() )
				{
					// No instructions means nothing to save, so writing is skipped and the clone
					// is returned only as the result.
					Cancel = true;

					// Il faut quitter la fenêtre, car il n'y a pas d'actions
					if ( CloseWindowAfterSave )
						GetWindow().Close();
				}

				// Retour du résultat
				return TamponForEnreg;

			}
			// Les erreurs durant le chargement
			catch( Exception Exp )
			{
				// Annulation de l'enregistrement
				Cancel = true;
				// Any failure while preparing also closes the window through Kill before the error
				// is rethrown wrapped.
				GetWindow().Kill();
				throw new UEG_Exception(Exp,16777261);
			}

		}

		protected override void OnOpeningCreation()
		{
			base.OnOpeningCreation ();
			// Runs after the base creation setup, so a subclass override of CreationTClassWrite
			// sees the control already initialised.
			_ClassWrite=CreationTClassWrite();
		}

		protected virtual TClassWrite CreationTClassWrite () 
		{
			// Subclasses must override this, otherwise opening in creation mode throws.
			throw new UEG_Exception(16777243,"CreationTClassWrite");
		}

		/// <summary>
		/// Evènement généré lorsque une nouvelle donnée enregistré correctement en création ou modification
		/// </summary>
		[Browsable (true),Category ("Comportement"),Description ("Evènement généré lorsque une nouvelle donnée enregistré correctement en création ou modification")]
		public event EventHandler AfterEnregistrement;

		/// <summary>
		/// Evènement généré lorsque une nouvelle donnée a été créée correctement sur le réplicateur
		/// </summary>
		[Browsable (true),Category ("Comportement"),Description ("Evènement généré lorsque une nouvelle donnée a été créée correctement sur le réplicateur")]
		public event EventHandler AfterCreation;

		protected override object LoadingData(DesignProgress.Traitment ReadingTraitment)
		{
			// The loaded object is also kept in _ClassWrite, which PrepareSaving and
			// ContainHasBeenModified read later.
			_ClassWrite = ModificationTClassWrite(ReadingTraitment);
			return _ClassWrite;
		}

		protected virtual TClassWrite ModificationTClassWrite (DesignProgress.Traitment LoadingTraitment)
		{
			throw new UEG_Exception(16777243,"ModificationTClassWrite");
		}		

		protected override void WritingData(DesignProgress.Traitment WritingTraitment, object Data)
		{
			// Hors mode design seulement
			if(! Params.DesignMode)
			{
				// The shared collection is locked so additions here and removals in DeletingData
				// do not interleave.
				lock(_ClassWrites)
				{
					// Modification ou création selon l'état
					if( ! IsInCreation )
					{
						// Modification.
						try
						{
							// In modification the form values are written straight into the loaded
							// object, not into a clone.
							Implementation(_ClassWrite);
						}
						catch(Exception Exp)
						{
							throw new UEG_Exception(Exp,16777261);
						}
					}
					else
					{
						// Création.
						_ClassWrites.AddClassWrite( (TClassWrite)Data );
						// In creation the new object becomes the reference passed to add-ons
						// below.
						_Reference=(TClassWrite)Data;
					}
				}
				
				// Gestion des add ons
				foreach( object _Addons in GetWindow().LoadedAddons )
				{
					// Only add-ons implementing IPluginSupportMessage are told about the validated
					// changes; others are ignored.
					if( _Addons is IPluginSupportMessage )
						((IPluginSupportMessage)_Addons).GetPluginParentMessage( WritingTraitment ,
							this, PlugIns.Addons.PluginMessage.DataSaved , _Reference );
				}

				// Set before the events fire so handlers that query ContainHasBeenModified see no
				// pending change.
				_EnregistrementFait = true;

				// Envoi de notification de modification
				if ( AfterEnregistrement!=null )
					AfterEnregistrement ( this,EventArgs.Empty );

				// Envoi de notification de création
				if ( ( IsInCreation ) && ( AfterCreation != null ) )
					AfterCreation ( this,EventArgs.Empty );
			}
		}

		#region Gestion des champs communs.

		#region Membres de données
		protected TClassWrite _ClassWrite = null;
		protected TClassWrites _ClassWrites = null;
		protected bool _EnregistrementFait = false;
		#endregion
		#endregion
		
		


		#region Methodes Virtuelles

		protected virtual void Implementation( TClassWrite TModule)
		{
			throw new UEG_Exception(16777243,"Implementation");
		}

		#endregion

		#region Gestion des suppressions

		public RecordMemTClassWrite() : base()
		{
			// Cet appel est requis par le Windows Form Designer.
			InitializeComponent();
		}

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
			lock(_ClassWrites)
			{
				// Every reference is cast to TClassWrite; an element of another type throws
				// InvalidCastException.
				for( int i =0;i < reference.Length;i ++ )
					_ClassWrites.RemoveClassWrite((TClassWrite) reference[i]);
				return ;
			}
		}


		/// <summary>
		/// Redéfinition de la méthode ContainHasBeenModified
		/// </summary>
		/// <returns></returns>
	    public override bool ContainHasBeenModified()
	    {
		    try
		    {
			    // Si on vient d enregistrer, alors société ok
			    if (_EnregistrementFait)
				    return false;

			    // Pas besoin d'autre vérification si il n'y a pas de module
			    if( _ClassWrite == null )
				    return false;

			    // A clone is filled so checking for changes never alters the loaded object.
			    TClassWrite Tmp = (TClassWrite)_ClassWrite.Clone();
			    // Obtention des instructions an fonction des valeurs contenues dans la fiche
			    Implementation( Tmp );

			    // Si instructions alors modif sinon rien fait
			    if( ! Tmp.IsGetModif() )
			    {
				    // Pas de modifs
				    return false;
			    }
			    // A record is reported as modified only when IsGetModif is true.
			    return true;
		    }
		    catch(Exception Exp)
		    {
			    // A priori ne doit pas arriver
			    GetWindow().Kill();
				// Unexpected errors close the window before being rethrown wrapped.
				throw new UEG_Exception(Exp,16777261);
		    }
	    }
		/// <summary>
		/// Déclenche l'évenement AfterEnregistrement pour les classes dérivée
		/// </summary>
		protected void OnAfterEnregistrement()
		{
			if(AfterEnregistrement != null)
			{
				AfterEnregistrement(this,EventArgs.Empty);
			}
		}
		/// <summary>
		/// Déclenche l'évenement AfterCreation pour les classes dérivée
		/// </summary>
		protected void OnAfterCreation()
		{
			if((IsInCreation) && (AfterCreation != null))
			{
				AfterCreation(this,EventArgs.Empty);
			}
		}
	}
}
