/*
 * Edits the gencods of one model. Setting No_CritMod loads that model's codes into avGencods1. On
 * Valider, if the control reports unique codes, every non-empty entry becomes a write instruction,
 * and the instructions go to the replicator on a background Traitment; the form closes only when
 * that treatment ends without error. _EngOK records a successful send so that
 * ContainHasBeenModified stops reporting pending changes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DesignProgress;
using TemplateObjet;
using LienSGBDM;
using RepClient;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using Parametre;
using GestionBase.ClassWrite;
using TemplateObjet.API;
using logger;

namespace TelleLio.Gencod
{
	partial class Gencods : ObnoTor.VForm
	{
		public string No_CritMod
		{
			get { return _No_CritMod; }
			set
			{
				_No_CritMod = value;
				// The setter also reloads the control, so assigning the same model again rereads
				// its codes.
				avGencods1.LectureCritMod(_No_CritMod);
			}
		}

		bool _EngOK = false; // Les instructions d'écriture ont-elle étés passées ?
		string _No_CritMod = "";
		public Gencods()
		{
			InitializeComponent();
		}

		private void vAnnule_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void vOk_Click(object sender, EventArgs e)
		{
			// When codes are not unique nothing is built or sent.
			if (avGencods1.ControleUniqueCode())
			{
				Traitment Trt = new Traitment();
				Trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
				{
					RepGestionBase.Replication.Instructions Instructions = (RepGestionBase.Replication.Instructions)Source.ContextDatas[0];
					if (Instructions.Count > 0)
					{
						RepMessage R = SGBDM.SendToReplicateur(Source, Instructions);
						if (R.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						{
							// Throwing hands the reply to TraitmentComplete as Error, which then
							// leaves the form open.
							throw new RepException(R);
						}
						_EngOK = true;
					}
				};
				Trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
				{
					if (Error == null)
					{
						this.Close();
					}
				};
				Trt.BeginExecute(this, new object[] { _Implementation() });
			}
		}
		RepGestionBase.Replication.Instructions _Implementation()
		{
			TGencods Write = new TGencods();
			TGencod Line;
			foreach (List<TypeGencod> Page in avGencods1.PageGencod)
			{
				foreach (TypeGencod Gencod in Page)
				{
					// Rows with neither a gencod nor a No_Code produce no line.
					if (Gencod.Gencod != "" || Gencod.No_Code != "")
					{
                        Line = new TGencod();
						Line.No_CritMod = avGencods1.No_CritMod;
						Line.No_LibTaille = Gencod.No_LibTaille;
                        // Code first takes the reference value for SetNo_Code and ForceNew, then
                        // is overwritten with the edited Gencod, so the written line carries
                        // Gencod.
                        Line.Code = Gencod.RefGencod;
                        Line.SetNo_Code(Gencod.No_Code);
                        Line.ForceNew();
						Line.Code = Gencod.Gencod;

                        Write.Add(Line);
                    }
                }
            }
            return Write.InstructionWrite();
        }

        protected override bool ContainHasBeenModified()
        {
            if (_EngOK)
                return false;
            // Rebuilds the instructions on each call; any instruction at all counts as a
            // modification.
            return _Implementation().Count > 0;
        }

        private void avGencods1_EvModificationLibelle(object sender, EventArgs e)
        {
            // The tooltip repeats the label text because the label cuts long text with an
            // ellipsis.
            vLabel1.Text = avGencods1.Libelle;
            vToolTip.SetToolTip(vLabel1, vLabel1.Text);
        }
	}
}
