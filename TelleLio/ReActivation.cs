/*
 * Lets the user reactivate a row that the list marks as deleted. Assigning Liste hooks the list's
 * modification request. A deleted row is refused direct editing and, after a rights check, an
 * update setting Champ in Table to ValeurDuFlag is sent to the replicator as a background task.
 * When that succeeds, the flag is written back into the list and the modify button is clicked.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using RepGestionBase.Utilitaire.MessageLog;
using Browse;
using DesignProgress;

namespace TelleLio
{
	public class ReActivation : Component
	{
		private string _Reference = "";
		private IOLicence.CSTRights _Droit = IOLicence.CSTRights.Admin_Fantome;
		private string _Table = "";
		private string _Champ = "";
		private DalvaFen.OpMaj _ValeurDuFlag = DalvaFen.OpMaj.Modification;
        private Browse.Browse _Liste = null;
		private int _PosFlag = 0;
		private int _Ligne = 0;

		#region Gestion de l'évênement EvCanModif
		[Category("ReActivation"), Description("Ce produit apres la demande question de modification")]
		public event Listes.ListeAvecBouton.EventCanModifEventHandler EvCanModif;
        /// <summary>
        /// The row's reference and index are kept in fields because ValideReactive and the
        /// completion handler run later, without Args.
        /// </summary>
        protected virtual void EventCanModif(Listes.ListeAvecBouton Source, Listes.ListeAvecBouton.EventCanModifEventArgs Args)
		{
			Browse.Browse Brw = (Browse.Browse)Source;

            
			_Reference = (string)Brw.GetChampDeReference(Args.Ligne);
			_Ligne = Args.Ligne;

			// The flag is the row's custom data at column PosFlag, converted to int and then to
			// OpMaj.
			DalvaFen.OpMaj Maj = (DalvaFen.OpMaj)Convert.ToInt32(Brw.GetCustomData(Args.Ligne, _PosFlag));

			if (Maj == DalvaFen.OpMaj.Suppression)
			{
				// The rights prompt appears only when at most one row is selected. Either way the
				// edit is refused here, and it is restarted only after the reactivation succeeds.
				if (Liste.GetMultiSelect().Count <= 1)
				{
                    MsgLogin Log = new MsgLogin();
					AvControl.VBVerrou.Autorisation(_Droit,Liste.FindForm(),Log,new TemplateObjet.TemplateDelegateP<object>(ValideReactive));
				}
				Args.CanModify = false;
			}
			else
			{
				// Rows not flagged as deleted pass the request unchanged to EvCanModif
				// subscribers.
				if (EvCanModif != null)
				{
					EvCanModif(Source,Args);
				}
			}
		}

		protected virtual void ValideReactive(params object[] Paramatre)
		{
			// A single update writes the flag's int value into Champ for the stored reference, and
			// it travels to the task as its context data.
			RepGestionBase.Replication.InstructionUpdate Instr = new RepGestionBase.Replication.InstructionUpdate(_Table,new RepGestionBase.Replication.Field[]{new RepGestionBase.Replication.Field(_Champ,(int)_ValeurDuFlag)},_Reference);
			DesignProgress.Traitment Traitment = new DesignProgress.Traitment();
			Traitment.TraitmentProc += new Traitment.TraitmentEventHandler(traitment_TraitmentProc);
			Traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traitment_TraitmentComplete);
			Traitment.BeginExecute(_Liste.FindForm(),new object[]{Instr});		
		}

		private void traitment_TraitmentComplete(Traitment Source, Exception Error,ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				// On success, the new flag goes into the list's custom data. The modify button is
				// then enabled and clicked so that editing proceeds.
				Liste.SetCustomData(_PosFlag,_Ligne,_ValeurDuFlag);
				Liste.BModifier.Enabled = true;
				Liste.BModifier.PerformClick();
			}
			
		}

		private void traitment_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
		{
			object[] Instr = Source.ContextDatas;
			RepClient.RepMessage Retour = LienSGBDM.SGBDM.SendToReplicateur(Source,(RepGestionBase.Replication.Instruction)Instr[0]);
			// Any answer other than OK is raised as a RepException, so the task ends with an
			// error.
			if (Retour.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
			{
				throw new RepGestionBase.RepException(Retour);
			}
		}
		#endregion

		#region Propriétés
		[Category("ReActivation"),Description("liste à traiter")]
		public Browse.Browse Liste
		{
			get
			{
				return _Liste;
			}
			set
			{
				_Liste = value;
				_Liste.EventCanModif +=new Listes.ListeAvecBouton.EventCanModifEventHandler(EventCanModif);
			}
		}

		[Category("ReActivation"),Description("Position du flag dans la liste"),DefaultValue(0)]
		public int PosFlag
		{
			get
			{
				return _PosFlag;
			}
			set
			{
				_PosFlag = value;
			}
		}

		[Category("ReActivation"),Description("Valeur du flag du mise à jour"),DefaultValue(DalvaFen.OpMaj.Modification)]
		public DalvaFen.OpMaj ValeurDuFlag
		{
			get
			{
				return _ValeurDuFlag;
			}
			set
			{
				_ValeurDuFlag = value;
			}
		}

		[Category("ReActivation"),Description("Champ dans la table"),DefaultValue("")]
		public string Champ
		{
			get
			{
				return _Champ;
			}
			set
			{
				// Table and field names are stored in lower case.
				_Champ = value.ToLower();
			}
		}

		[Category("ReActivation"),Description("Table à modifier"),DefaultValue("")]
		public string Table
		{
			get
			{
				return _Table;
			}
			set
			{
				_Table = value.ToLower();
			}
		}

		[Category("ReActivation"),Description("Droit à contrôler"),DefaultValue(IOLicence.CSTRights.Admin_Fantome)]
		public IOLicence.CSTRights Droit
		{
			get
			{
				return _Droit;
			}
			set
			{
				_Droit = value;
			}
		}
        #endregion
    }
}
