using System;
using DalvaFen;
using DesignProgress;
using LienSGBDM;
using RepClient;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using TemplateRecord.Block;

namespace TemplateRecord
{
	/// <summary>
	/// Fiche d'enregistrement bâtie sur un objet métier (CMetier) : en création l'objet vient de
	/// CreationMetier, sinon de ModificationMetier (lu en tâche de fond) ; l'enregistrement
	/// sauvegarde l'objet (CMetier.Sauvegarde) et la fiche prend sa référence (RetourRef).
	/// </summary>
	public class RecordMetier : RecordObjectControl, IGetMetier
	{
		protected CMetier _Metier = null;

		/// <summary>
		/// Se produit quand l'objet métier de la fiche est créé ou lu
		/// </summary>
		public event EventHandler<EventArgData> EvMetierInit = null;

		public CMetier Metier
		{
			get { return _Metier; }
		}

		#region A surclasser
		/// <summary>
		/// Surcharge à effectuer pour implementer la création de l'objet metier à afficher.
		/// </summary>
		protected virtual CMetier CreationMetier()
		{
			throw new logger.UEG_Exception(16777243, new object[] { "CreationMetier" });
		}

		/// <summary>
		/// L'objet métier, sans lecture, qui donne les instructions de suppression (par défaut celui de la création).
		/// </summary>
		protected virtual CMetier SuppressionMetier()
		{
			return CreationMetier();
		}

		/// <summary>
		/// Surcharge à effectuer pour implementer la lecture de l'objet metier à afficher.
		/// </summary>
		protected virtual CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
		{
			throw new logger.UEG_Exception(16777243, new object[] { "ModificationMetier" });
		}
		#endregion

		protected void OnEvMetierInit()
		{
			if (EvMetierInit != null) EvMetierInit(this, new EventArgData(_Metier));
		}

		protected override void OnOpeningCreation()
		{
			base.OnOpeningCreation();
			_Metier = CreationMetier();
			OnEvMetierInit();
		}

		protected override object LoadingData(Traitment ReadingTraitment)
		{
			SQLDirectReader Lecture = new SQLDirectReader(SGBDM.ListeConnexions);
			Lecture.RawTraitement += delegate(SQLDirectReader Reader)
			{
				_Metier = ModificationMetier(Reader);
			};
			Lecture.Execute(ReadingTraitment);
			return _Metier;
		}

		protected override void DataLoaded(object LoadedData)
		{
			base.DataLoaded(LoadedData);
			OnEvMetierInit();
		}

		/// <summary>
		/// Les données à écrire sont l'objet métier lui-même.
		/// </summary>
		protected override object PrepareSaving(ref bool Cancel)
		{
			return _Metier;
		}

		protected override void WritingData(Traitment WritingTraitment, object Data)
		{
			CMetier Metier = (CMetier)Data;
			Metier.Sauvegarde(new ContexteFrontEnd(WritingTraitment));
			string Reference = Metier.RetourRef();
			if (Reference != "") _Reference = Reference;
		}

		/// <summary>
		/// Isole (ou sort de quarantaine) les enregistrements par les instructions de suppression
		/// d'un objet métier neuf, envoyées en une fois au réplicateur.
		/// </summary>
		protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
		{
			CMetier Metier = SuppressionMetier();
			Replication.Instructions Instructions = new Replication.Instructions();
			for (int i = 0; i < reference.Length; i++)
			{
				Instructions.Add(Metier.InstructionDelete(Convert.ToString(reference[i]),
					Convert.ToString(Quarantaine[i]) == "0" ? TypeQuarantaine.Quarantaine : TypeQuarantaine.DeQuarantaine));
			}

			RepMessage Reponse = SGBDM.SendToReplicateur(DeleteTraitment, Metier.GetRepPriorities(), Instructions, No_Magasins);
			if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
				throw new RepException(Reponse);
		}

		#region IGetMetier
		public virtual void SetNo(string No_Interne)
		{
			_Reference = No_Interne;
		}

		public virtual void SetNo(Int64 No_Interne)
		{
			_Reference = No_Interne.ToString();
		}
		#endregion
	}
}
